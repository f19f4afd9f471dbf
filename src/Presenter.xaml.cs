/*
 * Shows one presenter's details and sessions. The constructor applies the theme logo and colour
 * and sizes controls as percentages of the screen. It then rebuilds the distinct-date store from
 * the locally stored event dates. Next it fills the labels from the presenter rows for id and
 * binds that presenter's sessions to the list. Tapping a session pushes an Attendee page for its
 * session id, and a static flag blocks further taps until the push finishes.
 */
using Acr.UserDialogs;
using FFImageLoading.Forms;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TelneTo.Controls;
using TelneTo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTo
{
    public partial class Presenter : ContentPage
    {
        private double width;
        private double height;
        /// <summary>
        /// Tap guard: 0 means idle and 1 means a navigation is in progress. It is static, so it is
        /// shared by every Presenter page.
        /// </summary>
        private static int Singleclick;
        private EventDatafromLocal _databaseLocal;
        private presenter_main_Local_Db _database;
        private StackLayout stkSessionDetail;
        DistinctDateData dateDatabase;

        List<presenter_main_Local> listpresenters { get; set; }
        List<EventData> EventSheduledData { get; set; }

        ObservableCollection<EventData> _listData;
        public ObservableCollection<EventData> EventLogSheduledData
        {
            get
            {
                // The getter creates an empty collection on first read and never returns null.
                return _listData ?? (_listData = new ObservableCollection<EventData>());
            }
            set
            {
                _listData = value;
            }
        }

        public Presenter(int id, string Image)
        {
            App.PageName = "Presenter_Details";
            var themeData = new ThemeData();
            var logoOther = "";
            logoOther = themeData.GetOtherLogoImage();
            NavigationPage.SetTitleIcon(this, logoOther);
            NavigationPage.SetHasNavigationBar(this, true);
            InitializeComponent();

            if (_database == null)
            {
                _database = new presenter_main_Local_Db();
            }
            if (listpresenters != null)
            {
                listpresenters = new List<presenter_main_Local>();
            }
            if (dateDatabase == null)
            {
                dateDatabase = new DistinctDateData();
            }
            if (_databaseLocal == null)
            {
                _databaseLocal = new EventDatafromLocal();
            }

            var colorTheme = "";
            colorTheme = themeData.GetBackgroud_Color();
            // If the theme has no background colour, the title frame falls back to the fixed hex
            // colour.
            if (string.IsNullOrEmpty(colorTheme))
            {
                this.FrmTitleLable.BackgroundColor = Color.FromHex("#003336");
            }
            else
            {
                this.FrmTitleLable.BackgroundColor = Color.FromHex(colorTheme);
            }
            FrmTitleLable.WidthRequest = App.ScreenWidth;
            FrmTitleLable.HeightRequest = 35;
            FrmTitleLable.Margin = new Thickness(2, 0, 2, 0);
            frmMain.Margin = new Thickness(10, 0, 10, 10);
            // The sizes are percentages of the screen. For example, a screen width of 360 gives an
            // image width of 72.
            imgPresenter.WidthRequest = (App.ScreenWidth * 20) / 100;
            imgPresenter.HeightRequest = (App.ScreenHeight * 12) / 100;
            upperLabels.WidthRequest = (App.ScreenWidth * 78) / 100;
            scrl.Padding = 10;
            stkkkkk.HeightRequest = (App.ScreenHeight * 60) / 100;
            stk15.Margin = new Thickness(5, 0, 5, 0);
            boxseperation.WidthRequest = App.ScreenWidth;
            Lowerdeatils.HeightRequest = (App.ScreenHeight * 30) / 100;

            List<presenter_main_Local> items;

            try
            {
                var eventdata = new EventDatafromLocal();
                DistinctDateData datepage = new DistinctDateData();
                // The date store is cleared through DeleteItem before the loop saves one entry per
                // event date again.
                datepage.DeleteItem();
                List<EventData> itemdata = eventdata.GetDateItems();
                EventSheduledData = itemdata.ToList();
                if (EventSheduledData != null && EventSheduledData.Count > 0)
                {
                    foreach (var item in EventSheduledData)
                    {
                        DistinctDate datedata = new DistinctDate();
                        // Convert.ToDateTime uses the current culture. For 2018-03-07 this gives
                        // "03/07/2018" whatever the culture's date separator. A date that cannot
                        // be parsed throws and ends the rebuild through the catch below.
                        var date = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:MM/dd/yyyy}", Convert.ToDateTime(item.Date));
                        datedata.Date = date.Replace('-', '/');
                        // Day keeps the unformatted date string, and Date keeps the formatted one.
                        datedata.Day = item.Date;
                        datepage.SaveItem(datedata);
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure while rebuilding dates is reported to App Center and skipped, so the
                // page still loads the presenter details.
                Crashes.TrackError(ex);
            }


			items = _database.GetSelectedItem(id);
			listpresenters = items.ToList();
			if (listpresenters != null && listpresenters.Count > 0)
			{
				// Every row found for id is applied in turn, so if there are several rows, the
				// labels end up showing the last row's values.
				foreach (var item in listpresenters)
				{
					lblFirstName.Text = item.firstname;
					lblLastName.Text = item.lastername;
					lblDesignation.Text = item.title;
					lblDepartment.Text = item.oganization;
					lblmiddle1.Text = item.bio;
					imgPresenter.Source = item.image;
				}
			}


			// Lists only the sessions stored for this presenter's id.
			EventLogSheduledData = new ObservableCollection<EventData>(_databaseLocal.GetAlltemsByPresenterID(id));
			if (EventLogSheduledData != null)
			{
				listviewsessions.ItemsSource = EventLogSheduledData;
			}
		}       


        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {           
            // A tap that arrives while Singleclick is 1 returns at once, so quick repeated taps
            // cannot push more than one page.
            if(Singleclick == 0)
            {
                Singleclick = 1;
            }
            else
            {
                return;
            }

            using (var dialogs = UserDialogs.Instance.Loading("Please wait...."))
            {
                // The guard is reset here, or every later tap would be ignored.
                if (e.Item == null)
                {
                    Singleclick = 0;
                    return;
                }

                // The tapped item is cast to EventData, and its sessionid picks which attendees
                // the next page shows.
                Attendee nextPage = new Attendee(((EventData)e.Item).sessionid);
                Title = "";
                // The push is awaited, so the guard and the loading dialog stay until the
                // attendee page is shown.
                await Navigation.PushAsync(nextPage);
                Singleclick = 0;
            }

            
        }
       
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}
	}
}
