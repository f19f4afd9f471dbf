using System.Threading.Tasks;
using Newtonsoft.Json;
using SQLite;

namespace TelneTo.Models.Dummytablesmodel
{
    // Static writers used by the list downloads of WebControl.cs. Each downloaded row extends the
    // row class of a staging ("Dummy") table and is stored there (Insert with that class's
    // mapping); the sync then moves or merges the staging table into the live one. The staging
    // rows carry no event id, since the database holds a single event, so "by event" deletes
    // empty the whole staging table.

    /// <summary>
    /// Sessions: the staging table Dummy_session_main, the list of full sessions
    /// (Session_Full_List) and the session-full alerts (SessionFullNotification).
    /// </summary>
    public static class DacSessionFullList
    {
        public static void Droptable()
        {
            App.GetConnection().DropTable<Dummy_session_main>();
            App.GetConnection().CreateTable<Dummy_session_main>();
        }

        public static Task InsertsessionSessionFullListData_synch(Dummy_sessionFullList_main item)
        {
            Staging().Insert(item, typeof(Dummy_session_main));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Stages a changed session, replacing an earlier staged copy of it.
        /// </summary>
        public static Task InsertsessionSessionFullListData_Updatedbyone_synch(Dummy_sessionFullList_main item)
        {
            Staging().Execute("delete from Dummy_session_main where sessionid = ?", item.sessionid);
            return InsertsessionSessionFullListData_synch(item);
        }

        public static void DeleteSessionFullListTableData() => FullList().DeleteAll<Session_Full_List>();

        /// <summary>
        /// Stores a session of the full list as full (Session_Full_List, read by the session pages).
        /// </summary>
        public static void InsertFullsessionListData(Dummy_sessionFullList_main item) => FullList().Insert(new Session_Full_List { sessionid = item.sessionid });

        public static Task DeleteSessionFullNotificationData()
        {
            Alerts().DeleteAll<SessionFullNotification>();
            return Task.CompletedTask;
        }

        public static Task InsertFullNotificationsessionListData(SessionmodelForDB item)
        {
            Alerts().Insert(item, typeof(SessionFullNotification));
            return Task.CompletedTask;
        }

        private static SQLiteConnection Staging()
        {
            App.GetConnection().CreateTable<Dummy_session_main>();
            return App.GetConnection();
        }

        private static SQLiteConnection FullList()
        {
            App.GetConnection().CreateTable<Session_Full_List>();
            return App.GetConnection();
        }

        private static SQLiteConnection Alerts()
        {
            App.GetConnection().CreateTable<SessionFullNotification>();
            return App.GetConnection();
        }
    }

    /// <summary>
    /// Presenters, staged in Dummy_presenter_main.
    /// </summary>
    public static class DacPresenter_Sessionmain
    {
        public static void Droptable()
        {
            App.GetConnection().DropTable<global::TelneTo.Dummy_presenter_main>();
            App.GetConnection().CreateTable<global::TelneTo.Dummy_presenter_main>();
        }

        public static Task DeSession_presenter_main_RowByEveID(string EventId)
        {
            Staging().DeleteAll<global::TelneTo.Dummy_presenter_main>();
            return Task.CompletedTask;
        }

        public static void InsertpresenterSessionFullListData(DummyTablesmodel.Dummy_presenter_main item) => Staging().Insert(item, typeof(global::TelneTo.Dummy_presenter_main));

        public static void InsertpresenterSessionFullListData_Updated_sync(DummyTablesmodel.Dummy_presenter_main item)
        {
            Staging().Execute("delete from Dummy_presenter_main where id = ?", item.id);
            InsertpresenterSessionFullListData(item);
        }

        private static SQLiteConnection Staging()
        {
            App.GetConnection().CreateTable<global::TelneTo.Dummy_presenter_main>();
            return App.GetConnection();
        }
    }

    /// <summary>
    /// Presenter-session links, staged in Dummy_presenter_session_relativ.
    /// </summary>
    public static class DacPresenter_session_relation
    {
        public static void Droptable()
        {
            App.GetConnection().DropTable<Dummy_presenter_session_relativ>();
            App.GetConnection().CreateTable<Dummy_presenter_session_relativ>();
        }

        public static Task InsertpresenterSessionFullListData_synch(Dummy_presenter_session_relations item)
        {
            Staging().Insert(item, typeof(Dummy_presenter_session_relativ));
            return Task.CompletedTask;
        }

        public static Task InsertpresenterSessionFullListData_Updatedbyone_synch(Dummy_presenter_session_relations item)
        {
            Staging().Execute("delete from Dummy_presenter_session_relativ where id = ?", item.id);
            return InsertpresenterSessionFullListData_synch(item);
        }

        private static SQLiteConnection Staging()
        {
            App.GetConnection().CreateTable<Dummy_presenter_session_relativ>();
            return App.GetConnection();
        }
    }

