/*
 * Shows a session report page for one session: four quick host-status questions (host arrived,
 * speakers arrived, room temperature, session full) and a feedback survey with two single-choice
 * groups and two text answers. The constructor first looks for earlier answers in the local
 * tables, then falls back to a host status record, and collapses every answered question into an
 * "Answer:" label. It also builds the two choice groups from images whose StyleId holds "1" for
 * the selected option and "0" for the others. Each answer button and the survey Save button follow
 * the same flow: check connectivity and server reachability, send through WebControl, then write a
 * local row. That row gets flag 1 only after a reply without "error", and flag 0 on error replies
 * or when offline. SessionID, set once in the constructor, is the key for every lookup and send.
 */
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Plugin.Connectivity;
using System;
using System.Linq;
using TelneTo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTo
{
    public partial class FeedBack_Forms : ContentPage
    {
        /// <summary>
        /// Session key passed to the constructor and assigned before any store is queried. Every
        /// local-table lookup, insert and update on this page uses it, and so does every server
        /// call. The click handlers depend on it having been set.
        /// </summary>
        String SessionID = "";
        /// <summary>
        /// Six recognizers for the attendance group: overflowing, full, 75, 50, 25 and less. Each
        /// one is shared by an image and the label beside it, so a tap on either selects the same
        /// option.
        /// </summary>
        TapGestureRecognizer tapGestureRecognizeroverflowing;
        TapGestureRecognizer tapGestureRecognizerFull;
        TapGestureRecognizer tapGestureRecognizer75;
        TapGestureRecognizer tapGestureRecognizer50;
        TapGestureRecognizer tapGestureRecognizer25;
        TapGestureRecognizer tapGestureRecognizerLess;

        /// <summary>
        /// Three recognizers for the engagement group, shared by image and label pairs in the same
        /// way as the attendance group.
        /// </summary>
        TapGestureRecognizer tapGestureRecognizerveryeng;
        TapGestureRecognizer tapGestureRecognizersomeengaged;
        TapGestureRecognizer tapGestureRecognizeruneng;
        public FeedBack_Forms(String SessionName, String sessionID, String Room)
        {
            App.PageName = "FeedBack_Forms";
            SessionID = sessionID;
            // One local store per host-status question. The constructor checks each store before
            // the host status record when deciding whether a question is already answered.
            SessionStatusHostArrivedData hostArrivedData = new SessionStatusHostArrivedData();
            SessionStatusPresenterArrivedData presenterArrivedData = new SessionStatusPresenterArrivedData();
            SessionStatusTempratureData temperatureData = new SessionStatusTempratureData();
            SessionStatusSessionFullData sessionFullData = new SessionStatusSessionFullData();
            // Fallback answers taken from the host status record. They stay empty strings when no
            // record exists, and the checks below treat empty as not answered.
            var arrived = ""; var presenter_arrived = ""; var temperature = ""; var isfull = "";
            HostStatusIsSubmitted_Data host = new HostStatusIsSubmitted_Data();
            // The null check on GetItems keeps ToList from being called on a null sequence, which
            // LINQ rejects with an exception.
            var hostStatus = host.GetItems(SessionID);
            var itemlist = new System.Collections.Generic.List<Models.HostStatusIsSubmitted>();
            if (hostStatus != null)
            {
                itemlist = hostStatus.ToList();
                // The rows are only read when the store also reports a count above zero for this
                // session. Otherwise the four fallback values stay empty.
                if (host.GetCountBysession(SessionID) > 0)
                {
                    // Each pass overwrites all four values, so when there are several rows the
                    // last one in list order wins. For example, rows with temperature "hot" and
                    // then "cool" leave temperature as "cool".
                    foreach (var item in itemlist)
                    {
                        arrived = item.arrived;
                        presenter_arrived = item.presenter_arrived;
                        temperature = item.temperature;
                        isfull = item.isfull;
                    }
                }
            }
            GetAccountInfo getAccountInfo = new GetAccountInfo();
            ThemeData themeData = new ThemeData();
            // The logo path comes from the theme store. The title icon is an attached property of
            // the page, so it can be set before InitializeComponent runs.
            var OtherLogoData = ""; OtherLogoData = themeData.GetOtherLogoImage();
            NavigationPage.SetTitleIcon(this, OtherLogoData);
            // InitializeComponent creates every named control used below: labels, stacks, buttons,
            // images and frames. None of them may be touched above this call.
            InitializeComponent();
            var RoomHost = "";
            session_Main_Local_DB session_Main_Local_DB = new session_Main_Local_DB();
            // Admins see the host name stored for this session, or the literal "Host" when that
            // name is null or empty. Other users see their own first and last name joined by one
            // space.
            if (App.userInfo.is_admin == "yes")
            {
                var storedHostName = session_Main_Local_DB.GetHostName(SessionID);
                if (!string.IsNullOrEmpty(storedHostName))
                {
                    RoomHost = storedHostName;
                }
                else
                {
                    RoomHost = "Host";
                }
            }
            else
            {
                RoomHost = App.userInfo.first_name + " " + App.userInfo.last_name;
            }
            // The label keeps its quotes and a trailing space. The status handlers send this text
            // through Trim(), which removes only outer whitespace, so a host named Host is sent as
            // 1] "Host" with the quotes kept.
            lblhostname.Text = "1] \"" + RoomHost + "\" ";
            // The room name is wrapped in quotes with a colon after it, so Room A becomes "Room
            // A":. The status handlers send this label's trimmed text as the room value for all
            // four questions.
            lblhostarrivedinRoom.Text = "\"" + Room + "\":";
            lblspeakersarrivedinRoom.Text = "\"" + Room + "\":";
            // Both question stacks take the full screen width. Later, answered stacks collapse
            // only in height, so the width is unaffected.
            stkQ1.WidthRequest = App.ScreenWidth;

            stkQ2.WidthRequest = App.ScreenWidth;

            // Each answer button is a quarter of the screen width, so a 400-unit screen gives 100
            // per button and a Yes/No pair fills half the row.
            btnsessionfullNo.WidthRequest = App.ScreenWidth * 25 / 100;
            btnsessionfullYes.WidthRequest = App.ScreenWidth * 25 / 100;
            btnroomtempTooCool.WidthRequest = App.ScreenWidth * 25 / 100;
            btnroomtempTooHot.WidthRequest = App.ScreenWidth * 25 / 100;

            btnspeakersarrivedNo.WidthRequest = App.ScreenWidth * 25 / 100;
            btnspeakersarrivedyes.WidthRequest = App.ScreenWidth * 25 / 100;
            btnHostarrivedNo.WidthRequest = App.ScreenWidth * 25 / 100;
            btnHostarrivedyes.WidthRequest = App.ScreenWidth * 25 / 100;

            // Host question: any stored row, or any non-empty arrived value from the host status
            // record, counts as answered and shows Yes whatever the stored value is. Answered
            // stacks collapse to height 0 instead of being removed, so the answer label takes
            // their place.
            if (hostArrivedData.GetCount(SessionID) > 0)
            {

                stkQ1.HeightRequest = 0;
                lblQ1Label.IsVisible = true;
                lblQ1Label.Text = "Answer: Yes";
            }
            else if (arrived != "" && arrived != null)
            {

                stkQ1.HeightRequest = 0;
                lblQ1Label.IsVisible = true;
                lblQ1Label.Text = "Answer: Yes";
            }
            else
            {

                lblQ1Label.IsVisible = false;
            }
            // Speaker question: the stored answer sets the label, and only the exact lowercase
            // "yes" shows Yes. Any other value, "Yes" included, shows No.
            if (presenterArrivedData.GetCount(SessionID) > 0)
            {
                var result = "";

                result = presenterArrivedData.Getanswer(SessionID);
                stkQ2.HeightRequest = 0;
                lblQ2Label.IsVisible = true;
                if (result == "yes")
                {
                    lblQ2Label.Text = "Answer: Yes";
                }
                else
                {
                    lblQ2Label.Text = "Answer: No";
                }

            }
            else if (presenter_arrived != "" && presenter_arrived != null)
            {
                if (presenter_arrived.Trim() == "yes")
                {
                    lblQ2Label.Text = "Answer: Yes";
                }
                else
                {
                    lblQ2Label.Text = "Answer: No";
                }
                stkQ2.HeightRequest = 0;
                lblQ2Label.IsVisible = true;
            }
            else
            {

                lblQ2Label.IsVisible = false;
            }
            // Temperature: only the exact string "hot" maps to Too Hot. Every other stored value,
            // "cool" or any unexpected text, shows Too Cool.
            if (temperatureData.GetCount(SessionID) > 0)
            {
                var result = "";
                result = temperatureData.Getanswer(SessionID);
                if (result == "hot")
                {

                    result = "Too Hot";

                }
                else
                {
                    result = "Too Cool";
                }
                stkQ3.HeightRequest = 0;

                lblQ3Label.Text = "Answer: " + result;
                lblQ3Label.IsVisible = true;
            }
            else if (!string.IsNullOrEmpty(temperature))
            {
                if (temperature == "hot")
                {

                    lblQ3Label.Text = "Answer: Too Hot";

                }
                else
                {
                    lblQ3Label.Text = "Answer: Too Cool";
                }
                stkQ3.HeightRequest = 0;

                lblQ3Label.IsVisible = true;
            }
            else
            {

                lblQ3Label.IsVisible = false;
            }
            // Session-full question, with the same pattern: an exact "yes" shows Yes and anything
            // else shows No, first from the local store and then from the host status record.
            if (sessionFullData.GetCount(SessionID) > 0)
            {
                var result = "";

                result = sessionFullData.Getanswer(SessionID);
                if (result == "yes")
                {
                    result = "Yes";
                }
                else
                {
                    result = "No";
                }
                stkQ4.HeightRequest = 0;

                lblQ4Label.Text = "Answer: " + result;
                lblQ4Label.IsVisible = true;
            }
            else if (!string.IsNullOrEmpty(isfull))
            {

                if (isfull == "yes")
                {
                    lblQ4Label.Text = "Answer: Yes";
                }
                else
                {
                    lblQ4Label.Text = "Answer: No";
                }
                stkQ4.HeightRequest = 0;

                lblQ4Label.IsVisible = true;
            }
            else
            {

                lblQ4Label.IsVisible = false;
            }
            // The second survey question shows the same host name chosen above.
            lblQuestion2txt.Text = RoomHost;
            lblfedback.IsVisible = false;
            FeedBackFormData feedbackData = new FeedBackFormData();
            // A stored feedback row for this event, session and user disables Save and shows the
            // feedback notice. The choice images and text fields stay usable, but the survey
            // cannot be saved again from a new page.
            if (feedbackData.GetCount(App.EventID, SessionID, App.userInfo.userid) > 0)
            {
                lblfedback.IsVisible = true;

                btnsave.IsEnabled = false;
            }
            else
            {
                btnsave.IsEnabled = true;
                lblfedback.IsVisible = false;
            }
            // Session name and host name are kept in labels. Handle_Clicked reads their text back
            // and sends and stores it with the answers, so changing what these labels show changes
            // what is submitted.
            lblQuestion1txt.Text = SessionName;
            lblQuestion2txt.Margin = new Thickness(5, 0, 0, 0);
            lblQuestion1txt.Margin = new Thickness(5, 0, 0, 0);

            #region process radio group
            #region begin
            // The recognizers are created here, attached to the views below, and only then given
            // their Tapped handlers. This order is fine because no tap can arrive while the
            // constructor is running.
            tapGestureRecognizeroverflowing = new TapGestureRecognizer();
            tapGestureRecognizerFull = new TapGestureRecognizer();
            tapGestureRecognizer75 = new TapGestureRecognizer();
            tapGestureRecognizer50 = new TapGestureRecognizer();
            tapGestureRecognizer25 = new TapGestureRecognizer();
            tapGestureRecognizerLess = new TapGestureRecognizer();

            tapGestureRecognizerveryeng = new TapGestureRecognizer();
            tapGestureRecognizersomeengaged = new TapGestureRecognizer();
            tapGestureRecognizeruneng = new TapGestureRecognizer();


            // Every choice image starts unchecked. Source shows the picture and StyleId carries
            // the state, "1" for selected and "0" for not. Handle_Clicked reads only StyleId, so
            // any new code must update both together.
            imgoverflowing.WidthRequest = 25;
            imgoverflowing.HeightRequest = 25;
            imgoverflowing.Source = "uncheck.png";
            imgoverflowing.StyleId = "0";

            imgoverfull.WidthRequest = 25;
            imgoverfull.HeightRequest = 25;
            imgoverfull.Source = "uncheck.png";
            imgoverfull.StyleId = "0";

            img75.WidthRequest = 25;
            img75.HeightRequest = 25;
            img75.Source = "uncheck.png";
            img75.StyleId = "0";

            img50.WidthRequest = 25;
            img50.HeightRequest = 25;
            img50.Source = "uncheck.png";
            img50.StyleId = "0";

            img25.WidthRequest = 25;
            img25.HeightRequest = 25;
            img25.Source = "uncheck.png";
            img25.StyleId = "0";

            imgless.WidthRequest = 25;
            imgless.HeightRequest = 25;
            imgless.Source = "uncheck.png";
            imgless.StyleId = "0";



            imgveryeng.WidthRequest = 25;
            imgveryeng.HeightRequest = 25;
            imgveryeng.Source = "uncheck.png";
            imgveryeng.StyleId = "0";

            imgSomeengaged.WidthRequest = 25;
            imgSomeengaged.HeightRequest = 25;
            imgSomeengaged.Source = "uncheck.png";
            imgSomeengaged.StyleId = "0";

            imguneng.WidthRequest = 25;
            imguneng.HeightRequest = 25;
            imguneng.Source = "uncheck.png";
            imguneng.StyleId = "0";
            // The header color comes from the theme store, with a fixed hex fallback when the
            // store returns null or empty. Any non-empty value is passed to Color.FromHex as it
            // is.
            var colorCode = "";
            colorCode = themeData.GetBackgroud_Color();
            if (string.IsNullOrEmpty(colorCode))
            {
                FrmTitleLable.BackgroundColor = Color.FromHex("#003336");
            }
            else
            {
                FrmTitleLable.BackgroundColor = Color.FromHex(colorCode);
            }
            // The header is 5% of the screen height and the main frame is 90%, so an 800-unit
            // screen gives 40 and 720.
            FrmTitleLable.HeightRequest = ((App.ScreenHeight * 5) / 100);
            FrmTitleLable.Margin = new Thickness(2, 0, 2, 0);


            frmMain.HeightRequest = ((App.ScreenHeight * 90) / 100);
            frmMain.Margin = new Thickness(5, 0, 5, 5);
            frmMain.Padding = new Thickness(5, 5, 5, 5);

            // The Save button spans the full screen width, the same as the question stacks.
            btnsave.WidthRequest = App.ScreenWidth;
            #endregion

            // Each attendance option attaches one recognizer to both its image and its label.
            imgoverflowing.GestureRecognizers.Add(tapGestureRecognizeroverflowing);
            lbloverflowing.GestureRecognizers.Add(tapGestureRecognizeroverflowing);

            imgoverfull.GestureRecognizers.Add(tapGestureRecognizerFull);
            lblfull.GestureRecognizers.Add(tapGestureRecognizerFull);

            img75.GestureRecognizers.Add(tapGestureRecognizer75);
            lbl75.GestureRecognizers.Add(tapGestureRecognizer75);

            img50.GestureRecognizers.Add(tapGestureRecognizer50);
            lbl50.GestureRecognizers.Add(tapGestureRecognizer50);

            img25.GestureRecognizers.Add(tapGestureRecognizer25);
            lbl25.GestureRecognizers.Add(tapGestureRecognizer25);

            imgless.GestureRecognizers.Add(tapGestureRecognizerLess);
            lblless.GestureRecognizers.Add(tapGestureRecognizerLess);

            // Selecting overflowing: the chain unchecks at most one image, the first one found
            // with StyleId "1". Every handler leaves exactly one image flagged, so clearing one
            // picture is enough. The assignments after the chain then set every other flag to "0".
            tapGestureRecognizeroverflowing.Tapped += (sender, e) =>
            {
                if (imgoverfull.StyleId == "1")
                {
                    imgoverfull.Source = "uncheck.png";
                    imgoverfull.StyleId = "0";
                }
                else if (img75.StyleId == "1")
                {
                    img75.Source = "uncheck.png";
                    img75.StyleId = "0";
                }
                else if (img50.StyleId == "1")
                {
                    img50.Source = "uncheck.png";
                    img50.StyleId = "0";
                }
                else if (img25.StyleId == "1")
                {
                    img25.Source = "uncheck.png";
                    img25.StyleId = "0";
                }
                else if (imgless.StyleId == "1")
                {
                    imgless.Source = "uncheck.png";
                    imgless.StyleId = "0";
                }
                // The tapped option is set checked even if it already was, so tapping a selected
                // option keeps it selected. Nothing in the group can return it to no selection.
                imgoverflowing.Source = "check.png";
                imgoverflowing.StyleId = "1";
                imgoverfull.StyleId = "0";
                img75.StyleId = "0";
                img50.StyleId = "0";
                img25.StyleId = "0";
                imgless.StyleId = "0";

            };
            // Same steps as the overflowing handler, with full as the option being selected.
            tapGestureRecognizerFull.Tapped += (sender, e) =>
            {
                if (imgoverflowing.StyleId == "1")
                {
                    imgoverflowing.Source = "uncheck.png";
                    imgoverflowing.StyleId = "0";
                }
                else if (img75.StyleId == "1")
                {
                    img75.Source = "uncheck.png";
                    img75.StyleId = "0";
                }
                else if (img50.StyleId == "1")
                {
                    img50.Source = "uncheck.png";
                    img50.StyleId = "0";
                }
                else if (img25.StyleId == "1")
                {
                    img25.Source = "uncheck.png";
                    img25.StyleId = "0";
                }
                else if (imgless.StyleId == "1")
                {
                    imgless.Source = "uncheck.png";
                    imgless.StyleId = "0";
                }
                imgoverfull.Source = "check.png";
                imgoverfull.StyleId = "1";
                imgoverflowing.StyleId = "0";
                img75.StyleId = "0";
                img50.StyleId = "0";
                img25.StyleId = "0";
                imgless.StyleId = "0";

            };
            // Same steps with 75 as the selected option; the other five images are cleared.
            tapGestureRecognizer75.Tapped += (sender, e) =>
            {
                if (imgoverflowing.StyleId == "1")
                {
                    imgoverflowing.Source = "uncheck.png";
                    imgoverflowing.StyleId = "0";
                }
                else if (imgoverfull.StyleId == "1")
                {
                    imgoverfull.Source = "uncheck.png";
                    imgoverfull.StyleId = "0";
                }
                else if (img50.StyleId == "1")
                {
                    img50.Source = "uncheck.png";
                    img50.StyleId = "0";
                }
                else if (img25.StyleId == "1")
                {
                    img25.Source = "uncheck.png";
                    img25.StyleId = "0";
                }
                else if (imgless.StyleId == "1")
                {
                    imgless.Source = "uncheck.png";
                    imgless.StyleId = "0";
                }
                img75.Source = "check.png";
                img75.StyleId = "1";
                imgoverflowing.StyleId = "0";
                imgoverfull.StyleId = "0";
                img50.StyleId = "0";
                img25.StyleId = "0";
                imgless.StyleId = "0";
            };
            // Same steps with 50 as the selected option.
            tapGestureRecognizer50.Tapped += (sender, e) =>
            {

                if (imgoverflowing.StyleId == "1")
                {
                    imgoverflowing.Source = "uncheck.png";
                    imgoverflowing.StyleId = "0";
                }
                else if (imgoverfull.StyleId == "1")
                {
                    imgoverfull.Source = "uncheck.png";
                    imgoverfull.StyleId = "0";
                }
                else if (img75.StyleId == "1")
                {
                    img75.Source = "uncheck.png";
                    img75.StyleId = "0";
                }
                else if (img25.StyleId == "1")
                {
                    img25.Source = "uncheck.png";
                    img25.StyleId = "0";
                }
                else if (imgless.StyleId == "1")
                {
                    imgless.Source = "uncheck.png";
                    imgless.StyleId = "0";
                }
                img50.Source = "check.png";
                img50.StyleId = "1";
                imgoverflowing.StyleId = "0";
                imgoverfull.StyleId = "0";
                img75.StyleId = "0";
                img25.StyleId = "0";
                imgless.StyleId = "0";

            };
            // Same steps with 25 as the selected option.
            tapGestureRecognizer25.Tapped += (sender, e) =>
            {
                if (imgoverflowing.StyleId == "1")
                {
                    imgoverflowing.Source = "uncheck.png";
                    imgoverflowing.StyleId = "0";
                }
                else if (imgoverfull.StyleId == "1")
                {
                    imgoverfull.Source = "uncheck.png";
                    imgoverfull.StyleId = "0";
                }
                else if (img75.StyleId == "1")
                {
                    img75.Source = "uncheck.png";
                    img75.StyleId = "0";
                }
                else if (img50.StyleId == "1")
                {
                    img50.Source = "uncheck.png";
                    img50.StyleId = "0";
                }
                else if (imgless.StyleId == "1")
                {
                    imgless.Source = "uncheck.png";
                    imgless.StyleId = "0";
                }
                img25.Source = "check.png";
                img25.StyleId = "1";
                imgoverflowing.StyleId = "0";
                imgoverfull.StyleId = "0";
                img75.StyleId = "0";
                img50.StyleId = "0";
                imgless.StyleId = "0";
            };
            // Same steps with less as the selected option; Handle_Clicked maps it to the code
            // "minimal".
            tapGestureRecognizerLess.Tapped += (sender, e) =>
            {
                if (imgoverflowing.StyleId == "1")
                {
                    imgoverflowing.Source = "uncheck.png";
                    imgoverflowing.StyleId = "0";
                }
                else if (imgoverfull.StyleId == "1")
                {
                    imgoverfull.Source = "uncheck.png";
                    imgoverfull.StyleId = "0";
                }
                else if (img75.StyleId == "1")
                {
                    img75.Source = "uncheck.png";
                    img75.StyleId = "0";
                }
                else if (img50.StyleId == "1")
                {
                    img50.Source = "uncheck.png";
                    img50.StyleId = "0";
                }
                else if (img25.StyleId == "1")
                {
                    img25.Source = "uncheck.png";
                    img25.StyleId = "0";
                }
                imgless.Source = "check.png";
                imgless.StyleId = "1";
                imgoverflowing.StyleId = "0";
                imgoverfull.StyleId = "0";
                img75.StyleId = "0";
                img50.StyleId = "0";
                img25.StyleId = "0";

            };





            // The engagement group uses the same image-and-label scheme with three options.
            imgveryeng.GestureRecognizers.Add(tapGestureRecognizerveryeng);
            lblveryeng.GestureRecognizers.Add(tapGestureRecognizerveryeng);

            imgSomeengaged.GestureRecognizers.Add(tapGestureRecognizersomeengaged);
            lblsomeengaged.GestureRecognizers.Add(tapGestureRecognizersomeengaged);

            imguneng.GestureRecognizers.Add(tapGestureRecognizeruneng);
            lbluneng.GestureRecognizers.Add(tapGestureRecognizeruneng);

            // Very engaged: unchecks whichever of the other two was selected, then flags itself
            // and sets the other two flags to "0".
            tapGestureRecognizerveryeng.Tapped += (sender, e) =>
            {
                if (imgSomeengaged.StyleId == "1")
                {
                    imgSomeengaged.Source = "uncheck.png";
                    imgSomeengaged.StyleId = "0";
                }
                else if (imguneng.StyleId == "1")
                {
                    imguneng.Source = "uncheck.png";
                    imguneng.StyleId = "0";
                }
                imgveryeng.Source = "check.png";
                imgveryeng.StyleId = "1";
                imguneng.StyleId = "0";
                imgSomeengaged.StyleId = "0";
            };
            // Somewhat engaged, with the same steps; it clears very or un-engaged.
            tapGestureRecognizersomeengaged.Tapped += (sender, e) =>
            {
                if (imgveryeng.StyleId == "1")
                {
                    imgveryeng.Source = "uncheck.png";
                    imgveryeng.StyleId = "0";
                }
                else if (imguneng.StyleId == "1")
                {
                    imguneng.Source = "uncheck.png";
                    imguneng.StyleId = "0";
                }
                imgSomeengaged.Source = "check.png";
                imgSomeengaged.StyleId = "1";
                imguneng.StyleId = "0";
                imgveryeng.StyleId = "0";

            };
            // Un-engaged, with the same steps; it clears very or somewhat.
            tapGestureRecognizeruneng.Tapped += (sender, e) =>
            {
                if (imgveryeng.StyleId == "1")
                {
                    imgveryeng.Source = "uncheck.png";
                    imgveryeng.StyleId = "0";
                }
                else if (imgSomeengaged.StyleId == "1")
                {
                    imgSomeengaged.Source = "uncheck.png";
                    imgSomeengaged.StyleId = "0";
                }
                imguneng.Source = "check.png";
                imguneng.StyleId = "1";
                imgSomeengaged.StyleId = "0";
                imgveryeng.StyleId = "0";

            };
            #endregion
        }
        /// <summary>
        /// Save for the survey: reads one code from each choice group and requires both. It then
        /// sends and stores the answers, or stores them only, and closes the page.
        /// </summary>
        private async void Handle_Clicked(object sender, EventArgs e)
        {
            // The loading dialog appears at once and is disposed in finally. It therefore closes
            // on every path: the validation alerts, the save paths and any exception that leaves
            // the try.
            var loading = UserDialogs.Instance.Loading("Please wait....");
            try
            {
                // Maps the selected attendance image to its code. The order of the chain only
                // matters if more than one flag were "1", which the tap handlers prevent. With no
                // selection, choice stays empty.
                var choice = "";

                FeedBackFormData data2 = new FeedBackFormData();
                if (imgoverflowing.StyleId == "1")
                {
                    choice = "overflow";
                }
                else if (imgoverfull.StyleId == "1")
                {
                    choice = "full";
                }
                else if (imgless.StyleId == "1")
                {
                    choice = "minimal";
                }
                else if (img75.StyleId == "1")
                {
                    choice = "75%";
                }
                else if (img25.StyleId == "1")
                {
                    choice = "25%";
                }
                else if (img50.StyleId == "1")
                {
                    choice = "50%";
                }

                // Engagement code "very", "somewhat" or "little". It stays empty when no option is
                // selected.
                var eng = "";
                if (imgveryeng.StyleId == "1")
                {
                    eng = "very";
                }
                else if (imgSomeengaged.StyleId == "1")
                {
                    eng = "somewhat";
                }
                else if (imguneng.StyleId == "1")
                {
                    eng = "little";
                }
                // If either code is empty, the same required alert appears and the method returns
                // without saving or leaving the page. For example, choice "50%" with no engagement
                // still stops here.
                if (choice == "" && eng == "")
                {
                    await DisplayAlert("", "Red marked questions are required.", "OK");
                }
                else if (choice == "" && eng != "")
                {
                    await DisplayAlert("", "Red marked questions are required.", "OK");
                }
                else if (choice != "" && eng == "")
                {
                    await DisplayAlert("", "Red marked questions are required.", "OK");
                }
                else
                {
                    // Two-step check: first the device's connectivity flag, then a reachability
                    // probe of the event host on port 80 with a 5000 ms timeout. An exception from
                    // the probe is logged and leaves IsConnected false, which sends the flow to
                    // the unreachable branch below.
                    var IsConnected = false;
                    if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected")
                    {
                        try
                        {
                            IsConnected = await CrossConnectivity.Current.IsRemoteReachable("www.conference-events.example", 80, 5000); ;

                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                        }

                        try
                        {
                            if (IsConnected)
                            {
                                // The survey is sent with both label texts, both choice codes, the
                                // two free-text answers and the user id, keyed by event and
                                // session.
                                AddToMySchedule reply = WebControl.SendFeedBack(App.EventID, SessionID, lblQuestion1txt.Text, lblQuestion2txt.Text, choice, eng, txtQ5.Text, txtQ6.Text, App.userInfo.userid);
                                // A reply message of exactly "0" counts as success. An existing
                                // row is updated through Update_Item with the three ids only;
                                // otherwise a new row is inserted with flag 1 and all answers.
                                if (reply.result.message == "0")
                                {
                                   
                                    if (data2.GetCount(App.EventID, SessionID, App.userInfo.userid) > 0)
                                    {
                                        data2.Update_Item(App.EventID, SessionID, App.userInfo.userid);
                                    }
                                    else
                                    {
                                        data2.Insert_Item(App.EventID, SessionID, App.userInfo.userid, 1, lblQuestion1txt.Text, lblQuestion2txt.Text, choice, eng, txtQ5.Text, txtQ6.Text);
                                    }
                                }
                                else
                                {
                                    // A message containing "error" in any letter case inserts a
                                    // flag-0 row without first checking for an existing one. Any
                                    // other message is handled the same way as "0".
                                    if (reply.result.message.ToLower().Contains("error"))
                                    {
                                        data2.Insert_Item(App.EventID, SessionID, App.userInfo.userid, 0, lblQuestion1txt.Text, lblQuestion2txt.Text, choice, eng, txtQ5.Text, txtQ6.Text);
                                    }
                                    else
                                    {
                                        if (data2.GetCount(App.EventID, SessionID, App.userInfo.userid) > 0)
                                        {
                                            data2.Update_Item(App.EventID, SessionID, App.userInfo.userid);
                                        }
                                        else
                                        {
                                            data2.Insert_Item(App.EventID, SessionID, App.userInfo.userid, 1, lblQuestion1txt.Text, lblQuestion2txt.Text, choice, eng, txtQ5.Text, txtQ6.Text);
                                        }
                                    }

                                    
                                }
                                // This alert appears after every server reply, error replies
                                // included, because each branch above has written the answers to
                                // the local table.
                                await DisplayAlert("", "Survey response saved successfully", "OK");
                            }
                            else
                            {
                                // Connectivity is on but the host did not answer. An existing row
                                // means the survey is already recorded, and nothing is written;
                                // otherwise the answers are stored with flag 0.
                                if (data2.GetCount(App.EventID, SessionID, App.userInfo.userid) > 0)
                                {
                                    await DisplayAlert("", "Survey is already submitted", "OK");
                                }
                                else
                                {
                                    data2.Insert_Item(App.EventID, SessionID, App.userInfo.userid, 0, lblQuestion1txt.Text, lblQuestion2txt.Text, choice, eng, txtQ5.Text, txtQ6.Text);
                                    await DisplayAlert("", "Survey response saved successfully", "OK");
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures in the send or in reading the reply, such as a null reply
                            // or result, are logged here and take the same rule as the unreachable
                            // branch.
                            Crashes.TrackError(ex);
                            if (data2.GetCount(App.EventID, SessionID, App.userInfo.userid) > 0)
                            {
                                await DisplayAlert("", "Survey is already submitted", "OK");
                            }
                            else
                            {
                                data2.Insert_Item(App.EventID, SessionID, App.userInfo.userid, 0, lblQuestion1txt.Text, lblQuestion2txt.Text, choice, eng, txtQ5.Text, txtQ6.Text);
                                await DisplayAlert("", "Survey response saved successfully", "OK");
                            }
                        }

                    }
                    else
                    {
                        // No device connectivity: the same rule applies, showing "already
                        // submitted" for an existing row or storing a flag-0 row.
                        if (data2.GetCount(App.EventID, SessionID, App.userInfo.userid) > 0)
                        {
                            await DisplayAlert("", "Survey is already submitted", "OK");
                        }
                        else
                        {
                            data2.Insert_Item(App.EventID, SessionID, App.userInfo.userid, 0, lblQuestion1txt.Text, lblQuestion2txt.Text, choice, eng, txtQ5.Text, txtQ6.Text);
                            await DisplayAlert("", "Survey response saved successfully", "OK");
                        }

                    }
                    // The page closes after every path that got past validation, whether the
                    // answers were saved or were already recorded.
                    await Navigation.PopAsync();
                }
            }
            finally
            {
                // Runs even when an alert or the navigation call throws, so the dialog never stays
                // on screen.
                loading.Dispose();
            }
        }
        /// <summary>
        /// Records that the host arrived: sends the current Unix time with the host and room
        /// labels, stores a local row, then collapses question 1.
        /// </summary>
        private async void btnHostarrivedyes_Clicked(object sender, EventArgs e)
        {
            var loading = UserDialogs.Instance.Loading("Please wait....");
            try
            {
                SessionStatusHostArrivedData data2 = new SessionStatusHostArrivedData();
                
                // Unix time in whole seconds: UtcNow minus 1970-01-01, truncated by the long cast.
                // A moment 90.7 seconds after the epoch gives 90. The same value is both sent and
                // stored as a string.
                DateTime unixStart = DateTime.UtcNow;
                TimeSpan elapsedTime = unixStart.Subtract(new DateTime(1970, 1, 1));
                long unixTimeStampInSeconds = (long)elapsedTime.TotalSeconds;
                var IsConnected = false;
                // Same two-step connectivity check as the survey. A probe exception leaves
                // IsConnected false.
                if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected")
                {
                    try
                    {
                        IsConnected = await CrossConnectivity.Current.IsRemoteReachable("www.conference-events.example", 80, 5000); ;

                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                    }
                    try
                    {
                        if (IsConnected)
                        {

                            AddToMySchedule reply = WebControl.SendHostArrivedStatus(unixTimeStampInSeconds.ToString(), SessionID, lblhostname.Text.Trim(), lblhostarrivedinRoom.Text.Trim());
                            // On an error reply a flag-0 row is inserted only when none exists for
                            // the session, so an earlier row is never replaced by an error.
                            if (reply.result.message.ToLower().Contains("error"))
                            {
                                if (data2.GetCount(SessionID) <= 0)
                                {
                                    data2.Insert_Item(unixTimeStampInSeconds.ToString(), lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                                }
                            }
                            else
                            {
                                // On success an existing row is updated through Update_Item with
                                // the session id alone; otherwise a row is inserted with flag 1.
                                if (data2.GetCount(SessionID) > 0)
                                {
                                    data2.Update_Item(SessionID);
                                }
                                else
                                {
                                    data2.Insert_Item(unixTimeStampInSeconds.ToString(), lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 1);
                                }
                            }
                        }
                        else
                        {
                            // Host not reachable: insert a flag-0 row only when the session has
                            // none.
                            if (data2.GetCount(SessionID) <= 0)
                            {
                                data2.Insert_Item(unixTimeStampInSeconds.ToString(), lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed send or a missing reply is logged and follows the unreachable
                        // rule.
                        Crashes.TrackError(ex);
                        if (data2.GetCount(SessionID) <= 0)
                        {
                            data2.Insert_Item(unixTimeStampInSeconds.ToString(), lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                        }
                    }

                }
                else
                {
                    // No device connectivity: the same insert-if-missing rule with flag 0.
                    if (data2.GetCount(SessionID) <= 0)
                    {
                        data2.Insert_Item(unixTimeStampInSeconds.ToString(), lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                    }
                }
                // The answer label appears on every path that reaches this point, whether the
                // server accepted the report or it was only stored locally.
                stkQ1.HeightRequest = 0;
                lblQ1Label.IsVisible = true;
                lblQ1Label.Text = "Answer: Yes";
                await DisplayAlert("", "Session host report saved successfully", "OK");
            }
            finally
            {
                loading.Dispose();
            }
        }
        private void btnHostarrivedNo_Clicked(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Both speaker buttons only start SpeakersArrived. Because it is async void, the click
        /// returns at once, and the loading dialog and alerts are handled inside it.
        /// </summary>
        private void btnspeakersarrivedyes_Clicked(object sender, EventArgs e) => SpeakersArrived("yes");
        private void btnspeakersarrivedNo_Clicked(object sender, EventArgs e) => SpeakersArrived("no");
        // Both answers of the speaker question: "yes" or "no" is sent, stored and shown the same way.
        private async void SpeakersArrived(string answer)
        {
            // The dialog covers the whole send-and-store step and is disposed in finally on every
            // path.
            var loading = UserDialogs.Instance.Loading("Please wait....");
            try
            {
                SessionStatusPresenterArrivedData data2 = new SessionStatusPresenterArrivedData();
                
                // Same connectivity and reachability check as the other handlers.
                var IsConnected = false;
                if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected")
                {
                    try
                    {
                        IsConnected = await CrossConnectivity.Current.IsRemoteReachable("www.conference-events.example", 80, 5000); ;

                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                    }
                    try
                    {
                        if (IsConnected)
                        {

                            // "yes" or "no", the only values this page sends for the speaker
                            // question.
                            AddToMySchedule reply = WebControl.SendPresenterArrivedStatus(answer, SessionID, lblhostname.Text.Trim(), lblhostarrivedinRoom.Text.Trim());
                            // Error reply: a flag-0 row is inserted only when the session has
                            // none. An existing answer is left as it was.
                            if (reply.result.message.ToLower().Contains("error"))
                            {
                                
                                if (data2.GetCount(SessionID) <= 0)
                                {
                                    data2.Insert_Item(answer, lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                                }
                            }
                            else
                            {
                                // On success an existing row's answer is overwritten through
                                // Update_Item_Data, so a later No replaces an earlier Yes. Without
                                // a row, one is inserted with flag 1.
                                if (data2.GetCount(SessionID) > 0)
                                {
                                    data2.Update_Item_Data(SessionID, answer);
                                }
                                else
                                {
                                    data2.Insert_Item(answer, lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 1);
                                }
                            }
                        }
                        else
                        {
                            // Host unreachable: insert a flag-0 row only if none exists. An
                            // existing stored answer is kept even when the tapped answer differs.
                            if (data2.GetCount(SessionID) <= 0)
                            {
                                data2.Insert_Item(answer, lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed send is logged and follows the same insert-if-missing rule.
                        Crashes.TrackError(ex);
                        if (data2.GetCount(SessionID) <= 0)
                        {
                            data2.Insert_Item(answer, lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                        }
                    }

                }
                else
                {
                    // No device connectivity: the same rule, so a stored answer is replaced only
                    // by a successful send.
                    if (data2.GetCount(SessionID) <= 0)
                    {
                        data2.Insert_Item(answer, lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                    }
                }
                // The label shows the tapped answer on every path, while the stored row is
                // replaced only after a successful send.
                stkQ2.HeightRequest = 0;
                lblQ2Label.IsVisible = true;
                lblQ2Label.Text = answer == "yes" ? "Answer: Yes" : "Answer: No";
                await DisplayAlert("", "Session host report saved successfully", "OK");
            }
            finally
            {
                loading.Dispose();
            }
        }
        /// <summary>
        /// Too Hot: the same send-and-store flow as the speaker handler, with the fixed value
        /// "hot".
        /// </summary>
        private async void btnroomtempTooHot_Clicked(object sender, EventArgs e)
        {
            var loading = UserDialogs.Instance.Loading("Please wait....");
            try
            {
                SessionStatusTempratureData data2 = new SessionStatusTempratureData();
                
                var IsConnected = false;
                if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected")
                {
                    try
                    {
                        IsConnected = await CrossConnectivity.Current.IsRemoteReachable("www.conference-events.example", 80, 5000); ;

                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                    }
                    try
                    {
                        if (IsConnected)
                        {

                            // The room value sent is the trimmed host-arrived room label, which
                            // holds the same quoted room text as the speaker label.
                            AddToMySchedule reply = WebControl.SendTempratureStatus("hot", SessionID, lblhostname.Text.Trim(), lblhostarrivedinRoom.Text.Trim());
                            if (reply.result.message.ToLower().Contains("error"))
                            {
                                if (data2.GetCount(SessionID) <= 0)
                                {
                                    data2.Insert_Item("hot", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                                }
                            }
                            else
                            {
                                if (data2.GetCount(SessionID) > 0)
                                {
                                    // On success an existing row's value becomes "hot", so it
                                    // overwrites an earlier "cool". Otherwise a flag-1 row is
                                    // inserted.
                                    data2.Update_Item_Data(SessionID, "hot");
                                }
                                else
                                {
                                    data2.Insert_Item("hot", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 1);
                                }
                            }
                        }
                        else
                        {
                            // Host unreachable: insert "hot" with flag 0 only when no row exists
                            // for the session.
                            if (data2.GetCount(SessionID) <= 0)
                            {
                                data2.Insert_Item("hot", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed send or reply read is logged and falls back to the same
                        // insert-if-missing rule.
                        Crashes.TrackError(ex);
                        if (data2.GetCount(SessionID) <= 0)
                        {
                            data2.Insert_Item("hot", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                        }
                    }

                }
                else
                {
                    // No device connectivity: the same insert-if-missing rule.
                    if (data2.GetCount(SessionID) <= 0)
                    {
                        data2.Insert_Item("hot", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                    }
                }
                // The collapse and label text match what the constructor shows when a "hot" row is
                // found on reopening.
                stkQ3.HeightRequest = 0;
                lblQ3Label.Text = "Answer: Too Hot";
                lblQ3Label.IsVisible = true;

                await DisplayAlert("", "Session host report saved successfully", "OK");
            }
            finally { loading.Dispose(); }
        }
        /// <summary>
        /// Too Cool: the same flow with the fixed value "cool". The constructor shows any non-"hot"
        /// value as Too Cool.
        /// </summary>
        private async void btnroomtempTooCool_Clicked(object sender, EventArgs e)
        {
            var loading = UserDialogs.Instance.Loading("Please wait....");
            try
            {
                SessionStatusTempratureData data2 = new SessionStatusTempratureData();
                
                var IsConnected = false;
                if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected")
                {
                    try
                    {
                        IsConnected = await CrossConnectivity.Current.IsRemoteReachable("www.conference-events.example", 80, 5000); ;

                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                    }
                    try
                    {
                        if (IsConnected)
                        {
                            // Same host and room labels as the Too Hot handler, with "cool" as the
                            // answer.
                            AddToMySchedule reply = WebControl.SendTempratureStatus("cool", SessionID, lblhostname.Text.Trim(), lblhostarrivedinRoom.Text.Trim());
                            if (reply.result.message.ToLower().Contains("error"))
                            {

                                if (data2.GetCount(SessionID) <= 0)
                                {
                                    data2.Insert_Item("cool", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                                }
                            }
                            else
                            {
                                // On success an existing row's value is overwritten with "cool";
                                // otherwise a flag-1 row is inserted.
                                if (data2.GetCount(SessionID) > 0)
                                {
                                    data2.Update_Item_Data(SessionID, "cool");
                                }
                                else
                                {
                                    data2.Insert_Item("cool", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 1);
                                }
                            }
                        }
                        else
                        {
                            // Host unreachable: insert "cool" with flag 0 only when the session
                            // has no row.
                            if (data2.GetCount(SessionID) <= 0)
                            {
                                data2.Insert_Item("cool", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed send is logged, then the same insert-if-missing rule applies.
                        Crashes.TrackError(ex);
                        if (data2.GetCount(SessionID) <= 0)
                        {
                            data2.Insert_Item("cool", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                        }
                    }

                }
                else
                {
                    // No device connectivity: the same insert-if-missing rule.
                    if (data2.GetCount(SessionID) <= 0)
                    {
                        data2.Insert_Item("cool", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                    }
                }
                // The temperature stack collapses and the label shows Too Cool on every path that
                // reaches this line.
                stkQ3.HeightRequest = 0;
                lblQ3Label.IsVisible = true;
                lblQ3Label.Text = "Answer: Too Cool";
                await DisplayAlert("", "Session host report saved successfully", "OK");
            }
            finally
            {
                loading.Dispose();
            }
        }
        /// <summary>
        /// Session full Yes: the same flow with "yes", except that in the exception path and the
        /// no-connectivity path an existing row is overwritten with "yes" instead of being left as
        /// it is.
        /// </summary>
        private async void btnsessionfullYes_Clicked(object sender, EventArgs e)
        {
            var loading = UserDialogs.Instance.Loading("Please wait....");
            try
            {
                SessionStatusSessionFullData data2 = new SessionStatusSessionFullData();
                
                var IsConnected = false;
                if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected")
                {
                    try
                    {
                        IsConnected = await CrossConnectivity.Current.IsRemoteReachable("www.conference-events.example", 80, 5000); ;

                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                    }
                    try
                    {
                        if (IsConnected)
                        {

                            // Sends "yes" with the trimmed host and room labels.
                            AddToMySchedule reply = WebControl.SendsessionFullStatus("yes", SessionID, lblhostname.Text.Trim(), lblhostarrivedinRoom.Text.Trim());
                            if (reply.result.message.ToLower().Contains("error"))
                            {

                                if (data2.GetCount(SessionID) <= 0)
                                {
                                    data2.Insert_Item("yes", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                                }
                            }
                            else
                            {
                                // On success an existing row's value becomes "yes"; otherwise a
                                // flag-1 row is inserted.
                                if (data2.GetCount(SessionID) > 0)
                                {
                                    data2.Update_Item_Data(SessionID, "yes");
                                }
                                else
                                {
                                    data2.Insert_Item("yes", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 1);
                                }
                            }
                        }
                        else
                        {
                            // Host unreachable: only a missing row is inserted with flag 0. An
                            // existing row keeps its value here, unlike the two paths below.
                            if (data2.GetCount(SessionID) <= 0)
                            {
                                data2.Insert_Item("yes", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // After a logged failure an existing row is overwritten with "yes". A
                        // missing one is inserted with flag 0.
                        Crashes.TrackError(ex);
                        if (data2.GetCount(SessionID) > 0)
                        {
                            data2.Update_Item_Data(SessionID, "yes");
                        }
                        else
                        {
                            data2.Insert_Item("yes", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                        }
                    }

                }
                else
                {
                    // No device connectivity: same as the failure path. An existing row is
                    // overwritten with "yes", or a flag-0 row is inserted.
                    if (data2.GetCount(SessionID) > 0)
                    {
                        data2.Update_Item_Data(SessionID, "yes");
                    }
                    else
                    {
                        data2.Insert_Item("yes", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                    }

                }
                // The label shows Yes on every path, matching what the constructor shows for a
                // stored "yes".
                stkQ4.HeightRequest = 0;
                lblQ4Label.IsVisible = true;
                lblQ4Label.Text = "Answer: Yes";
                await DisplayAlert("", "Session host report saved successfully", "OK");
            }
            finally
            {
                loading.Dispose();
            }
        }
        /// <summary>
        /// Session full No: the same flow with "no". On every path other than a successful send, an
        /// existing row is left unchanged and only a missing one is inserted with flag 0.
        /// </summary>
        private async void btnsessionfullNo_Clicked(object sender, EventArgs e)
        {
            var loading = UserDialogs.Instance.Loading("Please wait....");
            try
            {
                SessionStatusSessionFullData data2 = new SessionStatusSessionFullData();
                
                var IsConnected = false;
                if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected")
                {
                    try
                    {
                        IsConnected = await CrossConnectivity.Current.IsRemoteReachable("www.conference-events.example", 80, 5000); ;

                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                    }
                    try
                    {
                        if (IsConnected)
                        {

                            // Sends "no" with the trimmed host and room labels.
                            AddToMySchedule reply = WebControl.SendsessionFullStatus("no", SessionID, lblhostname.Text.Trim(), lblhostarrivedinRoom.Text.Trim());
                            if (reply.result.message.ToLower().Contains("error"))
                            {
                                if (data2.GetCount(SessionID) <= 0)
                                {
                                    data2.Insert_Item("no", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                                }
                            }
                            else
                            {
                                // On success an existing row's value becomes "no", replacing an
                                // earlier "yes"; otherwise a flag-1 row is inserted.
                                if (data2.GetCount(SessionID) > 0)
                                {
                                    data2.Update_Item_Data(SessionID, "no");
                                }
                                else
                                {
                                    data2.Insert_Item("no", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 1);
                                }
                            }
                        }
                        else
                        {
                            // Host unreachable: insert "no" with flag 0 only when the session has
                            // no row.
                            if (data2.GetCount(SessionID) <= 0)
                            {
                                data2.Insert_Item("no", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                        // A failed send is logged and follows the insert-if-missing rule.
                        if (data2.GetCount(SessionID) <= 0)
                        {
                            data2.Insert_Item("no", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                        }
                    }

                }
                else
                {
                    // No device connectivity: the same insert-if-missing rule.
                    if (data2.GetCount(SessionID) <= 0)
                    {
                        data2.Insert_Item("no", lblhostarrivedinRoom.Text.Trim(), SessionID, lblhostname.Text.Trim(), 0);
                    }
                }
                // The label shows No; the constructor shows any stored value other than "yes" the
                // same way.
                stkQ4.HeightRequest = 0;
                lblQ4Label.IsVisible = true;
                lblQ4Label.Text = "Answer: No";
                await DisplayAlert("", "Session host report saved successfully", "OK");
            }
            finally
            {
                // Disposed on every path, including an exception thrown by the alert.
                loading.Dispose();
            }
        }
    }
}
