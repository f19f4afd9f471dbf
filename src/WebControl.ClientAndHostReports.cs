/*
 * Sends host reports, surveys, staff messages, contact shares and exhibitor logins to the event
 * web services, fetches deletion lists since a date stamp, and downloads contact lists,
 * evaluations and host session statuses. Most methods follow one path: choose the Live or dev base
 * URL from App.Liveordev, put a new HttpClient with that base address in the thread-static field,
 * send a GET with URL-encoded query parameters, block on .Result, and deserialize the JSON into a
 * model. Failures are usually logged to App Center and turned into a fallback value, often with
 * App.IsActiveConnection set to 1. Downloads wrap the response in a Return_Sharelist_folder and
 * write it to a file under local storage through LocalFileManager. The Updated_ variants read that
 * file back first to get the Date of its first entry, so the matching full download has to have
 * written the file before they can succeed.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Collections.Generic;
using Plugin.Connectivity;
using Acr.UserDialogs;
using PCLStorage;
using System.IO;
using TelneTo.Models;
using ModernHttpClient;
using System.Linq;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;
using ZXing;

namespace TelneTo
{
   public partial class WebControl
    {
        #region Rest WebAPI Integration
        /// <summary>
        /// The app's local storage folder from PCLStorage; its Path prefixes every cache file this
        /// class reads or writes, such as MyPresenterContact.txt, PresenterEvaluations.txt and the
        /// per-exhibitor contact files.
        /// </summary>
        private static IFolder rootFolder = FileSystem.Current.LocalStorage;

        #region HttpClient
        // One client per thread: the pages, the start-up sync and the background loops call at the same time,
        // and a client's BaseAddress can't change once it has sent a request.
        [ThreadStatic] static HttpClient httpclientStatic = null;
        #endregion

        #region API URL

        /// <summary>
        /// Service base URLs. Unlike the client field, these are plain statics shared by every
        /// thread. Each method that uses one sets it from App.Liveordev just before building its
        /// client, so these initial values are replaced on first use.
        /// </summary>
        static string _presenterddURl = "https://www.eventservices.example/cacheservice/";
        static string _LoginBaseUrl = "https://www.eventservices.example/loginservice/";
        static string _EventAllBaseUrl = "https://www.eventservices.example/schedservice/";
        static string _AddRemoveMySchedule = "https://www.eventservices.example/schedservice/";
        static string _PresentersURl = "https://www.eventservices.example/presentersservice/";
        static string _ExhibitorURl = "https://www.eventservices.example/exhibitorsservice/";
        static string _CommonWebserviceURLtoAll = "https://www.eventservices.example/cacheservice/";
        static string _Login_OrgUser = "https://www.eventservices.example/schedservice/";
        #endregion

        #endregion
      
        /// <summary>
        /// Title_dummy
        /// </summary>
        public static async Task<string> Title_Dummy_Post(TelneTo.Models.Title_dummy obj)
        {
            // Fixed base URL: unlike the other calls, this one isn't switched by App.Liveordev.
            var url = "http://test.sitehost.example/DesktopModules/DataService/API/Service/";
            string str = "";

            if (httpclientStatic == null)
                httpclientStatic = new HttpClient(new NativeMessageHandler());
            // Each call sets BaseAddress on a new client, since HttpClient rejects a BaseAddress
            // change once an instance has sent a request.
            httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(url) };
            // The model is sent as a UTF-8 JSON body with the content type application/json.
            var content = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(obj), System.Text.Encoding.UTF8, "application/json");
            // The base address ends in a slash, so the relative name Title_dummy is appended to
            // the base path. There is no try block, so network errors reach the caller through the
            // awaited task.
            var responseMessage = await httpclientStatic.PostAsync("Title_dummy", content);
            // The read is started but not awaited here; json.Result below blocks until the body
            // has been read.
            var json = responseMessage.Content.ReadAsStringAsync();
            // Any non-success status returns the empty string set above.
            if (responseMessage.IsSuccessStatusCode)
            {
                // The body has to be a JSON string literal. A body of "\"ok\"" gives ok, while a
                // bare word or an object throws to the caller.
                str = JsonConvert.DeserializeObject<string>(json.Result);
            }
            return str;
        }

        /// <summary>
        /// Reports a room temperature for a session through hostreport_add.json. It runs
        /// synchronously: the request and the body read block the calling thread through .Result,
        /// so a call from the UI thread holds the UI until the server answers.
        /// </summary>
        public static TelneTo.Models.AddToMySchedule SendTempratureStatus(string Temp,string session,string HostName,string Room)
        {
            try
            {
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());

                // Only the exact, case-sensitive value "Live" selects the production URL; any
                // other value, null included, selects dev.
                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.eventservices.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.eventservices.example/schedservice/";
                }
                // A new client takes the base address, since a client that has already sent a
                // request refuses a new one.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };
                // Each value is URL-encoded, so a room of "Hall A&B" goes out as Hall+A%26B. The
                // status code isn't checked: whatever body comes back is deserialized, and an
                // empty body yields null. A network failure surfaces from .Result as an
                // AggregateException, which the catch below takes.
                var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.AddToMySchedule>(httpclientStatic.GetAsync("hostreport_add.json?temperature=" + WebUtility.UrlEncode(Temp) +
                "&session=" + WebUtility.UrlEncode(session) +
                "&host=" + WebUtility.UrlEncode(HostName) +
                "&room=" + WebUtility.UrlEncode(Room)            
                ).Result.Content.ReadAsStringAsync().Result);
                // Clearing the field after use means the next call on this thread starts again
                // from null.
                httpclientStatic = null;
                // 0 marks that this request completed. Every catch in this class that touches the
                // flag sets it to 1.
                App.IsActiveConnection = 0;
                return dataObject;
            }
            catch (Exception ex)
            {
                // Failures are logged and turned into a result whose result.message is "error", so
                // callers get a non-null object instead of an exception.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                TelneTo.Models.AddToMySchedule mys = new TelneTo.Models.AddToMySchedule();
                mys.result = new TelneTo.Models.Errormsg();
                mys.result.message = "error";
                App.IsActiveConnection = 1;
                return mys;
            }
        }

        /// <summary>
        /// Same request shape as SendTempratureStatus, but the status text is sent as
        /// presenter_arrived instead of temperature.
        /// </summary>
        public static TelneTo.Models.AddToMySchedule SendPresenterArrivedStatus(string Text, string session, string HostName, string Room)
        {
            try
            {
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.eventservices.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.eventservices.example/schedservice/";
                }
                // Same BaseAddress rule as above: a new client takes the base address.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };
                var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.AddToMySchedule>(httpclientStatic.GetAsync("hostreport_add.json?presenter_arrived=" + WebUtility.UrlEncode(Text) +
                "&session=" + WebUtility.UrlEncode(session) +
                "&host=" + WebUtility.UrlEncode(HostName) +
                "&room=" + WebUtility.UrlEncode(Room)
                ).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                App.IsActiveConnection = 0;
                return dataObject;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex); TelneTo.Models.AddToMySchedule mys = new TelneTo.Models.AddToMySchedule();
                mys.result = new TelneTo.Models.Errormsg();
                mys.result.message = "error";
                App.IsActiveConnection = 1;
                return mys;
            }
        }

        /// <summary>
        /// Same shape again, with Text sent as the isfull value.
        /// </summary>
        public static TelneTo.Models.AddToMySchedule SendsessionFullStatus(string Text, string session, string HostName, string Room)
        {
            try
            {
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.eventservices.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.eventservices.example/schedservice/";
                }
                // Same BaseAddress rule as above: a new client takes the base address.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };
                var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.AddToMySchedule>(httpclientStatic.GetAsync("hostreport_add.json?isfull=" + WebUtility.UrlEncode(Text) +
                "&session=" + WebUtility.UrlEncode(session) +
                "&host=" + WebUtility.UrlEncode(HostName) +
                "&room=" + WebUtility.UrlEncode(Room)
                ).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                App.IsActiveConnection = 0;
                return dataObject;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex); TelneTo.Models.AddToMySchedule mys = new TelneTo.Models.AddToMySchedule();
                mys.result = new TelneTo.Models.Errormsg();
                mys.result.message = "error";
                App.IsActiveConnection = 1;
                return mys;
            }
        }

        /// <summary>
        /// Submits six survey answers to hostsurvey_add.json. The session goes out as sessionid
        /// here, not as session like in the host reports.
        /// </summary>
        public static TelneTo.Models.AddToMySchedule SendFeedBack(string Eventid, string session, string q1txt, string q2txt, string q3txt, string q4txt, string q5txt, string q6txt,string Userid)
        {
            try
            {
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
             
                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.eventservices.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.eventservices.example/schedservice/";
                }
                // Same BaseAddress rule as above: a new client takes the base address.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };

                // Empty answers are sent as empty parameters such as q3= rather than being left
                // out. WebUtility.UrlEncode(null) returns null and concatenating null adds
                // nothing, so a null answer also gives q3=.
                var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.AddToMySchedule>(httpclientStatic.GetAsync("hostsurvey_add.json?event=" + WebUtility.UrlEncode(Eventid) +
                    "&sessionid=" + WebUtility.UrlEncode(session) +
                    "&q1=" + WebUtility.UrlEncode(q1txt) +
                    "&q2=" + WebUtility.UrlEncode(q2txt) +
                    "&q3=" + WebUtility.UrlEncode(q3txt) +
                    "&q4=" + WebUtility.UrlEncode(q4txt) +
                    "&q5=" + WebUtility.UrlEncode(q5txt) +
                    "&q6=" + WebUtility.UrlEncode(q6txt) +
                    "&userid=" + WebUtility.UrlEncode(Userid)
                    ).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                App.IsActiveConnection = 0;
                return dataObject;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex); TelneTo.Models.AddToMySchedule mys = new TelneTo.Models.AddToMySchedule();
                mys.result = new TelneTo.Models.Errormsg();
                mys.result.message = "error";
                App.IsActiveConnection = 1;
                return mys;
            }
        }

        /// <summary>
        /// Saves a contact shared with an exhibitor through savecontact.json. The exhibitorname
        /// argument goes out as staff_name and commnt as comment.
        /// </summary>
        public static TelneTo.Models.shareexhibitorwithserver shareMyinfowebWithExhibitor(string EventID,string exhibitorid,string userid,string commnt,string id,long Date,string exhibitorname)
        {

            try
            {

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());

                    if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.eventservices.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.eventservices.example/schedservice/";
                }

                // Same BaseAddress rule as above: a new client takes the base address.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };

                // Date is sent as the long's decimal text, so 1500000000 gives date=1500000000.
                var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.shareexhibitorwithserver>(httpclientStatic.GetAsync("savecontact.json?exhibitor=" + WebUtility.UrlEncode(exhibitorid) + 
                    "&comment=" + WebUtility.UrlEncode(commnt) + 
                    "&userid=" + WebUtility.UrlEncode(userid) + 
                    "&event=" + WebUtility.UrlEncode(EventID) +
                    "&id=" + WebUtility.UrlEncode(id) +
                    "&date=" + WebUtility.UrlEncode(Date.ToString()) +
                    "&staff_name="+ WebUtility.UrlEncode(exhibitorname)).Result.Content.ReadAsStringAsync().Result);
                // Unlike the host reports, success leaves App.IsActiveConnection as it was.
                httpclientStatic = null;
                return dataObject;
            }
            catch (Exception ex)
            {
                // The fallback signals failure by setting return_OrgID.result to "false" rather
                // than through a message.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex); TelneTo.Models.shareexhibitorwithserver mys = new TelneTo.Models.shareexhibitorwithserver();
                mys.return_OrgID.result = "false";
                App.IsActiveConnection = 1; 
                return mys;
            }
        }





        /// <summary>
        /// Check network connection
        /// </summary>
        /// <returns></returns>
        public static string CheckNetworkConnection()
        {

            // DependencyService resolves the platform's INetworkConnection implementation. Its
            // CheckNetworkConnection is called first so that IsConnected is read after that check
            // runs.
            var networkconection = DependencyService.Get<INetworkConnection>();
            networkconection.CheckNetworkConnection();
            // Callers get the text "Connected" or "Not Connected", not a bool, so any comparison
            // has to use these exact strings.
            return networkconection.IsConnected ? "Connected" : "Not Connected";
        }


        #region ExhibitorLogin
        /// <summary>
        /// Checks an exhibitor login. The Udid argument is sent as orgid together with the event id
        /// to exhibitorlogin.json, and the response model is returned as it comes.
        /// </summary>
        public static TelneTo.Models.ValidExhibitorLogin Checkvalid_Org_Id(string EventID, string Udid)
        {
            try
            {
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());


                if (App.Liveordev == "Live")
                {
                    _Login_OrgUser = " https://www.eventservices.example/loginservice/";
                }
                else
                {
                    _Login_OrgUser = "http://dev.eventservices.example/loginservice/";
                }
                // Same BaseAddress rule as above: a new client takes the base address.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_Login_OrgUser) };

                var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.ValidExhibitorLogin>(httpclientStatic.GetAsync("exhibitorlogin.json?orgid=" + WebUtility.UrlEncode(Udid) + "&event=" + WebUtility.UrlEncode(EventID)).Result.Content.ReadAsStringAsync().Result);
                // Success leaves App.IsActiveConnection unchanged; only the catch sets it.
                httpclientStatic = null;
                return dataObject;
            }
            catch (Exception ex)
            {
                // On failure the caller gets a default-constructed ValidExhibitorLogin and sees
                // only its default field values.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                TelneTo.Models.ValidExhibitorLogin invalidLogin = new TelneTo.Models.ValidExhibitorLogin();
                App.IsActiveConnection = 1;
                return invalidLogin;
            }

        }
        #endregion
      

        #region All Active Datestamp

        /// <summary>
        /// Get Server date stamp
        /// </summary>
        /// <returns></returns>
        public static async Task<string> Getserverdatestamp()
        {
            // Task.Run starts DownloadServerDatestamp off the caller's thread.
            return await Task.Run(() => DownloadServerDatestamp());
        }


        /// <summary>
        /// Presenter_Deleted_list
        /// </summary>
        /// <param name="Datestamp"></param>
        /// <returns></returns>
        public static List<Presenter_Delete_List> Presenter_Deleted_list(string Datestamp)
        {

            // Asks the cache service for the presenter ids deleted since Datestamp, using the
            // Presenter_Del table.
            try
            {
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _presenterddURl = "https://www.eventservices.example/cacheservice/";
                }
                else
                {
                    _presenterddURl = "http://dev.eventservices.example/cacheservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_presenterddURl) };

                // Both the event id and Datestamp are URL-encoded here, while the exhibitor,
                // session and notification variants append Datestamp raw.
                var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.Presenter_Delete_List.RootObject>(httpclientStatic.GetAsync("cache.json?table=Presenter_Del&event=" + WebUtility.UrlEncode(App.EventID) + "&date=" + WebUtility.UrlEncode(Datestamp))
                    .Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                // An empty body deserializes to null, so reading Deleted_IDs throws and the catch
                // returns an empty list. On the catch path callers never get null.
                return dataObject.Deleted_IDs;
            }
            catch (Exception ex)
            {
                App.IsActiveConnection = 1;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return new List<Presenter_Delete_List>();
            }

        }

        /// <summary>
        /// Exhibitor_Deleted_list
        /// </summary>
        /// <param name="Datestamp"></param>
        /// <returns></returns>
        public static List<Exhibitor_Delete_List> Exhibitor_Deleted_list(string Datestamp)
        {

            // Same pattern for the Exhibitor_Sponsors_Del table, but its catch doesn't set
            // App.IsActiveConnection.
            try
            {
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _ExhibitorURl = " https://www.eventservices.example/cacheservice/";
                }
                else
                {
                    _ExhibitorURl = "http://dev.eventservices.example/cacheservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_ExhibitorURl) };
                // Datestamp is appended without encoding, so it has to be URL-safe already; a
                // value containing & would start a new query parameter.
                var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.Exhibitor_Delete_List.RootObject>(httpclientStatic.GetAsync("cache.json?table=Exhibitor_Sponsors_Del&event=" + WebUtility.UrlEncode(App.EventID) + "&date=" + Datestamp)
                   .Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                return dataObject.Deleted_IDs;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return new List<Exhibitor_Delete_List>();
            }

        }

        /// <summary>
        /// Session_Deleted_list
         /// </summary>
        /// <param name="Datestamp"></param>
        /// <returns></returns>
        public static List<session_Delete_List> Session_Deleted_list(string Datestamp)
        {

            // Session deletions use the Session_Main_Del table and are read from
            // Deleted_Session_IDs.
            try
            {
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());

                // _ExhibitorURl is shared with the exhibitor download methods, which set it to
                // other values. Here it is set to the cache service right before the client is
                // built.
                if (App.Liveordev == "Live")
                {
                    _ExhibitorURl = " https://www.eventservices.example/cacheservice/";
                }
                else
                {
                    _ExhibitorURl = "http://dev.eventservices.example/cacheservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_ExhibitorURl) };
                var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.session_Delete_List.RootObject>(httpclientStatic.GetAsync("cache.json?table=Session_Main_Del&event=" + WebUtility.UrlEncode(App.EventID) + "&date=" + Datestamp)
                   .Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                return dataObject.Deleted_Session_IDs;
            }
            catch (Exception ex)
            {
                App.IsActiveConnection = 1;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);

                return new List<session_Delete_List>();
            }

        }

        /// <summary>
        /// Notification_Deleted_list
        /// </summary>
        /// <param name="Datestamp"></param>
        /// <returns></returns>
        public static List<Notification_Delete_List> Notification_Deleted_list(string Datestamp)
        {

            // Returns the deleted notification ids read from master_notification_del. Like the
            // exhibitor variant, its catch leaves App.IsActiveConnection alone.
            try
            {
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _ExhibitorURl = " https://www.eventservices.example/cacheservice/";
                }
                else
                {
                    _ExhibitorURl = "http://dev.eventservices.example/cacheservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_ExhibitorURl) };
                var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.Notification_Delete_List.RootObject>(httpclientStatic.GetAsync("cache.json?table=Session_Main_Del&event=" + WebUtility.UrlEncode(App.EventID) + "&date=" + Datestamp)
                   .Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                return dataObject.master_notification_del;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return new List<Notification_Delete_List>();
            }
        }

        #endregion

     
        #region Download Presenter ViewContact

        /// <summary>
        /// Downloads a presenter's whole contact list, which the callers put in place of the
        /// stored one; MyPresenterContact.txt keeps it for Updated_Download_PresenterViewContact.
        /// </summary>
        public static async Task<Int32> Download_PresenterViewContact(string EventId, string presenterid)
        {
            // A single file serves every presenter, unlike the per-exhibitor files, so downloads
            // for different presenters write to the same path.
            string url = rootFolder.Path + "/MyPresenterContact.txt";
            int result = 0;
            try
            {
                {
                    if (httpclientStatic == null)
                        httpclientStatic = new HttpClient(new NativeMessageHandler());
                   
                    if (App.Liveordev == "Live")
                    {
                        _PresentersURl = "https://www.eventservices.example/presentersservice/";
                    }
                    else
                    {
                        _PresentersURl = "http://dev.eventservices.example/presentersservice/";
                    }
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_PresentersURl) };



                        // EventId is appended without URL-encoding, while presenterid is encoded.
                        var dataObject = JsonConvert.DeserializeObject<PresenterContact.RootObject>(httpclientStatic.GetAsync("mylist.json?event=" + EventId +
                             "&presenter=" + WebUtility.UrlEncode(presenterid)).Result.Content.ReadAsStringAsync().Result);

                        // The file holds a Return_Sharelist_folder wrapper with the list in
                        // MyPressentersList. Updated_Download_PresenterViewContact parses this
                        // same file back as JSON.
                        TelneTo.Models.Return_Sharelist_folder obj = new TelneTo.Models.Return_Sharelist_folder();
                        obj.MyPressentersList = dataObject;

                        LocalFileManager.getInstance().UpdateFile(url, obj);
                        // 1 means the list was fetched and written. The catch returns 0 for any
                        // failure in the request, the parsing or the file write.
                        result = 1;

                    return result;
                }

                httpclientStatic = null;
                await Task.Delay(100);

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                result = 0;
                App.IsActiveConnection = 1;
            }
            return result;
        }

        #endregion

        #region Download _ExhibitorViewContact

        /// <summary>
        /// Downloads an exhibitor's whole contact list, which the callers put in place of the
        /// stored one. Per-exhibitor cache file, for example exhibitor "42" maps to
        /// MyExhibitorContacts42.txt.
        /// </summary>
        public static async Task<Int32> Download_ExhibitorViewContact(string EventId, string exhibitorID)
        {
            string url = rootFolder.Path + "/MyExhibitorContacts" + exhibitorID + ".txt";
            int result = 0;
            try
            {
                {
                    if (httpclientStatic == null)
                        httpclientStatic = new HttpClient(new NativeMessageHandler());

                    if (App.Liveordev == "Live")
                    {
                        _ExhibitorURl = " http://dev.eventservices.example/exhibitorsservice/mylist.json?event=";
                    }
                    else
                    {
                        _ExhibitorURl = "http://dev.eventservices.example/exhibitorsservice/mylist.json?event=";
                    }

                    // The base address ends in mylist.json?event=. The relative mylist.json?...
                    // replaces that last segment and its query, so the request goes to the service
                    // path plus mylist.json?event=EventId&exhibitor=id.
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_ExhibitorURl) };
                    var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.TotalExhibitorContacts.RootObject>(httpclientStatic.GetAsync("mylist.json?event=" + EventId +
                         "&exhibitor=" + WebUtility.UrlEncode(exhibitorID)).Result.Content.ReadAsStringAsync().Result);
                    // The exhibitor list is stored in the wrapper's MyPressentersList property,
                    // the same property the presenter download uses.
                    TelneTo.Models.Return_Sharelist_folder obj = new TelneTo.Models.Return_Sharelist_folder();
                    obj.MyPressentersList = dataObject;

                    LocalFileManager.getInstance().UpdateFile(url, obj);
                    result = 1;
                    return result;


                }

                httpclientStatic = null;
                await Task.Delay(100);


            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                result = 0;
                App.IsActiveConnection = 1;
            }
            return result;
        }

        #endregion

        #region Updated_Download_ExhibitorViewContact

        public static async Task<Int32> Updated_Download_ExhibitorViewContact(string EventId,string Date,string exhibitorid)
        {
            // Reads and rewrites the per-exhibitor file that Download_ExhibitorViewContact
            // creates, so that method has to have run for this exhibitor first. A missing or
            // unparsable file ends in the outer catch, which returns 0.
            string url = rootFolder.Path + "/MyExhibitorContacts" + exhibitorid + ".txt";
            int result = 0;
            try
            {
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());


                if (App.Liveordev == "Live")
                {
                    _ExhibitorURl = " http://dev.eventservices.example/exhibitorsservice/mylist.json?event=";
                }
                else
                {
                    _ExhibitorURl = "http://dev.eventservices.example/exhibitorsservice/mylist.json?event=";
                }
                // The inner await gets the file object and the outer one opens it for reading. The
                // reader closes the stream when the using block ends.
                using (StreamReader txtReader = new StreamReader(await (await FileSystem.Current.GetFileFromPathAsync(url)).OpenAsync(PCLStorage.FileAccess.Read)))
                {
                    string filecontent = txtReader.ReadToEnd();

                    JObject jObject = JObject.Parse(filecontent);
                    // If the file has no MyExhibitors token, SelectToken returns null and Count
                    // throws, which the outer catch turns into 0.
                    var VisitorList = (JArray)jObject.SelectToken("MyExhibitors");
                    // Takes Date from the first element of MyExhibitors; with none stored the
                    // date is empty, which asks for the full list.
                    string DateStamp = VisitorList.Count > 0 ? VisitorList[0].Value<string>("Date") : "";

                    // The client is made after the awaits above, on the thread that sends the request.
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_ExhibitorURl) };

                    // If the dated request, its parsing or the write fails, the catch logs the
                    // error and repeats the request with an empty date, then writes that result
                    // instead. An error in the retry goes to the outer catch and returns 0.
                    try
                    {
                        // DateStamp is appended without encoding, so a stored Date containing &
                        // would split the query.
                        var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.TotalExhibitorContacts.RootObject>(httpclientStatic.GetAsync("mylist.json?event=" + EventId +
                     "&exhibitor=" + WebUtility.UrlEncode(exhibitorid) + "&date=" + DateStamp).Result.Content.ReadAsStringAsync().Result);
                        TelneTo.Models.Return_Sharelist_folder obj = new TelneTo.Models.Return_Sharelist_folder();
                        obj.MyPressentersList = dataObject;

                        LocalFileManager.getInstance().UpdateFile(url, obj);
                    }
                    catch (Exception ex)
                    {
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex); var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.TotalExhibitorContacts.RootObject>(httpclientStatic.GetAsync("mylist.json?event=" + EventId +
                    "&exhibitor=" + WebUtility.UrlEncode(exhibitorid) + "&date=").Result.Content.ReadAsStringAsync().Result);
                        TelneTo.Models.Return_Sharelist_folder obj = new TelneTo.Models.Return_Sharelist_folder();
                        obj.MyPressentersList = dataObject;

                        LocalFileManager.getInstance().UpdateFile(url, obj);
                    }



                    result = 1;
                    return result;
                }

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                result = 0;
                App.IsActiveConnection = 1;
            }
            return result;
        }

        #endregion

        #region Updated_Download_PresenterViewContact

        /// <summary>
        /// Presenter counterpart of the exhibitor update. It reads MyPresenterContact.txt, takes
        /// the first stored entry's Date, asks mylist.json for that presenter with that date, and
        /// writes the response back to the same file. There is no retry without the date, so any
        /// failure returns 0.
        /// </summary>
        public static async Task<Int32> Updated_Download_PresenterViewContact(string EventId, string Date, string PresenterID)
        {
            string url = rootFolder.Path + "/MyPresenterContact.txt";
            int result = 0;
            try
            {
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _PresentersURl = "https://www.eventservices.example/presentersservice/";
                }
                else
                {
                    _PresentersURl = "http://dev.eventservices.example/presentersservice/";
                }

              

              

                await Task.Delay(1000);
                using (StreamReader txtReader = new StreamReader(await (await FileSystem.Current.GetFileFromPathAsync(url)).OpenAsync(PCLStorage.FileAccess.Read)))
                {
                    string filecontent = txtReader.ReadToEnd(); 

                    JObject jObject = JObject.Parse(filecontent);
                    // Stored presenter entries sit under MyPresenters. A file without that token
                    // makes Count throw and the method return 0.
                    var VisitorList = (JArray)jObject.SelectToken("MyPresenters");
                    string DateStamp = VisitorList.Count > 0 ? VisitorList[0].Value<string>("Date") : "";


                    // The client is made after the awaits above, on the thread that sends the request.
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_PresentersURl) };
                    var dataObject = JsonConvert.DeserializeObject<PresenterContact.RootObject>(httpclientStatic.GetAsync("mylist.json?event=" + EventId +
                                 "&presenter=" + WebUtility.UrlEncode(PresenterID) + "&date=" + DateStamp).Result.Content.ReadAsStringAsync().Result);

                    TelneTo.Models.Return_Sharelist_folder obj = new TelneTo.Models.Return_Sharelist_folder();
                    obj.MyPressentersList = dataObject;

                    LocalFileManager.getInstance().UpdateFile(url, obj);
                    result = 1;
                    return result;


                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                result = 0;
                App.IsActiveConnection = 1;
            }
            return result;
        }

        #endregion


        /// <summary>
        /// Sends a message to staff through hostMessage.jason. Emergency goes out as urgent, userid
        /// as user and desc as description.
        /// </summary>
        public static AddToMySchedule sendcustommessagetostaff(string EventID, string title, string userid, string desc,string session,string Emergency,string type,string location)
        {

            try
            {

                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                    if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.eventservices.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.eventservices.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };
                var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.AddToMySchedule>(httpclientStatic.GetAsync("hostMessage.jason?event=" + WebUtility.UrlEncode(EventID) +
                      "&title=" + WebUtility.UrlEncode(title) +
                      "&description=" + WebUtility.UrlEncode(desc) +
                      "&session=" + WebUtility.UrlEncode(session) +
                      "&user=" + WebUtility.UrlEncode(userid) +
                      "&urgent=" + WebUtility.UrlEncode(Emergency)+ 
                      "&type=" + WebUtility.UrlEncode(type)+ 
                      "&location=" + WebUtility.UrlEncode(location)

                    ).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                App.IsActiveConnection = 0;
                return dataObject;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                // On failure the caller gets a result with no error and no message set, unlike the
                // host reports that set result.message to "error".
                TelneTo.Models.AddToMySchedule emptyResult = new TelneTo.Models.AddToMySchedule { result = new TelneTo.Models.Errormsg() };
                App.IsActiveConnection = 1; 
                return emptyResult;
            }
        }

        /// <summary>
        /// Downloads the presenter's evaluations into PresenterEvaluations.txt and the presenter's
        /// evaluation report.
        /// </summary>
        public static async Task<Int32> Download_evaluation_report(string character, string PresenterID)
        {
            // A single evaluation file serves every presenter, so each call writes over the data
            // the previous call stored there.
            string url = rootFolder.Path + "/PresenterEvaluations.txt";
            int result = 0;
            try
            {

                {

                    if (httpclientStatic == null)
                        httpclientStatic = new HttpClient(new NativeMessageHandler());
                  
                    if (App.Liveordev == "Live")
                    {
                        _PresentersURl = "https://www.eventservices.example/presentersservice/";
                    }
                    else
                    {
                        _PresentersURl = "http://dev.eventservices.example/presentersservice/";
                    }
                    httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_PresentersURl) };
                    // The event comes from App.EventID rather than a parameter, and character is
                    // sent as avgfor.
                    var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.PresenterEvaluations.RootObject>(httpclientStatic.GetAsync("evaluations.json?event=" + WebUtility.UrlEncode(App.EventID) +
                         "&presenterid=" + WebUtility.UrlEncode(PresenterID) + "&avgfor=" + WebUtility.UrlEncode(character)).Result.Content.ReadAsStringAsync().Result);
                    TelneTo.Models.Return_Sharelist_folder obj = new TelneTo.Models.Return_Sharelist_folder();
                    // Evaluations go in the wrapper's Presentereval property rather than in
                    // MyPressentersList.
                    obj.Presentereval = dataObject;

                    LocalFileManager.getInstance().UpdateFile(url, obj);
                    result = 1;
                    return result;

                }



                httpclientStatic = null;
                await Task.Delay(100);


            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                result = 0;
                App.IsActiveConnection = 1;
            }
            return result;
        }

        #region ViewMysechdule
        /// <summary>
        /// Fetches the host session statuses for App.EventID and the logged-in user and mirrors
        /// them into the local HostStatusIsSubmitted store. It returns 1 on success and 0 on any
        /// failure.
        /// </summary>
        public static async Task<Int32> View_Session()
        {
            int result = 0;
            try
            {
                if (httpclientStatic == null)
                    httpclientStatic = new HttpClient(new NativeMessageHandler());

                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.eventservices.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.eventservices.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };

                // App.userInfo has to be set before this runs. A null userInfo throws here, and
                // the method returns 0 with the local store untouched.
                var dataObject = JsonConvert.DeserializeObject<TelneTo.Models.HostStatusIsSubmitted.RootObject>(httpclientStatic.GetAsync("session_status_details.json?event=" + WebUtility.UrlEncode(App.EventID) +
                       "&user=" + WebUtility.UrlEncode(App.userInfo.userid)).Result.Content.ReadAsStringAsync().Result);

                var hostStatusData = new HostStatusIsSubmitted_Data();
                if (hostStatusData == null)
                {
                    hostStatusData = new HostStatusIsSubmitted_Data();
                }
                // DeleteItem runs only when the response carries a list and the store already has
                // rows, so a failed request or a null list never reaches it.
                if (dataObject.host_session_status != null && hostStatusData.GetCount() > 0)
                {
                    hostStatusData.DeleteItem();

                }
                var MySchedule_List = dataObject.host_session_status;
                List<TelneTo.Models.HostStatusIsSubmitted> panels = new List<TelneTo.Models.HostStatusIsSubmitted>();
                // A null host_session_status makes ToList throw, and the local rows are kept.
                panels = MySchedule_List.ToList();

                // An empty list saves nothing, and the method still returns 1.
                if (panels.Count > 0)
                {
                    foreach (var item in panels)
                    {


                        // Each row is copied into a new object carrying only these nine fields
                        // before SaveItem, so any other field of the response model isn't stored.
                        TelneTo.Models.HostStatusIsSubmitted sch = new TelneTo.Models.HostStatusIsSubmitted();
                        sch.id = item.id;
                        sch.date = item.date;
                        sch.room = item.room;
                        sch.session_id = item.session_id;
                        sch.session = item.session;
                        sch.arrived = item.arrived;
                        sch.presenter_arrived = item.presenter_arrived;
                        sch.temperature = item.temperature;
                        sch.isfull = item.isfull;
                        hostStatusData.SaveItem(sch);

                    }
                }
                result = 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                result = 0;
            }
            return result;
        }
        #endregion
    }
}
