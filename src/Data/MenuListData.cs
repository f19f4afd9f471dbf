/*
 * Builds the side menu entries for a numeric type. The constructor picks one fixed list of items
 * by switch and appends each one through AddItem, which wraps a title, an icon file name and a
 * target key in a MenuItem. Because the class is itself a List<MenuItem>, the finished object can
 * be bound directly as an items source. The order of the AddItem calls is the order shown on
 * screen.
 */
using System;
using System.Collections.Generic;
using TelneTo.Models;

namespace TelneTo.Data
{
    public class MenuListData : List<MenuItem>
    {
        public MenuListData(int type)
        {
            // Only the values 1 through 5 have a case; any other type, including 0 or a negative
            // number, matches nothing and leaves the list empty.
            switch (type)
            {
                // Type 5 yields 9 items: the type 1 list without My Schedule and Exhibitor Survey.
                case 5:
                    AddItem("Home", "home.png", "Home");
                    AddItem("Scan QR Code", "qrcode_icon.png", "scan");
                    AddItem("Shared Contacts", "view_contacts.png", "sharedcontactdetail");
                    AddItem("View Sessions", "sessions.png", "Session");
                    AddItem("View Presenters", "presenters.png", "Presenters");
                    AddItem("View Exhibitors", "exhibitors.png", "Exhibitors");
                    AddItem("Join Us Next Year", "nextyear.png", "joinus");
                    AddItem("Refresh Data", "dataRefresh.png", "refresh");
                    AddItem("Logout", "logoutnew.png", "logout");
                    break;
                // Type 1 yields 11 items; like every case, it starts with Home and ends with
                // Refresh Data followed by Logout.
                case 1:
                    AddItem("Home", "home.png", "Home");
                    AddItem("Scan QR Code", "qrcode_icon.png", "scan");
                    AddItem("Shared Contacts", "view_contacts.png", "sharedcontactdetail");
                    AddItem("My Schedule", "schedule.png", "Schedule");
                    AddItem("View Sessions", "sessions.png", "Session");
                    AddItem("View Presenters", "presenters.png", "Presenters");
                    AddItem("View Exhibitors", "exhibitors.png", "Exhibitors");
                    AddItem("Join Us Next Year", "nextyear.png", "joinus");
                    AddItem("Exhibitor Survey", "icon_Evaluations_New.png", "ExhibitorSurvey");
                    AddItem("Refresh Data", "dataRefresh.png", "refresh");
                    AddItem("Logout", "logoutnew.png", "logout");
                    break;
                // Type 2 yields 10 items. Unlike types 1, 4 and 5, it has no Scan QR Code or
                // Shared Contacts entry, and it adds My Exhibitors and Event Survey.
                case 2:
                    AddItem("Home", "home.png", "Home");
                    AddItem("My Schedule", "schedule.png", "Schedule");
                    AddItem("My Exhibitors", "My_Exhibitor.png", "MyExhibitor");
                    AddItem("View Sessions", "sessions.png", "Session");
                    AddItem("View Presenters", "presenters.png", "Presenters");
                    AddItem("View Exhibitors", "exhibitors.png", "Exhibitors");
                    AddItem("Join Us Next Year", "nextyear.png", "joinus");
                    AddItem("Event Survey", "icon_Evaluations_New.png", "EventSurvey");
                    AddItem("Refresh Data", "dataRefresh.png", "refresh");
                    AddItem("Logout", "logoutnew.png", "logout");
                    break;
                // Type 3 yields 12 items: the type 2 list plus View contacts and the session
                // evaluations report entry, inserted after My Exhibitors.
                case 3:
                    AddItem("Home", "home.png", "Home");
                    AddItem("My Schedule", "schedule.png", "Schedule");
                    AddItem("My Exhibitors", "My_Exhibitor.png", "MyExhibitor");
                    AddItem("View contacts", "view_contacts.png", "mycontact");
                    AddItem("Session Evaluations Report", "session_evaluation_report.png", "SessionEvaluationsReports");
                    AddItem("View Sessions", "sessions.png", "Session");
                    AddItem("View Presenters", "presenters.png", "Presenters");
                    AddItem("View Exhibitors", "exhibitors.png", "Exhibitors");
                    AddItem("Join Us Next Year", "nextyear.png", "joinus");
                    AddItem("Event Survey", "icon_Evaluations_New.png", "EventSurvey");
                    AddItem("Refresh Data", "dataRefresh.png", "refresh");
                    AddItem("Logout", "logoutnew.png", "logout");
                    break;
                // Type 4 yields 13 items, the longest list: the type 1 entries plus View contacts
                // and the session evaluations report entry.
                case 4:
                    AddItem("Home", "home.png", "Home");
                    AddItem("Scan QR Code", "qrcode_icon.png", "scan");
                    AddItem("Shared Contacts", "view_contacts.png", "sharedcontactdetail");
                    AddItem("My Schedule", "schedule.png", "Schedule");
                    // Uses the same icon file as Shared Contacts; the target keys
                    // sharedcontactdetail and mycontact are what tell the two apart.
                    AddItem("View contacts", "view_contacts.png", "mycontact");
                    AddItem("Session Evaluations Reports", "session_evaluation_report.png", "SessionEvaluationsReports");
                    AddItem("View Sessions", "sessions.png", "Session");
                    AddItem("View Presenters", "presenters.png", "Presenters");
                    AddItem("View Exhibitors", "exhibitors.png", "Exhibitors");
                    AddItem("Join Us Next Year", "nextyear.png", "joinus");
                    AddItem("Exhibitor Survey", "icon_Evaluations_New.png", "ExhibitorSurvey");
                    AddItem("Refresh Data", "dataRefresh.png", "refresh");
                    AddItem("Logout", "logoutnew.png", "logout");
                    break;
            }
        }

        /// <summary>
        /// Appends one entry: the title is the visible text, iconSource is an image file name, and
        /// targetType is a plain string key that is not checked here against any page.
        /// </summary>
        void AddItem(string title, string iconSource, string targetType)
        {
            Add(new MenuItem
            {
                Title = title,
                IconSource = iconSource,
                TargetType = targetType
            });
        }
    }
}
