/*
 * Shows a searchable list of presenters read from a local database and opens a detail page for the
 * one tapped. The constructor builds the whole layout in code: a coloured header and search box
 * above a framed list filled from presenter_main_Local_Db.GetAllItem with the search text wrapped
 * in percent signs. Typing in the box, or App raising UpdatePresenter while this page is
 * subscribed, reruns that query and replaces the list's ItemsSource. Each row is drawn by the
 * nested MyCell, which builds its views in code whenever its binding context changes. Exceptions
 * in the constructor and in the search handler are reported to App Center as handled errors and
 * swallowed.
 */
using Acr.UserDialogs;
using FFImageLoading.Forms;
using Microsoft.AppCenter.Crashes;

using Newtonsoft.Json;

using System;

using System.Collections.ObjectModel;
using TelneTo.Controls;
using TelneTo.Models;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTo.Pages
{
    public class AllPresenter : ContentPage
    {
        /// <summary>
        /// These row views are static, so every MyCell and every AllPresenter instance writes the
        /// same fields; each BuildRow call overwrites them with the views of the row it just built,
        /// and only the View it returns stays with the cell.
        /// </summary>
        static StackLayout stkFinalMainCell;
        static StackLayout cellImages;
        static StackLayout cellLayout;
        static Label celltextArea;

        static StackLayout layouttextArea;
        static StackLayout layoutDateArea;
        static Label celltextdate;
        static Label celltextRoom;


        static CachedImage cellImage;
        static StackLayout LayoutTitleTimeandImagearea;
        static Label celltextstart;
        static Label celltextEnd;
        static Label celltextTitle;

        static Label celltexttext;
        static Label CelllblLastname;
        static Label lblPresenters;

        static Label CelllblFirastname;
        static Label CelllblDesignation;
        static Label CelllblDepartment;
        ListView listView;
        string network = "";
        ObservableCollection<presenter_main_Local> _listData;

        /// <summary>
        /// The getter creates an empty collection on first read, so it never returns null. The
        /// setter only swaps the field and raises no change notification, so code that assigns it
        /// also sets listView.ItemsSource itself.
        /// </summary>
        public ObservableCollection<presenter_main_Local> AllPresentersData
        {
            get
            {
                return _listData ??
                    (_listData = new ObservableCollection<presenter_main_Local>());
            }
            set
            {
                _listData = value;
            }
        }
        /// <summary>
        /// This page's search box, read by updatePresenter and the filters.
        /// </summary>
        MyEntry txtsearch;
        /// <summary>
        /// Static, so the tap guard is shared by every instance of this page: 0 means a selection
        /// may be handled, 1 means one is in progress.
        /// </summary>
        static int Singleclick;
        presenter_main_Local_Db _database;
        public AllPresenter(string type)
        {
            try
            {
                // Subscribes to a static event, so App keeps a reference to this page for as long
                // as the handler stays attached: OnDisappearing removes it and OnAppearing adds it
                // again.
                App.UpdatePresenter += updatePresenter;
                App.PageName = "AllPresenter";
                ThemeData theme_Data = new ThemeData();
                string logo_image = "";
                logo_image = theme_Data.GetOtherLogoImage();
                NavigationPage.SetTitleIcon(this, logo_image);

                // Only the exact string "0" shows the navigation bar; any other value, null
                // included, hides it.
                if (type == "0")
                {
                    NavigationPage.SetHasNavigationBar(this, true);
                }
                else
                {
                    NavigationPage.SetHasNavigationBar(this, false);
                }
                BackgroundColor = Color.White;
                network = WebControl.CheckNetworkConnection();

                if (_database == null)
                {
                    _database = new presenter_main_Local_Db();
                }

                // Width is 97 percent of the screen width; for a screen width of 400 that is 388.
                txtsearch = new MyEntry
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.FromHex("#878586"),
                    WidthRequest = App.ScreenWidth * 97 / 100,
                    Placeholder = "Search By Name"
                };
                Frame Txtsearchframe = new Frame { HeightRequest = 35, Margin = 3, CornerRadius = 0, IsClippedToBounds = true, Content = txtsearch };

                // Android gets a taller frame with side padding only; iOS keeps 35 with padding on
                // all sides, and other platforms keep the 35 set above with the Frame's default
                // padding.
                if (Device.OS == TargetPlatform.Android)
                {
                    Txtsearchframe.HeightRequest = 38;
                }
                else if (Device.OS == TargetPlatform.iOS)
                {
                    Txtsearchframe.HeightRequest = 35;
                }

                if (Device.OS == TargetPlatform.Android)
                {
                    Txtsearchframe.Padding = new Thickness(2, 0, 2, 0);
                }
                else if (Device.OS == TargetPlatform.iOS)
                {
                    Txtsearchframe.Padding = new Thickness(2, 2, 2, 2);
                }

                var dataTemplate = new DataTemplate(typeof(MyCell));
                // The search text is wrapped in percent signs before the query, so typing "ann"
                // sends "%ann%". The same pattern is built in the TextChanged handler and in
                // updatePresenter.
                AllPresentersData = new ObservableCollection<presenter_main_Local>(
                _database.GetAllItem("%" + txtsearch.Text + "%"));
                listView = new InfiniteListView
                {
                    HeightRequest = App.ScreenHeight,
                    WidthRequest = App.ScreenWidth,
                    ItemsSource = AllPresentersData,
                    SeparatorVisibility = SeparatorVisibility.Default,
                    ItemTemplate = dataTemplate
                };
                listView.HasUnevenRows = true;
                listView.ItemSelected += async (sender, e) =>
                {
                    // A second tap while the first is still navigating returns here, before any
                    // loading dialog is shown.
                    if (Singleclick == 0)
                    {
                        Singleclick = 1;
                    }
                    else
                    {
                        return;
                    }
                    // The loading dialog is created before the null check, so the finally block
                    // disposes it on every path past the guard, including the early return for a
                    // null item.
                    var progressbar = UserDialogs.Instance.Loading("Please wait....");
                    try
                    {
                        // A null item, as raised when the selection is cleared, only releases the
                        // guard.
                        if (e.SelectedItem == null)
                        {
                            Singleclick = 0;
                            return;
                        }

                        Title = "";

                        presenter_main_Local selecteditem = (presenter_main_Local)e.SelectedItem;

                        var page = new Presenter(selecteditem.id, selecteditem.image);

                        await Navigation.PushAsync(page);
                        ((ListView)sender).SelectedItem = null;
                        // Released only after the push and the deselect. Clearing SelectedItem
                        // raises ItemSelected again with a null item, and because Singleclick is
                        // still 1 that call returns at the guard rather than opening anything. If
                        // PushAsync throws, this line is skipped and the flag stays at 1.
                        Singleclick = 0;
                    }
                    finally
                    {
                        progressbar?.Dispose();
                    }
                };

                /// Presenters
                lblPresenters = new Label
                {
                    Text = "Presenters",
                    FontSize = 14,
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = Color.White,
                    FontFamily = "Helvetica-Normal",
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };

                Frame presenterframe = new Frame { HeightRequest = 35, CornerRadius = 0, IsClippedToBounds = true, Padding = 4, Content = lblPresenters };

                Frame viewframe = new Frame { CornerRadius = 0, IsClippedToBounds = true, OutlineColor = Color.Gray, Padding = 4, Margin = new Thickness(13, 0, 13, 5), Content = listView };


                StackLayout stksearch = new StackLayout()
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(3, 0, 3, 0),
                    BackgroundColor = Color.FromHex("#003336")
                };
                stksearch.Children.Add(presenterframe);
                stksearch.Children.Add(Txtsearchframe);

                string backgroudColor = "";
                // An empty or null theme colour falls back to #003336 for both the header frame
                // and the search strip; otherwise the theme's hex string is parsed by
                // Color.FromHex.
                backgroudColor = theme_Data.GetBackgroud_Color();
                if (String.IsNullOrEmpty(backgroudColor))
                {
                    presenterframe.BackgroundColor = Color.FromHex("#003336");
                    stksearch.BackgroundColor = Color.FromHex("#003336");
                }
                else
                {
                    presenterframe.BackgroundColor = Color.FromHex(backgroudColor);
                    stksearch.BackgroundColor = Color.FromHex(backgroudColor);
                }

                // Runs the database query on every keystroke and builds a new collection each time
                // rather than filtering the existing one.
                txtsearch.TextChanged += (sender, e) =>
                {
                    try
                    {
                        AllPresentersData = new ObservableCollection<presenter_main_Local>(
                      _database.GetAllItem("%" + txtsearch.Text + "%"));

                        // Needed because assigning AllPresentersData does not reach the list on
                        // its own.
                        listView.ItemsSource = AllPresentersData;

                        listView.ItemTemplate = dataTemplate;
                        listView.HasUnevenRows = true;
                    }
                    catch (Exception ex)
                    {
                        // A failed query leaves the previous results on screen.
                        Crashes.TrackError(ex);
                    }
                };

                StackLayout stkmain = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                stkmain.Children.Add(stksearch);
                stkmain.Children.Add(viewframe);

                Content = stkmain;

            }
            catch (Exception ex)
            {
                // If any step above throws, Content may never be assigned and the page shows
                // nothing, though the UpdatePresenter handler may already be attached.
                Crashes.TrackError(ex);
            }
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removed first, so a page that never went away keeps a single handler.
            App.UpdatePresenter -= updatePresenter;
            App.UpdatePresenter += updatePresenter;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // While another page is on top, UpdatePresenter does not refresh this list, and
            // OnAppearing only re-attaches the handler without reloading, so changes made
            // meanwhile appear on the next event or keystroke.
            App.UpdatePresenter -= updatePresenter;
        }

        /// <summary>
        /// Reruns the query with the current search text so an external update keeps the user's
        /// filter. It sets the list's ItemsSource directly and leaves AllPresentersData unchanged.
        /// </summary>
        private void updatePresenter(object sender, EventArgs e)
        {
            listView.ItemsSource = new ObservableCollection<presenter_main_Local>(_database.GetAllItem("%" + txtsearch.Text + "%"));
        }

        /// <summary>
        /// Row template passed to the list as a DataTemplate type. It builds a fresh view tree for
        /// each binding context instead of reusing one.
        /// </summary>
        public class MyCell : ViewCelll
        {
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();

                // The context is read as dynamic and handed to BuildRow, which takes an object;
                // when the context is null, BuildRow returns null and the cell's View is set to
                // null.
                dynamic data = BindingContext;
                View = BuildRow(data);
            }
            public View BuildRow(object rowData)
            {
                // The cast lets a null context through, leading to the null return below; a
                // context of any other type throws InvalidCastException here.
                if ((presenter_main_Local)rowData != null)
                {
                    cellLayout = new StackLayout();

                    var horizontalMargin = App.ScreenWidth * 2 / 100;
                    var bottomMargin = App.ScreenWidth * 5 / 100;

                    cellImages = new StackLayout
                    {
                        BackgroundColor = Color.Red,
                        Margin = new Thickness(horizontalMargin, 0, horizontalMargin, bottomMargin),
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        WidthRequest = App.ScreenWidth * 17 / 100,
                        HeightRequest = App.ScreenHeight * 8 / 100
                    };

                    cellImage = new CachedImage
                    {
                        Margin = new Thickness(5, 5, 5, 5),
                        LoadingPlaceholder = "loadingIcon.jpg",
                        CacheDuration = TimeSpan.FromDays(30),
                        RetryCount = 3,
                        RetryDelay = 500,
                        WidthRequest = App.ScreenWidth * 17 / 100,
                        HeightRequest = App.ScreenHeight * 8 / 100
                    };

                    cellImages.Children.Add(cellImage);


                    // Labels
                    CelllblFirastname = new Label
                    {
                        FontSize = 14,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.FromHex("#2b6893"),
                        FontFamily = "Helvetica-Normal",
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    // The first name never wraps, while the last name may wrap within whatever
                    // width is left beside it in the horizontal row.
                    CelllblLastname = new Label
                    {
                        FontSize = 14,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#2b6893"),
                        FontFamily = "Helvetica-Normal",
                        VerticalTextAlignment = TextAlignment.Center
                    };

                    CelllblDesignation = new Label
                    {
                        FontSize = 12,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.Gray,
                        FontFamily = "Helvetica-Normal",
                        FontAttributes = FontAttributes.Italic,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    CelllblDepartment = new Label
                    {
                        FontSize = 12,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.Gray,
                        FontFamily = "Helvetica-Normal",
                        VerticalTextAlignment = TextAlignment.Center
                    };


                    // The path strings must match property names on the bound object exactly,
                    // including "lastername" and "oganization"; a non-matching path leaves the
                    // label empty rather than failing. Each label's ClassId is also bound to the
                    // row's id.
                    CelllblFirastname.SetBinding(Label.TextProperty, "firstname");
                    CelllblFirastname.SetBinding(ClassIdProperty, "id");


                    CelllblLastname.SetBinding(Label.TextProperty, "lastername");
                    CelllblLastname.SetBinding(ClassIdProperty, "id");


                    CelllblDesignation.SetBinding(Label.TextProperty, "title");
                    CelllblDesignation.SetBinding(ClassIdProperty, "id");

                    CelllblDepartment.SetBinding(Label.TextProperty, "oganization");
                    CelllblDepartment.SetBinding(ClassIdProperty, "id");

                    // Stacks the name row, then title, then organization, with 10 units of padding
                    // and a width request equal to the full screen width.
                    StackLayout CellDataLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = Color.White,
                        Padding = 10,
                        WidthRequest = App.ScreenWidth,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.Start
                    };

                    StackLayout FNLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Spacing = 5
                    };

                    FNLayout.Children.Add(CelllblFirastname);
                    FNLayout.Children.Add(CelllblLastname);

                    CellDataLayout.Children.Add(FNLayout);
                    CellDataLayout.Children.Add(CelllblDesignation);
                    CellDataLayout.Children.Add(CelllblDepartment);

                    // The returned tree is CellImagelayout holding CellDataLayout, which holds the
                    // name row and the two gray labels; the static fields end up pointing at the
                    // parts of this row.
                    LayoutTitleTimeandImagearea = CellDataLayout;


                    StackLayout CellImagelayout = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start
                    };

                    CellImagelayout.Children.Add(LayoutTitleTimeandImagearea);



                    cellLayout= CellImagelayout;
                    return cellLayout;
                }
                else
                {
                    // Returned for a null context, so the cell is left with no View.
                    return null;
                }
            }

        }
    }
}
