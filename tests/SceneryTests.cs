/*
 * Tests the scenery pipeline end to end: the first-start scan, what a scan writes to the airport
 * and route tables, layer priority between scenery areas, the binary readers on a generated
 * airport and on a hand-built byte buffer, and the scenery window with its runway CSV import. The
 * tests drive the real windows, and timers answer modal dialogs while a blocking call runs its own
 * message loop. All facts share the database behind Definitions.Instance. The import test ends
 * with a scan so the tables hold scanned data again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BellaRia.Bgl;
using BellaRia.Database;
using Xunit;

namespace BellaRia.Tests
{
    public class SceneryTests
    {
        /// <summary>
        /// The shared Definitions singleton; its rwDB and routeDB are the tables every assertion
        /// reads.
        /// </summary>
        private static readonly Definitions profile;

        static SceneryTests()
        {
            // Init has an empty body, but calling it runs TestSupport's static constructor, so the
            // home folder, registry key and config files exist before Definitions.Instance is
            // first built.
            TestSupport.Init();
            profile = Definitions.Instance;
        }

        /// <summary>
        /// Starts the program anew (closing a running main window) and returns the captions of the
        /// windows that came up.
        /// </summary>
        private static List<string> Start()
        {
            MainDialog old = TestSupport.Get<MainDialog>(typeof(MainDialog), "instance");
            // Closing a visible main window asks for confirmation, so the close runs with every
            // modal window answered Yes.
            if (old != null && old.Visible)
                TestSupport.Answer(DialogResult.Yes, () => old.Close());
            // Clearing the cached singleton makes MainDialog.Instance build a new window, so the
            // start-up checks run again.
            typeof(MainDialog).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // An empty caption list means the start opened no modal window, for example no scan
            // prompt.
            return TestSupport.Answer(DialogResult.OK, () => MainDialog.Instance.Show());
        }

        /// <summary>
        /// Types the file name into an open file dialog and presses its Open button. A message box
        /// is answered with OK, and its caption is kept in told.
        /// </summary>
        private static void OpenFile(Form dialog, string file, List<string> told)
        {
            // A tick can fall between dialogs, when no modal form is open.
            if (dialog == null)
                return;
            // The file dialog is recognised by its default name; once the name is replaced, later
            // ticks no longer match it, so the file is typed only once.
            ComboBox name = dialog.Controls.OfType<ComboBox>().FirstOrDefault(c => c.Text == "runways.csv");
            if (name != null)
            {
                name.Text = file;
                dialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
            }
            else if (!dialog.Controls.OfType<ComboBox>().Any())
            {
                // A modal form without any combo box is treated as a message box: its caption is
                // recorded and it is closed with OK.
                told.Add(dialog.Text);
                dialog.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Packs a name the way the scenery files do: base 38, space 0, digits from 2, letters from 12.
        /// </summary>
        private static int Ident(string name)
        {
            // Only digits and capital letters are mapped. For example, VAXOS (V=33, A=12, X=35,
            // O=26, S=30) packs to 69519510.
            return name.Aggregate(0, (v, c) => v * 38 + (char.IsDigit(c) ? c - '0' + 2 : c - 'A' + 12));
        }

        private static void Scan()
        {
            // ShowDialog blocks until the scanner window closes, and the assertions that follow
            // read the tables it filled.
            using (SceneryScanner scanner = new SceneryScanner())
                scanner.ShowDialog();
        }

        [Fact]
        public void FirstStartWithEmptyDatabaseScansTheSceneryAndTheNextDoesNot()
        {
            // With no airports, the first start brings up the scan prompt. Start answers it with
            // OK, which runs the scan.
            profile.rwDB.ClearDatabase();
            Start();
            Assert.Equal(7, profile.rwDB.GetNumberOfAirports());
            Assert.Equal(4, profile.rwDB.GetRunwayPointsForAirport("EHAM").Count);
            // The second start finds 7 airports, so no window comes up.
            Assert.Empty(Start());
        }

        [Fact]
        public void ScanWritesTheAirportWithAllItsPartsAndTheAirways()
        {
            Scan();
            // A second scan should leave the tables as one scan does. If it added rows, the single
            // helipad and the counts below would fail.
            Scan();
            AirportInformation eham = profile.rwDB.GetAirport("EHAM");
            // This matches runway 18R: 3800 m / 0.3048 = 12467.2 ft.
            Assert.Equal(12467, eham.rwlength);
            Assert.Equal(-11, eham.altitude, 1);
            Assert.True(eham.civillian && !eham.military);
            List<RunwayInformation> ends = profile.rwDB.GetRunwayPoints("EHAM");
            // The ends come in pairs of opposite directions: 18R/36L, then 9/27.
            Assert.Equal(new[] { "18R", "36L", "9", "27" }, ends.Select(r => r.RwId));
            Assert.Equal(52.36, ends[0].latitude, 2);
            Assert.Equal(52.33, ends[1].latitude, 2);
            GateInformation gate = profile.rwDB.GetGatesForAirport("EHAM")[0];
            Assert.Equal("GATE D 7", gate.description);
            Assert.Equal("KLM|DAL", gate.airlineCodes);
            Assert.Equal(12, profile.rwDB.GetTaxiwayPointsForAirport("EHAM").Count);
            List<TaxiLinkInformation> links = profile.rwDB.GetTaxiwayLinksForAirport("EHAM");
            // Only the first 12 links are compared, in stored order.
            Assert.Equal(new[] { "A", "A", "A", "B", "B", "C", "C", "9", "Q", "Q", "Q", "18" }, links.Take(12).Select(l => l.taxiWayName));
            Assert.Single(profile.rwDB.GetHelipadsForAirport("EHAM"));
            Assert.Equal(5, profile.rwDB.GetComRadiosForAirport("EHAM").Count);
            // The closest waypoint within 5 of this position is taken, and the waypoint order of
            // its first airway is compared.
            Assert.Equal(new[] { "SUGOL", "SPY", "ARTIP" }, profile.routeDB.GetAirwaysForPoint(profile.routeDB.GetClosestWaypoint(new GeoLocation(52.5403, 4.8533), 5))[0].waypoints.Select(w => w.pointname));
            Assert.True(profile.routeDB.IsIntersection(profile.routeDB.GetClosestWaypoint(new GeoLocation(52.5114, 5.5694), 5)));
            Assert.Equal(6, profile.routeDB.ReadWaypointMap().Nodes.Count);
        }

        [Fact]
        public void HighestLayerWinsWhereTwoAreasHoldTheSameAirport()
        {
            SceneryFinder finder = new SceneryFinder();
            finder.ReadSceneryCfgs();
            // The areas are listed highest layer first, so the add-on comes before both default
            // areas.
            Assert.Equal(new[] { "Amsterdam Schiphol", "Default Scenery", "Prepar3D Scenery" }, finder.sections.Select(s => s.Title));
            Scan();
            // Six parkings come from the add-on's EHAM, which outranks the default copy. EHRD
            // exists only in a lower area and is still read.
            Assert.Equal(6, profile.rwDB.GetAirport("EHAM").numpark);
            Assert.Equal(2, profile.rwDB.GetRunwayPointsForAirport("EHRD").Count);
        }

        [Fact]
        public void BglClassesReadTheGeneratedAirport()
        {
            Header header;
            using (FileStream fs = new FileStream(Path.Combine(TestSupport.SimFolder, "Addons", "Schiphol", "EHAM", "scenery", "EHAM.bgl"), FileMode.Open, FileAccess.Read))
                header = new Header(fs);
            AirportSubSection ap = (AirportSubSection)header.sections[0].subSections[0].subSectionData[0];
            Assert.Equal("EHAM", ap.icao);
            Assert.Equal("Amsterdam Schiphol", ap.nameRec.name);
            Assert.Equal(52.3086, ap.latitude, 4);
            Assert.Equal(4.7639, ap.longitude, 4);
            Assert.Equal(-11, ap.altitude, 1);
            RunwaySubSection rw = ap.runways[0];
            Assert.Equal("18R", rw.rwid);
            // The reader gives the length in feet.
            Assert.Equal(3800 / 0.3048, rw.length, 1);
            Assert.Equal(3.2, rw.reverese, 3);
            TaxiwayParking park = ap.parkings[0].parkings[3];
            Assert.Equal("GATE B 16", park.GateName);
            Assert.Equal("GATE_SMALL", park.GateType);
            Assert.Equal(new[] { "KLC" }, park.icaoCodes);
            Assert.Equal(18, park.radius);
            TaxiwayPath path = ap.taxiPaths[0].paths[11];
            Assert.Equal(new[] { 10, 11, 2, 18, 2 }, new int[] { path.startIndex, path.endIndex, path.type, path.rwIndex, path.runwayDesign });
            Assert.Equal("Q", ap.taxiNames.names[3]);
            Assert.Equal(118.1, ap.comFreqs[3].frequency, 3);
            // The third record of the second section is ARTIP with its two routes.
            WayPointSubSection wp = (WayPointSubSection)header.sections[1].subSections[0].subSectionData[2];
            Assert.Equal(new[] { "ARTIP", "UL620", "SPY", "UN872", "PAM" }, new[] { wp.ident, wp.routes[0].routeIdent, wp.routes[0].previousIdent, wp.routes[1].routeIdent, wp.routes[1].previousIdent });
        }

        [Fact]
        public void BglIdentsWithTheTopBitSetAndTheLongAirportHeaderAreRead()
        {
            // An airport of type 171 (60-byte header) with one approach: its fix, one leg and one
            // transition name fixes and an airport whose packed values set the top bit. The
            // waypoint record VAXOS follows the airport.
            byte[] airport = new byte[60 + 112];
            // The record id is a short at offset 0, followed by the record size as an int at
            // offset 2.
            BitConverter.GetBytes((short)171).CopyTo(airport, 0);
            BitConverter.GetBytes(airport.Length).CopyTo(airport, 2);
            BitConverter.GetBytes(Ident("LFPG") << 5).CopyTo(airport, 40);
            byte[] approach = new byte[112];
            BitConverter.GetBytes((short)0x24).CopyTo(approach, 0);
            BitConverter.GetBytes(approach.Length).CopyTo(approach, 2);
            approach[9] = 1;
            approach[10] = 1;
            // Fix idents are shifted by 5 and airport idents by 11. With these names, bit 31 is
            // set in each: VAXOS gives 69519510 << 5 = 2224624320, and LFPG gives 1287648 << 11 =
            // 2637103104. Both are above 2^31, so the ints are negative.
            BitConverter.GetBytes(Ident("VAXOS") << 5).CopyTo(approach, 12);
            BitConverter.GetBytes(Ident("LFPG") << 11).CopyTo(approach, 16);
            BitConverter.GetBytes((short)45).CopyTo(approach, 32);
            BitConverter.GetBytes((short)1).CopyTo(approach, 38);
            BitConverter.GetBytes(Ident("WOODY") << 5).CopyTo(approach, 44);
            BitConverter.GetBytes(Ident("LFPG") << 11).CopyTo(approach, 48);
            BitConverter.GetBytes((short)28).CopyTo(approach, 86);
            BitConverter.GetBytes(Ident("ZAPPY") << 5).CopyTo(approach, 92);
            BitConverter.GetBytes(Ident("LFPG") << 11).CopyTo(approach, 96);
            BitConverter.GetBytes((short)47).CopyTo(approach, 104);
            approach.CopyTo(airport, 60);
            byte[] waypoint = new byte[28 + 33];
            BitConverter.GetBytes((short)0x22).CopyTo(waypoint, 0);
            BitConverter.GetBytes(waypoint.Length).CopyTo(waypoint, 2);
            waypoint[7] = 1;
            BitConverter.GetBytes(Ident("VAXOS") << 5).CopyTo(waypoint, 20);
            BitConverter.GetBytes(Ident("WOODY") << 5).CopyTo(waypoint, 37);
            string file = Path.GetTempFileName();
            // The waypoint record directly follows the airport in the file.
            File.WriteAllBytes(file, airport.Concat(waypoint).ToArray());
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                AirportSubSection ap = new AirportSubSection(fs);
                // The reader must stop at the airport's own size and not take the VAXOS record
                // that follows as one of its waypoints.
                Assert.Empty(ap.wayPoints);
                ApproachSubSection app = ap.approaches[0];
                Assert.Equal(new[] { "VAXOS", "LFPG", "WOODY", "LFPG", "ZAPPY", "LFPG" },
                    new[] { app.fixIdent, app.apIcao, app.appLegs[0].fixIdent, app.appLegs[0].apIcao, app.transitions[0].fixIdent, app.transitions[0].apIcao });
                // Seeking to the airport's size reaches the next record, whatever the airport
                // reader left consumed.
                fs.Seek(ap.size, SeekOrigin.Begin);
                WayPointSubSection wp = new WayPointSubSection(fs);
                Assert.Equal(new[] { "VAXOS", "WOODY" }, new[] { wp.ident, wp.routes[0].nextIdent });
            }
        }

        [Fact]
        public void SceneryWindowListsTheAreasAndMakerwysImportReplacesTheRunways()
        {
            MainDialog dlg = TestSupport.OpenMainWindow();
            TestSupport.Call(dlg, "bScDisp_Click", null, EventArgs.Empty);
            SceneryDisplay display = Application.OpenForms.OfType<SceneryDisplay>().Last();
            // The layer column shows the add-on area (2) above the default area (1).
            Assert.Equal(new[] { "2", "1" }, TestSupport.Get<ListView>(display, "lvScenery").Items.Cast<ListViewItem>().Select(i => i.Text));
            // The import blocks in a modal file dialog. The timer ticks run inside that dialog's
            // loop to fill in the file and answer message boxes.
            Timer fileDialog = new Timer { Interval = 100 };
            // Headings may come with decimals.
            string csv = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "runways.csv");
            // The heading 88 becomes 87.6 to show that decimal headings are kept.
            File.WriteAllText(csv, File.ReadAllText(Path.Combine(TestSupport.SimFolder, "runways.csv")).Replace(",-12,88,", ",-12,87.6,"));
            List<string> told = new List<string>();
            fileDialog.Tick += (s, e) => OpenFile(Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal), csv, told);
            fileDialog.Start();
            try { TestSupport.Call(new MakerwysImporter(), "bImport_Click", null, EventArgs.Empty); }
            finally { fileDialog.Stop(); }
            Assert.Equal(4, profile.rwDB.GetNumberOfRunways());
            Assert.Equal(new double[] { 183, 3, 87.6, 268 }, profile.rwDB.GetRunwayPointsForAirport("EHAM").Select(r => r.Heading));
            // The import leaves EHAM with no gates.
            Assert.Empty(profile.rwDB.GetGatesForAirport("EHAM"));
            // With an empty list, no message box came up during a good import.
            Assert.Empty(told);

            // A line that cannot be read ends the import, and the user is told so.
            File.WriteAllText(csv, File.ReadAllText(csv).Replace(",57,7218,", ",57,,"));
            fileDialog.Start();
            try { TestSupport.Call(new MakerwysImporter(), "bImport_Click", null, EventArgs.Empty); }
            finally { fileDialog.Stop(); }
            // The error box carries the program's name as its caption.
            Assert.Contains("BellaRia", told);
            display.Close();
            // Rescanning replaces the imported runways with the scenery's own for the tests that
            // follow.
            Scan();
        }
    }
}
