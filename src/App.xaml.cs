/*
 * Runs the app's start-up and background work: it asks for camera and location permissions, loads
 * the event theme from local storage or downloads it when the store is empty and the server
 * answers, and runs a self-rescheduling notification check. When the app opens, OnAppOpened
 * refreshes the server date stamp. On its first run only, it then waits for the start-up pass and
 * the theme load, reloads the theme, and starts uploads, notification fetching and the timers.
 * Each notification check queues unfired stored notifications and session-full alerts onto the
 * main thread through small context objects that share one NotificationCounter, then marks them
 * fired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Plugin.Connectivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using TelneTo.Helpers;
using TelneTo.CommonClasses;
using TelneTo.Models;
using TelneTo.Page_Navigation.Services;
using TelneTo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelneTo
{
	partial class App 
	{
		private sealed partial class StaticHandlers
		{
			//Permission Services
			public static async Task AppPermissionsServices()
			{
				// Camera permission is requested only when the current status is anything other
				// than Granted, such as Denied or Unknown.
				var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
				if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
				{
					await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera);
					var camera = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
					var status = camera[Permission.Camera];
				}
			}

			public static async void ClearNotification()
			{
				// Errors from the platform notification service are reported to App Center and not
				// rethrown. This includes a NullReferenceException when no implementation is
				// registered.
				try
				{
					DependencyService.Get<INotification>().ClearNotification();
				}
				catch (Exception ex)
				{
					Crashes.TrackError(ex);
				}
			}
		}

		private async Task OnRequestLocationStatusPermission()
		{
			// The location permission is requested only when it is not already granted.
			if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location) != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
				await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
		}

		/// <summary>
		/// Sets the theme globals and NoThemeData. The returned int stays 0 on every path, so
		/// callers read the outcome from NoThemeData.
		/// </summary>
		private async Task<int> LoadTheme()
		{
			bool reachable = false;
			// Reachability is only probed when the device reports a connection. Otherwise
			// reachable stays false and no download is attempted.
			if ((CrossConnectivity.Current.IsConnected ? "Connected" : "No Connection") == "Connected")
			{
				try
				{
					reachable = await CrossConnectivity.Current.IsRemoteReachable("www.eventhost.example", 80, 5000);
				}
				catch (Exception ex)
				{
					// A probe that throws sets IsActiveConnection to 1 and leaves reachable false.
					IsActiveConnection = 1;
					Crashes.TrackError(ex);
				}
			}
			int result = 0;
			// A download happens only when the server answered and the local theme table is empty.
			// When rows are already stored, the else-if branch reads them instead, even while
			// online.
			if (reachable && this._database_Theme.GetCount() < 1)
			{
				try
				{
					// A return of 1 counts as success. Any other value, or an exception, sets
					// NoThemeData to 1.
					if (await WebControl.Download_Theme_From_AppCs() == 1)
					{
						NoThemeData = 0;
					}
					else
					{
						NoThemeData = 1;
					}
				}
				catch (Exception ex)
				{
					Crashes.TrackError(ex);
					NoThemeData = 1;
				}
			}
			else if (this._database_Theme.GetCount() > 0)
			{
				List<ThemeDataLOCAL> items = this._database_Theme.GetItems();
				// If GetItems returns an empty list despite a positive count, NoThemeData keeps
				// its previous value.
				if (items.Count<ThemeDataLOCAL>() > 0)
				{
					// Every row overwrites the same globals, so with several rows the last one
					// returned wins.
					foreach (ThemeDataLOCAL item in items)
					{
						BackgroundColour = item.background;
						LogoPathLocal = item.ThumbnailFilePath;
						LogoPathServer = item.banner;
						MenuTextColour = item.menu_text_color;
						LogoPathOrig = item.LogoImage_for_Android;
						EventID = item.event_id;
						notifications_interval = item.notification_time_interval;
						synch_interval = item.synch_time_interval;
						TimeZone = item.timezone;
						hostmessagetime = item.host_allowed_delay;
					}
					NoThemeData = 0;
				}
			}
			else
			{
				// Reached when the table is empty and the server was not reachable, for example
				// with no connection and nothing stored.
				NoThemeData = 1;
			}
			return result;
		}

		private async void OnAppOpened()
		{
			App.isAppOpen = true;
			try
			{
				// An empty reply keeps the date stamp saved in Application.Properties by an
				// earlier run, so the notification query still gets a date.
				string result = await WebControl.Getserverdatestamp();
				if (!string.IsNullOrEmpty(result))
				{
					App.Datestamnp = result;
					global::Xamarin.Forms.Application.Current.Properties["Datestamnp"] = App.Datestamnp;
				}
				else if (global::Xamarin.Forms.Application.Current.Properties.ContainsKey("Datestamnp"))
				{
					App.Datestamnp = (global::Xamarin.Forms.Application.Current.Properties["Datestamnp"] as string);
				}
				// internaltimer is set before the upload and notification loops and the two timers
				// start, so reopening the app does not start a second copy of any of them.
				if (App.internaltimer == 0)
				{
					App.internaltimer = 1;
					// The loop's first steps replace My Schedule and My Exhibitors from the server, so
					// it starts once the start-up pass has uploaded the offline queue; the timers take
					// the event's intervals from the theme, once the start's download has stored it.
					await startUpPass.Unwrap();
					await themeLoad;
					await LoadTheme();
					this.UpdateDataToServer(1);
					this.GetNotification(1);
					this.StartNotificationTimer();
					this.Start_Periodic_Sync();
				}
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
		}

		/// <summary>
		/// Shared by every context created in one check. iCount is the running number passed to
		/// CreateNotification, and anyShown records that at least one notification was queued.
		/// </summary>
		private sealed class NotificationCounter
		{
			public int iCount;
			public int anyShown;
			public App app;

			public NotificationCounter()
			{
			}

			internal async void RaiseUpdateNotifications()
			{
				try
				{
					// Copying the event to a local before the null check means the call cannot hit
					// null if the last handler unsubscribes in between.
					var handlers = UpdateNotifications;
					if (handlers != null)
					{
						// The sender is the App instance and the event args are null, so handlers
						// must not read the args.
						handlers(this.app, null);
					}
				}
				catch (Exception ex)
				{
					Crashes.TrackError(ex);
				}
				// The counter is reset after the event is raised, whether or not a handler threw,
				// because the catch above reports and swallows all exceptions.
				this.anyShown = 0;
			}
		}

		/// <summary>
		/// Carries one notification and the shared counter into a main-thread callback.
		/// ShowNotification reads counter.iCount when it runs, not when it is queued, so it sees
		/// whatever count the check has reached by then.
		/// </summary>
		private sealed class FirstNotificationContext
		{
			public Models.Notification notification;

			public NotificationCounter counter;

			public FirstNotificationContext()
			{
			}

			internal async void ShowNotification()
			{
				try
				{
					DependencyService.Get<INotification>().CreateNotification(this.notification.title, this.notification.description, this.counter.iCount);
				}
				catch (Exception ex)
				{
					Crashes.TrackError(ex);
				}
			}
		}

		/// <summary>
		/// Same shape as FirstNotificationContext. Errors from the notification service are
		/// reported, not thrown.
		/// </summary>
		private sealed class SecondNotificationContext
		{
			public Models.Notification notification;

			public NotificationCounter counter;

			public SecondNotificationContext()
			{
			}

			internal async void ShowNotification()
			{
				try
				{
					DependencyService.Get<INotification>().CreateNotification(this.notification.title, this.notification.description, this.counter.iCount);
				}
				catch (Exception ex)
				{
					Crashes.TrackError(ex);
				}
			}
		}

		private sealed class ThirdNotificationContext
		{
			public Models.Notification notification;

			public NotificationCounter counter;

			public ThirdNotificationContext()
			{
			}

			internal async void ShowNotification()
			{
				try
				{
					DependencyService.Get<INotification>().CreateNotification(this.notification.title, this.notification.description, this.counter.iCount);
				}
				catch (Exception ex)
				{
					Crashes.TrackError(ex);
				}
			}
		}

		/// <summary>
		/// Same as the other contexts but holds a SessionFullNotification, whose title and
		/// description are passed to CreateNotification.
		/// </summary>
		private sealed class SessionFullNotificationContext
		{
			public Models.SessionFullNotification notification;

			public NotificationCounter counter;

			public SessionFullNotificationContext()
			{
			}

			internal async void ShowNotification()
			{
				try
				{
					DependencyService.Get<INotification>().CreateNotification(this.notification.title, this.notification.description, this.counter.iCount);
				}
				catch (Exception ex)
				{
					Crashes.TrackError(ex);
				}
			}
		}

		/// <summary>
		/// The timer fires once: its callback returns false, and CheckNotificationIfAny calls this
		/// method again when it finishes. Because of that, notifications_interval is read afresh
		/// for every check.
		/// </summary>
		private async void StartNotificationTimer()
		{
			// Falls back to 60 seconds while no interval is set: notifications_interval stays 0
			// until a theme is loaded.
			if (notifications_interval <= 0)
			{
				notifications_interval = 60d;
			}
			Device.StartTimer(TimeSpan.FromSeconds(notifications_interval), delegate
			{
				// The check runs as a pool task so its database and network work stay off the main
				// thread. The timer callback does not wait for it.
				Task.Factory.StartNew(new Func<Task>(async () => await this.CheckNotificationIfAny()));
				return false;
			});
		}

		/// <summary>
		/// Shows a device notification for each stored notification and session-full alert not
		/// yet shown, marks them shown, tells Home to rebuild its list, and schedules the next
		/// check.
		/// </summary>
		private async Task CheckNotificationIfAny()
		{
			try
			{
				// Organisation users are checked under the literal user "exhibitor", and everyone
				// else under their user id. The check is skipped when the user or EventID is
				// empty.
				string user = isORG_User == "1" ? "exhibitor" : userInfo?.userid;
				if (isAppOpen && !string.IsNullOrEmpty(EventID) && !string.IsNullOrEmpty(user))
				{
					NotificationCounter counter = new NotificationCounter { app = this };
					foreach (Models.Notification item in _Database_Notification.GetItemsForHome(Datestamnp, user).Where(n => n.IsfiredNotification == 0))
					{
						// The row is deleted and saved again with IsfiredNotification set to 1, so
						// the next check's filter skips it.
						_Database_Notification.DeleteRecordByID(item.id);
						item.IsfiredNotification = 1;
						_Database_Notification.SaveItem(item);
						// Example: two unfired items raise iCount to 1 and then 2, possibly before
						// either callback has run.
						counter.iCount++;
						counter.anyShown = 1;
						Device.BeginInvokeOnMainThread(new FirstNotificationContext { notification = item, counter = counter }.ShowNotification);
					}
					// Session-full alerts arrive from fullsessions.json for user accounts only.
					SessionFullNotificationData sessionFull = new SessionFullNotificationData();
					if (isORG_User != "1")
						await new WebControl().CallStreamSessionList(user, EventID, Datestamnp);
					List<Models.SessionFullNotification> alerts = sessionFull.getAllItem();
					// Nothing is rewritten unless at least one alert is unfired. In that case
					// DeleteItem is called and every alert is saved back marked 1. With three
					// alerts of which one is unfired, one notification is shown and all three are
					// stored as fired.
					if (alerts.Any(n => n.IsfiredNotification == 0))
					{
						sessionFull.DeleteItem();
						foreach (Models.SessionFullNotification item in alerts)
						{
							if (item.IsfiredNotification == 0)
							{
								counter.iCount++;
								counter.anyShown = 1;
								Device.BeginInvokeOnMainThread(new SessionFullNotificationContext { notification = item, counter = counter }.ShowNotification);
							}
							item.IsfiredNotification = 1;
							sessionFull.SaveItem(item);
						}
					}
					// Home is told to rebuild its list once per check, after all notifications are
					// queued, and only if one was shown.
					if (counter.anyShown == 1)
						Device.BeginInvokeOnMainThread(counter.RaiseUpdateNotifications);
				}
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
			// Placed after the catch so the next check is scheduled even when this one throws or
			// is skipped.
			this.StartNotificationTimer();
		}

		private sealed partial class RefreshContext
		{
			public bool Reachable;
			/// <summary>
			/// Back reference that UpdateData uses to reach the instance method UpdateDataToServer.
			/// </summary>
			public App app;

			public int DS;
			public int PM;
			public int ES;
			public int ddd;
			public int MH;
			public int PS;
			public int My;
			public int FE;
			public int TE;
			public int STH;
			public int SA;
			public int STheme;

			public Action updateAction;

			public Func<Task> refreshAction;

			public RefreshContext()
			{
			}

			internal bool OnTimerTick()
			{
				// The Func wrapping RefreshData is created on the first tick and reused
				// afterwards. Returning false stops this timer, so each tick schedules exactly one
				// refresh.
				Task.Factory.StartNew(this.refreshAction ?? (this.refreshAction = new Func<Task>(this.RefreshData)));
				return false;
			}

			internal void UpdateData()
			{
				this.app.UpdateDataToServer(1);
			}
		}
	}
	
}
