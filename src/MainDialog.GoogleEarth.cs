using System;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        public void ToggleGeLive()
        {
        }

        private void bGeLiveView_Click(object sender, EventArgs e)
        {
        }

        private void GeLiveDataReceived(SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
        }
    }
}
