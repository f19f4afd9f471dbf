/*
 * Shows a form for writing a message to event staff about a room. The constructor fills a room
 * picker from locally stored session rooms, preselects the room it was given, and wires a tappable
 * image and its label as an emergency checkbox. Pressing the send button checks that a room and
 * non-blank text were chosen. It then tries to post the message to the server when the device is
 * online and the host answers. Every outcome except a rejection whose message mentions "error" is
 * written to local storage, with status 1 when the server accepted it and 0 otherwise, after which
 * the user sees the result and the page is popped.
 */
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelneTo.Models;
using System.Net.Http;
using TelneTo.Services;
using Acr.UserDialogs;
using Plugin.Connectivity;

namespace TelneTo.Pages
{
    public partial class Custom_message_page : ContentPage, ITapLock
    {
        string exhi_ID = "";
        /// <summary>
        /// Local store for custom messages, created once in the constructor and written by the send
        /// handler with a sent or unsent status.
        /// </summary>
        Sendmessagedata _databaseSendcustomemessage;
        string Sessionid = "";
        /// <summary>
        /// One recognizer shared by the checkbox image and its label, so tapping either one toggles
        /// the emergency flag.
        /// </summary>
        TapGestureRecognizer tapGestureCheckBox;
        string connection = "";
        /// <summary>
        /// State used by AcquireTapLock in the send handler.
        /// </summary>
        public TapLockVars TapLockVars { get; set; }

