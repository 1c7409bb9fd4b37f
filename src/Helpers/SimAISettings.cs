using System;
using System.Windows.Forms;

namespace BellaRia.Helpers
{
    /// <summary>
    /// Settings of the flight-plan (SimAI) traffic. Every change goes straight into the shared
    /// profile; on close the main window starts the route finder again with them.
    /// </summary>
    public partial class SimAISettings : Form
    {
        readonly Definitions profile = Definitions.Instance;

        public SimAISettings()
        {
            InitializeComponent();
            rbStraight.Checked = profile.RouteType == ROUTING_TYPE.STRAIGHT;
            rbComplex.Checked = profile.RouteType == ROUTING_TYPE.COMPLEX;
            rbRouteFinder.Checked = profile.RouteType == ROUTING_TYPE.ROUTEFINDER;
            cbLongNames.Checked = profile.UseLongAirlineNames;
            cbStaggered.Checked = profile.SpreadOutCreates;
            tbRemotePath.Text = profile.LltxRemotePath;
            tbLocalPath.Text = profile.LltxLocalPath;
            cbNetworked.Checked = profile.LltxIsNetworked;
            cbNetworked_Click(null, null);
        }

        /// <summary>
        /// Shared by the three route buttons.
        /// </summary>
        private void rbRoute_Click(object sender, EventArgs e)
        {
            profile.RouteType = rbComplex.Checked ? ROUTING_TYPE.COMPLEX : rbRouteFinder.Checked ? ROUTING_TYPE.ROUTEFINDER : ROUTING_TYPE.STRAIGHT;
        }

        private void cbLongNames_Click(object sender, EventArgs e)
        {
            profile.UseLongAirlineNames = cbLongNames.Checked;
        }

        private void cbStaggered_Click(object sender, EventArgs e)
        {
            profile.SpreadOutCreates = cbStaggered.Checked;
        }

        /// <summary>
        /// With the simulator on another computer, the plans are written to the local folder and the
        /// simulator is given the same file under the remote path.
        /// </summary>
        private void cbNetworked_Click(object sender, EventArgs e)
        {
            profile.LltxIsNetworked = cbNetworked.Checked;
            tbRemotePath.Enabled = tbLocalPath.Enabled = cbNetworked.Checked;
        }

        private void tbRemotePath_TextChanged(object sender, EventArgs e)
        {
            profile.LltxRemotePath = tbRemotePath.Text;
        }

        private void tbLocalPath_TextChanged(object sender, EventArgs e)
        {
            profile.LltxLocalPath = tbLocalPath.Text;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
