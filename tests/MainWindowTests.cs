/*
 * Drives the main dialog through opening, connecting, disconnecting and quitting, and after each
 * step checks button states, the profile and log files and the simulated world. Connected opens
 * the window with no data source, connects, and waits for the Disconnect button to become enabled
 * before a test goes on.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using Xunit;

namespace BellaRia.Tests
{
    public class MainWindowTests
    {
        private static MainDialog Connected()
        {
            MainDialog dlg = TestSupport.OpenMainWindow();
            Definitions.Instance.Datasource = DATASOURCE.NONE;
            TestSupport.Connect(dlg);
            // The connection completes while messages are pumped, so the helper waits for
            // Disconnect to be enabled rather than asserting at once.
            Assert.True(TestSupport.Pump(() => TestSupport.Get<Button>(dlg, "buttonDisconnect").Enabled));
            return dlg;
        }

        [Fact]
        public void StartShowsTheMainWindowReadyToConnect()
        {
            // A main window left open by an earlier test is closed first, answering Yes to its
            // quit prompt, so the checks below see a freshly opened window.
            MainDialog running = TestSupport.Get<MainDialog>(typeof(MainDialog), "instance");
            if (running != null)
                TestSupport.Answer(DialogResult.Yes, () => running.Close());
            MainDialog dlg = TestSupport.OpenMainWindow();
            Assert.StartsWith("BellaRia (", dlg.Text);
            Assert.True(TestSupport.Get<Button>(dlg, "buttonConnect").Enabled);
            Assert.False(TestSupport.Get<Button>(dlg, "buttonDisconnect").Enabled);
            Assert.Equal(Definitions.Instance.RadarRange, TestSupport.Get<TrackBar>(dlg, "trBRange").Value);
        }

        [Fact]
        public void ConnectOpensTheSessionAndScansTheInstalledAircraft()
        {
            SimWorld.Reset();
            MainDialog dlg = Connected();
            // Connecting must issue a looping data request for the user aircraft and scan the
            // installed aircraft, after which a known installed title counts as valid.
            Assert.Contains(SimWorld.Calls.ToList(), c => c.StartsWith("RequestDataOnSimObject(USER_DATA_LOOP"));
            Assert.True(Definitions.Instance.IsAircraftTitleValid("Airbus A321 Paint1"));
            Assert.False(TestSupport.Get<Button>(dlg, "buttonConnect").Enabled);
            dlg.buttonDisconnect_Click(null, null);
        }

        [Fact]
        public void DisconnectRemovesWhatWasCreatedAndEnablesConnect()
        {
            SimWorld.Reset();
            MainDialog dlg = Connected();
            dlg.buttonDisconnect_Click(null, null);
            Assert.True(TestSupport.Get<Button>(dlg, "buttonConnect").Enabled);
            Assert.False(TestSupport.Get<Button>(dlg, "bTaxiGuide").Enabled);
            Assert.Null(TestSupport.Get<SimConnect>(dlg, "simconnect"));
            Assert.Empty(SimWorld.Objects);
        }

        [Fact]
        public void QuitAsksAndWritesTheProfileAndTheCreateLog()
        {
            MainDialog dlg = TestSupport.OpenMainWindow();
            // Answering No to the quit question keeps the window open.
            TestSupport.Answer(DialogResult.No, () => dlg.Close());
            Assert.True(dlg.Visible);
            // The profile is deleted first, so its existence afterwards shows that closing wrote
            // it.
            File.Delete(Definitions.Instance.configFile);
            // Answer returns the text of the prompt it answered, which must name the program.
            Assert.Contains("BellaRia", TestSupport.Answer(DialogResult.Yes, () => dlg.Close()));
            Assert.True(File.Exists(Definitions.Instance.configFile));
            Assert.True(File.Exists(Definitions.Instance.createLogFileName));
            // Once closed, the dialog is no longer the one held by Instance.
            Assert.NotSame(dlg, MainDialog.Instance);
        }
    }
}
