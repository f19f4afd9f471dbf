/*
 * Runs the login screen. The constructor sizes and colours the page from stored theme values,
 * starts two background logo downloads, and wires the login buttons and the remember-me checkbox.
 * A login tap first checks the typed credentials synchronously through Start, which saves the
 * account and sets App.userInfo. Only when Start succeeds is do_Login scheduled, one second later,
 * on a worker thread. do_Login seeds the sync-status table on first use, then, when the server is
 * reachable, refreshes each event table by downloading into a staging table, replacing the main
 * table from it and recording a datestamp, and pushes pending schedule and exhibitor changes
 * before pulling the server's lists. All UI work from that worker thread goes through the main
 * thread, and the last step is navigation to RootPage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using PCLStorage;
using Plugin.Connectivity;
using TelneTo.Models;
using TelneTo.Pages;
using Xamarin.Forms;

namespace TelneTo
{
    public partial class Login_Main : ContentPage, ITapLock
    {
        /// <summary>
        /// Shared by both logo downloads. Each download puts its own client here and sets the field
        /// back to null once the download completes.
        /// </summary>
        private static HttpClient httpclientStatic = null;
        /// <summary>
        /// The app's local storage folder. Both logo downloads create their subfolders beneath it.
        /// </summary>
        private static IFolder rootFolder = FileSystem.Current.LocalStorage;
        /// <summary>
        /// One recognizer is shared by the checkbox image and its label, so tapping either one
        /// toggles remember-me.
        /// </summary>
        TapGestureRecognizer tapGestureRecognizerRemember;
        /// <summary>
        /// Set to 1 while a login tap is being handled, so a second tap on either login button is
        /// ignored. It goes back to 0 when Start fails, or once the delayed login has been handed
        /// to a worker thread.
        /// </summary>
        private int IsLoginClicked;
        /// <summary>
        /// Each Dummy_ field stages rows that WebControl downloads for the matching main table.
        /// do_Login moves the staged rows into the main table and then empties the stage.
        /// </summary>
        private Dummy_MyExhibitordata_DB _Database_MyExhibitor_Dummy;
        private HostStatusIsSubmitted_Data Database_HostStatusIsSubmitted;
        /// <summary>
        /// The main tables below hold the event data. do_Login replaces each one from its staging
        /// counterpart only when that table's download returned a non-zero result.
        /// </summary>
        private FilterData _Database_Filterdata;
        private session_topics_master_Local_DB _Database_Topic;
        private session_type_master_Local_DB _Database_type;
        private session_audience_master_Local_DB _Database_audience;
        private presenter_session_relativ_DB _Database_P_S_relative;
        private session_theme_master_Local_DB _Database_theme;
        private session_Main_Local_DB _Database_sessionMain;
        private exhibitors_sponsors_manster_Local_Db _Database_Exhibitor_sponsors;
        private presenter_main_Local_Db _Database_PresenterMain;
        private materials_handouts_master_Local_DB _Database_Material;
        private master_notification_DB _Database_Notification;
        /// <summary>
        /// Holds one entry per synced table name, with a synced flag and the datestamp of the last
        /// successful refresh. do_Login creates the entries and reads them to decide which master
        /// tables still need a download.
        /// </summary>
        private SyncTableForDownload _databaseSync;
        private Dummy_FilterData _Database_Filterdata_Dummy;
        private Dummy_session_topics_master_DB _Database_Topic_Dummy;
        private Dummy_session_type_master_Db _Database_type_Dummy;
        private Dummy_session_audience_master_DB _Database_audience_Dummy;
        private Dummy_presenter_session_relativ_DB _Database_P_S_relative_Dummy;
        private Dummy_session_theme_master_DB _Database_theme_Dummy;
        private Dummy_session_Main_DB _Database_sessionMain_Dummy;
        private Dummy_exhibitors_sponsors_manster_Db _Database_Exhibitor_sponsors_Dummy;
        private Dummy_presenter_main_Db _Database_PresenterMain_Dummy;
        private Dummy_materials_handouts_master_DB _Database_Material_Dummy;
        private Dummymaster_notification _Database_Notification_Dummy;
        /// <summary>
        /// The user's exhibitor list. Rows carry AddTo and removeFrom flags for changes that still
        /// have to be sent to the server.
        /// </summary>
        private Myexhibitordata_Local_DB _DatabaseMyExhibitorApp;
        private Dummy_Myscheduledata_DB _Database_myschedule_Dummy;
        private Dummy_ThemeData_Local_DB _Database_themeData_Local_Dummy;
        /// <summary>
        /// The user's schedule. It uses the same AddTo and removeFrom flags as the exhibitor list,
        /// and do_Login sends those rows before it replaces the table.
        /// </summary>
        private Myscheduledata_Local_DB _Database_myschedule;
        private ThemeData _themeData;
        /// <summary>
        /// Stores the signed-in account that Start saves.
        /// </summary>
        private GetAccountInfo _database;
        private PresenterconatctsData _databsePresenterviewcontact;
        private Dummy_Presenterconatcts_Data _databse_Presenterviewcontact_Dummy;
        private ExhibitorsContactData _databseExhibitorviewcontact;
        private Dummy_ExhibitorsContactData _databse_Exhibitorviewcontact_Dummy;

        public TapLockVars TapLockVars { get; set; }

        private List<Myscheduledata> MySheduledData { get; set; }

        private List<Myexhibitordata> myExhibitordataApp { get; set; }

        /// <summary>
        /// On a new page every null test below succeeds, so each store object is created here. The
        /// stores must exist before a login tap, because do_Login and Start use them without
        /// checking for null.
        /// </summary>
        public Login_Main()
        {
            App.PageName = "Login_Main";
            if (myExhibitordataApp != null)
            {
                myExhibitordataApp = new List<Myexhibitordata>();
            }
            if (_DatabaseMyExhibitorApp == null)
            {
                _DatabaseMyExhibitorApp = new Myexhibitordata_Local_DB();
            }
            if (_databaseSync == null)
            {
                _databaseSync = new SyncTableForDownload();
            }
            if (_Database_Notification_Dummy == null)
            {
                _Database_Notification_Dummy = new Dummymaster_notification();
            }
            if (_Database_MyExhibitor_Dummy == null)
            {
                _Database_MyExhibitor_Dummy = new Dummy_MyExhibitordata_DB();
            }
            if (_databsePresenterviewcontact == null)
            {
                _databsePresenterviewcontact = new PresenterconatctsData();
            }
            if (_databse_Presenterviewcontact_Dummy == null)
            {
                _databse_Presenterviewcontact_Dummy = new Dummy_Presenterconatcts_Data();
            }
            if (_databseExhibitorviewcontact == null)
            {
                _databseExhibitorviewcontact = new ExhibitorsContactData();
            }
            if (_databse_Exhibitorviewcontact_Dummy == null)
            {
                _databse_Exhibitorviewcontact_Dummy = new Dummy_ExhibitorsContactData();
            }
            if (_Database_Notification == null)
            {
                _Database_Notification = new master_notification_DB();
            }
            if (this.Database_HostStatusIsSubmitted == null)
            {
                this.Database_HostStatusIsSubmitted = new HostStatusIsSubmitted_Data();
            }
            if (this._Database_myschedule == null)
            {
                this._Database_myschedule = new Myscheduledata_Local_DB();
            }
            if (this._Database_theme_Dummy == null)
            {
                this._Database_theme_Dummy = new Dummy_session_theme_master_DB();
            }
            if (this._Database_audience_Dummy == null)
            {
                this._Database_audience_Dummy = new Dummy_session_audience_master_DB();
            }
            if (this._Database_type_Dummy == null)
            {
                this._Database_type_Dummy = new Dummy_session_type_master_Db();
            }
            if (this._themeData == null)
            {
                this._themeData = new ThemeData();
            }
            if (this._Database_Filterdata_Dummy == null)
            {
                _Database_Filterdata_Dummy = new Dummy_FilterData();
            }
            if (this._Database_Filterdata == null)
            {
                this._Database_Filterdata = new FilterData();
            }
            if (this._Database_Topic == null)
            {
                this._Database_Topic = new session_topics_master_Local_DB();
            }
            if (this._Database_type == null)
            {
                this._Database_type = new session_type_master_Local_DB();
            }
            if (this._Database_audience == null)
            {
                this._Database_audience = new session_audience_master_Local_DB();
            }
            if (this._Database_P_S_relative == null)
            {
                this._Database_P_S_relative = new presenter_session_relativ_DB();
            }
            if (this._Database_theme == null)
            {
                this._Database_theme = new session_theme_master_Local_DB();
            }
            if (this._Database_sessionMain == null)
            {
                this._Database_sessionMain = new session_Main_Local_DB();
            }
            if (this._Database_Exhibitor_sponsors == null)
            {
                this._Database_Exhibitor_sponsors = new exhibitors_sponsors_manster_Local_Db();
            }
            if (this._Database_PresenterMain == null)
            {
                this._Database_PresenterMain = new presenter_main_Local_Db();
            }
            if (this._Database_Material == null)
            {
                this._Database_Material = new materials_handouts_master_Local_DB();
            }
            if (this._Database_Topic_Dummy == null)
            {
                _Database_Topic_Dummy = new Dummy_session_topics_master_DB();
            }
            if (this._Database_P_S_relative_Dummy == null)
            {
                this._Database_P_S_relative_Dummy = new Dummy_presenter_session_relativ_DB();
            }
            if (this._Database_theme_Dummy == null)
            {
                this._Database_theme_Dummy = new Dummy_session_theme_master_DB();
            }
            if (this._Database_sessionMain_Dummy == null)
            {
                this._Database_sessionMain_Dummy = new Dummy_session_Main_DB();
            }
            if (this._Database_Exhibitor_sponsors_Dummy == null)
            {
                this._Database_Exhibitor_sponsors_Dummy = new Dummy_exhibitors_sponsors_manster_Db();
            }
            if (this._Database_PresenterMain_Dummy == null)
            {
                this._Database_PresenterMain_Dummy = new Dummy_presenter_main_Db();
            }
            if (this._Database_Material_Dummy == null)
            {
                this._Database_Material_Dummy = new Dummy_materials_handouts_master_DB();
            }
            if (this._Database_themeData_Local_Dummy == null)
            {
                this._Database_themeData_Local_Dummy = new Dummy_ThemeData_Local_DB();
            }
            if (this._Database_myschedule_Dummy == null)
            {
                this._Database_myschedule_Dummy = new Dummy_Myscheduledata_DB();
            }

            #region logo
            // The locally stored logo path decides below whether the logo is downloaded before or
            // after the XAML is loaded.
            string logo_path = "";
            logo_path = this._themeData.GetLOGOPAth();
            // Fetches the platform's original logo in the background. It touches no control of
            // this page, so it can start before InitializeComponent.
            DownloadLogoForOther(this);
            new ThemeData();
            #endregion
            // When a local logo path is stored, the download runs before `InitializeComponent`.
            // `DownloadLogo` awaits before it touches the `logo` control, so the control exists by
            // the time it is used.
            if (!string.IsNullOrEmpty(logo_path))
            {
                #region logo-Set-parent-file
                DownloadLogo(this);
                #endregion
                InitializeComponent();
            }
            else
            {
                InitializeComponent();
                // With no stored path, the page shows whatever the empty path gives. If the `logo`
                // source ends up null or empty, the download is started instead.
                this.logo.Source = logo_path;
                if (this.logo.Source == null || this.logo.Source.IsEmpty)
                {
                    #region logo-Set-parent-file
                    DownloadLogo(this);
                    #endregion
                }
            }
            string headercolor = "";
            // Sizes are fractions of the screen. With a ScreenHeight of 800, the web view is 800 *
            // 40 / 100 = 320 high and each remember-me spacer is 800 * 1 / 100 = 8 high.
            this.webviewtxt.WidthRequest = App.ScreenWidth;
            // The web view shows HTML text read from the theme data, not a URL.
            this.webviewtxt.Source = new HtmlWebViewSource { Html = this._themeData.gettextforLoginpage() };
            this.webviewtxt.HeightRequest = App.ScreenHeight * 40 / 100;
            this.remeberUp.HeightRequest = App.ScreenHeight * 1 / 100;
            this.remeberbottom.HeightRequest = App.ScreenHeight * 1 / 100;
            //================================headercolor
            headercolor = this._themeData.GetBackgroud_Color();
            // An empty or null stored colour falls back to a fixed default, so Color.FromHex is
            // never given an empty string.
            if (headercolor == "" || headercolor == null)
            {
                this.FrmUserName.BackgroundColor = Color.FromHex("#003336");
            }
            else
            {
                this.FrmUserName.BackgroundColor = Color.FromHex(headercolor);
            }
            // The user-name label follows the same rule: white when App.MenuTextColour is empty or
            // null, otherwise that hex value.
            if (App.MenuTextColour == "" || App.MenuTextColour == null)
            {
                this.lblusername.TextColor = Color.White;
            }
            else
            {
                this.lblusername.TextColor = Color.FromHex(App.MenuTextColour);
            }

            //==================login btn
            this.FrmLower.WidthRequest = App.ScreenWidth * 80 / 100;
            this.FrmLower.HeightRequest = App.ScreenHeight * 63 / 100;
            NavigationPage.SetHasNavigationBar(this, false);
            this.chkImg.WidthRequest = 20;
            this.chkImg.HeightRequest = 20;
            // StyleId holds the remember-me state: "1" is checked and "0" unchecked. The box
            // starts checked, so a login saves the remembered account unless the user unticks it.
            chkImg.StyleId = "1";
            this.chkImg.Source = "checkbox.png";
            this.frmbtnlogin.BackgroundColor = Color.FromHex("#8F1A1D");
            this.frmbtncancel.BackgroundColor = Color.FromHex("#8F1A1D");
            this.btnlogin.WidthRequest = (App.ScreenWidth);
            this.btnlogin.BackgroundColor = Color.FromHex("#8F1A1D");
            this.btncancelios.BackgroundColor = Color.FromHex("#8F1A1D");
            
            this.btnloginandro.BackgroundColor = Color.FromHex("#8F1A1D");
            this.btncancle.BackgroundColor = Color.FromHex("#8F1A1D");
            this.btnloginandro.WidthRequest = (App.ScreenWidth * 40 / 100);
            this.btncancle.WidthRequest = (App.ScreenWidth * 40 / 100);
            this.frmbtnlogin.WidthRequest = (App.ScreenWidth * 40 / 100);
            this.frmbtncancel.WidthRequest = (App.ScreenWidth * 40 / 100);
            // Both button rows start hidden and only the current platform's row is shown. On any
            // other platform neither row appears.
            this.stkbuttonandroid.IsVisible = false;
            this.stkbuttonios.IsVisible = false;
            if (Device.OS == TargetPlatform.Android)
            {
                this.stkbuttonandroid.IsVisible = true;
            }
            else if (Device.OS == TargetPlatform.iOS)
            {
                this.stkbuttonios.IsVisible = true;
            }
            //======================login btn
            new DisplayMessage_Data();
            this.btnlogin.IsEnabled = true;
            this.btnloginandro.IsEnabled = true;
            tapGestureRecognizerRemember = new TapGestureRecognizer();
            this.chkImg.GestureRecognizers.Add(tapGestureRecognizerRemember);
            this.lblremember.GestureRecognizers.Add(tapGestureRecognizerRemember);

            // The login runs only when no tap is in progress and AcquireTapLock returns true.
            // Start checks the credentials synchronously on the UI thread. On success a one-shot
            // timer fires after one second and starts do_Login on a worker thread, so the page is
            // not blocked while the tables sync.
            btnloginandro.Clicked += async (s, e) =>
            {
                if (this.IsLoginClicked == 0)
                {
                    if (this.AcquireTapLock())
                    {
                        this.IsLoginClicked = 1;
                        if (Start() == 1)
                        {
                            // Returning false makes the timer fire only once. IsLoginClicked is
                            // cleared as soon as do_Login has been started, not when it finishes.
                            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
                            {
                                Task.Run(async () =>
                                {
                                    await do_Login();
                                });
                                IsLoginClicked = 0;
                                return false;
                            });
                        }
                        else
                        {
                            // A failed Start clears the flag at once, so the user can correct the
                            // fields and tap again.
                            IsLoginClicked = 0;
                        }
                    }
                }
            };
            // The iOS login button runs the same steps as the Android one, so a change to one
            // handler has to be made to both.
            btnlogin.Clicked += async (s, e) =>
            {
                if (this.IsLoginClicked == 0)
                {
                    if (this.AcquireTapLock())
                    {
                        this.IsLoginClicked = 1;
                        if (Start() == 1)
                        {
                            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
                            {
                                Task.Run(async () =>
                                {
                                    await do_Login();
                                });
                                IsLoginClicked = 0;
                                return false;
                            });
                        }
                        else
                        {
                            IsLoginClicked = 0;
                        }
                    }
                }
            };
            // Flips StyleId between "1" and "0" and swaps the image to match. Start reads StyleId,
            // not the image, to decide whether to remember the login.
            tapGestureRecognizerRemember.Tapped += (object sender, EventArgs e) =>
            {
                if (this.chkImg.StyleId== "1")
                {
                    this.chkImg.StyleId = "0";
                    this.chkImg.Source = "checkbox_deactive.png";
                }
                else
                {
                    this.chkImg.StyleId = "1";
                    this.chkImg.Source = "checkbox.png";
                }
            };

            #region Validate User/Remember
            // Both stores have to exist before a login tap, because Start uses _database and _db
            // without checking for null.
            if (this._database == null)
            {
                this._database = new GetAccountInfo();
            }
            if (_db == null)
            {
                _db = new CheckValidLoginData();
            }
            #endregion
        }

        /// <summary>
        /// Static, so every Login_Main instance shares one remembered-login store. It is created
        /// only when the field is still null.
        /// </summary>
        static CheckValidLoginData _db = null;

        /// <summary>
        /// Syncs the local event data after a successful Start and then opens RootPage. It expects
        /// App.userInfo to be set, and App.EventID guards most downloads. It runs on a worker
        /// thread, so every dialog and navigation call is passed to the main thread. The returned
        /// string stays empty.
        /// </summary>
        public async Task<String> do_Login()
        {
            #region two-way-generate
            string result = "";
            IProgressDialog progressDialog = null;

            // The waiting message depends on whether any of eight main tables already holds rows.
            // With data present a short message is shown; when all eight are empty, the message
            // says event data is being synced. The material and theme tables are not part of this
            // check.
            if (_Database_Filterdata.GetCount() > 0 || _Database_Topic.GetCount() > 0 || _Database_type.GetCount() > 0 || _Database_audience.GetCount() > 0 || _Database_P_S_relative.GetCount() > 0 || _Database_sessionMain.GetCount() > 0 || _Database_Exhibitor_sponsors.GetCount() > 0 || _Database_PresenterMain.GetCount() > 0)
            {
                // The dialog is created before the try block, so the finally block can dispose it.
                progressDialog = UserDialogs.Instance.Loading("Please Wait....", null, null, true, MaskType.None);
            }
            else
            {
                progressDialog = UserDialogs.Instance.Loading("Please Wait - Synching Event Data..", null, null, true, MaskType.None);
            }
            // The finally block closes the dialog however the method leaves. An exception thrown
            // while seeding the sync table is not caught here and leaves the method once the
            // dialog is closed.
            try
            {
                #region working-data-set
                // Runs only when the sync table has no rows. It adds eighteen entries marked
                // unsynced with an empty stamp, so every staged master table is downloaded later
                // in this call. It then adds four deletion entries marked synced with the server
                // datestamp.
                if (this._databaseSync.GetCount() < 1)
                {
                    this._databaseSync.InsertData("Filterdata_Dummy", 0, "");
                    this._databaseSync.InsertData("Topic_Dummy", 0, "");
                    this._databaseSync.InsertData("type_Dummy", 0, "");
                    this._databaseSync.InsertData("audience_Dummy", 0, "");
                    this._databaseSync.InsertData("theme_Dummy", 0, "");
                    this._databaseSync.InsertData("P_S_relative_Dummy", 0, "");
                    this._databaseSync.InsertData("sessionMain_Dummy", 0, "");
                    this._databaseSync.InsertData("Exhibitor_sponsors_Dummy", 0, "");
                    this._databaseSync.InsertData("PresenterMain_Dummy", 0, "");
                    this._databaseSync.InsertData("Material_Dummy", 0, "");
                    this._databaseSync.InsertData("myschedule_Dummy", 0, "");
                    this._databaseSync.InsertData("themeData_Local_Dummy", 0, "");
                    this._databaseSync.InsertData("Master_Notification_Dummy", 0, "");
                    this._databaseSync.InsertData("Session_full_table", 0, "");
                    this._databaseSync.InsertData("HostStatusIsSubmitted", 0, "");
                    this._databaseSync.InsertData("PresenterViewContact", 0, "");
                    this._databaseSync.InsertData("ExhibitorViewContact", 0, "");
                    this._databaseSync.InsertData("myexhibitor_Dummy", 0, "");
                    string serverdatestamp = await WebControl.DownloadServerDatestamp();
                    // If the server returns no datestamp, the value saved in the application
                    // properties from an earlier run is reused. `App.Datestamnp` then keeps that
                    // value, and the rows below take it too.
                    if (!String.IsNullOrEmpty(serverdatestamp))
                    {
                        App.Datestamnp = serverdatestamp;
                        App.Current.Properties["Datestamnp"] = App.Datestamnp;
                    }
                    else if (App.Current.Properties.ContainsKey("Datestamnp"))
                    {
                        App.Datestamnp = App.Current.Properties["Datestamnp"] as string;
                    }
                    // A missing datestamp ends up as an empty string here, so the four deletion
                    // entries and the full-session entry get an empty value rather than null.
                    serverdatestamp = App.Datestamnp ?? "";
                    this._databaseSync.InsertData("Session_Main_Del", 1, serverdatestamp.ToString());
                    this._databaseSync.InsertData("Presenter_Main_Del", 1, serverdatestamp.ToString());
                    this._databaseSync.InsertData("Master_Notification_Del", 1, serverdatestamp.ToString());
                    this._databaseSync.InsertData("Exhibitor_Main_Del", 1, serverdatestamp.ToString());
                    // Session_full_table was added above with an empty stamp; this call gives it
                    // the datestamp.
                    this._databaseSync.updatesessionFull("Session_full_table", serverdatestamp.ToString());
                }
                #endregion

                // Each of three outcomes shows its own message: no network; a network but no
                // answer from the server on port 80 within 5000 ms; or an exception during the
                // sync.
                if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected")
                {
                    try
                    {
                        // When the reachability check returns false, the poor-signal warning is
                        // shown and the whole sync, including navigation, is skipped.
                        bool success = await CrossConnectivity.Current.IsRemoteReachable("www.eventnetwork.example", 80, 5000);
                        if (success)
                        {
                            // Host data and the event survey flag need both a user and an event.
                            // App.IsSubmittedEvent becomes 1 for any status other than "0". A null
                            // survey reply throws here and is handled by the outer catch, which
                            // shows the connection warning.
                            if (!String.IsNullOrEmpty(App.userInfo.userid) && !String.IsNullOrEmpty(App.EventID))
                            {
                                await WebControl.Download_HostData();
                                if (WebControl.CheckEventSurveyCount(App.EventID, App.userInfo.userid).result.status != "0")
                                {
                                    App.IsSubmittedEvent = 1;
                                }
                                else
                                {
                                    App.IsSubmittedEvent = 0;
                                }
                            }
                            if (!String.IsNullOrEmpty(App.EventID))
                            {
                                // The full session list is fetched on every login with an event,
                                // whatever the sync table's flags say.
                                await WebControl.Download_sessionFullList();
                            }
                            // The datestamp is fetched again, so each table marked synced below
                            // records the server time of this sync. If the fetch throws, the error
                            // is logged and the stamp stays empty for the rest of the call.
                            string serverdatestamp = "";
                            try
                            {
                                serverdatestamp = await WebControl.DownloadServerDatestamp();
                            }
                            catch (Exception ex)
                            {
                                Crashes.TrackError(ex);
                            }
                            #region working-code-set
                            // Presenter contacts are refreshed only for users flagged as
                            // presenters with a non-empty, non-zero presenter id. On success the
                            // old rows for this presenter are deleted before the staged rows are
                            // moved in. On failure the entry is marked unsynced and the stage is
                            // emptied.
                            if (!String.IsNullOrEmpty(App.EventID) && App.userInfo.presenter_id != "0" && !String.IsNullOrEmpty(App.userInfo.presenter_id) && App.userInfo.is_presenter == "yes")
                            {
                                #region Presenters
                                int Downloadresult = await WebControl.Download_PresenterViewContact(App.EventID, App.userInfo.presenter_id);
                                if (Downloadresult != 0)
                                {
                                    #region inserting-in-another-table
                                    this._databsePresenterviewcontact.DeleteItem(App.userInfo.presenter_id);
                                    this._databse_Presenterviewcontact_Dummy.Move_Presenterconatcts_Data();
                                    this._databse_Presenterviewcontact_Dummy.DeleteItem();
                                    this._databaseSync.UpdateDataToSync("PresenterViewContact", serverdatestamp.ToString());
                                    #endregion
                                }
                                else
                                {
                                    this._databaseSync.UpdateDataToNotSync("PresenterViewContact", "");
                                    this._databse_Presenterviewcontact_Dummy.DeleteItem();
                                }
                                #endregion
                            }
                            // Exhibitor contacts are refreshed only for users flagged as
                            // exhibitors, keyed by exhibitor id. On a failed download only the
                            // sync entry is marked unsynced.
                            if (App.EventID != "" && App.EventID != null && App.userInfo.exhibitor_id != "0" && App.userInfo.exhibitor_id != null && App.userInfo.is_exhibitor == "yes")
                            {
                                #region Exhibitors
                                int Downloadresult = await WebControl.Download_ExhibitorViewContact(App.EventID, App.userInfo.exhibitor_id);
                                if (Downloadresult != 0)
                                {
                                    #region inserting-in-another-table
                                    this._databseExhibitorviewcontact.Move_Exhibitorconatcts_Data();
                                    this._databse_Exhibitorviewcontact_Dummy.DeleteItem();
                                    this._databaseSync.UpdateDataToSync("ExhibitorViewContact", serverdatestamp.ToString());
                                    #endregion
                                }
                                else
                                {
                                    this._databaseSync.UpdateDataToNotSync("ExhibitorViewContact", "");
                                }
                                #endregion
                            }
                            #region new-changes
                            // Event notifications are downloaded on every reachable login,
                            // whatever the sync table says. A non-zero result moves the staged
                            // rows and marks the entry synced; a result of 0 marks it unsynced and
                            // clears the stage.
                            int Downloadresult1 = await WebControl.Download_NotificationData(App.EventID);
                            if (Downloadresult1 != 0)
                            {
                                #region inserting-in-another-table
                                this._Database_Notification_Dummy.Move_Notification_Data();
                                this._Database_Notification_Dummy.DeleteItem();
                                this._databaseSync.UpdateDataToSync("Master_Notification_Dummy", serverdatestamp.ToString());
                                #endregion
                            }
                            else
                            {
                                this._databaseSync.UpdateDataToNotSync("Master_Notification_Dummy", "");
                                this._Database_Notification_Dummy.DeleteItem();
                            }
                            if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(App.userInfo.userid))
                            {
                                // This second notification download is for the signed-in user. Its
                                // staged rows are matched to the local notification table by id,
                                // so the stored archive flags survive the refresh.
                                Downloadresult1 = await WebControl.Download_NotificationData_Updated(App.EventID, "1542133626", App.userInfo.userid);
                                if (Downloadresult1 != 0)
                                {
                                    #region inserting-to-table
                                    List<Dummy_Notification> GetitemsfromNotification = this._Database_Notification_Dummy.GetItemsFromNotification().ToList();
                                    #region New-reading-Notifications
                                    // When nothing was staged, the loop is skipped, but the entry
                                    // is still marked synced and the stage emptied below.
                                    if (GetitemsfromNotification.Count > 0)
                                    {
                                        foreach (Dummy_Notification dummy_Notification in GetitemsfromNotification)
                                        {
                                            #region add-to-local
                                            // An existing row is deleted and reinserted with the
                                            // archived and pre-archived flags it had. For example,
                                            // id 7 stored with 1 and 0 comes back with 1 and 0,
                                            // while a new id is inserted with 0 and 0.
                                            if (_Database_Notification.GetCountByID(dummy_Notification.id) > 0)
                                            {
                                                int _isarchivedofidtodB = this._Database_Notification.GetIsarchived(dummy_Notification.id);
                                                int _isPrearchivedofidtodB = this._Database_Notification.GetIsPrearchived(dummy_Notification.id);
                                                this._Database_Notification.DeleteRecordByID(dummy_Notification.id);
                                                this._Database_Notification.InsertRecord(dummy_Notification.id, _isarchivedofidtodB, _isPrearchivedofidtodB);
                                            }
                                            else
                                            {
                                                this._Database_Notification.InsertRecord(dummy_Notification.id, 0, 0);
                                            }
                                            #endregion
                                        }
                                    }
                                    #endregion
                                    this._databaseSync.UpdateDataToSync("Master_Notification_Dummy", serverdatestamp.ToString());
                                    this._Database_Notification_Dummy.DeleteItem();
                                    #endregion
                                }
                            }
                            // The evaluation report is fetched for any non-empty, non-zero
                            // presenter id. Unlike the contact refresh, is_presenter is not
                            // checked here.
                            if (App.EventID != "" && App.EventID != null && App.userInfo.presenter_id != "" && App.userInfo.presenter_id != "0" && App.userInfo.presenter_id != null)
                            {
                                await WebControl.Download_evaluation_report(App.EventID, App.userInfo.presenter_id);
                            }
                            #endregion new-changes
                            #region FilterData
                            // Each master section below follows the same steps, and each runs only
                            // when GetCountByTableIsNotSync returns exactly 1 for its entry. On a
                            // non-zero download result, the main table is emptied first, the
                            // staged rows are moved in, the stage is emptied and the entry is
                            // marked synced with the datestamp, so the main table ends up holding
                            // just this download. On 0, the entry is marked unsynced with an empty
                            // stamp and the stage is emptied, so the next login tries again from
                            // an empty stage.
                            if (this._databaseSync.GetCountByTableIsNotSync("Filterdata_Dummy") == 1)
                            {
                                Downloadresult1 = await WebControl.Download_FilterData(App.EventID);
                                if (Downloadresult1 != 0)
                                {
                                    this._Database_Filterdata.DeleteItem();
                                    #region inserting-to-table
                                    this._Database_Filterdata_Dummy.Move_Filter_Data_From_Web();
                                    this._Database_Filterdata_Dummy.DeleteItem();
                                    this._databaseSync.UpdateDataToSync("Filterdata_Dummy", serverdatestamp.ToString());
                                    #endregion
                                }
                                else
                                {
                                    this._databaseSync.UpdateDataToNotSync("Filterdata_Dummy", "");
                                    this._Database_Filterdata_Dummy.DeleteItem();
                                }
                            }
                            #endregion
                            #region Topic_Master
                            // Topics use the same steps. On a failed download the main topic table
                            // is left untouched, so it keeps its previous rows.
                            if (this._databaseSync.GetCountByTableIsNotSync("Topic_Dummy") == 1)
                            {
                                Downloadresult1 = await WebControl.DownloadSession_topics_master_Local(App.EventID);
                                if (Downloadresult1 != 0)
                                {
                                    this._Database_Topic.DeleteItem();
                                    #region inserting-to-table
                                    this._Database_Topic_Dummy.Move_Topic_Data();
                                    this._Database_Topic_Dummy.DeleteItem();
                                    this._databaseSync.UpdateDataToSync("Topic_Dummy", serverdatestamp.ToString());
                                    #endregion
                                }
                                else
                                {
                                    this._databaseSync.UpdateDataToNotSync("Topic_Dummy", "");
                                    this._Database_Topic_Dummy.DeleteItem();
                                }
                            }
                            #endregion
                            #region Types_Master
                            if (this._databaseSync.GetCountByTableIsNotSync("type_Dummy") == 1)
                            {
                                Downloadresult1 = await WebControl.DownloadSession_types_master_Local(App.EventID);
                                if (Downloadresult1 != 0)
                                {
                                    this._Database_type.DeleteItem();
                                    #region inserting-to-table
                                    this._Database_type_Dummy.Move_Type_Data();
                                    this._Database_type_Dummy.DeleteItem();
                                    this._databaseSync.UpdateDataToSync("type_Dummy", serverdatestamp.ToString());
                                    #endregion
                                }
                                else
                                {
                                    this._databaseSync.UpdateDataToNotSync("type_Dummy", "");
                                    this._Database_type_Dummy.DeleteItem();
                                }
                            }
                            #endregion
                            #region Audinence_Master
                            if (this._databaseSync.GetCountByTableIsNotSync("audience_Dummy") == 1)
                            {
                                Downloadresult1 = await WebControl.DownloadSession_audience_master_Local(App.EventID);
                                if (Downloadresult1 != 0)
                                {
                                    this._Database_audience.DeleteItem();
                                    #region inserting-to-table
                                    this._Database_audience_Dummy.Move_Audinence_Data();
                                    this._Database_audience_Dummy.DeleteItem();
                                    this._databaseSync.UpdateDataToSync("audience_Dummy", serverdatestamp.ToString());
                                    #endregion
                                }
                                else
                                {
                                    this._databaseSync.UpdateDataToNotSync("audience_Dummy", "");
                                    this._Database_audience_Dummy.DeleteItem();
                                }
                            }
                            #endregion
                            #region Theme_Master
                            if (this._databaseSync.GetCountByTableIsNotSync("theme_Dummy") == 1)
                            {
                                Downloadresult1 = await WebControl.DownloadSession_theme_master_Local(App.EventID);
                                if (Downloadresult1 != 0)
                                {
                                    this._Database_theme.DeleteItem();
                                    #region inserting-to-table
                                    this._Database_theme_Dummy.Move_Theme_Data();
                                    this._Database_theme_Dummy.DeleteItem();
                                    this._databaseSync.UpdateDataToSync("theme_Dummy", serverdatestamp.ToString());
                                    #endregion
                                }
                                else
                                {
                                    this._databaseSync.UpdateDataToNotSync("theme_Dummy", "");
                                    this._Database_theme_Dummy.DeleteItem();
                                }
                            }
                            #endregion
                            #region P_S_relative
                            if (this._databaseSync.GetCountByTableIsNotSync("P_S_relative_Dummy") == 1)
                            {
                                Downloadresult1 = await WebControl.Downloadpresenter_session_relativ_Local(App.EventID);
                                if (Downloadresult1 != 0)
                                {
                                    this._Database_P_S_relative.DeleteItem();
                                    #region inserting-to-table
                                    this._Database_P_S_relative_Dummy.Move_Presenter_session_relative_Data();
                                    this._Database_P_S_relative_Dummy.DeleteItem();
                                    this._databaseSync.UpdateDataToSync("P_S_relative_Dummy", serverdatestamp.ToString());
                                    #endregion
                                }
                                else
                                {
                                    this._databaseSync.UpdateDataToNotSync("P_S_relative_Dummy", "");
                                    this._Database_P_S_relative_Dummy.DeleteItem();
                                }
                            }
                            #endregion
                            #region Session_Main
                            // Sessions use the same steps. Because the main table is emptied only
                            // after a successful download, a failed one leaves the previous
                            // session rows in place.
                            if (this._databaseSync.GetCountByTableIsNotSync("sessionMain_Dummy") == 1)
                            {
                                Downloadresult1 = await WebControl.DownloadSession_main_Local(App.EventID);
                                if (Downloadresult1 != 0)
                                {
                                    this._Database_sessionMain.DeleteItem();
                                    #region inserting-to-table
                                    this._Database_sessionMain_Dummy.Move_session_Main_Data();
                                    this._Database_sessionMain_Dummy.DeleteItem();
                                    this._databaseSync.UpdateDataToSync("sessionMain_Dummy", serverdatestamp.ToString());
                                    #endregion
                                }
                                else
                                {
                                    this._databaseSync.UpdateDataToNotSync("sessionMain_Dummy", "");
                                    this._Database_sessionMain_Dummy.DeleteItem();
                                }
                            }
                            #endregion
                            #region Exhibitor_Sponsors
                            if (this._databaseSync.GetCountByTableIsNotSync("Exhibitor_sponsors_Dummy") == 1)
                            {
                                Downloadresult1 = await WebControl.Download_exhibitors_sponsors_manster(App.EventID);
                                if (Downloadresult1 != 0)
                                {
                                    this._Database_Exhibitor_sponsors.DeleteItem();
                                    #region inserting-to-table
                                    this._Database_Exhibitor_sponsors_Dummy.Move_exhibitors_sponsors_Data();
                                    this._Database_Exhibitor_sponsors_Dummy.DeleteItem();
                                    this._databaseSync.UpdateDataToSync("Exhibitor_sponsors_Dummy", serverdatestamp.ToString());
                                    #endregion
                                }
                                else
                                {
                                    this._databaseSync.UpdateDataToNotSync("Exhibitor_sponsors_Dummy", "");
                                    this._Database_Exhibitor_sponsors_Dummy.DeleteItem();
                                }
                            }
                            #endregion
                            #region Presenters_Main
                            if (this._databaseSync.GetCountByTableIsNotSync("PresenterMain_Dummy") == 1)
                            {
                                Downloadresult1 = await WebControl.Download_presenter_main(App.EventID);
                                if (Downloadresult1 != 0)
                                {
                                    this._Database_PresenterMain.DeleteItem();
                                    #region inserting-to-table
                                    this._Database_PresenterMain_Dummy.Move_Presenter_Main_Data();
                                    this._Database_PresenterMain_Dummy.DeleteItem();
                                    this._databaseSync.UpdateDataToSync("PresenterMain_Dummy", serverdatestamp.ToString());
                                    #endregion
                                }
                                else
                                {
                                    this._databaseSync.UpdateDataToNotSync("PresenterMain_Dummy", "");
                                    this._Database_PresenterMain_Dummy.DeleteItem();
                                }
                            }
                            #endregion
                            #region Material_Handout
                            // Material handouts use the same replace-from-stage steps as the other
                            // master tables.
                            if (this._databaseSync.GetCountByTableIsNotSync("Material_Dummy") == 1)
                            {
                                Downloadresult1 = await WebControl.Download_Material_Handout_Master(App.EventID);
                                if (Downloadresult1 != 0)
                                {
                                    this._Database_Material.DeleteItem();
                                    #region inserting-to-table
                                    this._Database_Material_Dummy.Move_material_Handouts_Data();
                                    this._Database_Material_Dummy.GetCount();
                                    this._Database_Material.GetCount();
                                    this._Database_Material_Dummy.DeleteItem();
                                    this._Database_Material.GetCount();
                                    this._databaseSync.UpdateDataToSync("Material_Dummy", serverdatestamp.ToString());
                                    #endregion
                                }
                                else
                                {
                                    this._databaseSync.UpdateDataToNotSync("Material_Dummy", "");
                                    this._Database_Material_Dummy.DeleteItem();
                                }
                            }
                            #endregion
                            // The host report answers the server holds, which FeedBack_Forms shows as answered.
                            if (this._databaseSync.GetCountByTableIsNotSync("HostStatusIsSubmitted") == 1 && await WebControl.View_Session() != 0)
                            {
                                this._databaseSync.UpdateDataToSync("HostStatusIsSubmitted", serverdatestamp.ToString());
                            }
                            #region My_Schedule_Dummy
                            // Pending local schedule changes are pushed before the server copy is
                            // pulled. The pull below empties the local table, so any AddTo or
                            // removeFrom row not sent first would be lost.
                            List<Myscheduledata> myScheduleForSync = this._Database_myschedule.GetAddDataforSync().ToList();
                            if (myScheduleForSync.Count > 0)
                            {
                                foreach (Myscheduledata myscheduledatadevice in myScheduleForSync)
                                {
                                    // Each record is sent inside its own try block, so a failing
                                    // call is logged and the loop goes on with the next record. A
                                    // record the server did not accept keeps its flag and is sent
                                    // again on the next login.
                                    try
                                    {
                                        // A record flagged `AddTo` is sent as an add. Otherwise
                                        // one flagged `removeFrom` is sent as a remove, and only
                                        // once the server accepted it is the local row updated or
                                        // removed.
                                        if (myscheduledatadevice.AddTo == 1)
                                        {
                                            if (WebControl.AddRemoveMySchedule(myscheduledatadevice.Eventid, myscheduledatadevice.userid, myscheduledatadevice.sessionid)?.result?.error == "0")
                                                _Database_myschedule.UpdateRecordAddedSynched(myscheduledatadevice.sessionid, myscheduledatadevice.Eventid, myscheduledatadevice.userid);
                                        }
                                        else if (myscheduledatadevice.removeFrom == 1)
                                        {
                                            if (WebControl.RemoveFromMySchedule(myscheduledatadevice.Eventid, myscheduledatadevice.userid, myscheduledatadevice.sessionid)?.result?.error == "0")
                                                _Database_myschedule.removefrommyschedule(myscheduledatadevice.sessionid, myscheduledatadevice.Eventid, myscheduledatadevice.userid);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Crashes.TrackError(ex);
                                    }
                                }
                            }
                            // The value is reset so that a non-zero result left over from an
                            // earlier download cannot count as a schedule download. When the event
                            // or user is empty, the schedule entry is therefore marked unsynced.
                            Downloadresult1 = 0;
                            if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(App.userInfo.userid))
                            {
                                Downloadresult1 = await WebControl.GetMyScheduleData(App.EventID, App.userInfo.userid);
                            }
                            if (Downloadresult1 != 0)
                            {
                                // The server list replaces the local schedule. Each staged row is
                                // inserted with the flags 1, 0 and 1, and then the stage is
                                // emptied.
                                this._Database_myschedule.DeleteItem();
                                List<Dummy_MyScheduleData> myschedule = _Database_myschedule_Dummy.GetItems().ToList();
                                if (myschedule.Count > 0)
                                {
                                    foreach (Dummy_MyScheduleData myscheduledata in myschedule)
                                    {
                                        this._Database_myschedule.insertintomyschedule(myscheduledata.sessionid, 1, 0, 1, myscheduledata.Eventid, myscheduledata.userid);
                                    }
                                }
                                this._Database_myschedule_Dummy.DeleteItem();
                                this._databaseSync.UpdateDataToSync("myschedule_Dummy", serverdatestamp.ToString());
                            }
                            else
                            {
                                this._databaseSync.UpdateDataToNotSync("myschedule_Dummy", "");
                                this._Database_myschedule_Dummy.DeleteItem();
                            }
                            #endregion
                            #region MyExhibitor
                            // My exhibitors follow the schedule steps: local changes are sent
                            // first, then the server list replaces the local rows, each inserted
                            // with the flags 1, 0 and 1.
                            List<Myexhibitordata> myExhibitorForSync = this._DatabaseMyExhibitorApp.GetAddDataforSync().ToList();
                            if (myExhibitorForSync.Count > 0)
                            {
                                foreach (Myexhibitordata myexhibitordata in myExhibitorForSync)
                                {
                                    try
                                    {
                                        if (myexhibitordata.AddTo == 1)
                                        {
                                            if (WebControl.AddRemoveMyExhibitor(myexhibitordata.Eventid, myexhibitordata.userid, myexhibitordata.exhibitor_id)?.result?.error == "0")
                                                _DatabaseMyExhibitorApp.UpdateRecordAddedSynched(myexhibitordata.exhibitor_id, myexhibitordata.Eventid, myexhibitordata.userid);

                                        }
                                        else if (myexhibitordata.removeFrom == 1)
                                        {
                                            if (WebControl.RemoveFromMyExhibitor(myexhibitordata.Eventid, myexhibitordata.userid, myexhibitordata.exhibitor_id)?.result?.error == "0")
                                                _DatabaseMyExhibitorApp.removefrommyexhibitor(myexhibitordata.exhibitor_id, myexhibitordata.Eventid, myexhibitordata.userid);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Crashes.TrackError(ex);
                                    }
                                }
                            }
                            // Unlike the schedule, nothing is marked here when the event or user
                            // is empty, so the entry keeps whatever state it had.
                            if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(App.userInfo.userid))
                            {
                                Downloadresult1 = await WebControl.GetMyExhibitorData(App.EventID, App.userInfo.userid);
                                if (Downloadresult1 != 0)
                                {
                                    this._DatabaseMyExhibitorApp.DeleteItem();

                                    List<Dummy_MyExhibitorData> MyExhibitor = _Database_MyExhibitor_Dummy.GetItems().ToList();
                                    if (MyExhibitor.Count > 0)
                                    {
                                        foreach (Dummy_MyExhibitorData myExhibitor in MyExhibitor)
                                        {
                                            this._DatabaseMyExhibitorApp.insertintomyexhibitor(myExhibitor.exhibitor_id, 1, 0, 1, myExhibitor.Eventid, myExhibitor.userid);
                                        }
                                    }
                                    this._Database_MyExhibitor_Dummy.DeleteItem();
                                    this._databaseSync.UpdateDataToSync("myexhibitor_Dummy", serverdatestamp.ToString());
                                }
                                else
                                {
                                    this._databaseSync.UpdateDataToNotSync("myexhibitor_Dummy", "");
                                    this._Database_MyExhibitor_Dummy.DeleteItem();
                                }
                            }
                            #endregion
                            // The full-refresh datestamp is stored only while its table is empty.
                            // After the first login that reaches this point, later logins leave it
                            // as it is.
                            DatestampforfullrefreshData datestampforfullrefreshData = new DatestampforfullrefreshData();

                            if (datestampforfullrefreshData.GetCount() == 0)
                            {
                                datestampforfullrefreshData.Insert_Item(serverdatestamp.ToString());
                            }
                            // Navigation has to run on the main thread, because do_Login runs on a
                            // worker thread started by the login button's timer. The page is
                            // pushed only after every sync step above has finished.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                await this.Navigation.PushAsync(new RootPage(0, -1));
                            });
                            serverdatestamp = null;
                            #endregion
                        }
                        else
                        {
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => await DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK"));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the downloads or table updates ends the sync at that
                        // point. Steps already done stay done, and no navigation happens.
                        Crashes.TrackError(ex);
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => await DisplayAlert("Warning", "we are unable to connect with server. Please try again later....", "ok"));
                    }
                }
                else
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => await DisplayAlert("", "You are not connected to the network please try again later", "ok"));
                }
            }
            finally
            {
                if (progressDialog != null)
                {
                    progressDialog.Dispose();
                }
            }
            progressDialog = null;
            return result;
            #endregion two-way-generate
        }

        /// <summary>
        /// Checks the typed credentials with a synchronous server call. It returns 1 once an
        /// account with a user id has been saved and set as App.userInfo, and 0 otherwise. When
        /// remember-me is checked, the remembered login is replaced as well. Each failure shows its
        /// own alert, and an exception is logged and returns 0.
        /// </summary>
        private int Start()
        {
            try
            {
                int _result = 0;
                // Empty or null fields never reach the server. CheckStatus only picks the message
                // to show, and the result stays 0.
                if (txtUsername.Text == "" || txtUsername.Text == null || txtpassword.Text == "" || txtpassword.Text == null)
                {
                    CheckStatus();
                }
                else
                {
                    List<AccountInfo> userinfo = WebControl.GetUserDetails(txtUsername.Text, txtpassword.Text);
                    if (userinfo != null)
                    {
                        List<AccountInfo> Accountinfo = userinfo.ToList();

                        if (Accountinfo.Count > 0)
                        {

                            // Each row with a user id is saved and becomes App.userInfo, so with
                            // several such rows the last one wins. The invalid alert is shown for
                            // a row without a user id only while no earlier row succeeded. With
                            // the rows [no id, id "12"], the alert appears once and the result is
                            // still 1.
                            foreach (AccountInfo item in Accountinfo)
                            {
                                if (item.userid != "" && item.userid != null)
                                {
                                    // Only the listed fields are copied into a new AccountInfo
                                    // before it is saved and published.
                                    AccountInfo userInfo = new AccountInfo();
                                    userInfo.userid = item.userid;
                                    userInfo.first_name = item.first_name;
                                    userInfo.last_name = item.last_name;
                                    userInfo.is_admin = item.is_admin;
                                    userInfo.is_presenter = item.is_presenter;
                                    userInfo.is_exhibitor = item.is_exhibitor;
                                    userInfo.exhibitor_id = item.exhibitor_id;
                                    userInfo.presenter_id = item.presenter_id;
                                    userInfo.is_host = item.is_host;
                                    _database.SaveItem(userInfo);
                                    App.userInfo = userInfo;
                                    _result = 1;
                                    // The remembered-login store is emptied before the new user id
                                    // and App.Liveordev are saved, so it holds only the latest
                                    // remembered login.
                                    if (chkImg.StyleId == "1")
                                    {
                                        _db.DeleteItem();
                                        CheckValidLogin rememberedLogin = new CheckValidLogin();
                                        rememberedLogin.UID = App.userInfo.userid;
                                        rememberedLogin.Link = App.Liveordev;
                                        _db.SaveItem(rememberedLogin);
                                    }
                                }
                                else if (_result == 0)
                                {
                                    _result = 0;
                                    this.DisplayAlert("Warning", "Invalid Username / Password!", "ok");
                                }
                            }
                        }
                        else
                        {
                            _result = 0;
                            this.DisplayAlert("Warning", "Invalid Username / Password!", "ok");
                        }

                    }
                    else
                    {
                        // A null reply from GetUserDetails is treated as a connection failure, not
                        // as bad credentials.
                        this.DisplayAlert("Warning", "we are unable to connect with server. Please try again later....", "ok");
                    }
                }
                return _result;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                this.DisplayAlert("Warning", "we are unable to connect with server. Please try again later....", "ok");
                return 0;
            }
        }

        /// <summary>
        /// Shows one alert naming what is missing. When both fields are empty, the combined message
        /// is shown and the method returns early; otherwise only the empty field is named. For
        /// example, a username with an empty password shows "Password required".
        /// </summary>
        void CheckStatus()
        {
            if (txtUsername.Text == "" || txtUsername.Text == null)
            {
                if (txtpassword.Text == "" || txtpassword.Text == null)
                {
                    DisplayAlert("Warning", "UserName and password required", "OK");
                    return;
                }
            }
            if (txtUsername.Text == "" || txtUsername.Text == null)
            {
                DisplayAlert("Warning", "UserName or Email required", "OK");
            }
            else if (txtpassword.Text == "" || txtpassword.Text == null)
            {
                DisplayAlert("Warning", "Password required", "OK");
            }
        }


        /// <summary>
        /// Downloads the server logo, writes it to local storage and shows it in the page's logo
        /// control. It is async void, so callers do not wait for it and any error is only logged. A
        /// logo URL that is empty or not absolute fails when the Uri is built and leaves the logo
        /// as it was.
        /// </summary>
        protected static async void DownloadLogo(Login_Main instance)
        {
            try
            {
                #region new-progress-bar                    
                await instance.Navigation.PushModalAsync(new InProccess("Loading..."));
                await instance.Navigation.PopModalAsync();
                #endregion
                ThemeData _database_themeData = new ThemeData();

                // Each download takes a fresh client, because `BaseAddress` cannot be changed once a
                // client has sent a request, and the other logo download may be using the shared one.
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());

                }
                // The server logo path is read here on every platform. DownloadLogoForOther
                // instead picks an Android or an iOS setting.
                var uri = new Uri(_database_themeData.GetServerLOGOPAth());
                Boolean downloadfile = true;
                byte[] buffer;
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = uri };
                // GetByteArrayAsync throws on a non-success status, so no file is written and the
                // theme data keeps its earlier path.
                buffer = await httpclientStatic.GetByteArrayAsync(uri);
                if (downloadfile)
                {
                    String foldername = "BelrorexLogo";
                    // The logo is always stored as `BelrorexLogo/LOGO.png` in local storage,
                    // replacing any earlier copy. Its path is then saved in the theme data and
                    // shown on this page.
                    IFolder newFolder = await rootFolder.CreateFolderAsync(foldername, CreationCollisionOption.OpenIfExists);

                    IFile file = await newFolder.CreateFileAsync("LOGO.png", CreationCollisionOption.ReplaceExisting);

                    using (Stream stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                    {
                        await stream.WriteAsync(buffer, 0, buffer.Length);
                    }
                    #region new-file-changes
                    // The file's name and path go into the theme data and App.LogoPathLocal, and
                    // the path is set as the logo source so the new image shows at once.
                    _database_themeData.UpdateItemFile(file.Name, file.Path);
                    App.LogoPathLocal = file.Path;
                    instance.logo.Source = file.Path;
                    file = null;
                    #endregion
                }
                // Clearing the shared field makes the next download create a new client at its
                // null check.
                httpclientStatic = null;
                uri = null;
                buffer = null;
                _database_themeData = null;
                buffer = null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// This is fire-and-forget like `DownloadLogo`. The logo URL comes from the Android or the
        /// iOS setting; on any other platform it stays empty, so building the `Uri` fails and is
        /// only logged.
        /// </summary>
        public static async void DownloadLogoForOther(Login_Main instance)
        {
            try
            {
                // Theme data is opened fresh for this download, so the page's own _themeData is
                // not shared with the background task.
                ThemeData _database_themeData = new ThemeData();

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                }
                string logoUrl = "";
                if (Xamarin.Forms.Device.OS == TargetPlatform.Android)
                {
                    logoUrl = _database_themeData.GetServerLOGOPAth();
                }
                else if (Xamarin.Forms.Device.OS == TargetPlatform.iOS)
                {
                    logoUrl = _database_themeData.GetServerLOGOPAthios();
                }
                var uri = new Uri(logoUrl);
                Boolean downloadfile = true;
                byte[] buffer;
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = uri };
                // A failed request throws here, so neither the file nor the theme data changes;
                // the error is only logged.
                buffer = await httpclientStatic.GetByteArrayAsync(uri);
                if (downloadfile)
                {
                    #region BelrorexLogoInner
                    // This copy is kept separately as `BelrorexLogoInner/LOGO_Orig.png`, and its
                    // path goes into `App.LogoPathOrig` and the theme data.
                    String foldername = "BelrorexLogoInner";
                    IFolder newFolder = await rootFolder.CreateFolderAsync(foldername, CreationCollisionOption.OpenIfExists);
                    IFile file = await newFolder.CreateFileAsync("LOGO_Orig.png", CreationCollisionOption.ReplaceExisting);

                    using (Stream stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                    {
                        await stream.WriteAsync(buffer, 0, buffer.Length);
                    }
                    #endregion
                    using (Stream stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                    {
                        await stream.WriteAsync(buffer, 0, buffer.Length);
                    }
                    #region new-file-changes
                    // Only the path is stored here, through UpdateItemFileForandroid, on Android
                    // and iOS alike. App.LogoPathOrig holds the same path.
                    _database_themeData.UpdateItemFileForandroid(file.Path);
                    App.LogoPathOrig = file.Path;
                    file = null;
                    #endregion
                }
                // The shared client field is cleared here as in DownloadLogo, so a later download
                // creates a new client.
                httpclientStatic = null;
                uri = null;
                buffer = null;
                _database_themeData = null;
                buffer = null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Pops this page off the navigation stack and returns to the page below it.
        /// </summary>
        async void btncancle_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
