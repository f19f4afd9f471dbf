using System.IO;
using Newtonsoft.Json;
using TelneTo.Models;

namespace TelneTo
{
    /// <summary>
    /// Writes the downloaded contact lists and evaluations to their cache files. The file holds
    /// the reply itself, so its root keys (MyPresenters, MyExhibitors) are read back directly.
    /// The callers then take the download from where the pages read it: the contacts from their
    /// staging tables, the evaluations from the signed-in presenter's evaluation report.
    /// </summary>
    public class LocalFileManager
    {
        static readonly LocalFileManager instance = new LocalFileManager();

        public static LocalFileManager getInstance()
        {
            return instance;
        }

        public void UpdateFile(string path, Return_Sharelist_folder content)
        {
            string reply = JsonConvert.SerializeObject(content.MyPressentersList ?? content.Presentereval);
            File.WriteAllText(path, reply);
            if (content.MyPressentersList is PresenterContact.RootObject presenters && presenters.MyPresenters != null)
            {
                presenters.MyPresenters.ForEach(new Dummy_Presenterconatcts_Data().SaveItem);
            }
            else if (content.MyPressentersList is TotalExhibitorContacts.RootObject exhibitors && exhibitors.MyExhibitors != null)
            {
                Dummy_ExhibitorsContactData staged = new Dummy_ExhibitorsContactData();
                foreach (TotalExhibitorContacts contact in exhibitors.MyExhibitors)
                {
                    // A downloaded contact is the server's copy.
                    contact.issynched = 1;
                    staged.SaveItem(contact);
                }
            }
            else if (content.Presentereval != null)
            {
                // With no evaluations the report is gone and the page says so.
                Sesion_Evaluation_Report_data report = new Sesion_Evaluation_Report_data();
                report.Delete_Item(App.userInfo.presenter_id);
                if (content.Presentereval.session_eval?.Count > 0)
                    report.Insert_Item(App.userInfo.presenter_id, reply);
            }
        }
    }
}
