/*
 * Shows the first login screen, with one button that opens the main login page and another that
 * opens the exhibitor login page. The main login button first downloads theme data when none is
 * stored locally. On construction the page creates its local and dummy database helpers, sets
 * App.PageName and starts logo downloads without awaiting them. Each static download method
 * fetches an image through a shared static HttpClient, writes it under the app's local storage,
 * records the file in ThemeData and publishes its path through App. Exceptions in the click
 * handlers and downloads are sent to App Center Crashes and are never shown to the user.
 */
using System;
using Microsoft.AppCenter.Crashes;
using PCLStorage;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace TelneTo.Pages
{
    public partial class Login_Before : ContentPage, ITapLock
    {

        /// <summary>
        /// Shared by DownloadLogo and DownloadLogoForOther. Each creates it with a
        /// NativeMessageHandler when it is null and sets it back to null when done, so every
        /// download after a finished one builds a new client.
        /// </summary>
        private static System.Net.Http.HttpClient httpclientStatic = null;



        /// <summary>
        /// Evaluated once, when the type initializes. Both download methods create their logo
        /// folders directly beneath it.
        /// </summary>
        private static IFolder rootFolder = FileSystem.Current.LocalStorage;

        private static int Singleclick = 0;


        private ExhibitorsContactData _databseExhibitorviewcontact;
        Dummy_ExhibitorsContactData _databse_Exhibitorviewcontact_Dummy;

        FilterData _Database_Filterdata;
        Dummy_FilterData _Database_Filterdata_Dummy;

        // Databases
        session_topics_master_Local_DB _Database_Topic;                 // save Topics of Sessions
        Dummy_session_topics_master_DB _Database_Topic_Dummy;           // save Topics of Sessions

        session_type_master_Local_DB _Database_type;
        session_audience_master_Local_DB _Database_audience;

        presenter_session_relativ_DB _Database_P_S_relative;            // Save relationship between Session and Presenters

        session_theme_master_Local_DB _Database_theme;

        session_Main_Local_DB _Database_sessionMain;

        exhibitors_sponsors_manster_Local_Db _Database_Exhibitor_sponsors;      // Save Exhibitor Details

        presenter_main_Local_Db _Database_PresenterMain;                        // save Prenseter main Table

        materials_handouts_master_Local_DB _Database_Material;


        master_notification_DB _Database_Notification;                 // save notification

        SyncTableForDownload _databaseSync;                            // to save the sync date

        Dummy_session_type_master_Db _Database_type_Dummy;
        Dummy_session_audience_master_DB _Database_audience_Dummy;
        Dummy_presenter_session_relativ_DB _Database_P_S_relative_Dummy;
        Dummy_session_theme_master_DB _Database_theme_Dummy;
        Dummy_session_Main_DB _Database_sessionMain_Dummy;
        Dummy_exhibitors_sponsors_manster_Db _Database_Exhibitor_sponsors_Dummy;
        Dummy_presenter_main_Db _Database_PresenterMain_Dummy;
        Dummy_materials_handouts_master_DB _Database_Material_Dummy;
        Dummymaster_notification _Database_Notification_Dummy;

        public TapLockVars TapLockVars { get; set; }
        /// <summary>
        /// The order matters here: the XAML elements btnlogin, btnQRlogin and FrmMain exist only
        /// after InitializeComponent, so the sizing lines at the end must stay after both
        /// InitializeComponent branches.
        /// </summary>
        public Login_Before()
        {



            this.BackgroundColor = Color.White;
            // create database class instance for all page using this class

            if (_Database_Notification_Dummy == null)
            {
                _Database_Notification_Dummy = new Dummymaster_notification();
            }


            if (_databseExhibitorviewcontact == null)
            {
                _databseExhibitorviewcontact = new ExhibitorsContactData();
            }

            if (_databse_Exhibitorviewcontact_Dummy == null)
            {
                _databse_Exhibitorviewcontact_Dummy = new Dummy_ExhibitorsContactData();
            }



            if (_Database_Notification == null)
            {
                _Database_Notification = new master_notification_DB();
            }


            if (_Database_theme_Dummy == null)
            {
                _Database_theme_Dummy = new Dummy_session_theme_master_DB();
            }

            if (_Database_audience_Dummy == null)
            {
                _Database_audience_Dummy = new Dummy_session_audience_master_DB();
            }

            if (_Database_type_Dummy == null)
            {
                _Database_type_Dummy = new Dummy_session_type_master_Db();
            }

            if (_Database_Filterdata_Dummy == null)
            {
                _Database_Filterdata_Dummy = new Dummy_FilterData();
            }

            if (_Database_Filterdata == null)
            {
                _Database_Filterdata = new FilterData();
            }

            if (_Database_Topic == null)
            {
                _Database_Topic = new session_topics_master_Local_DB();
            }

            if (_Database_type == null)
            {
                _Database_type = new session_type_master_Local_DB();
            }

            if (_Database_audience == null)
            {
                _Database_audience = new session_audience_master_Local_DB();
            }

            if (_Database_P_S_relative == null)
            {
                _Database_P_S_relative = new presenter_session_relativ_DB();
            }

            if (_Database_theme == null)
            {
                _Database_theme = new session_theme_master_Local_DB();
            }

            if (_Database_sessionMain == null)
            {
                _Database_sessionMain = new session_Main_Local_DB();
            }

            if (_Database_Exhibitor_sponsors == null)
            {
                _Database_Exhibitor_sponsors = new exhibitors_sponsors_manster_Local_Db();
            }

            if (_Database_PresenterMain == null)
            {
                _Database_PresenterMain = new presenter_main_Local_Db();
            }

            if (_Database_Material == null)
            {
                _Database_Material = new materials_handouts_master_Local_DB();
            }



            if (_Database_Topic_Dummy == null)
            {
                _Database_Topic_Dummy = new Dummy_session_topics_master_DB();
            }

            if (_Database_P_S_relative_Dummy == null)
            {
                _Database_P_S_relative_Dummy = new Dummy_presenter_session_relativ_DB();
            }

            if (_Database_theme_Dummy == null)
            {
                _Database_theme_Dummy = new Dummy_session_theme_master_DB();
            }

            if (_Database_sessionMain_Dummy == null)
            {
                _Database_sessionMain_Dummy = new Dummy_session_Main_DB();
            }

            if (_Database_Exhibitor_sponsors_Dummy == null)
            {
                _Database_Exhibitor_sponsors_Dummy = new Dummy_exhibitors_sponsors_manster_Db();
            }

            if (_Database_PresenterMain_Dummy == null)
            {
                _Database_PresenterMain_Dummy = new Dummy_presenter_main_Db();
            }

            if (_Database_Material_Dummy == null)
            {
                _Database_Material_Dummy = new Dummy_materials_handouts_master_DB();
            }

            App.PageName = "Login_Before";

            // The stored logo path is read before any download starts, so it reflects what earlier
            // runs saved rather than what this page is about to fetch.
            var thm = new ThemeData();
            var logoPath = thm.GetLOGOPAth();

            // Started on every construction, whatever the stored path, and runs until its first
            // await before the constructor continues.
            DownloadLogoForOther(this);

            // DownloadLogoForOther was started just above and is not awaited, so both downloads run
            // at once and share httpclientStatic; either method may reset it to null while the
            // other is still using it.
            if (logoPath == "")
            {
                // Runs only when GetLOGOPAth returns an empty string. Like the call above, it is
                // not awaited, so InitializeComponent runs as soon as it reaches its first await.
                DownloadLogo(this);
                InitializeComponent();
            }
            else
            {
                InitializeComponent();
            }


            NavigationPage.SetHasNavigationBar(this, false);

            // Each button gets half the screen width: with ScreenWidth 360, (360 * 50) / 100 gives
            // 180.
            btnlogin.WidthRequest = ((App.ScreenWidth * 50) / 100);
            btnQRlogin.WidthRequest = ((App.ScreenWidth * 50) / 100);

            // The frame fills the whole screen, with a 10-unit margin on every side.
            FrmMain.WidthRequest = App.ScreenWidth;
            FrmMain.HeightRequest = App.ScreenHeight;
            FrmMain.Margin = new Thickness(10, 10, 10, 10);
        }

        private async void btnlogin_Clicked(object sender, EventArgs e)
        {
            try
            {
                // When ThemeData.GetCount returns more than zero, the handler opens Login_Main
                // with no network checks. Otherwise the theme must be downloaded first, which
                // needs both a connection and a reachable server.
                if (new ThemeData().GetCount() > 0)
                {
                    await Navigation.PushAsync(new Login_Main());
                }
                else
                {
                    // check internet Connection 
                    if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected")
                    {
                        // check server Connection 
                        var status = await CrossConnectivity.Current.IsRemoteReachable("www.events-server.example", 80, 5000);
                        // IsRemoteReachable probes the host on port 80 and gives up after 5000 ms.
                        // A false result shows an alert and leaves the user on this page.
                        if (status)
                        {
                            // get dowbload 
                            await WebControl.Download_Theme_From_AppCs();


                            // Navigation happens only after Download_Theme_From_AppCs finishes. If
                            // that call throws, the catch below logs the error and the page stays
                            // put without an alert.
                            await Navigation.PushAsync(new Login_Main());
                        }
                        else
                        {
                            await DisplayAlert("warning", "Server is not reachable", "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("warning", "You Need Active internet connection", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                // Because the handler is async void, catching here keeps an exception from being
                // rethrown on the UI context. The failure is only recorded, and the user sees no
                // message.
                Crashes.TrackError(ex);
            }
        }

        private async void btnQRlogin_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new Exhibitor_loginPage());
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Fetches the logo from GetServerLOGOPAth, the same URL on every platform. It saves the
        /// image as LOGO.png in the BelrorexLogo folder, records it in ThemeData and sets
        /// App.LogoPathLocal.
        /// </summary>
        protected static async void DownloadLogo(Login_Before instance)
        {
            try
            {
                // The "Loading..." modal is pushed and popped at once, before any network work
                // begins.
                await instance.Navigation.PushModalAsync(new InProccess("Loading..."));
                await instance.Navigation.PopModalAsync();
                var themeData = new ThemeData();
                if (httpclientStatic == null)
                    httpclientStatic = new System.Net.Http.HttpClient(new ModernHttpClient.NativeMessageHandler());
                var uri = new Uri(themeData.GetServerLOGOPAth());

                var downloadfile = true;
                byte[] imgBytes = null;
                imgBytes = await httpclientStatic.GetByteArrayAsync(uri);

                if (downloadfile == true)
                {
                    const string folderName = "BelrorexLogo";

                    // OpenIfExists reuses the folder on later runs, and ReplaceExisting overwrites
                    // the previous LOGO.png instead of failing.
                    IFolder folder = await rootFolder.CreateFolderAsync(folderName,
                        CreationCollisionOption.OpenIfExists);
                    IFile file = await folder.CreateFileAsync("LOGO.png",
                        CreationCollisionOption.ReplaceExisting);

                    using (System.IO.Stream PCLStream = await file.OpenAsync(FileAccess.ReadAndWrite))
                    {
                        await PCLStream.WriteAsync(imgBytes, 0, imgBytes.Length);
                    }
                    // UpdateItemFile receives both the file name and its full path. The path is
                    // then published through App.LogoPathLocal.
                    themeData.UpdateItemFile(file.Name, file.Path);

                    App.LogoPathLocal = file.Path;
                }

                // Clearing the shared client means the next download, from either method, builds a
                // new one.
                httpclientStatic = null;
                uri = null;
                imgBytes = null;
                themeData = null;
                imgBytes = null;

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Fetches a platform-specific logo and saves it as LOGO_Orig.png in BelrorexLogoInner.
        /// Because this file and folder differ from those of DownloadLogo, both images can exist
        /// side by side.
        /// </summary>
        public static async void DownloadLogoForOther(Login_Before instance)
        {
            try
            {
                var themeData = new ThemeData();
                if (httpclientStatic == null)
                    httpclientStatic = new System.Net.Http.HttpClient(new ModernHttpClient.NativeMessageHandler());

                var pathOrig = "";
                // On a platform other than Android or iOS, pathOrig stays empty. The Uri
                // constructor below then throws a UriFormatException, the catch records it, and
                // nothing is saved.
                if (Device.OS == TargetPlatform.Android)
                {
                    pathOrig = themeData.GetServerLOGOPAth();
                }
                else if (Device.OS == TargetPlatform.iOS)
                {
                    pathOrig = themeData.GetServerLOGOPAthios();
                }

                var uriOrig = new Uri(pathOrig);

                var check = true;
                byte[] imgBytesOrig = null;

                imgBytesOrig = await httpclientStatic.GetByteArrayAsync(uriOrig);

                if (check == true)
                {
                    const string folderNameOrig = "BelrorexLogoInner";

                    IFolder folderOrig = await rootFolder.CreateFolderAsync(folderNameOrig, CreationCollisionOption.OpenIfExists);
                    IFile fileOrig = await folderOrig.CreateFileAsync("LOGO_Orig.png", CreationCollisionOption.ReplaceExisting);


                    using (System.IO.Stream PCLStreamOrig = await fileOrig.OpenAsync(FileAccess.ReadAndWrite))
                    {
                        await PCLStreamOrig.WriteAsync(imgBytesOrig, 0, imgBytesOrig.Length);
                    }

                    using (System.IO.Stream PCLStreamOrig = await fileOrig.OpenAsync(FileAccess.ReadAndWrite))
                    {
                        await PCLStreamOrig.WriteAsync(imgBytesOrig, 0, imgBytesOrig.Length);
                    }
                    // This call runs on iOS as well as Android. It receives only the path, whereas
                    // UpdateItemFile also receives the file name.
                    themeData.UpdateItemFileForandroid(fileOrig.Path);

                    // App.LogoPathOrig is set only after the file has been written, so it never
                    // points at a file that has not been written yet.
                    App.LogoPathOrig = fileOrig.Path;


                }

                // Resets the shared client exactly as DownloadLogo does when it finishes.
                httpclientStatic = null;
                uriOrig = null;
                imgBytesOrig = null;
                themeData = null;

                imgBytesOrig = null;

            }
            catch (Exception ex)
            {
                // Any failure, whether network, URI, folder or write, ends here. App.LogoPathOrig
                // then keeps whatever value it held before.
                Crashes.TrackError(ex);
            }
        }
    }
}
