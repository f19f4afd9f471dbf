/*
 * Shows one notification's details and lets an admin accept a host request. The constructor reads
 * the description from the local notification table or from session data, depending on
 * Isnotification. It then chooses which status, host-message and button blocks to show from the
 * status argument, the stored type and the user's admin flag. The notification id and session id
 * it keeps are used later by the two click handlers: one opens the attendee page for the session,
 * the other records an acceptance locally and, when online, on the server.
 */
using System;
using System.Runtime;
using TelneTo.Models;
using Xamarin.Forms;
using Acr.UserDialogs;
using TelneTo.Helpers;

namespace TelneTo.Pages
{
    public partial class Notification_Details : ContentPage
    {
        /// <summary>
        /// The id of the notification this page shows, which its accept handler sends.
        /// </summary>
        public string notificationid = "";
        /// <summary>
        /// Zero means the notification has no linked session, so the button row is collapsed and
        /// the view-session button is hidden.
        /// </summary>
        int SessionID;
        /// <summary>
        /// Local notification store, used for the description, type and full-record lookups by id.
        /// </summary>
        master_notification_DB _databaseNotification;
        /// <summary>
        /// Isnotification "1" reads from the local notification table, and any other value reads
        /// session data. In that second case type stays empty, so neither the type 5 nor the type 2
        /// branch below can match.
        /// </summary>
        public Notification_Details(string id,string Title, string Isnotification,int sessionid ,string status,string urgent)
        {
            App.PageName = "Notification_Details";
            SessionID = sessionid;
            notificationid = id;
            if (_databaseNotification == null)
            {
                _databaseNotification = new master_notification_DB();
            }

            ThemeData themeData = new ThemeData();

            string LogoImage = "";

            LogoImage = themeData.GetOtherLogoImage();

            NavigationPage.SetTitleIcon(this, LogoImage);



            // InitializeComponent creates the named controls, so every control access must come
            // after it; the lines above it touch only the page and the theme data.
            InitializeComponent();
            if(SessionID==0)
            {
                stkbutton.HeightRequest = 0;
            }

            FrmTitleLable.WidthRequest = App.ScreenWidth;
            FrmTitleLable.HeightRequest = App.ScreenHeight * 5 / 100;




            FrmTitleLable.Margin= new Thickness(2, 0, 2, 0);

            btnviewsession.HeightRequest = 40;
            // Both buttons take 35 percent of the screen width; for example, a width of 400 gives
            // each button a width of 140.
            btnviewsession.WidthRequest = App.ScreenWidth * 35 / 100;

            btnImonit.HeightRequest = 40;
            btnImonit.WidthRequest = App.ScreenWidth * 35 / 100;

            string bgcolor = "";

            // Requests forty percent of the screen height, like the other sizes ("* n / 100").
            scrldescription.MinimumHeightRequest = App.ScreenHeight * 40 / 100;
            bgcolor = themeData.GetBackgroud_Color();
            // An empty theme colour falls back to the fixed hex value.
            if (String.IsNullOrEmpty(bgcolor))
            {
                FrmTitleLable.BackgroundColor = Color.FromHex("#003336");
            }
            else
            {
                FrmTitleLable.BackgroundColor = Color.FromHex(bgcolor);
            }
            titletext.Text = Title;
            btnImonit.IsVisible = false;
            string type = "";
            SessionFullNotificationData sessionData = new SessionFullNotificationData();
            if (Isnotification == "1")
            {
                
                text.Text = _databaseNotification.getdescription(id);
                type = _databaseNotification.gettype(id);
            }
            else
            {
                text.Text = sessionData.getdescription(id);
            }

            // The branches are tried in order and only the first match applies; an empty status
            // hides the status, host-message and accept parts whatever the type.
            if (status == "")
            {
                stkstatus.IsVisible = false;
                boxseperationBelowstatus.IsVisible = false;
                stkhostmessage.IsVisible = false;
                btnImonit.IsVisible = false;

            }
            else if (status == "exhibitor" && type == "5")
            {
                // An exhibitor with a type 5 notification loses the whole button row, including
                // the view-session button.
                stkstatus.IsVisible = false;
                boxseperationBelowstatus.IsVisible = false;
                stkhostmessage.IsVisible = false;
                stkbutton.IsVisible = false;
            }
            else if (type == "2")
            {
                // Type 2 fills the sender, location, start and status labels, but stktitle is
                // hidden whether or not the record is found.
                boxseperationabovestatus.IsVisible = true;
                stkstatus.IsVisible = false;
                boxseperationBelowstatus.IsVisible = false;
                stktitle.IsVisible = false;
                btnImonit.IsVisible = false;
                Models.Notification notification = _databaseNotification.getnotification(id);
                if (notification != null)
                {
                    lblfromtxt.Text = notification.sent_from;
                    lbllocationtxt.Text = notification.location;
                    lblsenttxt.Text = notification.start;
                    lblsrtatus.Text = notification.status;
                }
                else
                {
                    stktitle.IsVisible = false;
                    stkhostmessage.IsVisible = false;

                }

            }
            else if (status == "host"&& App.userInfo.is_admin == "yes")
            {
                // The accept button becomes visible only in this branch: status "host" with an
                // admin user. A missing record hides the host message again but leaves the button
                // visible.
                stkstatus.IsVisible = false;
                stktitle.IsVisible = false;
                boxseperationBelowstatus.IsVisible = false;
                stkhostmessage.IsVisible = true;
                btnImonit.IsVisible = true;
                Models.Notification notification = _databaseNotification.getnotification(id);
                if (notification != null)
                {
                    lblfromtxt.Text = notification.sent_from;
                    lbllocationtxt.Text = notification.location;
                    lblsenttxt.Text = notification.start;

                }
                else
                {
                    stktitle.IsVisible = false;
                    stkhostmessage.IsVisible = false;

                }
            }

            // The view-session button's visibility follows the session id passed in, not the
            // status branches above.
            if (sessionid != 0)
            {
                btnviewsession.IsVisible = true;
            }
            else
            {
                btnviewsession.IsVisible = false;
            }
            frmMain.Margin= new Thickness(10, 0, 10, 10);
            frmMain.HeightRequest = App.ScreenHeight;
        }



