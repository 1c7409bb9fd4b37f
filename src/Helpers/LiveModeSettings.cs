/*
 * Shows the live-mode options held by the shared Definitions singleton and writes every change
 * straight back to it, so closing the window keeps whatever was changed. Load copies the profile
 * into the controls, and each handler then pushes one control's value back. The pushback tug
 * option depends on custom taxi out, and the marshaller option depends on custom taxi in. A
 * nonzero deletion altitude locks the take-off and taxi-in options.
 */
using System;
using System.Windows.Forms;

namespace BellaRia.Helpers
{
    public class LiveModeSettings : Form
    {
        private Label label12;
        private NumericUpDown nudAiPercentage;
        private NumericUpDown nudAIThresholdAlt;
        private Label label10;
        private CheckBox cbTakeOff;
        private CheckBox cbTaxiIn;
        private NumericUpDown nudAltAgl;
        private Label label2;
        private CheckBox cbShowAiTraffic;
        private Label label3;
        private Button buttonCancel;
        private GroupBox groupBox1;
        private CheckBox cbStaggered;
        private CheckBox cbTaxiOut;
        private CheckBox cbGaAndMil;
        private CheckBox cbShowVehicles;
        private CheckBox cbMarshal;
        private CheckBox cbEngExhaust;
        /// <summary>
        /// Every handler changes this shared instance in place.
        /// </summary>
        private Definitions profile = Definitions.Instance;
        private System.ComponentModel.IContainer components = null;

        public LiveModeSettings()
        {
            InitializeComponent();
            Load += ModeSettings_Load;
        }

