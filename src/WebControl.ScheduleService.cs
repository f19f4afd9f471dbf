/*
 * Wraps the conference web services as static, blocking calls. Each method picks a host from
 * App.Liveordev and stores it in a shared static base-address field. It then builds a fresh
 * HttpClient on that base, sends one GET whose query string carries the URL-encoded arguments, and
 * deserializes the JSON body with Newtonsoft into a model type. Every method catches every
 * exception, reports it to App Center, and returns a default object, empty list, 0, false or empty
 * string instead of throwing. Several methods also set App.IsActiveConnection, and the master-data
 * downloads write straight into App.Database. Because the client and base addresses live in shared
 * static fields, a call reaches its intended host with its intended client only if no other call
 * here runs at the same time; GetSponsorsData and Download_FilterData take their host from fields
 * that other methods set.
 */
using ModernHttpClient;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using TelneTo.Models;
using Newtonsoft.Json;
using SQLite;
using System.Net.Http.Headers;

namespace TelneTo
{
    public partial class WebControl
    {

        /// <summary>
        /// Asks the schedule service whether this user has an exhibitor survey for the event. Both
        /// arguments are URL-encoded, so an ID such as A&amp;B arrives as A%26B and stays inside
        /// its own key. Unlike the submit and schedule methods, it leaves App.IsActiveConnection
        /// untouched on both the success and the failure path.
        /// </summary>
        public static CheckEventSurveyCount CheckExhibitorSurveyCount(string EventID, string userid)
        {
            try
            {

                if (httpclientStatic == null)
                {
                    // Each call makes a fresh client here. The field is set back to null after a
                    // successful request. BaseAddress can only be assigned before a client sends
                    // its first request.
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                // Only the exact value Live selects the production service. Any other value,
                // including null, falls through to the dev host, because string equality with null
                // is false.
                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-host.example/schedservice/";
                }
                // This is the client that actually sends the request: a new native-handler client
                // whose BaseAddress ends in a slash, so the relative path below resolves inside
                // the chosen service folder rather than replacing its last segment.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };

                // Blocks on .Result twice, once for the response and once for the body; a faulted
                // task surfaces as an AggregateException that the catch below handles. GetAsync
                // does not throw on an error status, so an error body is handed to the
                // deserializer as well, and that throws if the body is not JSON.
                var response = JsonConvert.DeserializeObject<CheckEventSurveyCount>(httpclientStatic.GetAsync("exhibitorsurvey_check.json?event=" + WebUtility.UrlEncode(EventID) + "&userid=" + WebUtility.UrlEncode(userid)).Result.Content.ReadAsStringAsync().Result);
                // Cleared only after a successful read. If anything above throws, the field keeps
                // this client until the next call replaces it.
                httpclientStatic = null;



                return response;

            }
            catch (Exception ex)
            {
                // Reports the exception to App Center Crashes and returns an empty model, so
                // callers get a non-null object whose fields are at their defaults rather than an
                // exception.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return new CheckEventSurveyCount();
            }

        }

        /// <summary>
        /// Sends one event survey as a single GET. Each answer maps to a lowercase key: Q1A to q1a
        /// through Q1J to q1j, Q2 to q2, Q3A to Q3D to q3a to q3d, Q4 to q4 and Q5 to q5. userid is
        /// appended last, even though USERID comes before Q5 in the parameter list.
        /// </summary>
        public static EventSurveyStatus SubmitEventSurvey(string EventID, string Q1A, string Q1B, string Q1C, string Q1D, string Q1E, string Q1F, string Q1G, string Q1H, string Q1I, string Q1J, string Q2, string Q3A, string Q3B, string Q3C, string Q3D, string Q4, string USERID, string Q5)
        {
            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };

