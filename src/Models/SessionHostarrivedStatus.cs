/*
 * Holds a date stamp, room, session and host name as strings, with an int IsSynched flag.
 */
using System.Net.Http;
using ModernHttpClient;
using Newtonsoft.Json.Linq;

namespace TelneTo.Models
{
    public class SessionHostarrivedStatus
    {
        public string Datestamp { get; set; }
        public string Room  { get; set; }   
        public string session  { get; set; } 
        public string HostName  { get; set; }
        public int IsSynched { get; set; }
     
    }
}
