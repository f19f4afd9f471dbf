/*
 * Builds a searchable list page that switches between exhibitors and sponsors read from a local
 * database, and opens a details page for the tapped entry. The constructor creates the tab
 * buttons, the search box and an InfiniteListView, then wires handlers that share the Flag field
 * (1 for exhibitors, 0 for sponsors) to pick which query runs and which details page opens. Each
 * tab click, each edit of the search box and each App.UpdateExhibitor event rebuilds
 * ExhibitorsSheduledData from the database with the current search text and reassigns it as the
 * list's ItemsSource. Rows are drawn by the nested MyCell and MyCellSponsors classes, which build
 * a fresh view tree whenever a cell's binding context changes.
 */
using System;
using Xamarin.Forms;

using TelneTo.Controls;
using FFImageLoading.Forms;
using TelneTo.Models;
using ZXing;
using Plugin.Permissions;


using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using Acr.UserDialogs;
using TelneTo.Pages;
using System.Net.Http;
using Microsoft.AppCenter.Crashes;
using System.Collections.ObjectModel;
using Plugin.Connectivity;

namespace TelneTo
{
    /// <summary>
    /// The page keeps the database query and the details navigation in step through Flag. The
    /// static row-view fields below are written by the nested cell classes, not by the page itself.
    /// </summary>
    public  class Exhibitor : ContentPage
    {
        static string filterselected = "";
        /// <summary>
        /// Static slots that MyCell.BuildRow and MyCellSponsors.BuildRow overwrite for every row
        /// they build. After a pass they point only at the last row's views, while each row keeps
        /// its own views through the tree it returned.
        /// </summary>
        static StackLayout LayoutTitleTimeandImagearea = null;
        static StackLayout stkFinalMainCell = null;
        static StackLayout cellImages = null;
        static StackLayout cellLayout = null;
        static StackLayout layouttextArea = null;
        static StackLayout layoutDateArea = null;
        static Label celltextURL = null;
        static CachedImage cellImage = null;
        static Label cellBooths = null;

        static Label lblListName = null;
        static Label lblBooths = null;
        static Label lblCompany = null;
        static Label lblProduct = null;


        static Label cellCompany_Categary = null;
        static Label celltextTitle = null;
        static Label cellProduct_Categary = null;
        static Label CellDisplayLogo = null;



        static StackLayout stackUpper = null;
        static StackLayout stackMiddle = null;
        static StackLayout Final = null;

        /// <summary>
        /// Tab buttons and their frames. The click handlers compare these controls' colors to tell
        /// which tab is active, so the colors also act as selection state and must stay consistent
        /// with Flag.
        /// </summary>
        Button btnexhibitos = null;
        Button btnSponsors = null;
        Frame frmexhibitors = null;
        Frame frmsponsors = null;
        Frame frmsearch = null;




        /// <summary>
        /// Search box whose Text feeds every query. Text is null until the user types, and C#
        /// string concatenation treats null as empty, so an untouched box still gives a valid
        /// pattern.
        /// </summary>
        MyEntry EntrySearchByName = null;

        ObservableCollection<exhibitors_sponsors_manster_Local> _listData;
        /// <summary>
        /// The getter never returns null, because a null backing field is replaced by an empty
        /// collection on read. The setter accepts any value, null included. Each refresh assigns a
        /// brand-new collection instead of editing this one, so the list is rebound through
        /// ItemsSource every time.
        /// </summary>
        public ObservableCollection<exhibitors_sponsors_manster_Local> ExhibitorsSheduledData
        {
            get => _listData ?? (_listData = new ObservableCollection<exhibitors_sponsors_manster_Local>());
            set => _listData = value;
        }


        ObservableCollection<SponsorsData> _listData1;
        /// <summary>
        /// Same lazy pattern as ExhibitorsSheduledData, backed by _listData1: reading it never
        /// yields null.
        /// </summary>
        public ObservableCollection<SponsorsData> Sponsorsdata
        {
            get => _listData1 ?? (_listData1 = new ObservableCollection<SponsorsData>());
            set => _listData1 = value;
        }