    /// <summary>
    /// Which presenter/session surveys the event runs (table OverAllSurvey: SurveyFor "presenter"
    /// or "session", IsSurvey "Yes"/"No").
    /// </summary>
    public static class DacOverAllSurvey
    {
        public static Task<bool> CheckpresentersessionSurvey(string IsSurvey) => Task.FromResult(Table().ExecuteScalar<int>("select count(*) from OverAllSurvey where IsSurvey = ?", IsSurvey) > 0);

        public static void DeleteTableData() => Table().Execute("delete from OverAllSurvey");

        public static void DeleteSessionTableData() => Table().Execute("delete from OverAllSurvey where SurveyFor = 'session'");

        private static SQLiteConnection Table()
        {
            App.GetConnection().Execute("create table if not exists OverAllSurvey (SurveyFor varchar, IsSurvey varchar)");
            return App.GetConnection();
        }
    }

    /// <summary>
    /// The label tables (topics, types, audiences, themes), exhibitors and handouts, staged in
    /// their Dummy_ tables, and the event highlights. Labels are stored with their lower-case
    /// form, which the filters match on.
    /// </summary>
    public static class DacCommonMaster
    {
        public static Task Deletesession_topics_master_LocalRowbyEveID(string EventId) => Clear<Dummy_session_topics_master>();

        public static Task DeleteSession_Types_MasterRowByEveID(string EventId) => Clear<Dummy_session_type_master>();

        public static Task DeSession_audience_MasterRowByEveID(string EventId) => Clear<Dummy_session_audience_master>();

        /// <summary>
        /// Empties the staged themes and the highlights, which are downloaded together.
        /// </summary>
        public static Task DeSession_theme_MasterRowByEveID(string EventId)
        {
            Highlights().Execute("delete from Highlights");
            return Clear<Dummy_session_theme_master>();
        }

        public static Task DeSession_Exhibitors_MasterRowByEveID(string EventId) => Clear<Dummy_exhibitors_sponsors_manster>();

        public static Task DeSession_Materials_Handout_MasterRowByEveID(string EventId) => Clear<Dummy_materials_handouts_master>();

        public static void Insertsession_topics_master_Local(DummyTablesmodel.Dummy_session_topics_common_local item)
        {
            item.session_themeToLower = item.session_theme?.ToLower();
            Table<Dummy_session_topics_master>().Insert(item, typeof(Dummy_session_topics_master));
        }

        public static void InsertSession_Types_MasterLocal(DummyTablesmodel.Dummy_session_types_common_local item)
        {
            item.session_themeToLower = item.session_theme?.ToLower();
            Table<Dummy_session_type_master>().Insert(item, typeof(Dummy_session_type_master));
        }

        public static void InsertSession_audience_MasterLocal(DummyTablesmodel.Dummy_session_audience_common_local item)
        {
            item.session_themeToLower = item.session_theme?.ToLower();
            Table<Dummy_session_audience_master>().Insert(item, typeof(Dummy_session_audience_master));
        }

        public static void InsertSession_Theme_MasterLocal(Dummy_session_thememaster item)
        {
            item.session_themeToLower = item.session_theme?.ToLower();
            Table<Dummy_session_theme_master>().Insert(item, typeof(Dummy_session_theme_master));
        }

        public static void InsertSession_exhibitors_MasterLocal(DummyTablesmodel.Dummy_Exhibitor_common_local item) => Table<Dummy_exhibitors_sponsors_manster>().Insert(item, typeof(Dummy_exhibitors_sponsors_manster));

        public static Task InsertSession_Materials_Handout_MasterLocal(Dummy_session_materialshandout_main item)
        {
            Table<Dummy_materials_handouts_master>().Insert(item, typeof(Dummy_materials_handouts_master));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Stages a changed handout, replacing an earlier staged copy of it.
        /// </summary>
        public static Task InsertSession_Materials_Handout_MasterLocal_Updated(Dummy_session_materialshandout_main item)
        {
            Table<Dummy_materials_handouts_master>().Execute("delete from Dummy_materials_handouts_master where doc_id = ?", item.doc_id);
            return InsertSession_Materials_Handout_MasterLocal(item);
        }

        /// <summary>
        /// Keeps a highlight as the JSON of its row.
        /// </summary>
        public static void InsertSession_Highlits_MasterLocal(Dummy_Highlits_main_title_tableonlymodel item) => Highlights().Execute("insert into Highlights (Data) values (?)", JsonConvert.SerializeObject(item));

        private static SQLiteConnection Table<T>()
        {
            App.GetConnection().CreateTable<T>();
            return App.GetConnection();
        }

        private static Task Clear<T>()
        {
            Table<T>().DeleteAll<T>();
            return Task.CompletedTask;
        }

        private static SQLiteConnection Highlights()
        {
            App.GetConnection().Execute("create table if not exists Highlights (Data varchar)");
            return App.GetConnection();
        }
    }

