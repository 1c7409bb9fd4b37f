namespace BellaRia
{
    /// <summary>
    /// One flight as a live traffic feed reports it.
    /// </summary>
    public class OnlineAircraft
    {
        /// <summary>
        /// Hex for OpenSky, decimal for RealTraffic.
        /// </summary>
        public string icao24;
        public string callsign;
        public string type;
        public string from;
        public string to;
        public GeoLocation position;
    }
}
