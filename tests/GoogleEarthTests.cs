/*
 * Checks the KML files written for the live Google Earth view and for the taxi-map export by
 * reading back the names of their Placemarks. Flight builds an AI aircraft at a given latitude
 * with a current location and one real-world route waypoint, so that a route placemark can be
 * drawn for it. The first test drives the live view through a real connect and the starter dialog;
 * the others call KmlHandler directly after setting the profile options that decide what is
 * written.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BellaRia.Database;
using BellaRia.KML;
using LockheedMartin.Prepar3D.SimConnect;
using Xunit;

namespace BellaRia.Tests
{
    public class GoogleEarthTests
    {
        /// <summary>
        /// The Placemark and name elements are in the KML 2.2 namespace and must be looked up with
        /// it.
        /// </summary>
        private static readonly XNamespace Kml = "http://www.opengis.net/kml/2.2";

        private static List<string> Names(string file)
        {
            // An element without a name yields null rather than throwing.
            return XDocument.Load(file).Descendants(Kml + "Placemark").Select(p => (string)p.Element(Kml + "name")).ToList();
        }

        private static AiAircraft Flight(string callsign, uint id, double lat)
        {
            AiAircraft ac = new AiAircraft(callsign, "4840d6", 0, "Boeing 737-800 Paint1", new GeoLocation(lat, 4.7));
            ac.currentLoc = new GeoLocation(lat, 4.7, 3000);
            ac.objectId = id;
            // One waypoint 0.1° north of the aircraft is enough for a route line.
            ac.realWorldRoute.Add(new SIMCONNECT_DATA_WAYPOINT { Latitude = lat + 0.1, Longitude = 4.8, Altitude = 4000 });
            return ac;
        }

        [Fact]
        public void LiveViewStartedFromItsDialogWritesTheUserAndTheAiAndStops()
        {
            SimWorld.Reset();
            MainDialog dlg = TestSupport.OpenMainWindow();
            Definitions profile = Definitions.Instance;
            profile.Datasource = DATASOURCE.NONE;
            profile.GeLivePath = Path.Combine(TestSupport.Home, "ge");
            // With showing all routes switched on, the route is drawn without any aircraft being
            // selected.
            profile.GeLiveInterval = 1;
            profile.GeLiveShowAllRoutes = true;
            TestSupport.Connect(dlg);
            Assert.True(TestSupport.Pump(() => TestSupport.Get<AiHandler>(dlg, "aiHandler") != null));
            // The flight is added to liveAI directly, not through the feed.
            TestSupport.Get<AiHandler>(dlg, "aiHandler").liveAI.Add(Flight("KLM1391", 1001, 52.4));

            GoogleEarthStarter ges = new GoogleEarthStarter();
            TestSupport.Call(ges, "bStart_Click", null, null);
            string live = Path.Combine(profile.GeLivePath, KmlHandler.LiveFileName);
            Assert.True(TestSupport.Pump(() => File.Exists(live), 5000));
            Assert.True(File.Exists(Path.Combine(profile.GeLivePath, KmlHandler.StartFileName)));
            // The user comes first, then the aircraft, then its route.
            Assert.Equal(new[] { "User", "KLM1391", "KLM1391 route" }, Names(live));

            TestSupport.Call(ges, "bStop_Click", null, null);
            Assert.False(dlg.geLiveActive);
            // Stopping sets the GE_ONE_SECOND_LOOP request to NEVER.
            Assert.Contains(SimWorld.Calls.ToList(), c => c.StartsWith("RequestDataOnSimObject(GE_ONE_SECOND_LOOP") && c.Contains("NEVER"));
            ges.Dispose();
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void RoutesAreDrawnForTheSelectedAircraftOnlyUnlessAllAreAsked()
        {
            TestSupport.Init();
            Definitions profile = Definitions.Instance;
            profile.GeLivePath = Path.Combine(TestSupport.Home, "ge");
            profile.GeLiveShowRoutes = true;
            profile.GeLiveShowAllRoutes = false;
            profile.GeLiveShowUser = false;
            var flights = new List<AiAircraft> { Flight("KLM1", 1001, 52.4), Flight("TRA2", 1002, 52.5) };
            // With only the selected aircraft's routes shown, id 1002 gets a route and 1001 does
            // not; the user is hidden here.
            string file = new KmlHandler().WriteLiveView(new GeoLocation(52.3, 4.76), new List<GeoLocation>(), flights, 1002);
            Assert.Equal(new[] { "KLM1", "TRA2", "TRA2 route" }, Names(file));
            // The user option is restored for later tests.
            profile.GeLiveShowUser = true;
        }

        [Fact]
        public void TaxiMapExportWritesEachTaxiPathOnce()
        {
            TestSupport.Init();
            Definitions.Instance.GeLivePath = Path.Combine(TestSupport.Home, "ge");
            Map map = new Map { icao = "EHAM" };
            Node a = new Node(map) { Point = new GeoLocation(52.30, 4.76) };
            Node b = new Node(map) { Point = new GeoLocation(52.31, 4.76) };
            Node c = new Node(map) { Point = new GeoLocation(52.31, 4.77) };
            // a and b are joined in both directions on taxiway A, and b and c on B; the export
            // writes A once although two edges carry it.
            a.Connections.Add(new Edge { SourceNode = a, ConnectedNode = b, TaxiWayName = "A" });
            b.Connections.Add(new Edge { SourceNode = b, ConnectedNode = a, TaxiWayName = "A" });
            b.Connections.Add(new Edge { SourceNode = b, ConnectedNode = c, TaxiWayName = "B" });
            map.Nodes.AddRange(new[] { a, b, c });
            string file = new KmlHandler().ExportTaxiMaps(new List<Map> { map });
            Assert.Equal(new[] { "EHAM A", "EHAM B" }, Names(file));
            // Coordinates are written longitude first, then latitude and altitude, with six
            // decimals.
            Assert.Contains("4.760000,52.300000,0.0 4.760000,52.310000,0.0", File.ReadAllText(file));
        }
    }
}
