/*
 * Shows a survey for one session with five rating rows, a yes/no question and two free-text
 * answers, and stores each submission on the device and, when it can, on a server. The constructor
 * first decides which of two panels to show. It counts local rows for this event, user and
 * session, and if there are none and the device is online, it asks the server. It then sizes the
 * controls and wires every tap handler. Each tickable image holds its own selected flag in
 * StyleId, "1" or "0"; the tap handlers write these flags and Handle_Clicked reads them to build
 * the answer strings. Handle_Clicked checks the ratings, submits them, always writes a local row,
 * and then pops the page.
 */
using System;
using System.Net.Http;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Plugin.Connectivity;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTo
{
    public partial class SessionSurveyPage : ContentPage
    {
        /// <summary>
        /// Session id passed to the constructor. Handle_Clicked turns it into a string for the
        /// server call and passes it unchanged as an int to the local insert, so both stores get
        /// the same session for one submission.
        /// </summary>
        int sessionid;
        /// <summary>
        /// One recognizer per answer option, plus the yes/no pair. As the Add calls further down
        /// show, each recognizer is attached to both an option's image and its label, so a tap on
        /// either runs the same handler. Each group of recognizers only touches the images of its
        /// own row.
        /// </summary>
        TapGestureRecognizer tapGestureRecognizerQ1A_E, tapGestureRecognizerQ1A_G, tapGestureRecognizerQ1A_A, tapGestureRecognizerQ1A_F, tapGestureRecognizerQ1A_P, tapGestureRecognizerQ1B_E,
        tapGestureRecognizerQ1B_G, tapGestureRecognizerQ1B_A, tapGestureRecognizerQ1B_F, tapGestureRecognizerQ1B_P, tapGestureRecognizerQ1C_E, tapGestureRecognizerQ1C_G, tapGestureRecognizerQ1C_A, tapGestureRecognizerQ1C_F, tapGestureRecognizerQ1C_P, tapGestureRecognizerQ1D_E,
        tapGestureRecognizerQ1D_G, tapGestureRecognizerQ1D_A, tapGestureRecognizerQ1D_F, tapGestureRecognizerQ1D_P, tapGestureRecognizerQ2YES, tapGestureRecognizerQ2NO, tapGestureRecognizerQ3_E,
        tapGestureRecognizerQ3_G, tapGestureRecognizerQ3_A, tapGestureRecognizerQ3_F, tapGestureRecognizerQ3_P;
        /// <summary>
        /// Needs App.EventID and App.userInfo to be set before the page is built, because the
        /// answered-already check below reads App.userInfo.userid directly. The panel decision runs
        /// before layout and handler setup, and every handler is wired whichever panel ends up
        /// visible.
        /// </summary>
        public SessionSurveyPage(int sessionID)
        {
            App.PageName = "SessionSurveyPage";
            sessionid = sessionID;

            ThemeData themeData = new ThemeData();
            string image = "";
            image = themeData.GetOtherLogoImage();
            // The title icon is an attached navigation property on the page itself, so it can be
            // set before InitializeComponent has built any of the named XAML elements.
            NavigationPage.SetTitleIcon(this, image);

            // Every named element used from here on, such as FrmTitleLable, stkpage_Main and the
            // Img and lbl controls, is created by this call, so none of them may be touched above
            // it.
            InitializeComponent();

            string background = "";
            background = themeData.GetBackgroud_Color();
            // A null or empty theme value falls back to the fixed hex color. Any other value goes
            // straight to Color.FromHex as the theme returns it.
            if (string.IsNullOrEmpty(background))
            {
                FrmTitleLable.BackgroundColor = Xamarin.Forms.Color.FromHex("#003336");
            }
            else
            {
                FrmTitleLable.BackgroundColor = Xamarin.Forms.Color.FromHex(background);
            }


            // Both panels start hidden, and exactly one of the branches below makes one of them
            // visible. stkpage_Main holds the form; stkpage_Lower is shown instead when an answer
            // for this session is already known.
            stkpage_Main.IsVisible = false;
            stkpage_Lower.IsVisible = false;

            tbl_SessionSurvey surveyData = new tbl_SessionSurvey();
            // A local row for this event, user and session decides the case with no network call.
            // Every submit path in Handle_Clicked inserts such a row, so after one submission on
            // this device the page opens on stkpage_Lower even when offline.
            if (surveyData.GetCountByUserAndEventAndsessionid(App.EventID, App.userInfo.userid, sessionID.ToString()) >0)
            {
                stkpage_Main.IsVisible = false;
                stkpage_Lower.IsVisible = true;
            }
            else
            {
                // Connectivity is turned into one of two strings and compared below; only the
                // exact value "Connected" leads to the server check.
                var networkConnection = CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection";
                WebControl.CheckNetworkConnection();

                if (networkConnection == "Connected")
                {
                    // Asks the server inline, inside the constructor, so the page is only ready
                    // once this call returns. A status of "0" shows the form; any other status
                    // value shows stkpage_Lower.
                    if(WebControl.ChecksessionSurveyCountIstheir(App.EventID, App.userInfo.userid, sessionID.ToString()).result.status == "0")
                    {
                        stkpage_Main.IsVisible = true;
                        stkpage_Lower.IsVisible = false;
                    }
                    else
                    {
                        stkpage_Main.IsVisible = false;
                        stkpage_Lower.IsVisible = true;
                    }
                }
                else
                {
                    // With no connection only the local table can be consulted. It had no row, so
                    // the form is shown. A survey sent offline is stored locally and is then
                    // caught by the local check above the next time.
                    stkpage_Main.IsVisible = true;
                    stkpage_Lower.IsVisible = false;
                }
            }


            // Sizes are percentages of the screen. For a screen 800 units tall, the title frame
            // asks for 800 * 5 / 100 = 40 and frmMain for 800 * 80 / 100 = 640. The title frame
            // takes the full screen width less its 2-unit side margins.
            FrmTitleLable.WidthRequest = App.ScreenWidth;
            FrmTitleLable.HeightRequest = (App.ScreenHeight * 5) / 100;
            FrmTitleLable.Margin = new Thickness(2, 0, 2, 0);
            frmMain.HeightRequest = (App.ScreenHeight * 80) / 100;
            frmMain.Margin = new Thickness(5, 0, 5, 5);
            frmMain.Padding = new Thickness(5, 5, 5, 5);

            stkQ2.Margin = new Thickness(0, 0, 0, 5);

            btnsave.WidthRequest = App.ScreenWidth;
            frmMain.IsVisible = true;

            // Every tickable image starts unticked with StyleId "0". The handlers and
            // Handle_Clicked read StyleId as the selection flag, so these resets set the starting
            // answer: nothing counts as chosen until a tap writes "1".
            ImgNoQ2.WidthRequest = 25;
            ImgNoQ2.HeightRequest = 25;
            ImgNoQ2.Source = "uncheck.png";
            ImgNoQ2.StyleId = "0";


            ImgYesQ2.WidthRequest = 25;
            ImgYesQ2.HeightRequest = 25;
            ImgYesQ2.Source = "uncheck.png";
            ImgYesQ2.StyleId = "0";


            // Row A of question 1. Rows B, C and D below repeat the same four settings for each of
            // their five options, as does question 3 further down.
            ImgQ1_A_Excellent.WidthRequest = 25;
            ImgQ1_A_Excellent.HeightRequest = 25;
            ImgQ1_A_Excellent.Source = "uncheck.png";
            ImgQ1_A_Excellent.StyleId = "0";
            ImgQ1_A_Good.WidthRequest = 25;
            ImgQ1_A_Good.HeightRequest = 25;
            ImgQ1_A_Good.Source = "uncheck.png";
            ImgQ1_A_Good.StyleId = "0";
            ImgQ1_A_Poor.WidthRequest = 25;
            ImgQ1_A_Poor.HeightRequest = 25;
            ImgQ1_A_Poor.Source = "uncheck.png";
            ImgQ1_A_Poor.StyleId = "0";
            ImgQ1_A_Average.WidthRequest = 25;
            ImgQ1_A_Average.HeightRequest = 25;
            ImgQ1_A_Average.Source = "uncheck.png";
            ImgQ1_A_Average.StyleId = "0";
            ImgQ1_A_Fair.WidthRequest = 25;
            ImgQ1_A_Fair.HeightRequest = 25;
            ImgQ1_A_Fair.Source = "uncheck.png";
            ImgQ1_A_Fair.StyleId = "0";


            ImgQ1_B_Excellent.WidthRequest = 25;
            ImgQ1_B_Excellent.HeightRequest = 25;
            ImgQ1_B_Excellent.Source = "uncheck.png";
            ImgQ1_B_Excellent.StyleId = "0";
            ImgQ1_B_Good.WidthRequest = 25;
            ImgQ1_B_Good.HeightRequest = 25;
            ImgQ1_B_Good.Source = "uncheck.png";
            ImgQ1_B_Good.StyleId = "0";
            ImgQ1_B_Poor.WidthRequest = 25;
            ImgQ1_B_Poor.HeightRequest = 25;
            ImgQ1_B_Poor.Source = "uncheck.png";
            ImgQ1_B_Poor.StyleId = "0";
            ImgQ1_B_Average.WidthRequest = 25;
            ImgQ1_B_Average.HeightRequest = 25;
            ImgQ1_B_Average.Source = "uncheck.png";
            ImgQ1_B_Average.StyleId = "0";
            ImgQ1_B_Fair.WidthRequest = 25;
            ImgQ1_B_Fair.HeightRequest = 25;
            ImgQ1_B_Fair.Source = "uncheck.png";
            ImgQ1_B_Fair.StyleId = "0";


            ImgQ1_C_Excellent.WidthRequest = 25;
            ImgQ1_C_Excellent.HeightRequest = 25;
            ImgQ1_C_Excellent.Source = "uncheck.png";
            ImgQ1_C_Excellent.StyleId = "0";
            ImgQ1_C_Good.WidthRequest = 25;
            ImgQ1_C_Good.HeightRequest = 25;
            ImgQ1_C_Good.Source = "uncheck.png";
            ImgQ1_C_Good.StyleId = "0";
            ImgQ1_C_Poor.WidthRequest = 25;
            ImgQ1_C_Poor.HeightRequest = 25;
            ImgQ1_C_Poor.Source = "uncheck.png";
            ImgQ1_C_Poor.StyleId = "0";
            ImgQ1_C_Average.WidthRequest = 25;
            ImgQ1_C_Average.HeightRequest = 25;
            ImgQ1_C_Average.Source = "uncheck.png";
            ImgQ1_C_Average.StyleId = "0";
            ImgQ1_C_Fair.WidthRequest = 25;
            ImgQ1_C_Fair.HeightRequest = 25;
            ImgQ1_C_Fair.Source = "uncheck.png";
            ImgQ1_C_Fair.StyleId = "0";

            ImgQ1_D_Excellent.WidthRequest = 25;
            ImgQ1_D_Excellent.HeightRequest = 25;
            ImgQ1_D_Excellent.Source = "uncheck.png";
            ImgQ1_D_Excellent.StyleId = "0";
            ImgQ1_D_Good.WidthRequest = 25;
            ImgQ1_D_Good.HeightRequest = 25;
            ImgQ1_D_Good.Source = "uncheck.png";
            ImgQ1_D_Good.StyleId = "0";
            ImgQ1_D_Poor.WidthRequest = 25;
            ImgQ1_D_Poor.HeightRequest = 25;
            ImgQ1_D_Poor.Source = "uncheck.png";
            ImgQ1_D_Poor.StyleId = "0";
            ImgQ1_D_Average.WidthRequest = 25;
            ImgQ1_D_Average.HeightRequest = 25;
            ImgQ1_D_Average.Source = "uncheck.png";
            ImgQ1_D_Average.StyleId = "0";
            ImgQ1_D_Fair.WidthRequest = 25;
            ImgQ1_D_Fair.HeightRequest = 25;
            ImgQ1_D_Fair.Source = "uncheck.png";
            ImgQ1_D_Fair.StyleId = "0";


            // Question 3's five options get the same size, unticked image and "0" flag as the
            // question 1 rows.
            ImgQ3_Excellent.WidthRequest = 25;
            ImgQ3_Excellent.HeightRequest = 25;
            ImgQ3_Excellent.Source = "uncheck.png";
            ImgQ3_Excellent.StyleId = "0";

            ImgQ3_Fair.WidthRequest = 25;
            ImgQ3_Fair.HeightRequest = 25;
            ImgQ3_Fair.Source = "uncheck.png";
            ImgQ3_Fair.StyleId = "0";
            ImgQ3_Good.WidthRequest = 25;
            ImgQ3_Good.HeightRequest = 25;
            ImgQ3_Good.Source = "uncheck.png";
            ImgQ3_Good.StyleId = "0";
            ImgQ3_Poor.WidthRequest = 25;
            ImgQ3_Poor.HeightRequest = 25;
            ImgQ3_Poor.Source = "uncheck.png";
            ImgQ3_Poor.StyleId = "0";

            ImgQ3_Average.WidthRequest = 25;
            ImgQ3_Average.HeightRequest = 25;
            ImgQ3_Average.Source = "uncheck.png";
            ImgQ3_Average.StyleId = "0";

            // Each option's stack asks for 40 percent of the screen width. On a screen 400 units
            // wide that is 400 * 40 / 100 = 160, whatever the label length.
            stkQ1A_A.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1E_A.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1G_A.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1F_A.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1P_A.WidthRequest = (App.ScreenWidth * 40) / 100;


            stkQ1A_B.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1E_B.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1G_B.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1F_B.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1P_B.WidthRequest = (App.ScreenWidth * 40) / 100;


            stkQ1A_C.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1E_C.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1G_C.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1F_C.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1P_C.WidthRequest = (App.ScreenWidth * 40) / 100;


            stkQ1A_D.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1E_D.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1G_D.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1F_D.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ1P_D.WidthRequest = (App.ScreenWidth * 40) / 100;



            stkQ3E.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ3F.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ3G.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ3P.WidthRequest = (App.ScreenWidth * 40) / 100;
            stkQ3A.WidthRequest = (App.ScreenWidth * 40) / 100;








            // Five fresh recognizers per rating row are created here. The yes/no pair is created
            // later, just before it is attached. Each one must exist before its
            // GestureRecognizers.Add call and its Tapped subscription.
            tapGestureRecognizerQ1A_E = new TapGestureRecognizer();
            tapGestureRecognizerQ1A_G = new TapGestureRecognizer();
            tapGestureRecognizerQ1A_A = new TapGestureRecognizer();
            tapGestureRecognizerQ1A_F = new TapGestureRecognizer();
            tapGestureRecognizerQ1A_P = new TapGestureRecognizer();

            tapGestureRecognizerQ1B_E = new TapGestureRecognizer();
            tapGestureRecognizerQ1B_G = new TapGestureRecognizer();
            tapGestureRecognizerQ1B_A = new TapGestureRecognizer();
            tapGestureRecognizerQ1B_F = new TapGestureRecognizer();
            tapGestureRecognizerQ1B_P = new TapGestureRecognizer();

            tapGestureRecognizerQ1C_E = new TapGestureRecognizer();
            tapGestureRecognizerQ1C_G = new TapGestureRecognizer();
            tapGestureRecognizerQ1C_A = new TapGestureRecognizer();
            tapGestureRecognizerQ1C_F = new TapGestureRecognizer();
            tapGestureRecognizerQ1C_P = new TapGestureRecognizer();

            tapGestureRecognizerQ1D_E = new TapGestureRecognizer();
            tapGestureRecognizerQ1D_G = new TapGestureRecognizer();
            tapGestureRecognizerQ1D_A = new TapGestureRecognizer();
            tapGestureRecognizerQ1D_F = new TapGestureRecognizer();
            tapGestureRecognizerQ1D_P = new TapGestureRecognizer();


            tapGestureRecognizerQ3_E = new TapGestureRecognizer();
            tapGestureRecognizerQ3_G = new TapGestureRecognizer();
            tapGestureRecognizerQ3_A = new TapGestureRecognizer();
            tapGestureRecognizerQ3_F = new TapGestureRecognizer();
            tapGestureRecognizerQ3_P = new TapGestureRecognizer();



            // Image and label share one recognizer, so tapping the box or its text runs the single
            // handler for that option.
            ImgQ3_Excellent.GestureRecognizers.Add(tapGestureRecognizerQ3_E);
            lblQ3_Excellent.GestureRecognizers.Add(tapGestureRecognizerQ3_E);

            ImgQ3_Good.GestureRecognizers.Add(tapGestureRecognizerQ3_G);
            lblQ3_Good.GestureRecognizers.Add(tapGestureRecognizerQ3_G);

            ImgQ3_Fair.GestureRecognizers.Add(tapGestureRecognizerQ3_F);
            lblQ3_Fair.GestureRecognizers.Add(tapGestureRecognizerQ3_F);

            ImgQ3_Poor.GestureRecognizers.Add(tapGestureRecognizerQ3_P);
            lblQ3_Poor.GestureRecognizers.Add(tapGestureRecognizerQ3_P);

            ImgQ3_Average.GestureRecognizers.Add(tapGestureRecognizerQ3_A);
            lblQ3_Average.GestureRecognizers.Add(tapGestureRecognizerQ3_A);



            // Row Q3 feeds q3 on submit. Each of its five handlers follows the same single-choice
            // pattern.
            tapGestureRecognizerQ3_E.Tapped += (sender, e) =>
            {
                // The else-if chain clears only the first ticked option it finds. That is enough
                // because the handlers keep at most one flag per row at "1". When nothing is
                // ticked, or Excellent itself was ticked, no image changes here.
                if (ImgQ3_Good.StyleId == "1")
                {
                    ImgQ3_Good.Source = "uncheck.png";
                    ImgQ3_Good.StyleId = "0";
                }
                else if (ImgQ3_Fair.StyleId == "1")
                {
                    ImgQ3_Fair.Source = "uncheck.png";
                    ImgQ3_Fair.StyleId = "0";
                }
                else if (ImgQ3_Poor.StyleId == "1")
                {
                    ImgQ3_Poor.Source = "uncheck.png";
                    ImgQ3_Poor.StyleId = "0";
                }
                else if (ImgQ3_Average.StyleId == "1")
                {
                    ImgQ3_Average.Source = "uncheck.png";
                    ImgQ3_Average.StyleId = "0";
                }

                // The tapped option is ticked unconditionally, so tapping an option that is
                // already ticked leaves it ticked. An answer can be changed to another option but
                // not removed.
                ImgQ3_Excellent.Source = "check.png";
                ImgQ3_Excellent.StyleId = "1";
                ImgQ3_Excellent.StyleId = "1";
                // After these resets exactly one of the five Q3 flags is "1", which is the state
                // Handle_Clicked's mapping chain expects.
                ImgQ3_Good.StyleId = "0";
                ImgQ3_Fair.StyleId = "0";
                ImgQ3_Poor.StyleId = "0";
                ImgQ3_Average.StyleId = "0";

            };
            //Good
            tapGestureRecognizerQ3_G.Tapped += (sender, e) =>
            {
                // Same chain with Good left out. Trace for a tap on Good after Fair was chosen:
                // the Fair branch swaps Fair's image to uncheck.png and its flag to "0", then Good
                // gets check.png and "1".
                if (ImgQ3_Excellent.StyleId == "1")
                {
                    ImgQ3_Excellent.Source = "uncheck.png";
                    ImgQ3_Excellent.StyleId = "0";
                }
                else if (ImgQ3_Fair.StyleId == "1")
                {
                    ImgQ3_Fair.Source = "uncheck.png";
                    ImgQ3_Fair.StyleId = "0";
                }
                else if (ImgQ3_Poor.StyleId == "1")
                {
                    ImgQ3_Poor.Source = "uncheck.png";
                    ImgQ3_Poor.StyleId = "0";
                }
                else if (ImgQ3_Average.StyleId == "1")
                {
                    ImgQ3_Average.Source = "uncheck.png";
                    ImgQ3_Average.StyleId = "0";
                }

                ImgQ3_Good.Source = "check.png";
                ImgQ3_Good.StyleId = "1";
                ImgQ3_Excellent.StyleId = "0";
                ImgQ3_Good.StyleId = "1";
                ImgQ3_Fair.StyleId = "0";
                ImgQ3_Poor.StyleId = "0";
                ImgQ3_Average.StyleId = "0";


            };
            //Fair
            tapGestureRecognizerQ3_F.Tapped += (sender, e) =>
            {
                // Fair's handler skips Fair in the chain. If Poor was chosen before, the first two
                // tests fail and the Poor branch clears it before Fair is ticked.
                if (ImgQ3_Excellent.StyleId == "1")
                {
                    ImgQ3_Excellent.Source = "uncheck.png";
                    ImgQ3_Excellent.StyleId = "0";
                }
                else if (ImgQ3_Good.StyleId == "1")
                {
                    ImgQ3_Good.Source = "uncheck.png";
                    ImgQ3_Good.StyleId = "0";
                }
                else if (ImgQ3_Poor.StyleId == "1")
                {
                    ImgQ3_Poor.Source = "uncheck.png";
                    ImgQ3_Poor.StyleId = "0";
                }
                else if (ImgQ3_Average.StyleId == "1")
                {
                    ImgQ3_Average.Source = "uncheck.png";
                    ImgQ3_Average.StyleId = "0";
                }

                ImgQ3_Fair.Source = "check.png";
                ImgQ3_Fair.StyleId = "1";
                ImgQ3_Excellent.StyleId = "0";
                ImgQ3_Good.StyleId = "0";
                ImgQ3_Fair.StyleId = "1";
                ImgQ3_Poor.StyleId = "0";
                ImgQ3_Average.StyleId = "0";

            };
            //Poor
            tapGestureRecognizerQ3_P.Tapped += (sender, e) =>
            {
                // For Poor the chain tests Excellent, Good, Fair and Average in that order. The
                // order only matters for speed, since no more than one of them can be "1".
                if (ImgQ3_Excellent.StyleId == "1")
                {
                    ImgQ3_Excellent.Source = "uncheck.png";
                    ImgQ3_Excellent.StyleId = "0";
                }
                else if (ImgQ3_Good.StyleId == "1")
                {
                    ImgQ3_Good.Source = "uncheck.png";
                    ImgQ3_Good.StyleId = "0";
                }
                else if (ImgQ3_Fair.StyleId == "1")
                {
                    ImgQ3_Fair.Source = "uncheck.png";
                    ImgQ3_Fair.StyleId = "0";
                }
                else if (ImgQ3_Average.StyleId == "1")
                {
                    ImgQ3_Average.Source = "uncheck.png";
                    ImgQ3_Average.StyleId = "0";
                }

                // Poor is ticked, then all five flags are written so that Poor alone holds "1".
                // Handle_Clicked maps this to the string "1".
                ImgQ3_Poor.Source = "check.png";
                ImgQ3_Poor.StyleId = "1";
                ImgQ3_Excellent.StyleId = "0";
                ImgQ3_Good.StyleId = "0";
                ImgQ3_Fair.StyleId = "0";
                ImgQ3_Poor.StyleId = "1";
                ImgQ3_Average.StyleId = "0";


            };
            //Average
            tapGestureRecognizerQ3_A.Tapped += (sender, e) =>
            {
                // Average's handler looks for the previous choice among the four other options.
                // With nothing chosen yet, none of the branches runs and Average is simply ticked.
                if (ImgQ3_Excellent.StyleId == "1")
                {
                    ImgQ3_Excellent.Source = "uncheck.png";
                    ImgQ3_Excellent.StyleId = "0";
                }
                else if (ImgQ3_Good.StyleId == "1")
                {
                    ImgQ3_Good.Source = "uncheck.png";
                    ImgQ3_Good.StyleId = "0";
                }
                else if (ImgQ3_Fair.StyleId == "1")
                {
                    ImgQ3_Fair.Source = "uncheck.png";
                    ImgQ3_Fair.StyleId = "0";
                }
                else if (ImgQ3_Poor.StyleId == "1")
                {
                    ImgQ3_Poor.Source = "uncheck.png";
                    ImgQ3_Poor.StyleId = "0";
                }

                // Handle_Clicked maps this tick to q3 = "3".
                ImgQ3_Average.Source = "check.png";
                ImgQ3_Average.StyleId = "1";
                ImgQ3_Excellent.StyleId = "0";
                ImgQ3_Good.StyleId = "0";
                ImgQ3_Fair.StyleId = "0";
                ImgQ3_Poor.StyleId = "0";
                ImgQ3_Average.StyleId = "1";

            };



            // The yes/no recognizers are created here, after the Q3 wiring. They must exist before
            // the Add calls just below.
            tapGestureRecognizerQ2YES = new TapGestureRecognizer();
            tapGestureRecognizerQ2NO = new TapGestureRecognizer();



            ImgYesQ2.GestureRecognizers.Add(tapGestureRecognizerQ2YES);
            lblYesQ2.GestureRecognizers.Add(tapGestureRecognizerQ2YES);

            ImgNoQ2.GestureRecognizers.Add(tapGestureRecognizerQ2NO);
            lblNoQ2.GestureRecognizers.Add(tapGestureRecognizerQ2NO);

            // The yes/no pair needs no search. Each handler sets both images and both flags
            // outright, so after any tap exactly one of the two flags is "1". Before the first tap
            // both are "0", and Handle_Clicked then leaves q2 empty.
            tapGestureRecognizerQ2YES.Tapped += (sender, e) =>
            {

                ImgYesQ2.Source = "check.png";
                ImgNoQ2.Source = "uncheck.png";

                ImgYesQ2.StyleId = "1";
                ImgNoQ2.StyleId = "0";
            };

            // Tapping No after Yes flips both images and flags. Tapping No a second time rewrites
            // the same state.
            tapGestureRecognizerQ2NO.Tapped += (sender, e) =>
            {
                ImgYesQ2.Source = "uncheck.png";
                ImgNoQ2.Source = "check.png";

                ImgYesQ2.StyleId = "0";
                ImgNoQ2.StyleId = "1";

            };



            //// q1d e 
            ImgQ1_D_Excellent.GestureRecognizers.Add(tapGestureRecognizerQ1D_E);
            lblQ1_D_Excellent.GestureRecognizers.Add(tapGestureRecognizerQ1D_E);

            // Question 1 row D is wired before rows C, B and A. The wiring order has no effect,
            // because each handler only reads and writes its own row's images.
            ImgQ1_D_Good.GestureRecognizers.Add(tapGestureRecognizerQ1D_G);
            lblQ1_D_Good.GestureRecognizers.Add(tapGestureRecognizerQ1D_G);

            ImgQ1_D_Fair.GestureRecognizers.Add(tapGestureRecognizerQ1D_F);
            lblQ1_D_Fair.GestureRecognizers.Add(tapGestureRecognizerQ1D_F);

            ImgQ1_D_Poor.GestureRecognizers.Add(tapGestureRecognizerQ1D_P);
            lblQ1_D_Poor.GestureRecognizers.Add(tapGestureRecognizerQ1D_P);

            ImgQ1_D_Average.GestureRecognizers.Add(tapGestureRecognizerQ1D_A);
            lblQ1_D_Average.GestureRecognizers.Add(tapGestureRecognizerQ1D_A);



            // Row Q1_D feeds q1d on submit. Each handler clears the previous choice, ticks this
            // option and resets all five flags.
            tapGestureRecognizerQ1D_E.Tapped += (sender, e) =>
            {
                if (ImgQ1_D_Good.StyleId == "1")
                {
                    ImgQ1_D_Good.Source = "uncheck.png";
                    ImgQ1_D_Good.StyleId = "0";
                }
                else if (ImgQ1_D_Fair.StyleId == "1")
                {
                    ImgQ1_D_Fair.Source = "uncheck.png";
                    ImgQ1_D_Fair.StyleId = "0";
                }
                else if (ImgQ1_D_Poor.StyleId == "1")
                {
                    ImgQ1_D_Poor.Source = "uncheck.png";
                    ImgQ1_D_Poor.StyleId = "0";
                }
                else if (ImgQ1_D_Average.StyleId == "1")
                {
                    ImgQ1_D_Average.Source = "uncheck.png";
                    ImgQ1_D_Average.StyleId = "0";
                }

                ImgQ1_D_Excellent.Source = "check.png";
                ImgQ1_D_Excellent.StyleId = "1";
                ImgQ1_D_Excellent.StyleId = "1";
                ImgQ1_D_Good.StyleId = "0";
                ImgQ1_D_Fair.StyleId = "0";
                ImgQ1_D_Poor.StyleId = "0";
                ImgQ1_D_Average.StyleId = "0";
            };
            //Good
            tapGestureRecognizerQ1D_G.Tapped += (sender, e) =>
            {
                // Good in row D follows the same pattern. Trace for a tap on Good when Average was
                // chosen: the Excellent, Fair and Poor tests fail, the Average branch unticks it,
                // and Good becomes the row's only "1".
                if (ImgQ1_D_Excellent.StyleId == "1")
                {
                    ImgQ1_D_Excellent.Source = "uncheck.png";
                    ImgQ1_D_Excellent.StyleId = "0";
                }
                else if (ImgQ1_D_Fair.StyleId == "1")
                {
                    ImgQ1_D_Fair.Source = "uncheck.png";
                    ImgQ1_D_Fair.StyleId = "0";
                }
                else if (ImgQ1_D_Poor.StyleId == "1")
                {
                    ImgQ1_D_Poor.Source = "uncheck.png";
                    ImgQ1_D_Poor.StyleId = "0";
                }
                else if (ImgQ1_D_Average.StyleId == "1")
                {
                    ImgQ1_D_Average.Source = "uncheck.png";
                    ImgQ1_D_Average.StyleId = "0";
                }

                ImgQ1_D_Good.Source = "check.png";
                ImgQ1_D_Good.StyleId = "1";
                ImgQ1_D_Excellent.StyleId = "0";
                ImgQ1_D_Good.StyleId = "1";
                ImgQ1_D_Fair.StyleId = "0";
                ImgQ1_D_Poor.StyleId = "0";
                ImgQ1_D_Average.StyleId = "0";

            };
            //Fair
            tapGestureRecognizerQ1D_F.Tapped += (sender, e) =>
            {
                // The handler for row D's Fair option leaves Fair itself out of the chain. A tap
                // on Fair when nothing is ticked just ticks Fair, which Handle_Clicked sends as
                // q1d = "2".
                if (ImgQ1_D_Excellent.StyleId == "1")
                {
                    ImgQ1_D_Excellent.Source = "uncheck.png";
                    ImgQ1_D_Excellent.StyleId = "0";
                }
                else if (ImgQ1_D_Good.StyleId == "1")
                {
                    ImgQ1_D_Good.Source = "uncheck.png";
                    ImgQ1_D_Good.StyleId = "0";
                }
                else if (ImgQ1_D_Poor.StyleId == "1")
                {
                    ImgQ1_D_Poor.Source = "uncheck.png";
                    ImgQ1_D_Poor.StyleId = "0";
                }
                else if (ImgQ1_D_Average.StyleId == "1")
                {
                    ImgQ1_D_Average.Source = "uncheck.png";
                    ImgQ1_D_Average.StyleId = "0";
                }

                ImgQ1_D_Fair.Source = "check.png";
                ImgQ1_D_Fair.StyleId = "1";
                ImgQ1_D_Excellent.StyleId = "0";
                ImgQ1_D_Good.StyleId = "0";
                ImgQ1_D_Fair.StyleId = "1";
                ImgQ1_D_Poor.StyleId = "0";
                ImgQ1_D_Average.StyleId = "0";

            };
            //Poor
            tapGestureRecognizerQ1D_P.Tapped += (sender, e) =>
            {
                // Row D's Poor handler. If Excellent was ticked, the first branch clears it and
                // the rest are skipped, then Poor is ticked and its flag set.
                if (ImgQ1_D_Excellent.StyleId == "1")
                {
                    ImgQ1_D_Excellent.Source = "uncheck.png";
                    ImgQ1_D_Excellent.StyleId = "0";
                }
                else if (ImgQ1_D_Good.StyleId == "1")
                {
                    ImgQ1_D_Good.Source = "uncheck.png";
                    ImgQ1_D_Good.StyleId = "0";
                }
                else if (ImgQ1_D_Fair.StyleId == "1")
                {
                    ImgQ1_D_Fair.Source = "uncheck.png";
                    ImgQ1_D_Fair.StyleId = "0";
                }
                else if (ImgQ1_D_Average.StyleId == "1")
                {
                    ImgQ1_D_Average.Source = "uncheck.png";
                    ImgQ1_D_Average.StyleId = "0";
                }

                ImgQ1_D_Poor.Source = "check.png";
                ImgQ1_D_Poor.StyleId = "1";
                ImgQ1_D_Excellent.StyleId = "0";
                ImgQ1_D_Good.StyleId = "0";
                ImgQ1_D_Fair.StyleId = "0";
                ImgQ1_D_Poor.StyleId = "1";
                ImgQ1_D_Average.StyleId = "0";

            };
            //Average
            tapGestureRecognizerQ1D_A.Tapped += (sender, e) =>
            {
                // Row D's Average handler. The tick here ends up as q1d = "3" at submit.
                if (ImgQ1_D_Excellent.StyleId == "1")
                {
                    ImgQ1_D_Excellent.Source = "uncheck.png";
                    ImgQ1_D_Excellent.StyleId = "0";
                }
                else if (ImgQ1_D_Good.StyleId == "1")
                {
                    ImgQ1_D_Good.Source = "uncheck.png";
                    ImgQ1_D_Good.StyleId = "0";
                }
                else if (ImgQ1_D_Fair.StyleId == "1")
                {
                    ImgQ1_D_Fair.Source = "uncheck.png";
                    ImgQ1_D_Fair.StyleId = "0";
                }
                else if (ImgQ1_D_Poor.StyleId == "1")
                {
                    ImgQ1_D_Poor.Source = "uncheck.png";
                    ImgQ1_D_Poor.StyleId = "0";
                }

                ImgQ1_D_Average.Source = "check.png";
                ImgQ1_D_Average.StyleId = "1";
                ImgQ1_D_Excellent.StyleId = "0";
                ImgQ1_D_Good.StyleId = "0";
                ImgQ1_D_Fair.StyleId = "0";
                ImgQ1_D_Poor.StyleId = "0";
                ImgQ1_D_Average.StyleId = "1";

            };






            //// q1c e g 
            ImgQ1_C_Excellent.GestureRecognizers.Add(tapGestureRecognizerQ1C_E);
            lblQ1_C_Excellent.GestureRecognizers.Add(tapGestureRecognizerQ1C_E);

            ImgQ1_C_Good.GestureRecognizers.Add(tapGestureRecognizerQ1C_G);
            lblQ1_C_Good.GestureRecognizers.Add(tapGestureRecognizerQ1C_G);

            ImgQ1_C_Fair.GestureRecognizers.Add(tapGestureRecognizerQ1C_F);
            lblQ1_C_Fair.GestureRecognizers.Add(tapGestureRecognizerQ1C_F);

            ImgQ1_C_Poor.GestureRecognizers.Add(tapGestureRecognizerQ1C_P);
            lblQ1_C_Poor.GestureRecognizers.Add(tapGestureRecognizerQ1C_P);

            ImgQ1_C_Average.GestureRecognizers.Add(tapGestureRecognizerQ1C_A);
            lblQ1_C_Average.GestureRecognizers.Add(tapGestureRecognizerQ1C_A);




            // Row Q1_C feeds q1c on submit, with the same single-choice pattern as the other rows.
            tapGestureRecognizerQ1C_E.Tapped += (sender, e) =>
            {
                // Row C starts its Excellent chain at Good. If Excellent was already ticked, none
                // of the branches runs and the tap leaves Excellent ticked.
                if (ImgQ1_C_Good.StyleId == "1")
                {
                    ImgQ1_C_Good.Source = "uncheck.png";
                    ImgQ1_C_Good.StyleId = "0";
                }
                else if (ImgQ1_C_Fair.StyleId == "1")
                {
                    ImgQ1_C_Fair.Source = "uncheck.png";
                    ImgQ1_C_Fair.StyleId = "0";
                }
                else if (ImgQ1_C_Poor.StyleId == "1")
                {
                    ImgQ1_C_Poor.Source = "uncheck.png";
                    ImgQ1_C_Poor.StyleId = "0";
                }
                else if (ImgQ1_C_Average.StyleId == "1")
                {
                    ImgQ1_C_Average.Source = "uncheck.png";
                    ImgQ1_C_Average.StyleId = "0";
                }

                ImgQ1_C_Excellent.Source = "check.png";
                ImgQ1_C_Excellent.StyleId = "1";
                ImgQ1_C_Excellent.StyleId = "1";
                ImgQ1_C_Good.StyleId = "0";
                ImgQ1_C_Fair.StyleId = "0";
                ImgQ1_C_Poor.StyleId = "0";
                ImgQ1_C_Average.StyleId = "0";
            };
            //Good
            tapGestureRecognizerQ1C_G.Tapped += (sender, e) =>
            {
                // Row C's Good handler. Trace for a tap on Good after Poor: the Excellent and Fair
                // tests fail, the Poor branch unticks Poor, then Good is ticked.
                if (ImgQ1_C_Excellent.StyleId == "1")
                {
                    ImgQ1_C_Excellent.Source = "uncheck.png";
                    ImgQ1_C_Excellent.StyleId = "0";
                }
                else if (ImgQ1_C_Fair.StyleId == "1")
                {
                    ImgQ1_C_Fair.Source = "uncheck.png";
                    ImgQ1_C_Fair.StyleId = "0";
                }
                else if (ImgQ1_C_Poor.StyleId == "1")
                {
                    ImgQ1_C_Poor.Source = "uncheck.png";
                    ImgQ1_C_Poor.StyleId = "0";
                }
                else if (ImgQ1_C_Average.StyleId == "1")
                {
                    ImgQ1_C_Average.Source = "uncheck.png";
                    ImgQ1_C_Average.StyleId = "0";
                }

                ImgQ1_C_Good.Source = "check.png";
                ImgQ1_C_Good.StyleId = "1";
                ImgQ1_C_Excellent.StyleId = "0";
                ImgQ1_C_Good.StyleId = "1";
                ImgQ1_C_Fair.StyleId = "0";
                ImgQ1_C_Poor.StyleId = "0";
                ImgQ1_C_Average.StyleId = "0";

            };
            //Fair
            tapGestureRecognizerQ1C_F.Tapped += (sender, e) =>
            {
                // Row C's Fair handler clears any earlier choice among Excellent, Good, Poor and
                // Average before ticking Fair.
                if (ImgQ1_C_Excellent.StyleId == "1")
                {
                    ImgQ1_C_Excellent.Source = "uncheck.png";
                    ImgQ1_C_Excellent.StyleId = "0";
                }
                else if (ImgQ1_C_Good.StyleId == "1")
                {
                    ImgQ1_C_Good.Source = "uncheck.png";
                    ImgQ1_C_Good.StyleId = "0";
                }
                else if (ImgQ1_C_Poor.StyleId == "1")
                {
                    ImgQ1_C_Poor.Source = "uncheck.png";
                    ImgQ1_C_Poor.StyleId = "0";
                }
                else if (ImgQ1_C_Average.StyleId == "1")
                {
                    ImgQ1_C_Average.Source = "uncheck.png";
                    ImgQ1_C_Average.StyleId = "0";
                }

                ImgQ1_C_Fair.Source = "check.png";
                ImgQ1_C_Fair.StyleId = "1";
                ImgQ1_C_Excellent.StyleId = "0";
                ImgQ1_C_Good.StyleId = "0";
                ImgQ1_C_Fair.StyleId = "1";
                ImgQ1_C_Poor.StyleId = "0";
                ImgQ1_C_Average.StyleId = "0";

            };
            //Poor
            tapGestureRecognizerQ1C_P.Tapped += (sender, e) =>
            {
                // Row C's Poor handler, which Handle_Clicked reads back as q1c = "1".
                if (ImgQ1_C_Excellent.StyleId == "1")
                {
                    ImgQ1_C_Excellent.Source = "uncheck.png";
                    ImgQ1_C_Excellent.StyleId = "0";
                }
                else if (ImgQ1_C_Good.StyleId == "1")
                {
                    ImgQ1_C_Good.Source = "uncheck.png";
                    ImgQ1_C_Good.StyleId = "0";
                }
                else if (ImgQ1_C_Fair.StyleId == "1")
                {
                    ImgQ1_C_Fair.Source = "uncheck.png";
                    ImgQ1_C_Fair.StyleId = "0";
                }
                else if (ImgQ1_C_Average.StyleId == "1")
                {
                    ImgQ1_C_Average.Source = "uncheck.png";
                    ImgQ1_C_Average.StyleId = "0";
                }

                ImgQ1_C_Poor.Source = "check.png";
                ImgQ1_C_Poor.StyleId = "1";
                ImgQ1_C_Excellent.StyleId = "0";
                ImgQ1_C_Good.StyleId = "0";
                ImgQ1_C_Fair.StyleId = "0";
                ImgQ1_C_Poor.StyleId = "1";
                ImgQ1_C_Average.StyleId = "0";

            };
            //Average
            tapGestureRecognizerQ1C_A.Tapped += (sender, e) =>
            {
                // Row C's Average handler. A tap here after Good clears Good in the second branch
                // and leaves Average as the only "1".
                if (ImgQ1_C_Excellent.StyleId == "1")
                {
                    ImgQ1_C_Excellent.Source = "uncheck.png";
                    ImgQ1_C_Excellent.StyleId = "0";
                }
                else if (ImgQ1_C_Good.StyleId == "1")
                {
                    ImgQ1_C_Good.Source = "uncheck.png";
                    ImgQ1_C_Good.StyleId = "0";
                }
                else if (ImgQ1_C_Fair.StyleId == "1")
                {
                    ImgQ1_C_Fair.Source = "uncheck.png";
                    ImgQ1_C_Fair.StyleId = "0";
                }
                else if (ImgQ1_C_Poor.StyleId == "1")
                {
                    ImgQ1_C_Poor.Source = "uncheck.png";
                    ImgQ1_C_Poor.StyleId = "0";
                }

                ImgQ1_C_Average.Source = "check.png";
                ImgQ1_C_Average.StyleId = "1";
                ImgQ1_C_Excellent.StyleId = "0";
                ImgQ1_C_Good.StyleId = "0";
                ImgQ1_C_Fair.StyleId = "0";
                ImgQ1_C_Poor.StyleId = "0";
                ImgQ1_C_Average.StyleId = "1";

            };






            //// q1b e g 
            ImgQ1_B_Excellent.GestureRecognizers.Add(tapGestureRecognizerQ1B_E);
            // Row B uses its own five recognizers, so its taps never change the images of rows A,
            // C or D.
            lblQ1_B_Excellent.GestureRecognizers.Add(tapGestureRecognizerQ1B_E);

            ImgQ1_B_Good.GestureRecognizers.Add(tapGestureRecognizerQ1B_G);
            lblQ1_B_Good.GestureRecognizers.Add(tapGestureRecognizerQ1B_G);

            ImgQ1_B_Fair.GestureRecognizers.Add(tapGestureRecognizerQ1B_F);
            lblQ1_B_Fair.GestureRecognizers.Add(tapGestureRecognizerQ1B_F);

            ImgQ1_B_Poor.GestureRecognizers.Add(tapGestureRecognizerQ1B_P);
            lblQ1_B_Poor.GestureRecognizers.Add(tapGestureRecognizerQ1B_P);

            ImgQ1_B_Average.GestureRecognizers.Add(tapGestureRecognizerQ1B_A);
            lblQ1_B_Average.GestureRecognizers.Add(tapGestureRecognizerQ1B_A);




            // Row Q1_B feeds q1b on submit. Its handlers test Average first, which changes nothing
            // while at most one flag is "1".
            tapGestureRecognizerQ1B_E.Tapped += (sender, e) =>
            {
                if (ImgQ1_B_Average.StyleId == "1")
                {
                    ImgQ1_B_Average.Source = "uncheck.png";
                    ImgQ1_B_Average.StyleId = "0";
                }
                else if (ImgQ1_B_Good.StyleId == "1")
                {
                    ImgQ1_B_Good.Source = "uncheck.png";
                    ImgQ1_B_Good.StyleId = "0";
                }
                else if (ImgQ1_B_Fair.StyleId == "1")
                {
                    ImgQ1_B_Fair.Source = "uncheck.png";
                    ImgQ1_B_Fair.StyleId = "0";
                }
                else if (ImgQ1_B_Poor.StyleId == "1")
                {
                    ImgQ1_B_Poor.Source = "uncheck.png";
                    ImgQ1_B_Poor.StyleId = "0";
                }

                ImgQ1_B_Excellent.Source = "check.png";
                ImgQ1_B_Excellent.StyleId = "1";
                ImgQ1_B_Excellent.StyleId = "1";
                ImgQ1_B_Good.StyleId = "0";
                ImgQ1_B_Fair.StyleId = "0";
                ImgQ1_B_Poor.StyleId = "0";
                ImgQ1_B_Average.StyleId = "0";
            };

            //GOOD
            tapGestureRecognizerQ1B_G.Tapped += (sender, e) =>
            {
                // Row B's Good handler tests Average before Excellent. Trace for a tap on Good
                // after Excellent: the Average test fails, the Excellent branch unticks it, and
                // Good is ticked.
                if (ImgQ1_B_Average.StyleId == "1")
                {
                    ImgQ1_B_Average.Source = "uncheck.png";
                    ImgQ1_B_Average.StyleId = "0";
                }
                else if (ImgQ1_B_Excellent.StyleId == "1")
                {
                    ImgQ1_B_Excellent.Source = "uncheck.png";
                    ImgQ1_B_Excellent.StyleId = "0";
                }
                else if (ImgQ1_B_Fair.StyleId == "1")
                {
                    ImgQ1_B_Fair.Source = "uncheck.png";
                    ImgQ1_B_Fair.StyleId = "0";
                }
                else if (ImgQ1_B_Poor.StyleId == "1")
                {
                    ImgQ1_B_Poor.Source = "uncheck.png";
                    ImgQ1_B_Poor.StyleId = "0";
                }

                ImgQ1_B_Good.Source = "check.png";
                ImgQ1_B_Good.StyleId = "1";
                ImgQ1_B_Excellent.StyleId = "0";
                ImgQ1_B_Good.StyleId = "1";
                ImgQ1_B_Fair.StyleId = "0";
                ImgQ1_B_Poor.StyleId = "0";
                ImgQ1_B_Average.StyleId = "0";


            };
            //FAIR

            tapGestureRecognizerQ1B_F.Tapped += (sender, e) =>
            {
                // Row B's Fair handler. With Poor chosen before, the Average, Excellent and Good
                // tests fail and the Poor branch clears it.
                if (ImgQ1_B_Average.StyleId == "1")
                {
                    ImgQ1_B_Average.Source = "uncheck.png";
                    ImgQ1_B_Average.StyleId = "0";
                }
                else if (ImgQ1_B_Excellent.StyleId == "1")
                {
                    ImgQ1_B_Excellent.Source = "uncheck.png";
                    ImgQ1_B_Excellent.StyleId = "0";
                }
                else if (ImgQ1_B_Good.StyleId == "1")
                {
                    ImgQ1_B_Good.Source = "uncheck.png";
                    ImgQ1_B_Good.StyleId = "0";
                }
                else if (ImgQ1_B_Poor.StyleId == "1")
                {
                    ImgQ1_B_Poor.Source = "uncheck.png";
                    ImgQ1_B_Poor.StyleId = "0";
                }

                ImgQ1_B_Fair.Source = "check.png";
                ImgQ1_B_Fair.StyleId = "1";
                ImgQ1_B_Excellent.StyleId = "0";
                ImgQ1_B_Good.StyleId = "0";
                ImgQ1_B_Fair.StyleId = "1";
                ImgQ1_B_Poor.StyleId = "0";
                ImgQ1_B_Average.StyleId = "0";

            };
            //POOR
            tapGestureRecognizerQ1B_P.Tapped += (sender, e) =>
            {
                // Row B's Poor handler. Its tick becomes q1b = "1" at submit.
                if (ImgQ1_B_Average.StyleId == "1")
                {
                    ImgQ1_B_Average.Source = "uncheck.png";
                    ImgQ1_B_Average.StyleId = "0";
                }
                else if (ImgQ1_B_Excellent.StyleId == "1")
                {
                    ImgQ1_B_Excellent.Source = "uncheck.png";
                    ImgQ1_B_Excellent.StyleId = "0";
                }
                else if (ImgQ1_B_Good.StyleId == "1")
                {
                    ImgQ1_B_Good.Source = "uncheck.png";
                    ImgQ1_B_Good.StyleId = "0";
                }
                else if (ImgQ1_B_Fair.StyleId == "1")
                {
                    ImgQ1_B_Fair.Source = "uncheck.png";
                    ImgQ1_B_Fair.StyleId = "0";
                }

                ImgQ1_B_Poor.Source = "check.png";
                ImgQ1_B_Poor.StyleId = "1";
                ImgQ1_B_Excellent.StyleId = "0";
                ImgQ1_B_Good.StyleId = "0";
                ImgQ1_B_Fair.StyleId = "0";
                ImgQ1_B_Poor.StyleId = "1";
                ImgQ1_B_Average.StyleId = "0";

            };
            //AVERAGE
            tapGestureRecognizerQ1B_A.Tapped += (sender, e) =>
            {
                // Row B's Average handler starts its chain at Poor instead, and checks the other
                // four options in turn.
                if (ImgQ1_B_Poor.StyleId == "1")
                {
                    ImgQ1_B_Poor.Source = "uncheck.png";
                    ImgQ1_B_Poor.StyleId = "0";
                }
                else if (ImgQ1_B_Excellent.StyleId == "1")
                {
                    ImgQ1_B_Excellent.Source = "uncheck.png";
                    ImgQ1_B_Excellent.StyleId = "0";
                }
                else if (ImgQ1_B_Good.StyleId == "1")
                {
                    ImgQ1_B_Good.Source = "uncheck.png";
                    ImgQ1_B_Good.StyleId = "0";
                }
                else if (ImgQ1_B_Fair.StyleId == "1")
                {
                    ImgQ1_B_Fair.Source = "uncheck.png";
                    ImgQ1_B_Fair.StyleId = "0";
                }

                ImgQ1_B_Average.Source = "check.png";
                ImgQ1_B_Average.StyleId = "1";
                ImgQ1_B_Excellent.StyleId = "0";
                ImgQ1_B_Good.StyleId = "0";
                ImgQ1_B_Fair.StyleId = "0";
                ImgQ1_B_Poor.StyleId = "0";
                ImgQ1_B_Average.StyleId = "1";

            };






            //// q1a e g 
            ImgQ1_A_Excellent.GestureRecognizers.Add(tapGestureRecognizerQ1A_E);
            // Row A is wired last, after all other rows, which is enough because none of the
            // handlers runs until the constructor has finished.
            lblQ1_A_Excellent.GestureRecognizers.Add(tapGestureRecognizerQ1A_E);

            ImgQ1_A_Good.GestureRecognizers.Add(tapGestureRecognizerQ1A_G);
            lblQ1_A_Good.GestureRecognizers.Add(tapGestureRecognizerQ1A_G);

            ImgQ1_A_Fair.GestureRecognizers.Add(tapGestureRecognizerQ1A_F);
            lblQ1_A_Fair.GestureRecognizers.Add(tapGestureRecognizerQ1A_F);

            ImgQ1_A_Poor.GestureRecognizers.Add(tapGestureRecognizerQ1A_P);
            lblQ1_A_Poor.GestureRecognizers.Add(tapGestureRecognizerQ1A_P);

            ImgQ1_A_Average.GestureRecognizers.Add(tapGestureRecognizerQ1A_A);
            lblQ1_A_Average.GestureRecognizers.Add(tapGestureRecognizerQ1A_A);




            //AVERAGE
            tapGestureRecognizerQ1A_A.Tapped += (sender, e) =>
            {
                // Row Q1_A feeds q1a on submit, with the same single-choice pattern as the other
                // rows.
                if (ImgQ1_A_Excellent.StyleId == "1")
                {
                    ImgQ1_A_Excellent.Source = "uncheck.png";
                    ImgQ1_A_Excellent.StyleId = "0";
                }
                else if (ImgQ1_A_Good.StyleId == "1")
                {
                    ImgQ1_A_Good.Source = "uncheck.png";
                    ImgQ1_A_Good.StyleId = "0";
                }
                else if (ImgQ1_A_Fair.StyleId == "1")
                {
                    ImgQ1_A_Fair.Source = "uncheck.png";
                    ImgQ1_A_Fair.StyleId = "0";
                }
                else if (ImgQ1_A_Poor.StyleId == "1")
                {
                    ImgQ1_A_Poor.Source = "uncheck.png";
                    ImgQ1_A_Poor.StyleId = "0";
                }

                ImgQ1_A_Average.Source = "check.png";
                ImgQ1_A_Average.StyleId = "1";
                ImgQ1_A_Excellent.StyleId = "0";
                ImgQ1_A_Good.StyleId = "0";
                ImgQ1_A_Fair.StyleId = "0";
                ImgQ1_A_Poor.StyleId = "0";
                ImgQ1_A_Average.StyleId = "1";

            };
            //POOR
            tapGestureRecognizerQ1A_P.Tapped += (sender, e) =>
            {
                // Row A's Poor handler. Trace for a tap on Poor after Good: the Excellent test
                // fails, the Good branch unticks Good, then Poor gets check.png and "1".
                if (ImgQ1_A_Excellent.StyleId == "1")
                {
                    ImgQ1_A_Excellent.Source = "uncheck.png";
                    ImgQ1_A_Excellent.StyleId = "0";
                }
                else if (ImgQ1_A_Good.StyleId == "1")
                {
                    ImgQ1_A_Good.Source = "uncheck.png";
                    ImgQ1_A_Good.StyleId = "0";
                }
                else if (ImgQ1_A_Fair.StyleId == "1")
                {
                    ImgQ1_A_Fair.Source = "uncheck.png";
                    ImgQ1_A_Fair.StyleId = "0";
                }
                else if (ImgQ1_A_Average.StyleId == "1")
                {
                    ImgQ1_A_Average.Source = "uncheck.png";
                    ImgQ1_A_Average.StyleId = "0";
                }

                ImgQ1_A_Poor.Source = "check.png";
                ImgQ1_A_Poor.StyleId = "1";
                ImgQ1_A_Excellent.StyleId = "0";
                ImgQ1_A_Good.StyleId = "0";
                ImgQ1_A_Fair.StyleId = "0";
                ImgQ1_A_Poor.StyleId = "1";
                ImgQ1_A_Average.StyleId = "0";

            };
            //FAIR
            tapGestureRecognizerQ1A_F.Tapped += (sender, e) =>
            {
                // Row A's Fair handler clears an earlier Excellent, Good, Poor or Average choice
                // before ticking Fair.
                if (ImgQ1_A_Excellent.StyleId == "1")
                {
                    ImgQ1_A_Excellent.Source = "uncheck.png";
                    ImgQ1_A_Excellent.StyleId = "0";
                }
                else if (ImgQ1_A_Good.StyleId == "1")
                {
                    ImgQ1_A_Good.Source = "uncheck.png";
                    ImgQ1_A_Good.StyleId = "0";
                }
                else if (ImgQ1_A_Poor.StyleId == "1")
                {
                    ImgQ1_A_Poor.Source = "uncheck.png";
                    ImgQ1_A_Poor.StyleId = "0";
                }
                else if (ImgQ1_A_Average.StyleId == "1")
                {
                    ImgQ1_A_Average.Source = "uncheck.png";
                    ImgQ1_A_Average.StyleId = "0";
                }

                ImgQ1_A_Fair.Source = "check.png";
                ImgQ1_A_Fair.StyleId = "1";
                ImgQ1_A_Excellent.StyleId = "0";
                ImgQ1_A_Good.StyleId = "0";
                ImgQ1_A_Fair.StyleId = "1";
                ImgQ1_A_Poor.StyleId = "0";
                ImgQ1_A_Average.StyleId = "0";

            };
            //EXCELLENT
            tapGestureRecognizerQ1A_E.Tapped += (sender, e) =>
            {
                // Row A's Excellent handler begins its chain with Fair. With at most one flag at
                // "1", the order of the tests does not change the result.
                if (ImgQ1_A_Fair.StyleId == "1")
                {
                    ImgQ1_A_Fair.Source = "uncheck.png";
                    ImgQ1_A_Fair.StyleId = "0";
                }
                else if (ImgQ1_A_Good.StyleId == "1")
                {
                    ImgQ1_A_Good.Source = "uncheck.png";
                    ImgQ1_A_Good.StyleId = "0";
                }
                else if (ImgQ1_A_Poor.StyleId == "1")
                {
                    ImgQ1_A_Poor.Source = "uncheck.png";
                    ImgQ1_A_Poor.StyleId = "0";
                }
                else if (ImgQ1_A_Average.StyleId == "1")
                {
                    ImgQ1_A_Average.Source = "uncheck.png";
                    ImgQ1_A_Average.StyleId = "0";
                }

                ImgQ1_A_Excellent.Source = "check.png";
                ImgQ1_A_Excellent.StyleId = "1";
                ImgQ1_A_Excellent.StyleId = "1";
                ImgQ1_A_Good.StyleId = "0";
                ImgQ1_A_Fair.StyleId = "0";
                ImgQ1_A_Poor.StyleId = "0";
                ImgQ1_A_Average.StyleId = "0";
            };
            //GOOD
            tapGestureRecognizerQ1A_G.Tapped += (sender, e) =>
            {
                // Row A's Good handler begins with Poor. Its tick becomes q1a = "4" at submit.
                if (ImgQ1_A_Poor.StyleId == "1")
                {
                    ImgQ1_A_Poor.Source = "uncheck.png";
                    ImgQ1_A_Poor.StyleId = "0";
                }
                else if (ImgQ1_A_Excellent.StyleId == "1")
                {
                    ImgQ1_A_Excellent.Source = "uncheck.png";
                    ImgQ1_A_Excellent.StyleId = "0";
                }
                else if (ImgQ1_A_Fair.StyleId == "1")
                {
                    ImgQ1_A_Fair.Source = "uncheck.png";
                    ImgQ1_A_Fair.StyleId = "0";
                }
                else if (ImgQ1_A_Average.StyleId == "1")
                {
                    ImgQ1_A_Average.Source = "uncheck.png";
                    ImgQ1_A_Average.StyleId = "0";
                }

                ImgQ1_A_Good.Source = "check.png";
                ImgQ1_A_Good.StyleId = "1";
                ImgQ1_A_Excellent.StyleId = "0";
                ImgQ1_A_Good.StyleId = "1";
                ImgQ1_A_Fair.StyleId = "0";
                ImgQ1_A_Poor.StyleId = "0";
                ImgQ1_A_Average.StyleId = "0";

            };
        }

        /// <summary>
        /// Runs when the save button is pressed. It reads only the StyleId flags, never the image
        /// sources, to build the answers. It then validates them, tries the upload, stores a local
        /// row and leaves the page. Being async void, it hands back control to the caller at its
        /// first await.
        /// </summary>
        async void Handle_Clicked(object sender, System.EventArgs e)
        {

            // The loading overlay stays up for the whole method, including the alerts and
            // PopAsync. It is disposed when the using block ends, on both the validation path and
            // the submit path.
            using (var dialog = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black))
            {
                // Every answer starts empty. A row with no tick leaves its string at "", which the
                // checks below treat as unanswered.
                string q1a = "", q1b = "", q1c = "", q1d = "", q2 = "", q3 = "";

                // The yes/no answer is optional. If neither image is flagged, q2 stays empty and
                // is sent and stored that way.
                if (ImgYesQ2.StyleId == "1")
                {
                    q2 = "yes";
                }
                else if (ImgNoQ2.StyleId == "1")
                {
                    q2 = "no";
                }



                // Ratings map to strings: "5" Excellent, "4" Good, "3" Average, "2" Fair, "1"
                // Poor. The chain tests Fair before Average, which does not matter while only one
                // flag is "1". For example, a tick on Average gives q3 = "3".
                if (ImgQ3_Excellent.StyleId == "1")
                {
                    q3 = "5";
                }
                else if (ImgQ3_Good.StyleId == "1")
                {
                    q3 = "4";
                }
                else if (ImgQ3_Fair.StyleId == "1")
                {
                    q3 = "2";
                }
                else if (ImgQ3_Poor.StyleId == "1")
                {
                    q3 = "1";
                }
                else if (ImgQ3_Average.StyleId == "1")
                {
                    q3 = "3";
                }
                // Row Q1_D feeds q1d, which validation requires just like q3.
                if (ImgQ1_D_Excellent.StyleId == "1")
                {
                    q1d = "5";
                }
                else if (ImgQ1_D_Good.StyleId == "1")
                {
                    q1d = "4";
                }
                else if (ImgQ1_D_Fair.StyleId == "1")
                {
                    q1d = "2";
                }
                else if (ImgQ1_D_Poor.StyleId == "1")
                {
                    q1d = "1";
                }
                else if (ImgQ1_D_Average.StyleId == "1")
                {
                    q1d = "3";
                }
                // Row C maps with the same five values into q1c.
                if (ImgQ1_C_Excellent.StyleId == "1")
                {
                    q1c = "5";
                }
                else if (ImgQ1_C_Good.StyleId == "1")
                {
                    q1c = "4";
                }
                else if (ImgQ1_C_Fair.StyleId == "1")
                {
                    q1c = "2";
                }
                else if (ImgQ1_C_Poor.StyleId == "1")
                {
                    q1c = "1";
                }
                else if (ImgQ1_C_Average.StyleId == "1")
                {
                    q1c = "3";
                }


                // Row A maps into q1a. If Good is ticked, the first test fails and the second sets
                // "4".
                if (ImgQ1_A_Excellent.StyleId == "1")
                {
                    q1a = "5";
                }
                else if (ImgQ1_A_Good.StyleId == "1")
                {
                    q1a = "4";
                }
                else if (ImgQ1_A_Fair.StyleId == "1")
                {
                    q1a = "2";
                }
                else if (ImgQ1_A_Poor.StyleId == "1")
                {
                    q1a = "1";
                }
                else if (ImgQ1_A_Average.StyleId == "1")
                {
                    q1a = "3";
                }
                // Row B maps into q1b, completing the four question 1 answers before validation.
                if (ImgQ1_B_Excellent.StyleId == "1")
                {
                    q1b = "5";
                }
                else if (ImgQ1_B_Good.StyleId == "1")
                {
                    q1b = "4";
                }
                else if (ImgQ1_B_Fair.StyleId == "1")
                {
                    q1b = "2";
                }
                else if (ImgQ1_B_Poor.StyleId == "1")
                {
                    q1b = "1";
                }
                else if (ImgQ1_B_Average.StyleId == "1")
                {
                    q1b = "3";
                }

                // Together the three branches require all five rating rows: q1a, q1b and q1c in the
                // first, q1d in the second and q3 in the third. All three show the same message.
                // The yes/no answer q2 and both text comments may stay empty and still pass.
                if (q1a == "" || q1b == "" || q1c == "" || (q1d == "" && q3 == ""))
                {
                    // The alert leaves the form open with all flags as they were, so the user can
                    // tick the missing rows and press save again. No row is stored on this path.
                    await DisplayAlert("", "Red marked questions are required. ", "OK");

                }
                else if (q1a == "" || q1b == "" || q1c == "" || q1d == "")
                {
                    // Reached only when q1a, q1b and q1c are set and q3 is set but q1d is empty.
                    await DisplayAlert("", "Red marked questions are required.", "OK");

                }
                else if (q3 == "")
                {
                    // Reached only when all four question 1 rows are set but q3 is empty.
                    await DisplayAlert("", "Red marked questions are required.", "OK");

                }
                else
                {

                    // A new table object for each submission. Every branch below stores the
                    // answers through InsertItem on it, together with both text fields as they
                    // stand, which may be empty or null.
                    tbl_SessionSurvey surveyData = new tbl_SessionSurvey();
                    // Connectivity is checked again at submit time instead of reusing the
                    // constructor's result, since the page may stay open for a while.
                    var networkConnection = CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection";
                    if (networkConnection == "Connected")
                    {
                        try
                        {
                            // A reachability probe on port 80 with a 5000 ms timeout runs before
                            // the upload. If the host does not answer in time, the survey is only
                            // stored locally.
                            if (await CrossConnectivity.Current.IsRemoteReachable("www.survey-host.example", 80, 5000))
                            {
                                // The upload runs inline, and its result's error field decides the
                                // stored flag: "0" stores the row with 1, any other value with 0.
                                if(WebControl.SubmitSessionSurvey(App.EventID, q1a, q1b, q1c, q1d, q2, q3, txtQ4.Text, txtQ5.Text, sessionid.ToString(),App.userInfo.userid).result.error == "0")
                                {
                                    // The fifth argument is 1 only on this path. Every other path
                                    // stores 0, so a 0 marks answers the server did not confirm.
                                    // DateTime.Now.ToString() records local time in the current
                                    // culture's format.
                                    surveyData.InsertItem(App.EventID, sessionid, App.userInfo.userid, DateTime.Now.ToString(), 1, q1a, q1b, q1c, q1d, q2, q3, txtQ4.Text, txtQ5.Text);
                                    await DisplayAlert("", "Session survey submitted successfully, Thank You..", "OK");
                                }
                                else
                                {
                                    surveyData.InsertItem(App.EventID, sessionid, App.userInfo.userid, DateTime.Now.ToString(), 0, q1a, q1b, q1c, q1d, q2, q3, txtQ4.Text, txtQ5.Text);
                                    // The user sees the same thank-you message whether or not the
                                    // server took the answers.
                                    await DisplayAlert("", "Session survey submitted successfully, Thank You..", "OK");
                                }

                            }
                            else
                            {
                                surveyData.InsertItem(App.EventID, sessionid, App.userInfo.userid, DateTime.Now.ToString(), 0, q1a, q1b, q1c, q1d, q2, q3, txtQ4.Text, txtQ5.Text);
                                await DisplayAlert("", "Session survey submitted successfully, Thank You..", "OK");

                            }
                        }
                        catch (System.Exception exc)
                        {
                            // Any exception in the try is sent to App Center, whether it comes
                            // from the probe, the upload, an insert or an alert. The answers are
                            // then stored with flag 0.
                            Crashes.TrackError(exc);
                            surveyData.InsertItem(App.EventID, sessionid, App.userInfo.userid, DateTime.Now.ToString(), 0, q1a, q1b, q1c, q1d, q2, q3, txtQ4.Text, txtQ5.Text);
                            await DisplayAlert("", "Session survey submitted successfully, Thank You..", "OK");
                        }
                    }
                    else
                    {
                        // Offline submission: stored only locally, with flag 0, and confirmed to
                        // the user the same way.
                        surveyData.InsertItem(App.EventID, sessionid, App.userInfo.userid, DateTime.Now.ToString(), 0, q1a, q1b, q1c, q1d, q2, q3, txtQ4.Text, txtQ5.Text);
                        await DisplayAlert("", "Session survey submitted successfully, Thank You..", "OK");
                    }



                    // Every submission that passes validation leaves the page here, after the user
                    // dismisses the alert. The validation alerts above never reach this line.
                    await Navigation.PopAsync();
                }

            }
        }

        protected override void OnDisappearing()
        {
           
        }

    }
}
