/*
 * Lets the user edit the hybrid-mode settings held in Definitions.Instance. The Load handler
 * copies the stored values into the controls, and each control's handler writes its change
 * straight back. There is no save step, so Close only dismisses the form. Radio pairs for taxi-in,
 * takeoff and the departure switch criterion map either to SIMAI_OPMODE values or to a boolean.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BellaRia.Helpers
{
    public class HybridModeSettings : Form
    {
        readonly Definitions profile = Definitions.Instance;
        private System.ComponentModel.IContainer components = null;
        private Button buttonCancel;
        private GroupBox groupBox2;
        private RadioButton rbLltxTaxiIn;
        private RadioButton rbSimnativeTaxi;
        private Label label2;
        private Label label1;
        private NumericUpDown nudAppDist;
        private GroupBox groupBox1;
        private RadioButton rbToCustom;
        private RadioButton rbToNative;
        private CheckBox cbStaggered;
        private Panel panel1;
        private Label label5;
        private Label label4;
        private Label label3;
        private NumericUpDown nudDepDist;
        private NumericUpDown nudDepAgl;
        private RadioButton rbDepDist;
        private RadioButton rbAltAGL;
        private CheckBox cbShowVehicles;
        private CheckBox cbMarshal;
        private CheckBox cbEngExhaust;

        public HybridModeSettings()
        {
            InitializeComponent();
            Load += new EventHandler(ModeSettings_Load);
        }

        /// <summary>
        /// Runs on Load rather than in the constructor. Setting Checked on radio buttons raises no
        /// Click, so no setting is written by those lines. Each NumericUpDown assignment does raise
        /// ValueChanged and writes the same value back. Stored thresholds must fall inside the
        /// control ranges (approach 5–90 nm, departure 100–5000 ft or 5–15 nm), or the assignment
        /// throws.
        /// </summary>
        private void ModeSettings_Load(object sender, EventArgs e)
        {
            // A taxi-in mode other than NATIVE or LLTX leaves both buttons unchecked.
            rbSimnativeTaxi.Checked = profile.SimAiTaxiIn == SIMAI_OPMODE.NATIVE;
            rbLltxTaxiIn.Checked = profile.SimAiTaxiIn == SIMAI_OPMODE.LLTX;
            rbToNative.Checked = profile.SimAiTakeOff == SIMAI_OPMODE.NATIVE;
            rbToCustom.Checked = profile.SimAiTakeOff == SIMAI_OPMODE.LLTX;
            cbStaggered.Checked = profile.SpreadOutCreates;
            rbAltAGL.Checked = !profile.HybridDepartureSwitchByDist;
            rbDepDist.Checked = profile.HybridDepartureSwitchByDist;
            nudAppDist.Value = Convert.ToDecimal(profile.HybridApproachThreshold);
            nudDepAgl.Value = Convert.ToDecimal(profile.HybridDepartureThresholdAlt);
            nudDepDist.Value = Convert.ToDecimal(profile.HybridDepartureThresholdDist);
            cbShowVehicles.Checked = profile.ShowPushbackTug;
            cbEngExhaust.Checked = profile.ShowEngineExhaust;
            cbMarshal.Checked = profile.ShowMarshaller;


        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Shared by both taxi-in buttons. Whichever button ends up checked decides the stored
        /// mode, and if neither is checked the setting is left unchanged.
        /// </summary>
        private void rbSimTaxi_Click(object sender, EventArgs e)
        {
            if (rbLltxTaxiIn.Checked) { profile.SimAiTaxiIn = SIMAI_OPMODE.LLTX; }
            if (rbSimnativeTaxi.Checked) { profile.SimAiTaxiIn = SIMAI_OPMODE.NATIVE; }
        }

        /// <summary>
        /// Shared by both takeoff buttons, using the same rule as the taxi-in pair.
        /// </summary>
        private void rbToNative_Click(object sender, EventArgs e)
        {
            if (rbToCustom.Checked) { profile.SimAiTakeOff = SIMAI_OPMODE.LLTX; }
            if (rbToNative.Checked) { profile.SimAiTakeOff = SIMAI_OPMODE.NATIVE; }
        }

        private void cbStaggered_Click(object sender, EventArgs e)
        {
            profile.SpreadOutCreates = cbStaggered.Checked;
        }

        /// <summary>
        /// Reads rbDepDist rather than its own button. Because the two buttons are mutually
        /// exclusive in panel1, clicking "at AGL" unchecks rbDepDist and stores false.
        /// </summary>
        private void rbAltAGL_Click(object sender, EventArgs e)
        {
            profile.HybridDepartureSwitchByDist = rbDepDist.Checked;
        }

        private void nudDepAgl_ValueChanged(object sender, EventArgs e)
        {
            profile.HybridDepartureThresholdAlt = Convert.ToDouble(nudDepAgl.Value);
        }

        private void nudDepDist_ValueChanged(object sender, EventArgs e)
        {
            profile.HybridDepartureThresholdDist = Convert.ToDouble(nudDepDist.Value);
        }

        private void rbDepDist_Click(object sender, EventArgs e)
        {
            profile.HybridDepartureSwitchByDist = rbDepDist.Checked;
        }

        private void nudAppDist_ValueChanged(object sender, EventArgs e)
        {
            profile.HybridApproachThreshold = Convert.ToDouble(nudAppDist.Value);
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panel1 is added to the form rather than to groupBox1. Its AGL/distance pair therefore
        /// forms its own exclusive radio group, separate from the takeoff pair, even though the
        /// panel lies within groupBox1's area.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HybridModeSettings));
            this.buttonCancel = new Button();
            this.groupBox2 = new GroupBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.nudAppDist = new NumericUpDown();
            this.rbLltxTaxiIn = new RadioButton();
            this.rbSimnativeTaxi = new RadioButton();
            this.groupBox1 = new GroupBox();
            this.cbShowVehicles = new CheckBox();
            this.rbToCustom = new RadioButton();
            this.rbToNative = new RadioButton();
            this.panel1 = new Panel();
            this.label5 = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.nudDepDist = new NumericUpDown();
            this.nudDepAgl = new NumericUpDown();
            this.rbDepDist = new RadioButton();
            this.rbAltAGL = new RadioButton();
            this.cbStaggered = new CheckBox();
            this.cbMarshal = new CheckBox();
            this.cbEngExhaust = new CheckBox();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAppDist)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDepDist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDepAgl)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(12, 358);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(161, 31);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Close";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbMarshal);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.nudAppDist);
            this.groupBox2.Controls.Add(this.rbLltxTaxiIn);
            this.groupBox2.Controls.Add(this.rbSimnativeTaxi);
            this.groupBox2.Location = new Point(12, 182);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(161, 124);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Approach switch - Taxi in";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(134, 23);
            this.label2.Name = "label2";
            this.label2.Size = new Size(21, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "nm";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(2, 23);
            this.label1.Name = "label1";
            this.label1.Size = new Size(68, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "switch at dist";
            // 
            // nudAppDist
            // 
            this.nudAppDist.Location = new Point(78, 21);
            this.nudAppDist.Maximum = new decimal(new int[] { 90, 0, 0, 0 });
            this.nudAppDist.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudAppDist.Name = "nudAppDist";
            this.nudAppDist.Size = new Size(50, 20);
            this.nudAppDist.TabIndex = 4;
            this.nudAppDist.Value = new decimal(new int[] { 30, 0, 0, 0 });
            this.nudAppDist.ValueChanged += new EventHandler(this.nudAppDist_ValueChanged);
            // 
            // rbLltxTaxiIn
            // 
            this.rbLltxTaxiIn.AutoSize = true;
            this.rbLltxTaxiIn.Location = new Point(17, 78);
            this.rbLltxTaxiIn.Name = "rbLltxTaxiIn";
            this.rbLltxTaxiIn.Size = new Size(107, 17);
            this.rbLltxTaxiIn.TabIndex = 1;
            this.rbLltxTaxiIn.TabStop = true;
            this.rbLltxTaxiIn.Text = "LLTX custom taxi";
            this.rbLltxTaxiIn.UseVisualStyleBackColor = true;
            this.rbLltxTaxiIn.Click += new EventHandler(this.rbSimTaxi_Click);
            // 
            // rbSimnativeTaxi
            // 
            this.rbSimnativeTaxi.AutoSize = true;
            this.rbSimnativeTaxi.Location = new Point(17, 55);
            this.rbSimnativeTaxi.Name = "rbSimnativeTaxi";
            this.rbSimnativeTaxi.Size = new Size(119, 17);
            this.rbSimnativeTaxi.TabIndex = 0;
            this.rbSimnativeTaxi.TabStop = true;
            this.rbSimnativeTaxi.Text = "Simulator native taxi";
            this.rbSimnativeTaxi.UseVisualStyleBackColor = true;
            this.rbSimnativeTaxi.Click += new EventHandler(this.rbSimTaxi_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbShowVehicles);
            this.groupBox1.Controls.Add(this.rbToCustom);
            this.groupBox1.Controls.Add(this.rbToNative);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(161, 164);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Takeoff - Enroute switch";
            // 
            // cbShowVehicles
            // 
            this.cbShowVehicles.AutoSize = true;
            this.cbShowVehicles.ImeMode = ImeMode.NoControl;
            this.cbShowVehicles.Location = new Point(17, 65);
            this.cbShowVehicles.Name = "cbShowVehicles";
            this.cbShowVehicles.Size = new Size(128, 17);
            this.cbShowVehicles.TabIndex = 82;
            this.cbShowVehicles.Text = "Display pushback tug";
            this.cbShowVehicles.UseVisualStyleBackColor = true;
            this.cbShowVehicles.Click += new EventHandler(this.cbShowVehicles_Click);
            // 
            // rbToCustom
            // 
            this.rbToCustom.AutoSize = true;
            this.rbToCustom.Location = new Point(17, 39);
            this.rbToCustom.Name = "rbToCustom";
            this.rbToCustom.Size = new Size(105, 17);
            this.rbToCustom.TabIndex = 1;
            this.rbToCustom.TabStop = true;
            this.rbToCustom.Text = "LLTX custom t/o";
            this.rbToCustom.UseVisualStyleBackColor = true;
            this.rbToCustom.Click += new EventHandler(this.rbToNative_Click);
            // 
            // rbToNative
            // 
            this.rbToNative.AutoSize = true;
            this.rbToNative.Location = new Point(17, 16);
            this.rbToNative.Name = "rbToNative";
            this.rbToNative.Size = new Size(117, 17);
            this.rbToNative.TabIndex = 0;
            this.rbToNative.TabStop = true;
            this.rbToNative.Text = "Simulator native t/o";
            this.rbToNative.UseVisualStyleBackColor = true;
            this.rbToNative.Click += new EventHandler(this.rbToNative_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.nudDepDist);
            this.panel1.Controls.Add(this.nudDepAgl);
            this.panel1.Controls.Add(this.rbDepDist);
            this.panel1.Controls.Add(this.rbAltAGL);
            this.panel1.Location = new Point(12, 101);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(161, 69);
            this.panel1.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(7, -4);
            this.label5.Name = "label5";
            this.label5.Size = new Size(37, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "switch";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(143, 14);
            this.label4.Name = "label4";
            this.label4.Size = new Size(13, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "ft";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(130, 40);
            this.label3.Name = "label3";
            this.label3.Size = new Size(21, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "nm";
            // 
            // nudDepDist
            // 
            this.nudDepDist.Location = new Point(74, 38);
            this.nudDepDist.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
            this.nudDepDist.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudDepDist.Name = "nudDepDist";
            this.nudDepDist.Size = new Size(50, 20);
            this.nudDepDist.TabIndex = 3;
            this.nudDepDist.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudDepDist.ValueChanged += new EventHandler(this.nudDepDist_ValueChanged);
            // 
            // nudDepAgl
            // 
            this.nudDepAgl.Location = new Point(74, 12);
            this.nudDepAgl.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            this.nudDepAgl.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudDepAgl.Name = "nudDepAgl";
            this.nudDepAgl.Size = new Size(66, 20);
            this.nudDepAgl.TabIndex = 2;
            this.nudDepAgl.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudDepAgl.ValueChanged += new EventHandler(this.nudDepAgl_ValueChanged);
            // 
            // rbDepDist
            // 
            this.rbDepDist.AutoSize = true;
            this.rbDepDist.Location = new Point(17, 38);
            this.rbDepDist.Name = "rbDepDist";
            this.rbDepDist.Size = new Size(53, 17);
            this.rbDepDist.TabIndex = 1;
            this.rbDepDist.TabStop = true;
            this.rbDepDist.Text = "at dist";
            this.rbDepDist.UseVisualStyleBackColor = true;
            this.rbDepDist.Click += new EventHandler(this.rbDepDist_Click);
            // 
            // rbAltAGL
            // 
            this.rbAltAGL.AutoSize = true;
            this.rbAltAGL.Location = new Point(17, 12);
            this.rbAltAGL.Name = "rbAltAGL";
            this.rbAltAGL.Size = new Size(58, 17);
            this.rbAltAGL.TabIndex = 0;
            this.rbAltAGL.TabStop = true;
            this.rbAltAGL.Text = "at AGL";
            this.rbAltAGL.UseVisualStyleBackColor = true;
            this.rbAltAGL.Click += new EventHandler(this.rbAltAGL_Click);
            // 
            // cbStaggered
            // 
            this.cbStaggered.AutoSize = true;
            this.cbStaggered.Location = new Point(12, 335);
            this.cbStaggered.Name = "cbStaggered";
            this.cbStaggered.Size = new Size(113, 17);
            this.cbStaggered.TabIndex = 10;
            this.cbStaggered.Text = "Staggered creates";
            this.cbStaggered.UseVisualStyleBackColor = true;
            this.cbStaggered.Click += new EventHandler(this.cbStaggered_Click);
            // 
            // cbMarshal
            // 
            this.cbMarshal.AutoSize = true;
            this.cbMarshal.ImeMode = ImeMode.NoControl;
            this.cbMarshal.Location = new Point(35, 101);
            this.cbMarshal.Name = "cbMarshal";
            this.cbMarshal.Size = new Size(110, 17);
            this.cbMarshal.TabIndex = 83;
            this.cbMarshal.Text = "Display marshaller";
            this.cbMarshal.UseVisualStyleBackColor = true;
            this.cbMarshal.Click += new EventHandler(this.cbMarshal_Click);
            // 
            // cbEngExhaust
            // 
            this.cbEngExhaust.AutoSize = true;
            this.cbEngExhaust.ImeMode = ImeMode.NoControl;
            this.cbEngExhaust.Location = new Point(13, 312);
            this.cbEngExhaust.Name = "cbEngExhaust";
            this.cbEngExhaust.Size = new Size(150, 17);
            this.cbEngExhaust.TabIndex = 84;
            this.cbEngExhaust.Text = "Add engine exhaust effect";
            this.cbEngExhaust.UseVisualStyleBackColor = true;
            this.cbEngExhaust.Click += new EventHandler(this.cbEngExhaust_Click);
            // 
            // HybridModeSettings
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(187, 396);
            this.Controls.Add(this.cbEngExhaust);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.cbStaggered);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HybridModeSettings";
            this.Text = "Hybrid mode Settings";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAppDist)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDepDist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDepAgl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
