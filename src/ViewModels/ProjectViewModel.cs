using System.Collections.ObjectModel;
using System.Linq;
using TelneTo.Models;
using TelneTo.Pages;

namespace TelneTo.ViewModels
{
    /// <summary>
    /// Binding context of Home's swipe list: the notifications of the current user as ItemClass
    /// rows. "showOnlyActive" loads the active ones, any other mode the archived ones; organisation
    /// users query by "exhibitor" as Home does.
    /// </summary>
    public class ProjectViewModel
    {
        public ObservableCollection<ItemClass> Items { get; }

        public ProjectViewModel(string mode, string datestamp)
        {
            master_notification_DB database = new master_notification_DB();
            string user = App.isORG_User == "1" ? "exhibitor" : App.userInfo.userid;
            var rows = mode == "showOnlyActive" ? database.GetItemsForHome(datestamp, user) : database.GetItemsForHomeArchived(datestamp, user);
            Items = new ObservableCollection<ItemClass>(rows.Select(n => new ItemClass(n.title, n.id, n.sessionID, n.status, n.start, n.IsFromNotification, n.urgent, n.color)));
        }
    }
}
