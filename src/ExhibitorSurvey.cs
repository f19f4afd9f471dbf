/*
 * Builds the exhibitor survey form and decides whether it opens as already submitted. A local
 * tbl_ExhibitorSurvey row for this user and event settles that at once; otherwise OnServer asks
 * the server, but only while connected. Submit sends the answers to SubmitExhibitorSurvey, and
 * Store writes the same Answers array to the local table together with a sync flag.
 */
using System;
using Microsoft.AppCenter.Crashes;
using Plugin.Connectivity;
using TelneTo.Models;
using TelneTo.Pages;

namespace TelneTo
{
    /// <summary>
    /// The exhibitor survey of the side menu: the answers Q1A-Q1K, Q2A-Q2G, Q3A-Q3C, Q4A-Q4C, Q5
    /// that tbl_ExhibitorSurvey stores and SubmitExhibitorSurvey sends. As in SessionSurveyPage it
    /// counts as submitted when a local row exists or, online, when the server holds one.
    /// </summary>
    public class ExhibitorSurvey : SurveyPage
    {
        public ExhibitorSurvey(RootPage root) : base(root, "ExhibitorSurvey", "Exhibitor Survey")
        {
            Heading("1. Please rate the following:");
            // Question 1 has eleven rated items, matching the columns Q1A to Q1K.
            foreach (string item in new[] { "A. Booth location", "B. Booth set-up", "C. Move-in", "D. Move-out", "E. Exhibit hall hours",
                "F. Exhibitor services", "G. Lead scanning", "H. Event app", "I. Communication before the event", "J. Food and beverages", "K. Overall organisation" })
                Rating(item);
            Heading("2. Please rate the visitors to your booth:");
            foreach (string item in new[] { "A. Number of visitors", "B. Quality of leads", "C. Decision makers", "D. Interest in your products",
                "E. Time spent at your booth", "F. Follow-up opportunities", "G. Overall quality" })
                Rating(item);
            Heading("3. Please rate the value of:");
            foreach (string item in new[] { "A. Exhibiting", "B. Sponsorship", "C. Advertising" })
                Rating(item);
            Heading("4. Will you:");
            // The three yes/no items fill Q4A to Q4C. With them the form has 25 inputs (11 + 7 + 3
            // ratings, 3 yes/no, 1 comment), which Submit and Store index as a[0] to a[24].
            foreach (string item in new[] { "A. Exhibit next year?", "B. Take a larger booth?", "C. Recommend exhibiting to others?" })
                YesNo(item);
            Comment("5. Comments and suggestions:");
            // The || means OnServer, and its network request, runs only when no local row is
            // found.
            Show(new tbl_ExhibitorSurvey().GetCountByUserAndEvent(App.EventID, App.userInfo.userid) > 0 || OnServer());
        }

        /// <summary>
        /// Offline only the local check can run, so the form opens.
        /// </summary>
        bool OnServer()
        {
            try
            {
                // When offline, && skips the request. A status of "0" means the server holds no
                // survey, and any other status counts as submitted.
                return CrossConnectivity.Current.IsConnected && CheckServer().result.status != "0";
            }
            catch (Exception ex)
            {
                // A failed request is logged to App Center and treated as not submitted, so the
                // form opens.
                Crashes.TrackError(ex);
                return false;
            }
        }

        protected override CheckEventSurveyCount CheckServer() => WebControl.CheckExhibitorSurveyCount(App.EventID, App.userInfo.userid);

        protected override bool Submit()
        {
            string[] a = Answers();
            // Unlike the event survey, userid comes after all 25 answers here. The call counts as
            // a success only when error is the text "0".
            return WebControl.SubmitExhibitorSurvey(App.EventID, a[0], a[1], a[2], a[3], a[4], a[5], a[6], a[7], a[8], a[9], a[10],
                a[11], a[12], a[13], a[14], a[15], a[16], a[17], a[18], a[19], a[20], a[21], a[22], a[23], a[24], App.userInfo.userid).result.error == "0";
        }

        protected override void Store(int synced)
        {
            string[] a = Answers();
            // The timestamp is DateTime.Now in the device culture's default string format. synced
            // is passed on unchanged from the caller.
            new tbl_ExhibitorSurvey().InsertItem(App.EventID, App.userInfo.userid, DateTime.Now.ToString(), synced, a[0], a[1], a[2], a[3], a[4],
                a[5], a[6], a[7], a[8], a[9], a[10], a[11], a[12], a[13], a[14], a[15], a[16], a[17], a[18], a[19], a[20], a[21], a[22], a[23], a[24]);
        }
    }
}
