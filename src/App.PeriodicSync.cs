/*
 * Refreshes conference data on a repeating timer. Each tick raises up to seven update events, each
 * on its own background task: sessions, presenters, exhibitors, the all-session evaluation report,
 * the presenter and exhibitor contact views, and the user's exhibitor. A per-event flag marks a
 * refresh as running, so a tick skips any refresh whose previous run has not yet returned.
 * Exceptions from handlers are reported to App Center Crashes and swallowed, so one failing
 * refresh does not stop the others or the timer.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using Xamarin.Forms;
using TelneTo.Data;
using TelneTo.REST.BelroRexLocalServices;
using Microsoft.AppCenter.Crashes;
namespace TelneTo
{
    public partial class App : Application
    {
        /// <summary>
        /// The flags are locals captured by the timer lambda. Each call to this method therefore
        /// gets its own set of flags and starts another independent timer alongside any earlier
        /// one.
        /// </summary>
        async void Start_Periodic_Sync()
        {
            // The in-progress flags are shared by every tick, so a refresh still running from an
            // earlier tick is not started again.
            int sessionchanged = 0, presenterchanged = 0, exhibitorchanged = 0, Allsessionevaluations = 0, presenterviewcontactupdate = 0, Exhibitorviewcontact = 0, myexhibitor = 0;
            IsActiveConnection = 0;
            // Falls back to 300 seconds (five minutes) while no interval is set: synch_interval
            // stays 0 until a stored theme is loaded, and a 0 s timer would fire without pause.
            if (synch_interval <= 0)
            {
                synch_interval = 300;
            }
            // Device.StartTimer runs this callback on the UI thread after each interval. The
            // callback only sets flags and queues tasks, so the handlers themselves run on
            // background threads rather than on the UI thread.
            Device.StartTimer(TimeSpan.FromSeconds(synch_interval), () =>
            {
                // Example with a 300 s interval: a session refresh started at 300 s that runs
                // until 700 s is skipped by the 600 s tick. It starts again at the 900 s tick.
                if (sessionchanged == 0)
                {
                    sessionchanged = 1;
                    // The flag is set before the task is queued. A later tick therefore sees it as
                    // running even if the task has not started yet.
                    Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            // A null event means nothing has subscribed. That refresh then does no
                            // work on this tick, but its flag is still cleared below.
                            if (Updatesessions != null)
                                Updatesessions(this, null);
                        }
                        catch (Exception ex)
                        {
                            // The exception is logged as a handled error and not rethrown, so the
                            // flag reset after the catch still runs.
                            Crashes.TrackError(ex);
                        }
                        // The flag is cleared once the handler call returns, whether it succeeded
                        // or threw. The next tick can then start this refresh again.
                        sessionchanged = 0;
                    });
                }
                if (presenterchanged == 0)
                {
                    presenterchanged = 1;
                    Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            if (UpdatePresenter != null)
                                UpdatePresenter(this, null);
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                        }
                        presenterchanged = 0;
                    });
                }
                if (exhibitorchanged == 0)
                {
                    exhibitorchanged = 1;
                    Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            if (UpdateExhibitor != null)
                                UpdateExhibitor(this, null);
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                        }
                        exhibitorchanged = 0;
                    });
                }
                // This refresh and the ones below follow the same pattern: check the flag, set it,
                // raise the event on a background task, report any exception and clear the flag.
                if (Allsessionevaluations == 0)
                {
                    Allsessionevaluations = 1;
                    Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            if (UpdateAllSessionEvaluationReport != null)
                                UpdateAllSessionEvaluationReport(this, null);
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                            Allsessionevaluations = 0;
                        }
                        Allsessionevaluations = 0;
                    });
                }
                if (presenterviewcontactupdate == 0)
                {
                    presenterviewcontactupdate = 1;
                    Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            if (Updatepresenterviewcontact != null)
                                Updatepresenterviewcontact(this, null);
                        }
                        catch (Exception ex)
                        {
                            presenterviewcontactupdate = 0;
                            Crashes.TrackError(ex);
                        }
                        presenterviewcontactupdate = 0;
                    });
                }
                if (Exhibitorviewcontact == 0)
                {
                    Exhibitorviewcontact = 1;
                    Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            if (UpdateExhibitorviewcontact != null)
                                UpdateExhibitorviewcontact(this, null);
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                            Exhibitorviewcontact = 0;
                        }
                        Exhibitorviewcontact = 0;
                    });
                }
                if (myexhibitor == 0)
                {
                    myexhibitor = 1;
                    Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            if (UpdateMyExhibitor != null)
                                UpdateMyExhibitor(this, null);
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                            myexhibitor = 0;
                        }
                        myexhibitor = 0;
                    });
                }
                // Returning true keeps the timer repeating at the same interval. Nothing in this
                // method ever returns false to stop it.
                return true;
            });
        }
    }
}
