/*
 * Property bag for one host session status record, every field a string, including arrival flags
 * and temperature, so callers parse values themselves.
 */
using System.Collections.Generic;


namespace TelneTo.Models
{
    public class HostStatusIsSubmitted
    {
        public string id { get; set; }
        public string date { get; set; }
        public string room { get; set; }
        public string session_id { get; set; }
        public string session { get; set; }
        public string host { get; set; }
        public string arrived { get; set; }
        public string presenter_arrived{ get; set; }
        public string temperature { get; set; }
        public string isfull { get; set; }

        /// <summary>
        /// Wrapper whose single list property, host_session_status, uses the same snake_case naming
        /// as the record fields.
        /// </summary>
        public class RootObject
        {
            public List<HostStatusIsSubmitted> host_session_status { get; set; }
           
        }
    }
}
