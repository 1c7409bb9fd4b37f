using System;

namespace BellaRia
{
    /// <summary>
    /// Great-circle calculations on the earth's sphere. Angles in degrees unless named radians,
    /// distances in feet, except FindPointAtDistanceFrom which takes nautical miles.
    /// </summary>
    public static class GeoCalc
    {
        public const double EarthRadiusFeet = 20902230.97;

        public static double DegreesToRadians(double deg)
        {
            return deg * Math.PI / 180.0;
        }

        public static double RadiansToDegrees(double rad)
        {
            return rad * 180.0 / Math.PI;
        }

        public static double distanceFeet(GeoLocation a, GeoLocation b)
        {
            return distanceFeet(a.Latitude, a.Longitude, b.Latitude, b.Longitude);
        }

        /// <summary>
        /// Haversine distance in feet.
        /// </summary>
        public static double distanceFeet(double lat1, double lon1, double lat2, double lon2)
        {
            double dLat = DegreesToRadians(lat2 - lat1);
            double dLon = DegreesToRadians(lon2 - lon1);
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(DegreesToRadians(lat1)) * Math.Cos(DegreesToRadians(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * EarthRadiusFeet * Math.Asin(Math.Min(1.0, Math.Sqrt(h)));
        }

        public static double degreeBearing(GeoLocation from, GeoLocation to)
        {
            return bearing(from.Latitude, from.Longitude, to.Latitude, to.Longitude);
        }

        /// <summary>
        /// Initial true bearing from the first point to the second, 0..360.
        /// </summary>
        public static double bearing(double lat1, double lon1, double lat2, double lon2)
        {
            double phi1 = DegreesToRadians(lat1);
            double phi2 = DegreesToRadians(lat2);
            double dLon = DegreesToRadians(lon2 - lon1);
            double y = Math.Sin(dLon) * Math.Cos(phi2);
            double x = Math.Cos(phi1) * Math.Sin(phi2) - Math.Sin(phi1) * Math.Cos(phi2) * Math.Cos(dLon);
            return (RadiansToDegrees(Math.Atan2(y, x)) + 360.0) % 360.0;
        }

        /// <summary>
        /// The point reached from start on the given true bearing after distance nautical miles.
        /// The other values of start are kept.
        /// </summary>
        public static GeoLocation FindPointAtDistanceFrom(GeoLocation start, double bearingDegrees, double distance)
        {
            double delta = distance * Definitions.NmInFeet / EarthRadiusFeet;
            double theta = DegreesToRadians(bearingDegrees);
            double phi1 = DegreesToRadians(start.Latitude);
            double lambda1 = DegreesToRadians(start.Longitude);
            double phi2 = Math.Asin(Math.Sin(phi1) * Math.Cos(delta) + Math.Cos(phi1) * Math.Sin(delta) * Math.Cos(theta));
            double lambda2 = lambda1 + Math.Atan2(Math.Sin(theta) * Math.Sin(delta) * Math.Cos(phi1), Math.Cos(delta) - Math.Sin(phi1) * Math.Sin(phi2));
            GeoLocation result = start.clone();
            result.Latitude = RadiansToDegrees(phi2);
            result.Longitude = (RadiansToDegrees(lambda2) + 540.0) % 360.0 - 180.0;
            return result;
        }

        /// <summary>
        /// Signed difference from heading1 to heading2, -180..180.
        /// </summary>
        public static double GetAngleBetween(double heading1, double heading2)
        {
            double d = (heading2 - heading1) % 360.0;
            if (d > 180.0) d -= 360.0;
            if (d <= -180.0) d += 360.0;
            return d;
        }

        /// <summary>
        /// Clockwise turn from heading1 to heading2, 0..360.
        /// </summary>
        public static double GetAngleBetween360(double heading1, double heading2)
        {
            return ((heading2 - heading1) % 360.0 + 360.0) % 360.0;
        }

        /// <summary>
        /// Signed difference from a1 to a2 in radians, -PI..PI.
        /// </summary>
        public static double GetAngleBetweenRadians(double a1, double a2)
        {
            return DegreesToRadians(GetAngleBetween(RadiansToDegrees(a1), RadiansToDegrees(a2)));
        }

        public static double heading_delta(double h1, double h2)
        {
            return GetAngleBetween(h1, h2);
        }

        /// <summary>
        /// True when loc lies between start and end: its projection onto the line start-end falls
        /// within the segment, no more than 200 ft to either side of it.
        /// </summary>
        public static bool IsBetween(GeoLocation loc, GeoLocation start, GeoLocation end)
        {
            double length = distanceFeet(start, end);
            if (length == 0) return distanceFeet(loc, start) == 0;
            double angle = DegreesToRadians(GetAngleBetween(degreeBearing(start, end), degreeBearing(start, loc)));
            double along = distanceFeet(start, loc) * Math.Cos(angle);
            double across = distanceFeet(start, loc) * Math.Sin(angle);
            return along >= 0 && along <= length && Math.Abs(across) <= 200;
        }
    }
}
