/*
 * Shows a page that shares the user's contact details and an optional comment with the presenters
 * of a session. The constructor picks one of two frames depending on whether an exhibitor id was
 * passed, takes the banner color from theme data and sizes the layout from the screen dimensions.
 * On a tap, the handler reads the session's presenters from the local store. For each one it
 * checks the local store and then the server for an earlier share, sends the share if none is
 * found, and records the share locally with a success flag. It then shows one summary alert and
 * navigates back.
 */
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using TelneTo.Models;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace TelneTo
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareMyInfo : ContentPage, ITapLock
    {

        /// <summary>
        /// Created in the constructor, this store is used in Handle_Clicked both to look up earlier
        /// local shares and to record each new one.
        /// </summary>
        ShareMyInfoData _databaseShareMyInfo;

        /// <summary>
        /// Both ids come from the constructor arguments. An empty exhi_ID selects the presenter
        /// case, and Handle_Clicked shares only when exhi_ID is empty and sessionid is not.
        /// </summary>
        string exhi_ID = "";
        string sessionid = "";
        string connection = "";

        /// <summary>
        /// TapLockVars holds the state that the ITapLock contract exposes to
        /// TapLockExtensions.AcquireTapLock.
        /// </summary>
        public TapLockVars TapLockVars { get; set; }

        public ShareMyInfo(string exhibitorID, string sessionID)
        {
            App.PageName = "ShareMyInfo";

            ThemeData _databaseTheme = new ThemeData();
            string ImgUrl = "";
            ImgUrl = _databaseTheme.GetOtherLogoImage();
            NavigationPage.SetTitleIcon(this, ImgUrl);

            exhi_ID = exhibitorID;
            sessionid = sessionID;
            InitializeComponent();

            // Both frames are hidden first and then exactly one is shown: the presenter frame when
            // no exhibitor id was passed, the exhibitor frame otherwise.
            frmexh.IsVisible = false;
            frmPre.IsVisible = false;

                if (exhi_ID == "")
                {
                frmexh.IsVisible = false;
                frmPre.IsVisible = true;
                }
                else
                {
                frmexh.IsVisible = true;
                frmPre.IsVisible = false;
                }

                frmexh.Padding = new Thickness(5, 5, 5, 0);
                frmPre.Padding = new Thickness(5, 5, 5, 0);

                frmexh.Margin = new Thickness(2, 2, 2, 2);
                frmPre.Margin = new Thickness(2, 2, 2, 2);

            ///////// Banner ////////
            string bannerImage = "";
            // The theme's background color is used for the banner. A null or empty value falls
            // back to a fixed hex color; any other value goes to Color.FromHex as it is.
            bannerImage = _databaseTheme.GetBackgroud_Color();

            if (String.IsNullOrEmpty(bannerImage))
            {
                FrmTitleLable.BackgroundColor = Color.FromHex("#003336");
            }
            else
            {
                FrmTitleLable.BackgroundColor = Color.FromHex(bannerImage);
            }

            if (_databaseShareMyInfo == null)
            {
                _databaseShareMyInfo = new ShareMyInfoData();
            }
            FrmTitleLable.WidthRequest = App.ScreenWidth;
            // Sizes are percentages of the screen: on a screen 800 high the title bar gets 40 and
            // frmMain gets 648, and on a screen 400 wide the share button gets 200.
            FrmTitleLable.HeightRequest = (App.ScreenHeight * 5) / 100;

            FrmTitleLable.Margin = new Thickness(2, 0, 2, 0);


            btnshareAndro.BackgroundColor = Color.FromHex("#8F1A1D");
            frmMain.HeightRequest = (App.ScreenHeight * 81) / 100;
            btnshareAndro.WidthRequest = (App.ScreenWidth * 50) / 100;

            frmMain.Margin = new Thickness(10, 0, 10, 10);
            stklast.Padding = new Thickness(10, 10, 10, 10);
        }


        async void Handle_Clicked(object sender, EventArgs e)
        {
            // When AcquireTapLock returns false, the handler returns at once, before any dialog or
            // sharing starts.
            if (!TapLockExtensions.AcquireTapLock(this))
            {
                return;
            }

            // The loading dialog stays up through the whole share and the navigation back, and
            // closes when the using block ends.
            using (UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
            {

                presenter_session_relativ_DB _databasePresSessionSRelative = new presenter_session_relativ_DB();

                // Only the presenter case shares anything. With an exhibitor id or an empty
                // session id, the handler goes straight to PopAsync.
                if (exhi_ID == "" && sessionid != "")
                {
                    // A null comment becomes empty text, so the web call and the local insert
                    // never receive a null comment.
                    if (string.IsNullOrEmpty(txtComment.Text))
                    {
                        txtComment.Text = "";
                    }
                    // sessionid must be numeric text, because Convert.ToInt32 throws on anything
                    // else. The list holds one entry per presenter linked to the session.
                    List<presenter_session_relativ_Local> sessionwisepresenter = _databasePresSessionSRelative.GetPresenterIDAgaistSessionID(Convert.ToInt32(sessionid)).ToList();
                    int issaveddata = 0;
                    // Set once this tap has shared with a presenter: the local and server checks are
                    // per user and session, so that share must not count as an earlier one for the next.
                    bool sharedNow = false;
                    if (sessionwisepresenter != null && sessionwisepresenter.Count > 0)
                    {
                        foreach (var ss in sessionwisepresenter)
                        {
                            // ch is the local count of earlier shares for this user and session,
                            // and it is forced to 0 once sharedNow is set. Example: with
                            // presenters A and B and nothing shared before, A finds 0 and is
                            // shared, sharedNow becomes true, and B is shared without any check.
                            // If A had found a record, issaveddata would be 1 and B would be
                            // checked as well.
                            var ch = sharedNow ? 0 : _databaseShareMyInfo.GetCountBysessionAndUserid(App.userInfo.userid, ss.sessionid.ToString());
                            if (ch > 0)
                            {
                                issaveddata = 1;
                            }
                            else
                            {
                                var status = CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection";
                                if (status == "Connected")
                                {

                                    try
                                    {
                                        // The host is probed on port 80 with a 5000 ms timeout.
                                        // Any exception thrown in this block, including one from
                                        // the web calls, is logged and the share is recorded
                                        // locally with status 0.
                                        if (await CrossConnectivity.Current.IsRemoteReachable("www.conference.example", 80, 5000))
                                        {
                                            if (!sharedNow && WebControl.CheckCountpresentercontactshare(ss.sessionid.ToString(), App.userInfo.userid).count > 0)
                                            {
                                                // this user's remarks and contact are already shared on the server.
                                                issaveddata = 1;
                                            }
                                            else
                                            {
                                                // The status argument to insertintosharemyinfo is 1
                                                // only when shareMyinfowebWithPresenter returns
                                                // true. Every other path records 0: no connection,
                                                // an unreachable host, a refused share or an
                                                // exception.
                                                if (WebControl.shareMyinfowebWithPresenter(App.EventID, ss.presenterid.ToString(), ss.sessionid.ToString(), App.userInfo.userid, txtComment.Text))
                                                {
                                                    _databaseShareMyInfo.insertintosharemyinfo(App.EventID, "", App.userInfo.userid, ss.presenterid.ToString(), ss.sessionid.ToString(), "", 1, txtComment.Text);
                                                }
                                                else
                                                {
                                                    _databaseShareMyInfo.insertintosharemyinfo(App.EventID, "", App.userInfo.userid, ss.presenterid.ToString(), ss.sessionid.ToString(), "", 0, txtComment.Text);
                                                }
                                            }

                                        }
                                        else
                                        {
                                            _databaseShareMyInfo.insertintosharemyinfo(App.EventID, "", App.userInfo.userid, ss.presenterid.ToString(), ss.sessionid.ToString(), "", 0, txtComment.Text);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Crashes.TrackError(ex);
                                        _databaseShareMyInfo.insertintosharemyinfo(App.EventID, "", App.userInfo.userid, ss.presenterid.ToString(), ss.sessionid.ToString(), "", 0, txtComment.Text);
                                    }
                                }
                                else
                                {
                                    _databaseShareMyInfo.insertintosharemyinfo(App.EventID, "", App.userInfo.userid, ss.presenterid.ToString(), ss.sessionid.ToString(), "", 0, txtComment.Text);
                                }
                            }
                            // issaveddata never goes back to 0, so once any presenter is found
                            // already shared, sharedNow stays false and every later presenter is
                            // checked again.
                            sharedNow = issaveddata == 0;
                        }

                        // One alert covers all presenters. The "already shared" message appears if
                        // any presenter was found shared before, even when others were shared on
                        // this tap.
                        if (issaveddata == 1)
                        {
                            await DisplayAlert("", "Your Contact Information already shared Successfully...", "OK");
                        }
                        else
                        {
                            await DisplayAlert("", "Your Contact Information shared Successfully...", "OK");
                        }

                    }
                    else
                    {
                        await DisplayAlert("Warning", "No presenter found for this session...", "OK");
                    }
                }

             
                // PopAsync runs on every path past the tap lock, including the exhibitor case and
                // after the no-presenter warning.
                await Navigation.PopAsync();
            }
        }
    }
}
