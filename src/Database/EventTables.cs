using System.Collections.Generic;
using System.Linq;
using SQLite;
using TelneTo.Models;

namespace TelneTo
{
    /// <summary>
    /// The event's theme (one ThemeDataLOCAL row): colours, logo URLs and local logo paths, page
    /// texts and sync intervals. The getters read the last stored row and give "" when there is
    /// none.
    /// </summary>
    public class ThemeData
    {
        private SQLiteConnection database;

        public ThemeData()
        {
            database = App.GetConnection();
            database.CreateTable<ThemeDataLOCAL>();
        }

        public int GetCount() => database.Table<ThemeDataLOCAL>().Count();

        public void DeleteItem() => database.DeleteAll<ThemeDataLOCAL>();

        public void SaveItem(ThemeDataLOCAL item) => database.Insert(item);

        public List<ThemeDataLOCAL> GetItems() => database.Table<ThemeDataLOCAL>().ToList();

        /// <summary>
        /// Local path of the logo shown in the navigation bars of the inner pages.
        /// </summary>
        public string GetOtherLogoImage() => Theme()?.LogoImage_for_Android ?? "";

        public string GetBackgroud_Color() => Theme()?.background ?? "";

        /// <summary>
        /// Local path of the downloaded login logo; "" until it has been downloaded.
        /// </summary>
        public string GetLOGOPAth() => Theme()?.ThumbnailFilePath ?? "";

        public string GetServerLOGOPAth() => Theme()?.android_banner ?? "";

        public string GetServerLOGOPAthios() => Theme()?.banner ?? "";

        public string gettextforLoginpage() => Theme()?.LoginPage_Text ?? "";

        public string gettextforHomePage() => Theme()?.HomePage_Text ?? "";

        public string getmyscheduletext() => Theme()?.MySchedulePage_Text ?? "";

        public void UpdateAllTextpart(string LoginPage_Text, string MySchedulePage_Text, string HomePage_Text)
        {
            database.Execute("update ThemeDataLOCAL set LoginPage_Text = ?, MySchedulePage_Text = ?, HomePage_Text = ?", LoginPage_Text, MySchedulePage_Text, HomePage_Text);
        }

        /// <summary>
        /// Stores the path of the login logo once its file has been written.
        /// </summary>
        public void UpdateItemFile(string fileName, string path) => database.Execute("update ThemeDataLOCAL set ThumbnailFilePath = ?", path);

        /// <summary>
        /// Stores the path of the inner-page logo once its file has been written.
        /// </summary>
        public void UpdateItemFileForandroid(string path) => database.Execute("update ThemeDataLOCAL set LogoImage_for_Android = ?", path);

        private ThemeDataLOCAL Theme() => database.Query<ThemeDataLOCAL>("select * from ThemeDataLOCAL order by rowid desc limit 1").FirstOrDefault();
    }

    /// <summary>
    /// The event's close notice (rows DisplayMessageModel); while a row exists the app shows the
    /// notice instead of its pages.
    /// </summary>
    public class DisplayMessage_Data
    {
        private SQLiteConnection database;

        public DisplayMessage_Data()
        {
            database = App.GetConnection();
            database.CreateTable<DisplayMessageModel>();
        }

        public int GetCount() => database.Table<DisplayMessageModel>().Count();

        public void DeleteItem() => database.DeleteAll<DisplayMessageModel>();

        public void SaveItem(DisplayMessageModel item) => database.Insert(item);
    }

    /// <summary>
    /// Sessions known to be full (rows Session_Full_List).
    /// </summary>
    public class Session_Full_List_Data
    {
        private SQLiteConnection database;

        public Session_Full_List_Data()
        {
            database = App.GetConnection();
            database.CreateTable<Session_Full_List>();
        }

        public int GetCount() => database.Table<Session_Full_List>().Count();

        public void DeleteItem() => database.DeleteAll<Session_Full_List>();

        public void SaveItem(Session_Full_List item) => database.Insert(item);

        public int GetCountBySessionID(string sessionid) => database.Table<Session_Full_List>().Count(x => x.sessionid == sessionid);
    }

