/*
 * Declares the JSON wrappers for the list downloads. Most RootObject classes hold a list under the
 * key their property is named after, and the row types are empty subclasses of staging or live
 * rows, so a deserialized row can be saved wherever its base class is accepted. The file also
 * holds two static values that sync sets (the survey flag and the last step's text) and the
 * exhibitor type constant.
 */
using System.Collections.Generic;

namespace TelneTo.Models.Dummytablesmodel
{
    // Rows and JSON wrappers of the list downloads in WebControl.cs. Each downloaded row goes
    // into the staging table of the class it extends, so it has that class's fields.

    public class Dummy_sessionFullList_main : Dummy_session_main
    {
    }

    /// <summary>
    /// Rows of the Presenter key in PresenterSession_Jsonnew. They carry exactly the fields of
    /// Dummy_presenter_session_relativ.
    /// </summary>
    public class Dummy_presenter_session_relations : Dummy_presenter_session_relativ
    {
    }

    public class Dummy_session_thememaster : Dummy_session_theme_master
    {
    }

    public class Dummy_session_materialshandout_main : Dummy_materials_handouts_master
    {
    }

    public class Dummy_user_schedule_regs : Dummy_MyScheduleData
    {
    }

    public class Dummy_MyExhibitorsmodel : Dummy_MyExhibitorData
    {
    }

    /// <summary>
    /// This class and the next both extend Dummy_Notification and bind the notificationdata key of
    /// two different replies. Their fields are identical.
    /// </summary>
    public class NotificationmodelForDB : Dummy_Notification
    {
    }

    public class Notificationmodel_addwelcome_Updated_Date : Dummy_Notification
    {
    }

    public class SessionmodelForDB : SessionFullNotification
    {
    }

    /// <summary>
    /// Declares no properties. Newtonsoft skips JSON fields that have no matching property, so
    /// entries of HighlighMaster's data list keep none of their values.
    /// </summary>
    public class Dummy_Highlits_main_title_tableonlymodel
    {
    }

    public class DummyTablesmodel
    {
        /// <summary>
        /// global:: is required because this nested class has the same name as its base. Without it
        /// the name would resolve to the class being declared, and the inheritance would be
        /// circular.
        /// </summary>
        public class Dummy_presenter_main : global::TelneTo.Dummy_presenter_main
        {
        }

        public class Dummy_session_topics_common_local : Dummy_session_topics_master
        {
        }

        public class Dummy_session_types_common_local : Dummy_session_type_master
        {
        }

        public class Dummy_session_audience_common_local : Dummy_session_audience_master
        {
        }

        public class Dummy_Exhibitor_common_local : Dummy_exhibitors_sponsors_manster
        {
        }

        public class Dummy_Event_messages : DisplayMessageModel
        {
        }
    }

    public class Globaldata
    {
        /// <summary>
        /// Declares no properties, so each entry of HostModel's Host list deserializes to an empty
        /// object.
        /// </summary>
        public class Hostlogin
        {
        }
    }

    /// <summary>
    /// Set while presenter-session relations are downloaded: whether the event has a
    /// presenter/session survey.
    /// </summary>
    public class Dummyl_preseter_session_surveycountmodel
    {
        /// <summary>
        /// This is static, so one value is shared by the whole app. It is overwritten by each
        /// download of the presenter-session relations.
        /// </summary>
        public static bool overallsurveypresent { get; set; }
    }

