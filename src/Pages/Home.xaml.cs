/*
 * Builds the home screen of an event app: a card naming the signed-in user's next session, and a
 * list of notifications read from local databases and refreshed from the server when it can be
 * reached. The constructor sets up the page, picks the session for the card by role, fills the
 * list for the current platform and wires the tap handler. Later, each successful server download
 * ends in updatingNotification, which rebuilds the list. On iOS the list is a swipe list bound
 * through ProjectViewModel; on Android it is a ListView whose ItemsSource is set directly. The
 * text of btnviewall is mode state that every method reads: "View Archived" means active
 * notifications are showing, and "View Active" means archived ones are. App.Datestamnp, replaced
 * by each successful Getserverdatestamp call, is passed to every list query, and the static
 * Singleclick flag together with AcquireTapLock keeps one tap from opening two pages.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using SQLite;

using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using PCLStorage;
using ModernHttpClient;
using System.Net.Http;
using Newtonsoft.Json;
using ZXing.Rendering;
using ZXing.Net.Mobile.Forms;
using TelneTo.ViewModels;
using TelneTo;
using TelneTo.Models;
using TelneTo.SwipeList;
using Acr.UserDialogs;
using System.Net.Http.Headers;
using Plugin.Connectivity;

namespace TelneTo.Pages
{
    public partial class Home : ContentPage, ITapLock
    {
        /// <summary>
        /// State for the ITapLock interface this page implements. AcquireTapLock is called on this
        /// page before each tap handler navigates.
        /// </summary>
        public TapLockVars TapLockVars { get; set; }
        
        
        Myscheduledata_Local_DB _DatabaseMyschedule;
        tbl_SessionSurvey _DatabaseSessionSurvey;
        tbl_EventSurvey _DatabaseEveentSurvey;
        /// <summary>
        /// Master notification table. It supplies the Android list in both modes and is the table
        /// an archive writes to when IsFromNotification is 1.
        /// </summary>
        public master_notification_DB _DatabaseNotification;

        private List<Myscheduledata> myscheduledata { get; set; }
        private List<SessionSurvey> lstSessionsurvey { get; set; }
        private List<EventSurvey> lstEventsurvey { get; set; }
        private List<ShareMyInfoModel> lstShareMyInfo { get; set; }
        private ShareMyInfoData _dataabaseSharemyInfo { get; set; }

        ObservableCollection<Notification> _ListDOC;
        /// <summary>
        /// The backing collection is created on first read, so the getter never returns null.
        /// Assigning null makes the next read start a new empty collection.
        /// </summary>
        public ObservableCollection<Notification> AllNotificationData
        {
            get
            {
                if (_ListDOC == null)
                    _ListDOC = new ObservableCollection<Notification>();
                return _ListDOC;
            }
            set
            {
                _ListDOC = value;
            }
        }

        static HttpClient httpclientStatic = null;
        /// <summary>
        /// Session notification table. An archive writes to it when IsFromNotification is anything
        /// but 1.
        /// </summary>
        public SessionFullNotificationData _Database_Notification_Session = null;
        TapGestureRecognizer tapGestureForNextSession;
        /// <summary>
        /// Static, so it is read once for the type from PCLStorage's local storage and shared by
        /// every Home.
        /// </summary>
        static IFolder rootFolder = FileSystem.Current.LocalStorage;

        public static void Authenticated(object source, EventArgs e)
        {
           
        }

        /// <summary>
        /// Runs each time the page comes back into view, such as after a pushed details page is
        /// popped. App.PageName is therefore set again here, not only in the constructor.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            App.PageName = "Home";
        }

        /// <summary>
        /// Static tap flag: 0 means free and 1 means a tap is being handled. Because it is static,
        /// it is shared across instances. Every tap handler checks and sets it first, then puts it
        /// back to 0 when it ends.
        /// </summary>
        private static int Singleclick = 0;

        /// <summary>
        /// Order matters here. The navigation stack is cleared, the downloads and event
        /// subscription start, the helpers are created and the XAML is loaded, and only then are
        /// the named controls sized and filled. The datestamp parameter is not read; every query
        /// uses App.Datestamnp instead.
        /// </summary>
        public Home(string datestamp)
        { 
           
			// This task is not awaited. The queries below run with whatever App.Datestamnp holds
			// now, and the fresh value only reaches later calls such as updatingNotification and
			// the button handlers.
			Task.Factory.StartNew(async () =>
			{
                string latestdatestampfromserver = await Getserverdatestamp();

                if (!string.IsNullOrEmpty(latestdatestampfromserver))
                {
                    App.Datestamnp = latestdatestampfromserver;
                }

            });

      
			// for remove back  button
			var existingPages = Navigation.NavigationStack.ToList();
			// ToList takes a snapshot, so pages can be removed while the loop runs. With one page
			// or fewer on the stack, nothing is removed.
			if (existingPages != null && existingPages.Count > 1)
			{
				foreach (var item in existingPages)
				{
					Navigation.RemovePage(item);
				}
			}
            // This method is async void: it runs up to its first await here and finishes later. If
            // a download succeeds, it calls updatingNotification, which can rebuild the list after
            // this constructor has already filled it.
            DownloadUpdatedNotifications(null, null);


            // Each Home that is built adds its own handler to the static App.UpdateNotifications
            // event, so every instance rebuilds its list when the event fires. Nothing in this
            // page removes the handler.
            App.UpdateNotifications += new EventHandler(updatingNotification);

			string hostmessagetime = App.hostmessagetime;
			string hosttimezone = App.TimeZone;
		
			App.PageName = "Home";
		
		
			if (_Database_Notification_Session == null)
			{
				_Database_Notification_Session = new SessionFullNotificationData();
			}

			if (lstEventsurvey != null)
			{
				lstEventsurvey = new List<EventSurvey>();
			}
			if (_DatabaseEveentSurvey == null)
			{
				_DatabaseEveentSurvey = new tbl_EventSurvey();
			}

			if (lstSessionsurvey != null)
			{
				lstSessionsurvey = new List<SessionSurvey>();
			}
			if (_DatabaseSessionSurvey == null)
			{
				_DatabaseSessionSurvey = new tbl_SessionSurvey();
			}
		
			if (myscheduledata != null)
			{
				myscheduledata = new List<Myscheduledata>();
			}
			if (_DatabaseMyschedule == null)
			{
				_DatabaseMyschedule = new Myscheduledata_Local_DB();
			}
		
			if (_dataabaseSharemyInfo == null)
			{
				_dataabaseSharemyInfo = new ShareMyInfoData();
			}
			if (_DatabaseNotification == null)
			{
				_DatabaseNotification = new master_notification_DB();
			}
		
			// ThemeData supplies the title logo and the background color. The logo URL is read
			// before InitializeComponent but applied only after it.
			ThemeData theme = new ThemeData();
			string imageurl = "";
			imageurl = theme.GetOtherLogoImage();
			// A load failure is reported to App Center and construction continues. Every control
			// access below depends on the XAML having loaded.
			try
			{
				this.InitializeComponent();
			}
			catch (Exception ex)
			{
				Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
			}

			NavigationPage.SetTitleIcon(this, imageurl);

			string bgcolor = "";
			bgcolor = theme.GetBackgroud_Color();
			// An empty theme color falls back to a fixed hex color for the title bar.
			if (string.IsNullOrEmpty(bgcolor))
			{
				FrmTitleLable.BackgroundColor = Color.FromHex("#003336");
			}
			else
			{
				FrmTitleLable.BackgroundColor = Color.FromHex(bgcolor);
			}


			theme.gettextforHomePage();


			stkNotificationButton.WidthRequest = App.ScreenWidth;



			FrmTitleLable.WidthRequest = App.ScreenWidth;
			// The title bar height is 5% of the screen height; for example, a screen 800 units
			// high gives 40.
			FrmTitleLable.HeightRequest = App.ScreenHeight * (5.0 / 100.0);

			FrmTitleLable.Margin = new Thickness(2, 0, 2, 0);
			frmMain.Margin = new Thickness(10, 0, 10, 10);

			boxseperation.WidthRequest = App.ScreenWidth;

			boxseperation1.WidthRequest = App.ScreenWidth;

			stkWelcometag.Margin = new Thickness(0, 0, 0, 10);

			frmMain.HeightRequest = App.ScreenHeight;

			stkListview.Margin = new Thickness(5, 0, 5, 5);
			frmMain.Padding = 0;

			boxseperationss.WidthRequest = App.ScreenWidth;
            
            stkNotificationButton.Padding = new Thickness(3, 0, 3, 0);
			stkNotificationButton.Margin = new Thickness(0, 0, 0, 2);
            

			// This replaces the welcome card margin set a few lines above, so only this value
			// takes effect.
			stkWelcometag.Margin = new Thickness(5, 0, 5, 5);


			session_Main_Local_DB db_Session_Local_DB = new session_Main_Local_DB();

			Myscheduledata_Local_DB db_Myschedule_Local_DB = new Myscheduledata_Local_DB();

			// The title is cleared first so that the attendee branch's empty check can tell
			// whether any session was written.
			lblTitletag.Text = "";

			// Role branches, in order: neither presenter nor host, both, host only, presenter with
			// a presenter_id other than "0", and otherwise nothing. Each branch writes the date,
			// times and title, plus the session id in lblTitletag.ClassId for the tap handler, or
			// it collapses the card by setting its height to 0. Roles are matched as the exact
			// strings "yes" and "no", so any other value falls through to the last branch.
			if ((App.userInfo.is_presenter == "no") && (App.userInfo.is_host == "no"))
			{
				List<EventData> eventDatanext = db_Session_Local_DB.getsessionforattendee(App.userInfo.userid, App.Datestamnp);
				if (eventDatanext != null && eventDatanext.Count > 0)
				{
					// Each pass overwrites the labels, so the last element of the list is the
					// session that stays shown.
					foreach (var values in eventDatanext)
					{
						lbldate.Text = values.Date;
						 
						lblfrom.Text = values.Start;
						lblTo.Text = values.End;
						lblTitletag.Text = values.Title;

						lblTitletag.ClassId = values.sessionid.ToString();
					}
					lblnextsessiontag.Text = "Next session from your schedule";
				}
				// Only this branch decides to collapse by looking at the title text; the other
				// branches collapse in their explicit else cases.
				if (string.IsNullOrEmpty(lblTitletag.Text))
				{
					stkWelcometag.HeightRequest = 0;
				}

			}
			else if ((App.userInfo.is_presenter == "yes") && (App.userInfo.is_host == "yes"))
			{
				EventData eventhosttop = db_Session_Local_DB.getTopsessionforHost(App.userInfo.userid, App.Datestamnp);
				EventData eventpresentertop = db_Session_Local_DB.getTopsessionforPresenter(App.userInfo.presenter_id, App.Datestamnp);

				List<EventData> eventDatanext = db_Session_Local_DB.getsessionforattendee(App.userInfo.userid, App.Datestamnp);

				// A hosted session, when present, is compared with the presenting one. Without a
				// hosted session, the last schedule entry is compared with the presenting one. If
				// the schedule list is null, the presenting session is used alone.
				if (eventhosttop != null)
				{
					if (eventpresentertop != null)
					{
						
						// The presenting session is shown when its start is at or before the hosted
						// one's, so it wins ties. Convert.ToDateTime throws on a start_utc it
						// cannot parse, and nothing here catches that.
						if (Convert.ToDateTime(eventhosttop.start_utc) >= Convert.ToDateTime(eventpresentertop.start_utc))
						{
							// Example: a hosted start of 10:00 and a presenting start of 09:00
							// give 10:00 >= 09:00, so the presenting session is shown.
							lbldate.Text = eventpresentertop.Date;
							 
							lblfrom.Text = eventpresentertop.Start;
							lblTo.Text = eventpresentertop.End;
							lblTitletag.Text = eventpresentertop.Title;

							lblTitletag.ClassId = eventpresentertop.sessionid.ToString();

							lblnextsessiontag.Text = "Next session you are presenting";
						}
						else
						{
							lbldate.Text = eventhosttop.Date;
							 
							lblfrom.Text = eventhosttop.Start;
							lblTo.Text = eventhosttop.End;
							lblTitletag.Text = eventhosttop.Title;

							lblTitletag.ClassId = eventhosttop.sessionid.ToString();

							lblnextsessiontag.Text = "Next session you are hosting";
						}


					}
					else
					{
						// There is no presenting session, so the hosted one is shown without any
						// comparison.
						lbldate.Text = eventhosttop.Date;
						 
						lblfrom.Text = eventhosttop.Start;
						lblTo.Text = eventhosttop.End;
						lblTitletag.Text = eventhosttop.Title;

						lblTitletag.ClassId = eventhosttop.sessionid.ToString();

						lblnextsessiontag.Text = "Next session you are hosting";
					}
				}
				else if (eventDatanext != null)
				{
					if (eventpresentertop != null)
					{
						if (eventDatanext.Count > 0)
						{
							// Only the start_utc of the last entry survives the loop, so that
							// entry alone is compared.
							string timestampnext = "";
							foreach (var values in eventDatanext)
							{
								timestampnext = values.start_utc;
							}

							// Example: a schedule entry at 11:00 against a presenting session at
							// 10:00 gives true, so the presenting session is shown. A schedule
							// entry at 09:00 would be shown instead.
							if (Convert.ToDateTime(timestampnext) >= Convert.ToDateTime(eventpresentertop.start_utc))
							{
								lbldate.Text = eventpresentertop.Date;
								 
								lblfrom.Text = eventpresentertop.Start;
								lblTo.Text = eventpresentertop.End;
								lblTitletag.Text = eventpresentertop.Title;

								lblTitletag.ClassId = eventpresentertop.sessionid.ToString();

								lblnextsessiontag.Text = "Next session you are presenting";
							}
							else
							{
								foreach (var values in eventDatanext)
								{
									lbldate.Text = values.Date;
									 
									lblfrom.Text = values.Start;
									lblTo.Text = values.End;
									lblTitletag.Text = values.Title;

									lblTitletag.ClassId = values.sessionid.ToString();
									lblnextsessiontag.Text = "Next session from your schedule";
								}

							}
						}
						else
						{
							// An empty schedule list leaves the presenting session as the only
							// candidate.
							lbldate.Text = eventpresentertop.Date;
							 
							lblfrom.Text = eventpresentertop.Start;
							lblTo.Text = eventpresentertop.End;
							lblTitletag.Text = eventpresentertop.Title;

							lblTitletag.ClassId = eventpresentertop.sessionid.ToString();
							lblnextsessiontag.Text = "Next session you are presenting";
						}

					}
					else if (eventDatanext.Count > 0)
					{
						foreach (var values in eventDatanext)
						{
							lbldate.Text = values.Date;
							 
							lblfrom.Text = values.Start;
							lblTo.Text = values.End;
							lblTitletag.Text = values.Title;

							lblTitletag.ClassId = values.sessionid.ToString();
							lblnextsessiontag.Text = "Next session from your schedule";
						}
					}
					else
					{
						// There is no hosted session, no presenting session and no scheduled
						// session, so the card is collapsed.
						stkWelcometag.HeightRequest = 0;
					}
				}
				else if (eventpresentertop != null)
				{
					 
					lbldate.Text = eventpresentertop.Date;
					 
					lblfrom.Text = eventpresentertop.Start;
					lblTo.Text = eventpresentertop.End;
					lblTitletag.Text = eventpresentertop.Title;

					lblTitletag.ClassId = eventpresentertop.sessionid.ToString();
					lblnextsessiontag.Text = "Next session you are presenting";
				}
				else
				{
					stkWelcometag.HeightRequest = 0;
				}
			}
			else if (App.userInfo.is_host == "yes")
			{
				// The schedule list is fetched even when a hosted session exists. Its last
				// start_utc is captured before the count is checked; for an empty list,
				// timestampnext stays empty and is never parsed.
				EventData eventtophost = db_Session_Local_DB.getTopsessionforHost(App.userInfo.userid, App.Datestamnp);

				List<EventData> eventDatanext = db_Session_Local_DB.getsessionforattendee(App.userInfo.userid, App.Datestamnp);
				string timestampnext = "";
				if (eventtophost != null)
				{
					if (eventDatanext != null)
					{

						foreach (var values in eventDatanext)
						{
							timestampnext = values.start_utc;
						}

						if (eventDatanext.Count > 0)
						{

							// The hosted session is shown when the schedule's last entry starts at
							// or after it.
							if (Convert.ToDateTime(timestampnext) >= Convert.ToDateTime(eventtophost.start_utc))
							{
								// Example: a last schedule entry at 14:00 against a hosted session
								// at 13:00 gives true, so the hosted session is shown. A schedule
								// entry at 12:00 would be shown instead.
								lbldate.Text = eventtophost.Date;
								 
								lblfrom.Text = eventtophost.Start;
								lblTo.Text = eventtophost.End;
								lblTitletag.Text = eventtophost.Title;

								lblTitletag.ClassId = eventtophost.sessionid.ToString();
								lblnextsessiontag.Text = "Next session you are hosting";
							}
							else
							{
								foreach (var values in eventDatanext)
								{
									lbldate.Text = values.Date;
									 
									lblfrom.Text = values.Start;
									lblTo.Text = values.End;
									lblTitletag.Text = values.Title;

									lblTitletag.ClassId = values.sessionid.ToString();

								}
								lblnextsessiontag.Text = "Next session from your schedule";
							}
						}
						else
						{
							lbldate.Text = eventtophost.Date;
							 
							lblfrom.Text = eventtophost.Start;
							lblTo.Text = eventtophost.End;
							lblTitletag.Text = eventtophost.Title;

							lblTitletag.ClassId = eventtophost.sessionid.ToString();
							lblnextsessiontag.Text = "Next session you are hosting";
						}
					}
					else
					{
						// A null schedule list leaves the hosted session as the only candidate.
						lbldate.Text = eventtophost.Date;
						 
						lblfrom.Text = eventtophost.Start;
						lblTo.Text = eventtophost.End;
						lblTitletag.Text = eventtophost.Title;

						lblTitletag.ClassId = eventtophost.sessionid.ToString();
						lblnextsessiontag.Text = "Next session you are hosting";
					}
				}
				else if (eventDatanext != null)
				{
					if (eventDatanext.Count > 0)
					{
						foreach (var values in eventDatanext)
						{
							lbldate.Text = values.Date;
							 
							lblfrom.Text = values.Start;
							lblTo.Text = values.End;
							lblTitletag.Text = values.Title;

							lblTitletag.ClassId = values.sessionid.ToString();


						}
						 
						lblnextsessiontag.Text = "Next session from your schedule";
					}
					else
					{
						stkWelcometag.HeightRequest = 0;
					}
				}
				else
				{
					stkWelcometag.HeightRequest = 0;
				}
			}

			else if ((App.userInfo.is_presenter == "yes" && App.userInfo.presenter_id != "0"))
			{
				// This uses the same comparison as the host-only branch, with the presenting
				// session in place of the hosted one. It is only reached when presenter_id is not
				// "0".
				EventData eventpresentertop = db_Session_Local_DB.getTopsessionforPresenter(App.userInfo.presenter_id, App.Datestamnp);

				List<EventData> eventDatanext = db_Session_Local_DB.getsessionforattendee(App.userInfo.userid, App.Datestamnp);

				if (eventpresentertop != null)
				{
					if (eventDatanext != null)
					{
						if (eventDatanext.Count > 0)
						{
							string timestampnext = "";
							foreach (var values in eventDatanext)
							{
								timestampnext = values.start_utc;
							}

							// Ties go to the presenting session. Example: both entries starting at
							// 15:00 gives true, so the presenting session is shown.
							if (Convert.ToDateTime(timestampnext) >= Convert.ToDateTime(eventpresentertop.start_utc))
							{
								lbldate.Text = eventpresentertop.Date;
								 
								lblfrom.Text = eventpresentertop.Start;
								lblTo.Text = eventpresentertop.End;
								lblTitletag.Text = eventpresentertop.Title;

								lblTitletag.ClassId = eventpresentertop.sessionid.ToString();
								lblnextsessiontag.Text = "Next session you are presenting";

							}
							else if (eventDatanext.Count > 0)
							{
								foreach (var values in eventDatanext)
								{
									lbldate.Text = values.Date;
									 
									lblfrom.Text = values.Start;
									lblTo.Text = values.End;
									lblTitletag.Text = values.Title;

									lblTitletag.ClassId = values.sessionid.ToString();
									
								}
								lblnextsessiontag.Text = "Next session from your schedule";
							}
							else
							{
								stkWelcometag.HeightRequest = 0;
							}
						}
						else
						{
							lbldate.Text = eventpresentertop.Date;
							 
							lblfrom.Text = eventpresentertop.Start;
							lblTo.Text = eventpresentertop.End;
							lblTitletag.Text = eventpresentertop.Title;

							lblTitletag.ClassId = eventpresentertop.sessionid.ToString();
							lblnextsessiontag.Text = "Next session you are presenting";

						}
					}
					else
					{
						lbldate.Text = eventpresentertop.Date;
						 
						lblfrom.Text = eventpresentertop.Start;
						lblTo.Text = eventpresentertop.End;
						lblTitletag.Text = eventpresentertop.Title;

						lblTitletag.ClassId = eventpresentertop.sessionid.ToString();
						lblnextsessiontag.Text = "Next session you are presenting";

					}

				}
				else if (eventDatanext != null)
				{
					if (eventDatanext.Count > 0)
					{
						foreach (var values in eventDatanext)
						{
							lbldate.Text = values.Date;
							 
							lblfrom.Text = values.Start;
							lblTo.Text = values.End;
							lblTitletag.Text = values.Title;

							lblTitletag.ClassId = values.sessionid.ToString();

						}
						lblnextsessiontag.Text = "Next session from your schedule";
					}
					else
					{
						stkWelcometag.HeightRequest = 0;
					}
				}
				else
				{
					stkWelcometag.HeightRequest = 0;
				}
				
			}
			else
			{
				stkWelcometag.HeightRequest = 0;
			}


			// One recognizer is shared by the title label and the whole card, so a tap on either
			// one runs the single handler attached below.
			tapGestureForNextSession = new TapGestureRecognizer();

			lblTitletag.GestureRecognizers.Add(tapGestureForNextSession);
			stkWelcometag.GestureRecognizers.Add(tapGestureForNextSession);

            _DatabaseNotification.uprecordisarchivedReArchive();
            _Database_Notification_Session.uprecordisarchivedReArchive();

            SessionFullNotificationData sessionNotificationData = new SessionFullNotificationData();
            sessionNotificationData.getAllItem();

            master_notification_DB notificationDatabase = new master_notification_DB();
            notificationDatabase.GetItemsForHomeTest();


            // Starting mode: active notifications are shown, and the button offers the archived
            // view. Every later method reads this text to know which mode is current.
            btnviewall.Text = "View Archived";

			// Device.OS decides which list is used. iOS binds the swipe list through
			// ProjectViewModel filtered with "showOnlyActive", while Android fills
			// listviewNotification itself. Each platform collapses one list stack to height 0, and
			// other platforms get neither list.
			if (Device.OS == TargetPlatform.iOS)
			{
				stkiosList.HeightRequest = 0;
				
				BindingContext = new ProjectViewModel("showOnlyActive", App.Datestamnp);
				swipeListView.HeightRequest = App.ScreenHeight;

			}
			else if (Device.OS == TargetPlatform.Android)
			{
				// Each button gets a quarter of the screen width, for example 90 on a screen 360
				// wide. Later rebuilds set btnviewall to 30% instead.
				btnviewall.WidthRequest = App.ScreenWidth * (25.0 / 100.0);
				btnRefresh.WidthRequest = App.ScreenWidth * (25.0 / 100.0);

				stkandroList.HeightRequest = 0;
				
				// Notifications for org users are queried with the fixed key "exhibitor" in place
				// of a user id.
				if(App.isORG_User == "1"){
                    
					listviewNotification.ItemsSource = new ObservableCollection<Notification>(_DatabaseNotification.GetItemsForHome(App.Datestamnp, "exhibitor"));

				}
				else{
                    
                    listviewNotification.ItemsSource = new ObservableCollection<Notification>(_DatabaseNotification.GetItemsForHome(App.Datestamnp, App.userInfo.userid));

				}
				listviewNotification.HeightRequest = App.ScreenHeight;

			}
            

			// Singleclick is static, so one pending tap blocks taps on every Home instance. It
			// returns to 0 when each tap handler ends.
			// AcquireTapLock is a second guard on top of it.
			tapGestureForNextSession.Tapped += async (object sender, EventArgs e) =>
			{
				// If the flag is already 1, this tap is dropped without touching the flag, so the
				// tap that set it keeps ownership of the reset.
				if (Singleclick == 0)
				{
					Singleclick = 1;
				}
				else
				{
					return;
				}

				if (this.AcquireTapLock())
				{

					try
					{
						using (Acr.UserDialogs.UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
						{

							// ClassId holds the session id written by the role branches.
							// Convert.ToInt32 returns 0 for a null ClassId and throws on text that
							// is not a number, which the catch below reports.
							Attendee detailsentry = new Attendee(Convert.ToInt32(lblTitletag.ClassId));

							// The push is awaited, so the loading overlay stays up until it
							// finishes and the flag is cleared only after that.
							await Navigation.PushAsync(detailsentry);

							Singleclick = 0;
						}

					}
					catch (Exception ex)
					{
						Singleclick = 0;
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
					}
				}
				// Taps are free again also when the tap lock refused this one.
				Singleclick = 0;
			};

			// Org users see stkfororgusers in place of the session card. Everyone else sees the
			// card, which may already have been collapsed to height 0 above.
			stkWelcometag.IsVisible = false;
            stkfororgusers.IsVisible = false;
			if (App.isORG_User == "1")
			{
                stkfororgusers.IsVisible = true;
			}
			else
			{
				stkWelcometag.IsVisible = true;
			}
		}

		/// <summary>
		/// Returns the server datestamp when connected. It falls back to the current Unix time in
		/// seconds, as text, when the device is offline, when the server returns an empty string,
		/// or when the download throws. Callers still check with IsNullOrEmpty before assigning
		/// App.Datestamnp.
		/// </summary>
		public async Task<string> Getserverdatestamp()
		{
			string datestamp = "";
			try
			{
				

				if (CrossConnectivity.Current.IsConnected)
				{
					 datestamp = await WebControl.DownloadServerDatestamp(); 
					if(datestamp == ""){  
						// TotalSeconds is a double, so the text can carry a fraction: 90.5 seconds
						// after the epoch gives "90.5", formatted with the current culture.
						datestamp = (DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds.ToString(); 
					}
				}
				else
				{
					 datestamp = (DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds.ToString();
				}
			}
			catch (Exception ex)
			{
				datestamp = (DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds.ToString();
				Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
			}
			return datestamp;

		}

        /// <summary>
        /// Handler for App.UpdateNotifications and the target of every successful download on this
        /// page. It is async void, so callers do not wait for it, and it catches its own
        /// exceptions. It rebuilds whichever list the btnviewall text says is showing.
        /// </summary>
        protected async void updatingNotification(object sender, EventArgs e)
        {
			try
			{
				// The notifications the downloads staged join the stored ones, which the lists show.
				Dummymaster_notification staged = new Dummymaster_notification();
				staged.Move_Notification_Data();
				staged.DeleteItem();

				// The datestamp is refreshed before the lists are queried, so the queries use the
				// newest value.
				string latestdatestampfromserver = await Getserverdatestamp();

				if (!string.IsNullOrEmpty(latestdatestampfromserver))
				{
					App.Datestamnp = latestdatestampfromserver;
				}
				if (Device.OS == TargetPlatform.iOS)
				{
					// Active mode keeps the "showOnlyActive" filter; archived mode binds with an
					// empty filter string.
					if(btnviewall.Text == "View Archived"){
                        
						stkiosList.HeightRequest = 0;
						BindingContext = new ProjectViewModel("showOnlyActive", App.Datestamnp);
						swipeListView.HeightRequest = App.ScreenHeight;

					}else{
                        
						stkiosList.HeightRequest = 0;
						BindingContext = new ProjectViewModel("", App.Datestamnp);
						swipeListView.HeightRequest = App.ScreenHeight;
					} 

				}
				else if (Device.OS == TargetPlatform.Android)
				{

					if (btnviewall.Text == "View Archived")
					{
						// Unlike the constructor's 25%, rebuilds give btnviewall 30% of the screen
						// width, for example 108 on a screen 360 wide.
						btnviewall.WidthRequest = App.ScreenWidth * (30.0 / 100.0);
						stkandroList.HeightRequest = 0;
						
						if(App.isORG_User == "1"){
							listviewNotification.ItemsSource = new ObservableCollection<Notification>(_DatabaseNotification.GetItemsForHome(App.Datestamnp, "exhibitor"));

						}else{
							listviewNotification.ItemsSource = new ObservableCollection<Notification>(_DatabaseNotification.GetItemsForHome(App.Datestamnp, App.userInfo.userid));

						}
                        
						listviewNotification.HeightRequest = App.ScreenHeight;
					}
					else
					{ 
						btnviewall.WidthRequest = App.ScreenWidth * (30.0 / 100.0);
						stkandroList.HeightRequest = 0;
						
						if(App.isORG_User == "1"){
							listviewNotification.ItemsSource = new ObservableCollection<Notification>(_DatabaseNotification.GetItemsForHomeArchived(App.Datestamnp, "exhibitor"));

						}else{
							listviewNotification.ItemsSource = new ObservableCollection<Notification>(_DatabaseNotification.GetItemsForHomeArchived(App.Datestamnp, App.userInfo.userid));

						}
						listviewNotification.HeightRequest = App.ScreenHeight;
					}

				}
			}
			catch (Exception ex)
			{
				Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
			}
        }

		/// <summary>
		/// Handles a button on a swipe-list row, which arrives as the button's CommandParameter: a
		/// SwipeItemView whose BoundItem is an ItemClass. When App.Completed_swaipe is 1, a swipe
		/// has finished and the button archives the row. Otherwise it opens the row's details and
		/// sets the flag back to 0.
		/// </summary>
		private void RemoveElement(object sender, EventArgs e)
        {
            
		    if (App.Completed_swaipe == 1)
			{
				TelneTo.SwipeList.SwipeItemView item = (sender as Button).CommandParameter as TelneTo.SwipeList.SwipeItemView;
				swipeListView.PreventXamarinBug();
				ItemClass itemcls = (ItemClass)item.BoundItem;

                // An IsFromNotification of 1 marks a row from the master notification table. Any
                // other value is archived in the session notification table.
                if(itemcls.IsFromNotification == 1){
					_DatabaseNotification.uprecordisarchived(itemcls.id);
                    
				}
                else{
					_Database_Notification_Session.updateRecordIsArchived(itemcls.id);
                }

				// In active mode the list is rebound so the archived row leaves it. In archived
				// mode the database call above has still run, and the user gets a warning.
				if(btnviewall.Text == "View Archived"){
					BindingContext = new ProjectViewModel("showOnlyActive", App.Datestamnp);

				}else{
					
					// This alert is not awaited, so the lines below run while it is still open.
					DisplayAlert("Warning","You already archived this notification","OK");

				}

				swipeListView.HeightRequest = App.ScreenHeight;
				// The row returns to its unswiped state after either outcome.
				item.PristineItem();
			} 
			else{

                TelneTo.SwipeList.SwipeItemView item = (sender as Button).CommandParameter as TelneTo.SwipeList.SwipeItemView;
                swipeListView.PreventXamarinBug();
                ItemClass itemcls = (ItemClass)item.BoundItem;

				try
				{
					

					if (itemcls != null)
					{


						 
						Title = "";
						// The push is not awaited, so App.Completed_swaipe is reset as soon as the
						// push starts.
						Navigation.PushAsync(new TelneTo.Pages.Notification_Details(itemcls.id, itemcls.title, itemcls.IsFromNotification.ToString(), itemcls.sessionID, itemcls.status, itemcls.urgent));
					}
				}
				catch (Exception ex)
				{
					Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
				}

				App.Completed_swaipe = 0;
			}
        }

		/// <summary>
		/// Android list tap that opens the tapped Notification's details. PushAsync is not awaited,
		/// so the loading overlay closes and Singleclick is reset right after the push starts, not
		/// after it ends.
		/// </summary>
		void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (Singleclick == 0)
            {
                Singleclick = 1;
            }
            else
            {
                return;
            }

            if (this.AcquireTapLock())
			{
                try
				{
					using (Acr.UserDialogs.UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
					{
						
						Title = "";
						Notification itemData = (Notification)e.Item;
						Navigation.PushAsync(new TelneTo.Pages.Notification_Details(itemData.id, itemData.title, itemData.IsFromNotification.ToString(), itemData.sessionID, itemData.status, itemData.urgent));

						Singleclick = 0;
					}
					
				}
				catch (Exception ex)
				{
					Singleclick = 0;
					Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
				}
			}
            // Taps are free again also when the tap lock refused this one.
            Singleclick = 0;
        }

		/// <summary>
		/// iOS swipe-list tap. It opens the ItemClass's details only when App.Completed_swaipe is
		/// 0, so the tap that ends a swipe opens nothing. Unlike RemoveElement, this handler does
		/// not reset App.Completed_swaipe.
		/// </summary>
		void swipeListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (Singleclick == 0)
            {
                Singleclick = 1;
            }
            else
            {
                return;
            }

            if (this.AcquireTapLock())
            {
                try
                {
                    if (App.Completed_swaipe == 0)
                    {
                        if (e.Item != null)
                        {
                            
                            Title = "";
                            ItemClass itemData = (ItemClass)e.Item;
                            Navigation.PushAsync(new TelneTo.Pages.Notification_Details(itemData.id, itemData.title, itemData.IsFromNotification.ToString(), itemData.sessionID, itemData.status, itemData.urgent));
                            Singleclick = 0;
                        }
                    }

                }
                catch (Exception ex)
				{
					Singleclick = 0;
					Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
				}
            }
            // Taps are free again also when this one opened nothing.
            Singleclick = 0;
        }

        /// <summary>
        /// Cancel button on a swiped row: returns the row to its unswiped state without archiving
        /// it.
        /// </summary>
        void Cancel_Clicked(object sender, System.EventArgs e)
        {
            TelneTo.SwipeList.SwipeItemView item = (sender as Button).CommandParameter as TelneTo.SwipeList.SwipeItemView;
            item.PristineItem();
        }

		/// <summary>
		/// Android context-menu archive. The datestamp is refreshed first, but only when the device
		/// reports a connection and the server answers on port 80 within 5000 ms. A reachability
		/// check that throws is logged and treated as unreachable.
		/// </summary>
		async void MenuItem_Clicked(object sender, System.EventArgs e)
        {
			if (CrossConnectivity.Current.IsConnected)
			{
				bool isconnected = false;
				try
				{
					if (await CrossConnectivity.Current.IsRemoteReachable("www.conference-server.example", 80, 5000))
					{
						isconnected = true;
					}

				}
				catch (Exception ex)
				{
					Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
				}

				if (isconnected)
				{
					string latestdatestampfromserver = await Getserverdatestamp();

					if (!string.IsNullOrEmpty(latestdatestampfromserver))
					{
						App.Datestamnp = latestdatestampfromserver;
					}
				}
			}

			try
			{
				// The menu item's CommandParameter is the row's Notification. A null value throws
				// on the next line, and that exception is caught and reported below.
				Notification datatobearchived = (sender as Xamarin.Forms.MenuItem).CommandParameter as Notification;
				if(datatobearchived.IsFromNotification == 1){
					_DatabaseNotification.uprecordisarchived(datatobearchived.id);
				}
				else{
					_Database_Notification_Session.updateRecordIsArchived(datatobearchived.id);

				}

				// Only active mode rebuilds the Android list. Archived mode shows a warning after
				// the archive write above has already run.
				if(btnviewall.Text == "View Archived"){
					btnviewall.WidthRequest = App.ScreenWidth * (30.0 / 100.0);
					stkandroList.HeightRequest = 0;
					
					if(App.isORG_User == "1"){
						listviewNotification.ItemsSource = new ObservableCollection<Notification>(_DatabaseNotification.GetItemsForHome(App.Datestamnp, "exhibitor"));

					}else{
						listviewNotification.ItemsSource = new ObservableCollection<Notification>(_DatabaseNotification.GetItemsForHome(App.Datestamnp, App.userInfo.userid));
					}
					listviewNotification.HeightRequest = App.ScreenHeight;
				}else{

					await DisplayAlert("Warning", "You already archived this notification", "OK");

				}

				btnviewall.IsVisible = true;
				
			}
			catch (Exception ex)
			{
				Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
			}
        }

		/// <summary>
		/// Refresh button. A Clear-mask overlay stays up through the check and download, and each
		/// failure path ends in an alert: no connection, server not reachable, or a download result
		/// of 0. updatingNotification is async void and is not awaited, so its rebuild can finish
		/// after the overlay closes.
		/// </summary>
		async void btnrefresh_Cick(object sender, System.EventArgs e)
        {
			using (Acr.UserDialogs.UserDialogs.Instance.Loading("Please wait..",null,null,true,MaskType.Clear))
			{
				if (CrossConnectivity.Current.IsConnected)
				{

					bool isconnected = false;
					try
					{
						if (await CrossConnectivity.Current.IsRemoteReachable("www.conference-server.example", 80, 5000))
						{
							isconnected = true;
						}

					}
					catch (Exception ex)
					{
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
					}

					if (isconnected)
					{
						try
						{
							string latestdatestampfromserver = await Getserverdatestamp();

							if (!string.IsNullOrEmpty(latestdatestampfromserver))
							{
								App.Datestamnp = latestdatestampfromserver;
							}

							if (App.isORG_User == "1")
							{
								// Org users download with "0" and the "exhibitor" key; other users
								// pass a fixed number and their user id. A nonzero result triggers
								// updatingNotification, and 0 is reported as an unreachable
								// server.
								if(await WebControl.Download_NotificationData_FromAppcs(App.EventID, "0","exhibitor") != 0){
									updatingNotification(null,null);
								}else{
									await DisplayAlert("", "Cannot reach to the server.", "Ok");
								}

							}
							else
							{
								if (await WebControl.Download_NotificationData_FromAppcs(App.EventID, "1542133626", App.userInfo.userid) != 0)
								{
									updatingNotification(null, null);
								}
								else
								{
									await DisplayAlert("", "Cannot reach to the server.", "Ok");
								}
							}
						}
						catch (Exception ex)
						{
							Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
						}
					}
					else
					{
						await DisplayAlert("", "Cannot reach to the server.", "Ok");
					}

				}
				else
				{
					await DisplayAlert("", "You need active internet connection.", "Ok");
				}
			}

        }

		/// <summary>
		/// Silent download started by the constructor. It makes the same checks as the refresh
		/// button but shows no alerts, and it always sends the user id, including for org users.
		/// Failures are only logged; on a nonzero result, updatingNotification rebuilds the list.
		/// </summary>
		protected async void DownloadUpdatedNotifications(object sender, EventArgs e)
		{
			if (CrossConnectivity.Current.IsConnected)
			{

				bool isconnected = false;
				try
				{
					if (await CrossConnectivity.Current.IsRemoteReachable("www.conference-server.example", 80, 5000))
					{
						isconnected = true;
					}

				}
				catch (Exception ex)
				{
					Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
				}

				if (isconnected)
				{
					try
					{
						if (await WebControl.Download_NotificationData_FromAppcs(App.EventID, "1542133626", App.userInfo.userid) != 0)
						{
							updatingNotification(null, null);
						}
					}
					catch (Exception ex)
					{
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
					}
				}
			}
		}

		/// <summary>
		/// Toggles between the active and archived lists. The datestamp is refreshed only when the
		/// server is reachable; otherwise the stored App.Datestamnp is used. The button text
		/// changes last, so a failure during the rebuild leaves the mode as it was.
		/// </summary>
		async void ViewAll_Clicked(object sender, System.EventArgs e) 
        {
            if (CrossConnectivity.Current.IsConnected)
            {

                bool isconnected = false;
                try
                {
                    if (await CrossConnectivity.Current.IsRemoteReachable("www.conference-server.example", 80, 5000))
                    {
                        isconnected = true;
                    }

                }
                catch (Exception ex)
                {
					Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }

                if (isconnected)
                {

					string latestdatestampfromserver = await Getserverdatestamp();

					if (!string.IsNullOrEmpty(latestdatestampfromserver))
					{
						App.Datestamnp = latestdatestampfromserver;
					}

                }
            }

            try
            {
				// Switching to the archived view hides the note label, the separator and the
				// refresh button; switching back to active shows them again.
				if (btnviewall.Text == "View Archived")
				{
					lblnotelebel.IsVisible = false;
					boxseperationss.IsVisible = false;
                    btnRefresh.IsVisible = false;
                    
					if (Device.OS == TargetPlatform.iOS)
					{
						stkiosList.HeightRequest = 0;
						// iOS uses an empty filter here, against "showOnlyActive" for the active
						// view. Android uses GetItemsForHomeArchived here in place of
						// GetItemsForHome.
						BindingContext = new ProjectViewModel("", App.Datestamnp);
						swipeListView.HeightRequest = App.ScreenHeight;

					}
					else if (Device.OS == TargetPlatform.Android)
					{
						stkandroList.HeightRequest = 0;
						
						if(App.isORG_User == "1"){
							listviewNotification.ItemsSource = new ObservableCollection<Notification>(_DatabaseNotification.GetItemsForHomeArchived(App.Datestamnp, "exhibitor"));

						}else{
						    
                            listviewNotification.ItemsSource = new ObservableCollection<Notification>(_DatabaseNotification.GetItemsForHomeArchived(App.Datestamnp, App.userInfo.userid));

						}
						listviewNotification.HeightRequest = App.ScreenHeight;
					}

					btnviewall.Text = "View Active";
				}
				else
				{
					lblnotelebel.IsVisible = true;

					boxseperationss.IsVisible = true;
					
                    btnRefresh.IsVisible = true;
					
					if (Device.OS == TargetPlatform.iOS)
					{
						stkiosList.HeightRequest = 0;

						BindingContext = new ProjectViewModel("showOnlyActive", App.Datestamnp);
						swipeListView.HeightRequest = App.ScreenHeight;

					}
					else if (Device.OS == TargetPlatform.Android)
					{
						stkandroList.HeightRequest = 0;
						
						if(App.isORG_User == "1"){
							listviewNotification.ItemsSource = new ObservableCollection<Notification>(_DatabaseNotification.GetItemsForHome(App.Datestamnp, "exhibitor"));
						}else{
						    
                            listviewNotification.ItemsSource = new ObservableCollection<Notification>(_DatabaseNotification.GetItemsForHome(App.Datestamnp, App.userInfo.userid));
						}
						listviewNotification.HeightRequest = App.ScreenHeight;
					}
					btnviewall.Text = "View Archived";
				}
              
            }
            catch (Exception ex)
            {
				Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }

        }
    }
}
