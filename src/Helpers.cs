using System;
using System.Collections.Generic;
using System.Windows.Forms;

// useful additional classes (and methods)
namespace BellaRia
{
    
    static class LevenshteinDistance
    {
        public static int Compute(string s, string t)
        {
            // An empty or null string costs the full length of the other string, e.g. ("", "abc")
            // gives 3.
            if (string.IsNullOrEmpty(s)) return string.IsNullOrEmpty(t) ? 0 : t.Length;
            else if (string.IsNullOrEmpty(t)) return s.Length;

            int n = s.Length;
            int m = t.Length;
            int[,] d = new int[n + 1, m + 1];
            
            // The first column and first row hold the cost of deleting or inserting every
            // character up to that point. Cell [0,0] is set once by the first loop only.
            for (int i = 0; i <= n; d[i, 0] = i++) ;
            for (int j = 1; j <= m; d[0, j] = j++) ;

            for (int i = 1; i <= n; i++)
            {
                for (int j = 1; j <= m; j++)
                {
                    // The comparison is case-sensitive, so ("abc", "ABC") gives 3.
                    int cost = (t[j - 1] == s[i - 1]) ? 0 : 1;
                    int t1 = d[i - 1, j] + 1;
                    int t2 = d[i, j - 1] + 1;
                    int t3 = d[i - 1, j - 1] + cost;
                    // This is the minimum of deletion, insertion and substitution. For example,
                    // "kitten" against "sitting" gives 3.
                    d[i, j] = Math.Min(Math.Min(t1, t2), t3);
                }
            }

            return d[n, m];
        }
    }

    public class AircraftCode
    {
        /// <summary> aircraft type code (4 chars) </summary>
        public string ICAO;
        /// <summary> 3-letter type code </summary>
        public string IATA;
        /// <summary> describing the type and number of engines </summary>
        public string Description;

        /// <summary> runway length this type needs, in feet </summary>
        public int RunwayLength;
        /// <summary> max range of this type, in nautical miles </summary>
        public int Range;
    }

    public class AirlineCode
    {
        public string ICAO;
        public string Callsign;
        public string Name;

        public AirlineCode()
        {}
        public AirlineCode(string icao, string callsign, string name)
        {
            ICAO = icao;
            Callsign = callsign;
            Name = name;
        }
    }

    public class AirportCode
    {
        public string icao;
        public string iata;
        public string description;
    }


    // download ICAO24 to aircraft type assignment (with suggested titles) from FlightSim.Stackexchange.com
    //   https://github.com/FlightSimStackExchange/FlightSimDB/raw/main/database/transponder_assignments.json

    public class Icao24Assignment
    {
        /// <summary> 6 letter hex number, all lower case. Can be short to restrict to specific flight(s) per plane 
        /// <para> JSON to C# class conversion at https://json2csharp.com/json-to-csharp </para>
        /// </summary>
        public string icao24 { get; set; }
        /// <summary> to use with getAIFromFullString </summary>
        public string typeIcao { get; set; }
        /// <summary> to use with getAIFromFullString </summary>
        public string title { get; set; }
        /// <summary> true if the hex should be used exclusively (no other aircraft types) </summary>
        public bool exclusive { get; set; }

        /// <summary>
        /// No setter, so XML serialization cannot round-trip this value; it is derived from icao24
        /// on every read.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore] //exclude from serialization since property has no setter
        public string Icao24Str { 
            get 
            { 
                // Any 6-character value is returned unchanged, so a 6-digit decimal string is
                // never converted to hex.
                if (icao24.Length == 6) 
                {
                    return icao24; // just return
                } else {
                    // convert to an hex number
                    return long.Parse(icao24).ToString("x6") ?? "";
                }
            } 
        }
    }

    // helper class to avoid littering web space: Covered by git of BellaRia
    // is downloaded from 
    //   https://github.com/FlightSimStackExchange/FlightSimDB/raw/main/database/transponder_assignments.json
    //   parsed into C# class by https://json2csharp.com/json-to-csharp

    public class Icao24AssignmentDatabase
    {
        public List<Icao24Assignment> TransponderAssignments;
    }


