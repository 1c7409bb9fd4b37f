/*
 * Ranks edges for sorting: Compare puts ordinary named taxiways before unnamed edges, and unnamed
 * edges before names containing GATE or PARK. Two unnamed edges are ranked by the distance in feet
 * from the stored reference point to each edge's connected node. Two names in the same group go
 * through CompareStringsNatural, which splits each name into its letters and its digits. The
 * reference point is set once at construction and is the only state the comparisons share.
 */
using BellaRia.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaRia.TaxiGuide
{
    /// <summary>
    /// Orders edges for guidance: named taxiways first, then unnamed edges by distance from refLoc,
    /// then gate and parking names.
    /// </summary>
    public class TaxiWayCompare : IComparer<Edge>
    {

        /// <summary>
        /// Point that every distance is measured from; assigned only by the constructor.
        /// </summary>
        GeoLocation refLoc;
        public TaxiWayCompare(GeoLocation refLoc)
        {
            this.refLoc = refLoc;
        }

        public int Compare(Edge e1, Edge e2)
        {
            // With both names null or empty, the nearer connected node sorts first, e.g. 120 ft
            // before 300 ft.
            if (string.IsNullOrEmpty(e1.TaxiWayName) && string.IsNullOrEmpty(e2.TaxiWayName))
            {
                Double distance1 = GeoCalc.distanceFeet(refLoc, e1.ConnectedNode.Point);
                Double distance2 = GeoCalc.distanceFeet(refLoc, e2.ConnectedNode.Point);
                return distance1.CompareTo(distance2);
            }
            else
            {
                if (!string.IsNullOrEmpty(e1.TaxiWayName) && string.IsNullOrEmpty(e2.TaxiWayName))
                {
                    // Contains is case-sensitive, so only upper-case GATE or PARK put a named edge
                    // after an unnamed one.
                    if (e1.TaxiWayName.Contains("GATE") || e1.TaxiWayName.Contains("PARK"))
                    {
                        return 1;
                    }
                    else
                        return -1;
                }
                else if (string.IsNullOrEmpty(e1.TaxiWayName) && !string.IsNullOrEmpty(e2.TaxiWayName))
                {
                    // An unnamed edge sorts before a named gate or parking edge and after any
                    // other named edge, mirroring the branch above.
                    if (e2.TaxiWayName.Contains("GATE") || e2.TaxiWayName.Contains("PARK"))
                    {
                        return -1;
                    }
                    else
                        return 1;
                }
                else
                {
                    // Both named: gate and parking names go after plain taxiways, and names in the
                    // same group compare naturally.
                    if (e1.TaxiWayName.Contains("GATE") || e1.TaxiWayName.Contains("PARK"))
                    {
                        if (e2.TaxiWayName.Contains("GATE") || e2.TaxiWayName.Contains("PARK"))
                        {
                            return CompareStringsNatural(e1.TaxiWayName, e2.TaxiWayName);
                        }
                        else
                            return 1;
                    }
                    else
                    {
                        if (e2.TaxiWayName.Contains("GATE") || e2.TaxiWayName.Contains("PARK"))
                        {
                            return -1;
                        }
                        else
                            return CompareStringsNatural(e1.TaxiWayName, e2.TaxiWayName);
                    }
                }
            }
        }

        /// <summary>
        /// Ranks by distance from refLoc alone, whatever the names are.
        /// </summary>
        public int CompareTwo(Edge e1, Edge e2)
        {
            Double distance1 = GeoCalc.distanceFeet(refLoc, e1.ConnectedNode.Point);
            Double distance2 = GeoCalc.distanceFeet(refLoc, e2.ConnectedNode.Point);
            return distance1.CompareTo(distance2);
        }

        /// <summary>
        /// Splits each name at its first digit, compares the numeric tails first and then the
        /// letter prefixes, so "B2" sorts before "A10"; a tail such as "1B" in "A1B" makes
        /// int.Parse throw.
        /// </summary>
        public int CompareOne(Edge e1, Edge e2)
        {
            String s1 = e1.TaxiWayName;
            String s2 = e2.TaxiWayName;
            String ch1 = new String(s1.TakeWhile(c => !Char.IsDigit(c)).ToArray());
            String ch2 = new String(s2.TakeWhile(c => !Char.IsDigit(c)).ToArray());
            String ds1 = s1.Substring(ch1.Length);
            String ds2 = s2.Substring(ch2.Length);
            int d1 = string.IsNullOrEmpty(ds1) ? 0 : int.Parse(ds1);
            int d2 = string.IsNullOrEmpty(ds2) ? 0 : int.Parse(ds2);
            if (d1 != d2)
            {
                return d1.CompareTo(d2);
            }
            else
            {
                return ch1.CompareTo(ch2);
            }
        }

        /// <summary>
        /// Collects all letters and all digits of each name separately, so "A1B2" yields "AB" and
        /// 12; letters compare culture-sensitively, then numbers break ties: "A2" before "A10"
        /// before "B1". A digit run too long for an int makes int.Parse throw.
        /// </summary>
        public int CompareStringsNatural(String a, String b)
        {
            String aCharacters = GetCharacters(a);
            String bCharacters = GetCharacters(b);
            String aDigits = GetDigits(a);
            String bDigits = GetDigits(b);
            int da = string.IsNullOrEmpty(aDigits) ? 0 : int.Parse(aDigits);
            int db = string.IsNullOrEmpty(bDigits) ? 0 : int.Parse(bDigits);
            // Letters decide only when both names have letters and each name starts with all of
            // them; for "12" or "A1B" only the numbers are compared.
            if (!string.IsNullOrEmpty(aCharacters) && a.StartsWith(aCharacters))
            {
                if (!string.IsNullOrEmpty(bCharacters))
                {
                    if (b.StartsWith(bCharacters))
                    {
                        int d = aCharacters.CompareTo(bCharacters);
                        if (d != 0)
                        {
                            return d;
                        }
                        else
                            return da.CompareTo(db);
                    }
                }
                else
                {
                    return da.CompareTo(db);
                }
            }
            // Every path that returns from here on compares only the numbers.
            if (!string.IsNullOrEmpty(bCharacters) && b.StartsWith(bCharacters))
            {
                if (!string.IsNullOrEmpty(aCharacters))
                {
                    if (a.StartsWith(aCharacters))
                    {
                        int d = aCharacters.CompareTo(bCharacters);
                        if (d != 0)
                        {
                            return d;
                        }
                        else
                            return da.CompareTo(db);
                    }
                }
                else
                {
                    return da.CompareTo(db);
                }
            }
            return da.CompareTo(db);
        }

        /// <summary>
        /// Keeps every non-digit character in order, spaces and punctuation included.
        /// </summary>
        private String GetCharacters(String a)
        {
            String s = "";
            for (int i = 0; i < a.Length; i++)
            {
                if (!Char.IsDigit(a[i]))
                {
                    s = s + a[i];
                }
            }
            return s;
        }

        /// <summary>
        /// Concatenates digits from anywhere in the name, not just one run.
        /// </summary>
        private String GetDigits(String a)
        {
            String s = "";
            for (int i = 0; i < a.Length; i++)
            {
                if (Char.IsDigit(a[i]))
                {
                    s = s + a[i];
                }
            }
            return s;
        }


    }

}
