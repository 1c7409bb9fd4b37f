using System;

namespace BellaRia
{
    /// <summary>
    /// Altitude in feet for the traffic grid, sorted by value.
    /// </summary>
    class Altitude : IComparable
    {
        public double altitude;

        public Altitude(double altitude)
        {
            this.altitude = altitude;
        }

        public override string ToString()
        {
            return Convert.ToInt32(altitude) + " ft";
        }

        public int CompareTo(object obj)
        {
            Altitude compAltitude = obj as Altitude;
            if (compAltitude == null) return 1;
            return this.altitude.CompareTo(compAltitude.altitude);
        }
    }
}
