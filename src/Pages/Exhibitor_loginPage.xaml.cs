/*
 * Runs the exhibitor login screen. The user scans a QR code, the server checks the code's
 * organization id, and on success the page pulls event data into local tables before opening
 * RootPage. The constructor starts the logo downloads and sizes the layout. btnlogin_Clicked seeds
 * the sync-status table on first use, pushes a ZXing scanner, and handles the accepted scan result
 * on the main thread. Most tables are refreshed the same way: download into a staging table, empty
 * the live table, move the staged rows across, empty staging, then record the server datestamp in
 * the sync table. The static Singleclick flag drops extra scan results while one is being handled,
 * and the two static logo methods share one static HttpClient field.
 */
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Net.Http;
using TelneTo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using PCLStorage;
using System.Linq;
using ModernHttpClient;
using Microsoft.AppCenter.Crashes;

namespace TelneTo.Pages
{
    public partial class Exhibitor_loginPage : ContentPage, ITapLock
    {
        /// <summary>
        /// Builds the page. It creates the table handlers, sets the page marker, starts the logo
        /// downloads and sizes the controls. Both logo methods are async void, so the constructor
        /// does not wait for them. Each one finishes, or logs its own failure, after the
        /// constructor has returned.
        /// </summary>
        public Exhibitor_loginPage()
        {
            this.BackgroundColor = Color.White;
            // Each handler field is null on a new instance, so every check in this block creates a
            // handler. They must all exist before a scan result arrives, because the result
            // callback calls methods on them directly.
            if (_Database_Notification_Dummy == null) { _Database_Notification_Dummy = new Dummymaster_notification(); }
            if (_databseExhibitorviewcontact == null) { _databseExhibitorviewcontact = new ExhibitorsContactData(); }
            if (_databse_Exhibitorviewcontact_Dummy == null) { _databse_Exhibitorviewcontact_Dummy = new Dummy_ExhibitorsContactData(); }
            if (_Database_Notification == null) { _Database_Notification = new master_notification_DB(); }
            if (_Database_theme_Dummy == null) { _Database_theme_Dummy = new Dummy_session_theme_master_DB(); }
            if (_Database_audience_Dummy == null) { _Database_audience_Dummy = new Dummy_session_audience_master_DB(); }
            if (_Database_type_Dummy == null) { _Database_type_Dummy = new Dummy_session_type_master_Db(); }
            if (_Database_Filterdata_Dummy == null) { _Database_Filterdata_Dummy = new Dummy_FilterData(); }
            if (_Database_Filterdata == null) { _Database_Filterdata = new FilterData(); }
            if (_Database_Topic == null) { _Database_Topic = new session_topics_master_Local_DB(); }
            if (_Database_type == null) { _Database_type = new session_type_master_Local_DB(); }
            if (_Database_audience == null) { _Database_audience = new session_audience_master_Local_DB(); }
            if (_Database_P_S_relative == null) { _Database_P_S_relative = new presenter_session_relativ_DB(); }
            if (_Database_theme == null) { _Database_theme = new session_theme_master_Local_DB(); }
            if (_Database_sessionMain == null) { _Database_sessionMain = new session_Main_Local_DB(); }
            if (_Database_Exhibitor_sponsors == null) { _Database_Exhibitor_sponsors = new exhibitors_sponsors_manster_Local_Db(); }
            if (_Database_PresenterMain == null) { _Database_PresenterMain = new presenter_main_Local_Db(); }
            if (_Database_Material == null) { _Database_Material = new materials_handouts_master_Local_DB(); }
            if (_Database_Topic_Dummy == null) { _Database_Topic_Dummy = new Dummy_session_topics_master_DB(); }
            if (_Database_P_S_relative_Dummy == null) { _Database_P_S_relative_Dummy = new Dummy_presenter_session_relativ_DB(); }
            if (_Database_theme_Dummy == null) { _Database_theme_Dummy = new Dummy_session_theme_master_DB(); }
            if (_Database_sessionMain_Dummy == null) { _Database_sessionMain_Dummy = new Dummy_session_Main_DB(); }
            if (_Database_Exhibitor_sponsors_Dummy == null) { _Database_Exhibitor_sponsors_Dummy = new Dummy_exhibitors_sponsors_manster_Db(); }
            if (_Database_PresenterMain_Dummy == null) { _Database_PresenterMain_Dummy = new Dummy_presenter_main_Db(); }
            if (_Database_Material_Dummy == null) { _Database_Material_Dummy = new Dummy_materials_handouts_master_DB(); }

            // Writes a page marker into the shared App state as the first step after the handlers
            // are built.
            App.PageName = "Login_Before";
            ThemeData _Database = new ThemeData();
            // The stored logo path decides below whether the main logo must also be fetched from
            // the server.
            String logoPath = _Database.GetLOGOPAth();
            // The platform-specific logo is fetched on every construction, whatever logo path is
            // already stored.
            DownloadLogoForOther(this);
            ThemeData _Database1 = new ThemeData();
            // When no logo path is stored, DownloadLogo starts before the XAML loads. It runs
            // synchronously up to its first await, the modal push, and the rest continues after
            // the constructor returns.
            if (String.IsNullOrEmpty(logoPath))
            {
                DownloadLogo(this);
                InitializeComponent();

            }
            else
            {
                // Both branches load the XAML, so the named controls used below exist whichever
                // branch ran.
                InitializeComponent();

            }

            // Hides the navigation bar, because the page supplies its own start and cancel
            // controls.
            NavigationPage.SetHasNavigationBar(this, false);
            // Each button requests half the screen width. For example, when App.ScreenWidth is
            // 360, btnlogin and btncancel each request 180.
            btnlogin.WidthRequest = App.ScreenWidth * 50 / 100;
            btncancel.WidthRequest = App.ScreenWidth * 50 / 100;
            // The main frame requests the full screen size and then takes a 10-unit margin on
            // every side.
            FrmMain.WidthRequest = App.ScreenWidth;
            FrmMain.HeightRequest = App.ScreenHeight;
            FrmMain.Margin = new Thickness(10, 10, 10, 10);

        }

