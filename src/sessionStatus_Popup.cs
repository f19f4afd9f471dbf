/*
 * Builds a semi-transparent popup page that asks four questions about one session in one room and
 * records the answers. The constructor first reads any stored answers for the session, from the
 * local per-question tables and from the submitted-status rows, and collapses the Yes/No button
 * row of each question already answered. Each answer button shows a wait modal and checks
 * connectivity. When the remote host is reachable, it sends the answer through WebControl, then
 * writes or updates the matching local record and updates the screen. The SessionID field and the
 * host-name and room labels are shared by every handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using TelneTo.Models;

using Xamarin.Forms;

namespace TelneTo
{
	/// <summary>
	/// Everything is built and wired inside the constructor. The class adds no other methods, so
	/// each control's look and behaviour is set there.
	/// </summary>
	public class sessionStatus_Popup : ContentPage
	{
		/// <summary>
		/// Round "X" close button that sits to the left of the frame and pops this page off the
		/// navigation stack.
		/// </summary>
		Button button;
		Frame mainframe;
		ScrollView scrollviewMian;
		Label lblTitle;
		StackLayout stkUpperstack;
		StackLayout Final;

		Label lblQ1Host;
		Label lblQ1hostName;
		Label lblQ1txt;
		Label lblQ1Room;
		Label lblQ1Time;
		Label lblQ1At;
		Button btnHostarrivedyes;
		Button btnHostarrivedNo;

		Label lblQ2;
		Button btnspeakerarrivedyes;
		Button btnspeakerarrivedNo;

		Label lblQ3;
		Button btnRoomTempHot;
		Button btnRoomTempCool;

		Label lblQ4;
		Button btnSessionFullYes;
		Button btnSessionFullNo;

		Label lblQ1Label;
		Label lblQ2Label;
		Label lblQ3Label;
		Label lblQ4Label;

		/// <summary>
		/// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so the
		/// _WP constants apply only to Windows Phone.
		/// </summary>
		const int BUTTON_HEIGHT = 44;
		const int BUTTON_HEIGHT_WP = 72;
		/// <summary>
		/// 44 / 2 = 22, so on iOS and Android a 44 x 44 button with radius 22 draws as a circle.
		/// Windows Phone uses radius 30 on a 72 x 72 button instead.
		/// </summary>
		const int BUTTON_HALF_HEIGHT = BUTTON_HEIGHT / 2;
		const int BUTTON_HALF_HEIGHT_WP = 30;
		const int BUTTON_WIDTH = 44;
		const int BUTTON_WIDTH_WP = 72;
		const int BUTTON_BORDER_WIDTH = 2;

		/// <summary>
		/// Session key used by every lookup, send and insert in this page. It is set once from the
		/// constructor argument.
		/// </summary>
		public string SessionID = "";
		/// <summary>
		/// Room is shown in the question texts and sent with every report. sessionID selects which
		/// stored answers are loaded and which records are written.
		/// </summary>
		public sessionStatus_Popup (string Room, string sessionID)
		{
			// Writes the shared App.PageName before any control is built.
			App.PageName = "sessionStatus";
			SessionID = sessionID;
			// These instances are used only during construction, to read existing answers. Each
			// click handler creates its own fresh instance.
			SessionStatusHostArrivedData DataHostArrived = new SessionStatusHostArrivedData ();
			SessionStatusPresenterArrivedData DataPresenterArrived = new SessionStatusPresenterArrivedData ();
			SessionStatusTempratureData DataTemprature = new SessionStatusTempratureData ();
			SessionStatusSessionFullData DataSessionFull = new SessionStatusSessionFullData ();
			HostStatusIsSubmitted_Data submittedStatus  = new HostStatusIsSubmitted_Data();
			// Alpha 0.5 black lets the previous page show through behind the white question panel.
			this.BackgroundColor = new Color(0,0,0,0.5);

			NavigationPage.SetHasNavigationBar (this, false);
			var accountInfo = new GetAccountInfo ();
			// Fixed width and height requests, together with EndAndExpand, keep the close button
			// at its set size instead of stretching in the horizontal row.
			button = new Button
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				BackgroundColor = Color.Black,
				BorderColor =Color.Black,
				TextColor = Color.White,
				BorderWidth = 2,
				BorderRadius = Device.OnPlatform (BUTTON_HALF_HEIGHT, BUTTON_HALF_HEIGHT, BUTTON_HALF_HEIGHT_WP),
				HeightRequest = Device.OnPlatform (BUTTON_HEIGHT, BUTTON_HEIGHT, BUTTON_HEIGHT_WP),
				MinimumHeightRequest = Device.OnPlatform (BUTTON_HEIGHT, BUTTON_HEIGHT, BUTTON_HEIGHT_WP),
				WidthRequest = Device.OnPlatform (BUTTON_WIDTH, BUTTON_WIDTH, BUTTON_WIDTH_WP),
				MinimumWidthRequest = Device.OnPlatform (BUTTON_WIDTH, BUTTON_WIDTH, BUTTON_WIDTH_WP),
				Text = "X",
			};



			lblTitle = new Label {
				TextColor = Color.Black,
				FontSize = 19,
				FontFamily = "Helvetica-Normal",
				Text = "Session Status",
			};



			lblQ1Host = new Label {
				TextColor = Color.Black,
				FontSize = 14,
				FontFamily = "Helvetica-Normal",
				Text="1]",
			};

			lblQ1hostName = new Label {
				TextColor = Color.Black,
				FontSize = 14,
				FontFamily = "Helvetica-Normal",
				FontAttributes = FontAttributes.Bold,
			};

			lblQ1txt = new Label {
				TextColor = Color.Black,
				FontSize = 14,
				FontFamily = "Helvetica-Normal",
				Text = "has arrived in",
			};

			lblQ1Room = new Label {
				TextColor = Color.Black,
				FontSize = 14,
				FontFamily = "Helvetica-Normal",
				FontAttributes = FontAttributes.Bold,
			};

			lblQ1Time = new Label {
				TextColor = Color.Black,
				FontSize = 14,
				FontFamily = "Helvetica-Normal",
				FontAttributes=FontAttributes.Bold,
			};

			lblQ1At = new Label {
				TextColor = Color.Black,
				FontSize = 14,
				FontFamily = "Helvetica-Normal",
				Text="at"
			};

			// Each answer button takes a quarter of the screen width. For example, a 400-wide
			// screen gives 100, so a pair of buttons fills half of the 80%-wide panel.
			btnHostarrivedyes = new Button{

				WidthRequest = App.ScreenWidth * 25 / 100,
				BackgroundColor = Color.Maroon,
				Text = "Yes",
				TextColor = Color.White,
				HeightRequest = 40
			};

			btnHostarrivedNo = new Button{
				WidthRequest = App.ScreenWidth * 25 / 100,
				BackgroundColor = Color.Maroon,
				Text = "No",
				TextColor = Color.White,
				HeightRequest = 40
			};

			// Uses a 12-hour clock with an AM/PM designator, taken when the page is constructed
			// rather than when an answer is sent.
			lblQ1Time.Text = DateTime.Now.ToString("hh:mm:ss tt ");
			// When getuserdetails returns several rows, each one overwrites the name, so the last
			// row's first and last name win.
			foreach (var item in accountInfo.getuserdetails().ToList ()) {
				lblQ1hostName.Text = item.first_name + " " + item.last_name;
			}
			lblQ1Room.Text = Room;


			var view = new Label () {
				FontSize = 14,
				TextColor = Color.Black,
			};
			// Combines the label texts into one line. For host "First Last" in room "R1" it reads:
			// 1] "First Last" has arrived in "R1":
			view.Text = lblQ1Host.Text + " \"" + lblQ1hostName.Text + "\" " + lblQ1txt.Text + " \"" + lblQ1Room.Text + "\":";
				




			lblQ2 = new Label {
				TextColor = Color.Black,
				FontSize = 14,
				FontFamily = "Helvetica-Normal",
				Text= "2] Speakers have arrived in",
			};

			var view2 = new Label () {
				FontSize = 14,
				TextColor = Color.Black,
			};
			// Reuses the room label text, so it must run after lblQ1Room.Text is set above.
			view2.Text = lblQ2.Text + " \"" + lblQ1Room.Text + "\":";
			btnspeakerarrivedyes = new Button{

				WidthRequest = App.ScreenWidth * 25 / 100,
				BackgroundColor = Color.Maroon,
				Text = "Yes",
				TextColor = Color.White,
				HeightRequest = 40
			};

			btnspeakerarrivedNo = new Button{
				WidthRequest = App.ScreenWidth * 25 / 100,
				BackgroundColor = Color.Maroon,
				Text = "No",
				TextColor = Color.White,
				HeightRequest = 40
			};

			lblQ3 = new Label {
				TextColor = Color.Black,
				FontSize = 14,
				FontFamily = "Helvetica-Normal",
				Text="3] Room temperature is:",
			};

			btnRoomTempHot = new Button{
				WidthRequest = App.ScreenWidth * 25 / 100,
				BackgroundColor = Color.Maroon,
				Text = "Too Hot",
				TextColor = Color.White,
				HeightRequest = 40
			};

			btnRoomTempCool = new Button{
				WidthRequest = App.ScreenWidth * 25/100,
				BackgroundColor = Color.Maroon,
				Text = "Too Cool",
				TextColor = Color.White,
				HeightRequest = 40
			};

			lblQ4 = new Label {
				TextColor = Color.Black,
				FontSize = 14,
				FontFamily = "Helvetica-Normal",
				Text= "4] Session is full:",
			};

			btnSessionFullYes = new Button{
				WidthRequest = App.ScreenWidth * 25 / 100,
				BackgroundColor = Color.Maroon,
				Text = "Yes",
				TextColor = Color.White,
				HeightRequest = 40
			};

			btnSessionFullNo = new Button{
				WidthRequest = App.ScreenWidth *25/ 100,
				BackgroundColor = Color.Maroon,
				Text = "No",
				TextColor = Color.White,
				HeightRequest = 40
			};

			// Top padding is half a percent of screen height. An 800-high screen gives 4.
			var stkQ1 = new StackLayout {
				Padding = new Thickness(0, (App.ScreenHeight * 0.5/100), 0,0),
				Orientation = StackOrientation.Horizontal,
				Children ={
					btnHostarrivedyes,btnHostarrivedNo
				}	
			};

			var stkQ2 = new StackLayout {
				Padding = new Thickness(0, (App.ScreenHeight * 0.5/100), 0,0),
				Orientation = StackOrientation.Horizontal,
				Children ={
					btnspeakerarrivedyes,btnspeakerarrivedNo
				}	
			};

			var stkQ3 = new StackLayout {
				Padding = new Thickness(0, (App.ScreenHeight * 0.5/100), 0,0),
				Orientation = StackOrientation.Horizontal,
				Children ={
					btnRoomTempHot,btnRoomTempCool
				}	
			};

			var stkQ4 = new StackLayout {
				Padding = new Thickness(0, (App.ScreenHeight * 0.5/100), 0,0),
				Orientation = StackOrientation.Horizontal,
				Children ={
					btnSessionFullYes,btnSessionFullNo
				}	
			};


			lblQ1Label = new Label {
				TextColor = Color.Green,
				FontSize = 12,
				FontFamily = "Helvetica-Normal",
				FontAttributes = FontAttributes.Bold,
			};

			lblQ2Label = new Label {
				TextColor = Color.Green,
				FontSize = 12,
				FontFamily = "Helvetica-Normal",
				FontAttributes = FontAttributes.Bold,
				Text= "You have already answered this question.",
			};
			lblQ3Label = new Label {
				TextColor = Color.Green,
				FontSize = 12,
				FontFamily = "Helvetica-Normal",
				FontAttributes = FontAttributes.Bold,
				Text= "You have already answered this question.",
			};
			lblQ4Label = new Label {
				TextColor = Color.Green,
				FontSize = 12,
				FontFamily = "Helvetica-Normal",
				FontAttributes = FontAttributes.Bold,
				Text= "You have already answered this question.",
			};

				// Empty strings mean "no submitted answer". The checks below treat both empty and
				// null as unanswered.
				string Q1 = "",Q2 = "",Q3 = "",Q4 = "";
				List<HostStatusIsSubmitted> data  = new List<HostStatusIsSubmitted>();
				data = submittedStatus.GetItems (SessionID).ToList ();
				// The loop runs only when the session has submitted rows. Otherwise Q1–Q4 stay
				// empty and only the local tables can mark a question answered.
				if (submittedStatus.GetCountBysession (SessionID) > 0) {
					// With several rows, every field is overwritten each pass, so the last row's
					// values are the ones used.
					foreach (var r in data) {
						Q1 = r.arrived;
						Q2 = r.presenter_arrived;
						Q3 = r.temperature;
						Q4 = r.isfull;

					}
				}
				// The local host-arrived table is checked before the submitted row. Setting the
				// button row's height to 0 collapses it so the question can't be answered again.
				if (DataHostArrived.GetCount (SessionID) > 0) {
					stkQ1.HeightRequest = 0;
					lblQ1Label.IsVisible = true;
					lblQ1Label.Text = "Answer: Yes";
				} else if (Q1 != "" && Q1 != null) {
					stkQ1.HeightRequest = 0;
					lblQ1Label.IsVisible = true;
					lblQ1Label.Text = "Answer: Yes";
				} else {
					lblQ1Label.IsVisible = false;
				}
				if (DataPresenterArrived.GetCount (SessionID) > 0) {

					// The stored answer is shown as returned, without mapping "yes"/"no" to
					// capitalized text.
					var getanswer = DataPresenterArrived.Getanswer (SessionID);
					stkQ2.HeightRequest = 0;
					lblQ2Label.IsVisible = true;
					lblQ2Label.Text = "Answer: " + getanswer;
				} else if (Q2 != "" && Q2 != null) {
					// Only the exact trimmed value "yes" maps to Yes. Any other non-empty value,
					// such as "YES" or "n", shows as No.
					if (Q2.Trim () == "yes") {
						lblQ2Label.Text = "Answer: Yes";
					} else {
						lblQ2Label.Text = "Answer: No";
					}
					stkQ2.HeightRequest = 0;
					lblQ2Label.IsVisible = true;
				} else {
					lblQ2Label.IsVisible = false;
				}
				if (DataTemprature.GetCount (SessionID) > 0) {
					var getanswer = DataTemprature.Getanswer (SessionID);
					// Only "hot" maps to Too Hot. Any other stored value, for example "cool" or
					// "warm", is shown as Too Cool.
					if (getanswer == "hot") {
						getanswer = "Too Hot";
					} else {
						getanswer = "Too Cool";
					}
					stkQ3.HeightRequest = 0;
					lblQ3Label.Text = "Answer: " + getanswer;
					lblQ3Label.IsVisible = true;
				} else if (Q3 != "" && Q3 != null) {
					if (Q3 == "hot") {
						lblQ3Label.Text = "Answer: Too Hot";
					} else {
						lblQ3Label.Text = "Answer: Too Cool";
					}
					stkQ3.HeightRequest = 0;
					lblQ3Label.IsVisible = true;
				} else {
					lblQ3Label.IsVisible = false;
				}
				// As with temperature, only exact "yes" shows Yes and every other stored value
				// shows No.
				if (DataSessionFull.GetCount (SessionID) > 0) {
					var getanswer = DataSessionFull.Getanswer (SessionID);
					if (getanswer == "yes") {
						getanswer = "Yes";
					} else {
						getanswer = "No";
					}
					stkQ4.HeightRequest = 0;
					lblQ4Label.Text = "Answer: " + getanswer;
					lblQ4Label.IsVisible = true;
				} else if (Q4 != "" && Q4 != null) {

					if (Q4 == "yes") {
						lblQ4Label.Text = "Answer: Yes";
					} else {
						lblQ4Label.Text = "Answer: No";
					}
					stkQ4.HeightRequest = 0;
					lblQ4Label.IsVisible = true;
				} else {
					lblQ4Label.IsVisible = false;
				}

			// White panel at 80% of screen width, laid out top to bottom: title, then each
			// question block, with thin grey lines between them. Each block holds its prompt, its
			// collapsible button row and its answer label.
			Final = new StackLayout{
				BackgroundColor = Color.White,
				Orientation = StackOrientation.Vertical,
				WidthRequest = App.ScreenWidth * 80 / 100,
				Spacing = 5,
				Children = { 
					lblTitle,
					new BoxView () { HeightRequest = 1, Color = Color.DimGray, WidthRequest = App.ScreenWidth, }, 
					new BoxView () { HeightRequest = 1, Color = Color.DimGray, WidthRequest = App.ScreenWidth, }, 
					new StackLayout {
						Padding = new Thickness(0,(App.ScreenHeight * 1.5/100), 0, (App.ScreenHeight * 1.5/100)),
						Orientation = StackOrientation.Vertical,
						Children ={
							view,
							stkQ1,
							lblQ1Label,
						}
					},

					new BoxView () { HeightRequest = 1, Color = Color.DimGray, WidthRequest = App.ScreenWidth, }, 
					new StackLayout {
						Padding = new Thickness(0,(App.ScreenHeight * 1.5/100), 0, (App.ScreenHeight * 1.5/100)),
						Orientation = StackOrientation.Vertical,
						Children ={
							view2,
							stkQ2,
							lblQ2Label,
						}
					},
					new BoxView () { HeightRequest = 1, Color = Color.DimGray, WidthRequest = App.ScreenWidth, }, 


					new StackLayout {
						Padding = new Thickness(0,(App.ScreenHeight * 1.5/100), 0, (App.ScreenHeight * 1.5/100)),
						Orientation = StackOrientation.Vertical,
						Children ={
							lblQ3,stkQ3,
							lblQ3Label,
						}
					},
					new BoxView () { HeightRequest = 1, Color = Color.DimGray, WidthRequest = App.ScreenWidth, }, 
					new StackLayout {
						Padding = new Thickness(0,(App.ScreenHeight * 1.5/100), 0, (App.ScreenHeight * 1.5/100)),
						Orientation = StackOrientation.Vertical,
						Children ={
							lblQ4,stkQ4,
							lblQ4Label,
						}
					},



				},

			};
			// PopAsync removes this page from the navigation stack, so the page has to be pushed
			// with PushAsync rather than shown modally.
			button.Clicked += async (sender, e) => {
				await Navigation.PopAsync();
			};
			// Host-arrived Yes: sends the current Unix time with the session, host name and room,
			// then records the result locally. Every path ends by collapsing the row and
			// confirming.
			btnHostarrivedyes.Clicked += async (sender, e) => {
				SessionStatusHostArrivedData HostArrivedData = new SessionStatusHostArrivedData ();
				// A "Please Wait..." modal covers the page while the network check and send run.
				// It is popped again just before the alert below.
				await Navigation.PushModalAsync(new InProccess("Please Wait..."));
				Int64 timespan ;
				DateTime ss = DateTime.UtcNow;
				// Seconds since the Unix epoch in UTC. A moment 90 seconds past the epoch gives
				// 90. The same value is sent and stored.
				TimeSpan t = (ss - new DateTime (1970, 1, 1));
				timespan = (Int64)t.TotalSeconds;

				bool connected = false;
				// The ternary and string compare come down to testing IsConnected. When it is
				// false, the outer else stores the answer locally only.
				if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected") {
					try {
						 // Checks that the remote host answers on port 80 within 5000 ms. If this
						 // throws, the error is reported and connected stays false.
						 connected = await CrossConnectivity.Current.IsRemoteReachable ("www.eventhost.example", 80, 5000);

					} catch (System.Exception ex) {
						// Reports the exception to App Center Crashes and then carries on with
						// connected still false.
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
					}
					try {
						if (connected) {
						// The reply counts as a failure when its message contains "error" in any
						// letter case.
						var result = WebControl.SendHostArrivedStatus (timespan.ToString(),SessionID, lblQ1hostName.Text.Trim(), lblQ1Room.Text.Trim());
								if (!result.result.message.ToLower().Contains("error")) {
									if (HostArrivedData.GetCount (SessionID) > 0) {
										HostArrivedData.Update_Item (SessionID);
									} else {
										// The last argument is 1 only on this path, where the
										// server reply had no error. Every other insert in this
										// handler passes 0.
										HostArrivedData.Insert_Item (timespan.ToString (), lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 1);
									}
								} else {
									// After an error reply, a record is inserted only when none
									// exists, so an existing record is left unchanged.
									if (HostArrivedData.GetCount (SessionID) <= 0) {
										HostArrivedData.Insert_Item (timespan.ToString (), lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
									}
								}
							} else {
							// The host was not reachable, so the answer is kept locally with 0
							// unless a record already exists.
							if (HostArrivedData.GetCount (SessionID) <= 0) {
								HostArrivedData.Insert_Item (timespan.ToString (), lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
							}
						}
					} catch (System.Exception ex) {
						// Any exception from the send or the local writes is reported. A 0 record
						// is then stored only if the session has none.
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
						if (HostArrivedData.GetCount (SessionID) <= 0) {
							HostArrivedData.Insert_Item (timespan.ToString (), lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
						}
					}		
				}else {
					// Device reports no connection: the same insert-if-missing rule applies, with
					// no network call.
					if (HostArrivedData.GetCount (SessionID) <= 0) {
						HostArrivedData.Insert_Item (timespan.ToString (), lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
					}
				}
				// The screen is updated the same way whether or not the send succeeded.
				stkQ1.HeightRequest = 0;
				lblQ1Label.IsVisible = true;
				lblQ1Label.Text = "Answer: Yes";
				// The wait modal must be popped before DisplayAlert, or the alert would appear
				// under it.
				await Navigation.PopModalAsync ();

				await DisplayAlert ("", "Session host report saved successfully", "OK");

			};
			btnHostarrivedNo.Clicked += async (sender, e) => {
			};
			// Speaker Yes follows the same flow as the host handler, but sends the literal "yes"
			// instead of a timestamp.
			btnspeakerarrivedyes.Clicked += async (sender, e) => {
				SessionStatusPresenterArrivedData PresenterArrived = new SessionStatusPresenterArrivedData ();
				await Navigation.PushModalAsync(new InProccess("Please Wait..."));

				bool connected = false;
				if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected") {
					try {
						connected = await CrossConnectivity.Current.IsRemoteReachable ("www.eventhost.example", 80, 5000);

					} catch (System.Exception ex) {
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
					}
					try {
						if (connected) {
							var result = WebControl.SendPresenterArrivedStatus ("yes",SessionID, lblQ1hostName.Text.Trim(), lblQ1Room.Text.Trim());
								if (!result.result.message.ToLower().Contains("error")) {
									if (PresenterArrived.GetCount (SessionID) > 0) {
										// Update_Item_Data stores the new value, so a later No
										// replaces an earlier Yes for this session after the
										// server accepts it.
										PresenterArrived.Update_Item_Data (SessionID, "yes");
									} else {
										PresenterArrived.Insert_Item ("yes", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 1);
									}
								} else {
									if (PresenterArrived.GetCount (SessionID) <= 0) {
										PresenterArrived.Insert_Item ("yes", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
									}
								}
							} else {
							if (PresenterArrived.GetCount (SessionID) <= 0) {
								PresenterArrived.Insert_Item ("yes", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
							}
						}
					} catch (System.Exception ex) {
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
						if (PresenterArrived.GetCount (SessionID) <= 0) {
							PresenterArrived.Insert_Item ("yes", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
						}
					}		
				}else {
					if (PresenterArrived.GetCount (SessionID) <= 0) {
						PresenterArrived.Insert_Item ("yes", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
					}
				}
				stkQ2.HeightRequest = 0;
				lblQ2Label.IsVisible = true;
				lblQ2Label.Text = "Answer: Yes";
				await Navigation.PopModalAsync ();
				await DisplayAlert ("", "Session host report saved successfully", "OK");

			};
			// Speaker No mirrors the Yes handler with "no" in every send, update and insert, and
			// shows "Answer: No".
			btnspeakerarrivedNo.Clicked += async (sender, e) => {
				SessionStatusPresenterArrivedData PresenterArrived = new SessionStatusPresenterArrivedData ();
				await Navigation.PushModalAsync(new InProccess("Please Wait..."));


				bool connected = false;
				if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected") {
					try {
						connected = await CrossConnectivity.Current.IsRemoteReachable ("www.eventhost.example", 80, 5000);

					} catch (System.Exception ex) {
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
					}
					try {
						if (connected) {
							var result = WebControl.SendPresenterArrivedStatus ("no",SessionID, lblQ1hostName.Text.Trim(), lblQ1Room.Text.Trim());
								if (!result.result.message.ToLower().Contains("error")) {
									if (PresenterArrived.GetCount (SessionID) > 0) {
										// On a non-error reply, an existing record is changed to
										// "no". Otherwise a new record is inserted with 1.
										PresenterArrived.Update_Item_Data (SessionID, "no");
									} else {
										PresenterArrived.Insert_Item ("no", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 1);
									}
								} else {
									if (PresenterArrived.GetCount (SessionID) <= 0) {
										PresenterArrived.Insert_Item ("no", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
									}
								}
							} else {
							if (PresenterArrived.GetCount (SessionID) <= 0) {
								PresenterArrived.Insert_Item ("no", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
							}
						}
					} catch (System.Exception ex) {
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
						if (PresenterArrived.GetCount (SessionID) <= 0) {
							PresenterArrived.Insert_Item ("no", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
						}
					}		
				}else {
					if (PresenterArrived.GetCount (SessionID) <= 0) {
						PresenterArrived.Insert_Item ("no", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
					}
				}
				stkQ2.HeightRequest = 0;
				lblQ2Label.IsVisible = true;
				lblQ2Label.Text = "Answer: No";
				await Navigation.PopModalAsync ();
				await DisplayAlert ("", "Session host report saved successfully", "OK");
			};
			// Too Hot sends and stores "hot". This is the value the constructor maps back to "Too
			// Hot" when the page is opened again.
			btnRoomTempHot.Clicked += async (sender, e) => {
				SessionStatusTempratureData Temprature = new SessionStatusTempratureData ();
				await Navigation.PushModalAsync(new InProccess("Please Wait..."));

				bool connected = false;
				if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected") {
					try {
						connected = await CrossConnectivity.Current.IsRemoteReachable ("www.eventhost.example", 80, 5000);

					} catch (System.Exception ex) {
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
					}
					try {
						if (connected) {
							// The temperature report carries the same session, host name and room
							// as the other questions.
							var result = WebControl.SendTempratureStatus ("hot",SessionID, lblQ1hostName.Text.Trim(), lblQ1Room.Text.Trim());
								if (!result.result.message.ToLower().Contains("error")) {
									if (Temprature.GetCount (SessionID) > 0) {
										Temprature.Update_Item_Data (SessionID, "hot");
									} else {
										Temprature.Insert_Item ("hot", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 1);
									}
								} else {
									if (Temprature.GetCount (SessionID) <= 0) {
										Temprature.Insert_Item ("hot", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
									}
								}
							} else {
							if (Temprature.GetCount (SessionID) <= 0) {
								Temprature.Insert_Item ("hot", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
							}
						}
					} catch (System.Exception ex) {
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
						if (Temprature.GetCount (SessionID) <= 0) {
							Temprature.Insert_Item ("hot", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
						}
					}		
				}else {
					if (Temprature.GetCount (SessionID) <= 0) {
						Temprature.Insert_Item ("hot", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
					}
				}
				stkQ3.HeightRequest = 0;
				lblQ3Label.IsVisible = true;
				lblQ3Label.Text = "Answer: Too Hot";
				await Navigation.PopModalAsync ();
				await DisplayAlert ("", "Session host report saved successfully", "OK");
			};
			// Too Cool sends and stores "cool". On reload, any value other than "hot" is shown as
			// Too Cool.
			btnRoomTempCool.Clicked += async (sender, e) => {
				SessionStatusTempratureData Temprature = new SessionStatusTempratureData ();
				await Navigation.PushModalAsync(new InProccess("Please Wait..."));

				bool connected = false;
				if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected") {
					try {
						connected = await CrossConnectivity.Current.IsRemoteReachable ("www.eventhost.example", 80, 5000);

					} catch (System.Exception ex) {
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
					}
					try {
						if (connected) {
							// Apart from the value "cool", the connected, error and offline
							// branches match the Too Hot handler.
							var result = WebControl.SendTempratureStatus ("cool",SessionID, lblQ1hostName.Text.Trim(), lblQ1Room.Text.Trim());

								if (!result.result.message.ToLower().Contains("error")) {
									if (Temprature.GetCount (SessionID) > 0) {
										Temprature.Update_Item_Data (SessionID, "cool");
									} else {
										Temprature.Insert_Item ("cool", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 1);
									}
								} else {
									if (Temprature.GetCount (SessionID) <= 0) {
										Temprature.Insert_Item ("cool", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
									}
								}
							} else {
							if (Temprature.GetCount (SessionID) <= 0) {
								Temprature.Insert_Item ("cool", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
							}
						}
					} catch (System.Exception ex) {
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
						if (Temprature.GetCount (SessionID) <= 0) {
							Temprature.Insert_Item ("cool", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
						}
					}		
				}else {
					if (Temprature.GetCount (SessionID) <= 0) {
						Temprature.Insert_Item ("cool", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
					}
				}

				stkQ3.HeightRequest = 0;
				lblQ3Label.IsVisible = true;
				lblQ3Label.Text = "Answer: Too Cool";
				await Navigation.PopModalAsync ();
				await DisplayAlert ("", "Session host report saved successfully", "OK");
			};
			// Session-full Yes sends and stores "yes", which the constructor maps back to Yes.
			btnSessionFullYes.Clicked += async (sender, e) => {
				SessionStatusSessionFullData DataSessionFull = new SessionStatusSessionFullData ();
				await Navigation.PushModalAsync(new InProccess("Please Wait..."));

				bool connected = false;
				if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected") {
					try {
						connected = await CrossConnectivity.Current.IsRemoteReachable ("www.eventhost.example", 80, 5000);

					} catch (System.Exception ex) {
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
					}
					try {
						if (connected) {
							var result = WebControl.SendsessionFullStatus ("yes",SessionID, lblQ1hostName.Text.Trim(), lblQ1Room.Text.Trim());

								if (!result.result.message.ToLower().Contains("error")) {
									if (DataSessionFull.GetCount (SessionID) > 0) {
										DataSessionFull.Update_Item_Data (SessionID, "yes");
									} else {
										DataSessionFull.Insert_Item ("yes", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 1);
									}
								} else {
									if (DataSessionFull.GetCount (SessionID) <= 0) {
										DataSessionFull.Insert_Item ("yes", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
									}
								}
							} else {
							if (DataSessionFull.GetCount (SessionID) <= 0) {
								DataSessionFull.Insert_Item ("yes", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
							}
						}
					} catch (System.Exception ex) {
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
						// In this handler, when an exception occurs, an existing record is updated
						// to "yes" rather than left alone. A new record still gets 0.
						if (DataSessionFull.GetCount (SessionID) > 0) {
							DataSessionFull.Update_Item_Data (SessionID, "yes");
						} else {
							DataSessionFull.Insert_Item ("yes", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
						}
					}		
				}else {
					// Offline, this handler also updates an existing record to "yes", or inserts
					// one with 0 when none exists.
					if (DataSessionFull.GetCount (SessionID) > 0) {
						DataSessionFull.Update_Item_Data (SessionID, "yes");
					} else {
						DataSessionFull.Insert_Item ("yes", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
					}
				}
				stkQ4.HeightRequest = 0;
				lblQ4Label.IsVisible = true;
				lblQ4Label.Text = "Answer: Yes";
				await Navigation.PopModalAsync ();
				await DisplayAlert ("", "Session host report saved successfully", "OK");


			};
			// Session-full No keeps the insert-if-missing rule on every failure path and leaves
			// existing records unchanged there.
			btnSessionFullNo.Clicked += async (sender, e) => {
				SessionStatusSessionFullData DataSessionFull = new SessionStatusSessionFullData ();
				await Navigation.PushModalAsync(new InProccess("Please Wait..."));

				bool connected = false;
				if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected") {
					try {
						connected = await CrossConnectivity.Current.IsRemoteReachable ("www.eventhost.example", 80, 5000);

					} catch (System.Exception ex) {
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
					}
					try {
						if (connected) {
							var result = WebControl.SendsessionFullStatus ("no",SessionID, lblQ1hostName.Text.Trim(), lblQ1Room.Text.Trim());

								if (!result.result.message.ToLower().Contains("error")) {
									if (DataSessionFull.GetCount (SessionID) > 0) {
										DataSessionFull.Update_Item_Data (SessionID, "no");
									} else {
										DataSessionFull.Insert_Item ("no", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 1);
									}
								} else {
									if (DataSessionFull.GetCount (SessionID) <= 0) {
										DataSessionFull.Insert_Item ("no", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
									}
								}
							} else {
							if (DataSessionFull.GetCount (SessionID) <= 0) {
								DataSessionFull.Insert_Item ("no", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
							}
						}
					} catch (System.Exception ex) {
						Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
						// After an exception, a record is stored with 0 only when the session has
						// none.
						if (DataSessionFull.GetCount (SessionID) <= 0) {
							DataSessionFull.Insert_Item ("no", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
						}
					}		
				}else {
					if (DataSessionFull.GetCount (SessionID) <= 0) {
						DataSessionFull.Insert_Item ("no", lblQ1Room.Text.Trim (), SessionID, lblQ1hostName.Text.Trim (), 0);
					}
				}
				stkQ4.HeightRequest = 0;
				lblQ4Label.IsVisible = true;
				lblQ4Label.Text = "Answer: No";
				await Navigation.PopModalAsync ();
				await DisplayAlert ("", "Session host report saved successfully", "OK");
			};

			// The panel scrolls inside a box 78% of screen height and 80% of screen width, so all
			// four questions stay reachable on short screens.
			scrollviewMian = new ScrollView {
				WidthRequest =App.ScreenWidth*80/100,
				Orientation = ScrollOrientation.Vertical,
				IsVisible = true,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = App.ScreenHeight * 78 / 100,
				Content = Final,
			};
			var stkscrol = new StackLayout {
				Orientation = StackOrientation.Vertical,
				Children ={ scrollviewMian },
			};
			// The scroll stack becomes the frame's content unchanged.
			var stkMain = stkscrol;
			// The frame is 78% of screen width while its scroll content asks for 80%. It is
			// centred both ways, with a shadow.
			mainframe = new Frame {
				WidthRequest=App.ScreenWidth*78/100,
				OutlineColor=Color.Black,
				HasShadow=true,
				HorizontalOptions=LayoutOptions.Center,
				VerticalOptions=LayoutOptions.Center,
				Content= stkMain,
			};
				// The page content is a horizontal row with the close button first and then the
				// frame, centred on the semi-transparent background.
				Content = new StackLayout 
				{
					Orientation = StackOrientation.Horizontal,
					BackgroundColor = Color.Transparent,
					Spacing = 0,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions=LayoutOptions.Center,
					Children = {
						button,
						mainframe,
					}
				};
		}
	}
}
