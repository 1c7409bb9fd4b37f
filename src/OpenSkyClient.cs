using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace BellaRia
{
    /// <summary>
    /// The OpenSky Network feed: the state vectors of its REST API in the box around the user.
    /// OpenSky has no type or route, so GetFlightData looks them up by callsign (ADSBExClient).
    /// </summary>
    public class OpenSkyClient : BellaRia.OnlineClient.OnlineClientSC
    {
        /// <summary>
        /// Each state: icao24, callsign, country, time position, last contact, longitude, latitude,
        /// barometric altitude (m), on ground, velocity (m/s), true track, vertical rate (m/s), ...
        /// </summary>
        [DataContract]
        public class States
        {
            [DataMember(Name = "states")]
            public object[][] states;
        }

        public void GetFlightData(AiAircraft acft)
        {
            new ADSBExClient().GetFlightData(acft);
        }

        protected override List<OnlineAircraft> GetFlights(double south, double west, double north, double east)
        {
            List<OnlineAircraft> flights = new List<OnlineAircraft>();
            States reply = ADSBExRestClient.Get<States>(string.Format(CultureInfo.InvariantCulture, "{0}/api/states/all?lamin={1}&lomin={2}&lamax={3}&lomax={4}", profile.OpenSkyUrl, south, west, north, east));
            foreach (object[] s in reply.states)
            {
                bool onGround = (bool)s[8];
                GeoLocation pos = new GeoLocation(Convert.ToDouble(s[6]), Convert.ToDouble(s[5]), onGround ? 0 : Convert.ToDouble(s[7]) * Definitions.MetersInFeet);
                pos.Heading = Convert.ToDouble(s[10]);
                pos.AirSpeed = pos.GroundSpeed = Convert.ToDouble(s[9]) * Definitions.MetersPerSecondInKnots;
                pos.VerticalSpeed = Convert.ToDouble(s[11]) * Definitions.MetersInFeet * 60;
                pos.OnGround = onGround ? 1 : 0;
                flights.Add(new OnlineAircraft { icao24 = (string)s[0], callsign = Convert.ToString(s[1]).Trim(), position = pos });
            }
            return flights;
        }
    }
}
