// Replaces the NuGet package "ZXing.Net.Mobile.Forms" (namespace ZXing.Net.Mobile.Forms), which NuGet does not serve
// here. The camera is the phone's: the phone stand-in calls RaiseScanResult with a ZXing.Result built from the text
// the user types, and the page raises OnScanResult while it is scanning. Result comes from the served ZXing.Net.
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning { get; set; } = true;

        public void RaiseScanResult(Result result)
        {
            if (IsScanning)
                OnScanResult?.Invoke(result);
        }
    }
}
