/*
 * Runs each online client against a local Python service that is started per test on a free
 * loopback port, with the radar range cut to 40 nm. The constructor opens the main window, saves
 * the profile's range and data source and finds a free port; Dispose kills the service and puts
 * both values back. Read empties the main window's aircraft queue, runs one ReadFlights pass of a
 * client for the Schiphol point and returns what that pass queued. Other tests connect through the
 * main window and check the wait dialog, the feed window, the cost label and the credentials
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using BellaRia.OnlineClient;
using Xunit;

namespace BellaRia.Tests
{
    /// <summary>
    /// The live feeds against the replacements in stubs/services (flights.csv around EHAM).
    /// RadarRange 40 nm: TRA6120 (44 nm, inside the box) and AFR1418 (far away) stay out.
    /// </summary>
    public class FeedTests : IDisposable
    {
        /// <summary>
        /// This is the centre from which every read measures range.
        /// </summary>
        static readonly GeoLocation Eham = new GeoLocation(52.3086, 4.7639);
        readonly Definitions profile;
        readonly MainDialog main;
        /// <summary>
        /// range and source hold the profile values that Dispose restores.
        /// </summary>
        readonly int port, range;
        readonly DATASOURCE source;
        Process service;

        public FeedTests()
        {
            main = TestSupport.OpenMainWindow();
            profile = Definitions.Instance;
            range = profile.RadarRange;
            source = profile.Datasource;
            profile.RadarRange = 40;
            // Binding to port 0 lets the system pick a free port; the listener is stopped again so
            // the service can bind that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
        }

        public void Dispose()
        {
            if (service != null) service.Kill();
            profile.RadarRange = range;
            profile.Datasource = source;
        }

        void Start(string script, string args = "")
        {
            // The script gets the port and any extra arguments on its command line.
            // UseShellExecute is false so that python3 is started directly.
            service = Process.Start(new ProcessStartInfo("python3", Path.Combine(TestSupport.RepoRoot, "stubs", "services", script) + " " + port + " " + args) { UseShellExecute = false });
            // For the TCP and HTTP services this waits until a connection is accepted. The
            // realtraffic sender is exempt because its client listens on UDP, so there is nothing
            // to connect to.
            Assert.True(script.StartsWith("realtraffic") || TestSupport.Pump(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch { return false; } }));
        }

        List<OnlineAircraft> Read(OnlineClientSC client)
        {
            OnlineAircraft ac;
            // Leftover aircraft are drained first, so the returned snapshot holds only what this
            // pass queued.
            while (main._aircraftList.TryDequeue(out ac)) { }
            TestSupport.Call(client, "ReadFlights", Eham);
            return main._aircraftList.ToList();
        }

        [Fact]
        public void RealTrafficConnect_WaitsForTheFirstBroadcast_DisconnectEndsTheFeed()
        {
            profile.Datasource = DATASOURCE.REALTRAFFIC;
            profile.parameters.realTrafficPort = port;
            profile.MainRefreshClock = 2;
            main._userPosition.Enqueue(Eham);
            TestSupport.Connect(main);
            Form wait = TestSupport.Get<Form>(main, "waitdlg");
            // The wait dialog is already visible before the sender starts, because the connect
            // waits for the first broadcast.
            Assert.True(wait.Visible);
            Start("realtraffic_sender.py");
            // The dialog closes once a broadcast arrives; the wait allows up to 15000.
            Assert.True(TestSupport.Pump(() => !wait.Visible, 15000));
            OnlineClientSC client = TestSupport.Get<OnlineClientSC>(main, "myOnlineClient");
            Assert.True(TestSupport.Pump(() => TestSupport.Get<int>(client, "flightsReceived") > 0, 15000));
            main.buttonDisconnect_Click(null, null);
            // The refresh clock is set back to 15 here, since Dispose restores only range and
            // source.
            profile.MainRefreshClock = 15;
            // Disconnecting disposes the feed client.
            Assert.True(client.IsDisposed);
        }

        /// <summary>
        /// The feed window shares the main window's message loop: a loop of its own on a second thread
        /// took the X events that the model tree's scrolling waits for, and the main window froze.
        /// Closing the feed window by hand disconnects.
        /// </summary>
        [Fact]
        public void OpenSkyFeedWindowRunsOnTheMainLoop_AircraftDatabaseOpensWhileItRuns_ClosingItDisconnects()
        {
            // The HTTP service has to be up before the connect, because the OpenSky connect polls
            // it.
            Start("traffic_server.py");
            profile.Datasource = DATASOURCE.OPENSKY;
            profile.OpenSkyUrl = "http://127.0.0.1:" + port;
            TestSupport.Connect(main);
            OnlineClientSC client = null;
            Assert.True(TestSupport.Pump(() => (client = TestSupport.Get<OnlineClientSC>(main, "myOnlineClient")) != null && client.Visible));
            // InvokeRequired is false, so the feed window lives on the thread and message loop of
            // the main window.
            Assert.False(client.InvokeRequired);
            Assert.True(TestSupport.TakesInput(main));
            // The aircraft database dialog is opened and cancelled ten times. Each time exactly
            // one dialog, titled "Aircraft database", must be answered, which shows the main
            // window keeps working while the feed runs.
            for (int i = 0; i < 10; i++)
                Assert.Equal(new[] { "Aircraft database" }, TestSupport.Answer(DialogResult.Cancel, () => TestSupport.Call(main, "buttonAcDb_Click", null, EventArgs.Empty)));
            Assert.True(TestSupport.TakesInput(client));
            client.Close();
            // Closing the feed window by hand runs the disconnect, which enables the connect
            // button again.
            Assert.True(TestSupport.Pump(() => TestSupport.Get<Button>(main, "buttonConnect").Enabled));
            Assert.True(client.IsDisposed);
        }

        [Fact]
        public void OpenSky_StatesInTheBoxWithinRange()
        {
            Start("traffic_server.py");
            profile.OpenSkyUrl = "http://127.0.0.1:" + port;
            List<OnlineAircraft> list = Read(new OpenSkyClient());
            // Only the five aircraft inside both the box and the range are returned.
            Assert.Equal(new[] { "3c6587", "406a3d", "406b2e", "4841a9", "484506" }, list.Select(a => a.icao24).OrderBy(s => s));
            OnlineAircraft klm = list.First(a => a.callsign == "KLM1023");
            Assert.InRange(klm.position.Altitude, 3500, 3700);
            Assert.InRange(klm.position.GroundSpeed, 209, 211);
            Assert.InRange(klm.position.VerticalSpeed, 1799, 1801);
            // An aircraft on the ground is reported with altitude 0.
            Assert.Equal(0, list.First(a => a.callsign == "KLM1345").position.Altitude);
        }

        [Fact]
        public void RealTraffic_BroadcastsWithinRange()
        {
            Start("realtraffic_sender.py");
            profile.parameters.realTrafficPort = port;
            RealTrafficClient client = new RealTrafficClient();
            List<OnlineAircraft> list = Read(client);
            // The client and its UDP socket are both closed, so the port is released for later
            // tests.
            client.Close();
            TestSupport.Get<UdpClient>(client, "udp").Close();
            Assert.Equal(new[] { "3958151", "4221501", "4221742", "4735401", "4736262" }, list.Select(a => a.icao24).OrderBy(s => s));
            OnlineAircraft ezy = list.First(a => a.callsign == "EZY8865");
            // Type, departure and destination come from the broadcast itself.
            Assert.Equal(new[] { "A320", "EGKK", "EHAM" }, new[] { ezy.type, ezy.from, ezy.to });
            Assert.Equal(1, list.First(a => a.callsign == "KLM1345").position.OnGround);
            // A pass that receives flights sets _closeWaitDlg.
            Assert.True(main._closeWaitDlg);
        }

        [Fact]
        public void FlightAware_SearchWithLoginCountsTheCost()
        {
            // The service is started with a user and key as its argument; a read with a different
            // key returns no aircraft.
            Start("traffic_server.py", "pilot:secret");
            profile.FlightAwareUrl = "http://127.0.0.1:" + port;
            profile.FlightAwareUser = "pilot";
            profile.FlightAwareApiKey = "wrong";
            Assert.Empty(Read(new FlightAwareClient()));
            profile.FlightAwareApiKey = "secret";
            List<OnlineAircraft> list = Read(new FlightAwareClient());
            Assert.Equal(new[] { "DLH2302", "EZY7801", "EZY8865", "KLM1023", "KLM1345" }, list.Select(a => a.callsign).OrderBy(s => s));
            Assert.InRange(list.First(a => a.callsign == "DLH2302").position.Altitude, 8800, 9000);
            Label cost = TestSupport.Get<Label>(main, "labelCost");
            // The cost label is updated asynchronously, so it is polled; on failure the message
            // shows the label's text.
            Assert.True(TestSupport.Pump(() => cost.Text.Contains("$0.0099")), cost.Text);
        }

        [Fact]
        public void TypeLookup_ByCallsignThroughTheServer()
        {
            Start("traffic_server.py");
            profile.AdsbExUrl = "http://127.0.0.1:" + port;
            // Aircraft models are initialised before the lookup that fills in the type.
            profile.InitializeAircraftModels();
            AiAircraft ac = new AiAircraft("", "484506", 0, null, Eham);
            ac.InitFlightData(new OnlineAircraft { callsign = "KLM1023", position = Eham });
            // GetFlightData asks the server at AdsbExUrl by callsign and fills in type, departure
            // and destination.
            new OpenSkyClient().GetFlightData(ac);
            Assert.Equal(new[] { "B738", "EHAM", "EGLL" }, new[] { ac.displayedType, ac.fromICAO, ac.toICAO });
            ac = new AiAircraft("", "4841a9", 0, null, Eham);
            ac.InitFlightData(new OnlineAircraft { callsign = "KLM1", position = Eham });
            new OpenSkyClient().GetFlightData(ac);
            // For a callsign the server does not know, the type stays null.
            Assert.Null(ac.displayedType);
        }

        [Fact]
        public void FlightAwareCredentials_RefuseAnEmptyField()
        {
            profile.FlightAwareUser = null;
            profile.FlightAwareApiKey = null;
            FlightAwareCredentials dlg = new FlightAwareCredentials();
            TestSupport.Get<TextBox>(dlg, "tbUser").Text = "pilot";
            // Answer replies OK to the message box and returns the titles it answered; exactly
            // one, titled FlightAware, appears because the key is empty.
            List<string> answered = TestSupport.Answer(DialogResult.OK, () => TestSupport.Call(dlg, "buttonOk_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { "FlightAware" }, answered);
            Assert.Null(profile.FlightAwareUser);
            // An empty field stores nothing and leaves DialogResult at None, so the dialog stays
            // open.
            Assert.Equal(DialogResult.None, dlg.DialogResult);
        }
    }
}
