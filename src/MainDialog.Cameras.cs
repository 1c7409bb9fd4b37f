using System;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        private bool IsCamerasCfgAdjusted()
        {
            return false;
        }

        private void AdjustCamerasCfg()
        {
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
        }

        private void ViewDataReceived(SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
        }
    }
}
