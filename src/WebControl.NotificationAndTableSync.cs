/*
 * Pulls conference data from a web service and mirrors it into local database tables. Each sync
 * method picks a base address from App.Liveordev and stores a new HttpClient in the shared
 * httpclientStatic field. It then sends a GET with URL-encoded query values, waits on the result
 * synchronously, parses the JSON with Json.NET into a RootObject and writes the rows through a
 * local DB class. Notifications are merged by id and keep the device's archive flags. The
 * exhibitor, theme, handout and presenter tables are emptied and rebuilt. Schedule entries are
 * added without clearing anything. Every method returns 1 when it finishes and 0 on any exception;
 * exceptions are reported to App Center Crashes and set App.IsActiveConnection to 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TelneTo.Models;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using System.Net;

namespace TelneTo
{
    public partial class WebControl
    {

        /// <summary>
        /// Merges the server's notifications for one event and user into the local notification
        /// table. It returns 0 without sending a request when any argument is null or empty. It
        /// returns 1 once the merge loop has run, and 0 on any exception. Every wait goes through
        /// .Result and the body has no await, so the work runs on the caller's thread and the
        /// returned task is already complete. DownloadCustommessages is the caller shown, and for
        /// org users it passes "exhibitor" as the userid.
        /// </summary>
        public async Task<int> Syncnotification(String EventId,String Datestamp,String userid)
        {
            try
            {
                master_notification_DB notificationDB = new master_notification_DB();

                // The client made here is kept only when the argument check below fails; otherwise
                // it is replaced by one that carries a base address.
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());

                // The environment check runs before the argument check, so
                // _CommonWebserviceURLtoAll is rewritten even on calls that go on to return 0. Any
                // value other than "Live" selects the dev service.
                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.conference-app.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.conference-app.example/cacheservice/";
                }

                if (!string.IsNullOrEmpty(EventId) && !string.IsNullOrEmpty(Datestamp) && !string.IsNullOrEmpty(userid))
                {
                    // A fresh client is built each time because an HttpClient's BaseAddress can't
                    // be changed once it has sent a request. The relative path below resolves
                    // against this address.
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };

                    // Each value is URL-encoded so that an & or = inside an id or stamp can't
                    // split the query. The response status code is never inspected, so any body
                    // that comes back is parsed.
                    var responseresults = httpclientStatic.GetAsync("cache.json?table=MasterNotificationSych&event=" + WebUtility.UrlEncode(EventId) + "&date=" + WebUtility.UrlEncode(Datestamp) + "&user=" + WebUtility.UrlEncode(userid));
                    string resultString1 = responseresults.Result.Content.ReadAsStringAsync().Result;
                    // An empty body deserializes to null and a malformed one throws. Either way
                    // the method ends in the catch and returns 0.
                    Notification.RootObject notificationRoot = JsonConvert.DeserializeObject<Notification.RootObject>(resultString1);

                    if (notificationDB == null)
                        notificationDB = new master_notification_DB();



                    var notificationList = notificationRoot.master_notification;
                    List<Notification> notifications = new List<Notification>();
                    // ToList throws on a null sequence, so a response without master_notification
                    // also returns 0 rather than 1.
                    notifications = notificationList.ToList();
                    if (notifications.Count > 0)
                    {
                        // Rows are matched by id. An existing row is rebuilt from the server copy,
                        // while its archive flags, which exist only on the device, are carried
                        // across the refresh.
                        foreach (var j in notifications)
                        {
                            if (notificationDB.GetCountByID(j.id) > 0)
                            {
                                // Both flags must be read before DeleteRecordByID removes the row
                                // they come from. Otherwise the reinserted row would lose the
                                // user's archive choices: a notification archived locally would
                                // reappear unarchived after every sync.
                                int archived = notificationDB.GetIsarchived(j.id);
                                int isPreviouslyArchived = notificationDB.GetIsPrearchived(j.id);
                                notificationDB.DeleteRecordByID(j.id);

                                // The arguments are positional. archived and isPreviouslyArchived
                                // must stay in these slots, and userid is the caller's value, not
                                // one from the server. This branch never sets Isnew, so an
                                // existing row's new/seen state is decided by InsertRecordAppCS
                                // and not by urgency.
                                notificationDB.InsertRecordAppCS(j.id, j.title, j.description, j.start, j.end, 1, j.sessionID, j.status, userid, 1, archived, isPreviouslyArchived, j.urgent, j.sent_from,j.location,j.type,j.start_utc,j.end_utc);
                            }
                            else
                            {
                                // A notification seen for the first time starts unarchived, never
                                // previously archived and not yet fired, and is marked as coming
                                // from the notification feed.
                                Notification objn = new Notification();
                                objn.id = j.id;
                                objn.archived = 0;
                                objn.description = j.description;
                                objn.end = j.end;
                                objn.IsfiredNotification = 0;
                                objn.IsFromNotification = 1;
                                objn.previouslyarchived = 0;
                                objn.sessionID = j.sessionID;
                                objn.start = j.start;
                                objn.status = j.status;
                                objn.title = j.title;
                                objn.end_utc = j.end_utc;
                                objn.start_utc = j.start_utc;
                                objn.userid = userid;
                                objn.sent_from = j.sent_from; objn.type = j.type;
                                objn.urgent = j.urgent;
                                objn.location = j.location;
                                // Only an urgent value of exactly "1" marks the row new. "0", null
                                // or any other text gives "0", so a first-seen non-urgent
                                // notification is stored as not new.
                                if (j.urgent == "1")
                                {
                                    objn.Isnew = "1";
                                }
                                else
                                {
                                    objn.Isnew = "0";
                                }
                                notificationDB.SaveItem(objn);
                            }
                        }
                    }
                    // This is also reached for an empty server list, so 1 means the merge ran, not
                    // that anything changed.
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
            catch (Exception ex)
            {
                // Every method in this file ends a failure the same way: report to Crashes, set
                // App.IsActiveConnection to 1 and return 0. Callers therefore learn only that the
                // sync failed, not why.
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }



        }
        /// <summary>
        /// Notification poll of App.GetNotification: merges the current user's notifications,
        /// custom messages to staff included, into the local table through Syncnotification. Org
        /// users are polled as "exhibitor" from "0", other users from the stamp the refresh uses.
        /// The argument is App.Liveordev, which Syncnotification reads for itself.
        /// </summary>
        public static async Task<int> DownloadCustommessages(string Liveordev)
        {
            if (App.isORG_User == "1")
                return await new WebControl().Syncnotification(App.EventID, "0", "exhibitor");
            // When App.userInfo is null the user id is null, so Syncnotification returns 0 before
            // any request is sent.
            return await new WebControl().Syncnotification(App.EventID, "1542133626", App.userInfo?.userid);
        }

        /// <summary>
        /// Replaces the local exhibitor and sponsor table with the Exhibitor_Sponsors_Sync rows for
        /// an event and date. Unlike the notification sync it has no argument check.
        /// WebUtility.UrlEncode returns null for null, and concatenation turns that into an empty
        /// query value, so a request is still sent.
        /// </summary>
        public async Task<int> SyncDummyexhibitorsponsors(string EventId, String Date)
        {
            try
            {
                Dummy_exhibitors_sponsors_manster_Db objDB = new Dummy_exhibitors_sponsors_manster_Db();

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.conference-app.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.conference-app.example/cacheservice/";
                }
                // As in every sync here, the client created by the null check just above is
                // replaced straight away by one with a base address.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                
                // The date value is what separates this request from
                // SyncDummyexhibitorsponsorsNature, which asks for a different table with only the
                // event.
                var responseresults = httpclientStatic.GetAsync("cache.json?table=Exhibitor_Sponsors_Sync&event=" + WebUtility.UrlEncode(EventId)+ "&date=" + WebUtility.UrlEncode(Date));
                string resultString1 = responseresults.Result.Content.ReadAsStringAsync().Result;
                Dummy_exhibitors_sponsors_manster.RootObject res = JsonConvert.DeserializeObject<Dummy_exhibitors_sponsors_manster.RootObject>(resultString1);

                if (objDB == null)
                    objDB = new Dummy_exhibitors_sponsors_manster_Db();

                // The delete comes after the response is parsed but before its list is read. A
                // network or parse failure therefore leaves the old rows in place. A response with
                // no exhibitors_sponsors_manster list throws at ToList with the table already
                // empty, and the method returns 0.
                if (objDB.GetCount() > 0)
                {
                    objDB.DeleteItem();
                }
                var Exhibitors = res.exhibitors_sponsors_manster;
                List<Dummy_exhibitors_sponsors_manster> ExhibitorDetail = new List<Dummy_exhibitors_sponsors_manster>();
                ExhibitorDetail = Exhibitors.ToList();

                if (ExhibitorDetail.Count > 0)
                {
                    foreach (var j in ExhibitorDetail)
                    {
                        // A new object is built from the listed properties only, so any other
                        // property of the downloaded item is saved at its default. A new column
                        // has to be copied here to reach the database.
                        Dummy_exhibitors_sponsors_manster obj = new Dummy_exhibitors_sponsors_manster();
                        obj.id = j.id;
                        obj.booths = j.booths;
                        obj.color = j.color;
                        obj.company_category = j.company_category;
                        obj.description = j.description;
                        obj.display_logos = j.display_logos;
                        obj.image = j.image;
                        obj.isExhibitor = j.isExhibitor;
                        obj.isSponsors = j.isSponsors;
                        obj.link = j.link;
                        obj.name = j.name;
                        obj.product_category = j.product_category;
                        obj.url = j.url;
                        objDB.SaveItem(obj);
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
        /// Rebuilds the local session theme table from session_theme_master for one event, sending
        /// only the event in the query. The delete-then-insert order is the same as in the
        /// exhibitor sync.
        /// </summary>
        public async Task<int> SyncDummyTHeme(string EventId)
        {
            try
            {
                Dummy_session_theme_master_DB objDB = new Dummy_session_theme_master_DB();

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.conference-app.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.conference-app.example/cacheservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };

                var responseresults = httpclientStatic.GetAsync("cache.json?table=session_theme_master&event=" + WebUtility.UrlEncode(EventId));
                string resultString1 = responseresults.Result.Content.ReadAsStringAsync().Result;
                Dummy_session_theme_master.RootObject res = JsonConvert.DeserializeObject<Dummy_session_theme_master.RootObject>(resultString1);

                if (objDB == null)
                    objDB = new Dummy_session_theme_master_DB();

                if (objDB.GetCount() > 0)
                {
                    objDB.DeleteItem();
                }


                var themes = res.session_theme_master;
                List<Dummy_session_theme_master> themeList = new List<Dummy_session_theme_master>();
                // Unlike the other table syncs, a missing theme list is tolerated here. The table
                // still ends up cleared and the method returns 1.
                if (themes != null)
                    themeList = themes.ToList();

                if (themeList.Count > 0)
                {
                    foreach (var j in themeList)
                    {
                        Dummy_session_theme_master obj = new Dummy_session_theme_master();
                        obj.id = j.id;
                        obj.sessionsid = j.sessionsid;
                        obj.session_theme = j.session_theme;
                        // Every refresh resets IsSelected to 0, so any selection held in the old
                        // rows is lost when the table is rebuilt.
                        obj.IsSelected = 0;
                        // ToLower uses the current culture. A theme whose session_theme is null
                        // throws here, which ends the sync with 0 while keeping the rows already
                        // saved in this loop.
                        obj.session_themeToLower = j.session_theme.ToLower();
                        objDB.SaveItem(obj);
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
        /// Writes the same local table as SyncDummyexhibitorsponsors with the same field copy, but
        /// requests exhibitors_sponsors_manster with only the event. Both methods clear the table
        /// first, so whichever runs last decides its contents.
        /// </summary>
        public async Task<int> SyncDummyexhibitorsponsorsNature(string EventId)
        {
            try
            {
                Dummy_exhibitors_sponsors_manster_Db objDB = new Dummy_exhibitors_sponsors_manster_Db();

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.conference-app.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.conference-app.example/cacheservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };

                var responseresults = httpclientStatic.GetAsync("cache.json?table=exhibitors_sponsors_manster&event=" + WebUtility.UrlEncode(EventId));
                string resultString1 = responseresults.Result.Content.ReadAsStringAsync().Result;
                Dummy_exhibitors_sponsors_manster.RootObject res = JsonConvert.DeserializeObject<Dummy_exhibitors_sponsors_manster.RootObject>(resultString1);

                if (objDB == null)
                    objDB = new Dummy_exhibitors_sponsors_manster_Db();

                if (objDB.GetCount() > 0)
                {
                    objDB.DeleteItem();
                }
                var Exhibitors = res.exhibitors_sponsors_manster;
                List<Dummy_exhibitors_sponsors_manster> ExhibitorDetail = new List<Dummy_exhibitors_sponsors_manster>();
                ExhibitorDetail = Exhibitors.ToList();

                if (ExhibitorDetail.Count > 0)
                {
                    foreach (var j in ExhibitorDetail)
                    {
                        Dummy_exhibitors_sponsors_manster obj = new Dummy_exhibitors_sponsors_manster();
                        obj.id = j.id;
                        obj.booths = j.booths;
                        obj.color = j.color;
                        obj.company_category = j.company_category;
                        obj.description = j.description;
                        obj.display_logos = j.display_logos;
                        obj.image = j.image;
                        obj.isExhibitor = j.isExhibitor;
                        obj.isSponsors = j.isSponsors;
                        obj.link = j.link;
                        obj.name = j.name;
                        obj.product_category = j.product_category;
                        obj.url = j.url;
                        objDB.SaveItem(obj);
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
        /// Rebuilds the local handout table from Material_Handouts_Sync for an event and date.
        /// Ordering and failure behaviour match the exhibitor sync: the old rows survive a failed
        /// request but not a response missing materials_handouts_master.
        /// </summary>
        public async Task<int> SyncDummymaterialshandouts(string EventId, String Date)
        {
            try
            {
                Dummy_materials_handouts_master_DB objDB = new Dummy_materials_handouts_master_DB();

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.conference-app.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.conference-app.example/cacheservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };

                var responseresults = httpclientStatic.GetAsync("cache.json?table=Material_Handouts_Sync&event=" + WebUtility.UrlEncode(EventId)+ "&date=" + WebUtility.UrlEncode(Date));
                string resultString1 = responseresults.Result.Content.ReadAsStringAsync().Result;
                Dummy_materials_handouts_master.RootObject res = JsonConvert.DeserializeObject<Dummy_materials_handouts_master.RootObject>(resultString1);

                if (objDB == null)
                    objDB = new Dummy_materials_handouts_master_DB();

                if (objDB.GetCount() > 0)
                {
                    objDB.DeleteItem();
                }
                var handouts = res.materials_handouts_master;
                List<Dummy_materials_handouts_master> handoutList = new List<Dummy_materials_handouts_master>();
                handoutList = handouts.ToList();

                // ToList never returns null, so only the Count test decides whether rows are
                // saved. An empty list leaves the table cleared and still returns 1.
                if (handoutList.Count > 0 && handoutList != null)
                {
                    foreach (var j in handoutList)
                    {
                        // Only doc_id, doctype, name, sessionid, size, type and url are carried
                        // over. Any other property of the downloaded item is stored at its
                        // default.
                        Dummy_materials_handouts_master obj = new Dummy_materials_handouts_master();
                        obj.doc_id = j.doc_id;
                        obj.doctype = j.doctype;
                        obj.name = j.name;
                        obj.sessionid = j.sessionid;
                        obj.size = j.size;
                        obj.type = j.type;
                        obj.url = j.url;
                        objDB.SaveItem(obj);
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
        /// Fills the same local table as SyncDummymaterialshandouts but requests
        /// materials_handouts_master with only the event. Both methods clear the table first, so
        /// the later of the two calls wins.
        /// </summary>
        public async Task<int> SyncDummymaterialshandoutsNature(string EventId)
        {
            try
            {
                Dummy_materials_handouts_master_DB objDB = new Dummy_materials_handouts_master_DB();

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.conference-app.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.conference-app.example/cacheservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };

                var responseresults = httpclientStatic.GetAsync("cache.json?table=materials_handouts_master&event=" + WebUtility.UrlEncode(EventId));
                string resultString1 = responseresults.Result.Content.ReadAsStringAsync().Result;
                Dummy_materials_handouts_master.RootObject res = JsonConvert.DeserializeObject<Dummy_materials_handouts_master.RootObject>(resultString1);

                if (objDB == null)
                    objDB = new Dummy_materials_handouts_master_DB();

                if (objDB.GetCount() > 0)
                {
                    objDB.DeleteItem();
                }
                var handouts = res.materials_handouts_master;
                List<Dummy_materials_handouts_master> handoutList = new List<Dummy_materials_handouts_master>();
                handoutList = handouts.ToList();

                if (handoutList.Count > 0)
                {
                    foreach (var j in handoutList)
                    {
                        Dummy_materials_handouts_master obj = new Dummy_materials_handouts_master();
                        obj.doc_id = j.doc_id;
                        obj.doctype = j.doctype;
                        obj.name = j.name;
                        obj.sessionid = j.sessionid;
                        obj.size = j.size;
                        obj.type = j.type;
                        obj.url = j.url;
                        objDB.SaveItem(obj);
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
        /// Rebuilds the local presenter table from presenter_main for one event. A response without
        /// presenter_main throws at ToList after the delete, so the table is left empty and 0 is
        /// returned.
        /// </summary>
        public async Task<int> SyncDummypresenters(string EventId)
        {
            try
            {
                Dummy_presenter_main_Db objDB = new Dummy_presenter_main_Db();

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.conference-app.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.conference-app.example/cacheservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };

                var responseresults = httpclientStatic.GetAsync("cache.json?table=presenter_main&event=" + WebUtility.UrlEncode(EventId));
                string resultString1 = responseresults.Result.Content.ReadAsStringAsync().Result;
                Dummy_presenter_main.RootObject res = JsonConvert.DeserializeObject<Dummy_presenter_main.RootObject>(resultString1);

                if (objDB == null)
                    objDB = new Dummy_presenter_main_Db();

                if (objDB.GetCount() > 0)
                {
                    objDB.DeleteItem();
                }
                var presenters = res.presenter_main;
                List<Dummy_presenter_main> presenterList = new List<Dummy_presenter_main>();
                presenterList = presenters.ToList();

                if (presenterList.Count > 0)
                {
                    foreach (var j in presenterList)
                    {
                        Dummy_presenter_main obj = new Dummy_presenter_main();
                        obj.id = j.id;
                        obj.bio = j.bio;
                        obj.firstname = j.firstname;
                        obj.image = j.image;
                        obj.lastername = j.lastername;
                        obj.oganization = j.oganization;
                        obj.title = j.title;
                        obj.url = j.url;
                        // Only the eight listed properties reach the stored row; the downloaded
                        // item's other properties are dropped.
                        objDB.SaveItem(obj);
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

        // MySchedule
        public async Task<int> SyncDummyMySchedule(string EventID,String userGuid,String Date)
        {
            // Adds the user's schedule entries from the schedule service rather than the cache
            // service. Unlike the table syncs it deletes nothing first, so entries stored earlier
            // stay, and sessions removed on the server are not removed here.
            try
            {
                Dummy_Myscheduledata_DB objDB = new Dummy_Myscheduledata_DB();

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());

                // This writes _EventAllBaseUrl, a different field from the one the cache syncs
                // use, so the two base addresses don't overwrite each other.
                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.conference-app.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.conference-app.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };

                // The request carries event, user and date. The user is whatever the caller
                // passes, and a null value goes out as an empty parameter rather than stopping the
                // call.
                var responseresults = httpclientStatic.GetAsync("myschedulesynch.json?event=" +WebUtility.UrlEncode(EventID)+ "&user=" +WebUtility.UrlEncode(userGuid)+ "&date=" +WebUtility.UrlEncode(Date));
                string resultString1 = responseresults.Result.Content.ReadAsStringAsync().Result;
                Dummy_MyScheduleData.RootObject res = JsonConvert.DeserializeObject<Dummy_MyScheduleData.RootObject>(resultString1);
                // Clears the shared client. Every other method leaves it in place; each one makes
                // a new client for its own base address.
                httpclientStatic = null;


                // If the request or parse threw, the clearing step above was skipped and
                // httpclientStatic still holds this call's schedule client.
                if (objDB == null)
                    objDB = new Dummy_Myscheduledata_DB();

                var ScheduleData = res.schedule;
                List<Dummy_MyScheduleData> objScheduleData = new List<Dummy_MyScheduleData>();
                objScheduleData = ScheduleData.ToList();

                if (objScheduleData.Count > 0)
                {
                    foreach (var j in objScheduleData)
                    {
                        // Each downloaded session is stored as added and already synced, with only
                        // sessionid copied. Whether a sessionid that is already stored produces a
                        // second row is up to SaveItem.
                        Dummy_MyScheduleData obj = new Dummy_MyScheduleData();
                        obj.sessionid = j.sessionid;
                        obj.AddTo = 1;
                        obj.removeFrom = 0;
                        obj.isSynced = 1;
                        objDB.SaveItem(obj);
                    }
                }

                // 1 is returned whether or not any sessions came back, including when the schedule
                // list was empty.
                return 1;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }

    }
}
