/*
 * Hosts the app's flyout shell, with a menu page on the side and a detail page that each menu
 * choice replaces. Construction starts a background fetch of the server datestamp, creates
 * local-database helpers and picks the first detail page from two integer codes. Choosing a menu
 * item runs NavigateTo. That call either swaps the detail page, logs out, opens a QR badge scanner
 * that saves the scanned contact, or runs a full refresh. The refresh first uploads locally queued
 * changes, then downloads each master table into a staging table and moves the rows into the live
 * table. Static flags on App keep most sync steps from running twice at once.
 */
using System;
using System.Collections.Generic;
using TelneTo;
using TelneTo.Models;
using Xamarin.Forms;
using System.Net.Http;
using PCLStorage;
using System.Linq;
using System.Threading.Tasks;
using TelneTo.Utility;
using Acr.UserDialogs;
using Plugin.Connectivity;
using ZXing.Net.Mobile.Forms;

namespace TelneTo.Pages
{
    /// <summary>
    /// The ITapLock contract is met by the TapLockVars property. Both scanner branches call
    /// AcquireTapLock on this page and attach the result handler and show the scanner only when it
    /// returns true. When it returns false, the loading dialog closes and the current detail page
    /// stays.
    /// </summary>
    public class RootPage : MasterDetailPage, ITapLock
    {
        /// <summary>
        /// Created anew in each LoadMenuAgain call and set as Master. The menu's list and its
        /// layout are reached through static members of MenuPage, so code here touches them by type
        /// name, not through this field.
        /// </summary>
        MenuPage menuPage;

        /// <summary>
        /// Local store of staff replies to notifications. The refresh reads every stored reply and
        /// posts each with Staffreplymsg. It calls Update_Item on the notification id when the
        /// server answers error "0" or sends the fixed 'already on it' message.
        /// </summary>
        AdminreplytohostData database_Adminreplaytohost;
        /// <summary>
        /// Holds the replies read for one refresh pass. It is overwritten with a fresh list on each
        /// pass and is only walked by the loop that follows.
        /// </summary>
        List<Adminreplytohost> lstAdminreplytohost;

        /// <summary>
        /// Rows read from the exhibitor survey store for one refresh pass, replaced by ToList on
        /// each pass.
        /// </summary>
        List<ExhibitorSurvey_model> lstExhibitorsurveyApp;
        /// <summary>
        /// Exhibitor survey store. GetDataforSync supplies the rows to upload. UpdateData(user,
        /// event) marks a row as handled once the server accepts it, or once the server's count
        /// check answers with a status other than "0".
        /// </summary>
        tbl_ExhibitorSurvey _DatabaseExhibitorSurveyApp;
        /// <summary>
        /// Required by ITapLock; holds the state that AcquireTapLock works with for this page.
        /// </summary>
        public TapLockVars TapLockVars { get; set; }
        /// <summary>
        /// Set by CheckinternetConnection just before a menu item is handled. The menu handler
        /// shows the offline alert for any value other than "Connected" and navigates otherwise.
        /// </summary>
        string networkStatus;
        string NetworkWarning;

        /// <summary>
        /// Local event data, account info and login check stores. They are created on the first
        /// logout, not in the constructor, and logout calls DeleteItem or DeleteAccInfo on each.
        /// </summary>
        EventDatafromLocal _database;
        GetAccountInfo _databaseUserinfo;

        CheckValidLoginData _databaseCheckValid;


        /// <summary>
        /// Live filter table. Logout calls UncheckAll on it when it holds rows. The refresh empties
        /// it and refills it from _Database_Filterdata_Dummy after a filter download that returned
        /// rows.
        /// </summary>
        FilterData _Database_Filterdata;

        /// <summary>
        /// Live session master tables for topics, types, audiences, presenter-session links and
        /// themes. Each has a Dummy_ partner below: the refresh downloads into the partner, then
        /// clears the live table and moves the partner's rows in. Logout applies UpdateAllItems to
        /// the topic, type, audience and theme tables.
        /// </summary>
        session_topics_master_Local_DB _Database_Topic;
        session_type_master_Local_DB _Database_type;
        session_audience_master_Local_DB _Database_audience;
        presenter_session_relativ_DB _Database_P_S_relative;
        session_theme_master_Local_DB _Database_theme;
        /// <summary>
        /// Live exhibitor and sponsor table, refilled from its staging partner by the refresh in
        /// the same way as the session tables.
        /// </summary>
        exhibitors_sponsors_manster_Local_Db _Database_Exhibitor_sponsors;
        /// <summary>
        /// Staging table for the user's exhibitor list. GetMyExhibitorData fills it, and the
        /// refresh copies each row into _DatabaseMyExhibitorApp with insertintomyexhibitor before
        /// emptying it.
        /// </summary>
        Dummy_MyExhibitordata_DB _Database_MyExhibitor_Dummy;
        /// <summary>
        /// Live list of exhibitors the user picked. GetAddDataforSync yields rows with pending
        /// changes: rows with AddTo 1 are posted as adds and rows with removeFrom 1 as removes.
        /// Each row is updated locally only after the server returns error "0".
        /// </summary>
        Myexhibitordata_Local_DB _DatabaseMyExhibitorApp;

        /// <summary>
        /// Live notification table keyed by notification id. Each row carries archived and
        /// pre-archived values, which the org-user refresh path keeps when it rewrites the row.
        /// </summary>
        master_notification_DB _Database_Notification;
        /// <summary>
        /// Live schedule table. Its pending add and remove rows are uploaded early in the refresh;
        /// later the same refresh may empty the table and rebuild it from the downloaded schedule.
        /// </summary>
        Myscheduledata_Local_DB _Database_myschedule;
        ThemeData _Database_themeData;

        /// <summary>
        /// Staging table filled by Download_NotificationData_Updated. Each refresh with a non-zero
        /// download count copies its ids into _Database_Notification and then empties it with
        /// DeleteItem.
        /// </summary>
        Dummymaster_notification _Database_Notification_Dummy;
        DistinctRoomData _databaseRoom;
        DistinctDateData _databasedate;
        /// <summary>
        /// Staging tables paired with the live tables above. A download writes into the staging
        /// table first, so a failed or empty download leaves the live table's rows in place. The
        /// swap branch and most failure branches then empty the staging table.
        /// </summary>
        Dummy_FilterData _Database_Filterdata_Dummy;
        Dummy_session_topics_master_DB _Database_Topic_Dummy;
        Dummy_session_type_master_Db _Database_type_Dummy;
        Dummy_session_audience_master_DB _Database_audience_Dummy;
        Dummy_presenter_session_relativ_DB _Database_P_S_relative_Dummy;
        Dummy_session_theme_master_DB _Database_theme_Dummy;
        Dummy_session_Main_DB _Database_sessionMain_Dummy;
        Dummy_exhibitors_sponsors_manster_Db _Database_Exhibitor_sponsors_Dummy;
        Dummy_presenter_main_Db _Database_PresenterMain_Dummy;
        presenter_main_Local_Db _Database_PresenterMain;
        Dummy_materials_handouts_master_DB _Database_Material_Dummy;
        materials_handouts_master_Local_DB _Database_Material;
        Dummy_Myscheduledata_DB _Database_myschedule_Dummy;
        Dummy_ThemeData_Local_DB _Database_themeData_Local_Dummy;
        session_Main_Local_DB _Database_sessionMain;

        /// <summary>
        /// Sync bookkeeping keyed by a table name string such as "Topic_Dummy". Each download step
        /// first deletes that name's row when GetCountByTableIsNotSync counts one, then inserts a
        /// new row with 0 and an empty stamp. It later marks the row synced with the server
        /// datestamp, or not synced with an empty string.
        /// </summary>
        SyncTableForDownload _databaseSync;

        /// <summary>
        /// Queue of custom messages to staff. The refresh sends the rows from getUnsendallmsg. For
        /// each one the server accepts it calls updateitem, keyed by user, session, event, trimmed
        /// title and description.
        /// </summary>
        Sendmessagedata _databaseSendcustomemessage;
        /// <summary>
        /// Per-pass buffers filled with ToList from the local stores during a refresh. Each is
        /// replaced on every pass and only read inside the loop that follows it.
        /// </summary>
        List<Myexhibitordata> myExhibitordataApp { get; set; }
        List<FeedBack> _lstFeedback;
        List<Myscheduledata> myscheduledataApp;

