/*
 * Three parallel notification shapes share most fields, and each nests a RootObject wrapping a
 * list of its own type. Timing is held twice, as start/end and start_utc/end_utc strings. Flags
 * are mixed: archived, previouslyarchived, IsfiredNotification and IsFromNotification are ints,
 * while urgent and Isnew are strings.
 */
using System.Collections.Generic;
using Xamarin.Forms;


namespace TelneTo.Models
{
    /// <summary>
    /// Main notification record; id is a string but sessionID an int, so the two identifiers need
    /// different handling when compared or looked up.
    /// </summary>
    public class Notification
    {
        public string id { get; set; }
        public int sessionID { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string status { get; set; }
        public string start { get; set; }
        public string end { get; set; }
        public string start_utc { get; set; }
        public string end_utc { get; set; }
        /// <summary>
        /// Both Is-flags are ints, not bools; any non-zero or zero test must be written explicitly
        /// by callers.
        /// </summary>
        public int IsfiredNotification { get; set; }
        public int IsFromNotification { get; set; }
        public string userid { get; set; }
        public int archived { get; set; }
        public int previouslyarchived { get; set; }
        public string urgent { get; set; }
        public string sent_from { get; set; }
        public string location { get; set; }
        public string type { get; set; }
        public string color { get; set; }
        public string Isnew { get; set; }

        /// <summary>
        /// Wrapper listing Notification records under master_notification, the same property name
        /// Dummy_Notification.RootObject uses, so one payload shape fits either wrapper.
        /// </summary>
        public class RootObject
        {
            public List<Notification> master_notification { get; set; }

        }

    }

    /// <summary>
    /// Holds the same twenty fields as Notification in a different order, so values can be copied
    /// across one to one by matching names.
    /// </summary>
    public class Dummy_Notification
    {
        public string id { get; set; }
        public int sessionID { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string start_utc { get; set; }
        public string end_utc { get; set; }
        public string status { get; set; }
        public string start { get; set; }
        public string end { get; set; }
        public int IsfiredNotification { get; set; }
        public int IsFromNotification { get; set; }
        public string userid { get; set; }
        public int archived { get; set; }
        public string urgent { get; set; }
        public string sent_from { get; set; }
        public string location { get; set; }
        public string type { get; set; }
        public string color { get; set; }
        public string Isnew { get; set; }
        public int previouslyarchived { get; set; }

        /// <summary>
        /// Same master_notification list name as Notification.RootObject, but typed to
        /// Dummy_Notification.
        /// </summary>
        public class RootObject
        {
            public List<Dummy_Notification> master_notification { get; set; }

        }

    }

    /// <summary>
    /// Like Notification but without color; a record of this type carries no color value.
    /// </summary>
    public class SessionFullNotification
    {
        public string id { get; set; }
        public int sessionID { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string status { get; set; }
        public string start_utc { get; set; }
        public string end_utc { get; set; }
        public int IsfiredNotification { get; set; }
        public int IsFromNotification { get; set; }
        public string userid { get; set; }
        public string start { get; set; }
        public string end { get; set; }
        public int archived { get; set; }
        public int previouslyarchived { get; set; }
        public string urgent { get; set; }
        public string sent_from { get; set; }
        public string location { get; set; }
        public string type { get; set; }
        public string Isnew { get; set; }

        /// <summary>
        /// Its list is named session_Full_Notification rather than master_notification, so it binds
        /// to a different key than the other two wrappers.
        /// </summary>
        public class RootObject
        {
            public List<SessionFullNotification> session_Full_Notification { get; set; }

        }

    }
}
