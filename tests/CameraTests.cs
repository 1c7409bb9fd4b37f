/*
 * Exercises the camera features of the main window against the simulated SimConnect world: adding
 * an AI traffic camera to cameras.cfg, following an AI aircraft with it, creating and saving
 * runway observer cameras, and recreating an AI aircraft with another model. Each test begins with
 * Connected, which resets SimWorld, connects in live mode without a data source and then copies a
 * fresh cameras.cfg into the documents folder. Flights feeds aircraft through the main window's
 * queue until they show as grid rows and viewable AI, and MenuClick drives the grid's context menu
 * the way a right-click does. Dialogs that a click opens are operated from WinForms timers that
 * poll Application.OpenForms, and the assertions after that click read what the timer handler
 * stored.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BellaRia.RunwayCam;
using LockheedMartin.Prepar3D.SimConnect;
using Xunit;

namespace BellaRia.Tests
{
    public class CameraTests
    {
        /// <summary>
        /// Connected, with the stand-in cameras.cfg in the documents folder the program reads it from.
        /// Mono keeps the home folder of the process start, so the folder is set after the connect.
        /// </summary>
        private static MainDialog Connected(out string cfg)
        {
            // Starts from a reset simulated world, so the Calls, Objects and Observers that the
            // assertions read begin with this connect.
            SimWorld.Reset();
            MainDialog dlg = TestSupport.OpenMainWindow();
            // Without a data source no feed client runs, so flights come only from what the tests
            // put on _aircraftList; live mode turns those flights into live AI.
            Definitions.Instance.Datasource = DATASOURCE.NONE;
            Definitions.Instance.mode = OPERATION_MODE.LIVE;
            TestSupport.Connect(dlg);
            // Both conditions must hold before the documents path is set: aiHandler marks the
            // finished connect, and the system-state request shows the session is talking to the
            // simulator.
            Assert.True(TestSupport.Pump(() => dlg.aiHandler != null && SimWorld.Calls.Any(c => c.StartsWith("RequestSystemState(SYSTEM_STATE"))));
            Definitions.Instance.simDocumentsPath = Path.Combine(TestSupport.Home, "Prepar3D V4 Files");
            Directory.CreateDirectory(Definitions.Instance.simDocumentsPath);
            cfg = Path.Combine(Definitions.Instance.simDocumentsPath, "cameras.cfg");
            // Removing the backup lets a test check that the first adjustment writes a new backup
            // holding exactly the current file.
            File.Delete(cfg + "_orig");
            // The copy overwrites, because every adjustment rewrites cameras.cfg and each test
            // must start from the unmodified file.
            File.Copy(Path.Combine(TestSupport.SimFolder, "cameras.cfg"), cfg, true);
            return dlg;
        }

        /// <summary>Feeds flights until the simulator lists them all as viewable AI; returns their grid rows.</summary>
        private static DataGridView Flights(MainDialog dlg, params string[] callsigns)
        {
            // Every flight is reported twice, which is what the live-loop tests also do before
            // they expect an AI object. The second round moves each flight 0.01° north and 500 ft
            // higher; for example, n = 1 goes from 52.35/4.75 at 3000 ft to 52.36/4.75 at 3500 ft.
            for (int update = 0; update < 2; update++)
                for (int n = 0; n < callsigns.Length; n++)
                {
                    // The index is appended to the icao24 and the longitude is offset by 0.05° per
                    // index, so each callsign becomes a separate aircraft at a separate place.
                    dlg._aircraftList.Enqueue(new OnlineAircraft
                    {
                        icao24 = "48450" + n, callsign = callsigns[n], type = "B738", from = "EGLL", to = "EDDF",
                        position = new GeoLocation(52.35 + update * 0.01, 4.70 + n * 0.05, 3000 + update * 500) { AirSpeed = 200, GroundSpeed = 200, VerticalSpeed = 1500 }
                    });
                    // Waiting for the queue to drain after each enqueue makes the main loop take
                    // every report separately, instead of seeing both reports of one aircraft in a
                    // single batch.
                    Assert.True(TestSupport.Pump(() => dlg._aircraftList.IsEmpty));
                }
            DataGridView grid = TestSupport.Get<AmxDataGridView>(dlg, "dataGridView1");
            // The grid and the viewable id list are filled at different times, and Follow AI
            // depends on the viewable ids, so both counts are awaited, with a 10000 timeout.
            Assert.True(TestSupport.Pump(() => grid.Rows.Count == callsigns.Length
                && TestSupport.Get<System.Collections.Generic.List<uint>>(dlg, "viewableAIObjectIds").Count == callsigns.Length, 10000));
            return grid;
        }

        /// <summary>Right-clicks the grid row of the callsign and clicks the menu entry, as the user does.</summary>
        private static void MenuClick(MainDialog dlg, DataGridView grid, string callsign, string entry)
        {
            // Column 1 holds the callsign. Prefixing "" turns a null cell value into an empty
            // string, so the comparison cannot throw.
            int row = grid.Rows.Cast<DataGridViewRow>().First(r => "" + r.Cells[1].Value == callsign).Index;
            System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(1, row, false);
            // The mouse-down handler is called directly at a point 2 pixels inside the callsign
            // cell, so the hit lands on that row.
            TestSupport.Call(dlg, "dataGridView1_MouseDown", grid, new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0));
            ContextMenuStrip menu = TestSupport.Get<ContextMenuStrip>(dlg, "listboxContextMenu");
            ToolStripItem item = menu.Items.Cast<ToolStripItem>().First(i => i.Text == entry);
            // The menu is closed before its click handler is invoked with the entry found by text,
            // the same order as when a user picks an entry.
            menu.Close();
            TestSupport.Call(dlg, "listboxContextMenu_Click", menu, new ToolStripItemClickedEventArgs(item));
        }

        [Fact]
        public void EnableAiViewAddsTheAiTrafficCameraAndKeepsTheOriginal()
        {
            MainDialog dlg = Connected(out string cfg);
            string original = File.ReadAllText(cfg);
            // Before the adjustment the file counts as unadjusted and no AI traffic camera title
            // is known.
            Assert.False((bool)TestSupport.Call(dlg, "IsCamerasCfgAdjusted"));
            Assert.Null(dlg.selectedCamerasCfg.aiTrafficCamTitle);

            TestSupport.Call(dlg, "bEnableAiView_Click", null, EventArgs.Empty);
            // While the AI view is enabled the disconnect button stays disabled.
            Assert.False(TestSupport.Get<Button>(dlg, "buttonDisconnect").Enabled);
            Assert.Equal(original, File.ReadAllText(cfg + "_orig"));
            Assert.True((bool)TestSupport.Call(dlg, "IsCamerasCfgAdjusted"));
            // The new camera is appended after the three definitions already in the file.
            Assert.Equal(new[] { "Virtual Cockpit", "Spot", "Tower", "BellaRia AI Traffic" }, dlg.selectedCamerasCfg.cameraDefinitions.Select(c => c.title));
            // The section number continues the existing count: the fourth definition becomes 004,
            // a one-based, three-digit number, and it gets the AirTraffic category.
            Assert.Equal(new[] { "[CameraDefinition.004]", "Category = AirTraffic" }, dlg.selectedCamerasCfg.cameraDefinitions[3].GetLines().Where(l => l.StartsWith("[") || l.StartsWith("Category")));
            Assert.True(dlg.selectedCamerasCfg.vcfound);
            // Everything before the first [Camera section comes through the rewrite unchanged.
            Assert.StartsWith(original.Substring(0, original.IndexOf("[Camera")), File.ReadAllText(cfg));
        }

        [Fact]
        public void FollowAiStepsTheAiCameraToTheAircraftsPlaceAmongTheViewableIdsAndAutotunes()
        {
            MainDialog dlg = Connected(out string cfg);
            // The check and the adjustment are called directly, so the AI camera exists without
            // the enable-view click; the result of the check is not used.
            TestSupport.Call(dlg, "IsCamerasCfgAdjusted");
            TestSupport.Call(dlg, "AdjustCamerasCfg");
            DataGridView grid = Flights(dlg, "KLM1001", "KLM1002", "KLM1003");
            // The aircraft with the highest object id sits last when the viewable ids are sorted.
            AiAircraft third = dlg.aiHandler.liveAI.OrderBy(a => a.objectId).Last();
            // Clearing the recorded calls makes the first recorded call the first one that Follow
            // AI makes.
            SimWorld.Calls.Clear();

            MenuClick(dlg, grid, third.callsign, "Follow AI");
            Assert.Same(third, dlg.followedAi);
            string[] calls = SimWorld.Calls.ToArray();
            Assert.Equal("ChangeView(\"BellaRia AI Traffic\")", calls[0]);
            // The third aircraft sits at index 2 among the three sorted viewable ids. After
            // ChangeView the camera therefore steps twice with NEXT_SUB_VIEW: index 0 to 1, then 1
            // to 2.
            Assert.Equal(2, calls.Count(c => c.StartsWith("TransmitClientEvent(0, NEXT_SUB_VIEW")));
            // Following ends by requesting the user position once a second under CHANGE_VIEW_LOOP.
            Assert.StartsWith("RequestDataOnSimObject(CHANGE_VIEW_LOOP, AC_LLASTRUCT, 0, SECOND", calls.Last());

            MenuClick(dlg, grid, third.callsign, "Autotune radios");
            // the stand-in aircraft listen to the tower of the nearest airport, Schiphol's 118.100
            Assert.True(TestSupport.Pump(() => Math.Abs(SimWorld.User.Number("COM ACTIVE FREQUENCY:1") - 118.1) < 0.001));
            // Disconnecting leaves the next test to start a new session.
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void RunwayCamerasAreCreatedMovedSavedAndCreatedAgainAtTheNextConnect()
        {
            Definitions profile = Definitions.Instance;
            // The two ends of 18R, at headings 183 and 3, are added only when the database has no
            // runway points for EHAM, so repeated runs do not add them twice.
            if (profile.rwDB.GetRunwayPointsForAirport("EHAM").Count == 0)
                foreach (double[] end in new[] { new[] { 52.3625, 4.7120, 183 }, new[] { 52.3283, 4.7088, 3 } })
                    profile.rwDB.AddRunway(new Database.RunwayInformation { icao = "EHAM", latitude = end[0], longitude = end[1], heading = end[2], rwid = "18R" });
            MainDialog dlg = Connected(out string cfg);
            Observer saved = null;
            Exception unknownAirport = null;
            // A WinForms timer ticks on the UI thread and keeps ticking while the dialog runs its
            // own message loop.
            Timer use = new Timer { Interval = 100 };
            use.Tick += (s, e) =>
            {
                RunwayCameras rc = Application.OpenForms.OfType<RunwayCameras>().FirstOrDefault(f => f.Visible);
                if (rc == null) return;
                // The timer is stopped before any work, because the Pump calls below process
                // messages and would otherwise let the timer re-enter this handler.
                use.Stop();
                TestSupport.Get<TextBox>(rc, "tbIcao").Text = "EHAM";
                TestSupport.Call(rc, "bCreateObs_Click", null, EventArgs.Empty);
                ComboBox cameras = TestSupport.Get<ComboBox>(rc, "cbCameras");
                // Waits until the simulator holds observers and the combo box lists exactly as
                // many cameras as it holds.
                Assert.True(TestSupport.Pump(() => SimWorld.Observers.Count > 0 && cameras.Items.Count == SimWorld.Observers.Count));
                // The selected observer is kept so that after the move and the save it can be
                // compared with the simulator's position and the saved list.
                saved = (Observer)cameras.SelectedItem;
                TestSupport.Call(rc, "pbUp_Click", null, EventArgs.Empty);
                TestSupport.Call(rc, "bAddToDb_Click", null, EventArgs.Empty);
                // A code that names no airport leaves the listed runways without one to create cameras for.
                TestSupport.Get<TextBox>(rc, "tbIcao").Text = "ZZZZ";
                // Record.Exception captures any throw from the unknown code instead of failing
                // inside the timer, and the value is asserted to be null after the dialog closes.
                unknownAirport = Record.Exception(() => TestSupport.Call(rc, "bCreateObs_Click", null, EventArgs.Empty));
                // Closing the dialog is what lets the click on the main window return to the
                // assertions below.
                rc.Close();
            };
            use.Start();
            TestSupport.Call(dlg, "bRunwayCameras_Click", null, EventArgs.Empty);
            // The move must have reached the simulator: the observer's stored latitude equals the
            // one SimWorld holds for that name.
            Assert.Equal(saved.ownLoc.Latitude, SimWorld.Observers[saved.szName].Position.Latitude);
            // After the save the profile holds exactly one observer, the same object that was
            // selected.
            Assert.Equal(new[] { saved }, profile.SavedObservers);
            Assert.Null(unknownAirport);

            dlg.buttonDisconnect_Click(null, null);
            Connected(out cfg);
            // A new connect creates the saved observer again in the simulator under its name.
            Assert.True(TestSupport.Pump(() => SimWorld.Observers.ContainsKey(saved.szName)));
            Assert.Equal(new[] { saved }, TestSupport.Get<System.Collections.Generic.List<Observer>>(dlg, "observers"));
            // The saved list is cleared, so later connects do not create this camera again.
            profile.SavedObservers.Clear();
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void ChangeModelCreatesTheAircraftAgainWithTheChosenLivery()
        {
            MainDialog dlg = Connected(out string cfg);
            DataGridView grid = Flights(dlg, "KLM1001");
            // Single also proves that the feed produced exactly one live aircraft.
            uint oldId = dlg.aiHandler.liveAI.Single().objectId;
            Timer choose = new Timer { Interval = 100 };
            choose.Tick += (s, e) =>
            {
                AircraftFinder finder = Application.OpenForms.OfType<AircraftFinder>().FirstOrDefault(f => f.Visible);
                if (finder == null) return;
                choose.Stop();
                TreeView tree = TestSupport.Get<TreeView>(finder, "treeView1");
                // Model entries sit three levels deep in the tree; the first leaf whose text
                // starts with the wanted title followed by " |" is chosen.
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(c => c.Nodes.Cast<TreeNode>()).SelectMany(a => a.Nodes.Cast<TreeNode>())
                    .First(n => n.Text.StartsWith("Boeing 737-800 Paint2 |"));
                TestSupport.Call(finder, "bChange_Click", null, EventArgs.Empty);
            };
            choose.Start();
            // The menu entry opens the finder, which the timer above completes.
            MenuClick(dlg, grid, "KLM1001", "Change model");

            // The change removes the old object and creates a new one with the chosen title and
            // the same callsign.
            Assert.DoesNotContain(oldId, SimWorld.Objects.Keys);
            Assert.True(TestSupport.Pump(() => SimWorld.Objects.Values.Any(o => o.Title == "Boeing 737-800 Paint2")));
            Assert.Contains(SimWorld.Calls.ToList(), c => c.StartsWith("AICreateNonATCAircraft(\"Boeing 737-800 Paint2\", \"KLM1001\""));
            Assert.Equal("Boeing 737-800 Paint2", dlg.aiHandler.liveAI.Single().title);
            dlg.buttonDisconnect_Click(null, null);
        }
    }
}