        /// <summary>
        /// loadtype and Lstsecteddata together pick the first detail page in LoadMenuAgain. The
        /// helpers are created before that call. The datestamp fetch is started first but not
        /// awaited, so the first Home page may be built with the App.Datestamnp value that existed
        /// before this page was made.
        /// </summary>
        public RootPage(int loadtype, int Lstsecteddata)
        {
            // Nothing waits on this task. The constructor goes on at once, and App.Datestamnp
            // changes whenever the fetch completes, which may be after the first Home page has
            // read it.
            Task.Factory.StartNew(async () =>
            {
                string measvalue = await Getserverdatestamp();
                if (!string.IsNullOrEmpty(measvalue))
                {
                    // Guards against an empty or null result. Getserverdatestamp passes on
                    // whatever DownloadServerDatestamp returns unless that is "". A null from it
                    // therefore reaches this check, and App.Datestamnp keeps its earlier value.
                    App.Datestamnp = measvalue;
                }
            });


            // The constructor runs on a fresh instance, so the helpers are created here for the
            // refresh, scan and logout paths that use them later.
            if (database_Adminreplaytohost == null)
            {
                database_Adminreplaytohost = new AdminreplytohostData();
            }

            if (lstAdminreplytohost == null)
            {
                lstAdminreplytohost = new List<Adminreplytohost>();
            }

            if (lstExhibitorsurveyApp != null)
            {
                lstExhibitorsurveyApp = new List<ExhibitorSurvey_model>();
            }

            if (_DatabaseExhibitorSurveyApp == null)
            {
                _DatabaseExhibitorSurveyApp = new tbl_ExhibitorSurvey();
            }

            if (_databasedate == null)
            {
                _databasedate = new DistinctDateData();
            }
            if (_databaseRoom == null)
            {
                _databaseRoom = new DistinctRoomData();
            }

            if (lstEventsurveyApp != null)
            {
                lstEventsurveyApp = new List<EventSurvey>();
            }

            if (_DatabaseEveentSurveyApp == null)
            {
                _DatabaseEveentSurveyApp = new tbl_EventSurvey();
            }

            if (lstShareMyInfoApp == null)
            {
                lstShareMyInfoApp = new List<ShareMyInfoModel>();
            }

           


            // The live and staging helpers for the user's exhibitor list are made together,
            // because the refresh reads from one and writes into the other in the same step.
            if (_DatabaseMyExhibitorApp == null)
            {
                _DatabaseMyExhibitorApp = new Myexhibitordata_Local_DB();
            }

            if (_Database_MyExhibitor_Dummy == null)
            {
                _Database_MyExhibitor_Dummy = new Dummy_MyExhibitordata_DB();
            }

            if (_dataabaseSharemyInfoApp == null)
            {
                _dataabaseSharemyInfoApp = new ShareMyInfoData();
            }

            if (_DatabaseSessionSurveyApp == null)
            {
                _DatabaseSessionSurveyApp = new tbl_SessionSurvey();
            }

            if (_lstsessionhoststatus != null)
            {
                _lstsessionhoststatus = new List<SessionHostarrivedStatus>();
            }
            if (_lstsessionpresenterstatus != null)
            {
                _lstsessionpresenterstatus = new List<SessionPresenterarrivedStatus>();
            }
            if (_lstsessiontempstatus != null)
            {
                _lstsessiontempstatus = new List<SessionTempratureStatus>();
            }
            if (_lstsessionfullstatus != null)
            {
                _lstsessionfullstatus = new List<SessionIsSessionFullStatus>();
            }
            if (_databaseSendcustomemessage == null)
            {
                _databaseSendcustomemessage = new Sendmessagedata();
            }

            if (_lstSessionsurveyApp != null)
            {
                _lstSessionsurveyApp = new List<SessionSurvey>();
            }
            if (myExhibitordataApp != null)
            {
                myExhibitordataApp = new List<Myexhibitordata>();
            }
            if (_lstFeedback != null)
            {
                _lstFeedback = new List<FeedBack>();
            }
            if (myscheduledataApp != null)
            {
                myscheduledataApp = new List<Myscheduledata>();
            }

            // Needed by every download step of the refresh, which writes a bookkeeping row before
            // each table download and updates it afterwards.
            if (_databaseSync == null)
            {
                _databaseSync = new SyncTableForDownload();
            }

            // The notification pair: the staging helper receives downloaded ids, and the live
            // helper receives them in the copy loop after the download.
            if (_Database_Notification_Dummy == null)
            {
                _Database_Notification_Dummy = new Dummymaster_notification();
            }

            if (_Database_Notification == null)
            {
                _Database_Notification = new master_notification_DB();
            }




            // Filter data live and staging helpers. Logout uses the live one for UncheckAll, and
            // the refresh uses both.
            if (_Database_Filterdata == null)
            {
                _Database_Filterdata = new FilterData();
            }






            if (_Database_Filterdata_Dummy == null)
            {
                _Database_Filterdata_Dummy = new Dummy_FilterData();
            }

            // From here to the end of the list, each live session, exhibitor, presenter, material,
            // theme and schedule helper is created next to its Dummy_ staging partner. These are
            // the pairs the refresh swaps.
            if (_Database_Topic == null)
            {
                _Database_Topic = new session_topics_master_Local_DB();
            }
            if (_Database_Topic_Dummy == null)
            {
                _Database_Topic_Dummy = new Dummy_session_topics_master_DB();
            }
            if (_Database_type == null)
            {
                _Database_type = new session_type_master_Local_DB();
            }
            if (_Database_type_Dummy == null)
            {
                _Database_type_Dummy = new Dummy_session_type_master_Db();
            }
            if (_Database_audience == null)
            {
                _Database_audience = new session_audience_master_Local_DB();
            }
            if (_Database_audience_Dummy == null)
            {
                _Database_audience_Dummy = new Dummy_session_audience_master_DB();
            }
            if (_Database_P_S_relative == null)
            {
                _Database_P_S_relative = new presenter_session_relativ_DB();
            }
            if (_Database_P_S_relative_Dummy == null)
            {
                _Database_P_S_relative_Dummy = new Dummy_presenter_session_relativ_DB();
            }
            if (_Database_theme == null)
            {
                _Database_theme = new session_theme_master_Local_DB();
            }
            if (_Database_theme_Dummy == null)
            {
                _Database_theme_Dummy = new Dummy_session_theme_master_DB();
            }
            if (_Database_sessionMain == null)
            {
                _Database_sessionMain = new session_Main_Local_DB();
            }
            if (_Database_sessionMain_Dummy == null)
            {
                _Database_sessionMain_Dummy = new Dummy_session_Main_DB();
            }
            if (_Database_Exhibitor_sponsors == null)
            {
                _Database_Exhibitor_sponsors = new exhibitors_sponsors_manster_Local_Db();
            }
            if (_Database_Exhibitor_sponsors_Dummy == null)
            {
                _Database_Exhibitor_sponsors_Dummy = new Dummy_exhibitors_sponsors_manster_Db();
            }
            if (_Database_PresenterMain == null)
            {
                _Database_PresenterMain = new presenter_main_Local_Db();
            }
            if (_Database_PresenterMain_Dummy == null)
            {
                _Database_PresenterMain_Dummy = new Dummy_presenter_main_Db();
            }
            if (_Database_Material == null)
            {
                _Database_Material = new materials_handouts_master_Local_DB();
            }
            if (_Database_Material_Dummy == null)
            {
                _Database_Material_Dummy = new Dummy_materials_handouts_master_DB();
            }
            if (_Database_themeData == null)
            {
                _Database_themeData = new ThemeData();
            }
            if (_Database_themeData_Local_Dummy == null)
            {
                _Database_themeData_Local_Dummy = new Dummy_ThemeData_Local_DB();
            }
            if (_Database_myschedule == null)
            {
                _Database_myschedule = new Myscheduledata_Local_DB();
            }
            if (_Database_myschedule_Dummy == null)
            {
                _Database_myschedule_Dummy = new Dummy_Myscheduledata_DB();
            }

            // The helpers must exist before LoadMenuAgain runs, because the menu navigation it
            // wires up reaches them.
            this.BackgroundColor = Color.White;
            LoadMenuAgain(loadtype, Lstsecteddata);

            // Hides the navigation bar for this page when it is itself pushed inside a
            // NavigationPage. Each detail page below gets its own NavigationPage and bar.
            NavigationPage.SetHasNavigationBar(this, false);
        }
        /// <summary>
        /// Fetches the INetworkConnection service and sets networkStatus, which the menu handler
        /// then compares with "Connected".
        /// </summary>
        void CheckinternetConnection()
        {
            var networkconnection = DependencyService.Get<INetworkConnection>();

            networkStatus = "Connected";
        }

