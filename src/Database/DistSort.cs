/*
 * Pairs any object with a distance so that sorting orders items by ascending distance.
 */
using System;

namespace BellaRia.Database
{
    public class DistSort : IComparable<DistSort>
    {
        public Object item;
        public double distance;

        int IComparable<DistSort>.CompareTo(DistSort other)
        {
            return distance.CompareTo(other.distance);
        }

    }
}
