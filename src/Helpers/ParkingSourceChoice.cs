/*
 * Settings window for static aircraft. The constructor copies the profile's gate-code choice,
 * parking time and four category flags into the controls. Each control's handler writes its new
 * value straight back to the shared profile, so changes take effect as soon as they are made and
 * Close only dismisses the window.
 */
using System;
using System.Windows.Forms;

namespace BellaRia.Helpers
{
    public partial class ParkingSourceChoice : Form
    {
        private Definitions profile = Definitions.Instance;
        public ParkingSourceChoice()
        {
            InitializeComponent();
            rbGateCodes.Checked = profile.StaticByGateCodes;
            rbTraffic.Checked = !profile.StaticByGateCodes;
            nudParked.Value = Convert.ToDecimal(profile.ParkingTime);  
            cbAirliners.Checked = profile.StaticAirliners;
            cbMilitary.Checked = profile.StaticMilitary; 
            cbHelicopters.Checked = profile.StaticHelos;
            cbGA.Checked = profile.StaticGA;
        }

        private void rbGateCodes_Click(object sender, EventArgs e)
        {
            // Both radio buttons use this handler, and reading rbGateCodes alone covers either
            // click because only one button of the pair can be checked.
            if (rbGateCodes.Checked) { profile.StaticByGateCodes = true; } else { profile.StaticByGateCodes = false; };
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cbAirliners_Click(object sender, EventArgs e)
        {
            profile.StaticAirliners = cbAirliners.Checked;
        }

        private void cbHelicopters_Click(object sender, EventArgs e)
        {
            profile.StaticHelos = cbHelicopters.Checked;

        }

        private void cbMilitary_Click(object sender, EventArgs e)
        {
            profile.StaticMilitary = cbMilitary.Checked;

        }

        private void cbGA_Click(object sender, EventArgs e)
        {
            profile.StaticGA = cbGA.Checked;
        }

        private void nudParked_ValueChanged(object sender, EventArgs e)
        {
            // The value is limited to 0 to 180 minutes by the control's bounds.
            profile.ParkingTime = Convert.ToDouble(nudParked.Value);
        }
    }
}
