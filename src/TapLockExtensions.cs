using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TelneTo
{
    /// <summary>
    /// Tap guard for pages that implement ITapLock. The first tap takes the lock and goes on; any
    /// tap on the same page while the lock is held is refused. No caller releases the lock, so it
    /// releases itself when the page appears again (the user came back from the page the tap
    /// opened) or after HoldMilliseconds, which covers a double tap and the start of the
    /// navigation or request the first tap began.
    /// </summary>
    public static class TapLockExtensions
    {
        const int HoldMilliseconds = 1000;

        /// <summary>
        /// True when the lock was free and is now taken; false when a tap already holds it.
        /// TapLockVars is a struct, so the whole value is assigned back.
        /// </summary>
        public static bool AcquireTapLock(this ITapLock tapLock)
        {
            if (tapLock.TapLockVars.Locked)
                return false;
            tapLock.TapLockVars = new TapLockVars { Locked = true };
            ReleaseTapLock(tapLock);
            return true;
        }

        static async void ReleaseTapLock(ITapLock tapLock)
        {
            Page page = tapLock as Page;
            TaskCompletionSource<bool> appeared = new TaskCompletionSource<bool>();
            EventHandler onAppearing = (sender, e) => appeared.TrySetResult(true);
            if (page != null)
                page.Appearing += onAppearing;
            await Task.WhenAny(appeared.Task, Task.Delay(HoldMilliseconds));
            if (page != null)
                page.Appearing -= onAppearing;
            tapLock.TapLockVars = new TapLockVars { Locked = false };
        }
    }
}
