using System;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        private void OfflineDataReceived(SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
        }

        private void AirportTrafficLoop()
        {
        }
    }
}
