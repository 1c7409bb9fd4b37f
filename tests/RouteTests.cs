/*
 * Drives the main window against the SimWorld simulator to check how AI flights get their routes.
 * It covers the route finder window, complex airway walks, fill-in airports for flights with no
 * known airports, and the hybrid switch between flight plan and live control. A test first builds
 * a small airway network with its jetway map, then connects in a chosen mode through Connected. It
 * then feeds OnlineAircraft reports through Feed and checks the objects and call strings SimWorld
 * records. All tests share the Definitions singleton, so Dispose resets the mode and route type
 * and closes any route finder window.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using BellaRia.Database;
using BellaRia.OnlineClient;
using Xunit;

namespace BellaRia.Tests
{
    public class RouteTests : IDisposable
    {
        /// <summary>
        /// Shared by every test here and by the windows under test, so settings made in one test
        /// stay in force until reset.
        /// </summary>
        static readonly Definitions profile = Definitions.Instance;

        /// <summary>The profile is shared: later tests start in live mode with straight routes.</summary>
        public void Dispose()
        {
            profile.mode = OPERATION_MODE.LIVE;
            profile.RouteType = ROUTING_TYPE.STRAIGHT;
            // Setting _StopMe asks each open route finder to stop; the pump below waits until none
            // is left in Application.OpenForms, so the next test starts without one.
            foreach (RouteFinderSC finder in Application.OpenForms.OfType<RouteFinderSC>().ToList())
                finder._StopMe = true;
            TestSupport.Pump(() => !Application.OpenForms.OfType<RouteFinderSC>().Any());
        }

        /// <summary>
        /// Rotterdam and Lelystad beside Schiphol, and two airways that meet at ARTIP (the stand-in
        /// scenery's waypoint sections hold the same), with the jetway graph built from them. The main
        /// window opens first, as it reads the profile.
        /// </summary>
        private static void AirwayNetwork()
        {
            TestSupport.OpenMainWindow();
            // Airports are added only when missing, as the airport database keeps its rows from
            // test to test.
            foreach (string[] a in new[] { new[] { "EHRD", "51.9569", "4.4372" }, new[] { "EHLE", "52.4603", "5.5272" } })
                if (profile.rwDB.GetAirport(a[0]) == null)
                    profile.rwDB.AddAirport(new AirportInformation { icao = a[0], latitude = D(a[1]), longitude = D(a[2]) });
            // Clearing first leaves exactly these six waypoints. ARTIP is listed on both airways
            // with the same coordinates, and the route finder test below changes airway there.
            profile.routeDB.ClearDatabase();
            // Each row holds airway, sequence, name, latitude and longitude, split on single
            // spaces.
            foreach (string[] w in new[] { "UL620 1 SUGOL 52.5242 3.9683", "UL620 2 SPY 52.5403 4.8533", "UL620 3 ARTIP 52.5114 5.5694",
                "UN872 1 RIVER 51.9128 4.1322", "UN872 2 PAM 52.3344 5.0922", "UN872 3 ARTIP 52.5114 5.5694" }.Select(r => r.Split(' ')))
                profile.routeDB.InsertWaypoint(new Waypoint { airway = w[0], sequence = int.Parse(w[1]), pointname = w[2], latitude = D(w[3]), longitude = D(w[4]) });
            // The jetway graph is built after the inserts, so it is made from all six waypoints.
            new MapFactory().GenerateJetwayMap();
        }

        /// <summary>
        /// The invariant culture makes the dot the decimal separator whatever the machine's locale.
        /// </summary>
        private static double D(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>
        /// Returns a main window freshly connected in the given mode. A window still running from
        /// an earlier test is closed first, with its close confirmation answered Yes. SimWorld is
        /// reset so its recorded calls start empty. The pump then waits until the AI handler exists
        /// and the user data loop request has been sent.
        /// </summary>
        private static MainDialog Connected(OPERATION_MODE mode)
        {
            MainDialog running = TestSupport.Get<MainDialog>(typeof(MainDialog), "instance");
            if (running != null)
                TestSupport.Answer(DialogResult.Yes, () => running.Close());
            SimWorld.Reset();
            MainDialog dlg = TestSupport.OpenMainWindow();
            profile.Datasource = DATASOURCE.NONE;
            profile.mode = mode;
            TestSupport.Connect(dlg);
            Assert.True(TestSupport.Pump(() => dlg.aiHandler != null && SimWorld.Calls.Any(c => c.StartsWith("RequestDataOnSimObject(USER_DATA_LOOP"))));
            return dlg;
        }

        /// <summary>
        /// Builds one report for KLM1234 with speeds of 250, vertical speed 1500 and heading 60.
        /// The from and to values may be null, for a flight whose airports are unknown.
        /// </summary>
        private static OnlineAircraft Flight(string from, string to, double latitude, double longitude, double altitude)
        {
            return new OnlineAircraft
            {
                icao24 = "484a71", callsign = "KLM1234", type = "B738", from = from, to = to,
                position = new GeoLocation(latitude, longitude, altitude) { AirSpeed = 250, GroundSpeed = 250, VerticalSpeed = 1500, Heading = 60 }
            };
        }

        /// <summary>The one object of the test flight (the old one is gone once a switch is done).</summary>
        private static SimObject Klm()
        {
            // SingleOrDefault gives null when no object carries the ATC ID, and throws when two
            // do.
            return SimWorld.Objects.Values.SingleOrDefault(o => "KLM1234".Equals(o.Get("ATC ID")));
        }

        private static void Feed(MainDialog dlg, OnlineAircraft flight)
        {
            // Feed returns only once the dialog has taken the report off the queue, so each report
            // is handled before the next is queued.
            dlg._aircraftList.Enqueue(flight);
            Assert.True(TestSupport.Pump(() => dlg._aircraftList.IsEmpty));
        }

        [Fact]
        public void SimAiFlightGetsAnAirwayRouteInItsPlanFileAndFliesItAsAtcAircraft()
        {
            AirwayNetwork();
            // With ROUTEFINDER set before connecting, the connect opens the route finder window
            // checked just below.
            profile.RouteType = ROUTING_TYPE.ROUTEFINDER;
            // After a reconnect: the earlier session's handler must not take the route results.
            Connected(OPERATION_MODE.SIMAI).buttonDisconnect_Click(null, null);
            MainDialog dlg = Connected(OPERATION_MODE.SIMAI);
            RouteFinderSC finder = TestSupport.Get<RouteFinderSC>(dlg, "RouteFinderWindow");
            Assert.NotNull(finder);
            Feed(dlg, Flight("EHRD", "EHLE", 52.00, 4.50, 3000));
            Feed(dlg, Flight("EHRD", "EHLE", 52.02, 4.55, 3500));
            Assert.True(TestSupport.Pump(() => dlg.aiHandler.liveAI.Any(a => a.callsign == "KLM1234"), 10000));
            // Type B738 becomes the title Boeing 737-800 Paint1, and the aircraft is created as an
            // ATC aircraft under its callsign.
            Assert.Contains(SimWorld.Calls.ToList(), c => c.StartsWith("AICreateEnrouteATCAircraft(\"Boeing 737-800 Paint1\", \"KLM1234\""));
            SimObject o = Klm();
            Assert.Equal("EHRD", o.Get("AI TRAFFIC FROMAIRPORT"));
            Assert.Equal("EHLE", o.Get("AI TRAFFIC TOAIRPORT"));
            // The object starts at the departure airport EHRD (latitude 51.9569), not at the fed
            // position of 52.00.
            Assert.Equal(51.9569, o.Number("PLANE LATITUDE"), 3);
            AiAircraft ac = dlg.aiHandler.liveAI.Single(a => a.callsign == "KLM1234");
            // The plan file given to the simulator for this object is the same file held in
            // ac.aifp, which is read next.
            Assert.Contains(SimWorld.Calls.ToList(), c => c.StartsWith("AISetAircraftFlightPlan(" + o.Id + ", \"" + ac.aifp.flightPlanFile));
            string pln = File.ReadAllText(ac.aifp.flightPlanFile);
            Assert.Contains("<DepartureID>EHRD</DepartureID>", pln);
            Assert.Contains("<DestinationID>EHLE</DestinationID>", pln);
            // RIVER, PAM and ARTIP, as the plan writer puts them: truncated degrees, minutes and seconds.
            Assert.Equal(new[] { "N51° 54' 46\",E4° 7' 55\",+000000.00", "N52° 20' 3\",E5° 5' 31\",+000000.00", "N52° 30' 41\",E5° 34' 9\",+000000.00" },
                System.Text.RegularExpressions.Regex.Matches(pln, "<ATCWaypoint id=\"WP\\d\">\\s*<ATCWaypointType>User</ATCWaypointType>\\s*<WorldPosition>(.*?)</WorldPosition>")
                    .Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value));
            // The label names the last routed flight with its three waypoints, RIVER, PAM and
            // ARTIP.
            Assert.Equal("Last route: KLM1234 EHRD - EHLE, 3 waypoints", TestSupport.Get<Label>(finder, "labelRoute").Text);
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void LevelFlightBetweenUnknownAirportsGetsFillInAirportsWithinTheRangeOfItsType()
        {
            AirwayNetwork();
            // Two hubs (runways long enough for a 737) 200 nm west and east of the flight over the North Sea.
            foreach (string[] a in new[] { new[] { "EHTW", "-4.5" }, new[] { "EHTE", "6.5" } })
                if (profile.rwDB.GetAirport(a[0]) == null)
                    profile.rwDB.AddAirport(new AirportInformation { icao = a[0], latitude = 53.5, longitude = D(a[1]), rwlength = 10000, numpark = 10, civillian = true });
            MainDialog dlg = Connected(OPERATION_MODE.SIMAI);
            foreach (double longitude in new[] { 1.0, 1.1 })
            {
                // Neither airport is given, and the flight is level at 20000 heading 90 from
                // longitude 1.0 to 1.1. Without known airports, both ends must be picked from the
                // database.
                OnlineAircraft flight = Flight(null, null, 53.5, longitude, 20000);
                flight.position.VerticalSpeed = 0;
                flight.position.Heading = 90;
                Feed(dlg, flight);
            }
            Assert.True(TestSupport.Pump(() => dlg.aiHandler.liveAI.Any(a => a.callsign == "KLM1234"), 10000));
            AiAircraft ac = dlg.aiHandler.liveAI.Single(a => a.callsign == "KLM1234");
            // The asserted range is half of 2900, and both chosen airports must lie within that
            // many nautical miles of the start.
            Assert.Equal(2900 / 2, ac.range);
            foreach (string icao in new[] { ac.fromICAO, ac.toICAO })
                Assert.InRange(GeoCalc.distanceFeet(ac.startLoc, profile.rwDB.GetAirport(icao).MyLocation) / Definitions.NmInFeet, 0, ac.range);
            // The created object flies to the destination the handler chose.
            Assert.Equal(ac.toICAO, Klm().Get("AI TRAFFIC TOAIRPORT"));
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void ComplexRoutesWalkTheAirwaysAndTheRouteFinderTakesTheShortestAirwayPath()
        {
            AirwayNetwork();
            // Routes from EHRD to a point called DEST at 20000 with the given routing type,
            // calling the private FindRoute directly. Each returned point is mapped back to a name
            // with GetClosestWaypoint.
            Func<ROUTING_TYPE, double, double, string[]> route = (type, lat, lon) =>
            {
                profile.RouteType = type;
                AiFlightPlan plan = new AiFlightPlan("EHRD", 51.9569, 4.4372, "DEST", lat, lon, 20000);
                List<GeoLocation> wps = (List<GeoLocation>)TestSupport.Call(new RouteFinderSC(), "FindRoute", plan);
                return wps.Select(w => profile.routeDB.GetClosestWaypoint(w, 1).pointname).ToArray();
            };
            // To Lelystad: from the entry point nearest to it, along UN872 while each step gets closer.
            Assert.Equal(new[] { "PAM", "ARTIP" }, route(ROUTING_TYPE.COMPLEX, 52.4603, 5.5272));
            // Towards Texel: the complex route enters at SPY, the closest point to the destination, while
            // the route finder follows the graph and changes airway at ARTIP, passing it once.
            Assert.Equal(new[] { "SPY" }, route(ROUTING_TYPE.COMPLEX, 53.1153, 4.8339));
            // RIVER is the UN872 point nearest EHRD. The path runs PAM and ARTIP, then goes back
            // along UL620 to SPY.
            Assert.Equal(new[] { "RIVER", "PAM", "ARTIP", "SPY" }, route(ROUTING_TYPE.ROUTEFINDER, 53.1153, 4.8339));

            // Without airway data the plan keeps the aircraft's own position as its only waypoint.
            profile.routeDB.ClearDatabase();
            AiAircraft ac = new AiAircraft("KLM1234", "484a71", 0, "Boeing 737-800 Paint1", new GeoLocation(52.0, 4.5, 3000));
            ac.aifp = new AiFlightPlan("EHRD", 51.9569, 4.4372, "EHLE", 52.4603, 5.5272, 20000);
            // The aircraft is queued on the main window's request queue, and one tick of a new
            // route finder's timer handles it. The result is then read straight from the result
            // queue.
            MainDialog.Instance._RouteRequestQueue.Enqueue(ac);
            TestSupport.Call(new RouteFinderSC(), "timerRoute_Tick", null, EventArgs.Empty);
            AiAircraft result;
            Assert.True(MainDialog.Instance._RouteResultQueue.TryDequeue(out result));
            // Assert.Same requires the very startLoc object as the only waypoint, not an equal
            // copy.
            Assert.Same(ac.startLoc, result.aifp.waypoints.Single());
        }

        [Fact]
        public void SimAiSettingsSetTheRouteTypeAndClosingStartsTheRouteFinder()
        {
            AirwayNetwork();
            // With straight routes no route finder window is opened, which is asserted just below.
            profile.RouteType = ROUTING_TYPE.STRAIGHT;
            MainDialog dlg = Connected(OPERATION_MODE.SIMAI);
            Assert.Null(TestSupport.Get<RouteFinderSC>(dlg, "RouteFinderWindow"));
            // The click below does not return while the settings dialog is open, so a timer on the
            // same message loop clicks Complex and Close on each visible settings form.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Helpers.SimAISettings f in Application.OpenForms.OfType<Helpers.SimAISettings>().Where(f => f.Visible).ToList())
                {
                    TestSupport.Get<RadioButton>(f, "rbComplex").PerformClick();
                    TestSupport.Get<Button>(f, "buttonClose").PerformClick();
                }
            };
            timer.Start();
            TestSupport.Call(dlg, "bSimAiSettings_Click", null, EventArgs.Empty);
            timer.Stop();
            // Choosing Complex both stores the route type and opens the route finder window.
            Assert.Equal(ROUTING_TYPE.COMPLEX, profile.RouteType);
            RouteFinderSC finder = TestSupport.Get<RouteFinderSC>(dlg, "RouteFinderWindow");
            Assert.NotNull(finder);
            // Closing the route finder window sends the flights straight to creation again.
            finder._StopMe = true;
            Assert.True(TestSupport.Pump(() => TestSupport.Get<RouteFinderSC>(dlg, "RouteFinderWindow") == null));
            dlg.buttonDisconnect_Click(null, null);
        }

        /// <summary>
        /// The route finder window has no modal state, which under Mono would disable the main window:
        /// Disconnect and the mode buttons take clicks while it is open.
        /// </summary>
        [Fact]
        public void RouteFinderWindowLeavesTheMainWindowTakingInput()
        {
            AirwayNetwork();
            profile.RouteType = ROUTING_TYPE.COMPLEX;
            MainDialog dlg = Connected(OPERATION_MODE.SIMAI);
            RouteFinderSC finder = TestSupport.Get<RouteFinderSC>(dlg, "RouteFinderWindow");
            Assert.True(TestSupport.Pump(() => finder.Visible));
            // InvokeRequired is false, so the finder was created on the thread running the test.
            Assert.False(finder.InvokeRequired);
            // TakesInput checks the main window still accepts input while the finder is visible.
            Assert.True(TestSupport.TakesInput(dlg));
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void HybridFlightTurnsLiveAboveTheDepartureThresholdAndBackToAFlightPlanOnApproach()
        {
            AirwayNetwork();
            // Approach threshold 20, and the departure switch goes by height at 1000 instead of by
            // distance.
            profile.HybridApproachThreshold = 20;
            profile.HybridDepartureSwitchByDist = false;
            profile.HybridDepartureThresholdAlt = 1000;
            MainDialog dlg = Connected(OPERATION_MODE.HYBRID);
            // From Lelystad to Schiphol, 22 nm out at 12000 ft: created with a flight plan, then live.
            Feed(dlg, Flight("EHLE", "EHAM", 52.05, 5.20, 12000));
            Feed(dlg, Flight("EHLE", "EHAM", 52.06, 5.19, 12000));
            // The switch to live is a new non-ATC aircraft whose creation call ends with the
            // SWITCH_TO_LIVE_AIRCRAFT request.
            Assert.True(TestSupport.Pump(() => SimWorld.Calls.Any(c => c.StartsWith("AICreateNonATCAircraft(") && c.EndsWith("SWITCH_TO_LIVE_AIRCRAFT)")), 10000));
            AiAircraft ac = dlg.aiHandler.liveAI.Single(a => a.callsign == "KLM1234");
            // ac.objectId must move to the new object before the mode is checked.
            Assert.True(TestSupport.Pump(() => Klm() != null && ac.objectId == Klm().Id));
            Assert.Equal(OPERATION_MODE.LIVE, ac.mode);

            // At 22 nm out, the flight lies outside a threshold of 20 but inside 30, so raising it
            // turns the flight back to an ATC aircraft bound for EHAM.
            profile.HybridApproachThreshold = 30;
            Assert.True(TestSupport.Pump(() => SimWorld.Calls.Any(c => c.StartsWith("AICreateEnrouteATCAircraft(") && c.EndsWith("SWITCH_TO_SIMAI_AIRCRAFT)")), 10000));
            Assert.True(TestSupport.Pump(() => Klm() != null && ac.objectId == Klm().Id));
            Assert.Equal(OPERATION_MODE.SIMAI, ac.mode);
            SimObject o = Klm();
            Assert.Equal("EHAM", o.Get("AI TRAFFIC TOAIRPORT"));
            // It is recreated near its last fed position, latitude 52.05 to 52.06, not at an
            // airport.
            Assert.InRange(o.Number("PLANE LATITUDE"), 52.0, 52.1);
            DataGridView grid = TestSupport.Get<AmxDataGridView>(dlg, "dataGridView1");
            // The grid holds the new object id in column 0, and KLM1234 has a single row in column
            // 1.
            Assert.True(TestSupport.Pump(() => grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value).Contains(ac.objectId)));
            Assert.Single(grid.Rows.Cast<DataGridViewRow>(), r => "KLM1234".Equals(r.Cells[1].Value));
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void HybridDepartureSwitchFollowsTheHeightOrDistanceThresholdOutsideTheApproach()
        {
            AirwayNetwork();
            profile.HybridApproachThreshold = 20;
            profile.HybridDepartureThresholdAlt = 1000;
            profile.HybridDepartureThresholdDist = 5;
            MainDialog dlg = Connected(OPERATION_MODE.HYBRID);
            // Schiphol to Lelystad; the position lies the given nm east of Schiphol.
            Func<OPERATION_MODE, double, double, AiAircraft> fly = (mode, nm, agl) =>
            {
                GeoLocation pos = GeoCalc.FindPointAtDistanceFrom(new GeoLocation(52.3086, 4.7639), 90, nm);
                pos.AltAGL = pos.Altitude = agl;
                AiAircraft ac = new AiAircraft("KLM1234", "484a71", 0, "Boeing 737-800 Paint1", pos) { fromICAO = "EHAM", toICAO = "EHLE", mode = mode, currentLoc = pos };
                if (mode == OPERATION_MODE.HYBRID) dlg.aiHandler.offlineTraffic.Add(ac);
                TestSupport.Call(dlg, "HybridLoop", ac);
                return ac;
            };
            // Counts creation calls that end with the switch-to-live request, over the whole test.
            Func<int> switches = () => SimWorld.Calls.Count(c => c.EndsWith("SWITCH_TO_LIVE_AIRCRAFT)"));

            // By height: 800 is below the threshold of 1000 and stays on the plan, while 1500 is
            // above it and gives the first switch.
            profile.HybridDepartureSwitchByDist = false;
            Assert.Equal(OPERATION_MODE.SIMAI, fly(OPERATION_MODE.SIMAI, 3, 800).mode);
            Assert.Equal(OPERATION_MODE.LIVE, fly(OPERATION_MODE.SIMAI, 3, 1500).mode);
            Assert.Equal(1, switches());
            // Within the approach distance of Lelystad the flight plan stays, however high.
            Assert.Equal(OPERATION_MODE.SIMAI, fly(OPERATION_MODE.SIMAI, 14, 9000).mode);

            // By distance: 3 nm is inside the threshold of 5 and 7 nm beyond it, both at the same
            // height of 3000.
            profile.HybridDepartureSwitchByDist = true;
            Assert.Equal(OPERATION_MODE.SIMAI, fly(OPERATION_MODE.SIMAI, 3, 3000).mode);
            Assert.Equal(OPERATION_MODE.LIVE, fly(OPERATION_MODE.SIMAI, 7, 3000).mode);
            Assert.Equal(2, switches());

            // Offline traffic becomes live in place, without a new object.
            AiAircraft offline = fly(OPERATION_MODE.HYBRID, 7, 3000);
            Assert.Equal(OPERATION_MODE.LIVE, offline.mode);
            Assert.Contains(offline, dlg.aiHandler.liveAI);
            Assert.Equal(2, switches());
            Assert.True(TestSupport.Pump(() => dlg.createSimObjectFIFO.IsEmpty));
            dlg.buttonDisconnect_Click(null, null);
        }
    }
}
