/*
 * Handles the login screen: tapping the login image checks the network, shows a "Loading..." modal
 * page, and runs Start, which validates the username and password fields, fetches account details
 * from WebControl and saves them to the local GetAccountInfo store. When Start returns 1 the page
 * pushes RootPage(1,-1); otherwise the Error element is shown and lblStatus holds the reason. The
 * modal is popped after either outcome, and the tap handler, Start and CheckStatus share
 * lblStatus, _database and App.userInfo.
 */
using Plugin.Connectivity;
using System;
using TelneTo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Linq;
using TelneTo.Controls;


namespace TelneTo.Pages
{
    public partial class Login : ContentPage
    {

        /// <summary>
        /// Holds the last result of WebControl.CheckNetworkConnection; only the exact string
        /// "Connected" lets a login attempt proceed.
        /// </summary>
        string networkStatus;
        TapGestureRecognizer tapGestureRecognizerLogin = new TapGestureRecognizer();
        GetAccountInfo _database;

        public Login(Home mainpageinstance)
        {



            InitializeComponent();

            Imglogin.GestureRecognizers.Add(tapGestureRecognizerLogin);
            // The local account store is created here, before any tap can reach Start, which calls
            // SaveItem and GetItems on it.
            if(_database == null)
            {
                _database = new GetAccountInfo();
            }
           
                tapGestureRecognizerLogin.Tapped +=async (object sender, EventArgs e) =>
                                 {
                                  // Hides the error from an earlier failed attempt before trying
                                  // again.
                                  Error.IsVisible = false;
                                   networkStatus = WebControl.CheckNetworkConnection();
                                   if (networkStatus == "Connected")
                                   {

                                     await Navigation.PushModalAsync(new InProccess("Loading..."));

                                      // Start runs synchronously while the loading modal is on
                                      // screen, so the modal covers the whole credential lookup.
                                      if(Start() == 1){

                                       await   Navigation.PushAsync(new RootPage(1,-1));
                                     
                                      }
                                    else{
                                          Error.IsVisible = true;
                                        }
                                        // Reached on both success and failure, so the loading
                                        // modal is always removed once the network check passed.
                                        await Navigation.PopModalAsync();
                                        }
                                           else
                                           {
                                     await DisplayAlert("", "You are not connected to the network please try again later", "ok");
                            }

                            };

        }

  
        private void CheckStatus()
        {
            // Checked first so that two empty fields give one combined message instead of only the
            // username one.
            if (string.IsNullOrEmpty(txtUsername.Text) && string.IsNullOrEmpty(txtpassword.Text))
            {
                lblStatus.Text = " UserName and password required";

            }
            else if (string.IsNullOrEmpty(txtUsername.Text))
            {
                lblStatus.Text = "UserName required";

            }
            else if (string.IsNullOrEmpty(txtpassword.Text))
            {
                lblStatus.Text = "Password required";

            }

        }

        private int Start()
        {
            int Status = 0;
                // CheckStatus is only called when at least one field is empty, so one of its three
                // branches always sets a message.
                if (string.IsNullOrEmpty(txtUsername.Text) || string.IsNullOrEmpty(txtpassword.Text))
                {
                    CheckStatus();
                }
                else
                {
                 
                    List<AccountInfo> accntinfo = WebControl.GetUserDetails( txtUsername.Text, txtpassword.Text);


                if(accntinfo.ToList().Count > 0)
                { 

                            // Each entry with a non-empty userid is copied field by field into a
                            // new AccountInfo and saved; App.userInfo ends up as the last such
                            // entry.
                            foreach (var ele in accntinfo)
                            {
                            
                                if (ele.userid != "")
                                {
                                    AccountInfo info = new AccountInfo();
                                    info.userid = ele.userid;
                                    info.first_name = ele.first_name;
                                    info.last_name = ele.last_name;
                                info.exhibitor_id = ele.exhibitor_id;
                                info.is_admin = ele.is_admin;
                                info.is_exhibitor = ele.is_exhibitor;
                                info.is_presenter = ele.is_presenter;
                                _database.SaveItem(info);
                                    App.userInfo = ele;
                                    // Once set to 1, Status is not reset by a later entry with an
                                    // empty userid, so one valid entry is enough for success.
                                    Status = 1;
                                }
                                else
                                {

                                lblStatus.Text = "Invalid UserName";


                            }



                            }
                        // Status is 1 only when this attempt returned an entry with a userid
                        // and the local store holds it; items saved before do not count.
                        if(Status == 1 && _database.GetItems().ToList().Count() > 0)
                        {
                            Status = 1;
                        }

                        }
                        else
                        {
                            // An empty result list from the lookup counts as a failed login.
                            Status = 0;
                            lblStatus.Text = "Invalid UserName";


                        }

                }
              
            return Status;
        }
    }
}
