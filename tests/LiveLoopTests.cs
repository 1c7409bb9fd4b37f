/*
 * Drives the main window's live loop end to end against the simulated SimConnect world. Feed
 * reports go onto the aircraft queue and the loop turns them into AI objects, grid rows, waypoint
 * updates, flight plans and removals, which the tests read from SimWorld.Calls, SimWorld.Objects
 * and the window's controls. Connected resets the world, ends any session an earlier test left
 * open, turns off static and offline traffic and connects in live mode without a data source, so
 * Feed is the only source of flights. Ai and Flight build ready-made aircraft and reports for the
 * tests that need them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using Xunit;

namespace BellaRia.Tests
{
    public class LiveLoopTests
    {
        private static MainDialog Connected()
        {
            SimWorld.Reset();
            MainDialog dlg = TestSupport.OpenMainWindow();
            // A session left by an earlier test is ended first, so that a new one can connect.
            if (dlg.aiHandler != null) dlg.buttonDisconnect_Click(null, null);
            Definitions.Instance.Datasource = DATASOURCE.NONE;
            Definitions.Instance.mode = OPERATION_MODE.LIVE;
            Definitions.Instance.AddStaticAircraft = Definitions.Instance.AddOfflineTraffic = false;
            TestSupport.Connect(dlg);
            // The USER_DATA_LOOP request marks that the connection's data loops are running.
            Assert.True(TestSupport.Pump(() => dlg.aiHandler != null && SimWorld.Calls.Any(c => c.StartsWith("RequestDataOnSimObject(USER_DATA_LOOP"))));
            return dlg;
        }

        /// <summary>A climbing flight north of Schiphol, as a feed reports it.</summary>
        private static OnlineAircraft Flight(string icao24, double latitude, double altitude)
        {
            return new OnlineAircraft
            {
                icao24 = icao24, callsign = "KLM1234", type = "B738", from = "EGLL", to = "EDDF",
                position = new GeoLocation(latitude, 4.80, altitude) { AirSpeed = 200, GroundSpeed = 200, VerticalSpeed = 1500 }
            };
        }

        /// <summary>Puts one feed batch on the queue and waits until the main loop has taken it.</summary>
        private static void Feed(MainDialog dlg, OnlineAircraft flight)
        {
            dlg._aircraftList.Enqueue(flight);
            // Waits only until the loop has taken the batch off the queue, not until it has
            // finished processing it.
            Assert.True(TestSupport.Pump(() => dlg._aircraftList.IsEmpty));
        }

        [Fact]
        public void LiveFlightBecomesAiAircraftInTheGridMovesAndIsRemovedWhenTheFeedStops()
        {
            MainDialog dlg = Connected();
            Feed(dlg, Flight("484a71", 52.35, 3000));
            // Two reports of the same icao24, 0.0167° (about one nautical mile) and 500 ft apart,
            // are what make the loop create the AI object.
            Feed(dlg, Flight("484a71", 52.3667, 3500));
            Assert.True(TestSupport.Pump(() => SimWorld.Objects.Values.Any(o => o.Title == "Boeing 737-800 Paint1")));
            Assert.Contains(SimWorld.Calls.ToList(), c => c.StartsWith("AICreateNonATCAircraft(\"Boeing 737-800 Paint1\", \"KLM1234\""));
            uint id = SimWorld.Objects.Values.Single(o => o.Category == "Airplane").Id;
            DataGridView grid = TestSupport.Get<AmxDataGridView>(dlg, "dataGridView1");
            Assert.True(TestSupport.Pump(() => grid.Rows.Count == 1));
            string[] row = grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => "" + c.Value).ToArray();
            // The first four columns are id, callsign, type and airline; every later column must
            // be filled in.
            Assert.Equal(new[] { "" + id, "KLM1234", "B738", "KLM Royal Dutch Airlines" }, row.Take(4));
            Assert.All(row.Skip(4), v => Assert.NotEmpty(v));

            Feed(dlg, Flight("484a71", 52.40, 4000));
            // The third report reaches the existing object as a waypoint with the new latitude.
            Assert.Contains(SimWorld.Calls.ToList(), c => c.StartsWith("SetDataOnSimObject(AIWAYPOINTS, " + id) && c.Contains("Latitude=52.4,"));

            dlg.IgnoreAircraft("000000");
            // Reports of an ignored aircraft create nothing, but fifteen batches without 484a71
            // make the loop remove it from the grid and the simulator.
            for (int i = 0; i < 15; i++) Feed(dlg, Flight("000000", 52.5, 5000));
            Assert.True(TestSupport.Pump(() => grid.Rows.Count == 0));
            Assert.False(SimWorld.Objects.ContainsKey(id));
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void QnhBelowStandardPutsALiveFlightLowerForTheSameFeedAltitude()
        {
            MainDialog dlg = Connected();
            NumericUpDown qnh = TestSupport.Get<NumericUpDown>(dlg, "nudQnH");
            decimal before = qnh.Value;
            // QNH starts at the standard 1013, at which the sent altitude should stay close to the
            // feed's 3000.
            qnh.Value = 1013;
            Feed(dlg, Flight("484a73", 52.35, 3000));
            Feed(dlg, Flight("484a73", 52.3667, 3000));
            Assert.True(TestSupport.Pump(() => SimWorld.Objects.Values.Any(o => o.Category == "Airplane")));
            uint id = SimWorld.Objects.Values.Single(o => o.Category == "Airplane").Id;
            // Feeds one report and parses the altitude of the latest waypoint call for the object;
            // InvariantCulture reads the '.' decimal point.
            Func<double, double> sent = latitude =>
            {
                Feed(dlg, Flight("484a73", latitude, 3000));
                string call = SimWorld.Calls.Last(c => c.StartsWith("SetDataOnSimObject(AIWAYPOINTS, " + id));
                return double.Parse(Regex.Match(call, "Altitude=([-0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            };
            double at1013 = sent(52.40);
            qnh.Value = 1003;
            double at1003 = sent(52.4333);
            // QNH is restored before the assertions, so a failure does not leave it changed.
            qnh.Value = before;
            // 10 hPa below standard puts the flight 270 to 285 ft lower, about 27 to 28 ft per hPa
            // near sea level.
            Assert.InRange(at1013 - at1003, 270, 285);
            Assert.InRange(at1013, 2990, 3000);
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void PausingTheSimulatorShowsThePauseWindowUntilUnpaused()
        {
            MainDialog dlg = Connected();
            bool shown = false;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Once the modal pause window is visible, the handler records whether the window
                // reports the simulator paused and then unpauses it.
                if (!shown && Application.OpenForms.OfType<PauseWindow>().Any(f => f.Visible && f.Modal))
                {
                    shown = dlg.SimPaused;
                    SimWorld.SetPaused(false);
                }
            };
            timer.Start();
            SimWorld.SetPaused(true);
            // All three must hold together: the window was seen while paused, the pause has ended
            // and the window has closed.
            Assert.True(TestSupport.Pump(() => shown && !dlg.SimPaused && !Application.OpenForms.OfType<PauseWindow>().Any()));
            timer.Stop();
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void ModeAndSourceButtonsSetTheProfileAndAModeChangeReconnects()
        {
            MainDialog dlg = TestSupport.OpenMainWindow();
            if (dlg.aiHandler != null) dlg.buttonDisconnect_Click(null, null);
            Definitions profile = Definitions.Instance;
            Func<string, RadioButton> radio = name => TestSupport.Get<RadioButton>(dlg, name);
            radio("rbSimAi").Checked = true;
            radio("rbLiveLive").Checked = true;
            Assert.Equal(OPERATION_MODE.LIVE, profile.mode);
            radio("rbOpenSky").Checked = true;
            radio("rbRealTraffic").Checked = true;
            Assert.Equal(DATASOURCE.REALTRAFFIC, profile.Datasource);
            // Without a source there is no live traffic: only SimAI is left.
            radio("rbNoDatasource").Checked = true;
            Assert.Equal(DATASOURCE.NONE, profile.Datasource);
            // Choosing no data source disables the live radio button and switches the profile to
            // SimAI.
            Assert.False(radio("rbLiveLive").Enabled);
            Assert.Equal(OPERATION_MODE.SIMAI, profile.mode);
            radio("rbOpenSky").Checked = true;
            Assert.Equal(DATASOURCE.OPENSKY, profile.Datasource);
            Assert.True(radio("rbLiveLive").Enabled);
            dlg = Connected();
            radio("rbLiveLive").Checked = true;
            Assert.Equal(OPERATION_MODE.LIVE, profile.mode);
            // Connected resets the recorded calls, so the two SimConnect openings are the connect
            // and the reconnect caused by the mode change.
            Assert.Equal(2, SimWorld.Calls.Count(c => c.StartsWith("SimConnect(")));
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void AirborneFlightTheFeedNoLongerReportsFliesOnWithAFlightPlan()
        {
            MainDialog dlg = Connected();
            // EDDF is added if missing, so that both ends of the flight are known airports.
            if (Definitions.Instance.rwDB.GetAirport("EDDF") == null)
                Definitions.Instance.rwDB.AddAirport(new Database.AirportInformation { icao = "EDDF", latitude = 50.0333, longitude = 8.5706, altitude = 364, rwlength = 13000, numpark = 10, civillian = true });
            // A level flight between known airports, far from its departure; the climbing one of the first test goes instead.
            foreach (double latitude in new[] { 52.35, 52.3667 })
            {
                OnlineAircraft f = Flight("484b01", latitude, 3000);
                f.from = "EDDF"; f.to = "EHAM";
                // A vertical speed of 0 makes the flight level.
                f.position.VerticalSpeed = 0;
                Feed(dlg, f);
            }
            Assert.True(TestSupport.Pump(() => dlg.aiHandler.liveAI.Count == 1 && dlg.aiHandler.liveAI[0].trafficState == TRAFFICSTATE.ENROUTE));
            AiAircraft planned = dlg.aiHandler.getAiAircraft("484b01");
            // 5 ft lower three seconds later is no descent to land.
            TestSupport.Pump(() => false, 3000);
            // 5 ft lower after three seconds is about 100 ft per minute, so the flight stays
            // ENROUTE.
            OnlineAircraft lower = Flight("484b01", 52.3833, 2995);
            lower.from = "EDDF"; lower.to = "EHAM";
            lower.position.VerticalSpeed = 0;
            Feed(dlg, lower);
            Assert.Equal(TRAFFICSTATE.ENROUTE, planned.trafficState);
            dlg.IgnoreAircraft("000000");
            // Once the feed stops reporting 484b01, the aircraft is given its flight plan file,
            // stays in liveAI, switches to SimAI mode and keeps its object.
            for (int i = 0; i < 15; i++) Feed(dlg, Flight("000000", 52.5, 5000));
            Assert.True(TestSupport.Pump(() => SimWorld.Calls.Any(c => c.StartsWith("AISetAircraftFlightPlan(" + planned.objectId + ", \"" + planned.aifp.flightPlanFile))));
            Assert.Equal(new[] { planned }, dlg.aiHandler.liveAI);
            Assert.Equal(OPERATION_MODE.SIMAI, planned.mode);
            Assert.True(SimWorld.Objects.ContainsKey(planned.objectId));
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void MyFlightLineShowsTheCapturedFlightUntilRevivedOrDisconnected_TheFeedCreatesNoCopyOfIt()
        {
            MainDialog dlg = Connected();
            Label line = TestSupport.Get<Label>(dlg, "lbMyFlightData");
            Action capture = () =>
            {
                Feed(dlg, Flight("484a73", 52.35, 3000));
                Feed(dlg, Flight("484a73", 52.3667, 3500));
                Assert.True(TestSupport.Pump(() => dlg.aiHandler.getAiAircraft("484a73") != null));
                // The preselected id is set directly, in place of the right-click that would set
                // it.
                dlg.menuPreSelectedId = dlg.aiHandler.getAiAircraft("484a73").objectId;
                TestSupport.Call(dlg, "listboxContextMenu_Click", null, new ToolStripItemClickedEventArgs(new ToolStripMenuItem("This is my flight")));
                Assert.StartsWith("KLM1234  Klm 1234  B738  ", line.Text);
            };
            capture();
            // The refresh timer's expiry of deleted flights does not let the feed create the captured one again.
            Func<int> creates = () => SimWorld.Calls.Count(c => c.StartsWith("AICreate") && c.Contains("\"KLM1234\""));
            int created = creates();
            TestSupport.Call(dlg, "RefreshTimer_Tick", null, EventArgs.Empty);
            Feed(dlg, Flight("484a73", 52.3833, 4000));
            Feed(dlg, Flight("484a73", 52.40, 4500));
            TestSupport.Pump(() => false, 3000);
            // After the refresh tick and two more reports, the number of creation calls is
            // unchanged.
            Assert.Equal(created, creates());
            TestSupport.Call(dlg, "reviveRealFlightToolStripMenuItem_Click", null, EventArgs.Empty);
            // Reviving the flight resets the line to "-", and after that the flight can be
            // captured again.
            Assert.Equal("-", line.Text);
            capture();
            dlg.buttonDisconnect_Click(null, null);
            // Disconnecting also resets the line.
            Assert.Equal("-", line.Text);
        }

        [Fact]
        public void FlightSkippedByRemoveDefaultAiComesBackWhenTheOptionIsTurnedOff()
        {
            MainDialog dlg = Connected();
            CheckBox removeDefault = TestSupport.Get<CheckBox>(dlg, "cbRemoveDefault");
            removeDefault.Checked = true;
            Func<double, OnlineAircraft> unknownModel = latitude =>
            {
                OnlineAircraft f = Flight("a00123", latitude, 3000);
                f.callsign = "DLH400"; f.type = "MD11";
                return f;
            };
            Feed(dlg, unknownModel(52.35));
            Feed(dlg, unknownModel(52.3667));
            // With the option on, the aircraft whose model is unknown is only recorded in
            // removedAi.
            Assert.True(TestSupport.Pump(() => dlg.removedAi.Contains("a00123")));
            removeDefault.Checked = false;
            Feed(dlg, unknownModel(52.3833));
            Feed(dlg, unknownModel(52.40));
            // After the option is turned off, the two following reports create it, at the first of
            // their two positions.
            Assert.True(TestSupport.Pump(() => SimWorld.Calls.Any(c => c.StartsWith("AICreateNonATCAircraft(") && c.Contains("\"DLH400\", {Latitude=52.3833,"))));
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void FlightStandingStillOnTheGroundBecomesAParkedAircraftInTheGrid()
        {
            MainDialog dlg = Connected();
            // Schiphol2 prepares the airport that the parked aircraft is placed at.
            OfflineTrafficTests.Schiphol2(dlg);
            OnlineAircraft parked = new OnlineAircraft { icao24 = "4841a9", callsign = "KLM1345", type = "E190", from = "EHTA", to = "EDDF", position = new GeoLocation(52.3302, 4.7432, 0) };
            Feed(dlg, parked);
            Feed(dlg, parked);
            Assert.True(TestSupport.Pump(() => dlg.aiHandler.staticAircraft.Any(a => a.callsign == "KLM1345")));
            // A report at altitude 0 with no speed is created as a simulated object for
            // CREATE_PARKED_AIRCRAFT and also appears in the grid.
            Assert.Contains(SimWorld.Calls.ToList(), c => c.StartsWith("AICreateSimulatedObject(") && c.EndsWith("CREATE_PARKED_AIRCRAFT)"));
            DataGridView grid = TestSupport.Get<AmxDataGridView>(dlg, "dataGridView1");
            Assert.True(TestSupport.Pump(() => grid.Rows.Cast<DataGridViewRow>().Any(r => "KLM1345".Equals(r.Cells[1].Value))));
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void CreateBufferKeepsTheNewestAircraftPerIcao24()
        {
            MainDialog dlg = TestSupport.OpenMainWindow();
            // Both aircraft get n = 1 and therefore the same icao24.
            AiAircraft older = Ai(1, TRAFFICSTATE.NONE), newer = Ai(1, TRAFFICSTATE.NONE);
            dlg.AddToCreateBuffer(older);
            dlg.AddToCreateBuffer(newer);
            Dictionary<string, AiAircraft> buffer = TestSupport.Get<Dictionary<string, AiAircraft>>(dlg, "createAiBuffer");
            Assert.Same(newer, buffer[newer.icao24]);
            // The second add replaced the first, so the buffer holds a single entry.
            Assert.Single(buffer);
            // The entry is removed again, so the buffer is left empty.
            dlg.RemoveFromCreateBuffer(newer.icao24, 0);
        }

        [Fact]
        public void FlightWhoseTypeTheLookupCannotFindGetsAModelOfItsAirline()
        {
            // Port 0 gives a free port for the lookup server.
            System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            HttpListener lookup = new HttpListener();
            lookup.Prefixes.Add(url + "/");
            lookup.Start();
            AsyncCallback answer = null;
            // The handler re-arms BeginGetContext before it replies, so later lookups are answered
            // too; the reply's empty acList gives no type.
            answer = r =>
            {
                HttpListenerContext c = lookup.EndGetContext(r);
                lookup.BeginGetContext(answer, null);
                byte[] reply = Encoding.UTF8.GetBytes("{\"acList\":[]}");
                c.Response.OutputStream.Write(reply, 0, reply.Length);
                c.Response.Close();
            };
            lookup.BeginGetContext(answer, null);
            // The lookup's completion comes back through the window thread's context, as under Application.Run.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            MainDialog dlg = Connected();
            Definitions.Instance.AdsbExUrl = url;
            foreach (double latitude in new[] { 52.35, 52.3667 })
            {
                OnlineAircraft flight = Flight("484a72", latitude, 3000);
                // With no type in the feed, the type has to come from the lookup.
                flight.type = null;
                Feed(dlg, flight);
            }
            DataGridView grid = TestSupport.Get<AmxDataGridView>(dlg, "dataGridView1");
            Assert.True(TestSupport.Pump(() => grid.Rows.Count == 1, 10000));
            // The type column is filled from the airline's model although the lookup found
            // nothing.
            Assert.Equal("B738", grid.Rows[0].Cells[2].Value);
            lookup.Stop();
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void ModelFailingToCreateElevenTimesIsMarkedBroken()
        {
            MainDialog dlg = Connected();
            Definitions profile = Definitions.Instance;
            profile.aiDB.models.Add(new AiModel { modelName = "Fokker 70 Paint1", airlineMapping = "KLM", typeMappings = new List<string> { "F70" } });
            // Eleven aircraft, each with object id 0, are dispatched with the added title; the
            // creation queue is drained after each one.
            for (int i = 0; i < 11; i++)
            {
                AiAircraft ac = Ai(10 + i, TRAFFICSTATE.ENROUTE);
                ac.objectId = 0;
                ac.title = "Fokker 70 Paint1";
                Assert.True(dlg.aiHandler.dispatchAiAircraft(ac));
                Assert.True(TestSupport.Pump(() => dlg.createSimObjectFIFO.IsEmpty));
            }
            // After eleven failed creations the model is listed as broken and its title is no
            // longer valid.
            Assert.Contains("Fokker 70 Paint1", profile.aiDB.brokenModels);
            Assert.False(profile.IsAircraftTitleValid("Fokker 70 Paint1"));
            dlg.buttonDisconnect_Click(null, null);
            // The model and its broken mark are removed and the database is written, so the file
            // does not keep them.
            profile.aiDB.models.RemoveAll(m => m.modelName == "Fokker 70 Paint1");
            profile.aiDB.brokenModels.Remove("Fokker 70 Paint1");
            profile.WriteAircraftDatabase();
        }

        private static AiAircraft Ai(int n, TRAFFICSTATE state)
        {
            AiAircraft ac = new AiAircraft("KLM" + n, "48400" + n, 0, "Boeing 737-800 Paint1", new GeoLocation(52.3, 4.7, 5000) { Heading = 90 });
            // The object id is 5000 plus n, and the mode is live.
            ac.objectId = (uint)(5000 + n);
            ac.trafficState = state;
            ac.mode = OPERATION_MODE.LIVE;
            return ac;
        }
    }
}
