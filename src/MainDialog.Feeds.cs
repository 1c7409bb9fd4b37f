using System;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        private void ShowWaitWindow()
        {
            _closeWaitDlg = false;
            waitdlg = new OnlineClient.WaitForRealTraffic();
            waitdlg.Show(this);
        }

        private void CloseWaitWindow()
        {
            if (waitdlg != null) waitdlg.Close();
            waitdlg = null;
        }

        /// <summary>
        /// Adds the fee of a FlightAware query to the cost in labelCost; called from the feed thread.
        /// </summary>
        public void AddFlightAwareCost(double fee)
        {
            BeginInvoke(new Action(() => {
                flightAwareCost += fee;
                labelCost.Text = "FlightAware: $" + flightAwareCost.ToString("0.0000");
                labelCost.Visible = true;
            }));
        }
    }
}
