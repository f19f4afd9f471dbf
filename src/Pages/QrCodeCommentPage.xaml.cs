/*
 * Shows a scanned contact's id, name and comment for editing, and saves the edited comment when
 * the share button is pressed. The constructor fills the screen from its arguments and looks up a
 * signature name in the local contact store, by server id or else by local id. When no name is
 * passed in, it fetches one over the network on a background task. It also settles ExhibitorID and
 * ExhibitorName, which the click handler later sends with the comment. The click handler strips
 * the signature from the comment, tries the web call when online, records the outcome locally
 * through one of several update methods, and then pushes a new RootPage.
 */
using System;
using System.Threading.Tasks;
using TelneTo.Interface;
using TelneTo.Models;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Acr.UserDialogs;
using Plugin.Connectivity;

namespace TelneTo.Pages
{
    public partial class QrCodeCommentPage : ContentPage
    {
        public static bool reachablecheck = false;
        /// <summary>
        /// Id passed to the web call and to the ...ByID and againstid store methods; "0" or empty
        /// counts as no id.
        /// </summary>
        public string _CommentID = "";
        /// <summary>
        /// Built from an int, so it is never empty; "0" means there is no local row.
        /// </summary>
        public string CommentID_local = "";
        public static string Test = "";

        public string ExhibitorID = "";
        public string ExhibitorName = "";
        /// <summary>
        /// The exact signature text, removed from the comment before it is sent or saved. For
        /// example, with the name "Ann" it is "--Added By Ann", and a comment "Hi--Added By Ann" is
        /// saved as "Hi".
        /// </summary>
        string Replaces = "";

        ShareMyInfoData _databaseShareMyInfo;

        public QrCodeCommentPage(string scannedbarcode, string name, string comment, string CommentID, int localid)
        {
            App.PageName = "QrCodeCommentPage";
            string barcode = scannedbarcode;
            // Each page keeps its own contact's ids, which its click handler reads.
            _CommentID = CommentID;
            CommentID_local = localid.ToString();

            ThemeData themeData = new ThemeData();

            string logoimage = "";
            // The logo is read before InitializeComponent, and it is applied as the title icon
            // right after.
            logoimage = themeData.GetOtherLogoImage();

            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetTitleIcon(this, logoimage);

            /////APPLY THEME START

            string background_color = "";
            background_color = themeData.GetBackgroud_Color();

            // An empty theme color falls back to a fixed hex color.
            if (string.IsNullOrEmpty(background_color))
            {
                FrmTitleLable.BackgroundColor = Color.FromHex("#003336");
            }
            else
            {
                FrmTitleLable.BackgroundColor = Color.FromHex(background_color);
            }

            /////APPLY THEME END

            //Design Section
            stkbutton.WidthRequest = App.ScreenWidth; //double
            FrmTitleLable.WidthRequest = App.ScreenWidth;
            // The sizes are percentages of the screen; for example, a height of 800 gives a
            // 40-unit title.
            FrmTitleLable.HeightRequest = (App.ScreenHeight * 5) / 100;

            FrmTitleLable.Margin = new Thickness(2, 0, 2, 0);
            frmMain.Margin = new Thickness(10, 0, 10, 10);
            frmMain.Padding = new Thickness(5, 10, 5, 10);

            boxseperation.WidthRequest = App.ScreenWidth;
            btnshareAndro.BackgroundColor = Color.FromHex("#8F1A1D");
            btnscanconact.BackgroundColor = Color.FromHex("#8F1A1D");

            frmMain.HeightRequest = (App.ScreenHeight * 81) / 100;
            btnshareAndro.WidthRequest = (App.ScreenWidth * 50) / 100;
            btnscanconact.WidthRequest = (App.ScreenWidth * 40) / 100;

            //Design Section
            lblidtext1.Text = barcode;
            // The name label stays hidden until a name is known, either passed in or fetched.
            lblname.IsVisible = false;
            txtComment.HeightRequest = (App.ScreenHeight * 40) / 100;

            ExhibitorsContactData exhibitorsContactData = new ExhibitorsContactData();
            string exhibitorname = "";
            // The server id takes precedence over the local id. If both are "0", no name is found,
            // the signature label is left untouched, and Replaces becomes just "--Added By ".
            if (_CommentID != "0" && !string.IsNullOrEmpty(_CommentID))
            {
                exhibitorname = exhibitorsContactData.getexhibitorNameByID(_CommentID);
            }
            else if (CommentID_local != "0" && !string.IsNullOrEmpty(CommentID_local))
            {
                exhibitorname = exhibitorsContactData.getexhibitorName_local(CommentID_local);
            }

            // The comment text is the same in both branches; only the signature label differs.
            if (!string.IsNullOrEmpty(exhibitorname))
            {
                txtComment.Text = comment;
                lblstaticTextSignature.Text = "--Added By " + exhibitorname;
            }
            else
            {
                txtComment.Text = comment;
            }

            // Replaces is built even for an empty name, so the click handler always has a string
            // to strip.
            Replaces = "--Added By " + exhibitorname;

            if (string.IsNullOrEmpty(name))
            {
                // This is fire-and-forget: the constructor returns before the lookup ends. UI
                // updates are posted to the main thread because this code runs on a pool thread.
                Task.Run(async () =>
                {
                    String strNetwork = CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection";

                    if (strNetwork == "Connected")
                    {
                        if (await CrossConnectivity.Current.IsRemoteReachable("www.conference-portal.example"))
                        {
                            // A blocking web call that is safe here only because it runs off the
                            // UI thread.
                            var details = WebControl.GetContactName(scannedbarcode);

                            if (!string.IsNullOrEmpty(details.name))
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    try
                                    {
                                        // The name label is shown only when a non-empty name comes
                                        // back. Every other path clears the text and leaves the
                                        // label hidden.
                                        lblnametxt.Text = details.name;

                                        lblname.IsVisible = true;
                                    }
                                    catch (Exception ex)
                                    {
                                        lblnametxt.Text = "";
                                    }
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() => lblnametxt.Text = "");
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() => lblnametxt.Text = "");
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() => lblnametxt.Text = "");
                    }
                });
            }
            else
            {
                // A name passed in is shown directly, with no network call.
                lblname.IsVisible = true;
                lblnametxt.Text = name;
            }

