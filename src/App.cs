/*
 * Runs the Xamarin.Forms application and holds app-wide static state: event and login identity,
 * colours and logo paths, busy flags for each download step, and refresh events. The constructor
 * creates the local-database helpers and clears device notifications. CheckForCurrentSession then
 * restores the stored login, and only after that does GetMainPage pick the first page, because
 * that choice reads userInfo and isORG_User. UpdateDataToServer and GetNotification are
 * self-rescheduling loops: when startagain is 1, each waits and calls itself again, including
 * after an exception. OnSleep and OnResume flip isAppOpen, which both loops check before doing any
 * work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ModernHttpClient;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Forms;
using global::Xamarin;
using TelneTo.Models;
using TelneTo.Behaviors;
using Plugin.Permissions;
using PCLStorage;
using Plugin.Permissions.Abstractions;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace TelneTo
{
	public partial class App : Application
    {
		public static string LogoPathLocal = "";//path for the logo and banner ad
        public static string LogoPathOrig = "";//path for the logo and banner ad
		public static string LogoPathLocalforhome = "";//path for the logo and banner ad
        public static string LogoPathServer = "";//path for the logo and banner ad
        public static string BackgroundColour = "";//Background color on the app home screen
        public static string MenuTextColour = "";//The menu text color and some other background color
        public static string EventID = "";//Event ID for the event
		/// <summary>
		/// Start of the idle window that GetNotification checks. Each open-app poll that has not
		/// expired resets it to now, so the timeout fires only when more than DetectionTime minutes
		/// pass between two such polls. For example, with DetectionTime 5 and the app asleep for 10
		/// minutes, the first poll after resuming finds the window expired and logs the user out.
		/// </summary>
		public static DateTime _ActivityStartTime = DateTime.Now;//This is for the timeout
        /// <summary>
        /// A value of 0 or less turns the idle check off, because GetNotification only tests the
        /// window when this is greater than 0.
        /// </summary>
        public static int DetectionTime = 0;//how frequently you want to time out. In minutes
		/// <summary>
		/// Set back to 0 by each GetNotification poll that finds the idle window still open.
		/// </summary>
		public static int logtime = 0;
		public static GeneralLabel lblmessage = null;
		public static Label lblZalrator;
		public static float density = 0;
		/// <summary>
		/// Helper for the stored login row, created once by the first App constructor.
		/// CheckForCurrentSession reads the link from it, and LogoutUser deletes the row.
		/// </summary>
		private static CheckValidLoginData _dbCheckValidLogin = null;
		/// <summary>
		/// While this is 1, each UpdateDataToServer pass is skipped and retried 10 s later.
		/// </summary>
		public static int Completed_swaipe = 0;
		/// <summary>
		/// Lets GetNotification post the queued messages to staff while no event is set. Nothing
		/// sets it, so that branch stays off.
		/// </summary>
		public static bool RunForever = false;
		/// <summary>
		/// The server's "evaluation is open" answer ("yes"/"no"), stored by WebControl.Download_FilterData.
		/// </summary>
		public static string EvaluationIsOpen = "";
		/// <summary>
		/// Each ...Variable flag guards one download step. At 0 the step may run.
		/// UpdateDataToServer sets the flag to 1 before awaiting the step, so a step already marked
		/// 1 is not started again. In this class the flags are only ever set to 1.
		/// </summary>
		public static int MyExhibitorVeriable = 0;
		public static int MyscheduleVeriable = 0;
		public static int AdminreplyVariable = 0;
		public static int FeedBackFormVeriable = 0;
		public static int SessionStatusSessionFullVariable = 0;
		public static int SessionStatusTempratureVariable = 0;
		public static int SessionStatusPresenterArrivedVariable = 0;
		public static int SessionStatusHostArrivedVariable = 0;
        public static int SessionSurveyVariable = 0;
        public static int ShareMyInfoModelVariable = 0;
        public static int EventSurveyVariable = 0;
        public static int ExhibitorSurveyVariable = 0;
        public static int Download_HostDataVariable = 0;
        public static int Download_sessionFullListVariable = 0;
		public static int exhibitors_sponsors_mansterVariable = 0;
		public static int SendCustomMessageVariable = 0;
		public static int presenter_mainVariable = 0;
		public static int materials_handouts_masterVariable = 0;
		public static int session_mainVariable = 0;
		public static int presenter_session_relativVariable = 0;
		public static int FilterdataVariable = 0;
		public static int Session_topics_master_LocalVariable = 0;
		public static int Move_Type_DataVariable = 0;
		public static int Session_types_master_LocalVariable = 0;
		public static int Session_audience_master_LocalVariable = 0;
		public static int Session_theme_master_LocalVariable = 0;
		public static int presenter_view_contact = 0;
		public static int MyScheduleDataVariable = 0;
		public static int MyExhibitorDataVariable = 0;
		public static int Exhibitor_view_contact = 0;
		public static int syncexhibitorscannedconact = 0;
		public static string TimeZone = "";
		public static string hostmessagetime = "";
		/// <summary>
		/// OnSleep sets this to false and OnResume sets it back to true. Both loops skip their work
		/// while it is false but still reschedule themselves.
		/// </summary>
		public static bool isAppOpen = true;
		public static event EventHandler UpdateNotifications;
		public static event EventHandler Updatesessions;
		public static event EventHandler UpdatePresenter;
		public static event EventHandler UpdateExhibitor;
		public static event EventHandler Updatepresenterviewcontact;
		public static event EventHandler UpdateExhibitorviewcontact;
		public static event EventHandler UpdateMyExhibitor;
		public static event EventHandler UpdateAllSessionEvaluationReport;
        private List<ThemeDataLOCAL> ThemeData_Detail { get; set; }
        private static HttpClient httpclientStatic = null;
        private List<FeedBack> _lstFeedback { get; set; }
		private List<SessionHostarrivedStatus> _lstsessionhoststatus { get; set; }
		private List<SessionPresenterarrivedStatus> _lstsessionpresenterstatus { get; set; }
		private List<SessionTempratureStatus> _lstsessiontempstatus { get; set; }
		private List<SessionIsSessionFullStatus> _lstsessionfullstatus { get; set; }
		private List<Myscheduledata> myscheduledataApp { get; set; }
		private Myscheduledata_Local_DB _DatabaseMyscheduleApp;
		private List<Adminreplytohost> lstAdminreplytohost { get; set; }
		private Myexhibitordata_Local_DB _DatabaseMyExhibitorApp;
		private List<Myexhibitordata> myExhibitordataApp { get; set; }
		private tbl_SessionSurvey _DatabaseSessionSurveyApp;
		private List<SessionSurvey> _lstSessionsurveyApp { get; set; }
        private tbl_EventSurvey _DatabaseEveentSurveyApp;
        private List<EventSurvey> lstEventsurveyApp { get; set; }
        private tbl_ExhibitorSurvey _DatabaseExhibitorSurveyApp;
        private List<ExhibitorSurvey_model> lstExhibitorsurveyApp { get; set; }
		private SyncTableForDownload _databaseSync;
		private List<ShareMyInfoModel> lstShareMyInfoApp { get; set; }
		private ShareMyInfoData _dataabaseSharemyInfoApp { get; set; }
		private Sendmessagedata _databaseSendcustomemessage { get; set; }
		private exhibitors_sponsors_manster_Local_Db _Database_Exhibitor_sponsors;
		private Dummy_exhibitors_sponsors_manster_Db _Database_Exhibitor_sponsors_Dummy;
		private presenter_main_Local_Db _Database_PresenterMain;
		private Dummy_presenter_main_Db _Database_PresenterMain_Dummy;
		private materials_handouts_master_Local_DB _Database_Material;
		private Dummy_materials_handouts_master_DB _Database_Material_Dummy;
		private session_Main_Local_DB _Database_sessionMain;
		private Dummy_session_Main_DB _Database_sessionMain_Dummy;
		private presenter_session_relativ_DB _Database_P_S_relative;
		private Dummy_presenter_session_relativ_DB _Database_P_S_relative_Dummy;
		private Dummy_FilterData _Database_Filterdata_Dummy;
		private FilterData _Database_Filterdata;
		private session_topics_master_Local_DB _Database_Topic;
		private session_type_master_Local_DB _Database_type;
		private session_audience_master_Local_DB _Database_audience;
		private Dummy_session_topics_master_DB _Database_Topic_Dummy;
		private Dummy_session_type_master_Db _Database_type_Dummy;
		private Dummy_session_audience_master_DB _Database_audience_Dummy;
		private Dummy_session_theme_master_DB _Database_theme_Dummy;
		private session_theme_master_Local_DB _Database_theme;
		private Myscheduledata_Local_DB _Database_myschedule;
		private Dummy_Myscheduledata_DB _Database_myschedule_Dummy;
		private master_notification_DB _Database_Notification;
		private Dummymaster_notification _Database_Notification_Dummy;
		private Dummy_MyExhibitordata_DB _Database_MyExhibitor_Dummy;
		/// <summary>
		/// These static lists are replaced with empty lists by every App constructor, so data
		/// cached by an earlier instance is dropped.
		/// </summary>
		public static List<presenter_main_Local> _listAllPresenterData;
		public static List<exhibitors_sponsors_manster_Local> _listAllExhibitorData;
		public static List<exhibitors_sponsors_manster_Local> _listAllSponsorsData;
		public static List<EventData> _listAllEventDataByDate;
		public static List<EventData> _listAllEventDataByRoom;
		private tbl_Org_user database;
		private DistinctRoomData _databaseRoom;
		private DistinctDateData _databasedate;
		private AdminreplytohostData database_Adminreplaytohost;
        private ThemeData _database;
        private ThemeData _database_Theme;
        public static double ScreenWidth;
        public static double ScreenHeight;
        /// <summary>
        /// Assigned by CheckForCurrentSession before GetMainPage reads userid. An empty userid,
        /// together with an empty isORG_User, leads GetMainPage to the login page.
        /// </summary>
        public static AccountInfo userInfo;
        public static string Error = "";
        /// <summary>
        /// "1" when an organisation-user row is stored locally, and "" after LogoutUser. Any
        /// non-empty value counts as logged in for GetMainPage.
        /// </summary>
        public static string isORG_User = "";
        private string networkStatus;
        public static int RunTimer = 1;
        public static int LogID = 0;
        public static int internaltimer = 0;
        // The start-up pass that Manage starts and the theme download of the constructor (see OnAppOpened).
        private Task<Task> startUpPass;
        private Task<int> themeLoad;
		public static double notifications_interval = 0;
		public static double synch_interval = 0;
		public static int Filtervalue = 0;
        //platform specific
        public static int IsActiveConnection = 0;
        public static String Liveordev = "";
        public static int IsSubmittedEvent = 0;
		public static string PageName = "";
		/// <summary>
		/// GetMainPage keeps this in step with Application.Current.Properties: a non-empty value is
		/// saved there, and an empty one is restored from the saved key.
		/// </summary>
		public static string Datestamnp="";
		private static SQLiteConnection _connection;
		private static IFolder rootFolder = PCLStorage.FileSystem.Current.LocalStorage;
        public static int DoFullRefresh = 0;
        /// <summary>
        /// When this is 1, GetMainPage shows the no-connectivity message page instead of the login
        /// or root page.
        /// </summary>
        public static int NoThemeData = 0;
		/// <summary>
		/// Returns one shared SQLite connection. The first call asks the platform's ISQLite service
		/// through DependencyService, and later calls reuse the stored connection.
		/// </summary>
		public static SQLiteConnection GetConnection()
		{
			if (_connection == null)
			{
				_connection = DependencyService.Get<ISQLite>().GetConnection();
			}

			return _connection;
		}

		/// <summary>
		/// Store of the rows that WebControl's incremental schedule_master.json downloads send.
		/// One table keeps them by id for every master kind; nothing reads it back.
		/// </summary>
		public static App Database => (App)Current;

		/// <summary>
		/// Ensures the table exists, then writes the rows one by one. With CreateFlags.ImplicitPK,
		/// sqlite-net treats a property named Id as the primary key, so a row whose id is already
		/// stored replaces the old row instead of adding a second one. An empty list only creates
		/// the table.
		/// </summary>
		public void SaveSession_master_Item(List<Session_master_Data> rows)
		{
			GetConnection().CreateTable<Session_master_Data>(CreateFlags.ImplicitPK);
			foreach (var row in rows)
				GetConnection().InsertOrReplace(row);
		}

		/// <summary>
		/// Topic rows go to the same Session_master_Data table as every other master kind.
		/// </summary>
		public void Save_Session_topics_master_Item(List<Session_master_Data> rows) => SaveSession_master_Item(rows);

		/// <summary>
		/// Deletes by primary key. Creating the table first means the call works even before any
		/// row was ever saved. An id with no matching row deletes nothing.
		/// </summary>
		public void DeleteSession_master_Item(string id)
		{
			GetConnection().CreateTable<Session_master_Data>(CreateFlags.ImplicitPK);
			GetConnection().Delete<Session_master_Data>(id);
		}

		public App()
        {
			InitializeComponent();
			AppCenter.LogLevel = LogLevel.Verbose;
			Analytics.TrackEvent("App constructor");
			_listAllPresenterData = new List<presenter_main_Local>();
			_listAllExhibitorData = new List<exhibitors_sponsors_manster_Local>();
			_listAllSponsorsData = new List<exhibitors_sponsors_manster_Local>();
			_listAllEventDataByDate = new List<EventData>();
			_listAllEventDataByRoom = new List<EventData>();
			// On a freshly constructed instance every instance field is null, so each of these "==
			// null" checks is true and the helper is created.
			if (_databaseSendcustomemessage == null)
				_databaseSendcustomemessage = new Sendmessagedata();
			if (_Database_Notification == null)
				_Database_Notification = new master_notification_DB();
			if (_Database_MyExhibitor_Dummy == null)
				_Database_MyExhibitor_Dummy = new Dummy_MyExhibitordata_DB();
			if (database == null)
				database = new tbl_Org_user();
			if (_Database_Notification_Dummy == null)
				_Database_Notification_Dummy = new Dummymaster_notification();
			if (_databasedate == null)
				_databasedate = new DistinctDateData();
			if (_databaseRoom == null)
				_databaseRoom = new DistinctRoomData();
			if (_Database_theme == null)
				_Database_theme = new session_theme_master_Local_DB();
			if (_Database_myschedule == null)
				_Database_myschedule = new Myscheduledata_Local_DB();
			if (database_Adminreplaytohost == null)
				database_Adminreplaytohost = new AdminreplytohostData();
			if (lstAdminreplytohost == null)
				lstAdminreplytohost = new List<Adminreplytohost>();
			if (_Database_myschedule_Dummy == null)
				_Database_myschedule_Dummy = new Dummy_Myscheduledata_DB();
			if (_DatabaseMyExhibitorApp == null)
				_DatabaseMyExhibitorApp = new Myexhibitordata_Local_DB();
			if (_Database_Exhibitor_sponsors == null)
				_Database_Exhibitor_sponsors = new exhibitors_sponsors_manster_Local_Db();
			if (_Database_Exhibitor_sponsors_Dummy == null)
				_Database_Exhibitor_sponsors_Dummy = new Dummy_exhibitors_sponsors_manster_Db();
			if (_Database_Material == null)
				_Database_Material = new materials_handouts_master_Local_DB();
			if (_Database_Material_Dummy == null)
				_Database_Material_Dummy = new Dummy_materials_handouts_master_DB();
			if (_databaseSync == null)
				_databaseSync = new SyncTableForDownload();
			if (_dbCheckValidLogin == null)
				_dbCheckValidLogin = new CheckValidLoginData();
            if (_database_Theme == null)
                _database_Theme = new ThemeData();
            if (lstEventsurveyApp != null)
                lstEventsurveyApp = new List<EventSurvey>();
            if (_DatabaseEveentSurveyApp == null)
                _DatabaseEveentSurveyApp = new tbl_EventSurvey();
            if (lstExhibitorsurveyApp != null)
                lstExhibitorsurveyApp = new List<ExhibitorSurvey_model>();
            if (_DatabaseExhibitorSurveyApp == null)
                _DatabaseExhibitorSurveyApp = new tbl_ExhibitorSurvey();
            if (_lstSessionsurveyApp != null)
                _lstSessionsurveyApp = new List<SessionSurvey>();
            if (_DatabaseSessionSurveyApp == null)
                _DatabaseSessionSurveyApp = new tbl_SessionSurvey();
            if (myscheduledataApp != null)
                myscheduledataApp = new List<Myscheduledata>();
            if (myExhibitordataApp != null)
                myExhibitordataApp = new List<Myexhibitordata>();
            if (_lstFeedback != null)
                _lstFeedback = new List<FeedBack>();
            if (_lstsessionhoststatus != null)
                _lstsessionhoststatus = new List<SessionHostarrivedStatus>();
            if (_lstsessionpresenterstatus != null)
                _lstsessionpresenterstatus = new List<SessionPresenterarrivedStatus>();
            if (_lstsessiontempstatus != null)
                _lstsessiontempstatus = new List<SessionTempratureStatus>();
            if (_lstsessionfullstatus != null)
                _lstsessionfullstatus = new List<SessionIsSessionFullStatus>();
            if (_DatabaseMyscheduleApp == null)
                _DatabaseMyscheduleApp = new Myscheduledata_Local_DB();
            if (_dataabaseSharemyInfoApp == null)
                _dataabaseSharemyInfoApp = new ShareMyInfoData();
            if (lstShareMyInfoApp == null)
                lstShareMyInfoApp = new List<ShareMyInfoModel>();
            if (_Database_PresenterMain == null)
                _Database_PresenterMain = new presenter_main_Local_Db();
            if (_Database_PresenterMain_Dummy == null)
                _Database_PresenterMain_Dummy = new Dummy_presenter_main_Db();
            if (_Database_sessionMain == null)
                _Database_sessionMain = new session_Main_Local_DB();
            if (_Database_sessionMain_Dummy == null)
                _Database_sessionMain_Dummy = new Dummy_session_Main_DB();
            if (_Database_P_S_relative == null)
                _Database_P_S_relative = new presenter_session_relativ_DB();
            if (_Database_P_S_relative_Dummy == null)
                _Database_P_S_relative_Dummy = new Dummy_presenter_session_relativ_DB();
            if (_Database_Filterdata_Dummy == null)
                _Database_Filterdata_Dummy = new Dummy_FilterData();
            if (_Database_Filterdata == null)
                _Database_Filterdata = new FilterData();
            if (_Database_Topic == null)
                _Database_Topic = new session_topics_master_Local_DB();
            if (_Database_type == null)
                _Database_type = new session_type_master_Local_DB();
            if (_Database_audience == null)
                _Database_audience = new session_audience_master_Local_DB();
            if (_Database_Topic_Dummy == null)
                _Database_Topic_Dummy = new Dummy_session_topics_master_DB();
            if (_Database_theme_Dummy == null)
                _Database_theme_Dummy = new Dummy_session_theme_master_DB();
            if (_Database_audience_Dummy == null)
                _Database_audience_Dummy = new Dummy_session_audience_master_DB();
            if (_Database_type_Dummy == null)
                _Database_type_Dummy = new Dummy_session_type_master_Db();

            // Clearing device notifications is queued on the main thread. A failure there is only
            // reported, so start-up continues.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    DependencyService.Get<INotification>().ClearNotification();
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            });
            // This must run before GetMainPage, which dereferences userInfo and reads isORG_User
            // as set here.
            CheckForCurrentSession();
            // GetMainPage saves this non-empty value to Properties["Liveordev"].
            Liveordev = "Live";
            if (Device.OS == TargetPlatform.iOS)
                Task.Factory.StartNew(async () => await HandleCrashReportsAsync());
			// The theme download is started but not awaited, so GetMainPage below can run before
			// the theme has loaded.
			themeLoad = downloadThemedata();
			if ((!string.IsNullOrEmpty(Liveordev)) && (EventID != "" && !string.IsNullOrEmpty(EventID)))
			{
				WebControl.DownloadDisplaymessage(EventID);
			}
			MainPage = GetMainPage();
			// Manage starts the start-up sync and the offline-upload queue. A failure there is
			// reported to App Center and does not stop the app from starting.
			try
			{
				Manage();
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
		}

		/// <summary>
		/// Picks the first page and keeps Liveordev and Datestamnp in step with
		/// Application.Current.Properties. Whether or not display messages are stored, the choice
		/// is the same. If NoThemeData is 1, it returns the offline message page. If both
		/// userInfo.userid and isORG_User are empty, it returns Login_Before in a NavigationPage.
		/// Otherwise it returns RootPage(0,-1). Any exception, including a null userInfo, is
		/// reported to App Center and null is returned.
		/// </summary>
		public static Page GetMainPage()
        {
            try
            {
				// A non-empty static value wins and is saved. Only when the static value is empty
				// is the saved value read back.
				if (!string.IsNullOrEmpty(Liveordev))
				{
					Liveordev = "Live";
					Application.Current.Properties["Liveordev"] = Liveordev;
				}
				else if (Application.Current.Properties.ContainsKey("Liveordev"))
				{
					Liveordev = Application.Current.Properties["Liveordev"] as string;
				}
				if (!string.IsNullOrEmpty(Datestamnp))
				{
					Application.Current.Properties["Datestamnp"] = Datestamnp;
				}
				else if (Application.Current.Properties.ContainsKey("Datestamnp"))
				{
					Datestamnp = Application.Current.Properties["Datestamnp"] as string;
				}
				DisplayMessage_Data _Database_Display = new DisplayMessage_Data();
                // Both branches below make the same page choice; only the stored display-message
                // count decides which one runs.
                if (_Database_Display.GetCount() > 0)
				{
                    if (NoThemeData ==1)
                    {
                        return new NavigationPage(new ContentPage
                        {
                            Content = new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.Center,
                                VerticalOptions = LayoutOptions.Center,
                                Children = {
                                new GeneralLabel
                                {
                                    Text = "In order to login you will need to have Internet access.  At this time connectivity is not available.  Once you have logged in initially,  make sure you have the application remember your login and you will be able to use the app even if Internet access is not available.",
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                               }
                                }
                            }
                        });
                    }
					else if ((string.IsNullOrEmpty(userInfo.userid) && string.IsNullOrEmpty(isORG_User)))
					{
						try
						{


							return new NavigationPage(new Pages.Login_Before());
						}
						catch (Exception ex)
						{
							Crashes.TrackError(ex);
							return null;
						}
					}
					else
					{
						return new Pages.RootPage(0,-1);
					}
				}
				else
				{
                    if (NoThemeData == 1)
                    {
                        return new NavigationPage(new ContentPage
                        {
                            Content = new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.Center,
                                VerticalOptions = LayoutOptions.Center,
                                Children = {
                                new GeneralLabel
                                {
                                    Text = "In order to login you will need to have Internet access.  At this time connectivity is not available.  Once you have logged in initially,  make sure you have the application remember your login and you will be able to use the app even if Internet access is not available.",
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    VerticalTextAlignment = TextAlignment.Center,
                               }
                                }
                            }
                        });
                    }
                    else if (string.IsNullOrEmpty(userInfo.userid) && string.IsNullOrEmpty(isORG_User))
                    {
                        try
                        {
                            return new NavigationPage(new Pages.Login_Before());
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                            return null;
                        }
                    }
                    else
                        return new Pages.RootPage(0,-1);
                }

			}
			catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }

        }
        /// <summary>
        /// Restores the login state from local tables. If an organisation-user row exists,
        /// isORG_User becomes "1", userInfo is an empty AccountInfo, and Liveordev takes the first
        /// stored login link. If not, userid is set to "" and, when a stored login exists,
        /// Liveordev takes its link and userInfo becomes the first stored account row, if there is
        /// one.
        /// </summary>
        void CheckForCurrentSession()
        {

			try
            {
                if (database.GetCountUser() > 0)
                {
                    App.isORG_User = "1";
                    userInfo = new AccountInfo();
                    List<CheckValidLogin> resultuid_link = _dbCheckValidLogin.GetUID();
                    if (resultuid_link.Count() > 0)
                    {
                        App.Liveordev = resultuid_link[0].Link.ToString();
                    }

                }
                else
                {
                    userInfo = new AccountInfo
                    {
                        userid = ""
                    };

                    List<CheckValidLogin> resultuid_link = _dbCheckValidLogin.GetUID();
                    if (resultuid_link.Count() > 0)
                    {
                        App.Liveordev = resultuid_link[0].Link.ToString();
                        GetAccountInfo accountData = new GetAccountInfo();
                        List<AccountInfo> lstusers = accountData.getuserdetails();
                        if (lstusers.Count() > 0)
                        {
                            userInfo = lstusers[0];
                        }
                    }
                }
            }
            catch (Exception ex)
			{
				// After an exception, userInfo keeps whatever was assigned before the failing
				// call, which may still be null.
				Crashes.TrackError(ex);
			}
        }


        /// <summary>
        /// Wraps LoadTheme and returns 0 whether it succeeded or threw, so awaiting themeLoad tells
        /// a caller only that the attempt has ended.
        /// </summary>
        protected async Task<int> downloadThemedata()
        {
            try
            {
                await LoadTheme();
                return 0;

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return 0;
            }
        }


		/// <summary>
		/// Background download loop. As in the start-up pass, a step whose flag is 1 is running
		/// there and is skipped; otherwise its flag is set to 1 and the step runs. The calls run one
		/// at a time in this order.
		/// </summary>
		private async void UpdateDataToServer(int startagain)
		{
			// Async void: every exception must be caught in this method, because no caller can
			// observe it. Each recursive call starts a new invocation after an await, so the call
			// stack does not grow.
			try
			{
				if (isAppOpen)
				{
					// A pass is skipped while a notification row on Home is swiped open, and the
					// loop tries again 10 s later.
					if (App.Completed_swaipe == 1)
					{ if (startagain == 1) { await Task.Delay(10000); UpdateDataToServer(1); } return; }
					// As in each Manage pass, a pass starts with the network marked usable. The first
					// failed request sets IsActiveConnection to 1 and the later steps skip their
					// requests until the next pass.
					IsActiveConnection = 0;
					// The steps are awaited one after another in this order, so a slow step delays
					// every step after it in the pass.
					if (MyExhibitorDataVariable == 0) { MyExhibitorDataVariable = 1; await Download_MyExhibitorData(); }
					if (MyScheduleDataVariable == 0) { MyScheduleDataVariable = 1; await Download_MyScheduleData(); }
					if (exhibitors_sponsors_mansterVariable == 0) { exhibitors_sponsors_mansterVariable = 1; await Download_Exhibitor_SponsersMaster(); }
					if (presenter_mainVariable == 0) { presenter_mainVariable = 1; await Download_PresenterMain(); }
					if (materials_handouts_masterVariable == 0) { materials_handouts_masterVariable = 1; await Download_materials_handouts_masterData(); }
					if (session_mainVariable == 0) { session_mainVariable = 1; await Download_session_mainData(); }
					if (presenter_session_relativVariable == 0) { presenter_session_relativVariable = 1; await Download_presenter_session_relativData(); }
					// The theme reload has no flag and runs on every pass.
					await LoadTheme();
					if (FilterdataVariable == 0) { FilterdataVariable = 1; await Download_FilterData(); }
					if (Session_topics_master_LocalVariable == 0) { Session_topics_master_LocalVariable = 1; await Download_session_topics(); }
					if (Session_types_master_LocalVariable == 0) { Session_types_master_LocalVariable = 1; await Download_session_types(); }
					if (Session_audience_master_LocalVariable == 0) { Session_audience_master_LocalVariable = 1; await Download_session_audience(); }
					if (Session_theme_master_LocalVariable == 0) { Session_theme_master_LocalVariable = 1; await Download_theme(); }
					if (FeedBackFormVeriable == 0) { FeedBackFormVeriable = 1; await Download_FeedBackData(); }
					if (AdminreplyVariable == 0) { AdminreplyVariable = 1; await Download_AdminReply(); }
					if (SessionStatusSessionFullVariable == 0) { SessionStatusSessionFullVariable = 1; await Download_SessionIsSessionFullStatus(); }
					if (SessionStatusTempratureVariable == 0) { SessionStatusTempratureVariable = 1; await Download_SessionTempratureStatus(); }
					if (SessionStatusPresenterArrivedVariable == 0) { SessionStatusPresenterArrivedVariable = 1; await Download_SessionPresenterarrivedStatus(); }
					if (SessionStatusHostArrivedVariable == 0) { SessionStatusHostArrivedVariable = 1; await Download_SessionHostarrivedStatus(); }
					if (SessionSurveyVariable == 0) { SessionSurveyVariable = 1; await Download_SessionSurvey(); }
					if (ShareMyInfoModelVariable == 0) { ShareMyInfoModelVariable = 1; await Download_ShareMyInfo(); }
					if (exhibitors_sponsors_mansterVariable == 0) { exhibitors_sponsors_mansterVariable = 1; await Download_Exhibitor_SponsersMaster(); }
                    if (EventSurveyVariable == 0) { EventSurveyVariable = 1; await Download_EventSurvey(); }
                    if (ExhibitorSurveyVariable == 0) { ExhibitorSurveyVariable = 1; await Download_ExhibitorSurvey(); }
                    if (Download_HostDataVariable == 0) { Download_HostDataVariable = 1; await Download_HostData(); }
                    if (Download_sessionFullListVariable == 0) { Download_sessionFullListVariable = 1; await Download_sessionFullList(); }
                    if (SendCustomMessageVariable == 0) { SendCustomMessageVariable = 1; await SendCustomEmail(1); }
				}
				// With startagain 0 the method makes a single pass. With 1 it waits 10 s and
				// starts the next pass, even while the app sleeps.
				if (startagain == 1) { await Task.Delay(10000); UpdateDataToServer(1); }
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
				// After an exception the loop backs off to 30 s before the next pass.
				if (startagain == 1) { await Task.Delay(30000); UpdateDataToServer(1); }
			}
		}

		/// <summary>
		/// Polls notifications and host data every 200 s while an event is set. Before an event is
		/// set, it rechecks every 10 s. After an exception it waits 30 s. Like UpdateDataToServer,
		/// it is async void and catches everything itself.
		/// </summary>
		protected async void GetNotification(int startagain)
        {
			try
			{
                if (isAppOpen)
				{
					// Without Liveordev or an event id, none of the downloads below run. The loop
					// only waits for the event to be chosen.
					if (string.IsNullOrEmpty(Liveordev) || EventID == "" || string.IsNullOrEmpty(EventID))
					{
						if (RunForever) 
                        { Post_AllMessageToServer(-1); }
						if (startagain == 1) { await Task.Delay(10000); GetNotification(1); }
						return;
					}

					WebControl.DownloadCustommessages(App.Liveordev);
					// Example: with DetectionTime 15 and the last reset at 10:00, a poll at 10:16
					// exceeds 10:15, so the timeout alert is shown and the user is logged out. A
					// poll at 10:14 instead moves the start to 10:14.
					if (DetectionTime > 0)
					{
						DateTime _ActivityTimeout = _ActivityStartTime.AddMinutes(DetectionTime);
						if (DateTime.Compare(DateTime.Now, _ActivityTimeout) > 0)
						{
							Xamarin.Forms.Device.BeginInvokeOnMainThread(() => MainPage.DisplayAlert("Session Timeout", "Due to inactivity, your session has timed out. Please login again.", "OK"));
							LogoutUser();
						}
						else
						{
							_ActivityStartTime = DateTime.Now;
							logtime = 0;
						}
					}
					// These three downloads are awaited in order, and only afterwards is the next
					// poll scheduled.
					await Download_HostData();
					await Download_sessionFullList();
					await Download_displaymessage();

					// If the app went to sleep during the downloads above, the loop is still
					// rescheduled, as while asleep.
					if (isAppOpen)
					{
						if (startagain == 1) { await Task.Delay(200000); GetNotification(1); }
						return;
					}
					else if (startagain == 1) { await Task.Delay(200000); GetNotification(1); }

				}
				else
				{
					// While asleep no downloads or timeout checks run, but the loop keeps its 200
					// s cycle.
					if (startagain == 1) { await Task.Delay(200000); GetNotification(1); }
				}
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
				if (startagain == 1) { await Task.Delay(30000); GetNotification(1); }
			}
        }

		/// <summary>
		/// Starts the background parts: the camera permission request, and through OnAppOpened the
		/// download loop, the notification poll, the device-notification timer and the periodic
		/// page-refresh events.
		/// </summary>
		protected override void OnStart()
		{
			// The permission request is made before OnAppOpened starts the background loops.
			StaticHandlers.AppPermissionsServices();
			OnAppOpened();
		}

		/// <summary>
		/// Idle-timeout logout: clears the stored login, as the menu's logout does, and shows the
		/// login page.
		/// </summary>
		private void LogoutUser()
		{
			// Removes the stored login row, the stored account details and any organisation-user
			// row. It then resets userInfo and isORG_User, so GetMainPage and OnResume treat the
			// user as logged out. The page swap is queued on the main thread because
			// GetNotification calls this from its background loop.
			try
			{
				_dbCheckValidLogin.DeleteItem();
				new GetAccountInfo().DeleteAccInfo();
				if (database.GetCountUser() > 0)
					database.DeleteAccInfo();
				userInfo = new AccountInfo { userid = "" };
				isORG_User = "";
				Device.BeginInvokeOnMainThread(() => MainPage = new NavigationPage(new Pages.Login_Before()));
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
		}

		/// <summary>
		/// iOS start-up: records in Analytics when the previous session ended in a crash.
		/// </summary>
		private async Task HandleCrashReportsAsync()
		{
			// Only records an Analytics event. The crash report itself is left to App Center
			// Crashes.
			if (await Crashes.HasCrashedInLastSessionAsync())
				Analytics.TrackEvent("Crashed in last session");
		}

		protected override void OnSleep()
		{
			// The loops keep scheduling themselves while this is false; they only skip their work.
			isAppOpen = false;//for the timeout
		}

		/// <summary>
		/// Resuming sets the flag back, runs OnAppOpened to refresh the server time, and may replace
		/// the current page. The page only changes when display messages are stored.
		/// </summary>
		protected override void OnResume()
        {
			isAppOpen = true;//for the timeout
			OnAppOpened();
            try
			{
				// The location-permission request runs on the main thread on every platform except
				// Android.
				if (Device.OS != TargetPlatform.Android)
				{
					Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => await OnRequestLocationStatusPermission());
				}

				DisplayMessage_Data _Database_Display = new DisplayMessage_Data();
				if (_Database_Display.GetCount() > 0)
				{
					// An organisation user gets RootPage(1,-1). A user with an empty userid gets
					// the login page. Any other user keeps the current page.
					if (database.GetCountUser() > 0)
					{
						App.isORG_User = "1";

						MainPage = new NavigationPage(new Pages.RootPage(1,-1));
					}
					else if (userInfo.userid == "")
					{
						try
						{
							MainPage = new NavigationPage(new Pages.Login_Before());
						}
						catch (Exception ex)
						{
							Crashes.TrackError(ex);
						}
					}
				}
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