    /// <summary>
    /// The user's schedule as the server has it, staged in Dummy_MyScheduleData.
    /// </summary>
    public static class DacUser_session_schedule
    {
        public static Task Insertuser_session_schedule_OnlytablelOneTimeSync(Dummy_user_schedule_regs item)
        {
            App.GetConnection().CreateTable<Dummy_MyScheduleData>();
            App.GetConnection().Insert(item, typeof(Dummy_MyScheduleData));
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The user's exhibitor list as the server has it, staged in Dummy_MyExhibitorData.
    /// </summary>
    public static class DacUser_my_exhibitors
    {
        public static Task Insertuser_my_exhibitor_OnlytablelOneTimeSync(Dummy_MyExhibitorsmodel item)
        {
            App.GetConnection().CreateTable<Dummy_MyExhibitorData>();
            App.GetConnection().Insert(item, typeof(Dummy_MyExhibitorData));
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Notifications, staged in Dummy_Notification for master_notification_DB to take over.
    /// </summary>
    public static class DacNotificationdataBaseforNotifiction
    {
        public static void DeleteNotificationTableData(string EventId) => Staging().DeleteAll<Dummy_Notification>();

        public static void DeleteNotificationTableData_WelcomeMessage(string EventId) => Staging().DeleteAll<Dummy_Notification>();

        /// <summary>
        /// Drops the staging table; CreateTabl_Notification creates it again, empty. The name is
        /// the server table the rows come from.
        /// </summary>
        public static void Droptable_Notification(string table) => App.GetConnection().DropTable<Dummy_Notification>();

        public static void CreateTabl_Notification(string table) => App.GetConnection().CreateTable<Dummy_Notification>();

        public static Task<int> InserNotificationData(Dummy_Notification item) => Task.FromResult(Staging().Insert(item, typeof(Dummy_Notification)));

        public static int Inserteventfile308_notification_wel_me(Notificationmodel_addwelcome_Updated_Date item) => Staging().Insert(item, typeof(Dummy_Notification));

        private static SQLiteConnection Staging()
        {
            App.GetConnection().CreateTable<Dummy_Notification>();
            return App.GetConnection();
        }
    }

    /// <summary>
    /// The event's close notice, in the DisplayMessage_Data table (DisplayMessageModel rows).
    /// </summary>
    public static class DacDisplaymessage
    {
        public static void DeleteDisplaymessage(string EventId) => Table().Execute("delete from DisplayMessageModel where event_id = ?", EventId);

        public static int InsertDisplaymessage(DummyTablesmodel.Dummy_Event_messages item) => Table().Insert(item, typeof(DisplayMessageModel));

        private static SQLiteConnection Table()
        {
            App.GetConnection().CreateTable<DisplayMessageModel>();
            return App.GetConnection();
        }
    }

    /// <summary>
    /// The theme row, in the ThemeData table (ThemeDataLOCAL rows).
    /// </summary>
    public static class DacThemeDatasTable
    {
        public static void InsertThemeDataLOCAL(ThemeDataLOCAL item) => Table().Insert(item);

        /// <summary>
        /// Replaces the theme with the downloaded one, keeping the paths of the logos already
        /// saved on the device.
        /// </summary>
        public static Task UpdateThemeDataForOneTimeSync(ThemeDataLOCAL item)
        {
            var stored = Table().Table<ThemeDataLOCAL>().FirstOrDefault();
            if (stored != null)
            {
                item.ThumbnailFilePath = stored.ThumbnailFilePath;
                item.LogoImage_for_Android = stored.LogoImage_for_Android;
            }
            Table().DeleteAll<ThemeDataLOCAL>();
            Table().Insert(item);
            return Task.CompletedTask;
        }

        private static SQLiteConnection Table()
        {
            App.GetConnection().CreateTable<ThemeDataLOCAL>();
            return App.GetConnection();
        }
    }

    /// <summary>
    /// The event's session hosts, kept as the JSON of each row (table Hostlogin).
    /// </summary>
    public static class DacHost
    {
        public static void DeleteHostTableData() => Table().Execute("delete from Hostlogin");

        public static void InserHostData(Globaldata.Hostlogin item) => Table().Execute("insert into Hostlogin (Data) values (?)", JsonConvert.SerializeObject(item));

        private static SQLiteConnection Table()
        {
            App.GetConnection().Execute("create table if not exists Hostlogin (Data varchar)");
            return App.GetConnection();
        }
    }

    /// <summary>
    /// Follow-up of the exhibitor list download. The downloaded exhibitor rows already carry the
    /// profile fields (name, description, link, image, booths), so there is nothing more to fetch.
    /// </summary>
    public class Exhibitors_profile
    {
        public Task Sync_get_exhibitors() => Task.CompletedTask;
    }
}
