/*
 * Plain property bag describing a downloaded file: its session and user IDs, source URL, name,
 * local path and an integer completion flag.
 */
using PCLStorage;
using Plugin.Connectivity;
using System.Net.Http;
using ModernHttpClient;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace TelneTo.Models
{
    public class DownloadedFiles
    {

        public int id { get; set; }
        public string sessionID { get; set; }
        public string URL { get; set; }
        public string name { get; set; }

        public int isDownloadComleted { get; set; }
        public string localpath { get; set; }
        public string UserID { get; set; }

    }
}
