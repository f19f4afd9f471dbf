/*
 * Subclasses WebView with no added members or behavior of its own.
 */
using Xamarin.Forms;

namespace TelneTo.Controls
{
    public class MyWebview : WebView
    {
        public MyWebview()
        {
        }
    }


}
