using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using TelneTo.Models;
using TelneTo.Services;

namespace TelneTo
{
    // Staging ("Dummy") tables. A download fills one of them; the sync then either moves every
    // staged row into the live table (full download, live table emptied just before) or upserts
    // the staged rows by id (incremental download), and empties the staging table afterwards.

    /// <summary>
    /// Staged sessions; Move_session_Main_Data copies them into session_main_Local.
    /// </summary>
    public class Dummy_session_Main_DB
    {
        private SQLiteConnection database;

        public Dummy_session_Main_DB()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_session_main>();
        }

        public int GetCount() => database.Table<Dummy_session_main>().Count();

        public void DeleteItem() => database.DeleteAll<Dummy_session_main>();

        public void SaveItem(Dummy_session_main item) => database.Insert(item);

        public List<Dummy_session_main> GetItems() => database.Table<Dummy_session_main>().ToList();

        public void Move_session_Main_Data()
        {
            database.CreateTable<session_main_Local>();
            database.Execute("insert into session_main_Local (" + session_Main_Local_DB.Columns + ") select " + session_Main_Local_DB.Columns + " from Dummy_session_main");
        }
    }

    /// <summary>
    /// Staged presenters; Move_Presenter_Main_Data copies them into presenter_main_Local.
    /// </summary>
    public class Dummy_presenter_main_Db
    {
        private SQLiteConnection database;

        public Dummy_presenter_main_Db()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_presenter_main>();
        }

        public int GetCount() => database.Table<Dummy_presenter_main>().Count();

        public void DeleteItem() => database.DeleteAll<Dummy_presenter_main>();

        public void SaveItem(Dummy_presenter_main item) => database.Insert(item);

        public List<Dummy_presenter_main> GetItems() => database.Table<Dummy_presenter_main>().ToList();

        public void Move_Presenter_Main_Data()
        {
            database.CreateTable<presenter_main_Local>();
            database.Execute("insert into presenter_main_Local (" + presenter_main_Local_Db.Columns + ") select " + presenter_main_Local_Db.Columns + " from Dummy_presenter_main");
        }
    }

    /// <summary>
    /// Staged exhibitors and sponsors; Move_exhibitors_sponsors_Data copies them into
    /// exhibitors_sponsors_manster_Local.
    /// </summary>
    public class Dummy_exhibitors_sponsors_manster_Db
    {
        private SQLiteConnection database;

        public Dummy_exhibitors_sponsors_manster_Db()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_exhibitors_sponsors_manster>();
        }

        public int GetCount() => database.Table<Dummy_exhibitors_sponsors_manster>().Count();

        public void DeleteItem() => database.DeleteAll<Dummy_exhibitors_sponsors_manster>();

        public void SaveItem(Dummy_exhibitors_sponsors_manster item) => database.Insert(item);

        public List<Dummy_exhibitors_sponsors_manster> GetItems() => database.Table<Dummy_exhibitors_sponsors_manster>().ToList();

        public void Move_exhibitors_sponsors_Data()
        {
            database.CreateTable<exhibitors_sponsors_manster_Local>();
            database.Execute("insert into exhibitors_sponsors_manster_Local (" + exhibitors_sponsors_manster_Local_Db.Columns + ") select " + exhibitors_sponsors_manster_Local_Db.Columns + " from Dummy_exhibitors_sponsors_manster");
        }
    }

    /// <summary>
    /// Staged handouts; Move_material_Handouts_Data copies them into materials_handouts_master_Local.
    /// </summary>
    public class Dummy_materials_handouts_master_DB
    {
        private SQLiteConnection database;

        public Dummy_materials_handouts_master_DB()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_materials_handouts_master>();
        }

        public int GetCount() => database.Table<Dummy_materials_handouts_master>().Count();

        public void DeleteItem() => database.DeleteAll<Dummy_materials_handouts_master>();

        public void SaveItem(Dummy_materials_handouts_master item) => database.Insert(item);

        public List<Dummy_materials_handouts_master> GetItems() => database.Table<Dummy_materials_handouts_master>().ToList();

        public void Move_material_Handouts_Data()
        {
            database.CreateTable<materials_handouts_master_Local>();
            database.Execute("insert into materials_handouts_master_Local (" + materials_handouts_master_Local_DB.Columns + ") select " + materials_handouts_master_Local_DB.Columns + " from Dummy_materials_handouts_master");
        }
    }

    /// <summary>
    /// Staged presenter-session links; Move_Presenter_session_relative_Data copies them into
    /// presenter_session_relativ_Local.
    /// </summary>
    public class Dummy_presenter_session_relativ_DB
    {
        private SQLiteConnection database;

        public Dummy_presenter_session_relativ_DB()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_presenter_session_relativ>();
        }

        public int GetCount() => database.Table<Dummy_presenter_session_relativ>().Count();

        public void DeleteItem() => database.DeleteAll<Dummy_presenter_session_relativ>();

        public void SaveItem(Dummy_presenter_session_relativ item) => database.Insert(item);

        public List<Dummy_presenter_session_relativ> GetItems() => database.Table<Dummy_presenter_session_relativ>().ToList();

        public void Move_Presenter_session_relative_Data()
        {
            database.CreateTable<presenter_session_relativ_Local>();
            database.Execute("insert into presenter_session_relativ_Local (id, sessionid, presenterid) select id, sessionid, presenterid from Dummy_presenter_session_relativ");
        }
    }

    /// <summary>
    /// Staged session topics; Move_Topic_Data copies them into session_topics_master_Local and re-applies the checked filters.
    /// </summary>
    public class Dummy_session_topics_master_DB
    {
        private SQLiteConnection database;

        public Dummy_session_topics_master_DB()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_session_topics_master>();
        }

        public int GetCount() => database.Table<Dummy_session_topics_master>().Count();

        public void DeleteItem() => database.DeleteAll<Dummy_session_topics_master>();

        public Task<int> SaveItem(Dummy_session_topics_master item) => Task.FromResult(database.Insert(item));

        public List<Dummy_session_topics_master> GetItems() => database.Table<Dummy_session_topics_master>().ToList();

        public void Move_Topic_Data()
        {
            database.Execute(session_topics_master_Local_DB.Create);
            database.Execute("insert into session_topics_master_Local (" + session_topics_master_Local_DB.Columns + ") select " + session_topics_master_Local_DB.Columns + " from Dummy_session_topics_master");
            new session_topics_master_Local_DB().UpdateFilters();
        }
    }

    /// <summary>
    /// Staged session types; Move_Type_Data copies them into session_type_master_Local and re-applies the checked filters.
    /// </summary>
    public class Dummy_session_type_master_Db
    {
        private SQLiteConnection database;

        public Dummy_session_type_master_Db()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_session_type_master>();
        }

        public int GetCount() => database.Table<Dummy_session_type_master>().Count();

        public void DeleteItem() => database.DeleteAll<Dummy_session_type_master>();

        public Task<int> SaveItem(Dummy_session_type_master item) => Task.FromResult(database.Insert(item));

        public List<Dummy_session_type_master> GetItems() => database.Table<Dummy_session_type_master>().ToList();

        public void Move_Type_Data()
        {
            database.Execute(session_type_master_Local_DB.Create);
            database.Execute("insert into session_type_master_Local (" + session_type_master_Local_DB.Columns + ") select " + session_type_master_Local_DB.Columns + " from Dummy_session_type_master");
            new session_type_master_Local_DB().UpdateFilters();
        }
    }

    /// <summary>
    /// Staged session audiences; Move_Audinence_Data copies them into session_audience_master_Local and re-applies the checked filters.
    /// </summary>
    public class Dummy_session_audience_master_DB
    {
        private SQLiteConnection database;

        public Dummy_session_audience_master_DB()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_session_audience_master>();
        }

        public int GetCount() => database.Table<Dummy_session_audience_master>().Count();

        public void DeleteItem() => database.DeleteAll<Dummy_session_audience_master>();

        public Task<int> SaveItem(Dummy_session_audience_master item) => Task.FromResult(database.Insert(item));

        public List<Dummy_session_audience_master> GetItems() => database.Table<Dummy_session_audience_master>().ToList();

        public void Move_Audinence_Data()
        {
            database.Execute(session_audience_master_Local_DB.Create);
            database.Execute("insert into session_audience_master_Local (" + session_audience_master_Local_DB.Columns + ") select " + session_audience_master_Local_DB.Columns + " from Dummy_session_audience_master");
            new session_audience_master_Local_DB().UpdateFilters();
        }
    }

    /// <summary>
    /// Staged session themes; Move_Theme_Data copies them into session_theme_master_Local and re-applies the checked filters.
    /// </summary>
    public class Dummy_session_theme_master_DB
    {
        private SQLiteConnection database;

        public Dummy_session_theme_master_DB()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_session_theme_master>();
        }

        public int GetCount() => database.Table<Dummy_session_theme_master>().Count();

        public void DeleteItem() => database.DeleteAll<Dummy_session_theme_master>();

        public Task<int> SaveItem(Dummy_session_theme_master item) => Task.FromResult(database.Insert(item));

        public List<Dummy_session_theme_master> GetItems() => database.Table<Dummy_session_theme_master>().ToList();

        public void Move_Theme_Data()
        {
            database.Execute(session_theme_master_Local_DB.Create);
            database.Execute("insert into session_theme_master_Local (" + session_theme_master_Local_DB.Columns + ") select " + session_theme_master_Local_DB.Columns + " from Dummy_session_theme_master");
            new session_theme_master_Local_DB().UpdateFilters();
        }
    }

    /// <summary>
    /// Staged filter categories; Move_Filter_Data_From_Web replaces FilterdataFrom_Web with them, keeping the ticks of options that stay.
    /// </summary>
    public class Dummy_FilterData
    {
        private SQLiteConnection database;

        public Dummy_FilterData()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_FilterDataFromWeb>();
        }

        public int GetCount() => database.Table<Dummy_FilterDataFromWeb>().Count();

        public void DeleteItem() => database.DeleteAll<Dummy_FilterDataFromWeb>();

        public Task<int> SaveItem(Dummy_FilterDataFromWeb item) => Task.FromResult(database.Insert(item));

        public void Move_Filter_Data_From_Web()
        {
            database.CreateTable<FilterdataFrom_Web>();
            database.Execute("update Dummy_FilterDataFromWeb set Ischecked = 1 where ID in (select ID from FilterdataFrom_Web where Ischecked = 1)");
            database.DeleteAll<FilterdataFrom_Web>();
            database.Execute("insert into FilterdataFrom_Web (ID, EventID, Type, Label, Colour, SortOrder, Ischecked, LabelToLower) select ID, EventID, Type, Label, Colour, SortOrder, Ischecked, LabelToLower from Dummy_FilterDataFromWeb");
        }
    }

    /// <summary>
    /// Staged notifications. Move_Notification_Data copies those not stored yet into the
    /// notification store, so stored ones keep their archive flags;
    /// GetItemsFromNotification hands them to callers that merge them one by one with
    /// master_notification_DB.InsertRecord.
    /// </summary>
    public class Dummymaster_notification
    {
        private SQLiteConnection database;

        public Dummymaster_notification()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_Notification>();
        }

        public int GetCount() => database.Table<Dummy_Notification>().Count();

        public void DeleteItem() => database.DeleteAll<Dummy_Notification>();

        public void SaveItem(Dummy_Notification item) => database.Insert(item);

        public List<Dummy_Notification> GetItemsFromNotification() => database.Table<Dummy_Notification>().ToList();

        public void Move_Notification_Data()
        {
            database.CreateTable<Notification>();
            database.Execute("insert into Notification (" + master_notification_DB.Columns + ", IsFromNotification, archived, previouslyarchived) select " + master_notification_DB.Columns + ", 1, archived, previouslyarchived from Dummy_Notification where id not in (select id from Notification)");
        }
    }

    /// <summary>
    /// Staged "My Schedule" rows of the user; the sync re-adds each one to Myscheduledata.
    /// </summary>
    public class Dummy_Myscheduledata_DB
    {
        private SQLiteConnection database;

        public Dummy_Myscheduledata_DB()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_MyScheduleData>();
        }

        public void DeleteItem() => database.DeleteAll<Dummy_MyScheduleData>();

        public Task<int> SaveItem(Dummy_MyScheduleData item) => Task.FromResult(database.Insert(item));

        /// <summary>
        /// The staged rows, less those of sessions the user changed on the phone and the server
        /// has not been told of yet (their Myscheduledata row stays as the user left it).
        /// </summary>
        public List<Dummy_MyScheduleData> GetItems() => database.Query<Dummy_MyScheduleData>("select * from Dummy_MyScheduleData d where not exists (select 1 from Myscheduledata m where m.sessionid = d.sessionid and m.Eventid = d.Eventid and m.userid = d.userid and m.isSynced = 0)");
    }

    /// <summary>
    /// Staged "My Exhibitors" rows of the user; the sync re-adds each one to Myexhibitordata.
    /// </summary>
    public class Dummy_MyExhibitordata_DB
    {
        private SQLiteConnection database;

        public Dummy_MyExhibitordata_DB()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_MyExhibitorData>();
        }

        public void DeleteItem() => database.DeleteAll<Dummy_MyExhibitorData>();

        public Task<int> SaveItem(Dummy_MyExhibitorData item) => Task.FromResult(database.Insert(item));

        /// <summary>
        /// The staged rows, less those of exhibitors with a change not yet sent, as for the schedule.
        /// </summary>
        public List<Dummy_MyExhibitorData> GetItems() => database.Query<Dummy_MyExhibitorData>("select * from Dummy_MyExhibitorData d where not exists (select 1 from Myexhibitordata m where m.exhibitor_id = d.exhibitor_id and m.Eventid = d.Eventid and m.userid = d.userid and m.isSynced = 0)");
    }

    /// <summary>
    /// Staged contacts shared with a presenter; Move_Presenterconatcts_Data copies them into
    /// Presenterconatcts.
    /// </summary>
    public class Dummy_Presenterconatcts_Data
    {
        private SQLiteConnection database;

        public Dummy_Presenterconatcts_Data()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_Presenterconatcts>();
        }

        public int GetCount(string presenterid) => database.Table<Dummy_Presenterconatcts>().Count(x => x.presenterid == presenterid);

        public void DeleteItem() => database.DeleteAll<Dummy_Presenterconatcts>();

        // The row may be a reply row of mylist.json, a subclass, so the staged type is named.
        public void SaveItem(Dummy_Presenterconatcts item) => database.Insert(item, typeof(Dummy_Presenterconatcts));

        public List<Dummy_Presenterconatcts> GetData(string presenterid) => database.Table<Dummy_Presenterconatcts>().Where(x => x.presenterid == presenterid).ToList();

        public void Move_Presenterconatcts_Data()
        {
            database.CreateTable<Presenterconatcts>();
            database.Execute("insert into Presenterconatcts (name, company, email, phone, comment, presenterid) select name, company, email, phone, comment, presenterid from Dummy_Presenterconatcts");
        }
    }

    /// <summary>
    /// Staged contacts scanned by exhibitor staff; ExhibitorsContactData.Move_Exhibitorconatcts_Data
    /// copies them into the live contact table.
    /// </summary>
    public class Dummy_ExhibitorsContactData
    {
        private SQLiteConnection database;

        public Dummy_ExhibitorsContactData()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_ExhibitorsContact>();
        }

        public int GetCount() => database.Table<Dummy_ExhibitorsContact>().Count();

        public void DeleteItem() => database.DeleteAll<Dummy_ExhibitorsContact>();

        // The row may be a reply row of mylist.json, a subclass, so the staged type is named.
        public void SaveItem(Dummy_ExhibitorsContact item) => database.Insert(item, typeof(Dummy_ExhibitorsContact));

        public List<Dummy_ExhibitorsContact> GetItems() => database.Table<Dummy_ExhibitorsContact>().ToList();
    }

    /// <summary>
    /// Staged theme rows; only created, nothing reads or writes it yet.
    /// </summary>
    public class Dummy_ThemeData_Local_DB
    {
        private SQLiteConnection database;

        public Dummy_ThemeData_Local_DB()
        {
            database = App.GetConnection();
            database.CreateTable<Dummy_ThemeData_Local>();
        }
    }
}
