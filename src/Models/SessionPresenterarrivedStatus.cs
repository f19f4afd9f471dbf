/*
 * Same room, session, host and IsSynched shape as the full-status model, but the carried value is
 * a string PresenterArrived.
 */
namespace TelneTo.Models
{
    public class SessionPresenterarrivedStatus
    {

        public string PresenterArrived { get; set; }
        public string Room { get; set; }
        public string session { get; set; }
        public string HostName { get; set; }
        public int IsSynched { get; set; }
    }
}
