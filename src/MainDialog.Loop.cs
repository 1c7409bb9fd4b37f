using System;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        private void simconnect_OnRecvSimobjectData(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
        }

        private void rbLiveLive_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void rbSimAi_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void rBOperations_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void cbSuspend_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void cbAllowFillIn_Click(object sender, EventArgs e)
        {
        }

        private void DlgLostFocus(object sender, EventArgs e)
        {
        }

        private void GainedFocus(object sender, EventArgs e)
        {
        }

        public void AddToCreateLog(string line)
        {
        }
    }
}
