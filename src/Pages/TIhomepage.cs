/*
 * Shows the locally stored sessions (EventData rows) in a list that the user narrows with a date
 * picker, a Time/Room grouping picker, a title search box and filter selections counted through
 * FilterData. The constructor builds the whole screen, fills the date picker from
 * DistinctDateData, preselects today's date when it is present, and wires three near-identical
 * handlers. Each handler picks either one of several EventDatafromLocal queries or an in-memory
 * scan of the App-wide cached lists. applyFilter runs when App.Updatesessions is raised; it
 * rereads the filter counts, repeats the same choice, and swaps the list for a message when
 * nothing matches. Rows are drawn by MyCell (grouped by date) or MycellRoom (grouped by room, then
 * date), and their section headers depend on the static date and Room fields, which every rebuild
 * resets first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using Microsoft.AppCenter.Crashes;
using PCLStorage;
using TelneTo.Controls;
using TelneTo.Models;
using Xamarin.Forms;

namespace TelneTo.Pages
{
    /// <summary>
    /// Implements ITapLock so the row-selection handler can call AcquireTapLock; together with the
    /// static Singleclick flag, this keeps a second tap from starting another navigation while one
    /// is under way.
    /// </summary>
    public class TIhomepage : ContentPage, ITapLock
    {
        /// <summary>
        /// Created in the constructor when null. The filter counts themselves are read from fresh
        /// FilterData instances in the constructor and in applyFilter.
        /// </summary>
        private FilterData _databaseFilter;

        private Myscheduledata_Local_DB _DatabaseMyschedule;

        private static HttpClient httpclientStatic = null;

        private static IFolder rootFolder = FileSystem.Current.LocalStorage;

        /// <summary>
        /// Backing field for EventLogSheduledData. The handlers set that property to null and then
        /// to a new collection on every rebuild.
        /// </summary>
        private ObservableCollection<EventData> _listData;

        private ObservableCollection<DistinctRoom> _listRoomData;

        private EventDatafromLocal _database;

        private DistinctRoomData _databaseRoom;

        private DistinctDateData _databasedate;

        /// <summary>
        /// 0 while no row navigation is running and 1 while one is. Because it is static, every
        /// instance of this page shares it, so a tap on any instance is ignored until the running
        /// navigation resets it.
        /// </summary>
        private static int Singleclick = 0;

        /// <summary>
        /// This field and the other static cell fields below are scratch references that MyCell and
        /// MycellRoom overwrite on every row they build. Being static, they are shared by all cells
        /// and all page instances, and after a build they hold only the parts of the last row
        /// built.
        /// </summary>
        private static StackLayout stkFinalMainCell = null;

        private static StackLayout cellImages = null;

        private static StackLayout cellLayout = null;

        private static Label celltextArea = null;

        private static StackLayout layouttextArea = null;

        private static StackLayout layoutDateArea  =null;

        private Label lblDay;

        private Label lblView;

        private Label lblDisplaymessage;

        private Label lblNote;

        private StackLayout stk;

        private StackLayout sr;

        /// <summary>
        /// Date of the last date header shown by the cell builders. Each row compares its own Date
        /// against it to decide whether a header is needed. The page resets it to "1" before every
        /// rebuild so that a new build does not carry over the previous build's last date.
        /// </summary>
        private static string date = "1";

        /// <summary>
        /// Room of the last room header shown by MycellRoom. It is reset to "" before every
        /// rebuild, so a first row whose Room is also empty matches it and gets no room header.
        /// </summary>
        private static string Room = "";

        private double width;

        private double height;

        private string checknetwork;

        private static StackLayout cellTextandbuttons = null;

        private static Label celltextdate = null;

        private static Label celltextRoom = null;

        /// <summary>
        /// Date picker: "All" first, then one MM/dd/yyyy string per saved DistinctDate. Its
        /// SelectedItem text is what the date-filtered queries and the in-memory date scan receive.
        /// </summary>
        private MyPicker cpicker;

        /// <summary>
        /// Grouping picker with exactly the two items "Time" and "Room". Every handler compares its
        /// SelectedItem text with "Time" and treats anything else as Room.
        /// </summary>
        private MyPicker tpicker;

        private Image imgmenuicon;

        private Frame frmprintmenus;

        private Frame frmprintmenusee;

        private static CachedImage cellImage = null;

        private static Label celltextstart = null;

        private static Label lblNorecord = null;

        private static Label cellsessionfull = null;

        private static EventDatafromLocal _Eventlocaldb;

        private static Label celltextEnd = null;

        private static Label celltextTitle = null;

        private static Label celltexttext = null;

        /// <summary>
        /// Holds an InfiniteListView. Its ItemsSource and ItemTemplate are replaced wholesale by
        /// each handler and by applyFilter, rather than being updated in place.
        /// </summary>
        private ListView listView;

        /// <summary>
        /// One recognizer attached both to the filter image and to the red container around it, so
        /// a tap on either one raises the same Tapped handler.
        /// </summary>
        private TapGestureRecognizer tapGestureForimgmenuicon;

        private static StackLayout LayoutTitleTimeandImagearea = null;

        private readonly string name;

        private double widthrequest;

        private double rightmargin;

        public TapLockVars TapLockVars { get; set; }

        /// <summary>
        /// The getter creates an empty collection when the field is null, so a read never returns
        /// null. Setting null only drops the current collection until the next read or assignment.
        /// </summary>
        public ObservableCollection<EventData> EventLogSheduledData
        {
            get
            {
                return _listData ?? (_listData = new ObservableCollection<EventData>());
            }
            set
            {
                _listData = value;
            }
        }

        public ObservableCollection<DistinctRoom> RoomDataLocal
        {
            get
            {
                return _listRoomData ?? (_listRoomData = new ObservableCollection<DistinctRoom>());
            }
            set
            {
                _listRoomData = value;
            }
        }

        /// <summary>
        /// Raw rows from GetDateItems, used once in the constructor to save one DistinctDate per
        /// row.
        /// </summary>
        private List<EventData> EventSheduledData { get; set; }

        private List<Myscheduledata> myscheduledata { get; set; }

        /// <summary>
        /// DistinctDate rows read back after saving. Their Date strings become the date picker
        /// items.
        /// </summary>
        private List<DistinctDate> DistinctDAte { get; set; }

        /// <summary>
        /// Records this page as the current one each time it is shown, and listens to
        /// App.Updatesessions while it is shown.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            App.PageName = "allsessionpage";
            // Removed first, so a page that never went away keeps a single handler.
            App.Updatesessions -= this.updatingAllSessions;
            App.Updatesessions += this.updatingAllSessions;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The app-wide event would otherwise keep this page alive after it is gone.
            App.Updatesessions -= this.updatingAllSessions;
        }

        private string networkStatus = "";

        private TelneTo.Controls.MyEntry txtsearch;

        /// <summary>
        /// Counts of selected filters per type (Topics, Themes, Audiences, Types), passed to every
        /// *Filtered query. The constructor and applyFilter both refresh them from FilterData.
        /// </summary>
        private int Cnttopic = 0;

        private int Cnttheme = 0;

        private int Cntaudence = 0;

        private int Cnttype = 0;

        /// <summary>
        /// Total selected-filter count. Any nonzero value sends the handlers to the *Filtered query
        /// variants, and zero sends them to the plain queries or the cached lists.
        /// </summary>
        private int HasFilterSelected = 0;

        /// <summary>
        /// Supplies the logo, through GetOtherLogoImage, and the background colour used for the
        /// header row, the search bar and the filter-icon box.
        /// </summary>
        private ThemeData _themeData;

        /// <summary>
        /// Builds the page in one pass: local stores, pickers, list, header and layout, then the
        /// event handlers. Everything sits in one try block, so an exception stops the build at
        /// that point; it is only reported to App Center, and the page keeps whatever content was
        /// set before the failure.
        /// </summary>
        public TIhomepage()
        {
            // When the navigation stack seen through this page holds more than one page, every
            // page in that snapshot is removed. Removal iterates over a ToList copy, so changing
            // the stack does not disturb the loop.
            List<Page> list = this.Navigation.NavigationStack.ToList<Page>();
            if (list != null && list.Count > 1)
            {
                foreach (Page page in list)
                {
                    base.Navigation.RemovePage(page);
                }
            }
            try
            {
                // Lets other parts of the app ask this page to rerun the filter query through
                // applyFilter. OnDisappearing removes the handler and OnAppearing adds it again.
                App.Updatesessions += new EventHandler(this.updatingAllSessions);
                App.PageName = "allsessionpage";
                this._themeData = new ThemeData();
                this._themeData.GetOtherLogoImage();
                NavigationPage.SetTitleIcon(this, App.LogoPathOrig);
                // date and Room are static and may hold values left by an earlier page instance or
                // an earlier build. Resetting them here makes the first build's header comparisons
                // start fresh.
                TIhomepage.date = "1";
                TIhomepage.Room = "";
                base.BackgroundColor = Color.White;
                if (this.EventSheduledData != null)
                {
                    this.EventSheduledData = new List<EventData>();
                }
                if (this._databaseFilter == null)
                {
                    this._databaseFilter = new FilterData();
                }
                if (this._databasedate == null)
                {
                    this._databasedate = new DistinctDateData();
                }
                if (this._databaseRoom == null)
                {
                    this._databaseRoom = new DistinctRoomData();
                }
                if (this._database == null)
                {
                    this._database = new EventDatafromLocal();
                }
                if (this._DatabaseMyschedule == null)
                {
                    this._DatabaseMyschedule = new Myscheduledata_Local_DB();
                }
                if (this.myscheduledata != null)
                {
                    this.myscheduledata = new List<Myscheduledata>();
                }
                FilterData filterData = new FilterData();
                // The four type names match the ones applyFilter passes. Each count is later
                // handed to the *Filtered queries in the fixed order Cnttype, Cntaudence,
                // Cnttheme, Cnttopic.
                this.Cnttopic = filterData.GetCountOfSelectedFilterType("Topics");
                this.Cnttheme = filterData.GetCountOfSelectedFilterType("Themes");
                this.Cntaudence = filterData.GetCountOfSelectedFilterType("Audiences");
                this.Cnttype = filterData.GetCountOfSelectedFilterType("Types");
                this.HasFilterSelected = filterData.GetCountOfSelected();
                // MyCell draws the Time grouping and MycellRoom the Room grouping. The handlers
                // switch ItemTemplate between these two whenever the grouping changes.
                DataTemplate template = new DataTemplate(typeof(TIhomepage.MyCell));
                DataTemplate templateroom = new DataTemplate(typeof(TIhomepage.MycellRoom));
                // Sized to 96% of the screen width, so a 400-unit-wide screen gives a 384-unit
                // box. Its Text starts null, and each handler normalises it to "" before calling
                // ToLower on it.
                this.txtsearch = new TelneTo.Controls.MyEntry
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    WidthRequest = App.ScreenWidth * 96.0 / 100.0,
                    TextColor = Color.FromHex("#878586"),
                    HeightRequest = 40.0,
                    Placeholder = "Search By Name"
                };
                this.tpicker = new TelneTo.Controls.MyPicker
                {
                    Title = "",
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = App.ScreenWidth * 32.0 / 100.0,
                    TextColor = Color.FromHex("#878586"),
                    HeightRequest = 40.0
                };
                this.tpicker.Items.Add("Time");
                this.tpicker.Items.Add("Room");
                // Starts on "Time", at index 0. The SelectedIndexChanged handlers are attached
                // only at the end of the constructor, so this and the date picker's initial
                // selection run neither handler; the branch at the end of the list setup fills the
                // list instead.
                this.tpicker.SelectedIndex = this.tpicker.Items.IndexOf("Time");
                TIhomepage.lblNorecord = new Label
                {
                    Text = "No Records Found..",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontSize = 16.0,
                    FontFamily = "Helvetica-Normal",
                    FontAttributes = FontAttributes.Italic
                };
                new session_topics_master_Local_DB().GetCount();
                // Loads every local event once. The property is set to null again a few steps
                // later, before the list is filled from other sources.
                this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetAllItems());
                // Called before the loop below saves one DistinctDate per event row, so the picker
                // items that are read back come from this run's rows.
                this._databasedate.DeleteItem();
                this.cpicker = new TelneTo.Controls.MyPicker
                {
                    Title = "",
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    WidthRequest = App.ScreenWidth * 39.0 / 100.0,
                    TextColor = Color.FromHex("#878586"),
                    HeightRequest = 40.0
                };
                // "All" becomes index 0, ahead of any date added later. Every handler compares
                // against this exact text.
                this.cpicker.Items.Add("All");
                try
                {
                    // An inner try, so a failure while converting or saving dates skips only the
                    // remaining dates. The page build continues, and the picker gets whatever
                    // dates were saved before the failure.
                    this.EventSheduledData = this._database.GetDateItems().ToList<EventData>();
                    if (this.EventSheduledData != null && EventSheduledData.Count > 0)
                    {
                        foreach (EventData eventData in this.EventSheduledData)
                        {
                            DistinctDate distinctDate = new DistinctDate();
                            // Convert.ToDateTime parses the stored Date string; a value it cannot
                            // parse throws and ends the loop through the catch below. In the
                            // format, "/" is the culture's date separator, so a culture using "-"
                            // yields MM-dd-yyyy, which the Replace turns back into MM/dd/yyyy.
                            string s = string.Format("{0:MM/dd/yyyy}", Convert.ToDateTime(eventData.Date));
                            distinctDate.Date = s.Replace('-', '/');
                            // Day keeps the unformatted Date string, while Date holds the
                            // normalised MM/dd/yyyy text shown in the picker.
                            distinctDate.Day = eventData.Date;
                            this._databasedate.SaveItem(distinctDate);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex, null);
                }
                // The list is as tall as the screen and uses the Time template first. Selection
                // and source changes are wired further down.
                this.listView = new InfiniteListView
                {
                    BackgroundColor = Color.White,
                    HeightRequest = App.ScreenHeight,
                    WidthRequest = App.ScreenWidth,
                    SeparatorVisibility = SeparatorVisibility.Default,
                    ItemTemplate = template
                };
                this.lblNote = new Label
                {
                    Text = "Note: Please make sure your device time zone is auto selected.",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontSize = 12.0,
                    FontFamily = "Helvetica-Normal",
                    FontAttributes = FontAttributes.Bold
                };
                // Rows differ in height: headers collapse to 0 or take 30–35 units, and the
                // SESSION IS FULL block may be collapsed. The list therefore needs uneven rows to
                // size each cell from its content.
                this.listView.HasUnevenRows = true;
                this.EventLogSheduledData = null;
                // The room store's DeleteItem runs before insertRoom, in that order.
                this._databaseRoom.DeleteItem();
                this._databaseRoom.insertRoom();
                this.EventLogSheduledData = null;
                new StackLayout
                {
                    BackgroundColor = Color.White,
                    Orientation = StackOrientation.Horizontal,
                    Children = 
                    {
                        this.lblNote
                    }
                };
                // Picker items follow the order GetItems returns. Each one is the normalised Date
                // string that the date-filtered queries later receive.
                this.DistinctDAte = this._databasedate.GetItems().ToList<DistinctDate>();
                if (this.DistinctDAte != null && DistinctDAte.Count > 0)
                {
                    foreach (DistinctDate distinctDate2 in this.DistinctDAte)
                    {
                        this.cpicker.Items.Add(distinctDate2.Date.ToString());
                    }
                }
                // Today's date uses the same MM/dd/yyyy pattern and '-' to '/' replacement as the
                // picker items, so a culture with a dash separator still produces text that can
                // match an item exactly.
                string text = DateTime.Now.ToString("MM/dd/yyyy");
                if (Device.OS == TargetPlatform.Android)
                {
                    text = DateTime.Now.ToString("MM/dd/yyyy").Replace('-', '/');
                }
                else if (Device.OS == TargetPlatform.iOS)
                {
                    text = text.Replace('-', '/');
                }
                // The current time, kept as a string and parsed back with Convert.ToDateTime in
                // each "next session" search below. That makes the comparison precise to the
                // second.
                string startTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // Preselects today when one of the saved dates matches it exactly, and falls back
                // to "All" otherwise. The four-way branch below then fills the list for that
                // choice.
                if (this.cpicker.Items.Contains(text))
                {
                    this.cpicker.SelectedIndex = this.cpicker.Items.IndexOf(text);
                }
                else
                {
                    this.cpicker.SelectedIndex = this.cpicker.Items.IndexOf("All");
                }
                // The App-wide lists act as a cache shared across page instances. They are created
                // when null and loaded from the database only while empty, so later instances
                // reuse the rows loaded the first time.
                if (App._listAllEventDataByDate == null)
                {
                    App._listAllEventDataByDate = new List<EventData>();
                }
                if (App._listAllEventDataByRoom == null)
                {
                    App._listAllEventDataByRoom = new List<EventData>();
                }
                if (App._listAllEventDataByDate.Count <= 0)
                {
                    App._listAllEventDataByDate = new List<EventData>(this._database.GetAlltemsByDateOneTime());
                }
                if (App._listAllEventDataByRoom.Count <= 0)
                {
                    App._listAllEventDataByRoom = new List<EventData>(this._database.GetAlltemsByRoomOneTime());
                }
                // The page sets 0 while the Time grouping is active and 1 for Room. This page
                // starts in Time.
                App.Filtervalue = 0;
                // Four cases by whether any filter is selected and whether a single date is
                // chosen. Each of the first three also looks for the first session, in list order,
                // whose start_full is later than now, and scrolls to it; the plain "All" case
                // shows the cached list without scrolling.
                if (this.HasFilterSelected != 0 && cpicker.SelectedItem.ToString() != "All")
                {
                    // The search text is passed wrapped in % signs. At construction the box is
                    // still empty, and null concatenates as an empty string, so the argument is
                    // "%%".
                    List<EventData> source = new List<EventData>(this._database.GetFiltertemsFiltered(cpicker.SelectedItem.ToString(), "%" + txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                    // FirstOrDefault returns the first row in the query's order that starts after
                    // startTime, or null when every session has already started. In that case no
                    // scroll happens.
                    EventData nextSession = (from X in source
                    where Convert.ToDateTime(X.start_full) > Convert.ToDateTime(startTime)
                    select X).FirstOrDefault<EventData>();
                    this.listView.ItemsSource = source;
                    this.listView.ItemTemplate = template;
                    this.listView.HasUnevenRows = true;
                    if (nextSession != null)
                    {
                        // Animated scroll that puts the next upcoming session at the top of the
                        // visible list.
                        this.listView.ScrollTo(nextSession, ScrollToPosition.Start, true);
                    }
                }
                else if (this.HasFilterSelected != 0 && cpicker.SelectedItem.ToString() == "All")
                {
                    List<EventData> list2 = new List<EventData>(this._database.GetAlltemsByDateFiltered("%" + txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                    EventData nextSession = (from X in list2
                    where Convert.ToDateTime(X.start_full) > Convert.ToDateTime(startTime)
                    select X).FirstOrDefault<EventData>();
                    this.listView.ItemsSource = list2;
                    this.listView.ItemTemplate = template;
                    this.listView.HasUnevenRows = true;
                    if (nextSession != null)
                    {
                        this.listView.ScrollTo(nextSession, ScrollToPosition.Start, true);
                    }
                }
                else if (this.HasFilterSelected == 0 && cpicker.SelectedItem.ToString() != "All")
                {
                    try
                    {
                        // With no filters selected and a single date chosen, rows come from the
                        // cached date list instead of the database. A row matches when its
                        // lower-cased FormatedDate contains the picker's MM/dd/yyyy text.
                        IEnumerable<EventData> source2 = from X in App._listAllEventDataByDate
                        where X.FormatedDate.ToLower().Contains(cpicker.SelectedItem.ToString())
                        select X;
                        this.listView.ItemsSource = source2.ToList<EventData>();
                        // Runs the same date match again, adding the start_full check, to find the
                        // scroll target among the rows just shown.
                        EventData nextSession = (from X in App._listAllEventDataByDate
                        where X.FormatedDate.ToLower().Contains(cpicker.SelectedItem.ToString())
                                && Convert.ToDateTime(X.start_full) > Convert.ToDateTime(startTime)
                        select X).FirstOrDefault<EventData>();
                        this.listView.ItemTemplate = template;
                        this.listView.HasUnevenRows = true;
                        if (nextSession != null)
                        {
                            this.listView.ScrollTo(nextSession, ScrollToPosition.Start, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex, null);
                    }
                }
                else
                {
                    // The list is bound directly to the shared App cache, so it shows every cached
                    // row in the order the cache was loaded.
                    this.listView.ItemsSource = App._listAllEventDataByDate;
                    this.listView.ItemTemplate = template;
                    this.listView.HasUnevenRows = true;
                }
                this.lblDay = new Label
                {
                    Text = "Date",
                    WidthRequest = App.ScreenWidth * 9 / 100,
                    TextColor = Color.FromHex("#FFFFFF"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontSize = 14.0,
                    FontFamily = "Helvetica-Normal"
                };
                this.lblView = new Label
                {
                    Text = "View",
                    WidthRequest = App.ScreenWidth * 9 / 100,
                    TextColor = Color.FromHex("#FFFFFF"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontFamily = "Helvetica-Normal",
                    FontSize = 14.0
                };
                // Hidden at first. Only applyFilter switches it on, and it hides the list at the
                // same time when a refresh finds no rows.
                this.lblDisplaymessage = new Label
                {
                    Text = "No session found for selected filters.",
                    WidthRequest = App.ScreenWidth,
                    TextColor = Color.Red,
                    HorizontalOptions = LayoutOptions.Center,
                    FontFamily = "Helvetica-Normal",
                    VerticalOptions = LayoutOptions.Center,
                    IsVisible = false,
                    FontSize = 14.0
                };
                StackLayout child = new StackLayout
                {
                    BackgroundColor = Color.White,
                    Orientation = StackOrientation.Horizontal,
                    Children = 
                    {
                        this.cpicker
                    }
                };
                StackLayout child2 = new StackLayout
                {
                    BackgroundColor = Color.White,
                    Orientation = StackOrientation.Horizontal,
                    Children = 
                    {
                        this.tpicker
                    }
                };
                this.imgmenuicon = new Image
                {
                    Source = "filter.png",
                    WidthRequest = 30.0,
                    HeightRequest = 30.0
                };
                this.tapGestureForimgmenuicon = new TapGestureRecognizer();
                this.imgmenuicon.GestureRecognizers.Add(this.tapGestureForimgmenuicon);
                // Opens the Attendee page for the tapped session. Singleclick is set before the
                // tap lock is tried, so a second ItemSelected raised during the await, including
                // the one caused by clearing the selection below, sees 1 and does nothing.
                this.listView.ItemSelected += async delegate (object sender, SelectedItemChangedEventArgs e)
                {
                    if (TIhomepage.Singleclick == 0)
                    {
                        TIhomepage.Singleclick = 1;
                        // If the lock cannot be acquired, the else branch resets Singleclick so
                        // that a later tap can try again.
                        if (this.AcquireTapLock())
                        {
                            try
                            {
                                // The loading overlay stays up until the using block ends, which
                                // is after PushAsync completes and the selection is cleared.
                                using (IProgressDialog dialog = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
                                {
                                    // A null selection reaching this point resets the flag and
                                    // returns. The using block still disposes the loading overlay
                                    // on the way out.
                                    if (e.SelectedItem == null)
                                    {
                                        Singleclick = 0;
                                        return;
                                    }
                                    this.Title = "";
                                    // The sessionid of the selected EventData is the only thing
                                    // the Attendee page receives from this list.
                                    Attendee page = new Attendee(((EventData)e.SelectedItem).sessionid);
                                    await this.Navigation.PushAsync(page);
                                    ((ListView)sender).SelectedItem = null;
                                }
                                // Reset only after navigation and selection clearing finish.
                                // Clearing SelectedItem lets the same row be tapped again once the
                                // user comes back.
                                Singleclick = 0;
                            }
                            catch (Exception ex)
                            {
                                // A failed navigation also resets the flag, so the list does not
                                // stay locked after an error.
                                Singleclick = 0;
                                Crashes.TrackError(ex, null);
                            }
                        }
                        else
                        {
                            Singleclick = 0;
                        }
                    }
                };
                StackLayout view = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    Children = 
                    {
                        this.imgmenuicon
                    },
                    HeightRequest = 40.0,
                    BackgroundColor = Color.Red,
                    WidthRequest = 30.0
                };
                view.GestureRecognizers.Add(tapGestureForimgmenuicon);

                // Each tap shows a loading overlay while Filter_Main is built with this page as
                // its argument and pushed. The overlay is disposed once PushAsync completes.
                this.tapGestureForimgmenuicon.Tapped += async delegate (object sender, EventArgs e)
                {
                    using (IProgressDialog dialog = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
                    {
                        var filter = new Filter_Main(this);
                        await this.Navigation.PushAsync(filter);
                    }
                };
                // Header row: the "Date" label, the date picker, the "View" label, the grouping
                // picker and the filter icon box, at a fixed height of 40.
                this.stk = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    WidthRequest = App.ScreenWidth,
                    Padding = new Thickness(2.0, 5.0, 0.0, 5.0),
                    Margin = new Thickness(2.0, 0.0, 2.0, 0.0),
                    HeightRequest = 40.0,
                    Spacing = 2.0,
                    Children = 
                    {
                        this.lblDay,
                        child,
                        this.lblView,
                        child2,
                        view
                    }
                };
                this.sr = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HeightRequest = 1.0
                };
                Frame frame = new Frame
                {
                    Content = txtsearch,
                    WidthRequest = App.ScreenWidth,
                    CornerRadius = 0f,
                    IsClippedToBounds = true
                };
                StackLayout stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Padding = 3.0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(2.0, 0.0, 2.0, 0.0),
                    WidthRequest = App.ScreenWidth,
                    Children = 
                    {
                        frame
                    }
                };
                string backgroundColor = "";
                // An empty theme colour falls back to #003336. Otherwise the theme's hex string is
                // passed to Color.FromHex for all three header parts.
                backgroundColor = this._themeData.GetBackgroud_Color();
                if (string.IsNullOrEmpty(backgroundColor))
                {
                    this.stk.BackgroundColor = Color.FromHex("#003336");
                    stackLayout.BackgroundColor = Color.FromHex("#003336");
                    view.BackgroundColor = Color.FromHex("#003336");
                }
                else
                {
                    this.stk.BackgroundColor = Color.FromHex(backgroundColor);
                    stackLayout.BackgroundColor = Color.FromHex(backgroundColor);
                    view.BackgroundColor = Color.FromHex(backgroundColor);
                }
                // Frame padding and search-bar height differ by platform: 1 and 40 on Android, 2
                // and 35 on iOS. Other platforms keep the defaults.
                if (Device.OS == TargetPlatform.Android)
                {
                    frame.Padding = 1.0;
                }
                else if (Device.OS == TargetPlatform.iOS)
                {
                    frame.Padding = 2.0;
                }
                if (Device.OS == TargetPlatform.Android)
                {
                    stackLayout.HeightRequest = 40.0;
                }
                else if (Device.OS == TargetPlatform.iOS)
                {
                    stackLayout.HeightRequest = 35.0;
                }
                // Top block with no spacing: the header row stacked directly over the search bar.
                StackLayout stackLayout2 = new StackLayout
                {
                    Spacing = 0.0,
                    Orientation = StackOrientation.Vertical
                };
                stackLayout2.Children.Add(this.stk);
                stackLayout2.Children.Add(stackLayout);
                // The list and the no-results message share this column, and applyFilter shows
                // exactly one of them.
                StackLayout stackLayout4 = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children = 
                    {
                        this.listView,
                        this.lblDisplaymessage
                    },
                    HeightRequest = App.ScreenHeight
                };
                Frame content = new Frame
                {
                    Padding = 4.0,
                    OutlineColor = Color.Gray,
                    Margin = new Thickness(13.0, 0.0, 13.0, 5.0),
                    Content = stackLayout4,
                    CornerRadius = 0f,
                    IsClippedToBounds = true
                };
                StackLayout stackLayout5 = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children = 
                    {
                        stackLayout2,
                        content
                    }
                };
                base.Content = stackLayout5;
                // Rebuilds the list when the date changes, for the four combinations of date
                // ("All" or one date) and grouping ("Time" or "Room"), each with a filtered and an
                // unfiltered variant. Unlike the other two handlers, this one does not change
                // App.Filtervalue.
                this.cpicker.SelectedIndexChanged += delegate
                {
                    // Turns a null Text into "" so the ToLower calls below cannot hit null.
                    // Setting Text this way can also raise the search box's TextChanged handler.
                    if (this.txtsearch.Text == "" || this.txtsearch.Text == null)
                    {
                        this.txtsearch.Text = "";
                    }
                    // Every rebuild restarts the cell header bookkeeping. Otherwise the first new
                    // row would be compared against the last row of the previous list and could
                    // lose its header.
                    TIhomepage.date = "1";
                    TIhomepage.Room = "";
                    this.EventLogSheduledData = null;
                    if (this.cpicker.SelectedItem.ToString() == "All")
                    {
                        // "All" with Time: a filtered database query when filters are selected,
                        // otherwise an in-memory title search over the cached date list.
                        if (this.tpicker.SelectedItem.ToString() == "Time")
                        {
                            if (this.HasFilterSelected != 0)
                            {
                                this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetAlltemsByDateFiltered("%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                                // ItemsSource is cleared before the new source is assigned, so the
                                // list drops its old rows even if the new source is never set.
                                this.listView.ItemsSource = null;
                                if (this.EventLogSheduledData != null)
                                {
                                    this.listView.ItemsSource = this.EventLogSheduledData;
                                }
                            }
                            else
                            {
                                this.listView.ItemsSource = null;
                                if (App._listAllEventDataByDate != null)
                                {
                                    // A deferred LINQ query: the ListView enumerates it, and since
                                    // the lambda reads this.txtsearch.Text, the text used is the
                                    // value at enumeration time. Matching is a case-insensitive
                                    // substring test on Title, so an empty search matches every
                                    // row.
                                    this.listView.ItemsSource = from X in App._listAllEventDataByDate
                                    where X.Title.ToLower().Contains(this.txtsearch.Text.ToLower())
                                    select X;
                                }
                            }
                            this.listView.ItemTemplate = template;
                        }
                        else
                        {
                            // "All" with Room. Without filters, this handler asks the database
                            // through GetAlltemsByRoom, whereas the search and applyFilter paths
                            // scan the cached room list.
                            if (this.HasFilterSelected != 0)
                            {
                                this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetAlltemsByRoomFiltered("%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                                this.listView.ItemsSource = null;
                                if (this.EventLogSheduledData != null)
                                {
                                    this.listView.ItemsSource = this.EventLogSheduledData;
                                }
                            }
                            else
                            {
                                this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetAlltemsByRoom("%" + this.txtsearch.Text + "%"));
                                this.listView.ItemsSource = null;
                                if (this.EventLogSheduledData != null)
                                {
                                    this.listView.ItemsSource = this.EventLogSheduledData;
                                }
                            }
                            // Room grouping uses MycellRoom, which adds a room header above the
                            // date header.
                            this.listView.ItemTemplate = templateroom;
                        }
                    }
                    else if (this.tpicker.SelectedItem.ToString() == "Time")
                    {
                        if (this.HasFilterSelected != 0)
                        {
                            this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFiltertemsFiltered(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                            this.listView.ItemsSource = null;
                            if (this.EventLogSheduledData != null)
                            {
                                this.listView.ItemsSource = this.EventLogSheduledData;
                            }
                        }
                        else
                        {
                            this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFiltertems(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%"));
                            this.listView.ItemsSource = null;
                            if (this.EventLogSheduledData != null)
                            {
                                this.listView.ItemsSource = this.EventLogSheduledData;
                            }
                        }
                        this.listView.ItemTemplate = template;
                    }
                    else
                    {
                        if (this.HasFilterSelected != 0)
                        {
                            this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFilteritemsforroomFiltered(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                            this.listView.ItemsSource = null;
                            if (this.EventLogSheduledData != null)
                            {
                                this.listView.ItemsSource = this.EventLogSheduledData;
                            }
                        }
                        else
                        {
                            this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFilteritemsforroom(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%"));
                            this.listView.ItemsSource = null;
                            if (this.EventLogSheduledData != null)
                            {
                                this.listView.ItemsSource = this.EventLogSheduledData;
                            }
                        }
                        this.listView.ItemTemplate = templateroom;
                    }
                    // Set again because ItemsSource and ItemTemplate were just replaced.
                    this.listView.HasUnevenRows = true;
                };
                // Rebuilds the list when the grouping changes. It uses the same decision table as
                // the date handler, but also records the grouping in App.Filtervalue (0 for Time,
                // 1 for Room).
                this.tpicker.SelectedIndexChanged += delegate
                {
                    if (this.txtsearch.Text == "" || this.txtsearch.Text == null)
                    {
                        this.txtsearch.Text = "";
                    }
                    TIhomepage.Room = "";
                    TIhomepage.date = "1";
                    this.EventLogSheduledData = null;
                    // Any item other than "Time" falls through to the Room branch.
                    if (this.tpicker.SelectedItem.ToString() == "Time")
                    {
                        App.Filtervalue = 0;
                        if (this.cpicker.SelectedItem.ToString() == "All")
                        {
                            if (this.HasFilterSelected != 0)
                            {
                                this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetAlltemsByDateFiltered("%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                                this.listView.ItemsSource = null;
                                if (this.EventLogSheduledData != null)
                                {
                                    this.listView.ItemsSource = this.EventLogSheduledData;
                                }
                            }
                            else
                            {
                                // With no filters and "All" dates, the cached date list is scanned
                                // in memory with the same deferred title match as the date
                                // handler.
                                this.listView.ItemsSource = null;
                                this.listView.ItemsSource = from X in App._listAllEventDataByDate
                                where X.Title.ToLower().Contains(this.txtsearch.Text.ToLower())
                                select X;
                            }
                        }
                        else if (this.HasFilterSelected != 0)
                        {
                            this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFiltertemsFiltered(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                            this.listView.ItemsSource = null;
                            if (this.EventLogSheduledData != null)
                            {
                                this.listView.ItemsSource = this.EventLogSheduledData;
                            }
                        }
                        else
                        {
                            this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFiltertems(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%"));
                            this.listView.ItemsSource = null;
                            if (this.EventLogSheduledData != null)
                            {
                                this.listView.ItemsSource = this.EventLogSheduledData;
                            }
                        }
                        this.listView.ItemTemplate = template;
                    }
                    else
                    {
                        // From here on, every query is a room variant and the room template is
                        // applied.
                        App.Filtervalue = 1;
                        if (this.cpicker.SelectedItem.ToString() == "All")
                        {
                            if (this.HasFilterSelected != 0)
                            {
                                this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetAlltemsByRoomFiltered("%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                                this.listView.ItemsSource = null;
                                if (this.EventLogSheduledData != null)
                                {
                                    this.listView.ItemsSource = this.EventLogSheduledData;
                                }
                            }
                            else
                            {
                                this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetAlltemsByRoom("%" + this.txtsearch.Text + "%"));
                                this.listView.ItemsSource = null;
                                if (this.EventLogSheduledData != null)
                                {
                                    this.listView.ItemsSource = this.EventLogSheduledData;
                                }
                            }
                        }
                        else if (this.HasFilterSelected != 0)
                        {
                            this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFilteritemsforroomFiltered(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                            this.listView.ItemsSource = null;
                            if (this.EventLogSheduledData != null)
                            {
                                this.listView.ItemsSource = this.EventLogSheduledData;
                            }
                        }
                        else
                        {
                            this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFilteritemsforroom(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%"));
                            this.listView.ItemsSource = null;
                            if (this.EventLogSheduledData != null)
                            {
                                this.listView.ItemsSource = this.EventLogSheduledData;
                            }
                        }
                        this.listView.ItemTemplate = templateroom;
                    }
                    this.listView.HasUnevenRows = true;
                };
                // Runs on every text change, so each keystroke triggers a query or a cached-list
                // scan for the current picker pair. Its branches match the grouping handler except
                // for "All" with Room and no filters.
                txtsearch.TextChanged += delegate
                {
                    if (this.txtsearch.Text == "" || this.txtsearch.Text == null)
                    {
                        this.txtsearch.Text = "";
                    }
                    TIhomepage.Room = "";
                    TIhomepage.date = "1";
                    this.EventLogSheduledData = null;
                    // The search box itself keeps no state, so the grouping picker alone decides
                    // the branch and App.Filtervalue.
                    if (this.tpicker.SelectedItem.ToString() == "Time")
                    {
                        App.Filtervalue = 0;
                        if (this.cpicker.SelectedItem.ToString() == "All")
                        {
                            if (this.HasFilterSelected != 0)
                            {
                                this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetAlltemsByDateFiltered("%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                                this.listView.ItemsSource = null;
                                if (this.EventLogSheduledData != null)
                                {
                                    this.listView.ItemsSource = this.EventLogSheduledData;
                                }
                            }
                            else
                            {
                                this.listView.ItemsSource = null;
                                this.listView.ItemsSource = from X in App._listAllEventDataByDate
                                where X.Title.ToLower().Contains(this.txtsearch.Text.ToLower())
                                select X;
                            }
                        }
                        else if (this.HasFilterSelected != 0)
                        {
                            this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFiltertemsFiltered(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                            this.listView.ItemsSource = null;
                            if (this.EventLogSheduledData != null)
                            {
                                this.listView.ItemsSource = this.EventLogSheduledData;
                            }
                        }
                        else
                        {
                            this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFiltertems(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%"));
                            this.listView.ItemsSource = null;
                            if (this.EventLogSheduledData != null)
                            {
                                this.listView.ItemsSource = this.EventLogSheduledData;
                            }
                        }
                        this.listView.ItemTemplate = template;
                    }
                    else
                    {
                        App.Filtervalue = 1;
                        if (this.cpicker.SelectedItem.ToString() == "All")
                        {
                            if (this.HasFilterSelected != 0)
                            {
                                this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetAlltemsByRoomFiltered("%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                                this.listView.ItemsSource = null;
                                if (this.EventLogSheduledData != null)
                                {
                                    this.listView.ItemsSource = this.EventLogSheduledData;
                                }
                            }
                            else
                            {
                                this.listView.ItemsSource = null;
                                // With no filters and "All" dates in the Room grouping, the cached
                                // room list is scanned in memory instead of the database being
                                // queried.
                                this.listView.ItemsSource = from X in App._listAllEventDataByRoom
                                where X.Title.ToLower().Contains(this.txtsearch.Text.ToLower())
                                select X;
                            }
                        }
                        else if (this.HasFilterSelected != 0)
                        {
                            this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFilteritemsforroomFiltered(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                            this.listView.ItemsSource = null;
                            if (this.EventLogSheduledData != null)
                            {
                                this.listView.ItemsSource = this.EventLogSheduledData;
                            }
                        }
                        else
                        {
                            this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFilteritemsforroom(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%"));
                            this.listView.ItemsSource = null;
                            if (this.EventLogSheduledData != null)
                            {
                                this.listView.ItemsSource = this.EventLogSheduledData;
                            }
                        }
                        this.listView.ItemTemplate = templateroom;
                    }
                    this.listView.HasUnevenRows = true;
                };
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, null);
            }
        }

        /// <summary>
        /// Handler for App.Updatesessions. It runs applyFilter synchronously and reports any
        /// exception to App Center, so a failure does not escape the event invocation.
        /// </summary>
        protected async void updatingAllSessions(object sender, EventArgs e)
        {
            try
            {
                this.applyFilter();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, null);
            }
        }

        /// <summary>
        /// Refreshes the list after the filter selection may have changed. It rereads the counts,
        /// empties the search box, rebuilds the source for the current picker pair, counts the
        /// rows, and then shows either the list or the no-results message.
        /// </summary>
        public void applyFilter()
        {
            // The local names are the reverse of the constructor's: template holds the room cell
            // and templateroom the date cell. The Time branch still ends with MyCell and the Room
            // branch with MycellRoom.
            DataTemplate template = new DataTemplate(typeof(TIhomepage.MycellRoom));
            DataTemplate templateroom = new DataTemplate(typeof(TIhomepage.MyCell));
            // Number of rows in the new source. It stays 0 when a branch has nothing to count, and
            // the final step then hides the list.
            int Count = 0;
            // Same reset as in the handlers, so the rebuilt rows recompute their headers from the
            // start.
            TIhomepage.Room = "";
            TIhomepage.date = "1";
            if (txtsearch.Text == "" || txtsearch.Text == null)
            {
                txtsearch.Text = "";
            }
            // A new FilterData instance is read here, so the counts reflect selections saved since
            // the page was built.
            FilterData filterData = new FilterData();
            this.Cnttopic = filterData.GetCountOfSelectedFilterType("Topics");
            this.Cnttheme = filterData.GetCountOfSelectedFilterType("Themes");
            this.Cntaudence = filterData.GetCountOfSelectedFilterType("Audiences");
            this.Cnttype = filterData.GetCountOfSelectedFilterType("Types");
            this.HasFilterSelected = filterData.GetCountOfSelected();
            // Clearing the search box can raise the TextChanged handler, which rebuilds the list
            // once for the current pickers before the branch below rebuilds it again with the new
            // counts.
            if (!string.IsNullOrEmpty(txtsearch.Text))
            {
                txtsearch.Text = "";
            }
            // From here the search text is "", so each query gets "%%" and each in-memory title
            // test matches every row.
            if (this.tpicker.SelectedItem.ToString() == "Time")
            {
                App.Filtervalue = 0;
                if (this.cpicker.SelectedItem.ToString() == "All")
                {
                    if (this.HasFilterSelected != 0)
                    {
                        this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetAlltemsByDateFiltered("%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                        // Counts the new collection directly; the Time-with-filters case has no
                        // separate scan.
                        Count = this.EventLogSheduledData.Count;
                        this.listView.ItemsSource = null;
                        if (this.EventLogSheduledData != null)
                        {
                            this.listView.ItemsSource = this.EventLogSheduledData;
                        }
                        
                    }
                    else
                    {
                        this.listView.ItemsSource = null;
                        // With no filters, the cached date list is scanned once to count the
                        // matches. For example, 40 cached rows and an empty search give Count =
                        // 40.
                        Count = (from X in App._listAllEventDataByDate
                                 where X.Title.ToLower().Contains(this.txtsearch.Text.ToLower())
                                 select X).ToList().Count;


                        // A second, deferred query over the same cache for display. It is
                        // enumerated later by the list, while the count above was taken
                        // immediately.
                        this.listView.ItemsSource = from X in App._listAllEventDataByDate
                                                    where X.Title.ToLower().Contains(this.txtsearch.Text.ToLower())
                                                    select X;
                    }
                }
                else if (this.HasFilterSelected != 0)
                {
                    this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFiltertemsFiltered(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                    this.listView.ItemsSource = null;
                    if (this.EventLogSheduledData != null)
                    {
                        Count = this.EventLogSheduledData.Count;

                        this.listView.ItemsSource = this.EventLogSheduledData;
                    }
                }
                else
                {
                    this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFiltertems(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%"));
                    this.listView.ItemsSource = null;
                    if (this.EventLogSheduledData != null)
                    {
                        Count = this.EventLogSheduledData.Count;
                        this.listView.ItemsSource = this.EventLogSheduledData;
                    }
                }
                // templateroom holds MyCell here, so the Time grouping keeps its date-header rows.
                this.listView.ItemTemplate = templateroom;
            }
            else
            {
                App.Filtervalue = 1;
                if (this.cpicker.SelectedItem.ToString() == "All")
                {
                    if (this.HasFilterSelected != 0)
                    {
                        this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetAlltemsByRoomFiltered("%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                        this.listView.ItemsSource = null;
                        if (this.EventLogSheduledData != null)
                        {
                            Count = this.EventLogSheduledData.Count;
                            this.listView.ItemsSource = this.EventLogSheduledData;
                        }
                    }
                    else
                    {
                        // Deferred query used only for counting. It is enumerated by ToList below,
                        // separately from the identical query given to the list.
                        var dataList = from X in App._listAllEventDataByRoom
                                 where X.Title.ToLower().Contains(this.txtsearch.Text.ToLower())
                                 select X;
                        this.listView.ItemsSource = null;
                        this.listView.ItemsSource = from X in App._listAllEventDataByRoom
                                                    where X.Title.ToLower().Contains(this.txtsearch.Text.ToLower())
                                                    select X;
                        // A LINQ query object is not null here, so Count comes from ToList. The
                        // else branch is a fallback that sets 0.
                        if (dataList != null)
                        {
                            Count = dataList.ToList().Count;
                        }
                        else
                        {
                            Count = 0;
                        }
                    }
                }
                else if (this.HasFilterSelected != 0)
                {
                    this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFilteritemsforroomFiltered(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%", Cnttype, Cntaudence, Cnttheme, Cnttopic));
                    this.listView.ItemsSource = null;
                    if (this.EventLogSheduledData != null)
                    {
                        Count = this.EventLogSheduledData.Count;
                        this.listView.ItemsSource = this.EventLogSheduledData;
                    }
                }
                else
                {
                    this.EventLogSheduledData = new ObservableCollection<EventData>(this._database.GetFilteritemsforroom(this.cpicker.SelectedItem.ToString(), "%" + this.txtsearch.Text + "%"));
                    this.listView.ItemsSource = null;
                    if (this.EventLogSheduledData != null)
                    {
                        Count = this.EventLogSheduledData.Count;
                        this.listView.ItemsSource = this.EventLogSheduledData;
                    }
                }
                // template holds MycellRoom here, so the Room grouping keeps its room and date
                // headers.
                this.listView.ItemTemplate = template;
            }
            this.listView.HasUnevenRows = true;

            // Count 0, whether from an empty result or from a branch that never set it, hides the
            // list and shows "No session found for selected filters."; any positive count does the
            // reverse.
            if (Count > 0)
            {
                listView.IsVisible = true;
                lblDisplaymessage.IsVisible = false;
            }
            else
            {
                listView.IsVisible = false;
                lblDisplaymessage.IsVisible = true;
            }
        }

        /// <summary>
        /// Row view for the Room grouping: a gray room header, a date header, the start–end times,
        /// an optional SESSION IS FULL line and the title. Whether the headers show depends on the
        /// previous row built.
        /// </summary>
        public class MycellRoom : ViewCell
        {
            /// <summary>
            /// The whole row view is rebuilt each time the cell receives a new binding context, so
            /// a reused cell gets fresh controls for its new EventData.
            /// </summary>
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                object bindingContext = base.BindingContext;
                base.View = this.BuildRow1(bindingContext);
            }

            /// <summary>
            /// Returns null when rowData is null, which leaves the cell without a view. For a
            /// non-null row, it builds fresh labels, binds them to the row's properties, and sets
            /// header heights by comparing the row with the static Room and date fields, which it
            /// then updates.
            /// </summary>
            public View BuildRow1(object rowData)
            {
                // A cast, not an as-conversion, so a binding context of any type other than
                // EventData throws here.
                EventData eventData = (EventData)rowData;
                
                Session_Full_List_Data sessiondb = new Session_Full_List_Data();
                if (eventData != null)
                {
                    TIhomepage.cellLayout = new StackLayout();
                    double horizontalMargin = App.ScreenWidth * 2.0 / 100.0;
                    double bottomMargin = App.ScreenWidth * 5.0 / 100.0;
                    double textWidth = App.ScreenWidth * 100.0 / 100.0;
                    // Plain separator placed between the start and end time labels.
                    Label label = new Label
                    {
                        Text = "-",
                        FontSize = 10.0,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Gray,
                        FontFamily = "Helvetica-Normal"
                    };
                    TIhomepage.cellImages = new StackLayout
                    {
                        Margin = new Thickness(horizontalMargin, 0.0, horizontalMargin, bottomMargin),
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Start
                    };
                    TIhomepage.cellImage = new CachedImage
                    {
                        LoadingPlaceholder = "loadingIcon.jpg",
                        CacheDuration = TimeSpan.FromDays(30),
                        RetryCount = 3,
                        RetryDelay = 500,
                        WidthRequest = App.ScreenWidth * 17.0 / 100.0,
                        HeightRequest = App.ScreenHeight * 6.0 / 100.0,
                        Source = eventData.image
                    };
                    TIhomepage.cellImages.Children.Add(TIhomepage.cellImage);
                    TIhomepage.celltextdate = new Label
                    {
                        FontSize = 13.0,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Black,
                        FontFamily = "Helvetica-Normal",
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    TIhomepage.celltextRoom = new Label
                    {
                        FontSize = 15.0,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Black,
                        FontFamily = "Helvetica-Normal",
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    TIhomepage.celltextstart = new Label
                    {
                        FontSize = 10.0,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Gray,
                        FontFamily = "Helvetica-Normal"
                    };
                    TIhomepage.celltextEnd = new Label
                    {
                        FontSize = 10.0,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Gray,
                        FontFamily = "Helvetica-Normal"
                    };
                    // The title wraps within 63% of the screen width; on a 400-wide screen that is
                    // 252 units.
                    TIhomepage.celltextTitle = new Label
                    {
                        FontSize = 14.0,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#2b6893"),
                        FontFamily = "Helvetica-Normal",
                        HorizontalTextAlignment = TextAlignment.Start,
                        VerticalTextAlignment = TextAlignment.Center,
                        WidthRequest = App.ScreenWidth * 63 / 100
                    };
                    TIhomepage.cellsessionfull = new Label
                    {
                        FontSize = 10.0,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.Red,
                        FontFamily = "Helvetica-Normal"
                    };
                    // A session counts as full when the Session_Full_List_Data store returns a
                    // count above zero for its sessionid.
                    if (sessiondb.GetCountBySessionID(eventData.sessionid.ToString()) > 0)
                    {
                        TIhomepage.cellsessionfull.Text = "SESSION IS FULL";
                    }
                    else
                    {
                        TIhomepage.cellsessionfull.Text = "";
                    }
                    StackLayout stackLayout = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Children = 
                    {
                        TIhomepage.cellsessionfull
                    }
                    };
                    // The SESSION IS FULL block collapses to zero height when there is no text, so
                    // a row that is not full has no gap.
                    if (TIhomepage.cellsessionfull.Text == "")
                    {
                        stackLayout.HeightRequest = 0.0;
                    }
                    if (eventData.Room != "")
                    {
                        // Text is bound to the row's Room property, and ClassId to its sessionid.
                        // Both follow the EventData set as the cell's binding context.
                        TIhomepage.celltextRoom.SetBinding(Label.TextProperty, "Room", BindingMode.Default, null, null);
                        TIhomepage.celltextRoom.SetBinding(Label.ClassIdProperty, "sessionid", BindingMode.Default, null, null);
                    }
                    else
                    {
                        TIhomepage.celltextRoom.SetBinding(Label.TextProperty, "Dont Know", BindingMode.Default, null, null);
                        TIhomepage.celltextRoom.SetBinding(Label.ClassIdProperty, "sessionid", BindingMode.Default, null, null);
                    }
                    // Date, Title, Start and End are bound by property name, and each label's
                    // ClassId carries the sessionid, as on the room label.
                    TIhomepage.celltextdate.SetBinding(Label.TextProperty, "Date", BindingMode.Default, null, null);
                    TIhomepage.celltextdate.SetBinding(Label.ClassIdProperty, "sessionid", BindingMode.Default, null, null);
                    TIhomepage.celltextTitle.SetBinding(Label.TextProperty, "Title", BindingMode.Default, null, null);
                    TIhomepage.celltextTitle.SetBinding(Label.ClassIdProperty, "sessionid", BindingMode.Default, null, null);
                    TIhomepage.celltextstart.SetBinding(Label.TextProperty, "Start", BindingMode.Default, null, null);
                    TIhomepage.celltextstart.SetBinding(Label.ClassIdProperty, "sessionid", BindingMode.Default, null, null);
                    TIhomepage.celltextEnd.SetBinding(Label.TextProperty, "End", BindingMode.Default, null, null);
                    TIhomepage.celltextEnd.SetBinding(Label.ClassIdProperty, "sessionid", BindingMode.Default, null, null);
                    // Time line, holding start, "-" and end side by side.
                    StackLayout stackLayout2 = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Children = 
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            Children = 
                            {
                                celltextstart,
                                label,
                                celltextEnd
                            }
                        }
                    },
                        WidthRequest = App.ScreenWidth,
                    };
                    // Body of the row, top to bottom: the time line, then the SESSION IS FULL
                    // block (added next), then the title.
                    StackLayout child = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Children = 
                    {
                        stackLayout2
                    },
                        Spacing = 5.0,
                        WidthRequest = App.ScreenWidth,
                        VerticalOptions = LayoutOptions.Start,
                        Padding = 5.0
                    };
                    child.Children.Add(stackLayout);
                    child.Children.Add(TIhomepage.celltextTitle);
                    TIhomepage.LayoutTitleTimeandImagearea = child;
                    // Room header with a gray background. Its height is decided by the header
                    // comparison below.
                    TIhomepage.layouttextArea = new StackLayout
                    {
                        Padding = new Thickness(5.0, 0.0, 0.0, 0.0),
                        BackgroundColor = Color.FromHex("#d3d3d3"),
                        WidthRequest = App.ScreenWidth,
                        Children = 
                    {
                        TIhomepage.celltextRoom
                    }
                    };
                    // Date header under the room header. It is shown again whenever the room
                    // changes, even if the date is the same as the previous row's.
                    TIhomepage.layoutDateArea = new StackLayout
                    {
                        Padding = new Thickness(5.0, 0.0, 0.0, 0.0),
                        WidthRequest = App.ScreenWidth,
                        Children =
                        {
                            TIhomepage.celltextdate
                        }
                    };
                    // Example rows in build order, (A, d1), (A, d1), (A, d2), (B, d2): the first
                    // shows both headers (35 and 30), the second shows neither, the third shows
                    // only the date header, and the fourth shows both. The comparison is with the
                    // last row built, so the result depends on the order in which cells are
                    // created.
                    if (TIhomepage.Room == eventData.Room)
                    {
                        TIhomepage.layouttextArea.HeightRequest = 0.0;
                        if (TIhomepage.date == eventData.Date)
                        {
                            TIhomepage.layoutDateArea.HeightRequest = 0.0;
                        }
                        else
                        {
                            TIhomepage.layoutDateArea.HeightRequest = 30.0;
                            TIhomepage.date = eventData.Date;
                        }
                    }
                    else
                    {
                        TIhomepage.layouttextArea.HeightRequest = 35.0;
                        TIhomepage.Room = eventData.Room;
                        TIhomepage.layoutDateArea.HeightRequest = 30.0;
                        TIhomepage.date = eventData.Date;
                    }
                    // Assembled top to bottom: room header, date header, then the body. Collapsed
                    // headers stay in place at zero height.
                    StackLayout child2 = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                    };
                    child2.Children.Add(TIhomepage.layouttextArea);
                    child2.Children.Add(TIhomepage.layoutDateArea);
                    child2.Children.Add(TIhomepage.LayoutTitleTimeandImagearea);
                    TIhomepage.stkFinalMainCell = child2;
                    TIhomepage.cellLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                        Children = 
                    {
                        TIhomepage.stkFinalMainCell
                    }
                    };
                    return TIhomepage.cellLayout;
                }
                return null;
            }
        }
        /// <summary>
        /// Row view for the Time grouping: a gray date header, shown when the row's date differs
        /// from the static date left by the previous build, followed by the times, an optional
        /// SESSION IS FULL line and the title.
        /// </summary>
        public class MyCell : ViewCelll
        {
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                object bindingContext = base.BindingContext;
                base.View = this.BuildRow(bindingContext);
            }

            /// <summary>
            /// Returns null for a null row. Otherwise it builds fresh labels, binds them to the
            /// EventData properties, and sizes the date header by comparing with the static date
            /// field, which it then updates.
            /// </summary>
            public View BuildRow(object rowData)
            {
                if (TIhomepage._Eventlocaldb == null)
                {
                    TIhomepage._Eventlocaldb = new EventDatafromLocal();
                }
                EventData eventData = (EventData)rowData;
                Session_Full_List_Data sessiondb = new Session_Full_List_Data();
                if (eventData != null)
                {
                    TIhomepage.cellLayout = new StackLayout();
                    double horizontalMargin = App.ScreenWidth * 2.0 / 100.0;
                    double bottomMargin = App.ScreenWidth * 5.0 / 100.0;
                    double textWidth = App.ScreenWidth * 100.0 / 100.0;
                    TIhomepage.cellImages = new StackLayout
                    {
                        Margin = new Thickness(horizontalMargin, 0.0, horizontalMargin, bottomMargin),
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Start
                    };
                    TIhomepage.cellImage = new CachedImage
                    {
                        LoadingPlaceholder = "loadingIcon.jpg",
                        CacheDuration = TimeSpan.FromDays(30),
                        RetryCount = 3,
                        RetryDelay = 500,
                        WidthRequest = App.ScreenWidth * 17.0 / 100.0,
                        HeightRequest = App.ScreenHeight * 6.0 / 100.0,
                        Source = eventData.image
                    };
                    TIhomepage.cellImages.Children.Add(TIhomepage.cellImage);
                    Label label = new Label
                    {
                        Text = "-",
                        FontSize = 10.0,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Gray,
                        FontFamily = "Helvetica-Normal"
                    };
                    TIhomepage.celltextdate = new Label
                    {
                        FontSize = 15.0,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Black,
                        FontFamily = "Helvetica-Normal Reguler",
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    };
                    TIhomepage.celltextstart = new Label
                    {
                        FontSize = 10.0,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Gray,
                        FontFamily = "Helvetica-Normal"
                    };
                    TIhomepage.celltextEnd = new Label
                    {
                        FontSize = 10.0,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.Gray,
                        FontFamily = "Helvetica-Normal"
                    };
                    TIhomepage.celltextTitle = new Label
                    {
                        FontSize = 14.0,
                        LineBreakMode = LineBreakMode.WordWrap,
                        TextColor = Color.FromHex("#2b6893"),
                        FontFamily = "Helvetica-Normal",
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        HorizontalTextAlignment = TextAlignment.Start,
                    };
                    TIhomepage.cellsessionfull = new Label
                    {
                        FontSize = 10.0,
                        TextColor = Color.Red,
                        LineBreakMode = LineBreakMode.WordWrap,
                        MinimumWidthRequest = 30,
                        FontFamily = "Helvetica-Normal"
                    };
                    // Same full-session test as the room cell: any count above zero for the
                    // sessionid shows the red label.
                    if (sessiondb.GetCountBySessionID(eventData.sessionid.ToString()) > 0)
                    {
                        TIhomepage.cellsessionfull.Text = "SESSION IS FULL";
                    }
                    else
                    {
                        TIhomepage.cellsessionfull.Text = "";
                    }
                    StackLayout stackLayout = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Children = 
                    {
                        TIhomepage.cellsessionfull
                    }
                    };
                    // Zero height when the session is not full, so no empty line sits between the
                    // times and the title.
                    if (TIhomepage.cellsessionfull.Text == "")
                    {
                        stackLayout.HeightRequest = 0.0;
                    }
                    // Bound by property name to the EventData in the binding context, with
                    // sessionid in each label's ClassId.
                    TIhomepage.celltextdate.SetBinding(Label.TextProperty, "Date", BindingMode.Default, null, null);
                    TIhomepage.celltextdate.SetBinding(Label.ClassIdProperty, "sessionid", BindingMode.Default, null, null);
                    TIhomepage.celltextTitle.SetBinding(Label.TextProperty, "Title", BindingMode.Default, null, null);
                    TIhomepage.celltextTitle.SetBinding(Label.ClassIdProperty, "sessionid", BindingMode.Default, null, null);
                    TIhomepage.celltextstart.SetBinding(Label.TextProperty, "Start", BindingMode.Default, null, null);
                    TIhomepage.celltextstart.SetBinding(Label.ClassIdProperty, "sessionid", BindingMode.Default, null, null);
                    TIhomepage.celltextEnd.SetBinding(Label.TextProperty, "End", BindingMode.Default, null, null);
                    TIhomepage.celltextEnd.SetBinding(Label.ClassIdProperty, "sessionid", BindingMode.Default, null, null);
                    // White block containing the time line (start, "-", end) with no spacing
                    // between the three labels.
                    StackLayout child = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = Color.White,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        WidthRequest = App.ScreenWidth,
                        Children =
                        {
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                Children =
                                {
                                    celltextstart,
                                    label,
                                    celltextEnd
                                },
                                 Spacing = 0.0,
                            }
                        }
                    };
                    // Body with padding 5: the time block, then the SESSION IS FULL block, then
                    // the title in its own row.
                    StackLayout stackLayout2 = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        BackgroundColor = Color.White,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Padding = 5.0,
                        WidthRequest = App.ScreenWidth,
                        Children = 
                    {
                       child
                    }
                    };
                    stackLayout2.Children.Add(stackLayout);
                    stackLayout2.Children.Add(new StackLayout
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        WidthRequest = App.ScreenWidth,
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            TIhomepage.celltextTitle
                        }
                    });
                    TIhomepage.LayoutTitleTimeandImagearea = stackLayout2;
                    // Date header with a gray background, holding the bound Date label.
                    TIhomepage.layouttextArea = new StackLayout
                    {
                        Padding = new Thickness(5.0, 0.0, 0.0, 0.0),
                        BackgroundColor = Color.FromHex("#d3d3d3"),
                        WidthRequest = App.ScreenWidth,
                        Children =
                        {
                            TIhomepage.celltextdate
                        }
                    };
                    // Example in build order with dates d1, d1, d2: header heights are 35, 0, 35.
                    // After a reset to "1", the first row's header shows unless its Date is also
                    // "1".
                    if (TIhomepage.date != eventData.Date)
                    {
                        TIhomepage.layouttextArea.HeightRequest = 35.0;
                        TIhomepage.date = eventData.Date;
                    }
                    else
                    {
                        TIhomepage.layouttextArea.HeightRequest = 0.0;
                    }
                    StackLayout child2 = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                    };

                    // Date header first and body second; a collapsed header keeps its slot at zero
                    // height.
                    child2.Children.Add(TIhomepage.layouttextArea);
                    child2.Children.Add(TIhomepage.LayoutTitleTimeandImagearea);
                    TIhomepage.stkFinalMainCell = child2;
                    TIhomepage.cellLayout = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        HorizontalOptions = LayoutOptions.Start,
                        Children = 
                    {
                        TIhomepage.stkFinalMainCell
                    }
                    };
                    return TIhomepage.cellLayout;
                }
                return null;
            }
        }
    }
}
