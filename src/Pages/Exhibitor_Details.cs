/*
 * Builds a read-only detail screen for one exhibitor record, with the constructor doing all the
 * work. It reads the logo and header colour from the theme store and opens the local "my
 * exhibitor" store. It fills labels, an image and a link from the record, and adds a toggle button
 * whose caption holds the saved or unsaved state. Clicking the button checks the network and
 * server. When the server is reachable it calls the web service and then the local store; when it
 * is offline, unreachable or throws, it writes the local store only. Tapping the link opens it in
 * the browser after the same reachability check.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ModernHttpClient;
using Plugin.Connectivity;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using PCLStorage;
using TelneTo.Models;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;

namespace TelneTo.Pages
{
	/// <summary>
	/// Detail page for one exhibitor. Data must be an exhibitors_sponsors_manster_Local; any other
	/// type leaves exhibitor null and the first member access throws.
	/// </summary>
	public class Exhibitor_Details : ContentPage, ITapLock
	{
		ShareMyInfoData _databaseShareMyInfo;
		/// <summary>
		/// Static, so every instance of this page shares this label and each new page replaces it.
		/// </summary>
		private static Label lblExhibitortitle;
		Label lblNameExhibitor,  lblDescription, lblBooths,lblLink,lblCompany_category,lblCompany_categorytxt ,lblProduct_category,lblProduct_categorytxt;
		 /// <summary>
		 /// Static like the title label; building a second page replaces the image a first page
		 /// points at.
		 /// </summary>
		 static CachedImage exhibitorImage;
		Button button;
		Frame mainframe;
		ScrollView scrollviewMian;
		StackLayout Final;
		TapGestureRecognizer tplink;
		TapGestureRecognizer TapGestureshareMycontact;
		Label lblshareMycontact;
        Myexhibitordata_Local_DB _database_myExhibitor;
        private const int BUTTON_HEIGHT = 44;
        private const int BUTTON_HEIGHT_WP = 72;
        private const int BUTTON_HALF_HEIGHT = 22;
        private const int BUTTON_HALF_HEIGHT_WP = 35;
        private const int BUTTON_WIDTH = 44;
        private const int BUTTON_WIDTH_WP = 72;
        private const int BUTTON_BORDER_WIDTH = 2;
		/// <summary>
		/// State for the ITapLock contract; the click handler calls AcquireTapLock on this page
		/// before doing any work.
		/// </summary>
		public TapLockVars TapLockVars { get; set; }
        public Exhibitor_Details(Object Data)
		{
            // Each construction records this page as the current one in App.PageName.
            App.PageName = "Exhibitor_Details";
			ThemeData _database_theme = new ThemeData();
			string OtherLogoimage = "";
				
				OtherLogoimage = _database_theme.GetOtherLogoImage();
            
			NavigationPage.SetTitleIcon (this, OtherLogoimage);
			NavigationPage.SetHasNavigationBar (this, true);
            // The "as" cast yields null for any other type, and nothing checks for that before
            // exhibitor.isExhibitor is read.
            exhibitors_sponsors_manster_Local exhibitor = Data as TelneTo.Models.exhibitors_sponsors_manster_Local;
			// Fields start null in a new instance, so both checks always create fresh stores here.
			if(_database_myExhibitor == null)
			{
                _database_myExhibitor = new Myexhibitordata_Local_DB();
			}
			if(_databaseShareMyInfo == null)
			{
				_databaseShareMyInfo =  new ShareMyInfoData();

			}

           
            #region HEADER
            lblExhibitortitle = new Label
			{
				Text = "Exhibitor Details",
				FontSize = 14,
				LineBreakMode = LineBreakMode.NoWrap,
				TextColor = Color.White,
				FontFamily = "Helvetica-Normal",
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
			
            button = new Button()
            {
                BackgroundColor = Color.Maroon,
                Text = "Apply",
                TextColor = Color.White,
                HeightRequest = 40
            };
			

            // Only records with isExhibitor equal to 1 show the toggle button; any other value
            // hides it, and its handler cannot run.
            if (exhibitor.isExhibitor == 1) 
			{
                
                // A count above zero for this exhibitor id, event and user means it is already
                // saved. The button caption is the only place that state is kept, and the click
                // handler reads it back from there.
                if (_database_myExhibitor.GetCount(exhibitor.id.ToString(), App.EventID, App.userInfo.userid) > 0) 
				{
					button.Text = "Remove from My Exhibitor";
				}
				else {
					button.Text = "Add to My Exhibitor";
				}


				button.IsVisible = true;
				// App.isORG_User is compared as the string "1"; that value shows the button but
				// disables it.
				if (App.isORG_User == "1") {
					button.IsEnabled = false;
				}
				else {
					button.IsEnabled = true;
				}
			} 
			else {

                button.IsVisible = false;
            }
            button.Clicked += async delegate(object sender, EventArgs e) {
                // The body runs only when the tap lock is acquired, so a tap during a running add
                // or remove is ignored.
                if (this.AcquireTapLock())
                {
                    // The loading dialog is disposed in the finally block, so it closes even when
                    // an await below throws.
                    var loading = UserDialogs.Instance.Loading("Please wait....");
                    try
                    {
						// Add and remove are told apart only by comparing the caption text, so
						// these literals must match the captions set elsewhere on this page
						// exactly.
						if (button.Text == "Add to My Exhibitor") 
						{
							string IsConnectedtoNetwork = (CrossConnectivity.Current.IsConnected) ? "Connected" : "No Connection";
							if (IsConnectedtoNetwork == "Connected")
							{
								try {
									// Probes port 80 with a 5000 ms timeout. A false result goes
									// to the offline branch, and an exception goes to the catch,
									// which stores the add locally in the same way.
									var isServerConnected = await CrossConnectivity.Current.IsRemoteReachable("www.conference-host.example", 80, 5000);

									if(isServerConnected)
										{
											// The web call is not awaited. Its message is shown
											// whatever it says, but the local row and caption
											// change only when result.error is "0".
											AddToMySchedule response = WebControl.AddRemoveMyExhibitor(App.EventID, App.userInfo.userid, exhibitor.id.ToString());
											await this.DisplayAlert("", response.result.message, "OK");
											// The fourth argument is 1 here, after the server
											// accepted the add (a refusal stores nothing), and 0 on
											// every offline path. That presumably marks which rows
											// still need sending.
											if (response.result.error == "0")
											{
												_database_myExhibitor.insertintomyexhibitor(exhibitor.id.ToString(), 1, 0,1, App.EventID, App.userInfo.userid);
												button.Text = "Remove from My Exhibitor";
											}
										}
									else
										{
											// The server was unreachable, so the add is stored
											// locally only and a fixed confirmation is shown
											// instead of a server message.
											_database_myExhibitor.insertintomyexhibitor(exhibitor.id.ToString(), 1, 0,0, App.EventID, App.userInfo.userid);
											await this.DisplayAlert("", "This Exhibitor has been added to your schedule.", "OK");
											button.Text = "Remove from My Exhibitor";
										}

							}
							catch (Exception ex) {
								// Any exception in the try block, including one from the web call
								// or the alert, ends here. The add is then recorded locally as in
								// the unreachable case.
								_database_myExhibitor.insertintomyexhibitor(exhibitor.id.ToString(), 1, 0,0, App.EventID, App.userInfo.userid);
								await this.DisplayAlert("", "This Exhibitor has been added to your schedule.", "OK");
								button.Text = "Remove from My Exhibitor";

                            }
							}
							else {
								// There is no network at all, so the add is recorded the same way
								// as when the server is unreachable.
								_database_myExhibitor.insertintomyexhibitor(exhibitor.id.ToString(), 1, 0,0, App.EventID, App.userInfo.userid);
								await this.DisplayAlert("", "This Exhibitor has been added to your schedule.", "OK");
								button.Text = "Remove from My Exhibitor";
							}

						} 
						else {
							string IsConnectedtoNetwork = (CrossConnectivity.Current.IsConnected) ? "Connected" : "No Connection";
							if (IsConnectedtoNetwork == "Connected")
							{
								try {
									var isServerConnected = await CrossConnectivity.Current.IsRemoteReachable("www.conference-host.example", 80, 5000);

									if(isServerConnected)
										{
											// Online removal deletes the local row and resets the
											// caption whatever the response contains. Only the
											// response message is used.
											var response = WebControl.RemoveFromMyExhibitor(App.EventID, App.userInfo.userid, exhibitor.id.ToString());

											_database_myExhibitor.removefrommyexhibitor (exhibitor.id.ToString(), App.EventID, App.userInfo.userid);

											button.Text = "Add to My Exhibitor";
											await this.DisplayAlert("", response.result.message, "OK");

										}
									else
										{
											// When the server cannot be reached, the row is
											// updated through UpdateRecordToDelete instead of
											// being deleted as on the online path.
											_database_myExhibitor.UpdateRecordToDelete(exhibitor.id.ToString(),0,1,0, App.EventID, App.userInfo.userid);
											button.Text = "Add to My Exhibitor";
											await this.DisplayAlert("", "Exhibitor removed from your shcedule", "OK");


										}

							}
							catch (Exception ex) {
								// An exception during online removal falls back to the same local
								// update as the unreachable case.
								_database_myExhibitor.UpdateRecordToDelete(exhibitor.id.ToString(),0,1,0, App.EventID, App.userInfo.userid);
								button.Text = "Add to My Exhibitor";
								await this.DisplayAlert("", "Exhibitor removed from your shcedule", "OK");

                            }
							}
							else
							{	
								// With no network, removal uses the same local update, only with a
								// different alert text.
								_database_myExhibitor.UpdateRecordToDelete(exhibitor.id.ToString(),0,1,0, App.EventID, App.userInfo.userid);
								button.Text = "Add to My Exhibitor";
								await this.DisplayAlert("", "session removed from your shcedule", "OK");
							}
						}
                    }
                    finally
                    {
                        loading.Dispose();
                    }
                    // Runs only after the try/finally completes without an exception.
                    loading = null;
                }
            };
			Frame FrameTitle = new Frame
			{
				HeightRequest = 35,
				CornerRadius = 0,
				IsClippedToBounds = true,
				Padding = 4,
				Margin = new Thickness(2,0, 2,0),
				Content = lblExhibitortitle
			};
			string _Ecolor = "";
			
					// Header colour comes from the theme store; a null or empty value falls back
					// to #003336.
					_Ecolor = _database_theme.GetBackgroud_Color();
					if (string.IsNullOrEmpty(_Ecolor)) {
						FrameTitle.BackgroundColor = Color.FromHex("#003336");
					}
					else {
						FrameTitle.BackgroundColor = Color.FromHex(_Ecolor);
					}

			
			#endregion
            
			lblNameExhibitor = new Label
			{
				TextColor = Color.FromHex("#333333"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.NoWrap,
				FontSize = 14,
				FontFamily = "Helvetica-Normal"
			};
            // Cached for 30 days with 3 retries 500 ms apart. Its size is a share of the screen:
            // on a 400 by 800 screen it requests 80 by 80.
            exhibitorImage = new CachedImage 
			{ 
                CacheDuration = TimeSpan.FromDays(30),
                RetryCount = 3,
                RetryDelay = 500 ,
                WidthRequest = App.ScreenWidth * 20 / 100,HeightRequest =App.ScreenHeight * 10 / 100,Source = exhibitor.image
                };
            // The container requests 25% of the width and 6% of the height, 100 by 48 on the same
            // screen, so it is shorter than the 80 requested by the image.
            StackLayout imagelayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = App.ScreenWidth * 25 / 100,
				HeightRequest = App.ScreenHeight * 6 / 100,
				Children = {exhibitorImage}
			};
			lblBooths = new Label
			{

 				TextColor = Color.FromHex("#333333"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.NoWrap,
				FontSize = 13,
				FontFamily = "Helvetica-Normal"
			};

			lblCompany_category = new Label
			{

				Text="Company Category",
				TextColor = Color.FromHex("#333333"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.NoWrap,
				FontSize = 13,
				FontFamily = "Helvetica-Normal"
			};
			lblProduct_category = new Label
			{
				Text="Product Category",
				TextColor = Color.FromHex("#333333"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.NoWrap,
				FontSize = 13,
				FontFamily = "Helvetica-Normal"
			};

			lblCompany_categorytxt = new Label
			{
				
				TextColor = Color.FromHex("#777777"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.NoWrap,
				FontSize = 12,
				FontFamily = "Helvetica-Normal"
			};
			lblProduct_categorytxt = new Label
			{
				
				TextColor = Color.FromHex("#777777"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.NoWrap,
				FontSize = 12,
				FontFamily = "Helvetica-Normal"
			};
			lblLink = new Label
			{

				TextColor = Color.FromHex("#9c2f23"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode=LineBreakMode.NoWrap,
				FontSize = 13,
				FontFamily = "Helvetica-Normal"

			};
            // Adds whatever effect resolves under this name; the label keeps its link colour
            // either way.
            lblLink.Effects.Add(Effect.Resolve("Example.UnderlineEffect"));
			tplink = new TapGestureRecognizer();
			lblLink.GestureRecognizers.Add(tplink);
			// Uses the same connectivity and reachability test as the button, but only to decide
			// whether to leave the app for the browser.
			tplink.Tapped += async (sender, e) => {
				string IsConnectedtoNetwork = (CrossConnectivity.Current.IsConnected) ? "Connected" : "No Connection";
				if (IsConnectedtoNetwork == "Connected")
				{
					try {
						var isServerConnected = await CrossConnectivity.Current.IsRemoteReachable("www.conference-host.example", 80, 5000);

						if (isServerConnected)
						{
							Device.OpenUri(new Uri("http://" + lblLink.Text.Trim()));
						}
						else
						{
							await this.DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK");
						}
					}
					catch (Exception ex) {
						await this.DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK");
					}
				}
				else
				{
					await this.DisplayAlert("", "You are not connected to the network please try again later", "ok");
				}
			};
			
			lblDescription = new Label
			{

				TextColor = Color.FromHex("#777777"),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.WordWrap ,
				FontSize = 13,
				FontFamily = "Helvetica-Normal"

			};
			lblNameExhibitor.Text = exhibitor.name;
			lblLink.Text = exhibitor.link;
			lblDescription.Text = exhibitor.description;
			lblCompany_categorytxt.Text = exhibitor.company_category;
			lblProduct_categorytxt.Text = exhibitor.product_category;

			// The booth value is appended to a fixed prefix: booths 12 gives "Booth #12".
			lblBooths.Text = "Booth #" + exhibitor.booths;
			scrollviewMian = new ScrollView
			{
				Orientation = ScrollOrientation.Vertical,
				IsVisible = true
			};
			// Only the description sits in its own scroll view, between the two divider lines in
			// the stack below.
			scrollviewMian.Content = lblDescription;
			// Children appear top to bottom in this order: image, name, booth, link, toggle
			// button, divider, description, divider, then the two category headings, each followed
			// by its value.
			Final = new StackLayout
			{
				BackgroundColor = Color.White,
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				Children = {
					imagelayout,
					lblNameExhibitor,
					lblBooths,
					lblLink,button,
					new BoxView 
					{
						HeightRequest = (0.5),Color = Color.DimGray,WidthRequest=App.ScreenWidth
					},
					scrollviewMian,
					new BoxView 
					{
						HeightRequest = (0.5),Color = Color.DimGray,WidthRequest=App.ScreenWidth
					},
					lblCompany_category,
					lblCompany_categorytxt,
					lblProduct_category,
					lblProduct_categorytxt
				}
			};

			// The card asks for the full screen height and clips anything that overflows it.
			mainframe = new Frame
			{
			    
			    OutlineColor = Color.Gray,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				CornerRadius = 0,
				 HeightRequest = App.ScreenHeight,
				 IsClippedToBounds = true,
				 Margin = new Thickness(4, 2, 4, 4),
		
				 Content = Final
			};
			StackLayout main = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				BackgroundColor = Color.Transparent,
				 HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Children = {
					FrameTitle,
					mainframe
				}
			};
			// The coloured title frame sits above the card in the page's root stack.
			Content = main;
		}
    }
}
