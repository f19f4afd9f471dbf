/*
 * Declares plain record classes with public get and set properties and no logic of their own. Each
 * record class nests a RootObject whose only property is a list of that record, so a whole
 * collection sits under one named property. Nothing in the file validates, converts or links
 * values. Ids, dates, times and colors are kept exactly as set. Some ids are int in one class and
 * string in another, so code that joins records must convert between them.
 */
using System;
using System.Collections.Generic;

namespace TelneTo
{
    // Dummy_session_type_master class
    // Dummy_session_audience_master clas
    // Dummy_session_theme_master clas
    // Dummy_ThemeData_Local
    // Dummy_presenter_session_relativ
    // Dummy_session_main
    // Dummy_exhibitors_sponsors_manster
    // Dummy_presenter_main
    // Dummy_materials_handouts_master
    // IsampleDownlaod
    // Dummy_FilterDataFromWeb
    // Dummy_MyScheduleData
    // Dummy_MyExhibitorData
    public class Dummy_session_type_master
    {
        /// <summary>
        /// The type, audience and theme master classes have identical members and differ only in
        /// the name of their RootObject list, so one record cannot be told from another by its
        /// fields alone.
        /// </summary>
        public int id { get; set; }

        public string sessionsid { get; set; }

        public string session_theme { get; set; }

        /// <summary>
        /// session_themeToLower is stored on its own; nothing here fills it from session_theme, so
        /// whatever writes the record must keep the two in step.
        /// </summary>
        public string session_themeToLower { get; set; }
        /// <summary>
        /// IsSelected is an int flag, not a bool, and nothing here limits it to 0 and 1.
        /// </summary>
        public int IsSelected { get; set; }
        /// <summary>
        /// The list inside RootObject is null until a caller sets it, because auto-properties start
        /// at their default value.
        /// </summary>
        public class RootObject
        {
            public List<Dummy_session_type_master> session_type_master { get; set; }
        }

    }

    public class Dummy_session_audience_master
    {
        public int id { get; set; }

        public string sessionsid { get; set; }

        public string session_theme { get; set; }

        public string session_themeToLower { get; set; }
        public int IsSelected { get; set; }
        public class RootObject
        {
            public List<Dummy_session_audience_master> session_audience_master { get; set; }
        }

    }

    public class Dummy_session_theme_master
    {
        public int id { get; set; }

        public string sessionsid { get; set; }

        public string session_theme { get; set; }

        public string session_themeToLower { get; set; }
        public int IsSelected { get; set; }
        public class RootObject
        {
            public List<Dummy_session_theme_master> session_theme_master { get; set; }
        }

    }

    // theme
    public class Dummy_ThemeData_Local
    {
        /// <summary>
        /// All theme values, colors and file paths included, are plain strings, and nothing here
        /// checks their format.
        /// </summary>
        public string event_id { set; get; }
        public string banner { set; get; }
        public string background { set; get; }
        public string menu_text_color { set; get; }

        public string ThumbnailFilePath { set; get; }
        public string Imagename { set; get; }
        public string LoginPage_Text { set; get; }
        public string MySchedulePage_Text { set; get; }
        public string LogoImage_for_other { set; get; }

        public class RootObject
        {
            public List<Dummy_ThemeData_Local> Theme { get; set; }
        }
    }


    public class Dummy_presenter_session_relativ
    {
        public int id { get; set; }

        /// <summary>
        /// sessionid is an int here but a string in Dummy_session_main and
        /// Dummy_materials_handouts_master, so joining them needs a conversion. Each record links
        /// one presenter to one session, so a session with several presenters has several records.
        /// </summary>
        public int sessionid { get; set; }

        public int presenterid { get; set; }

        public class RootObject
        {
            public List<Dummy_presenter_session_relativ> presenter_session_relative_tab { get; set; }
        }
    }

    //Session
    // Session Main
    public class Dummy_session_main
    {
        public string sessionid { get; set; }
        public string title { get; set; }

        /// <summary>
        /// Dates and times, local and UTC alike, are strings; this class does no parsing and no
        /// time zone conversion.
        /// </summary>
        public string date { get; set; }

        public string start { get; set; }

        public string end { get; set; }

        public string image { get; set; }

        public string room { get; set; }

        public string description { get; set; }

        public string combinedbio { get; set; }

        public string slug { get; set; }

