using Xamarin.Forms;

namespace TelneTo.Controls
{
    /// <summary>
    /// Adds nothing to Entry.
    /// </summary>
    public class MyEntry : Entry
    {
    }
}
