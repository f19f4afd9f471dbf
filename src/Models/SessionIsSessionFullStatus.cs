/*
 * Same room, session, host and IsSynched shape as its sibling status models, carrying a string
 * IsFull value.
 */
namespace TelneTo.Models
{
    public class SessionIsSessionFullStatus
    {

        public string IsFull { get; set; }
        public string Room { get; set; }
        public string session { get; set; }
        public string HostName { get; set; }
        public int IsSynched { get; set; }
    }
}
