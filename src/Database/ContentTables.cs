/*
 * Reads and writes the app's live event content in the shared SQLite database: sessions,
 * presenters, exhibitors and sponsors, handouts, presenter-to-session links and four kinds of
 * session labels. Every class takes the connection from App.GetConnection in its constructor and
 * makes sure its table exists, so any instance works at once and creating several is harmless. The
 * count-by-key methods return how many rows hold a key, which lets a caller tell the insert case
 * from the update case. The next-session lookups join the schedule and presenter link tables, and
 * the four label classes differ only in table name and filter Type.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using TelneTo.Models;
using TelneTo.Services;

namespace TelneTo
{
    // Live content tables. Each is refilled from its staging ("Dummy") table: InsertRecord(id)
    // copies one staged row, UpdateRecord overwrites a row from the staged fields, and the
    // DeleteItemBy... methods apply the server's deletion lists.

    /// <summary>
    /// Sessions of the event (rows session_main_Local, same columns as Dummy_session_main). Dates
    /// are compared through start_utc, which holds "yyyy-MM-dd HH:mm:ss", against the server
    /// datestamp in Unix seconds.
    /// </summary>
    public class session_Main_Local_DB
    {
        /// <summary>
        /// Used as both the insert list and the select list, so staged and live columns are matched
        /// by position and must be listed identically; "end" is quoted because END is an SQL
        /// keyword.
        /// </summary>
        internal const string Columns = "sessionid, title, date, start, \"end\", image, room, description, combinedbio, slug, text, capacity, introduction, introduction_user, introuser_name, titlereplace, order_id, start_full, date_utc, start_utc, end_utc, non_session";
        /// <summary>
        /// Appended to each next-session query, so its ? takes the last argument, the datestamp.
        /// strftime('%s') turns start_utc into Unix seconds read as UTC, and both sides are cast to
        /// integer so the comparison is numeric; a session starting exactly at the datestamp
        /// counts. A null or differently formatted start_utc gives null and the row drops out.
        /// Sorting by the text works because the fixed-width format sorts like time, and limit 1
        /// keeps the earliest.
        /// </summary>
        private const string Upcoming = " and cast(strftime('%s', s.start_utc) as integer) >= cast(? as integer) order by s.start_utc limit 1";
        private SQLiteConnection database;

        public session_Main_Local_DB()
        {
            // CreateTable<T> creates the table from the model when it is missing and keeps the
            // rows of an existing one.
            database = App.GetConnection();
            database.CreateTable<session_main_Local>();
        }

        public int GetCount() => database.Table<session_main_Local>().Count();

        /// <summary>
        /// Empties the whole table; rows come back only through InsertRecord.
        /// </summary>
        public void DeleteItem() => database.DeleteAll<session_main_Local>();

        /// <summary>
        /// A result of 0 means the staged session is new; more than 1 would mean repeated
        /// sessionids, all of which UpdateRecord would overwrite.
        /// </summary>
        public int GetCountById(string sessionid) => database.ExecuteScalar<int>("select count(*) from session_main_Local where sessionid = ?", sessionid);

        /// <summary>
        /// Copies only the staged row with that sessionid; if Dummy_session_main has none, nothing
        /// is inserted and no error is raised.
        /// </summary>
        public void InsertRecord(string sessionid) => database.Execute("insert into session_main_Local (" + Columns + ") select " + Columns + " from Dummy_session_main where sessionid = ?", sessionid);

        public void UpdateRecord(string sessionid, string title, string date, string start, string end, string image, string room, string description, string combinedbio, string slug, string text, string capacity, string introduction, string introduction_user, int order_id, string date_utc, string start_utc, string end_utc, string start_full, string introuser_name, string non_session)
        {
            // Arguments are bound in the SQL's column order, not the method's parameter order
            // (order_id comes before date_utc here, start_full after end_utc), so a new column
            // must go into the SET list and the argument list at the same position, with sessionid
            // kept last for the where clause.
            database.Execute("update session_main_Local set title = ?, date = ?, start = ?, \"end\" = ?, image = ?, room = ?, description = ?, combinedbio = ?, slug = ?, text = ?, capacity = ?, introduction = ?, introduction_user = ?, order_id = ?, date_utc = ?, start_utc = ?, end_utc = ?, start_full = ?, introuser_name = ?, non_session = ? where sessionid = ?",
                title, date, start, end, image, room, description, combinedbio, slug, text, capacity, introduction, introduction_user, order_id, date_utc, start_utc, end_utc, start_full, introuser_name, non_session, sessionid);
        }

        public void DeleteItemBySessionID(string sessionid) => database.Execute("delete from session_main_Local where sessionid = ?", sessionid);

        /// <summary>
        /// Name of the session's host, or null when the session is unknown.
        /// </summary>
        public string GetHostName(string sessionid) => database.ExecuteScalar<string>("select introuser_name from session_main_Local where sessionid = ?", sessionid);

        /// <summary>
        /// Only room is selected, so every other property of the returned objects keeps its
        /// default; SQLite sorts a null room first.
        /// </summary>
        public List<session_main_Local> selectDistinctRoom() => database.Query<session_main_Local>("select distinct room from session_main_Local order by room");

        /// <summary>
        /// The next session (at or after the datestamp) from the user's schedule, as a list of at
        /// most one.
        /// </summary>
        public List<EventData> getsessionforattendee(string userid, string datestamp)
        {
            // Only schedule rows with AddTo = 1 count. A session the user has twice in
            // Myscheduledata joins twice, but limit 1 still returns a single row.
            return database.Query<EventData>("select s.* from session_main_Local s join Myscheduledata m on m.sessionid = s.sessionid where m.userid = ? and m.AddTo = 1" + Upcoming, userid, datestamp);
        }

        /// <summary>
        /// The next session the user hosts, or null.
        /// </summary>
        public EventData getTopsessionforHost(string userid, string datestamp)
        {
            // Hosts are matched on introduction_user, the user id, not on introuser_name;
            // FirstOrDefault turns an empty result into null.
            return database.Query<EventData>("select s.* from session_main_Local s where s.introduction_user = ?" + Upcoming, userid, datestamp).FirstOrDefault();
        }

        /// <summary>
        /// The next session the presenter presents, or null.
        /// </summary>
        public EventData getTopsessionforPresenter(string presenterid, string datestamp)
        {
            // Goes through the presenter-to-session links, so a presenter without link rows gets
            // null even when sessions exist.
            return database.Query<EventData>("select s.* from session_main_Local s join presenter_session_relativ_Local r on r.sessionid = s.sessionid where r.presenterid = ?" + Upcoming, presenterid, datestamp).FirstOrDefault();
        }

        /// <summary>
        /// Every session the user hosts, in time order so equal dates stay together.
        /// </summary>
        public List<EventData> getAllsessionforHost(string userid) => database.Query<EventData>("select * from session_main_Local where introduction_user = ? order by start_full", userid);
    }

    /// <summary>
    /// Presenters of the event (rows presenter_main_Local, same columns as Dummy_presenter_main).
    /// </summary>
    public class presenter_main_Local_Db
    {
        /// <summary>
        /// These names must match the declared columns exactly as spelled, lastername and
        /// oganization included.
        /// </summary>
        internal const string Columns = "id, firstname, lastername, title, bio, oganization, url, image, name";
        private SQLiteConnection database;

        public presenter_main_Local_Db()
        {
            database = App.GetConnection();
            database.CreateTable<presenter_main_Local>();
        }

        public int GetCount() => database.Table<presenter_main_Local>().Count();

        public void DeleteItem() => database.DeleteAll<presenter_main_Local>();

        public int GetCountById(int id) => database.ExecuteScalar<int>("select count(*) from presenter_main_Local where id = ?", id);

        public void InsertRecord(int id) => database.Execute("insert into presenter_main_Local (" + Columns + ") select " + Columns + " from Dummy_presenter_main where id = ?", id);

        public void UpdateRecord(int id, string firstname, string lastername, string title, string bio, string oganization, string url, string image, string name)
        {
            // The id goes last because it fills the where clause's ?.
            database.Execute("update presenter_main_Local set firstname = ?, lastername = ?, title = ?, bio = ?, oganization = ?, url = ?, image = ?, name = ? where id = ?",
                firstname, lastername, title, bio, oganization, url, image, name, id);
        }

        public void DeleteItembyID(string id) => database.Execute("delete from presenter_main_Local where id = ?", id);

        /// <summary>
        /// Presenters whose first and last name match the LIKE pattern, by name.
        /// </summary>
        public List<presenter_main_Local> GetAllItem(string like)
        {
            // Each name part goes through ifnull because || with a null gives null, which matches
            // no pattern; the caller supplies the wildcards. For firstname "Ann" and lastername
            // null the text is "Ann ", which "%ann%" matches because SQLite's LIKE ignores ASCII
            // case.
            return database.Query<presenter_main_Local>("select * from presenter_main_Local where ifnull(firstname, '') || ' ' || ifnull(lastername, '') like ? order by firstname, lastername", like);
        }

        public List<presenter_main_Local> GetSelectedItem(int id) => database.Query<presenter_main_Local>("select * from presenter_main_Local where id = ?", id);

        public List<presenter_main_Local> GetPresenterBYSessionID(int sessionid)
        {
            // One row per link, so a presenter linked to the same session twice is returned twice.
            return database.Query<presenter_main_Local>("select p.* from presenter_main_Local p join presenter_session_relativ_Local r on r.presenterid = p.id where r.sessionid = ? order by p.firstname, p.lastername", sessionid);
        }
    }

    /// <summary>
    /// Exhibitors and sponsors (rows exhibitors_sponsors_manster_Local, same columns as
    /// Dummy_exhibitors_sponsors_manster). Lists keep the server's order.
    /// </summary>
    public class exhibitors_sponsors_manster_Local_Db
    {
        /// <summary>
        /// Same positional rule as the session Columns; isExhibitor and isSponsors are the flags
        /// the two list queries filter on.
        /// </summary>
        internal const string Columns = "id, name, url, image, booths, company_category, product_category, display_logos, description, link, color, isExhibitor, isSponsors";
        private SQLiteConnection database;

        public exhibitors_sponsors_manster_Local_Db()
        {
            database = App.GetConnection();
            database.CreateTable<exhibitors_sponsors_manster_Local>();
        }

        public int GetCount() => database.Table<exhibitors_sponsors_manster_Local>().Count();

        public void DeleteItem() => database.DeleteAll<exhibitors_sponsors_manster_Local>();

        public int GetCountByID(int id) => database.ExecuteScalar<int>("select count(*) from exhibitors_sponsors_manster_Local where id = ?", id);

        public void InsertRecord(int id) => database.Execute("insert into exhibitors_sponsors_manster_Local (" + Columns + ") select " + Columns + " from Dummy_exhibitors_sponsors_manster where id = ?", id);

        public void UpdateRecord(int id, string name, string url, string image, string booths, string company_category, string product_category, string display_logos, string description, string link, int isExhibitor, int isSponsors, string color)
        {
            // The two flags are written as given, so a row with both set to 1 appears in the
            // exhibitor list and in the sponsor list.
            database.Execute("update exhibitors_sponsors_manster_Local set name = ?, url = ?, image = ?, booths = ?, company_category = ?, product_category = ?, display_logos = ?, description = ?, link = ?, isExhibitor = ?, isSponsors = ?, color = ? where id = ?",
                name, url, image, booths, company_category, product_category, display_logos, description, link, isExhibitor, isSponsors, color, id);
        }

        public void DeleteItemByID(string id) => database.Execute("delete from exhibitors_sponsors_manster_Local where id = ?", id);

        /// <summary>
        /// The caller's pattern decides the match, for example "%" for every exhibitor; order by
        /// rowid sorts by SQLite's row key instead of by name.
        /// </summary>
        public List<exhibitors_sponsors_manster_Local> GetAllExhibitorsforList(string like) => database.Query<exhibitors_sponsors_manster_Local>("select * from exhibitors_sponsors_manster_Local where isExhibitor = 1 and name like ? order by rowid", like);

        public List<exhibitors_sponsors_manster_Local> GetAllSponsors(string like) => database.Query<exhibitors_sponsors_manster_Local>("select * from exhibitors_sponsors_manster_Local where isSponsors = 1 and name like ? order by rowid", like);

        /// <summary>
        /// An exact match on name under SQLite's default case-sensitive collation, so it can return
        /// several rows or none.
        /// </summary>
        public List<exhibitors_sponsors_manster_Local> GetAllExhibitors(string name) => database.Query<exhibitors_sponsors_manster_Local>("select * from exhibitors_sponsors_manster_Local where name = ?", name);
    }

    /// <summary>
    /// Session handouts (rows materials_handouts_master_Local, same columns as
    /// Dummy_materials_handouts_master).
    /// </summary>
    public class materials_handouts_master_Local_DB
    {
        /// <summary>
        /// Same positional rule; doc_id is the key InsertRecord and UpdateRecord go by.
        /// </summary>
        internal const string Columns = "doc_id, sessionid, name, url, type, doctype, size";
        private SQLiteConnection database;

        public materials_handouts_master_Local_DB()
        {
            database = App.GetConnection();
            database.CreateTable<materials_handouts_master_Local>();
        }

        public int GetCount() => database.Table<materials_handouts_master_Local>().Count();

        public void DeleteItem() => database.DeleteAll<materials_handouts_master_Local>();

        public int GetCountById(int doc_id) => database.ExecuteScalar<int>("select count(*) from materials_handouts_master_Local where doc_id = ?", doc_id);

        public void InsertRecord(int doc_id) => database.Execute("insert into materials_handouts_master_Local (" + Columns + ") select " + Columns + " from Dummy_materials_handouts_master where doc_id = ?", doc_id);

        public void UpdateRecord(int doc_id, string sessionid, string url, string name, string type, string doctype, string size)
        {
            database.Execute("update materials_handouts_master_Local set sessionid = ?, url = ?, name = ?, type = ?, doctype = ?, size = ? where doc_id = ?", sessionid, url, name, type, doctype, size, doc_id);
        }

        /// <summary>
        /// Removes every handout of the session at once, whatever its doc_id.
        /// </summary>
        public void Deletebysessionid(string sessionid) => database.Execute("delete from materials_handouts_master_Local where sessionid = ?", sessionid);

        public List<materials_handouts_master_Local> GetHandOuts(int sessionid) => database.Query<materials_handouts_master_Local>("select * from materials_handouts_master_Local where sessionid = ? order by rowid", sessionid);

        public List<materials_handouts_master_Local> GetHandOutsByDoc_Id(string doc_id) => database.Query<materials_handouts_master_Local>("select * from materials_handouts_master_Local where doc_id = ?", doc_id);
    }

    /// <summary>
    /// Which presenter presents which session (rows presenter_session_relativ_Local).
    /// </summary>
    public class presenter_session_relativ_DB
    {
        private SQLiteConnection database;

        public presenter_session_relativ_DB()
        {
            database = App.GetConnection();
            database.CreateTable<presenter_session_relativ_Local>();
        }

        public int GetCount() => database.Table<presenter_session_relativ_Local>().Count();

        public void DeleteItem() => database.DeleteAll<presenter_session_relativ_Local>();

        public int GetCountById(int id) => database.ExecuteScalar<int>("select count(*) from presenter_session_relativ_Local where id = ?", id);

        /// <summary>
        /// The column list is written out here instead of in a Columns constant, and it must still
        /// match the staging table.
        /// </summary>
        public void InsertRecord(int id) => database.Execute("insert into presenter_session_relativ_Local (id, sessionid, presenterid) select id, sessionid, presenterid from Dummy_presenter_session_relativ where id = ?", id);

        /// <summary>
        /// Parameters come as presenterid, then sessionid, the same order in which the statement
        /// binds them.
        /// </summary>
        public void UpdateRecord(int id, int presenterid, int sessionid) => database.Execute("update presenter_session_relativ_Local set presenterid = ?, sessionid = ? where id = ?", presenterid, sessionid, id);

        public void DeleteItemBysessioniD(string sessionid) => database.Execute("delete from presenter_session_relativ_Local where sessionid = ?", sessionid);

        /// <summary>
        /// Link rows left after a presenter is deleted would still be returned by
        /// GetPresenterIDAgaistSessionID, which reads this table alone.
        /// </summary>
        public void DeleteItemByPresenterID(string presenterid) => database.Execute("delete from presenter_session_relativ_Local where presenterid = ?", presenterid);

        public List<presenter_session_relativ_Local> GetPresenterIDAgaistSessionID(int sessionid) => database.Query<presenter_session_relativ_Local>("select * from presenter_session_relativ_Local where sessionid = ?", sessionid);
    }

    /// <summary>
    /// Topic labels of the sessions. IsSelected is 1 on rows whose label is checked in the
    /// session filter (FilterdataFrom_Web rows of type "Topics").
    /// </summary>
    public class session_topics_master_Local_DB
    {
        /// <summary>
        /// IsSelected is among the columns, so InsertRecord copies the staged flag along with the
        /// label.
        /// </summary>
        internal const string Columns = "id, sessionsid, session_theme, session_themeToLower, IsSelected";
        /// <summary>
        /// The table comes from raw SQL with no primary key, so nothing stops two rows from sharing
        /// an id; then GetCountByID returns more than 1 and UpdateRecord rewrites them all. "if not
        /// exists" lets the constructor run against an existing table.
        /// </summary>
        internal const string Create = "create table if not exists session_topics_master_Local (id varchar, sessionsid varchar, session_theme varchar, session_themeToLower varchar, IsSelected integer)";
        private SQLiteConnection database;

        public session_topics_master_Local_DB()
        {
            database = App.GetConnection();
            database.Execute(Create);
        }

        /// <summary>
        /// Counts through SQL, matching the way the table is created.
        /// </summary>
        public int GetCount() => database.ExecuteScalar<int>("select count(*) from session_topics_master_Local");

        public void DeleteItem() => database.Execute("delete from session_topics_master_Local");

        public int GetCountByID(string id) => database.ExecuteScalar<int>("select count(*) from session_topics_master_Local where id = ?", id);

        public void InsertRecord(string id) => database.Execute("insert into session_topics_master_Local (" + Columns + ") select " + Columns + " from Dummy_session_topics_master where id = ?", id);

        /// <summary>
        /// IsSelected is not in the SET list, so updating a label keeps its filter state.
        /// </summary>
        public void UpdateRecord(string sessionsid, string session_theme, string session_themeToLower, string id) => database.Execute("update session_topics_master_Local set sessionsid = ?, session_theme = ?, session_themeToLower = ? where id = ?", sessionsid, session_theme, session_themeToLower, id);

        /// <summary>
        /// The column is sessionsid, with an s, while the parameter is sessionid.
        /// </summary>
        public void DeleteItemBySessionId(string sessionid) => database.Execute("delete from session_topics_master_Local where sessionsid = ?", sessionid);

        /// <summary>
        /// The session's topics, comma separated.
        /// </summary>
        public string GetSelectedTopic(int sessionid) => database.ExecuteScalar<string>("select group_concat(session_theme, ', ') from session_topics_master_Local where sessionsid = ?", sessionid);

        /// <summary>
        /// Clears the flag on every row, whatever its session or label.
        /// </summary>
        public void updatealltouncheck() => database.Execute("update session_topics_master_Local set IsSelected = 0");

        /// <summary>
        /// Runs the same statement as updatealltouncheck.
        /// </summary>
        public void UpdateAllItems() => database.Execute("update session_topics_master_Local set IsSelected = 0");

        /// <summary>
        /// Only sets flags to 1 and never back to 0, so clear them first with updatealltouncheck or
        /// UpdateAllItems to make them match the checked filters exactly. Matching uses the
        /// lowercased forms: a checked "Topics" filter whose LabelToLower is "keynote" marks every
        /// row whose session_themeToLower is "keynote", across all sessions.
        /// </summary>
        public void UpdateFilters() => database.Execute("update session_topics_master_Local set IsSelected = 1 where session_themeToLower in (select LabelToLower from FilterdataFrom_Web where Type = 'Topics' and Ischecked = 1)");
    }

    /// <summary>
    /// Type labels of the sessions; IsSelected follows the checked "Types" filters.
    /// </summary>
    public class session_type_master_Local_DB
    {
        internal const string Columns = "id, sessionsid, session_theme, session_themeToLower, IsSelected";
        /// <summary>
        /// Same shape and rules as the topics table: no primary key, IsSelected copied on insert
        /// and kept on update.
        /// </summary>
        internal const string Create = "create table if not exists session_type_master_Local (id varchar, sessionsid varchar, session_theme varchar, session_themeToLower varchar, IsSelected integer)";
        private SQLiteConnection database;

        public session_type_master_Local_DB()
        {
            database = App.GetConnection();
            database.Execute(Create);
        }

        public int GetCount() => database.ExecuteScalar<int>("select count(*) from session_type_master_Local");

        public void DeleteItem() => database.Execute("delete from session_type_master_Local");

        public int GetCountByID(string id) => database.ExecuteScalar<int>("select count(*) from session_type_master_Local where id = ?", id);

        public void InsertRecord(string id) => database.Execute("insert into session_type_master_Local (" + Columns + ") select " + Columns + " from Dummy_session_type_master where id = ?", id);

        public void UpdateRecord(string sessionsid, string session_theme, string session_themeToLower, string id) => database.Execute("update session_type_master_Local set sessionsid = ?, session_theme = ?, session_themeToLower = ? where id = ?", sessionsid, session_theme, session_themeToLower, id);

        public void DeleteItemBysessionID(string sessionid) => database.Execute("delete from session_type_master_Local where sessionsid = ?", sessionid);

        /// <summary>
        /// The session's types, comma separated.
        /// </summary>
        public string GetSelectedType(int sessionid) => database.ExecuteScalar<string>("select group_concat(session_theme, ', ') from session_type_master_Local where sessionsid = ?", sessionid);

        public void updatealltouncheck() => database.Execute("update session_type_master_Local set IsSelected = 0");

        public void UpdateAllItems() => database.Execute("update session_type_master_Local set IsSelected = 0");

        /// <summary>
        /// Matches Type 'Types' exactly, since SQLite's = compares text case-sensitively.
        /// </summary>
        public void UpdateFilters() => database.Execute("update session_type_master_Local set IsSelected = 1 where session_themeToLower in (select LabelToLower from FilterdataFrom_Web where Type = 'Types' and Ischecked = 1)");
    }

    /// <summary>
    /// Audience labels of the sessions; IsSelected follows the checked "Audiences" filters.
    /// </summary>
    public class session_audience_master_Local_DB
    {
        internal const string Columns = "id, sessionsid, session_theme, session_themeToLower, IsSelected";
        internal const string Create = "create table if not exists session_audience_master_Local (id varchar, sessionsid varchar, session_theme varchar, session_themeToLower varchar, IsSelected integer)";
        private SQLiteConnection database;

        public session_audience_master_Local_DB()
        {
            database = App.GetConnection();
            database.Execute(Create);
        }

        public int GetCount() => database.ExecuteScalar<int>("select count(*) from session_audience_master_Local");

        public void DeleteItem() => database.Execute("delete from session_audience_master_Local");

        public int GetCountByID(string id) => database.ExecuteScalar<int>("select count(*) from session_audience_master_Local where id = ?", id);

        /// <summary>
        /// Copies from Dummy_session_audience_master; an id missing there inserts nothing.
        /// </summary>
        public void InsertRecord(string id) => database.Execute("insert into session_audience_master_Local (" + Columns + ") select " + Columns + " from Dummy_session_audience_master where id = ?", id);

        public void UpdateRecord(string sessionsid, string session_theme, string session_themeToLower, string id) => database.Execute("update session_audience_master_Local set sessionsid = ?, session_theme = ?, session_themeToLower = ? where id = ?", sessionsid, session_theme, session_themeToLower, id);

        public void DeleteItemBysessionID(string sessionid) => database.Execute("delete from session_audience_master_Local where sessionsid = ?", sessionid);

        /// <summary>
        /// The session's audiences, comma separated.
        /// </summary>
        public string GetSelectedAudience(int sessionid) => database.ExecuteScalar<string>("select group_concat(session_theme, ', ') from session_audience_master_Local where sessionsid = ?", sessionid);

        public void updatealltouncheck() => database.Execute("update session_audience_master_Local set IsSelected = 0");

        public void UpdateAllItems() => database.Execute("update session_audience_master_Local set IsSelected = 0");

        /// <summary>
        /// Draws on the 'Audiences' filters; when none is checked, no row changes.
        /// </summary>
        public void UpdateFilters() => database.Execute("update session_audience_master_Local set IsSelected = 1 where session_themeToLower in (select LabelToLower from FilterdataFrom_Web where Type = 'Audiences' and Ischecked = 1)");
    }

    /// <summary>
    /// Theme labels of the sessions; IsSelected follows the checked "Themes" filters.
    /// </summary>
    public class session_theme_master_Local_DB
    {
        internal const string Columns = "id, sessionsid, session_theme, session_themeToLower, IsSelected";
        /// <summary>
        /// Columns, Create and the staged table name in InsertRecord must all agree for this table
        /// as for the other three.
        /// </summary>
        internal const string Create = "create table if not exists session_theme_master_Local (id varchar, sessionsid varchar, session_theme varchar, session_themeToLower varchar, IsSelected integer)";
        private SQLiteConnection database;

        public session_theme_master_Local_DB()
        {
            database = App.GetConnection();
            database.Execute(Create);
        }

        public int GetCount() => database.ExecuteScalar<int>("select count(*) from session_theme_master_Local");

        public void DeleteItem() => database.Execute("delete from session_theme_master_Local");

        public int GetCountByID(string id) => database.ExecuteScalar<int>("select count(*) from session_theme_master_Local where id = ?", id);

        public void InsertRecord(string id) => database.Execute("insert into session_theme_master_Local (" + Columns + ") select " + Columns + " from Dummy_session_theme_master where id = ?", id);

        public void UpdateRecord(string sessionsid, string session_theme, string session_themeToLower, string id) => database.Execute("update session_theme_master_Local set sessionsid = ?, session_theme = ?, session_themeToLower = ? where id = ?", sessionsid, session_theme, session_themeToLower, id);

        public void DeleteItembysessionid(string sessionid) => database.Execute("delete from session_theme_master_Local where sessionsid = ?", sessionid);

        /// <summary>
        /// The session's themes, comma separated.
        /// </summary>
        public string GetSelectedtheme(int sessionid) => database.ExecuteScalar<string>("select group_concat(session_theme, ', ') from session_theme_master_Local where sessionsid = ?", sessionid);

        public void updatealltouncheck() => database.Execute("update session_theme_master_Local set IsSelected = 0");

        public void UpdateAllItems() => database.Execute("update session_theme_master_Local set IsSelected = 0");

        /// <summary>
        /// Draws on the 'Themes' filters; clear first with updatealltouncheck, as for the other
        /// three label tables.
        /// </summary>
        public void UpdateFilters() => database.Execute("update session_theme_master_Local set IsSelected = 1 where session_themeToLower in (select LabelToLower from FilterdataFrom_Web where Type = 'Themes' and Ischecked = 1)");
    }
}
