/*
 * Builds the signed-in user's schedule page: a title bar in the theme colour, an HTML note in a
 * scrolling web view, and two session lists read from local databases for App.userInfo.userid. The
 * hosted-sessions list is shown only to hosts. Before binding, each list numbers its items within
 * each run of equal Date values, and the two cell classes use that number to show a date header
 * only above the first row of a run. Selecting a row in either list pushes an Attendee page for
 * that row's sessionid, and a static flag lets only one such navigation run at a time. The
 * constructor builds every view and loads both lists, while OnAppearing reloads and renumbers only
 * the schedule list. Many views are static fields, so all page instances share them and every cell
 * build overwrites them.
 */
using System;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using FFImageLoading;
using FFImageLoading.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelneTo.Controls;
using TelneTo.Models;
using Xamarin.Forms;


namespace TelneTo.Pages
{
    public class MySchedule : ContentPage
    {
        /// <summary>
        /// Backing field for EventLogSheduledData; stays null until the property is first read or
        /// assigned.
        /// </summary>
        ObservableCollection<EventData> _listData;
        ObservableCollection<EventData> _listDataa;
        /// <summary>
        /// A read returns the current collection, or creates and stores an empty one when the field
        /// is null, so a read never yields null even after null was assigned. The constructor and
        /// OnAppearing replace the whole collection instead of editing it in place.
        /// </summary>
        public ObservableCollection<EventData> EventLogSheduledData
        {
            get { return _listData ?? (_listData = new ObservableCollection<EventData>()); }
            set { _listData = value; }
        }
        /// <summary>
        /// Uses the same lazy-creation rule as EventLogSheduledData. It holds the hosted sessions,
        /// which only the constructor fills, from session_Main_Local_DB.
        /// </summary>
        public ObservableCollection<EventData> EventLogHostDataa
        {
            get { return _listDataa ?? (_listDataa = new ObservableCollection<EventData>()); }
            set { _listDataa = value; }
        }

        static string datemyschedule = "Monday January 21, 2001";
        static string dateHost = "";

        /// <summary>
        /// Wraps the layout holding the HTML note; its Content is set near the end of the
        /// constructor, after the rest of the page is built.
        /// </summary>
        ScrollView scrollviewMian;
        ListView listView;
        ListView listViewHost;
        /// <summary>
        /// Created in the constructor, before the schedule list is loaded. OnAppearing reads it
        /// again, which works because the constructor always runs first.
        /// </summary>
        Myscheduledata_Local_DB _DatabaseMyschedule;
        ThemeData _Datasetheme;

        /// <summary>
        /// Row cell for the hosted-sessions list (templateCell2). It builds the same layout as
        /// MyCell, but stores its pieces in the static fields whose names end in 1.
        /// </summary>
        public class MyCelll : ViewCell
        {
            /// <summary>
            /// Rebuilds the whole row each time the binding context changes, including when the
            /// ListView gives a reused cell another item. The new View inherits that context, so
            /// the bindings set in BuildRow1 resolve against the current item.
            /// </summary>
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var data = BindingContext;
                View = this.BuildRow1(data);
            }

