/*
 * Settings dialog that loads the shared profile into its controls and writes each user change
 * straight back to it, with no separate save step. The designer wires the handlers in
 * InitializeComponent, so most Checked and Value assignments that follow fire them and write the
 * same values back. Start and Stop both call the main dialog's toggle, and their enabled states,
 * seeded from geLiveActive, leave only the matching button clickable.
 */
using System;
using System.Windows.Forms;



namespace BellaRia.KML
{
    public partial class GoogleEarthStarter : Form
    {
        /// <summary>
        /// Every handler writes to this one instance, so a change takes effect as soon as the
        /// control changes.
        /// </summary>
        private Definitions profile = Definitions.Instance;
        public GoogleEarthStarter()
        {
            InitializeComponent();
            tbRemotePath.Text = profile.GeRemotePath;
            tbKMLPath.Text = profile.GeLivePath;
            // Setting a value outside the box's 1 to 60 range throws ArgumentOutOfRangeException,
            // so the stored interval must already lie in that range.
            nudKmlSeconds.Value = Convert.ToDecimal(profile.GeLiveInterval);
            cbGeSeparate.Checked = profile.GeIsNetworked;
            // Called directly because a stored false leaves the box unchecked as before, so no
            // CheckedChanged fires and the remote path box would stay enabled.
            cbGeSeparate_CheckedChanged(null, null);
            cbAutoStart.Checked = profile.GeAutoStart;
            cbGEshowUser.Checked = profile.GeLiveShowUser;
            // The follow, user route and extrude boxes are wired to Click, so these assignments do
            // not write back to the profile.
            cbFollowUser.Checked = profile.GeFollowUser;
            cbUserRoute.Checked = profile.GeShowUserRoute;
            cbRouteExtrude.Checked = profile.GeRouteExtrude;

            if (MainDialog.Instance.geLiveActive)
            {
                bStart.Enabled = false;
                bStop.Enabled = true;
            }
            else
            {
                bStart.Enabled = true;
                bStop.Enabled = false;
            }

            if (profile.GeLiveShowRoutes)
            {
                if (profile.GeLiveShowAllRoutes)
                {
                    rbAllRoutes.Checked = true;
                }
                else
                {
                    rbSelectedRoute.Checked = true;
                }
            }
            else
            {
                rbNoRoutes.Checked = true;
            }

            // A value other than 5, 10 or 30 leaves the designer's default 5 min button checked
            // while the profile keeps its stored value.
            if (profile.GeRouteTimelength == 5)
            {
                rb5Min.Checked = true;
            }
            if (profile.GeRouteTimelength == 10)
            {
                rb10Min.Checked = true;
            }
            if (profile.GeRouteTimelength == 30)
            {
                rb30Min.Checked = true;
            }

            // Zero means unset: the default is three times the radar range, passed through the two
            // conversion factors and divided by 1000; a range of 10 gives 30 × NmInFeet ×
            // FeetInMeters / 1000. The result must lie within 1 to 9999, or the next assignment
            // throws.
            if (profile.GeFollowAltitude == 0)
                profile.GeFollowAltitude = 3 * profile.RadarRange * Definitions.NmInFeet * Definitions.FeetInMeters / 1000;
            nudFollowAlt.Value = Convert.ToDecimal(profile.GeFollowAltitude);
        }



        private void bChangeKml_Click(object sender, EventArgs e)
        {
            // The profile changes only on OK; cancelling keeps the old path.
            FolderBrowserDialog fd = new FolderBrowserDialog();
            if (fd.ShowDialog() == DialogResult.OK)
            {
                tbKMLPath.Text = fd.SelectedPath;
                profile.GeLivePath = tbKMLPath.Text;
            }
        }

        private void nudKmlSeconds_ValueChanged(object sender, EventArgs e)
        {
            profile.GeLiveInterval = Convert.ToInt32(nudKmlSeconds.Value);
        }

        private void cbGEshowUser_CheckedChanged(object sender, EventArgs e)
        {
            profile.GeLiveShowUser = cbGEshowUser.Checked;
        }

        private void tbRemotePath_TextChanged(object sender, EventArgs e)
        {
            profile.GeRemotePath = tbRemotePath.Text;
        }

        private void cbGeSeparate_CheckedChanged(object sender, EventArgs e)
        {
            profile.GeIsNetworked = cbGeSeparate.Checked;
            if (profile.GeIsNetworked)
            {
                tbRemotePath.Enabled = true;
            }
            else
            {
                tbRemotePath.Enabled = false;
            }


        }

        private void bStart_Click(object sender, EventArgs e)
        {
            bStart.Enabled = false;
            bStop.Enabled = true;
            // Both buttons call the same toggle, so only their enabled states stop a second start
            // from stopping the view.
            MainDialog.Instance.ToggleGeLive();
        }

        private void bStop_Click(object sender, EventArgs e)
        {
            bStart.Enabled = true;
            bStop.Enabled = false;
            MainDialog.Instance.ToggleGeLive();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cbAutoStart_CheckedChanged(object sender, EventArgs e)
        {
            profile.GeAutoStart = cbAutoStart.Checked;
        }

        /// <summary>
        /// Shared by None, Selected and All; Click fires after the button is checked, so the states
        /// already show the new choice. Choosing None leaves GeLiveShowAllRoutes as it was.
        /// </summary>
        private void rbSelectedRoute_Click(object sender, EventArgs e)
        {
            if (rbNoRoutes.Checked)
            {
                profile.GeLiveShowRoutes = false;
            }
            else
            {
                profile.GeLiveShowRoutes = true;
                if (rbSelectedRoute.Checked)
                {
                    profile.GeLiveShowAllRoutes = false;
                }
                else
                {
                    profile.GeLiveShowAllRoutes = true;
                }
            }
         }

        private void bExportTaxi_Click(object sender, EventArgs e)
        {
            MainDialog.Instance.ExportAirportMaps();
            this.Close();
        }

        /// <summary>
        /// Shared by the three duration buttons in one panel, where only the clicked button is
        /// checked when this runs.
        /// </summary>
        private void rb5Min_Click(object sender, EventArgs e)
        {
            if (rb5Min.Checked)
                profile.GeRouteTimelength = 5;
            if (rb10Min.Checked)
                profile.GeRouteTimelength = 10;
            if (rb30Min.Checked)
                profile.GeRouteTimelength = 30;

        }

        private void cbFollowUser_Click(object sender, EventArgs e)
        {
            profile.GeFollowUser = cbFollowUser.Checked;
        }

        private void nudFollowAlt_ValueChanged(object sender, EventArgs e)
        {
            profile.GeFollowAltitude = Convert.ToDouble(nudFollowAlt.Value);
        }

        private void cbRouteExtrude_Click(object sender, EventArgs e)
        {
            profile.GeRouteExtrude = cbRouteExtrude.Checked;
        }

        private void cbUserRoute_Click(object sender, EventArgs e)
        {
            profile.GeShowUserRoute = cbUserRoute.Checked;
        }

        private void bClearUserRoute_Click(object sender, EventArgs e)
        {
            MainDialog.Instance.ClearUserRoute();
        }
    }
}
