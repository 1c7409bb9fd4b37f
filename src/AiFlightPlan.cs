/*
 * Writes, tracks and deletes a temporary XML flight plan file (a .pln with an AceXML header) for
 * an AI aircraft. The constructor picks a unique file path from Definitions settings. Either write
 * method then emits the departure airport, every entry of waypoints in order, and the arrival
 * airport. SetLocationOnFlightplan inserts the aircraft's current position into waypoints, so it
 * changes what any later write produces. DeleteFile removes the file and clears fileExists, or
 * gives up after repeated failures.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace BellaRia
{
    public class AiFlightPlan
    {
        public string flightPlanFile;
        public string aicao;
        public double aplat;
        public double aplon;
        public string dicao;
        public double dplat;
        public double dplon;
        public int cruiseAlt;
        public string icaoDep;
        public string icaoArr;
        public bool fileExists;
        public int delErrorCount;
        /// <summary>
        /// Intermediate points written between the two airports; SetLocationOnFlightplan inserts
        /// into this list.
        /// </summary>
        public List<GeoLocation> waypoints = new List<GeoLocation>();
        public DateTime fileWritten;

        Definitions profile = Definitions.Instance;

        public double  fpPos = -1.0;
        public string  lineColor = null;
        public string  fillColor = null;
        public string  blineColor = null;
        public string  bfillColor = null;

        /// <summary>
        /// Manages a flightplan that is supposed to be read by an AI plane.  
        /// </summary>
        public AiFlightPlan(
                string dicao, double dplat, double dplon, 
                string aicao, double aplat, double aplon,
                int cruiseAlt)
        {
            this.dicao = dicao;
            this.dplat = dplat;
            this.dplon = dplon;
            this.aicao = aicao;
            this.aplat = aplat;
            this.aplon = aplon;
            this.cruiseAlt = cruiseAlt;
            // A new GUID per instance keeps file names unique; in the networked case the stored
            // path is under the remote folder, and writePlanToFile reuses only its file name.
            if (profile.LltxIsNetworked)
                flightPlanFile = Path.Combine(profile.LltxRemotePath, Guid.NewGuid().ToString() + ".pln");
            else
                flightPlanFile = Path.Combine(profile.configPath, Guid.NewGuid().ToString() + ".pln");
        }

        public void writeIFRPlanToFile()
        {
            writePlanToFile("IFR");
        }

        public void writeVFRPlanToFile()
        {
            writePlanToFile("VFR");
        }

        private void writePlanToFile(string fpType)
        {
            // When networked, only the name of flightPlanFile is kept, so the file is written
            // under LltxLocalPath with the same name as the remote path that DeleteFile targets.
            string fileName = flightPlanFile;
            if (profile.LltxIsNetworked)
            {
                FileInfo fi = new FileInfo(flightPlanFile);
                fileName = Path.Combine(profile.LltxLocalPath, fi.Name);
            }

            // The false argument overwrites any existing file, and UTF-8 matches the encoding
            // declared in the XML header.
            using (StreamWriter sw = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                sw.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sw.WriteLine("<SimBase.Document Type=\"AceXML\" version=\"1,0\">");
                sw.WriteLine("<Descr>AceXML Document</Descr>");
                sw.WriteLine("<FlightPlan.FlightPlan>");
                sw.WriteLine("    <Title>" + dicao + " to " + aicao + "</Title>");
                sw.WriteLine("    <FPType>" + fpType + "</FPType>");
                // A cruise altitude of zero or less falls back to 30000.
                sw.WriteLine("    <CruisingAlt>" + (cruiseAlt > 0 ? cruiseAlt : 30000) + "</CruisingAlt>");
                sw.WriteLine("    <DepartureID>" + dicao + "</DepartureID>");
                sw.WriteLine("    <DepartureLLA>" + getlatLonStr(dplat, dplon, 0) + "</DepartureLLA>");
                sw.WriteLine("    <DestinationID>" + aicao + "</DestinationID>");
                sw.WriteLine("    <DestinationLLA>" + getlatLonStr(aplat, aplon, 0) + "</DestinationLLA>");
                sw.WriteLine("    <DepartureName>" + dicao + "</DepartureName>");
                sw.WriteLine("    <DestinationName>" + aicao + "</DestinationName>");
                sw.WriteLine("    <Descr>LLTX temp plan</Descr>");

                // Add Departure
                sw.WriteLine("        <ATCWaypoint id=\"" + dicao + "\">");
                sw.WriteLine("        <ATCWaypointType>Airport</ATCWaypointType>");
                sw.WriteLine("        <WorldPosition>" + getlatLonStr(dplat, dplon, 0) + "</WorldPosition>");
                sw.WriteLine("        <ICAO>");
                sw.WriteLine("        <ICAOIdent>" + dicao + "</ICAOIdent>");
                sw.WriteLine("        </ICAO>");
                sw.WriteLine("        </ATCWaypoint>");

                // Add climbout and LLTX tracking points
                int nwaypts = 1;
                // User waypoints are numbered WP1, WP2 and so on in list order and carry their own
                // altitude, while both airports are written with altitude 0.
                foreach (GeoLocation gloc in waypoints)
                {
                    sw.WriteLine("        <ATCWaypoint id=\"WP" + nwaypts++ + "\">");
                    sw.WriteLine("        <ATCWaypointType>User</ATCWaypointType>");
                    sw.WriteLine("        <WorldPosition>" + getlatLonStr(gloc.Latitude, gloc.Longitude, gloc.Altitude) + "</WorldPosition>");
                    sw.WriteLine("        </ATCWaypoint>");
                }

                // Add Arrival
                sw.WriteLine("        <ATCWaypoint id=\"" + aicao + "\">");
                sw.WriteLine("        <ATCWaypointType>Airport</ATCWaypointType>");
                sw.WriteLine("        <WorldPosition>" + getlatLonStr(aplat, aplon, 0) + "</WorldPosition>");
                sw.WriteLine("        <ICAO>");
                sw.WriteLine("        <ICAOIdent>" + aicao + "</ICAOIdent>");
                sw.WriteLine("        </ICAO>");
                sw.WriteLine("        </ATCWaypoint>");

                sw.WriteLine("</FlightPlan.FlightPlan>");
                sw.WriteLine("</SimBase.Document>");
            }
            // These are set only after the writer has closed without an exception.
            fileExists = true;
            fileWritten = DateTime.Now;
        }
        /// <summary>
        /// Formats a position as hemisphere letter, degrees, minutes and seconds, each truncated
        /// rather than rounded. For example, lat -33.8688 gives S, 33 degrees, 60*0.8688=52.128 so
        /// 52 minutes, 60*0.128=7.68 so 7 seconds: S33° 52' 7". An altitude of 1500.7 becomes
        /// "001500.00", giving ",+001500.00" at the end.
        /// </summary>
        private string getlatLonStr(double lat, double lon, double alt)
        {
            string latStr = "";
            string lonStr = "";
            string altStr = "";
            if (lat >= 0)
            {
                latStr = "N";
            }
            else
            {
                lat = Math.Abs(lat);
                latStr = "S";
            }
            double val = Math.Truncate(lat);
            double val2 = 60 * (lat - val);
            double val3 = Math.Truncate(val2);
            double val4 = Math.Truncate(60 * (val2 - val3));
            latStr = latStr + val + "° " + val3 + "' " + val4 + "\"";

            if (lon >= 0)
            {
                lonStr = "E";
            }
            else
            {
                lon = Math.Abs(lon);
                lonStr = "W";
            }
            val = Math.Truncate(lon);
            val2 = 60 * (lon - val);
            val3 = Math.Truncate(val2);
            val4 = Math.Truncate(60 * (val2 - val3));
            lonStr = lonStr + val + "° " + val3 + "' " + val4 + "\"";

            altStr = "" + Math.Truncate(alt);
            while (altStr.Length < 6) altStr = "0" + altStr;
            altStr += ".00";
            return latStr + "," + lonStr + ",+" + altStr;
        }
        public void DeleteFile()
        {
            try
            {
                // A missing file counts as a successful delete.
                if (File.Exists(flightPlanFile)) File.Delete(flightPlanFile);
                fileExists = false;
            }
            catch
            {  // no access right now?
                // Each failed attempt is counted, and fileExists stays true so the caller can
                // retry.
                delErrorCount++;
            }
            if (delErrorCount > 10) fileExists = false; // File lock seems to have persisted, so we forget about it.
        }

        /// <summary>
        /// Expects at least one waypoint, because waypoints[minpos] is read even when the list is
        /// empty. If the current location lies exactly on a waypoint, that waypoint's 1-based
        /// position is returned and nothing is inserted. Otherwise a clone of the location is
        /// inserted, and its 1-based position is returned.
        /// </summary>
        public double SetLocationOnFlightplan(GeoLocation currLoc)
        {
            // find closest flightplan segment
            double mindist = -1;
            int minpos = 0;
            for (int i = 0; i < waypoints.Count; i++)
            {
                double dist = GeoCalc.distanceFeet(currLoc, waypoints[i]);
                if (mindist == -1 || dist < mindist)
                {
                    mindist = dist;
                    minpos = i;
                    if (dist == 0)
                        return i + 1;
                }
            }
            // insert currLoc in the position closest to flightplan
            // 1. check if insert at next fp is better than insert on seg
            double fphead = GeoCalc.degreeBearing(currLoc, waypoints[minpos]);
            // A heading within 90 degrees of the bearing to the nearest waypoint means that
            // waypoint is still ahead, so the point goes before it; otherwise it goes after it.
            double diffhead = Math.Abs(GeoCalc.GetAngleBetween(currLoc.Heading, fphead));
            if (diffhead < 90)
            {
                // Example: with waypoints A, B, C and B nearest, heading toward B inserts at index
                // 1, and 2 is returned.
                waypoints.Insert(minpos, currLoc.clone());
            }
            else // Wrong way
            {
                // If the nearest point is the last one, the location is appended; otherwise, with
                // B nearest among A, B, C, it is inserted at index 2 and 3 is returned.
                if (minpos == waypoints.Count - 1)
                {
                    //add at end (over dest)
                    minpos = waypoints.Count;
                    waypoints.Add(currLoc.clone());
                }
                else
                {
                    minpos++;
                    waypoints.Insert(minpos, currLoc.clone());
                }
            }
            // Finds the inserted point by its coordinates, taking the first match in the list.
            for (int i = 0; i < waypoints.Count; i++)
            {
                if (waypoints[i].Latitude == currLoc.Latitude && waypoints[i].Longitude == currLoc.Longitude)
                {
                    minpos = i;
                    break;
                }
            }
            // Adds 1 so that the position is 1-based.
            return System.Convert.ToDouble(minpos + 1);
        }
    }
}