        string networkStatus;
        ListView listView;
        private MyPicker Pkrselection;
        exhibitors_sponsors_manster_Local_Db _database;
        /// <summary>
        /// Static gate against double taps, 1 while a details page is being opened and 0 otherwise.
        /// Because it is static, every Exhibitor page instance shares it.
        /// </summary>
        static int Singleclick = 0;
        /// <summary>
        /// Selected tab, 1 for exhibitors and 0 for sponsors. The search, selection and update
        /// handlers read it to choose the query and the details page.
        /// </summary>
        int Flag;
        /// <summary>
        /// The type argument only controls the navigation bar: "0" shows it, and any other value,
        /// null included, hides it.
        /// </summary>
        public Exhibitor(string type)
        {
            // Any exception while building is reported to App Center Crashes and swallowed. The
            // page is still returned, holding whatever was built up to the failing step.
            try
            {
                // Every constructed page adds a handler to the app-wide UpdateExhibitor event,
                // removed in OnDisappearing and added again in OnAppearing. That handler reads
                // listView and EntrySearchByName, so it relies on this constructor having finished.
                App.UpdateExhibitor += updatingExhibitorsponsors;
                App.PageName = "Exhibitor";

                ThemeData Themedata = new ThemeData();
                string base64StringOther = "";
                base64StringOther = Themedata.GetOtherLogoImage();

                // The theme's logo string is passed unchanged to SetTitleIcon as the navigation
                // title icon.
                NavigationPage.SetTitleIcon(this, base64StringOther);

                // Exhibitors is the starting tab, which matches the white Exhibitors frame and
                // black button text set below.
                Flag = 1;
                if (type == "0")
                {
                    this.SetValue(NavigationPage.HasNavigationBarProperty, true);
                }
                else
                {
                    this.SetValue(NavigationPage.HasNavigationBarProperty, false);
                }

                if (_database == null)
                {
                    _database = new exhibitors_sponsors_manster_Local_Db();
                }
                BackgroundColor = Color.White;





                // Width is 97 percent of the screen, so on a 400-unit-wide screen it is 388.
                EntrySearchByName = new MyEntry
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.FromHex("#878586"),
                    WidthRequest = App.ScreenWidth * 97 / 100,
                    Placeholder = "Search By Name"
                };

                frmsearch = new Frame { Margin = 3, CornerRadius = 0, IsClippedToBounds = true, Content = EntrySearchByName };



                // Exhibitors starts in the active look: white frame, white button and black text.
                // The click handlers test these exact colors, so changing them here changes which
                // clicks reload the list.
                btnexhibitos = new Button { Text = "Exhibitors", TextColor = Color.Black, HorizontalOptions = LayoutOptions.FillAndExpand };
                frmexhibitors = new Frame { HeightRequest = 35, Padding = new Thickness(0, 0, 0, 0), CornerRadius = 0, IsClippedToBounds = true, OutlineColor = Color.FromHex("#003336"), Content = btnexhibitos };
                frmexhibitors.BackgroundColor = Color.White;
                btnexhibitos.TextColor = Color.Black;

               



                // Sponsors starts in the inactive look: white text on the theme color. The
                // handler's color test passes on the first Sponsors click only while these differ
                // from white and black.
                btnSponsors = new Button { Text = "Sponsors", TextColor = Color.White, HorizontalOptions = LayoutOptions.FillAndExpand };
                frmsponsors = new Frame { HeightRequest = 35, Padding = new Thickness(0, 0, 0, 0), CornerRadius = 0, IsClippedToBounds = true, OutlineColor = Color.FromHex("#003336"), Content = btnSponsors };




                string BackColour="";
                string background_color = "";

                background_color = Themedata.GetBackgroud_Color();

                // An empty or missing theme color falls back to "#003336", the same color as the
                // frame outlines. The lambdas below capture BackColour, so it stays fixed for the
                // life of the page.
                if (string.IsNullOrEmpty(background_color) )
                {
                    BackColour = "#003336";

                }
                else
                {

                    BackColour = background_color;

                }



                frmsponsors.BackgroundColor = Color.FromHex(BackColour);




                // Button backgrounds are set only for Android and iOS. iOS also gets its own
                // search-frame height and padding, plus small margins on both buttons.
                if (Device.OS == TargetPlatform.Android)
                {
                    frmsearch.HeightRequest = 38;
                    frmsearch.Padding = new Thickness(2, 0, 2, 0);
                    btnexhibitos.BackgroundColor = Color.White;
                    btnSponsors.BackgroundColor = Color.FromHex(BackColour);
                }
                else if (Device.OS == TargetPlatform.iOS)
                {
                    frmsearch.HeightRequest = 35;
                    frmsearch.Padding = new Thickness(2, 2, 2, 2);
                    btnexhibitos.BackgroundColor = Color.White;
                    btnSponsors.BackgroundColor = Color.FromHex(BackColour);
                    btnexhibitos.Margin = new Thickness(2, 2, 0, 0);
                    btnSponsors.Margin = new Thickness(0, 2, 0, 2);
                }

  
                // Both templates are captured by the lambdas below. The tab and search handlers
                // rebind with TemplateExhibitor for either tab.
                DataTemplate TemplateExhibitor = new DataTemplate(typeof(MyCell));
                DataTemplate TemplateSponsors = new DataTemplate(typeof(MyCellSponsors));

                // Flag is set first, even when the rest is skipped. The && test passes only when
                // Exhibitors is not already active. At start frmexhibitors is white, so clicking
                // Exhibitors then only sets Flag to 1 and reloads nothing.
                btnexhibitos.Clicked += (sender, e) =>
                {
                    Flag = 1;
                    if (frmexhibitors.BackgroundColor != Color.White && btnexhibitos.TextColor != Color.Black && btnexhibitos.BackgroundColor != Color.White)
                    {
                        frmexhibitors.BackgroundColor = Color.White;
                        frmsponsors.BackgroundColor = Color.FromHex(BackColour);

                        btnSponsors.TextColor = Color.White;
                        btnSponsors.BackgroundColor = Color.FromHex(BackColour);

                        btnexhibitos.BackgroundColor = Color.White;
                        btnexhibitos.TextColor = Color.Black;
                        // The search text is wrapped in percent signs, so "ab" becomes "%ab%", and
                        // an untouched box with null Text becomes "%%".
                        ExhibitorsSheduledData = new ObservableCollection<exhibitors_sponsors_manster_Local>(_database.GetAllExhibitorsforList("%" + EntrySearchByName.Text + "%"));
                        if (ExhibitorsSheduledData != null)
                        {
                            listView.ItemsSource = ExhibitorsSheduledData;
                            listView.ItemTemplate = TemplateExhibitor;
                            listView.HasUnevenRows = true;
                        }

                    }
                };
                // Mirrors the Exhibitors handler. Flag becomes 0 at once, and the reload runs only
                // when Sponsors is not already active, judged by its frame and button colors.
                // After it runs, Sponsors is white with black text and Exhibitors takes the theme
                // color.
                btnSponsors.Clicked += (sender, e) =>
                {
                    Flag = 0;
                    if (frmsponsors.BackgroundColor != Color.White && btnSponsors.TextColor != Color.Black && btnSponsors.BackgroundColor != Color.White)
                    {
                        frmsponsors.BackgroundColor = Color.White;

                        btnSponsors.TextColor = Color.Black;
                        btnSponsors.BackgroundColor = Color.White;


                        btnexhibitos.BackgroundColor = Color.FromHex(BackColour);
                        btnexhibitos.TextColor = Color.White;
                        frmexhibitors.BackgroundColor = Color.FromHex(BackColour);
                        // Sponsors come back as the same row type as exhibitors and are bound with
                        // TemplateExhibitor, so their rows use the MyCell layout.
                        ExhibitorsSheduledData = new ObservableCollection<exhibitors_sponsors_manster_Local>(_database.GetAllSponsors("%" + EntrySearchByName.Text + "%"));
                        if (ExhibitorsSheduledData != null)
                        {
                            listView.ItemsSource = ExhibitorsSheduledData;
                            listView.ItemTemplate = TemplateExhibitor;
                            listView.HasUnevenRows = true;
                        }
                    }
                };



                // Every text change re-queries the tab named by Flag with the whole current text,
                // then replaces the collection and reassigns the template. Nothing delays or
                // batches these queries, so each keystroke costs one database call.
                EntrySearchByName.TextChanged += (sender, e) =>
                {
                    if (Flag == 1)
                    {
                        // Same "%text%" pattern as the click handler. Clearing the box leaves Text
                        // empty rather than null, which gives "%%".
                        ExhibitorsSheduledData = new ObservableCollection<exhibitors_sponsors_manster_Local>(_database.GetAllExhibitorsforList("%" + EntrySearchByName.Text + "%"));
                        if (ExhibitorsSheduledData != null)
                        {
                            listView.ItemsSource = ExhibitorsSheduledData;
                            listView.ItemTemplate = TemplateExhibitor;
                            listView.HasUnevenRows = true;
                        }


                    }
                    else
                    {
                        ExhibitorsSheduledData = new ObservableCollection<exhibitors_sponsors_manster_Local>(_database.GetAllSponsors("%" + EntrySearchByName.Text + "%"));
                        if (ExhibitorsSheduledData != null)
                        {
                            listView.ItemsSource = ExhibitorsSheduledData;
                            listView.ItemTemplate = TemplateExhibitor;
                            listView.HasUnevenRows = true;
                        }

                    }
                };



                // Initial load, done before listView exists. Unlike the later queries, this
                // pattern has no leading percent sign. With the box still empty, null plus "%" is
                // just "%".
                ExhibitorsSheduledData = new ObservableCollection<exhibitors_sponsors_manster_Local> (_database.GetAllExhibitorsforList(EntrySearchByName.Text + "%"));
                // The click, text and selection lambdas above read listView only when they run,
                // after this assignment.
                listView = new InfiniteListView
                {
                    HeightRequest = App.ScreenHeight,
                    WidthRequest = App.ScreenWidth,
                    SeparatorVisibility = SeparatorVisibility.Default,
                    ItemTemplate = TemplateExhibitor,
                };
                if (ExhibitorsSheduledData != null)
                {
                    listView.ItemsSource = ExhibitorsSheduledData;
                    

                }

                // Uneven rows let a wrapped title or booth text make one row taller than another.
                listView.HasUnevenRows = true;
                // Opens Exhibitor_Details when Flag is 1 and SponsorsData_details otherwise,
                // passing the selected row.
                listView.ItemSelected += async  (sender, e) =>
                {

                    // Trace: a tap sets Singleclick to 1. After the push, clearing SelectedItem
                    // raises ItemSelected again with null while Singleclick is still 1, so that
                    // second call is ignored. Only then is Singleclick set back to 0.
                    if (Singleclick == 0)
                    {
                        Singleclick = 1;



                        this.Title = "";



                        if (Flag == 1)
                        {
                            {
                                // The loading dialog is shown at once with a black mask. The
                                // finally block disposes it whether navigation completes or the
                                // null check returns early.
                                var loadingPopup = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black);
                                try
                                {
                                    // A null selection releases the gate and leaves without
                                    // navigating. The finally block still closes the dialog.
                                    if (e.SelectedItem == null)
                                    {
                                        Singleclick = 0;
                                        return;
                                    }
                                    // The as cast yields null for any other item type, and that
                                    // null is what the details page then receives.
                                    var myItem = e.SelectedItem as exhibitors_sponsors_manster_Local;
                                    var detailsPage = new Exhibitor_Details(myItem);
                                    // The gate stays closed until PushAsync finishes, so taps
                                    // during the page transition are ignored.
                                    await Navigation.PushAsync(detailsPage);
                                    ((ListView)sender).SelectedItem = null;
                                    Singleclick = 0;
                                }
                                finally
                                {
                                    if (loadingPopup != null)
                                        loadingPopup.Dispose();
                                    loadingPopup = null;
                                }

                            }
                        }
                        else
                        {
                            {
                                // Same sequence as the exhibitor branch, except that
                                // SponsorsData_details receives the row.
                                var loadingPopup = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black);
                                try
                                {


                                    if (e.SelectedItem == null)
                                    {
                                        Singleclick = 0;
                                        return;
                                    }
                                    var myItem = e.SelectedItem as exhibitors_sponsors_manster_Local;
                                    var detailsPage = new SponsorsData_details(myItem);
                                    await Navigation.PushAsync(detailsPage);
                                    ((ListView)sender).SelectedItem = null;
                                    Singleclick = 0;
                                }
                                finally
                                {
                                    if (loadingPopup != null)
                                        loadingPopup.Dispose();
                                    loadingPopup = null;
                                }
                            }
                        }
                    }
                };






