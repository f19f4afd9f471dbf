/*
 * Lists the session evaluation reports stored for the signed-in presenter and opens the detail
 * report for a tapped entry. The constructor and the UpdatingSessionEvaluations handler run the
 * same load. It counts the stored rows for App.userInfo.presenter_id; if any exist, it
 * deserializes the stored JSON string and binds its session_eval list, and otherwise it collapses
 * the list and shows the empty label. The handler is attached to
 * App.UpdateAllSessionEvaluationReport, so raising that event reloads the list in place. Taps pass
 * through a static flag and then the tap lock before the next page is pushed.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelneTo.Models;
using Newtonsoft.Json;
using TelneTo.BusinessLogic;
using TelneTo.Data;
using TelneTo.superModels;
using Plugin.Connectivity;
using Acr.UserDialogs;

namespace TelneTo.Pages
{
    public partial class AllSessionEvaluations : ContentPage, ITapLock
    {
        /// <summary>
        /// Part of the ITapLock contract this page implements.
        /// </summary>
        public TapLockVars TapLockVars { get; set; }
        /// <summary>
        /// Static, so the flag is shared by every instance of this page. It is reset after
        /// navigation completes or fails, or when the tap lock refuses the tap.
        /// </summary>
        static int Singleclick = 0;

        public AllSessionEvaluations()
        {
            try
            {
                // Subscribes to a static event; OnDisappearing removes the handler and
                // OnAppearing adds it again.
                App.UpdateAllSessionEvaluationReport += UpdatingSessionEvaluations;
                App.PageName = "SessionEvaluationsReports";
                ThemeData themeData = new ThemeData();
                var logoImage = "";
                logoImage = themeData.GetOtherLogoImage();
                InitializeComponent();
                NavigationPage.SetTitleIcon(this, logoImage);
                var Backcolor = "";
                Backcolor = themeData.GetBackgroud_Color();
                if (string.IsNullOrEmpty(Backcolor))
                {
                    FrmTitleLable.BackgroundColor = Color.FromHex("#003336");
                }
                else
                {
                    FrmTitleLable.BackgroundColor = Color.FromHex(Backcolor);
                }
                FrmTitleLable.WidthRequest = App.ScreenWidth;
                FrmTitleLable.HeightRequest = App.ScreenHeight * 5 / 100;
                FrmTitleLable.Margin = new Thickness(2, 0, 2, 0);
                frmMain.Margin = new Thickness(10, 0, 10, 10);
                Sesion_Evaluation_Report_data obj_sedata = new Sesion_Evaluation_Report_data();
                stkUpper.HeightRequest = App.ScreenHeight * 80 / 100;
                // Hidden by default here; only the empty branch below shows it.
                lblnosessionevaluation.IsVisible = false;
                // The count check guards deserialization: with zero stored rows, the JSON is never
                // read.
                if (obj_sedata.GetCount(App.userInfo.presenter_id) > 0)
                {
                    // The stored string is parsed as SessionEval.RootObject; only its session_eval
                    // list is bound, one row per evaluation.
                    SessionEval.RootObject report = JsonConvert.DeserializeObject<SessionEval.RootObject>(obj_sedata.getPresenterReportData_string(App.userInfo.presenter_id));
                    listsessionevaluatioscontact.ItemsSource = report.session_eval;
                    listsessionevaluatioscontact.HeightRequest = App.ScreenHeight * 80 / 100;
                }
                else
                {
                    // A height of 0 collapses the list, so only the no-evaluations label takes
                    // space.
                    listsessionevaluatioscontact.HeightRequest = 0;
                    lblnosessionevaluation.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removed first, so a page that never went away keeps a single handler.
            App.UpdateAllSessionEvaluationReport -= UpdatingSessionEvaluations;
            App.UpdateAllSessionEvaluationReport += UpdatingSessionEvaluations;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The static event would otherwise keep this page alive after it is gone.
            App.UpdateAllSessionEvaluationReport -= UpdatingSessionEvaluations;
        }

        void UpdatingSessionEvaluations(object sender, EventArgs e)
        {
            try
            {
                Sesion_Evaluation_Report_data obj_sedata = new Sesion_Evaluation_Report_data();
                if (obj_sedata.GetCount(App.userInfo.presenter_id) > 0)
                {
                    SessionEval.RootObject report = JsonConvert.DeserializeObject<SessionEval.RootObject>(obj_sedata.getPresenterReportData_string(App.userInfo.presenter_id));
                    listsessionevaluatioscontact.ItemsSource = report.session_eval;
                    listsessionevaluatioscontact.HeightRequest = App.ScreenHeight * 80 / 100;
                    // Reset here because an earlier load may have shown the empty label.
                    lblnosessionevaluation.IsVisible = false;
                }
                else
                {
                    listsessionevaluatioscontact.HeightRequest = 0;
                    lblnosessionevaluation.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        async void listsessionevaluatioscontact_ItemTapped(object sender, ItemTappedEventArgs e)
        {
             
            try
            {
                // A second tap that arrives while the first is still awaiting PushAsync finds the
                // flag at 1 and returns, so only one report page is pushed.
                if (Singleclick == 0)
                {

                    Singleclick = 1;
                }
                else
                {
                    return;
                }
                // If the lock is not acquired, the tap opens nothing and Singleclick is freed
                // below.
                if (this.AcquireTapLock())
                {
                    try
                    {
                        // The loading dialog is disposed when the using block ends, which is after
                        // PushAsync completes or throws.
                        using (UserDialogs.Instance.Loading("Please wait...."))
                        {
                            this.Title = "";
                            // as yields null if the tapped item is not a SessionEval, and the
                            // report page then receives null.
                            var evaluation = e.Item as SessionEval;
                            await Navigation.PushAsync(new session_Evaluation_Report(evaluation));
                            Singleclick = 0;
                        }
                    }
                    catch (Exception ex)
                    {
                        Singleclick = 0;
                        // Navigation errors are reported to App Center Crashes instead of
                        // propagating out of the async void handler.
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    }
                }
                else
                {
                    Singleclick = 0;
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }
    }
}
