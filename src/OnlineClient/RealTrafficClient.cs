using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace BellaRia.OnlineClient
{
    /// <summary>
    /// The RealTraffic feed: the AITFC traffic broadcasts of the RealTraffic application on its UDP
    /// port, one flight per datagram; each read waits for the next burst (until 0.2 s pass without a
    /// datagram) and keeps the newest datagram of each flight. The first data closes the wait window.
    /// </summary>
    public class RealTrafficClient : OnlineClientSC
    {
        private UdpClient udp;

        protected override List<OnlineAircraft> GetFlights(double south, double west, double north, double east)
        {
            if (udp == null) udp = new UdpClient(profile.parameters.realTrafficPort);
            Dictionary<string, OnlineAircraft> flights = new Dictionary<string, OnlineAircraft>();
            IPEndPoint sender = null;
            do
            {
                // AITFC,icao24 (decimal),lat,lon,alt ft,vs ft/min,airborne,heading,speed kn,callsign,type,tail,from,to,time
                string[] f = Encoding.ASCII.GetString(udp.Receive(ref sender)).Split(',');
                if (f[0] != "AITFC") continue;
                Func<int, double> v = i => double.Parse(f[i], CultureInfo.InvariantCulture);
                GeoLocation pos = new GeoLocation(v(2), v(3), v(6) == 0 ? 0 : v(4));
                pos.VerticalSpeed = v(5);
                pos.OnGround = v(6) == 0 ? 1 : 0;
                pos.Heading = v(7);
                pos.AirSpeed = pos.GroundSpeed = v(8);
                flights[f[1]] = new OnlineAircraft { icao24 = f[1], callsign = f[9], type = f[10], from = f[12], to = f[13], position = pos };
            } while (udp.Client.Poll(200000, SelectMode.SelectRead));
            main._closeWaitDlg = true;
            return new List<OnlineAircraft>(flights.Values);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (udp != null) udp.Close();
        }
    }
}
