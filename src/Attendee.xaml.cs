/*
 * Shows one conference session's details on a Xamarin.Forms page. The constructor takes the
 * session id and does all of the setup in one pass. It sizes controls from the screen size for
 * each platform, reads session, presenter, handout and category data from local database helpers,
 * checks seat availability online, and decides which host-only actions appear. The tap handlers
 * push other pages or start file downloads. Most of them pass through the static Singleclick gate
 * and the ITapLock first, and an availability probe leaves its result in the static reachablecheck
 * field. Three tab handlers swap the visible detail stack, using a white background as the record
 * of the selected tab. The schedule button uses its own text as its state.
 */
using FFImageLoading.Forms;
using Plugin.Connectivity;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using TelneTo.Models;
using TelneTo.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using System.IO;
using Microsoft.AppCenter.Crashes;

namespace TelneTo
{
    public partial class Attendee : ContentPage, ITapLock
    {
        ShareMyInfoData _databaseShareMyInfo;
        /// <summary>
        /// Because this field is static, all Attendee pages share one instance. The first
        /// constructor to run creates it, and later pages reuse it.
        /// </summary>
        private static CheckValidLoginData _dbCheckValidLogin = null;
        private static HttpClient _client = new HttpClient();
        /// <summary>
        /// Backing store for AllPresentersData. The property getter creates an empty collection
        /// here on first read.
        /// </summary>
        private ObservableCollection<presenter_main_Local> _listData;
        /// <summary>
        /// Backing store for AllMaterialHandOUtData, which is filled lazily in the same way as the
        /// presenter list.
        /// </summary>
        ObservableCollection<materials_handouts_master_Local> _ListDOC;
        /// <summary>
        /// Instance fields start null for each new page, so each null check in the constructor
        /// creates a fresh helper for that page.
        /// </summary>
        presenter_session_relativ_DB _database_presenter;
        tbl_FileDownload _DatabaseFileDownlaod;
        session_topics_master_Local_DB _databseTopic;
        session_type_master_Local_DB _database_type;
        session_audience_master_Local_DB _database_audience;
        session_theme_master_Local_DB _database_theme;
        Myscheduledata_Local_DB _database_myschedule;
        materials_handouts_master_Local_DB _databaseMaterial;
        EventDatafromLocal _database;
        presenter_main_Local_Db _databasePresenter;
        /// <summary>
        /// This field is static, so it survives from one page to the next. The constructor
        /// overwrites it only when event data is found. A value of "yes" collapses the session
        /// survey row.
        /// </summary>
        public static string isnonsession = "";
        /// <summary>
        /// The static result of the last CheckReachableConnection run. The constructor reads it
        /// right after waiting on the probe. Other handlers declare a local of the same name and do
        /// not touch this field.
        /// </summary>
        public static bool reachablecheck = false;
        /// <summary>
        /// Stays 0 unless the event data loop assigns df.sessionid. Both schedule add and schedule
        /// remove send this value, not the constructor's selecteddataID.
        /// </summary>
        int SessionID = 0;
        /// <summary>
        /// Filled from the event's Introduction_user field. It is compared with the signed-in user
        /// id to decide whether the host-only actions show.
        /// </summary>
        string currentuserGuid = "";

        /// <summary>
        /// These six recognizers are created in the constructor and attached to their labels before
        /// any Tapped handler is added. Each one fires on a single tap.
        /// </summary>
        Xamarin.Forms.TapGestureRecognizer tapGestureRecognizerShareMyContact;
        Xamarin.Forms.TapGestureRecognizer tapGestureRecognizersessionSurvey;
        Xamarin.Forms.TapGestureRecognizer tapGestureRecognizerDownloadIntro;
        Xamarin.Forms.TapGestureRecognizer tapGestureRecognizerSessionHost;
        Xamarin.Forms.TapGestureRecognizer tapGestureRecognizerSessionFeedBack;
        Xamarin.Forms.TapGestureRecognizer tapGestureRecognizersendcustomemsgtostaff;


        public TapLockVars TapLockVars { get; set; }

        /// <summary>
        /// A value of 0 means no guarded handler is running, and 1 means one has claimed the gate.
        /// Each guarded path sets it back to 0 on success, on an exception, and when the lock is
        /// refused.
        /// </summary>
        private static int Singleclick = 0;

