using System;

namespace BellaRia
{
    /// <summary>
    /// Distance in feet for the traffic grid, shown in nautical miles and sorted by value.
    /// </summary>
    class Distance : IComparable
    {
        public double distance;

        public Distance(double distance)
        {
            this.distance = distance;
        }

        public override string ToString()
        {
            return (distance / Definitions.NmInFeet).ToString("0.0") + " nm";
        }

        public int CompareTo(object obj)
        {
            Distance compDistance = obj as Distance;
            if (compDistance == null) return 1;
            return this.distance.CompareTo(compDistance.distance);
        }
    }
}
