/*
 * Downloads event data from a JSON cache web service and stores it in local tables: sessions,
 * presenters, presenter-to-session links, close notices and notifications. Each public method
 * follows the same path. It picks the live or development base address from App.Liveordev, puts a
 * fresh HttpClient into the shared httpclientStatic field and blocks on a GET for one cache table.
 * It then deserializes the body into a RootObject, calls DeleteItem on the matching repository
 * when it reports rows, and copies each received entry into a new model object and saves it. The
 * methods share httpclientStatic and _CommonWebserviceURLtoAll, so each call overwrites what the
 * previous one left there. Each returns 1 on success; any exception is reported to App Center
 * Crashes, sets App.IsActiveConnection to 1 and returns 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net;
using System.Net.NetworkInformation;
using Xamarin.Forms;
using TelneTo.Models;
using Microsoft.AppCenter.Crashes;

namespace TelneTo
{
    public partial class WebControl
    {
        #region Default SESSION SYNC

        /// <summary>
        /// Fetches the Session_Main_Sync table for one event and date and stores it through
        /// Dummy_session_Main_DB. No await is used, so the method runs to completion synchronously,
        /// blocking on the network, before the returned Task is handed back; callers get 1 on
        /// success and 0 on failure.
        /// </summary>
        public async Task<int> DefaultsessionSync(string EventId, string Date)
        {
            try
            {
                // The repository is created before any network call, so an exception from its
                // construction also lands in the catch and returns 0.
                Dummy_session_Main_DB objrep = new Dummy_session_Main_DB();
                // Each sync method gives the field a new HttpClient for its base address below.
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                }
                // Only the exact, case-sensitive value "Live" selects the production address; any
                // other value, including null, selects the development one.
                if (App.Liveordev == "Live")
                    _CommonWebserviceURLtoAll = " https://www.conference-network.example/cacheservice/";
                else
                    _CommonWebserviceURLtoAll = "http://dev.conference-network.example/cacheservice/";

                // The relative paths below have no leading slash, so they are resolved against
                // this base address and appended after its last slash; the base must keep its
                // trailing slash for the cache service segment to stay in the final URL.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                // EventId and Date are URL-encoded so spaces or slashes cannot break the query;
                // for example EventId "12 A" and Date "a/b" are sent as event=12+A&date=a%2Fb.
                // Calling .Result blocks until the response arrives.
                var httpResponse = httpclientStatic.GetAsync("cache.json?table=Session_Main_Sync&event=" + WebUtility.UrlEncode(EventId) + "&date=" + WebUtility.UrlEncode(Date)).Result;
                // The status code is not checked here; an error response only fails later if its
                // body does not deserialize or lacks the expected list.
                var httpString = httpResponse.Content.ReadAsStringAsync().Result;
                // A body that is not valid JSON throws here, before DeleteItem, so stored rows are
                // left untouched; an empty body instead deserializes to null, which throws later
                // at Content.schedule after DeleteItem has already run.
                var Content = JsonConvert.DeserializeObject<Dummy_session_main.RootObject>(httpString);
                if (objrep == null)
                {
                    objrep = new Dummy_session_Main_DB();
                }
                // DeleteItem runs only when GetCount reports stored rows, and it runs before the
                // payload list is read.
                var Count = objrep.GetCount();
                if (Count > 0)
                {
                    objrep.DeleteItem();
                }
                List<Dummy_session_main> session = new List<Dummy_session_main>();
                var listtransition = Content.schedule;
                // ToList throws ArgumentNullException if schedule is null; the catch turns that
                // into a 0 result.
                session = listtransition.ToList();
                if (session.Count > 0)
                {
                    foreach (var list in session)
                    {
                        var obd = new Dummy_session_main();
                        // 22 properties are set on the new row; titlereplace is the only derived
                        // one, and all others are passed through as received.
                        obd.start = list.start;
                        obd.end = list.end;
                        obd.text = list.text;
                        obd.title = list.title;
                        obd.date = list.date;
                        obd.image = list.image;
                        obd.room = list.room;
                        obd.description = list.description;
                        obd.combinedbio = list.combinedbio;
                        obd.sessionid = list.sessionid;
                        obd.slug = list.slug;
                        obd.introduction = list.introduction;
                        obd.introduction_user = list.introduction_user;
                        obd.capacity = list.capacity;
                        // titlereplace holds the title with every apostrophe dropped, so
                        // "Speaker's Panel" becomes "Speakers Panel". A null title throws here and
                        // ends the method with 0.
                        obd.titlereplace = list.title.Replace("'", "");
                        obd.order_id = list.order_id;
                        obd.start_full = list.start_full;
                        obd.date_utc = list.date_utc;
                        obd.start_utc = list.start_utc;
                        obd.end_utc = list.end_utc;
                        obd.introuser_name = list.introuser_name;
                        obd.non_session = list.non_session;
                        // Rows are saved one at a time with no batch or rollback in this method,
                        // so a failure partway through the loop keeps the rows saved before it.
                        objrep.SaveItem(obd);
                    }
                }
                return 1;
            }
            catch (System.Exception ex)
            {
                // Every exception, whether from the network, JSON parsing or the repository, ends
                // here; it is reported to App Center and the caller only sees 0.
                Crashes.TrackError(ex);
                // App.IsActiveConnection is set to 1 on each failure path in these methods and is
                // not touched on success.
                App.IsActiveConnection = 1;
                return 0;
            }
        }
        #endregion Default SESSION SYNC

        #region UPDATE SESSION
        /// <summary>
        /// Same steps and the same Dummy_session_Main_DB target as DefaultsessionSync, but it
        /// requests the session_main table and its query carries only the event.
        /// </summary>
        public async Task<int> UpdatesessionSync(string EventId, string Date)
        {
            try
            {
                Dummy_session_Main_DB objrep = new Dummy_session_Main_DB();
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                    _CommonWebserviceURLtoAll = "https://www.conference-network.example/cacheservice/";
                else
                    _CommonWebserviceURLtoAll = "http://dev.conference-network.example/cacheservice/";
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                var httpResponse = httpclientStatic.GetAsync("cache.json?table=session_main&event=" + WebUtility.UrlEncode(EventId)).Result;
                var httpString = httpResponse.Content.ReadAsStringAsync().Result;
                var Content = JsonConvert.DeserializeObject<Dummy_session_main.RootObject>(httpString);
                if (objrep == null)
                {
                    objrep = new Dummy_session_Main_DB();
                }
                // Both session methods write to the same repository, so whichever of them runs
                // last decides what it holds.
                var Count = objrep.GetCount();
                if (Count > 0)
                {
                    objrep.DeleteItem();
                }
                List<Dummy_session_main> session = new List<Dummy_session_main>();
                var listtransition = Content.schedule;
                session = listtransition.ToList();
                if (session.Count > 0)
                {
                    foreach (var list in session)
                    {
                        var obd = new Dummy_session_main();
                        obd.start = list.start;
                        obd.end = list.end;
                        obd.text = list.text;
                        obd.title = list.title;
                        obd.date = list.date;
                        obd.image = list.image;
                        obd.room = list.room;
                        obd.description = list.description;
                        obd.combinedbio = list.combinedbio;
                        obd.sessionid = list.sessionid;
                        obd.slug = list.slug;
                        obd.introduction = list.introduction;
                        obd.introduction_user = list.introduction_user;
                        obd.capacity = list.capacity;
                        // Apostrophes are stripped the same way as in DefaultsessionSync, and a
                        // null title likewise throws and returns 0.
                        obd.titlereplace = list.title.Replace("'", "");
                        obd.order_id = list.order_id;
                        obd.start_full = list.start_full;
                        obd.date_utc = list.date_utc;
                        obd.start_utc = list.start_utc;
                        obd.end_utc = list.end_utc;
                        obd.introuser_name = list.introuser_name;
                        obd.non_session = list.non_session;
                        objrep.SaveItem(obd);
                    }
                }
                // Returns 1 even when schedule is empty; in that case DeleteItem has run if rows
                // existed, and nothing new was saved.
                return 1;
            }
            catch (System.Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }
        #endregion UPDATE SESSION


        #region CLOSE NOTICE
        /// <summary>
        /// Fetches the Close_Notice table for an event and stores its entries through
        /// DisplayMessage_Data; no date is sent.
        /// </summary>
        public async Task<int> CloseNoticesync(string EventId)
        {
            try
            {
                DisplayMessage_Data objrep = new DisplayMessage_Data();
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                    _CommonWebserviceURLtoAll = " https://www.conference-network.example/cacheservice/";
                else
                    _CommonWebserviceURLtoAll = "http://dev.conference-network.example/cacheservice/";
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                var httpResponse = httpclientStatic.GetAsync("cache.json?table=Close_Notice&event=" + WebUtility.UrlEncode(EventId)).Result;
                var httpString = httpResponse.Content.ReadAsStringAsync().Result;
                // The payload type is DisplayMessageModel.RootObject, and its CloseNotice list is
                // read below.
                var Content = JsonConvert.DeserializeObject<DisplayMessageModel.RootObject>(httpString);
                if (objrep == null)
                {
                    objrep = new DisplayMessage_Data();
                }
                // Same ordering as the session methods: GetCount and DeleteItem run after
                // deserialization succeeds but before the list is inspected.
                var Count = objrep.GetCount();
                if (Count > 0)
                {
                    objrep.DeleteItem();
                }
                // Unlike the session methods, a missing CloseNotice list is tolerated. The method
                // skips saving and still returns 1, after DeleteItem has run if the repository had
                // rows.
                var listtransition = Content.CloseNotice;
                if (listtransition != null)
                {
                    List<DisplayMessageModel> Close_Notice = new List<DisplayMessageModel>();
                    Close_Notice = listtransition.ToList();
                    if (Close_Notice.Count > 0)
                    {
                        foreach (var list in Close_Notice)
                        {
                            // Only event_id, close_date and close_text are copied; every other
                            // property of the new DisplayMessageModel keeps its default.
                            var obd = new DisplayMessageModel();
                            obd.event_id = list.event_id;
                            obd.close_date = list.close_date;
                            obd.close_text = list.close_text;
                            objrep.SaveItem(obd);
                        }
                    }
                }
                return 1;
            }
            catch (System.Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }
        #endregion CLOSE NOTICE

        #region UPDATE PRESENTER
        /// <summary>
        /// Fetches presenter_sync for an event and date into Dummy_presenter_main_Db. Its request,
        /// repository and copy loop match DefaultPresentersync exactly, so a change to one should
        /// be mirrored in the other to keep both entry points consistent.
        /// </summary>
        public async Task<int> UpdatePresentersync(string EventId, string Date)
        {
            try
            {
                Dummy_presenter_main_Db objrep = new Dummy_presenter_main_Db();
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                    _CommonWebserviceURLtoAll = " https://www.conference-network.example/cacheservice/";
                else
                    _CommonWebserviceURLtoAll = "http://dev.conference-network.example/cacheservice/";
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                var httpResponse = httpclientStatic.GetAsync("cache.json?table=presenter_sync&event=" + WebUtility.UrlEncode(EventId) + "&date=" + WebUtility.UrlEncode(Date)).Result;
                var httpString = httpResponse.Content.ReadAsStringAsync().Result;
                var Content = JsonConvert.DeserializeObject<Dummy_presenter_main.RootObject>(httpString);
                if (objrep == null)
                {
                    objrep = new Dummy_presenter_main_Db();
                }
                var Count = objrep.GetCount();
                if (Count > 0)
                {
                    objrep.DeleteItem();
                }
                List<Dummy_presenter_main> Presenter = new List<Dummy_presenter_main>();
                // presenter_main has no null check, so a payload without it throws in ToList after
                // DeleteItem has run, and the method returns 0.
                var listtransition = Content.presenter_main;
                Presenter = listtransition.ToList();
                if (Presenter.Count > 0)
                {
                    foreach (var list in Presenter)
                    {
                        // Eight fields are copied one to one; any other property of the saved
                        // presenter keeps its default.
                        var obd = new Dummy_presenter_main();
                        obd.id = list.id;
                        obd.bio = list.bio;
                        obd.firstname = list.firstname;
                        obd.image = list.image;
                        obd.lastername = list.lastername;
                        obd.oganization = list.oganization;
                        obd.title = list.title;
                        obd.url = list.url;
                        objrep.SaveItem(obd);
                    }
                }
                return 1;
            }
            catch (System.Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }
        #endregion UPDATE PRESENTER

        #region DEFAULT PRESENTER SYNC
        /// <summary>
        /// Sends the same presenter_sync request with event and date and fills the same repository
        /// as UpdatePresentersync, so both calls leave presenters in the same state for the same
        /// response.
        /// </summary>
        public async Task<int> DefaultPresentersync(string EventId, string Date)
        {
            try
            {
                Dummy_presenter_main_Db objrep = new Dummy_presenter_main_Db();
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                    _CommonWebserviceURLtoAll = " https://www.conference-network.example/cacheservice/";
                else
                    _CommonWebserviceURLtoAll = "http://dev.conference-network.example/cacheservice/";
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                var httpResponse = httpclientStatic.GetAsync("cache.json?table=presenter_sync&event=" + WebUtility.UrlEncode(EventId) + "&date=" + WebUtility.UrlEncode(Date)).Result;
                var httpString = httpResponse.Content.ReadAsStringAsync().Result;
                // A body that is not JSON throws here, before GetCount and DeleteItem, so stored
                // presenters remain as they were.
                var Content = JsonConvert.DeserializeObject<Dummy_presenter_main.RootObject>(httpString);
                if (objrep == null)
                {
                    objrep = new Dummy_presenter_main_Db();
                }
                var Count = objrep.GetCount();
                if (Count > 0)
                {
                    objrep.DeleteItem();
                }
                List<Dummy_presenter_main> Presenter = new List<Dummy_presenter_main>();
                var listtransition = Content.presenter_main;
                Presenter = listtransition.ToList();
                if (Presenter.Count > 0)
                {
                    foreach (var list in Presenter)
                    {
                        var obd = new Dummy_presenter_main();
                        obd.id = list.id;
                        obd.bio = list.bio;
                        obd.firstname = list.firstname;
                        obd.image = list.image;
                        obd.lastername = list.lastername;
                        obd.oganization = list.oganization;
                        obd.title = list.title;
                        obd.url = list.url;
                        objrep.SaveItem(obd);
                    }
                }
                return 1;
            }
            catch (System.Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }
        #endregion DEFAULT PRESENTER SYNC


        #region UPDATE PRESENTER SESSION RELATION
        /// <summary>
        /// Fetches Presenter_Session_Relation_Sync for an event and date and stores
        /// presenter-to-session links (id, sessionid, presenterid) through
        /// Dummy_presenter_session_relativ_DB.
        /// </summary>
        public async Task<int> UpdatePresenter_session_relation(string EventId, string Date)
        {
            try
            {
                Dummy_presenter_session_relativ_DB objrep = new Dummy_presenter_session_relativ_DB();
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                    _CommonWebserviceURLtoAll = " https://www.conference-network.example/cacheservice/";
                else
                    _CommonWebserviceURLtoAll = "http://dev.conference-network.example/cacheservice/";
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                var httpResponse = httpclientStatic.GetAsync("cache.json?table=Presenter_Session_Relation_Sync&event=" + WebUtility.UrlEncode(EventId) + "&date=" + WebUtility.UrlEncode(Date)).Result;
                var httpString = httpResponse.Content.ReadAsStringAsync().Result;
                // Reads the presenter_session_relative_tab list from the payload, the same list
                // name UpdateSession_Presenter_session_relation reads from its own table request.
                var Content = JsonConvert.DeserializeObject<Dummy_presenter_session_relativ.RootObject>(httpString);
                if (objrep == null)
                {
                    objrep = new Dummy_presenter_session_relativ_DB();
                }
                var Count = objrep.GetCount();
                if (Count > 0)
                {
                    objrep.DeleteItem();
                }
                List<Dummy_presenter_session_relativ> presenter_session_relative_table = new List<Dummy_presenter_session_relativ>();
                var listtransition = Content.presenter_session_relative_tab;
                // A null list is tolerated here: nothing is saved and 1 is returned, after any
                // stored links were passed to DeleteItem.
                if (listtransition != null)
                {
                    presenter_session_relative_table = listtransition.ToList();
                    if (presenter_session_relative_table.Count > 0)
                    {
                        foreach (var list in presenter_session_relative_table)
                        {
                            var obd = new Dummy_presenter_session_relativ();
                            obd.id = list.id;
                            obd.sessionid = list.sessionid;
                            obd.presenterid = list.presenterid;
                            objrep.SaveItem(obd);
                        }
                    }
                }



                return 1;
            }
            catch (System.Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }

        #endregion UPDATE PRESENTER SESSION RELATION

        #region UPDATE SESSION PRESENTER SESSION RELATION
        /// <summary>
        /// Writes to the same Dummy_presenter_session_relativ_DB as
        /// UpdatePresenter_session_relation but requests the presenter_session_relative_tab table
        /// by event only; the later of the two calls determines what is stored.
        /// </summary>
        public async Task<int> UpdateSession_Presenter_session_relation(string EventId, string Date)
        {
            try
            {
                Dummy_presenter_session_relativ_DB objrep = new Dummy_presenter_session_relativ_DB();
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                    _CommonWebserviceURLtoAll = " https://www.conference-network.example/cacheservice/";
                else
                    _CommonWebserviceURLtoAll = "http://dev.conference-network.example/cacheservice/";

                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                var httpResponse = httpclientStatic.GetAsync("cache.json?table=presenter_session_relative_tab&event=" + WebUtility.UrlEncode(EventId)).Result;
                var httpString = httpResponse.Content.ReadAsStringAsync().Result;
                var Content = JsonConvert.DeserializeObject<Dummy_presenter_session_relativ.RootObject>(httpString);
                if (objrep == null)
                {
                    objrep = new Dummy_presenter_session_relativ_DB();
                }
                var Count = objrep.GetCount();
                if (Count > 0)
                {
                    objrep.DeleteItem();
                }
                List<Dummy_presenter_session_relativ> presenter_session_relative_table = new List<Dummy_presenter_session_relativ>();
                var listtransition = Content.presenter_session_relative_tab;
                // Unlike UpdatePresenter_session_relation, there is no null check here, so a
                // missing list throws and the method returns 0.
                presenter_session_relative_table = listtransition.ToList();
                if (presenter_session_relative_table.Count > 0)
                {
                    foreach (var list in presenter_session_relative_table)
                    {
                        var obd = new Dummy_presenter_session_relativ();
                        obd.id = list.id;
                        obd.sessionid = list.sessionid;
                        obd.presenterid = list.presenterid;
                        objrep.SaveItem(obd);
                    }
                }
                return 1;
            }
            catch (System.Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }
        #endregion UPDATE SESSION PRESENTER SESSION RELATION

        #region UPDATE NOTIFICATIONS
        /// <summary>
        /// Fetches MasterNotificationSych for an event, a datestamp and a user and stores the
        /// notifications through Dummymaster_notification. Each row is stamped with the requesting
        /// user and fixed archive and new flags.
        /// </summary>
        public async Task<int> Getnotificationlist(string EventId, string Datestamp, string userid)
        {

            try
            {
                Dummymaster_notification objrepo = new Dummymaster_notification();
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                    _CommonWebserviceURLtoAll = " https://www.conference-network.example/cacheservice/";
                else
                    _CommonWebserviceURLtoAll = "http://dev.conference-network.example/cacheservice/";
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                // EventId and Datestamp are URL-encoded but userid is appended as given, so it
                // must already be valid inside a query string.
                var httpResponse = httpclientStatic.GetAsync("cache.json?table=MasterNotificationSych&event=" + WebUtility.UrlEncode(EventId) + "&date=" + WebUtility.UrlEncode(Datestamp) + "&user=" + userid).Result;
                var httpString = httpResponse.Content.ReadAsStringAsync().Result;
                var Content = JsonConvert.DeserializeObject<TelneTo.Models.Dummy_Notification.RootObject>(httpString);
                if (objrepo == null)
                {
                    objrepo = new Dummymaster_notification();

                }
                var Count = objrepo.GetCount();
                if (Count > 0)
                {
                    objrepo.DeleteItem();
                }
                List<Models.Dummy_Notification> master_notification = new List<Models.Dummy_Notification>();
                var listdata = Content.master_notification;
                // master_notification has no null guard, so a payload without it throws in ToList
                // and the method returns 0.
                master_notification = listdata.ToList();
                if (master_notification.Count > 0)
                {
                    foreach (var list in master_notification)
                    {
                        var obd = new Models.Dummy_Notification();
                        obd.id = list.id;
                        obd.description = list.description;
                        obd.end = list.end;
                        obd.start = list.start;
                        obd.title = list.title;
                        obd.sessionID = list.sessionID;
                        obd.status = list.status;
                        // userid comes from the parameter, not the payload, so every saved row is
                        // tagged with the user the request was made for.
                        obd.userid = userid;
                        // archived, previouslyarchived and Isnew are set to fixed values rather
                        // than copied from the payload, so each sync writes 0, 0 and "0"
                        // regardless of what the server sent.
                        obd.archived = 0;
                        obd.start_utc = list.start_utc;
                        obd.end_utc = list.end_utc;
                        obd.previouslyarchived = 0;
                        obd.sent_from = list.sent_from;
                        obd.type = list.type;
                        obd.urgent = list.urgent;
                        obd.location = list.location;
                        obd.Isnew = "0";
                        objrepo.SaveItem(obd);
                    }
                }
                // Returns 1 even when the list was empty and no notifications were saved.
                return 1;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }
        #endregion UPDATE NOTIFICATIONS
    }
}