        /// <summary>
        /// selecteddataID is the key for every local lookup below: schedule count, handouts,
        /// presenters, categories, the full-session table and the event record. Each setup block
        /// has its own try/catch, so a failure in one block is logged and the later blocks still
        /// run.
        /// </summary>
        public Attendee(int selecteddataID)
        {
            try
            {
                // This records the current page name on the App class before any other setup work.
                App.PageName = "Attendee";
                InitializeComponent();
                // The background is switched to white only after the logo is set. If the theme
                // lookup or the icon conversion throws, the page keeps this yellow background.
                this.BackgroundColor = Color.Yellow;

                try
                {
                    ThemeData _themeData = new ThemeData();
                    string EventLogo = "";
                    EventLogo = _themeData.GetOtherLogoImage();
                    // The string returned by ThemeData is converted to a FileImageSource and shown
                    // as the navigation bar title icon. The back button title is then set to an
                    // empty string.
                    NavigationPage.SetTitleIcon(this, (FileImageSource)EventLogo);
                    NavigationPage.SetBackButtonTitle(this, "");
                    this.BackgroundColor = Color.White;
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
                // This lazy creation happens once per process, because the field is static. Later
                // pages find it already set.
                if (_dbCheckValidLogin == null)
                {
                    _dbCheckValidLogin = new CheckValidLoginData();
                }
                if (_databaseShareMyInfo == null)
                {
                    _databaseShareMyInfo = new ShareMyInfoData();
                }
                // The separator views and their container are stretched to the full screen width,
                // so the lines span the page.
                this.stkboxview.WidthRequest = App.ScreenWidth;
                this.bxviewhostmanu.WidthRequest = App.ScreenWidth;
                this.bxviewhostmanu1.WidthRequest = App.ScreenWidth;
                #region width the heigth for elements

                try
                {
                    this.stktitlestack.WidthRequest = App.ScreenWidth;
                    // Each category caption takes 23 percent of the width. On a 400-unit-wide
                    // screen, 400 * 23 / 100 gives 92 for each of the four captions. The value
                    // labels next to them get a 5-unit left margin.
                    this.lblType.WidthRequest = App.ScreenWidth * 23 / 100;
                    this.lblTheme.WidthRequest = App.ScreenWidth * 23 / 100;
                    this.lblAudience.WidthRequest = App.ScreenWidth * 23 / 100;
                    this.lblTopic.WidthRequest = App.ScreenWidth * 23 / 100;
                    this.lblTypetxt.Margin = new Thickness(5, 0, 0, 0);
                    this.lblThemetxt.Margin = new Thickness(5, 0, 0, 0);
                    this.lblAudiencetxt.Margin = new Thickness(5, 0, 0, 0);
                    this.lblTopictxt.Margin = new Thickness(5, 0, 0, 0);


                    this.stkupper.Padding = new Thickness(0, 0, 0, 5);

                    // The header is 18 percent of the screen height. On an 800-unit screen that is
                    // 800 * 18 / 100 = 144.
                    this.stkupper.HeightRequest = (App.ScreenHeight * 18) / 100;
                    this.stkupper.WidthRequest = App.ScreenWidth;

                    this.btnaddToMyShedule.HeightRequest = 35;
                    // The schedule button sits 20 percent of the width away from the right edge,
                    // which is 80 units on a 400-unit screen. Its height of 35 is raised to 40 on
                    // Android below.
                    this.btnaddToMyShedule.Margin = new Thickness(0, 0, (App.ScreenWidth * 20) / 100, 0);
                    this.frmsession.HeightRequest = 40;
                    this.frmDownloads.HeightRequest = 40;
                    this.frmPresenters.HeightRequest = 40;
                    // The session tab starts white. The three tab handlers treat a white frame as
                    // "already selected", so a first tap on Session returns early.
                    this.frmsession.BackgroundColor = Color.White;
                    this.btnsession.TextColor = Color.Black;
                    this.btnsession.BackgroundColor = Color.White;

                    // All three detail stacks share the same height of 41 percent. On an 800-unit
                    // screen that is 328, so switching tabs does not change the layout height.
                    this.stklabeldetail.HeightRequest = (App.ScreenHeight * 41) / 100;
                    this.stklabelpresenter.HeightRequest = (App.ScreenHeight * 41) / 100;
                    this.stklabelDownloads.HeightRequest = (App.ScreenHeight * 41) / 100;

                    this.stkshare.Margin = new Thickness(0, 0, 0, 1);
                    this.stkBlank.WidthRequest = (App.ScreenWidth * 25) / 100;
                    this.stkimage.WidthRequest = (App.ScreenWidth * 25) / 100;
                    this.stkimage.HeightRequest = (App.ScreenHeight * 6) / 100;
                    // Both tab sets start hidden here. The platform branch below then turns on
                    // only the set it uses: the Android buttons or the iOS frames.
                    this.frmsession.IsVisible = false;
                    this.frmDownloads.IsVisible = false;
                    this.frmPresenters.IsVisible = false;
                    this.btnsessionAndro.IsVisible = false;
                    this.btnPresenterAndro.IsVisible = false;
                    this.btnDownloadsAndro.IsVisible = false;
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
                #endregion
                // On Android the tabs are plain buttons. Silver with black text marks the selected
                // tab, and maroon with white text marks the others. The tab handlers repeat this
                // same color scheme.
                if (Device.OS == TargetPlatform.Android)
                {

                    this.stkandrobuttonstack.WidthRequest = App.ScreenWidth;
                    this.btnaddToMyShedule.HeightRequest = 40;
                    this.btnsessionAndro.IsVisible = true;
                    this.btnPresenterAndro.IsVisible = true;
                    this.btnDownloadsAndro.IsVisible = true;
                    this.btnsessionAndro.BackgroundColor = Color.Silver;
                    this.btnsessionAndro.TextColor = Color.Black;
                    this.btnPresenterAndro.BackgroundColor = Color.Maroon;
                    this.btnPresenterAndro.TextColor = Color.White;
                    this.btnDownloadsAndro.BackgroundColor = Color.Maroon;
                    this.btnDownloadsAndro.TextColor = Color.White;
                    // Organisation users get no Downloads tab and a disabled schedule button. The
                    // two remaining tabs each take half the width, for example 200 each on a
                    // 400-unit screen.
                    if (App.isORG_User == "1")
                    {
                        this.btnDownloadsAndro.IsVisible = false;
                        this.btnaddToMyShedule.IsEnabled = false;
                        this.btnsessionAndro.WidthRequest = App.ScreenWidth / 2;
                        this.btnPresenterAndro.WidthRequest = App.ScreenWidth/2;
                    }
                    else
                    {
                        this.btnaddToMyShedule.IsEnabled = true;
                        // Other users see three equal tabs, 400 / 3 each on a 400-unit screen, and
                        // an enabled schedule button.
                        this.btnsessionAndro.WidthRequest = App.ScreenWidth / 3;
                        this.btnPresenterAndro.WidthRequest = App.ScreenWidth/3;
                        this.btnDownloadsAndro.WidthRequest = App.ScreenWidth/3;
                    }
                }
                else if (Device.OS == TargetPlatform.iOS)
                {

                    // On iOS the tabs are frames. They are made visible here and then sized by
                    // user type.
                    this.frmsession.IsVisible = true;
                    this.frmDownloads.IsVisible = true;
                    this.frmPresenters.IsVisible = true;
                    if (App.isORG_User == "1")
                    {
                        this.frmDownloads.IsVisible = false;
                        this.btnaddToMyShedule.IsEnabled = false;
                        // With Downloads hidden, Session and Presenters split the width 50/50.
                        this.frmsession.WidthRequest = (App.ScreenWidth * 50) / 100;
                        this.frmPresenters.WidthRequest = (App.ScreenWidth * 50) / 100;
                    }
                    else
                    {
                        this.btnaddToMyShedule.IsEnabled = true;
                        // The three frame widths of 30, 34 and 36 percent add up to the full
                        // width. On a 400-unit screen they are 120, 136 and 144.
                        this.frmsession.WidthRequest = (App.ScreenWidth * 30) / 100;
                        this.frmDownloads.WidthRequest = (App.ScreenWidth * 34) / 100;
                        this.frmPresenters.WidthRequest = (App.ScreenWidth * 36) / 100;
                    }
                }
                try
                {
                    if (_DatabaseFileDownlaod == null)
                    {
                        _DatabaseFileDownlaod = new tbl_FileDownload();
                    }
                    if (_database == null)
                    {
                        _database = new EventDatafromLocal();
                    }
                    if (_databasePresenter == null)
                    {
                        _databasePresenter = new presenter_main_Local_Db();
                    }
                    if (_databaseMaterial == null)
                    {
                        _databaseMaterial = new materials_handouts_master_Local_DB();
                    }
                    if (_databseTopic == null)
                    {
                        _databseTopic = new session_topics_master_Local_DB();
                    }
                    if (_database_type == null)
                    {
                        _database_type = new session_type_master_Local_DB();
                    }
                    if (_database_audience == null)
                    {
                        _database_audience = new session_audience_master_Local_DB();
                    }
                    if (_database_theme == null)
                    {
                        _database_theme = new session_theme_master_Local_DB();
                    }
                    if (_database_myschedule == null)
                    {
                        _database_myschedule = new Myscheduledata_Local_DB();
                    }
                    if (_database_presenter == null)
                    {
                        _database_presenter = new presenter_session_relativ_DB();
                    }
                    // The text set here is the only state the schedule handler reads. It compares
                    // the text with "Add to my schedule" exactly, so both strings must stay as
                    // they are, casing included. A count above zero for this session, event and
                    // user means the session is already on the schedule.
                    if (_database_myschedule.GetCount(selecteddataID, App.EventID, App.userInfo.userid) > 0)
                    {
                        btnaddToMyShedule.Text ="Remove from My Schedule";
                    }
                    else
                    {
                        btnaddToMyShedule.Text = "Add to my schedule";
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }

                // Share My Contact Info
                try
                {
                    // The recognizers must exist before the Tapped handlers below are attached to
                    // them. Those handlers are added outside this try block.
                    tapGestureRecognizerShareMyContact = new TapGestureRecognizer();
                    tapGestureRecognizerShareMyContact.NumberOfTapsRequired = 1;
                    lblsharemycontactinfo.GestureRecognizers.Add(tapGestureRecognizerShareMyContact);

                    tapGestureRecognizerSessionHost = new TapGestureRecognizer();
                    tapGestureRecognizerSessionHost.NumberOfTapsRequired = 1;
                    lblhostsurvey.GestureRecognizers.Add(tapGestureRecognizerSessionHost);

                    tapGestureRecognizerSessionFeedBack = new TapGestureRecognizer();
                    tapGestureRecognizerSessionFeedBack.NumberOfTapsRequired = 1;
                    lblFeedBack.GestureRecognizers.Add(tapGestureRecognizerSessionFeedBack);

                    tapGestureRecognizersendcustomemsgtostaff = new TapGestureRecognizer();
                    tapGestureRecognizersendcustomemsgtostaff.NumberOfTapsRequired = 1;
                    lblsessionsendmsgtostaff.GestureRecognizers.Add(tapGestureRecognizersendcustomemsgtostaff);

                    tapGestureRecognizersessionSurvey = new TapGestureRecognizer();
                    tapGestureRecognizersessionSurvey.NumberOfTapsRequired = 1;
                    lblsessionSurvey.GestureRecognizers.Add(tapGestureRecognizersessionSurvey);


                    tapGestureRecognizerDownloadIntro = new TapGestureRecognizer();
                    tapGestureRecognizerDownloadIntro.NumberOfTapsRequired = 1;
                    lbldownloadIntroduction.GestureRecognizers.Add(tapGestureRecognizerDownloadIntro);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }

                // Opens the ShareMyInfo page for this session. The first argument is empty and the
                // second is the session id as text.
                tapGestureRecognizerShareMyContact.Tapped += async (sender, e) =>
                {
                    // Singleclick is static, so one tap on any handler blocks every tap handler on
                    // every Attendee instance until it is set back to 0. Each path resets it,
                    // including a tap the ITapLock below refuses.
                    if (Singleclick == 0)
                    {
                        Singleclick = 1;
                    }
                    else
                    {
                        return;
                    }
                    // The ITapLock is a second gate after Singleclick. Work runs only when
                    // AcquireTapLock returns true.
                    if (this.AcquireTapLock())
                    {
                        // The loading overlay stays up until the push has been awaited. The
                        // overlay is closed when the using block exits, whether the push succeeds
                        // or throws.
                        using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
                        {
                            try
                            {
                                var detailPage = new ShareMyInfo("", selecteddataID.ToString());
                                await Navigation.PushAsync(detailPage);
                                Singleclick = 0;
                            }
                            catch (Exception ex)
                            {
                                Singleclick = 0;
                                Crashes.TrackError(ex);
                            }
                        }
                    }
                    else
                    {
                        Singleclick = 0;
                    }

                };
                // Opens the custom message page with the session id and the text of lbltext. The
                // constructor fills lbltext from the event's Room field, and the handler reads it
                // at tap time.
                tapGestureRecognizersendcustomemsgtostaff.Tapped += async (sender, e) =>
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
                        using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
                        {
                            try
                            {
                                string speakername = "";
                                // A null or empty label text is replaced by an empty string, so
                                // Custom_message_page never receives null here.
                                if (!string.IsNullOrEmpty(lbltext.Text))
                                {
                                    speakername = lbltext.Text;
                                }
                                else
                                {
                                    speakername = "";
                                }
                                var detailPage = new Custom_message_page("" + selecteddataID.ToString(), speakername);
                                await Navigation.PushAsync(detailPage);
                                Singleclick = 0;
                            }
                            catch (Exception ex)
                            {
                                Singleclick = 0;
                                Crashes.TrackError(ex);
                            }
                        }
                    }
                    else
                    {
                        Singleclick = 0;
                    }
                };
                // Opens the survey page for this session. The id is passed as an int, not as text.
                tapGestureRecognizersessionSurvey.Tapped += async (sender, e) =>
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
                        using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
                        {
                            try
                            {
                                var detailPage = new SessionSurveyPage(selecteddataID);
                                await Navigation.PushAsync(detailPage);
                                Singleclick = 0;
                            }
                            catch (Exception ex)
                            {
                                Singleclick = 0;
                                Crashes.TrackError(ex);
                            }
                        }
                    }
                    else
                    {
                        Singleclick = 0;
                    }
                };
                // Opens the session status popup for the trimmed room label text and the session
                // id. If lbltext.Text is null, Trim throws; the catch then releases Singleclick
                // and logs the error.
                tapGestureRecognizerSessionHost.Tapped += async (sender, e) =>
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
                        using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
                        {
                            try
                            {
                                var detailPage = new sessionStatus_Popup(lbltext.Text.Trim(), selecteddataID.ToString());
                                await Navigation.PushAsync(detailPage);
                                Singleclick = 0;
                            }
                            catch (Exception ex)
                            {
                                Singleclick = 0;
                                Crashes.TrackError(ex);
                            }
                        }
                    }
                    else
                    {
                        Singleclick = 0;
                    }
                };
                // Opens the feedback form with the session title, the id as text, and the trimmed
                // room text, read from the labels at tap time.
                tapGestureRecognizerSessionFeedBack.Tapped += async (sender, e) =>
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
                        using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
                        {
                            try
                            {
                                var detailPage = new FeedBack_Forms(lblTitle.Text, selecteddataID.ToString(), lbltext.Text.Trim());
                                await Navigation.PushAsync(detailPage);
                                Singleclick = 0;
                            }
                            catch (Exception ex)
                            {
                                Singleclick = 0;
                                Crashes.TrackError(ex);
                            }
                        }
                    }
                    else
                    {
                        Singleclick = 0;
                    }
                };
                // Downloads or opens the session introduction file. Its URL is held in the StyleId
                // of lbldownloadIntroduction, which the constructor sets from the event's
                // Introduction field. Android hands the download to a platform service, while iOS
                // caches the file per user and URL and opens it in the app.
                tapGestureRecognizerDownloadIntro.Tapped +=async (sender, e) =>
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
                        using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
                        {
                            try
                            {
                                tbl_FileDownload _database_Filedownload = new tbl_FileDownload();
                                _database_Filedownload.getItem();
                                string url = lbldownloadIntroduction.StyleId;
                                // The file name is taken from the text after the last '/',
                                // decoded, and then cut again. This handles an encoded slash. For
                                // example, ".../files/intro%2Fpart.pdf" becomes
                                // "intro%2Fpart.pdf", then "intro/part.pdf", then "part.pdf". A
                                // null StyleId throws here and ends in the outer catch's alert.
                                string Name = lbldownloadIntroduction.StyleId.Substring(lbldownloadIntroduction.StyleId.LastIndexOf('/') + 1);
                                Name = WebUtility.UrlDecode(Name);
                                Name = Name.Substring(Name.LastIndexOf('/') + 1);
                                // An empty URL skips both platforms. Singleclick is released
                                // before the alert is awaited, so the gate opens while the alert
                                // is still showing.
                                if (url != "")
                                {
                                    if (Device.OS == TargetPlatform.Android)
                                    {
                                        // This local shadows the static field of the same name, so
                                        // the Android download path never changes the value the
                                        // constructor reads.
                                        bool reachablecheck = false;

                                        try
                                        {
                                            var netstat = CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection";
                                            if (netstat == "Connected")
                                            {
                                                // The reachability probe runs only when the device
                                                // reports a connection. It checks port 80 with a
                                                // 5000 ms timeout, and any other outcome leaves the
                                                // local false.
                                                reachablecheck = await CrossConnectivity.Current.IsRemoteReachable("www.conference-server.example", 80, 5000);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Crashes.TrackError(ex);
                                        }
                                        try
                                        {
                                            if (reachablecheck)
                                            {
                                                DependencyService.Get<ToastMessage>().ShowToast("Downloading Started Check Notifications..");
                                                // The toast and the Android download service receive
                                                // the raw URL and the decoded file name. Progress is
                                                // not shown on this page.
                                                DependencyService.Get<IfileDownloadAndro>().GetData(url, Name);
                                            }
                                            else
                                            {
                                                await DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK");
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Crashes.TrackError(ex);
                                            await DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK");

                                        }
                                        // The Android path releases the gate after the download
                                        // request or the alert, whichever one ran.
                                        Singleclick = 0;
                                    }
                                    else
                                    {
                                        // On iOS, progress is shown in-page with three labels
                                        // while a download runs, and the file opens inside the
                                        // app when the download completes.
                                        materials_handouts_master_Local_DB objData = new materials_handouts_master_Local_DB();
                                        // A stored record for this user and URL counts as an
                                        // earlier download. The saved local path is then opened
                                        // directly, with no network check.
                                        if (_database_Filedownload.GetCountForDownloadIntro(App.userInfo.userid, url) > 0)
                                        {
                                            string localPath = _database_Filedownload.getlocalpathDownloadIntro(url, App.userInfo.userid);
                                            DependencyService.Get<FIleOpener>().DisplayFile(WebUtility.UrlEncode(Name), localPath);
                                        }
                                        else
                                        {
                                            var netstat = CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection";
                                            if (netstat == "Connected")
                                            {
                                                try
                                                {
                                                    var reachablecheck = await CrossConnectivity.Current.IsRemoteReachable("www.conference-server.example", 80, 5000);
                                                    if (reachablecheck == true)
                                                    {
                                                        // The record is written before the download starts.
                                                        // The success callback needs it to look up the local
                                                        // path, and the failure callback removes it so that
                                                        // the next tap downloads again.
                                                        _database_Filedownload.Insert_FileDownload_Data_Download_File(url, Name.ToLower(), selecteddataID.ToString(), 0, url, App.userInfo.userid);
                                                        lbldwml1.IsVisible = true;
                                                        lblpercent1.IsVisible = true;
                                                        lblispercent1.IsVisible = true;
                                                        // GetData takes two callbacks. The first receives
                                                        // true or false when the download ends, and the
                                                        // second receives progress values. Both update
                                                        // labels through BeginInvokeOnMainThread, because
                                                        // they may not run on the UI thread.
                                                        DependencyService.Get<IFileDownload>().GetData(url, sender, (obj) =>
                                                        {
                                                            if (obj)
                                                            {
                                                                Device.BeginInvokeOnMainThread(() =>
                                                                {
                                                                    lbldwml1.IsVisible = false;
                                                                    lblpercent1.IsVisible = false;
                                                                    lblispercent1.IsVisible = false;
                                                                    string localPath = _database_Filedownload.getlocalpathDownloadIntro(url, App.userInfo.userid);
                                                                    DependencyService.Get<FIleOpener>().DisplayFile(WebUtility.UrlEncode(Name), localPath);
                                                                });
                                                            }
                                                            else
                                                            {
                                                                // Deleting the record on failure means
                                                                // GetCountForDownloadIntro returns zero on the next
                                                                // tap, so the download is tried again instead of
                                                                // opening a missing file.
                                                                _database_Filedownload.deleteFileRecord(url);
                                                            }
                                                        }, (obj) =>
                                                        {
                                                            Device.BeginInvokeOnMainThread(() =>
                                                            {
                                                                lbldwml1.IsVisible = true;
                                                                lblpercent1.IsVisible = true;
                                                                lblispercent1.IsVisible = true;
                                                                // The progress value is shown as plain text. The
                                                                // labels are shown again on each update in case the
                                                                // page reset them.
                                                                lblpercent1.Text = obj.ToString();
                                                            });
                                                        });
                                                    }
                                                    else
                                                    {
                                                        await DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK");
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    Crashes.TrackError(ex);
                                                    await DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK");
                                                }


                                            }
                                            else
                                            {
                                                await DisplayAlert("Warning", "You are not connected to Internet, Please try later..", "OK");
                                            }
                                        }
                                        // On iOS the gate is released once the download has been
                                        // started or the file opened, not when the download
                                        // finishes. The progress labels keep showing while the
                                        // download continues.
                                        Singleclick = 0;
                                    }
                                }
                                else
                                {
                                    Singleclick = 0;
                                    await DisplayAlert("Warning", "File not found for download..", "OK");
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception in this handler, including a null StyleId, ends
                                // here with the generic reachability warning.
                                Crashes.TrackError(ex);
                                Singleclick = 0;
                                await DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK");
                            }
                        }
                    }
                    else
                    {
                        Singleclick = 0;
                    }

                };
                // The property setter replaces the backing collection with a new one built from
                // the local query. The list is bound only when that query returned at least one
                // handout.
                AllMaterialHandOUtData = new ObservableCollection<materials_handouts_master_Local>(_databaseMaterial.GetHandOuts(selecteddataID));
                if (AllMaterialHandOUtData.Count > 0)
                {
                    this.listviewHandouts.ItemsSource = AllMaterialHandOUtData;
                }
                else
                {
                    // With no handouts, both the list and its heading label are hidden.
                    this.listviewHandouts.IsVisible = false;
                    this.lblNameofType2.IsVisible = false;
                }
                try
                {
                    // Presenters are loaded by session id. With none found, the share-contact
                    // action is hidden, and the layout checks at the end of the constructor read
                    // that visibility.
                    AllPresentersData = new ObservableCollection<presenter_main_Local>(_databasePresenter.GetPresenterBYSessionID(selecteddataID));
                    if (AllPresentersData != null)
                    {
                        if (AllPresentersData.Count > 0)
                        {
                            listviewPresenter.ItemsSource = AllPresentersData;
                        }
                        else
                        {
                            lblsharemycontactinfo.IsVisible = false;
                        }
                    }
                    else
                    {
                        lblsharemycontactinfo.IsVisible = false;
                    }
                    // The presenter and download stacks start hidden, so the session detail stack
                    // matches the white Session tab set earlier.
                    this.stklabelpresenter.IsVisible = false;
                    this.stklabelDownloads.IsVisible = false;
                }
                catch (Exception ex)

                {
                    Crashes.TrackError(ex);
                }

                try
                {
                    // Each category label gets whatever text the matching helper returns for this
                    // session id.
                    this.lblTopictxt.Text = _databseTopic.GetSelectedTopic(selecteddataID);
                    this.lblTypetxt.Text = _database_type.GetSelectedType(selecteddataID);
                    this.lblThemetxt.Text = _database_theme.GetSelectedtheme(selecteddataID);
                    this.lblAudiencetxt.Text = _database_audience.GetSelectedAudience(selecteddataID);
                    // The not-available label is hidden here and shown again by the availability
                    // check below when a session is full or its status cannot be confirmed.
                    this.lblNotAvailable.IsVisible = false;
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
                try
                {
                    // Availability is decided in this order: a local full-session record wins
                    // first, then the server's seat count when the server is reachable. In every
                    // other case the label is shown with the text it already has, because this
                    // code sets no text on those paths.
                    Session_Full_List_Data _data = new Session_Full_List_Data();


                    var netstat = CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection";
                    if (_data.GetCountBySessionID(selecteddataID.ToString()) > 0)
                    {
                        this.lblNotAvailable.IsVisible = true;
                        lblNotAvailable.Text = "SESSION IS FULL";

                    }
                    else
                    {
                        if (netstat == "Connected")
                        {
                            try
                            {
                                // The probe runs off the main thread and is waited for, so the
                                // check below reads its result through the static
                                // reachablecheck field.
                                Task.Run(() => CheckReachableConnection()).Wait();
                            }
                            catch (Exception ex)
                            {
                                Crashes.TrackError(ex);
                            }
                            try
                            {
                                if (reachablecheck)
                                {
                                    // GetAvailableseats is called synchronously on the
                                    // constructor's thread, after the probe has already waited up
                                    // to its timeout.
                                    string Session_available = WebControl.GetAvailableseats(selecteddataID.ToString());
                                    // The literal string "null", any value containing "-", or "0"
                                    // means the session is full. For example, "-2" and "0" show
                                    // SESSION IS FULL, while "12" leaves the label hidden.
                                    if (Session_available == "null" || Session_available.Contains("-") || Session_available == "0")
                                    {
                                        this.lblNotAvailable.IsVisible = true;
                                        lblNotAvailable.Text = "SESSION IS FULL";
                                    }
                                }
                                else
                                {
                                    // The server could not be reached, so the label is shown
                                    // without the full-session text.
                                    this.lblNotAvailable.IsVisible = true;
                                }

                            }
                            catch (Exception ex)
                            {
                                Crashes.TrackError(ex);
                                this.lblNotAvailable.IsVisible = true;
                            }
                        }
                        else
                        {
                            this.lblNotAvailable.IsVisible = true;
                        }
                    }

                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }

                // If several event records come back, each loop pass overwrites the labels, so the
                // last record wins. With none, SessionID stays 0 and currentuserGuid stays empty.
                var eventssdata = _database.GetSelectedtem(selecteddataID);
                if (eventssdata != null)
                {
                    foreach (EventData df in eventssdata)
                    {
                        this.lblRoomcapacitytxt.Text = df.Capacity;
                        logo.Source = df.image;
                        lblTitle.Text = df.Title;
                        lblfrom.Text = df.Start;
                        lblTo.Text = df.End;
                        lblDate.Text = df.Date;
                        lblDetali.Text = df.Description;
                        lbltext.Text = df.Room;
                        SessionID = df.sessionid;
                        // StyleId is used as storage for the introduction URL, which the download
                        // tap handler reads back later.
                        lbldownloadIntroduction.StyleId = df.Introduction;
                        currentuserGuid = df.Introduction_user;
                        lblsessionhostnametxt.Text = df.introuser_name;
                        // Assigning the static field here lets the survey row check below see this
                        // session's value.
                        isnonsession = df.non_session;
                    }
                }
                try
                {
                    this.stkBlank.IsVisible = true;
                    this.stkimage.IsVisible = true;
                    // The rrr container gets a 5-unit left padding and the full screen width.
                    rrr.Padding = new Thickness(5, 0, 0, 0);

                    rrr.WidthRequest = App.ScreenWidth;

                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }

                // The && operators bind before ||, so this reads (ids match and both are
                // non-empty) or the user is an admin. An admin with a different id passes. A
                // non-admin whose id and the host id are both empty fails.
                if (App.userInfo.userid == currentuserGuid && App.userInfo.userid != "" && currentuserGuid != "" || App.userInfo.is_admin == "yes")
                {
                    // The introduction link shows only when a URL was stored. An empty string
                    // hides it.
                    if (lbldownloadIntroduction.StyleId != "")
                    {
                        lbldownloadIntroduction.IsVisible = true;
                    }
                    else
                    {
                        lbldownloadIntroduction.IsVisible = false;
                    }
                    // Hosts and admins get the message-to-staff and feedback actions. The host
                    // survey label stays hidden in both branches.
                    this.lblsessionsendmsgtostaff.IsVisible = true;
                    this.lblFeedBack.IsVisible = true;
                    this.lblhostsurvey.IsVisible = false;
                    tbl_FileDownload _database_Filedownload = new tbl_FileDownload();
                    // Both platforms end up with the same label text and maroon color. On iOS the
                    // text and color are the same whether or not a cached copy exists.
                    if (Device.OS == TargetPlatform.Android)
                    {
                        lbldownloadIntroduction.Text = "Download Introduction";
                        lbldownloadIntroduction.TextColor = Color.Maroon;
                    }
                    else if (Device.OS == TargetPlatform.iOS)
                    {
                        if (_database_Filedownload.GetCountForDownloadIntro(App.userInfo.userid, lbldownloadIntroduction.StyleId) > 0)
                        {
                            lbldownloadIntroduction.Text = "Download Introduction";
                            lbldownloadIntroduction.TextColor = Color.Maroon;
                        }
                        else
                        {
                            lbldownloadIntroduction.Text = "Download Introduction";

                            lbldownloadIntroduction.TextColor = Color.Maroon;
                        }
                    }
                    // The host name row is collapsed to zero height unless the viewer is an admin
                    // and a host name is present. A host who is not an admin never sees it.
                    if (App.userInfo.is_admin != "yes" || string.IsNullOrEmpty(lblsessionhostnametxt.Text))
                    {
                        stksessionhostname.HeightRequest = 0;
                    }
                }
                else
                {
                    // Other users lose every host-only action, and the separator and host name
                    // rows are collapsed to zero height.
                    this.lblsessionsendmsgtostaff.IsVisible = false;
                    this.lbldownloadIntroduction.IsVisible = false;
                    this.lblFeedBack.IsVisible = false;
                    this.lblhostsurvey.IsVisible = false;
                    stkboxview.HeightRequest = 0;
                    stksessionhostname.HeightRequest = 0;
                }
                // An empty capacity shows "Not Available" in red. Any other text shows in green.
                if (lblRoomcapacitytxt.Text == "")
                {
                    lblRoomcapacitytxt.Text = "Not Available";
                    lblRoomcapacitytxt.TextColor = Color.Red;
                }
                else
                {
                    lblRoomcapacitytxt.TextColor = Color.Green;
                }
                // Non-session events have no survey, so the survey row is collapsed.
                if (isnonsession == "yes")
                {
                    stksessionSurvey.HeightRequest = 0;

                }
                // When the survey row is collapsed and the share action is hidden, the share row
                // and its separator have nothing to show, so they are collapsed too.
                if (stksessionSurvey.HeightRequest == 0 && this.lblsharemycontactinfo.IsVisible == false)
                {
                    stkshare.HeightRequest = 0;
                    stkboxview.HeightRequest = 0;
                    stksessionSurvey.HeightRequest = 0;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Its only output is the static reachablecheck field, which changes when the probe
        /// finishes or fails; the returned task ends then.
        /// </summary>
        public static async Task CheckReachableConnection()
        {
            try
            {
                // The probe checks port 80 with a 5000 ms timeout, and its result replaces the
                // shared static value.
                reachablecheck = await CrossConnectivity.Current.IsRemoteReachable("www.conference-server.example", 80, 5000);
            }
            catch (Exception ex)
            {
                // A thrown probe is stored as false, so the constructor never reads a true left
                // over from an earlier page.
                reachablecheck = false;
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Adds the session to the schedule or removes it, depending on the button text. It uses
        /// only the ITapLock, not Singleclick. The server is contacted only when the device is
        /// connected and the probe succeeds. Otherwise the change is written to the local table
        /// alone, and the button text still flips.
        /// </summary>
        async void BTAddToMySchedule_Click(object sender, EventArgs e)
        {
            if (this.AcquireTapLock())
            {
                using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
                {
                    try
                    {
                        // The exact text set by the constructor or by an earlier tap picks the
                        // branch. Any other text, including "Remove from My Schedule", goes to the
                        // remove path.
                        if (btnaddToMyShedule.Text == "Add to my schedule")
                        {
                            var netstat = CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection";
                            if (netstat == "Connected")
                            {
                                try
                                {
                                    // This local hides the static reachablecheck. The probe uses
                                    // the same host, port and timeout as elsewhere on the page.
                                    var reachablecheck = await CrossConnectivity.Current.IsRemoteReachable("www.conference-server.example", 80, 5000);
                                    if (reachablecheck == true)
                                    {
                                        // The server call is synchronous. Its message is shown
                                        // whatever the outcome, but the button text changes only
                                        // when the reply's error value is "0".
                                        AddToMySchedule addTomyschedule = WebControl.AddRemoveMySchedule(App.EventID, App.userInfo.userid, SessionID);
                                        await this.DisplayAlert("", addTomyschedule.result.message, "OK");
                                        // The fourth argument is 1 only after the server accepted
                                        // the add; a refusal (such as a full session) stores
                                        // nothing. The offline and unreachable paths below store 0
                                        // instead.
                                        if (addTomyschedule.result.error == "0")
                                        {
                                            _database_myschedule.insertintomyschedule(SessionID, 1, 0, 1, App.EventID, App.userInfo.userid);
                                            btnaddToMyShedule.Text = "Remove from My Schedule";
                                        }
                                    }
                                    else
                                    {
                                        // Unreachable, offline and failed-probe paths all store
                                        // the entry locally and report success to the user without
                                        // contacting the server.
                                        _database_myschedule.insertintomyschedule(SessionID, 1, 0, 0, App.EventID, App.userInfo.userid);
                                        await this.DisplayAlert("", "This session has been added to your schedule.", "OK");
                                        btnaddToMyShedule.Text = "Remove from My Schedule";
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Crashes.TrackError(ex);
                                    _database_myschedule.insertintomyschedule(SessionID, 1, 0, 0, App.EventID, App.userInfo.userid);
                                    await this.DisplayAlert("", "This session has been added to your schedule.", "OK");
                                    btnaddToMyShedule.Text = "Remove from My Schedule";
                                }
                            }
                            else
                            {
                                _database_myschedule.insertintomyschedule(SessionID, 1, 0, 0, App.EventID, App.userInfo.userid);
                                await this.DisplayAlert("", "This session has been added to your schedule.", "OK");
                                btnaddToMyShedule.Text = "Remove from My Schedule";
                            }
                        }
                        else
                        {
                            var netstat = CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection";
                            if (netstat == "Connected")
                            {
                                try
                                {
                                    var reachablecheck = await CrossConnectivity.Current.IsRemoteReachable("www.conference-server.example", 80, 5000);
                                    if (reachablecheck == true)
                                    {
                                        // The local record is removed right after the server call,
                                        // whatever the server reply says. The reply's message is
                                        // shown only after the button text has changed back.
                                        AddToMySchedule addTomyschedule = WebControl.RemoveFromMySchedule(App.EventID, App.userInfo.userid, SessionID);
                                        _database_myschedule.removefrommyschedule(SessionID, App.EventID, App.userInfo.userid);
                                        btnaddToMyShedule.Text = "Add to my schedule";
                                        await this.DisplayAlert("", addTomyschedule.result.message, "OK");
                                    }
                                    else
                                    {
                                        // Without the server, the local record is kept and updated
                                        // through UpdateRecordToDelete instead of being removed.
                                        _database_myschedule.UpdateRecordToDelete(SessionID, 0, 1, 0, App.EventID, App.userInfo.userid);
                                        btnaddToMyShedule.Text = "Add to my schedule";
                                        await this.DisplayAlert("", "session removed from your shcedule", "OK");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Crashes.TrackError(ex);
                                    _database_myschedule.UpdateRecordToDelete(SessionID, 0, 1, 0, App.EventID, App.userInfo.userid);
                                    btnaddToMyShedule.Text = "Add to my schedule";
                                    await this.DisplayAlert("", "session removed from your shcedule", "OK");
                                }
                            }
                            else
                            {
                                _database_myschedule.UpdateRecordToDelete(SessionID, 0, 1, 0, App.EventID, App.userInfo.userid);
                                btnaddToMyShedule.Text = "Add to my schedule";
                                await this.DisplayAlert("", "session removed from your shcedule", "OK");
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
        /// <summary>
        /// The getter never returns null. A null assigned through the setter is replaced by a new
        /// empty collection on the next read.
        /// </summary>
        public ObservableCollection<presenter_main_Local> AllPresentersData
        {
            get
            {
                return _listData ?? (_listData = new ObservableCollection<presenter_main_Local>());
            }
            set
            {
                _listData = value;
            }
        }
        /// <summary>
        /// This works the same way as AllPresentersData, for the handout list bound in the
        /// constructor.
        /// </summary>
        public ObservableCollection<materials_handouts_master_Local> AllMaterialHandOUtData
        {
            get
            {
                return _ListDOC ?? (_ListDOC = new ObservableCollection<materials_handouts_master_Local>());
            }
            set
            {
                _ListDOC = value;
            }
        }
        /// <summary>
        /// Opens the tapped presenter's page using the presenter's id and image. It uses the same
        /// Singleclick and ITapLock gates as the tap recognizers.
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

                    // The cast assumes the list's items are presenter_main_Local. A different item
                    // type throws here, and the catch releases the gate.
                    presenter_main_Local currentItem = (presenter_main_Local)e.Item;
                    {
                        Presenter detailPage = new Presenter(currentItem.id, currentItem.image);
                        // PushAsync is not awaited, so the gate is released as soon as the push
                        // begins.
                        Navigation.PushAsync(detailPage);
                        Singleclick = 0;
                    };
                }
                catch (Exception ex)
                {
                    Singleclick = 0;
                    Crashes.TrackError(ex);
                }
            }
            else
            {
                Singleclick = 0;
            }
        }
        /// <summary>
        /// Opens a modal download page for a tapped handout. Unlike the other gated handlers, the
        /// loading overlay appears before the ITapLock is checked.
        /// </summary>
        void listviewPresentation_tapped(object sender, ItemTappedEventArgs e)
        {
            if (Singleclick == 0)
            {
                Singleclick = 1;
            }
            else
            {
                return;
            }
            using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
            {


                if (this.AcquireTapLock())

                {
                    materials_handouts_master_Local currentItem = (materials_handouts_master_Local)e.Item;

                    // Only URLs starting with "http" open the download page. Other handouts, and
                    // one without a URL, do nothing on tap.
                    if (currentItem.url != null && currentItem.url.StartsWith("http"))
                    {
                        try
                        {
                            // A handout also needs a non-empty name to open. If the name is empty,
                            // the gate is released and nothing is pushed.
                            if (!string.IsNullOrEmpty(currentItem.url) && !string.IsNullOrEmpty(currentItem.name))
                            {
                                DownlaodFileWithProgress dfwp = new DownlaodFileWithProgress(currentItem.url, currentItem.name);
                                // The modal push is not awaited, so the overlay closes and the
                                // gate opens right away.
                                this.Navigation.PushModalAsync(dfwp);
                            }
                            Singleclick = 0;
                        }
                        catch (Exception ex)
                        {
                            Singleclick = 0;
                            Crashes.TrackError(ex);
                        }

                    }
                    else
                    {
                        Singleclick = 0;
                    }
                }
                else
                {
                    Singleclick = 0;
                }
            }
        }
        /// <summary>
        /// Downloads a handout from a label inside a list item, found by the label's ClassId.
        /// Android hands the download to a platform service. iOS caches the file and shows progress
        /// in labels next to the tapped one. Any exception, including a layout that does not match
        /// the casts, ends in an alert that shows the message and the stack trace.
        /// </summary>
        async void OnLabelClicked(object sender, EventArgs e)
        {
            if (this.AcquireTapLock())
            {
                try
                {
                    using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
                    {
                        string Name = "";
                        string urlname = "";
                        string sessionid = "";
                        tbl_FileDownload _database_Filedownload = new tbl_FileDownload();
                        materials_handouts_master_Local_DB _databaseMaterial = new materials_handouts_master_Local_DB();
                        Label entity = (Label)sender;
                        // The item template must put the tapped label inside a StackLayout whose
                        // second child is another StackLayout. That inner stack must hold three
                        // labels in order: the downloading text, the percent value and the percent
                        // sign.
                        StackLayout progressStack = (StackLayout)((StackLayout)entity.Parent).Children[1];
                        Label downloader = (Label)progressStack.Children[0];
                        Label downloderpercent = (Label)progressStack.Children[1];
                        Label downloderpercentsign = (Label)progressStack.Children[2];
                        if (Device.OS == TargetPlatform.Android)
                        {
                            var netstat = CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection";
                            if (netstat == "Connected")
                            {
                                try
                                {
                                    var reachablecheck = await CrossConnectivity.Current.IsRemoteReachable("www.conference-server.example", 80, 5000);
                                    if (reachablecheck == true)
                                    {
                                        // If several handouts share the id, the loop leaves the
                                        // values of the last one. If none match, the name, URL and
                                        // session id stay empty.
                                        var list = _databaseMaterial.GetHandOutsByDoc_Id(entity.ClassId);
                                        foreach (materials_handouts_master_Local d in list)
                                        {
                                            Name = d.name;
                                            urlname = d.url;
                                            sessionid = d.sessionid;
                                        }
                                        DependencyService.Get<ToastMessage>().ShowToast("Downloading Started Check Notifications..");
                                        // Android receives the URL and the stored handout name. No
                                        // record is kept, so each tap downloads again.
                                        DependencyService.Get<IfileDownloadAndro>().GetData(urlname, Name);
                                    }
                                    else
                                    {
                                        await DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Crashes.TrackError(ex);
                                    await DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK");
                                }
                            }
                            else
                            {
                                await DisplayAlert("", "You are not connected to the network please try again later", "ok");
                            }
                        }
                        // This is a separate if, not an else, so on platforms other than Android
                        // and iOS the handler does nothing after the lookups.
                        if (Device.OS == TargetPlatform.iOS)
                        {
                            // The label is disabled while an iOS download runs. It is enabled
                            // again when a cached file opens, when the download ends, or when no
                            // download starts.
                            entity.IsEnabled = false;
                            var ldata = _databaseMaterial.GetHandOutsByDoc_Id(entity.ClassId);
                            foreach (materials_handouts_master_Local d in ldata)
                            {
                                Name = d.name;
                                urlname = d.url;
                                sessionid = d.sessionid;
                            }
                            // A stored record for this document id counts as cached. The file
                            // opens only when a non-empty local path is stored, and the label is
                            // enabled again either way.
                            if (_database_Filedownload.GetCount(entity.ClassId) > 0)
                            {
                                string localPath = _database_Filedownload.getlocalpath(entity.ClassId);
                                if (localPath != "" && localPath != null)
                                {
                                    DependencyService.Get<FIleOpener>().DisplayFile(WebUtility.UrlEncode(Name), localPath);
                                }
                                entity.IsEnabled = true;
                            }
                            else
                            {
                                var netstat = CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection";
                                if (netstat == "Connected")
                                {
                                    try
                                    {
                                        var reachablecheck = await CrossConnectivity.Current.IsRemoteReachable("www.conference-server.example", 80, 5000);
                                        if (reachablecheck == true)
                                        {
                                            // The record is written before the download, with the
                                            // lowered name and the handout's session id. The
                                            // success callback reads the local path back from it.
                                            _database_Filedownload.Insert_FileDownload_Data(entity.ClassId, Name.ToLower(), sessionid, 0, urlname);
                                            // The tapped label is passed on as the sender. The
                                            // success callback hides the three progress labels,
                                            // opens the file and re-enables the label.
                                            DependencyService.Get<IFileDownload>().GetData(urlname, sender, (obj) =>
                                            {
                                                if (obj)
                                                {
                                                    Device.BeginInvokeOnMainThread(() =>
                                                    {

                                                        downloader.IsVisible = false;
                                                        downloderpercent.IsVisible = false;
                                                        downloderpercentsign.IsVisible = false;
                                                        string localPath = _database_Filedownload.getlocalpath(entity.ClassId);
                                                        if (localPath != "" && localPath != null)
                                                        {
                                                            DependencyService.Get<FIleOpener>().DisplayFile(WebUtility.UrlEncode(Name), localPath);
                                                        }
                                                        entity.IsEnabled = true;
                                                    });
                                                }
                                                else
                                                {
                                                    // A failed download removes the record, so the next
                                                    // tap starts a fresh download instead of finding a
                                                    // cached entry with no file behind it.
                                                    _database_Filedownload.deleteFileRecord(entity.ClassId);
                                                    Device.BeginInvokeOnMainThread(() => entity.IsEnabled = true);
                                                }
                                            }, (obj) =>
                                            {
                                                // Each progress update shows the three labels and
                                                // writes the value into the percent label on the
                                                // main thread.
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    downloader.IsVisible = true;
                                                    downloderpercent.IsVisible = true;
                                                    downloderpercentsign.IsVisible = true;
                                                    downloderpercent.Text = obj.ToString();
                                                });
                                            });
                                        }
                                        else
                                        {
                                            entity.IsEnabled = true;
                                            await DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Crashes.TrackError(ex);
                                        // If the download setup fails, the progress labels are
                                        // hidden again and the label can be tapped again.
                                        downloader.IsVisible = false;
                                        downloderpercent.IsVisible = false;
                                        downloderpercentsign.IsVisible = false;
                                        entity.IsEnabled = true;
                                    }
                                }
                                else
                                {
                                    // With no connection, the progress labels are hidden and the
                                    // label is enabled again before the warning appears.
                                    downloader.IsVisible = false;
                                    downloderpercent.IsVisible = false;
                                    downloderpercentsign.IsVisible = false;
                                    entity.IsEnabled = true;
                                    await DisplayAlert("Warning", "You are not connected to Internet, Please try later..", "Ok");
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This outer catch also covers the casts on the item layout, so a template
                    // mismatch shows this alert instead of crashing.
                    Crashes.TrackError(ex);
                    await DisplayAlert("Error-Contact to admin", ex.Message + ex.StackTrace, "ok");
                }
            }
        }
        /// <summary>
        /// Selects the Downloads tab. A white frame background means the tab is already selected,
        /// and the handler then returns at once. The button is disabled while the handler runs.
        /// </summary>
        async void btnDownload_Clicked(object sender, EventArgs e)
        {
            try
            {
                btnDownloads.IsEnabled = false;
                if (frmDownloads.BackgroundColor == Color.White)
                {
                    btnDownloads.IsEnabled = true;
                    return;
                }
                else
                {
                    using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
                    {
                        try
                        {
                            // The selected tab gets a white frame with black text, and the other
                            // tabs get maroon with white text. The Android buttons are recolored
                            // in the same step, so both tab sets stay in step on either platform.
                            frmDownloads.BackgroundColor = Color.White;
                            btnDownloads.TextColor = Color.Black;
                            btnDownloads.BackgroundColor = Color.White;
                            frmsession.BackgroundColor = Color.Maroon;
                            btnsession.TextColor = Color.White;
                            btnsession.BackgroundColor = Color.Maroon;
                            frmPresenters.BackgroundColor = Color.Maroon;
                            btnPresenter.TextColor = Color.White;
                            btnPresenter.BackgroundColor = Color.Maroon;
                            stklabeldetail.IsVisible = false;
                            stklabelpresenter.IsVisible = false;
                            // Only the downloads stack is shown. The details and presenters stacks
                            // are hidden.
                            stklabelDownloads.IsVisible = true;

                            btnsessionAndro.BackgroundColor = Color.Maroon;
                            btnPresenterAndro.BackgroundColor = Color.Maroon;
                            btnDownloadsAndro.BackgroundColor = Color.Silver;
                            btnsessionAndro.TextColor = Color.White;
                            btnPresenterAndro.TextColor = Color.White;
                            btnDownloadsAndro.TextColor = Color.Black;
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                            await DisplayAlert("Error-Contact to admin", ex.Message + ex.StackTrace, "ok");
                        }
                        // The button is enabled again whether or not recoloring threw, because the
                        // inner catch does not leave the using block early.
                        btnDownloads.IsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await DisplayAlert("Error-Contact to admin", ex.Message + ex.StackTrace, "ok");
            }
        }
        /// <summary>
        /// Selects the Presenters tab with the same white-means-selected check and color swap as
        /// the Downloads handler, showing only the presenter stack.
        /// </summary>
        async void BtnPresenter_Clicked(object sender, EventArgs e)
        {
            try
            {
                btnPresenter.IsEnabled = false;
                if (frmPresenters.BackgroundColor == Color.White)
                {
                    btnPresenter.IsEnabled = true;
                    return;
                }
                else
                {
                    using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
                    {
                        try
                        {
                            frmPresenters.BackgroundColor = Color.White;
                            btnPresenter.TextColor = Color.Black;
                            btnPresenter.BackgroundColor = Color.White;
                            frmsession.BackgroundColor = Color.Maroon;
                            btnsession.TextColor = Color.White;
                            btnsession.BackgroundColor = Color.Maroon;
                            frmDownloads.BackgroundColor = Color.Maroon;
                            btnDownloads.TextColor = Color.White;
                            btnDownloads.BackgroundColor = Color.Maroon;
                            stklabeldetail.IsVisible = false;
                            // Only the presenter list stack is visible after this tap.
                            stklabelpresenter.IsVisible = true;
                            stklabelDownloads.IsVisible = false;
                            btnsessionAndro.BackgroundColor = Color.Maroon;
                            btnPresenterAndro.BackgroundColor = Color.Silver;
                            btnDownloadsAndro.BackgroundColor = Color.Maroon;
                            btnsessionAndro.TextColor = Color.White;
                            btnPresenterAndro.TextColor = Color.Black;
                            btnDownloadsAndro.TextColor = Color.White;
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                            await DisplayAlert("Error-Contact to admin", ex.Message + ex.StackTrace, "ok");
                        }
                        btnPresenter.IsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await DisplayAlert("Error-Contact to admin", ex.Message + ex.StackTrace, "ok");
            }
        }
        /// <summary>
        /// Selects the Session tab. It returns immediately on the first tap, because the
        /// constructor starts the Session frame white.
        /// </summary>
        async void BtnSession_Clicked(object sender, EventArgs e)
        {
            try
            {
                btnsession.IsEnabled = false;
                if (frmsession.BackgroundColor == Color.White)
                {
                    btnsession.IsEnabled = true;
                    return;
                }
                else
                {
                    using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
                    {
                        try
                        {
                            frmsession.BackgroundColor = Color.White;
                            btnsession.TextColor = Color.Black;
                            btnsession.BackgroundColor = Color.White;
                            frmPresenters.BackgroundColor = Color.Maroon;
                            btnPresenter.TextColor = Color.White;
                            btnPresenter.BackgroundColor = Color.Maroon;
                            frmDownloads.BackgroundColor = Color.Maroon;
                            btnDownloads.TextColor = Color.White;
                            btnDownloads.BackgroundColor = Color.Maroon;

                            // Only the detail stack is visible, which matches the state the
                            // constructor leaves the page in.
                            stklabeldetail.IsVisible = true;
                            stklabelpresenter.IsVisible = false;
                            stklabelDownloads.IsVisible = false;
                            btnsessionAndro.BackgroundColor = Color.Silver;
                            btnPresenterAndro.BackgroundColor = Color.Maroon;
                            btnDownloadsAndro.BackgroundColor = Color.Maroon;
                            btnsessionAndro.TextColor = Color.Black;
                            btnPresenterAndro.TextColor = Color.White;
                            btnDownloadsAndro.TextColor = Color.White;
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                            await DisplayAlert("Error-Contact to admin", ex.Message + ex.StackTrace, "ok");
                        }
                        btnsession.IsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await DisplayAlert("Error-Contact to admin", ex.Message + ex.StackTrace, "ok");
            }
        }
        /// <summary>
        /// Only the base behavior runs. Static fields such as Singleclick and reachablecheck keep
        /// their values after the page leaves.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
