using Xamarin.Forms;

namespace TelneTo.Controls
{
    /// <summary>
    /// Adds nothing to Picker.
    /// </summary>
    public class MyPicker : Picker
    {
    }
}