        /// <summary>
        /// Both logo methods share this field. Each download sets a fresh client with its own
        /// BaseAddress, and sets the field to null when it finishes.
        /// </summary>
        static HttpClient httpclientStatic = null;
        /// <summary>
        /// Local storage root under which both logo methods create their own folders. Being static,
        /// it is read once for the class and shared by every instance.
        /// </summary>
        static IFolder rootFolder = FileSystem.Current.LocalStorage;
        #region Local database declaration
        /// <summary>
        /// Live tables that the rest of the app reads. During login most of them are emptied and
        /// refilled from the matching staging table declared below. The exhibitor contacts are the
        /// exception: only the logged-in exhibitor's rows are removed.
        /// </summary>
        ExhibitorsContactData _databseExhibitorviewcontact;
        Dummy_ExhibitorsContactData _databse_Exhibitorviewcontact_Dummy;
        FilterData _Database_Filterdata;
        Dummy_FilterData _Database_Filterdata_Dummy;
        session_topics_master_Local_DB _Database_Topic;
        Dummy_session_topics_master_DB _Database_Topic_Dummy;
        session_type_master_Local_DB _Database_type;
        session_audience_master_Local_DB _Database_audience;
        presenter_session_relativ_DB _Database_P_S_relative;
        session_theme_master_Local_DB _Database_theme;
        session_Main_Local_DB _Database_sessionMain;
        exhibitors_sponsors_manster_Local_Db _Database_Exhibitor_sponsors;
        presenter_main_Local_Db _Database_PresenterMain;
        materials_handouts_master_Local_DB _Database_Material;
        master_notification_DB _Database_Notification;
        SyncTableForDownload _databaseSync;
        #endregion
        #region Dummy server database declaration
        /// <summary>
        /// Staging tables. After a WebControl download succeeds, their rows are moved into the live
        /// table of the same kind and the staging table is emptied, whether the move happened or
        /// not.
        /// </summary>
        Dummy_session_type_master_Db _Database_type_Dummy;
        Dummy_session_audience_master_DB _Database_audience_Dummy;
        Dummy_presenter_session_relativ_DB _Database_P_S_relative_Dummy;
        Dummy_session_theme_master_DB _Database_theme_Dummy;
        Dummy_session_Main_DB _Database_sessionMain_Dummy;
        Dummy_exhibitors_sponsors_manster_Db _Database_Exhibitor_sponsors_Dummy;
        Dummy_presenter_main_Db _Database_PresenterMain_Dummy;
        Dummy_materials_handouts_master_DB _Database_Material_Dummy;
        Dummymaster_notification _Database_Notification_Dummy;
        #endregion
        #region tap lock
        /// <summary>
        /// State for the ITapLock interface this page implements. btnlogin_Clicked passes this page
        /// to TapLockExtensions.AcquireTapLock before it opens the scanner.
        /// </summary>
        public TapLockVars TapLockVars { get; set; }
        #endregion
        /// <summary>
        /// Starts a QR login. On a device with an empty sync table it first seeds one row per
        /// tracked table. It then pushes a scanner page whose result handler parses the code,
        /// validates it with the server, stores the user, refreshes the local tables and opens
        /// RootPage. Each failure path shows an alert and sets Singleclick back to 0, so the next
        /// scan result is handled.
        /// </summary>
        private async void btnlogin_Clicked(object sender, EventArgs e)
        {
            // This local handler is used for the first-run seeding and is also captured by the
            // scan callback for every sync update below.
            SyncTableForDownload _databaseSync = new SyncTableForDownload();
            // First run only. When the sync table has no rows, each tracked table name is inserted
            // with flag 0 and an empty stamp. The rows stay, so later clicks skip this whole
            // block.
            if (_databaseSync.GetCount() < 1)
            {
                String Stamp = "";
                _databaseSync.InsertData("Filterdata_Dummy", 0, ""); _databaseSync.InsertData("Topic_Dummy", 0, ""); _databaseSync.InsertData("type_Dummy", 0, ""); _databaseSync.InsertData("audience_Dummy", 0, ""); _databaseSync.InsertData("theme_Dummy", 0, ""); _databaseSync.InsertData("P_S_relative_Dummy", 0, ""); _databaseSync.InsertData("sessionMain_Dummy", 0, ""); _databaseSync.InsertData("Exhibitor_sponsors_Dummy", 0, ""); _databaseSync.InsertData("PresenterMain_Dummy", 0, ""); _databaseSync.InsertData("Material_Dummy", 0, ""); _databaseSync.InsertData("myschedule_Dummy", 0, ""); _databaseSync.InsertData("themeData_Local_Dummy", 0, ""); _databaseSync.InsertData("Master_Notification_Dummy", 0, ""); _databaseSync.InsertData("Session_full_table", 0, ""); _databaseSync.InsertData("HostStatusIsSubmitted", 0, ""); _databaseSync.InsertData("PresenterViewContact", 0, ""); _databaseSync.InsertData("ExhibitorViewContact", 0, ""); _databaseSync.InsertData("myexhibitor_Dummy", 0, "");

                try
                {
                    // If the stamp download throws, Stamp is still "" and the exception is only
                    // logged. The deletion-tracking rows below are then written with an empty
                    // stamp.
                    Stamp = await WebControl.DownloadServerDatestamp();
                    // If the server gives no stamp, the last stamp saved in the application
                    // properties is used for App.Datestamnp, and the rows below take it too.
                    if (!String.IsNullOrEmpty(Stamp)) { App.Datestamnp = Stamp; Xamarin.Forms.Application.Current.Properties["Datestamnp"] = App.Datestamnp; }
                    else { if (Xamarin.Forms.Application.Current.Properties.ContainsKey("Datestamnp")) { App.Datestamnp = Xamarin.Forms.Application.Current.Properties["Datestamnp"] as string; } }
                    Stamp = App.Datestamnp ?? "";
                }
                catch (Exception ex) { Crashes.TrackError(ex); }
                // If no stamp is known at all, Stamp is "" here, so these rows are stored with an
                // empty stamp.
                _databaseSync.InsertData("Session_Main_Del", 1, Stamp.ToString());
                // These four deletion-tracking rows differ from the ones seeded above: they take
                // flag 1 and the current stamp instead of 0 and "".
                _databaseSync.InsertData("Presenter_Main_Del", 1, Stamp.ToString());
                _databaseSync.InsertData("Master_Notification_Del", 1, Stamp.ToString());
                _databaseSync.InsertData("Exhibitor_Main_Del", 1, Stamp.ToString());
                // Sets the stamp on the Session_full_table row, which was seeded above with flag 0
                // and an empty stamp.
                _databaseSync.updatesessionFull("Session_full_table", Stamp.ToString());
            }

            try
            {
                // Used only when the server accepts the scanned id. It stores the org id,
                // exhibitor id, name, email and organization name taken from the code.
                tbl_Org_user database = new tbl_Org_user();
                // A new scanner page is built on each click, so each attempt has its own page and
                // its own result handler.
                ZXingScannerPage scanPage = new ZXingScannerPage();
                scanPage.Title = "QR Scan";
                // The scanner is pushed only when the tap lock is acquired. Otherwise the click
                // ends here without any visible effect.
                if (TapLockExtensions.AcquireTapLock(this))
                {
                    // The handler is attached before the page is pushed, so the first decoded code
                    // already reaches it.
                    scanPage.OnScanResult += delegate (ZXing.Result result)
                    {
                        // Singleclick is static. While one result is being handled, further
                        // results from this or any other instance of the page are dropped. Every
                        // outcome path below sets it back to 0.
                        if (Singleclick == 0)
                        {
                            Singleclick = 1;
                        }
                        else
                        {
                            return;
                        }
                        // Stops the scanner decoding more frames while the popup and navigation
                        // below run.
                        scanPage.IsScanning = false;

                        Device.BeginInvokeOnMainThread(async () => //then we need to make sure this runs on main thread as it is going to modify UI elements. We do not this we won't be able to modify UI.
                        {

                            string[] MasterData = null;
                            string OrgID = "";
                            string orgName = "";
                            string EmailID = "";
                            string Name = "";
                            try
                            {
                                // Splits the text on '*' into at least four key:value parts and
                                // keeps only the text between the first and second ':' of each
                                // part. Example: uuid:42*organization:"N1"*mail:"m"*org:"O" gives
                                // OrgID 42, Name N1, EmailID m and orgName O. OrgID keeps any
                                // quotes or spaces; the other three lose their quotes and outer
                                // spaces. Fewer than four parts, or a part without ':', throws.
                                MasterData = result.Text.Split('*');
                                OrgID = MasterData[0].Split(':')[1];
                                Name = MasterData[1].Split(':')[1].Replace("\"", "").Trim();
                                orgName = MasterData[3].Split(':')[1].Replace("\"", "").Trim();
                                EmailID = MasterData[2].Split(':')[1].Replace("\"", "").Trim();
                            }
                            catch (Exception ex)
                            {
                                // A code that cannot be parsed closes the scanner, warns, logs the
                                // error and frees Singleclick so a new scan can start.
                                await this.Navigation.PopAsync();
                                await DisplayAlert("Warning", "Invalid Barcode", "Ok");
                                Crashes.TrackError(ex);
                                Singleclick = 0;
                                return;
                            }
                            // The keys of the first two parts must name the id and the
                            // organization, checked case-insensitively by substring. In the
                            // example above, "uuid" and "organization" both match. Any other
                            // layout is refused as an invalid barcode.
                            if (MasterData[0].Split(':')[0].ToString().ToLower().Contains("uuid") && MasterData[1].Split(':')[0].ToString().ToLower().Contains("organization"))
                            {
                                // The scan text, the parsed OrgID and App.EventID must all be
                                // non-empty. Without an event id nothing can be validated or
                                // downloaded.
                                if (!String.IsNullOrEmpty(result.Text) && !String.IsNullOrEmpty(OrgID) && !String.IsNullOrEmpty(App.EventID))
                                {
                                    // The success alert appears over the scanner before the
                                    // scanner is popped. The loading panel below is therefore
                                    // shown on this login page.
                                    await DisplayAlert("", "Scan Successful", "Ok");
                                    await this.Navigation.PopAsync();

                                    stkstartscan.IsVisible = false;
                                    stkcancel.IsVisible = false;
                                    // The start and cancel panels are hidden while the loading
                                    // panel runs, so neither can be pressed during validation and
                                    // download.
                                    stkloading.IsVisible = true;
                                    loading.IsRunning = true;
                                    lblmsg.Text = "Validating QR and Downloading Data...";
                                    lblmsg.TextColor = Color.Red;

                                    // Comparing the label with "Connected" amounts to testing
                                    // IsConnected. The host reachability test runs only when the
                                    // device reports a connection.
                                    if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected")
                                    {
                                        if (await CrossConnectivity.Current.IsRemoteReachable("www.event-network.example"))
                                        {
                                            try
                                            {
                                                // Validation is called without await. Its response
                                                // decides whether the scanned org id is accepted for
                                                // the current event.
                                                ValidExhibitorLogin _Login = WebControl.Checkvalid_Org_Id(App.EventID, OrgID);
                                                // A response is accepted when exhibitor_id is not
                                                // "0" and Status is not "fail". A null response or
                                                // null UserDetails throws here, and the outer catch
                                                // reports it as an unreachable server.
                                                if (_Login.UserDetails.exhibitor_id != "0" && _Login.UserDetails.Status != "fail")
                                                {
                                                    // Stores the user locally before any download, so
                                                    // the login record exists even if the refreshes
                                                    // below fail.
                                                    database.insertItem(OrgID, _Login.UserDetails.exhibitor_id, Name.Trim(), EmailID.Trim(), orgName);
                                                    CheckValidLoginData data = new CheckValidLoginData();
                                                    // The stored login record is cleared first and then
                                                    // saved again with the scanned id and App.Liveordev,
                                                    // so the new record replaces whatever DeleteItem
                                                    // removed.
                                                    data.DeleteItem();
                                                    CheckValidLogin validLogin = new CheckValidLogin();
                                                    validLogin.UID = OrgID;
                                                    validLogin.Link = App.Liveordev;
                                                    data.SaveItem(validLogin);
                                                    try
                                                    {
                                                        if (!String.IsNullOrEmpty(App.EventID))
                                                        {
                                                            // The full session list download is attempted once
                                                            // per login. A failure is only logged, and the steps
                                                            // below still run.
                                                            await WebControl.Download_sessionFullList();
                                                        }
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }

                                                    // A second stamp is fetched for this refresh. When
                                                    // it is empty, each stamp-gated step below either
                                                    // marks its table not synced or does nothing.
                                                    String Stamp = "";
                                                    try
                                                    {
                                                        Stamp = await WebControl.DownloadServerDatestamp();
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                    if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(Stamp))
                                                    {
                                                        // Staged notifications are applied only when the
                                                        // download returns a nonzero value. A zero return
                                                        // skips both the merge and the sync update.
                                                        if (await WebControl.Download_NotificationData_FromAppcs(App.EventID, "0", "exhibitor") != 0)
                                                        {
                                                            List<Dummy_Notification> results = _Database_Notification_Dummy.GetItemsFromNotification().ToList();
                                                            if (results.Count > 0)
                                                            {
                                                                foreach (Dummy_Notification _Notification in results)
                                                                {
                                                                    // An id that is already stored keeps its flags: they
                                                                    // are read, the row is deleted, and it is reinserted
                                                                    // with them. Example: id 7 stored with archived 1
                                                                    // and prearchived 0 is rewritten as 7, 1, 0, while
                                                                    // an unknown id 9 is inserted as 9, 0, 0.
                                                                    if (_Database_Notification.GetCountByID(_Notification.id) > 0)
                                                                    {
                                                                        int IsarchivedExisting = _Database_Notification.GetIsarchived(_Notification.id);
                                                                        int IsStarExisting = _Database_Notification.GetIsPrearchived(_Notification.id);

                                                                        _Database_Notification.DeleteRecordByID(_Notification.id);
                                                                        _Database_Notification.InsertRecord(_Notification.id, IsarchivedExisting, IsStarExisting);
                                                                    }
                                                                    else
                                                                    {
                                                                        _Database_Notification.InsertRecord(_Notification.id, 0, 0);
                                                                    }
                                                                }

                                                            }
                                                            // The notification row is stamped and staging
                                                            // emptied only after the merge loop has finished
                                                            // over every staged row.
                                                            _databaseSync.UpdateDataToSync("Master_Notification_Dummy", Stamp.ToString());
                                                            _Database_Notification_Dummy.DeleteItem();
                                                        }
                                                    }
                                                    try
                                                    {
                                                        // Contacts are refreshed on every login that has a
                                                        // stamp, with no not-synced check. Only this
                                                        // exhibitor's contacts are removed before the staged
                                                        // contacts are moved in.
                                                        if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(Stamp) && _Login.UserDetails.exhibitor_id != "0")
                                                        {
                                                            if (await WebControl.Download_ExhibitorViewContact(App.EventID, _Login.UserDetails.exhibitor_id) != 0)
                                                            {
                                                                _databseExhibitorviewcontact.DeleteItem(_Login.UserDetails.exhibitor_id);
                                                                // The move runs after the delete, so the staged rows
                                                                // replace this exhibitor's earlier contacts instead
                                                                // of adding to them.
                                                                _databseExhibitorviewcontact.Move_Exhibitorconatcts_Data();
                                                                _databse_Exhibitorviewcontact_Dummy.DeleteItem();
                                                                _databaseSync.UpdateDataToSync("ExhibitorViewContact", Stamp.ToString());
                                                            }
                                                            else { _databaseSync.UpdateDataToNotSync("ExhibitorViewContact", ""); }
                                                        }
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                    // Each table below follows one pattern inside its
                                                    // own try, so a failure in one is logged and the
                                                    // next table still runs. A refresh happens only when
                                                    // the sync table reports exactly one not-synced row
                                                    // under that name. With a stamp and a nonzero
                                                    // download return, the live table is emptied, the
                                                    // staged rows moved in, staging emptied and the row
                                                    // marked synced with the stamp. Otherwise the row is
                                                    // marked not synced with an empty stamp and staging
                                                    // is emptied.
                                                    try
                                                    {
                                                        if (_databaseSync.GetCountByTableIsNotSync("Filterdata_Dummy") == 1)
                                                        {
                                                            if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(Stamp))
                                                            {
                                                                if (await WebControl.Download_FilterData(App.EventID) != 0)
                                                                {
                                                                    // The live filter table is emptied before the move,
                                                                    // so afterwards it holds only the rows just staged.
                                                                    _Database_Filterdata.DeleteItem();
                                                                    _Database_Filterdata_Dummy.Move_Filter_Data_From_Web();
                                                                    _Database_Filterdata_Dummy.DeleteItem();
                                                                    _databaseSync.UpdateDataToSync("Filterdata_Dummy", Stamp.ToString());
                                                                }
                                                                else
                                                                {
                                                                    // A zero download return leaves the live filter
                                                                    // table as it was. Only the staged rows are
                                                                    // discarded.
                                                                    _databaseSync.UpdateDataToNotSync("Filterdata_Dummy", "");
                                                                    _Database_Filterdata_Dummy.DeleteItem();
                                                                }
                                                            }
                                                            else { _databaseSync.UpdateDataToNotSync("Filterdata_Dummy", ""); _Database_Filterdata_Dummy.DeleteItem(); }
                                                        }
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                    try
                                                    {
                                                        // Topics follow the same pattern, with
                                                        // Move_Topic_Data copying the staged topics into the
                                                        // live table.
                                                        if (_databaseSync.GetCountByTableIsNotSync("Topic_Dummy") == 1)
                                                        {
                                                            if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(Stamp))
                                                            {
                                                                if (await WebControl.DownloadSession_topics_master_Local(App.EventID) != 0)
                                                                {
                                                                    _Database_Topic.DeleteItem();
                                                                    _Database_Topic_Dummy.Move_Topic_Data();
                                                                    _Database_Topic_Dummy.DeleteItem();
                                                                    _databaseSync.UpdateDataToSync("Topic_Dummy", Stamp.ToString());
                                                                }
                                                                else
                                                                {
                                                                    // On a zero return the live topic table keeps its
                                                                    // previous contents.
                                                                    _databaseSync.UpdateDataToNotSync("Topic_Dummy", "");
                                                                    _Database_Topic_Dummy.DeleteItem();
                                                                }
                                                            }
                                                            else { _databaseSync.UpdateDataToNotSync("Topic_Dummy", ""); _Database_Topic_Dummy.DeleteItem(); }
                                                        }
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                    try
                                                    {
                                                        // Session types follow the same pattern, with
                                                        // Move_Type_Data doing the copy.
                                                        if (_databaseSync.GetCountByTableIsNotSync("type_Dummy") == 1)
                                                        {
                                                            if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(Stamp))
                                                            {
                                                                if (await WebControl.DownloadSession_types_master_Local(App.EventID) != 0)
                                                                {
                                                                    _Database_type.DeleteItem();
                                                                    _Database_type_Dummy.Move_Type_Data();
                                                                    _Database_type_Dummy.DeleteItem();
                                                                    _databaseSync.UpdateDataToSync("type_Dummy", Stamp.ToString());
                                                                }
                                                                else
                                                                {
                                                                    _databaseSync.UpdateDataToNotSync("type_Dummy", "");
                                                                    _Database_type_Dummy.DeleteItem();
                                                                }
                                                            }
                                                            else { _databaseSync.UpdateDataToNotSync("type_Dummy", ""); _Database_type_Dummy.DeleteItem(); }
                                                        }
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                    try
                                                    {
                                                        // Audiences follow the same pattern, with
                                                        // Move_Audinence_Data doing the copy.
                                                        if (_databaseSync.GetCountByTableIsNotSync("audience_Dummy") == 1)
                                                        {
                                                            if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(Stamp))
                                                            {
                                                                if (await WebControl.DownloadSession_audience_master_Local(App.EventID) != 0)
                                                                {
                                                                    _Database_audience.DeleteItem();
                                                                    _Database_audience_Dummy.Move_Audinence_Data();
                                                                    _Database_audience_Dummy.DeleteItem();
                                                                    _databaseSync.UpdateDataToSync("audience_Dummy", Stamp.ToString());
                                                                }
                                                                else
                                                                {
                                                                    _databaseSync.UpdateDataToNotSync("audience_Dummy", "");
                                                                    _Database_audience_Dummy.DeleteItem();
                                                                }
                                                            }
                                                            else { _databaseSync.UpdateDataToNotSync("audience_Dummy", ""); _Database_audience_Dummy.DeleteItem(); }
                                                        }
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                    try
                                                    {
                                                        // Themes follow the same pattern, with
                                                        // Move_Theme_Data doing the copy.
                                                        if (_databaseSync.GetCountByTableIsNotSync("theme_Dummy") == 1)
                                                        {
                                                            if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(Stamp))
                                                            {
                                                                if (await WebControl.DownloadSession_theme_master_Local(App.EventID) != 0)
                                                                {
                                                                    _Database_theme.DeleteItem();
                                                                    _Database_theme_Dummy.Move_Theme_Data();
                                                                    _Database_theme_Dummy.DeleteItem();

                                                                    _databaseSync.UpdateDataToSync("theme_Dummy", Stamp.ToString());
                                                                }
                                                                else
                                                                {
                                                                    _databaseSync.UpdateDataToNotSync("theme_Dummy", "");
                                                                    _Database_theme_Dummy.DeleteItem();
                                                                }
                                                            }
                                                            else { _databaseSync.UpdateDataToNotSync("theme_Dummy", ""); _Database_theme_Dummy.DeleteItem(); }
                                                        }
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                    try
                                                    {
                                                        // Presenter-to-session links follow the same
                                                        // pattern, with Move_Presenter_session_relative_Data
                                                        // doing the copy.
                                                        if (_databaseSync.GetCountByTableIsNotSync("P_S_relative_Dummy") == 1)
                                                        {
                                                            if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(Stamp))
                                                            {
                                                                if (await WebControl.Downloadpresenter_session_relativ_Local(App.EventID) != 0)
                                                                {
                                                                    _Database_P_S_relative.DeleteItem();
                                                                    _Database_P_S_relative_Dummy.Move_Presenter_session_relative_Data();
                                                                    _Database_P_S_relative_Dummy.DeleteItem();
                                                                    _databaseSync.UpdateDataToSync("P_S_relative_Dummy", Stamp.ToString());
                                                                }
                                                                else
                                                                {
                                                                    _databaseSync.UpdateDataToNotSync("P_S_relative_Dummy", "");
                                                                    _Database_P_S_relative_Dummy.DeleteItem();
                                                                }
                                                            }
                                                            else { _databaseSync.UpdateDataToNotSync("P_S_relative_Dummy", ""); _Database_P_S_relative_Dummy.DeleteItem(); }
                                                        }
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                    try
                                                    {
                                                        // Sessions follow the same pattern, with
                                                        // Move_session_Main_Data doing the copy.
                                                        if (_databaseSync.GetCountByTableIsNotSync("sessionMain_Dummy") == 1)
                                                        {
                                                            if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(Stamp))
                                                            {
                                                                if (await WebControl.DownloadSession_main_Local(App.EventID) != 0)
                                                                {
                                                                    _Database_sessionMain.DeleteItem();
                                                                    _Database_sessionMain_Dummy.Move_session_Main_Data();
                                                                    _Database_sessionMain_Dummy.DeleteItem();
                                                                    _databaseSync.UpdateDataToSync("sessionMain_Dummy", Stamp.ToString());
                                                                }
                                                                else
                                                                {
                                                                    _databaseSync.UpdateDataToNotSync("sessionMain_Dummy", "");
                                                                    _Database_sessionMain_Dummy.DeleteItem();
                                                                }
                                                            }
                                                            else { _databaseSync.UpdateDataToNotSync("sessionMain_Dummy", ""); _Database_sessionMain_Dummy.DeleteItem(); }
                                                        }
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                    try
                                                    {
                                                        // Exhibitors and sponsors follow the same pattern,
                                                        // with Move_exhibitors_sponsors_Data doing the copy.
                                                        if (_databaseSync.GetCountByTableIsNotSync("Exhibitor_sponsors_Dummy") == 1)
                                                        {
                                                            if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(Stamp))
                                                            {
                                                                if (await WebControl.Download_exhibitors_sponsors_manster(App.EventID) != 0)
                                                                {
                                                                    _Database_Exhibitor_sponsors.DeleteItem();
                                                                    _Database_Exhibitor_sponsors_Dummy.Move_exhibitors_sponsors_Data();
                                                                    _Database_Exhibitor_sponsors_Dummy.DeleteItem();
                                                                    _databaseSync.UpdateDataToSync("Exhibitor_sponsors_Dummy", Stamp.ToString());
                                                                }
                                                                else
                                                                {
                                                                    _databaseSync.UpdateDataToNotSync("Exhibitor_sponsors_Dummy", "");
                                                                    _Database_Exhibitor_sponsors_Dummy.DeleteItem();
                                                                }
                                                            }
                                                            else { _databaseSync.UpdateDataToNotSync("Exhibitor_sponsors_Dummy", ""); _Database_Exhibitor_sponsors_Dummy.DeleteItem(); }
                                                        }
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                    try
                                                    {
                                                        // Presenters follow the same pattern, with
                                                        // Move_Presenter_Main_Data doing the copy.
                                                        if (_databaseSync.GetCountByTableIsNotSync("PresenterMain_Dummy") == 1)
                                                        {
                                                            if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(Stamp))
                                                            {
                                                                if (await WebControl.Download_presenter_main(App.EventID) != 0)
                                                                {
                                                                    _Database_PresenterMain.DeleteItem();
                                                                    _Database_PresenterMain_Dummy.Move_Presenter_Main_Data();
                                                                    _Database_PresenterMain_Dummy.DeleteItem();
                                                                    _databaseSync.UpdateDataToSync("PresenterMain_Dummy", Stamp.ToString());
                                                                }
                                                                else
                                                                {
                                                                    _databaseSync.UpdateDataToNotSync("PresenterMain_Dummy", "");
                                                                    _Database_PresenterMain_Dummy.DeleteItem();
                                                                }
                                                            }
                                                            else { _databaseSync.UpdateDataToNotSync("PresenterMain_Dummy", ""); _Database_PresenterMain_Dummy.DeleteItem(); }
                                                        }
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                    try
                                                    {
                                                        // Materials and handouts follow the same pattern,
                                                        // with Move_material_Handouts_Data doing the copy.
                                                        if (_databaseSync.GetCountByTableIsNotSync("Material_Dummy") == 1)
                                                        {
                                                            if (!String.IsNullOrEmpty(App.EventID) && !String.IsNullOrEmpty(Stamp))
                                                            {
                                                                if (await WebControl.Download_Material_Handout_Master(App.EventID) != 0)
                                                                {
                                                                    _Database_Material.DeleteItem();
                                                                    _Database_Material_Dummy.Move_material_Handouts_Data();
                                                                    _Database_Material_Dummy.GetCount();
                                                                    _Database_Material.GetCount();
                                                                    _Database_Material_Dummy.DeleteItem();
                                                                    _Database_Material.GetCount();
                                                                    _databaseSync.UpdateDataToSync("Material_Dummy", Stamp.ToString());
                                                                }
                                                                else
                                                                {
                                                                    _databaseSync.UpdateDataToNotSync("Material_Dummy", "");
                                                                    _Database_Material_Dummy.DeleteItem();
                                                                }
                                                            }
                                                            else { _databaseSync.UpdateDataToNotSync("Material_Dummy", ""); _Database_Material_Dummy.DeleteItem(); }
                                                        }
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                    try
                                                    {
                                                        // The full-refresh stamp is written only while its
                                                        // table is empty, so the stamp from the first login
                                                        // is kept on later logins. If Stamp is "" at that
                                                        // first login, "" is what gets stored.
                                                        DatestampforfullrefreshData _databaseDatestampForRefresh = new DatestampforfullrefreshData();
                                                        if (_databaseDatestampForRefresh.GetCount() == 0)
                                                        {
                                                            _databaseDatestampForRefresh.Insert_Item(Stamp.ToString());
                                                        }
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                    try
                                                    {
                                                        // The org-user flag is set in shared App state
                                                        // before RootPage is constructed and pushed.
                                                        App.isORG_User = "1";
                                                        RootPage rootPage = new RootPage(5, 4);
                                                        await this.Navigation.PushAsync(rootPage);
                                                        // Singleclick is reset only after RootPage is
                                                        // pushed, so a stray scan result cannot start a
                                                        // second login before navigation completes.
                                                        Singleclick = 0;
                                                    }
                                                    catch (Exception ex) { Singleclick = 0; Crashes.TrackError(ex); }
                                                }
                                                else
                                                {
                                                    // A rejected id restores the start and cancel panels
                                                    // and hides the loading panel. The scanner was
                                                    // already popped above.
                                                    stkstartscan.IsVisible = true;
                                                    stkcancel.IsVisible = true;
                                                    stkloading.IsVisible = false;
                                                    await DisplayAlert("Warning", "Invalid Barcode", "Ok");
                                                    Singleclick = 0;
                                                }
                                                _Login = null;
                                            }
                                            catch (Exception ex) { stkstartscan.IsVisible = true; stkcancel.IsVisible = true; stkloading.IsVisible = false; await DisplayAlert("warning", "Server is not reachable", "Ok"); Crashes.TrackError(ex); Singleclick = 0; ex = null; }
                                        }
                                        else
                                        {
                                            // The device reports a connection but the host check
                                            // failed, so the panels are restored and the user is
                                            // warned.
                                            stkstartscan.IsVisible = true;
                                            stkcancel.IsVisible = true;
                                            stkloading.IsVisible = false;
                                            await DisplayAlert("warning", "Server is not reachable", "Ok");
                                            Singleclick = 0;
                                        }
                                    }
                                    else
                                    {
                                        // With no connection at all, nothing is validated or
                                        // downloaded. The panels are restored before the warning.
                                        stkstartscan.IsVisible = true;
                                        stkcancel.IsVisible = true;
                                        stkloading.IsVisible = false;
                                        await DisplayAlert("warning", "You Need Active internet connection", "Ok");
                                        Singleclick = 0;
                                    }
                                }
                                else
                                {
                                    // A parsed code with an empty OrgID, or no App.EventID, closes
                                    // the scanner and is refused like an unparsable code.
                                    await this.Navigation.PopAsync();
                                    await DisplayAlert("Warning", "Invalid Barcode", "Ok");
                                    Singleclick = 0;
                                }
                            }
                            else
                            {
                                // Parts whose keys do not match uuid and organization are refused
                                // the same way.
                                await this.Navigation.PopAsync();
                                await DisplayAlert("Warning", "Invalid Barcode", "Ok");
                                Singleclick = 0;
                            }
                        });

                    };
                    // The scanner is pushed after its result handler has been attached.
                    await this.Navigation.PushAsync(scanPage);
                }
            }
            catch (Exception ex) { Crashes.TrackError(ex); }
        }
        /// <summary>
        /// 0 means no scan result is being handled and 1 means one is. Because the field is static,
        /// every instance of the page shares it, and it keeps its value after the page is left.
        /// </summary>
        static int Singleclick = 0;
        /// <summary>
        /// Cancel simply returns to the previous page in the navigation stack.
        /// </summary>
        private async void btncancel_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PopAsync();
        }
        /// <summary>
        /// Downloads the server logo into BelrorexLogo/LOGO.png. The file is replaced on every call,
        /// and both the stored path and App.LogoPathLocal are updated.
        /// </summary>
        protected static async void DownloadLogo(Exhibitor_loginPage instance)
        {
            try
            {
                // The loading modal is pushed and popped straight away, before the download
                // starts, so it is not on screen during the request.
                await instance.Navigation.PushModalAsync(new InProccess("Loading..."));
                await instance.Navigation.PopModalAsync();
                ThemeData database = new ThemeData();
                // If the shared field is empty, a client is created here. It is replaced a few
                // lines below by a client whose BaseAddress is the logo URI.
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                // The server logo path must be an absolute URI. An empty or relative value makes
                // the Uri constructor throw, and the catch only logs it, leaving the file and both
                // paths unchanged.
                var uri = new System.Uri(database.GetServerLOGOPAth());
                bool proceed = true;
                byte[] data = null;
                httpclientStatic = new HttpClient(new NativeMessageHandler()) { BaseAddress = uri };
                // The whole image is read into memory before any file is touched, so a failed
                // request leaves the existing LOGO.png in place.
                data = await httpclientStatic.GetByteArrayAsync(uri);
                if (proceed)
                {
                    string folderName = "BelrorexLogo";
                    // OpenIfExists reuses the logo folder when it already exists. ReplaceExisting
                    // then truncates LOGO.png to empty before the bytes are written.
                    IFolder folder = await rootFolder.CreateFolderAsync(folderName, CreationCollisionOption.OpenIfExists);
                    IFile file = await folder.CreateFileAsync("LOGO.png", CreationCollisionOption.ReplaceExisting);
                    using (var stream = await file.OpenAsync(FileAccess.ReadAndWrite))
                        await stream.WriteAsync(data, 0, data.Length);
                    // The stored file name and path are saved, and App.LogoPathLocal set, only
                    // after the write has completed.
                    database.UpdateItemFile(file.Name, file.Path);
                    App.LogoPathLocal = file.Path;
                }
                // The shared client field is set back to null only on this success path. When an
                // earlier step throws, the field keeps the last client assigned.
                httpclientStatic = null;
                uri = null;
                data = null;
                database = null;
                data = null;

            }
            catch (Exception ex)
            {
                // DownloadLogo is async void and called from the constructor, so this catch is the
                // only place its failures are seen. They are reported to App Center Crashes.
                Crashes.TrackError(ex);
            }

        }
        /// <summary>
        /// Downloads the platform-specific logo into BelrorexLogoInner/LOGO_Orig.png and sets
        /// App.LogoPathOrig.
        /// </summary>
        public static async void DownloadLogoForOther(Exhibitor_loginPage instance)
        {
            try
            {
                ThemeData database = new ThemeData();
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                String url = "";
                // Android uses the general server logo path and iOS uses its own. On any other
                // platform url stays "", and new Uri throws, which the catch logs.
                if (Device.OS == TargetPlatform.Android)
                {
                    url = database.GetServerLOGOPAth();
                }
                else
                if (Device.OS == TargetPlatform.iOS)
                {
                    url = database.GetServerLOGOPAthios();
                }
                var uri = new System.Uri(url);
                bool proceed = true;
                byte[] data = null;
                // A fresh client with the logo URI as BaseAddress replaces whatever the shared
                // field held, including a client left there by DownloadLogo.
                httpclientStatic = new HttpClient(new NativeMessageHandler()) { BaseAddress = uri };
                // The image is fully downloaded before the file is opened, so a failed request
                // leaves the existing LOGO_Orig.png untouched.
                data = await httpclientStatic.GetByteArrayAsync(uri);
                if (proceed)
                {
                    string folderName = "BelrorexLogoInner";
                    IFolder folder = await rootFolder.CreateFolderAsync(folderName, CreationCollisionOption.OpenIfExists);
                    // ReplaceExisting discards the previous LOGO_Orig.png before the new bytes are
                    // written.
                    IFile file = await folder.CreateFileAsync("LOGO_Orig.png", CreationCollisionOption.ReplaceExisting);
                    using (var stream = await file.OpenAsync(FileAccess.ReadAndWrite))
                        await stream.WriteAsync(data, 0, data.Length);
                    using (var stream = await file.OpenAsync(FileAccess.ReadAndWrite))
                        await stream.WriteAsync(data, 0, data.Length);
                    // The path is saved through UpdateItemFileForandroid on both Android and iOS,
                    // and App.LogoPathOrig is then set to the same path.
                    database.UpdateItemFileForandroid(file.Path);
                    App.LogoPathOrig = file.Path;
                }
                // As in DownloadLogo, the shared field is cleared only when every step above
                // succeeded.
                httpclientStatic = null;
                uri = null;
                data = null;
                database = null;
                data = null;
            }
            catch (Exception ex)
            {
                // Failures end here and are only reported to Crashes. The constructor that started
                // this method does not learn of them.
                Crashes.TrackError(ex);
            }

        }

    }
}
