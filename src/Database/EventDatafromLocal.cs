using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SQLite;
using TelneTo.Models;
using TelneTo.Services;

namespace TelneTo
{
    /// <summary>
    /// Session lists for the schedule pages, read from session_main_Local as EventData rows. Time
    /// views are ordered by start_full, room views by room and then start_full. A date argument is
    /// a picker text: "All" or MM/dd/yyyy, matched against FormatedDate. The Filtered variants take
    /// the number of checked type, audience, theme and topic filters; for each non-zero count only
    /// sessions with a selected label of that kind are kept.
    /// </summary>
    public class EventDatafromLocal
    {
        private const string ByTime = " order by start_full, order_id";
        private const string ByRoom = " order by room, start_full";
        private SQLiteConnection database;

        public EventDatafromLocal()
        {
            database = App.GetConnection();
            database.CreateTable<session_main_Local>();
            database.CreateTable<EventData>();
        }

        /// <summary>
        /// Clears the stored EventData rows; the synced session table is left to the sync.
        /// </summary>
        public void DeleteItem() => database.DeleteAll<EventData>();

        public List<EventData> GetAllItems() => Sessions("", ByTime);

        /// <summary>
        /// The first session of each date, in date order.
        /// </summary>
        public List<EventData> GetDateItems() => Sessions(" group by date", " order by min(start_full)");

        public List<EventData> GetSelectedtem(int sessionid) => Sessions(" and sessionid = ?", "", sessionid);

        public List<EventData> GetAlltemsByDateOneTime() => Sessions("", ByTime);

        public List<EventData> GetAlltemsByRoomOneTime() => Sessions("", ByRoom);

        public List<EventData> GetAlltemsByRoom(string like) => Sessions(" and title like ?", ByRoom, like);

        public List<EventData> GetAlltemsByDateFiltered(string like, int type, int audience, int theme, int topic) => Sessions(" and title like ?" + Filters(type, audience, theme, topic), ByTime, like);

        public List<EventData> GetAlltemsByRoomFiltered(string like, int type, int audience, int theme, int topic) => Sessions(" and title like ?" + Filters(type, audience, theme, topic), ByRoom, like);

        public List<EventData> GetFiltertems(string date, string like) => OnDate(date, Sessions(" and title like ?", ByTime, like));

        public List<EventData> GetFiltertemsFiltered(string date, string like, int type, int audience, int theme, int topic) => OnDate(date, Sessions(" and title like ?" + Filters(type, audience, theme, topic), ByTime, like));

        public List<EventData> GetFilteritemsforroom(string date, string like) => OnDate(date, Sessions(" and title like ?", ByRoom, like));

        public List<EventData> GetFilteritemsforroomFiltered(string date, string like, int type, int audience, int theme, int topic) => OnDate(date, Sessions(" and title like ?" + Filters(type, audience, theme, topic), ByRoom, like));

        public List<EventData> GetAlltemsByPresenterID(int presenterid) => Sessions(" and sessionid in (select sessionid from presenter_session_relativ_Local where presenterid = ?)", ByTime, presenterid);

        private List<EventData> Sessions(string where, string order, params object[] args)
        {
            var list = database.Query<EventData>("select * from session_main_Local where 1 = 1" + where + order, args);
            foreach (var item in list)
            {
                item.FormatedDate = DateTime.TryParse(item.Date, out var date) ? date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) : item.Date;
            }
            return list;
        }

        private static List<EventData> OnDate(string date, List<EventData> list) => date == "All" ? list : list.Where(x => x.FormatedDate == date).ToList();

        private static string Filters(int type, int audience, int theme, int topic)
        {
            var sql = "";
            if (type > 0)
                sql += " and sessionid in (select sessionsid from session_type_master_Local where IsSelected = 1)";
            if (audience > 0)
                sql += " and sessionid in (select sessionsid from session_audience_master_Local where IsSelected = 1)";
            if (theme > 0)
                sql += " and sessionid in (select sessionsid from session_theme_master_Local where IsSelected = 1)";
            if (topic > 0)
                sql += " and sessionid in (select sessionsid from session_topics_master_Local where IsSelected = 1)";
            return sql;
        }
    }
}