            /// <summary>
            /// The direct cast throws InvalidCastException for an item that is not an EventData; a
            /// null context returns a null View. The row is a grey date header above a white block
            /// that holds "start - end" and, below it, the title.
            /// </summary>
            public View BuildRow1(object rowData)
            {
                EventData currentdata = (EventData)rowData;

                if (currentdata != null)
                {
                    #region ContectDesign
                    cellLayout = new StackLayout();
                    // Sizes are percentages of App.ScreenWidth; with a width of 400, _h is 8 (2
                    // percent) and _h1 is 20 (5 percent), used as the image row's side and bottom
                    // margins.
                    double _h = App.ScreenWidth * 2 / 100;
                    double _h1 = App.ScreenWidth * 5 / 100;
                    double _t = App.ScreenWidth * 100 / 100;
                    cellImages1 = new StackLayout { Margin = new Thickness(_h, 0, _h, _h1), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Start };
                    cellImage1 = new CachedImage
                    {
                        LoadingPlaceholder = "loadingIcon.jpg",
                        CacheDuration = TimeSpan.FromDays(30),
                        RetryCount = 3,
                        RetryDelay = 500,
                        WidthRequest = (App.ScreenWidth * 17 / 100),
                        HeightRequest = (App.ScreenHeight * 8 / 100),
                        Source = "loadingIcon.jpg"
                    };
                    cellImages1.Children.Add(cellImage1);

                    // A new hyphen label is made for every row build and sits between the start
                    // and end labels.
                    Label hyphen = new Label
                    {
                        Text = "-",
                        FontSize = 8,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Black,
                        FontFamily = "Helvetica-Normal",
                    };

                    celltextdate1 = new Label
                    {
                        FontSize = 15,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Black,
                        FontFamily = "Helvetica-Normal Reguler",

                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    celltextstart1 = new Label
                    {
                        FontSize = 8,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Gray,
                        FontFamily = "Helvetica-Normal",
                    };
                    celltextEnd1 = new Label
                    {
                        FontSize = 8,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Gray,
                        FontFamily = "Helvetica-Normal",
                    };
                    celltextTitle1 = new Label
                    {
                        FontSize = 14,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#2b6893"),
                        HorizontalTextAlignment = TextAlignment.Start,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontFamily = "Helvetica-Normal"
                    };

                    // Every label binds its text to one EventData property and its ClassId to
                    // sessionid, so any label in the row carries the row's session id.
                    celltextdate1.SetBinding(Label.TextProperty, "Date");
                    celltextdate1.SetBinding(ClassIdProperty, "sessionid");

                    celltextTitle1.SetBinding(Label.TextProperty, "Title");
                    celltextTitle1.SetBinding(ClassIdProperty, "sessionid");

                    celltextstart1.SetBinding(Label.TextProperty, "Start");
                    celltextstart1.SetBinding(ClassIdProperty, "sessionid");

                    celltextEnd1.SetBinding(Label.TextProperty, "End");
                    celltextEnd1.SetBinding(ClassIdProperty, "sessionid");

                    // This first value of layouttextArea1 is the horizontal "start - end" row.
                    // layouttextArea13 captures it below, before the field is reassigned to the
                    // date header.
                    layouttextArea1 = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,

                        BackgroundColor = Color.White,
                        WidthRequest = (App.ScreenWidth),
                        VerticalOptions = LayoutOptions.StartAndExpand,

                        Children = {
                            new StackLayout() {
                                Orientation = StackOrientation.Horizontal,
                                VerticalOptions = LayoutOptions.StartAndExpand,
                                Children = {
                                    celltextstart1,hyphen,celltextEnd1
                                }
                            },
                        },

                    };

                    // Holds only the title label, which word-wraps, so long titles make the row
                    // taller; HasUnevenRows on the list allows for that.
                    StackLayout layouttextArea12 = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        WidthRequest = (App.ScreenWidth),
                        VerticalOptions = LayoutOptions.Center,
                        Children = {
                            celltextTitle1,
                        },

                    };

                    // Stacks the time row over the title; it keeps its own reference to the time
                    // row, so the reassignment that follows does not remove it.
                    StackLayout layouttextArea13 = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        WidthRequest = (App.ScreenWidth),
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Children = { layouttextArea1, layouttextArea12 },

                    };

