using Xamarin.Forms;

namespace TelneTo.Controls
{
    /// <summary>
    /// Adds nothing to ListView; its callers fill ItemsSource themselves.
    /// </summary>
    public class InfiniteListView : ListView
    {
    }
}
