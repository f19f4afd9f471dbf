/*
 * Shows the list of text answers stored for one question of a session evaluation, with the
 * question text above it. The constructor styles the title frame from the theme, then picks the
 * response entry by question number and binds its text items to the list. Any exception is sent to
 * App Center Crashes, and the page stays as far as it got.
 */
using Plugin.Connectivity;
using System;
using System.Linq;
using TelneTo.Models;
using TelneTo.superModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTo.Pages
{
    public partial class Additioncomment_surveyReport : ContentPage
    {
        
        /// <summary>
        /// The evaluation whose responses are shown; it is set once in the constructor.
        /// </summary>
        SessionEval dt;
        public Additioncomment_surveyReport(object sessioneval,string question,int qstNo)
        {
            try
            {
                App.PageName = "Additioncomment_surveyReport";
                dt = sessioneval as SessionEval;
                ThemeData themeData = new ThemeData();
                var Image1 = "";
                Image1 = themeData.GetOtherLogoImage();
                InitializeComponent();
                NavigationPage.SetTitleIcon(this, Image1);
                var Backcolor = "";
                Backcolor = themeData.GetBackgroud_Color();
                // An empty or missing theme color falls back to the fixed hex value.
                if (string.IsNullOrEmpty(Backcolor))
                {
                    FrmTitleLable.BackgroundColor = Color.FromHex("#003336");
                }
                else
                {
                    FrmTitleLable.BackgroundColor = Color.FromHex(Backcolor);
                }
                FrmTitleLable.WidthRequest = App.ScreenWidth;
                // The title frame takes 5 percent of the screen height; the list below is given 80
                // percent.
                FrmTitleLable.HeightRequest = App.ScreenHeight * 5/100;
                FrmTitleLable.Margin = new Thickness(2, 0, 2, 0);
                Frmquestion.Margin = new Thickness(10, 0, 10, 0);
                frmMain.Margin = new Thickness(10, 0, 10, 10);
                if (dt == null)
                {
                    dt = (SessionEval)sessioneval;
                }
                // Question 4 reads Responses[3], a zero-based index; every other number, not only
                // 5, reads Responses[4].
                if (qstNo == 4)
                {
                    if (dt.Responses[3].text.ToList() != null)
                    {
                        listviewNotification.ItemsSource = dt.Responses[3].text.ToList();
                        listviewNotification.HeightRequest = App.ScreenHeight * 80 / 100;
                    }
                }
                else
                {
                    if (dt.Responses[4].text.ToList() != null)
                    {
                        listviewNotification.ItemsSource = dt.Responses[4].text.ToList();
                        listviewNotification.HeightRequest = App.ScreenHeight * 80 / 100;
                    }
                }
                lblquestion.Text = question.ToString();
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }
    }
}
