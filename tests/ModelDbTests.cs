/*
 * Tests the model databases and their editor dialogs: aircraft assignments by type and airline,
 * livery assignments by transponder code, offline helicopter models with rotors, and engine
 * exhaust adjustments. Each test starts from Profile, which reloads the profile and the aircraft
 * database after deleting the custom database file. Modal dialogs are driven through OnDialog,
 * which polls the open forms on a timer and acts on the first visible one of the wanted type.
 * Results are checked in the files the program writes and in the calls and objects recorded by
 * SimWorld.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaRia.Database;
using BellaRia.OfflineTraffic;
using BellaRia.UserAdjustment;
using LockheedMartin.Prepar3D.SimConnect;
using Xunit;

namespace BellaRia.Tests
{
    public class ModelDbTests
    {
        static Definitions Profile()
        {
            TestSupport.Init();
            Definitions p = Definitions.Instance;
            p.ReadXML();
            // Removing the custom aircraft database before ReadAircraftDatabase keeps assignments
            // written into that file by an earlier run from carrying over.
            File.Delete(Path.Combine(p.documentsPath, "BellaRia_Aircraft_DB_custom.xml"));
            p.ReadAircraftDatabase();
            p.InitializeAircraftModels();
            return p;
        }

        /// <summary>Opens a dialog through open() and, once it shows, runs act on it (act closes it).</summary>
        static void OnDialog<T>(Action open, Action<T> act) where T : Form
        {
            // The timer starts before open() because open() blocks while the modal dialog runs;
            // the Windows Forms timer still ticks through that dialog's message loop, and that is
            // how act gets to run.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Ticks that come before the dialog is visible return without stopping, so polling
                // continues every 100 ms.
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                // Stopped before act so that further ticks cannot re-enter while act runs, which
                // matters when act opens another dialog through its own OnDialog.
                timer.Stop();
                // The form is closed in finally even when act throws, so open() returns and the
                // assertion failure reaches the test instead of leaving the dialog open.
                try { act(f); } finally { f.Close(); }
            };
            timer.Start();
            try { open(); } finally { timer.Dispose(); }
        }

        /// <summary>
        /// Looks two levels below the roots (root, child, grandchild) for the first node whose text
        /// starts with the prefix followed by " | "; First throws if no node matches.
        /// </summary>
        static TreeNode Node(TreeView tree, string prefix)
        {
            return tree.Nodes.Cast<TreeNode>().SelectMany(c => c.Nodes.Cast<TreeNode>()).SelectMany(a => a.Nodes.Cast<TreeNode>())
                .First(n => n.Text.StartsWith(prefix + " | "));
        }

        [Fact]
        public void AddedAssignmentIsWrittenAndPickedForTypeAndAirline()
        {
            Definitions p = Profile();
            AircraftDatabase db = AircraftDatabase.Instance;
            db.Show();
            // The model must already be listed with column 1 holding its title and the boolean in
            // column 5 set.
            Assert.Contains(TestSupport.Get<DataGridView>(db, "dgvModels").Rows.Cast<DataGridViewRow>(), r => "Airbus A321 Paint1".Equals(r.Cells[1].Value) && (bool)r.Cells[5].Value);
            // With the model selected in the tree, Remove, then Add with type a321 and airline
            // DLH, then Write store a new assignment for it.
            TestSupport.Get<TreeView>(db, "treeView1").SelectedNode = Node(TestSupport.Get<TreeView>(db, "treeView1"), "Airbus A321 Paint1");
            TestSupport.Call(db, "bRemove_Click", null, EventArgs.Empty);
            TestSupport.Get<TextBox>(db, "tbTypes").Text = "a321";
            TestSupport.Get<TextBox>(db, "tbAirline").Text = "DLH";
            TestSupport.Call(db, "bAdd_Click", null, EventArgs.Empty);
            TestSupport.Call(db, "bWrite_Click", null, EventArgs.Empty);
            db.Close();

            string file = File.ReadAllText(Path.Combine(p.documentsPath, p.aircraftFile));
            // Whitespace between tags is collapsed so the folder and model elements can be matched
            // as adjacent whatever the file's indentation.
            Assert.Contains("<folderName>A321</folderName><modelName>Airbus A321 Paint1</modelName>", System.Text.RegularExpressions.Regex.Replace(file, @">\s+<", "><"));
            Assert.Contains("<airlineMapping>DLH</airlineMapping>", file);
            // The airline comes from the callsign DLH123, and the model is then picked from type
            // A321 and that airline, so title must come out as the model just assigned.
            var ac = new AiAircraft("DLH123", "3c6444", 0, null, new GeoLocation(52.3, 4.76)) { displayedType = "A321", airline = p.GetAirlineForFlight("DLH123") };
            p.GetModelFromDatabase(ac);
            Assert.Equal("Airbus A321 Paint1", ac.title);
        }

        [Fact]
        public void TransponderAssignmentRoundTrip()
        {
            Definitions p = Profile();
            // Existing assignments are cleared, so the new entry is the only one and lands in row
            // 0 of the grid.
            p.transponderDB.TransponderAssignments.Clear();
            var tdb = new TransponderDatabase();
            tdb.Show();
            OnDialog<CreateTransponderEntry>(() => TestSupport.Call(tdb, "bNew_Click", null, EventArgs.Empty), f =>
            {
                var g = new KeyPressEventArgs('g');
                // The ICAO id box rejects the key g: its KeyPress handler marks the event handled.
                TestSupport.Call(f, "tbIcaoId_KeyPress", null, g);
                Assert.True(g.Handled);
                TestSupport.Get<TextBox>(f, "tbIcaoId").Text = "484506";
                TestSupport.Get<TextBox>(f, "tbCurrentModel").Text = "Boeing 737-800 Paint2";
                TestSupport.Call(f, "buttonSubmit_Click", null, EventArgs.Empty);
            });
            // The code is typed in hex but stored in decimal: 0x484506 = 72·65536 + 69·256 + 6 =
            // 4736262.
            Assert.Contains("<icao24>4736262</icao24>", File.ReadAllText(p.icao24DbFile));
            var grid = TestSupport.Get<DataGridView>(tdb, "dgvTransponders");
            // The grid shows the code in hex again.
            Assert.Equal("484506", grid.Rows[0].Cells[0].Value);

            grid.Rows[0].Selected = true;
            OnDialog<AircraftChanger>(() => TestSupport.Call(tdb, "bChange_Click", null, EventArgs.Empty), f =>
            {
                var planes = TestSupport.Get<DataGridView>(f, "dgvAirPlanes");
                // The new model is chosen by double-clicking the row whose column 3 holds its
                // title, then submitting.
                int row = planes.Rows.Cast<DataGridViewRow>().First(r => "Boeing 747-400 Paint1".Equals(r.Cells[3].Value)).Index;
                TestSupport.Call(f, "dgvAirPlanes_CellMouseDoubleClick", null, new DataGridViewCellMouseEventArgs(0, row, 0, 0, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)));
                TestSupport.Call(f, "buttonSubmit_Click", null, EventArgs.Empty);
            });
            Assert.Contains("Boeing 747-400 Paint1", File.ReadAllText(p.icao24DbFile));

            // KLM1023 as OpenSky reports it (hex code, its type looked up by callsign) and as
            // RealTraffic does (decimal code and type) is created with the assigned livery.
            DATASOURCE source = p.Datasource;
            OPERATION_MODE mode = p.mode;
            string lookup = p.AdsbExUrl;
            // Binding to port 0 lets the system pick a free port, which is released again so the
            // local traffic server script can bind it.
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Process server = Process.Start(new ProcessStartInfo("python3", Path.Combine(TestSupport.RepoRoot, "stubs", "services", "traffic_server.py") + " " + port) { UseShellExecute = false });
            // Waits until the server accepts connections before any lookup goes to it.
            Assert.True(TestSupport.Pump(() => { try { new System.Net.Sockets.TcpClient("127.0.0.1", port).Close(); return true; } catch { return false; } }));
            try
            {
                // Installs a Windows Forms synchronization context so that awaited work in the
                // dialog resumes on this thread.
                System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                SimWorld.Reset();
                MainDialog dlg = TestSupport.OpenMainWindow();
                p.Datasource = DATASOURCE.NONE;
                p.mode = OPERATION_MODE.LIVE;
                TestSupport.Connect(dlg);
                // Both the AI handler and the user-aircraft data request must exist before traffic
                // is fed in.
                Assert.True(TestSupport.Pump(() => dlg.aiHandler != null && SimWorld.Calls.Any(c => c.StartsWith("RequestDataOnSimObject(USER_DATA_LOOP"))));
                // Lookups that use this URL now go to the local server.
                p.AdsbExUrl = "http://127.0.0.1:" + port;
                // Each tuple holds a feed, the transponder code in that feed's format, and the
                // type it reports (null for OpenSky, whose type is looked up by callsign).
                foreach (var feed in new[] { Tuple.Create(DATASOURCE.OPENSKY, "484506", (string)null), Tuple.Create(DATASOURCE.REALTRAFFIC, "4736262", "B738") })
                {
                    p.Datasource = feed.Item1;
                    SimWorld.Calls.Clear();
                    for (int update = 0; update < 2; update++)
                    {
                        // Two updates, the second 0.01° further north and 500 ft higher, are
                        // queued one at a time, each waiting until the queue is drained.
                        dlg._aircraftList.Enqueue(new OnlineAircraft
                        {
                            icao24 = feed.Item2, callsign = "KLM1023", type = feed.Item3, from = "EHAM", to = "EGLL",
                            position = new GeoLocation(52.36 + update * 0.01, 4.60, 3500 + update * 500) { AirSpeed = 210, GroundSpeed = 210, VerticalSpeed = 1800 }
                        });
                        Assert.True(TestSupport.Pump(() => dlg._aircraftList.IsEmpty));
                    }
                    // Creation may take up to 10 s; on failure the message lists every AICreate
                    // call recorded for that feed.
                    Assert.True(TestSupport.Pump(() => SimWorld.Calls.Any(c => c.StartsWith("AICreateNonATCAircraft(\"Boeing 747-400 Paint1\", \"KLM1023\"")), 10000), feed.Item1 + ": " + string.Join("\n", SimWorld.Calls.Where(c => c.StartsWith("AICreate"))));
                }
                dlg.buttonDisconnect_Click(null, null);
            }
            finally
            {
                // Kills the server and restores the shared profile settings even when an assertion
                // fails, since Definitions.Instance is shared with the other tests.
                server.Kill();
                p.Datasource = source;
                p.mode = mode;
                p.AdsbExUrl = lookup;
            }

            grid.Rows[0].Selected = true;
            TestSupport.Call(tdb, "bDelete_Click", null, EventArgs.Empty);
            // Deleting the selected entry removes its decimal code from the file.
            Assert.DoesNotContain("4736262", File.ReadAllText(p.icao24DbFile));
            tdb.Close();
        }

        [Fact]
        public void OfflineModelAndRotorRoundTrip()
        {
            Definitions p = Profile();
            SimWorld.Reset();
            AircraftDatabase db = AircraftDatabase.Instance;
            db.Show();
            OnDialog<HeliMilitaryManager>(() => TestSupport.Call(db, "bOffline_Click", null, EventArgs.Empty), f =>
            {
                // After scanning, the Bell is selected in the tree and added with ICAO code B06
                // and preferred airport EHAM.
                TestSupport.Call(f, "buttonScan_Click", null, EventArgs.Empty);
                TreeView tree = TestSupport.Get<TreeView>(f, "treeView1");
                tree.SelectedNode = Node(tree, "Bell 206B JetRanger Paint1");
                TestSupport.Get<TextBox>(f, "tbIcaoCode").Text = "B06";
                TestSupport.Get<TextBox>(f, "tbIcaoPref").Text = "EHAM";
                TestSupport.Call(f, "buttonAddModel_Click", null, EventArgs.Empty);
                // A right-button mouse-up on row Count − 1 targets the helicopter just added,
                // which comes last in the list.
                TestSupport.Call(f, "dgvModels_CellMouseUp", null, new DataGridViewCellMouseEventArgs(0, p.offlineDB.helicopters.Count - 1, 0, 0, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)));
                OnDialog<AddRotorDlg>(() => TestSupport.Call(f, "contextMenuStrip1_ItemClicked", null, new ToolStripItemClickedEventArgs(new ToolStripMenuItem("Add rotor"))), r =>
                {
                    // The rotor is created while messages are pumped; once rotorObjectId is
                    // nonzero a rotor object must be attached to the object being edited.
                    Assert.True(TestSupport.Pump(() => TestSupport.Get<uint>(r, "rotorObjectId") != 0));
                    Assert.Contains(SimWorld.Objects.Values, o => o.Title == "LLTX_Helicopter_Rotor" && o.AttachedTo == TestSupport.Get<uint>(r, "toEditObjectId"));
                    // Setting the vertical value to 1.5 and applying must reattach the rotor with
                    // y=1.5.
                    TestSupport.Get<NumericUpDown>(r, "nudUD").Value = 1.5m;
                    TestSupport.Call(r, "bApply_Click", null, EventArgs.Empty);
                });
            });
            Assert.Contains(SimWorld.Calls, c => c.StartsWith("AICreateSimulatedObjectEx(\"Bell 206B JetRanger Paint1\""));
            Assert.Contains(SimWorld.Calls, c => c.StartsWith("AttachSimObjectToSimObject(") && c.Contains("y=1.5"));
            // Once the dialogs close, every object they created has been removed.
            Assert.Empty(SimWorld.Objects);
            db.Close();

            // Writing, dropping offlineDB and reading it back checks that the new helicopter
            // survives the XML round trip with its code, airport, rotor flag and shift.
            p.WriteXML();
            p.offlineDB = null;
            p.ReadXML();
            OfflineModel m = p.offlineDB.helicopters.Last();
            Assert.Equal(new object[] { "Bell 206B JetRanger Paint1", "B06", "EHAM", true, 1.5 }, new object[] { m.title, m.icaoCode, m.icaoPreference, m.attachRotor, m.shiftY });
        }

        [Fact]
        public void ExhaustAdjustmentIsStoredByModelFolder()
        {
            Definitions p = Profile();
            SimWorld.Reset();
            // Objects is empty after Reset, so the aircraft created here is its first key.
            var sc = new SimConnect("test", IntPtr.Zero, 0, null, 0);
            sc.AICreateSimulatedObject("Boeing 737-800 Paint1", new SIMCONNECT_DATA_INITPOSITION { Latitude = 52.31, Longitude = 4.76 }, null);
            // Two engines of type 1, so the dialog should build one effect per engine.
            var ac = new AiAircraft("KLM1391", "484161", 0, "Boeing 737-800 Paint1", new GeoLocation(52.31, 4.76)) { objectId = SimWorld.Objects.Keys.First(), engineType = 1, numberOfEngines = 2 };
            OnDialog<AdjustEngineEffect>(() => new AdjustEngineEffect(ac).ShowDialog(), f =>
            {
                // The count is checked before and after the change, so changing nudFB rebuilds the
                // two effects and does not add to them.
                Assert.True(TestSupport.Pump(() => f.engineEffects.Count == 2));
                TestSupport.Get<NumericUpDown>(f, "nudFB").Value = 2;
                Assert.True(TestSupport.Pump(() => f.engineEffects.Count == 2));
                TestSupport.Call(f, "bApply_Click", null, EventArgs.Empty);
            });
            // The heat shimmer effect must be created at the adjusted offsets.
            Assert.Contains(SimWorld.Calls, c => c.StartsWith("CreateEffect(\"fx_LLTX_Heatshimmer\"") && c.Contains("x=-4.9377") && c.Contains("z=2.981"));
            // Afterwards only the aircraft is left in Objects.
            Assert.Single(SimWorld.Objects);
            p.WriteXML();
            // The adjustment is stored under the aircraft's folder B737_800, and nudFB's value 2
            // becomes its shiftZ.
            Assert.Contains("<aircraftFolder>B737_800</aircraftFolder>", File.ReadAllText(p.userAdjustmentsDbFile));
            Assert.Equal(2, p.userAdjustDB.acEngEffectAdjust.Single(a => a.aircraftFolder == "B737_800").shiftZ);
            sc.Dispose();
        }
    }
}
