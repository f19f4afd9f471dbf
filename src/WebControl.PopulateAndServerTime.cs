/*
 * Downloads per-event data from the conference web service into local tables, and supplies a
 * server or device timestamp. Every download method picks a base URL from App.Liveordev, puts a
 * new client with that base address into the shared static httpclientStatic, GETs one JSON
 * endpoint, deserializes it with Json.NET and writes rows through a local DB wrapper's SaveItem.
 * The schedule and exhibitor methods add rows for one user without clearing first, while the
 * filter and session master methods empty their table before refilling it. Each download returns 1
 * on success and 0 on failure, logging the exception to App Center and setting
 * App.IsActiveConnection to 1; DomineGetClientDateTime falls back to device time when
 * DownloadServerDatestamp returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using PCLStorage;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using TelneTo.Models;
using Xamarin.Forms;

namespace TelneTo
{
    public partial class WebControl
    {
        /// <summary>
        /// Fetches the sessions one user has in their schedule for one event and stores each as a
        /// synced local row; returns 1 on success and 0 after any exception. The table is not
        /// cleared first, so what a repeat run leaves behind rests on how SaveItem treats rows it
        /// has already seen.
        /// </summary>
        public async Task<int> DownloadAndPopulateParticularUserMySchedule(string EventID, string userGuid)
        {
            var localDB = new Dummy_Myscheduledata_DB();
            try
            {
                Dummy_MyScheduleData.RootObject downloaded;

                // Setting BaseAddress on a client that has already sent a request throws, so the
                // base address goes to a new client below.
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                // Only the exact string "Live" selects the production host; any other value, null
                // included, selects the dev host.
                if (App.Liveordev == "Live"){
                    _EventAllBaseUrl = " https://www.conference-service.example/schedservice/";
                }
                else{
                    _EventAllBaseUrl = "http://dev.conference-service.example/schedservice/";

                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };

                // Both ids are URL-encoded into the query string. The response task is unwrapped
                // with Result and only the body read is awaited, so a failure thrown from Result
                // arrives as an AggregateException, which the catch below still handles because it
                // catches Exception. A non-success status does not throw here; its body goes to
                // the deserializer like any other.
                downloaded = JsonConvert.DeserializeObject<Dummy_MyScheduleData.RootObject>(await httpclientStatic.GetAsync("myschedule.json?event=" + WebUtility.UrlEncode(EventID) + "&user=" + WebUtility.UrlEncode(userGuid)).Result.Content.ReadAsStringAsync());
                // Drops the shared reference after the read; every download method here assigns a
                // fresh client before its request, so nothing depends on this one surviving.
                httpclientStatic = null;
                if (localDB == null)
                {
                    localDB = new Dummy_Myscheduledata_DB();
                }

                List<Dummy_MyScheduleData> listData;
                // If the JSON has no schedule property, listData is null and ToList throws
                // ArgumentNullException, so the method returns 0 with nothing saved.
                listData = downloaded.schedule;
                List<Dummy_MyScheduleData> rows = new List<Dummy_MyScheduleData>();
                rows = listData.ToList();
                // An empty list skips the loop and still returns 1.
                if (rows.Count > 0)
                {
                    foreach (var item in rows)
                    {
                        var obj = new Dummy_MyScheduleData();
                        obj.sessionid = item.sessionid;
                        // Only sessionid comes from the server item; the row is marked added, not
                        // removed, and already synced, and the event and user ids are taken from
                        // the arguments. For example, two sessions in the response give two rows,
                        // each with AddTo 1 and isSynced 1.
                        obj.AddTo = 1;
                        obj.removeFrom = 0;
                        obj.isSynced = 1;
                        obj.Eventid = EventID;
                        obj.userid = userGuid;
                        // Rows are saved one at a time in list order; a failure part-way leaves
                        // the earlier rows in place and the method returns 0.
                        await localDB.SaveItem(obj);

                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // A failed download sets IsActiveConnection to 1, as DownloadServerDatestamp does
                // on failure; only a successful server-time read sets it back to 0.
                App.IsActiveConnection = 1;
                return 0;
            }
        }
        /// <summary>
        /// Same flow as the schedule download, for the exhibitors a user has saved for an event: it
        /// reads exhibitorlist from userexhibitorlist.json and stores each exhibitor_id as an
        /// added, synced row tagged with the event and user ids. Nothing is cleared first, and a
        /// missing exhibitorlist makes ToList throw, so the method returns 0.
        /// </summary>
        public async Task<int> DownloadAndPopulateMyExhibitorWithstatic(string EventID, string userGuid)
        {
            var localDB = new Dummy_MyExhibitordata_DB();
            try
            {
                Dummy_MyExhibitorData.RootObject downloaded;

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.conference-service.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.conference-service.example/schedservice/";

                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };

                downloaded = JsonConvert.DeserializeObject<Dummy_MyExhibitorData.RootObject>(await httpclientStatic.GetAsync("userexhibitorlist.json?event=" + WebUtility.UrlEncode(EventID) + "&user=" + WebUtility.UrlEncode(userGuid)).Result.Content.ReadAsStringAsync());
                httpclientStatic = null;
                if (localDB == null)
                {
                    localDB = new Dummy_MyExhibitordata_DB();
                }

                List<Dummy_MyExhibitorData> listData;
                listData = downloaded.exhibitorlist;
                List<Dummy_MyExhibitorData> rows = new List<Dummy_MyExhibitorData>();
                rows = listData.ToList();
                if (rows.Count > 0)
                {
                    foreach (var item in rows)
                    {
                        var obj = new Dummy_MyExhibitorData();
                        obj.exhibitor_id = item.exhibitor_id;
                        obj.AddTo = 1;
                        obj.removeFrom = 0;
                        obj.isSynced = 1;
                        obj.Eventid = EventID;
                        obj.userid = userGuid;
                        await localDB.SaveItem(obj);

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
        /// Replaces the local filter table with the taxonomy list from taxomany.json. The argument
        /// is sent as the event query value. Returns 1 when the response has a schedule list, even
        /// an empty one, and 0 when it lacks one or when anything throws.
        /// </summary>
        public async Task<int> DownloadAndPopulatefilterWithstatic(string character)
        {
            var localDB = new Dummy_FilterData();
            try
            {
                Dummy_FilterDataFromWeb.RootObject downloaded;

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                if (App.Liveordev == "Live"){
                    _EventAllBaseUrl = " https://www.conference-service.example/schedservice/";
                }
                else{
                    _EventAllBaseUrl = "http://dev.conference-service.example/schedservice/";

                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };

                // Unlike the other methods, this one never nulls the shared client; the next
                // method makes its own client for its base address.
                downloaded = JsonConvert.DeserializeObject<Dummy_FilterDataFromWeb.RootObject>(await httpclientStatic.GetAsync("taxomany.json?event=" + WebUtility.UrlEncode(character) + "").Result.Content.ReadAsStringAsync());

                if (localDB == null)
                {
                    localDB = new Dummy_FilterData();
                }
                // The delete runs before the null check on schedule, so whatever DeleteItem
                // removes is gone even when the method then returns 0 for a response without that
                // list.
                if (localDB.GetCount() > 0)
                    localDB.DeleteItem();
                if (downloaded.schedule != null)
                {
                    List<Dummy_FilterDataFromWeb> listData;
                    listData = downloaded.schedule;
                    List<Dummy_FilterDataFromWeb> rows = new List<Dummy_FilterDataFromWeb>();
                    rows = listData.ToList();
                    if (rows.Count > 0)
                    {
                        foreach (var item in rows)
                        {
                            var obj = new Dummy_FilterDataFromWeb();
                            obj.ID = item.ID;
                            obj.EventID = item.EventID;
                            obj.Colour = item.Colour;
                            obj.Label = item.Label;
                            obj.Type = item.Type;
                            obj.SortOrder = item.SortOrder;
                            // ToLower uses the current culture and throws on a null Label, which
                            // stops the loop with the earlier rows already saved and makes the
                            // method return 0.
                            obj.LabelToLower = item.Label.ToLower();
                            // Selection and move state start at 0 here; the move into the live table
                            // carries the user's earlier filter choices over.
                            obj.Ischecked = 0;
                            obj.IsdownloadedAndMoved = 0;
                            await localDB.SaveItem(obj);

                        }
                    }
                    return 1;
                }
                return 0;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }
        /// <summary>
        /// Replaces the local session type master table with rows from the cache service's
        /// SessionTypeMaster_Synch table for one event. date goes into the query without URL
        /// encoding, unlike EventId, so it must already be query-safe. Like the filter download, it
        /// leaves its client in httpclientStatic after the read.
        /// </summary>
        public async Task<int> DownloadAndPopulatedataWithstaticSessionTypeMaster(string EventId,string date)
        {
            var localDB = new Dummy_session_type_master_Db();
            try
            {
                Dummy_session_type_master.RootObject downloaded;

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                if (App.Liveordev == "Live")
                {
                    // The session master methods use the cacheservice path and a separate field,
                    // _CommonWebserviceURLtoAll, rather than the schedservice base used above.
                    _CommonWebserviceURLtoAll = " https://www.conference-service.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.conference-service.example/cacheservice/";
                }

                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };

                downloaded = JsonConvert.DeserializeObject<Dummy_session_type_master.RootObject>(await httpclientStatic.GetAsync("cache.json?table=SessionTypeMaster_Synch&event=" + WebUtility.UrlEncode(EventId) + "&date=" + date).Result.Content.ReadAsStringAsync());
                
                if (localDB == null)
                {
                    localDB = new Dummy_session_type_master_Db();
                }
                // The table is cleared before session_type_master is read, so a missing list then
                // makes ToList throw, leaving the table empty and the method returning 0.
                if (localDB.GetCount() > 0)
                    localDB.DeleteItem();
                List<Dummy_session_type_master> listData = downloaded.session_type_master;
                List<Dummy_session_type_master> rows = new List<Dummy_session_type_master>();
                rows = listData.ToList();
                if (rows.Count > 0)
                {
                    foreach (var item in rows)
                    {
                        var obj = new Dummy_session_type_master();
                        obj.id = item.id;
                        obj.sessionsid = item.sessionsid;
                        obj.session_theme = item.session_theme;
                        obj.IsSelected = 0;
                        // session_theme is copied and lowercased here as in the other master
                        // tables; a null session_theme throws and stops the fill at that row.
                        obj.session_themeToLower = item.session_theme.ToLower();
                        await localDB.SaveItem(obj);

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
        /// Same as the session type download for SessionAudienceMaster_Synch, except that a missing
        /// session_audience_master list is tolerated: rows stays empty, the cleared table stays
        /// empty, and the method returns 1.
        /// </summary>
        public async Task<int> DownloadAndPopulatedataWithstaticSessionAudMaster(string EventId, string Date)
        {
            var localDB = new Dummy_session_audience_master_DB();
            try
            {
                Dummy_session_audience_master.RootObject downloaded;

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.conference-service.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.conference-service.example/cacheservice/";
                }

                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };

                downloaded = JsonConvert.DeserializeObject<Dummy_session_audience_master.RootObject>(await httpclientStatic.GetAsync("cache.json?table=SessionAudienceMaster_Synch&event=" + WebUtility.UrlEncode(EventId) + "&date=" + Date).Result.Content.ReadAsStringAsync());
                if (localDB == null)
                {
                    localDB = new Dummy_session_audience_master_DB();
                }
                if (localDB.GetCount() > 0)
                    localDB.DeleteItem();
                List<Dummy_session_audience_master> listData = downloaded.session_audience_master;
                List<Dummy_session_audience_master> rows = new List<Dummy_session_audience_master>();
                // This null check is what turns a missing list into success with zero rows instead
                // of an exception.
                if (listData != null)
                    rows = listData.ToList();
                if (rows.Count > 0)
                {
                    foreach (var item in rows)
                    {
                        var obj = new Dummy_session_audience_master();
                        obj.id = item.id;
                        obj.sessionsid = item.sessionsid;
                        obj.session_theme = item.session_theme;
                        obj.IsSelected = 0;
                        obj.session_themeToLower = item.session_theme.ToLower();
                        await localDB.SaveItem(obj);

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
        /// Same pattern for SessionThemeMaster_Synch, with the same null tolerance as the audience
        /// download: a missing session_theme_master list leaves an empty table and returns 1.
        /// </summary>
        public async Task<int> DownloadAndPopulatedataWithstaticSessionThemeMaster(string EventId, string Date)
        {
            var localDB = new Dummy_session_theme_master_DB();
            try
            {
                Dummy_session_theme_master.RootObject downloaded;

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.conference-service.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.conference-service.example/cacheservice/";
                }

                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };

                downloaded = JsonConvert.DeserializeObject<Dummy_session_theme_master.RootObject>(await httpclientStatic.GetAsync("cache.json?table=SessionThemeMaster_Synch&event=" + WebUtility.UrlEncode(EventId) + "&date=" + Date).Result.Content.ReadAsStringAsync());

                if (localDB == null)
                {
                    localDB = new Dummy_session_theme_master_DB();
                }
                if (localDB.GetCount() > 0)
                    localDB.DeleteItem();
                List<Dummy_session_theme_master> listData = downloaded.session_theme_master;
                List<Dummy_session_theme_master> rows = new List<Dummy_session_theme_master>();
                if (listData != null)
                    rows = listData.ToList();
                if (rows.Count > 0)
                {
                    foreach (var item in rows)
                    {
                        var obj = new Dummy_session_theme_master();
                        obj.id = item.id;
                        obj.sessionsid = item.sessionsid;
                        obj.session_theme = item.session_theme;
                        obj.IsSelected = 0;
                        obj.session_themeToLower = item.session_theme.ToLower();
                        await localDB.SaveItem(obj);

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
        /// Same pattern for SessionTopicsMaster_Synch, but without the null check, so a missing
        /// session_topics_master list throws at ToList after the table was cleared and the method
        /// returns 0.
        /// </summary>
        public async Task<int> DownloadAndPopulatedataWithstaticSessionTopicMaster(string EventId, string Date)
        {
            var localDB = new Dummy_session_topics_master_DB();
            try
            {
                Dummy_session_topics_master.RootObject downloaded;

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.conference-service.example/cacheservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.conference-service.example/cacheservice/";
                }

                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };

                downloaded = JsonConvert.DeserializeObject<Dummy_session_topics_master.RootObject>(await httpclientStatic.GetAsync("cache.json?table=SessionTopicsMaster_Synch&event=" + WebUtility.UrlEncode(EventId) + "&date=" + Date).Result.Content.ReadAsStringAsync());
                if (localDB == null)
                {
                    localDB = new Dummy_session_topics_master_DB();
                }
                if (localDB.GetCount() > 0)
                    localDB.DeleteItem();
                List<Dummy_session_topics_master> listData = downloaded.session_topics_master;
                List<Dummy_session_topics_master> rows = new List<Dummy_session_topics_master>();
                rows = listData.ToList();
                if (rows.Count > 0)
                {
                    foreach (var item in rows)
                    {
                        var obj = new Dummy_session_topics_master();
                        obj.id = item.id;
                        obj.sessionsid = item.sessionsid;
                        obj.session_theme = item.session_theme;
                        obj.IsSelected = 0;
                        obj.session_themeToLower = item.session_theme.ToLower();
                        await localDB.SaveItem(obj);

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
        /// Returns a timestamp string: the server's time when the device reports a connection and
        /// the server call yields a non-empty value, otherwise the device's UTC time as seconds
        /// since the Unix epoch. The fallback replaces only an empty result, and exceptions are
        /// turned into device time rather than thrown.
        /// </summary>
        public async Task<string> DomineGetClientDateTime()
        {
            try
            {
                // CrossConnectivity reports only whether a network is present; the server call can
                // still fail, which is why its result is checked below.
                var typConnection = CrossConnectivity.Current.IsConnected ? "Connected" : "NoConnection";
                string retrunData = "";
                 if (typConnection == "Connected")
                {
                    var dateGet = await WebControl.DownloadServerDatestamp();
                    // An empty string is DownloadServerDatestamp's failure value, so this swaps in
                    // device time. A null time from the server does not equal "" and is returned
                    // as is.
                    if (dateGet == "")
                        dateGet = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString();
                    retrunData = dateGet;
                }
                else
                {
                    // TotalSeconds is a double, so the string can carry a fractional part: 90.25
                    // seconds after the epoch becomes "90.25", written with the current culture's
                    // decimal separator.
                    retrunData = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString();
                }
                return retrunData;
            }
            catch (Exception ex)
            {
                // Device time is computed before logging, so the caller gets a value even if the
                // failure came from the connectivity plugin or the server call.
                var dateGet = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString();
                Crashes.TrackError(ex);
                return dateGet;
            }
        }
        /// <summary>
        /// Static, so it can be called without a WebControl instance; it reads servertime.json from
        /// the schedservice host and returns the time field as sent. On success it sets
        /// App.IsActiveConnection to 0; on any exception it sets it to 1 and returns an empty
        /// string, which DomineGetClientDateTime uses as the failure signal.
        /// </summary>
        public async static Task<string> DownloadServerDatestamp()
        {
            try
            {
                DateStamp serverDateStamp;
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler());
                }
                if (App.Liveordev == "Live"){
                    _AddRemoveMySchedule = " https://www.conference-service.example/schedservice/";
                }
                else{
                    _AddRemoveMySchedule = "http://dev.conference-service.example/schedservice/";
                }
                // BaseAddress cannot be changed once a client has sent a request, so each call here
                // makes a new client for it.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };
                // Awaited, so the calling thread is not held while the response and body arrive.
                serverDateStamp = JsonConvert.DeserializeObject<DateStamp>(await (await httpclientStatic.GetAsync("servertime.json")).Content.ReadAsStringAsync());
                httpclientStatic = null;
                // If the body deserializes to null, reading time throws a NullReferenceException
                // and the catch returns "".
                string serverTime = serverDateStamp.time;

                // Set only on this path, after the request and the parse have both succeeded.
                App.IsActiveConnection = 0;
                return serverTime;
                
            }
            catch (Exception ex)
            {
                App.IsActiveConnection = 1;
                Crashes.TrackError(ex);
                return "";
            }
        }
    }
}
