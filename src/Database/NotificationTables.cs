using System.Collections.Generic;
using System.Linq;
using SQLite;
using TelneTo.Models;

namespace TelneTo
{
    /// <summary>
    /// The user's notifications (rows Notification). archived hides a row from the active list;
    /// previouslyarchived remembers that the user archived it, so ReArchive can restore the flag
    /// after a sync re-inserted the row. Every row here counts as a notification
    /// (IsFromNotification = 1), as opposed to the session-full alerts of
    /// SessionFullNotificationData.
    /// </summary>
    public class master_notification_DB
    {
        internal const string Columns = "id, sessionID, title, description, status, start, \"end\", start_utc, end_utc, IsfiredNotification, userid, urgent, sent_from, location, type, color, Isnew";
        // A notification is listed once its start time has come, measured on the server datestamp
        // (Unix seconds); with no datestamp yet, or no start time, a notification is listed.
        private const string Started = " and (cast(? as integer) <= 0 or ifnull(cast(strftime('%s', start_utc) as integer), 0) <= cast(? as integer)) order by start_utc desc";
        private SQLiteConnection database;

        public master_notification_DB()
        {
            database = App.GetConnection();
            database.CreateTable<Notification>();
            database.CreateTable<SessionFullNotification>();
        }

        public void SaveItem(Notification item) => database.Insert(item);

        public int GetCountByID(string id) => database.Table<Notification>().Count(x => x.id == id);

        public int GetIsarchived(string id) => database.ExecuteScalar<int>("select archived from Notification where id = ?", id);

        public int GetIsPrearchived(string id) => database.ExecuteScalar<int>("select previouslyarchived from Notification where id = ?", id);

        public void DeleteRecordByID(string id) => database.Execute("delete from Notification where id = ?", id);

        /// <summary>
        /// Copies the staged notification id (Dummy_Notification) in, with the given archive flags.
        /// </summary>
        public void InsertRecord(string id, int archived, int previouslyarchived)
        {
            database.CreateTable<Dummy_Notification>();
            database.Execute("insert into Notification (" + Columns + ", IsFromNotification, archived, previouslyarchived) select " + Columns + ", 1, ?, ? from Dummy_Notification where id = ?", archived, previouslyarchived, id);
        }

        public void InsertRecordAppCS(string id, string title, string description, string start, string end, int IsFromNotification, int sessionID, string status, string userid, int IsfiredNotification, int archived, int previouslyarchived, string urgent, string sent_from, string location, string type, string start_utc, string end_utc)
        {
            database.Insert(new Notification
            {
                id = id, title = title, description = description, start = start, end = end, IsFromNotification = IsFromNotification, sessionID = sessionID, status = status, userid = userid,
                IsfiredNotification = IsfiredNotification, archived = archived, previouslyarchived = previouslyarchived, urgent = urgent, sent_from = sent_from, location = location, type = type, start_utc = start_utc, end_utc = end_utc
            });
        }

        public string getdescription(string id) => database.ExecuteScalar<string>("select description from Notification where id = ?", id);

        public string gettype(string id) => database.ExecuteScalar<string>("select type from Notification where id = ?", id);

        public Notification getnotification(string id) => database.Table<Notification>().FirstOrDefault(x => x.id == id);

        /// <summary>
        /// Active notifications of the user ("exhibitor" for organisation logins) and those sent to
        /// everyone (no userid), with the user's session-full alerts, newest first.
        /// </summary>
        public List<Notification> GetItemsForHome(string datestamp, string userid) => WithAlerts(database.Query<Notification>("select * from Notification where archived = 0 and (userid = ? or ifnull(userid, '') = '')" + Started, userid, datestamp, datestamp), 0, userid);

        public List<Notification> GetItemsForHomeArchived(string datestamp, string userid) => WithAlerts(database.Query<Notification>("select * from Notification where archived = 1 and (userid = ? or ifnull(userid, '') = '')" + Started, userid, datestamp, datestamp), 1, userid);

        // The session-full alerts (IsFromNotification 0) are listed at once: their start time is the session's.
        private List<Notification> WithAlerts(List<Notification> rows, int archived, string userid) => rows.Concat(database.Query<Notification>("select * from SessionFullNotification where archived = ? and (userid = ? or ifnull(userid, '') = '')", archived, userid)).OrderByDescending(n => n.start_utc, System.StringComparer.Ordinal).ToList();

        public List<Notification> GetItemsForHomeTest() => database.Table<Notification>().ToList();

        public void uprecordisarchived(string id) => database.Execute("update Notification set archived = 1, previouslyarchived = 1 where id = ?", id);

        public void uprecordisarchivedReArchive() => database.Execute("update Notification set archived = 1 where previouslyarchived = 1");
    }

    /// <summary>
    /// Session-full alerts (rows SessionFullNotification, type "3"), archived like notifications.
    /// </summary>
    public class SessionFullNotificationData
    {
        private SQLiteConnection database;

        public SessionFullNotificationData()
        {
            database = App.GetConnection();
            database.CreateTable<SessionFullNotification>();
        }

        public void SaveItem(SessionFullNotification item) => database.Insert(item);

        public void DeleteItem() => database.DeleteAll<SessionFullNotification>();

        public int GetCountByID(string id) => database.Table<SessionFullNotification>().Count(x => x.id == id);

        public List<SessionFullNotification> getAllItem() => database.Table<SessionFullNotification>().ToList();

        public string getdescription(string id) => database.ExecuteScalar<string>("select description from SessionFullNotification where id = ?", id);

        public void updateRecordIsArchived(string id) => database.Execute("update SessionFullNotification set archived = 1, previouslyarchived = 1 where id = ?", id);

        public void uprecordisarchivedReArchive() => database.Execute("update SessionFullNotification set archived = 1 where previouslyarchived = 1");
    }
}
