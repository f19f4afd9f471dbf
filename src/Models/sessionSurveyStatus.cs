/*
 * Four small wrappers, each with one public field named result: two hold error and message
 * strings, two hold a status string. The session and event variants are structurally identical and
 * differ only in type names.
 */
using System.Net.Http;
using Xamarin.Forms;
using ModernHttpClient;
using Newtonsoft.Json.Linq;


namespace TelneTo.Models
{
    public class sessionSurveyStatus
    {
        /// <summary>
        /// result is a public field rather than a property, unlike the string members of the types
        /// it holds.
        /// </summary>
        public Errormessage result;
    }
    public class Errormessage
    {
        public string error { get; set; }
        public string message { get; set; }
    }
    public class CheckSessionSurveyCount
    {
        public CheckCountsession result;
    }
    public class CheckCountsession
    {
        public string status { get; set; }
    }
    public class EventSurveyStatus
    {
        public ErrormessageEvent result;

    }
    public class ErrormessageEvent
    {
        public string error { get; set; }
        public string message { get; set; }
    }
    public class CheckEventSurveyCount
    {
        public CheckCount result;


    }
    public class CheckCount
    {
        public string status { get; set; }
    }

}
