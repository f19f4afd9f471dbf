using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using TelneTo.Models;

namespace TelneTo
{
    /// <summary>
    /// Contacts scanned by exhibitor staff (rows ExhibitorsContact). local_id is the row's own key;
    /// id is the server's id, "" or "0" until the server has the contact. issynched 0 marks a
    /// contact or comment the server has not confirmed yet; created_at is the Unix time of the
    /// last change.
    /// </summary>
    public class ExhibitorsContactData
    {
        private const string Columns = "id, Eventid, Exhibitorid, user_id, name, company, email, phone, comment, staff_name, created_at, Date, issynched";
        private SQLiteConnection database;

        public ExhibitorsContactData()
        {
            database = App.GetConnection();
            database.CreateTable<ExhibitorsContact>();
        }

        /// <summary>
        /// Stores a contact and returns its local_id.
        /// </summary>
        public int insertintoExhibitorsContact(string Eventid, string user_id, string name, string company, string email, string phone, string comment, string Exhibitorid, string id, int issynched, DateTime Date, long created_at, string staff_name)
        {
            var contact = new ExhibitorsContact
            {
                Eventid = Eventid, user_id = user_id, name = name, company = company, email = email, phone = phone, comment = comment, Exhibitorid = Exhibitorid, id = id,
                issynched = issynched, Date = Date, created_at = created_at, staff_name = staff_name
            };
            database.Insert(contact);
            return contact.local_id;
        }

        public int GetCount(string Exhibitorid) => database.Table<ExhibitorsContact>().Count(x => x.Exhibitorid == Exhibitorid);

        /// <summary>
        /// The exhibitor's contacts for the event, latest first.
        /// </summary>
        public List<ExhibitorsContact> GetData(string Exhibitorid, string Eventid) => database.Query<ExhibitorsContact>("select * from ExhibitorsContact where Exhibitorid = ? and Eventid = ? order by created_at desc", Exhibitorid, Eventid);

        public List<ExhibitorsContact> GetDataNotSynched() => database.Table<ExhibitorsContact>().Where(x => x.issynched == 0).ToList();

        public int GetCountByuseridandid(string Exhibitorid, string user_id, string id) => database.Table<ExhibitorsContact>().Count(x => x.Exhibitorid == Exhibitorid && x.user_id == user_id && x.id == id);

        /// <summary>
        /// The server accepted the contact stored under local_id and gave it the id.
        /// </summary>
        public void updateRecordIsSynched(string id, int local_id, string staff_name) => database.Execute("update ExhibitorsContact set id = ?, staff_name = ?, issynched = 1 where local_id = ?", id, staff_name, local_id);

        /// <summary>
        /// Overwrites the stored copy of a contact downloaded from the server.
        /// </summary>
        public void updateRecordIsSynched(string Eventid, string user_id, string name, string company, string email, string phone, string comment, string Exhibitorid, string id, string staff_name)
        {
            database.Execute("update ExhibitorsContact set Eventid = ?, name = ?, company = ?, email = ?, phone = ?, comment = ?, staff_name = ?, issynched = 1 where Exhibitorid = ? and user_id = ? and id = ?",
                Eventid, name, company, email, phone, comment, staff_name, Exhibitorid, user_id, id);
        }

        public void updaterecordandsetsynched(string id) => database.Execute("update ExhibitorsContact set issynched = 1 where id = ?", id);

        public void DeleteItem(string Exhibitorid) => database.Execute("delete from ExhibitorsContact where Exhibitorid = ?", Exhibitorid);

        /// <summary>
        /// Copies the staged contacts (Dummy_ExhibitorsContact) in.
        /// </summary>
        public void Move_Exhibitorconatcts_Data()
        {
            database.CreateTable<Dummy_ExhibitorsContact>();
            database.Execute("insert into ExhibitorsContact (" + Columns + ") select " + Columns + " from Dummy_ExhibitorsContact");
        }

        /// <summary>
        /// The staff name recorded on the contact with the server id.
        /// </summary>
        public string getexhibitorNameByID(string id) => database.ExecuteScalar<string>("select staff_name from ExhibitorsContact where id = ?", id);

        public string getexhibitorName_local(string local_id) => database.ExecuteScalar<string>("select staff_name from ExhibitorsContact where local_id = ?", local_id);

