/*
 * Describes a runway by its two end locations and a label, tests whether a location lies between
 * those ends, and picks the label for the end nearer to a location. The label for the opposite end
 * is derived from the stored label rather than stored separately.
 */
using System;
using System.Linq;

namespace BellaRia.Database
{
    public class Runway
    {
        public string Label;

        public GeoLocation start;
        public GeoLocation end;

        public bool IsLocationOnRunway(GeoLocation loc)
        {
            bool isOnRunway = GeoCalc.IsBetween(loc, start, end);
            return isOnRunway;
        }

        /// <summary>
        /// Returns Label only when loc is strictly closer to start; a tie or a nearer end gives the
        /// reversed label.
        /// </summary>
        public string GetLabel(GeoLocation loc)
        {
            double dist1 = GeoCalc.distanceFeet(loc, start);
            double dist2 = GeoCalc.distanceFeet(loc, end);

            if (dist1 < dist2)
            {
                return Label;
            }
            else
            {
                return ReverseLabel;
            }
        }

        /// <summary>
        /// Adds 18 to the leading number, wrapping past 36, and swaps an L or R suffix; "09L" gives
        /// "27R", and "27" gives "9" with no leading zero.
        /// </summary>
        private string ReverseLabel
        {
            get
            {
                string number = new string(Label.TakeWhile((c) => Char.IsDigit(c)).ToArray());
                // A label with no leading digits is returned unchanged.
                if (number.Length == 0) return Label;

                string lr = "";
                if (number.Length < Label.Length) lr = Label.Substring(number.Length);

                int iNum = Int32.Parse(number);
                iNum += 18;
                if (iNum > 36) iNum -= 36;

                if (lr.Length > 0)
                {
                    // "L" and "R" swap; any other suffix, such as "C", is kept.
                    if (lr.Equals("L"))
                    {
                        lr = "R";
                    }
                    else if (lr.Equals("R"))
                    {
                        lr = "L";
                    }
                }

                return iNum + lr;

            }
        }
    }
}