        public string text { get; set; }
        public string capacity { get; set; }
        public string introduction { get; set; }
        public string introduction_user { get; set; }
        public string introuser_name { get; set; }

        public string titlereplace { get; set; }

        public int order_id { get; set; }

        public string start_full { get; set; }

        public string date_utc { get; set; }

        public string start_utc { get; set; }

        public string end_utc { get; set; }
        public string non_session { get; set; }
        public class RootObject
        {
            /// <summary>
            /// The session list is named schedule, the same name used by Dummy_FilterDataFromWeb
            /// and Dummy_MyScheduleData, so the property name alone does not tell which record type
            /// a container holds.
            /// </summary>
            public List<Dummy_session_main> schedule { get; set; }
        }
    }


    public class Dummy_exhibitors_sponsors_manster
    {
        public int id { get; set; }

        public string name { get; set; }

        public string url { get; set; }

        public string image { get; set; }

        public string booths { get; set; }

        public string company_category { get; set; }

        public string product_category { get; set; }

        public string display_logos { get; set; }

        public string description { get; set; }

        public string link { get; set; }

        public string color { get; set; }

        /// <summary>
        /// isExhibitor and isSponsors are separate int flags, so one record can carry both, either
        /// or neither.
        /// </summary>
        public int isExhibitor { get; set; }

        public int isSponsors { get; set; }

        public class RootObject
        {
            public List<Dummy_exhibitors_sponsors_manster> exhibitors_sponsors_manster { get; set; }
        }
    }

    public class Dummy_presenter_main
    {
        public int id { get; set; }

        public string firstname { get; set; }

        public string lastername { get; set; }

        public string title { get; set; }

        public string bio { get; set; }

        public string oganization { get; set; }

        public string url { get; set; }

        public string image { get; set; }

        public string name { get; set; }
        public class RootObject
        {
            public List<Dummy_presenter_main> presenter_main { get; set; }
        }
    }

    //Materials_handouts_master
    public class Dummy_materials_handouts_master
    {
        /// <summary>
        /// doc_id is an int while sessionid is text, and a handout is tied to its session only
        /// through that text value.
        /// </summary>
        public int doc_id { get; set; }

        public string sessionid { get; set; }

        public string name { get; set; }

        public string url { get; set; }

        public string type { get; set; }
        public string doctype { get; set; }
        public string size { get; set; }
        public class RootObject
        {
            public List<Dummy_materials_handouts_master> materials_handouts_master { get; set; }
        }
    }

    public class IsampleDownlaod
    {

    }


    //filter DummyData
    public class Dummy_FilterDataFromWeb
    {
        public int ID { get; set; }

        public int EventID { get; set; }

        public string Type { get; set; }
        public string Label { get; set; }

        public string Colour { get; set; }

        /// <summary>
        /// SortOrder is text, so ordering on it without converting sorts as strings: "10" comes
        /// before "2".
        /// </summary>
        public string SortOrder { get; set; }
        public int Ischecked { get; set; }
        public string LabelToLower { get; set; }
        public int IsdownloadedAndMoved { get; set; }
        public class RootObject
        {
            public List<Dummy_FilterDataFromWeb> schedule { get; set; }
        }
    }

    #region MyScheduleData

    public class Dummy_MyScheduleData
    {
        /// <summary>
        /// AddTo, removeFrom and isSynced are independent int flags. The class sets no rule on how
        /// they combine, so the code that writes them decides what each pairing means.
        /// </summary>
        public int sessionid { get; set; }

        public int AddTo { get; set; }

        public int removeFrom { get; set; }
        public int isSynced { get; set; }
        public string Eventid { get; set; }
        public string userid { get; set; }

        public class RootObject
        {
            public List<Dummy_MyScheduleData> schedule { get; set; }
        }

    }
    #endregion MyScheduleData

    #region MyExhibitorData
    public class Dummy_MyExhibitorData
    {
        /// <summary>
        /// exhibitor_id is a string here, although Dummy_exhibitors_sponsors_manster.id is an int,
        /// so matching the two needs a conversion.
        /// </summary>
        public string exhibitor_id { get; set; }

        public int AddTo { get; set; }

        public int removeFrom { get; set; }
        public int isSynced { get; set; }
        public string Eventid { get; set; }
        public string userid { get; set; }
        public class RootObject
        {
            public List<Dummy_MyExhibitorData> exhibitorlist { get; set; }
        }
    }
    #endregion
}
