namespace BellaRia.Helpers
{
    partial class ParkingSourceChoice
    {
        private System.ComponentModel.IContainer components = null;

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
            this.rbGateCodes = new System.Windows.Forms.RadioButton();
            this.rbTraffic = new System.Windows.Forms.RadioButton();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbAirliners = new System.Windows.Forms.CheckBox();
            this.cbMilitary = new System.Windows.Forms.CheckBox();
            this.cbHelicopters = new System.Windows.Forms.CheckBox();
            this.cbGA = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.nudParked = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudParked)).BeginInit();
            this.SuspendLayout();
            // 
            // rbGateCodes
            // 
            this.rbGateCodes.AutoSize = true;
            this.rbGateCodes.Location = new System.Drawing.Point(6, 19);
            this.rbGateCodes.Name = "rbGateCodes";
            this.rbGateCodes.Size = new System.Drawing.Size(144, 17);
            this.rbGateCodes.TabIndex = 0;
            this.rbGateCodes.TabStop = true;
            this.rbGateCodes.Text = "use gate codes if present";
            this.rbGateCodes.UseVisualStyleBackColor = true;
            this.rbGateCodes.Click += new System.EventHandler(this.rbGateCodes_Click);
            // 
            // rbTraffic
            // 
            this.rbTraffic.AutoSize = true;
            this.rbTraffic.Location = new System.Drawing.Point(6, 42);
            this.rbTraffic.Name = "rbTraffic";
            this.rbTraffic.Size = new System.Drawing.Size(107, 17);
            this.rbTraffic.TabIndex = 1;
            this.rbTraffic.TabStop = true;
            this.rbTraffic.Text = "use current traffic";
            this.rbTraffic.UseVisualStyleBackColor = true;
            this.rbTraffic.Click += new System.EventHandler(this.rbGateCodes_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(54, 167);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 31);
            this.button1.TabIndex = 2;
            this.button1.Text = "Close";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbGateCodes);
            this.groupBox1.Controls.Add(this.rbTraffic);
            this.groupBox1.Location = new System.Drawing.Point(12, 58);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(161, 69);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Data source";
            // 
            // cbAirliners
            // 
            this.cbAirliners.AutoSize = true;
            this.cbAirliners.Location = new System.Drawing.Point(18, 12);
            this.cbAirliners.Name = "cbAirliners";
            this.cbAirliners.Size = new System.Drawing.Size(62, 17);
            this.cbAirliners.TabIndex = 4;
            this.cbAirliners.Text = "Airliners";
            this.cbAirliners.UseVisualStyleBackColor = true;
            this.cbAirliners.Click += new System.EventHandler(this.cbAirliners_Click);
            // 
            // cbMilitary
            // 
            this.cbMilitary.AutoSize = true;
            this.cbMilitary.Location = new System.Drawing.Point(18, 35);
            this.cbMilitary.Name = "cbMilitary";
            this.cbMilitary.Size = new System.Drawing.Size(58, 17);
            this.cbMilitary.TabIndex = 5;
            this.cbMilitary.Text = "Military";
            this.cbMilitary.UseVisualStyleBackColor = true;
            this.cbMilitary.Click += new System.EventHandler(this.cbMilitary_Click);
            // 
            // cbHelicopters
            // 
            this.cbHelicopters.AutoSize = true;
            this.cbHelicopters.Location = new System.Drawing.Point(100, 12);
            this.cbHelicopters.Name = "cbHelicopters";
            this.cbHelicopters.Size = new System.Drawing.Size(79, 17);
            this.cbHelicopters.TabIndex = 6;
            this.cbHelicopters.Text = "Helicopters";
            this.cbHelicopters.UseVisualStyleBackColor = true;
            this.cbHelicopters.Click += new System.EventHandler(this.cbHelicopters_Click);
            // 
            // cbGA
            // 
            this.cbGA.AutoSize = true;
            this.cbGA.Location = new System.Drawing.Point(100, 35);
            this.cbGA.Name = "cbGA";
            this.cbGA.Size = new System.Drawing.Size(41, 17);
            this.cbGA.TabIndex = 7;
            this.cbGA.Text = "GA";
            this.cbGA.UseVisualStyleBackColor = true;
            this.cbGA.Click += new System.EventHandler(this.cbGA_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(150, 139);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(23, 13);
            this.label4.TabIndex = 69;
            this.label4.Text = "min";
            // 
            // nudParked
            // 
            this.nudParked.Location = new System.Drawing.Point(100, 137);
            this.nudParked.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.nudParked.Name = "nudParked";
            this.nudParked.Size = new System.Drawing.Size(45, 20);
            this.nudParked.TabIndex = 67;
            this.nudParked.ValueChanged += new System.EventHandler(this.nudParked_ValueChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label11.Location = new System.Drawing.Point(7, 139);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(87, 13);
            this.label11.TabIndex = 68;
            this.label11.Text = "Parking duration:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ParkingSourceChoice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(187, 212);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbGA);
            this.Controls.Add(this.nudParked);
            this.Controls.Add(this.cbHelicopters);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.cbMilitary);
            this.Controls.Add(this.cbAirliners);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ParkingSourceChoice";
            this.Text = "Static aircraft";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudParked)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rbGateCodes;
        private System.Windows.Forms.RadioButton rbTraffic;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbAirliners;
        private System.Windows.Forms.CheckBox cbMilitary;
        private System.Windows.Forms.CheckBox cbHelicopters;
        private System.Windows.Forms.CheckBox cbGA;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown nudParked;
        private System.Windows.Forms.Label label11;
    }
}
