/*
 * Holds one decoded weather observation and writes it out as a METAR-style line for the simulator.
 * The line carries extra segments, each starting with "&", for wind layers and visibility layers.
 * GetSimMetar assembles, in order: the station or GLOB prefix, the observation time, the wind
 * including layers aloft, the visibility layers, the first weather token, the cloud layers,
 * temperature and dewpoint, and QNH. Wind and layer values come from one shared Random, so output
 * differs between calls. The visibility text is cached in _VisibilityString once it has been
 * built.
 */
using System;
using System.Collections.Generic;

namespace BellaRia
{
    public class Metar
    {
        public List<SkyCondition> skyConditions = new List<SkyCondition>();
        public string station;
        public double latitude;
        public double longitude;
        GeoLocation _loc;
        public int qnh;
        public int temp;
        public int dewpoint;
        public int winddir;
        public int windspeed;
        public int windgust;
        public int elevation_m;
        public double visibility;
        public string wxstring;
        public string zuluObservationTime;
        public DateTime ObservationTime;

        public string raw;

        private Random rnd = new Random();
        string[] turbulence = { "N", "O", "M", "H", "S" };
        string[] shear = { "G", "M", "S", "I" };
        public string _VisibilityString;
        
        /// <summary>
        /// Replaces the first word of raw with the station and " METAR ", and drops a trailing "
        /// NOSIG" (six characters). For example, "XXXX 161126Z 15011KT NOSIG" becomes
        /// "&lt;station&gt; METAR 161126Z 15011KT".
        /// </summary>
        public string GetSimMetarOld()
        {
            string metarString = "";
            if (raw != null )
            {
                metarString = station + " METAR " + raw.Substring(raw.IndexOf(" ") + 1);

                if (metarString.EndsWith("NOSIG"))
                {
                    metarString = metarString.Substring(0, metarString.Length - 6);
                }
            }
            return metarString;
        }

        /// <summary>
        /// Built from latitude and longitude on first access and cached, so later coordinate
        /// changes are not reflected.
        /// </summary>
        public GeoLocation Location
        {
            get
            {
                if (_loc == null)
                {
                    _loc = new GeoLocation(latitude, longitude);
                }
                return _loc;
            }

        }


        public string GetSimMetar(bool global)
        {
            string metarString = "";
            if (raw != null)
            {

                if (global)
                {
                    metarString = "GLOB METAR ";
                } else
                {
                    metarString = station + " METAR ";
                }
                
                metarString = metarString + zuluObservationTime + " "
                    + WindString;
                string weather = "";
                string tempo = "";
                if (wxstring != null)
                {
                    // Only the first space-separated token of the weather string is written.
                    string[] words = wxstring.Split(' ');
                    weather = words[0] + ' ';
                }

                foreach (SkyCondition layer in skyConditions)
                {
                    // The cloud base is raised by the station elevation converted to feet, then
                    // written in hundreds of feet. For example, a 1500 ft base at elevation 0
                    // gives "015".
                    double alt = layer.cloudBaseFt + this.elevation_m * Definitions.MetersInFeet;
                    tempo = tempo + layer.skyCover + make3Digits(Convert.ToInt32(alt/100)) + " ";
                } 
                metarString = metarString + VisibilityLayers + " " + weather + tempo + make2Digits(temp) + "/" + make2Digits(dewpoint) + " Q" + make4Digits(qnh);
            }
            //a String "STATION METAR 161126Z AUTO 15011KT 9999 FEW015 13/08 Q1016"
            return metarString;
        }

        /// <summary>
        /// Writes the surface wind as dddsss, an optional Gxx and KT, followed by an &amp;D1000
        /// segment. Then come random layers aloft and a variable-direction range of up to 19
        /// degrees either side of winddir.
        /// </summary>
        private string WindString
        {
            get
            {
                // 25010KT  250V250
                string s = make3Digits(winddir) + make3Digits(windspeed);
                // Used as the lowest random index. With a gust present, the first entry of
                // turbulence and shear cannot be chosen for the surface segment.
                int gustRandomizer = 0;
                if (windgust > 0)
                {
                    s = s + "G" + make2Digits(windgust);
                    gustRandomizer = 1;
                }
                s = s + "KT";
                s = s + "&D1000" + turbulence[rnd.Next(gustRandomizer, turbulence.Length)] + shear[rnd.Next(gustRandomizer, shear.Length)] + ' ';
                gustRandomizer = 0;

                // Layers start from 305 and climb by 2000–3999 each time, capped at 9998, which
                // ends the loop. For example, the first layer falls between 2305 and 4304.
                int alt = 305;
                int wspeed = this.windspeed;
                while (alt < 9998)
                {
                    int add = rnd.Next(2000, 4000);
                    alt = alt  + add;
                    if (alt > 9999)
                        alt = 9998;
                    // Each layer's direction is the surface direction shifted by up to 59 degrees
                    // either way, then wrapped back into the 0–360 range.
                    int wdir = this.winddir + ((rnd.Next(10) < 5) ? rnd.Next(60) : -rnd.Next(60));
                    if (wdir < 0)
                        wdir += 360;
                    if (wdir > 360)
                        wdir -= 360;
                    int altWs = alt / 100;
                    // Speed builds up from layer to layer. It drops by 0–4 with probability
                    // 5/altWs and otherwise rises by 0–39; at altWs 23 a drop has about a 22%
                    // chance.
                    wspeed += (rnd.Next(altWs) < 5) ? -rnd.Next(5) : rnd.Next(40);
                    if (wspeed < 0)
                        wspeed = 0;
                    // The gust is the layer speed plus 0 to speed−1; at zero speed the gust is
                    // also zero.
                    int wgust = wspeed + rnd.Next(wspeed);

                    s = s +  make3Digits(wdir) + make3Digits(wspeed);
                    s = s + "G" + make2Digits(wgust) + "KT";

                    s = s + "&A" + make4Digits(alt) + turbulence[rnd.Next(gustRandomizer, turbulence.Length)] + shear[rnd.Next(gustRandomizer, shear.Length)] + ' ';
                }

                int direction = rnd.Next(20);
                int left = winddir - direction;
                if (left < 0) left += 360;
                int right = winddir + direction;
                if (right > 360) right -= 360;
                s = s + make3Digits(left) + "V" + make3Digits(right) + " ";
                return s;
            }
        }

