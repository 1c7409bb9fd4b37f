using System.ComponentModel;
using System.Linq;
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
            Definitions.Instance.Datasource = DATASOURCE.NONE;
            Definitions.Instance.mode = OPERATION_MODE.LIVE;
            dlg.buttonConnect_Click(null, null);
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
            Assert.True(TestSupport.Pump(() => dlg._aircraftList.IsEmpty));
        }

        [Fact]
        public void LiveFlightBecomesAiAircraftInTheGridMovesAndIsRemovedWhenTheFeedStops()
        {
            MainDialog dlg = Connected();
            Feed(dlg, Flight("484a71", 52.35, 3000));
            Feed(dlg, Flight("484a71", 52.3667, 3500));
            Assert.True(TestSupport.Pump(() => SimWorld.Objects.Values.Any(o => o.Title == "Boeing 737-800 Paint1")));
            Assert.Contains(SimWorld.Calls.ToList(), c => c.StartsWith("AICreateNonATCAircraft(\"Boeing 737-800 Paint1\", \"KLM1234\""));
            uint id = SimWorld.Objects.Keys.Single();
            DataGridView grid = TestSupport.Get<AmxDataGridView>(dlg, "dataGridView1");
            Assert.True(TestSupport.Pump(() => grid.Rows.Count == 1));
            string[] row = grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => "" + c.Value).ToArray();
            Assert.Equal(new[] { "" + id, "KLM1234", "B738", "KLM Royal Dutch Airlines", "London Heathrow", "Frankfurt" }, row.Take(6));
            Assert.All(row.Skip(6), v => Assert.NotEmpty(v));

            Feed(dlg, Flight("484a71", 52.40, 4000));
            Assert.Contains(SimWorld.Calls.ToList(), c => c.StartsWith("SetDataOnSimObject(AIWAYPOINTS, " + id) && c.Contains("Latitude=52.4,"));

            dlg.IgnoreAircraft("000000");
            for (int i = 0; i < 15; i++) Feed(dlg, Flight("000000", 52.5, 5000));
            Assert.True(TestSupport.Pump(() => grid.Rows.Count == 0));
            Assert.Empty(SimWorld.Objects);
            dlg.buttonDisconnect_Click(null, null);
        }
    }
}
