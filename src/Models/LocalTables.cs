using System;
using System.Collections.Generic;
using SQLite;

namespace TelneTo.Models
{
    // Rows of the local SQLite tables. A live table holds the same fields as the staging
    // ("Dummy") row it is moved from, so those rows extend the staging class.

    /// <summary>
    /// The logged-in user, as read from loginENCRYPT.json. Flags are "yes"/"no" text and ids are
    /// "0" when the user is not a presenter or exhibitor.
    /// </summary>
    public class AccountInfo
    {
        public string userid { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string presenter_id { get; set; }
        public string exhibitor_id { get; set; }
        public string is_admin { get; set; }
        public string is_presenter { get; set; }
        public string is_exhibitor { get; set; }
        public string is_host { get; set; }

        public class RootObject
        {
            public List<AccountInfo> UserDetails { get; set; }
        }
    }

    /// <summary>
    /// The remembered login: UID of the user and Link, the Live/dev choice.
    /// </summary>
    public class CheckValidLogin
    {
        public string UID { get; set; }
        public string Link { get; set; }
    }

    /// <summary>
    /// A session as the pages show it. Unlike Dummy_session_main, sessionid is an int here;
    /// rno is set by the pages and not stored.
    /// </summary>
    public class EventData
    {
        public int sessionid { get; set; }
        public string Title { get; set; }
        public string Date { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
        public string Room { get; set; }
        public string Description { get; set; }
        public string Capacity { get; set; }
        public string image { get; set; }
        public string Introduction { get; set; }
        public string Introduction_user { get; set; }
        public string introuser_name { get; set; }
        public string non_session { get; set; }
        public string start_utc { get; set; }
        public string start_full { get; set; }
        public string FormatedDate { get; set; }
        public int rno { get; set; }

        public class RootObject
        {
            public List<EventData> schedule { get; set; }
        }
    }

    /// <summary>
    /// One picker entry: Date as MM/dd/yyyy and its weekday.
    /// </summary>
    public class DistinctDate
    {
        public string Date { get; set; }
        public string Day { get; set; }
    }

    public class DistinctRoom
    {
        public string Room { get; set; }
    }

    public class presenter_main_Local : Dummy_presenter_main
    {
    }

    public class exhibitors_sponsors_manster_Local : Dummy_exhibitors_sponsors_manster
    {
    }

    public class materials_handouts_master_Local : Dummy_materials_handouts_master
    {
    }

    public class presenter_session_relativ_Local : Dummy_presenter_session_relativ
    {
    }

    public class Myscheduledata : Dummy_MyScheduleData
    {
    }

    public class Myexhibitordata : Dummy_MyExhibitorData
    {
    }

    /// <summary>
    /// Staged session topics; the same shape as Dummy_session_type_master, read from the
    /// session_topics_master key.
    /// </summary>
    public class Dummy_session_topics_master
    {
        public string id { get; set; }

        public string sessionsid { get; set; }

        public string session_theme { get; set; }

        public string session_themeToLower { get; set; }
        public int IsSelected { get; set; }

        public class RootObject
        {
            public List<Dummy_session_topics_master> session_topics_master { get; set; }
        }
    }

    /// <summary>
    /// The event theme row. event_id picks the event for every other call; the intervals are
    /// numbers in the feed.
    /// </summary>
    public class ThemeDataLOCAL : Dummy_ThemeData_Local
    {
        public string android_banner { get; set; }
        public string HomePage_Text { get; set; }
        public string LogoImage_for_Android { get; set; }
        public string timezone { get; set; }
        public string host_allowed_delay { get; set; }
        public double notification_time_interval { get; set; }
        public double synch_time_interval { get; set; }
        public string Theme { get; set; }

        public new class RootObject
        {
            public List<ThemeDataLOCAL> Theme { get; set; }
        }
    }

    /// <summary>
    /// The closing notice of an event, read from the CloseNotice key.
    /// </summary>
    public class DisplayMessageModel
    {
        public string event_id { get; set; }
        public string close_date { get; set; }
        public string close_text { get; set; }

        public class RootObject
        {
            public List<DisplayMessageModel> CloseNotice { get; set; }
        }
    }

    /// <summary>
    /// A session that is full; available is text as the feed sends it.
    /// </summary>
    public class Session_Full_List
    {
        public string sessionid { get; set; }
        public string available { get; set; }

        public class RootObject
        {
            public List<Session_Full_List> sessionfulllist { get; set; }
        }
    }

    // Outbox rows: status is 1 once the server accepted the row and 0 while it waits.

    public class Adminreplytohost
    {
        public string User { get; set; }
        public string EventID { get; set; }
        public string NotificationID { get; set; }
        public int status { get; set; }
    }

    public class FeedBack
    {
        public string Event_ID { get; set; }
        public string session_ID { get; set; }
        public string User_ID { get; set; }
        public string Q1 { get; set; }
        public string Q2 { get; set; }
        public string Q3 { get; set; }
        public string Q4 { get; set; }
        public string Q5 { get; set; }
        public string Q6 { get; set; }
        public int status { get; set; }
    }

