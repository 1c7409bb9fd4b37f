using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BellaRia.Database;

namespace BellaRia.KML
{
    /// <summary>
    /// Writes the Google Earth files: the live view of the user and the AI aircraft, the network
    /// link that Google Earth opens to reload it, and the taxiway maps.
    /// </summary>
    public class KmlHandler
    {
        public const string LiveFileName = "BellaRia_Live.kml";
        public const string StartFileName = "BellaRia_GoogleEarth.kml";
        public const string TaxiMapsFileName = "BellaRia_TaxiMaps.kml";
        private const string AircraftIcon = "http://maps.google.com/mapfiles/kml/shapes/airports.png";

        private Definitions profile = Definitions.Instance;

        /// <summary>
        /// Writes the network link file that Google Earth opens; it reloads the live file every
        /// GeLiveInterval seconds, from GeRemotePath when Google Earth runs on another computer.
        /// </summary>
        public string WriteNetworkLink()
        {
            string folder = profile.GeIsNetworked ? profile.GeRemotePath : profile.GeLivePath;
            Document doc = new Document { name = "BellaRia" };
            doc.NetworkLink = new NetworkLink
            {
                name = "BellaRia live traffic",
                Link = new Link { href = Path.Combine(folder, LiveFileName), refreshMode = "onInterval", refreshInterval = profile.GeLiveInterval }
            };
            return Write(doc, Path.Combine(profile.GeLivePath, StartFileName));
        }

        /// <summary>
        /// Writes the live file: the user aircraft with its route, and the AI aircraft with the
        /// routes the settings ask for (all of them, or only the selected one).
        /// </summary>
        public string WriteLiveView(GeoLocation user, List<GeoLocation> userRoute, List<AiAircraft> aircraft, uint selectedId)
        {
            Document doc = new Document { name = "BellaRia live traffic" };
            doc.Styles.Add(IconStyleFor("user", "ff00ffff"));
            doc.Styles.Add(IconStyleFor("ai", "ffffffff"));
            if (user != null && profile.GeFollowUser)
                doc.LookAt = new LookAt { longitude = user.Longitude, latitude = user.Latitude, heading = user.Heading, range = profile.GeFollowAltitude * 1000, altitudeMode = "absolute" };
            if (user != null && profile.GeLiveShowUser)
            {
                doc.Placemarks.Add(PointMark("User", "", "#user", user));
                if (profile.GeShowUserRoute && userRoute.Count > 1)
                    doc.Placemarks.Add(LineMark("User route", RouteStyle(doc, "userroute", null, null), userRoute, profile.GeRouteExtrude, "absolute"));
            }
            foreach (AiAircraft ac in aircraft)
            {
                if (ac.currentLoc == null) continue;
                doc.Placemarks.Add(PointMark(ac.callsign ?? ac.icao24, ac.DisplayedType() + " " + ac.fromICAO + " - " + ac.toICAO, "#ai", ac.currentLoc));
                if (profile.GeLiveShowRoutes && (profile.GeLiveShowAllRoutes || ac.objectId == selectedId))
                {
                    List<GeoLocation> route = ac.aifp != null && ac.aifp.waypoints.Count > 0 ? ac.aifp.waypoints
                        : ac.realWorldRoute.Select(wp => new GeoLocation(wp.Latitude, wp.Longitude, wp.Altitude)).ToList();
                    if (route.Count > 0)
                    {
                        route.Insert(0, ac.currentLoc);
                        string style = RouteStyle(doc, "route" + ac.objectId, ac.aifp?.lineColor, ac.aifp?.fillColor);
                        doc.Placemarks.Add(LineMark((ac.callsign ?? ac.icao24) + " route", style, route, profile.GeRouteExtrude, "absolute"));
                    }
                }
            }
            return Write(doc, Path.Combine(profile.GeLivePath, LiveFileName));
        }

        /// <summary>
        /// Writes one line per taxi path of each map, named after its taxiway, and returns the
        /// file's path.
        /// </summary>
        public string ExportTaxiMaps(List<Map> maps)
        {
            Document doc = new Document { name = "BellaRia taxi maps" };
            string style = RouteStyle(doc, "taxiway", "ff00ffff", null);
            foreach (Map map in maps)
            {
                HashSet<Edge> written = new HashSet<Edge>();
                foreach (Node node in map.Nodes)
                    foreach (Edge edge in node.Connections)
                    {
                        // a taxi path between two points is linked from both of them
                        if (written.Any(e => e.SourceNode == edge.ConnectedNode && e.ConnectedNode == edge.SourceNode)) continue;
                        written.Add(edge);
                        doc.Placemarks.Add(LineMark(map.icao + " " + edge.TaxiWayName, style,
                            new List<GeoLocation> { edge.SourceNode.Point, edge.ConnectedNode.Point }, false, "clampToGround"));
                    }
            }
            return Write(doc, Path.Combine(profile.GeLivePath, TaxiMapsFileName));
        }

        private static Style IconStyleFor(string id, string color)
        {
            return new Style { id = id, IconStyle = new IconStyle { color = color, scale = 1, Icon = new Icon { href = AircraftIcon } } };
        }

        private static string RouteStyle(Document doc, string id, string lineColor, string fillColor)
        {
            doc.Styles.Add(new Style { id = id, LineStyle = new LineStyle { color = lineColor ?? "ff0000ff", width = 2 }, PolyStyle = new PolyStyle { color = fillColor ?? "7f0000ff" } });
            return "#" + id;
        }

        private static Placemark PointMark(string name, string description, string style, GeoLocation loc)
        {
            return new Placemark
            {
                name = name,
                description = description,
                styleUrl = style,
                Style = new Style { IconStyle = new IconStyle { heading = loc.Heading, scale = 1 } },
                Point = new KmlPoint { altitudeMode = "absolute", coordinates = Coordinates(loc) }
            };
        }

        private static Placemark LineMark(string name, string style, List<GeoLocation> points, bool extrude, string altitudeMode)
        {
            return new Placemark
            {
                name = name,
                styleUrl = style,
                LineString = new LineString { extrude = extrude ? 1 : 0, altitudeMode = altitudeMode, coordinates = string.Join(" ", points.Select(Coordinates)) }
            };
        }

        private static string Coordinates(GeoLocation loc)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.000000},{1:0.000000},{2:0.0}", loc.Longitude, loc.Latitude, loc.Altitude * Definitions.FeetInMeters);
        }

        private static string Write(Document doc, string fileName)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            string temp = fileName + ".tmp";
            using (StreamWriter sw = new StreamWriter(temp))
                new XmlSerializer(typeof(kml), "http://www.opengis.net/kml/2.2").Serialize(sw, new kml { Document = doc });
            // Google Earth may read the file at any moment, so it is replaced in one step.
            if (File.Exists(fileName)) File.Delete(fileName);
            File.Move(temp, fileName);
            return fileName;
        }
    }
}
