/*
 * Keeps the app's local database in step with the event server in one pass. Manage starts
 * RefreshData, which checks the network, asks the server whether a full refresh is due, and then
 * runs each table's step in a fixed order. Most download steps fill a staging table. They then
 * either merge it by id into the live table (when a last-sync stamp exists and DoFullRefresh is 0)
 * or replace the live table with it, and store the server's current stamp afterwards. Upload steps
 * send rows queued offline and mark the ones the server took. Shared int flags and
 * IsActiveConnection gate the sections, and a page that is on screen is told through
 * MessagingCenter when its data changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using TelneTo.Models;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelneTo.Groups;
using TelneTo.Maps;
using Plugin.Connectivity;
using TelneTo.logic;

namespace TelneTo
{
	public partial class App : Application
	{
		/// <summary>
		/// Calling this again puts a new pass in startUpPass while an earlier pass may still be
		/// running; any section the earlier pass is still in is skipped by its busy flag.
		/// </summary>
		public void Manage()
		{
			// The Task's result is the pass itself, which OnAppOpened awaits before it starts the
			// download loop; the rest of the sync runs on as continuations after the constructor
			// returns.
			startUpPass = new Task<Task>(RefreshData);
			// Start queues the outer task on the current TaskScheduler. The outer task finishes
			// when RefreshData reaches its first incomplete await, not when the pass ends.
			startUpPass.Start();
		}

		/// <summary>
		/// One start-up pass: the downloads of every table and the upload of everything saved
		/// while offline. Each table's step is the method that UpdateDataToServer calls for it.
		/// </summary>
		private async Task RefreshData()
		{
			// Reachable stays false unless the probe completes and returns true, so a probe that
			// throws skips every sync step in this pass.
			var Reachable = false;
			// PS and SA receive the int results of the presenter-contact downloads below; a
			// nonzero value is treated as success.
			var PS = 0;
			var SA = 0;

			// Offline, the pass does nothing and queued rows wait in their tables for a later
			// pass.
			if (CrossConnectivity.Current.IsConnected == true)
			{
          // IsActiveConnection 0 means online; most steps below check it before they call the
          // server.
          IsActiveConnection = 0;
        try
        {

					Reachable = await CrossConnectivity.Current.IsRemoteReachable("www.eventhost.example");
				}
				catch (Exception ex)
				{
          // A failed probe sets the flag to 1 and leaves Reachable false, so this pass ends here;
          // the next connected pass sets the flag back to 0 at its start.
          IsActiveConnection = 1;
					Crashes.TrackError(ex);
				}


				if (Reachable == true)
				{
          #region Check if fullRefresh event begin today
          try
          {
            // The server is asked only while no full refresh is pending. Once DoFullRefresh is 1
            // it stays 1 until a pass reaches the end of the try block below.
            if (DoFullRefresh == 0)
            {
              var _databaseDatestamp = new DatestampforfullrefreshData();
              // With no stored stamp there is nothing to compare against, and DoFullRefresh keeps
              // its value.
              if (_databaseDatestamp.GetCount() > 0)
              {
                var prefDate = _databaseDatestamp.GetDate();
                if (!String.IsNullOrEmpty(prefDate))
                {
                  // The server's current stamp is fetched first so that it can replace the stored
                  // one once the check has answered.
                  var datestampResult = await WebControl.DownloadServerDatestamp();
                  if (!String.IsNullOrEmpty(datestampResult))
                  {
                    Datestamnp = datestampResult;
                  }
                  var dateChecked = prefDate;
                  // CheckForDataRefresh is a synchronous call with the stored stamp; the server's
                  // force_refresh text decides the mode.
                  var newChecked = WebControl.CheckForDataRefresh(dateChecked);
                  if (newChecked.result != null && !String.IsNullOrEmpty(newChecked.result.force_refresh))
                  {
                    // Only the exact text "false" keeps incremental mode; any other non-empty
                    // value, such as "true" or "False", requests a full refresh. A null result or
                    // an empty value leaves both DoFullRefresh and the stored stamp unchanged.
                    if (newChecked.result.force_refresh == "false")
                    {
                      DoFullRefresh = 0;
                    }
                    else
                    {
                      DoFullRefresh = 1;
                    }
                    if (!String.IsNullOrEmpty(datestampResult))
                    {
                      // The stored stamp advances only after the check answered, so the next pass
                      // compares against the time of this check.
                      _databaseDatestamp.Update_Item(datestampResult, prefDate);
                    }
                  }
                }
              }
            }
          }
          catch (Exception ex)
          {
            // A failed check is logged and the sync continues in the mode DoFullRefresh already
            // had.
            Crashes.TrackError(ex);
          }
          #endregion



          // Each table's step applies deletions before its upserts, so rows the server removed are
          // gone before changed rows are merged in.
          try
					{
						// Each xxxVariable flag is set to 1 by the caller while its section runs, and the
						// section's method sets it back to 0. A call to Manage that overlaps a running one
						// skips the busy section instead of running it twice; UpdateDataToServer sets the
						// flags the same way.
						if (session_mainVariable == 0) { session_mainVariable = 1; await Download_session_mainData(); }
						// Sessions, presenters and exhibitors run first, and each of them starts
						// with its own deletion step.
						if (presenter_mainVariable == 0) { presenter_mainVariable = 1; await Download_PresenterMain(); }
						if (exhibitors_sponsors_mansterVariable == 0) { exhibitors_sponsors_mansterVariable = 1; await Download_Exhibitor_SponsersMaster(); }
						// Display messages have no busy flag, so two overlapping passes can both
						// download them.
						await Download_displaymessage();



						#region For send offline data to server
						// Runs synchronously before the uploads; nothing here reads a result from
						// it.
						WebControl.Themeservice_ForText_FromSync();

						// The My Schedule upload runs inline rather than in its own method, and it
						// does not check IsActiveConnection.
						if (MyscheduleVeriable == 0)
						{
							MyscheduleVeriable = 1;
							var mydc = _DatabaseMyscheduleApp.GetAddDataforSync();
							// ToList takes a snapshot, so rows queued while the loop is sending
							// wait for the next pass.
							myscheduledataApp = mydc.ToList();
							if (myscheduledataApp != null)
							{
								if (myscheduledataApp.Count > 0)
								{
									foreach (var dc in myscheduledataApp)
									{
										// AddTo and removeFrom are pending actions. An added row
										// is flagged as synced, and a removed row deleted locally,
										// once the server accepted it (error "0").
										if (dc.AddTo == 1)
										{
											// A row with both AddTo and removeFrom set is sent as
											// an add only. Any error other than "0", or a null
											// result, leaves the row queued for the next pass.
											if (WebControl.AddRemoveMySchedule(dc.Eventid, dc.userid, dc.sessionid)?.result?.error == "0")
												_DatabaseMyscheduleApp.UpdateRecordAddedSynched(dc.sessionid, dc.Eventid, dc.userid);
										}
										else if (dc.removeFrom == 1)
										{
											if (WebControl.RemoveFromMySchedule(dc.Eventid, dc.userid, dc.sessionid)?.result?.error == "0")
												_DatabaseMyscheduleApp.removefrommyschedule(dc.sessionid, dc.Eventid, dc.userid);
										}
									}
								}
							}
							else
							{
								IsActiveConnection = 0;
							}

							MyscheduleVeriable = 0;
						}

						// Uploads follow: admin replies, feedback forms, the four session status
						// kinds, surveys, contact shares and messages to staff. Each marks only
						// the rows its server answer allows.
						if (AdminreplyVariable == 0) { AdminreplyVariable = 1; await Download_AdminReply(); }


						if (FeedBackFormVeriable == 0) { FeedBackFormVeriable = 1; await Download_FeedBackData(); }
						//sessionfull
						if (SessionStatusSessionFullVariable == 0) { SessionStatusSessionFullVariable = 1; await Download_SessionIsSessionFullStatus(); }

						//sessionTemprature
						if (SessionStatusTempratureVariable == 0) { SessionStatusTempratureVariable = 1; await Download_SessionTempratureStatus(); }

						//SessionStatusPresenterArrivedData
						if (SessionStatusPresenterArrivedVariable == 0) { SessionStatusPresenterArrivedVariable = 1; await Download_SessionPresenterarrivedStatus(); }

						//SessionStatusHostArrivedData
						if (SessionStatusHostArrivedVariable == 0) { SessionStatusHostArrivedVariable = 1; await Download_SessionHostarrivedStatus(); }

						if (SessionSurveyVariable == 0) { SessionSurveyVariable = 1; await Download_SessionSurvey(); }

						// Share my contact with presenter start

						if (ShareMyInfoModelVariable == 0) { ShareMyInfoModelVariable = 1; await Download_ShareMyInfo(); }

						// share my Contact with presenter end

						if (SendCustomMessageVariable == 0) { SendCustomMessageVariable = 1; await SendCustomEmail(1); }
						//ExhibitorSurveyUpdateData
						if (ExhibitorSurveyVariable == 0) { ExhibitorSurveyVariable = 1; await Download_ExhibitorSurvey(); }

						//EventSurveyPageUpdateData
						if (EventSurveyVariable == 0) { EventSurveyVariable = 1; await Download_EventSurvey(); }

            if (Download_HostDataVariable == 0) { Download_HostDataVariable = 1; await Download_HostData(); }
            // View_Session runs only for a signed-in user (non-empty userid) and only while
            // IsActiveConnection is still 0 after the uploads.
            if (IsActiveConnection == 0 && !string.IsNullOrEmpty(userInfo.userid)) await WebControl.View_Session();


            if (Download_sessionFullListVariable == 0) { Download_sessionFullListVariable = 1; await Download_sessionFullList(); }



						// Allsessionevaluations becomes 1 only when the report download returns
						// exactly 1. Any other value, or a user whose presenter_id is empty or
						// "0", sends no notice.
						var Allsessionevaluations = 0;
						if (!String.IsNullOrEmpty(EventID) && !String.IsNullOrEmpty(userInfo.presenter_id) && userInfo.presenter_id != "0")
						{
							var reportResult = await WebControl.Download_evaluation_report(EventID, userInfo.presenter_id);

							if (reportResult == 1)
							{
								Allsessionevaluations = 1;
							}
						}
						if (Allsessionevaluations == 1 && App.PageName == "SessionEvaluationsReports")
						{
							// MessagingCenter subscribers update the UI, so the notice is posted
							// on the main thread, and only while the page named in PageName is the
							// one shown.
							Device.BeginInvokeOnMainThread(() =>
							{
                MessagingCenter.Send<object>(this, "Allsessionevaluations");
							});
						}
						#endregion

						// Handouts, presenter-session links, the user's own lists, filters and the
						// four session attribute tables follow, each through its own method.
						if (materials_handouts_masterVariable == 0) { materials_handouts_masterVariable = 1; await Download_materials_handouts_masterData(); }

						if (presenter_session_relativVariable == 0) { presenter_session_relativVariable = 1; await Download_presenter_session_relativData(); }

						// Runs after the My Schedule upload above, so changes the server has
						// already accepted come back in the server copy.
						if (MyScheduleDataVariable == 0) { MyScheduleDataVariable = 1; await Download_MyScheduleData(); }

						// My Exhibitors is downloaded here, but its queued changes are uploaded
						// later in this pass, in the myexhibitor region.
						if (MyExhibitorDataVariable == 0) { MyExhibitorDataVariable = 1; await Download_MyExhibitorData(); }

						if (FilterdataVariable == 0) { FilterdataVariable = 1; await Download_FilterData(); }

						if (Session_topics_master_LocalVariable == 0) { Session_topics_master_LocalVariable = 1; await Download_session_topics(); }

						if (Session_types_master_LocalVariable == 0) { Session_types_master_LocalVariable = 1; await Download_session_types(); }

						if (Session_audience_master_LocalVariable == 0) { Session_audience_master_LocalVariable = 1; await Download_session_audience(); }

						if (Session_theme_master_LocalVariable == 0) { Session_theme_master_LocalVariable = 1; await Download_theme(); }

						#region Presenter_view_contact
						// presenterviewcontactupdate becomes 1 only on a successful download path
						// and drives the page notice below.
						var presenterviewcontactupdate = 0;
						if (presenter_view_contact == 0)
						{
							try
							{
								// db is the staging table and dbPresenterExhibitor the live one;
								// staged rows are copied from db into dbPresenterExhibitor below.
								var db = new Dummy_Presenterconatcts_Data();


								var dbPresenterExhibitor = new PresenterconatctsData();


								// The flag is set only after both tables are opened, and the catch
								// clears it again, so an exception does not leave this section
								// blocked.
								presenter_view_contact = 1;
								if (IsActiveConnection == 0)
								{
									var SyncDates = "";

									SyncDates = _databaseSync.GateTimeStampLastSynched("PresenterViewContact");
									// The incremental path needs a stored stamp, an event, a
									// presenter id other than "0", is_presenter exactly "yes" and
									// no pending full refresh. Otherwise, for a presenter, the
									// full path below runs.
									if (!String.IsNullOrEmpty(SyncDates) && (EventID != "") && !String.IsNullOrEmpty(EventID)
									&& !String.IsNullOrEmpty(App.userInfo.presenter_id) && App.userInfo.presenter_id != "0" && App.userInfo.is_presenter == "yes" && DoFullRefresh == 0)
									{
										var result = await WebControl.Updated_Download_PresenterViewContact(EventID, SyncDates, App.userInfo.presenter_id);

										PS = result;
										var datestampResult = await WebControl.DownloadServerDatestamp();
										if (!String.IsNullOrEmpty(datestampResult))
										{
											Datestamnp = datestampResult;
										}

										if (PS != 0 && !String.IsNullOrEmpty(datestampResult))
										{
											// Each staged row for this presenter goes to
											// Insert_Item together with the presenter id taken
											// from userInfo.
											var dummyRows = db.GetData(App.userInfo.presenter_id).ToList();
											if (dummyRows != null && dummyRows.Count > 0)
											{
												foreach (var dc in dummyRows)
												{
												    dbPresenterExhibitor.Insert_Item(dc.name, App.userInfo.presenter_id, dc.company, dc.email, dc.phone, dc.comment);
												    dbPresenterExhibitor.GetData(App.userInfo.presenter_id);
												}
												presenterviewcontactupdate = 1;

											}
											// Staging is emptied and the stamp advanced after any
											// nonzero result, even when no staged rows came back.
											db.DeleteItem();
											_databaseSync.UpdateDataToSync("PresenterViewContact", datestampResult.ToString());
										}
										else
										{
											// A zero result or a missing server stamp marks the
											// table not synced with an empty stamp; on this path
											// the staging rows are left in place.
											_databaseSync.UpdateDataToNotSync("PresenterViewContact", "");
										}


										PS = 0;
									}
									else if ((EventID != "") && !String.IsNullOrEmpty(EventID) && !String.IsNullOrEmpty(App.userInfo.presenter_id) && App.userInfo.presenter_id != "0" && App.userInfo.is_presenter == "yes")
									{

										var result = await WebControl.Download_PresenterViewContact(EventID, App.userInfo.presenter_id);
										SA = result;
										var datestampResult = await WebControl.DownloadServerDatestamp();
										if (!String.IsNullOrEmpty(datestampResult))
										{
											Datestamnp = datestampResult;
										}

										if (SA != 0 && !String.IsNullOrEmpty(datestampResult))
										{

											// A full download replaces only this presenter's live
											// rows, then moves the staging rows over and empties
											// staging.
											dbPresenterExhibitor.DeleteItem(App.userInfo.presenter_id);

	                      db.Move_Presenterconatcts_Data();
											db.DeleteItem();
											_databaseSync.UpdateDataToSync("PresenterViewContact", datestampResult.ToString());

											presenterviewcontactupdate = 1;
										}
										else
										{
											// On failure the full path also drops the staging
											// rows, so a later download starts from an empty
											// staging table.
											_databaseSync.UpdateDataToNotSync("PresenterViewContact", "");
											db.DeleteItem();
										}
									}
								}
								presenter_view_contact = 0;
                      db = null;
                      dbPresenterExhibitor= null;
							}
							catch (Exception ex)
							{
								Crashes.TrackError(ex);
								presenter_view_contact = 0;
							}
						}
						// The page is notified only if live rows were written and it is the page
						// currently shown.
						if (presenterviewcontactupdate == 1 && App.PageName == "Viewcontact_presenter")
						{
							Device.BeginInvokeOnMainThread(() =>
							{
                MessagingCenter.Send<object>(this, "Viewcontact_presenter");
							});
						}
						#endregion

						# region syncexhibitorscannedconact
						// contactData is created outside the flag check because the exhibitor
						// view-contact section below also writes through it.
						var contactData = new ExhibitorsContactData();
						if (syncexhibitorscannedconact == 0)
						{
							syncexhibitorscannedconact = 1;
							try
							{
								if (IsActiveConnection == 0)
								{

									// Only rows not yet synced are sent. A row without a server id
									// (empty or "0") is sent with id "0"; a row with an id is sent
									// with that id.
									var unsynced = contactData.GetDataNotSynched().ToList();
									if (unsynced != null && unsynced.Count > 0)
									{
										foreach (var data in unsynced)
										{
											if (String.IsNullOrEmpty(data.id) || data.id == "0")
											{
												var resultdt = WebControl.shareMyinfowebWithExhibitor(data.Eventid, data.Exhibitorid.ToString(), data.user_id, data.comment, "0", data.created_at, data.staff_name);
												// A new row is marked only when the server answers
												// "true" with an id; that id goes to
												// updateRecordIsSynched together with local_id and
												// staff_name.
												if (resultdt != null && resultdt.return_OrgID.result == "true" && !String.IsNullOrEmpty(resultdt.return_OrgID.id))
												{
													contactData.updateRecordIsSynched(resultdt.return_OrgID.id, data.local_id, data.staff_name);
												}
											}
											else
											{
												var resultdt = WebControl.shareMyinfowebWithExhibitor(data.Eventid, data.Exhibitorid.ToString(), data.user_id, data.comment, data.id, data.created_at, data.staff_name);
												if (resultdt != null && resultdt.return_OrgID.result == "true" && !String.IsNullOrEmpty(resultdt.return_OrgID.id))
												{
													// A row that already had a server id is marked by
													// the id the server returns.
													contactData.updaterecordandsetsynched(resultdt.return_OrgID.id);
												}
											}
										}
									}
								}
								syncexhibitorscannedconact = 0;
							}
							catch (Exception ex)
							{
								// An exception in any row ends the loop; the catch logs it and
								// clears the flag, and the rows not yet sent stay queued for a
								// later pass.
								Crashes.TrackError(ex);
								syncexhibitorscannedconact = 0;
							}
						}

						#endregion

						#region Exhibitor_view_contact

            // Unlike the presenter section, this one does not check IsActiveConnection.
            var Exhibitorviewcontact = 0;

            if (Exhibitor_view_contact == 0)
			{
				try
				{
					string exhibidorId = "";

					// The exhibitor id comes from userInfo when it is set and not "0", and
					// otherwise from tbl_Org_user. An empty id from either source skips both
					// download paths.
					if (!string.IsNullOrEmpty(userInfo.exhibitor_id) && userInfo.exhibitor_id.ToString() != "0")
					{
						exhibidorId = userInfo.exhibitor_id.ToString();
					}
					else
					{
						var tblOrgUser = new tbl_Org_user();
						exhibidorId = tblOrgUser.getexhibitorid();
					}

					Exhibitor_view_contact = 1;

					var db = new Dummy_ExhibitorsContactData();

					var SyncDates = "";

					SyncDates = _databaseSync.GateTimeStampLastSynched("ExhibitorViewContact");
					// Incremental path: a stored stamp, an event, an exhibitor id and no pending
					// full refresh.
					if (!String.IsNullOrEmpty(SyncDates) && (EventID != "") && !String.IsNullOrEmpty(EventID)
					&& !String.IsNullOrEmpty(exhibidorId) && DoFullRefresh == 0)
					{
						var result = await WebControl.Updated_Download_ExhibitorViewContact(EventID, SyncDates, exhibidorId);

						PS = result;
						var datestampResult = await WebControl.DownloadServerDatestamp();
						if (!String.IsNullOrEmpty(datestampResult))
						{
							Datestamnp = datestampResult;
						}

						if (PS != 0 && !String.IsNullOrEmpty(datestampResult))
						{
							var dummyRows = db.GetItems().ToList();
							if (dummyRows != null && dummyRows.Count > 0)
							{
								foreach (var dc in dummyRows)
								{
									// Staged rows are matched by exhibitor, user and server id. A
									// match is updated in place and anything else is inserted,
									// carrying its event, date, created_at and staff_name.
									if (contactData.GetCountByuseridandid(dc.Exhibitorid, dc.user_id, dc.id) > 0)
										contactData.updateRecordIsSynched(dc.Eventid, dc.user_id, dc.name, dc.company, dc.email, dc.phone, dc.comment, dc.Exhibitorid, dc.id, dc.staff_name);
									else
                    contactData.insertintoExhibitorsContact(dc.Eventid, dc.user_id, dc.name, dc.company, dc.email, dc.phone, dc.comment, dc.Exhibitorid, dc.id, 1, dc.Date, dc.created_at, dc.staff_name);
                }
                Exhibitorviewcontact = 1;

              }

              // Staging is emptied and the stamp stored after any nonzero result, whether or not
              // staged rows existed.
              db.DeleteItem();
							_databaseSync.UpdateDataToSync("ExhibitorViewContact", datestampResult.ToString());

            }
						else
						{
							// A zero result or a missing server stamp marks ExhibitorViewContact
							// not synced with an empty stamp.
							_databaseSync.UpdateDataToNotSync("ExhibitorViewContact", "");
						}


						PS = 0;
					}
					else if ((EventID != "") && !String.IsNullOrEmpty(EventID) && !String.IsNullOrEmpty(exhibidorId))
					{

						var result = await WebControl.Download_ExhibitorViewContact(EventID, exhibidorId);
						var datestampResult = await WebControl.DownloadServerDatestamp();
						if (!String.IsNullOrEmpty(datestampResult))
						{
							Datestamnp = datestampResult;
						}

						if (result != 0 && !String.IsNullOrEmpty(datestampResult))
						{

              // A full download drops only this exhibitor's live contacts before the staging rows
              // are moved in.
              contactData.DeleteItem(exhibidorId);

              contactData.Move_Exhibitorconatcts_Data();
              db.DeleteItem();
              _databaseSync.UpdateDataToSync("ExhibitorViewContact", datestampResult.ToString());

              Exhibitorviewcontact = 1;
            }
						else
						{
			        _databaseSync.UpdateDataToNotSync("ExhibitorViewContact", "");
            }
					}
					Exhibitor_view_contact = 0;
					exhibidorId = null;
					db = null;
				}
				catch (Exception ex)
				{
					Crashes.TrackError(ex);
					Exhibitor_view_contact = 0;
				}
			}

            // SharedContact is notified only after a successful download path while that page is
            // shown.
            if (Exhibitorviewcontact == 1 && App.PageName == "SharedContact")
            {
              Device.BeginInvokeOnMainThread(() =>
              {
                MessagingCenter.Send<object>(this, "SharedContact");
              });
            }
            #endregion




            #region myexhibitor
            // myexhibitor becomes 1 whenever queued rows existed, even if no send succeeded, so
            // the page can be notified when nothing changed.
            var myexhibitor = 0;
            if (MyExhibitorVeriable == 0)
            {
              MyExhibitorVeriable = 1;
              var mydc = _DatabaseMyExhibitorApp.GetAddDataforSync();
              myExhibitordataApp = mydc.ToList();
              if (myExhibitordataApp != null)
              {
                if (myExhibitordataApp.Any())
                {
                  foreach (var dc in myExhibitordataApp)
                  {
                    if (dc.AddTo == 1)
                    {
                      // Same rules as the My Schedule upload: AddTo wins over removeFrom, and only
                      // error "0" changes the local row.
                      if (WebControl.AddRemoveMyExhibitor(dc.Eventid, dc.userid, dc.exhibitor_id)?.result?.error == "0")
                        _DatabaseMyExhibitorApp.UpdateRecordAddedSynched(dc.exhibitor_id, dc.Eventid, dc.userid);
                    }
                    else if (dc.removeFrom == 1)
                    {
                      if (WebControl.RemoveFromMyExhibitor(dc.Eventid, dc.userid, dc.exhibitor_id)?.result?.error == "0")
                        _DatabaseMyExhibitorApp.removefrommyexhibitor(dc.exhibitor_id, dc.Eventid, dc.userid);
                    }
                  }

                  myexhibitor = 1;
                }
                else
                {
                  IsActiveConnection = 0;
                }
              }
              else
              {
                IsActiveConnection = 0;
              }
              MyExhibitorVeriable = 0;
            }
            if(myexhibitor == 1 && App.PageName == "MyExhibitor")
            {
              Device.BeginInvokeOnMainThread(() =>
              {
                MessagingCenter.Send<object>(this, "MyExhibitor");
              });

            }
						#endregion

						// This line runs only when no exception escaped the steps above. After a
						// failed pass, a requested full refresh is tried again on the next pass.
						DoFullRefresh = 0;
					}
					catch (Exception ex)
					{
						// An exception from any step skips every step after it in this pass.
						Crashes.TrackError(ex);
					}
				}
			}

				Device.BeginInvokeOnMainThread(() =>
				{
				});
		}

		private sealed partial class RefreshContext
		{
			/// <summary>
			/// Forwards to App.RefreshData through the app field, so code in RefreshContext can run
			/// a pass.
			/// </summary>
			internal Task RefreshData() => this.app.RefreshData();
		}

		/// <summary>
		/// Sessions: applies the server's deletions, then the incremental or full download into the
		/// live table, then rebuilds the cached by-date and by-room lists when anything changed.
		/// </summary>
		private async Task Download_session_mainData()
		{
			// DS receives the int returned by the download call; nonzero is treated as success.
			var DS = 0;
						// sessionchanged decides whether the cached by-date and by-room lists are
						// rebuilt and the sessions page is notified.
						var sessionchanged = 0;

						#region session_mainDeleted;

						{
							// Deletions are fetched since the stored Session_Main_Del stamp. With
							// no stamp this step is skipped, and this method does not create one.
							var syncdate = _databaseSync.GateTimeStampLastSynched("Session_Main_Del");

							if (!String.IsNullOrEmpty(syncdate))
							{
								// Session_Deleted_list is a synchronous call; its list is applied
								// only if a server stamp also came back.
								var data = WebControl.Session_Deleted_list(syncdate);
								{
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (!String.IsNullOrEmpty(datestampResult))
									{
										if (data != null && data.Count > 0)
										{
											// Each deleted session is removed from the session
											// table and from the six other tables that hold rows
											// by session id: topics, types, audiences, themes,
											// presenter links and handouts.
											foreach (var dta in data)
											{
												_Database_sessionMain.DeleteItemBySessionID(dta.sessionid.ToString());
												_Database_Topic.DeleteItemBySessionId(dta.sessionid.ToString());
												_Database_type.DeleteItemBysessionID(dta.sessionid.ToString());
												_Database_audience.DeleteItemBysessionID(dta.sessionid.ToString());
												_Database_theme.DeleteItembysessionid(dta.sessionid.ToString());
												_Database_P_S_relative.DeleteItemBysessioniD(dta.sessionid.ToString());
												_Database_Material.Deletebysessionid(dta.sessionid.ToString());
											}
											// The stamp advances only when deletions were applied.
											// An empty list keeps the old stamp, so the same
											// window is asked for again on the next pass.
											_databaseSync.UpdateDataToSync("Session_Main_Del", datestampResult.ToString());
											sessionchanged = 1;
										}
									}
									else
									{
										// With no server stamp on the first try, one retry is
										// made, and a stamp it returns is stored as the new
										// Session_Main_Del stamp.
										var retryDatestampResult = await WebControl.DownloadServerDatestamp();
										if (!String.IsNullOrEmpty(retryDatestampResult))
										{
											Datestamnp = retryDatestampResult;
											_databaseSync.UpdateDataToSync("Session_Main_Del", retryDatestampResult.ToString());
										}
									}
								}
							}
						}

						#endregion



						#region session_mainVariable;

							try
							{
								// The download step runs only online, inside a try whose catch
								// logs the error and lets the method go on.
								if (IsActiveConnection == 0)
								{
									// if connect get from web
									string SyncDates = "";

									SyncDates = _databaseSync.GateTimeStampLastSynched("sessionMain_Dummy");
									// Example: a stored stamp with DoFullRefresh 0 takes the
									// incremental path; an empty stamp, or DoFullRefresh 1, takes
									// the full path below.
									if ((SyncDates != "") && !String.IsNullOrEmpty(SyncDates) && (EventID != "") && DoFullRefresh == 0)
									{

										var result = await WebControl.DownloadSession_main_Local_UpdateData(EventID, SyncDates);
										DS = result;
										var datestampResult = await WebControl.DownloadServerDatestamp();
										if (!String.IsNullOrEmpty(datestampResult))
										{
											Datestamnp = datestampResult;
										}

										if (DS != 0 && !String.IsNullOrEmpty(datestampResult) && datestampResult != "")
										{
											var dummyRows = _Database_sessionMain_Dummy.GetItems().ToList();

											if (dummyRows != null)
											{
												if (dummyRows.Count > 0)
												{
													foreach (var dc in dummyRows)
													{
														// An existing session gets every field from its
														// staged row; a session not yet in the live table
														// goes to InsertRecord with its id only.
														if (_Database_sessionMain.GetCountById(dc.sessionid) > 0)
															_Database_sessionMain.UpdateRecord(dc.sessionid, dc.title, dc.date,
															dc.start, dc.end, dc.image, dc.room, dc.description, dc.combinedbio, dc.slug, dc.text, dc.capacity, dc.introduction, dc.introduction_user, dc.order_id, dc.date_utc, dc.start_utc, dc.end_utc,dc.start_full,dc.introuser_name,dc.non_session);
														else
															_Database_sessionMain.InsertRecord(dc.sessionid);
													}


												}
												// Set even when staging was empty, so the caches are
												// rebuilt after every nonzero incremental result.
												sessionchanged = 1;
			
											}
											// Staging is emptied before the stamp is stored, so
											// the next merge sees only rows from its own download.
											// A zero incremental result leaves both staging and
											// the stamp as they were.
											_Database_sessionMain_Dummy.DeleteItem();
											_databaseSync.UpdateDataToSync("sessionMain_Dummy", datestampResult.ToString());

										}

									}
									else if ((EventID != "") && !String.IsNullOrEmpty(EventID))
									{

										var result = await WebControl.DownloadSession_main_Local(EventID);
										DS = result;
										var datestampResult = await WebControl.DownloadServerDatestamp();
										if (!String.IsNullOrEmpty(datestampResult))
										{
											Datestamnp = datestampResult;
										}

										if ((!String.IsNullOrEmpty(datestampResult)) && datestampResult != "")
										{
											if (DS != 0)
											{
												// The live table is emptied before the staging rows
												// are moved in, so sessions the server no longer
												// lists disappear.
												_Database_sessionMain.DeleteItem();
												_Database_sessionMain_Dummy.Move_session_Main_Data();
												_Database_sessionMain_Dummy.DeleteItem();
												_databaseSync.UpdateDataToSync("sessionMain_Dummy", datestampResult.ToString());
												sessionchanged = 1;
											}
											else
											{
												// A zero result marks the table not synced with an
												// empty stamp and drops the staging rows; the live
												// table is left as it was.
												_databaseSync.UpdateDataToNotSync("sessionMain_Dummy", "");
												_Database_sessionMain_Dummy.DeleteItem();
											}
										}
									}
								}
							}
							catch (Exception ex)
							{
								Crashes.TrackError(ex);
							}
							// Cleared after the try, so a download failure that the catch handled
							// still frees the section.
							session_mainVariable = 0;
						#endregion

            if (sessionchanged == 1)
            {
              // Both caches are rebuilt in one read each from the local tables, so they hold the
              // rows just merged or replaced.
              _listAllEventDataByDate = null;
              _listAllEventDataByRoom = null;
              var db = new EventDatafromLocal();
              _listAllEventDataByDate = new List<EventData>(db.GetAlltemsByDateOneTime());
              _listAllEventDataByRoom = new List<EventData>(db.GetAlltemsByRoomOneTime());
            }

            // AllEventNotify goes out only when sessions changed and the all-sessions page is the
            // one shown.
            if (sessionchanged == 1 && App.PageName == "allsessionpage")
            {
              Device.BeginInvokeOnMainThread(() =>
              {
                MessagingCenter.Send<object>(this, "AllEventNotify");
              
              });
            }


		}

		/// <summary>
		/// Presenters: applies the server's deletions, then the incremental or full download into
		/// the live table.
		/// </summary>
		private async Task Download_PresenterMain()
		{
			// PM receives the int returned by the download call; nonzero is treated as success.
			var PM = 0;
						#region Presenter_main_Deleted

						var presenterchanged = 0;
						{
							// Unlike sessions, a missing Presenter_Main_Del stamp is seeded in the
							// else branch below with the current server stamp, so deletions are
							// asked for from then on.
							var syncdate = _databaseSync.GateTimeStampLastSynched("Presenter_Main_Del");

							if (!String.IsNullOrEmpty(syncdate) && syncdate != "")
							{
								// A non-empty deletion list is applied even without a server
								// stamp; the stamp advances only when one came back.
								var data = WebControl.Presenter_Deleted_list(syncdate);
								{
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (data != null && data.Count > 0)
									{
										foreach (var dta in data)
										{
											_Database_PresenterMain.DeleteItembyID(dta.presenter_id.ToString());
											// The session links of each deleted presenter are
											// removed too.
											_Database_P_S_relative.DeleteItemByPresenterID(dta.presenter_id.ToString());
										}
										if (!String.IsNullOrEmpty(datestampResult))
											_databaseSync.UpdateDataToSync("Presenter_Main_Del", datestampResult.ToString());
										presenterchanged = 1;
									}

								}
							}
							else
							{
								var datestampResult = await WebControl.DownloadServerDatestamp();
								if (!String.IsNullOrEmpty(datestampResult))
								{
									Datestamnp = datestampResult;
									_databaseSync.UpdateDataToSync("Presenter_Main_Del", datestampResult.ToString());
								}
							}
						}
						#endregion

						#region presenter_mainVariable;

							if (IsActiveConnection == 0)
							{
								// if connect get from web
								string SyncDates = "";

								SyncDates = _databaseSync.GateTimeStampLastSynched("PresenterMain_Dummy");
								// Incremental path: a stored stamp, an event and no pending full
								// refresh.
								if ((SyncDates != "") && !String.IsNullOrEmpty(SyncDates) && (EventID != "") && DoFullRefresh == 0)
								{

									var result = await WebControl.Download_presenter_main_UpdateData(EventID, SyncDates);
									PM = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (!String.IsNullOrEmpty(datestampResult) && datestampResult != "" && PM != 0)
									{
										var dummyRows = _Database_PresenterMain_Dummy.GetItems().ToList();

										if (dummyRows != null && dummyRows.Count > 0)
										{

											foreach (var dc in dummyRows)
											{

												// An existing presenter is updated from its staged
												// row; a new one is inserted by id only.
												if (_Database_PresenterMain.GetCountById(dc.id) > 0)
													_Database_PresenterMain.UpdateRecord(dc.id, dc.firstname, dc.lastername, dc.title, dc.bio, dc.oganization, dc.url, dc.image, dc.name);
												else
													_Database_PresenterMain.InsertRecord(dc.id);
											}

										}

										// Set after any nonzero incremental result, whether or not
										// staging had rows.
										presenterchanged = 1;
										_Database_PresenterMain_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("PresenterMain_Dummy", datestampResult.ToString());


									}
								}
								else if ((EventID != "") && !String.IsNullOrEmpty(EventID))
								{


									var result = await WebControl.Download_presenter_main(EventID);
									PM = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (!String.IsNullOrEmpty(datestampResult) && (datestampResult != ""))
									{
										if (PM != 0)
										{
											// The live table is emptied before the staging rows
											// are moved in, so presenters the server no longer
											// lists disappear.
											_Database_PresenterMain.DeleteItem();
											_Database_PresenterMain_Dummy.Move_Presenter_Main_Data();
											_Database_PresenterMain_Dummy.DeleteItem();
											_databaseSync.UpdateDataToSync("PresenterMain_Dummy", datestampResult.ToString());
										}
										else
										{
											// A zero result marks the table not synced with an
											// empty stamp and drops the staging rows.
											_databaseSync.UpdateDataToNotSync("PresenterMain_Dummy", "");
											_Database_PresenterMain_Dummy.DeleteItem();
										}
									}

								}
							}
							// presenterchanged is set to 1 here whatever the outcome, so the
							// presenters page is notified after every run of this method while it
							// is shown.
							presenterchanged = 1;
							presenter_mainVariable = 0;

						#endregion

						if (presenterchanged == 1 && App.PageName == "AllPresenter")
						{
							Device.BeginInvokeOnMainThread(() =>
							{
                MessagingCenter.Send<object>(this, "AllPresenter");
							});
						}

		}

		/// <summary>
		/// Exhibitors and sponsors: applies the server's deletions, then the incremental or full
		/// download into the live table.
		/// </summary>
		private async Task Download_Exhibitor_SponsersMaster()
		{
			var ES = 0;
						#region Exhibitor_sponsors_manster_Deleted

						var exhibitorchanged = 0;
						{
							// Deletions need both a stored Exhibitor_Main_Del stamp and a server
							// stamp. The stamp advances only when rows were deleted, and this
							// method does not create the first stamp.
							var syncdate = _databaseSync.GateTimeStampLastSynched("Exhibitor_Main_Del");

							if (!String.IsNullOrEmpty(syncdate) && syncdate != "")
							{
								var data = WebControl.Exhibitor_Deleted_list(syncdate);
								{
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (!String.IsNullOrEmpty(datestampResult) && data != null && data.Count > 0)
									{
										foreach (var dta in data)
										{
											// Only exhibitor rows are deleted here; no other table
											// is cleared by exhibitor id.
											_Database_Exhibitor_sponsors.DeleteItemByID(dta.exhibitor_id.ToString());
										}
										exhibitorchanged = 1;
										_databaseSync.UpdateDataToSync("Exhibitor_Main_Del", datestampResult.ToString());
									}
								}
							}
						}
						#endregion

						#region exhibitors_sponsors_mansterVariable;
							if (IsActiveConnection == 0)
							{
								// if connect get from web
								string SyncDates = "";

								SyncDates = _databaseSync.GateTimeStampLastSynched("Exhibitor_sponsors_Dummy");
								// Incremental path: a stored stamp, an event and no pending full
								// refresh.
								if (!String.IsNullOrEmpty(SyncDates) && !String.IsNullOrEmpty(EventID) && DoFullRefresh == 0)
								{
									var result = await WebControl.Download_exhibitors_sponsors_UpdatedData(EventID, SyncDates);
									ES = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if ((!String.IsNullOrEmpty(datestampResult)) && ES != 0)
									{
										var dummyRows = _Database_Exhibitor_sponsors_Dummy.GetItems().ToList();
										if (dummyRows != null)
										{
											if (dummyRows.Count > 0)
											{

												foreach (var dc in dummyRows)
												{

													// An existing exhibitor is updated from its staged
													// row; a new one is inserted by id only.
													if (_Database_Exhibitor_sponsors.GetCountByID(dc.id) > 0)
														_Database_Exhibitor_sponsors.UpdateRecord(dc.id, dc.name, dc.url, dc.image, dc.booths, dc.company_category, dc.product_category, dc.display_logos, dc.description, dc.link, dc.isExhibitor, dc.isSponsors, dc.color);
													else
														_Database_Exhibitor_sponsors.InsertRecord(dc.id);

												}
											}

											exhibitorchanged = 1;
										}
										// Staging is emptied and the stamp stored after any
										// nonzero incremental result, rows or not.
										_Database_Exhibitor_sponsors_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("Exhibitor_sponsors_Dummy", datestampResult.ToString());

									}
								}
								else if ((EventID != "") && !String.IsNullOrEmpty(EventID))
								{
									var result= await WebControl.Download_exhibitors_sponsors_manster(EventID);
									ES = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (!String.IsNullOrEmpty(datestampResult))
									{
										if (ES != 0)
										{
											// The live table is emptied before the staging rows
											// are moved in, so exhibitors the server no longer
											// lists disappear.
											_Database_Exhibitor_sponsors.DeleteItem();
											_Database_Exhibitor_sponsors_Dummy.Move_exhibitors_sponsors_Data();
											_Database_Exhibitor_sponsors_Dummy.DeleteItem();

											_databaseSync.UpdateDataToSync("Exhibitor_sponsors_Dummy", datestampResult.ToString());
											exhibitorchanged = 1;
										}
										else
										{
											_databaseSync.UpdateDataToNotSync("Exhibitor_sponsors_Dummy", "");
											_Database_Exhibitor_sponsors_Dummy.DeleteItem();
										}
									}
								}
							}
							exhibitors_sponsors_mansterVariable = 0;
						#endregion

						// The page name checked is "Exhibitor", while the message sent is
						// "ExhibitorPage".
						if (exhibitorchanged == 1 && App.PageName == "Exhibitor")
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								MessagingCenter.Send<object>(this, "ExhibitorPage");
							});
						}



		}

		/// <summary>
		/// Uploads the queued admin replies to host messages.
		/// </summary>
		private async Task Download_AdminReply()
		{
							// This upload runs whether or not IsActiveConnection is 0. The method
							// has no await, so it runs to its end before the caller's await
							// continues.
							var mydce = database_Adminreplaytohost.getallhostmsgreply();
							lstAdminreplytohost = mydce.ToList();
							if (lstAdminreplytohost != null)
							{
								if (lstAdminreplytohost.Count > 0)
								{
									foreach (var dc in lstAdminreplytohost)
									{

										var result = WebControl.Staffreplymsg(dc.EventID, dc.User, dc.NotificationID); ;

										// An accepted reply, or the server's exact "Another staff
										// member already on it." message after Trim, marks the
										// reply through Update_Item. Any other answer leaves it
										// for the next pass.
										if (result.result.error == "0")
										{
											database_Adminreplaytohost.Update_Item(dc.NotificationID);
										}
										else if (result.result.message.Trim() == "Another staff member already on it.")
										{
											database_Adminreplaytohost.Update_Item(dc.NotificationID);
										}

									}
								}
							}
							else
							{
								IsActiveConnection = 0;
							}

							AdminreplyVariable = 0;
		}

		/// <summary>
		/// Uploads the queued host feedback forms.
		/// </summary>
		private async Task Download_FeedBackData()
		{
							// Skipped while IsActiveConnection is 1; there is no await, so the
							// method completes synchronously.
							if (IsActiveConnection == 0)
							{
								var outbox = new FeedBackFormData();
								var mydc = outbox.GetData();
								_lstFeedback = mydc.ToList();
								if (_lstFeedback != null)
								{
									if (_lstFeedback.Count > 0)
									{
										foreach (var dc in _lstFeedback)
										{

											var result = WebControl.SendFeedBack(dc.Event_ID, dc.session_ID, dc.Q1, dc.Q2, dc.Q3, dc.Q4, dc.Q5, dc.Q6, dc.User_ID); ;

											// A row stays queued only when the server's message
											// contains "error" in any letter case. For example,
											// "Already submitted" marks the row and "Error saving"
											// does not.
											if (result.result.error == "0")
											{
												outbox.Update_Item(dc.Event_ID, dc.session_ID, dc.User_ID);
											}
											else if (!result.result.message.ToLower().Contains("error"))
											{
												outbox.Update_Item(dc.Event_ID, dc.session_ID, dc.User_ID);
											}
										}
									}
								}
								else
								{
									IsActiveConnection = 0;
								}
							}
							FeedBackFormVeriable = 0;
		}

		/// <summary>
		/// Uploads the queued "session is full" statuses.
		/// </summary>
		private async Task Download_SessionIsSessionFullStatus()
		{
							// Skipped while IsActiveConnection is 1.
							if (IsActiveConnection == 0)
							{
								var outbox = new SessionStatusSessionFullData();
								var mydc = outbox.GetData();
								_lstsessionfullstatus = mydc.ToList();
								if (_lstsessionfullstatus != null)
								{
									if (_lstsessionfullstatus.Count > 0)
									{
										foreach (var dc in _lstsessionfullstatus)
										{

											var result = WebControl.SendsessionFullStatus(dc.IsFull, dc.session, dc.HostName, dc.Room); ;

											// Same rule as the feedback upload: only a message
											// containing "error" keeps the row, and rows are
											// marked by session.
											if (result.result.error == "0")
											{
												outbox.Update_Item(dc.session);
											}
											else if (!result.result.message.ToLower().Contains("error"))
											{
												outbox.Update_Item(dc.session);
											}
										}
									}
								}
								else
								{
									IsActiveConnection = 0;
								}
							}
							SessionStatusSessionFullVariable = 0;
		}

		/// <summary>
		/// Uploads the queued room temperature statuses.
		/// </summary>
		private async Task Download_SessionTempratureStatus()
		{
							// Skipped while IsActiveConnection is 1.
							if (IsActiveConnection == 0)
							{
								var outbox = new SessionStatusTempratureData();
								var mydc = outbox.GetData();
								_lstsessiontempstatus = mydc.ToList();
								if (_lstsessiontempstatus != null)
								{
									if (_lstsessiontempstatus.Count > 0)
									{
										foreach (var dc in _lstsessiontempstatus)
										{

											var result = WebControl.SendTempratureStatus(dc.Temprature, dc.session, dc.HostName, dc.Room); ;

											// Marked by session unless the message contains
											// "error" in any letter case.
											if (result.result.error == "0")
											{
												outbox.Update_Item(dc.session);
											}
											else if (!result.result.message.ToLower().Contains("error"))
											{
												outbox.Update_Item(dc.session);
											}
										}
									}
								}
								else
								{
									IsActiveConnection = 0;
								}
							}
							SessionStatusTempratureVariable = 0;
		}

		/// <summary>
		/// Uploads the queued "presenter arrived" statuses.
		/// </summary>
		private async Task Download_SessionPresenterarrivedStatus()
		{
							// Skipped while IsActiveConnection is 1.
							if (IsActiveConnection == 0)
							{
								var outbox = new SessionStatusPresenterArrivedData();
								var mydc = outbox.GetData();
								_lstsessionpresenterstatus = mydc.ToList();
								if (_lstsessionpresenterstatus != null)
								{
									if (_lstsessionpresenterstatus.Count > 0)
									{
										foreach (var dc in _lstsessionpresenterstatus)
										{

											var result = WebControl.SendPresenterArrivedStatus(dc.PresenterArrived, dc.session, dc.HostName, dc.Room); ;

											// Marked by session unless the message contains
											// "error" in any letter case.
											if (result.result.error == "0")
											{
												outbox.Update_Item(dc.session);
											}
											else if (!result.result.message.ToLower().Contains("error"))
											{
												outbox.Update_Item(dc.session);
											}
										}
									}
								}
								else
								{
									IsActiveConnection = 0;
								}
							}
							SessionStatusPresenterArrivedVariable = 0;
		}

		/// <summary>
		/// Uploads the queued "host arrived" statuses.
		/// </summary>
		private async Task Download_SessionHostarrivedStatus()
		{
							// Skipped while IsActiveConnection is 1.
							if (IsActiveConnection == 0)
							{
								var outbox = new SessionStatusHostArrivedData();
								var mydc = outbox.GetData();
								_lstsessionhoststatus = mydc.ToList();
								if (_lstsessionhoststatus != null)
								{
									if (_lstsessionhoststatus.Count > 0)
									{
										foreach (var dc in _lstsessionhoststatus)
										{

											// The value sent as the host-arrived status is the
											// row's Datestamp.
											var result = WebControl.SendHostArrivedStatus(dc.Datestamp, dc.session, dc.HostName, dc.Room); ;

											// Marked by session unless the message contains
											// "error" in any letter case.
											if (result.result.error == "0")
											{
												outbox.Update_Item(dc.session);
											}
											else if (!result.result.message.ToLower().Contains("error"))
											{
												outbox.Update_Item(dc.session);
											}
										}
									}
								}
								else
								{
									IsActiveConnection = 0;
								}
							}
							SessionStatusHostArrivedVariable = 0;
		}

		/// <summary>
		/// Uploads the queued session surveys.
		/// </summary>
		private async Task Download_SessionSurvey()
		{
							if (IsActiveConnection == 0)
							{
								var mydc = _DatabaseSessionSurveyApp.GetDataForSynch();
								_lstSessionsurveyApp = mydc.ToList();
								if (_lstSessionsurveyApp != null && _lstSessionsurveyApp.Count > 0)
								{

									foreach (var dc in _lstSessionsurveyApp)
									{

										var result = WebControl.SubmitSessionSurvey(dc.Event_ID, dc.Q1A, dc.Q1B, dc.Q1C, dc.Q1D, dc.Q2, dc.Q3, dc.Q4, dc.Q5, dc.session_ID, dc.User_ID);
										// Only error "0" marks a survey; any other answer leaves
										// it queued for the next pass.
										if (result.result.error == "0")
										{
											_DatabaseSessionSurveyApp.UpdateData(dc.session_ID, dc.User_ID, dc.Event_ID);

										}

									}
								}
							}
							SessionSurveyVariable = 0;
		}

		/// <summary>
		/// Uploads the queued shares of the user's contact with presenters.
		/// </summary>
		private async Task Download_ShareMyInfo()
		{
							if (IsActiveConnection == 0)
							{
								var mydc = _dataabaseSharemyInfoApp.GetItemsForSynch();
								lstShareMyInfoApp = mydc.ToList();
								if (lstShareMyInfoApp != null && lstShareMyInfoApp.Count > 0)
								{
									foreach (var dc in lstShareMyInfoApp)
									{
										// Only rows with an empty Exhibitorid are sent here. A
										// null Exhibitorid is not equal to "" and is skipped as
										// well.
										if (dc.Exhibitorid == "")
										{
											var result = WebControl.shareMyinfowebWithPresenter(dc.Eventid, dc.presenterid, dc.sessionid, dc.Userid, dc.Comment);

											// shareMyinfowebWithPresenter returns a bool; false
											// leaves the row for the next pass.
											if (result == true)
											{
												_dataabaseSharemyInfoApp.UpdatePresenterItem(dc.Eventid, dc.Userid, dc.presenterid);
											}
										}
									}
								}
							}
							ShareMyInfoModelVariable = 0;
		}

		/// <summary>
		/// Uploads the queued messages to staff. The argument is not used: every unsent message is
		/// sent.
		/// </summary>
		private async Task SendCustomEmail(int flag)
		{

							// A new Sendmessagedata replaces the field on each call, and this
							// upload does not check IsActiveConnection.
							_databaseSendcustomemessage = new Sendmessagedata();
							// The count check skips reading the messages when none are unsent.
							if (_databaseSendcustomemessage.GetCountNotSynched() > 0)
							{

								var mydc = _databaseSendcustomemessage.getUnsendallmsg();

								var messages = mydc.ToList();
								if (messages != null)
								{
									if (messages.Count > 0)
									{
										foreach (var dc in messages)
										{

											var error = WebControl.sendcustommessagetostaff(dc.Event, dc.Title, dc.Userid, dc.Description, dc.session, dc.emergency.ToString(), dc.type, dc.location);
											if (error.result.error == "0")
											{
												// Only error "0" marks a message, which is looked up
												// by user, session, event, trimmed title and
												// description.
												_databaseSendcustomemessage.updateitem(dc.Userid, dc.session, dc.Event, dc.Title.Trim(), dc.Description);

											}


										}
									}
								}
							}

							SendCustomMessageVariable = 0;
		}

		/// <summary>
		/// Uploads the queued exhibitor surveys.
		/// </summary>
		private async Task Download_ExhibitorSurvey()
		{
							if (IsActiveConnection == 0)
							{
								var mydc = _DatabaseExhibitorSurveyApp.GetDataforSync();

								lstExhibitorsurveyApp = mydc.ToList();
								if (lstExhibitorsurveyApp != null && lstExhibitorsurveyApp.Count > 0)
								{
									foreach (var dc in lstExhibitorsurveyApp)
									{
										// The server is asked first whether it already holds this
										// user's survey for the event. Status "0" means none, so
										// the survey is submitted; any other status marks the
										// local row without sending it.
										var CheckResult = WebControl.CheckExhibitorSurveyCount(dc.Event_ID, dc.User_ID);
										if (CheckResult.result.status == "0")
										{
											// A failed submit is logged for that row only, so the
											// remaining surveys are still tried; the check call is
											// outside this try.
											try
											{
												var result = WebControl.SubmitExhibitorSurvey(dc.Event_ID, dc.Q1A, dc.Q1B, dc.Q1C, dc.Q1D,
                                                 dc.Q1E, dc.Q1F, dc.Q1G, dc.Q1H, dc.Q1I, dc.Q1J,dc.Q1K, dc.Q2A, dc.Q2B, dc.Q2C, dc.Q2D,dc.Q2E
                                                ,dc.Q2F,dc.Q2G, dc.Q3A,dc.Q3B,dc.Q3C, dc.Q4A,dc.Q4B,dc.Q4C, dc.Q5,dc.User_ID);
												if (result.result.error == "0" && result.result.error != null)
												{
													_DatabaseExhibitorSurveyApp.UpdateData(dc.User_ID, dc.Event_ID);

												}
											}
											catch (Exception ex)
											{
												Crashes.TrackError(ex);
											}
										}
										else
										{
											_DatabaseExhibitorSurveyApp.UpdateData(dc.User_ID, dc.Event_ID);
										}
									}
								}
							}
							ExhibitorSurveyVariable = 0;
		}

		/// <summary>
		/// Uploads the queued event surveys.
		/// </summary>
		private async Task Download_EventSurvey()
		{
							if (IsActiveConnection == 0)
							{
								var mydc = _DatabaseEveentSurveyApp.GetDataforSync();

								lstEventsurveyApp = mydc.ToList();
								if (lstEventsurveyApp != null && lstEventsurveyApp.Count > 0)
								{
									foreach (var dc in lstEventsurveyApp)
									{
										// Same check-then-submit rule as the exhibitor surveys:
										// status "0" submits, and any other status marks the row
										// without sending it.
										var CheckResult = WebControl.CheckEventSurveyCount(dc.Event_ID, dc.User_ID);
										if (CheckResult.result.status == "0")
										{
											try
											{


												var result = WebControl.SubmitEventSurvey(dc.Event_ID, dc.Q1A, dc.Q1B, dc.Q1C, dc.Q1D, dc.Q1E,
																			   dc.Q1F, dc.Q1G, dc.Q1H, dc.Q1I, dc.Q1J, dc.Q2, dc.Q3A, dc.Q3B, dc.Q3C, dc.Q3D, dc.Q4, 
                                                 dc.User_ID,dc.Q5);
												if (result.result.error == "0" && result.result.error != null)
												{
													_DatabaseEveentSurveyApp.UpdateData(dc.User_ID, dc.Event_ID);

												}
											}
											catch (Exception ex)
											{
												Crashes.TrackError(ex);
											}
										}
										else
										{
											_DatabaseEveentSurveyApp.UpdateData(dc.User_ID, dc.Event_ID);
										}
									}
								}
							}
							EventSurveyVariable = 0;
		}

		/// <summary>
		/// Downloads the host data and records whether the server already holds this user's event
		/// survey.
		/// </summary>
		private async Task Download_HostData()
		{

              // Needs a connection, a signed-in user and an event.
              if (IsActiveConnection == 0 && !string.IsNullOrEmpty(userInfo.userid) && !string.IsNullOrEmpty(EventID))
              {
                var result = await WebControl.Download_HostData();
                var resultCheck = WebControl.CheckEventSurveyCount(EventID, userInfo.userid);
                if (resultCheck != null)
                {
                  // IsSubmittedEvent becomes 1 when the server reports any status other than "0";
                  // a null answer leaves the previous value.
                  if (resultCheck.result.status != "0")
                  {
                    IsSubmittedEvent = 1;
                  }
                  else
                  {
                    IsSubmittedEvent = 0;
                  }
                }
              }
              Download_HostDataVariable = 0;
		}

		/// <summary>
		/// Downloads the list of full sessions.
		/// </summary>
		private async Task Download_sessionFullList()
		{
              // Skipped offline or without an event.
              if (IsActiveConnection == 0 && !string.IsNullOrEmpty(EventID))
              {
                var result = await WebControl.Download_sessionFullList();
              }
              Download_sessionFullListVariable = 0;
		}

		/// <summary>
		/// Handouts: incremental or full download into the live table.
		/// </summary>
		private async Task Download_materials_handouts_masterData()
		{
			var MH = 0;
            #region materials_handouts_masterVariable;
              if (IsActiveConnection == 0)
              {
                // if connect get from web
                string SyncDates = "";

                SyncDates = _databaseSync.GateTimeStampLastSynched("Material_Dummy");
                // Incremental path: a stored stamp, an event and no pending full refresh.
                if (!String.IsNullOrEmpty(SyncDates) && !String.IsNullOrEmpty(EventID) && DoFullRefresh == 0)
                {
                  var result = await WebControl.Download_Material_Handout_Master_UpdateData(EventID, SyncDates);
                  MH = result;
                  var datestampResult = await WebControl.DownloadServerDatestamp();
                  if (!String.IsNullOrEmpty(datestampResult))
                  {
                    Datestamnp = datestampResult;
                  }

                  if (!String.IsNullOrEmpty(datestampResult) && MH != 0)
                  {
                    var dummyRows = _Database_Material_Dummy.GetItems().ToList();
                    if (dummyRows != null && dummyRows.Count > 0)
                    {
                      foreach (var dc in dummyRows)
                      {
                        // Rows are matched by doc_id; an existing handout is updated from its
                        // staged row, and a new one is inserted by id only.
                        if (_Database_Material.GetCountById(dc.doc_id) > 0)
                          _Database_Material.UpdateRecord(dc.doc_id, dc.sessionid, dc.url, dc.name, dc.type, dc.doctype, dc.size);
                        else
                          _Database_Material.InsertRecord(dc.doc_id);
                      }
                    }

                    _Database_Material_Dummy.DeleteItem();
                    _databaseSync.UpdateDataToSync("Material_Dummy", datestampResult.ToString());
                  }
                }
                else if ((EventID != "") && !String.IsNullOrEmpty(EventID))
                {
                  var result = await WebControl.Download_Material_Handout_Master(EventID);
                  MH = result;
                  var datestampResult = await WebControl.DownloadServerDatestamp();
                  if (!String.IsNullOrEmpty(datestampResult))
                  {
                    Datestamnp = datestampResult;
                  }

                  // The full path replaces the live table after any nonzero result without
                  // requiring a server stamp, and stores datestampResult as it was returned.
                  if (MH != 0)
                  {
                    _Database_Material.DeleteItem();
                    _Database_Material_Dummy.Move_material_Handouts_Data();
                    _Database_Material_Dummy.GetCount();
                    _Database_Material.GetCount();
                    _Database_Material_Dummy.DeleteItem();
                    _Database_Material.GetCount();

                    _databaseSync.UpdateDataToSync("Material_Dummy", datestampResult?.ToString());
                  }
                  else
                  {
                    // A zero result marks the table not synced with an empty stamp and drops the
                    // staging rows.
                    _databaseSync.UpdateDataToNotSync("Material_Dummy", "");
                    _Database_Material_Dummy.DeleteItem();
                  }
                }
              }
              materials_handouts_masterVariable = 0;

            #endregion
		}

		/// <summary>
		/// Presenter-session links: incremental or full download into the live table.
		/// </summary>
		private async Task Download_presenter_session_relativData()
		{
			var PS = 0;
						#region presenter_session_relativVariable;
							if (IsActiveConnection == 0)
							{
								// if connect get from web
								string SyncDates = "";

								SyncDates = _databaseSync.GateTimeStampLastSynched("P_S_relative_Dummy");
								if (!String.IsNullOrEmpty(SyncDates) && !String.IsNullOrEmpty(EventID) && DoFullRefresh == 0)
								{
									var result = await WebControl.Downloadpresenter_session_relativ_Local_UpdateData(EventID, SyncDates);
									PS = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									// In the incremental path a nonzero result alone is enough,
									// and the stamp is stored as it was returned.
									if (PS != 0)
									{
										var dummyRows = _Database_P_S_relative_Dummy.GetItems().ToList();

										if (dummyRows != null && dummyRows.Count > 0)
										{
											foreach (var dc in dummyRows)
											{

												// A link found by id is updated with its presenter
												// and session; a new one is inserted by id only.
												if (_Database_P_S_relative.GetCountById(dc.id) > 0)
													_Database_P_S_relative.UpdateRecord(dc.id, dc.presenterid, dc.sessionid);
												else
													_Database_P_S_relative.InsertRecord(dc.id);

											}

										}

										_Database_P_S_relative_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("P_S_relative_Dummy", datestampResult?.ToString());

									}
								}
								else if ((EventID != "") && !String.IsNullOrEmpty(EventID))
								{
									var result = await WebControl.Downloadpresenter_session_relativ_Local(EventID);
									PS = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (PS != 0 && !String.IsNullOrEmpty(datestampResult))
									{
										// The live links are emptied before the staging rows are
										// moved in, so links the server no longer lists disappear.
										_Database_P_S_relative.DeleteItem();
										_Database_P_S_relative_Dummy.Move_Presenter_session_relative_Data();
										_Database_P_S_relative_Dummy.DeleteItem();

										_databaseSync.UpdateDataToSync("P_S_relative_Dummy", datestampResult.ToString());

									}
									else
									{
										_databaseSync.UpdateDataToNotSync("P_S_relative_Dummy", "");
										_Database_P_S_relative_Dummy.DeleteItem();
									}
								}
							}
							presenter_session_relativVariable = 0;


						#endregion
		}

		/// <summary>
		/// My Schedule: replaces the local schedule with the server copy, keeping changes not yet sent.
		/// </summary>
		private async Task Download_MyScheduleData()
		{
			var My = 0;
						#region MyScheduleDataVariable
							if (IsActiveConnection == 0)
							{
								// if connect get from web

								var SyncDates = _databaseSync.GateTimeStampLastSynched("myschedule_Dummy");

								// My schedule is replaced from the server for the current user,
								// except for changes not yet sent. The stored stamp is read but never sent.
								if ((EventID != "") && !String.IsNullOrEmpty(EventID) && !String.IsNullOrEmpty(App.userInfo.userid))
								{
									var result = await WebControl.GetMyScheduleData(EventID,userInfo.userid);
									My = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (My != 0 && !String.IsNullOrEmpty(datestampResult))
									{
										// The local schedule is cleared before the server copy is
										// written back; entries changed locally and not uploaded
										// yet are kept as they are.
										_Database_myschedule.DeleteItem();
										var dummyRows = _Database_myschedule_Dummy.GetItems().ToList();
										if (dummyRows != null && dummyRows.Count > 0)
										{
											foreach (var dc in dummyRows)
											{
												// Every staged entry is inserted with its session,
												// event and user, and the same three numeric
												// arguments for each row.
												_Database_myschedule.insertintomyschedule(dc.sessionid, 1, 0, 1, dc.Eventid, dc.userid);

											}
										}


										_Database_myschedule_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("myschedule_Dummy", datestampResult.ToString());
									}
									else
									{
										// On failure the local schedule is kept as it was; only
										// the sync record is marked not synced.
										_databaseSync.UpdateDataToNotSync("myschedule_Dummy", "");
									}
								}
							}
							MyScheduleDataVariable = 0;

						#endregion
		}

		/// <summary>
		/// My Exhibitors: replaces the local list with the server copy, keeping changes not yet sent.
		/// </summary>
		private async Task Download_MyExhibitorData()
		{
			var My = 0;
						#region MyExhibitorDataVariable
							if (IsActiveConnection == 0)
							{
								// if connect get from web
								var SyncDates = _databaseSync.GateTimeStampLastSynched("myexhibitor_Dummy");

								if ((EventID != "") && !String.IsNullOrEmpty(EventID) && !String.IsNullOrEmpty(userInfo.userid))
								{
									var result = await WebControl.GetMyExhibitorData(EventID, userInfo.userid);
									My = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (My != 0 && !String.IsNullOrEmpty(datestampResult))
									{
										// The local list is cleared before the server copy is
										// inserted back, with each exhibitor id converted to text.
										_DatabaseMyExhibitorApp.DeleteItem();
										var dummyRows = _Database_MyExhibitor_Dummy.GetItems().ToList();
										if (dummyRows != null && dummyRows.Count > 0)
										{
											foreach (var dc in dummyRows)
											{
												_DatabaseMyExhibitorApp.insertintomyexhibitor(dc.exhibitor_id.ToString(), 1, 0, 1, dc.Eventid, dc.userid);
											}
										}


										_Database_MyExhibitor_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("myexhibitor_Dummy", datestampResult.ToString());
									}
									else
									{
										// On failure the local list is kept as it was; only the
										// sync record is marked not synced.
										_databaseSync.UpdateDataToNotSync("myexhibitor_Dummy", "");
									}
								}
							}
							MyExhibitorDataVariable = 0;

						#endregion
		}

		/// <summary>
		/// Filters: full download once a stamp exists.
		/// </summary>
		private async Task Download_FilterData()
		{
			var FE = 0;
						#region FilterDataVariable

							if (IsActiveConnection == 0)
							{
								// if connect get from web
								var SyncDates = _databaseSync.GateTimeStampLastSynched("Filterdata_Dummy");


								// Without a stored Filterdata_Dummy stamp nothing is downloaded,
								// and DoFullRefresh does not select a path here.
								if (!String.IsNullOrEmpty(SyncDates) && (EventID != "") && !String.IsNullOrEmpty(EventID))
								{
									var result = await WebControl.Download_FilterData(EventID);
									FE = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (FE != 0 && !String.IsNullOrEmpty(datestampResult))
									{
										// Staging rows are moved on without a live table being
										// cleared here first.
										_Database_Filterdata_Dummy.Move_Filter_Data_From_Web();
										_Database_Filterdata_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("Filterdata_Dummy", datestampResult.ToString());
									}
									else
									{
										_databaseSync.UpdateDataToNotSync("Filterdata_Dummy", "");
										_Database_Filterdata_Dummy.DeleteItem();
									}
								}
							}
							FilterdataVariable = 0;


						#endregion
		}

		/// <summary>
		/// Session topics: incremental or full download into the live table.
		/// </summary>
		private async Task Download_session_topics()
		{
			// PS receives the incremental result and TE the full one; nonzero is treated as
			// success.
			var PS = 0; var TE = 0;
						#region Session_topics_master_LocalVariable;


							if (IsActiveConnection == 0)
							{
								var SyncDates = "";

								SyncDates = _databaseSync.GateTimeStampLastSynched("Topic_Dummy");
								// Incremental path: a stored stamp, an event and no pending full
								// refresh.
								if (!String.IsNullOrEmpty(SyncDates) && !String.IsNullOrEmpty(EventID) && DoFullRefresh == 0)
								{

									var result = await WebControl.DownloadUpdatedSession_topics_master_Local(EventID, SyncDates);
									PS = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (PS != 0 && !String.IsNullOrEmpty(datestampResult))
									{

										var dummyRows = _Database_Topic_Dummy.GetItems().ToList();
										if (dummyRows != null && dummyRows.Count > 0)
										{
											foreach (var dc in dummyRows)
											{

												// A topic found by id is updated from its staged
												// row; a new one is inserted by id only.
												if (_Database_Topic.GetCountByID(dc.id) > 0)
													_Database_Topic.UpdateRecord(dc.sessionsid, dc.session_theme, dc.session_themeToLower, dc.id);
												else
													_Database_Topic.InsertRecord(dc.id);

											}
										}
										_Database_Topic_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("Topic_Dummy", datestampResult.ToString());

									}
									else
									{
										// A failed incremental download marks Topic_Dummy not
										// synced but leaves the staging rows, unlike the failure
										// case of the full path.
										_databaseSync.UpdateDataToNotSync("Topic_Dummy", "");
									}


									PS = 0;
								}
								else if ((EventID != "") && !String.IsNullOrEmpty(EventID))
								{
									var result = await WebControl.DownloadSession_topics_master_Local(EventID);
									TE = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (TE != 0 && !String.IsNullOrEmpty(datestampResult))
									{
										// The live topics are emptied before the staging rows are
										// moved in, so topics the server no longer lists
										// disappear.
										_Database_Topic.DeleteItem();
										_Database_Topic_Dummy.Move_Topic_Data();
										_Database_Topic_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("Topic_Dummy", datestampResult.ToString());
									}
									else
									{
										_databaseSync.UpdateDataToNotSync("Topic_Dummy", "");
										_Database_Topic_Dummy.DeleteItem();
									}
								}
							}
							Session_topics_master_LocalVariable = 0;

						#endregion
		}

		/// <summary>
		/// Session types: incremental or full download into the live table.
		/// </summary>
		private async Task Download_session_types()
		{
			var PS = 0; var STH = 0;
						#region Session_types_master_LocalVariable;

							if (IsActiveConnection == 0)
							{
								var SyncDates = "";

								SyncDates = _databaseSync.GateTimeStampLastSynched("type_Dummy");
								// Incremental path: a stored stamp, an event and no pending full
								// refresh.
								if (!String.IsNullOrEmpty(SyncDates) && !String.IsNullOrEmpty(EventID) && DoFullRefresh == 0)
								{
									var result = await WebControl.DownloadUpdatedSession_types_master_Local(EventID, SyncDates);
									PS = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (PS != 0 && !String.IsNullOrEmpty(datestampResult))
									{

										var dummyRows = _Database_type_Dummy.GetItems().ToList();
										if (dummyRows != null && dummyRows.Count > 0)
										{
											foreach (var dc in dummyRows)
											{

												// Ids are converted to text for the lookup, the
												// update and the insert.
												if (_Database_type.GetCountByID(dc.id.ToString()) > 0)
													_Database_type.UpdateRecord(dc.sessionsid, dc.session_theme, dc.session_themeToLower, dc.id.ToString());
												else
													_Database_type.InsertRecord(dc.id.ToString());
											}
										}
										_Database_type_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("type_Dummy", datestampResult.ToString());

									}
									else
									{
										// A failed incremental download marks type_Dummy not
										// synced and leaves the staging rows in place.
										_databaseSync.UpdateDataToNotSync("type_Dummy", "");
									}

									PS = 0;
								}
								else if ((EventID != "") && !String.IsNullOrEmpty(EventID))
								{
									var result = await WebControl.DownloadSession_types_master_Local(EventID);
									STH = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (STH != 0 && !String.IsNullOrEmpty(datestampResult))
									{
										// The live types are emptied before the staging rows are
										// moved in.
										_Database_type.DeleteItem();
										_Database_type_Dummy.Move_Type_Data();
										_Database_type_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("type_Dummy", datestampResult.ToString());
									}
									else
									{
										_databaseSync.UpdateDataToNotSync("type_Dummy", "");
										_Database_type_Dummy.DeleteItem();
									}
								}
							}
							Session_types_master_LocalVariable = 0;

						#endregion
		}

		/// <summary>
		/// Session audiences: incremental or full download into the live table.
		/// </summary>
		private async Task Download_session_audience()
		{
			var PS = 0; var SA = 0;
						#region Session_audience_master_LocalVariable;

							if (IsActiveConnection == 0)
							{
								var SyncDates = "";

								SyncDates = _databaseSync.GateTimeStampLastSynched("audience_Dummy");
								// Incremental path: a stored stamp, an event and no pending full
								// refresh.
								if (!String.IsNullOrEmpty(SyncDates) && !String.IsNullOrEmpty(EventID) && DoFullRefresh == 0)
								{
									var result = await WebControl.DownloadupdatedSession_audience_master_Local(EventID, SyncDates);
									PS = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (PS != 0 && !String.IsNullOrEmpty(datestampResult))
									{
										var dummyRows = _Database_audience_Dummy.GetItems().ToList();
										if (dummyRows != null && dummyRows.Count > 0)
										{
											foreach (var dc in dummyRows)
											{
												// Ids are converted to text; a match is updated from
												// its staged row and anything else is inserted by id
												// only.
												if (_Database_audience.GetCountByID(dc.id.ToString()) > 0)
													_Database_audience.UpdateRecord(dc.sessionsid, dc.session_theme, dc.session_themeToLower, dc.id.ToString());
												else
													_Database_audience.InsertRecord(dc.id.ToString());
											}
										}
										_Database_audience_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("audience_Dummy", datestampResult.ToString());

									}
									else
									{
										// A failed incremental download marks audience_Dummy not
										// synced and leaves the staging rows in place.
										_databaseSync.UpdateDataToNotSync("audience_Dummy", "");
									}

									PS = 0;
								}
								else if ((EventID != "") && !String.IsNullOrEmpty(EventID))
								{
									var result = await WebControl.DownloadSession_audience_master_Local(EventID);
									SA = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (SA != 0 && !String.IsNullOrEmpty(datestampResult))
									{
										// The live audiences are emptied before the staging rows
										// are moved in.
										_Database_audience.DeleteItem();
										_Database_audience_Dummy.Move_Audinence_Data();
										_Database_audience_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("audience_Dummy", datestampResult.ToString());
									}
									else
									{
										_databaseSync.UpdateDataToNotSync("audience_Dummy", "");
										_Database_audience_Dummy.DeleteItem();
									}
								}
							}
							Session_audience_master_LocalVariable = 0;

						#endregion
		}

		/// <summary>
		/// Session themes: incremental or full download into the live table.
		/// </summary>
		private async Task Download_theme()
		{
			var PS = 0; var STheme = 0;
						#region Session_theme_master_LocalVariable;

							if (IsActiveConnection == 0)
							{
								var SyncDates = "";

								SyncDates = _databaseSync.GateTimeStampLastSynched("theme_Dummy");
								// Incremental path: a stored stamp, an event and no pending full
								// refresh.
								if (!String.IsNullOrEmpty(SyncDates) && !String.IsNullOrEmpty(EventID) && DoFullRefresh == 0)
								{
									var result = await WebControl.DownloadUpdatedeSession_theme_master_Local(EventID, SyncDates);
									PS = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (PS != 0 && !String.IsNullOrEmpty(datestampResult))
									{
										var dummyRows = _Database_theme_Dummy.GetItems().ToList();
										if (dummyRows != null && dummyRows.Count > 0)
										{
											foreach (var dc in dummyRows)
											{
												// Ids are converted to text; a match is updated from
												// its staged row and anything else is inserted by id
												// only.
												if (_Database_theme.GetCountByID(dc.id.ToString()) > 0)
													_Database_theme.UpdateRecord(dc.sessionsid, dc.session_theme, dc.session_themeToLower, dc.id.ToString());
												else
													_Database_theme.InsertRecord(dc.id.ToString());
											}

										}
										_Database_theme_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("theme_Dummy", datestampResult.ToString());

									}
									else
									{
										// A failed incremental download marks theme_Dummy not
										// synced and leaves the staging rows in place.
										_databaseSync.UpdateDataToNotSync("theme_Dummy", "");
									}

									PS = 0;
								}
								else if ((EventID != "") && !String.IsNullOrEmpty(EventID))
								{
									var result = await WebControl.DownloadSession_theme_master_Local(EventID);
									STheme = result;
									var datestampResult = await WebControl.DownloadServerDatestamp();
									if (!String.IsNullOrEmpty(datestampResult))
									{
										Datestamnp = datestampResult;
									}

									if (STheme != 0 && !String.IsNullOrEmpty(datestampResult))
									{
										// The live themes are emptied before the staging rows are
										// moved in.
										_Database_theme.DeleteItem();
										_Database_theme_Dummy.Move_Theme_Data();
										_Database_theme_Dummy.DeleteItem();
										_databaseSync.UpdateDataToSync("theme_Dummy", datestampResult.ToString());
									}
									else
									{
										_databaseSync.UpdateDataToNotSync("theme_Dummy", "");
										_Database_theme_Dummy.DeleteItem();
									}
								}
							}
							Session_theme_master_LocalVariable = 0;
						#endregion
		}

		/// <summary>
		/// Display messages of the current event.
		/// </summary>
		private async Task Download_displaymessage()
		{
			// Skipped without an event; there is no busy flag or connection check here.
			if (!String.IsNullOrEmpty(EventID))
				await WebControl.DownloadDisplaymessage(EventID);
		}

		/// <summary>
		/// Posts every queued message to staff, through the same section as SendCustomEmail.
		/// </summary>
		private async void Post_AllMessageToServer(int flag)
		{
			// async void, so the caller cannot await it, and an exception from SendCustomEmail is
			// not returned to the caller. While a pass is in the message section the flag is 1, so
			// this call does nothing, and unsent messages wait for a later call.
			if (SendCustomMessageVariable == 0) { SendCustomMessageVariable = 1; await SendCustomEmail(flag); }
		}
	}
}
