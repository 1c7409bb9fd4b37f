/*
 * Lets the user edit the AutoSpot settings held in Definitions.Instance. The constructor copies
 * the stored values into the controls, and each control's handler writes its new value straight
 * back. There is no separate save step, so closing the form only dismisses it. The landing and
 * takeoff preferences are kept mutually exclusive in both the controls and the stored settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BellaRia.Helpers
{
    public class AutoSpotSelection : Form
    {
        readonly Definitions profile = Definitions.Instance;
        private NumericUpDown nudSwitchTime;
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private CheckBox cbLanding;
        private CheckBox cbTakeoff;
        private CheckBox cbTaxiin;
        private Button bClose;
        private CheckBox cbPushPark;

        public AutoSpotSelection()
        {
            InitializeComponent();

            // AutoSpotMinutes must fall within the 1–30 range set in InitializeComponent, or the
            // assignment throws. The assignment also raises ValueChanged, which writes the same
            // value back.
            nudSwitchTime.Value = Convert.ToDecimal(profile.AutoSpotMinutes);
            cbLanding.Checked = profile.AutoSpotPreferLanding;
            cbTakeoff.Checked = profile.AutoSpotPreferTakeoff;
            cbTaxiin.Checked = profile.AutoSpotIncludeTaxi;
            cbPushPark.Checked = profile.AutoSpotPreferPushPark;
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void nudSwitchTime_ValueChanged(object sender, EventArgs e)
        {
            profile.AutoSpotMinutes = Convert.ToDouble(nudSwitchTime.Value);
        }

        /// <summary>
        /// Click fires after the box has toggled, so Checked already holds the new state. Setting
        /// cbTakeoff.Checked in code raises no Click, which is why the stored takeoff flag is
        /// cleared here too. Unchecking landing leaves takeoff as it was, so both can end up false.
        /// </summary>
        private void cbLanding_Click(object sender, EventArgs e)
        {
            profile.AutoSpotPreferLanding = cbLanding.Checked;
            if (profile.AutoSpotPreferLanding) 
            { 
                cbTakeoff.Checked = false; 
                profile.AutoSpotPreferTakeoff = false;
            }
        }

        private void cbTaxiin_Click(object sender, EventArgs e)
        {
            profile.AutoSpotIncludeTaxi = cbTaxiin.Checked;
        }

        private void cbTakeoff_Click(object sender, EventArgs e)
        {
            profile.AutoSpotPreferTakeoff = cbTakeoff.Checked;
            if (profile.AutoSpotPreferTakeoff) 
            { 
                cbLanding.Checked = false;
                profile.AutoSpotPreferLanding = false;
            }
        }

        private void cbPushPark_Click(object sender, EventArgs e)
        {
            profile.AutoSpotPreferPushPark = cbPushPark.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.nudSwitchTime = new NumericUpDown();
            this.label1 = new Label();
            this.label2 = new Label();
            this.cbLanding = new CheckBox();
            this.cbTakeoff = new CheckBox();
            this.cbTaxiin = new CheckBox();
            this.bClose = new Button();
            this.cbPushPark = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudSwitchTime)).BeginInit();
            this.SuspendLayout();
            // 
            // nudSwitchTime
            // 
            this.nudSwitchTime.Location = new Point(155, 18);
            this.nudSwitchTime.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.nudSwitchTime.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSwitchTime.Name = "nudSwitchTime";
            this.nudSwitchTime.Size = new Size(43, 20);
            this.nudSwitchTime.TabIndex = 0;
            this.nudSwitchTime.Value = new decimal(new int[] { 3, 0, 0, 0 });
            this.nudSwitchTime.ValueChanged += new EventHandler(this.nudSwitchTime_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 20);
            this.label1.Name = "label1";
            this.label1.Size = new Size(138, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Switch to new aircraft every";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(205, 20);
            this.label2.Name = "label2";
            this.label2.Size = new Size(43, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "minutes";
            // 
            // cbLanding
            // 
            this.cbLanding.AutoSize = true;
            this.cbLanding.Location = new Point(15, 59);
            this.cbLanding.Name = "cbLanding";
            this.cbLanding.Size = new Size(120, 17);
            this.cbLanding.TabIndex = 3;
            this.cbLanding.Text = "Prefer landing traffic";
            this.cbLanding.UseVisualStyleBackColor = true;
            this.cbLanding.Click += new EventHandler(this.cbLanding_Click);
            // 
            // cbTakeoff
            // 
            this.cbTakeoff.AutoSize = true;
            this.cbTakeoff.Location = new Point(15, 86);
            this.cbTakeoff.Name = "cbTakeoff";
            this.cbTakeoff.Size = new Size(135, 17);
            this.cbTakeoff.TabIndex = 4;
            this.cbTakeoff.Text = "Prefer planes taking off";
            this.cbTakeoff.UseVisualStyleBackColor = true;
            this.cbTakeoff.Click += new EventHandler(this.cbTakeoff_Click);
            // 
            // cbTaxiin
            // 
            this.cbTaxiin.AutoSize = true;
            this.cbTaxiin.Location = new Point(141, 59);
            this.cbTaxiin.Name = "cbTaxiin";
            this.cbTaxiin.Size = new Size(98, 17);
            this.cbTaxiin.TabIndex = 5;
            this.cbTaxiin.Text = "including taxi-in";
            this.cbTaxiin.UseVisualStyleBackColor = true;
            this.cbTaxiin.Click += new EventHandler(this.cbTaxiin_Click);
            // 
            // bClose
            // 
            this.bClose.Location = new Point(94, 138);
            this.bClose.Name = "bClose";
            this.bClose.Size = new Size(75, 23);
            this.bClose.TabIndex = 6;
            this.bClose.Text = "Done";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new EventHandler(this.bClose_Click);
            // 
            // cbPushPark
            // 
            this.cbPushPark.AutoSize = true;
            this.cbPushPark.Location = new Point(15, 112);
            this.cbPushPark.Name = "cbPushPark";
            this.cbPushPark.Size = new Size(163, 17);
            this.cbPushPark.TabIndex = 7;
            this.cbPushPark.Text = "Prefer pushback and parking";
            this.cbPushPark.UseVisualStyleBackColor = true;
            this.cbPushPark.Click += new EventHandler(this.cbPushPark_Click);
            // 
            // AutoSpotSelection
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(258, 171);
            this.Controls.Add(this.cbPushPark);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.cbTaxiin);
            this.Controls.Add(this.cbTakeoff);
            this.Controls.Add(this.cbLanding);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudSwitchTime);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "AutoSpotSelection";
            this.Text = "AutoSpot parameters";
            ((System.ComponentModel.ISupportInitialize)(this.nudSwitchTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
