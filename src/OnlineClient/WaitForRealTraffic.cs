using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia.OnlineClient
{
    /// <summary>
    /// Shown while no RealTraffic broadcast has arrived; closes itself once the feed sets
    /// MainDialog._closeWaitDlg.
    /// </summary>
    public partial class WaitForRealTraffic : Form
    {
        public WaitForRealTraffic()
        {
            InitializeComponent();
            labelWait.Text = string.Format(labelWait.Text, Definitions.Instance.parameters.realTrafficPort);
        }

        private void timerWait_Tick(object sender, EventArgs e)
        {
            if (MainDialog.Instance._closeWaitDlg) Close();
        }
    }
}
