namespace BellaRia.Helpers
{
    partial class SimAISettings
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbStraight = new System.Windows.Forms.RadioButton();
            this.rbComplex = new System.Windows.Forms.RadioButton();
            this.rbRouteFinder = new System.Windows.Forms.RadioButton();
            this.cbLongNames = new System.Windows.Forms.CheckBox();
            this.cbStaggered = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbNetworked = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbRemotePath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbLocalPath = new System.Windows.Forms.TextBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbStraight);
            this.groupBox1.Controls.Add(this.rbComplex);
            this.groupBox1.Controls.Add(this.rbRouteFinder);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(260, 94);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Flight plan route";
            // 
            // rbStraight
            // 
            this.rbStraight.AutoSize = true;
            this.rbStraight.Location = new System.Drawing.Point(17, 19);
            this.rbStraight.Name = "rbStraight";
            this.rbStraight.Size = new System.Drawing.Size(181, 17);
            this.rbStraight.TabIndex = 0;
            this.rbStraight.Text = "Straight (via the aircraft position)";
            this.rbStraight.Click += new System.EventHandler(this.rbRoute_Click);
            // 
            // rbComplex
            // 
            this.rbComplex.AutoSize = true;
            this.rbComplex.Location = new System.Drawing.Point(17, 42);
            this.rbComplex.Name = "rbComplex";
            this.rbComplex.Size = new System.Drawing.Size(123, 17);
            this.rbComplex.TabIndex = 1;
            this.rbComplex.Text = "Follow the airways";
            this.rbComplex.Click += new System.EventHandler(this.rbRoute_Click);
            // 
            // rbRouteFinder
            // 
            this.rbRouteFinder.AutoSize = true;
            this.rbRouteFinder.Location = new System.Drawing.Point(17, 65);
            this.rbRouteFinder.Name = "rbRouteFinder";
            this.rbRouteFinder.Size = new System.Drawing.Size(196, 17);
            this.rbRouteFinder.TabIndex = 2;
            this.rbRouteFinder.Text = "Route finder (shortest airway route)";
            this.rbRouteFinder.Click += new System.EventHandler(this.rbRoute_Click);
            // 
            // cbLongNames
            // 
            this.cbLongNames.AutoSize = true;
            this.cbLongNames.Location = new System.Drawing.Point(29, 112);
            this.cbLongNames.Name = "cbLongNames";
            this.cbLongNames.Size = new System.Drawing.Size(170, 17);
            this.cbLongNames.TabIndex = 1;
            this.cbLongNames.Text = "Long airline names for the ATC";
            this.cbLongNames.Click += new System.EventHandler(this.cbLongNames_Click);
            // 
            // cbStaggered
            // 
            this.cbStaggered.AutoSize = true;
            this.cbStaggered.Location = new System.Drawing.Point(29, 135);
            this.cbStaggered.Name = "cbStaggered";
            this.cbStaggered.Size = new System.Drawing.Size(111, 17);
            this.cbStaggered.TabIndex = 2;
            this.cbStaggered.Text = "Staggered creates";
            this.cbStaggered.Click += new System.EventHandler(this.cbStaggered_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbNetworked);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.tbRemotePath);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.tbLocalPath);
            this.groupBox2.Location = new System.Drawing.Point(12, 158);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(260, 130);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Flight plan files";
            // 
            // cbNetworked
            // 
            this.cbNetworked.AutoSize = true;
            this.cbNetworked.Location = new System.Drawing.Point(17, 19);
            this.cbNetworked.Name = "cbNetworked";
            this.cbNetworked.Size = new System.Drawing.Size(190, 17);
            this.cbNetworked.TabIndex = 0;
            this.cbNetworked.Text = "Simulator runs on another computer";
            this.cbNetworked.Click += new System.EventHandler(this.cbNetworked_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(169, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Folder as the simulator computer sees it";
            // 
            // tbRemotePath
            // 
            this.tbRemotePath.Location = new System.Drawing.Point(17, 58);
            this.tbRemotePath.Name = "tbRemotePath";
            this.tbRemotePath.Size = new System.Drawing.Size(228, 20);
            this.tbRemotePath.TabIndex = 2;
            this.tbRemotePath.TextChanged += new System.EventHandler(this.tbRemotePath_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 84);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(148, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "The same folder as seen here";
            // 
            // tbLocalPath
            // 
            this.tbLocalPath.Location = new System.Drawing.Point(17, 100);
            this.tbLocalPath.Name = "tbLocalPath";
            this.tbLocalPath.Size = new System.Drawing.Size(228, 20);
            this.tbLocalPath.TabIndex = 4;
            this.tbLocalPath.TextChanged += new System.EventHandler(this.tbLocalPath_TextChanged);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(12, 298);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(260, 31);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // SimAISettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 341);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbLongNames);
            this.Controls.Add(this.cbStaggered);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimAISettings";
            this.ShowInTaskbar = false;
            this.Text = "SimAI settings";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbStraight;
        private System.Windows.Forms.RadioButton rbComplex;
        private System.Windows.Forms.RadioButton rbRouteFinder;
        private System.Windows.Forms.CheckBox cbLongNames;
        private System.Windows.Forms.CheckBox cbStaggered;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cbNetworked;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbRemotePath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbLocalPath;
        private System.Windows.Forms.Button buttonClose;
    }
}
