/*
 * Fetches conference data from JSON web endpoints and either stores it in local tables through the
 * Dac* helpers or returns a parsed reply to the caller. Each method that makes a request first
 * tests App.Liveordev against "Live" to pick a live or development address. It then sends a GET
 * through the shared static httpclientStatic, creating that client when it is null, and parses the
 * body with Json.NET. The Task<int> download methods return 1 once the feed is stored; they return
 * 0 when anything threw, after reporting the exception to App Center Crashes, and the notification
 * and exhibitor message downloads also return 0 for an empty feed. The synchronous lookups return
 * a reply object, or a newly built one on failure, and six of them record the outcome in
 * App.IsActiveConnection. Many methods set httpclientStatic back to null after success, so the
 * next caller builds a fresh client.
 */
using System;
using System.Net;
using ModernHttpClient;
using System.Net.Http;
using TelneTo.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using TelneTo.Models.Dummytablesmodel;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace TelneTo
{

    public partial class WebControl
    {
        private List<ThemeDataLOCAL> ThemeData_Detail { get; set; }
        private List<Dummy_session_main> Session_Local { get; set; }



        /// <summary>
        /// Logs in synchronously. The trimmed user name and password are joined into a
        /// "user=...&amp;pwd=..." string, encrypted by the platform's ILoginDetailsEncryptDycrypt
        /// service, URL-encoded and sent as the param value of loginENCRYPT.json under the login
        /// base address. The method returns the UserDetails list of the parsed reply, or an empty
        /// list when anything inside the try throws. Example: UserName " u1 " and Password "pw "
        /// give "user=u1&amp;pwd=pw" before encryption.
        /// </summary>
        public static List<AccountInfo> GetUserDetails(string UserName, string Password)
        {
            // Trim runs before the try block, so a null UserName or Password throws a
            // NullReferenceException out to the caller instead of producing the empty list.
            string param = "user=" + UserName.Trim() + "&pwd=" + Password.Trim();
            // The encrypted text is passed through WebUtility.UrlEncode when it goes into the
            // query below, so reserved characters in it reach the server escaped.
            var output = DependencyService.Get<ILoginDetailsEncryptDycrypt>().StringEncrypt(param);

            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                // _LoginBaseUrl is a shared static field, so after this call it holds whichever
                // base address this login picked.
                if (App.Liveordev == "Live")
                {
                    _LoginBaseUrl = " https://www.conference-portal.example/loginservice/";
                }
                else
                {
                    _LoginBaseUrl = "http://dev.conference-portal.example/loginservice/";
                }

                // The client is rebuilt with a BaseAddress so that the relative path in the GET
                // below resolves against the chosen login address.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_LoginBaseUrl) };
                // Both .Result calls block the calling thread, first for the request and then for
                // the body. A non-success status does not throw here, so an error body goes to the
                // parser; a body that is not JSON throws there, and one that parses to null throws
                // on the UserDetails read, both ending in the catch.
                var content = httpclientStatic.GetAsync("loginENCRYPT.json?param=" + WebUtility.UrlEncode(output)).Result.Content.ReadAsStringAsync().Result;
                var response = JsonConvert.DeserializeObject<AccountInfo.RootObject>(content);
                // The client is dropped only on success; when an exception skips this line, the
                // client with the login BaseAddress stays in httpclientStatic for the next caller.
                httpclientStatic = null;
                return response.UserDetails;

            }
            catch (Exception ex)
            {
                // The exception is reported as a handled error, and the caller gets an empty list,
                // which it cannot tell apart from a reply holding no entries.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return new List<AccountInfo>();

            }
        }


        public static async Task<string> Title_dummyInsert(Title_dummy obj)
        {
            string value = "";

            return value;
        }




        /// <summary>
        /// Replaces the local host table with the host feed. The reply is fetched and parsed first,
        /// and only then are the old rows deleted and each Globaldata.Hostlogin inserted, so a
        /// failure in the request or the parse leaves the old rows in place. Returns 1 after the
        /// inserts and 0 after reporting any exception.
        /// </summary>
        public async static Task<int> Download_HostData()
        {
            string _HostURl;

            if (App.Liveordev == "Live")
            {
                _HostURl = "https://www.conference-portal.example/modules/Listview/hostmodel_migration_308/host-iframe.php?table_name=eventfile308_hostmodel&token=" +
                "YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636208";
            }
            else
            {
                _HostURl = "https://www.conference-portal.example/modules/Listview/hostmodel_migration_308/host-iframe-dev.php?table_name=eventfile308_hostmodel_dev&token=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636208";


            }


            try
            {
                // This method builds the client without NativeMessageHandler, using the default
                // HttpClientHandler, and never clears httpclientStatic afterwards. The next method
                // that finds the field non-null therefore reuses this client.
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient();
                }
                // The URL is absolute, so HttpClient uses it as given even when a reused client
                // still carries a BaseAddress left by one of the synchronous lookups.
                var request_HostProfile = await httpclientStatic.GetAsync(_HostURl);

                // GetAsync has already buffered the whole body, because its default completion
                // option is ResponseContentRead, so reading it with .Result here does not wait on
                // the network.
                var datafeed_HostProfile = request_HostProfile.Content.ReadAsStringAsync();
                string json_HostProfile = datafeed_HostProfile.Result;
                var Jsonhost_HostProfile = JsonConvert.DeserializeObject<HostModel.RootObject>(json_HostProfile);
                var ds_HostProfile = Jsonhost_HostProfile.Host;
                List<Globaldata.Hostlogin> hostprofiles_HostProfile = new List<Globaldata.Hostlogin>();
                // ToList throws on a null Host array; that case goes to the catch and returns 0
                // before the delete below has run.
                hostprofiles_HostProfile = ds_HostProfile.ToList();
                // The delete runs only after the parse succeeded. An exception during the inserts
                // that follow leaves only the rows written so far.
                DacHost.DeleteHostTableData();
                foreach (var items in hostprofiles_HostProfile)
                {
                    DacHost.InserHostData(items);

                }
                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }
        }





        #region [-----Sync Function-----]

        #region --Sync Datas--

        /// <summary>
        /// Downloads the session full list.
        /// </summary>
        /// <returns>The session full list.</returns>
        public async static Task<int> Download_sessionFullList()
        {
            // Clears the full session list table and reloads it from the session list feed, one
            // InsertFullsessionListData call per row. Returns 1 after all rows are written and the
            // shared client is cleared, 0 after reporting any exception.
            string _SessionFulllistURl;

            if (App.Liveordev == "Live")
            {
                _SessionFulllistURl = "https://www.conference-portal.example/iframe/sessionlist-iframe-app.php?table_name=eventfile308_sessions&session_id=" +
                "YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636208";
            }
            else
            {

                _SessionFulllistURl = "https://www.conference-portal.example/iframe/sessionlist-iframe-app-dev.php?table_name=eventfile308_sessions_dev&session_id=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636208";


            }


            try
            {
                // The table is cleared before the request is sent, so from here until the loop
                // ends it holds only rows already inserted from this reply. If the request or the
                // parse throws, it stays empty.
                DacSessionFullList.DeleteSessionFullListTableData();
                if (httpclientStatic == null)
                {
                    // Only an absent client is created; a client left by an earlier call is
                    // reused, whatever handler it was built with.
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                var SessionFullListrequest = await httpclientStatic.GetAsync(_SessionFulllistURl);

                var SessionFullListdatafeed = SessionFullListrequest.Content.ReadAsStringAsync();
                string SessionFullListjson = SessionFullListdatafeed.Result;
                // A body that parses to null makes the Sessionlist read below throw, and the
                // method returns 0.
                var SessionFullListJsonsession = JsonConvert.DeserializeObject<Session_list.RootObject>(SessionFullListjson);
                var SessionFullListds = SessionFullListJsonsession.Sessionlist;
                List<Dummy_sessionFullList_main> Sessionlist = new List<Dummy_sessionFullList_main>();

                // ToList throws on a null Sessionlist, so a reply without that array returns 0
                // with the table already cleared.
                Sessionlist = SessionFullListds.ToList();
                foreach (var item in Sessionlist)
                {
                    DacSessionFullList.InsertFullsessionListData(item);
                }

                // Clearing the shared client here means the next download builds a new one with
                // NativeMessageHandler.
                httpclientStatic = null;
                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }
        }



        /// <summary>
        /// Reloads notification rows. EventId chooses which rows are deleted first, while the
        /// request URL is fixed for the live or development environment. Returns 1 when at least
        /// one notification was inserted, and 0 when the feed was empty or anything threw, so a 0
        /// on its own does not show that the request failed.
        /// </summary>
        public async static Task<int> Download_NotificationData(string EventId)
        {
            string _NotificationdataURl;

            if (App.Liveordev == "Live")
            {
                _NotificationdataURl = "https://www.conference-portal.example/iframe/notification-iframe-app.php?table_name=eventfile308_notification&event_id=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636208";

            }
            else
            {
                _NotificationdataURl = "https://www.conference-portal.example/iframe/notification-iframe-app-dev.php?table_name=eventfile308_notification_dev&event_id=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636208";

            }

            try
            {

                // The first delete is keyed by the EventId argument, while the empty-feed branches
                // below delete by App.EventID. The two target the same rows only when the caller
                // passes App.EventID.
                DacNotificationdataBaseforNotifiction.DeleteNotificationTableData(EventId);

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                var request_Notificationdata = await httpclientStatic.GetAsync(_NotificationdataURl);

                var datafeed_Notificationdata = request_Notificationdata.Content.ReadAsStringAsync();
                string json_Notificationdata = datafeed_Notificationdata.Result;
                // notificationdata is read straight off the parsed root, so a body that parses to
                // null throws here and goes to the catch.
                var Jsonhost_Notificationdata = JsonConvert.DeserializeObject<Notificationdatamodel.RootObject>(json_Notificationdata).notificationdata;
                List<NotificationmodelForDB> notificationdata = new List<NotificationmodelForDB>();
                // ToList throws on a null array, so that case also reaches the catch and returns
                // 0.
                notificationdata = Jsonhost_Notificationdata.ToList();
                if (notificationdata != null)
                {
                    // An empty list inserts nothing. App.EventID's rows are deleted and 0 is
                    // returned, the same value as a failure.
                    if (notificationdata.Count > 0)
                    {
                        foreach (var items in notificationdata)
                        {
                            // Each insert is awaited before the next starts, so rows are written
                            // one at a time in feed order.
                            await DacNotificationdataBaseforNotifiction.InserNotificationData(items);
                        }
                    }
                    else
                    {
                        DacNotificationdataBaseforNotifiction.DeleteNotificationTableData(App.EventID);
                        return 0;
                    }
                    return 1;
                }
                else
                {
                    DacNotificationdataBaseforNotifiction.DeleteNotificationTableData(App.EventID);
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }
        }

        /// <summary>
        /// Reloads the session notification table for one user, event and day. UserID, EventID and
        /// date are concatenated into the query without URL encoding, so a value containing
        /// '&amp;', '#' or a space changes the query the server receives. Example: UserID "42" and
        /// EventID "7" produce "&amp;id_user=42&amp;id_event=7&amp;col_day_date=" followed by date.
        /// Returns 1 after every row is stored and the shared client is cleared, 0 after reporting
        /// any exception.
        /// </summary>
        public async static Task<int> Download_SessionFullNotificationData(string UserID, string EventID, string date)
        {
            string _SessionFullNotificationURl;
            try
            {
                if (App.Liveordev == "Live")
                {
                    _SessionFullNotificationURl = "https://www.conference-portal.example/iframe/session_notification-iframe-app.php?" +
                            "table_name=eventfile308_sessions_notification_welcome&id_user=" + UserID + "&id_event=" +
                            EventID + "&col_day_date=" + date;

                }
                else
                {
                    _SessionFullNotificationURl = "https://www.conference-portal.example/iframe/session_notification-iframe-app-dev.php?" +
                            "table_name=eventfile308_sessions_notification_dev_welcome&id_user=" + UserID + "&id_event=" +
                            EventID + "&col_day_date=" + date;

                }
                // The delete takes no arguments and is awaited before the request, so the inserts
                // below start after it has finished.
                await DacSessionFullList.DeleteSessionFullNotificationData();
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                var SessionFullListrequest = await httpclientStatic.GetAsync(_SessionFullNotificationURl);

                var SessionFullListdatafeed = SessionFullListrequest.Content.ReadAsStringAsync();
                string SessionFullListjson = SessionFullListdatafeed.Result;
                // The reply is parsed into SessionfullNotificationdatamodel.RootObject. An absent
                // sessionfullnotificationdata array throws in ToList two lines down, returning 0
                // after the delete above has already run.
                var SessionFullNotificationJson = JsonConvert.DeserializeObject<SessionfullNotificationdatamodel.RootObject>(SessionFullListjson);
                var SessionFullListds = SessionFullNotificationJson.sessionfullnotificationdata;
                List<SessionmodelForDB> Sessionlist = new List<SessionmodelForDB>();

                Sessionlist = SessionFullListds.ToList();
                foreach (var item in Sessionlist)
                {
                    // Rows are written one at a time through the awaited notification insert, in
                    // the order the feed lists them.
                    await DacSessionFullList.InsertFullNotificationsessionListData(item);
                }

                httpclientStatic = null;
                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }

        }


        #endregion


        #endregion


        #region "All NEw SyncDatas"


        /// <summary>
        /// DownloadSession_topics_master_Local
        /// </summary>
        /// <returns>The session topics master.</returns>


        public async static Task<int> DownloadSession_topics_master_Local(string EventId)
        {
            // Replaces this event's session topic rows. They are deleted by EventId, the topic
            // feed for that event is fetched, and each topic is inserted. A reply whose
            // Session_Topics array is null inserts nothing and still returns 1, while the session
            // list downloads above throw in ToList in that case.
            string _Sessiontopicsmaster;
            try
            {
                if (App.Liveordev == "Live")
                {
                    _Sessiontopicsmaster = "https://www.conference-portal.example/iframe/session_topics-iframe-app.php?table_name=eventfile308_session_topics&id_event=" + EventId + "&col_day_date=d3r3c91622412396";
                }
                else
                {
                    _Sessiontopicsmaster = "https://www.conference-portal.example/iframe/session_topics-iframe-app-dev.php?table_name=eventfile308_session_topics_dev&id_event=" + EventId + "&col_day_date=d3r3c91622412396";
                }

                // The event's rows are deleted and the delete is awaited before the request is
                // sent. After a failed request or parse the event has no topic rows.
                await DacCommonMaster.Deletesession_topics_master_LocalRowbyEveID(EventId);


                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                var request_Sessionmaster = await httpclientStatic.GetAsync(_Sessiontopicsmaster);

                var datafeed_Sessionmaster = request_Sessionmaster.Content.ReadAsStringAsync();
                string json_Sessionmaster = datafeed_Sessionmaster.Result;
                // Session_Topics is read straight off the parsed root, so a body that parses to
                // null, such as an empty one, throws here and goes to the catch.
                var Jsonsession_Sessionmaster = JsonConvert.DeserializeObject<Session_Topics.RootObject>(json_Sessionmaster).Session_Topics;
                List<DummyTablesmodel.Dummy_session_topics_common_local> Sessionjson = new List<DummyTablesmodel.Dummy_session_topics_common_local>();
                // A null array counts as a sync with no topics: 1 is returned and the table holds
                // no rows for this event.
                if (Jsonsession_Sessionmaster != null)
                {
                    Sessionjson = Jsonsession_Sessionmaster.ToList();

                    foreach (var item in Sessionjson)
                    {
                        DacCommonMaster.Insertsession_topics_master_Local(item);
                    }
                }

                // Only the success path clears the shared client; after an exception it stays set
                // for the next call.
                httpclientStatic = null;
                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }

        }


        /// session Types_Master_local

        public async static Task<int> DownloadSession_types_master_Local(string EventId)
        {
            // Session type master download, with the same steps as the topic download: delete
            // EventId's rows, fetch the type feed for that event, and insert each entry. The
            // development address uses an upper-case DEV suffix in both the path and table_name. A
            // null Session_Types array returns 1 with no rows written.
            string _Sessiontypesmaster;
            try
            {
                if (App.Liveordev == "Live")
                {
                    _Sessiontypesmaster = "https://www.conference-portal.example/iframe/session_types-iframe-app.php?table_name=eventfile308_session_types&id_event=" + EventId + "&col_day_date=d3r3c91622412431";
                }
                else
                {
                    _Sessiontypesmaster = "https://www.conference-portal.example/iframe/session_types-iframe-app-DEV.php?table_name=eventfile308_session_types_DEV&id_event=" + EventId + "&col_day_date=d3r3c91622412431";
                }

                // The delete is awaited before the request, so a failure afterwards leaves the
                // event with no type rows.
                await DacCommonMaster.DeleteSession_Types_MasterRowByEveID(EventId);


                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                var request_Sessionmaster = await httpclientStatic.GetAsync(_Sessiontypesmaster);

                var datafeed_Sessionmaster = request_Sessionmaster.Content.ReadAsStringAsync();
                string json_Sessionmaster = datafeed_Sessionmaster.Result;
                // A body that parses to null throws on this Session_Types read and returns 0.
                var Jsonsession_Sessionmaster = JsonConvert.DeserializeObject<Session_Types.RootObject>(json_Sessionmaster).Session_Types;
                List<DummyTablesmodel.Dummy_session_types_common_local> Sessionjson = new List<DummyTablesmodel.Dummy_session_types_common_local>();
                if (Jsonsession_Sessionmaster != null)
                {
                    Sessionjson = Jsonsession_Sessionmaster.ToList();

                    foreach (var item in Sessionjson)
                    {
                        DacCommonMaster.InsertSession_Types_MasterLocal(item);
                    }
                }

                httpclientStatic = null;
                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }

        }

        /// DownloadSession_audience_master_Local

        public async static Task<int> DownloadSession_audience_master_Local(string EventId)
        {
            // Session audience master download: delete EventId's audience rows, fetch the audience
            // feed for that event, and insert each entry from Session_Audience. Returns 1 on
            // success, including when the array is null and nothing is inserted, and 0 after
            // reporting any exception.
            string _SessionAudiencemaster;
            try
            {
                if (App.Liveordev == "Live")
                {
                    _SessionAudiencemaster = "https://www.conference-portal.example/iframe/session_audience-iframe-app.php?table_name=eventfile308_session_audience&id_event=" + EventId + "&col_day_date=d3r3c91622412463";
                }
                else
                {
                    _SessionAudiencemaster = "https://www.conference-portal.example/iframe/session_audience-iframe-app-DEV.php?table_name=eventfile308_session_audience_DEV&id_event=" + EventId + "&col_day_date=d3r3c91622412463";
                }

                // Rows are removed before the request, and the inserts below write only what this
                // reply contains.
                await DacCommonMaster.DeSession_audience_MasterRowByEveID(EventId);


                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                var request_SessionAudiencemaster = await httpclientStatic.GetAsync(_SessionAudiencemaster);

                var datafeed_SessionAudiencemaster = request_SessionAudiencemaster.Content.ReadAsStringAsync();
                string json_SessionAudiencemaster = datafeed_SessionAudiencemaster.Result;
                // Session_Audience is read directly from the parsed root; an empty or "null" body
                // throws here and ends in the catch.
                var Jsonsession_SessionAudiencemaster = JsonConvert.DeserializeObject<Session_audience.RootObject>(json_SessionAudiencemaster).Session_Audience;
                List<DummyTablesmodel.Dummy_session_audience_common_local> Sessionjson = new List<DummyTablesmodel.Dummy_session_audience_common_local>();
                if (Jsonsession_SessionAudiencemaster != null)
                {
                    Sessionjson = Jsonsession_SessionAudiencemaster.ToList();

                    foreach (var item in Sessionjson)
                    {
                        DacCommonMaster.InsertSession_audience_MasterLocal(item);
                    }
                }

                httpclientStatic = null;
                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }

        }


        /// <summary>Download Theme From AppCs</summary>

        public async static Task<int> Download_Theme_From_AppCs()
        {
            // Adds the theme master rows to the local theme table without deleting earlier rows,
            // rewriting some login page names on the way. Returns 1 even when the feed has no
            // rows, and leaves httpclientStatic set afterwards.
            string _GetThemelistURl;

            if (App.Liveordev == "Live")
            {
                _GetThemelistURl = "https://www.conference-portal.example/iframe/thememaster-iframe-app.php?table_name=eventfile308_theme_master&col_theme_justname=Sync&col_event_id=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636867;";
            }
            else
            {
                _GetThemelistURl = "https://www.conference-portal.example/iframe/thememaster-iframe-app-dev.php?table_name=eventfile308_theme_master_dev&col_theme_justname=Sync&col_event_id=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636867;";
            }



            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                var ThemeList_request = await httpclientStatic.GetAsync(_GetThemelistURl);

                var ThemeList_GetDatafeed = ThemeList_request.Content.ReadAsStringAsync();
                string ThemeList_jsonfeed = ThemeList_GetDatafeed.Result;
                RootObject_Theme.RootObject ThemeList_Jsondata = JsonConvert.DeserializeObject<RootObject_Theme.RootObject>(ThemeList_jsonfeed);
                // Theme is used directly, so a reply without it makes the Count check below throw
                // and the method return 0.
                List<ThemeDataLOCAL> ThemeList_dataList = ThemeList_Jsondata.Theme;

                if (ThemeList_dataList.Count > 0)
                {
                    foreach (var items in ThemeList_dataList)
                    {
                        // Theme values "LoginPageTemp8.xaml.cs" and "LoginPageTemp9.xaml.cs", and
                        // an empty Theme, are stored as "LoginPage.xaml.cs". Example: a row with
                        // "LoginPageTemp9.xaml.cs" is inserted as "LoginPage.xaml.cs", while
                        // "LoginPageTemp3.xaml.cs" is inserted unchanged. A null Theme matches
                        // none of the three and is kept as null.
                        if (items.Theme == "LoginPageTemp8.xaml.cs" || items.Theme == "LoginPageTemp9.xaml.cs" || items.Theme == "")
                        {
                            items.Theme = "LoginPage.xaml.cs";
                        }
                        // The item is changed in place before the insert, so the parsed list also
                        // holds the rewritten name.
                        DacThemeDatasTable.InsertThemeDataLOCAL(items);
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }
        }

        /// <summary>
        /// Synchronously reads the theme rows from cache.json?table=theme on the cache service and
        /// passes each row's LoginPage_Text, MySchedulePage_Text and HomePage_Text to
        /// ThemeData.UpdateAllTextpart. It blocks the caller for the whole request and returns 1 on
        /// success, including for an empty list, or 0 after reporting any exception.
        /// </summary>
        public static int Themeservice_ForText_FromSync()
        {
            ThemeData themedata = new ThemeData();
            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    // _CommonWebserviceURLtoAll is a shared static field, so after this call it
                    // holds the chosen cache service base address.
                    _CommonWebserviceURLtoAll = " https://www.conference-portal.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.conference-portal.example/cacheservice/";
                }

                // The client is rebuilt with the cache service BaseAddress so the relative
                // cache.json path below resolves against it. This method never clears
                // httpclientStatic, and later downloads that reuse this client pass absolute URLs,
                // which ignore the BaseAddress.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };

                var content1 = httpclientStatic.GetAsync("cache.json?table=theme").Result.Content.ReadAsStringAsync().Result;


                // This reply is parsed into ThemeDataLOCAL.RootObject, not the
                // RootObject_Theme.RootObject used by the theme master downloads. A null Theme
                // array throws in ToList and returns 0.
                var response1 = JsonConvert.DeserializeObject<ThemeDataLOCAL.RootObject>(content1);
                if (themedata == null)
                    themedata = new ThemeData();
                var dc1 = response1.Theme;
                List<ThemeDataLOCAL> themeDataList = new List<ThemeDataLOCAL>();
                themeDataList = dc1.ToList();
                if (themeDataList.Count > 0)
                {
                    foreach (var items in themeDataList)
                    {

                        // UpdateAllTextpart runs once per row, in feed order, on the same
                        // ThemeData. With rows A then B, it is called with A's three texts and
                        // then with B's.
                        themedata.UpdateAllTextpart(items.LoginPage_Text, items.MySchedulePage_Text, items.HomePage_Text);
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }

        }


        #endregion

        #region -- OneTaim SYNCDATAS ---



        /// <summary>
        /// Downloads the theme.
        /// </summary>
        /// <returns>The theme.</returns>

        public async static Task<int> Download_Theme()
        {
            // Sends the same theme master request as Download_Theme_From_AppCs, but passes each
            // row to DacThemeDatasTable.UpdateThemeDataForOneTimeSync, awaited one at a time, and
            // keeps the Theme names exactly as received. Returns 1 even when the list is empty; a
            // reply without a Theme list throws on Count and returns 0. Leaves httpclientStatic
            // set.
            string _GetThemelistURl;

            if (App.Liveordev == "Live")
            {
                _GetThemelistURl = "https://www.conference-portal.example/iframe/thememaster-iframe-app.php?table_name=eventfile308_theme_master&col_theme_justname=Sync&col_event_id=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636867;";
            }
            else
            {
                _GetThemelistURl = "https://www.conference-portal.example/iframe/thememaster-iframe-app-dev.php?table_name=eventfile308_theme_master_dev&col_theme_justname=Sync&col_event_id=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636867;";
            }



            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                var request = await httpclientStatic.GetAsync(_GetThemelistURl);

                var datafeed = request.Content.ReadAsStringAsync();
                string json = datafeed.Result;
                // A body that parses to null leaves T_json null, so reading Theme throws and the
                // method returns 0.
                RootObject_Theme.RootObject T_json = JsonConvert.DeserializeObject<RootObject_Theme.RootObject>(json);
                List<ThemeDataLOCAL> Data = T_json.Theme;

                if (Data.Count > 0)
                {
                    foreach (var items in Data)
                    {
                        await DacThemeDatasTable.UpdateThemeDataForOneTimeSync(items);
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }
        }


        /// <summary>
        /// Downloadpresenter_session_relativ_Local_UpdateData.
        /// </summary>
        public async static Task<int> Downloadpresenter_session_relativ_Local_UpdateData(string EventId, string Date)
        {

            // Fetches presenter–session relation rows for EventId changed since Date, passes each
            // to the updating insert, and then recomputes the shared overallsurveypresent flag.
            // EventId and Date go into the query without encoding, and no rows are deleted first.
            string _PresentersessionupdateSyncURl;

            if (App.Liveordev == "Live")
            {
                _PresentersessionupdateSyncURl = "https://www.conference-portal.example/iframe_migration2016/presenter_sessions_relation-iframe-app.php?table_name=eventfile308_presenter_sessions_relation&event_id=" + EventId + "&col_day_date=d3r3c91605636442&updatedtime=" + Date + "";
            }
            else
            {
                _PresentersessionupdateSyncURl = "https://www.conference-portal.example/iframe_migration2016/presenter_sessions_relation-iframe-app-dev.php?table_name=eventfile308_presenter_sessions_relation&event_id=" + EventId + "&col_day_date=d3r3c91605636442&updatedtime=" + Date + "";

            }

            try
            {

                // The flag is reset before any network work. It is false after a failure or an
                // empty feed, and becomes true only when rows arrived and the survey check below
                // finds a "Yes".
                Dummyl_preseter_session_surveycountmodel.overallsurveypresent = false;
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                var request_presenterdatasynprofile = await httpclientStatic.GetAsync(_PresentersessionupdateSyncURl);
                var datafeed_presenterdatasynprofile = request_presenterdatasynprofile.Content.ReadAsStringAsync();
                string json_presenterdatasynprofile = datafeed_presenterdatasynprofile.Result;
                var Jsonpresenter_presenterdatasynprofile = JsonConvert.DeserializeObject<PresenterSession_Jsonnew.RootObject>(json_presenterdatasynprofile);
                var json_presenterdatasynprofileds = Jsonpresenter_presenterdatasynprofile.Presenter;

                List<Dummy_presenter_session_relations> presenter_presenterdatasynprofilelist = new List<Dummy_presenter_session_relations>();
                // ToList throws on a null Presenter array; the flag then stays false and the
                // method returns 0.
                presenter_presenterdatasynprofilelist = json_presenterdatasynprofileds.ToList();


                if (presenter_presenterdatasynprofilelist.Count > 0)
                {
                    foreach (var items in presenter_presenterdatasynprofilelist)
                    {
                        // This update path writes through
                        // InsertpresenterSessionFullListData_Updatedbyone_synch. The full reload
                        // in Downloadpresenter_session_relativ_Local uses the _synch variant.
                        await DacPresenter_session_relation.InsertpresenterSessionFullListData_Updatedbyone_synch(items);
                    }

                    // The survey check runs only after all rows are stored, so it sees this sync's
                    // data. Its result is copied into the flag unchanged.
                    bool chk = await DacOverAllSurvey.CheckpresentersessionSurvey("Yes");
                    if (chk == true)
                    {
                        Dummyl_preseter_session_surveycountmodel.overallsurveypresent = true;
                    }
                    else
                    {
                        Dummyl_preseter_session_surveycountmodel.overallsurveypresent = false;
                    }

                }
                return 1;
            }

            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;

            }

        }



        /// <summary>
        /// Downloads the display messages.
        /// </summary>

        public async static Task<int> DownloadDisplaymessage(string EventId)
        {
            // Reloads this event's display messages. Rows for EventId are deleted before the
            // request, and then each entry of the reply's messages array is inserted. Returns 1
            // even for an empty array; a null array throws in ToList and returns 0 with the rows
            // already deleted.
            string _GetDisplaymessageURl;

            if (App.Liveordev == "Live")
            {
                _GetDisplaymessageURl = "https://www.conference-portal.example/iframe_migration2016/event_msg_display-iframe-app.php?table_name=eventfile308_displaymessage&id_event=" + EventId + "&col_day_date=d3r3c91687165968";
            }
            else
            {
                _GetDisplaymessageURl = "https://www.conference-portal.example/iframe_migration2016/event_msg_display-iframe-app-DEV.php?table_name=eventfile308_displaymessage_DEV&id_event=" + EventId + "&col_day_date=d3r3c91687165968";
            }



            try
            {

                // The delete is called before the request, so the table holds no messages for the
                // event until the inserts below run.
                DacDisplaymessage.DeleteDisplaymessage(EventId);

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                var request_Displaymessage = await httpclientStatic.GetAsync(_GetDisplaymessageURl);

                var datafeed_Displaymessage = request_Displaymessage.Content.ReadAsStringAsync();
                string json_Displaymessage = datafeed_Displaymessage.Result;

                List<DummyTablesmodel.Dummy_Event_messages> presenter_sessionsjson = new List<DummyTablesmodel.Dummy_Event_messages>();


                // A body that parses to null makes the messages read on the next line throw,
                // ending in the catch.
                var Jsonpresenter_sessions = JsonConvert.DeserializeObject<Event_messages.RootObject>(json_Displaymessage);
                var dc = Jsonpresenter_sessions.messages;
                presenter_sessionsjson = dc.ToList();

                if (presenter_sessionsjson.Count > 0)
                {
                    foreach (var items in presenter_sessionsjson)
                    {
                        DacDisplaymessage.InsertDisplaymessage(items);
                    }
                }

                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }

        }





        public async static Task<int> Downloadpresenter_session_relativ_Local(string EventId)
        {
            // Full resync of presenter relations. It drops the relation and presenter main tables,
            // empties both survey tables and clears the flag, then reloads relations for EventId.
            // The presenter main table is filled by Download_presenter_main, which writes through
            // the same DacPresenter_Sessionmain helper.
            string _Presentersession;


            if (App.Liveordev == "Live")
            {
                _Presentersession = "https://www.conference-portal.example/iframe_migration2016/presenter_sessions_relation-iframe-app.php?table_name=eventfile308_presenter_sessions_relation&event_id=" + EventId + "&col_day_date=d3r3c91605636442";
            }
            else
            {
                _Presentersession = "https://www.conference-portal.example/iframe_migration2016/presenter_sessions_relation-iframe-app-dev.php?table_name=eventfile308_presenter_sessions_relation&event_id=" + EventId + "&col_day_date=d3r3c91605636442";

            }

            try
            {
                // The four clears run one after another before the request, so after a failed
                // request those tables remain as the clears left them.
                DacPresenter_session_relation.Droptable();
                DacPresenter_Sessionmain.Droptable();
                DacOverAllSurvey.DeleteTableData();
                DacOverAllSurvey.DeleteSessionTableData();
                // The flag is cleared with the tables, so it stays false unless rows arrive and
                // the survey check below returns true.
                Dummyl_preseter_session_surveycountmodel.overallsurveypresent = false;
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                var request_presenterdatasyn = await httpclientStatic.GetAsync(_Presentersession);
                var datafeed_presenterdatasyn = request_presenterdatasyn.Content.ReadAsStringAsync();
                string json_presenterdatasyn = datafeed_presenterdatasyn.Result;
                var Jsonpresenter_presenterdatasyn = JsonConvert.DeserializeObject<PresenterSession_Jsonnew.RootObject>(json_presenterdatasyn);
                var Jsonpresenter_presenterdatasynds = Jsonpresenter_presenterdatasyn.Presenter;
                List<Dummy_presenter_session_relations> presenter_presenterdatasynlist = new List<Dummy_presenter_session_relations>();
                presenter_presenterdatasynlist = Jsonpresenter_presenterdatasynds.ToList();

                if (presenter_presenterdatasynlist.Count > 0)
                {
                    foreach (var items in presenter_presenterdatasynlist)
                    {
                        // Each relation row is written with
                        // InsertpresenterSessionFullListData_synch, awaited in turn. The update
                        // path uses the _Updatedbyone_synch variant instead.
                        await DacPresenter_session_relation.InsertpresenterSessionFullListData_synch(items);
                    }

                    // The survey check runs after every relation insert has finished, so it works
                    // on the reloaded data.
                    bool chk = await DacOverAllSurvey.CheckpresentersessionSurvey("Yes");
                    if (chk == true)
                    {
                        Dummyl_preseter_session_surveycountmodel.overallsurveypresent = true;
                    }
                    else
                    {
                        Dummyl_preseter_session_surveycountmodel.overallsurveypresent = false;
                    }

                }
                return 1;
            }

            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;

            }

        }



        /// <summary>
        /// Downloads the session main.
        /// </summary>
        /// <returns>The session main.</returns>

        public async static Task<int> DownloadSession_main_Local_UpdateData(string EventId, string Date)
        {
            // Fetches session rows changed since Date and passes each to
            // InsertsessionSessionFullListData_Updatedbyone_synch, awaited in turn, without
            // deleting anything first. The live and development URLs carry different col_day_date
            // values. Returns 1 for an empty list, and 0 when a null Sessionlist throws in ToList
            // or anything else fails.
            string _SessionupdateSyncURl;

            if (App.Liveordev == "Live")
            {
                _SessionupdateSyncURl = "https://www.conference-portal.example/iframe/sessions-iframe-app.php?table_name=eventfile308_sessions&session_id=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636167&updatedtime=" + Date + "";
            }
            else
            {
                _SessionupdateSyncURl = "https://www.conference-portal.example/iframe/sessions-iframe-app-DEV.php?table_name=eventfile308_sessions_DEV&session_id=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91678183611&updatedtime=" + Date + "";

            }

            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                var request_Sessiononeprofile = await httpclientStatic.GetAsync(_SessionupdateSyncURl);
                var datafeed_Sessiononeprofile = request_Sessiononeprofile.Content.ReadAsStringAsync();
                string json_Sessiononeprofile = datafeed_Sessiononeprofile.Result;
                // The reply uses the same Session_list.RootObject shape as the full session
                // downloads, so the updating insert receives the same Dummy_sessionFullList_main
                // rows.
                var Jsonsession_Sessiononeprofile = JsonConvert.DeserializeObject<Session_list.RootObject>(json_Sessiononeprofile);
                var Jsonsession_Sessiononeprofileds = Jsonsession_Sessiononeprofile.Sessionlist;

                List<Dummy_sessionFullList_main> Sessionprofilelist = new List<Dummy_sessionFullList_main>();
                Sessionprofilelist = Jsonsession_Sessiononeprofileds.ToList();
                if (Sessionprofilelist.Count > 0)
                {
                    foreach (var items in Sessionprofilelist)
                    {
                        await DacSessionFullList.InsertsessionSessionFullListData_Updatedbyone_synch(items);
                    }
                }

                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;

            }

        }


        public async static Task<int> DownloadSession_main_Local(string EventId)
        {

            // Drops the session full list table and reloads it from the session feed, sending
            // EventId as the session_id value. Each row goes through
            // InsertsessionSessionFullListData_synch. Download_sessionFullList writes through the
            // same DacSessionFullList helper, but with InsertFullsessionListData.
            string _SessionSyncURl;

            if (App.Liveordev == "Live")
            {
                _SessionSyncURl = "https://www.conference-portal.example/iframe/sessions-iframe-app.php?table_name=eventfile308_sessions&session_id=" + EventId + "&col_day_date=d3r3c91605636167";
            }
            else
            {
                _SessionSyncURl = "https://www.conference-portal.example/iframe/sessions-iframe-app-DEV.php?table_name=eventfile308_sessions_DEV&session_id=" + EventId + "&col_day_date=d3r3c91605636167";

            }

            try
            {

                // The drop runs before the request, so after a failed request or parse the table
                // stays as the drop left it.
                DacSessionFullList.Droptable();
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                var request_Sessionprofile = await httpclientStatic.GetAsync(_SessionSyncURl);
                var datafeed_Sessionprofile = request_Sessionprofile.Content.ReadAsStringAsync();
                string json_Sessionprofile = datafeed_Sessionprofile.Result;
                var Jsonsession_Sessionprofile = JsonConvert.DeserializeObject<Session_list.RootObject>(json_Sessionprofile);
                var Jsonsession_Sessionprofileds = Jsonsession_Sessionprofile.Sessionlist;

                List<Dummy_sessionFullList_main> Sessionprofilelist = new List<Dummy_sessionFullList_main>();
                Sessionprofilelist = Jsonsession_Sessionprofileds.ToList();
                if (Sessionprofilelist.Count > 0)
                {
                    foreach (var items in Sessionprofilelist)
                    {
                        // Inserts are awaited one at a time in feed order; an exception part-way
                        // leaves only the rows written before it.
                        await DacSessionFullList.InsertsessionSessionFullListData_synch(items);
                    }
                }

                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;

            }

        }



        /// <summary>
        /// Downloads the speaker main.
        /// </summary>
        /// <returns>The speaker main.</returns>

        public async static Task<int> Download_presenter_main_UpdateData(string EventId, string Date)
        {

            // Fetches presenter rows changed since Date and passes each to
            // DacPresenter_Sessionmain.InsertpresenterSessionFullListData_Updated_sync without
            // deleting first. The reply's Sessionspeaker array has the same shape that
            // Download_presenter_main reads. Returns 1 for an empty list and 0 after any
            // exception, including a null array in ToList.
            string _PresenterupdateSyncURl;

            if (App.Liveordev == "Live")
            {
                _PresenterupdateSyncURl = "https://www.conference-portal.example/iframe/presenter-iframe-app.php?table_name=eventfile308_presenters&id_event=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636385&updatedtime=" + Date + "";
            }
            else
            {

                _PresenterupdateSyncURl = "https://www.conference-portal.example/iframe/presenter-iframe-app-DEV.php?table_name=eventfile308_presenters_DEV&id_event=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636385&updatedtime=" + Date + "";

            }



            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                var request_presenterprofile = await httpclientStatic.GetAsync(_PresenterupdateSyncURl);

                var datafeed_presenterprofile = request_presenterprofile.Content.ReadAsStringAsync();
                string json_presenterprofile = datafeed_presenterprofile.Result;
                // A body that parses to null makes the Sessionspeaker read on the next line throw,
                // returning 0.
                var Jsonpresenter_presenterprofile = JsonConvert.DeserializeObject<SessionPresenter.RootObject>(json_presenterprofile);
                var json_presenterprofileds = Jsonpresenter_presenterprofile.Sessionspeaker;

                List<DummyTablesmodel.Dummy_presenter_main> presenter_presenterprofilelist = new List<DummyTablesmodel.Dummy_presenter_main>();
                presenter_presenterprofilelist = json_presenterprofileds.ToList();


                if (presenter_presenterprofilelist.Count > 0)
                {
                    foreach (var items in presenter_presenterprofilelist)
                    {
                        DacPresenter_Sessionmain.InsertpresenterSessionFullListData_Updated_sync(items);
                    }
                }
                return 1;
            }

            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;

            }

        }

        /// <summary>
        /// Rebuilds the welcome message table. Existing welcome rows for EventId are deleted, the
        /// eventfile308_notification_wel_me table is dropped and created again, and then each
        /// notification sent for Datestamp and userid is inserted into it. Returns 1 when rows were
        /// inserted. An empty feed returns 0 after deleting EventId's rows from the main
        /// notification table, and any exception returns 0 after reporting.
        /// </summary>
        public async static Task<int> Download_NotificationData_Updated(string EventId, string Datestamp, string userid)
        {

            try
            {
                // The URL is built inside the try and, like the other two values, Datestamp and
                // userid are appended without encoding.
                string _NotificationdataURl;

                if (App.Liveordev == "Live")
                {
                    _NotificationdataURl = "https://www.conference-portal.example/iframe_migration2016/notification-iframe-app.php?table_name=eventfile308_notification&event_id=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636385&updatedtime=" + Datestamp + "&userid=" + userid + "";

                }
                else
                {
                    _NotificationdataURl = "https://www.conference-portal.example/iframe_migration2016/notification-iframe-app-dev.php?table_name=eventfile308_notification_dev&event_id=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636385&updatedtime=" + Datestamp + "&userid=" + userid + "";

                }



                DacNotificationdataBaseforNotifiction.DeleteNotificationTableData_WelcomeMessage(EventId);
                // The table is dropped and then created, in that order, so the inserts below start
                // from a newly created table.
                DacNotificationdataBaseforNotifiction.Droptable_Notification("eventfile308_notification_wel_me");
                DacNotificationdataBaseforNotifiction.CreateTabl_Notification("eventfile308_notification_wel_me");

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                var request_Notificationdata = await httpclientStatic.GetAsync(_NotificationdataURl);

                var datafeed_Notificationdata = request_Notificationdata.Content.ReadAsStringAsync();
                string json_Notificationdata = datafeed_Notificationdata.Result;
                // The reply is parsed into Notificationdatamodel_updated.RootObject. A body that
                // parses to null throws on the notificationdata read, and a null array throws in
                // ToList; both return 0 after the table was already rebuilt.
                var notificationRoot = JsonConvert.DeserializeObject<Notificationdatamodel_updated.RootObject>(json_Notificationdata);
                var Jsonnotificationdata_Notificationdata = notificationRoot.notificationdata;
                List<Notificationmodel_addwelcome_Updated_Date> notificationdata = new List<Notificationmodel_addwelcome_Updated_Date>();
                notificationdata = Jsonnotificationdata_Notificationdata.ToList();


                if (notificationdata != null)
                {
                    if (notificationdata.Count > 0)
                    {
                        foreach (var items in notificationdata)
                        {
                            // Rows go into the welcome table here, while
                            // Download_NotificationData_FromAppcs sends the same reply to the main
                            // notification table.
                            DacNotificationdataBaseforNotifiction.Inserteventfile308_notification_wel_me(items);


                        }
                    }
                    else
                    {
                        // The empty-feed branch clears the main notification table for EventId,
                        // not the welcome table rebuilt above.
                        DacNotificationdataBaseforNotifiction.DeleteNotificationTableData(EventId);

                        return 0;
                    }
                    return 1;
                }
                else
                {
                    DacNotificationdataBaseforNotifiction.DeleteNotificationTableData(EventId);

                    return 0;
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }
        }


        /// <summary>
        /// Sends the same request as Download_NotificationData_Updated, but keeps the current rows
        /// and adds each reply row to the main notification table through InserNotificationData. An
        /// empty reply deletes EventId's notifications and returns 0, a non-empty one returns 1,
        /// and any exception returns 0 after reporting. Leaves httpclientStatic set.
        /// </summary>
        public async static Task<int> Download_NotificationData_FromAppcs(string EventId, string Datestamp, string userid)
        {
            string _NotificationdataURl;

            if (App.Liveordev == "Live")
            {
                _NotificationdataURl = "https://www.conference-portal.example/iframe_migration2016/notification-iframe-app.php?table_name=eventfile308_notification&event_id=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636385&updatedtime=" + Datestamp + "&userid=" + userid + "";

            }
            else
            {
                _NotificationdataURl = "https://www.conference-portal.example/iframe_migration2016/notification-iframe-app-dev.php?table_name=eventfile308_notification_dev&event_id=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636385&updatedtime=" + Datestamp + "&userid=" + userid + "";

            }



            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                var request_Notificationdata = await httpclientStatic.GetAsync(_NotificationdataURl);

                var datafeed_Notificationdata = request_Notificationdata.Content.ReadAsStringAsync();
                string json_Notificationdata = datafeed_Notificationdata.Result;
                var notificationRoot = JsonConvert.DeserializeObject<Notificationdatamodel_updated.RootObject>(json_Notificationdata);
                var Jsonnotificationdata_Notificationdata = notificationRoot.notificationdata;
                List<Notificationmodel_addwelcome_Updated_Date> notificationdata = new List<Notificationmodel_addwelcome_Updated_Date>();
                notificationdata = Jsonnotificationdata_Notificationdata.ToList();


                if (notificationdata != null)
                {
                    if (notificationdata.Count > 0)
                    {
                        foreach (var items in notificationdata)
                        {
                            // Each insert is awaited, so notifications are added one at a time in
                            // feed order.
                            await DacNotificationdataBaseforNotifiction.InserNotificationData(items);
                        }
                    }
                    else
                    {
                        // An empty reply removes the event's existing notifications, so after this
                        // call the table holds none for EventId.
                        DacNotificationdataBaseforNotifiction.DeleteNotificationTableData(EventId);

                        return 0;
                    }
                    return 1;
                }
                else
                {
                    DacNotificationdataBaseforNotifiction.DeleteNotificationTableData(EventId);

                    return 0;
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }
        }




        /// <summary>
        /// <para>AdditionalData<param name="EventId"></param></para>
        /// </summary>
        /// <returns>Download exhibitors Additional data</returns>

        public async static Task<int> Download_exhibitors_sponsors_UpdatedData(string EventId, string Date)
        {
            // Replaces this event's rows in the exhibitor master table with the exhibitor email
            // message feed for Date. Rows are deleted by EventId first, and each reply row is
            // written with InsertSession_exhibitors_MasterLocal, the same insert
            // Download_exhibitors_sponsors_manster uses. An empty reply returns 0 after a second
            // delete, and 1 means at least one row was written.
            string _AdditionalDataURl;

            if (App.Liveordev == "Live")
            {
                _AdditionalDataURl = "https://www.conference-portal.example/iframe/exhibitors-emailmessages-iframe-app.php?table_name=eventfile308_exhibitor_emailmessages&id_event=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636457&updatedtime=" + Date + "";
            }
            else
            {
                _AdditionalDataURl = "https://www.conference-portal.example/iframe/exhibitors-emailmessages-iframe-app-dev.php?table_name=eventfile308_exhibitor_emailmessages_dev&id_event=YOUR_ACCESS_TOKEN&col_day_date=d3r3c91605636457&updatedtime=" + Date + "";

            }



            try
            {
                // The delete is awaited before the request, so the exhibitor rows that
                // Download_exhibitors_sponsors_manster wrote for this event are removed whatever
                // the reply turns out to hold.
                await DacCommonMaster.DeSession_Exhibitors_MasterRowByEveID(EventId);

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                var AdditionalDataresponse = await httpclientStatic.GetAsync(_AdditionalDataURl);

                var AdditionalDatadatafeed = AdditionalDataresponse.Content.ReadAsStringAsync();
                string AdditionalDataString = AdditionalDatadatafeed.Result;

                // The reply is parsed into ExhibitorMessages.RootObject; a null
                // Exhibitoremailmessages array throws in ToList and returns 0.
                var AdditionalDataJsonstring = JsonConvert.DeserializeObject<ExhibitorMessages.RootObject>(AdditionalDataString);
                var AdditionalDatads = AdditionalDataJsonstring.Exhibitoremailmessages;
                List<DummyTablesmodel.Dummy_Exhibitor_common_local> AdditionalDatalist = new List<DummyTablesmodel.Dummy_Exhibitor_common_local>();
                AdditionalDatalist = AdditionalDatads.ToList();

                if (AdditionalDatalist != null)
                {
                    if (AdditionalDatalist.Count > 0)
                    {
                        foreach (var items in AdditionalDatalist)
                        {
                            DacCommonMaster.InsertSession_exhibitors_MasterLocal(items);
                        }

                    }
                    else
                    {
                        await DacCommonMaster.DeSession_Exhibitors_MasterRowByEveID(EventId);
                        return 0;
                    }

                    return 1;
                }
                else
                {
                    await DacCommonMaster.DeSession_Exhibitors_MasterRowByEveID(EventId);
                    return 0;
                }

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }
        }

        #endregion

        // ======== FIRST TIME SYNC ======

        /// <summary>
        /// DownloadSession_theme_master_Local
        /// </summary>


        public async static Task<int> DownloadSession_theme_master_Local(string EventId)
        {
            // Runs two downloads in sequence on the shared client. The first is the theme external
            // group feed, which replaces EventId's theme master rows. The second is the highlights
            // feed, whose entries are added without a delete. 1 is returned only when both
            // succeed; if the highlights part throws, the theme rows from the first part stay and
            // the method returns 0.
            string _SessionthememasterURl;
            string _SessionHighligthURl;

            if (App.Liveordev == "Live")
            {
                _SessionthememasterURl = "https://www.conference-portal.example/iframe/themeexternalgrp-iframe-app.php?table_name=eventfile308_themeexternalgroup&id_event=" + EventId + "&col_day_date=d3r3c91605636286";
                // The highlights address passes EventId as evid and has no table_name or
                // col_day_date parameter.
                _SessionHighligthURl = "https://www.conference-portal.example/highlights/HighlightsJson.php?evid=" + EventId;
            }
            else
            {
                _SessionthememasterURl = "https://www.conference-portal.example/iframe/themeexternalgrp-iframe-app-DEV.php?table_name=eventfile308_themeexternalgroup_DEV&id_event=" + EventId + "&col_day_date=d3r3c91605636286";
                _SessionHighligthURl = "https://www.conference-portal.example/highlights/HighlightsJson_DEV.php?evid=" + EventId;


            }

            // A failed download returns 0, as the other downloads do, so the caller keeps its rows.
            try
            {
            // Only the theme master rows are deleted; highlight rows written by earlier runs are
            // not removed by this method.
            await DacCommonMaster.DeSession_theme_MasterRowByEveID(EventId);


            if (httpclientStatic == null)
            {
                httpclientStatic = new HttpClient(new NativeMessageHandler());
            }

            var request_thememaster = await httpclientStatic.GetAsync(_SessionthememasterURl);

            var datafeed_thememaster = request_thememaster.Content.ReadAsStringAsync();
            string json_thememaster = datafeed_thememaster.Result;
            // A body that parses to null throws on the Session_Theme read; a null array skips the
            // inserts and the method goes on to the highlights.
            var Json_thememaster = JsonConvert.DeserializeObject<Session_ThemeMaster.RootObject>(json_thememaster).Session_Theme;
            List<Dummy_session_thememaster> Themejson_thememaster = new List<Dummy_session_thememaster>();

            if (Json_thememaster != null)
            {
                Themejson_thememaster = Json_thememaster.ToList();

                foreach (var item in Themejson_thememaster)
                {
                    DacCommonMaster.InsertSession_Theme_MasterLocal(item);
                }
            }


            //DownloadHighlits

            // The await above may resume on another thread, whose client is not made yet.
            if (httpclientStatic == null)
            {
                httpclientStatic = new HttpClient(new NativeMessageHandler());
            }
            // The variables from the theme download are reused for the highlights reply; the theme
            // rows have all been written by this point.
            request_thememaster = await httpclientStatic.GetAsync(_SessionHighligthURl);

            datafeed_thememaster = request_thememaster.Content.ReadAsStringAsync();
            json_thememaster = datafeed_thememaster.Result;
            // The highlights root holds its array in data. A null array skips the inserts and
            // still reaches the return of 1.
            var highlights = JsonConvert.DeserializeObject<HighlighMaster.RootObject>(json_thememaster).data;
            List<Dummy_Highlits_main_title_tableonlymodel> highlightList = new List<Dummy_Highlits_main_title_tableonlymodel>();
            if (highlights != null)
            {
                highlightList = highlights.ToList();

                foreach (var item in highlightList)
                {
                    DacCommonMaster.InsertSession_Highlits_MasterLocal(item);
                }
            }
            httpclientStatic = null;
            return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }
        }


        /// session exhibitors _master_local
        public async static Task<int> Download_exhibitors_sponsors_manster(string EventId)
        {
            // Replaces EventId's exhibitor master rows from the exhibitor list, filtered by
            // WSFieldsConstant.ExhType and requested with custom ordering. It then publishes a
            // sync status and runs the exhibitor profile sync. Returns 1 only when
            // Sync_get_exhibitors also completes without throwing.
            string _exhibitors_sponsorsmasterURl;

            if (App.Liveordev == "Live")
            {
                _exhibitors_sponsorsmasterURl = "https://www.conference-portal.example/iframe/exhibitors-iframe-app-app.php?table_name=eventfile308_exhibitors&id_event=" + EventId + "&id_type=" + WSFieldsConstant.ExhType + "&order=custom&col_day_date=d3r3c91687330521";
            }
            else
            {
                _exhibitors_sponsorsmasterURl = "https://www.conference-portal.example/iframe/exhibitors-iframe-app-dev.php?table_name=eventfile308_exhibitors_dev&id_event=" + EventId + "&id_type=" + WSFieldsConstant.ExhType + "&order=custom&col_day_date=d3r3c91687330521";
            }

            // A failed download returns 0, as the other downloads do, so the caller keeps its rows.
            try
            {
            // The delete is awaited before the request, so a failed request leaves the event with
            // no exhibitor master rows.
            await DacCommonMaster.DeSession_Exhibitors_MasterRowByEveID(EventId);


            if (httpclientStatic == null)
            {
                httpclientStatic = new HttpClient(new NativeMessageHandler());
            }

            var request_Sessionmaster = await httpclientStatic.GetAsync(_exhibitors_sponsorsmasterURl);

            var datafeed_Sessionmaster = request_Sessionmaster.Content.ReadAsStringAsync();
            string json_Sessionmaster = datafeed_Sessionmaster.Result;
            // Session_Exhibitors is read directly off the parsed root; a null array skips the
            // inserts, while a root that parses to null throws and returns 0.
            var Jsonsession_Sessionmaster = JsonConvert.DeserializeObject<Exhibitor_List.RootObject>(json_Sessionmaster).Session_Exhibitors;
            List<DummyTablesmodel.Dummy_Exhibitor_common_local> Sessionjson = new List<DummyTablesmodel.Dummy_Exhibitor_common_local>();
            if (Jsonsession_Sessionmaster != null)
            {
                Sessionjson = Jsonsession_Sessionmaster.ToList();

                foreach (var item in Sessionjson)
                {
                    DacCommonMaster.InsertSession_exhibitors_MasterLocal(item);
                }
            }

            httpclientStatic = null;
            // The status is stored in Global.Sync_status and sent through MessagingCenter with the
            // message name "Sync_status" and the status string as sender, so a subscriber
            // registered with Subscribe<string>(..., "Sync_status") receives "Exhibitor_start".
            Global.Sync_status = "Exhibitor_start";
            Xamarin.Forms.MessagingCenter.Send<string>(Global.Sync_status, "Sync_status");
            Exhibitors_profile exhibitor_details = new Exhibitors_profile();
            // Sync_get_exhibitors runs after httpclientStatic was cleared above. An exception from
            // it is caught here and makes the result 0, although the exhibitor rows are already
            // stored.
            await exhibitor_details.Sync_get_exhibitors();

            return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }

        }



        /// session materialshandout _master_local

        public async static Task<int> Download_Material_Handout_Master_UpdateData(string EventId, string Date)
        {
            // Fetches handout rows for EventId changed since Date and passes each to
            // InsertSession_Materials_Handout_MasterLocal_Updated, awaited in turn, without
            // deleting first. A null Session_MaterialHandout array inserts nothing and returns 1;
            // a body that parses to null throws and returns 0.
            string _SessionMaterialshandoutmasterURl;

            if (App.Liveordev == "Live")
            {
                _SessionMaterialshandoutmasterURl = "https://www.conference-portal.example/iframe/material_handout-iframe-app.php?table_name=eventfile308_sessions_MaterialHandoutDescription&id_event=" + EventId + "&col_day_date=d3r3c91605636406&updatedtime=" + Date + "";
            }
            else
            {
                _SessionMaterialshandoutmasterURl = "https://www.conference-portal.example/iframe/material_handout-iframe-app-DEV.php?table_name=eventfile308_sessions_MaterialHandoutDescription_DEV&id_event=" + EventId + "&col_day_date=d3r3c91605636406&updatedtime=" + Date + "";
            }





            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                var request_Sessionmaster = await httpclientStatic.GetAsync(_SessionMaterialshandoutmasterURl);

                var datafeed_Sessionmaster = request_Sessionmaster.Content.ReadAsStringAsync();
                string json_Sessionmaster = datafeed_Sessionmaster.Result;
                // This update shares its reply type, Session_MaterialHandout.RootObject, with the
                // full handout download below; only the insert call differs.
                var Jsonsession_Sessionmaster = JsonConvert.DeserializeObject<Session_MaterialHandout.RootObject>(json_Sessionmaster).Session_MaterialHandout;
                List<Dummy_session_materialshandout_main> Sessionjson = new List<Dummy_session_materialshandout_main>();
                if (Jsonsession_Sessionmaster != null)
                {
                    Sessionjson = Jsonsession_Sessionmaster.ToList();

                    foreach (var item in Sessionjson)
                    {
                        await DacCommonMaster.InsertSession_Materials_Handout_MasterLocal_Updated(item);
                    }
                }

                // The shared client is cleared only after every insert completed; an exception
                // skips this and leaves it set.
                httpclientStatic = null;

                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }

        }

        public async static Task<int> Download_Material_Handout_Master(string EventId)
        {
            // Full reload of the handout table for EventId. The rows are deleted, the feed is
            // fetched, and each row is inserted through
            // InsertSession_Materials_Handout_MasterLocal, awaited one at a time. Returns 1 when
            // the array is null or empty, and 0 after reporting any exception.
            string _SessionMaterialshandoutmasterURl;

            if (App.Liveordev == "Live")
            {
                _SessionMaterialshandoutmasterURl = "https://www.conference-portal.example/iframe/material_handout-iframe-app.php?table_name=eventfile308_sessions_MaterialHandoutDescription&id_event=" + EventId + "&col_day_date=d3r3c91605636406";
            }
            else
            {
                _SessionMaterialshandoutmasterURl = "https://www.conference-portal.example/iframe/material_handout-iframe-app-DEV.php?table_name=eventfile308_sessions_MaterialHandoutDescription_DEV&id_event=" + EventId + "&col_day_date=d3r3c91605636406";
            }

            // A failed download returns 0, as the other downloads do, so the caller keeps its rows.
            try
            {
            // The delete is awaited before the request; after a failure the event has no handout
            // rows.
            await DacCommonMaster.DeSession_Materials_Handout_MasterRowByEveID(EventId);


            if (httpclientStatic == null)
            {
                httpclientStatic = new HttpClient(new NativeMessageHandler());
            }

            var request_Sessionmaster = await httpclientStatic.GetAsync(_SessionMaterialshandoutmasterURl);

            var datafeed_Sessionmaster = request_Sessionmaster.Content.ReadAsStringAsync();
            string json_Sessionmaster = datafeed_Sessionmaster.Result;
            var Jsonsession_Sessionmaster = JsonConvert.DeserializeObject<Session_MaterialHandout.RootObject>(json_Sessionmaster).Session_MaterialHandout;
            List<Dummy_session_materialshandout_main> Sessionjson = new List<Dummy_session_materialshandout_main>();
            if (Jsonsession_Sessionmaster != null)
            {
                Sessionjson = Jsonsession_Sessionmaster.ToList();

                foreach (var item in Sessionjson)
                {
                    await DacCommonMaster.InsertSession_Materials_Handout_MasterLocal(item);
                }
            }

            httpclientStatic = null;
            return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }
        }


        /// session presenter _master_local

        public async static Task<int> Download_presenter_main(string EventId)
        {
            // Full reload of the presenter main table for EventId. Rows are deleted by event, the
            // presenter feed is fetched, and each Sessionspeaker entry is inserted with
            // InsertpresenterSessionFullListData. Returns 1 when the array is null or empty, and 0
            // after any exception.
            string _Sessionspeakermainmasterwelcome;

            if (App.Liveordev == "Live")
            {
                _Sessionspeakermainmasterwelcome = "https://www.conference-portal.example/iframe/presenter-iframe-app.php?table_name=eventfile308_presenters&id_event=" + EventId + "&col_day_date=d3r2c91654617692";
            }
            else
            {
                _Sessionspeakermainmasterwelcome = "https://www.conference-portal.example/iframe/presenter-iframe-app-DEV.php?table_name=eventfile308_presenters_DEV&id_event=" + EventId + "&col_day_date=d3r2c91654617692";
            }


            // A failed download returns 0, as the other downloads do, so the caller keeps its rows.
            try
            {
            // The delete is awaited before the request, so the event's presenters are absent from
            // the table until the inserts finish.
            await DacPresenter_Sessionmain.DeSession_presenter_main_RowByEveID(EventId);


            if (httpclientStatic == null)
            {
                httpclientStatic = new HttpClient(new NativeMessageHandler());
            }

            var request_Sessionmaster = await httpclientStatic.GetAsync(_Sessionspeakermainmasterwelcome);

            var datafeed_Sessionmaster = request_Sessionmaster.Content.ReadAsStringAsync();
            string json_Sessionmaster = datafeed_Sessionmaster.Result;
            var Jsonsession_Sessionmaster = JsonConvert.DeserializeObject<SessionPresenter.RootObject>(json_Sessionmaster).Sessionspeaker;
            List<DummyTablesmodel.Dummy_presenter_main> Sessionjson = new List<DummyTablesmodel.Dummy_presenter_main>();
            if (Jsonsession_Sessionmaster != null)
            {
                Sessionjson = Jsonsession_Sessionmaster.ToList();

                foreach (var item in Sessionjson)
                {
                    DacPresenter_Sessionmain.InsertpresenterSessionFullListData(item);
                }
            }

            httpclientStatic = null;
            return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;
            }
        }


        // ------ MYSCHEDULE ------- 


        /// <summary>
        /// Gets my schedule data updated.
        /// </summary>
        /// <returns>My Schedule data.</returns>
        /// <param name="EventID">Event I.</param>
        /// <param name="userGuid">User GUID.</param>
        /// <param name="Date">Date.</param>
        public async static Task<int> GetMyScheduleData_Updated(string EventID, string userGuid, string Date)
        {
            // Adds the user's schedule entries for EventID changed since Date to the local
            // schedule table. EventID, userGuid and Date go into the query unencoded, and nothing
            // is deleted first. The insert is the same one GetMyScheduleData uses. Leaves
            // httpclientStatic set.
            string _MyScheduleupdateSyncURl;

            if (App.Liveordev == "Live")
            {
                _MyScheduleupdateSyncURl = "https://www.conference-portal.example/iframe/myschedule-iframe-app.php?table_name=eventfile308_mysessions&id_event=" + EventID + "&col_day_date=d3r3c91605636488&id_user=" + userGuid + "&updatedtime=" + Date + "";
            }
            else
            {
                _MyScheduleupdateSyncURl = "https://www.conference-portal.example/iframe/myschedule-iframe-app-dev.php?table_name=eventfile308_mysessions_dev&id_event=" + EventID + "&col_day_date=d3r3c91605636488&id_user=" + userGuid + "&updatedtime=" + Date + "";
            }

            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                var request_Myscheduleone = await httpclientStatic.GetAsync(_MyScheduleupdateSyncURl);
                var datafeed_Myscheduleone = request_Myscheduleone.Content.ReadAsStringAsync();
                string json_Myscheduleone = datafeed_Myscheduleone.Result;
                // A body that parses to null throws on the Myschedulesitelist read, and a null
                // list throws in ToList; both return 0.
                var Jsonmyschedule_Myscheduleone = JsonConvert.DeserializeObject<MySchedule_Tablelist.RootObject>(json_Myscheduleone);
                var Jsonmyschedule_Myscheduleoneds = Jsonmyschedule_Myscheduleone.Myschedulesitelist;

                List<Dummy_user_schedule_regs> myschedulelist = new List<Dummy_user_schedule_regs>();
                myschedulelist = Jsonmyschedule_Myscheduleoneds.ToList();
                if (myschedulelist.Count > 0)
                {
                    foreach (var items in myschedulelist)
                    {
                        // Each entry is awaited before the next, so schedule rows are stored in
                        // feed order.
                        await DacUser_session_schedule.Insertuser_session_schedule_OnlytablelOneTimeSync(items);
                    }
                }

                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;

            }

        }


        /// <summary>
        /// Gets my schedule data.
        /// </summary>
        /// <returns>My Schedule data.</returns>
        /// <param name="EventID">Event I.</param>
        /// <param name="userGuid">User GUID.</param>
        public async static Task<int> GetMyScheduleData(string EventID, string userGuid)
        {
            // Same steps as GetMyScheduleData_Updated, but the query has no updatedtime value.
            // Entries are added to the schedule table with
            // Insertuser_session_schedule_OnlytablelOneTimeSync, and earlier rows are not deleted.
            // Returns 1 for an empty list and 0 after any exception.
            string _MyScheduleSyncURl;

            if (App.Liveordev == "Live")
            {
                _MyScheduleSyncURl = "https://www.conference-portal.example/iframe/myschedule-iframe-app.php?table_name=eventfile308_mysessions&id_event=" + EventID + "&col_day_date=d3r3c91605636488&id_user=" + userGuid;
            }
            else
            {
                _MyScheduleSyncURl = "https://www.conference-portal.example/iframe/myschedule-iframe-app-dev.php?table_name=eventfile308_mysessions_dev&id_event=" + EventID + "&col_day_date=d3r3c91605636488&id_user=" + userGuid;
            }

            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                // EventID and userGuid are appended without encoding, so their characters reach
                // the query exactly as given.
                var request_my = await httpclientStatic.GetAsync(_MyScheduleSyncURl);
                var datafeed_my = request_my.Content.ReadAsStringAsync();
                string json_my = datafeed_my.Result;
                var Jsonmyschedule_my = JsonConvert.DeserializeObject<MySchedule_Tablelist.RootObject>(json_my);
                var Jsonmyschedule_myds = Jsonmyschedule_my.Myschedulesitelist;

                List<Dummy_user_schedule_regs> myschedulelist = new List<Dummy_user_schedule_regs>();
                myschedulelist = Jsonmyschedule_myds.ToList();
                if (myschedulelist.Count > 0)
                {
                    foreach (var items in myschedulelist)
                    {
                        await DacUser_session_schedule.Insertuser_session_schedule_OnlytablelOneTimeSync(items);
                    }
                }

                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;

            }

        }


        public async static Task<int> GetMyExhibitorData(string EventID, string userGuid)
        {
            // Adds the user's exhibitor list for EventID to the local my-exhibitors table through
            // Insertuser_my_exhibitor_OnlytablelOneTimeSync, awaited per row, without deleting
            // earlier rows. EventID and userGuid go into the query unencoded. Returns 1 for an
            // empty list and 0 after any exception, and leaves httpclientStatic set.
            string _MyExhibitorURl;
            if (App.Liveordev == "Live")
            {
                _MyExhibitorURl = "https://www.conference-portal.example/schedu_iframe_migration2016/myexhibitors_user_session-iframe-app.php?table_name=eventfile308_mysessions_exhibitors&id_event=" + EventID + "&col_day_date=d3r3c91605636562&id_user=" + userGuid;
            }
            else
            {
                _MyExhibitorURl = "https://www.conference-portal.example/schedu_iframe_migration2016/myexhibitors_user_session-iframe-app-dev.php?table_name=eventfile308_mysessions_exhibitors_dev&id_event=" + EventID + "&col_day_date=d3r3c91605636562&id_user=" + userGuid;
            }



            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                var request_my = await httpclientStatic.GetAsync(_MyExhibitorURl);
                var datafeed_my = request_my.Content.ReadAsStringAsync();
                string json_my = datafeed_my.Result;
                // The reply is parsed into MyExhibitor.RootObject; a null MyExhibitor array throws
                // in ToList and returns 0.
                var Jsonmyschedule_my = JsonConvert.DeserializeObject<MyExhibitor.RootObject>(json_my);
                var Jsonmyschedule_myds = Jsonmyschedule_my.MyExhibitor;

                List<Dummy_MyExhibitorsmodel> myschedulelist = new List<Dummy_MyExhibitorsmodel>();
                myschedulelist = Jsonmyschedule_myds.ToList();
                if (myschedulelist.Count > 0)
                {

                    foreach (var items in myschedulelist)
                    {
                        await DacUser_my_exhibitors.Insertuser_my_exhibitor_OnlytablelOneTimeSync(items);
                    }


                }

                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return 0;

            }

        }


        /// <summary>
        /// Looks up a user's details synchronously from userdetails.json on the schedule service,
        /// with User URL-encoded. On success it returns the reply's UserDetails and sets
        /// App.IsActiveConnection to 0. On any exception it returns a newly constructed
        /// QRCodeConactName and sets the flag to 1.
        /// </summary>
        public static QRCodeConactName GetContactName(string User)
        {
            string _ContactBaseUrl;
            if (App.Liveordev == "Live")
            {
                _ContactBaseUrl = " https://www.conference-portal.example/schedservice/";
            }
            else
            {
                _ContactBaseUrl = "http://dev.conference-portal.example/schedservice/";
            }


            try
            {


                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                // _AddRemoveMySchedule gets the same base address in both branches. It is the
                // shared static field that the other schedule service calls below also set.
                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = _ContactBaseUrl;
                }
                else
                {
                    _AddRemoveMySchedule = _ContactBaseUrl;


                }
                // The client is rebuilt with the schedule service BaseAddress so the relative
                // userdetails.json path resolves against it.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };


                // Both .Result calls block the caller until the reply has been read; there is no
                // timeout here beyond the HttpClient default.
                var content = httpclientStatic.GetAsync("userdetails.json?userid=" + WebUtility.UrlEncode(User)).Result.Content.ReadAsStringAsync().Result;
                var response = JsonConvert.DeserializeObject<QRCodeConactName.RootObject>(content);
                httpclientStatic = null;
                // App.IsActiveConnection is written only after the reply was parsed. If
                // UserDetails cannot be read, the catch still sets it to 1.
                App.IsActiveConnection = 0;
                return response.UserDetails;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                QRCodeConactName response = new QRCodeConactName();
                App.IsActiveConnection = 1;
                return response;
            }
        }



        /// <summary>
        /// Sends sessionID and user, both URL-encoded, to isusersharedcontactsession.jason on the
        /// schedule service and returns the parsed UserSharedSessions, blocking until the reply
        /// arrives. Success sets App.IsActiveConnection to 0. A failure returns a newly constructed
        /// UserSharedSessions and sets the flag to 1.
        /// </summary>
        public static UserSharedSessions CheckCountpresentercontactshare(string sessionID, string user)
        {
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-portal.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-portal.example/schedservice/";


                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };


                var content = httpclientStatic.GetAsync("isusersharedcontactsession.jason?session=" + WebUtility.UrlEncode(sessionID) + "&user=" + WebUtility.UrlEncode(user)).Result.Content.ReadAsStringAsync().Result;
                // The whole body is parsed as UserSharedSessions, without the RootObject wrapper
                // GetContactName uses. A body that parses to null is returned as null with the
                // flag set to 0, because nothing here reads from it.
                var response = JsonConvert.DeserializeObject<UserSharedSessions>(content);
                httpclientStatic = null;
                App.IsActiveConnection = 0;
                return response;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                UserSharedSessions response = new UserSharedSessions();
                App.IsActiveConnection = 1;
                return response;
            }
        }



        /// <summary>
        /// Sends exhibitor and user, both URL-encoded, to isusersharedcontact.jason and returns the
        /// parsed UserSharedSessions. It follows the same blocking, flag and failure rules as
        /// CheckCountpresentercontactshare: 0 and the reply on success, 1 and a newly constructed
        /// object on any exception.
        /// </summary>
        public static UserSharedSessions CheckCountexhibitorcontactshare(string exhibitor, string user)
        {
            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-portal.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-portal.example/schedservice/";


                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };


                var content = httpclientStatic.GetAsync("isusersharedcontact.jason?exhibitor=" + WebUtility.UrlEncode(exhibitor) + "&user=" + WebUtility.UrlEncode(user)).Result.Content.ReadAsStringAsync().Result;
                // As in the session variant, a body that parses to null comes back as null rather
                // than as an empty object.
                var response = JsonConvert.DeserializeObject<UserSharedSessions>(content);
                httpclientStatic = null;
                App.IsActiveConnection = 0;
                return response;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                UserSharedSessions response = new UserSharedSessions();
                App.IsActiveConnection = 1;
                return response;
            }
        }

        /// <summary>
        /// Sends EventId, User and notificationID to staffreply.jason and returns the parsed
        /// AddToMySchedule. EventId and User are URL-encoded, but notificationID is appended as
        /// given. On failure the returned object carries a result whose message is "error", and
        /// App.IsActiveConnection is set to 1.
        /// </summary>
        public static AddToMySchedule Staffreplymsg(string EventId, string User, string notificationID)
        {

            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-portal.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-portal.example/schedservice/";


                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };

                // A notificationID containing '&' or '#' changes the query, because it is not
                // passed through WebUtility.UrlEncode as the other two values are.
                var content = httpclientStatic.GetAsync("staffreply.jason?event=" + WebUtility.UrlEncode(EventId) + "&user=" + WebUtility.UrlEncode(User) + "&notificationid=" + notificationID).Result.Content.ReadAsStringAsync().Result;
                var response = JsonConvert.DeserializeObject<AddToMySchedule>(content);
                httpclientStatic = null;
                App.IsActiveConnection = 0;
                return response;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                // The failure object here is filled in, so a caller reading result.message gets
                // "error"; the remove calls below return a default AddToMySchedule instead.
                AddToMySchedule response = new AddToMySchedule { result = new Errormsg { message = "error" } };
                App.IsActiveConnection = 1;
                return response;
            }
        }


        /// <summary>
        /// RemoveFromMySchedule.
        /// </summary>
        /// <returns>RemoveFromMySchedule.</returns>
        /// <param name="EventId">Event I.</param>
        /// <param name="User">User.</param>
        /// <param name="sessionID">Session I.</param>


        public static AddToMySchedule RemoveFromMySchedule(string EventId, string User, int sessionID)

        {

            // Blocks while it asks the schedule service to remove session sessionID from User's
            // schedule for EventId, and returns the parsed AddToMySchedule. Success sets
            // App.IsActiveConnection to 0. Any exception returns a default AddToMySchedule and
            // sets the flag to 1.
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-portal.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-portal.example/schedservice/";


                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };

                // sessionID is an int, so it is appended as its decimal text; for example 17 adds
                // "&sessionid=17". EventId and User are URL-encoded.
                var content = httpclientStatic.GetAsync("myschedule_remove.json?event=" + WebUtility.UrlEncode(EventId) + "&user=" + WebUtility.UrlEncode(User) + "&sessionid=" + sessionID).Result.Content.ReadAsStringAsync().Result;
                var response = JsonConvert.DeserializeObject<AddToMySchedule>(content);
                httpclientStatic = null;
                App.IsActiveConnection = 0;
                return response;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                AddToMySchedule response = new AddToMySchedule();
                App.IsActiveConnection = 1;
                return response;
            }
        }


        /// <summary>
        /// Blocking call to myexhibitor_remove.json with User and EventId URL-encoded and
        /// exhibitorid appended as given, in the order user, event, exhibitorid. Returns the parsed
        /// AddToMySchedule and sets App.IsActiveConnection to 0. After any exception it returns a
        /// default AddToMySchedule and sets the flag to 1.
        /// </summary>
        public static AddToMySchedule RemoveFromMyExhibitor(string EventId, string User, string exhibitorid)
        {

            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-portal.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-portal.example/schedservice/";


                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };

                var content = httpclientStatic.GetAsync("myexhibitor_remove.json?user=" + WebUtility.UrlEncode(User) + "&event=" + WebUtility.UrlEncode(EventId) + "&exhibitorid=" + exhibitorid).Result.Content.ReadAsStringAsync().Result;
                var response = JsonConvert.DeserializeObject<AddToMySchedule>(content);
                httpclientStatic = null;
                App.IsActiveConnection = 0;
                return response;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                AddToMySchedule response = new AddToMySchedule();
                App.IsActiveConnection = 1;
                return response;
            }
        }

        /// <summary>
        /// Queries sessionsurvey_check.json with EventID, sessionid and userid, all URL-encoded,
        /// and returns the parsed CheckSessionSurveyCount, blocking until the reply arrives. This
        /// call and CheckEventSurveyCount leave App.IsActiveConnection unchanged. A failure returns
        /// a newly constructed CheckSessionSurveyCount.
        /// </summary>
        public static CheckSessionSurveyCount ChecksessionSurveyCountIstheir(string EventID, string userid, string sessionid)

        {

            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-portal.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-portal.example/schedservice/";


                }

                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };

                var content = httpclientStatic.GetAsync("sessionsurvey_check.json?event=" + WebUtility.UrlEncode(EventID) + "&sessionid=" + WebUtility.UrlEncode(sessionid) + "&userid=" + WebUtility.UrlEncode(userid)).Result.Content.ReadAsStringAsync().Result;

                // A body that parses to null is returned as null, while an exception produces an
                // empty object, so callers see two different shapes for no data.
                var response = JsonConvert.DeserializeObject<CheckSessionSurveyCount>(content);
                httpclientStatic = null;
                return response;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return new CheckSessionSurveyCount();
            }
        }


        /// <summary>
        /// Queries schedulesurvey_check.json with EventID and userid, both URL-encoded, and returns
        /// the parsed CheckEventSurveyCount. It blocks for the request and returns a newly
        /// constructed CheckEventSurveyCount after any exception. App.IsActiveConnection is not
        /// changed.
        /// </summary>
        public static CheckEventSurveyCount CheckEventSurveyCount(string EventID, string userid)

        {


            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }


                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-portal.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-portal.example/schedservice/";


                }

                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };

                var content = httpclientStatic.GetAsync("schedulesurvey_check.json?event=" + WebUtility.UrlEncode(EventID) + "&userid=" + WebUtility.UrlEncode(userid)).Result.Content.ReadAsStringAsync().Result;

                var response = JsonConvert.DeserializeObject<CheckEventSurveyCount>(content);
                // The shared client is cleared only on success; after an exception the client with
                // the schedule service BaseAddress stays in httpclientStatic.
                httpclientStatic = null;
                return response;
            }

            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return new CheckEventSurveyCount();
            }
        }



    }
}
