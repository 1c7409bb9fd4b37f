/*
 * Exercises static and offline AI traffic and ground services at test airports written into the
 * runway database. Connected resets the simulated world, opens and connects the main window in
 * LIVE mode with no data feed, and waits until the AI handler exists and a user position has been
 * read. Airport writes an airport only when the database lacks it, and returns a map built from it
 * on every call. Tests change shared settings on Definitions.Instance, and most put them back
 * before disconnecting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaRia.Database;
using BellaRia.OfflineTraffic;
using BellaRia.UserAdjustment;
using LockheedMartin.Prepar3D.SimConnect;
using Xunit;

namespace BellaRia.Tests
{
    public class OfflineTrafficTests
    {
        private static MainDialog Connected()
        {
            SimWorld.Reset();
            MainDialog dlg = TestSupport.OpenMainWindow();
            Definitions.Instance.Datasource = DATASOURCE.NONE;
            Definitions.Instance.mode = OPERATION_MODE.LIVE;
            TestSupport.Connect(dlg);
            // A latitude above 50 shows the user position has arrived; the test airports lie
            // between 52 and 53.3°N.
            Assert.True(TestSupport.Pump(() => dlg.aiHandler != null && dlg.userPosition.Latitude > 50));
            return dlg;
        }

        /// <summary>
        /// A test airport, written once through the program's own writers: gates in a row east of
        /// the reference point (codes[i] for gate i), helipads north of them, and a taxiway from a
        /// point south of the gates to each gate.
        /// </summary>
        private static Map Airport(MainDialog dlg, string icao, double lat, double lon, bool military, int rwlength, string gateName, string[] codes, int pads)
        {
            RunwayInformationDbHandler db = Definitions.Instance.rwDB;
            // Skipped when the airport already exists, so later calls for the same icao do not add
            // its points and gates again.
            if (db.GetAirport(icao) == null)
            {
                db.AddAirport(new AirportInformation { icao = icao, latitude = lat, longitude = lon, rwlength = rwlength, numpark = codes.Length, civillian = !military, military = military });
                // Taxi points 0 and 1 lie 0.004° and 0.001° south of the reference point, joined
                // by link type 1 named A.
                db.AddTaxiPoint(new TaxiPointInformation { icao = icao, index = 0, latitude = lat - 0.004, longitude = lon });
                db.AddTaxiPoint(new TaxiPointInformation { icao = icao, index = 1, latitude = lat - 0.001, longitude = lon });
                db.AddTaxiLink(new TaxiLinkInformation { icao = icao, sourceindex = 0, targetindex = 1, type = 1, taxiWayName = "A" });
                for (int i = 0; i < codes.Length; i++)
                {
                    // Gate i lies 0.001·i degrees east, facing 180 (south) with a 10 m tee offset,
                    // and gets a type 3 link from taxi point 1.
                    db.AddGateinformation(new GateInformation { icao = icao, index = i, description = gateName + " " + i, latitude = lat, longitude = lon + 0.001 * i,
                        heading = 180, radius = 25, teeOffset_1 = 10, airlineCodes = codes[i], parkingType = "" });
                    db.AddTaxiLink(new TaxiLinkInformation { icao = icao, sourceindex = 1, targetindex = i, type = 3, taxiWayName = "" });
                }
                for (int i = 0; i < pads; i++)
                    db.AddHelipad(new HelipadInformation { icao = icao, latitude = lat + 0.002, longitude = lon + 0.001 * i, heading = 90 });
            }
            return dlg.GetAirportMap(icao, true);
        }

        internal static Map Schiphol2(MainDialog dlg)
        {
            // Ten gates, six coded KLM and four TRA, and no helipads.
            return Airport(dlg, "EHTA", 52.33, 4.74, false, 10000, "GATE", new[] { "KLM", "KLM", "KLM", "KLM", "KLM", "KLM", "TRA", "TRA", "TRA", "TRA" }, 0);
        }

        private static void Click(MainDialog dlg, string checkBox, bool on)
        {
            // Setting Checked in code does not raise Click, so the Click handler is called
            // directly afterwards.
            TestSupport.Get<CheckBox>(dlg, checkBox).Checked = on;
            TestSupport.Call(dlg, checkBox + "_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void StaticAircraftTakeTheirShareOfGatesByGateAirlineGoWhenTurnedOffAndComeBackWhenTurnedOnAgain()
        {
            MainDialog dlg = Connected();
            Map map = Schiphol2(dlg);
            // Adds a 5 m tee correction for this airport, removed again at the end of the test.
            Definitions.Instance.userAdjustDB.apCorrections.Add(new AirportCorrection { icao = "EHTA", teeAdjustMeters = 5 });
            // At 50 the ten gates take five statics, split like the gate codes: 6 × 0.5 = 3 KLM
            // and 4 × 0.5 = 2 TRA, each with that airline's model.
            TestSupport.Get<NumericUpDown>(dlg, "nudStaticCount").Value = 50;
            Click(dlg, "cbStaticAc", true);
            Func<List<AiAircraft>> statics = () => dlg.aiHandler.staticAircraft.Where(a => a.landOnIcao == "EHTA").ToList();
            Assert.True(TestSupport.Pump(() => statics().Count == 5, 9000));
            Assert.Equal(3, statics().Count(a => a.atcAirline == "KLM" && a.title == "Boeing 737-800 Paint1" && a.arrivalGate.IcaoCodes == "KLM"));
            Assert.Equal(2, statics().Count(a => a.atcAirline == "TRA" && a.title == "Boeing 737-800 Paint2" && a.arrivalGate.IcaoCodes == "TRA"));
            // Parked at the gate's tee (10 m) plus the airport's correction (5 m), gate heading south.
            AiAircraft ac = statics()[0];
            SimObject o = SimWorld.Objects[ac.objectId];
            // With the gate facing south, 10 m tee plus 5 m correction puts the aircraft 15 m
            // south; 15 / 1852 / 60 turns metres into degrees of latitude (1852 m to a nautical
            // mile, 60 to a degree).
            Assert.Equal(ac.arrivalGate.Point.Latitude - 15 / 1852.0 / 60, o.Number("PLANE LATITUDE"), 1e-6);
            Assert.Equal(ac.arrivalGate.Point.Longitude, o.Number("PLANE LONGITUDE"), 1e-6);
            Assert.Contains("EHAM", TestSupport.Get<Dictionary<string, DateTime>>(dlg, "cachedIcaos").Keys);

            // A minute and more of the airport loop with the statics parked.
            for (int i = 0; i < 12; i++) TestSupport.Call(dlg, "PopulateAirportMap", map);

            Click(dlg, "cbStaticAc", false);
            // Gone means the handler holds no statics and no 737-800 object remains in the world.
            Func<bool> gone = () => !dlg.aiHandler.staticAircraft.Any() && !SimWorld.Objects.Values.Any(s => s.Title.StartsWith("Boeing 737-800"));
            Assert.True(TestSupport.Pump(gone));
            // Removing the statics must also free every gate.
            Assert.DoesNotContain(map.Gates, g => g.Occupied);
            // Turned on again, the airport starts afresh instead of being given up for its empty gates.
            Click(dlg, "cbStaticAc", true);
            Assert.True(TestSupport.Pump(() => statics().Count == 5, 9000));
            Click(dlg, "cbStaticAc", false);
            Assert.True(TestSupport.Pump(gone));
            Definitions.Instance.userAdjustDB.apCorrections.RemoveAll(c => c.icao == "EHTA");
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void GatesThatStaticAircraftLeftTakeOfflineTrafficWhichIsNotTakenOverAsStaticLater()
        {
            MainDialog dlg = Connected();
            Definitions p = Definitions.Instance;
            OfflineModelDB models = p.offlineDB;
            double[] percentages = { p.OfflineTrafficPercent, p.OfflineTrafficPercentGA };
            // Ten gates, all coded KLM.
            Map map = Airport(dlg, "EHTS", 52.36, 4.70, false, 6000, "PARKING", Enumerable.Repeat("KLM", 10).ToArray(), 0);
            NumericUpDown staticCount = TestSupport.Get<NumericUpDown>(dlg, "nudStaticCount");
            decimal staticPercent = staticCount.Value;
            // At 100 every gate takes a static, and turning statics off must then free all of them
            // before offline traffic is dispatched.
            staticCount.Value = 100;
            Click(dlg, "cbStaticAc", true);
            Assert.True(TestSupport.Pump(() => map.Gates.All(g => g.Occupied && g.Static), 9000));
            Click(dlg, "cbStaticAc", false);
            Assert.True(TestSupport.Pump(() => !dlg.aiHandler.staticAircraft.Any() && !map.Gates.Any(g => g.Occupied)));

            // The only model given is one GA aircraft, so every offline aircraft dispatched here
            // uses it.
            p.offlineDB = new OfflineModelDB
            {
                helicopters = new List<OfflineModel>(), militaryplanes = new List<OfflineModel>(),
                gaplanes = new List<OfflineModel> { new OfflineModel("Piper Cherokee 180", "P28A", false) }, virtualHelipads = models.virtualHelipads
            };
            // At 100 % overall and 50 % GA the first dispatch fills 5 of the 10 gates; raising GA
            // to 100 % fills the other 5.
            p.OfflineTrafficPercent = 100; p.OfflineTrafficPercentGA = 50;
            Func<List<AiAircraft>> offline = () => dlg.aiHandler.offlineTraffic.Where(a => a.fromICAO == "EHTS").ToList();
            TestSupport.Call(dlg, "DispatchOfflineTraffic", map);
            List<AiAircraft> first = offline();
            Assert.Equal(5, first.Count);
            p.OfflineTrafficPercentGA = 100;
            TestSupport.Call(dlg, "DispatchOfflineTraffic", map);
            Assert.Equal(10, offline().Count);
            // Every aircraft from the first dispatch is still among the offline traffic after the
            // second.
            Assert.Empty(first.Except(offline()));

            p.offlineDB = models;
            p.OfflineTrafficPercent = percentages[0]; p.OfflineTrafficPercentGA = percentages[1];
            staticCount.Value = staticPercent;
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void OfflineTrafficTakesItsShareWithAHelicopterOnEveryPadFieldAndMilitaryOnlyAtMilitaryFields()
        {
            MainDialog dlg = Connected();
            Definitions p = Definitions.Instance;
            OfflineModelDB models = p.offlineDB;
            double[] percentages = { p.OfflineTrafficPercent, p.OfflineTrafficPercentHelo, p.OfflineTrafficPercentGA, p.OfflineTrafficPercentMil };
            p.offlineDB = new OfflineModelDB
            {
                helicopters = new List<OfflineModel> { new OfflineModel("Robinson R22", "R22", false) },
                militaryplanes = new List<OfflineModel> { new OfflineModel("F-16", "F16", true) },
                gaplanes = new List<OfflineModel> { new OfflineModel("Piper Cherokee 180", "P28A", false) },
                virtualHelipads = models.virtualHelipads
            };
            p.OfflineTrafficPercent = 100; p.OfflineTrafficPercentHelo = 50; p.OfflineTrafficPercentGA = 40; p.OfflineTrafficPercentMil = 30;
            // Beyond the map range of the user's loop, so only these calls fill them.
            string[] gates = Enumerable.Repeat("", 10).ToArray();
            // EHTC is civil with 25 gates and 8 pads, EHTG civil with 10 gates and 1 pad, EHTM
            // military with 10 gates and no pad; none of the gates has airline codes.
            var fields = new[]
            {
                Airport(dlg, "EHTC", 52.75, 4.70, false, 6000, "GATE", Enumerable.Repeat("", 25).ToArray(), 8),
                Airport(dlg, "EHTG", 52.76, 4.80, false, 3000, "PARKING", gates, 1),
                Airport(dlg, "EHTM", 52.77, 4.90, true, 8000, "PARKING", gates, 0)
            };
            foreach (Map map in fields) TestSupport.Call(dlg, "DispatchOfflineTraffic", map);
            Func<string, Func<AiAircraft, bool>, int> count = (icao, kind) => dlg.aiHandler.offlineTraffic.Count(a => a.fromICAO == icao && kind(a));
            // EHTC expects 4 helicopters (50 % of 8 pads) and no military or private aircraft;
            // EHTG expects its one pad used and 4 private (40 % of 10); EHTM expects 3 military
            // (30 % of 10) and nothing else.
            Assert.Equal(new[] { 4, 0, 0 }, new[] { count("EHTC", a => a.isHelicopter), count("EHTC", a => a.isMilitary), count("EHTC", a => a.atcAirline == "PRIVATE") });
            Assert.Equal(new[] { 1, 0, 4 }, new[] { count("EHTG", a => a.isHelicopter), count("EHTG", a => a.isMilitary), count("EHTG", a => a.atcAirline == "PRIVATE") });
            Assert.Equal(new[] { 0, 3, 0 }, new[] { count("EHTM", a => a.isHelicopter), count("EHTM", a => a.isMilitary), count("EHTM", a => a.atcAirline == "PRIVATE") });
            p.offlineDB = models;
            p.OfflineTrafficPercent = percentages[0]; p.OfflineTrafficPercentHelo = percentages[1]; p.OfflineTrafficPercentGA = percentages[2]; p.OfflineTrafficPercentMil = percentages[3];
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void HelicopterOfAPadFliesItsWaypointsWithItsRotorAndGoesWhenOfflineTrafficIsTurnedOff()
        {
            MainDialog dlg = Connected();
            Definitions p = Definitions.Instance;
            List<OfflineModel> helicopters = p.offlineDB.helicopters;
            // A single helicopter model with a rotor raised 1.5, so any helicopter created uses
            // it; the original list is restored at the end.
            p.offlineDB.helicopters = new List<OfflineModel> { new OfflineModel("Robinson R22", "R22", false) { attachRotor = true, shiftY = 1.5 } };
            Airport(dlg, "EHTH", 52.29, 4.80, false, 2000, "GATE", new[] { "", "" }, 1);
            // The other end of its flight, 60 nm north.
            Airport(dlg, "EHTF", 53.29, 4.80, false, 2000, "GATE", new string[0], 1);
            Click(dlg, "cbHeliMil", true);
            // Finds the offline aircraft whose departure gate, or arrival gate when it has none,
            // is on EHTH's map.
            Func<AiAircraft> helo = () => dlg.aiHandler.offlineTraffic.FirstOrDefault(a => (a.departureGate ?? a.arrivalGate)?.map?.icao == "EHTH");
            Func<SimObject, bool> rotorOfHelo = o => o.Title == "LLTX_Helicopter_Rotor" && helo() != null && o.AttachedTo == helo().objectId;
            // A rotor attached to that helicopter's object shows the helicopter has been created
            // with its rotor.
            Assert.True(TestSupport.Pump(() => SimWorld.Objects.Values.Any(rotorOfHelo), 9000));
            uint id = helo().objectId;
            Assert.Equal("Robinson R22", SimWorld.Objects[id].Title);
            // A waypoint list must have been sent to the helicopter's object.
            Assert.Contains(SimWorld.Calls.ToList(), c => c.StartsWith("SetDataOnSimObject(AIWAYPOINTS, " + id + ","));
            // The grid shows the flying helicopter, and no row is left of the one that stood on the pad.
            DataGridView grid = TestSupport.Get<AmxDataGridView>(dlg, "dataGridView1");
            // Column 0 of each row holds an object id.
            Func<uint[]> rows = () => grid.Rows.Cast<DataGridViewRow>().Select(r => (uint)r.Cells[0].Value).ToArray();
            Assert.True(TestSupport.Pump(() => rows().Contains(id)));
            // Every row's id must still exist in the world, so no row is left for an object that
            // was replaced.
            Assert.All(rows(), row => Assert.True(SimWorld.Objects.ContainsKey(row)));

            Click(dlg, "cbHeliMil", false);
            // Turning the option off must remove the offline traffic together with the helicopter
            // and rotor objects.
            Assert.True(TestSupport.Pump(() => !dlg.aiHandler.offlineTraffic.Any() && !SimWorld.Objects.Values.Any(o => o.Title == "Robinson R22" || o.Title == "LLTX_Helicopter_Rotor"), 9000));
            Assert.Empty(rows());
            p.offlineDB.helicopters = helicopters;
            dlg.buttonDisconnect_Click(null, null);
        }

        private static AiAircraft LiveAircraft(MainDialog dlg, GeoLocation at, TRAFFICSTATE state)
        {
            // Creates a 737-800 on the ground through the dialog's SimConnect, takes the highest
            // id in Objects as its object, and adds it to liveAI; the transponder code ends in the
            // state's number.
            TestSupport.Get<SimConnect>(dlg, "simconnect").AICreateNonATCAircraft("Boeing 737-800 Paint1", "KLM1", new SIMCONNECT_DATA_INITPOSITION
            {
                Latitude = at.Latitude, Longitude = at.Longitude, Heading = at.Heading, OnGround = 1
            }, MainDialog.DATA_REQUESTS.NO_REQUEST);
            AiAircraft ac = new AiAircraft("KLM1", "484b0" + (int)state, 0, "Boeing 737-800 Paint1", at)
            {
                objectId = SimWorld.Objects.Keys.Max(), trafficState = state, currentLoc = at, atcAirline = "KLM", fromICAO = "EHTA", toICAO = "EHTA"
            };
            dlg.aiHandler.liveAI.Add(ac);
            return ac;
        }

        [Fact]
        public void LiveArrivalOnFinalLandsTaxiesToAnAirlineGateWithTheMarshallerWaitingAndIsParkedThere()
        {
            MainDialog dlg = Connected();
            Schiphol2(dlg);
            double aglLimit = Definitions.Instance.AglLimit;
            // AglLimit is zeroed for the landing and restored once the aircraft is taxiing in.
            Definitions.Instance.AglLimit = 0;
            // Runway 09 beside the taxiway, the aircraft 0.2 nm before its threshold at 80 ft, as the feed left it.
            RunwayInformation rw09 = new RunwayInformation { icao = "EHTA", latitude = 52.326, longitude = 4.735, heading = 90, length = 1000, rwnum = 9, rwid = "9" };
            // 0.2 nm at bearing 270 from the threshold of a runway heading 90, so the aircraft
            // flies east onto it.
            GeoLocation final = GeoCalc.FindPointAtDistanceFrom(rw09.MyLocation, 270, 0.2);
            final.Altitude = 80; final.AirSpeed = 140; final.Heading = 90;
            AiAircraft ac = new AiAircraft("KLM1", "484b01", 0, "Boeing 737-800 Paint1", final)
            {
                mode = OPERATION_MODE.LIVE, trafficState = TRAFFICSTATE.LANDING, runwayPoint = rw09, currentLoc = final, atcAirline = "KLM", fromICAO = "EGLL", toICAO = "EHTA",
                nextWaypoint = new SIMCONNECT_DATA_WAYPOINT { Latitude = rw09.latitude, Longitude = rw09.longitude, ktsSpeed = 140 }
            };
            Assert.True(dlg.aiHandler.dispatchAiAircraft(ac));
            // Its loop sends it to touch down 10 to 25 % down the runway; once down and slow it taxies in.
            Assert.True(TestSupport.Pump(() => ac.trafficState == TRAFFICSTATE.TAXI_IN, 20000));
            Assert.Equal("EHTA", ac.landOnIcao);
            // The touchdown waypoint lies 10 to 25 % down the 1000 ft runway, so 100 to 250 ft
            // from the threshold, allowed one foot either way.
            Assert.InRange(GeoCalc.distanceFeet(rw09.MyLocation, new GeoLocation(ac.nextWaypoint.Latitude, ac.nextWaypoint.Longitude)), 99, 251);
            Definitions.Instance.AglLimit = aglLimit;
            // An arrival flying KLM must be given a KLM-coded gate.
            Assert.Equal("KLM", ac.arrivalGate.IcaoCodes);
            Assert.Contains(SimWorld.Calls.ToList(), c => c.StartsWith("SetDataOnSimObject(AIWAYPOINTS, " + ac.objectId + ","));
            // A single ground object, the marshaller, must wait at the gate.
            Assert.True(TestSupport.Pump(() => ac.groundObjects.Count == 1 && SimWorld.Objects[ac.groundObjects[0]].Title == "LLTX_Marshaller"));
            uint marshaller = ac.groundObjects[0], live = ac.objectId;

            // The taxi takes a minute in the stand-in: the aircraft is put at the end of it, stopped at its gate.
            SimObject o = SimWorld.Objects[live];
            // An empty waypoint list, the gate position and zero ground velocity make the aircraft
            // count as parked at its gate.
            o.Set("AI WAYPOINT LIST", new object[0]);
            o.Set("PLANE LATITUDE", ac.arrivalGate.Point.Latitude);
            o.Set("PLANE LONGITUDE", ac.arrivalGate.Point.Longitude);
            o.Set("GROUND VELOCITY", 0.0);
            // Parking replaces the live object with a static one under a new id, and the live
            // aircraft and marshaller objects are removed.
            Assert.True(TestSupport.Pump(() => dlg.aiHandler.staticAircraft.Contains(ac) && ac.objectId != live));
            Assert.False(SimWorld.Objects.ContainsKey(live) || SimWorld.Objects.ContainsKey(marshaller));
            Assert.DoesNotContain(TestSupport.Get<AmxDataGridView>(dlg, "dataGridView1").Rows.Cast<DataGridViewRow>(), r => live.Equals(r.Cells[0].Value));
            Assert.True(ac.arrivalGate.Occupied && ac.arrivalGate.OccupiedById == ac.objectId);
            // The static stands 10 m south of the gate point, the gate's tee offset alone.
            Assert.Equal(ac.arrivalGate.Point.Latitude - 10 / 1852.0 / 60, SimWorld.Objects[ac.objectId].Number("PLANE LATITUDE"), 1e-6);
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void PushbackTugIsAttachedTurnedAndReleasedForTheTaxiOut()
        {
            MainDialog dlg = Connected();
            Map map = Schiphol2(dlg);
            Node gate = map.Gates[0];
            AiAircraft ac = LiveAircraft(dlg, new GeoLocation(gate.Point.Latitude, gate.Point.Longitude) { Heading = 180, OnGround = 1 }, TRAFFICSTATE.PUSHBACK_START);
            ac.departureGate = gate;
            ac.pushbackTimeSeconds = 1;
            // The taxi route leads from the gate to taxi point 1 and then to point 0.
            ac.taxiRoute = new List<GeoLocation> { gate.Point.clone(), map.Nodes[1].Point.clone(), map.Nodes[0].Point.clone() };
            TestSupport.Call(dlg, "GroundServices", ac);
            // The first call must attach a pushback tug to the aircraft.
            Assert.True(TestSupport.Pump(() => ac.attachedObjectId != 0));
            Assert.StartsWith("LLTX_Pushback_Tug", SimWorld.Objects[ac.attachedObjectId].Title);
            Assert.Equal(ac.objectId, SimWorld.Objects[ac.attachedObjectId].AttachedTo);

            // Moved 0.0001° south and turned to 200°, the aircraft has begun its pushback, and the
            // next call issues an attach with the aircraft as its first object.
            ac.currentLoc = new GeoLocation(gate.Point.Latitude - 0.0001, gate.Point.Longitude) { Heading = 200 };
            TestSupport.Call(dlg, "GroundServices", ac);
            Assert.Contains(SimWorld.Calls.ToList(), c => c.StartsWith("AttachSimObjectToSimObject(" + ac.objectId + ","));
            // pushbackTimeSeconds is 1, so after a second the next call ends the pushback: the
            // state becomes TAXI_OUT and the tug is detached.
            System.Threading.Thread.Sleep(1000);
            TestSupport.Call(dlg, "GroundServices", ac);
            Assert.Equal(TRAFFICSTATE.TAXI_OUT, ac.trafficState);
            Assert.Null(SimWorld.Objects[ac.attachedObjectId].AttachedTo);
            dlg.buttonDisconnect_Click(null, null);
        }
    }
}