    /// <summary>
    /// Host status answers already submitted on the server (rows HostStatusIsSubmitted).
    /// </summary>
    public class HostStatusIsSubmitted_Data
    {
        private SQLiteConnection database;

        public HostStatusIsSubmitted_Data()
        {
            database = App.GetConnection();
            database.CreateTable<HostStatusIsSubmitted>();
        }

        public int GetCount() => database.Table<HostStatusIsSubmitted>().Count();

        public void DeleteItem() => database.DeleteAll<HostStatusIsSubmitted>();

        public void SaveItem(HostStatusIsSubmitted item) => database.Insert(item);

        public int GetCountBysession(string session_id) => database.Table<HostStatusIsSubmitted>().Count(x => x.session_id == session_id);

        public List<HostStatusIsSubmitted> GetItems(string session_id) => database.Table<HostStatusIsSubmitted>().Where(x => x.session_id == session_id).ToList();
    }

    /// <summary>
    /// The presenter's session evaluation report, kept as the JSON text the server sent (table
    /// Sesion_Evaluation_Report, one row per presenter).
    /// </summary>
    public class Sesion_Evaluation_Report_data
    {
        private SQLiteConnection database;

        public Sesion_Evaluation_Report_data()
        {
            database = App.GetConnection();
            database.Execute("create table if not exists Sesion_Evaluation_Report (PresenterID varchar, Report varchar)");
        }

        public int GetCount(string PresenterID) => database.ExecuteScalar<int>("select count(*) from Sesion_Evaluation_Report where PresenterID = ?", PresenterID);

        public string getPresenterReportData_string(string PresenterID) => database.ExecuteScalar<string>("select Report from Sesion_Evaluation_Report where PresenterID = ?", PresenterID);

        public void Insert_Item(string PresenterID, string Report) => database.Execute("insert into Sesion_Evaluation_Report (PresenterID, Report) values (?, ?)", PresenterID, Report);

        public void Delete_Item(string PresenterID) => database.Execute("delete from Sesion_Evaluation_Report where PresenterID = ?", PresenterID);
    }

    /// <summary>
    /// Files downloaded on this device (rows DownloadedFiles), keyed by id: the document id of a
    /// handout, or the URL of a session introduction (which is also kept per user). localpath is
    /// filled in by the platform's download service once the file is written.
    /// </summary>
    public class tbl_FileDownload
    {
        private SQLiteConnection database;

        public tbl_FileDownload()
        {
            database = App.GetConnection();
            database.CreateTable<DownloadedFiles>();
        }

        public List<DownloadedFiles> getItem() => database.Table<DownloadedFiles>().ToList();

        public int GetCount(string id) => database.ExecuteScalar<int>("select count(*) from DownloadedFiles where id = ?", id);

        public string getlocalpath(string id) => database.ExecuteScalar<string>("select localpath from DownloadedFiles where id = ?", id);

        public int GetCountForDownloadIntro(string userid, string url) => database.Table<DownloadedFiles>().Count(x => x.UserID == userid && x.URL == url);

        public string getlocalpathDownloadIntro(string url, string userid) => database.ExecuteScalar<string>("select localpath from DownloadedFiles where URL = ? and UserID = ?", url, userid);

        public void Insert_FileDownload_Data(string id, string name, string sessionID, int isDownloadComleted, string url)
        {
            database.Execute("insert into DownloadedFiles (id, name, sessionID, isDownloadComleted, URL) values (?, ?, ?, ?, ?)", id, name, sessionID, isDownloadComleted, url);
        }

        public void Insert_FileDownload_Data_Download_File(string id, string name, string sessionID, int isDownloadComleted, string url, string userid)
        {
            database.Execute("insert into DownloadedFiles (id, name, sessionID, isDownloadComleted, URL, UserID) values (?, ?, ?, ?, ?, ?)", id, name, sessionID, isDownloadComleted, url, userid);
        }

        /// <summary>
        /// Removes the record of a failed download.
        /// </summary>
        public void deleteFileRecord(string id) => database.Execute("delete from DownloadedFiles where id = ?", id);
    }
}
