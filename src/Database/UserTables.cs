using System.Collections.Generic;
using System.Linq;
using SQLite;
using TelneTo.Models;

namespace TelneTo
{
    /// <summary>
    /// Sync state of each downloaded table (table SyncTableForDownload, one row per key such as
    /// "sessionMain_Dummy" or "Session_Main_Del"). IsSync 1 means the table was downloaded and
    /// Datestamp holds the server datestamp of that download, the "since" value of the next
    /// incremental download; IsSync 0 with an empty Datestamp asks for a full download.
    /// </summary>
    public class SyncTableForDownload
    {
        private SQLiteConnection database;

        public SyncTableForDownload()
        {
            database = App.GetConnection();
            database.Execute("create table if not exists SyncTableForDownload (TableName varchar, IsSync integer, Datestamp varchar)");
        }

        public int GetCount() => database.ExecuteScalar<int>("select count(*) from SyncTableForDownload");

        public void InsertData(string TableName, int IsSync, string Datestamp) => database.Execute("insert into SyncTableForDownload (TableName, IsSync, Datestamp) values (?, ?, ?)", TableName, IsSync, Datestamp);

        public int GetCountByTableIsNotSync(string TableName) => database.ExecuteScalar<int>("select count(*) from SyncTableForDownload where TableName = ? and IsSync = 0", TableName);

        public void UpdateDataToSync(string TableName, string Datestamp) => database.Execute("update SyncTableForDownload set IsSync = 1, Datestamp = ? where TableName = ?", Datestamp, TableName);

        public void UpdateDataToNotSync(string TableName, string Datestamp) => database.Execute("update SyncTableForDownload set IsSync = 0, Datestamp = ? where TableName = ?", Datestamp, TableName);

        /// <summary>
        /// The stored datestamp of the key; "" when it was never synced.
        /// </summary>
        public string GateTimeStampLastSynched(string TableName) => database.ExecuteScalar<string>("select Datestamp from SyncTableForDownload where TableName = ?", TableName) ?? "";

        public void updatesessionFull(string TableName, string Datestamp) => database.Execute("update SyncTableForDownload set Datestamp = ? where TableName = ?", Datestamp, TableName);

        public void Delete_Item_ByTableName(string TableName) => database.Execute("delete from SyncTableForDownload where TableName = ?", TableName);
    }

    /// <summary>
    /// The datestamp sent to the server to ask whether a full refresh is due (table
    /// Datestampforfullrefresh, a single row).
    /// </summary>
    public class DatestampforfullrefreshData
    {
        private SQLiteConnection database;

        public DatestampforfullrefreshData()
        {
            database = App.GetConnection();
            database.Execute("create table if not exists Datestampforfullrefresh (Datestamp varchar)");
        }

        public int GetCount() => database.ExecuteScalar<int>("select count(*) from Datestampforfullrefresh");

        public string GetDate() => database.ExecuteScalar<string>("select Datestamp from Datestampforfullrefresh");

        public void Insert_Item(string Datestamp) => database.Execute("insert into Datestampforfullrefresh (Datestamp) values (?)", Datestamp);

        public void Update_Item(string Datestamp, string oldDatestamp) => database.Execute("update Datestampforfullrefresh set Datestamp = ? where Datestamp = ?", Datestamp, oldDatestamp);
    }

    /// <summary>
    /// The remembered login (rows CheckValidLogin: user id and the Live/dev link).
    /// </summary>
    public class CheckValidLoginData
    {
        private SQLiteConnection database;

        public CheckValidLoginData()
        {
            database = App.GetConnection();
            database.CreateTable<CheckValidLogin>();
        }

        public List<CheckValidLogin> GetUID() => database.Table<CheckValidLogin>().ToList();

        public void SaveItem(CheckValidLogin item) => database.Insert(item);

        public void DeleteItem() => database.DeleteAll<CheckValidLogin>();
    }

    /// <summary>
    /// The signed-in user's account (rows AccountInfo).
    /// </summary>
    public class GetAccountInfo
    {
        private SQLiteConnection database;

        public GetAccountInfo()
        {
            database = App.GetConnection();
            database.CreateTable<AccountInfo>();
        }

        public List<AccountInfo> getuserdetails() => database.Table<AccountInfo>().ToList();

        public List<AccountInfo> GetItems() => database.Table<AccountInfo>().ToList();

        public void SaveItem(AccountInfo item) => database.Insert(item);

        public void DeleteAccInfo() => database.DeleteAll<AccountInfo>();
    }

    /// <summary>
    /// The exhibitor staff member signed in with an organisation badge (table tbl_Org_user, a
    /// single row).
    /// </summary>
    public class tbl_Org_user
    {
        private SQLiteConnection database;

        public tbl_Org_user()
        {
            database = App.GetConnection();
            database.Execute("create table if not exists tbl_Org_user (OrgID varchar, exhibitor_id varchar, Name varchar, EmailID varchar, orgName varchar)");
        }

        public int GetCountUser() => database.ExecuteScalar<int>("select count(*) from tbl_Org_user");

        public void insertItem(string OrgID, string exhibitor_id, string Name, string EmailID, string orgName)
        {
            database.Execute("insert into tbl_Org_user (OrgID, exhibitor_id, Name, EmailID, orgName) values (?, ?, ?, ?, ?)", OrgID, exhibitor_id, Name, EmailID, orgName);
        }

        public string getexhibitorid() => database.ExecuteScalar<string>("select exhibitor_id from tbl_Org_user");

        /// <summary>
        /// The staff member's name, recorded on the contacts they scan.
        /// </summary>
        public string getexhibitorname() => database.ExecuteScalar<string>("select Name from tbl_Org_user");

        public void DeleteAccInfo() => database.Execute("delete from tbl_Org_user");
    }
}
