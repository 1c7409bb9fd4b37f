/*
 * Pairs a bearing with a heading, prints both as whole degrees (or "?" when the bearing is -1),
 * and sorts by bearing alone, so the heading never affects the order.
 */
using System;

namespace BellaRia
{
    class BearingHeading : IComparable
    {
        public double bearing;
        public double heading;

        public BearingHeading( double bearing, double heading)
        {
            this.bearing = bearing;
            this.heading = heading;
        }

        public override string ToString()
        {
            if (bearing == -1) return "?";
            return Convert.ToInt32(bearing) + "°/" + Convert.ToInt32(heading) + "°";
        }

        public int CompareTo(object obj)
        {
            // A null argument passes the cast and compares as smaller; an object of any other type
            // makes the cast throw InvalidCastException.
            BearingHeading compHeading = (BearingHeading)obj;
            if (compHeading == null) return 1;

            return this.bearing.CompareTo(compHeading.bearing);
        }
    }
}
