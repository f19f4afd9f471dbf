/*
 * Pulls event data from the schedule and cache web services and copies it into local tables and
 * App-wide settings. Each method picks a base URL from App.Liveordev: "Live" selects the
 * production host and any other value selects the dev host. It then stores a new HttpClient in the
 * shared httpclientStatic field and blocks on the GET and on reading the body. The JSON is turned
 * into a RootObject with Json.NET, and each row is copied into a new model object passed to a
 * table helper's SaveItem. Every method except CallStreamSessionList replaces the rows already in
 * its table, and each returns 1 on success or 0 after reporting a caught exception to App Center
 * Crashes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelneTo.Models;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net;
using PCLStorage;
using Microsoft.AppCenter.Crashes;


namespace TelneTo
{
    public partial class WebControl
    {
        /// <summary>
        /// Refreshes the stored availability of each session from the schedule service's
        /// fullsessionslist endpoint for App.EventID. It returns 1 once all rows are saved. If any
        /// step throws, the error is reported, App.IsActiveConnection is set to 1 and it returns 0.
        /// No await appears, so the whole method runs on the caller's thread and the task it
        /// returns is already complete.
        /// </summary>
        public async Task<int> LoadUpdatedSessionFullData()
        {
            try
            {


                Session_Full_List_Data session_Full_List = new Session_Full_List_Data();
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                if (App.Liveordev == "Live")
                {
                    // "Live" picks the production schedule host; any other App.Liveordev value
                    // falls through to the dev host below.
                    _AddRemoveMySchedule = " https://www.events-portal.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.events-portal.example/schedservice/";

                }
                // A new client takes the base address, since HttpClient refuses a BaseAddress
                // change once a client has sent its first request.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };
                // UrlEncode keeps the id inside one query value. For example, an id of "A&B 1" is
                // sent as "A%26B+1", so it cannot start a second parameter.
                string encodedEventId = WebUtility.UrlEncode(App.EventID);
                // The status code is not inspected here. Whatever body comes back goes straight to
                // Json.NET, and a body that is not the expected JSON ends in the catch block
                // before the table is touched.
                var result = httpclientStatic.GetAsync("fullsessionslist?event=" + encodedEventId).Result.Content.ReadAsStringAsync().Result;
                Session_Full_List.RootObject jsonData = JsonConvert.DeserializeObject<Session_Full_List.RootObject>(result);
                {

                    if (session_Full_List == null)
                        session_Full_List = new Session_Full_List_Data();
                    // Old rows are deleted only when the answer holds a list. If saving a row
                    // fails, the table is left partly filled.
                    if (jsonData.sessionfulllist != null && session_Full_List.GetCount() > 0)
                        session_Full_List.DeleteItem();
                    var list = jsonData.sessionfulllist;
                    List<Session_Full_List> tempList = new List<Session_Full_List>();
                    // If the response has no sessionfulllist, ToList throws ArgumentNullException
                    // on the null source and the method returns 0 with the old rows kept.
                    tempList = list.ToList();
                    // Only available and sessionid are copied from each server row; each copy is
                    // handed to SaveItem in turn.
                    if (tempList.Count > 0)
                    {
                        foreach (var data in tempList)
                        {
                            Session_Full_List tempdata = new Session_Full_List();
                            tempdata.available = data.available;
                            tempdata.sessionid = data.sessionid;
                            session_Full_List.SaveItem(tempdata);
                        }



                    }
                }

                return 1;

            }
            catch (Exception ex)
            {
                // Network, JSON and storage errors all end here alike: they are reported,
                // App.IsActiveConnection is set to 1, and the caller only sees 0.
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
              
            }
        }
        /// <summary>
        /// Replaces the stored master notifications for the given event with the cache service's
        /// master_notification table. Each row is stamped as already fired, unarchived and not new
        /// before it is saved.
        /// </summary>
        public async Task<int> LoadNotification(string EventId)
        {
            try
            {


                Dummymaster_notification Notification = new Dummymaster_notification();
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.events-portal.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.events-portal.example/cacheservice/";

                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                string encodedEventId = WebUtility.UrlEncode(EventId);
                var result = httpclientStatic.GetAsync("cache.json?table=master_notification&event=" + encodedEventId).Result.Content.ReadAsStringAsync().Result;
                Dummy_Notification.RootObject jsonData = JsonConvert.DeserializeObject<Dummy_Notification.RootObject>(result);

                if (Notification == null)
                    Notification = new Dummymaster_notification();
                // The table is cleared before the list is read, with no null check on
                // master_notification. A response without that list, or an error inside the loop,
                // therefore leaves the table empty or partly refilled while the method returns 0.
                if (Notification.GetCount() > 0)
                    Notification.DeleteItem();
                var list = jsonData.master_notification;
                List<Dummy_Notification> tempList = new List<Dummy_Notification>();
                tempList = list.ToList();
                if (tempList.Count > 0)
                {
                    foreach (var data in tempList)
                    {
                        Dummy_Notification tempdata = new Dummy_Notification();
                        tempdata.id = data.id;
                        tempdata.description = data.description;



                        tempdata.end = data.end;
                        tempdata.start = data.start;
                        tempdata.title = data.title;
                        // Rows loaded here get IsfiredNotification 1, while CallStreamSessionList
                        // saves its rows with 0.
                        tempdata.IsfiredNotification = 1;
                        tempdata.sessionID = data.sessionID;
                        tempdata.status = data.status;
                        // userid comes from App.userInfo, not from the server row, so the user
                        // must already be known when this runs. If App.userInfo is null, the first
                        // row throws after the table was cleared.
                        tempdata.userid = App.userInfo.userid;
                        tempdata.start_utc = data.start_utc;
                        tempdata.end_utc = data.end_utc;
                        tempdata.archived = 0;
                        tempdata.previouslyarchived = 0;
                        tempdata.sent_from = data.sent_from;
                        tempdata.type = data.type;
                        tempdata.urgent = data.urgent;
                        tempdata.Isnew = "0";

                        Notification.SaveItem(tempdata);

                    }

                }

                return 1;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;

            }
        }
        /// <summary>
        /// Adds full-session notices for one user, event and date from the schedule service's
        /// fullsessions.json endpoint. It never deletes rows, so earlier rows and any local flags
        /// on them survive repeated calls.
        /// </summary>
        public async Task<int> CallStreamSessionList(string UserID, string EventID, string date)
        {
            try
            {


                SessionFullNotificationData sessionFullNotification = new SessionFullNotificationData();
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.events-portal.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.events-portal.example/schedservice/";

                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };
                string encodedUser = WebUtility.UrlEncode(UserID);
                string encodedEvent = WebUtility.UrlEncode(EventID);
                string encodedDate = WebUtility.UrlEncode(date);
                // The user, event and date are each encoded separately and joined with "&", so a
                // value holding "&" or "=" stays inside its own parameter.
                var result = httpclientStatic.GetAsync("fullsessions.json?user=" + encodedUser + "&event=" + encodedEvent + "&date=" + encodedDate).Result.Content.ReadAsStringAsync().Result;
                SessionFullNotification.RootObject jsonData = JsonConvert.DeserializeObject<SessionFullNotification.RootObject>(result);

                if (sessionFullNotification == null)
                    sessionFullNotification = new SessionFullNotificationData();

                var list = jsonData.session_Full_Notification;
                List<SessionFullNotification> tempList = new List<SessionFullNotification>();
                tempList = list.ToList();
                if (tempList.Count > 0)
                {
                    foreach (var data in tempList)
                    {
                        // A row is saved only when GetCountByID finds no stored row with that id.
                        // Calling twice with the same data saves each id once, and a later server
                        // change to an id that is already stored is not picked up.
                        if (sessionFullNotification.GetCountByID(data.id) == 0)
                        {
                            SessionFullNotification tempdata = new SessionFullNotification();
                            tempdata.id = data.id;
                            tempdata.description = data.description;

                            tempdata.end_utc = data.end_utc;
                            tempdata.start_utc = data.start_utc;
                            tempdata.title = data.title;
                            // New rows start unfired and not from a notification, with archived
                            // flags at 0. urgent, sent_from and location are set to empty strings,
                            // since this endpoint's rows are not copied into them.
                            tempdata.IsfiredNotification = 0;
                            tempdata.IsFromNotification = 0;
                            tempdata.sessionID = data.sessionID;
                            tempdata.status = data.status;
                            // userid is the UserID argument, unlike LoadNotification, which reads
                            // App.userInfo.
                            tempdata.userid = UserID;
                            tempdata.previouslyarchived = 0;
                            tempdata.start = data.start;
                            tempdata.end = data.end;
                            tempdata.archived = 0;
                            tempdata.urgent = "";
                            tempdata.sent_from = "";
                            tempdata.location = "";

                            // Type is fixed to "3" for every row saved by this method, whatever
                            // the server sends.
                            tempdata.type = "3";
                            tempdata.Isnew = "0";

                            sessionFullNotification.SaveItem(tempdata);

                        }
                    }

                }

                return 1;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
             
            }
        }
        /// <summary>
        /// Replaces the stored session topics for an event with the cache service's
        /// session_topics_master table. Each row keeps id, sessionsid and session_theme, starts
        /// with IsSelected 0, and also stores the theme lower-cased in session_themeToLower.
        /// </summary>
        public async Task<int> LoadSessionThemeList(string EventId)
        {
            try
            {


                Dummy_session_topics_master_DB session_Topics_Master = new Dummy_session_topics_master_DB();
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.events-portal.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.events-portal.example/cacheservice/";

                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                string encodedEventId = WebUtility.UrlEncode(EventId);
                var result = httpclientStatic.GetAsync("cache.json?table=session_topics_master&event=" + encodedEventId).Result.Content.ReadAsStringAsync().Result;
                Dummy_session_topics_master.RootObject jsonData = JsonConvert.DeserializeObject<Dummy_session_topics_master.RootObject>(result);

                if (session_Topics_Master == null)
                    session_Topics_Master = new Dummy_session_topics_master_DB();
                if (session_Topics_Master.GetCount() > 0)
                    session_Topics_Master.DeleteItem();
                var list = jsonData.session_topics_master;
                List<Dummy_session_topics_master> tempList = new List<Dummy_session_topics_master>();
                // A missing session_topics_master list throws here after the table was cleared, so
                // the method returns 0 with no topics stored. LoadSessionAudienceList guards this
                // case instead.
                tempList = list.ToList();
                if (tempList.Count > 0)
                {
                    foreach (var data in tempList)
                    {
                        Dummy_session_topics_master tempdata = new Dummy_session_topics_master();
                        tempdata.id = data.id;
                        tempdata.sessionsid = data.sessionsid;



                        tempdata.session_theme = data.session_theme;


                        tempdata.IsSelected = 0;
                        // ToLower uses the current culture, so "Health" is stored as "health". A
                        // row whose session_theme is null throws here and ends the loop, keeping
                        // only the rows saved before it.
                        tempdata.session_themeToLower = data.session_theme.ToLower();
                        session_Topics_Master.SaveItem(tempdata);

                    }


                }

                return 1;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }
        /// <summary>
        /// Follows the same steps as LoadSessionThemeList, against the session_type_master table
        /// and Dummy_session_type_master rows. Type names also arrive in session_theme, and a
        /// missing list or a null theme ends in the catch block as described there.
        /// </summary>
        public async Task<int> LoadSessionTypeList(string EventId)
        {
            try
            {


                Dummy_session_type_master_Db session_type_Master = new Dummy_session_type_master_Db();
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.events-portal.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.events-portal.example/cacheservice/";

                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                string encodedEventId = WebUtility.UrlEncode(EventId);
                var result = httpclientStatic.GetAsync("cache.json?table=session_type_master&event=" + encodedEventId).Result.Content.ReadAsStringAsync().Result;
                Dummy_session_type_master.RootObject jsonData = JsonConvert.DeserializeObject<Dummy_session_type_master.RootObject>(result);

                if (session_type_Master == null)
                    session_type_Master = new Dummy_session_type_master_Db();
                // The old types are deleted only after the body has parsed, so a download or JSON
                // failure keeps the previous list.
                if (session_type_Master.GetCount() > 0)
                    session_type_Master.DeleteItem();
                var list = jsonData.session_type_master;
                List<Dummy_session_type_master> tempList = new List<Dummy_session_type_master>();
                tempList = list.ToList();
                if (tempList.Count > 0)
                {
                    foreach (var data in tempList)
                    {
                        Dummy_session_type_master tempdata = new Dummy_session_type_master();
                        tempdata.id = data.id;
                        tempdata.sessionsid = data.sessionsid;



                        tempdata.session_theme = data.session_theme;


                        tempdata.IsSelected = 0;
                        tempdata.session_themeToLower = data.session_theme.ToLower();
                        session_type_Master.SaveItem(tempdata);

                    }


                }

                return 1;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }
        /// <summary>
        /// Follows the same steps for session_audience_master, with one difference: a response
        /// without that list clears the stored audiences and still returns 1.
        /// </summary>
        public async Task<int> LoadSessionAudienceList(string EventId)
        {
            try
            {


                Dummy_session_audience_master_DB session_audience_Master = new Dummy_session_audience_master_DB();
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.events-portal.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.events-portal.example/cacheservice/";

                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                string encodedEventId = WebUtility.UrlEncode(EventId);
                var result = httpclientStatic.GetAsync("cache.json?table=session_audience_master&event=" + encodedEventId).Result.Content.ReadAsStringAsync().Result;
                Dummy_session_audience_master.RootObject jsonData = JsonConvert.DeserializeObject<Dummy_session_audience_master.RootObject>(result);

                if (session_audience_Master == null)
                    session_audience_Master = new Dummy_session_audience_master_DB();
                if (session_audience_Master.GetCount() > 0)
                    session_audience_Master.DeleteItem();
                var list = jsonData.session_audience_master;
                List<Dummy_session_audience_master> tempList = new List<Dummy_session_audience_master>();
                // With the list null, tempList stays the empty list made above, so nothing is
                // saved after the delete and the loop is skipped.
                if (list != null)
                {
                    tempList = list.ToList();
                }
                if (tempList.Count > 0)
                {
                    foreach (var data in tempList)
                    {
                        Dummy_session_audience_master tempdata = new Dummy_session_audience_master();
                        tempdata.id = data.id;
                        tempdata.sessionsid = data.sessionsid;


                        tempdata.session_theme = data.session_theme;


                        tempdata.IsSelected = 0;
                        // A null session_theme on any audience row still throws here; rows saved
                        // earlier stay and the method returns 0.
                        tempdata.session_themeToLower = data.session_theme.ToLower();
                        session_audience_Master.SaveItem(tempdata);

                    }


                }

                return 1;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;

            }

        }
        /// <summary>
        /// Downloads the theme table, with no event filter in the query, and writes its values both
        /// into App settings and the local theme table. Unlike the other loaders, it checks the
        /// HTTP status first. On a bad status or an exception it returns 0 without setting
        /// App.IsActiveConnection.
        /// </summary>
        public async Task<int> SyncThemedata()
        {
            try
            {
                ThemeData themeData = new ThemeData();
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = "https://www.events-portal.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.events-portal.example/cacheservice/";

                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                var data = httpclientStatic.GetAsync("cache.json?table=theme");
              
                // Reading data.Result blocks until the response arrives. Any status other than 200
                // returns 0 before the stored theme or any App setting is changed.
                if (data.Result.StatusCode == HttpStatusCode.OK)
                {
                    var result = data.Result.Content.ReadAsStringAsync().Result;
                    ThemeDataLOCAL.RootObject jsonData = JsonConvert.DeserializeObject<ThemeDataLOCAL.RootObject>(result);
                    data = null;

                    if (themeData == null)
                        themeData = new ThemeData();
                    // From here on the stored theme is already deleted. A failure later in the
                    // loop leaves the table empty or partial and the App settings partly updated.
                    if (themeData.GetCount() > 0)
                        themeData.DeleteItem();
                    var list = jsonData.Theme;
                    List<ThemeDataLOCAL> tempList = new List<ThemeDataLOCAL>();
                    tempList = list.ToList();
                    if (tempList.Count > 0)
                    {
                        // App fields are overwritten once per row, so with several theme rows App
                        // ends up holding the last row's values, while every row is saved to the
                        // table.
                        foreach (var ThemeLoopData in tempList)
                        {
                            App.BackgroundColour = ThemeLoopData.background;
                            // This is one place App.EventID is set, and LoadUpdatedSessionFullData
                            // sends that value as its event parameter.
                            App.EventID = ThemeLoopData.event_id;
                            App.MenuTextColour = ThemeLoopData.menu_text_color;
                            App.LogoPathServer = ThemeLoopData.banner;
                            // Both intervals are converted to double before they reach App.
                            // LoadThemedata leaves these two App fields unchanged.
                            App.notifications_interval = Convert.ToDouble(ThemeLoopData.notification_time_interval);
                            App.synch_interval = Convert.ToDouble(ThemeLoopData.synch_time_interval);
                            App.TimeZone = ThemeLoopData.timezone;
                            App.hostmessagetime = ThemeLoopData.host_allowed_delay;

                            ThemeDataLOCAL tempdata = new ThemeDataLOCAL();
                            tempdata.background = ThemeLoopData.background;
                            tempdata.event_id = ThemeLoopData.event_id;
                            tempdata.banner = ThemeLoopData.banner;
                            tempdata.menu_text_color = ThemeLoopData.menu_text_color;
                            // The three page texts, both intervals and android_banner are copied
                            // to the stored row only here. Rows saved by LoadThemedata leave them
                            // unset.
                            tempdata.LoginPage_Text = ThemeLoopData.LoginPage_Text;
                            tempdata.MySchedulePage_Text = ThemeLoopData.MySchedulePage_Text;
                            tempdata.HomePage_Text = ThemeLoopData.HomePage_Text;
                            tempdata.notification_time_interval = Convert.ToDouble(ThemeLoopData.notification_time_interval);
                            tempdata.synch_time_interval = Convert.ToDouble(ThemeLoopData.synch_time_interval);

                            tempdata.android_banner = ThemeLoopData.android_banner;
                            tempdata.host_allowed_delay = ThemeLoopData.host_allowed_delay;
                            tempdata.timezone = ThemeLoopData.timezone;
                            themeData.SaveItem(tempdata);

                        }


                    }

                    return 1;
                }
                else
                {
                    return 0 ;
                }

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return 0;
            }


        }


        /// <summary>
        /// A shorter theme refresh: it makes no Live/dev choice, does no status check, and copies
        /// fewer fields. Its base address is whatever _CommonWebserviceURLtoAll last held, as set
        /// by LoadNotification, a session list loader or SyncThemedata. If that field is still
        /// null, the Uri constructor throws and the method returns 0.
        /// </summary>
        public async Task<int> LoadThemedata()
        {
            try
            {
                ThemeData themeData = new ThemeData();
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());

                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                // The status is not checked. An error body that fails to deserialize ends in the
                // catch block before the stored theme is touched.
                var result = httpclientStatic.GetAsync("cache.json?table=theme").Result.Content.ReadAsStringAsync().Result;
                ThemeDataLOCAL.RootObject jsonData = JsonConvert.DeserializeObject<ThemeDataLOCAL.RootObject>(result);

                if (themeData == null)
                    themeData = new ThemeData();
                // Deletion comes after the body is parsed, so only a failure after this point
                // leaves the theme table empty or partial.
                if (themeData.GetCount() > 0)
                    themeData.DeleteItem();
                var list = jsonData.Theme;
                List<ThemeDataLOCAL> tempList = new List<ThemeDataLOCAL>();
                tempList = list.ToList();
                if (tempList.Count > 0)
                {
                    // As in SyncThemedata, each row overwrites the App fields, so the last row's
                    // background, event id, colours, banner, delay and time zone win.
                    foreach (var ThemeLoopData in tempList)
                    {
                        App.BackgroundColour = ThemeLoopData.background;
                        App.EventID = ThemeLoopData.event_id;
                        App.MenuTextColour = ThemeLoopData.menu_text_color;
                        App.LogoPathServer = ThemeLoopData.banner;
                        
                        
                        App.hostmessagetime = ThemeLoopData.host_allowed_delay;
                       
                        App.TimeZone = ThemeLoopData.timezone;

                        ThemeDataLOCAL tempdata = new ThemeDataLOCAL();
                        tempdata.background = ThemeLoopData.background;
                        tempdata.event_id = ThemeLoopData.event_id;
                        tempdata.banner = ThemeLoopData.banner;
                       
                        tempdata.menu_text_color = ThemeLoopData.menu_text_color;
                        tempdata.host_allowed_delay = ThemeLoopData.host_allowed_delay;
                        tempdata.timezone = ThemeLoopData.timezone;
                        themeData.SaveItem(tempdata);

                    }


                }

                return 1;


            }
            catch (Exception ex)
            {
                // Failures here only report the error and return 0. App.IsActiveConnection is left
                // unchanged, as in SyncThemedata.
                Crashes.TrackError(ex);
                return 0;

            }


        }


    }


}