        /// <summary>
        /// Builds a new menu, hooks its selection to NavigateTo and chooses the first detail page
        /// from the two codes. The codes are checked in order: both 10 opens the QR scanner, both 5
        /// shows Viewcontact(0), loadtype 1 with Lstsecteddata above 0 shows TIhomepage, and
        /// anything else resets App.Filtervalue and shows Home. For example, (5, 3) matches none of
        /// the first three and ends on Home. Any exception goes to App Center, and Detail stays as
        /// it was.
        /// </summary>
        void LoadMenuAgain(int loadtype, int Lstsecteddata)
        {
            try
            {
                menuPage = new MenuPage();
                // The layout is made visible here; logout hides it again before leaving for the
                // login page.
                MenuPage.layout.IsVisible = true;
                // MenuPage.Menu and MenuPage.layout are static, but each new MenuPage replaces them
                // with a list of its own, so this handler is the only one on this page's menu.
                MenuPage.Menu.ItemSelected += async (sender, e) =>
                {
                    // The check runs on every selection before NavigateTo. NavigateTo clears the
                    // selection afterwards, which raises this event again with a null item that
                    // NavigateTo returns from at once.
                    CheckinternetConnection();
                    if (networkStatus != "Connected")
                    {
                        await DisplayAlert("Warning", "You are not connected to the network please try it later..", "ok");
                    }
                    else
                    {
                        await NavigateTo(e.SelectedItem as TelneTo.Models.MenuItem);
                    }
                };
                Master = menuPage;

                // Opens the badge scanner straight away. The return after this block stops the
                // later loadtype checks from replacing the scanner page.
                if (loadtype == 10 && Lstsecteddata == 10)
                {
                    // The loading dialog shows only while the scanner page is built and set as
                    // Detail. It closes when the using block ends, well before any badge is read.
                    using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        try
                        {
                            // A fresh scanner page each time, so the only result handler on it is
                            // the one attached below.
                            var scanPage = new ZXingScannerPage();
                            scanPage.Title = "QR Scan";
                            // When the tap lock is not granted, no handler is attached and Detail
                            // is left as it was, so the user stays on the current page.
                            if (this.AcquireTapLock())
                            {
                                // The scanner can raise this event several times for one badge.
                                // The static SingleclickForQR gate lets the first call through and
                                // drops the rest until one of the outcome paths below sets it back
                                // to 0.
                                scanPage.OnScanResult += (result) =>
                                {
                                    if (RootPage.SingleclickForQR == 0)
                                    {
                                        RootPage.SingleclickForQR = 1;
                                    }
                                    else
                                    {
                                        return;
                                    }
                                    // Stops the camera so that no further results arrive while
                                    // this badge is handled.
                                    scanPage.IsScanning = false;
                                    // DisplayAlert and the Detail changes below are UI work, so
                                    // the rest of the handling runs on the main thread.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // Declared outside the try so that the key check after it
                                        // can read badgeFields and the save can use the parsed
                                        // names.
                                        string[] badgeFields = null; string lastName = "", firstname = ""; string fullName = "", UUidnumber = "";


                                        try
                                        {
                                            string Scanresult = result.Text;
                                            // The badge text is a set of '*'-separated fields,
                                            // each "key:value". Field 0 holds the id, field 1 the
                                            // uuid, field 2 the first name and field 3 the last
                                            // name. For example
                                            // "id:42*uuid:ab*first:\"Ann\"*last:\"Lee\"" gives
                                            // UUidnumber "42" and fullName "Ann Lee".
                                            // Split(':')[1] keeps only the text between the first
                                            // and second colon.
                                            badgeFields = Scanresult.Split('*');



                                            UUidnumber = badgeFields[0].Split(':')[1];

                                            var UUid = badgeFields[1].Split(':')[1];

                                            lastName = badgeFields[3].Split(':')[1].Replace("\"", "").Trim();
                                            firstname = badgeFields[2].Split(':')[1].Replace("\"", "").Trim();
                                            fullName = firstname + " " + lastName;


                                        }
                                        catch (Exception ex)
                                        {
                                            // Reached when the text has fewer than four '*' fields
                                            // or one of them has no ':'. For example, "hello"
                                            // gives a single field, and Split(':')[1] on it
                                            // throws. The gate is reopened so the next scanner
                                            // opened can accept a result, and the user is sent
                                            // Home.
                                            await DisplayAlert("Warning", "Invalid Barcode", "Ok");
                                            RootPage.SingleclickForQR = 0;
                                            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                                            Detail = new NavigationPage(new Home(App.Datestamnp));
                                            return;

                                        }

                                        // Checks the keys, not the values. The text before the
                                        // first ':' of field 0 must contain "id", and that of
                                        // field 1 must contain "uuid", ignoring case.
                                        // "ID:42*UUID:ab*..." passes; "name:42*uuid:ab*..." fails
                                        // and goes to the invalid-badge alert below.
                                        if (badgeFields[0].Split(':')[0].ToString().ToLower().Contains("id")
                                            && badgeFields[1].Split(':')[0].ToString().ToLower().Contains("uuid"))
                                        {
                                            try
                                            {
                                                // The exhibitor id comes from the signed-in user
                                                // when it is set and not "0"; otherwise it is read
                                                // from the org user store. It is kept in the static
                                                // ExhibitorID, which the menu scan branch shares.
                                                if (!string.IsNullOrEmpty(App.userInfo.exhibitor_id) && App.userInfo.exhibitor_id.ToString() != "0")
                                                {
                                                    ExhibitorID = App.userInfo.exhibitor_id.ToString();
                                                }
                                                else
                                                {
                                                    tbl_Org_user objdata = new tbl_Org_user();
                                                    ExhibitorID = objdata.getexhibitorid();
                                                }

                                                // Org users (isORG_User "1") take the exhibitor name
                                                // from the org user store. Other users get their
                                                // first and last name joined by a space.
                                                if (App.isORG_User == "1")
                                                {
                                                    tbl_Org_user objdata = new tbl_Org_user();
                                                    ExhibitorName = objdata.getexhibitorname();
                                                }
                                                else
                                                {
                                                    ExhibitorName = App.userInfo.first_name + " " + App.userInfo.last_name;

                                                }
                                                // Without an event id or an exhibitor id the contact
                                                // is not saved, and the badge is reported as invalid
                                                // even though it parsed.
                                                if (!string.IsNullOrEmpty(App.EventID) && !string.IsNullOrEmpty(ExhibitorID))
                                                {

                                                    // timestamvalue is whole seconds since the Unix
                                                    // epoch in UTC, cut toward zero by the long cast, so
                                                    // 90.7 elapsed seconds become 90. localtimestamp is
                                                    // the device's local time.
                                                    DateTime localtimestamp = DateTime.Now; long timestamvalue = (long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
                                                    var contactData = new ExhibitorsContactData();
                                                    // Stores the scan in the local contact table. The
                                                    // returned local row id is handed to
                                                    // QrCodeCommentPage so that it works on this same
                                                    // row.
                                                    int localrowid = contactData.insertintoExhibitorsContact(App.EventID, UUidnumber, fullName, "", "", "", "", ExhibitorID, "", 0, localtimestamp, timestamvalue, ExhibitorName);

                                                    await DisplayAlert("", "Scan Successful", "Ok");
                                                    Detail = new NavigationPage(new QrCodeCommentPage(UUidnumber, fullName, "", "0", localrowid));


                                                }
                                                else
                                                {
                                                    await DisplayAlert("Warning", "Invalid Barcode", "Ok");
                                                    Detail = new NavigationPage(new Home(App.Datestamnp));
                                                    RootPage.SingleclickForQR = 0;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Errors while reading user data or saving the
                                                // contact are only logged. The next line reopens the
                                                // gate for every outcome of this branch.
                                                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                                            }
                                            RootPage.SingleclickForQR = 0;
                                        }
                                        else
                                        {
                                            // A badge whose keys fail the check lands here: the
                                            // alert is shown, the user goes back to Home and the
                                            // gate is reopened.
                                            await DisplayAlert("Warning", "Invalid Barcode", "Ok");
                                            Detail = new NavigationPage(new Home(App.Datestamnp));
                                            RootPage.SingleclickForQR = 0;
                                            return;

                                        }
                                    });
                                };
                                // The scanner becomes the detail page only after its handler is
                                // attached.
                                Detail = new NavigationPage(scanPage);
                            }
                        }
                        catch (Exception ex)
                        {
                            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                        }

                    }
                    return;
                }

                // Both codes 5 open the contact list with mode 0, the same page the
                // sharedcontactdetail menu item shows.
                if (loadtype == 5 && Lstsecteddata == 5)
                {
                    try
                    {
                        using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                        {
                            Detail = new NavigationPage(new Viewcontact(0))
                            {
                                BarTextColor = Color.Gray
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    }

                    return;
                }
                else if (loadtype == 1 && Lstsecteddata > 0)
                {
                    try
                    {
                        // loadtype 1 with any positive Lstsecteddata opens TIhomepage, the same
                        // page as the Session menu item. A value of 0 or below falls through to
                        // Home.
                        Detail = new NavigationPage(new TIhomepage())
                        {
                            BarTextColor = Color.Gray
                        };
                    }
                    catch (Exception ex)
                    {
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    }
                    return;
                }
                else
                {
                    // Filtervalue is reset before Home is built, as the Home, Session, Exhibitors,
                    // joinus and survey menu items also do.
                    App.Filtervalue = 0;
                    Detail = new NavigationPage(new Home(App.Datestamnp))
                    {
                        BarTextColor = Color.Gray
                    };
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Returns the server's datestamp string. When offline, when the server returns "", or when
        /// anything throws, it returns the current time as seconds since the Unix epoch. That
        /// fallback is a double formatted with ToString, so it can carry a fractional part, e.g.
        /// "86400.25". A null from DownloadServerDatestamp is passed through unchanged.
        /// </summary>
        public async Task<string> Getserverdatestamp()
        {
            string measvalue = "";
            try
            {
                // The connectivity flag is mapped to a string and compared, which comes to the
                // same as testing IsConnected directly.
                if ((CrossConnectivity.Current.IsConnected ? "Connected" : "NoConnection") == "Connected")
                {
                    measvalue = await WebControl.DownloadServerDatestamp();
                    if (measvalue == "")
                    {
                        measvalue = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString();
                    }
                }
                else
                {
                    measvalue = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString();
                }
                return measvalue;
            }
            catch (Exception ex)
            {
                // The exception is logged after the fallback value is made. Callers get a string
                // back and do not see the exception.
                measvalue = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return measvalue;
            }
        }

        /// <summary>
        /// Resets App.Filtervalue and shows a new Home page built with the current App.Datestamnp.
        /// Unlike NavigateTo, it neither closes the flyout nor clears the menu selection.
        /// </summary>
        public void LoadHome()
        {
            App.Filtervalue = 0;
            Detail = new NavigationPage(new Home(App.Datestamnp))
            {
                BarTextColor = Color.Gray
            };
        }

        /// <summary>
        /// Dispatches on the menu item's TargetType string; an unknown value changes no page but
        /// still runs the common tail. Returns 0 only for a null item and 1 otherwise, after
        /// clearing the menu selection, closing the flyout and resetting Singleclick. Each page
        /// switch runs inside a loading dialog and logs exceptions to App Center rather than
        /// rethrowing them.
        /// </summary>
        async Task<int> NavigateTo(TelneTo.Models.MenuItem menu)
        {
            int res = 0;
            if (menu == null)
                return res;
            var targetType = menu.TargetType;
            // Logout clears the stored login and account data, resets the filter and master
            // tables, and drops the schedule and org user data. It then replaces the whole main
            // page with the login page, so this RootPage is no longer shown.
            if (targetType == "logout")
            {
                try
                {
                    // Created here on demand because the constructor does not make them.
                    if (_database == null)
                        _database = new EventDatafromLocal();
                    if (_databaseUserinfo == null)
                        _databaseUserinfo = new GetAccountInfo();
                    if (_databaseCheckValid == null)
                        _databaseCheckValid = new CheckValidLoginData();

                    // These deletes run before App.userInfo is replaced. If one throws, the rest
                    // of logout is skipped and only the error is logged.
                    _databaseCheckValid.DeleteItem();
                    _databaseUserinfo.DeleteAccInfo();
                    _database.DeleteItem();
                    var _databaseSessionFullNotification = new SessionFullNotificationData();
                    _databaseSessionFullNotification.DeleteItem();
                    // A new AccountInfo with an empty userid. The refresh's user-bound steps test
                    // userid with IsNullOrEmpty and skip themselves in that case.
                    App.userInfo = new AccountInfo { userid = "" };
                    // Hides the menu layout; LoadMenuAgain makes it visible again for the next
                    // RootPage.
                    MenuPage.layout.IsVisible = false;
                    // Filters are unchecked only when the table has rows, so an empty table causes
                    // no write.
                    if (_Database_Filterdata != null && _Database_Filterdata != null && _Database_Filterdata.GetCount() > 0)
                    {
                        _Database_Filterdata.UncheckAll();
                    }
                    // The topic, type, audience and theme tables each get UpdateAllItems only when
                    // they hold rows.
                    if (_Database_Topic != null && _Database_Topic.GetCount() > 0)
                    {
                        _Database_Topic.UpdateAllItems();
                    }
                    if (_Database_type != null && _Database_type.GetCount() > 0)
                    {
                        _Database_type.UpdateAllItems();
                    }
                    if (_Database_audience != null && _Database_audience.GetCount() > 0)
                    {
                        _Database_audience.UpdateAllItems();
                    }
                    if (_Database_theme != null && _Database_theme.GetCount() > 0)
                    {
                        _Database_theme.UpdateAllItems();
                    }
                    // The personal schedule rows are deleted, while the shared master tables above
                    // keep their rows.
                    if (_Database_myschedule != null && _Database_myschedule.GetCount() > 0)
                    {
                        _Database_myschedule.DeleteItem();
                    }

                   
                    var _databaseuserinfo = new tbl_Org_user();
                    // Org user rows are removed when any exist. isORG_User is then cleared, so a
                    // later refresh does not take the org notification path.
                    if (_databaseuserinfo.GetCountUser() > 0)
                    {
                        _databaseuserinfo.DeleteAccInfo();
                    }
                    //for org user
                    App.isORG_User = "";
                    // Setting MainPage replaces this RootPage. The login page is wrapped in a
                    // NavigationPage so it can push further pages.
                    Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new Login_Before());


                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }
            }
            else if (targetType == "EventSurvey")
            {
                try
                {
                    using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        App.Filtervalue = 0;
                        // EventSurveyPage, like ExhibitorSurvey further down, receives this
                        // RootPage instance as a constructor argument.
                        Detail = new NavigationPage(new EventSurveyPage(this))
                        {
                            BarTextColor = Color.Gray
                        };
                    }
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }
            }
            else if (targetType == "Home")
            {
                try
                {
                    using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        App.Filtervalue = 0;
                        Detail = new NavigationPage(new Home(App.Datestamnp))
                        {
                            BarTextColor = Color.Gray
                        };
                    }
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }
            }
            else if (targetType == "joinus")
            {
                IProgressDialog dialog = null;
                try
                {
                    // The dialog variable is declared outside the using so it can be set to null
                    // after the block. The using still disposes the dialog when the block ends,
                    // even if the pop throws.
                    using (dialog = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        App.Filtervalue = 0;
                        Detail = new NavigationPage(new JoinUs()) { BarTextColor = Color.Gray };
                        // After the detail is switched, the top modal page is popped from this
                        // page's navigation.
                        await this.Navigation.PopModalAsync();
                    }
                    dialog = null;
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                }
            }
            else if (targetType == "Session")
            {
                try
                {
                    using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        App.Filtervalue = 0;
                        // The Session item opens TIhomepage, the same page as the loadtype 1 start
                        // in LoadMenuAgain.
                        Detail = new NavigationPage(new TIhomepage())
                        {
                            BarTextColor = Color.Gray
                        };
                    }
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }
            }
            else if (targetType == "Exhibitors")
            {
                try
                {
                    using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        App.Filtervalue = 0;
                        // Exhibitor, AllPresenter and MySchedule are each opened with "0" as their
                        // argument from the menu.
                        Detail = new NavigationPage(new Exhibitor("0"))
                        {
                            BarTextColor = Color.Gray
                        };
                    }
                }

                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }
            }
            else if (targetType == "Presenters")
            {
                try
                {
                    using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        // The Presenters, Schedule, myinfo, contact and evaluation items leave
                        // App.Filtervalue as it is. Home, Session, Exhibitors, joinus and both
                        // survey items reset it to 0.
                        Detail = new NavigationPage(new AllPresenter("0"))
                        {
                            BarTextColor = Color.Gray
                        };
                    }
                }

                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }

            }
            else if (targetType == "Schedule")
            {
                try
                {
                    using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        Detail = new NavigationPage(new MySchedule("0"))
                        {
                            BarTextColor = Color.Gray
                        };
                    }
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }

            }
            else if (targetType == "myinfo")
            {
                try
                {
                    using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        // ShareMyInfo opens with "0" and an empty string.
                        Detail = new NavigationPage(new ShareMyInfo("0", ""))
                        {
                            BarTextColor = Color.Gray
                        };
                    }
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }

            }
            else if (targetType == "mycontact")
            {
                try
                {
                    using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        // Viewcontact takes a mode number: 1 here, 0 for sharedcontactdetail and
                        // the loadtype 5 start, and 2 for MyExhibitor.
                        Detail = new NavigationPage(new Viewcontact(1))
                        {
                            BarTextColor = Color.Gray
                        };
                    }
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }

            }
            else if (targetType == "ExhibitorSurvey")
            {
                try
                {
                    using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        App.Filtervalue = 0;
                        Detail = new NavigationPage(new ExhibitorSurvey(this))
                        {
                            BarTextColor = Color.Gray
                        };
                    }
                }

                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }
            }
            else if (targetType == "SessionEvaluationsReports")
            {
                try
                {
                    using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        Detail = new NavigationPage(new AllSessionEvaluations())
                        {
                            BarTextColor = Color.Gray
                        };
                    }
                }

                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }
            }
            else if (targetType == "refresh")
            {
                // The dialog is created outside any using and disposed in finally. It closes after
                // the whole refresh, including the success or warning alert, and also after a
                // caught exception.
                var dialog = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear);
                try
                {
                    // Each counter receives the row count returned by one download. A non-zero
                    // count is what lets that table's staging rows replace its live rows.
                    int DataIsActiveValueCheckFilterdata = 0;
                    int DataIsActiveValueCheckTopic = 0;
                    int DataIsActiveValueCheckType = 0;
                    int DataIsActiveValueCheckAudience = 0;
                    int DataIsActiveValueChecktheme = 0;
                    int DataIsActiveValueCheckpresenter_session_relativ = 0;
                    int DataIsActiveValueChecksession_main = 0;
                    int DataIsActiveValueCheckExhibitorSurvey = 0;
                    int DataIsActiveValueCheckPresenterSurvey = 0;
                    int DataIsActiveValueCheckMaterial = 0;
                    int DataIsActiveValueChecknpMyScheduleData = 0;
                    int DataIsActiveValueChecknpMyExhibitorData = 0;
                    int DataIsActiveValueCheckviewcontact = 0;
                    int DataIsActiveValueCheckViewContactExhibitor = 0;

                    bool reachable = false;
                    var connectionStatus = CrossConnectivity.Current.IsConnected ? "Connected" : "NoConnection";
                    if (connectionStatus == "Connected")
                    {
                        try
                        {
                            // A live connection alone is not enough; the server host must answer
                            // on port 80 within 5000 ms. If that check throws, reachable stays false
                            // and the "unable to connect" alert is shown.
                            reachable = await CrossConnectivity.Current.IsRemoteReachable("www.conference-portal.example", 80, 5000);
                        }
                        catch (Exception ex)
                        {
                            // Singleclick is reset here as well as at the end of NavigateTo.
                            Singleclick = 0;
                            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                        }

                        // Set to 0 before the upload steps. Several of those steps run only while
                        // it is 0, and the empty-list branches set it to 0 again.
                        App.IsActiveConnection = 0;
                        if (reachable)
                        {
                            #region   according to queue id download automaticaly new added data 

                            #region if org user then check is there any new data for notoification with event id only
                            //if 1-then org user mean automaticallly download 
                            if (App.isORG_User == "1" && !string.IsNullOrEmpty(App.EventID))
                            {
                                // Org users with an event id fetch the event's notifications with
                                // "0" and "exhibitor" as the other arguments. The returned count
                                // decides whether the copy below runs.
                                int localdata = await WebControl.Download_NotificationData_Updated(App.EventID, "0", "exhibitor");


                                //add notification
                                if (localdata != 0)
                                {
                                    var localdummynotification = _Database_Notification_Dummy.GetItemsFromNotification().ToList();
                                    if (localdummynotification.Count > 0)
                                    {

                                        foreach (Dummy_Notification _dummynotification in localdummynotification)
                                        {
                                            //if notification availavle then add in notification table
                                            if (_Database_Notification.GetCountByID(_dummynotification.id) > 0)
                                            {
                                                // An id already stored keeps its archived and
                                                // pre-archived values: both are read first, then the
                                                // row is deleted and reinserted with them. A new id
                                                // is inserted with 0 for both.
                                                int archived = _Database_Notification.GetIsarchived(_dummynotification.id);
                                                int isprearchived = _Database_Notification.GetIsPrearchived(_dummynotification.id);
                                                _Database_Notification.DeleteRecordByID(_dummynotification.id);
                                                _Database_Notification.InsertRecord(_dummynotification.id, archived, isprearchived);
                                            }
                                            else
                                            {
                                                _Database_Notification.InsertRecord(_dummynotification.id, 0, 0);
                                            }
                                        }
                                    }


                                    // The staging table is emptied only when the download returned
                                    // a non-zero count.
                                    _Database_Notification_Dummy.DeleteItem();


                                }

                            }
                            #endregion
                            #region if normal user then check is there any new data for notification with eventid and user id only
                            //if 0 -then normal user
                            if (!string.IsNullOrEmpty(App.EventID) && !string.IsNullOrEmpty(App.userInfo.userid))
                            {
                                // Runs for any user with a userid and an event id, org users
                                // included, so an org user can go through both notification paths
                                // in one refresh. Only ids not yet stored are inserted, with 0 and
                                // 0. Existing rows are left as they are.
                                int localdata = await WebControl.Download_NotificationData_Updated(App.EventID, "1542133626", App.userInfo.userid);



                                // add notification
                                if (localdata != 0)
                                {
                                    var localdummynotification = _Database_Notification_Dummy.GetItemsFromNotification().ToList();
                                    if (localdummynotification != null && localdummynotification.Count > 0)
                                    {
                                        foreach (Dummy_Notification _dummynotification in localdummynotification)
                                        {
                                            //if notification availavle then add in notification table
                                            if (_Database_Notification.GetCountByID(_dummynotification.id) <= 0)
                                            {
                                                _Database_Notification.InsertRecord(_dummynotification.id, 0, 0);
                                            }



                                        }
                                    }

                                    _Database_Notification_Dummy.DeleteItem();

                                }

                            }
                            #endregion
                            // share my info by exhibitors
                            ExhibitorsContactData contactdatalocal = new ExhibitorsContactData();
                            // The static flag keeps a second refresh from uploading scanned
                            // contacts while this loop runs. It is set back to 0 when the loop
                            // finishes, also when it throws.
                            if (App.syncexhibitorscannedconact == 0)
                            {
                                App.syncexhibitorscannedconact = 1;
                                try
                                {
                                    if (App.IsActiveConnection == 0)
                                    {

                                        // Rows not yet sent to the server, as chosen by
                                        // GetDataNotSynched.
                                        var datafrombase = contactdatalocal.GetDataNotSynched().ToList();
                                        if (datafrombase != null)
                                        {
                                            if (datafrombase.Count > 0)
                                            {

                                                foreach (var item in datafrombase)
                                                {
                                                    // A missing or "0" server id marks a contact the
                                                    // server has not seen. It is sent with "0" as its
                                                    // id, and on success the returned server id is
                                                    // written to the local row found by local_id. Any
                                                    // other row is resent with its own id and only
                                                    // flagged as synced.
                                                    if (string.IsNullOrEmpty(item.id) || item.id == "0")
                                                    {

                                                        shareexhibitorwithserver result = WebControl.shareMyinfowebWithExhibitor(item.Eventid, item.Exhibitorid.ToString(), item.user_id, item.comment, "0", item.created_at, item.staff_name);


                                                        // All three conditions are needed: a result, a
                                                        // result value of "true" and a non-empty id. Any
                                                        // other answer leaves the row unsynced for the next
                                                        // refresh.
                                                        if (result != null && result.return_OrgID.result == "true" && !string.IsNullOrEmpty(result.return_OrgID.id))
                                                        {
                                                            //update the row by setting is_sychnro data to 0 and aulo generatedid to server returned id
                                                            contactdatalocal.updateRecordIsSynched(result.return_OrgID.id, item.local_id, item.staff_name);
                                                        }


                                                    }
                                                    else
                                                    {
                                                        shareexhibitorwithserver result = WebControl.shareMyinfowebWithExhibitor(item.Eventid, item.Exhibitorid.ToString(), item.user_id, item.comment, item.id, item.created_at, item.staff_name);

                                                        if (result != null && result.return_OrgID.result == "true")
                                                        {
                                                            contactdatalocal.updaterecordandsetsynched(item.id);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    App.syncexhibitorscannedconact = 0;
                                }
                                catch (Exception ex)
                                {
                                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                                    App.syncexhibitorscannedconact = 0;
                                }
                            }
                            // These two run on every reachable refresh without an App flag, and
                            // any value they return is not examined.
                            WebControl.DownloadDisplaymessage(App.EventID);

                            WebControl.Themeservice_ForText_FromSync();



                            //AddRemove my Schedule data with from Web
                            if (App.MyscheduleVeriable == 0)
                            {
                                // The schedule upload is guarded by App.MyscheduleVeriable. The
                                // later download of the schedule uses a separate flag,
                                // MyScheduleDataVariable.
                                App.MyscheduleVeriable = 1;
                                List<Myscheduledata> data = _Database_myschedule.GetAddDataforSync();
                                myscheduledataApp = data.ToList();
                                if (myscheduledataApp.Count > 0)
                                {
                                    foreach (Myscheduledata _myscheduledata in myscheduledataApp)
                                    {
                                        // A row flagged as added is sent as an add; only when it
                                        // is not one is a remove flag checked. The local row is
                                        // updated only once the server accepted the call (error
                                        // "0"); otherwise it is sent again on the next refresh.
                                        if (_myscheduledata.AddTo == 1)
                                        {
                                            if (WebControl.AddRemoveMySchedule(_myscheduledata.Eventid, _myscheduledata.userid, _myscheduledata.sessionid)?.result?.error == "0")
                                                _Database_myschedule.UpdateRecordAddedSynched(_myscheduledata.sessionid, _myscheduledata.Eventid, _myscheduledata.userid);
                                        }
                                        else if (_myscheduledata.removeFrom == 1)
                                        {
                                            if (WebControl.RemoveFromMySchedule(_myscheduledata.Eventid, _myscheduledata.userid, _myscheduledata.sessionid)?.result?.error == "0")
                                                _Database_myschedule.removefrommyschedule(_myscheduledata.sessionid, _myscheduledata.Eventid, _myscheduledata.userid);
                                        }

                                    }
                                }
                                else
                                {
                                    // With nothing to upload, IsActiveConnection is set to 0, the
                                    // same value the refresh set before the uploads.
                                    App.IsActiveConnection = 0;
                                }
                                App.MyscheduleVeriable = 0;


                            }



                            //Custom Message Logic
                            if (App.SendCustomMessageVariable == 0)
                            {
                                // This step does not check IsActiveConnection, unlike the feedback
                                // and session status steps after it.
                                App.SendCustomMessageVariable = 1;
                                // A new helper replaces the one made in the constructor before the
                                // unsent messages are counted.
                                _databaseSendcustomemessage = new Sendmessagedata();
                                if (_databaseSendcustomemessage.GetCountNotSynched() > 0)
                                {
                                    var data = _databaseSendcustomemessage.getUnsendallmsg();

                                    var SendMessagelist = data.ToList();
                                    if (SendMessagelist != null)
                                    {
                                        if (SendMessagelist.Count() > 0)
                                        {
                                            foreach (Sendmessage _Sendmessage in SendMessagelist)
                                            {
                                                var result = WebControl.sendcustommessagetostaff(_Sendmessage.Event, _Sendmessage.Title, _Sendmessage.Userid, _Sendmessage.Description, _Sendmessage.session, _Sendmessage.emergency.ToString(), _Sendmessage.type, _Sendmessage.location);
                                                // Only error "0" marks the message as sent; any
                                                // other answer leaves it queued for the next
                                                // refresh.
                                                if (result.result.error == "0")
                                                {
                                                    _databaseSendcustomemessage.updateitem(_Sendmessage.Userid, _Sendmessage.session, _Sendmessage.Event, _Sendmessage.Title.Trim(), _Sendmessage.Description);
                                                }

                                            }


                                        }
                                    }
                                }
                                App.SendCustomMessageVariable = 0;
                            }

                            // Feedback form data 
                            if (App.FeedBackFormVeriable == 0)
                            {
                                // Feedback forms are read from a FeedBackFormData created for this
                                // pass, and each row is sent with its six answers.
                                App.FeedBackFormVeriable = 1;
                                if (App.IsActiveConnection == 0)
                                {
                                    var _feedbackFormData = new FeedBackFormData();
                                    var feedbackdata = _feedbackFormData.GetData();
                                    _lstFeedback = feedbackdata.ToList();
                                    if (_lstFeedback != null)
                                    {
                                        if (_lstFeedback.Count > 0)
                                        {
                                            foreach (FeedBack _feedbackdata in _lstFeedback)
                                            {
                                                //call api service
                                                var result = WebControl.SendFeedBack(_feedbackdata.Event_ID, _feedbackdata.session_ID, _feedbackdata.Q1, _feedbackdata.Q2, _feedbackdata.Q3, _feedbackdata.Q4, _feedbackdata.Q5, _feedbackdata.Q6, _feedbackdata.User_ID);
                                                // Accepted rows are marked with Update_Item. A
                                                // refused row is also marked unless its message
                                                // contains "error" in any case. So "Already
                                                // submitted" is marked and not sent again, while
                                                // "Error saving" stays pending for the next refresh.
                                                if (result.result.error == "0")
                                                {
                                                    // update item operation
                                                    _feedbackFormData.Update_Item(_feedbackdata.Event_ID, _feedbackdata.session_ID, _feedbackdata.User_ID);
                                                }
                                                else
                                                {
                                                    if (!result.result.message.ToLower().Contains("error"))
                                                    {
                                                        _feedbackFormData.Update_Item(_feedbackdata.Event_ID, _feedbackdata.session_ID, _feedbackdata.User_ID);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            App.IsActiveConnection = 0;
                                        }
                                    }
                                }
                                App.FeedBackFormVeriable = 0;
                            }
                            if (App.MyExhibitorVeriable == 0)
                            {
                                // Uploads pending changes to the user's exhibitor list in the same
                                // way as the schedule upload above. A row with AddTo 1 is posted
                                // as an add, otherwise a row with removeFrom 1 as a remove, and
                                // the local row changes only on error "0".
                                App.MyExhibitorVeriable = 1;
                                var data = _DatabaseMyExhibitorApp.GetAddDataforSync();
                                myExhibitordataApp = data.ToList();

                                if (myExhibitordataApp != null)
                                {
                                    if (myExhibitordataApp.Count > 0)
                                    {
                                        foreach (Myexhibitordata _myscheduledata in myExhibitordataApp)
                                        {

                                            if (_myscheduledata.AddTo == 1)
                                            {

                                                if (WebControl.AddRemoveMyExhibitor(_myscheduledata.Eventid, _myscheduledata.userid, _myscheduledata.exhibitor_id)?.result?.error == "0")
                                                    _DatabaseMyExhibitorApp.UpdateRecordAddedSynched(_myscheduledata.exhibitor_id, _myscheduledata.Eventid, _myscheduledata.userid);

                                            }
                                            else if (_myscheduledata.removeFrom == 1)
                                            {

                                                if (WebControl.RemoveFromMyExhibitor(_myscheduledata.Eventid, _myscheduledata.userid, _myscheduledata.exhibitor_id)?.result?.error == "0")
                                                    _DatabaseMyExhibitorApp.removefrommyexhibitor(_myscheduledata.exhibitor_id, _myscheduledata.Eventid, _myscheduledata.userid);

                                            }
                                        }
                                    }
                                    else
                                    {
                                        App.IsActiveConnection = 0;
                                    }
                                }
                                App.MyExhibitorVeriable = 0;

                            }
                            //add logic for Sync for CompanyResponseToServer
                            if (App.AdminreplyVariable == 0)
                            {
                                // Staff replies are uploaded regardless of IsActiveConnection.
                                // Every stored reply is sent once per pass, and this flag keeps a
                                // second refresh out of the loop meanwhile.
                                App.AdminreplyVariable = 1;
                                var data = database_Adminreplaytohost.getallhostmsgreply();
                                lstAdminreplytohost = data.ToList();
                                if (lstAdminreplytohost != null)
                                {
                                    if (lstAdminreplytohost.Count > 0)
                                    {
                                        foreach (Adminreplytohost _datahost in lstAdminreplytohost)
                                        {
                                            var result = WebControl.Staffreplymsg(_datahost.EventID, _datahost.User, _datahost.NotificationID);
                                            if (result.result.error == "0")
                                            {
                                                // if staff has not already Read this notification then                                                 
                                                database_Adminreplaytohost.Update_Item(_datahost.NotificationID);
                                            }
                                            else
                                            {
                                                // The exact text 'Another staff member already on
                                                // it.', after Trim, also marks the reply as handled,
                                                // so a request someone else already took is not
                                                // resent. Any other refusal leaves the reply
                                                // pending.
                                                if (result.result.message.Trim() == "Another staff member already on it.")
                                                {
                                                    database_Adminreplaytohost.Update_Item(_datahost.NotificationID);
                                                }
                                            }


                                        }
                                    }
                                    else
                                    {
                                        App.IsActiveConnection = 0;
                                    }
                                }
                                App.AdminreplyVariable = 0;
                            }








                            //add logic for Sync for Session Full Status


                            if (App.SessionStatusSessionFullVariable == 0)
                            {
                                // The four session status uploads that follow share one shape.
                                // Each reads the pending rows and sends each row, then calls
                                // Update_Item with its session on error "0" or when the message
                                // lacks "error". They differ only in the value sent.
                                App.SessionStatusSessionFullVariable = 1;
                                if (App.IsActiveConnection == 0)
                                {
                                    var _SessionFullData = new SessionStatusSessionFullData();

                                    var feedbackdata = _SessionFullData.GetData();
                                    _lstsessionfullstatus = feedbackdata.ToList();
                                    if (_lstsessionfullstatus != null)
                                    {
                                        if (_lstsessionfullstatus.Count > 0)
                                        {
                                            foreach (SessionIsSessionFullStatus _feedbackdata in _lstsessionfullstatus)
                                            {
                                                //call api service
                                                var result = WebControl.SendsessionFullStatus(_feedbackdata.IsFull, _feedbackdata.session, _feedbackdata.HostName, _feedbackdata.Room);
                                                if (result.result.error == "0")
                                                {
                                                    // update item operation
                                                    _SessionFullData.Update_Item(_feedbackdata.session);
                                                }
                                                else
                                                {
                                                    if (!result.result.message.ToLower().Contains("error"))
                                                    {
                                                        // update item operation
                                                        _SessionFullData.Update_Item(_feedbackdata.session);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            App.IsActiveConnection = 0;
                                        }
                                    }
                                }
                                App.SessionStatusSessionFullVariable = 0;
                            }


                            //end add logic for Sync for Session Full Status

                            //add logic for Sync for Session Temprature

                            if (App.SessionStatusTempratureVariable == 0)
                            {
                                // Sends the Temprature value together with session, host name and
                                // room.
                                App.SessionStatusTempratureVariable = 1;
                                if (App.IsActiveConnection == 0)
                                {
                                    var _SessionFullData = new SessionStatusTempratureData();

                                    var feedbackdata = _SessionFullData.GetData();
                                    _lstsessiontempstatus = feedbackdata.ToList();
                                    if (_lstsessiontempstatus != null)
                                    {

                                        if (_lstsessiontempstatus.Count > 0)
                                        {
                                            foreach (SessionTempratureStatus _feedbackdata in _lstsessiontempstatus)
                                            {
                                                //call api service
                                                var result = WebControl.SendTempratureStatus(_feedbackdata.Temprature, _feedbackdata.session, _feedbackdata.HostName, _feedbackdata.Room);
                                                if (result.result.error == "0")
                                                {
                                                    // update item operation
                                                    _SessionFullData.Update_Item(_feedbackdata.session);
                                                }
                                                else
                                                {
                                                    if (!result.result.message.ToLower().Contains("error"))
                                                    {
                                                        // update item operation
                                                        _SessionFullData.Update_Item(_feedbackdata.session);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            App.IsActiveConnection = 0;
                                        }
                                    }
                                }
                                App.SessionStatusTempratureVariable = 0;
                            }

                            //end add logic for Sync for Session Temprature


                            //add logic for Sync for Session Presenter Arrived

                            if (App.SessionStatusPresenterArrivedVariable == 0)
                            {
                                // Sends the PresenterArrived value together with session, host
                                // name and room.
                                App.SessionStatusPresenterArrivedVariable = 1;
                                if (App.IsActiveConnection == 0)
                                {
                                    var _SessionFullData = new SessionStatusPresenterArrivedData();
                                    var feedbackdata = _SessionFullData.GetData();
                                    _lstsessionpresenterstatus = feedbackdata.ToList();
                                    if (_lstsessionpresenterstatus != null)
                                    {
                                        if (_lstsessionpresenterstatus.Count > 0)
                                        {
                                            foreach (SessionPresenterarrivedStatus _feedbackdata in _lstsessionpresenterstatus)
                                            {
                                                //call api service
                                                var result = WebControl.SendPresenterArrivedStatus(_feedbackdata.PresenterArrived, _feedbackdata.session, _feedbackdata.HostName, _feedbackdata.Room);
                                                if (result.result.error == "0")
                                                {
                                                    // update item operation
                                                    _SessionFullData.Update_Item(_feedbackdata.session);
                                                }
                                                else
                                                {
                                                    if (!result.result.message.ToLower().Contains("error"))
                                                    {
                                                        // update item operation
                                                        _SessionFullData.Update_Item(_feedbackdata.session);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            App.IsActiveConnection = 0;
                                        }
                                    }
                                }
                                App.SessionStatusPresenterArrivedVariable = 0;

                            }

                            //end add logic for Sync for Session Presenter Arrived

                            //add logic for Sync for Session Host Arrived
                            if (App.SessionStatusHostArrivedVariable == 0)
                            {
                                // Sends the row's Datestamp as the host-arrived value.
                                App.SessionStatusHostArrivedVariable = 1;
                                if (App.IsActiveConnection == 0)
                                {
                                    var _SessionFullData = new SessionStatusHostArrivedData();

                                    var feedbackdata = _SessionFullData.GetData();
                                    _lstsessionhoststatus = feedbackdata.ToList();
                                    if (_lstsessionhoststatus != null)
                                    {
                                        if (_lstsessionhoststatus.Count > 0)
                                        {
                                            foreach (SessionHostarrivedStatus _feedbackdata in _lstsessionhoststatus)
                                            {
                                                //call api service
                                                var result = WebControl.SendHostArrivedStatus(_feedbackdata.Datestamp, _feedbackdata.session, _feedbackdata.HostName, _feedbackdata.Room);
                                                if (result.result.error == "0")
                                                {
                                                    // update item operation
                                                    _SessionFullData.Update_Item(_feedbackdata.session);
                                                }
                                                else
                                                {
                                                    if (!result.result.message.ToLower().Contains("error"))
                                                    {
                                                        // update item operation
                                                        _SessionFullData.Update_Item(_feedbackdata.session);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            App.IsActiveConnection = 0;
                                        }
                                    }
                                }
                                App.SessionStatusHostArrivedVariable = 0;
                            }

                            // end add logic for Sync for Session Host Arrived

                            //add logic for session survey Sync 
                            if (App.SessionSurveyVariable == 0)
                            {
                                // Session surveys are marked with UpdateData(session, user, event)
                                // only on error "0". Unlike the status uploads, a refusal with any
                                // message keeps the row for the next refresh.
                                App.SessionSurveyVariable = 1;
                                if (App.IsActiveConnection == 0)
                                {

                                    var data = _DatabaseSessionSurveyApp.GetDataForSynch();
                                    _lstSessionsurveyApp = data.ToList();
                                    if (_lstSessionsurveyApp != null)
                                    {
                                        if (_lstSessionsurveyApp.Count > 0)
                                        {
                                            foreach (SessionSurvey _dataforsync in _lstSessionsurveyApp)
                                            {
                                                //result return from web service
                                                var result = WebControl.SubmitSessionSurvey(_dataforsync.Event_ID, _dataforsync.Q1A, _dataforsync.Q1B, _dataforsync.Q1C, _dataforsync.Q1D, _dataforsync.Q2, _dataforsync.Q3, _dataforsync.Q4, _dataforsync.Q5, _dataforsync.session_ID, _dataforsync.User_ID);

                                                if (result.result.error == "0")
                                                {
                                                    _DatabaseSessionSurveyApp.UpdateData(_dataforsync.session_ID, _dataforsync.User_ID, _dataforsync.Event_ID);
                                                }



                                            }
                                        }
                                        else
                                        {
                                            App.IsActiveConnection = 0;
                                        }

                                    }
                                }
                                App.SessionSurveyVariable = 0;

                            }

                            //add logic for Sync for ShareMyInfo

                            if (App.ShareMyInfoModelVariable == 0)
                            {
                                // Share-my-info rows are sent only when the event, presenter,
                                // session and user ids are all non-empty. Other rows are skipped
                                // on each pass and stay pending. The call returns a bool, and true
                                // marks the row by event, user and presenter.
                                App.ShareMyInfoModelVariable = 1;
                                if (App.IsActiveConnection == 0)
                                {

                                    var data = _dataabaseSharemyInfoApp.GetItemsForSynch();
                                    lstShareMyInfoApp = data.ToList();
                                    if (lstShareMyInfoApp != null)
                                    {
                                        if (lstShareMyInfoApp.Count > 0)
                                        {
                                            foreach (ShareMyInfoModel _dataforsync in lstShareMyInfoApp)
                                            {

                                                if (!string.IsNullOrEmpty(_dataforsync.Eventid) && !string.IsNullOrEmpty(_dataforsync.presenterid) && !string.IsNullOrEmpty(_dataforsync.sessionid) && !string.IsNullOrEmpty(_dataforsync.Userid))
                                                {
                                                    var result = WebControl.shareMyinfowebWithPresenter(_dataforsync.Eventid, _dataforsync.presenterid, _dataforsync.sessionid, _dataforsync.Userid, _dataforsync.Comment);
                                                    if (result)
                                                    {
                                                        //  result return from web service
                                                        _dataabaseSharemyInfoApp.UpdatePresenterItem(_dataforsync.Eventid, _dataforsync.Userid, _dataforsync.presenterid);
                                                    }
                                                }


                                            }
                                        }
                                    }
                                }
                                App.ShareMyInfoModelVariable = 0;
                            }

                            //Exhibitor Survey 
                            if (App.ExhibitorSurveyVariable == 0)
                            {
                                App.ExhibitorSurveyVariable = 1;
                                if (App.IsActiveConnection == 0)
                                {
                                    var data = _DatabaseExhibitorSurveyApp.GetDataforSync();
                                    lstExhibitorsurveyApp = data.ToList();
                                    if (lstExhibitorsurveyApp != null)
                                    {
                                        if (lstExhibitorsurveyApp.Count > 0)
                                        {
                                            foreach (ExhibitorSurvey_model _dataforsync in lstExhibitorsurveyApp)
                                            {

                                                CheckEventSurveyCount check = WebControl.CheckExhibitorSurveyCount(_dataforsync.Event_ID, _dataforsync.User_ID);
                                                // The server is asked first whether this user
                                                // already has a survey for the event. Status "0"
                                                // sends the survey and marks it on error "0". Any
                                                // other status marks the local row without sending,
                                                // so a survey the server already has is not sent
                                                // twice. A submit that throws is logged, and the row
                                                // stays pending.
                                                if (check.result.status == "0")//result return from web service
                                                {
                                                    try
                                                    {
                                                        EventSurveyStatus result = WebControl.SubmitExhibitorSurvey(_dataforsync.Event_ID, _dataforsync.Q1A, _dataforsync.Q1B, _dataforsync.Q1C, _dataforsync.Q1D, _dataforsync.Q1E, _dataforsync.Q1F,
                                                            _dataforsync.Q1G, _dataforsync.Q1H, _dataforsync.Q1I, _dataforsync.Q1J, _dataforsync.Q1K, _dataforsync.Q2A, _dataforsync.Q2B, _dataforsync.Q2C, _dataforsync.Q2D, _dataforsync.Q2E,
                                                            _dataforsync.Q2F, _dataforsync.Q2G, _dataforsync.Q3A, _dataforsync.Q3B, _dataforsync.Q3C, _dataforsync.Q4A, _dataforsync.Q4B, _dataforsync.Q4C, _dataforsync.Q5, _dataforsync.User_ID);
                                                        if (result.result.error == "0" && result.result.error != null)
                                                        {
                                                            _DatabaseExhibitorSurveyApp.UpdateData(_dataforsync.User_ID, _dataforsync.Event_ID);
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                                                    }
                                                }
                                                else
                                                {
                                                    _DatabaseExhibitorSurveyApp.UpdateData(_dataforsync.User_ID, _dataforsync.Event_ID);
                                                }

                                            }
                                        }
                                    }
                                }
                                App.ExhibitorSurveyVariable = 0;
                            }

                            //Event Survey 
                            if (App.EventSurveyVariable == 0)
                            {
                                // Event surveys follow the exhibitor survey steps exactly, using
                                // CheckEventSurveyCount and SubmitEventSurvey. In this call Q5 is
                                // passed after User_ID.
                                App.EventSurveyVariable = 1;
                                if (App.IsActiveConnection == 0)
                                {
                                    var data = _DatabaseEveentSurveyApp.GetDataforSync();
                                    lstEventsurveyApp = data.ToList();
                                    if (lstEventsurveyApp != null)
                                    {
                                        if (lstEventsurveyApp.Count > 0)
                                        {
                                            foreach (EventSurvey _dataforsync in lstEventsurveyApp)
                                            {

                                                CheckEventSurveyCount check = WebControl.CheckEventSurveyCount(_dataforsync.Event_ID, _dataforsync.User_ID);
                                                if (check.result.status == "0")//result return from web service
                                                {
                                                    try
                                                    {
                                                        EventSurveyStatus result = WebControl.SubmitEventSurvey(_dataforsync.Event_ID, _dataforsync.Q1A, _dataforsync.Q1B, _dataforsync.Q1C, _dataforsync.Q1D, _dataforsync.Q1E, _dataforsync.Q1F,
                                                            _dataforsync.Q1G, _dataforsync.Q1H, _dataforsync.Q1I, _dataforsync.Q1J, _dataforsync.Q2, _dataforsync.Q3A, _dataforsync.Q3B, _dataforsync.Q3C, _dataforsync.Q3D, _dataforsync.Q4, _dataforsync.User_ID, _dataforsync.Q5);
                                                        if (result.result.error == "0" && result.result.error != null)
                                                        {
                                                            _DatabaseEveentSurveyApp.UpdateData(_dataforsync.User_ID, _dataforsync.Event_ID);
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                                                    }
                                                }
                                                else
                                                {
                                                    _DatabaseEveentSurveyApp.UpdateData(_dataforsync.User_ID, _dataforsync.Event_ID);
                                                }


                                            }
                                        }
                                    }
                                }
                                App.EventSurveyVariable = 0;
                            }

                            #endregion


                            if (App.Download_HostDataVariable == 0)
                            {
                                // Host data is downloaded only for a signed-in user with an event
                                // id, and its result is not used here.
                                App.Download_HostDataVariable = 1;
                                if (App.IsActiveConnection == 0)
                                {
                                    if (!string.IsNullOrEmpty(App.userInfo.userid) && !string.IsNullOrEmpty(App.EventID))
                                    {
                                        await WebControl.Download_HostData();
                                    }
                                }
                                App.Download_HostDataVariable = 0;
                            }

                            //Session Full  Flag validation
                            if (App.Download_sessionFullListVariable == 0)
                            {
                                // The session-full list needs only an event id and is awaited
                                // before the master table downloads start.
                                App.Download_sessionFullListVariable = 1;
                                if (App.IsActiveConnection == 0)
                                {
                                    if (!string.IsNullOrEmpty(App.EventID))
                                    {
                                        await WebControl.Download_sessionFullList();
                                    }
                                }
                                App.Download_sessionFullListVariable = 0;

                            }



                            //evaluation report
                            if (!string.IsNullOrEmpty(App.EventID) && !string.IsNullOrEmpty(App.userInfo.presenter_id) && App.userInfo.presenter_id != "0")
                            {
                                // Runs without an App flag, for users whose presenter id is set
                                // and not "0".
                                await WebControl.Download_evaluation_report(App.EventID, App.userInfo.presenter_id);
                            }

                            #region  download all from web

                            // The download steps all follow this shape, keyed by a table name in
                            // _databaseSync. Each clears an old not-synced row, inserts a fresh
                            // row with 0, downloads into the staging table and then fetches a new
                            // server datestamp. With a non-zero count and a non-empty stamp, the
                            // live table is emptied, the staging rows are moved in, staging is
                            // emptied and the row is marked synced with the stamp. Otherwise the
                            // row is marked not synced, staging is emptied and the live rows are
                            // left as they were.
                            if (App.exhibitors_sponsors_mansterVariable == 0)
                            {
                                App.exhibitors_sponsors_mansterVariable = 1;
                                // GetCountByTableIsNotSync decides whether the earlier bookkeeping
                                // row for this name is deleted before InsertData adds one with 0
                                // and an empty stamp.
                                int count1 = _databaseSync.GetCountByTableIsNotSync("Exhibitor_sponsors_Dummy");
                                if (count1 > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("Exhibitor_sponsors_Dummy");
                                }
                                _databaseSync.InsertData("Exhibitor_sponsors_Dummy", 0, "");

                                if (!string.IsNullOrEmpty(App.EventID))
                                {
                                    int measch = await WebControl.Download_exhibitors_sponsors_manster(App.EventID);
                                    DataIsActiveValueCheckExhibitorSurvey = measch;

                                    // The stamp that gets recorded is taken after the download has
                                    // finished.
                                    string measvalue = await WebControl.DownloadServerDatestamp();

                                    if (DataIsActiveValueCheckExhibitorSurvey != 0 && !string.IsNullOrEmpty(measvalue))
                                    {
                                        // The order matters: the live rows are deleted before Move
                                        // copies the staging rows in, and staging is cleared only
                                        // after that move.
                                        _Database_Exhibitor_sponsors.DeleteItem();
                                        _Database_Exhibitor_sponsors_Dummy.Move_exhibitors_sponsors_Data();
                                        _Database_Exhibitor_sponsors_Dummy.DeleteItem();
                                        _databaseSync.UpdateDataToSync("Exhibitor_sponsors_Dummy", measvalue.ToString());
                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("Exhibitor_sponsors_Dummy", "");

                                        _Database_Exhibitor_sponsors_Dummy.DeleteItem();
                                    }
                                }
                                App.exhibitors_sponsors_mansterVariable = 0;
                            }
                            if (App.presenter_mainVariable == 0)
                            {
                                // Presenters use the PresenterMain_Dummy bookkeeping name and
                                // Move_Presenter_Main_Data, with the same steps.
                                App.presenter_mainVariable = 1;
                                int count1 = _databaseSync.GetCountByTableIsNotSync("PresenterMain_Dummy");
                                if (count1 > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("PresenterMain_Dummy");
                                }
                                _databaseSync.InsertData("PresenterMain_Dummy", 0, "");

                                if (!string.IsNullOrEmpty(App.EventID))
                                {
                                    int measch = await WebControl.Download_presenter_main(App.EventID);
                                    DataIsActiveValueCheckPresenterSurvey = measch;

                                    string measvalue = await WebControl.DownloadServerDatestamp();

                                    if (DataIsActiveValueCheckPresenterSurvey != 0 && !string.IsNullOrEmpty(measvalue))
                                    {
                                        _Database_PresenterMain.DeleteItem();
                                        _Database_PresenterMain_Dummy.Move_Presenter_Main_Data();
                                        _Database_PresenterMain_Dummy.DeleteItem();
                                        _databaseSync.UpdateDataToSync("PresenterMain_Dummy", measvalue.ToString());
                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("PresenterMain_Dummy", "");

                                        _Database_PresenterMain_Dummy.DeleteItem();
                                    }
                                }
                                App.presenter_mainVariable = 0;
                            }

                            if (App.materials_handouts_masterVariable == 0)
                            {
                                // Materials and handouts use Material_Dummy and
                                // Move_material_Handouts_Data, with the same steps.
                                App.materials_handouts_masterVariable = 1;
                                int count1 = _databaseSync.GetCountByTableIsNotSync("Material_Dummy");
                                if (count1 > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("Material_Dummy");
                                }
                                _databaseSync.InsertData("Material_Dummy", 0, "");
                                if (!string.IsNullOrEmpty(App.EventID))
                                {
                                    int measch = await WebControl.Download_Material_Handout_Master(App.EventID);


                                    DataIsActiveValueCheckMaterial = measch;

                                    string measvalue = await WebControl.DownloadServerDatestamp();

                                    if (DataIsActiveValueCheckMaterial != 0 && !string.IsNullOrEmpty(measvalue))
                                    {
                                        _Database_Material.DeleteItem();
                                        _Database_Material_Dummy.Move_material_Handouts_Data();
                                        _Database_Material_Dummy.DeleteItem();
                                        _databaseSync.UpdateDataToSync("Material_Dummy", measvalue.ToString());
                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("Material_Dummy", "");

                                        _Database_Material_Dummy.DeleteItem();
                                    }


                                }
                                App.materials_handouts_masterVariable = 0;
                            }

                            if (App.session_mainVariable == 0)
                            {
                                // Sessions use sessionMain_Dummy. After a successful move, the
                                // cached session lists on App are rebuilt as well.
                                App.session_mainVariable = 1;
                                int count1 = _databaseSync.GetCountByTableIsNotSync("sessionMain_Dummy");
                                if (count1 > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("sessionMain_Dummy");
                                }
                                _databaseSync.InsertData("sessionMain_Dummy", 0, "");
                                if (!string.IsNullOrEmpty(App.EventID))
                                {
                                    int measch = await WebControl.DownloadSession_main_Local(App.EventID);

                                    DataIsActiveValueChecksession_main = measch;

                                    string measvalue = await WebControl.DownloadServerDatestamp();
                                    if (DataIsActiveValueChecksession_main != 0 && !string.IsNullOrEmpty(measvalue))
                                    {
                                        _Database_sessionMain.DeleteItem();
                                        _Database_sessionMain_Dummy.Move_session_Main_Data();
                                        _Database_sessionMain_Dummy.DeleteItem();
                                        _databaseSync.UpdateDataToSync("sessionMain_Dummy", measvalue.ToString());


                                        // App._listAllEventDataByDate and
                                        // App._listAllEventDataByRoom are cleared and refilled
                                        // from local event data, so they match the sessions just
                                        // moved in.
                                        App._listAllEventDataByDate = null;
                                        App._listAllEventDataByRoom = null;
                                        var _item = new EventDatafromLocal();
                                        App._listAllEventDataByDate = new List<EventData>(_item.GetAlltemsByDateOneTime());
                                        App._listAllEventDataByRoom = new List<EventData>(_item.GetAlltemsByRoomOneTime());



                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("sessionMain_Dummy", "");

                                        _Database_sessionMain_Dummy.DeleteItem();
                                    }
                                }
                                App.session_mainVariable = 0;
                            }
                            if (App.presenter_session_relativVariable == 0)
                            {
                                // Presenter-session links use P_S_relative_Dummy and need only an
                                // event id.
                                App.presenter_session_relativVariable = 1;
                                int count1 = _databaseSync.GetCountByTableIsNotSync("P_S_relative_Dummy");
                                if (count1 > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("P_S_relative_Dummy");
                                }
                                _databaseSync.InsertData("P_S_relative_Dummy", 0, "");
                                if (!string.IsNullOrEmpty(App.EventID))
                                {
                                    int measch = await WebControl.Downloadpresenter_session_relativ_Local(App.EventID);

                                    DataIsActiveValueCheckpresenter_session_relativ = measch;

                                    string measvalue = await WebControl.DownloadServerDatestamp();

                                    if (DataIsActiveValueCheckpresenter_session_relativ != 0 && !string.IsNullOrEmpty(measvalue))
                                    {
                                        _Database_P_S_relative.DeleteItem();
                                        _Database_P_S_relative_Dummy.Move_Presenter_session_relative_Data();
                                        _Database_P_S_relative_Dummy.DeleteItem();
                                        _databaseSync.UpdateDataToSync("P_S_relative_Dummy", measvalue.ToString());


                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("P_S_relative_Dummy", "");

                                        _Database_P_S_relative_Dummy.DeleteItem();
                                    }
                                }

                                App.presenter_session_relativVariable = 0;
                            }
                            if (App.MyScheduleDataVariable == 0)
                            {
                                // The schedule download needs a user id as well as an event id.
                                App.MyScheduleDataVariable = 1;
                                int count1 = _databaseSync.GetCountByTableIsNotSync("myschedule_Dummy");
                                if (count1 > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("myschedule_Dummy");
                                }
                                _databaseSync.InsertData("myschedule_Dummy", 0, "");
                                if (!string.IsNullOrEmpty(App.EventID) && !string.IsNullOrEmpty(App.userInfo.userid))
                                {
                                    int measch = await WebControl.GetMyScheduleData(App.EventID, App.userInfo.userid);

                                    DataIsActiveValueChecknpMyScheduleData = measch;

                                    string measvalue = await WebControl.DownloadServerDatestamp();


                                    // Unlike the other steps, only the count is tested. An empty
                                    // datestamp still lets the rebuild run, and
                                    // measvalue?.ToString() passes null on to UpdateDataToSync
                                    // when the stamp is null.
                                    if (DataIsActiveValueChecknpMyScheduleData != 0)
                                    {


                                        // The live schedule is rebuilt row by row rather than
                                        // moved. Each staged session is inserted with
                                        // insertintomyschedule, using the fixed values 1, 0, 1 and
                                        // the row's own event and user id.
                                        _Database_myschedule.DeleteItem();


                                        var emp = _Database_myschedule_Dummy.GetItems().ToList();

                                        if (emp.Count > 0)
                                        {

                                            foreach (Dummy_MyScheduleData _dummyData in emp)
                                            {

                                                _Database_myschedule.insertintomyschedule(_dummyData.sessionid, 1, 0, 1, _dummyData.Eventid, _dummyData.userid);

                                            }
                                        }

                                        _Database_myschedule_Dummy.DeleteItem();

                                        _databaseSync.UpdateDataToSync("myschedule_Dummy", measvalue?.ToString());
                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("myschedule_Dummy", "");

                                        _Database_myschedule_Dummy.DeleteItem();
                                    }

                                }

                                App.MyScheduleDataVariable = 0;
                            }

                            //my exhibitor
                            if (App.MyExhibitorDataVariable == 0)
                            {
                                // Same rebuild as the schedule, here for the exhibitor list. It
                                // also requires a non-empty stamp and inserts with
                                // insertintomyexhibitor.
                                App.MyExhibitorDataVariable = 1;
                                int count1 = _databaseSync.GetCountByTableIsNotSync("myexhibitor_Dummy");
                                if (count1 > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("myexhibitor_Dummy");
                                }
                                _databaseSync.InsertData("myexhibitor_Dummy", 0, "");
                                if (!string.IsNullOrEmpty(App.EventID) && !string.IsNullOrEmpty(App.userInfo.userid))
                                {
                                    int measch = await WebControl.GetMyExhibitorData(App.EventID, App.userInfo.userid);

                                    DataIsActiveValueChecknpMyExhibitorData = measch;

                                    string measvalue = await WebControl.DownloadServerDatestamp();


                                    if (DataIsActiveValueChecknpMyExhibitorData != 0 && !string.IsNullOrEmpty(measvalue))
                                    {


                                        _DatabaseMyExhibitorApp.DeleteItem();


                                        var emp = _Database_MyExhibitor_Dummy.GetItems().ToList();

                                        if (emp.Count > 0)
                                        {

                                            foreach (Dummy_MyExhibitorData _dummyData in emp)
                                            {

                                                _DatabaseMyExhibitorApp.insertintomyexhibitor(_dummyData.exhibitor_id, 1, 0, 1, _dummyData.Eventid, _dummyData.userid);

                                            }
                                        }

                                        _Database_MyExhibitor_Dummy.DeleteItem();

                                        _databaseSync.UpdateDataToSync("myexhibitor_Dummy", measvalue.ToString());
                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("myexhibitor_Dummy", "");

                                        _Database_MyExhibitor_Dummy.DeleteItem();
                                    }

                                }

                                App.MyExhibitorDataVariable = 0;
                            }

                            if (App.FilterdataVariable == 0)
                            {
                                // Filter data uses Filterdata_Dummy and Move_Filter_Data_From_Web.
                                App.FilterdataVariable = 1;

                                int count1 = _databaseSync.GetCountByTableIsNotSync("Filterdata_Dummy");
                                if (count1 > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("Filterdata_Dummy");
                                }
                                _databaseSync.InsertData("Filterdata_Dummy", 0, "");

                                if (!string.IsNullOrEmpty(App.EventID))
                                {
                                    int measch = await WebControl.Download_FilterData(App.EventID);

                                    DataIsActiveValueCheckFilterdata = measch;

                                    string measvalue = await WebControl.DownloadServerDatestamp();


                                    if (DataIsActiveValueCheckFilterdata != 0 && !string.IsNullOrEmpty(measvalue))
                                    {


                                        _Database_Filterdata.DeleteItem();
                                        _Database_Filterdata_Dummy.Move_Filter_Data_From_Web();

                                        _Database_Filterdata_Dummy.DeleteItem();

                                        _databaseSync.UpdateDataToSync("Filterdata_Dummy", measvalue.ToString());
                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("Filterdata_Dummy", "");

                                        _Database_Filterdata_Dummy.DeleteItem();
                                    }
                                }

                                App.FilterdataVariable = 0;
                            }

                            if (App.Session_topics_master_LocalVariable == 0)
                            {
                                // Topics here, and types and audiences below, each use their own
                                // bookkeeping name and Move method; the steps are otherwise the
                                // same.
                                App.Session_topics_master_LocalVariable = 1;
                                int count1 = _databaseSync.GetCountByTableIsNotSync("Topic_Dummy");
                                if (count1 > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("Topic_Dummy");
                                }
                                _databaseSync.InsertData("Topic_Dummy", 0, "");

                                if (!string.IsNullOrEmpty(App.EventID))
                                {
                                    int measch = await WebControl.DownloadSession_topics_master_Local(App.EventID);


                                    DataIsActiveValueCheckTopic = measch;

                                    string measvalue = await WebControl.DownloadServerDatestamp();


                                    if (DataIsActiveValueCheckTopic != 0 && !string.IsNullOrEmpty(measvalue))
                                    {


                                        _Database_Topic.DeleteItem();
                                        _Database_Topic_Dummy.Move_Topic_Data();

                                        _Database_Topic_Dummy.DeleteItem();

                                        _databaseSync.UpdateDataToSync("Topic_Dummy", measvalue.ToString());
                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("Topic_Dummy", "");

                                        _Database_Topic_Dummy.DeleteItem();
                                    }
                                }
                                App.Session_topics_master_LocalVariable = 0;

                            }

                            if (App.Session_types_master_LocalVariable == 0)
                            {
                                App.Session_types_master_LocalVariable = 1;
                                int count1 = _databaseSync.GetCountByTableIsNotSync("type_Dummy");
                                if (count1 > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("type_Dummy");
                                }
                                _databaseSync.InsertData("type_Dummy", 0, "");

                                if (!string.IsNullOrEmpty(App.EventID))
                                {
                                    int measch = await WebControl.DownloadSession_types_master_Local(App.EventID);

                                    DataIsActiveValueCheckType = measch;

                                    string measvalue = await WebControl.DownloadServerDatestamp();


                                    if (DataIsActiveValueCheckType != 0 && !string.IsNullOrEmpty(measvalue))
                                    {


                                        _Database_type.DeleteItem();
                                        _Database_type_Dummy.Move_Type_Data();

                                        _Database_type_Dummy.DeleteItem();

                                        _databaseSync.UpdateDataToSync("type_Dummy", measvalue.ToString());
                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("type_Dummy", "");

                                        _Database_type_Dummy.DeleteItem();
                                    }


                                }
                                App.Session_types_master_LocalVariable = 0;

                            }


                            if (App.Session_audience_master_LocalVariable == 0)
                            {
                                App.Session_audience_master_LocalVariable = 1;
                                int count1 = _databaseSync.GetCountByTableIsNotSync("audience_Dummy");
                                if (count1 > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("audience_Dummy");
                                }
                                _databaseSync.InsertData("audience_Dummy", 0, "");
                                if (!string.IsNullOrEmpty(App.EventID))
                                {
                                    int measch = await WebControl.DownloadSession_audience_master_Local(App.EventID);

                                    DataIsActiveValueCheckAudience = measch;

                                    string measvalue = await WebControl.DownloadServerDatestamp();


                                    if (DataIsActiveValueCheckAudience != 0 && !string.IsNullOrEmpty(measvalue))
                                    {


                                        _Database_audience.DeleteItem();
                                        _Database_audience_Dummy.Move_Audinence_Data();

                                        _Database_audience_Dummy.DeleteItem();

                                        _databaseSync.UpdateDataToSync("audience_Dummy", measvalue.ToString());
                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("audience_Dummy", "");

                                        _Database_audience_Dummy.DeleteItem();
                                    }
                                }



                                App.Session_audience_master_LocalVariable = 0;
                            }
                            if (App.Session_theme_master_LocalVariable == 0)
                            {
                                // Themes have an extra else for a missing event id, which marks
                                // theme_Dummy not synced and empties staging. The other steps
                                // leave their new row at 0 in that case.
                                App.Session_theme_master_LocalVariable = 1;

                                int count1 = _databaseSync.GetCountByTableIsNotSync("theme_Dummy");
                                if (count1 > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("theme_Dummy");
                                }
                                _databaseSync.InsertData("theme_Dummy", 0, "");

                                if (!string.IsNullOrEmpty(App.EventID))
                                {
                                    int measch = await WebControl.DownloadSession_theme_master_Local(App.EventID);

                                    DataIsActiveValueChecktheme = measch;

                                    string measvalue = await WebControl.DownloadServerDatestamp();


                                    if (DataIsActiveValueChecktheme != 0 && !string.IsNullOrEmpty(measvalue))
                                    {
                                        _Database_theme.DeleteItem();
                                        _Database_theme_Dummy.Move_Theme_Data();

                                        _Database_theme_Dummy.DeleteItem();

                                        _databaseSync.UpdateDataToSync("theme_Dummy", measvalue.ToString());
                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("theme_Dummy", "");

                                        _Database_theme_Dummy.DeleteItem();
                                    }


                                }
                                else
                                {
                                    _databaseSync.UpdateDataToNotSync("theme_Dummy", "");

                                    _Database_theme_Dummy.DeleteItem();
                                }
                                App.Session_theme_master_LocalVariable = 0;
                            }
                            //Contacts
                            if (App.presenter_view_contact == 0)
                            {
                                // Presenter contacts use helpers created for this pass and set to
                                // null after it, with PresenterViewContact as the bookkeeping
                                // name.
                                App.presenter_view_contact = 1;
                                var _Database_presenter_Dummy = new Dummy_Presenterconatcts_Data();
                                var _database = new PresenterconatctsData();
                                int count = _databaseSync.GetCountByTableIsNotSync("PresenterViewContact");
                                if (count > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("PresenterViewContact");
                                }
                                _databaseSync.InsertData("PresenterViewContact", 0, "");

                                // Runs only for a presenter: the event id is set, presenter_id is
                                // non-empty and not "0", and is_presenter is exactly "yes". Anyone
                                // else gets the not-synced mark and an emptied staging table.
                                if (!string.IsNullOrEmpty(App.EventID) && App.userInfo.presenter_id != "0" && !string.IsNullOrEmpty(App.userInfo.presenter_id) && App.userInfo.is_presenter == "yes")
                                {
                                    int measch = await WebControl.Download_PresenterViewContact(App.EventID, App.userInfo.presenter_id);

                                    DataIsActiveValueCheckviewcontact = measch;

                                    string measvalue = await WebControl.DownloadServerDatestamp();


                                    if (DataIsActiveValueCheckviewcontact != 0 && !string.IsNullOrEmpty(measvalue))
                                    {
                                        // DeleteItem is given the presenter id, and then the
                                        // staging rows are moved into the live contact table.
                                        _database.DeleteItem(App.userInfo.presenter_id);
                                        _Database_presenter_Dummy.Move_Presenterconatcts_Data();

                                        _Database_presenter_Dummy.DeleteItem();

                                        _databaseSync.UpdateDataToSync("PresenterViewContact", measvalue.ToString());
                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("PresenterViewContact", "");

                                        _Database_presenter_Dummy.DeleteItem();
                                    }
                                }
                                else
                                {
                                    _databaseSync.UpdateDataToNotSync("PresenterViewContact", "");

                                    _Database_presenter_Dummy.DeleteItem();
                                }
                                App.presenter_view_contact = 0;
                                _Database_presenter_Dummy = null;
                                _database = null;
                            }
                            //Contacts
                            if (App.Exhibitor_view_contact == 0)
                            {
                                App.Exhibitor_view_contact = 1;
                                string exhibitorid = "";
                                // The exhibitor id is resolved as in the scan handler, from the
                                // user when set and not "0" and otherwise from the org user store.
                                // Here it is kept in a local, not in the static ExhibitorID.
                                if (!string.IsNullOrEmpty(App.userInfo.exhibitor_id) && App.userInfo.exhibitor_id.ToString() != "0")
                                {
                                    exhibitorid = App.userInfo.exhibitor_id.ToString();
                                }
                                else
                                {
                                    tbl_Org_user objdata = new tbl_Org_user();
                                    exhibitorid = objdata.getexhibitorid();
                                }
                                var _Database_ExhibitorContacts_Dummy = new Dummy_ExhibitorsContactData();

                                int count = _databaseSync.GetCountByTableIsNotSync("ExhibitorViewContact");
                                if (count > 0)
                                {
                                    _databaseSync.Delete_Item_ByTableName("ExhibitorViewContact");
                                }
                                _databaseSync.InsertData("ExhibitorViewContact", 0, "");

                                if (!string.IsNullOrEmpty(App.EventID) && !string.IsNullOrEmpty(exhibitorid))
                                {
                                    int measch = await WebControl.Download_ExhibitorViewContact(App.EventID, exhibitorid);

                                    DataIsActiveValueCheckViewContactExhibitor = measch;

                                    string measvalue = await WebControl.DownloadServerDatestamp();


                                    if (DataIsActiveValueCheckViewContactExhibitor != 0 && !string.IsNullOrEmpty(measvalue))
                                    {
                                        // Existing contacts for this exhibitor are deleted through
                                        // contactdatalocal, which also performs the move from
                                        // staging. The staging helper only empties staging
                                        // afterwards.
                                        contactdatalocal.DeleteItem(exhibitorid);
                                        contactdatalocal.Move_Exhibitorconatcts_Data();
                                        _Database_ExhibitorContacts_Dummy.DeleteItem();
                                        _databaseSync.UpdateDataToSync("ExhibitorViewContact", measvalue.ToString());
                                    }
                                    else
                                    {
                                        _databaseSync.UpdateDataToNotSync("ExhibitorViewContact", "");


                                    }
                                }
                                else
                                {
                                    _databaseSync.UpdateDataToNotSync("ExhibitorViewContact", "");


                                }

                                App.Exhibitor_view_contact = 0;

                                exhibitorid = null;
                                _Database_ExhibitorContacts_Dummy = null;
                            }



                            // Shown once every step above has run, whatever the counts or upload
                            // results were. Only an exception skips it, going to the catch and
                            // then straight to the finally.
                            await DisplayAlert("", "Data refreshed successfully....", "ok");
                            contactdatalocal = null;
                        }
                        else
                        {
                            // The device is online, but the reachability check failed or threw.
                            await DisplayAlert("Warning", "we are unable to connect with server. Please try again later....", "ok");
                        }
                        #endregion
                    }
                    else
                    {
                        // The device reports no network connection at all.
                        await DisplayAlert("Warning", "we are unable to connect with server. Please try again later....", "ok");
                    }


                    // Every refresh that completes without an exception ends on a new Home page,
                    // replacing whatever page was shown before.
                    Detail = new NavigationPage(new Home(App.Datestamnp));
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }
                finally
                {
                    // Closes the loading dialog on success and after a caught exception, before
                    // the common tail of NavigateTo clears the menu selection.
                    dialog.Dispose();
                    dialog = null;
                }
            }
            else if (targetType == "scan")
            {
                // The menu scan item repeats the scanner flow of the code 10 start in
                // LoadMenuAgain, with the same gate, parsing and save.
                using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                {
                    try
                    {
                        var scanPage = new ZXingScannerPage();
                        scanPage.Title = "QR Scan";

                        if (this.AcquireTapLock())
                        {
                            // Uses the same static SingleclickForQR gate as the startup scanner,
                            // so a badge still being handled from one scanner blocks results from
                            // the other.
                            scanPage.OnScanResult += (result) =>
                             {
                                 if (RootPage.SingleclickForQR == 0)
                                 {
                                     RootPage.SingleclickForQR = 1;
                                 }
                                 else
                                 {
                                     return;
                                 }
                                 scanPage.IsScanning = false;
                                 Device.BeginInvokeOnMainThread(async () =>
                                 {
                                     string[] badgeFields = null; string lastName = "", firstname = ""; string fullName = "", UUidnumber = "";



                                     try
                                     {
                                         string Scanresult = result.Text;
                                         // Same '*' and ':' layout as the startup scanner: id,
                                         // uuid, first name and last name in fields 0 to 3.
                                         badgeFields = Scanresult.Split('*');



                                         UUidnumber = badgeFields[0].Split(':')[1];

                                         var UUid = badgeFields[1].Split(':')[1];

                                         lastName = badgeFields[3].Split(':')[1].Replace("\"", "").Trim();
                                         firstname = badgeFields[2].Split(':')[1].Replace("\"", "").Trim();
                                         fullName = firstname + " " + lastName;


                                     }
                                     catch (Exception ex)
                                     {
                                         await DisplayAlert("Warning", "Invalid Barcode", "Ok");
                                         RootPage.SingleclickForQR = 0;
                                         Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                                         Detail = new NavigationPage(new Home(App.Datestamnp));
                                         return;

                                     }



                                     // Example of the key check: "Id:7*Uuid:x*f:A*l:B" passes
                                     // because "id" and "uuid" are found after ToLower, while a
                                     // badge whose field 1 key is "code" fails.
                                     if (badgeFields[0].Split(':')[0].ToString().ToLower().Contains("id")
                                         && badgeFields[1].Split(':')[0].ToString().ToLower().Contains("uuid"))
                                     {
                                         try
                                         {
                                             if (!string.IsNullOrEmpty(App.userInfo.exhibitor_id) && App.userInfo.exhibitor_id.ToString() != "0")
                                             {
                                                 ExhibitorID = App.userInfo.exhibitor_id.ToString();
                                             }
                                             else
                                             {
                                                 tbl_Org_user objdata = new tbl_Org_user();
                                                 ExhibitorID = objdata.getexhibitorid();
                                             }

                                             if (App.isORG_User == "1")
                                             {
                                                 tbl_Org_user objdata = new tbl_Org_user();
                                                 ExhibitorName = objdata.getexhibitorname();
                                             }
                                             else
                                             {
                                                 ExhibitorName = App.userInfo.first_name + " " + App.userInfo.last_name;

                                             }
                                             if (!string.IsNullOrEmpty(App.EventID) && !string.IsNullOrEmpty(ExhibitorID))
                                             {

                                                 DateTime localtimestamp = DateTime.Now; long timestamvalue = (long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
                                                 var contactData = new ExhibitorsContactData();
                                                 // Saved with the same arguments as in LoadMenuAgain,
                                                 // so a contact scanned from either entry point is
                                                 // stored the same way for the refresh's contact
                                                 // upload.
                                                 int localrowid = contactData.insertintoExhibitorsContact(App.EventID, UUidnumber, fullName, "", "", "", "", ExhibitorID, "", 0, localtimestamp, timestamvalue, ExhibitorName);

                                                 await DisplayAlert("", "Scan Successful", "Ok");
                                                 Detail = new NavigationPage(new QrCodeCommentPage(UUidnumber, fullName, "", "0", localrowid));


                                             }
                                             else
                                             {
                                                 await DisplayAlert("Warning", "Invalid Barcode", "Ok");
                                                 Detail = new NavigationPage(new Home(App.Datestamnp));
                                                 RootPage.SingleclickForQR = 0;
                                             }
                                         }
                                         catch (Exception ex)
                                         {
                                             Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                                         }
                                         RootPage.SingleclickForQR = 0;
                                     }
                                     else
                                     {
                                         await DisplayAlert("Warning", "Invalid Barcode", "Ok");
                                         Detail = new NavigationPage(new Home(App.Datestamnp));
                                         RootPage.SingleclickForQR = 0;
                                         return;

                                     }
                                 });
                             };
                            Detail = new NavigationPage(scanPage);

                        }
                    }
                    catch (Exception ex)
                    {
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    }
                }

            }
            else if (targetType == "sharedcontactdetail")
            {
                try
                {
                    // The same contact list, mode 0, as the code 5 start.
                    using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        Detail = new NavigationPage(new Viewcontact(0))
                        {
                            BarTextColor = Color.Gray
                        };
                    }
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }

            }
            else if (targetType == "MyExhibitor")
            {
                try
                {
                    // Viewcontact mode 2, used for the user's exhibitor list item.
                    using (var userDialogs = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Clear))
                    {
                        Detail = new NavigationPage(new Viewcontact(2))
                        {
                            BarTextColor = Color.Gray
                        };
                    }
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }

            }
            // Clearing the selection lets the same item be chosen again. It also raises
            // ItemSelected with a null item, which the handler passes here and which returns 0 at
            // once.
            MenuPage.Menu.SelectedItem = null;
            // Closes the flyout once the chosen page is set.
            IsPresented = false;
            res = 1;
            // Singleclick is reset on every non-null return from this method.
            Singleclick = 0;
            targetType = null;
            return res;
        }

        static HttpClient httpclientStatic = null;

        /// <summary>
        /// Resolved once, when the RootPage type is first used, from PCLStorage's local storage
        /// folder.
        /// </summary>
        static IFolder rootFolder = FileSystem.Current.LocalStorage;

        /// <summary>
        /// Static, so these hold the exhibitor id and name from the last scan on any RootPage. Each
        /// scan sets both before saving the contact.
        /// </summary>
        public static string ExhibitorID = ""; public static string ExhibitorName = "";
        /// <summary>
        /// SingleclickForQR is 1 while a scanned badge is being handled and 0 otherwise.
        /// Singleclick is reset to 0 in NavigateTo and when the reachability check throws.
        /// </summary>
        static int Singleclick = 0; static int SingleclickForQR = 0;

        /// <summary>
        /// Rows read from the four session status stores during a refresh: host arrived, presenter
        /// arrived, temperature and session full. Each list is replaced by ToList on every pass.
        /// </summary>
        List<TelneTo.Models.SessionHostarrivedStatus> _lstsessionhoststatus;
        List<TelneTo.Models.SessionPresenterarrivedStatus> _lstsessionpresenterstatus;
        List<TelneTo.Models.SessionTempratureStatus> _lstsessiontempstatus;
        List<TelneTo.Models.SessionIsSessionFullStatus> _lstsessionfullstatus;



        /// <summary>
        /// Session survey store. GetDataForSynch supplies the pending rows, and UpdateData marks
        /// one after error "0".
        /// </summary>
        tbl_SessionSurvey _DatabaseSessionSurveyApp;
        List<TelneTo.Models.SessionSurvey> _lstSessionsurveyApp;



        /// <summary>
        /// Share-my-info store for presenters. GetItemsForSynch supplies the pending rows, and
        /// UpdatePresenterItem marks one once the upload returns true.
        /// </summary>
        ShareMyInfoData _dataabaseSharemyInfoApp;
        List<ShareMyInfoModel> lstShareMyInfoApp;

        /// <summary>
        /// Event survey store and its per-pass list, used by the event survey upload in the same
        /// way as the exhibitor survey pair.
        /// </summary>
        tbl_EventSurvey _DatabaseEveentSurveyApp;
        List<EventSurvey> lstEventsurveyApp;
    }
}
