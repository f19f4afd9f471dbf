// What the phone itself shows for the app: opened files, toasts and device notifications, on the text screen.
using System.IO;
using System.Net;
using TelneTo.Phone;

namespace TelneTo.Head
{
    public class PhoneDevice : FIleOpener, ToastMessage, INotification
    {
        // url is the file's local path, as the app keeps it; else the file is looked for by name in Downloads.
        public void DisplayFile(string FileName, string url)
        {
            string name = WebUtility.UrlDecode(FileName);
            string path = File.Exists(url) ? url : Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, "Downloads", name ?? "");
            Screen.Show("opened file: " + name + (File.Exists(path) ? " (" + new FileInfo(path).Length + " bytes)" : " (missing)"));
        }

        public void ShowToast(string message) => Screen.Show("toast: " + message);

        public void CreateNotification(string alertAction, string alertBody, int ID) => Screen.Notify(ID, alertAction, alertBody);

        public void ClearNotification() => Screen.ClearNotifications();
    }
}
