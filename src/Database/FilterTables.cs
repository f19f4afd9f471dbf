using System.Collections.Generic;
using System.Linq;
using SQLite;
using TelneTo.Models;
using TelneTo.Services;

namespace TelneTo
{
    /// <summary>
    /// The session filter options (rows FilterdataFrom_Web). Type is one of "Topics", "Themes",
    /// "Audiences" or "Types"; Ischecked is 1 for a ticked option. Options keep SortOrder.
    /// </summary>
    public class FilterData
    {
        private SQLiteConnection database;

        public FilterData()
        {
            database = App.GetConnection();
            database.CreateTable<FilterdataFrom_Web>();
        }

        public int GetCount() => database.Table<FilterdataFrom_Web>().Count();

        public void DeleteItem() => database.DeleteAll<FilterdataFrom_Web>();

        /// <summary>
        /// One row per filter type, in order of first appearance.
        /// </summary>
        public List<FilterdataFrom_Web> GetTypeItems() => database.Query<FilterdataFrom_Web>("select * from FilterdataFrom_Web group by Type order by min(rowid)");

        public List<FilterdataFrom_Web> GetItemsbyType(string type) => database.Query<FilterdataFrom_Web>("select * from FilterdataFrom_Web where Type = ? order by cast(SortOrder as integer), rowid", type);

        public int GetCountChecked(string type) => database.Table<FilterdataFrom_Web>().Count(x => x.Type == type && x.Ischecked == 1);

        public int GetCountOfSelectedFilterType(string type) => GetCountChecked(type);

        public int GetCountOfSelected() => database.Table<FilterdataFrom_Web>().Count(x => x.Ischecked == 1);

        public void UncheckAll() => database.Execute("update FilterdataFrom_Web set Ischecked = 0");

        public void UpdateItemIsChecked(string id, int ischecked) => database.Execute("update FilterdataFrom_Web set Ischecked = ? where ID = ?", ischecked, id);
    }

    /// <summary>
    /// The distinct session dates offered by the schedule date picker (rows DistinctDate).
    /// </summary>
    public class DistinctDateData
    {
        private SQLiteConnection database;

        public DistinctDateData()
        {
            database = App.GetConnection();
            database.CreateTable<DistinctDate>();
        }

        public void DeleteItem() => database.DeleteAll<DistinctDate>();

        public void SaveItem(DistinctDate item) => database.Insert(item);

        public List<DistinctDate> GetItems() => database.Table<DistinctDate>().ToList();
    }

    /// <summary>
    /// The distinct rooms of the sessions (rows DistinctRoom).
    /// </summary>
    public class DistinctRoomData
    {
        private SQLiteConnection database;

        public DistinctRoomData()
        {
            database = App.GetConnection();
            database.CreateTable<DistinctRoom>();
        }

        public void DeleteItem() => database.DeleteAll<DistinctRoom>();

        /// <summary>
        /// Refills the table with the rooms found in session_main_Local.
        /// </summary>
        public void insertRoom()
        {
            database.CreateTable<session_main_Local>();
            database.Execute("insert into DistinctRoom (Room) select distinct room from session_main_Local where ifnull(room, '') <> '' order by room");
        }
    }
}