                stackUpper = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand ,WidthRequest= App.ScreenWidth,Margin=new Thickness(2,0,2,0)};


            
                stackUpper.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand,Spacing=0 ,

                    Children = { frmexhibitors,frmsponsors }});



                stackUpper.Children.Add(frmsearch);




                // Theme-colored block holding the two tab buttons in one row and the search frame
                // beneath them. Its small spacing and padding let the theme color show around
                // both.
                StackLayout search = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, WidthRequest = App.ScreenWidth ,BackgroundColor= Color.FromHex(BackColour), Margin = new Thickness(2,0, 2, 2) ,Spacing=1 };

                search.Children.Add(new StackLayout { Spacing = 1, Padding = new Thickness(2, 2, 2, 2), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, Children = { btnexhibitos, btnSponsors } });
                search.Children.Add(frmsearch);



                StackLayout stack = new StackLayout { Orientation = StackOrientation.Vertical , HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

                stack.Children.Add(listView);


                StackLayout stackbottum = new StackLayout { Spacing = 0,Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, Children = { stack } };

                // The list sits in a silver-outlined frame with 10-unit side margins and 5-unit
                // top and bottom margins.
                Frame frame = new Frame { CornerRadius = 0, Padding = 0, Margin = new Thickness(10, 5, 10, 5), OutlineColor = Color.Silver, IsClippedToBounds = true, Content = stackbottum };

                Final = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                   
                    Children =
                            {
                         stackUpper ,
                         frame
                        
                        }

                };



				// Page body: the tab-and-search block on top and the framed list below.
				StackLayout stackfinal = new StackLayout
				{
					Spacing = 0,
					Orientation = StackOrientation.Vertical,

					Children = { search ,
                        frame}
				};



                // Content is assigned only on iOS and Android, and both platforms get the same
                // stackfinal layout.
                if (Xamarin.Forms.Device.OS == TargetPlatform.iOS)
                {
                    Content = stackfinal;
                }
                else if (Xamarin.Forms.Device.OS == TargetPlatform.Android)
                {
                    Content = stackfinal;
                }
            
            }
            catch (Exception exc)
            {
                Crashes.TrackError(exc);
            }

        }

        /// <summary>
        /// Trace: the constructor subscribes once. The first OnAppearing removes that handler and
        /// adds it back, leaving one. After OnDisappearing has removed it, the removal here finds
        /// nothing and the add restores the single handler.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removed first, so a page that never went away keeps a single handler.
            App.UpdateExhibitor -= updatingExhibitorsponsors;
            App.UpdateExhibitor += updatingExhibitorsponsors;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The app-wide event would otherwise keep this page alive after it is gone.
            App.UpdateExhibitor -= updatingExhibitorsponsors;
        }

        /// <summary>
        /// Reloads the active tab with the current search text when App.UpdateExhibitor fires. It
        /// runs only while this page is subscribed, that is from construction or OnAppearing until
        /// OnDisappearing.
        /// </summary>
        void updatingExhibitorsponsors(object sender, EventArgs e)
        {

            DataTemplate TemplateExhibitor = new DataTemplate(typeof(MyCell));
            DataTemplate TemplateSponsors = new DataTemplate(typeof(MyCellSponsors));
            if (Flag == 1)
            {
                // Same "%text%" pattern as the constructor's handlers, so an update keeps whatever
                // filter the user has typed.
                ExhibitorsSheduledData = new ObservableCollection<exhibitors_sponsors_manster_Local>(_database.GetAllExhibitorsforList("%" + EntrySearchByName.Text + "%"));
                listView.ItemsSource = ExhibitorsSheduledData;
                listView.ItemTemplate = TemplateExhibitor;
                listView.HasUnevenRows = true;
            }
            else {
                // Unlike the tab and search handlers, this branch binds sponsor rows with the
                // MyCellSponsors template.
                ExhibitorsSheduledData = new ObservableCollection<exhibitors_sponsors_manster_Local>(_database.GetAllSponsors("%" + EntrySearchByName.Text + "%"));
                listView.ItemsSource = ExhibitorsSheduledData;
                listView.ItemTemplate = TemplateSponsors;
                listView.HasUnevenRows = true;
            
            }

        }

        /// <summary>
        /// Row cell for sponsors, used by the update handler when the sponsor tab is active. It
        /// builds the same layout and bindings as MyCell.
        /// </summary>
        public class MyCellSponsors : ViewCelll
        {
            /// <summary>
            /// Rebuilds the whole row view each time the binding context changes, so a cell given a
            /// new row gets a fresh view tree.
            /// </summary>
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                // dynamic lets the context pass straight into BuildRow's object parameter. Its
                // type is checked only by the cast inside BuildRow.
                dynamic item = BindingContext;
                View = BuildRow(item);
            }

            public View BuildRow(object rowData)
            {
                // For a non-null context of any other type the cast throws InvalidCastException. A
                // null context skips building and returns null, which leaves the cell with no
                // view.
                if ((exhibitors_sponsors_manster_Local)rowData != null)
                {
                    cellLayout = new StackLayout();
                    var horizontalmargin = App.ScreenWidth * 2 / 100;
                    var imagebottummargin = App.ScreenWidth * 5 / 100;
                    var textwidth = App.ScreenWidth * 100 / 100;

                    cellImages = new StackLayout
                    {
                        Margin = new Thickness(horizontalmargin, horizontalmargin, horizontalmargin, imagebottummargin),
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Start,

                    };

                    cellImage = new CachedImage
                    {

                        LoadingPlaceholder = "loadingIcon.jpg",
                        CacheDuration = TimeSpan.FromDays(30),
                        RetryCount = 3,
                        RetryDelay = 500,
                        WidthRequest = App.ScreenWidth * 17 / 100,
                        HeightRequest = App.ScreenHeight * 6 / 100,
                        Source = "loadingIcon.jpg"
                    };

                    cellImages.Children.Add(cellImage);

                    celltextTitle = new Label
                    {
                        FontSize = 14,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#2b6893"),
                        FontFamily = "Helvetica-Normal",
                    };

                    cellBooths = new Label
                    {
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",

                    };

                    celltextURL = new Label
                    {
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",

                    };

                    // Category values use NoWrap, so a long category stays on one line, while the
                    // title and booth text wrap by word.
                    cellCompany_Categary = new Label
                    {
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",
                    };

                    cellProduct_Categary = new Label
                    {
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",
                    };

                    CellDisplayLogo = new Label
                    {
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",
                    };


                    // Fixed captions shown to the left of each bound value.
                    lblBooths = new Label
                    {
                        Text = "Booth :",
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",
                    };

                    lblProduct = new Label
                    {
                        Text = "Product Category :",
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",
                    };

                    lblCompany = new Label
                    {
                        Text = "Company Category :",
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",
                    };

                    // Bindings go by property name on the row: name for the title, and booths,
                    // company_category and product_category for the values. url is copied into
                    // each of these labels' ClassId.
                    cellCompany_Categary.SetBinding(Label.TextProperty, "company_category");
                    cellCompany_Categary.SetBinding(ClassIdProperty, "url");

                    cellProduct_Categary.SetBinding(Label.TextProperty, "product_category");
                    cellProduct_Categary.SetBinding(ClassIdProperty, "url");

                    celltextURL.SetBinding(Label.TextProperty, "url");
                    celltextURL.SetBinding(ClassIdProperty, "url");


                    cellBooths.SetBinding(Label.TextProperty, "booths");
                    cellBooths.SetBinding(ClassIdProperty, "url");

                    celltextTitle.SetBinding(Label.TextProperty, "name");
                    celltextTitle.SetBinding(ClassIdProperty, "url");





                    // Row layout: the title on top, then three horizontal caption-and-value pairs
                    // for booth, company category and product category.
                    LayoutTitleTimeandImagearea = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Margin = new Thickness(5, 5, 5, 5),
                        Spacing = 0,
                        BackgroundColor = Color.White,
                        WidthRequest = App.ScreenWidth,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        Children =
							{
							   celltextTitle,
                               new StackLayout
                                {
                                 Orientation =StackOrientation.Horizontal,

                                 Children = {
                                        lblBooths,
                                        cellBooths

                                            }
                                  },

                               new StackLayout
                                {
                                 Orientation =StackOrientation.Horizontal,

                                 Children = {
                                        lblCompany,
                                         cellCompany_Categary

                                            }
                                  },


                               new StackLayout
                                {
                                 Orientation =StackOrientation.Horizontal,

                                 Children = {
                                        lblProduct,
                                        cellProduct_Categary

                                            }
                                  }

							}
                    };


                    // The text column sits in a full-width white row with 5 units of left padding.
                    layouttextArea = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(5, 0, 0, 0),
                        BackgroundColor = Color.White,
                        WidthRequest = App.ScreenWidth,
                        Children =
							{
							    LayoutTitleTimeandImagearea
							}
                    };



                    // Two outer vertical stacks wrap the row. The outermost, cellLayout, is what
                    // BuildRow returns.
                    stkFinalMainCell = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                        Children =
							{
							  layouttextArea
                            }
                    };


                    cellLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                        Children =
							{
				              stkFinalMainCell
                            }
                    };


                    // Returns the tree just built. The static fields assigned along the way point
                    // into it until the next row is built.
                    return cellLayout;

                }
                else
                {

                    return null;
                }
            }
        }

        /// <summary>
        /// Row cell used by the tab and search handlers for both tabs, and by the update handler
        /// for exhibitors. It builds a text-only row from one exhibitors_sponsors_manster_Local.
        /// </summary>
        public class MyCell : ViewCelll
        {
            /// <summary>
            /// Each context change replaces the whole View, so nothing from a previous row's tree
            /// is reused.
            /// </summary>
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                // BuildRow does the only type check on this context.
                dynamic item = BindingContext;
                View = BuildRow(item);
            }

            public View BuildRow(object rowData)
            {
                // Same rule as MyCellSponsors: a null context returns a null View, and a context
                // of another type makes the cast throw.
                if ((exhibitors_sponsors_manster_Local)rowData != null)
                {
                    cellLayout = new StackLayout();
                    var horizontalmargin = App.ScreenWidth * 2 / 100;
                    var imagebottummargin = App.ScreenWidth * 5 / 100;
                    var textwidth = App.ScreenWidth * 100 / 100;

                    cellImages = new StackLayout
                    {
                        Margin = new Thickness(horizontalmargin, horizontalmargin, horizontalmargin, imagebottummargin),
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Start,

                    };

                    cellImage = new CachedImage
                    {

                        LoadingPlaceholder = "loadingIcon.jpg",
                        CacheDuration = TimeSpan.FromDays(30),
                        RetryCount = 3,
                        RetryDelay = 500,
                        WidthRequest = App.ScreenWidth * 17 / 100,
                        HeightRequest = App.ScreenHeight * 6 / 100,
                        Source = "loadingIcon.jpg"
                    };

                    cellImages.Children.Add(cellImage);

                    celltextTitle = new Label
                    {
                        FontSize = 14,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#2b6893"),
                        FontFamily = "Helvetica-Normal",
                    };

                    cellBooths = new Label
                    {
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",

                    };

                    celltextURL = new Label
                    {
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",

                    };

                    // NoWrap keeps each category value on a single line. The title and booth
                    // labels use WordWrap, which is what makes row heights differ.
                    cellCompany_Categary = new Label
                    {
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",
                    };

                    cellProduct_Categary = new Label
                    {
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",
                    };

                    CellDisplayLogo = new Label
                    {
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",
                    };


                    // Caption labels are recreated for every row, because a view can sit in only
                    // one row's tree.
                    lblBooths = new Label
                    {
                        Text = "Booth :",
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",
                    };

                    lblProduct = new Label
                    {
                        Text = "Product Category :",
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",
                    };

                    lblCompany = new Label
                    {
                        Text = "Company Category :",
                        FontSize = 11,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#777777"),
                        FontFamily = "Helvetica-Normal",
                    };

                    // Same name-based bindings as MyCellSponsors. A row object lacking one of
                    // these properties leaves that label empty instead of failing.
                    cellCompany_Categary.SetBinding(Label.TextProperty, "company_category");
                    cellCompany_Categary.SetBinding(ClassIdProperty, "url");

                    cellProduct_Categary.SetBinding(Label.TextProperty, "product_category");
                    cellProduct_Categary.SetBinding(ClassIdProperty, "url");

                    celltextURL.SetBinding(Label.TextProperty, "url");
                    celltextURL.SetBinding(ClassIdProperty, "url");


                    cellBooths.SetBinding(Label.TextProperty, "booths");
                    cellBooths.SetBinding(ClassIdProperty, "url");

                    celltextTitle.SetBinding(Label.TextProperty, "name");
                    celltextTitle.SetBinding(ClassIdProperty, "url");





                    // Title first, then booth, company category and product category pairs, in the
                    // same order as the sponsor cell.
                    LayoutTitleTimeandImagearea = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Margin = new Thickness(5, 5, 5, 5),
                        Spacing = 0,
                        BackgroundColor = Color.White,
                        WidthRequest = App.ScreenWidth,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        Children =
							{
							   celltextTitle,
                               new StackLayout
                                {
                                 Orientation =StackOrientation.Horizontal,

                                 Children = {
                                        lblBooths,
                                        cellBooths

                                            }
                                  },

                               new StackLayout
                                {
                                 Orientation =StackOrientation.Horizontal,

                                 Children = {
                                        lblCompany,
                                         cellCompany_Categary

                                            }
                                  },


                               new StackLayout
                                {
                                 Orientation =StackOrientation.Horizontal,

                                 Children = {
                                        lblProduct,
                                        cellProduct_Categary

                                            }
                                  }

							}
                    };


                    // White full-width row with 5 units of left padding, wrapping the text column.
                    layouttextArea = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(5, 0, 0, 0),
                        BackgroundColor = Color.White,
                        WidthRequest = App.ScreenWidth,
                        Children =
							{
							    LayoutTitleTimeandImagearea
							}
                    };



                    stkFinalMainCell = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                        Children =
							{
							  layouttextArea
                            }
                    };


                    // The outermost stack is what the cell shows as its View.
                    cellLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                        Children =
							{
				              stkFinalMainCell
                            }
                    };


                    // Returned to OnBindingContextChanged, which assigns it to View.
                    return cellLayout;

                }
                else
                {

                    return null;
                }
            }
        }
    }
}
