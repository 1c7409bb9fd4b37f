/*
 * Runs the Google Earth live view. ToggleGeLive flips the flag, starts or stops a one-second
 * SimConnect read of the user aircraft and, when turning on, writes the network link file. Each
 * reply reaches GeLiveDataReceived, which records the user's track and, after every GeLiveInterval
 * replies, has the KML handler rewrite the live file.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        /// <summary>
        /// Starts or stops the Google Earth live view: a one-second read of the user aircraft,
        /// whose reply rewrites the live file every GeLiveInterval seconds.
        /// </summary>
        public void ToggleGeLive()
        {
            geLiveActive = !geLiveActive;
            geCounter = 0;
            // Without a SimConnect session no read is requested, yet the flag still flips and the
            // link file is still written.
            if (simconnect != null)
                simconnect.RequestDataOnSimObject(DATA_REQUESTS.GE_ONE_SECOND_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER,
                    geLiveActive ? SIMCONNECT_PERIOD.SECOND : SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
            if (geLiveActive)
            {
                string startFile = kmlHandler.WriteNetworkLink();
                if (profile.GeAutoStart)
                {
                    try
                    {
                        Process.Start(startFile);
                    }
                    catch
                    {
                        // Any failure to start lands here, and the user is pointed at the file to
                        // open by hand.
                        MessageBox.Show("Unable to start Google Earth! Open " + startFile + " with it.");
                    }
                }
            }
        }

        private void bGeLiveView_Click(object sender, EventArgs e)
        {
            BellaRia.KML.GoogleEarthStarter ges = new BellaRia.KML.GoogleEarthStarter()
            {
                StartPosition = FormStartPosition.CenterParent
            };
            ges.ShowDialog(this);
        }

        private void GeLiveDataReceived(SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            if (!geLiveActive) return;
            acPositionStruct pos = (acPositionStruct)data.dwData[0];
            GeoLocation user = new GeoLocation(pos.latitude, pos.longitude, pos.altitude) { Heading = GeoCalc.RadiansToDegrees(pos.heading) };
            if (profile.GeShowUserRoute)
            {
                // With GeRouteTimelength 10, the list holds at most 600 points, and the oldest one
                // is dropped first.
                currentRoute.Add(user);
                // one point a second, kept for the route's time length
                if (currentRoute.Count > profile.GeRouteTimelength * 60)
                    currentRoute.RemoveAt(0);
            }
            // With GeLiveInterval 5, replies one to four return here and the fifth writes the file
            // and resets the count.
            if (++geCounter < profile.GeLiveInterval) return;
            geCounter = 0;
            if (aiHandler != null)
                kmlHandler.WriteLiveView(user, currentRoute, aiHandler.liveAI, lastSelectedId);
        }
    }
}