                    // Reassigns the static field to the grey date header. After this, the cell
                    // holds two different stacks that were both stored in layouttextArea1 at some
                    // point.
                    layouttextArea1 = new StackLayout
                    {
                        Padding = new Thickness(5, 0, 0, 0),
                        BackgroundColor = Color.FromHex("#ededed"),
                        WidthRequest = (App.ScreenWidth),
                        HeightRequest = 0,
                        Children = {
                        celltextdate1,
                        },

                    };
                    // Only the first item of a date run gets a 35-unit header; the others keep a
                    // requested height of 0. For dates A, A, B the rows get rno 1, 2, 1, so
                    // headers appear above the first A and the B.
                    if (currentdata.rno == 1)
                    {
                        layouttextArea1.HeightRequest = 35;
                    }
                    // Puts the date header above the time-and-title block, in that order.
                    stkFinalMainCell1 = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                        Children = { layouttextArea1, layouttextArea13 },

                    };
                    cellLayout1 = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                        Children = { stkFinalMainCell1 },

                    };


                    #endregion contents desgin

                    // The returned layout becomes the cell's View. The static fields now point at
                    // this row's views until the next row is built.
                    return cellLayout1;
                }
                else { return null; }

            }

        }

        /// <summary>
        /// Row cell for the schedule list (templateCell). Its layout matches MyCelll, but it writes
        /// the static fields without the 1 suffix.
        /// </summary>
        public class MyCell : ViewCelll
        {
            protected override void OnBindingContextChanged()
            {
                // Like MyCelll, it rebuilds the row on every binding-context change, so a recycled
                // cell always shows its current item.
                base.OnBindingContextChanged();
                var data = BindingContext;
                View = this.BuildRow(data);
            }

            /// <summary>
            /// Throws on a non-EventData item and returns null for a null context, as in BuildRow1.
            /// </summary>
            public View BuildRow(object rowData)
            {
                EventData currentdata = (EventData)rowData;

                if (currentdata != null)
                {
                    #region ContectDesign
                    cellLayout = new StackLayout();
                    double _h = App.ScreenWidth * 2 / 100;
                    double _h1 = App.ScreenWidth * 5 / 100;
                    double _t = App.ScreenWidth * 100 / 100;
                    cellImages = new StackLayout { Margin = new Thickness(_h, 0, _h, _h1), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Start };
                    cellImage = new CachedImage
                    {
                        LoadingPlaceholder = "loadingIcon.jpg",
                        CacheDuration = TimeSpan.FromDays(30),
                        RetryCount = 3,
                        RetryDelay = 500,
                        WidthRequest = (App.ScreenWidth * 17 / 100),
                        HeightRequest = (App.ScreenHeight * 8 / 100),
                        Source = "loadingIcon.jpg"
                    };
                    cellImages.Children.Add(cellImage);

                    Label hyphen = new Label
                    {
                        Text = "-",
                        FontSize = 8,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Black,
                        FontFamily = "Helvetica-Normal",


                    };

                    celltextdate = new Label
                    {
                        FontSize = 15,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Black,
                        FontFamily = "Helvetica-Normal Reguler",
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    celltextstart = new Label
                    {
                        FontSize = 8,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Gray,
                        FontFamily = "Helvetica-Normal",
                    };
                    celltextEnd = new Label
                    {
                        FontSize = 8,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Gray,
                        FontFamily = "Helvetica-Normal",
                    };
                    celltextTitle = new Label
                    {
                        FontSize = 14,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#2b6893"),
                        HorizontalTextAlignment = TextAlignment.Start,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontFamily = "Helvetica-Normal"
                    };

                    // Binds Date, Title, Start and End to the labels' text, and sessionid to each
                    // label's ClassId.
                    celltextdate.SetBinding(Label.TextProperty, "Date");
                    celltextdate.SetBinding(ClassIdProperty, "sessionid");

                    celltextTitle.SetBinding(Label.TextProperty, "Title");
                    celltextTitle.SetBinding(ClassIdProperty, "sessionid");

                    celltextstart.SetBinding(Label.TextProperty, "Start");
                    celltextstart.SetBinding(ClassIdProperty, "sessionid");

                    celltextEnd.SetBinding(Label.TextProperty, "End");
                    celltextEnd.SetBinding(ClassIdProperty, "sessionid");

                    // The first value of the static layouttextArea is the "start - end" row.
                    // layouttextArea12 keeps it after the field is reassigned below.
                    layouttextArea = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,

                        BackgroundColor = Color.White,
                        WidthRequest = (App.ScreenWidth),
                        VerticalOptions = LayoutOptions.StartAndExpand,

                        Children = {
                            new StackLayout() {
                                Orientation = StackOrientation.Horizontal,
                                VerticalOptions = LayoutOptions.StartAndExpand,
                                Children = {
                                    celltextstart,hyphen,celltextEnd
                                }
                            },
                        },

                    };

                    // This local hides the static field of the same name that MyCelll uses; here
                    // it holds only the title label.
                    StackLayout layouttextArea1 = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        WidthRequest = (App.ScreenWidth),
                        VerticalOptions = LayoutOptions.Center,
                        Children = {
                            celltextTitle,
                        },

                    };

                    StackLayout layouttextArea12 = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        WidthRequest = (App.ScreenWidth),
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Children = { layouttextArea, layouttextArea1 },

                    };

                    // Reassigns the static layouttextArea to the date header. The time row built
                    // above stays inside layouttextArea12.
                    layouttextArea = new StackLayout
                    {
                        Padding = new Thickness(5, 0, 0, 0),
                        BackgroundColor = Color.FromHex("#ededed"),
                        WidthRequest = (App.ScreenWidth),
                        HeightRequest = 0,
                        Children = {
                        celltextdate,
                        },

                    };
                    // Same header rule as in MyCelll: 35 units for rno 1, otherwise a requested
                    // height of 0.
                    if (currentdata.rno == 1)
                    {
                        layouttextArea.HeightRequest = 35;
                    }
                    stkFinalMainCell = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                        Children = { layouttextArea, layouttextArea12 },

                    };
                    cellLayout = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                        Children = { stkFinalMainCell },

                    };


                    #endregion contents desgin

                    return cellLayout;
                }
                else { return null; }

            }

        }

        /// <summary>
        /// Runs on every appearance, including returns from an Attendee page pushed by the
        /// selection handlers. It reloads only the schedule list; the hosted list keeps what the
        /// constructor loaded.
        /// </summary>
        protected override void OnAppearing()
        {
            DataTemplate templateCell = new DataTemplate(typeof(MyCell));
            // Loads a fresh copy for the current user and replaces the collection held by the
            // property.
            EventLogSheduledData = new ObservableCollection<EventData>(_DatabaseMyschedule.GetMyScheduleData(App.userInfo.userid));
            int j = 0;
            string s = "";
            // Numbers items within runs of equal Date, and expects items with the same date to be
            // adjacent. For dates A, B, A every item gets 1, so each A shows its own header. j
            // starts at 0, so the first item gets 1 even when its Date equals the initial "".
            foreach (EventData item in EventLogSheduledData)
            {
                if (s != item.Date)
                {
                    s = item.Date;
                    j = 1;
                }
                else
                {
                    j = j + 1;
                }
                item.rno = j;
            }
            // Setting ItemsSource again is needed: replacing the property alone would leave the
            // list bound to the old collection.
            listView.ItemsSource = EventLogSheduledData;
            listView.ItemTemplate = templateCell;
            listView.HasUnevenRows = true;
        }

        /// <summary>
        /// A type of "0" shows the navigation bar; any other value, including null, hides it. The
        /// constructor needs App.userInfo to be set, because it reads userid and is_host.
        /// </summary>
        public MySchedule(string type)
        {
            App.PageName = "MySchedule";
            // This ThemeData instance supplies the title icon and the title colour; a second one
            // is kept in _Datasetheme for the note text.
            ThemeData themedata = new ThemeData();
            string pathlogoimage = "";
            pathlogoimage = themedata.GetOtherLogoImage();
            Xamarin.Forms.NavigationPage.SetTitleIcon(this, pathlogoimage);
            datemyschedule = "Monday January 21, 2001";
            dateHost = "";
            BackgroundColor = Color.White;
            if (type == "0")
            { Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, true); }
            else
            { Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false); }

            // In the constructor the instance field is still null, so both checks create their
            // objects here.
            if (_Datasetheme == null)
            {
                _Datasetheme = new ThemeData();
            }
            if (_DatabaseMyschedule == null)
            {
                _DatabaseMyschedule = new Myscheduledata_Local_DB();
            }
            lblNote1 = new Label
            {
                TextColor = Color.FromHex("#333333"),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 15,
                FontFamily = "Helvetica-Normal",
            };
            Label lblSessions = new Label
            {
                Text = "Sessions:",
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 15,
                FontFamily = "Helvetica-Normal",
            };
            Label lblHostedSessions = new Label
            {
                Text = "Hosted Sessions:",
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 15,
                FontFamily = "Helvetica-Normal",
            };


            scrollviewMian = new ScrollView
            {
                WidthRequest = App.ScreenWidth,
                Orientation = ScrollOrientation.Vertical,
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };


            lblNote1.Text = _Datasetheme.getmyscheduletext();
            // Renders the theme's schedule text as HTML in a web view that requests 65 percent of
            // the screen height.
            scheduleWebView = new MyWebview
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = App.ScreenWidth,
                HeightRequest = App.ScreenHeight * 65 / 100,
                Source = new HtmlWebViewSource
                {
                    Html = _Datasetheme.getmyscheduletext()
                }
            };

            // The title bar label requests 6 percent of the screen height; its background colour
            // is set further down from the theme.
            lblTitle = new Label
            {
                Text = "My Schedule",
                HeightRequest=App.ScreenHeight*6/100,
                Margin = new Thickness(2, 0, 2, 0),
                TextColor = Color.White,
                FontFamily = "Helvetica-Normal",
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            var stack = new StackLayout
            {
                HeightRequest=App.ScreenHeight*5/100,
                Margin = new Thickness(2, 0, 2, 0),
                Children = { lblTitle },

                VerticalOptions = LayoutOptions.Center
            };
            Frame frame = new Frame
            {
                WidthRequest = App.ScreenWidth,
                HeightRequest = (App.ScreenHeight * 1 / 100),
                Margin = new Thickness(2, 0, 2, 0),
                CornerRadius = 0,
                Content = stack
            };
            string colr = "";
            colr = themedata.GetBackgroud_Color();
            // The theme colour is used when present. A null or empty value falls back to the dark
            // colour "#003336". Color.FromHex parses any non-empty value.
            if (colr == "" || colr == null)
            {
                lblTitle.BackgroundColor = Color.FromHex("#003336");
            }
            else
            {
                lblTitle.BackgroundColor = Color.FromHex(colr);
            }
            datemyschedule = "Monday January 21, 2001";
            // Loads and numbers the schedule list, using the same rules as OnAppearing, before the
            // list view is created to show it.
            EventLogSheduledData = new ObservableCollection<EventData>(_DatabaseMyschedule.GetMyScheduleData(App.userInfo.userid));
            int j = 0;
            string s = "";
            foreach (EventData item in EventLogSheduledData)
            {
                if (s != item.Date)
                {
                    s = item.Date;
                    j = 1;
                }
                else
                {
                    j = j + 1;
                }
                item.rno = j;
            }
            DataTemplate templateCell;
            templateCell = new DataTemplate(typeof(MyCell));
            // Each row is built by MyCell. Uneven rows are allowed because the date header and
            // wrapped titles change row heights.
            listView = new InfiniteListView
            {
                WidthRequest = App.ScreenWidth,
                ItemsSource = EventLogSheduledData,
                SeparatorVisibility = SeparatorVisibility.Default,
                ItemTemplate = templateCell
            };
            listView.HasUnevenRows = true;

            #region hostsession
            // Hosted sessions are read from a different local database. They are numbered by the
            // same run-of-dates rule, so MyCelll can show one date header per run.
            session_Main_Local_DB db = new session_Main_Local_DB();
            EventLogHostDataa = new ObservableCollection<EventData>(db.getAllsessionforHost(App.userInfo.userid));
            int q = 0;
            string m = "";
            foreach (EventData item in EventLogHostDataa)
            {
                if (m != item.Date)
                {
                    m = item.Date;
                    q = 1;
                }
                else
                {
                    q = q + 1;
                }
                item.rno = q;
            }
            dateHost = "";

            DataTemplate templateCell2;
            templateCell2 = new DataTemplate(typeof(MyCelll));
            listViewHost = new InfiniteListView
            {
                WidthRequest = App.ScreenWidth,
                ItemsSource = EventLogHostDataa,
                SeparatorVisibility = SeparatorVisibility.Default,
                ItemTemplate = templateCell2
            };
            listViewHost.HasUnevenRows = true;
            // Opens the Attendee page for a tapped hosted session. Singleclick is shared with the
            // schedule list's handler, so while either handler is navigating, selections in both
            // lists are ignored.
            listViewHost.ItemSelected += async (sender, e) =>
            {

                // The flag is set before the first await, so a second selection raised during the
                // push returns at once.
                if (Singleclick == 0)
                {
                    Singleclick = 1;
                }
                else
                {
                    return;
                }

                // The loading indicator shows with no mask and no cancel option. Disposing it when
                // the using block ends hides it, and that happens only after PushAsync has
                // finished.
                using (var dialog = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.None))
                {

                    // A cleared selection arrives as null; the flag is reset so that later taps
                    // still work.
                    if (e.SelectedItem == null)
                    {
                        Singleclick = 0;
                        return;
                    }
                    Title = "";
                    // The selected item is cast to EventData; its sessionid picks the session the
                    // Attendee page shows.
                    Attendee attendee = new Attendee(((EventData)e.SelectedItem).sessionid);
                    await this.Navigation.PushAsync(attendee);
                    // Cleared, so a tap on the same row opens it again; the null selection this
                    // raises meets the guard above.
                    listViewHost.SelectedItem = null;

                    // Reset only after navigation and the selection clear, so both lists accept
                    // taps again once the pushed page is on the stack.
                    Singleclick = 0;

                }
            };
            #endregion

            #region add content
            StackLayout layoutmain = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = App.ScreenWidth,
                Padding = 5,
                Orientation = StackOrientation.Vertical,
                Children = {
                        scheduleWebView
                    },
                Spacing = 0,
            };

            StackLayout layout2title = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = App.ScreenWidth,
                Orientation = StackOrientation.Vertical,
                Margin = 5,
                Children = {
                        lblSessions
                    },
            };

            StackLayout layout2title1 = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = App.ScreenWidth,
                Orientation = StackOrientation.Vertical,
                Margin = 5,
                Children = {
                        lblHostedSessions
                    },
            };

            // Handles taps in the schedule list the same way, sharing the same Singleclick flag as
            // the hosted list.
            listView.ItemSelected += async (sender, e) =>
            {
                if (Singleclick == 0)
                {
                    Singleclick = 1;
                }
                else
                {
                    return;
                }

                using (var dialog = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.None))
                {

                    if (e.SelectedItem == null)
                    {
                        Singleclick = 0;
                        return;
                    }
                    Title = "";
                    Attendee attendee = new Attendee(((EventData)e.SelectedItem).sessionid);
                    await this.Navigation.PushAsync(attendee);
                    Singleclick = 0;
                }
            };
            #endregion

            #region Content
            // Frames each list with a grey outline, 4 units of padding and 10-unit side margins.
            Frame framecardnews = new Frame
            {
                CornerRadius = 0,
                IsClippedToBounds = true,
                OutlineColor = Color.Gray,
                Padding = 4,
                Margin = new Thickness(10, 0, 10, 5),
                Content = listView
            };
            Frame framecardnewsHost = new Frame
            {
                CornerRadius = 0,
                IsClippedToBounds = true,
                OutlineColor = Color.Gray,
                Padding = 4,
                Margin = new Thickness(10, 0, 10, 5),
                Content = listViewHost
            };
            // Held in a variable so that it can be hidden for non-hosts, unlike the inline
            // separator above the schedule list.
            BoxView hostSeparator = new BoxView { HeightRequest = 0.5, Color = Color.Silver };
            // The page shows, from top to bottom: title, scrolling note, hosted-sessions heading,
            // separator, hosted list, sessions heading, separator, schedule list.
            StackLayout stackmain = new StackLayout { BackgroundColor = Color.White, Spacing = 0, WidthRequest = App.ScreenWidth, Orientation = StackOrientation.Vertical, Children = { lblTitle, scrollviewMian, layout2title1, hostSeparator, framecardnewsHost, layout2title,
                new BoxView { HeightRequest = 0.5, Color = Color.Silver }, framecardnews } };

            scrollviewMian.Content = layoutmain;
            // Only the exact string "no" hides the hosted section; null, "No" or any other value
            // leaves it visible. The heading is hidden by requesting zero height, while the frame
            // and separator use IsVisible.
            if (App.userInfo.is_host == "no")
            {
                layout2title1.HeightRequest = 0;
                framecardnewsHost.IsVisible = false;
                hostSeparator.IsVisible = false;
            }
            // Sets the assembled stack as the page content; this is the last step of the
            // constructor.
            this.Content = (stackmain);

            #endregion
        }
        /// <summary>
        /// These labels are static, so every MySchedule instance shares them, and building a new
        /// page replaces them.
        /// </summary>
        private static Label lblNote1 = null;
        static Label lblTitle = null;

        #region chec=rk
        #region Checkmylist
        /// <summary>
        /// Each MyCell row build overwrites these fields. Views already built stay in their own
        /// rows' layouts.
        /// </summary>
        static StackLayout stkFinalMainCell = null, cellImages = null, cellLayout = null;
        static StackLayout stkFinalMainCell1 = null, cellImages1 = null, cellLayout1 = null;
        static CachedImage cellImage = null;
        /// <summary>
        /// Shared by both selection handlers and by all instances of the page: 1 while a navigation
        /// to Attendee is in progress, 0 otherwise.
        /// </summary>
        static int Singleclick = 0;
        static Label celltextArea = null;
        static StackLayout layouttextArea = null;
        static StackLayout layoutDateArea = null;
        static Label celltextstart = null;
        static Label celltextEnd = null;
        static Label celltextTitle = null;
        static Label celltextdate = null;
        #endregion
        #region Checkmylist
        /// <summary>
        /// Fields written by MyCelll for the hosted list, overwritten on each of its row builds.
        /// </summary>
        static CachedImage cellImage1 = null;
        static int Singleclick1 = 0;
        static Label celltextArea1 = null;
        static StackLayout layouttextArea1 = null;
        static StackLayout layoutDateArea1 = null;
        static Label celltextstart1 = null;
        static Label celltextEnd1 = null;
        static Label celltextTitle1 = null;
        static Label celltextdate1 = null;
        #endregion
        #endregion
        /// <summary>
        /// Static, so all instances of the page share it; each constructor run replaces it with a
        /// new web view holding the current theme text.
        /// </summary>
        static MyWebview scheduleWebView = null;
    }
}