        async void Handle_Clicked(object sender, System.EventArgs e)
        {
            // The loading dialog stays up until PushAsync completes, and then the using block
            // disposes it.
            using (var dialog = UserDialogs.Instance.Loading("Please wait...."))
            {
                this.Title = "";
                Attendee page = new Attendee(SessionID);
                await Navigation.PushAsync(page);
            }
        }

        async void btnImonit_Clicked(object sender, System.EventArgs e)
        {
           
                AdminreplytohostData pData = new AdminreplytohostData();

                using (var dialog = UserDialogs.Instance.Loading("Please wait...."))
                {
                // Any local record for this notification, whatever its flag, stops here without a
                // network call.
                if (pData.GetCount(notificationid) > 0)
                {
                    await DisplayAlert("", "Another staff member already on it.", "ok");
                }
                else
                {
                    // Comparing the ternary's string against "Connected" is the same as testing
                    // IsConnected directly.
                    if ((Plugin.Connectivity.CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected")
                    {
                        try
                        {
                            // Probes the host on port 80 with a 5000 ms timeout; an unreachable
                            // host falls through to the flag 0 path below.
                            if (await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("www.eventnetwork.example", 80, 5000))
                            {
                                Models.AddToMySchedule reply = WebControl.Staffreplymsg(App.EventID,App.userInfo.userid, notificationid);
                                // This exact message, after trimming, means the task is already
                                // taken. It is stored with flag 1 so that later taps stop at the
                                // local count check.
                                if (reply.result.message.Trim() == "Another staff member already on it.")
                                {
                                    pData.Insert_Item(App.userInfo.userid, App.EventID, notificationid, 1);
                                    await DisplayAlert("", reply.result.message, "ok");
                                }
                                else if (reply.result.error == "0")
                                {
                                    // An error value of "0" is the server's acceptance; it is
                                    // stored with flag 1, unlike the flag 0 used when the server
                                    // was not reached.
                                    pData.Insert_Item(App.userInfo.userid, App.EventID, notificationid, 1);
                                    await DisplayAlert("", reply.result.message, "ok");
                                }
                                else if (string.IsNullOrEmpty(reply.result.error))
                                {
                                    // No reply (the request failed), no reachability, an exception
                                    // or being offline is stored with flag 0 for the upload queue
                                    // and reported to the user as accepted.
                                    pData.Insert_Item(App.userInfo.userid, App.EventID, notificationid, 0);
                                    await DisplayAlert("", "You successfully accepted task.", "ok");
                                }
                                else
                                {
                                    // Any other server reply is a refusal: its message is shown and
                                    // nothing is stored.
                                    await DisplayAlert("", reply.result.message, "ok");
                                }
                                reply = null;
                            }
                            else
                            {
                                pData.Insert_Item(App.userInfo.userid, App.EventID, notificationid, 0);
                                await DisplayAlert("", "You successfully accepted task.", "ok");
                            }

                        }
                        catch (Exception x)
                        {
                            // Any exception inside the try lands here, including one from the web
                            // call or from reading reply.result. The handler records flag 0, shows
                            // success and only then reports the exception to App Center Crashes.
                            pData.Insert_Item(App.userInfo.userid, App.EventID, notificationid, 0);
                            await DisplayAlert("", "You successfully accepted task.", "ok");
                            Microsoft.AppCenter.Crashes.Crashes.TrackError(x);
                        }
                    }
                    else
                    {
                        pData.Insert_Item(App.userInfo.userid, App.EventID, notificationid, 0);
                        await DisplayAlert("", "You successfully accepted task.", "ok");
                    }
                }

                }
            
        }
    }
}
