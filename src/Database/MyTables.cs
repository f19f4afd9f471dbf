using System.Collections.Generic;
using System.Linq;
using SQLite;
using TelneTo.Models;
using TelneTo.Services;

namespace TelneTo
{
    /// <summary>
    /// The sessions a user put on "My Schedule" (rows Myscheduledata). A row with AddTo 1 is on the
    /// schedule; an offline removal keeps the row with AddTo 0 and removeFrom 1 until the server is
    /// told. isSynced 0 marks a change the server has not seen yet.
    /// </summary>
    public class Myscheduledata_Local_DB
    {
        private SQLiteConnection database;

        public Myscheduledata_Local_DB()
        {
            database = App.GetConnection();
            database.CreateTable<Myscheduledata>();
        }

        public int GetCount() => database.Table<Myscheduledata>().Count();

        /// <summary>
        /// 1 when the session is on the user's schedule, else 0.
        /// </summary>
        public int GetCount(int sessionid, string Eventid, string userid) => database.Table<Myscheduledata>().Count(x => x.sessionid == sessionid && x.Eventid == Eventid && x.userid == userid && x.AddTo == 1);

        /// <summary>
        /// Adds the session, replacing any earlier row of the same session, event and user.
        /// </summary>
        public void insertintomyschedule(int sessionid, int AddTo, int removeFrom, int isSynced, string Eventid, string userid)
        {
            removefrommyschedule(sessionid, Eventid, userid);
            database.Insert(new Myscheduledata { sessionid = sessionid, AddTo = AddTo, removeFrom = removeFrom, isSynced = isSynced, Eventid = Eventid, userid = userid });
        }

        public void removefrommyschedule(int sessionid, string Eventid, string userid) => database.Execute("delete from Myscheduledata where sessionid = ? and Eventid = ? and userid = ?", sessionid, Eventid, userid);

        public void UpdateRecordToDelete(int sessionid, int AddTo, int removeFrom, int isSynced, string Eventid, string userid)
        {
            database.Execute("update Myscheduledata set AddTo = ?, removeFrom = ?, isSynced = ? where sessionid = ? and Eventid = ? and userid = ?", AddTo, removeFrom, isSynced, sessionid, Eventid, userid);
        }

        public List<Myscheduledata> GetAddDataforSync() => database.Table<Myscheduledata>().Where(x => x.isSynced == 0).ToList();

        public void UpdateRecordAddedSynched(int sessionid, string Eventid, string userid) => database.Execute("update Myscheduledata set isSynced = 1 where sessionid = ? and Eventid = ? and userid = ?", sessionid, Eventid, userid);

        /// <summary>
        /// Clears the rows the server knows before its list is written back; changes not yet sent
        /// stay for the upload.
        /// </summary>
        public void DeleteItem() => database.Execute("delete from Myscheduledata where isSynced = 1");

        /// <summary>
        /// The user's scheduled sessions in time order.
        /// </summary>
        public List<EventData> GetMyScheduleData(string userid)
        {
            database.CreateTable<session_main_Local>();
            return database.Query<EventData>("select s.* from session_main_Local s join Myscheduledata m on m.sessionid = s.sessionid where m.userid = ? and m.AddTo = 1 order by s.start_full", userid);
        }
    }

    /// <summary>
    /// The exhibitors a user put on "My Exhibitors" (rows Myexhibitordata), kept like
    /// Myscheduledata.
    /// </summary>
    public class Myexhibitordata_Local_DB
    {
        private SQLiteConnection database;

        public Myexhibitordata_Local_DB()
        {
            database = App.GetConnection();
            database.CreateTable<Myexhibitordata>();
        }

        public int GetCount(string exhibitor_id, string Eventid, string userid) => database.Table<Myexhibitordata>().Count(x => x.exhibitor_id == exhibitor_id && x.Eventid == Eventid && x.userid == userid && x.AddTo == 1);

        /// <summary>
        /// Number of exhibitors on the user's list.
        /// </summary>
        public int GetCountById(string Eventid, string userid) => database.Table<Myexhibitordata>().Count(x => x.Eventid == Eventid && x.userid == userid && x.AddTo == 1);

        public void insertintomyexhibitor(string exhibitor_id, int AddTo, int removeFrom, int isSynced, string Eventid, string userid)
        {
            removefrommyexhibitor(exhibitor_id, Eventid, userid);
            database.Insert(new Myexhibitordata { exhibitor_id = exhibitor_id, AddTo = AddTo, removeFrom = removeFrom, isSynced = isSynced, Eventid = Eventid, userid = userid });
        }

        public void removefrommyexhibitor(string exhibitor_id, string Eventid, string userid) => database.Execute("delete from Myexhibitordata where exhibitor_id = ? and Eventid = ? and userid = ?", exhibitor_id, Eventid, userid);

        public void UpdateRecordToDelete(string exhibitor_id, int AddTo, int removeFrom, int isSynced, string Eventid, string userid)
        {
            database.Execute("update Myexhibitordata set AddTo = ?, removeFrom = ?, isSynced = ? where exhibitor_id = ? and Eventid = ? and userid = ?", AddTo, removeFrom, isSynced, exhibitor_id, Eventid, userid);
        }

        public List<Myexhibitordata> GetAddDataforSync() => database.Table<Myexhibitordata>().Where(x => x.isSynced == 0).ToList();

        public void UpdateRecordAddedSynched(string exhibitor_id, string Eventid, string userid) => database.Execute("update Myexhibitordata set isSynced = 1 where exhibitor_id = ? and Eventid = ? and userid = ?", exhibitor_id, Eventid, userid);

        /// <summary>
        /// Clears the rows the server knows before its list is written back; changes not yet sent
        /// stay for the upload (the start-up sync downloads this list before it uploads).
        /// </summary>
        public void DeleteItem() => database.Execute("delete from Myexhibitordata where isSynced = 1");

        /// <summary>
        /// The exhibitors on the user's list, in the exhibitor list's order.
        /// </summary>
        public List<exhibitors_sponsors_manster_Local> GetData(string userid, string Eventid)
        {
            database.CreateTable<exhibitors_sponsors_manster_Local>();
            return database.Query<exhibitors_sponsors_manster_Local>("select e.* from exhibitors_sponsors_manster_Local e join Myexhibitordata m on m.exhibitor_id = e.id where m.userid = ? and m.Eventid = ? and m.AddTo = 1 order by e.rowid", userid, Eventid);
        }
    }
}