                // Every answer is URL-encoded, so free text with spaces or ampersands stays inside
                // its own key; for example good & fast is sent as good+%26+fast.
                var response = JsonConvert.DeserializeObject<EventSurveyStatus>(httpclientStatic.GetAsync("schedulesurvey_add.json?event=" + WebUtility.UrlEncode(EventID) + "&q1a=" + WebUtility.UrlEncode(Q1A) + "&q1b=" + WebUtility.UrlEncode(Q1B) + "&q1c=" + WebUtility.UrlEncode(Q1C) + "&q1d=" + WebUtility.UrlEncode(Q1D) + "&q1e=" + WebUtility.UrlEncode(Q1E) + "&q1f=" + WebUtility.UrlEncode(Q1F) + "&q1g=" + WebUtility.UrlEncode(Q1G) + "&q1h=" + WebUtility.UrlEncode(Q1H) + "&q1i=" + WebUtility.UrlEncode(Q1I) + "&q1j=" + WebUtility.UrlEncode(Q1J) + "&q2=" + WebUtility.UrlEncode(Q2) + "&q3a=" + WebUtility.UrlEncode(Q3A) + "&q3b=" + WebUtility.UrlEncode(Q3B) + "&q3c=" + WebUtility.UrlEncode(Q3C) + "&q3d=" + WebUtility.UrlEncode(Q3D) + "&q4=" + WebUtility.UrlEncode(Q4) + "&q5=" + WebUtility.UrlEncode(Q5) + "&userid=" + WebUtility.UrlEncode(USERID)).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;



                return response;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                EventSurveyStatus response = new EventSurveyStatus();

                // Sets the connection flag to 1 on failure only. Success leaves the flag as it
                // was, so it returns to 0 only through one of the calls that set 0 on success,
                // such as UploadUser or AddRemoveMySchedule.
                App.IsActiveConnection = 1;



                return response;
            }

        }

        /// <summary>
        /// Maps the answer groups to lettered, numbered keys: Q1A to Q1K become qa1 to qa11, Q2A to
        /// Q2G become qb1 to qb7, Q3A to Q3C become qc1 to qc3, Q4A to Q4C become qd1 to qd3, and
        /// Q5 becomes qe. For example, Q2C is sent as qb3. The event and userid values come after
        /// all the answers.
        /// </summary>
        public static EventSurveyStatus SubmitExhibitorSurvey(string EventID, string Q1A, string Q1B, string Q1C, string Q1D, string Q1E, string Q1F, string Q1G, string Q1H, string Q1I, string Q1J, string Q1K, string Q2A, string Q2B, string Q2C, string Q2D, string Q2E, string Q2F, string Q2G, string Q3A, string Q3B, string Q3C, string Q4A, string Q4B, string Q4C, string Q5, string USERID)
        {
            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };

                // The query is split across two source lines but is one concatenation. A new
                // question needs both a parameter and a matching key placed here, following the
                // letter-then-number scheme.
                var response = JsonConvert.DeserializeObject<EventSurveyStatus>(httpclientStatic.GetAsync("exhibitorsurvey_add.json?qa1=" + WebUtility.UrlEncode(Q1A) + "&qa2=" + WebUtility.UrlEncode(Q1B) + "&qa3=" + WebUtility.UrlEncode(Q1C) + "&qa4=" + WebUtility.UrlEncode(Q1D) + "&qa5=" + WebUtility.UrlEncode(Q1E) + "&qa6=" + WebUtility.UrlEncode(Q1F) + "&qa7=" + WebUtility.UrlEncode(Q1G) + "&qa8=" + WebUtility.UrlEncode(Q1H) + "&qa9=" + WebUtility.UrlEncode(Q1I)
                                                                                 + "&qa10=" + WebUtility.UrlEncode(Q1J) + "&qa11=" + WebUtility.UrlEncode(Q1K) + "&qb1=" + WebUtility.UrlEncode(Q2A) + "&qb2=" + WebUtility.UrlEncode(Q2B) + "&qb3=" + WebUtility.UrlEncode(Q2C) + "&qb4=" + WebUtility.UrlEncode(Q2D) + "&qb5=" + WebUtility.UrlEncode(Q2E) + "&qb6=" + WebUtility.UrlEncode(Q2F) + "&qb7=" + WebUtility.UrlEncode(Q2G) + "&qc1=" + WebUtility.UrlEncode(Q3A) + "&qc2=" + WebUtility.UrlEncode(Q3B) + "&qc3=" + WebUtility.UrlEncode(Q3C) + "&qd1=" + WebUtility.UrlEncode(Q4A) + "&qd2=" + WebUtility.UrlEncode(Q4B) + "&qd3=" + WebUtility.UrlEncode(Q4C) + "&qe=" + WebUtility.UrlEncode(Q5) + "&event=" + WebUtility.UrlEncode(EventID) + "&userid=" + WebUtility.UrlEncode(USERID)).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;



                return response;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                EventSurveyStatus response = new EventSurveyStatus();

                // Follows the same failure convention as SubmitEventSurvey: the flag is set to 1
                // and an empty status object is returned.
                App.IsActiveConnection = 1;


                return response;
            }

        }

        /// <summary>
        /// Sends one session evaluation. Q1A to Q1D map to q1a to q1d and Q2 to Q5 map to q2 to q5;
        /// sessionid, userid and event follow the answers, and the User argument is sent under the
        /// key userid.
        /// </summary>
        public static sessionSurveyStatus SubmitSessionSurvey(string EventID, string Q1A, string Q1B, string Q1C, string Q1D, string Q2, string Q3, string Q4, string Q5, string sessionid, string User)
        {
            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };

                var response = JsonConvert.DeserializeObject<sessionSurveyStatus>(httpclientStatic.GetAsync("sessionsurvey_add.json?&q1a=" + WebUtility.UrlEncode(Q1A) + "&q1b=" + WebUtility.UrlEncode(Q1B) + "&q1c=" + WebUtility.UrlEncode(Q1C) + "&q1d=" + WebUtility.UrlEncode(Q1D) + "&q2=" + WebUtility.UrlEncode(Q2) + "&q3=" + WebUtility.UrlEncode(Q3) + "&q4=" + WebUtility.UrlEncode(Q4) + "&q5=" + WebUtility.UrlEncode(Q5)
                                                                                 + "&sessionid=" + WebUtility.UrlEncode(sessionid) + "&userid=" + WebUtility.UrlEncode(User) + "&event=" + WebUtility.UrlEncode(EventID)).Result.Content.ReadAsStringAsync().Result);

                httpclientStatic = null;



                return response;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                sessionSurveyStatus response = new sessionSurveyStatus();

                App.IsActiveConnection = 1;



                return response;
            }

        }

        /// <summary>
        /// Sends the user value to SaveSynchFunction.json and reads the reply as an AddToMySchedule
        /// result. This call sets App.IsActiveConnection to 0 on success and to 1 on failure.
        /// </summary>
        public static AddToMySchedule UploadUser(string User)
        {
            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };

                var response = JsonConvert.DeserializeObject<AddToMySchedule>(httpclientStatic.GetAsync("SaveSynchFunction.json?user=" + WebUtility.UrlEncode(User)).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;

                // Reached only after the body has been read and parsed without an exception, so 0
                // records that the round trip worked, not what the server reported inside the
                // reply.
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
        /// Asks whether a full data refresh is due, passing the date string URL-encoded exactly as
        /// the caller formatted it. It follows the same 0 on success, 1 on failure rule for the
        /// connection flag as UploadUser.
        /// </summary>
        public static CheckFullRefresh CheckForDataRefresh(string Date)
        {
            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };



                var response = JsonConvert.DeserializeObject<CheckFullRefresh>(httpclientStatic.GetAsync("forcedatarefresh.json?date=" + WebUtility.UrlEncode(Date)).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;

                App.IsActiveConnection = 0;



                return response;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                CheckFullRefresh response = new CheckFullRefresh();

                App.IsActiveConnection = 1;



                return response;
            }

        }
        /// <summary>
        /// Calls myschedule_add.json with event, user and sessionid. The int sessionID is
        /// concatenated as its decimal text, so 42 gives &amp;sessionid=42 and needs no encoding.
        /// The connection flag follows the same 0 on success, 1 on failure rule as UploadUser.
        /// </summary>
        public static AddToMySchedule AddRemoveMySchedule(string EventId, string User, int sessionID)
        {
            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };



                var _AddRemoveMyScheduleData = JsonConvert.DeserializeObject<AddToMySchedule>(httpclientStatic.GetAsync("myschedule_add.json?event=" + WebUtility.UrlEncode(EventId) + "&user=" + WebUtility.UrlEncode(User) + "&sessionid=" + sessionID).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;

                App.IsActiveConnection = 0;



                return _AddRemoveMyScheduleData;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                AddToMySchedule _AddRemoveMyScheduleData = new AddToMySchedule();

                App.IsActiveConnection = 1;



                return _AddRemoveMyScheduleData;
            }

        }

        /// <summary>
        /// Has the same shape as AddRemoveMySchedule but calls myexhibitor_add.json. ExhibitorID is
        /// a string appended without UrlEncode, so it is sent exactly as given, while the user and
        /// event are encoded.
        /// </summary>
        public static AddToMySchedule AddRemoveMyExhibitor(string EventId, string User, string ExhibitorID)
        {
            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };



                var _AddRemoveMyScheduleData = JsonConvert.DeserializeObject<AddToMySchedule>(httpclientStatic.GetAsync("myexhibitor_add.json?user=" + WebUtility.UrlEncode(User) + "&event=" + WebUtility.UrlEncode(EventId) + "&exhibitorid=" + ExhibitorID).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;

                App.IsActiveConnection = 0;



                return _AddRemoveMyScheduleData;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                AddToMySchedule _AddRemoveMyScheduleData = new AddToMySchedule();

                App.IsActiveConnection = 1;



                return _AddRemoveMyScheduleData;
            }

        }


        /// <summary>
        /// Downloads the full schedule for the event code in character from schedule.json and
        /// returns the schedule list from the wrapper object. It writes _EventAllBaseUrl, and
        /// Download_FilterData later reuses that value as its host.
        /// </summary>
        public static List<EventData> GetAllSheduledEventData(string character)
        {
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };
                // If the body deserializes to null, as with an empty body, read.schedule throws
                // and the catch returns an empty list. A JSON object without a schedule member
                // returns null from this method instead.
                var read = JsonConvert.DeserializeObject<EventData.RootObject>(httpclientStatic.GetAsync("schedule.json?event=" + WebUtility.UrlEncode(character) ?? "").Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                return read.schedule;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                // Returns an empty list, not null, on failure, so callers can iterate without a
                // check. That result looks the same as an event that has no sessions.
                return new List<EventData>();
            }

        }
        /// <summary>
        /// Follows the same flow as the schedule download but calls the presenters service. It
        /// writes _PresentersURl, which GetAllPresenters_DetailsData also sets for itself before
        /// use.
        /// </summary>
        public static List<All_Presenter_Data> GetAllPresentersData(string character)
        {
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    _PresentersURl = " https://www.conference-host.example/presentersservice/";
                }
                else
                {
                    _PresentersURl = "http://dev.conference-host.example/presentersservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_PresentersURl) };
                var read = JsonConvert.DeserializeObject<All_Presenter_Data.RootObject>(httpclientStatic.GetAsync("presenters.json?event=" + WebUtility.UrlEncode(character) ?? "").Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                return read.presenters;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return new List<All_Presenter_Data>();
            }

        }
        
        /// <summary>
        /// Fetches one presenter's details from presenter.json, identified by the event and id.
        /// Failure yields an empty PresenterDetails_Data rather than null.
        /// </summary>
        public static PresenterDetails_Data GetAllPresenters_DetailsData(string EventID, string ID)
        {
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    _PresentersURl = " https://www.conference-host.example/presentersservice/";
                }
                else
                {
                    _PresentersURl = "http://dev.conference-host.example/presentersservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_PresentersURl) };
                var response = JsonConvert.DeserializeObject<PresenterDetails_Data>(httpclientStatic.GetAsync("presenter.json?event=" + WebUtility.UrlEncode(EventID) + "&id=" + WebUtility.UrlEncode(ID)).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                return response;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return new PresenterDetails_Data();
            }
        }

        /// <summary>
        /// Reads exhibitor.json and returns its exhibitors list. Setting _ExhibitorURl here is what
        /// gives GetSponsorsData its Live or dev host, so sponsors reach the matching host only
        /// after this method has run.
        /// </summary>
        public static List<Exhibitorsdata> GetExhibitorData(string character)
        {
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _ExhibitorURl = " https://www.conference-host.example/exhibitorsservice/";
                }
                else
                {
                    _ExhibitorURl = "http://dev.conference-host.example/exhibitorsservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_ExhibitorURl) };
                var read = JsonConvert.DeserializeObject<Exhibitorsdata.RootObject>(httpclientStatic.GetAsync("exhibitor.json?event=" + WebUtility.UrlEncode(character) ?? "").Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                return read.exhibitors;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return new List<Exhibitorsdata>();
            }

        }

        /// <summary>
        /// Reads the same exhibitor.json document as GetExhibitorData but returns its sponsors
        /// list. It has no Live/dev branch: the base is whatever _ExhibitorURl last held. If that
        /// value is null or not an absolute URI, new Uri throws and an empty list comes back.
        /// </summary>
        public static List<SponsorsData> GetSponsorsData(string character)
        {
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_ExhibitorURl) };
                var read = JsonConvert.DeserializeObject<SponsorsData.RootObject>(httpclientStatic.GetAsync("exhibitor.json?event=" + WebUtility.UrlEncode(character) ?? "").Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                return read.sponsors;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return new List<SponsorsData>();
            }

        }

        /// <summary>
        /// Reads one session's detail from myschedule_detail.json on the schedule service and
        /// parses it as PresenterData. The int sessionID is appended as decimal text, and failure
        /// returns an empty PresenterData.
        /// </summary>
        public static PresenterData GetPresentersData(string EventID, int sessionID)
        {
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };
                var response = JsonConvert.DeserializeObject<PresenterData>(httpclientStatic.GetAsync("myschedule_detail.json?event=" + WebUtility.UrlEncode(EventID) + "&sessionid=" + sessionID).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                return response;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return new PresenterData();
            }
        }

        public static async Task<int> Download_FilterData(string character)
        {
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                // Uses the host _EventAllBaseUrl last held: its initial value, or the one the last
                // schedule call set. There is no Live/dev branch here.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };

                // This response is used only for the evaluation flag; the filter options are
                // staged by the instance call below.
                string apiResponse = httpclientStatic.GetAsync("selectfilter.json?event=" + WebUtility.UrlEncode(character) ?? "").Result.Content.ReadAsStringAsync().Result;
                var read = JsonConvert.DeserializeObject<Session_Filter_Data.RootObject>(apiResponse);
                // Stages the filter options for the caller to move into the filter table (1 when
                // staged) and stores the evaluation flag globally.
                int index = await new WebControl().DownloadAndPopulatefilterWithstatic(character);
                // Read after the await, so the filter staging has already run. If the reply has no
                // evaluation object, this line throws and the method returns 0, even though
                // staging may already have happened.
                App.EvaluationIsOpen = read.evaluation.isopen;
                httpclientStatic = null;
                return index;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                // Returns 0 on any failure, the same value a caller would see when nothing was
                // staged.
                return 0;
            }
        }


        /// <summary>
        /// Pulls changes to session master data since the timestamp and applies them to
        /// App.Database. The method is marked async but has no await, so the blocking request and
        /// every database write finish before the already-completed task is returned. The result is
        /// 0 on both success and failure.
        /// </summary>
        public static async Task<int> DownloadUpdatedSession_types_master_Local(string EventId, string date)
        {
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };

                string apiResponse = httpclientStatic.GetAsync("schedule_master.json?event=" + WebUtility.UrlEncode(EventId) + "&timestamp=" + WebUtility.UrlEncode(date)).Result.Content.ReadAsStringAsync().Result;
                // Cleared before parsing, so a malformed body still leaves no client in the shared
                // field.
                httpclientStatic = null;
                var read = JsonConvert.DeserializeObject<Session_master_Data.RootObject>(apiResponse);

                // Upserts are saved as one batch, and only when the list is non-empty. A null
                // upsert list skips this step.
                if (read.upsert != null)
                {
                    if (read.upsert.Count > 0)
                    {
                        App.Database.SaveSession_master_Item(read.upsert);
                    }
                }
                // Deletes run after the upsert, one id at a time, so an id listed in both lists,
                // say 5 in upsert and 5 in delete, ends up removed. A null delete list is skipped
                // and an empty one loops zero times.
                if (read.delete != null)
                {
                    for (int i = 0; i < read.delete.Count; i++)
                    {
                        App.Database.DeleteSession_master_Item(read.delete[i].id);

                    }

                }
                return 0;


            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return 0;
            }
        }
        /// <summary>
        /// Sends the same schedule_master.json request and applies the reply in the same way as the
        /// session types method: batch upsert when non-empty, then per-id deletes.
        /// </summary>
        public static async Task<int> DownloadupdatedSession_audience_master_Local(string EventId, string Date)
        {
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };

                string apiResponse = httpclientStatic.GetAsync("schedule_master.json?event=" + WebUtility.UrlEncode(EventId) + "&timestamp=" + WebUtility.UrlEncode(Date)).Result.Content.ReadAsStringAsync().Result;
                httpclientStatic = null;
                var read = JsonConvert.DeserializeObject<Session_master_Data.RootObject>(apiResponse);


                if (read.upsert != null)
                {
                    if (read.upsert.Count > 0)
                    {
                        App.Database.SaveSession_master_Item(read.upsert);
                    }
                }
                if (read.delete != null)
                {

                    for (int i = 0; i < read.delete.Count; i++)
                    {
                        App.Database.DeleteSession_master_Item(read.delete[i].id);

                    }

                }
                return 0;


            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return 0;
            }
        }
        /// <summary>
        /// Sends the same request as the other master downloads, but saves upserts even when the
        /// list is empty and applies no deletes from the reply.
        /// </summary>
        public static async Task<int> DownloadUpdatedeSession_theme_master_Local(string EventId, string Date)
        {
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };

                string apiResponse = httpclientStatic.GetAsync("schedule_master.json?event=" + WebUtility.UrlEncode(EventId) + "&timestamp=" + WebUtility.UrlEncode(Date)).Result.Content.ReadAsStringAsync().Result;
                httpclientStatic = null;
                var read = JsonConvert.DeserializeObject<Session_master_Data.RootObject>(apiResponse);


                // Only a null upsert list is skipped here; an empty list is still passed to
                // SaveSession_master_Item.
                if (read.upsert != null)
                {
                    App.Database.SaveSession_master_Item(read.upsert);
                }
                return 0;


            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return 0;
            }
        }

        /// <summary>
        /// Sends the same schedule_master.json request, but passes upserts to
        /// Save_Session_topics_master_Item, only when the list is non-empty, and does not read the
        /// delete list.
        /// </summary>
        public static async Task<int> DownloadUpdatedSession_topics_master_Local(string EventId, string Date)
        {
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };

                string apiResponse = httpclientStatic.GetAsync("schedule_master.json?event=" + WebUtility.UrlEncode(EventId) + "&timestamp=" + WebUtility.UrlEncode(Date)).Result.Content.ReadAsStringAsync().Result;
                httpclientStatic = null;
                var read = JsonConvert.DeserializeObject<Session_master_Data.RootObject>(apiResponse);


                if (read.upsert != null)
                {
                    if (read.upsert.Count > 0)
                    {
                        App.Database.Save_Session_topics_master_Item(read.upsert);
                    }
                }
                return 0;


            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return 0;
            }
        }

        /// <summary>
        /// Returns the available seat count for one session as text, or the empty string set above
        /// if the call fails. The path has no .json suffix, and sessionid is appended as given,
        /// without encoding.
        /// </summary>
        public static string GetAvailableseats(string sessionid)
        {
            string AvailableCount = "";
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _AddRemoveMySchedule = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _AddRemoveMySchedule = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_AddRemoveMySchedule) };



                var response = JsonConvert.DeserializeObject<TelneTo.AvailableCount>(httpclientStatic.GetAsync("availableseats?sessionid=" + sessionid).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                // If the reply parses to null, this dereference throws and the empty string is
                // returned. If the reply parses but has no available member, the method returns
                // null instead.
                AvailableCount = response.available;
                return AvailableCount;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return AvailableCount;
            }
        }

        /// <summary>
        /// Sends the user's contact share and comment to savecontactpresenter.json and returns the
        /// server's result flag. All five values are URL-encoded, so free text in commnt keeps its
        /// spaces and ampersands. Failure returns false and sets App.IsActiveConnection to 1, while
        /// success leaves that flag unchanged.
        /// </summary>
        public static bool shareMyinfowebWithPresenter(string EventID, string presenterID, string sessionID, string userid, string commnt)
        {
            bool shareResult = false;
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }

                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };
                var read = JsonConvert.DeserializeObject<ResultData>(httpclientStatic.GetAsync("savecontactpresenter.json?presenter=" + WebUtility.UrlEncode(presenterID) + "&session=" + WebUtility.UrlEncode(sessionID) + "&event=" + WebUtility.UrlEncode(EventID) + "&userid=" + WebUtility.UrlEncode(userid) + "&comment=" + WebUtility.UrlEncode(commnt)).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;
                shareResult = read.result;
                return shareResult;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return shareResult;
            }
        }

        /// <summary>
        /// Reports a host's arrival for a session and room to hostreport_add.json, sending
        /// DateStamp under the key arrived. Success sets the connection flag to 0 and failure sets
        /// it to 1.
        /// </summary>
        public static AddToMySchedule SendHostArrivedStatus(string DateStamp, string session, string HostName, string Room)
        {
            try
            {

                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.conference-host.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.conference-host.example/schedservice/";
                }
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };

                var response = JsonConvert.DeserializeObject<AddToMySchedule>(httpclientStatic.GetAsync("hostreport_add.json?arrived=" + WebUtility.UrlEncode(DateStamp) + "&session=" + WebUtility.UrlEncode(session) + "&host=" + WebUtility.UrlEncode(HostName) + "&room=" + WebUtility.UrlEncode(Room)).Result.Content.ReadAsStringAsync().Result);
                httpclientStatic = null;

                App.IsActiveConnection = 0;



                return response;

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                AddToMySchedule response = new AddToMySchedule();
                // This is the only failure path in these methods that fills in the returned
                // object, so callers can detect failure by checking result for the message error.
                response.result = new Errormsg() { message = "error" };
                App.IsActiveConnection = 1;



                return response;
            }

        }


    }
}