        /// <summary>
        /// Converts visibility from statute miles to meters. Below 10000 m it writes four-digit
        /// meters with "M", below 100 km it writes two-digit km, and otherwise "99KM". The result
        /// is cached once built, but a zero visibility returns "" and is not cached.
        /// </summary>
        private string VisibilityString
        {
            get
            {
                if (_VisibilityString == null)
                {
                    double vis = 1609.34 * this.visibility;
                    if (vis == 0) return "";
                    int bottom = 0;
                    if (bottom < 0) bottom = 0;
                    if (vis < 10000)
                    {
                        _VisibilityString = make4Digits(Convert.ToInt32(vis)) + "M" + "&B" + make4Digits(bottom) + "&D" + make4Digits(rnd.Next(1500, 2999));
                    }
                    else
                    {
                        int visKm = Convert.ToInt32(vis / 1000);
                        if (visKm < 100)
                        {
                            _VisibilityString = make2Digits(visKm) + "KM&B" + make4Digits(bottom) + "&D" + make4Digits(rnd.Next(1500, 2999));
                        }
                        else
                        {
                            _VisibilityString = "99KM&B" + make4Digits(bottom) + "&D" + make4Digits(rnd.Next(1500, 2999));
                        }
                    }

                }
                return _VisibilityString;
            }
        }

        /// <summary>
        /// Writes one visibility segment per layer. Each layer's visibility is 2.0–3.9 times the
        /// one before, each layer's base is the one before plus its random depth, and the first
        /// base is 1. For example, 3 miles gives 4828 m, written as "4828M&amp;B0001&amp;D…";
        /// multiplied by 3 the next layer is 14484 m, written as "14KM…".
        /// </summary>
        private string VisibilityLayers
        {
            get
            {
                if (_VisibilityString == null)
                {
                    string v = "";
                    double vis = 1609.34 * this.visibility;
                    if (vis == 0) return v;
                    int bottom = 1;
                    if (bottom < 0) bottom = 0;
                    int depth = rnd.Next(1500, 2999);
                    while (vis < 99000)
                    {
                        if (vis < 10000)
                        {
                            v = v + make4Digits(Convert.ToInt32(vis)) + "M" + "&B" + make4Digits(bottom) + "&D" + make4Digits(depth) + ' ';
                        }
                        else
                        {
                            int visKm = Convert.ToInt32(vis / 1000);
                            if (visKm < 100)
                            {
                                v = v + make2Digits(visKm) + "KM&B" + make4Digits(bottom) + "&D" + make4Digits(depth) + ' ';
                            }
                        }
                        vis += vis * rnd.Next(10, 30) / 10;
                        bottom += depth;
                        depth = rnd.Next(1500, 2999);
                    }
                    // Visibility that starts at 99000 m or more produces no layers; "99KM" is
                    // returned and nothing is cached.
                    if (v.Length == 0)
                        return "99KM";
                    _VisibilityString = v.Trim();
                }
                return _VisibilityString;
            }
        }

        /// <summary>
        /// Pads to two digits and keeps the sign, so 7 gives "07" and -5 gives "-05".
        /// </summary>
        private string make2Digits(int val)
        {
            int v = Math.Abs(val);
            string s = v + "";
            if (v < 10)
            {
                s = "0" + v;
            }
            if (val < 0) s = "-" + s;
            return s;
        }

        /// <summary>
        /// Pads to three digits, so 5 gives "005" and 45 gives "045".
        /// </summary>
        private string make3Digits(int val)
        {
            string s = val+"";
            if (val < 10) { s = "00" + s; } else if (val < 100) { s = "0" + s; }
            return s;
        }

        /// <summary>
        /// Pads to four digits, so 305 gives "0305" and 12 gives "0012".
        /// </summary>
        public string make4Digits(int val)
        {
            string s = val + "";
            if (val < 10) { s = "000" + s; } else if (val < 100) { s = "00" + s; } else if (val < 1000) { s = "0" + s; }
            return s;
        }
    }
}
