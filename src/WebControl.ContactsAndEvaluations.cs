/*
 * Downloads presenter and exhibitor contact lists and presenter evaluation reports from a schedule
 * web service, then replaces the matching local records with what came back. Every method follows
 * the same path: pick the live or dev base address from App.Liveordev, put a new HttpClient with
 * that base address into the shared httpclientStatic field, GET a JSON endpoint, parse it with
 * Json.NET, then clear and refill a local data store. The methods share httpclientStatic and the
 * base-address fields, and each call overwrites them. A result of 1 means the method finished its
 * work and 0 means it did not. Any exception is sent to App Center and also sets
 * App.IsActiveConnection to 1.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using System.Net.Http;
using System.Collections.Generic;
using Newtonsoft.Json;
using ModernHttpClient;
using TelneTo.Models;

namespace TelneTo
{
    public partial class WebControl
    {
        /// <summary>
        /// Gets getpresentercontact.json for one event and presenter and saves each returned
        /// contact as a new local row. Returns 1 when it finishes, including when the list is
        /// empty, and 0 when any step throws.
        /// </summary>
        public async Task<int> GetUserDetailsPresenterSyn(string EventId, string presenterid)
        {
            Dummy_Presenterconatcts_Data data = new Dummy_Presenterconatcts_Data();
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                // Only the exact string "Live" selects the production host. Any other value, null
                // included, selects the dev host.
                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.schedule-service.example/schedservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.schedule-service.example/schedservice/";
                }

                // The endpoint path below is relative, so it is resolved against BaseAddress. The
                // trailing slash on the base matters: the path is added after "schedservice/" and
                // does not replace that segment.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                // EventId and presenterid are URL-encoded, so a value such as "a&b" is sent as
                // "a%26b" and cannot split the query string.
                var Data = JsonConvert.DeserializeObject<TelneTo.Models.Dummy_Presenterconatcts.RootObject>(httpclientStatic.GetAsync("getpresentercontact.json?event=" + WebUtility.UrlEncode(EventId) + "&presenter=" + WebUtility.UrlEncode(presenterid)).Result.Content.ReadAsStringAsync().Result);


                if (data == null)
                {
                    data = new Dummy_Presenterconatcts_Data();
                }
                // The local rows are removed only when the download holds a list. An empty server
                // list therefore leaves no local contacts.
                if (Data.UserDetails != null && data.GetCount(presenterid) > 0)
                {
                    data.DeleteItem();
                }
                List<Dummy_Presenterconatcts> detailsList1 = Data.UserDetails;


                var detailsList = new List<Dummy_Presenterconatcts>();
                // There is no null check here, unlike the synch variants. A missing UserDetails
                // throws ArgumentNullException, and the stored rows are kept.
                detailsList = detailsList1.ToList<Dummy_Presenterconatcts>();
                // When the list is empty, no rows are saved, but the method still returns 1.
                if (detailsList.Count > 0)
                {
                    foreach (var details in detailsList)
                    {
                        var detailLocal = new Dummy_Presenterconatcts();
                        detailLocal.comment = details.comment;
                        detailLocal.company = details.company;
                        detailLocal.email = details.email;
                        detailLocal.name = details.name;
                        detailLocal.phone = details.phone;
                        // The presenter id comes from the argument and not from the server, so
                        // every saved row is tied to the presenter that was requested.
                        detailLocal.presenterid = presenterid;

                        data.SaveItem(detailLocal);

                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                // Network errors, unreadable JSON and a null UserDetails all end here. The method
                // returns 0 instead of letting the exception reach the caller.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }

        #region GetExhibitorsContactsFromServer

        /// <summary>
        /// Exhibitor counterpart of the presenter download. It calls getcontact.json and keeps more
        /// of each record, including the server's id, user_id, created_at and staff_name.
        /// </summary>
        public async Task<int> GetUserDetailsSyn(string EventId, string exhibitorID)
        {
            Dummy_ExhibitorsContactData data = new Dummy_ExhibitorsContactData();

            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.schedule-service.example/schedservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.schedule-service.example/schedservice/";
                }

                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                var Data = JsonConvert.DeserializeObject<TelneTo.Models.Dummy_ExhibitorsContact.RootObject>(httpclientStatic.GetAsync("getcontact.json?event=" + WebUtility.UrlEncode(EventId) + "&exhibitor=" + WebUtility.UrlEncode(exhibitorID)).Result.Content.ReadAsStringAsync().Result);

                if (data == null)
                {
                    data = new Dummy_ExhibitorsContactData();
                }
                // GetCount takes no exhibitor filter here. Whenever any rows exist and the
                // download holds a list, DeleteItem runs before the new rows are saved.
                if (Data.UserDetails != null && data.GetCount() > 0)
                {
                    data.DeleteItem();
                }
                List<Dummy_ExhibitorsContact> detailsList1 = Data.UserDetails;


                var detailsList = new List<Dummy_ExhibitorsContact>();
                // When UserDetails is null, ToList throws here and the catch returns 0. The delete
                // above needed a non-null list, so in that case it never ran.
                detailsList = detailsList1.ToList<Dummy_ExhibitorsContact>();
                if (detailsList.Count > 0)
                {
                    foreach (var details in detailsList)
                    {
                        var detailLocal = new Dummy_ExhibitorsContact();
                        detailLocal.comment = details.comment;
                        detailLocal.company = details.company;
                        detailLocal.email = details.email;
                        detailLocal.name = details.name;
                        detailLocal.phone = details.phone;
                        detailLocal.user_id = details.user_id;
                        // Exhibitorid and Eventid come from the arguments, so the stored rows use
                        // the ids that were requested, whatever the server sent.
                        detailLocal.Exhibitorid = exhibitorID;
                        detailLocal.Eventid = EventId;
                        detailLocal.created_at = details.created_at;
                        detailLocal.staff_name = details.staff_name;
                        detailLocal.id = details.id;
                        // Every row saved from this download gets issynched set to 1.
                        detailLocal.issynched = 1;
                        data.SaveItem(detailLocal);

                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }

        /// <summary>
        /// Date-filtered exhibitor download from getcontactsynch.json. Unlike the plain variant, it
        /// checks the HTTP status and tolerates a missing contact list.
        /// </summary>
        public async Task<int> GetUserDetailsSynConfig(string EventId, string exhibitorid, string Date)
        {
            Dummy_ExhibitorsContactData data = new Dummy_ExhibitorsContactData();

            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.schedule-service.example/schedservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.schedule-service.example/schedservice/";
                }

                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                var result = httpclientStatic.GetAsync("getcontactsynch.json?event=" + WebUtility.UrlEncode(EventId) + "&exhibitor=" + exhibitorid + "&date=" + Date);

                // Only status 200 goes on to parse and store. Any other status, such as 404 or
                // 500, returns 0 at the else branch, leaves the local store as it was and reports
                // nothing to App Center.
                if (result.Result.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var Data = JsonConvert.DeserializeObject<TelneTo.Models.Dummy_ExhibitorsContact.RootObject>(result.Result.Content.ReadAsStringAsync().Result);

                    result = null;

                    if (data == null)
                    {
                        data = new Dummy_ExhibitorsContactData();
                    }
                    // DeleteItem runs with no count check and before UserDetails is examined. It
                    // therefore runs even when the response holds no contacts.
                    data.DeleteItem();

                    List<Dummy_ExhibitorsContact> detailsList1 = Data.UserDetails;


                    var detailsList = new List<Dummy_ExhibitorsContact>();
                    // A missing UserDetails leaves detailsList empty. Nothing is saved and the
                    // method still returns 1.
                    if (detailsList1 != null)
                    {
                        detailsList = detailsList1.ToList<Dummy_ExhibitorsContact>();
                    }
                    if (detailsList.Count > 0)
                    {
                        foreach (var details in detailsList)
                        {
                            var detailLocal = new Dummy_ExhibitorsContact();
                            detailLocal.comment = details.comment;
                            detailLocal.company = details.company;
                            detailLocal.email = details.email;
                            detailLocal.name = details.name;
                            detailLocal.phone = details.phone;
                            detailLocal.user_id = details.user_id;
                            detailLocal.Exhibitorid = exhibitorid;
                            detailLocal.Eventid = EventId;
                            detailLocal.issynched = 1;
                            detailLocal.staff_name = details.staff_name;
                            detailLocal.created_at = details.created_at;
                            detailLocal.id = details.id;
                            data.SaveItem(detailLocal);

                        }
                    }
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }

        /// <summary>
        /// Date-filtered presenter download from getpresentercontactsynch.json. It has no
        /// status-code check, so an error response only fails if its body cannot be parsed or read.
        /// </summary>
        public async Task<int> GetUserDetailsSynPresenter(string EventId, string PresenterID, string Date)
        {
            Dummy_Presenterconatcts_Data data = new Dummy_Presenterconatcts_Data();

            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _CommonWebserviceURLtoAll = " https://www.schedule-service.example/schedservice/";
                }
                else
                {
                    _CommonWebserviceURLtoAll = "http://dev.schedule-service.example/schedservice/";
                }

                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_CommonWebserviceURLtoAll) };
                var Data = JsonConvert.DeserializeObject<TelneTo.Models.Dummy_Presenterconatcts.RootObject>(httpclientStatic.GetAsync("getpresentercontactsynch.json?event=" + WebUtility.UrlEncode(EventId) + "&presenter=" + PresenterID + "&date=" + Date).Result.Content.ReadAsStringAsync().Result);

                if (data == null)
                {
                    data = new Dummy_Presenterconatcts_Data();
                }
                // Whether DeleteItem runs depends only on the stored count for this presenter, not
                // on the download. So it also runs when the response carries no UserDetails.
                if (data.GetCount(PresenterID) > 0)
                {
                    data.DeleteItem();
                }
                List<Dummy_Presenterconatcts> detailsList1 = Data.UserDetails;


                var detailsList = new List<Dummy_Presenterconatcts>();
                // The null check turns a missing list into an empty one. The method then saves
                // nothing and returns 1.
                if (detailsList1 != null)
                {
                    detailsList = detailsList1.ToList<Dummy_Presenterconatcts>();
                }
                if (detailsList.Count > 0)
                {
                    foreach (var details in detailsList)
                    {
                        var detailLocal = new Dummy_Presenterconatcts();
                        detailLocal.comment = details.comment;
                        detailLocal.company = details.company;
                        detailLocal.email = details.email;
                        detailLocal.name = details.name;
                        detailLocal.phone = details.phone;
                        // Only the five contact fields and the requested presenter id are copied.
                        // This variant sets no event id and no issynched value.
                        detailLocal.presenterid = PresenterID;

                        data.SaveItem(detailLocal);

                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }

        #endregion GetExhibitorsContactsFromServer


        #region PresenterEvaluations

        /// <summary>
        /// Gets presenter_evalution.json for one event and presenter and stores the raw JSON text
        /// locally under PresenterID. Returns 1 on success and 0 when any step throws.
        /// </summary>
        public async Task<int> GetsessionevalutionSyn(string character, string PresenterID)
        {
            try
            {
                if (httpclientStatic == null)
                {
                    httpclientStatic = new HttpClient(new NativeMessageHandler());
                }
                if (App.Liveordev == "Live")
                {
                    _EventAllBaseUrl = " https://www.schedule-service.example/schedservice/";
                }
                else
                {
                    _EventAllBaseUrl = "http://dev.schedule-service.example/schedservice/";
                }
                // This method builds its base address in _EventAllBaseUrl, not
                // _CommonWebserviceURLtoAll. The hosts are the same as in the contact downloads.
                httpclientStatic = new HttpClient(new ModernHttpClient.NativeMessageHandler()) { BaseAddress = new Uri(_EventAllBaseUrl) };
                string responsedata = httpclientStatic.GetAsync("presenter_evalution.json?event=" + WebUtility.UrlEncode(character) + "&presenter=" + PresenterID).Result.Content.ReadAsStringAsync().Result;

                // Parsing happens before Delete_Item. A body that Json.NET cannot read throws at
                // this point, so the stored report for this presenter is never deleted.
                var Data = JsonConvert.DeserializeObject<SessionEval.RootObject>(responsedata);
                Sesion_Evaluation_Report_data data = new Sesion_Evaluation_Report_data();
                // The old report for this presenter is removed first, and the new one is inserted
                // right after. The two calls are keyed by the same PresenterID, so they replace
                // one report with the other.
                data.Delete_Item(PresenterID);

                // The unparsed response string is stored, not the object parsed above. Whatever
                // reads this report back has to deserialize it again.
                data.Insert_Item(PresenterID, responsedata);

                return 1;
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                App.IsActiveConnection = 1;
                return 0;
            }
        }

        #endregion PresenterEvaluations


    }
}
