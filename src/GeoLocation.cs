using System;

namespace BellaRia
{
    /// <summary>
    /// A position with the flight data that goes with it: latitude and longitude in degrees,
    /// altitudes in feet, heading in degrees, pitch and bank in radians, speeds in knots and
    /// vertical speed in feet per minute.
    /// </summary>
    public class GeoLocation
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public double AltAGL { get; set; }
        public double Heading { get; set; }
        public double Pitch { get; set; }
        public double Bank { get; set; }
        public double AirSpeed { get; set; }
        public double GroundSpeed { get; set; }
        public double VerticalSpeed { get; set; }
        public int OnGround { get; set; }
        public bool HoldShort { get; set; }
        public string Description { get; set; }
        public string OnRunway { get; set; }

        public GeoLocation()
        {
        }

        public GeoLocation(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public GeoLocation(double latitude, double longitude, double altitude) : this(latitude, longitude)
        {
            Altitude = altitude;
        }

        public GeoLocation clone()
        {
            return (GeoLocation)MemberwiseClone();
        }

        public override string ToString()
        {
            return Latitude.ToString("0.000000") + " " + Longitude.ToString("0.000000") + " " + Convert.ToInt32(Altitude) + "ft";
        }
    }
}