            // The logged-in user's exhibitor id is used unless it is empty or "0", in which case
            // the org-user table supplies it.
            if (!string.IsNullOrEmpty(App.userInfo.exhibitor_id) && App.userInfo.exhibitor_id != "0")
            {
                ExhibitorID = App.userInfo.exhibitor_id;
            }
            else
            {
                tbl_Org_user orgUser = new tbl_Org_user();
                ExhibitorID = orgUser.getexhibitorid();
            }

            if (App.isORG_User == "1")
            {
                tbl_Org_user orgUser = new tbl_Org_user();
                // An org user ("1") takes the name from the org-user table. Anyone else gets first
                // and last name joined by a space, which is " " when both are empty.
                ExhibitorName = orgUser.getexhibitorname();
            }
            else
            {
                ExhibitorName = App.userInfo.first_name + " " + App.userInfo.last_name;
            }
        }

        private async void btnshareAndro_Clicked(object sender, EventArgs e)
        {
            ExhibitorsContactData _databaseExhibitor = new ExhibitorsContactData();
            // The loading dialog is disposed in the finally block, even if saving or navigation
            // throws.
            var progress = UserDialogs.Instance.Loading("Please wait....");
            try
            {
                // This passes if the server id is set or the local id differs from "0"; otherwise
                // nothing is saved, no alert is shown, and the page just navigates.
                if ((_CommentID != "0" && !string.IsNullOrEmpty(_CommentID)) || CommentID_local != "0")
                {
                    DateTime time = DateTime.Now;
                    DateTime localDateTime;
                    localDateTime = DateTime.UtcNow;
                    // Seconds since the Unix epoch in UTC. The cast truncates, so 2.9 seconds
                    // becomes 2. This new stamp goes to the local store.
                    var timespan = (localDateTime - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));

                    long datestamp = (long)timespan.TotalSeconds;

                    // Both the connectivity check and the reachability check must pass before the
                    // web call is tried; otherwise the offline branch below runs.
                    String strNetwork = CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection";

                    if (strNetwork == "Connected")
                    {
                        try
                        {
                            if (await CrossConnectivity.Current.IsRemoteReachable("www.conference-portal.example"))
                            {
                                // While online, the server id wins when both ids are set. The
                                // offline fallbacks below instead prefer the local id whenever it
                                // is not "0".
                                if (_CommentID != "0" && !string.IsNullOrEmpty(_CommentID))
                                {
                                    try
                                    {
                                        // The stored stamp for this row is sent to the server,
                                        // while the fresh datestamp is written locally.
                                        var datestampseg = _databaseExhibitor.Getdatestamp(_CommentID);

                                        // The comment is sent with the signature removed but
                                        // untrimmed; the local saves also trim it.
                                        var dataconfirmation = WebControl.shareMyinfowebWithExhibitor(App.EventID, ExhibitorID, lblidtext1.Text, txtComment.Text.Replace(Replaces, ""), _CommentID, datestampseg, ExhibitorName);
                                        if (dataconfirmation != null)
                                        {
                                            // Success needs result "true" and a non-empty id. A
                                            // failed reply, a null reply, or an exception all fall
                                            // to Updatecommentagainstid_1 instead.
                                            if (dataconfirmation.return_OrgID.result == "true" && !string.IsNullOrEmpty(dataconfirmation.return_OrgID.id))
                                            {
                                                _databaseExhibitor.Updatecommentagainstid(_CommentID, txtComment.Text.Replace(Replaces, "").Trim(), datestamp, ExhibitorName);
                                            }
                                            else
                                            {
                                                _databaseExhibitor.Updatecommentagainstid_1(_CommentID, txtComment.Text.Replace(Replaces, "").Trim(), datestamp, ExhibitorName);
                                            }
                                        }
                                        else
                                        {
                                            _databaseExhibitor.Updatecommentagainstid_1(_CommentID, txtComment.Text.Replace(Replaces, "").Trim(), datestamp, ExhibitorName);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        _databaseExhibitor.Updatecommentagainstid_1(_CommentID, txtComment.Text.Replace(Replaces, "").Trim(), datestamp, ExhibitorName);
                                        // The comment is saved locally before the error is
                                        // reported, so the user's text is not lost.
                                        Crashes.TrackError(ex);
                                    }
                                }
                                else if (CommentID_local != "0" && !string.IsNullOrEmpty(CommentID_local))
                                {
                                    try
                                    {
                                        long datestampseg;
                                        // This row has no server id yet, so its stamp is read by
                                        // local id, and "0" is sent as the id below.
                                        datestampseg = _databaseExhibitor.Getdatestampfromlocalid(CommentID_local);

                                        var dataconfirmation = WebControl.shareMyinfowebWithExhibitor(App.EventID, ExhibitorID, lblidtext1.Text, txtComment.Text.Replace(Replaces, ""), "0", datestampseg, ExhibitorName);

                                        if (dataconfirmation != null)
                                        {
                                            if (dataconfirmation.return_OrgID.result == "true" && !string.IsNullOrEmpty(dataconfirmation.return_OrgID.id))
                                            {
                                                // On success the id returned by the server is stored
                                                // against the local row, so later saves can take the
                                                // server-id branch. The int parse holds because the
                                                // field was built from an int.
                                                _databaseExhibitor.UpdatecommentlocalID(Convert.ToInt32(CommentID_local), txtComment.Text.Replace(Replaces, "").Trim(), dataconfirmation.return_OrgID.id, datestamp, ExhibitorName);
                                            }
                                            else
                                            {
                                                // Any reply other than a confirmed one records the
                                                // comment against the local row only.
                                                _databaseExhibitor.UpdatecommentagainstLocal_id(Convert.ToInt32(CommentID_local), txtComment.Text.Replace(Replaces, "").Trim(), datestamp, ExhibitorName);
                                            }
                                        }
                                        else
                                        {
                                            _databaseExhibitor.UpdatecommentagainstLocal_id(Convert.ToInt32(CommentID_local), txtComment.Text.Replace(Replaces, "").Trim(), datestamp, ExhibitorName);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        _databaseExhibitor.UpdatecommentagainstLocal_id(Convert.ToInt32(CommentID_local), txtComment.Text.Replace(Replaces, "").Trim(), datestamp, ExhibitorName);
                                        // As in the server-id branch, the local save runs before
                                        // the error is logged.
                                        Crashes.TrackError(ex);
                                    }
                                }
                            }
                            else
                            {
                                // When the server is unreachable, or an error occurs, the comment
                                // is saved by local id, or by server id when there is no local
                                // row. Convert.ToInt32 throws if that id is empty or non-numeric.
                                if (CommentID_local == "0")
                                    _databaseExhibitor.Updatecommentagainstid_1(_CommentID, txtComment.Text.Replace(Replaces, "").Trim(), datestamp, ExhibitorName);
                                else
                                    _databaseExhibitor.UpdatecommentagainstLocal_id(Convert.ToInt32(CommentID_local), txtComment.Text.Replace(Replaces, "").Trim(), datestamp, ExhibitorName);
                            }
                        }
                        catch (Exception ex)
                        {
                            // This catches failures outside the inner try blocks, such as the
                            // reachability check throwing. It applies the same local-first
                            // fallback as the unreachable case, then logs the error.
                            if (CommentID_local == "0")
                                _databaseExhibitor.Updatecommentagainstid_1(_CommentID, txtComment.Text.Replace(Replaces, "").Trim(), datestamp, ExhibitorName);
                            else
                                _databaseExhibitor.UpdatecommentagainstLocal_id(Convert.ToInt32(CommentID_local), txtComment.Text.Replace(Replaces, "").Trim(), datestamp, ExhibitorName);
                            Crashes.TrackError(ex);
                        }
                    }
                    else
                    {
                        // When the device is offline, the comment is saved with the same rule: by
                        // local id, or by server id when the local id is "0".
                        if (CommentID_local == "0")
                            _databaseExhibitor.Updatecommentagainstid_1(_CommentID, txtComment.Text.Replace(Replaces, "").Trim(), datestamp, ExhibitorName);
                        else
                            _databaseExhibitor.UpdatecommentagainstLocal_id(Convert.ToInt32(CommentID_local), txtComment.Text.Replace(Replaces, "").Trim(), datestamp, ExhibitorName);
                    }

                    // The success alert appears after every save path, whatever the server
                    // answered.
                    await DisplayAlert("", "Contact Information updated successfully..." , "OK");
                }

                // The page navigates whether or not anything was saved.
                RootPage rootPage = new RootPage(5, 5);
                await Navigation.PushAsync(rootPage);
            }
            finally
            {
                if (progress != null)
                    progress.Dispose();
            }
            progress = null;
        }

        /// <summary>
        /// The scan button leaves without saving, so any edits to the comment are dropped.
        /// </summary>
        private async void btnscanconact_Clicked(object sender, EventArgs e)
        {
            RootPage rootPage = new RootPage(10, 10);
            await Navigation.PushAsync(rootPage);
        }
    }
}