    /// <summary>
    /// A numeric control for which we turned off mouse wheel changes 
    /// (since there are too many people who forget they set it to any of 1000+ 
    /// increments while scolling down!)
    /// </summary>
    public class NumericUpDownFix : NumericUpDown
    {
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Marking the wheel event handled stops it from also reaching the parent, which could
            // otherwise scroll the form while the value changes.
            HandledMouseEventArgs handledArgs = e as HandledMouseEventArgs;
            if (handledArgs != null)
                handledArgs.Handled = true;
            // Each notch moves by exactly one Increment regardless of the size of Delta, and only
            // while the value is inside Minimum..Maximum.
            if (e.Delta > 0 && this.Value < this.Maximum)
                this.Value = Math.Min(this.Value + this.Increment, this.Maximum);
            else if (e.Delta < 0 && this.Value > this.Minimum)
                this.Value = Math.Max(this.Value - this.Increment, this.Minimum);
        }
    }

    /// <summary>
    /// Helper class to keep track how a runway can be used, 
    /// e.g. like taking off from one start and landing towards another
    /// </summary>
    public class RunwayUsageCounter
    {
        public string icao;
        public Dictionary<string, int> rwyPointStats;

        public RunwayUsageCounter(string icao)
        {
            this.icao = icao;
            this.rwyPointStats = new Dictionary<string, int>();
        }
        
        /// <summary>
        /// A null rwyPoint makes the dictionary throw.
        /// </summary>
        public void AddLandingStat(string rwyPoint)
        {
            // add another usage stat count of rwy point
            if (this.rwyPointStats.TryGetValue(rwyPoint, out int rwyPointUsages))
            { // add another landing count of rwyPoint
                this.rwyPointStats[rwyPoint]++;
            } else { // set another landing usage of given runway point
                this.rwyPointStats.Add(rwyPoint, 1);
            }
        }
        
        /// <summary>
        /// Returns null when nothing has been counted. On a tie, the first point enumerated with
        /// the lowest count is kept, because the comparison is strict.
        /// </summary>
        public string GetLessUsedRunway()
        {
            string rwyPoint = null;
            int usage = -1;
            // find the runway point with the fewest usages
            foreach (var line in this.rwyPointStats)
            {
                // usage < 0 marks that no entry has been seen yet, so the first entry is always
                // taken.
                if (usage < 0 || line.Value < usage)
                {
                    rwyPoint = line.Key;
                    usage = line.Value;
                }
            }
            return rwyPoint;
        }
    }

    /// <summary>
    /// Helper class holding the position and heading of a helipad.
    /// </summary>
    public class HelipadInformation
    {
        /// <summary> airport ICAO code of this helipad </summary>
        public string icao;
        /// <summary> latitude of this helipad </summary>
        public double latitude;
        /// <summary> longitude of this helipad </summary>
        public double longitude;
        /// <summary> altitude of this helipad </summary>
        public double altitude;
        /// <summary> heading at this helipad </summary>
        public double heading;
    };

    /// <summary>
    /// Helper class describing a conflict between two objects on a taxi route.
    /// </summary>
    public class TaxiRouteConflict : IEquatable<TaxiRouteConflict>
    {
        /// <summary> object to stay clear of </summary>
        public uint firstObjectId;
        /// <summary> target object to keep distance - or tie to its movement </summary>
        public uint secondObjectId;
        /// <summary> firstObjectId is a stopping point </summary>
        public bool occupied;
        /// <summary> the point to stay away from / wait at </summary>
        public GeoLocation firstPoint;
        /// <summary> the point which casues the stop </summary>
        public GeoLocation secondPoint;

        /// <summary>
        /// Only the two ids and firstPoint's coordinates count; occupied and secondPoint are
        /// ignored. Equals is overridden without GetHashCode, so hash-based collections do not use
        /// this comparison.
        /// </summary>
        public bool Equals(TaxiRouteConflict other)
        {
            // A null other throws here rather than returning false.
            return (this.firstObjectId == other.firstObjectId &&
                this.secondObjectId == other.secondObjectId &&
                this.firstPoint.Latitude == other.firstPoint.Latitude &&
                this.firstPoint.Longitude == other.firstPoint.Longitude);
        }
    }

    /// <summary>
    /// Helper class to parse ground_routes.txt waypoints, sort candidates by 
    ///   bearing difference, before locking their postion and waiting.
    /// </summary>
    public class WaypointInformation : IComparable
    {
        public double latitude;
        public double longitude;
        public double heading;
        public double bearingDiff = 0.0;
        private GeoLocation myLocation = null;
        /// <summary>
        /// Built on first read and cached, so later changes to latitude or longitude are not
        /// reflected.
        /// </summary>
        public GeoLocation MyLocation { get { 
                if (myLocation == null) {
                    myLocation = new GeoLocation(latitude, longitude);
                }
                return myLocation; } }

        public int CompareTo(object obj)
        {
            // Orders by bearingDiff ascending, so sorting puts the waypoint with the smallest
            // bearing difference first. The cast throws if obj is not a WaypointInformation.
            return bearingDiff.CompareTo(((WaypointInformation)obj).bearingDiff);
        }

    }
}
