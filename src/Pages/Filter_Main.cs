/*
 * Builds a dimmed pop-up page that lists filter groups, each with a collapsible set of checkbox
 * options, and writes the chosen options back to local storage. The constructor reads the groups
 * and their options from the FilterData store and builds one header row and one checkbox list per
 * group. It also records the IDs of options already checked in a local list, CHecked_ID. Local
 * functions declared in the constructor share that list: checkbox taps add and remove IDs, and
 * Apply or Clear All persist it through UpdateDB. UpdateDB then resets and refreshes the four
 * master stores, asks the parent page to reapply its filter and pops this page. The X button skips
 * the save and only triggers the parent refresh and the pop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Acr.UserDialogs;

namespace TelneTo.Pages
{
    /// <summary>
    /// A navigation page pushed over the home page; PopAsync in the handlers removes it again.
    /// </summary>
    public class Filter_Main : ContentPage
    {
        /// <summary>
        /// Supplies the filter groups and their options, and receives the checked flags when the
        /// user applies or clears.
        /// </summary>
        FilterData _databaseMain;
        /// <summary>
        /// These four master stores are unchecked and then refreshed by UpdateDB after the checked
        /// flags in _databaseMain have been rewritten.
        /// </summary>
        session_topics_master_Local_DB _databaseTopic;
        session_theme_master_Local_DB _databasetheme;
        session_audience_master_Local_DB _databaseaudence;
        session_type_master_Local_DB _databasetype;
        /// <summary>
        /// The round "X" close button placed to the left of the frame.
        /// </summary>
        Button button;

        /// <summary>
        /// One recognizer instance is attached to every group's expand or collapse image, so the
        /// handler tells groups apart only by its sender.
        /// </summary>
        TapGestureRecognizer tapGestureimgPlusMinus;

        /// <summary>
        /// Shared by every option checkbox image in the same way; the tapped image's StyleId
        /// carries the option ID.
        /// </summary>
        TapGestureRecognizer tapGestureCheckBox;


        /// <summary>
        /// These control fields are overwritten on each loop pass and end up holding the last
        /// group's controls, so the handlers work from the sender and the visual tree, not from
        /// these fields.
        /// </summary>
        Image ImgPlusMinus, imgchkFilter;
        Label lblcheckboxName,lblTypes;
        StackLayout chk, DynamicStkType, stkLabel, stkUpperstack, Final;
        Button btnApply, btnClearAll;
        Frame mainframe;
        ScrollView scrollviewMian;
        /// <summary>
        /// The filter groups read from _databaseMain; each entry's Type names one group.
        /// </summary>
        List<FilterdataFrom_Web> FilterData { get; set; }
        /// <summary>
        /// The options of the group currently being built in the loop.
        /// </summary>
        List<FilterdataFrom_Web> TypeOptions { get; set; }
        /// <summary>
        /// Sizes for the close button, chosen through Device.OnPlatform in the order iOS, Android,
        /// Windows Phone; a radius of 22 on a 44 by 44 button makes it a circle.
        /// </summary>
        private const int BUTTON_HEIGHT = 44;

        private const int BUTTON_HEIGHT_WP = 72;

        private const int BUTTON_HALF_HEIGHT = 22;

        private const int BUTTON_HALF_HEIGHT_WP = 35;

        private const int BUTTON_WIDTH = 44;

        private const int BUTTON_WIDTH_WP = 72;

        private const int BUTTON_BORDER_WIDTH = 2;

        /// <summary>
        /// The Parent parameter hides the page's inherited Parent property, so every use of Parent
        /// in the local functions below reaches this TIhomepage argument, captured by the closures.
        /// </summary>
        public Filter_Main(TIhomepage Parent)
        {
            try
            {
                App.PageName = "Filter_Main";
                // Holds the option IDs as strings, exactly as they are stored in each checkbox's
                // StyleId, so a tap can add or remove the same text.
                var CHecked_ID = new List<string>();
                // Black at half opacity dims the content behind the pop-up.
                BackgroundColor = new Color(0, 0, 0, 0.5);
                NavigationPage.SetHasNavigationBar(this, false);
                if (_databasetype == null)
                {
                    _databasetype = new session_type_master_Local_DB();
                }
                if (_databaseaudence == null)
                {
                    _databaseaudence = new session_audience_master_Local_DB();
                }

                if (_databasetheme == null)
                {
                    _databasetheme = new session_theme_master_Local_DB();
                }

                if (_databaseMain == null)
                {
                    _databaseMain = new FilterData();
                }

                if (FilterData != null)
                {
                    FilterData = new List<FilterdataFrom_Web>();
                }
                if (_databaseTopic == null)
                {
                    _databaseTopic = new session_topics_master_Local_DB();
                }

                // Sizes are percentages of the screen; with a 400-wide screen, for example, the
                // scroll view requests 400 * 80 / 100 = 320 and the frame 312.
                scrollviewMian = new ScrollView
                {
                    WidthRequest = App.ScreenWidth * 80 / 100,
                    Orientation = ScrollOrientation.Vertical,
                    IsVisible = true,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = (App.ScreenHeight * 70) / 100
                };
                stkLabel = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    WidthRequest = App.ScreenWidth * 50 / 100,
                };

                Final = new StackLayout
                {
                    BackgroundColor = Color.White,
                    Orientation = StackOrientation.Vertical,
                    WidthRequest = App.ScreenWidth * 80 / 100,
                };

                btnApply = new Button
                {
                    BackgroundColor = Color.Maroon,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = App.ScreenWidth * 30 / 100,
                    Text = "Apply",
                    TextColor = Color.White,
                    HeightRequest = 35
                };
                btnClearAll = new Button
                {
                    BackgroundColor = Color.Maroon,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = App.ScreenWidth * 30 / 100,
                    Text = "Clear All",
                    TextColor = Color.White,
                    HeightRequest = 35
                };
                // Apply and Clear All request a height of 40 on Android and 35 on the other
                // platforms.
                if (Device.OS == TargetPlatform.Android)
                {
                    btnApply.HeightRequest = 40;
                    btnClearAll.HeightRequest = 40;
                }

                tapGestureCheckBox = new TapGestureRecognizer();
                tapGestureimgPlusMinus = new TapGestureRecognizer();

                // If this call throws, the catch below runs and Content is never assigned, so the
                // page shows only the dimmed background.
                this.FilterData = _databaseMain.GetTypeItems().ToList();


                if (this.FilterData != null)
                {
                    if (this.FilterData.Count > 0)
                    {
                        // For each group this builds a header row, a list of option rows and a
                        // divider, then appends them as one block to Final.
                        foreach (var dt in this.FilterData)
                        {
                            lblTypes = new Label
                            {
                                TextColor = Color.Black,
                                FontSize = 16,
                                FontFamily = "Helvetica-Normal",

                            };

                            lblTypes.Text = dt.Type;


                            ImgPlusMinus = new Image
                            {

                                HorizontalOptions = LayoutOptions.End,
                                WidthRequest = 25,
                                HeightRequest = 25,
                            };

                            // The group's type name is kept on the image; the tap handler finds
                            // the group's list through the layout tree, not through this value.
                            ImgPlusMinus.StyleId = dt.Type.ToString();

                            ImgPlusMinus.GestureRecognizers.Add(tapGestureimgPlusMinus);

                            // The header has two children: a left box with the group name and a
                            // right box with the toggle image; the toggle handler climbs through
                            // these exact parents.
                            DynamicStkType = new StackLayout
                            {
                                WidthRequest = ((App.ScreenWidth * 68) / 100),
                                Orientation = StackOrientation.Horizontal,
                                HeightRequest = 35,
                                Children =
                                {
                                    new StackLayout
                                    {
                                        WidthRequest = ((App.ScreenWidth * 63) / 100),
                                        HorizontalOptions = LayoutOptions.Start,
                                        VerticalOptions = LayoutOptions.Center,
                                        Margin = new Thickness(5,0,0,0),
                                        Children =
                                        {
                                            lblTypes,
                                        }
                                    },
                                    new StackLayout
                                    {
                                        VerticalOptions = LayoutOptions.Center,
                                        HorizontalOptions = LayoutOptions.End,
                                        Children =
                                        {
                                            ImgPlusMinus,
                                        }

                                    }
                                }

                            };

                            // Holds one row per option; its visibility is what the expand or
                            // collapse image toggles.
                            chk = new StackLayout()
                            {

                                Orientation = StackOrientation.Vertical,
                            };

                            TypeOptions = _databaseMain.GetItemsbyType(dt.Type).ToList();
                            if (TypeOptions.Count > 0)
                            {
                                foreach (var list in TypeOptions)
                                {

                                    imgchkFilter = new Image
                                    {

                                        HorizontalOptions = LayoutOptions.Start,
                                        WidthRequest = 25,
                                        HeightRequest = 25,
                                    };

                                    // An Ischecked value of 1 marks a saved selection; its ID goes
                                    // into CHecked_ID so an Apply without any taps keeps it.
                                    if (list.Ischecked == 1)
                                    {
                                        CHecked_ID.Add((list.ID).ToString());
                                        imgchkFilter.Source = "lightbox_checkbox.png";

                                    }
                                    else
                                    {
                                        imgchkFilter.Source = "lightbox_checkbox_deactive.png";

                                    }

                                    imgchkFilter.GestureRecognizers.Add(tapGestureCheckBox);

                                    // The option ID as text, later read back by the checkbox
                                    // handler to update CHecked_ID.
                                    imgchkFilter.StyleId = (list.ID).ToString();

                                    lblcheckboxName = new Label
                                    {

                                        TextColor = Color.Black,
                                        FontFamily = "Helvetica-Normal",
                                        FontSize = 15,
                                        VerticalTextAlignment = TextAlignment.Center

                                    };

                                    lblcheckboxName.Text = list.Label;


                                    // Each option row holds the checkbox image followed by its
                                    // label text.
                                    StackLayout stk = new StackLayout
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        HorizontalOptions = LayoutOptions.Start,
                                        Spacing = 10,

                                        Children =
                                        {
                                             imgchkFilter,
                                             lblcheckboxName

                                        },



                                    };
                                    chk.Children.Add(stk);

                                }
                            }

                            // The order header, option list, divider is relied on: the toggle
                            // handler takes Children[1] of this block as the option list.
                            stkUpperstack = new StackLayout
                            {
                                Orientation = StackOrientation.Vertical,
                                Children =
                                    {
                                        DynamicStkType,
                                        chk,
                                        new BoxView
                                        {
                                            HeightRequest =1,
                                            Color=Color.DimGray,
                                            WidthRequest=(App.ScreenWidth * 66) /100

                                        }
                                    }
                            };
                            // A group opens expanded with a collapse icon when it already has
                            // checked options, and starts closed otherwise.
                            if (_databaseMain.GetCountChecked(dt.Type) > 0)
                            {
                                ImgPlusMinus.Source = "collaps.png";
                                chk.IsVisible = true;
                            }
                            else
                            {
                                ImgPlusMinus.Source = "expand.png";
                                chk.IsVisible = false;
                            }

                            chk.StyleId = (dt.Type).ToString();

                            Final.Children.Add(stkUpperstack);
                        }
                    }
                }

                // Sized through the BUTTON_ constants above; on iOS and Android this gives a 44 by
                // 44 button with a border radius of 22.
                button = new Button
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    BackgroundColor = Color.Black,
                    BorderColor = Color.Black,
                    TextColor = Color.White,
                    BorderWidth = BUTTON_BORDER_WIDTH,
                    BorderRadius = Device.OnPlatform(BUTTON_HALF_HEIGHT, BUTTON_HALF_HEIGHT, BUTTON_HALF_HEIGHT_WP),
                    HeightRequest = Device.OnPlatform(BUTTON_HEIGHT, BUTTON_HEIGHT, BUTTON_HEIGHT_WP),
                    MinimumHeightRequest = Device.OnPlatform(BUTTON_HEIGHT, BUTTON_HEIGHT, BUTTON_HEIGHT_WP),
                    WidthRequest = Device.OnPlatform(BUTTON_WIDTH, BUTTON_WIDTH, BUTTON_WIDTH_WP),
                    MinimumWidthRequest = Device.OnPlatform(BUTTON_WIDTH, BUTTON_WIDTH, BUTTON_WIDTH_WP),
                    Text = "X",
                };





                // Only the group list scrolls; the Apply and Clear All row sits below the scroll
                // view and stays in view.
                scrollviewMian.Content = Final;

                var panel = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children =
                {
                    scrollviewMian,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,

                        Children =
                        {
                            btnApply,
                            btnClearAll
                        }

                    }
                }

                };

                mainframe = new Frame
                {
                    WidthRequest = App.ScreenWidth * 78 / 100,
                    OutlineColor = Color.Black,
                    HasShadow = true,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Content = panel,
                };

                // The close button and the frame sit side by side in a transparent row that is
                // centred on the dimmed page.
                var popup = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.Transparent,
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        button,
                        mainframe
                    }
                };



                // UpdateDB is not awaited; its database calls run synchronously up to the PopAsync
                // await, so the loading dialog is shown while those writes run.
                async void onbtnApplyClick(object sender, EventArgs e)
                {
                    using (UserDialogs.Instance.Loading("Please wait...."))
                    {
                        UpdateDB();
                    };
                };

                // Makes CHecked_ID the full set of checked options, then brings each of the four
                // master stores up to date from it.
                async void UpdateDB()
                {
                    // Everything is cleared first, so options removed from CHecked_ID end up
                    // unchecked and only the listed IDs are set back to 1.
                    _databaseMain.UncheckAll();
                    foreach (var id in CHecked_ID)
                    {
                        _databaseMain.UpdateItemIsChecked((id), 1);
                    };
                    // Each master store is reset before UpdateFilters; the reset and refresh are
                    // done for each store in turn, after the main store has been written.
                    _databasetype.updatealltouncheck();
                    _databasetype.UpdateFilters();
                    _databasetheme.updatealltouncheck();
                    _databasetheme.UpdateFilters();
                    _databaseaudence.updatealltouncheck();
                    _databaseaudence.UpdateFilters();

                    _databaseTopic.updatealltouncheck();
                    _databaseTopic.UpdateFilters();

                    // The parent home page reapplies its filter before this pop-up is removed from
                    // the navigation stack.
                    Parent.applyFilter();
                    await Navigation.PopAsync();
                };

                // Emptying CHecked_ID before UpdateDB means nothing is rechecked, so every option
                // ends up unchecked and the page closes.
                async void onbtnClearAllClick(object sender, EventArgs e)
                {
                    using (UserDialogs.Instance.Loading("Please wait...."))
                    {
                        _databaseMain.UncheckAll();
                        CHecked_ID.Clear();
                        UpdateDB();
                    };
                };

                // Closes without writing anything: checkbox taps made since the page opened are
                // discarded, though the parent still reapplies its filter.
                async void onbtnxClearclick(object sender, EventArgs e)
                {

                using (UserDialogs.Instance.Loading("Please wait...."))
                {
                     Parent.applyFilter();
                    await Navigation.PopAsync();
                    };
                   

                };

                // The checked state is read from the image's current file name, and CHecked_ID is
                // updated from the tapped image's StyleId.
                void onimgCheckboxTapped(object sender, EventArgs e)
                {
                    var img = sender as Image;

                    // The comparison assumes Source was set from a file-name string, which yields
                    // a FileImageSource; every checkbox image here is set that way.
                    if ((img.Source as FileImageSource).File.ToString() == "lightbox_checkbox_deactive.png")
                    {
                        img.Source = "lightbox_checkbox.png";
                        CHecked_ID.Add(img.StyleId);
                    }
                    else
                    {
                        // List.Remove deletes only the first matching ID; a tap adds an ID only
                        // when the box shows as unchecked.
                        CHecked_ID.Remove(img.StyleId);
                        img.Source = "lightbox_checkbox_deactive.png";
                    }

                };

                // Shows or hides one group's option list and swaps its icon between expand.png and
                // collaps.png.
                void onTappedimgPlusMines(object sender, EventArgs e)
                {
                    var img = sender as Image;

                    // The climb goes from the image to its wrapper box, then to the header row,
                    // then to the group block, whose second child is the option list; changing
                    // that nesting breaks this lookup.
                    var stkChecks = (((((img.Parent as StackLayout).Parent as StackLayout).Parent as StackLayout).Children[1]) as StackLayout);

                    if ((img.Source as FileImageSource).File.ToString() == "expand.png")
                    {

                        stkChecks.IsVisible = true;
                        img.Source = "collaps.png";
                    }
                    else
                    {
                        img.Source = "expand.png";
                        stkChecks.IsVisible = false;
                    }


                };

                // The handlers are attached only after all controls exist, and the taps reach them
                // through the two shared recognizers.
                btnClearAll.Clicked += onbtnClearAllClick;

                btnApply.Clicked += onbtnApplyClick;

                button.Clicked += onbtnxClearclick;

                tapGestureCheckBox.Tapped += onimgCheckboxTapped;

                tapGestureimgPlusMinus.Tapped += onTappedimgPlusMines;
                // Content is set last, so the pop-up appears only when the whole build has
                // succeeded.
                Content = popup;
            }
            catch (Exception ex)
            {
                // Any failure while building the page is reported to App Center and is not passed
                // on, so the page still opens and the constructor returns normally.
                Crashes.TrackError(ex);
            }
        }
    }
}
