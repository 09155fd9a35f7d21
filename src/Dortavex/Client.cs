/*
 * Describes the user behind an ad request; the constructor fills every property with fixed default
 * values and a Location, and callers can overwrite any of them.
 */
using UnityEngine;

namespace Dortavex {
    public class Client {

        public Client() {
            this.deviceId = "123456789";
            this.email = "demo@mail.example";
            this.phone = "01000000";
            this.gender = "Other";
            this.bidthday = 1;
            this.lang = "en";
            this.clientKey = "client::default";
            this.location = new Location();
        }
        /// <summary>
        /// Plain public field, unlike the other members, and the constructor leaves it null.
        /// </summary>
        public string id;

        public string clientKey { get; set; }
        public string deviceId { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string gender { get; set; }
        public long bidthday { get; set; }
        public string lang { get; set; }
        public Location location { get; set; }
    }

    /// <summary>
    /// Country and province pair, which defaults to the codes VN and HN.
    /// </summary>
    public class Location {
        public Location() {
            this.countryCode = "VN";
            this.province = "HN";
        }
        public string countryCode { get; set; }
        public string province { get; set; }
    }
}
