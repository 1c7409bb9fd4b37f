using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace BellaRia.OnlineClient
{
    /// <summary>
    /// The FlightAware feed: FlightXML2 JSON searches in the box around the user with HTTP basic
    /// authentication. A cheap count (class 3) comes first, then the search itself (class 2); each
    /// query adds its fee to the cost shown in the main window.
    /// </summary>
    public class FlightAwareClient : OnlineClientSC
    {
        [DataContract]
        public class Count
        {
            [DataMember(Name = "SearchCountResult")]
            public int count;
        }

        [DataContract]
        public class Search
        {
            [DataMember(Name = "SearchResult")]
            public Result result;
        }

        [DataContract]
        public class Result
        {
            [DataMember(Name = "aircraft")]
            public Flight[] aircraft;
        }

        /// <summary>
        /// Altitude in hundreds of feet, ground speed in knots.
        /// </summary>
        [DataContract]
        public class Flight
        {
            [DataMember]
            public string ident, type, origin, destination;
            [DataMember]
            public double latitude, longitude, altitude, groundspeed, heading;
        }

        protected override List<OnlineAircraft> GetFlights(double south, double west, double north, double east)
        {
            List<OnlineAircraft> flights = new List<OnlineAircraft>();
            NetworkCredential login = new NetworkCredential(profile.FlightAwareUser, profile.FlightAwareApiKey);
            string url = profile.FlightAwareUrl + "/json/FlightXML2/";
            string query = "query=" + Uri.EscapeDataString(string.Format(CultureInfo.InvariantCulture, "-latlong \"{0} {1} {2} {3}\"", south, west, north, east));
            int count = ADSBExRestClient.Get<Count>(url + "SearchCount?" + query, login).count;
            main.AddFlightAwareCost(profile.FlightAwareFeeClass3);
            if (count == 0) return flights;
            foreach (Flight f in ADSBExRestClient.Get<Search>(url + "Search?howMany=" + count + "&" + query, login).result.aircraft)
            {
                GeoLocation pos = new GeoLocation(f.latitude, f.longitude, f.altitude * 100);
                pos.Heading = f.heading;
                pos.AirSpeed = pos.GroundSpeed = f.groundspeed;
                pos.OnGround = f.altitude == 0 ? 1 : 0;
                flights.Add(new OnlineAircraft { icao24 = f.ident, callsign = f.ident, type = f.type, from = f.origin, to = f.destination, position = pos });
            }
            main.AddFlightAwareCost(profile.FlightAwareFeeClass2);
            return flights;
        }
    }
}
