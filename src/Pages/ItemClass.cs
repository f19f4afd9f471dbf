/*
 * Holds the data for one list item and tells bound views when its visibility flag changes. The
 * constructor fills every field once. Only LeftVisible raises PropertyChanged, through
 * OnPropertyChanged.
 */
using Acr.UserDialogs;
using ModernHttpClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Net.Http;
using Microsoft.AppCenter.Crashes;

namespace TelneTo.Pages
{
    public class ItemClass : INotifyPropertyChanged
    {
        private bool _leftVisible;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name, and does nothing when no handler is
        /// attached.
        /// </summary>
        public void OnPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
        public bool LeftVisible
        {
            set
            {
                // Setting the same value again raises no event, so assigning false twice notifies
                // nobody.
                if (value != _leftVisible)
                {
                    _leftVisible = value;
                    OnPropertyChanged("LeftVisible");
                }
            }
            get
            {
                return _leftVisible;
            }
        }

        /// <summary>
        /// These auto-properties raise no change event, so later edits to them are not pushed to
        /// bound views.
        /// </summary>
        public string id { set; get; }
        public int sessionID { set; get; }
        public string title { set; get; }
        public string status { set; get; }
        public string start { set; get; }
        public int IsFromNotification { set; get; }
        public string urgent { set; get; }
        public string color { set; get; }
        public ItemClass(string Title, string ID, int sessionID, string status, string start, int IsFromNotification, string urgent, string color)
        {
            title = Title;
            id = ID;
            this.sessionID = sessionID;
            this.status = status;
            this.start = start;
            this.IsFromNotification = IsFromNotification;
            this.urgent = urgent;
            this.color = color;
            // The backing field already defaults to false, so this assignment raises no event.
            LeftVisible = false;
        }
    }
}
