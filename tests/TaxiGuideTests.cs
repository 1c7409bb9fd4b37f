/*
 * Exercises the taxi guide on the EHAM map: painting taxi lights along a chosen route, undo and
 * clear, and the TCP gauge link with its client data. It also covers key events, the panel.cfg
 * gauge installer, and the COM and flight info menus in the simulator. The static constructor runs
 * a scenery scan once so the airport map exists, and records the user's start position, which
 * Dispose restores after each test. Each test connects through Connected with the user at a given
 * spot. Lamps are counted by the titles of SimWorld objects and matched against the dialog's
 * taxilightIds list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using BellaRia.Database;
using BellaRia.TaxiGuide;
using LockheedMartin.Prepar3D.SimConnect;
using Xunit;

namespace BellaRia.Tests
{
    /// <summary>
    /// Taxi guide (J27), its cockpit gauge link (J28) and the add-on menu in the simulator (J31, J32).
    /// </summary>
    public class TaxiGuideTests : IDisposable
    {
        /// <summary>
        /// Read on each use instead of kept in a field, so the current singleton is always the one
        /// used.
        /// </summary>
        static Definitions profile { get { return Definitions.Instance; } }
        /// <summary>
        /// The user's position before any test in this class moved it.
        /// </summary>
        static readonly double startLat, startLon;

        /// <summary>The stand-in EHAM as the scenery scan writes it, whatever tests before left.</summary>
        static TaxiGuideTests()
        {
            // Init runs before the user's position is read from SimWorld.
            TestSupport.Init();
            startLat = SimWorld.User.Number("PLANE LATITUDE");
            startLon = SimWorld.User.Number("PLANE LONGITUDE");
            // ShowDialog returns only when the scanner window closes, so the scan is finished
            // before the tests use the map.
            using (SceneryScanner scanner = new SceneryScanner())
                scanner.ShowDialog();
        }

        /// <summary>The user goes back to the stand-in's start for the tests after this one.</summary>
        public void Dispose()
        {
            SimWorld.User.Set("PLANE LATITUDE", startLat);
            SimWorld.User.Set("PLANE LONGITUDE", startLon);
        }

        /// <summary>The main window, connected to the stand-in, with the user at lat/lon.</summary>
        static MainDialog Connected(double lat, double lon)
        {
            // SimWorld is reset before the user is placed, and any earlier connection is dropped
            // so the connect below starts a new session.
            SimWorld.Reset();
            SimWorld.User.Set("PLANE LATITUDE", lat);
            SimWorld.User.Set("PLANE LONGITUDE", lon);
            MainDialog dlg = TestSupport.OpenMainWindow();
            if (dlg.aiHandler != null) dlg.buttonDisconnect_Click(null, null);
            profile.Datasource = DATASOURCE.NONE;
            profile.mode = OPERATION_MODE.LIVE;
            TestSupport.Connect(dlg);
            // The sum of both coordinate differences must fall under 1e-6 degrees, so the window
            // has seen the new spot.
            Assert.True(TestSupport.Pump(() => Math.Abs(dlg.userPosition.Latitude - lat) + Math.Abs(dlg.userPosition.Longitude - lon) < 1e-6));
            return dlg;
        }

        /// <summary>On runway 09 of the stand-in EHAM, between its taxiways B and C.</summary>
        static MainDialog OnRunway() { return Connected(52.3171, 4.7590); }

        static InputDialog OpenGuide(MainDialog dlg)
        {
            // The click opens the guide, and the pump waits until its available links list has
            // filled.
            TestSupport.Call(dlg, "bTaxiGuide_Click", null, null);
            InputDialog guide = TestSupport.Get<InputDialog>(dlg, "taxiGuideDlg");
            Assert.True(TestSupport.Pump(() => Links(guide, "lbAvailableLinks").Count > 0));
            return guide;
        }

        static ListBox.ObjectCollection Links(InputDialog guide, string list) { return TestSupport.Get<ListBox>(guide, list).Items; }

        /// <summary>
        /// Titles are matched by prefix, so LLTX_Taxilight_ counts lamps of every colour.
        /// </summary>
        static int Lamps(string model) { return SimWorld.Objects.Values.Count(o => o.Title.StartsWith(model)); }

        /// <summary>The lamps of a model in the order they were placed, as latitude and longitude.</summary>
        static List<GeoLocation> LampPlaces(string model)
        {
            return SimWorld.Objects.Values.Where(o => o.Title.StartsWith(model)).OrderBy(o => o.Id)
                .Select(o => new GeoLocation(o.Number("PLANE LATITUDE"), o.Number("PLANE LONGITUDE"))).ToList();
        }

        /// <summary>The longest step in feet from one lamp to the next along the route.</summary>
        static double LongestGap(string model)
        {
            List<GeoLocation> lamps = LampPlaces(model);
            // Skip(1) with index i pairs each lamp with the one before it: for three lamps the
            // steps are 0 to 1 and 1 to 2. Max throws on fewer than two lamps.
            return lamps.Skip(1).Select((l, i) => GeoCalc.distanceFeet(lamps[i], l)).Max();
        }

        /// <summary>Adds a row of the available links once the lamps of the last paint are known.</summary>
        static void Add(MainDialog dlg, InputDialog guide, int row)
        {
            // taxilightIds must reach the number of placed lamps, so the next add starts from a
            // finished paint.
            int lamps = Lamps("LLTX_Taxilight_");
            Assert.True(TestSupport.Pump(() => TestSupport.Get<List<uint>>(dlg, "taxilightIds").Count == lamps));
            TestSupport.Get<ListBox>(guide, "lbAvailableLinks").SelectedIndex = row;
            TestSupport.Call(guide, "bAddTaxiway_Click", null, null);
        }

        [Fact]
        public void TaxiGuide_paints_lights_along_the_route_and_removes_them()
        {
            MainDialog dlg = OnRunway();
            // Model index 0 paints with the yellow flashing titles counted below.
            profile.TaxilightModelIndex = 0;
            profile.FillInTaxilights = false;
            profile.FillInDistance = 65;
            InputDialog guide = OpenGuide(dlg);
            Assert.Equal("B,C", string.Join(",", Links(guide, "lbAvailableLinks").Cast<object>().OrderBy(l => l.ToString())));
            Action<int> add = row => Add(dlg, guide, row);
            // With fill-in off, the first link gives two lamps.
            add(0);
            Assert.Equal(2, Lamps("LLTX_Taxilight_YLW_FLASH"));
            add(0);
            int two = Lamps("LLTX_Taxilight_YLW_FLASH");
            Assert.True(two > 2);
            Assert.True(TestSupport.Pump(() => TestSupport.Get<List<uint>>(dlg, "taxilightIds").Count == two));

            // Setting Checked does not raise Click, so cbFill_Click is called by hand.
            TestSupport.Get<CheckBox>(guide, "cbFill").Checked = true;
            TestSupport.Call(guide, "cbFill_Click", null, null);
            Assert.True(TestSupport.Pump(() => Lamps("LLTX_Taxilight_YLW_FLASH") > two));
            // Constant red repaints with the red model and removes every yellow lamp.
            TestSupport.Call(guide, "rbConstantRed_Click", null, null);
            Assert.True(TestSupport.Pump(() => Lamps("LLTX_Taxilight_RED") > two && Lamps("LLTX_Taxilight_YLW_FLASH") == 0));
            int every65 = Lamps("LLTX_Taxilight_RED");
            // With fill-in every 65 ft, the longest gap between lamps lies between 60 and 65.5.
            Assert.InRange(LongestGap("LLTX_Taxilight_RED"), 60, 65.5);
            // The new spacing of 500 takes effect when the mouse leaves the panel. It gives fewer
            // lamps than at 65, but never fewer than without fill-in.
            TestSupport.Get<NumericUpDown>(guide, "nudFillIn").Value = 500;
            TestSupport.Call(guide, "mousePanel_MouseLeave", null, null);
            Assert.True(TestSupport.Pump(() => Lamps("LLTX_Taxilight_RED") < every65 && Lamps("LLTX_Taxilight_RED") >= two));
            Assert.InRange(LongestGap("LLTX_Taxilight_RED"), 400, 500.5);

            int every500 = Lamps("LLTX_Taxilight_RED");
            // Undo drops the last link, leaving one link in the route and at least two lamps.
            TestSupport.Call(guide, "bUndo_Click", null, null);
            Assert.True(TestSupport.Pump(() => Lamps("LLTX_Taxilight_RED") < every500 && Lamps("LLTX_Taxilight_RED") >= 2));
            Assert.Single(Links(guide, "lbCurrentRoute"));
            TestSupport.Call(guide, "bClearRoute_Click", null, null);
            Assert.True(TestSupport.Pump(() => Lamps("LLTX_Taxilight_") == 0));
            Assert.Empty(Links(guide, "lbCurrentRoute"));
            add(0);
            Assert.True(TestSupport.Pump(() => TestSupport.Get<List<uint>>(dlg, "taxilightIds").Count == Lamps("LLTX_Taxilight_RED")));
            // Closing the guide removes its lamps and clears the dialog's taxiGuideDlg field.
            guide.Close();
            Assert.True(TestSupport.Pump(() => Lamps("LLTX_Taxilight_") == 0));
            Assert.Null(TestSupport.Get<InputDialog>(dlg, "taxiGuideDlg"));
        }

        [Fact]
        public void Route_from_a_gate_goes_on_from_the_far_end_of_the_gate_link_and_passes_it_once()
        {
            MainDialog dlg = Connected(52.3100, 4.7640);
            profile.FillInTaxilights = false;
            InputDialog guide = OpenGuide(dlg);
            // From this gate spot only link A is offered.
            Assert.Equal(new[] { "A" }, Links(guide, "lbAvailableLinks").Cast<object>().Select(l => l.ToString()));
            Add(dlg, guide, 0);
            // After A, the links from its far end are offered: B, C and Q.
            Assert.Equal("B,C,Q", string.Join(",", Links(guide, "lbAvailableLinks").Cast<object>().OrderBy(l => l.ToString())));
            Assert.Equal(2, Lamps("LLTX_Taxilight_"));
            Add(dlg, guide, Links(guide, "lbAvailableLinks").Cast<object>().Select(l => l.ToString()).ToList().IndexOf("C"));
            Assert.Equal("A,C", string.Join(",", Links(guide, "lbCurrentRoute").Cast<object>()));
            // Exactly one lamp stands within 1 ft of the user, so the start point is not painted
            // twice.
            Assert.Single(LampPlaces("LLTX_Taxilight_"), l => GeoCalc.distanceFeet(l, new GeoLocation(52.3100, 4.7640)) < 1);
            // The route ends on latitude 52.316, checked to four places.
            Assert.Equal(52.316, LampPlaces("LLTX_Taxilight_").Last().Latitude, 4);
            guide.Close();
        }

        [Fact]
        public void User_exactly_on_a_gate_starts_from_it_and_a_route_paints_each_lamp_once()
        {
            // A first connection finds gate D 7 on the EHAM map, and the second puts the user
            // exactly on its point.
            Node d7 = Connected(52.3100, 4.7600).GetAirportMap("EHAM", true).Gates.Single(g => g.StrId.EndsWith("D 7"));
            MainDialog dlg = Connected(d7.Point.Latitude, d7.Point.Longitude);
            profile.FillInTaxilights = false;
            profile.FillInDistance = 65;
            InputDialog guide = OpenGuide(dlg);
            // tbLoc names the gate the user stands on.
            Assert.EndsWith("D 7", TestSupport.Get<TextBox>(guide, "tbLoc").Text);
            Add(dlg, guide, 0);
            Assert.Contains("B", Links(guide, "lbAvailableLinks").Cast<object>().Select(l => l.ToString()));
            Add(dlg, guide, Links(guide, "lbAvailableLinks").Cast<object>().Select(l => l.ToString()).ToList().IndexOf("B"));
            Func<bool> painted = () => TestSupport.Get<List<uint>>(dlg, "taxilightIds").Count == Lamps("LLTX_Taxilight_") && Lamps("LLTX_Taxilight_") > 0;
            // twice counts lamps whose latitude and longitude text matches another lamp's, so 0
            // means no spot was painted twice.
            Func<int> twice = () => LampPlaces("LLTX_Taxilight_").Count - LampPlaces("LLTX_Taxilight_").Select(l => l.Latitude + "," + l.Longitude).Distinct().Count();
            Assert.True(TestSupport.Pump(painted));
            Assert.Equal(0, twice());
            int without = Lamps("LLTX_Taxilight_");
            TestSupport.Get<CheckBox>(guide, "cbFill").Checked = true;
            TestSupport.Call(guide, "cbFill_Click", null, null);
            // Fill-in adds lamps but must still leave no spot painted twice.
            Assert.True(TestSupport.Pump(() => painted() && Lamps("LLTX_Taxilight_") > without));
            Assert.Equal(0, twice());
            guide.Close();
        }

        [Fact]
        public void Two_airports_in_range_open_the_picker_first()
        {
            MainDialog dlg = OnRunway();
            // A second airport 0.0021 degrees south of the user puts two airports in range. The
            // click then opens the AirportSelection picker instead of the guide.
            profile.rwDB.AddAirport(new AirportInformation { icao = "EHTG", latitude = 52.3150, longitude = 4.7639 });
            try
            {
                TestSupport.Call(dlg, "bTaxiGuide_Click", null, null);
                AirportSelection picker = Application.OpenForms.OfType<AirportSelection>().Single();
                Assert.Null(TestSupport.Get<InputDialog>(dlg, "taxiGuideDlg"));
                TestSupport.Get<ListBox>(picker, "lbAirports").SelectedItem = "EHAM";
                TestSupport.Call(picker, "bSelect_Click", null, null);
                InputDialog guide = TestSupport.Get<InputDialog>(dlg, "taxiGuideDlg");
                Assert.True(guide.Visible);
                Assert.NotEmpty(Links(guide, "lbAvailableLinks"));
                guide.Close();
            }
            finally { profile.rwDB.DeleteAirport("EHTG"); }
        }

        [Fact]
        public void Gauge_client_gets_the_lists_chooses_a_row_and_undoes_it()
        {
            MainDialog dlg = OnRunway();
            // Port 0 lets the system pick a free port, which is freed at once so the guide's gauge
            // server can use it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            profile.GaugeServerPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            InputDialog guide = OpenGuide(dlg);
            // LLTXGaugeData holds 8-byte doubles: the port, the light model index, and 1 while the
            // guide is open.
            byte[] data = SimWorld.ReadClientData("LLTXGaugeData");
            Assert.Equal(new double[] { profile.GaugeServerPort, profile.TaxilightModelIndex, 1 }, Enumerable.Range(0, 3).Select(i => BitConverter.ToDouble(data, 8 * i)));

            var gauge = new TcpClient();
            // Connect is retried until the gauge server listens.
            Assert.True(TestSupport.Pump(() => { try { gauge.Connect(IPAddress.Loopback, profile.GaugeServerPort); return true; } catch (SocketException) { return false; } }));
            var reader = new StreamReader(gauge.GetStream());
            var writer = new StreamWriter(gauge.GetStream()) { AutoFlush = true, NewLine = "\n" };
            // Sends one line and reads one reply line, pumping the UI so the server side can
            // answer.
            Func<string, string> ask = request =>
            {
                writer.WriteLine(request);
                Task<string> reply = reader.ReadLineAsync();
                Assert.True(TestSupport.Pump(() => reply.IsCompleted));
                return reply.Result;
            };
            string first = Links(guide, "lbAvailableLinks")[0].ToString();
            // TG:0:0 returns the lists. The reply starts with A and the first available link, and
            // has no ;T entry while the route is empty.
            string lists = ask("TG:0:0");
            Assert.StartsWith("A" + first + ";", lists);
            Assert.DoesNotContain(";T", lists);
            // TG:100:0 adds the first row, so the reply lists it after ;T and the route holds one
            // link.
            Assert.Contains(";T" + first + ";", ask("TG:100:0"));
            Assert.Single(Links(guide, "lbCurrentRoute"));
            // No reply is read for the malformed line. The next request, TG:110:0, leaves no ;T
            // entry and an empty route.
            writer.WriteLine("garbage:x:y");
            Assert.DoesNotContain(";T", ask("TG:110:0"));
            Assert.Empty(Links(guide, "lbCurrentRoute"));

            // TG:99:0 closes the guide, and the server then ends the connection, so the read gives
            // null. The open flag at offset 16 goes back to 0.
            writer.WriteLine("TG:99:0");
            Task<string> end = reader.ReadLineAsync();
            Assert.True(TestSupport.Pump(() => TestSupport.Get<InputDialog>(dlg, "taxiGuideDlg") == null && end.IsCompleted));
            Assert.Null(end.Result);
            Assert.Equal(0, BitConverter.ToDouble(SimWorld.ReadClientData("LLTXGaugeData"), 16));
            gauge.Close();
        }

        [Fact]
        public void Gauge_keys_open_the_guide_and_switch_the_light()
        {
            MainDialog dlg = OnRunway();
            profile.TaxilightModelIndex = 0;
            // A key value written to LLTXKeyEvents opens the guide, and the area is set back to 0
            // once the key is handled.
            SimWorld.WriteClientData("LLTXKeyEvents", BitConverter.GetBytes(98.0));
            Assert.True(TestSupport.Pump(() => TestSupport.Get<InputDialog>(dlg, "taxiGuideDlg") != null));
            InputDialog guide = TestSupport.Get<InputDialog>(dlg, "taxiGuideDlg");
            Assert.True(TestSupport.Pump(() => BitConverter.ToDouble(SimWorld.ReadClientData("LLTXKeyEvents"), 0) == 0));
            // Two other key values step the light model index to 1 and back to 0.
            SimWorld.WriteClientData("LLTXKeyEvents", BitConverter.GetBytes(131.0));
            Assert.True(TestSupport.Pump(() => profile.TaxilightModelIndex == 1));
            SimWorld.WriteClientData("LLTXKeyEvents", BitConverter.GetBytes(130.0));
            Assert.True(TestSupport.Pump(() => profile.TaxilightModelIndex == 0));
            guide.Close();
        }

        [Fact]
        public void Install_gauge_adds_the_window_to_panel_cfg_once_and_keeps_the_original()
        {
            MainDialog dlg = Connected(startLat, startLon);
            // The aircraft's panel.cfg is copied under the home folder and airFile is pointed
            // there, so the installer edits the copy.
            string aircraft = Path.Combine(TestSupport.Home, "B737_800");
            string panel = Path.Combine(aircraft, "panel", "panel.cfg");
            Directory.CreateDirectory(Path.GetDirectoryName(panel));
            File.Copy(Path.Combine(TestSupport.SimFolder, "SimObjects", "Airplanes", "B737_800", "panel", "panel.cfg"), panel, true);
            string original = File.ReadAllText(panel), airFile = dlg.airFile;
            dlg.airFile = Path.Combine(aircraft, "aircraft.cfg");
            try
            {
                // Installing and saving twice must still leave a single Window01 entry.
                for (int run = 0; run < 2; run++)
                {
                    var installer = new GaugeInstaller();
                    TestSupport.Call(installer, "bInstall_Click", null, null);
                    Assert.Equal("Window01=Melbetra TaxiGuide", TestSupport.Get<ListBox>(installer, "lbWindows").Items[1]);
                    TestSupport.Call(installer, "bSave_Click", null, null);
                }
                string written = File.ReadAllText(panel);
                // After two saves, panel.cfg_orig still holds the untouched file, not the first
                // edited one.
                Assert.Equal(original, File.ReadAllText(panel + "_orig"));
                Assert.Contains("original file has been renamed to <panel.cfg_orig>", written);
                Assert.Single(written.Split('\n'), l => l.Trim() == "Window01=Melbetra TaxiGuide");
                Assert.Contains("[Window01]", written);
                Assert.Contains("gauge00=LLTX_TaxiGuide!LLTX_TaxiGuide,0,0", written);
                Assert.Contains("[VCockpit01]", written);
                // After saving, a RELOAD_USER_AIRCRAFT call is made.
                Assert.Contains(SimWorld.Calls, c => c.Contains("RELOAD_USER_AIRCRAFT"));
            }
            finally { dlg.airFile = airFile; }
        }

        [Fact]
        public void Com_menu_pages_with_next_and_tunes_com1()
        {
            MainDialog dlg = Connected(startLat, startLon);
            profile.rwDB.AddAirport(new AirportInformation { icao = "EHTC", latitude = 52.3600, longitude = 4.7639 });
            // Ten ground frequencies, 120.1 to 121.0, at a nearby added airport give more entries
            // than one page holds.
            for (int i = 0; i < 10; i++)
                profile.rwDB.AddComRadio(new ComRadioInformation { icao = "EHTC", frequency = 120.1 + i * 0.1, type = 5, name = "GROUND" });
            try
            {
                Assert.True(SimWorld.SelectMenu("Show available COMs"));
                // Menu text starts with the title LLTX and the prompt COM:, and each entry ends in
                // a zero byte.
                Assert.True(TestSupport.Pump(() => SimWorld.LastText != null && SimWorld.LastText.StartsWith("LLTX\0COM:\0")));
                string page1 = SimWorld.LastText;
                Assert.Contains("EHAM TOWER: 118.100\0", page1);
                Assert.EndsWith("Next\0\0", page1);
                // MENU_SELECT_10 picks Next. The second page has neither EHAM TOWER nor Next and
                // starts with EHTC GROUND 120.500.
                Assert.True(SimWorld.SelectTextMenu(SIMCONNECT_TEXT_RESULT.MENU_SELECT_10));
                Assert.True(TestSupport.Pump(() => SimWorld.LastText != page1));
                Assert.DoesNotContain("118.100", SimWorld.LastText);
                Assert.DoesNotContain("Next", SimWorld.LastText);
                Assert.StartsWith("LLTX\0COM:\0EHTC GROUND: 120.500\0", SimWorld.LastText);
                // The first entry on this page tunes COM1 to 120.5.
                Assert.True(SimWorld.SelectTextMenu(SIMCONNECT_TEXT_RESULT.MENU_SELECT_1));
                Assert.True(TestSupport.Pump(() => Math.Abs(SimWorld.User.Number("COM ACTIVE FREQUENCY:1") - 120.5) < 0.001));

                // A last entry too long for the rest of its page comes after Next on its own page.
                profile.rwDB.DeleteAirport("EHTC");
                profile.rwDB.AddAirport(new AirportInformation { icao = "EHTD", latitude = 52.3600, longitude = 4.7639 });
                for (int i = 0; i < 9; i++)
                    profile.rwDB.AddComRadio(new ComRadioInformation { icao = "EHTD", frequency = 121.1 + i * 0.1, type = 15, name = "DELIVERY" });
                // Type 15 with the name DELIVERY is shown as REMOTE_CLEARANCE_DELIVERY.
                string last = "EHTD REMOTE_CLEARANCE_DELIVERY: 121.900\0";
                Assert.True(SimWorld.SelectMenu("Show available COMs"));
                Assert.True(TestSupport.Pump(() => SimWorld.LastText.Contains("EHAM TOWER")));
                // Pages on with Next until the long last entry shows or no Next is left.
                while (!SimWorld.LastText.Contains(last) && SimWorld.LastText.EndsWith("Next\0\0"))
                {
                    string page = SimWorld.LastText;
                    Assert.True(SimWorld.SelectTextMenu(SIMCONNECT_TEXT_RESULT.MENU_SELECT_10));
                    Assert.True(TestSupport.Pump(() => SimWorld.LastText != page));
                }
                Assert.Contains(last, SimWorld.LastText);
            }
            finally { profile.rwDB.DeleteAirport("EHTC"); profile.rwDB.DeleteAirport("EHTD"); }
        }

        [Fact]
        public void Com_choice_is_sent_as_bcd_and_an_empty_slot_sends_nothing()
        {
            MainDialog dlg = Connected(startLat, startLon);
            // menuFrequencies is filled directly, with two entries, so slot 3 stays empty.
            var freqs = TestSupport.Get<List<double>>(dlg, "menuFrequencies");
            freqs.Clear();
            freqs.AddRange(new[] { 118.3, 122.8 });
            // Each decimal digit of 118.30 is placed in one hex digit, giving 0x11830; 122.8 gives
            // 0x12280.
            TestSupport.Call(dlg, "ComsMenuClicked", SIMCONNECT_TEXT_RESULT.MENU_SELECT_1);
            Assert.Contains("COM_RADIO_SET, " + 0x11830 + ",", SimWorld.Calls.Last());
            Assert.Equal(118.3, SimWorld.User.Number("COM ACTIVE FREQUENCY:1"), 3);
            TestSupport.Call(dlg, "ComsMenuClicked", SIMCONNECT_TEXT_RESULT.MENU_SELECT_2);
            Assert.Contains("COM_RADIO_SET, " + 0x12280 + ",", SimWorld.Calls.Last());
            // Slot 3 has no frequency, so the call count must not change.
            int calls = SimWorld.Calls.Count;
            TestSupport.Call(dlg, "ComsMenuClicked", SIMCONNECT_TEXT_RESULT.MENU_SELECT_3);
            Assert.Equal(calls, SimWorld.Calls.Count);
        }

        [Fact]
        public void Flight_info_shows_the_selected_aircraft()
        {
            MainDialog dlg = Connected(startLat, startLon);
            var ai = new AiAircraft("KLM1391", "484abc", 0, "Boeing 737-800 Paint1", new GeoLocation(52.31, 4.76));
            ai.airline = new AirlineCode("KLM", "KLM", "KLM Royal Dutch Airlines");
            ai.fromICAO = "EHAM";
            ai.toICAO = "EGLL";
            ai.objectId = 4711;
            // The aircraft is put in liveAI with object id 4711 and marked as the last selected
            // id, so the menu finds it.
            AiHandler handler = TestSupport.Get<AiHandler>(dlg, "aiHandler");
            handler.liveAI.Add(ai);
            dlg.lastSelectedId = 4711;
            try
            {
                Assert.True(SimWorld.SelectMenu("Show flight info"));
                // The text gives callsign, airline name, title and the from-to route, split by
                // newlines and ending in a zero byte.
                Assert.True(TestSupport.Pump(() => SimWorld.LastText == "KLM1391\nKLM Royal Dutch Airlines\nBoeing 737-800 Paint1\nEHAM-EGLL\0"));
            }
            finally { handler.liveAI.Remove(ai); }
        }
    }
}
