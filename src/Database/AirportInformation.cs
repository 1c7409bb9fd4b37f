/*
 * Holds one airport's record as public fields, ordered by its icao string, with a geographic point
 * built on demand from its coordinates.
 */
using System;
using System.Xml.Serialization;

namespace BellaRia.Database
{
    public class AirportInformation:IComparable<AirportInformation>
    {
        public string icao;
        public double latitude;
        public double longitude;
        public double altitude;
        public int rwlength;

        public int numpark;
        public bool civillian;
        public bool military;
        public bool slopedRunway;

        [XmlIgnore]
        private GeoLocation myLocation;
        public GeoLocation MyLocation
        {
            get
            {
                // Built once on first read, so later edits to latitude, longitude or altitude do
                // not update the cached point.
                if (myLocation == null)
                {
                    myLocation = new GeoLocation(latitude, longitude, altitude);
                }
                return myLocation;
            }
            
        }

        public AirportInformation()
        {
            
        }

        public int CompareTo(AirportInformation comparePos)
        {
            // A null argument sorts before any instance.
            if (comparePos == null)
            {
                return 1;
            }
            // Uses the culture-sensitive string comparison.
            return icao.CompareTo(comparePos.icao);
        }

    }
}
