/*
 * Plain data records for airway waypoints and runways, each with a lazily built GeoLocation of its
 * coordinates. RunwayInformation also checks a runway's text label against its number and can flip
 * the label to the opposite runway end. It sorts by bearing difference and treats runways as equal
 * by position.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Data.Common;
using Microsoft.Win32;

namespace BellaRia.Database
{
    public class Waypoint
    {
        public string airway;
        public int sequence;
        public string pointname;
        public int pointRegion;
        public double latitude;
        public double longitude;
        public string previous;
        public string next;

        private GeoLocation _myLoc = null;
        /// <summary>
        /// Built from latitude and longitude on first read and then cached, so coordinate changes
        /// made after that read are not reflected.
        /// </summary>
        public GeoLocation MyLocation
        {
            get
            {
                if (_myLoc == null)
                    _myLoc = new GeoLocation(latitude, longitude);
                return _myLoc;
            }
        }
        public bool visited;
        public List<string> intersecting = new List<string>();
    }

    public class RunwayInformation : IComparable, IEquatable<RunwayInformation>
    {
        public string icao;
        public double latitude;
        public double longitude;
        public double altitude;
        public double heading;
        public double length;
        public double width;
        public int rwnum;
        public string rwid;
        public double bearingDiff;
        public double distance;

        private GeoLocation myLocation = null;
        /// <summary>
        /// Cached like Waypoint's location; the setter stores a clone of the value passed in.
        /// </summary>
        public GeoLocation MyLocation
        {
            get
            {
                if (myLocation == null)
                {
                    myLocation = new GeoLocation(latitude, longitude, altitude);
                }
                return myLocation;
            }
            set
            {
                myLocation = value.clone();
            }        
        }
        /// <summary>
        /// Returns rwid when its leading digits equal rwnum % 100, returns the opposite-end label
        /// when they equal the reciprocal number, and returns null otherwise; an rwid of "0" yields
        /// rwnum as text. For example, rwnum 109 with rwid "27L" gives 9, which does not match 27.
        /// But 9 + 18 = 27 does match, so the result is ReverseLabel, "9R".
        /// </summary>
        public string RwId
        {
            get
            {
                if (rwid == "0")
                    return "" + rwnum;
                else
                {
                    int numlabel = rwnum % 100;
                    string prefix = new string(rwid.TakeWhile(c => char.IsDigit(c)).ToArray());
                    if (prefix.Length == 0)
                        return null;
                    int p = int.Parse(prefix);
                    if (numlabel == p) // labeled to correct runway
                    {
                        return rwid;
                    }
                    else // labeled to wrong
                    {
                        // try reverse value
                        numlabel = numlabel + 18;
                        // Wraps the reciprocal past 36, so 27 + 18 = 45 becomes 9.
                        if (numlabel > 36)
                            numlabel -= 36;

                        if (numlabel == p) // correct number, reversed, so label will be opposite
                        {
                            return ReverseLabel;
                        }
                        else
                        {
                            // numbers bad, cant recover
                            return null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds 18 to the number, wrapping past 36, and swaps L and R while keeping any other
        /// suffix. No leading zero is added, so "27L" becomes "9R". A label with no leading digits
        /// is returned unchanged.
        /// </summary>
        private string ReverseLabel
        {
            get
            {
                string prefix = new string(rwid.TakeWhile(c => char.IsDigit(c)).ToArray());
                if (prefix.Length == 0)
                    return rwid;
                string suffix = "";
                if (prefix.Length < rwid.Length)
                    suffix = rwid.Substring(prefix.Length);
                int numlabel = int.Parse(prefix);
                numlabel = numlabel + 18;
                if (numlabel > 36)
                    numlabel -= 36;
                if (suffix.Length > 0)
                {
                    if (suffix.Equals("L")) suffix = "R"; else { if (suffix.Equals("R")) suffix = "L"; }
                }
                return "" + numlabel + suffix;
            }
        }

        /// <summary>
        /// Orders runways by bearingDiff, so sorting puts the smallest bearing difference first;
        /// obj must be a RunwayInformation or the cast throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.bearingDiff.CompareTo(((RunwayInformation)obj).bearingDiff);
        }

        public bool Equals(object other)
        {
            if (other is RunwayInformation)
                return latitude == ((RunwayInformation)other).latitude && longitude == ((RunwayInformation)other).longitude;
            else
                return false;
        }

        /// <summary>
        /// Two runways are equal when latitude and longitude match exactly; all other fields are
        /// ignored.
        /// </summary>
        public bool Equals(RunwayInformation other)
        {
            return latitude == other.latitude && longitude == other.longitude;
        }

        
    }


}