        /// <summary>
        /// Setting the numeric values here raises their ValueChanged handlers, which write the same
        /// values back. For the AGL box this can also toggle take-off and taxi-in, so the
        /// data-source check below runs afterwards and has the last word on cbTakeOff.
        /// </summary>
        private void ModeSettings_Load(object sender, EventArgs e)
        {
            cbShowAiTraffic.Checked = profile.ShowAiTraffic;
            // NumericUpDown throws if the stored percentage falls outside the box's range, which
            // is the default 0–100 because no Maximum is set.
            nudAiPercentage.Value = profile.ShowAiTrafficPercentage;
            nudAIThresholdAlt.Value = Convert.ToDecimal(profile.ShowAiTrafficThresholdAlt);
            cbTaxiIn.Checked = profile.LiveTaxiIn;
            cbTaxiOut.Checked = profile.LiveTaxiOut;
            cbTakeOff.Checked = profile.LiveTakeOff;
            cbGaAndMil.Checked = profile.AllowLiveGa;
            cbShowVehicles.Checked = profile.ShowPushbackTug;
            cbEngExhaust.Checked = profile.ShowEngineExhaust;
            cbMarshal.Checked = profile.ShowMarshaller;
            nudAltAgl.Value = Convert.ToDecimal(profile.AglLimit);
            cbStaggered.Checked = Definitions.Instance.SpreadOutCreates;
            if (profile.Datasource == DATASOURCE.NONE)
                cbTakeOff.Enabled = false;
            else
                cbTakeOff.Enabled = true;
            // Clearing the box and the profile together keeps the stored tug flag false whenever
            // taxi out is off.
            if (!profile.LiveTaxiOut)
            {
                cbShowVehicles.Checked = false;
                cbShowVehicles.Enabled = false;
                profile.ShowPushbackTug = cbShowVehicles.Checked;
            }
            if (!profile.LiveTaxiIn)
            {
                cbMarshal.Checked = false;
                cbMarshal.Enabled = false;
                profile.ShowMarshaller = cbMarshal.Checked;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This box is wired to CheckedChanged rather than Click, so it also fires when Load
        /// assigns Checked.
        /// </summary>
        private void cbShowAiTraffic_CheckedChanged(object sender, EventArgs e)
        {
            profile.ShowAiTraffic = cbShowAiTraffic.Checked;
        }

        private void nudAiPercentage_ValueChanged(object sender, EventArgs e)
        {
            profile.ShowAiTrafficPercentage = Convert.ToUInt32(nudAiPercentage.Value);
        }

        private void nudAIThresholdAlt_ValueChanged(object sender, EventArgs e)
        {
            profile.ShowAiTrafficThresholdAlt = Convert.ToDouble(nudAIThresholdAlt.Value);
        }

        /// <summary>
        /// Click handlers do not run when Load sets Checked in code.
        /// </summary>
        private void cbTakeOff_Click(object sender, EventArgs e)
        {
            profile.LiveTakeOff = cbTakeOff.Checked;
        }

        /// <summary>
        /// Turning taxi in off clears and locks the marshaller. Turning it back on only unlocks the
        /// marshaller, which stays unchecked until the user ticks it.
        /// </summary>
        private void cbTaxiIn_Click(object sender, EventArgs e)
        {
            profile.LiveTaxiIn = cbTaxiIn.Checked;
            if (!profile.LiveTaxiIn)
            {
                cbMarshal.Checked = false;
                cbMarshal.Enabled = false;
                profile.ShowMarshaller = cbMarshal.Checked;
            }
            else
                cbMarshal.Enabled = true;
        }

        /// <summary>
        /// A limit of 0 unlocks take-off and taxi-in, while any other value, such as 50, locks
        /// both. The cbTaxiIn.Enabled test only skips repeated toggles. Re-enabling does not apply
        /// the data-source rule that Load uses for cbTakeOff.
        /// </summary>
        private void nudAltAgl_ValueChanged(object sender, EventArgs e)
        {
            profile.AglLimit = Convert.ToDouble(nudAltAgl.Value);
            if (profile.AglLimit == 0.0)
            {
                if (!cbTaxiIn.Enabled)
                {
                    cbTakeOff.Enabled = true;
                    cbTaxiIn.Enabled = true;
                }
            }
            else if (cbTaxiIn.Enabled)
            {
                cbTakeOff.Enabled = false;
                cbTaxiIn.Enabled = false;
            }
        }

        private void cbStaggered_Click(object sender, EventArgs e)
        {
            Definitions.Instance.SpreadOutCreates = cbStaggered.Checked;
        }

        /// <summary>
        /// Applies the same rule to the pushback tug that cbTaxiIn_Click applies to the marshaller.
        /// </summary>
        private void cbTaxiOut_Click(object sender, EventArgs e)
        {
            profile.LiveTaxiOut = cbTaxiOut.Checked;
            if (!profile.LiveTaxiOut)
            {
                cbShowVehicles.Checked = false;
                cbShowVehicles.Enabled = false;
                profile.ShowPushbackTug = cbShowVehicles.Checked;
            }
            else
                cbShowVehicles.Enabled = true;
        }

        private void cbGaAndMil_Click(object sender, EventArgs e)
        {
            profile.AllowLiveGa = cbGaAndMil.Checked;
        }

        private void cbShowVehicles_Click(object sender, EventArgs e)
        {
            profile.ShowPushbackTug = cbShowVehicles.Checked;
        }

        private void cbEngExhaust_Click(object sender, EventArgs e)
        {
            profile.ShowEngineExhaust = cbEngExhaust.Checked;
        }

        private void cbMarshal_Click(object sender, EventArgs e)
        {
            profile.ShowMarshaller = cbMarshal.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer defaults are 30 % in steps of 5, 1500 ft and 200 ft in steps of 50, and a
        /// maximum of 10000 ft. Load replaces these values with the profile's values.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LiveModeSettings));
            label12 = new Label();
            nudAiPercentage = new NumericUpDown();
            nudAIThresholdAlt = new NumericUpDown();
            label10 = new Label();
            cbTakeOff = new CheckBox();
            cbTaxiIn = new CheckBox();
            nudAltAgl = new NumericUpDown();
            label2 = new Label();
            cbShowAiTraffic = new CheckBox();
            label3 = new Label();
            buttonCancel = new Button();
            groupBox1 = new GroupBox();
            cbStaggered = new CheckBox();
            cbTaxiOut = new CheckBox();
            cbGaAndMil = new CheckBox();
            cbShowVehicles = new CheckBox();
            cbMarshal = new CheckBox();
            cbEngExhaust = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)nudAiPercentage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudAIThresholdAlt).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudAltAgl).BeginInit();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.ImeMode = ImeMode.NoControl;
            label12.Location = new System.Drawing.Point(343, 27);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(13, 13);
            label12.TabIndex = 74;
            label12.Text = "ft";
            // 
            // nudAiPercentage
            // 
            nudAiPercentage.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            nudAiPercentage.Location = new System.Drawing.Point(71, 25);
            nudAiPercentage.Name = "nudAiPercentage";
            nudAiPercentage.Size = new System.Drawing.Size(39, 20);
            nudAiPercentage.TabIndex = 69;
            nudAiPercentage.Value = new decimal(new int[] { 30, 0, 0, 0 });
            nudAiPercentage.ValueChanged += nudAiPercentage_ValueChanged;
            // 
            // nudAIThresholdAlt
            // 
            nudAIThresholdAlt.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            nudAIThresholdAlt.Location = new System.Drawing.Point(284, 25);
            nudAIThresholdAlt.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudAIThresholdAlt.Name = "nudAIThresholdAlt";
            nudAIThresholdAlt.Size = new System.Drawing.Size(53, 20);
            nudAIThresholdAlt.TabIndex = 72;
            nudAIThresholdAlt.Value = new decimal(new int[] { 1500, 0, 0, 0 });
            nudAIThresholdAlt.ValueChanged += nudAIThresholdAlt_ValueChanged;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.ImeMode = ImeMode.NoControl;
            label10.Location = new System.Drawing.Point(116, 27);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(162, 13);
            label10.TabIndex = 71;
            label10.Text = "% of airliner AI traffic when below";
            // 
            // cbTakeOff
            // 
            cbTakeOff.AutoSize = true;
            cbTakeOff.ImeMode = ImeMode.NoControl;
            cbTakeOff.Location = new System.Drawing.Point(224, 39);
            cbTakeOff.Name = "cbTakeOff";
            cbTakeOff.Size = new System.Drawing.Size(104, 17);
            cbTakeOff.TabIndex = 75;
            cbTakeOff.Text = "Include Take off";
            cbTakeOff.UseVisualStyleBackColor = true;
            cbTakeOff.Click += cbTakeOff_Click;
            // 
            // cbTaxiIn
            // 
            cbTaxiIn.AutoSize = true;
            cbTaxiIn.ImeMode = ImeMode.NoControl;
            cbTaxiIn.Location = new System.Drawing.Point(16, 80);
            cbTaxiIn.Name = "cbTaxiIn";
            cbTaxiIn.Size = new System.Drawing.Size(132, 17);
            cbTaxiIn.TabIndex = 73;
            cbTaxiIn.Text = "Include custom Taxi in";
            cbTaxiIn.UseVisualStyleBackColor = true;
            cbTaxiIn.Click += cbTaxiIn_Click;
            // 
            // nudAltAgl
            // 
            nudAltAgl.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            nudAltAgl.Location = new System.Drawing.Point(123, 7);
            nudAltAgl.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudAltAgl.Name = "nudAltAgl";
            nudAltAgl.Size = new System.Drawing.Size(53, 20);
            nudAltAgl.TabIndex = 66;
            nudAltAgl.Value = new decimal(new int[] { 200, 0, 0, 0 });
            nudAltAgl.ValueChanged += nudAltAgl_ValueChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.ImeMode = ImeMode.NoControl;
            label2.Location = new System.Drawing.Point(12, 9);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(104, 13);
            label2.TabIndex = 67;
            label2.Text = "Delete aircraft below";
            // 
            // cbShowAiTraffic
            // 
            cbShowAiTraffic.AutoSize = true;
            cbShowAiTraffic.ImeMode = ImeMode.NoControl;
            cbShowAiTraffic.Location = new System.Drawing.Point(12, 26);
            cbShowAiTraffic.Name = "cbShowAiTraffic";
            cbShowAiTraffic.Size = new System.Drawing.Size(53, 17);
            cbShowAiTraffic.TabIndex = 70;
            cbShowAiTraffic.Text = "Show";
            cbShowAiTraffic.UseVisualStyleBackColor = true;
            cbShowAiTraffic.CheckedChanged += cbShowAiTraffic_CheckedChanged;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.ImeMode = ImeMode.NoControl;
            label3.Location = new System.Drawing.Point(182, 9);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(13, 13);
            label3.TabIndex = 68;
            label3.Text = "ft";
            // 
            // buttonCancel
            // 
            buttonCancel.Location = new System.Drawing.Point(123, 231);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(145, 31);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "Close";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label10);
            groupBox1.Controls.Add(cbShowAiTraffic);
            groupBox1.Controls.Add(nudAIThresholdAlt);
            groupBox1.Controls.Add(label12);
            groupBox1.Controls.Add(nudAiPercentage);
            groupBox1.Location = new System.Drawing.Point(4, 164);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(364, 61);
            groupBox1.TabIndex = 77;
            groupBox1.TabStop = false;
            groupBox1.Text = "Prepar3D V3/V4/V5 only";
            // 
            // cbStaggered
            // 
            cbStaggered.AutoSize = true;
            cbStaggered.Location = new System.Drawing.Point(224, 62);
            cbStaggered.Name = "cbStaggered";
            cbStaggered.Size = new System.Drawing.Size(113, 17);
            cbStaggered.TabIndex = 78;
            cbStaggered.Text = "Staggered creates";
            cbStaggered.UseVisualStyleBackColor = true;
            cbStaggered.Click += cbStaggered_Click;
            // 
            // cbTaxiOut
            // 
            cbTaxiOut.AutoSize = true;
            cbTaxiOut.ImeMode = ImeMode.NoControl;
            cbTaxiOut.Location = new System.Drawing.Point(16, 39);
            cbTaxiOut.Name = "cbTaxiOut";
            cbTaxiOut.Size = new System.Drawing.Size(139, 17);
            cbTaxiOut.TabIndex = 79;
            cbTaxiOut.Text = "Include custom Taxi out";
            cbTaxiOut.UseVisualStyleBackColor = true;
            cbTaxiOut.Click += cbTaxiOut_Click;
            // 
            // cbGaAndMil
            // 
            cbGaAndMil.AutoSize = true;
            cbGaAndMil.ImeMode = ImeMode.NoControl;
            cbGaAndMil.Location = new System.Drawing.Point(16, 141);
            cbGaAndMil.Name = "cbGaAndMil";
            cbGaAndMil.Size = new System.Drawing.Size(234, 17);
            cbGaAndMil.TabIndex = 80;
            cbGaAndMil.Text = "Match with LLTX GA and military models too";
            cbGaAndMil.UseVisualStyleBackColor = true;
            cbGaAndMil.Click += cbGaAndMil_Click;
            // 
            // cbShowVehicles
            // 
            cbShowVehicles.AutoSize = true;
            cbShowVehicles.ImeMode = ImeMode.NoControl;
            cbShowVehicles.Location = new System.Drawing.Point(33, 58);
            cbShowVehicles.Name = "cbShowVehicles";
            cbShowVehicles.Size = new System.Drawing.Size(128, 17);
            cbShowVehicles.TabIndex = 81;
            cbShowVehicles.Text = "Display pushback tug";
            cbShowVehicles.UseVisualStyleBackColor = true;
            cbShowVehicles.Click += cbShowVehicles_Click;
            // 
            // cbMarshal
            // 
            cbMarshal.AutoSize = true;
            cbMarshal.ImeMode = ImeMode.NoControl;
            cbMarshal.Location = new System.Drawing.Point(33, 100);
            cbMarshal.Name = "cbMarshal";
            cbMarshal.Size = new System.Drawing.Size(110, 17);
            cbMarshal.TabIndex = 82;
            cbMarshal.Text = "Display marshaller";
            cbMarshal.UseVisualStyleBackColor = true;
            cbMarshal.Click += cbMarshal_Click;
            // 
            // cbEngExhaust
            // 
            cbEngExhaust.AutoSize = true;
            cbEngExhaust.ImeMode = ImeMode.NoControl;
            cbEngExhaust.Location = new System.Drawing.Point(224, 98);
            cbEngExhaust.Name = "cbEngExhaust";
            cbEngExhaust.Size = new System.Drawing.Size(150, 17);
            cbEngExhaust.TabIndex = 83;
            cbEngExhaust.Text = "Add engine exhaust effect";
            cbEngExhaust.UseVisualStyleBackColor = true;
            cbEngExhaust.Click += cbEngExhaust_Click;
            // 
            // LiveModeSettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(372, 274);
            Controls.Add(cbEngExhaust);
            Controls.Add(cbMarshal);
            Controls.Add(cbShowVehicles);
            Controls.Add(cbGaAndMil);
            Controls.Add(cbTaxiOut);
            Controls.Add(cbStaggered);
            Controls.Add(groupBox1);
            Controls.Add(buttonCancel);
            Controls.Add(label2);
            Controls.Add(label3);
            Controls.Add(cbTakeOff);
            Controls.Add(nudAltAgl);
            Controls.Add(cbTaxiIn);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "LiveModeSettings";
            Text = "Live Mode Settings";
            ((System.ComponentModel.ISupportInitialize)nudAiPercentage).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudAIThresholdAlt).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudAltAgl).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
