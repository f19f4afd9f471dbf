/*
 * Same room, session, host and IsSynched shape, with the temperature value kept as a string, not a
 * number.
 */
namespace TelneTo.Models
{
    public class SessionTempratureStatus
    {

        public string Temprature { get; set; }
        public string Room { get; set; }
        public string session { get; set; }
        public string HostName { get; set; }
        public int IsSynched { get; set; }

      

    }
}
