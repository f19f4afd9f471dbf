/*
 * Shows one of three contact lists on one page, picked by the int given to the constructor: 1
 * lists the presenter's contacts, 2 lists the user's saved exhibitors, and any other value lists
 * contacts for the resolved exhibitor id. The constructor stores that mode, resolves the exhibitor
 * id, styles the page and does the first load from the local database classes. OnAppearing reloads
 * modes 2 and 0. An app-wide static event for each mode lets other pages trigger a reload through
 * the matching handler; that handler is attached in the constructor and OnAppearing and detached
 * in OnDisappearing. In exhibitor mode the refresh button uploads unsynced local contacts,
 * downloads the server copy and redraws the list, and tapping a row opens a detail or comment
 * page.
 */
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTo.Pages
{
    public partial class Viewcontact : ContentPage, ITapLock
    {
        /// <summary>
        /// Tap guard shared by every Viewcontact instance because it is static: 0 means free and 1
        /// means a tap is being handled. listviewContacts_ItemTapped sets it on entry and clears it
        /// at its end, so a tap that arrives while it is 1 is dropped.
        /// </summary>
        private static int Singleclick;

        /// <summary>
        /// Exhibitor id resolved once in the constructor, from the user info or else from
        /// tbl_Org_user. The exhibitor-mode loads in OnAppearing and updatingExhibitoprcontact read
        /// it, and so does the list redraw after a refresh.
        /// </summary>
        string exhibitorid = "";
        /// <summary>
        /// Page mode copied from the constructor argument. It decides which app event is attached,
        /// which list is loaded and what a row tap opens.
        /// </summary>
        int value;
        /// <summary>
        /// Property required by the ITapLock interface; AcquireTapLock is called on this page when
        /// a row is tapped.
        /// </summary>
        public TapLockVars TapLockVars { get; set; }
        /// <summary>
        /// Attaches the mode's handler, then requeries the local database for modes 2 and 0. Mode 1
        /// keeps the list built by the constructor or by its event handler. On the first appearance
        /// this repeats the constructor's load.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The mode's event handler is added again after OnDisappearing removed it; removed
            // first, so a page that never went away keeps a single handler.
            if (value == 1) { App.Updatepresenterviewcontact -= updatingpresentercontact; App.Updatepresenterviewcontact += updatingpresentercontact; }
            else if (value == 2) { App.UpdateMyExhibitor -= updatingMyExhibitor; App.UpdateMyExhibitor += updatingMyExhibitor; }
            else { App.UpdateExhibitorviewcontact -= updatingExhibitoprcontact; App.UpdateExhibitorviewcontact += updatingExhibitoprcontact; }
            // My Exhibitors rows are keyed by the current event and user, so each appearance shows
            // what other pages have saved since.
            if (value == 2)
            {
                Myexhibitordata_Local_DB myExhibitors = new Myexhibitordata_Local_DB();

                // Rows are read only when the count is above zero. Otherwise the list is hidden,
                // collapsed to height 0, and lblnocontact is shown.
                if (myExhibitors.GetCountById(App.EventID, App.userInfo.userid) > 0)
                {
                    listviewContacts.ItemsSource = null;
                    listviewContacts.ItemsSource = new ObservableCollection<TelneTo.Models.exhibitors_sponsors_manster_Local>(myExhibitors.GetData(App.userInfo.userid, App.EventID));
                    // The list takes 80 percent of the screen height; for example, a ScreenHeight
                    // of 800 gives a HeightRequest of 640.
                    listviewContacts.HeightRequest = App.ScreenHeight * 80 / 100;
                    listviewContacts.IsVisible = true;
                    lblnocontact.IsVisible = false;
                }
                else
                {
                    listviewContacts.IsVisible = false;
                    listviewContacts.HeightRequest = 0;
                    lblnocontact.IsVisible = true;

                }


            }

            // Exhibitor contacts are reloaded here only when value is exactly 0, and btnRefresh is
            // made visible again each time.
            if (value == 0)
            {
                btnRefresh.IsVisible = true;

                ExhibitorsContactData conatacts = new ExhibitorsContactData();
                ShareMyInfoData share = new ShareMyInfoData();

                try
                {
                    // The list is read when either the contact table or the shared-info table has
                    // a count for this exhibitor, but rows come only from the contact table. For
                    // example, 0 contacts and 2 shared records pass this test; if GetData then
                    // yields no rows, the inner Count check shows the empty label.
                    if (conatacts.GetCount(exhibitorid) > 0 || share.GetCountByExhibitorID(exhibitorid) > 0)
                    {
                        // Rows are filtered by both the exhibitor id and App.EventID, while the
                        // counts above use the exhibitor id alone.
                        ObservableCollection<TelneTo.Models.ExhibitorsContact> data = new ObservableCollection<TelneTo.Models.ExhibitorsContact>(conatacts.GetData(exhibitorid, App.EventID));

                        if (data.Count > 0)
                        {
                            listviewContacts.ItemsSource = null;
                            listviewContacts.ItemsSource = data.ToList();
                            listviewContacts.HeightRequest = App.ScreenHeight * 80 / 100;
                            listviewContacts.IsVisible = true;
                            lblnocontact.IsVisible = false;
                        }
                        else
                        {
                            listviewContacts.IsVisible = false;
                            listviewContacts.HeightRequest = 0;
                            lblnocontact.IsVisible = true;
                        }
                    


                    }
                    else
                    {
                        listviewContacts.IsVisible = false;
                        listviewContacts.HeightRequest = 0;
                        lblnocontact.IsVisible = true;

                    }
                }
                catch (Exception ex)
                {

                    // A database failure here is reported to App Center, and the list keeps
                    // whatever state it had before.
                    Crashes.TrackError(ex);

                }


            }


        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The app-wide events would otherwise keep this page alive after it is gone.
            if (value == 1) App.Updatepresenterviewcontact -= updatingpresentercontact;
            else if (value == 2) App.UpdateMyExhibitor -= updatingMyExhibitor;
            else App.UpdateExhibitorviewcontact -= updatingExhibitoprcontact;
        }

        /// <summary>
        /// Sets up the page for the mode in Ispreenter and does the first list load, so rows are in
        /// place before the page is first shown. Every access to a named control comes after
        /// InitializeComponent, which creates those controls.
        /// </summary>
        public Viewcontact(int Ispreenter)
        {
            // Subscribes to the app-wide static event of this page's mode, so other pages can ask
            // this one to reload its own list. The handlers touch this page's controls; the
            // handler is removed while the page is not shown.
            if (Ispreenter == 1) App.Updatepresenterviewcontact += updatingpresentercontact;
            else if (Ispreenter == 2) App.UpdateMyExhibitor += updatingMyExhibitor;
            else App.UpdateExhibitorviewcontact += updatingExhibitoprcontact;

            this.value = Ispreenter;
            ThemeData themeObj = new ThemeData();

            string path = "";
            path = themeObj.GetOtherLogoImage();

            // The event subscription and theme lookup above touch no controls, so they can run
            // before the XAML controls exist.
            InitializeComponent();
            lblnote.IsVisible = false;
            lblnote1.IsVisible = false;
            lblnote2.IsVisible = false;
            stknotes.Padding = new Thickness(10, 0, 10, 0);
            // All three notes start hidden and only the mode's note is shown. Modes 1 and other
            // share the title "Shared Contacts" but set different App.PageName values.
            if (Ispreenter == 1)
            {
                App.PageName = "Viewcontact_presenter";
                Titile.Text = "Shared Contacts";
                lblnote1.IsVisible = true;
            }
            else if (Ispreenter == 2)
            {
                App.PageName = "MyExhibitor";
                Titile.Text = "My Exhibitors";
                lblnote2.IsVisible = true;
            }
            else
            {
                App.PageName = "SharedContact";
                Titile.Text = "Shared Contacts";
                lblnote.IsVisible = true;
            }
            NavigationPage.SetTitleIcon(this, path);

            string bgcolor = "";
            bgcolor = themeObj.GetBackgroud_Color();
            // An empty theme colour falls back to a fixed hex colour for the title frame.
            if (string.IsNullOrEmpty(bgcolor))
            {
                FrmTitleLable.BackgroundColor = Color.FromHex("#003336");
            }
            else
            {
                FrmTitleLable.BackgroundColor = Color.FromHex(bgcolor);
            }

            // A user exhibitor id that is null, empty or "0" counts as absent, and the id is then
            // taken from tbl_Org_user.getexhibitorid(). For example, "0" goes to the fallback,
            // while "17" is used as it is.
            if ((!string.IsNullOrEmpty(App.userInfo.exhibitor_id)) && App.userInfo.exhibitor_id != "0" && App.userInfo.exhibitor_id != "")
            {
                exhibitorid = App.userInfo.exhibitor_id;

            }
            else
            {
                tbl_Org_user objUser = new tbl_Org_user();
                exhibitorid = objUser.getexhibitorid();

            }
            FrmTitleLable.WidthRequest = App.ScreenWidth;
            // The title frame spans the full screen width and 5 percent of its height; for
            // example, 40 for a ScreenHeight of 800.
            FrmTitleLable.HeightRequest = App.ScreenHeight * 5 / 100;
            FrmTitleLable.Margin = new Thickness(2, 0, 2, 0);
            frmMain.Margin = new Thickness(10, 0, 10, 10);
            PresenterconatctsData conatacts = new PresenterconatctsData();
            ExhibitorsContactData contData = new ExhibitorsContactData();
            ShareMyInfoData share = new ShareMyInfoData();
            Myexhibitordata_Local_DB myExhibitors = new Myexhibitordata_Local_DB();
            stkUpper.HeightRequest = App.ScreenHeight * 80 / 100;
            // The empty label starts hidden, so it shows only if one of the branches below finds
            // no rows.
            lblnocontact.IsVisible = false;
            if (Ispreenter == 1)
            {
                // Presenter contacts are keyed by App.userInfo.presenter_id alone, without the
                // event id that the other modes pass.
                if (conatacts.GetCount(App.userInfo.presenter_id) > 0)
                {
                    ObservableCollection<TelneTo.Models.Presenterconatcts> data = new ObservableCollection<TelneTo.Models.Presenterconatcts>(conatacts.GetData(App.userInfo.presenter_id));
                    if (data.Count > 0)
                    {

                        listviewContacts.ItemsSource = null;
                        listviewContacts.ItemsSource = data.ToList();
                        listviewContacts.HeightRequest = App.ScreenHeight * 80 / 100;
                    }
                    else
                    {
                        listviewContacts.IsVisible = false;
                        listviewContacts.HeightRequest = 0;
                        lblnocontact.IsVisible = true;

                    }
                }
                else
                {
                    listviewContacts.IsVisible = false;
                    listviewContacts.HeightRequest = 0;
                    lblnocontact.IsVisible = true;

                }
            }
            else if (Ispreenter == 2) //My Exhibitor
            {
                if (myExhibitors.GetCountById(App.EventID, App.userInfo.userid) > 0)
                {
                    ObservableCollection<TelneTo.Models.exhibitors_sponsors_manster_Local> data = new ObservableCollection<TelneTo.Models.exhibitors_sponsors_manster_Local>(myExhibitors.GetData(App.userInfo.userid, App.EventID));
                    if (data.Count > 0)
                    {

                        listviewContacts.ItemsSource = null;
                        listviewContacts.ItemsSource = data.ToList();
                        listviewContacts.HeightRequest = App.ScreenHeight * 80 / 100;
                    }
                    else
                    {
                        listviewContacts.IsVisible = false;
                        listviewContacts.HeightRequest = 0;
                        lblnocontact.IsVisible = true;

                    }
                }
                else
                {
                    listviewContacts.IsVisible = false;
                    listviewContacts.HeightRequest = 0;
                    lblnocontact.IsVisible = true;

                }
            }
            else
            {
                // Only the exhibitor-mode load is wrapped in try, and only this mode shows
                // btnRefresh.
                try
                {
                    btnRefresh.IsVisible = true;
                    if (contData.GetCount(exhibitorid) > 0 || share.GetCountByExhibitorID(exhibitorid) > 0)
                    {
                        ObservableCollection<TelneTo.Models.ExhibitorsContact> data = new ObservableCollection<TelneTo.Models.ExhibitorsContact>(contData.GetData(exhibitorid, App.EventID));
                        if (data.Count > 0)
                        {

                            listviewContacts.ItemsSource = null;
                            listviewContacts.ItemsSource = data.ToList();
                            listviewContacts.HeightRequest = App.ScreenHeight * 80 / 100;
                        }
                        else
                        {
                            listviewContacts.IsVisible = false;
                            listviewContacts.HeightRequest = 0;
                            lblnocontact.IsVisible = true;

                        }
                    }
                    else
                    {
                        listviewContacts.IsVisible = false;
                        listviewContacts.HeightRequest = 0;
                        lblnocontact.IsVisible = true;

                    }
                }
                catch (Exception ex)
                {

                    Crashes.TrackError(ex);

                }
            }
        }
        
        /// <summary>
        /// Refresh for exhibitor mode, in three stages. It pushes each local contact not yet
        /// synced, then downloads the exhibitor's contacts. Only if that download reports rows and
        /// a timestamp does it replace the local rows and redraw the list. The loading dialog stays
        /// up for the whole sync.
        /// </summary>
        async void Handle_Clicked(object sender, System.EventArgs e)
        {
            // The ternary and string comparison amount to checking IsConnected. Without a
            // connection, only the alert is shown and nothing is sent.
            if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected")
            {
                using (var dlg = UserDialogs.Instance.Loading("Please Wait..", null, null, true, MaskType.Gradient))
                    try
                    {
                        // Being connected is not enough: the event server host must also answer.
                        // Otherwise the poor-signal warning is shown and no upload or download
                        // runs.
                        if (await Plugin.Connectivity.CrossConnectivity.Current.IsRemoteReachable("www.event-server.example"))
                        {
                            ExhibitorsContactData conatacts = new ExhibitorsContactData();
                            Dummy_ExhibitorsContactData stagedContacts = new Dummy_ExhibitorsContactData();
                            //TAKE ONLY NOT SYNCHED DATA
                            List<TelneTo.Models.ExhibitorsContact> exhibitorscontacts = conatacts.GetDataNotSynched().ToList();

                            // With nothing unsynced, the upload loop is skipped and the download
                            // still runs.
                            if (exhibitorscontacts != null && exhibitorscontacts.Count > 0)
                            {

                                foreach (var contact in exhibitorscontacts)
                                {

                                    // A contact whose id is empty or "0" is treated as new: it is
                                    // sent with id "0" and, on success, marked synced by local_id
                                    // with the server's id. A contact that already has an id is
                                    // sent with that id and marked synced by the returned id. A
                                    // failed upload leaves its row unmarked and does not stop the
                                    // loop.
                                    if (string.IsNullOrEmpty(contact.id) || contact.id == "0")
                                    {
                                        TelneTo.Models.shareexhibitorwithserver shareexhibitorwithserver;

                                        shareexhibitorwithserver = WebControl.shareMyinfowebWithExhibitor(contact.Eventid, contact.Exhibitorid.ToString(), contact.user_id, contact.comment, "0", contact.created_at, contact.staff_name);
                                        // Success needs a non-null response, a result of "true"
                                        // and a non-empty returned id; anything else leaves the
                                        // row unchanged.
                                        if (shareexhibitorwithserver != null && shareexhibitorwithserver.return_OrgID.result == "true" && !string.IsNullOrEmpty(shareexhibitorwithserver.return_OrgID.id))
                                        {
                                            conatacts.updateRecordIsSynched(shareexhibitorwithserver.return_OrgID.id, contact.local_id, contact.staff_name);


                                        }
                                    }
                                    else
                                    {
                                        TelneTo.Models.shareexhibitorwithserver shareexhibitorwithserver;

                                        shareexhibitorwithserver = WebControl.shareMyinfowebWithExhibitor(contact.Eventid, contact.Exhibitorid.ToString(), contact.user_id, contact.comment, contact.id, contact.created_at, contact.staff_name);
                                        if (shareexhibitorwithserver != null && shareexhibitorwithserver.return_OrgID.result == "true" && !string.IsNullOrEmpty(shareexhibitorwithserver.return_OrgID.id))
                                        {
                                            conatacts.updaterecordandsetsynched(shareexhibitorwithserver.return_OrgID.id);

                                        }
                                    }


                                }


                            }

                            // Count holds the download result and stays 0 when no download is
                            // attempted.
                            int Count = 0;
                            SyncTableForDownload syncTableForDownload = new SyncTableForDownload();
                            string exhibitoridexport = "";

                            // Same fallback as the constructor: an id that is null, empty or "0"
                            // is replaced by tbl_Org_user.getexhibitorid(). The id is resolved
                            // again here rather than read from exhibitorid.
                            if ((!string.IsNullOrEmpty(App.userInfo.exhibitor_id)) && App.userInfo.exhibitor_id.ToString() != "0")
                            {
                                exhibitoridexport = App.userInfo.exhibitor_id.ToString();

                            }
                            else
                            {
                                tbl_Org_user objUser = new tbl_Org_user();
                                exhibitoridexport = objUser.getexhibitorid();

                            }
                            // With no event id or no exhibitor id, the download is skipped and no
                            // message is shown.
                            if (!string.IsNullOrEmpty(App.EventID) && !string.IsNullOrEmpty(exhibitoridexport))
                            {
                                // Count and the timestamp gate the replacement below. For example,
                                // a Count of 5 with a timestamp replaces the rows, while a Count
                                // of 0 shows the warning even when a timestamp came back.
                                Count = await WebControl.Download_ExhibitorViewContact(App.EventID, exhibitoridexport);
                                string ServerActualTimeStamp = await WebControl.DownloadServerDatestamp();

                                // Local rows are replaced only when the download succeeded and
                                // a server timestamp came back. A failed download leaves the
                                // current list untouched and says so.
                                if (Count != 0 && !string.IsNullOrEmpty(ServerActualTimeStamp))
                                {
                                    // The exhibitor's local rows are deleted before
                                    // Move_Exhibitorconatcts_Data runs, and the stagedContacts
                                    // table is cleared only after the move. The timestamp for
                                    // "ExhibitorViewContact" is recorded last, after those steps.
                                    conatacts.DeleteItem(exhibitoridexport);
                                    conatacts.Move_Exhibitorconatcts_Data();
                                
                                    stagedContacts.DeleteItem();
                                    syncTableForDownload.UpdateDataToSync("ExhibitorViewContact", ServerActualTimeStamp.ToString());

                                    // The redraw reads with the exhibitorid field and App.EventID,
                                    // not with exhibitoridexport.
                                    ObservableCollection<TelneTo.Models.ExhibitorsContact> data = new ObservableCollection<TelneTo.Models.ExhibitorsContact>(conatacts.GetData(exhibitorid, App.EventID));
                                    if (data.Count > 0)
                                    {

                                        listviewContacts.ItemsSource = null;
                                        listviewContacts.ItemsSource = data.ToList();
                                        listviewContacts.HeightRequest = App.ScreenHeight * 80 / 100;
                                        listviewContacts.IsVisible = true;
                                        lblnocontact.IsVisible = false;
                                    }
                                    else
                                    {
                                        listviewContacts.IsVisible = false;
                                        listviewContacts.HeightRequest = 0;
                                        lblnocontact.IsVisible = true;

                                    }

                                }
                                else
                                {
                                    await DisplayAlert("Warning", "Contacts could not be synced. Please try again after some time", "OK");
                                }
                            }
                        }
                        else
                        {
                            await DisplayAlert("Warning", "Server is not reachable due to poor signal strength. Please try again after some time", "OK");

                        }
                    }
                    catch (Exception ex)
                    {
                        // Any sync failure is reported and the user told. The loading dialog is
                        // still disposed by the using block.
                        Crashes.TrackError(ex);
                        await DisplayAlert("Warning", "Contacts could not be synced. Please try again after some time", "OK");
                    }




            }
            else
            {
                // This alert is used only when the device has no connection at all, and it has an
                // empty title.
                await DisplayAlert("", "You are not connected to the network please try again later", "ok");
            }


        }

        /// <summary>
        /// Event handler for presenter contacts. It shows the list again when rows exist; with none
        /// it only changes the height and the label.
        /// </summary>
        void updatingpresentercontact(Object sender, EventArgs e)
        {
            try
            {

                PresenterconatctsData conatacts = new PresenterconatctsData();
                if (conatacts.GetCount(App.userInfo.presenter_id) > 0)
                {
                    ObservableCollection<TelneTo.Models.Presenterconatcts> data = new ObservableCollection<TelneTo.Models.Presenterconatcts>(conatacts.GetData(App.userInfo.presenter_id));
                    if (data.Count > 0)
                    {


                        listviewContacts.ItemsSource = data.ToList();
                        listviewContacts.HeightRequest = App.ScreenHeight * 80 / 100;
                        listviewContacts.IsVisible = true;
                        lblnocontact.IsVisible = false;

                    }
                    else
                    {

                        listviewContacts.HeightRequest = 0;
                        lblnocontact.IsVisible = true;

                    }
                }
                else
                {
                    listviewContacts.HeightRequest = 0;
                    lblnocontact.IsVisible = true;

                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Handler raised through App.UpdateExhibitorviewcontact, using the same count test as the
        /// exhibitor load. Its empty branches collapse the list to height 0 and show the label
        /// without setting IsVisible to false; when rows come back, IsVisible is set to true again.
        /// </summary>
        void updatingExhibitoprcontact(Object sender, EventArgs e)
        {
            ExhibitorsContactData conatacts = new ExhibitorsContactData();
            ShareMyInfoData share = new ShareMyInfoData();

            if (conatacts.GetCount(exhibitorid) > 0 || share.GetCountByExhibitorID(exhibitorid) > 0)

            {
                ObservableCollection<TelneTo.Models.ExhibitorsContact> data = new ObservableCollection<TelneTo.Models.ExhibitorsContact>(conatacts.GetData(exhibitorid, App.EventID));
                if (data.Count > 0)
                {


                    listviewContacts.ItemsSource = data.ToList();
                    listviewContacts.HeightRequest = App.ScreenHeight * 80 / 100;
                    listviewContacts.IsVisible = true;
                    lblnocontact.IsVisible = false;

                }
                else
                {
                    listviewContacts.HeightRequest = 0;
                    lblnocontact.IsVisible = true;

                }
            }
            else
            {
                listviewContacts.HeightRequest = 0;
                lblnocontact.IsVisible = true;
            }
        }

        /// <summary>
        /// Handler raised through App.UpdateMyExhibitor. It reloads the exhibitors for
        /// App.userInfo.userid and App.EventID, with the same height-only empty handling as the
        /// other handlers.
        /// </summary>
        void updatingMyExhibitor(Object sender, EventArgs e)
        {
            Myexhibitordata_Local_DB myExhibitors = new Myexhibitordata_Local_DB();

            if (myExhibitors.GetCountById(App.EventID, App.userInfo.userid) > 0)
            {
                ObservableCollection<TelneTo.Models.exhibitors_sponsors_manster_Local> data = new ObservableCollection<TelneTo.Models.exhibitors_sponsors_manster_Local>(myExhibitors.GetData(App.userInfo.userid, App.EventID));
                if (data.Count > 0)
                {


                    listviewContacts.ItemsSource = data.ToList();
                    listviewContacts.HeightRequest = App.ScreenHeight * 80 / 100;
                    listviewContacts.IsVisible = true;
                    lblnocontact.IsVisible = false;

                }
                else
                {
                    listviewContacts.HeightRequest = 0;
                    lblnocontact.IsVisible = true;

                }
            }
            else
            {
                listviewContacts.HeightRequest = 0;
                lblnocontact.IsVisible = true;
            }

        }
        /// <summary>
        /// A tap opens a page in mode 2 and in modes other than 1. In mode 1 neither branch runs,
        /// and the tap only resets the guard. Each branch shows a loading dialog and disposes it in
        /// finally, so the dialog closes even if the lookup or navigation throws.
        /// </summary>
        void listviewContacts_ItemTapped(System.Object sender, ItemTappedEventArgs e)
        {
            // While another tap holds the static guard, this one is ignored. The guard is released
            // only at the end of the method.
            if (Singleclick != 0) { return; } else { Singleclick = 1; }

            if (value == 2) // for My Exhibitor
            {
                exhibitors_sponsors_manster_Local_Db data = new exhibitors_sponsors_manster_Local_Db();
                var selectedItem = (TelneTo.Models.exhibitors_sponsors_manster_Local)e.Item;
                var dlg = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black);

                    try
                    {
                        // Navigation needs AcquireTapLock to succeed and a non-empty name;
                        // otherwise the dialog closes and nothing opens.
                        if (this.AcquireTapLock() && (!string.IsNullOrEmpty(selectedItem.name)))
                        {
                            // The full exhibitor record is looked up by name and the first match
                            // is taken; with no match, FirstOrDefault yields null.
                            TelneTo.Models.exhibitors_sponsors_manster_Local datalocal = data.GetAllExhibitors(selectedItem.name).FirstOrDefault();

                            Title = "";
                            Exhibitor_Details detail = new Exhibitor_Details(datalocal);


                            // PushAsync is not awaited, so the dialog is disposed and the guard
                            // reset while the push may still be running. Clearing SelectedItem
                            // removes the row highlight.
                            Navigation.PushAsync(detail);
                            ((ListView)sender).SelectedItem = null;
                        }
                    }
                    finally
                    {
                        if (dlg != null)
                            dlg.Dispose();
                    }
            }

            if (value != 2 && value != 1)
            {
                ExhibitorsContactData cd = new ExhibitorsContactData();
                TelneTo.Models.ExhibitorsContact contact = (TelneTo.Models.ExhibitorsContact)e.Item;
                var dlg = UserDialogs.Instance.Loading("Please wait....", null, null, true, MaskType.Black);
                    try
                    {
                        // The comment page opens only when the tap lock is acquired and the
                        // contact has a booth value.
                        if (this.AcquireTapLock() && (!string.IsNullOrEmpty(contact.booths)))
                        {

                            string comment = "";
                            // A null comment or name becomes "" before reaching QrCodeCommentPage,
                            // and the contact's name is passed as the staff argument.
                            if (contact.comment != null)
                            {
                                comment = contact.comment;
                            }
                            string staff = "";
                            if (contact.name != null)
                            {
                                staff = contact.name;
                            }
                            Title = "";
                            QrCodeCommentPage qrPage;
                            // The contact's id and local_id go with the booth, staff and comment.
                            qrPage = new QrCodeCommentPage(contact.booths, staff, comment, contact.id, contact.local_id);
                            Navigation.PushAsync(qrPage);
                            ((ListView)sender).SelectedItem = null;
                        }
                    }
                    finally
                    {
                        if (dlg != null)
                            dlg.Dispose();
                    }
            }
            // The guard is cleared after either branch, and also when neither branch ran.
            Singleclick = 0;
        }

    }

}
