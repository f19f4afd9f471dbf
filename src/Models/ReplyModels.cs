using System.Collections.Generic;

namespace TelneTo.Models
{
    // Shapes of the server's JSON replies. Property names are the JSON keys, misspellings
    // included, since Newtonsoft binds by name.

    /// <summary>
    /// Reply of the schedule-service writes: {"result":{"error":"0","message":"..."}}, the same
    /// shape as sessionSurveyStatus.
    /// </summary>
    public class AddToMySchedule : sessionSurveyStatus
    {
    }

    public class Errormsg : Errormessage
    {
    }

    /// <summary>
    /// forcedatarefresh.json: only the text "false" keeps the incremental sync.
    /// </summary>
    public class CheckFullRefresh
    {
        public ForceRefresh result { get; set; }
    }

    public class ForceRefresh
    {
        public string force_refresh { get; set; }
    }

    /// <summary>
    /// servertime.json: the server clock in Unix seconds, as text.
    /// </summary>
    public class DateStamp
    {
        public string time { get; set; }
    }

    /// <summary>
    /// exhibitorlogin.json: UserDetails is a single object, not a list.
    /// </summary>
    public class ValidExhibitorLogin
    {
        public ExhibitorLoginDetails UserDetails { get; set; }
    }

    public class ExhibitorLoginDetails
    {
        public string exhibitor_id { get; set; }
        public string Status { get; set; }
    }

    /// <summary>
    /// savecontact.json: result "true" and the server id of the contact. return_OrgID is never
    /// null, so a failed call can set result on a new object.
    /// </summary>
    public class shareexhibitorwithserver
    {
        public ReturnOrgID return_OrgID { get; set; } = new ReturnOrgID();
    }

    public class ReturnOrgID
    {
        public string result { get; set; }
        public string id { get; set; }
    }

    /// <summary>
    /// savecontactpresenter.json: {"result":true}, a JSON bool.
    /// </summary>
    public class ResultData
    {
        public bool result { get; set; }
    }

    /// <summary>
    /// One session's evaluation; each Responses entry holds the answers to one question.
    /// </summary>
    public class SessionEval
    {
        public string title { get; set; }
        public List<Response> Responses { get; set; }

        public class Response
        {
            public List<string> text { get; set; }
        }

        public class RootObject
        {
            public List<SessionEval> session_eval { get; set; }
        }
    }

    /// <summary>
    /// selectfilter.json: only evaluation.isopen is read.
    /// </summary>
    public class Session_Filter_Data
    {
        public string isopen { get; set; }

        public class RootObject
        {
            public Session_Filter_Data evaluation { get; set; }
        }
    }

    /// <summary>
    /// schedule_master.json: rows to upsert and ids to delete.
    /// </summary>
    public class Session_master_Data
    {
        public string id { get; set; }

        public class RootObject
        {
            public List<Session_master_Data> upsert { get; set; }
            public List<Session_master_Data> delete { get; set; }
        }
    }

    public class PresenterData
    {
    }

    public class PresenterDetails_Data
    {
    }

    public class All_Presenter_Data
    {
        public class RootObject
        {
            public List<All_Presenter_Data> presenters { get; set; }
        }
    }

    public class Exhibitorsdata
    {
        public class RootObject
        {
            public List<Exhibitorsdata> exhibitors { get; set; }
        }
    }

    public class SponsorsData
    {
        public class RootObject
        {
            public List<SponsorsData> sponsors { get; set; }
        }
    }

    // Tombstones of the cache service: the ids deleted since the given date.

    public class session_Delete_List
    {
        public string sessionid { get; set; }

        public class RootObject
        {
            public List<session_Delete_List> Deleted_Session_IDs { get; set; }
        }
    }

    public class Presenter_Delete_List
    {
        public string presenter_id { get; set; }

        public class RootObject
        {
            public List<Presenter_Delete_List> Deleted_IDs { get; set; }
        }
    }

    public class Exhibitor_Delete_List
    {
        public string exhibitor_id { get; set; }

        public class RootObject
        {
            public List<Exhibitor_Delete_List> Deleted_IDs { get; set; }
        }
    }

    public class Notification_Delete_List
    {
        public class RootObject
        {
            public List<Notification_Delete_List> master_notification_del { get; set; }
        }
    }

    /// <summary>
    /// presentersservice mylist.json; Date of the first entry is the stamp of the next request.
    /// The rows are the staged presenter contacts.
    /// </summary>
    public class PresenterContact : Dummy_Presenterconatcts
    {
        public string Date { get; set; }

        public class RootObject
        {
            public List<PresenterContact> MyPresenters { get; set; }
        }
    }

    /// <summary>
    /// exhibitorsservice mylist.json; Date of the first entry is the stamp of the next request.
    /// The rows are the staged exhibitor contacts.
    /// </summary>
    public class TotalExhibitorContacts : Dummy_ExhibitorsContact
    {
        public class RootObject
        {
            public List<TotalExhibitorContacts> MyExhibitors { get; set; }
        }
    }

    /// <summary>
    /// evaluations.json: the session evaluations of the presenter's sessions.
    /// </summary>
    public class PresenterEvaluations
    {
        public class RootObject : SessionEval.RootObject
        {
        }
    }

    /// <summary>
    /// What one cache file holds: a contact list (PresenterContact.RootObject or
    /// TotalExhibitorContacts.RootObject) or the presenter evaluations.
    /// </summary>
    public class Return_Sharelist_folder
    {
        public object MyPressentersList { get; set; }
        public PresenterEvaluations.RootObject Presentereval { get; set; }
    }

    public class Title_dummy
    {
    }
}

namespace TelneTo
{
    /// <summary>
    /// availableseats: the free seats of a session as text.
    /// </summary>
    public class AvailableCount
    {
        public string available { get; set; }
    }
}