        public Custom_message_page(string sessionid, string Room)
        {
            try
            {
                App.PageName = "Custom_message_page";
                Sessionid = sessionid;
                var themeData = new ThemeData();
                var iconName = "";
                iconName = themeData.GetOtherLogoImage();
                NavigationPage.SetTitleIcon(this, iconName);
                InitializeComponent();
                string background = "";
                background = themeData.GetBackgroud_Color();
                // An empty theme color falls back to a fixed dark color, so the title bar always
                // gets a background.
                if (string.IsNullOrEmpty(background))
                {
                    FrmTitleLable.BackgroundColor = Color.FromHex("#003336");
                }
                else
                {
                    FrmTitleLable.BackgroundColor = Color.FromHex(background);
                }
                if (_databaseSendcustomemessage == null)
                {
                    _databaseSendcustomemessage = new Sendmessagedata();
                }

                tapGestureCheckBox = new TapGestureRecognizer();
                chkEmergency.Source = "lightbox_checkbox_deactive.png";
                chkEmergency.GestureRecognizers.Add(tapGestureCheckBox);
                lblemergency.GestureRecognizers.Add(tapGestureCheckBox);
                // StyleId holds the checkbox state as "0" or "1", and that string is sent
                // unchanged as the emergency flag.
                chkEmergency.StyleId = "0";
                FrmTitleLable.WidthRequest = App.ScreenWidth;
                // Sizes are percentages of the screen; for example, a screen height of 800 gives a
                // 40 title bar, a 648 main frame and a 280 text box.
                FrmTitleLable.HeightRequest = (App.ScreenHeight * 5) / 100;
                FrmTitleLable.Margin = new Thickness(2, 0, 2, 0);
                btnshareAndro.BackgroundColor = Color.FromHex("#8F1A1D");
                frmMain.HeightRequest = (App.ScreenHeight * 81) / 100;
                btnshareAndro.WidthRequest = (App.ScreenWidth * 50) / 100;
                frmMain.Margin = new Thickness(10, 0, 10, 10);
                frmMain.Padding = new Thickness(10, 10, 10, 10);
                txttitledesctxt.HeightRequest = (App.ScreenHeight * 35) / 100;
                txttitledesctxt.WidthRequest = App.ScreenWidth;
                pkrLocation.WidthRequest = App.ScreenWidth;

                session_Main_Local_DB sessionData = new session_Main_Local_DB();
                List<session_main_Local> rooms = new List<session_main_Local>();
                rooms = sessionData.selectDistinctRoom();
                this.pkrLocation.Items.Clear();
                // Index 0 is a "Select" placeholder, which the send handler treats as no room
                // chosen.
                this.pkrLocation.Items.Add("Select");
                var picklist = rooms.ToList();
                if (picklist != null && picklist.Count > 0)
                {
                    foreach (var pick in picklist)
                    {
                        // Empty or null room names are skipped so the picker shows no blank
                        // entries.
                        if (pick.room != "" && pick.room != null)
                        {
                            this.pkrLocation.Items.Add(pick.room);
                        }
                    }
                    // The room passed in is preselected when it is among the loaded rooms,
                    // otherwise the placeholder is. When no rooms load, no index is set, so
                    // SelectedItem stays null and sending shows the warning.
                    if (pkrLocation.Items.Contains(Room))
                    {
                        var index = pkrLocation.Items.IndexOf(Room);
                        pkrLocation.SelectedIndex = index;
                    }
                    else
                    {
                        var index = pkrLocation.Items.IndexOf("Select");
                        pkrLocation.SelectedIndex = index;
                    }


                }
            }
            catch (Exception ex)
            {
                // Errors while building the page are reported and the page stays shown.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            // Image and state change together, so the picture always matches the flag that is
            // sent.
            tapGestureCheckBox.Tapped += (sender, e) =>
            {
                if (chkEmergency.StyleId == "1")
                {
                    chkEmergency.Source = "lightbox_checkbox_deactive.png";
                    chkEmergency.StyleId = "0";
                }
                else
                {
                    chkEmergency.StyleId = "1";
                    chkEmergency.Source = "lightbox_checkbox.png";
                }

            };
        }


        private async void btnshareAndro_Clicked(object sender, EventArgs e)
        {
            // The handler proceeds only when AcquireTapLock returns true.
            if (this.AcquireTapLock())
            {

                // Whitespace-only text counts as empty, because the text is sent trimmed.
                if (pkrLocation.SelectedItem != null && pkrLocation.SelectedItem.ToString() != "Select" && !string.IsNullOrWhiteSpace(txttitledesctxt.Text))
                {
                    
                    IProgressDialog loader = null;
                    // What the user is told: changed below when the server accepts or refuses the
                    // message; otherwise it is kept as unsent for the upload queue.
                    string result = "Message saved, it will be sent when the server can be reached...";
                    try
                    {
                        // The loading dialog is disposed in the finally block on every path,
                        // including failures.
                        loader = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black);
                        var connection = CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection";

                        if (connection == "Connected")
                        {
                            try
                            {
                                // Being connected to a network is not enough: the host must also
                                // answer on port 80 within 5 seconds before the upload is tried.
                                var isReachable = await CrossConnectivity.Current.IsRemoteReachable("www.eventhost.example", port: 80, msTimeout: 5000);
                                if (isReachable)
                                {
                                    // The call is not awaited and returns the reply directly; the
                                    // trimmed text is sent together with the checkbox StyleId as
                                    // the emergency flag.
                                    AddToMySchedule reply = WebControl.sendcustommessagetostaff(App.EventID, pkrLocation.SelectedItem.ToString(), App.userInfo.userid, txttitledesctxt.Text.Trim(), Sessionid, chkEmergency.StyleId, "1", pkrLocation.SelectedItem.ToString());
                                    if (reply.result.error == "0")
                                    {
                                        // Accepted messages are stored with status 1, marking them
                                        // as sent.
                                        _databaseSendcustomemessage.Insert_Item(App.userInfo.userid, Sessionid, App.EventID, pkrLocation.SelectedItem.ToString(), txttitledesctxt.Text.Trim(), 1, chkEmergency.StyleId, "1", pkrLocation.SelectedItem.ToString());
                                        result = "Message sent successfully...";
                                    }
                                    else
                                    {
                                        // A rejection whose message contains "error" is not stored
                                        // at all. Any other rejection is kept with status 0 as
                                        // unsent. reply.result.message must be non-null here, or
                                        // the catch below stores the message as unsent.
                                        if (!reply.result.message.ToLower().Contains("error"))
                                        {
                                            _databaseSendcustomemessage.Insert_Item(App.userInfo.userid, Sessionid, App.EventID, pkrLocation.SelectedItem.ToString(), txttitledesctxt.Text.Trim(), 0, chkEmergency.StyleId, "1", pkrLocation.SelectedItem.ToString());
                                        }
                                        else
                                        {
                                            result = reply.result.message;
                                        }

                                    }
                                }
                                else
                                {
                                    // Host not reachable: the message is stored with status 0 as
                                    // unsent.
                                    _databaseSendcustomemessage.Insert_Item(App.userInfo.userid, Sessionid, App.EventID, pkrLocation.SelectedItem.ToString(), txttitledesctxt.Text.Trim(), 0, chkEmergency.StyleId, "1", pkrLocation.SelectedItem.ToString());
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any failure while checking the host or sending is reported, and
                                // the message falls back to being stored as unsent.
                                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                                _databaseSendcustomemessage.Insert_Item(App.userInfo.userid, Sessionid, App.EventID, pkrLocation.SelectedItem.ToString(), txttitledesctxt.Text.Trim(), 0, chkEmergency.StyleId, "1", pkrLocation.SelectedItem.ToString());

                            }
                        }
                        else
                        {
                            // No network at all: the message is stored as unsent without trying
                            // the host.
                            _databaseSendcustomemessage.Insert_Item(App.userInfo.userid, Sessionid, App.EventID, pkrLocation.SelectedItem.ToString(), txttitledesctxt.Text.Trim(), 0, chkEmergency.StyleId, "1", pkrLocation.SelectedItem.ToString());
                        }
                        // After the alert the page closes on every outcome of a valid send,
                        // returning the user to the previous page.
                        await DisplayAlert("", result, "OK");
                        await Navigation.PopAsync();
                    }
                    finally
                    {
                        if (loader != null)
                        {
                            loader?.Dispose();
                            loader = null;
                        }
                    }
                }
                else
                {
                    // Shown when the placeholder is chosen, no room is selected, or the text is
                    // empty or whitespace only.
                    await DisplayAlert("warning", "Location or Description is empty", "OK");
                }
            }
        }
    }
}