        public long Getdatestamp(string id) => database.ExecuteScalar<long>("select created_at from ExhibitorsContact where id = ?", id);

        public long Getdatestampfromlocalid(string local_id) => database.ExecuteScalar<long>("select created_at from ExhibitorsContact where local_id = ?", local_id);

        /// <summary>
        /// A comment change the server confirmed.
        /// </summary>
        public void Updatecommentagainstid(string id, string comment, long created_at, string staff_name) => database.Execute("update ExhibitorsContact set comment = ?, created_at = ?, staff_name = ?, issynched = 1 where id = ?", comment, created_at, staff_name, id);

        /// <summary>
        /// A comment change the server has not confirmed yet.
        /// </summary>
        public void Updatecommentagainstid_1(string id, string comment, long created_at, string staff_name) => database.Execute("update ExhibitorsContact set comment = ?, created_at = ?, staff_name = ?, issynched = 0 where id = ?", comment, created_at, staff_name, id);

        /// <summary>
        /// A comment on a contact that now has the server id.
        /// </summary>
        public void UpdatecommentlocalID(int local_id, string comment, string id, long created_at, string staff_name) => database.Execute("update ExhibitorsContact set comment = ?, id = ?, created_at = ?, staff_name = ?, issynched = 1 where local_id = ?", comment, id, created_at, staff_name, local_id);

        public void UpdatecommentagainstLocal_id(int local_id, string comment, long created_at, string staff_name) => database.Execute("update ExhibitorsContact set comment = ?, created_at = ?, staff_name = ?, issynched = 0 where local_id = ?", comment, created_at, staff_name, local_id);
    }

    /// <summary>
    /// Contacts attendees shared with a presenter (rows Presenterconatcts).
    /// </summary>
    public class PresenterconatctsData
    {
        private SQLiteConnection database;

        public PresenterconatctsData()
        {
            database = App.GetConnection();
            database.CreateTable<Presenterconatcts>();
        }

        public void Insert_Item(string name, string presenterid, string company, string email, string phone, string comment)
        {
            database.Insert(new Presenterconatcts { name = name, presenterid = presenterid, company = company, email = email, phone = phone, comment = comment });
        }

        public List<Presenterconatcts> GetData(string presenterid) => database.Table<Presenterconatcts>().Where(x => x.presenterid == presenterid).ToList();

        public int GetCount(string presenterid) => database.Table<Presenterconatcts>().Count(x => x.presenterid == presenterid);

        public void DeleteItem(string presenterid) => database.Execute("delete from Presenterconatcts where presenterid = ?", presenterid);
    }

    /// <summary>
    /// Outbox of "share my info" requests to a session's presenters (rows ShareMyInfoModel);
    /// isSynced 0 until the server accepted the share.
    /// </summary>
    public class ShareMyInfoData
    {
        private SQLiteConnection database;

        public ShareMyInfoData()
        {
            database = App.GetConnection();
            database.CreateTable<ShareMyInfoModel>();
        }

        public void insertintosharemyinfo(string Eventid, string Exhibitorid, string Userid, string presenterid, string sessionid, string exhibitorname, int isSynced, string Comment)
        {
            database.Insert(new ShareMyInfoModel { Eventid = Eventid, Exhibitorid = Exhibitorid, Userid = Userid, presenterid = presenterid, sessionid = sessionid, isSynced = isSynced, Comment = Comment });
        }

        public int GetCountBysessionAndUserid(string Userid, string sessionid) => database.Table<ShareMyInfoModel>().Count(x => x.Userid == Userid && x.sessionid == sessionid);

        public int GetCountByExhibitorID(string Exhibitorid) => database.Table<ShareMyInfoModel>().Count(x => x.Exhibitorid == Exhibitorid);

        public List<ShareMyInfoModel> GetItemsForSynch() => database.Table<ShareMyInfoModel>().Where(x => x.isSynced == 0).ToList();

        public void UpdatePresenterItem(string Eventid, string Userid, string presenterid) => database.Execute("update ShareMyInfoModel set isSynced = 1 where Eventid = ? and Userid = ? and presenterid = ?", Eventid, Userid, presenterid);
    }
}
