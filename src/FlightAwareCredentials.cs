/*
 * Edits the FlightAware user name and API key held on the shared profile, prefilling both fields
 * from it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia
{
    /// <summary>
    /// Asks for the FlightAware user and API key (kept for this session only); both are required.
    /// </summary>
    public partial class FlightAwareCredentials : Form
    {
        private Definitions profile = Definitions.Instance;

        public FlightAwareCredentials()
        {
            InitializeComponent();
            tbUser.Text = profile.FlightAwareUser;
            tbApiKey.Text = profile.FlightAwareApiKey;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Whitespace-only entries count as empty; the warning keeps the dialog open and
            // nothing is stored.
            if (tbUser.Text.Trim().Length == 0 || tbApiKey.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter your FlightAware user name and API key.", "FlightAware", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            profile.FlightAwareUser = tbUser.Text.Trim();
            profile.FlightAwareApiKey = tbApiKey.Text.Trim();
            // Setting DialogResult closes the modal dialog with OK; Cancel closes it through the
            // designer's cancel button and leaves the profile unchanged.
            DialogResult = DialogResult.OK;
        }
    }
}