    public class SessionSurvey
    {
        public string Event_ID { get; set; }
        public string session_ID { get; set; }
        public string User_ID { get; set; }
        public string date { get; set; }
        public string Q1A { get; set; }
        public string Q1B { get; set; }
        public string Q1C { get; set; }
        public string Q1D { get; set; }
        public string Q2 { get; set; }
        public string Q3 { get; set; }
        public string Q4 { get; set; }
        public string Q5 { get; set; }
        public int status { get; set; }
    }

    public class EventSurvey
    {
        public string Event_ID { get; set; }
        public string User_ID { get; set; }
        public string Q1A { get; set; }
        public string Q1B { get; set; }
        public string Q1C { get; set; }
        public string Q1D { get; set; }
        public string Q1E { get; set; }
        public string Q1F { get; set; }
        public string Q1G { get; set; }
        public string Q1H { get; set; }
        public string Q1I { get; set; }
        public string Q1J { get; set; }
        public string Q2 { get; set; }
        public string Q3A { get; set; }
        public string Q3B { get; set; }
        public string Q3C { get; set; }
        public string Q3D { get; set; }
        public string Q4 { get; set; }
        public string Q5 { get; set; }
        public int status { get; set; }
    }

    public class ExhibitorSurvey_model
    {
        public string Event_ID { get; set; }
        public string User_ID { get; set; }
        public string Q1A { get; set; }
        public string Q1B { get; set; }
        public string Q1C { get; set; }
        public string Q1D { get; set; }
        public string Q1E { get; set; }
        public string Q1F { get; set; }
        public string Q1G { get; set; }
        public string Q1H { get; set; }
        public string Q1I { get; set; }
        public string Q1J { get; set; }
        public string Q1K { get; set; }
        public string Q2A { get; set; }
        public string Q2B { get; set; }
        public string Q2C { get; set; }
        public string Q2D { get; set; }
        public string Q2E { get; set; }
        public string Q2F { get; set; }
        public string Q2G { get; set; }
        public string Q3A { get; set; }
        public string Q3B { get; set; }
        public string Q3C { get; set; }
        public string Q4A { get; set; }
        public string Q4B { get; set; }
        public string Q4C { get; set; }
        public string Q5 { get; set; }
        public int status { get; set; }
    }

    /// <summary>
    /// A share of the user's contact with a session presenter; isSynced as in Dummy_MyScheduleData.
    /// </summary>
    public class ShareMyInfoModel
    {
        public string Eventid { get; set; }
        public string Exhibitorid { get; set; }
        public string Userid { get; set; }
        public string presenterid { get; set; }
        public string sessionid { get; set; }
        public string Comment { get; set; }
        public int isSynced { get; set; }
    }

    /// <summary>
    /// A contact shared with a presenter, read from the UserDetails key.
    /// </summary>
    public class Dummy_Presenterconatcts
    {
        public string name { get; set; }
        public string company { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string comment { get; set; }
        public string presenterid { get; set; }

        public class RootObject
        {
            public List<Dummy_Presenterconatcts> UserDetails { get; set; }
        }
    }

    public class Presenterconatcts : Dummy_Presenterconatcts
    {
    }

    /// <summary>
    /// An attendee scanned by an exhibitor. id is the server id ("" until synced); created_at is
    /// Unix seconds.
    /// </summary>
    public class Dummy_ExhibitorsContact
    {
        public string id { get; set; }
        public string Exhibitorid { get; set; }
        public string user_id { get; set; }
        public string Eventid { get; set; }
        public string name { get; set; }
        public string company { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string comment { get; set; }
        public string staff_name { get; set; }
        public long created_at { get; set; }
        public DateTime Date { get; set; }
        public int issynched { get; set; }

        public class RootObject
        {
            public List<Dummy_ExhibitorsContact> UserDetails { get; set; }
        }
    }

    /// <summary>
    /// The stored contact; local_id identifies a row that has no server id yet, and booths is the
    /// scanned badge id (user_id) the comment page is opened with.
    /// </summary>
    public class ExhibitorsContact : Dummy_ExhibitorsContact
    {
        [PrimaryKey, AutoIncrement]
        public int local_id { get; set; }
        public string booths => user_id;
    }

    /// <summary>
    /// The live session table; the same fields as the staged Dummy_session_main.
    /// </summary>
    public class session_main_Local : Dummy_session_main
    {
    }

    /// <summary>
    /// A host's message to staff, kept until hostMessage.jason accepted it (status 1).
    /// </summary>
    public class Sendmessage
    {
        public string Userid { get; set; }
        public string session { get; set; }
        public string Event { get; set; }
        public string location { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string emergency { get; set; }
        public string type { get; set; }
        public int status { get; set; }
    }

    /// <summary>
    /// A presenter handed to PresenterDetails; the same record as Dummy_presenter_main.
    /// </summary>
    public class Presenters : Dummy_presenter_main
    {
    }
}
