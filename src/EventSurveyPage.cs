using System;
using TelneTo.Models;
using TelneTo.Pages;

namespace TelneTo
{
    /// <summary>
    /// The event survey of the side menu: the answers Q1A-Q1J, Q2, Q3A-Q3D, Q4, Q5 that
    /// tbl_EventSurvey stores and SubmitEventSurvey sends. It counts as submitted when a local row
    /// exists or the server reported one at login or sync (App.IsSubmittedEvent).
    /// </summary>
    public class EventSurveyPage : SurveyPage
    {
        public EventSurveyPage(RootPage root) : base(root, "EventSurvey", "Event Survey")
        {
            Heading("1. Please rate the following:");
            foreach (string item in new[] { "A. Registration", "B. Venue", "C. Session content", "D. Presenters", "E. Exhibit hall",
                "F. Networking opportunities", "G. Food and beverages", "H. Event app", "I. Communication before the event", "J. Overall organisation" })
                Rating(item);
            YesNo("2. Do you plan to attend next year?");
            Heading("3. Please rate:");
            foreach (string item in new[] { "A. Value for money", "B. Length of the event", "C. Session times", "D. Overall experience" })
                Rating(item);
            Comment("4. What did you like most about the event?");
            Comment("5. What should we improve?");
            Show(new tbl_EventSurvey().GetCountByUserAndEvent(App.EventID, App.userInfo.userid) > 0 || App.IsSubmittedEvent == 1);
        }

        protected override CheckEventSurveyCount CheckServer() => WebControl.CheckEventSurveyCount(App.EventID, App.userInfo.userid);

        protected override bool Submit()
        {
            string[] a = Answers();
            return WebControl.SubmitEventSurvey(App.EventID, a[0], a[1], a[2], a[3], a[4], a[5], a[6], a[7], a[8], a[9], a[10],
                a[11], a[12], a[13], a[14], a[15], App.userInfo.userid, a[16]).result.error == "0";
        }

        protected override void Store(int synced)
        {
            string[] a = Answers();
            new tbl_EventSurvey().InsertItem(App.EventID, App.userInfo.userid, DateTime.Now.ToString(), synced, a[0], a[1], a[2], a[3], a[4],
                a[5], a[6], a[7], a[8], a[9], a[10], a[11], a[12], a[13], a[14], a[15], a[16]);
        }
    }
}