    /// <summary>
    /// The last sync step, also sent through MessagingCenter under "Sync_status".
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Static and shared across the app. It holds only the most recently set step.
        /// </summary>
        public static string Sync_status { get; set; }
    }

    public static class WSFieldsConstant
    {
        /// <summary>
        /// id_type of the exhibitor list; empty asks for every type, since the list carries
        /// exhibitors and sponsors alike (isExhibitor, isSponsors).
        /// </summary>
        public const string ExhType = "";
    }

    /// <summary>
    /// userdetails.json: UserDetails is a single object.
    /// </summary>
    public class QRCodeConactName
    {
        public string name { get; set; }

        public class RootObject
        {
            /// <summary>
            /// Bound as a single object. If the key arrives as a JSON array, deserialization fails.
            /// </summary>
            public QRCodeConactName UserDetails { get; set; }
        }
    }

    /// <summary>
    /// isusersharedcontact(session).jason: how many shares the server already holds.
    /// </summary>
    public class UserSharedSessions
    {
        /// <summary>
        /// An int, so a reply without the count key deserializes to 0.
        /// </summary>
        public int count { get; set; }
    }

    public class HostModel
    {
        public class RootObject
        {
            public List<Globaldata.Hostlogin> Host { get; set; }
        }
    }

    public class Session_list
    {
        public class RootObject
        {
            public List<Dummy_sessionFullList_main> Sessionlist { get; set; }
        }
    }

    public class Notificationdatamodel
    {
        public class RootObject
        {
            public List<NotificationmodelForDB> notificationdata { get; set; }
        }
    }

    public class Notificationdatamodel_updated
    {
        public class RootObject
        {
            public List<Notificationmodel_addwelcome_Updated_Date> notificationdata { get; set; }
        }
    }

    public class SessionfullNotificationdatamodel
    {
        public class RootObject
        {
            public List<SessionmodelForDB> sessionfullnotificationdata { get; set; }
        }
    }

    public class Session_Topics
    {
        public class RootObject
        {
            public List<DummyTablesmodel.Dummy_session_topics_common_local> Session_Topics { get; set; }
        }
    }

    public class Session_Types
    {
        public class RootObject
        {
            public List<DummyTablesmodel.Dummy_session_types_common_local> Session_Types { get; set; }
        }
    }

    public class Session_audience
    {
        public class RootObject
        {
            public List<DummyTablesmodel.Dummy_session_audience_common_local> Session_Audience { get; set; }
        }
    }

    public class RootObject_Theme
    {
        /// <summary>
        /// Inherits the Theme list of ThemeDataLOCAL rows, so this reply binds the same Theme key
        /// as the theme download.
        /// </summary>
        public class RootObject : ThemeDataLOCAL.RootObject
        {
        }
    }

    public class PresenterSession_Jsonnew
    {
        public class RootObject
        {
            public List<Dummy_presenter_session_relations> Presenter { get; set; }
        }
    }

    public class Event_messages
    {
        public class RootObject
        {
            public List<DummyTablesmodel.Dummy_Event_messages> messages { get; set; }
        }
    }

    public class SessionPresenter
    {
        public class RootObject
        {
            public List<DummyTablesmodel.Dummy_presenter_main> Sessionspeaker { get; set; }
        }
    }

    /// <summary>
    /// The exhibitors and sponsors changed since updatedtime (Download_exhibitors_sponsors_UpdatedData).
    /// </summary>
    public class ExhibitorMessages
    {
        public class RootObject
        {
            /// <summary>
            /// The JSON key is Exhibitoremailmessages, even though the rows are exhibitor and
            /// sponsor records.
            /// </summary>
            public List<DummyTablesmodel.Dummy_Exhibitor_common_local> Exhibitoremailmessages { get; set; }
        }
    }

    public class Session_ThemeMaster
    {
        public class RootObject
        {
            public List<Dummy_session_thememaster> Session_Theme { get; set; }
        }
    }

    public class HighlighMaster
    {
        public class RootObject
        {
            /// <summary>
            /// The key is the generic name data. Its entries are the property-less rows declared
            /// above.
            /// </summary>
            public List<Dummy_Highlits_main_title_tableonlymodel> data { get; set; }
        }
    }

    public class Exhibitor_List
    {
        public class RootObject
        {
            /// <summary>
            /// The same row type as ExhibitorMessages, read here from the Session_Exhibitors key.
            /// </summary>
            public List<DummyTablesmodel.Dummy_Exhibitor_common_local> Session_Exhibitors { get; set; }
        }
    }

    public class Session_MaterialHandout
    {
        public class RootObject
        {
            public List<Dummy_session_materialshandout_main> Session_MaterialHandout { get; set; }
        }
    }

    public class MySchedule_Tablelist
    {
        public class RootObject
        {
            public List<Dummy_user_schedule_regs> Myschedulesitelist { get; set; }
        }
    }

    public class MyExhibitor
    {
        public class RootObject
        {
            public List<Dummy_MyExhibitorsmodel> MyExhibitor { get; set; }
        }
    }
}
