using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace BellaRia.OnlineClient
{
    /// <summary>
    /// Window of a live traffic feed, shown without a modal state on the main window's thread: under
    /// Mono a modal loop would also disable the main window, which then could not disconnect, and a
    /// message loop of a second thread takes X events that the main thread waits for (it froze in
    /// TreeView scrolling). The feed reads on a thread of its own: each time the main window signals,
    /// the flights that the service reports within radar range of the last user position go onto the
    /// main window's queue. Closing the window by hand disconnects.
    /// </summary>
    public partial class OnlineClientSC : Form
    {
        public event EventHandler ShutDownClient;
        protected Definitions profile = Definitions.Instance;
        protected MainDialog main = MainDialog.Instance;
        private volatile bool _shouldStop;
        private volatile string status = "Waiting for the user position";
        private int flightsReceived;

        public OnlineClientSC()
        {
            InitializeComponent();
            Text = GetType().Name;
        }

        public void RequestStop()
        {
            _shouldStop = true;
        }

        /// <summary>
        /// The flights the service reports in the box (degrees) around the user.
        /// </summary>
        protected virtual List<OnlineAircraft> GetFlights(double south, double west, double north, double east)
        {
            return new List<OnlineAircraft>();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            timerStatus.Start();
            new Thread(Feed) { IsBackground = true }.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (_shouldStop) return;
            _shouldStop = true;
            main.BeginInvoke(ShutDownClient, this, EventArgs.Empty);
        }

        private void Feed()
        {
            GeoLocation user = null, pos;
            while (!_shouldStop)
            {
                while (main._userPosition.TryDequeue(out pos)) user = pos;
                if (user == null) Thread.Sleep(1000);
                else if (main._signal.WaitOne(1000)) ReadFlights(user);
            }
        }

        private void ReadFlights(GeoLocation user)
        {
            try
            {
                double dLat = profile.RadarRange / 60.0, dLon = dLat / Math.Cos(GeoCalc.DegreesToRadians(user.Latitude));
                int count = 0;
                foreach (OnlineAircraft ac in GetFlights(user.Latitude - dLat, user.Longitude - dLon, user.Latitude + dLat, user.Longitude + dLon))
                {
                    // A reply that arrives after the stop request is dropped.
                    if (_shouldStop || GeoCalc.distanceFeet(user, ac.position) / Definitions.NmInFeet > profile.RadarRange) continue;
                    main._aircraftList.Enqueue(ac);
                    count++;
                }
                flightsReceived += count;
                status = "Last update " + DateTime.Now.ToLongTimeString() + ": " + count + " flights in range";
            }
            catch (Exception ex)
            {
                status = ex.Message;
            }
        }

        private void timerStatus_Tick(object sender, EventArgs e)
        {
            labelLastUpdate.Text = status;
            labelReceived.Text = "Flights received: " + flightsReceived;
        }
    }
}
