namespace BellaRia.KML
{
    partial class GoogleEarthStarter
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbGeSeparate = new System.Windows.Forms.CheckBox();
            this.tbRemotePath = new System.Windows.Forms.TextBox();
            this.label40 = new System.Windows.Forms.Label();
            this.tbKMLPath = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.bChangeKml = new System.Windows.Forms.Button();
            this.cbGEshowUser = new System.Windows.Forms.CheckBox();
            this.label35 = new System.Windows.Forms.Label();
            this.nudKmlSeconds = new System.Windows.Forms.NumericUpDown();
            this.bStart = new System.Windows.Forms.Button();
            this.bStop = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.cbAutoStart = new System.Windows.Forms.CheckBox();
            this.rbAllRoutes = new System.Windows.Forms.RadioButton();
            this.rbSelectedRoute = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbRouteExtrude = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rb30Min = new System.Windows.Forms.RadioButton();
            this.rb10Min = new System.Windows.Forms.RadioButton();
            this.rb5Min = new System.Windows.Forms.RadioButton();
            this.rbNoRoutes = new System.Windows.Forms.RadioButton();
            this.bExportTaxi = new System.Windows.Forms.Button();
            this.cbFollowUser = new System.Windows.Forms.CheckBox();
            this.nudFollowAlt = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbUserRoute = new System.Windows.Forms.CheckBox();
            this.bClearUserRoute = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudKmlSeconds)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFollowAlt)).BeginInit();
            this.SuspendLayout();
            // 
            // cbGeSeparate
            // 
            this.cbGeSeparate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbGeSeparate.Location = new System.Drawing.Point(32, 172);
            this.cbGeSeparate.Margin = new System.Windows.Forms.Padding(2);
            this.cbGeSeparate.Name = "cbGeSeparate";
            this.cbGeSeparate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbGeSeparate.Size = new System.Drawing.Size(231, 17);
            this.cbGeSeparate.TabIndex = 27;
            this.cbGeSeparate.Text = "Google Earth is run on a separate computer";
            this.cbGeSeparate.UseVisualStyleBackColor = true;
            this.cbGeSeparate.CheckedChanged += new System.EventHandler(this.cbGeSeparate_CheckedChanged);
            // 
            // tbRemotePath
            // 
            this.tbRemotePath.Location = new System.Drawing.Point(189, 192);
            this.tbRemotePath.Margin = new System.Windows.Forms.Padding(2);
            this.tbRemotePath.Name = "tbRemotePath";
            this.tbRemotePath.Size = new System.Drawing.Size(386, 20);
            this.tbRemotePath.TabIndex = 26;
            this.tbRemotePath.TextChanged += new System.EventHandler(this.tbRemotePath_TextChanged);
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label40.Location = new System.Drawing.Point(30, 195);
            this.label40.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(156, 13);
            this.label40.TabIndex = 25;
            this.label40.Text = "KML path on second computer:";
            // 
            // tbKMLPath
            // 
            this.tbKMLPath.Location = new System.Drawing.Point(146, 51);
            this.tbKMLPath.Margin = new System.Windows.Forms.Padding(2);
            this.tbKMLPath.Name = "tbKMLPath";
            this.tbKMLPath.ReadOnly = true;
            this.tbKMLPath.Size = new System.Drawing.Size(386, 20);
            this.tbKMLPath.TabIndex = 19;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label34.Location = new System.Drawing.Point(87, 54);
            this.label34.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(56, 13);
            this.label34.TabIndex = 17;
            this.label34.Text = "KML path:";
            // 
            // bChangeKml
            // 
            this.bChangeKml.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.bChangeKml.Location = new System.Drawing.Point(543, 49);
            this.bChangeKml.Margin = new System.Windows.Forms.Padding(2);
            this.bChangeKml.Name = "bChangeKml";
            this.bChangeKml.Size = new System.Drawing.Size(62, 23);
            this.bChangeKml.TabIndex = 21;
            this.bChangeKml.Text = "Change";
            this.bChangeKml.UseVisualStyleBackColor = true;
            this.bChangeKml.Click += new System.EventHandler(this.bChangeKml_Click);
            // 
            // cbGEshowUser
            // 
            this.cbGEshowUser.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbGEshowUser.Location = new System.Drawing.Point(58, 103);
            this.cbGEshowUser.Margin = new System.Windows.Forms.Padding(2);
            this.cbGEshowUser.Name = "cbGEshowUser";
            this.cbGEshowUser.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbGEshowUser.Size = new System.Drawing.Size(100, 17);
            this.cbGEshowUser.TabIndex = 22;
            this.cbGEshowUser.Text = "Show user";
            this.cbGEshowUser.UseVisualStyleBackColor = true;
            this.cbGEshowUser.CheckedChanged += new System.EventHandler(this.cbGEshowUser_CheckedChanged);
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label35.Location = new System.Drawing.Point(14, 80);
            this.label35.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(127, 13);
            this.label35.TabIndex = 18;
            this.label35.Text = "Polling interval (seconds):";
            // 
            // nudKmlSeconds
            // 
            this.nudKmlSeconds.Location = new System.Drawing.Point(146, 78);
            this.nudKmlSeconds.Margin = new System.Windows.Forms.Padding(2);
            this.nudKmlSeconds.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nudKmlSeconds.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudKmlSeconds.Name = "nudKmlSeconds";
            this.nudKmlSeconds.Size = new System.Drawing.Size(38, 20);
            this.nudKmlSeconds.TabIndex = 20;
            this.nudKmlSeconds.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudKmlSeconds.ValueChanged += new System.EventHandler(this.nudKmlSeconds_ValueChanged);
            // 
            // bStart
            // 
            this.bStart.Location = new System.Drawing.Point(42, 222);
            this.bStart.Margin = new System.Windows.Forms.Padding(2);
            this.bStart.Name = "bStart";
            this.bStart.Size = new System.Drawing.Size(116, 41);
            this.bStart.TabIndex = 28;
            this.bStart.Text = "Start GE Live View";
            this.bStart.UseVisualStyleBackColor = true;
            this.bStart.Click += new System.EventHandler(this.bStart_Click);
            // 
            // bStop
            // 
            this.bStop.Location = new System.Drawing.Point(189, 222);
            this.bStop.Margin = new System.Windows.Forms.Padding(2);
            this.bStop.Name = "bStop";
            this.bStop.Size = new System.Drawing.Size(116, 41);
            this.bStop.TabIndex = 29;
            this.bStop.Text = "Stop GE Live View";
            this.bStop.UseVisualStyleBackColor = true;
            this.bStop.Click += new System.EventHandler(this.bStop_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(512, 222);
            this.button1.Margin = new System.Windows.Forms.Padding(2);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(93, 41);
            this.button1.TabIndex = 30;
            this.button1.Text = "Close Dialog";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // cbAutoStart
            // 
            this.cbAutoStart.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbAutoStart.Location = new System.Drawing.Point(30, 13);
            this.cbAutoStart.Margin = new System.Windows.Forms.Padding(2);
            this.cbAutoStart.Name = "cbAutoStart";
            this.cbAutoStart.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbAutoStart.Size = new System.Drawing.Size(209, 27);
            this.cbAutoStart.TabIndex = 31;
            this.cbAutoStart.Text = "Start Google Earth automatically";
            this.cbAutoStart.UseVisualStyleBackColor = true;
            this.cbAutoStart.CheckedChanged += new System.EventHandler(this.cbAutoStart_CheckedChanged);
            // 
            // rbAllRoutes
            // 
            this.rbAllRoutes.AutoSize = true;
            this.rbAllRoutes.Location = new System.Drawing.Point(167, 22);
            this.rbAllRoutes.Name = "rbAllRoutes";
            this.rbAllRoutes.Size = new System.Drawing.Size(36, 17);
            this.rbAllRoutes.TabIndex = 33;
            this.rbAllRoutes.Text = "All";
            this.rbAllRoutes.UseVisualStyleBackColor = true;
            this.rbAllRoutes.Click += new System.EventHandler(this.rbSelectedRoute_Click);
            // 
            // rbSelectedRoute
            // 
            this.rbSelectedRoute.AutoSize = true;
            this.rbSelectedRoute.Location = new System.Drawing.Point(90, 22);
            this.rbSelectedRoute.Name = "rbSelectedRoute";
            this.rbSelectedRoute.Size = new System.Drawing.Size(67, 17);
            this.rbSelectedRoute.TabIndex = 34;
            this.rbSelectedRoute.Text = "Selected";
            this.rbSelectedRoute.UseVisualStyleBackColor = true;
            this.rbSelectedRoute.Click += new System.EventHandler(this.rbSelectedRoute_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbRouteExtrude);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.rbNoRoutes);
            this.groupBox1.Controls.Add(this.rbSelectedRoute);
            this.groupBox1.Controls.Add(this.rbAllRoutes);
            this.groupBox1.Location = new System.Drawing.Point(302, 80);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(230, 107);
            this.groupBox1.TabIndex = 35;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Show aicraft routes";
            // 
            // cbRouteExtrude
            // 
            this.cbRouteExtrude.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbRouteExtrude.Location = new System.Drawing.Point(46, 85);
            this.cbRouteExtrude.Margin = new System.Windows.Forms.Padding(2);
            this.cbRouteExtrude.Name = "cbRouteExtrude";
            this.cbRouteExtrude.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbRouteExtrude.Size = new System.Drawing.Size(100, 17);
            this.cbRouteExtrude.TabIndex = 37;
            this.cbRouteExtrude.Text = "Extrude";
            this.cbRouteExtrude.UseVisualStyleBackColor = true;
            this.cbRouteExtrude.Click += new System.EventHandler(this.cbRouteExtrude_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rb30Min);
            this.panel1.Controls.Add(this.rb10Min);
            this.panel1.Controls.Add(this.rb5Min);
            this.panel1.Location = new System.Drawing.Point(6, 45);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(218, 31);
            this.panel1.TabIndex = 36;
            // 
            // rb30Min
            // 
            this.rb30Min.AutoSize = true;
            this.rb30Min.Location = new System.Drawing.Point(161, 8);
            this.rb30Min.Name = "rb30Min";
            this.rb30Min.Size = new System.Drawing.Size(56, 17);
            this.rb30Min.TabIndex = 2;
            this.rb30Min.Text = "30 min";
            this.rb30Min.UseVisualStyleBackColor = true;
            this.rb30Min.Click += new System.EventHandler(this.rb5Min_Click);
            // 
            // rb10Min
            // 
            this.rb10Min.AutoSize = true;
            this.rb10Min.Location = new System.Drawing.Point(84, 8);
            this.rb10Min.Name = "rb10Min";
            this.rb10Min.Size = new System.Drawing.Size(56, 17);
            this.rb10Min.TabIndex = 1;
            this.rb10Min.Text = "10 min";
            this.rb10Min.UseVisualStyleBackColor = true;
            this.rb10Min.Click += new System.EventHandler(this.rb5Min_Click);
            // 
            // rb5Min
            // 
            this.rb5Min.AutoSize = true;
            this.rb5Min.Checked = true;
            this.rb5Min.Location = new System.Drawing.Point(17, 8);
            this.rb5Min.Name = "rb5Min";
            this.rb5Min.Size = new System.Drawing.Size(50, 17);
            this.rb5Min.TabIndex = 0;
            this.rb5Min.TabStop = true;
            this.rb5Min.Text = "5 min";
            this.rb5Min.UseVisualStyleBackColor = true;
            this.rb5Min.Click += new System.EventHandler(this.rb5Min_Click);
            // 
            // rbNoRoutes
            // 
            this.rbNoRoutes.AutoSize = true;
            this.rbNoRoutes.Location = new System.Drawing.Point(23, 22);
            this.rbNoRoutes.Name = "rbNoRoutes";
            this.rbNoRoutes.Size = new System.Drawing.Size(51, 17);
            this.rbNoRoutes.TabIndex = 35;
            this.rbNoRoutes.Text = "None";
            this.rbNoRoutes.UseVisualStyleBackColor = true;
            this.rbNoRoutes.Click += new System.EventHandler(this.rbSelectedRoute_Click);
            // 
            // bExportTaxi
            // 
            this.bExportTaxi.Location = new System.Drawing.Point(356, 221);
            this.bExportTaxi.Name = "bExportTaxi";
            this.bExportTaxi.Size = new System.Drawing.Size(103, 42);
            this.bExportTaxi.TabIndex = 36;
            this.bExportTaxi.Text = "Export taxi maps";
            this.bExportTaxi.UseVisualStyleBackColor = true;
            this.bExportTaxi.Click += new System.EventHandler(this.bExportTaxi_Click);
            // 
            // cbFollowUser
            // 
            this.cbFollowUser.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbFollowUser.Location = new System.Drawing.Point(58, 121);
            this.cbFollowUser.Margin = new System.Windows.Forms.Padding(2);
            this.cbFollowUser.Name = "cbFollowUser";
            this.cbFollowUser.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbFollowUser.Size = new System.Drawing.Size(100, 17);
            this.cbFollowUser.TabIndex = 37;
            this.cbFollowUser.Text = "Follow user";
            this.cbFollowUser.UseVisualStyleBackColor = true;
            this.cbFollowUser.Click += new System.EventHandler(this.cbFollowUser_Click);
            // 
            // nudFollowAlt
            // 
            this.nudFollowAlt.Location = new System.Drawing.Point(199, 120);
            this.nudFollowAlt.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.nudFollowAlt.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFollowAlt.Name = "nudFollowAlt";
            this.nudFollowAlt.Size = new System.Drawing.Size(40, 20);
            this.nudFollowAlt.TabIndex = 38;
            this.nudFollowAlt.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudFollowAlt.ValueChanged += new System.EventHandler(this.nudFollowAlt_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(163, 122);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 13);
            this.label1.TabIndex = 39;
            this.label1.Text = "at alt";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(245, 122);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(21, 13);
            this.label2.TabIndex = 40;
            this.label2.Text = "km";
            // 
            // cbUserRoute
            // 
            this.cbUserRoute.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbUserRoute.Location = new System.Drawing.Point(32, 139);
            this.cbUserRoute.Margin = new System.Windows.Forms.Padding(2);
            this.cbUserRoute.Name = "cbUserRoute";
            this.cbUserRoute.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbUserRoute.Size = new System.Drawing.Size(126, 17);
            this.cbUserRoute.TabIndex = 42;
            this.cbUserRoute.Text = "Show user route";
            this.cbUserRoute.UseVisualStyleBackColor = true;
            this.cbUserRoute.Click += new System.EventHandler(this.cbUserRoute_Click);
            // 
            // bClearUserRoute
            // 
            this.bClearUserRoute.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.bClearUserRoute.Location = new System.Drawing.Point(162, 142);
            this.bClearUserRoute.Margin = new System.Windows.Forms.Padding(2);
            this.bClearUserRoute.Name = "bClearUserRoute";
            this.bClearUserRoute.Size = new System.Drawing.Size(62, 23);
            this.bClearUserRoute.TabIndex = 43;
            this.bClearUserRoute.Text = "Clear route";
            this.bClearUserRoute.UseVisualStyleBackColor = true;
            this.bClearUserRoute.Click += new System.EventHandler(this.bClearUserRoute_Click);
            // 
            // GoogleEarthStarter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(620, 274);
            this.Controls.Add(this.bClearUserRoute);
            this.Controls.Add(this.cbUserRoute);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudFollowAlt);
            this.Controls.Add(this.cbFollowUser);
            this.Controls.Add(this.bExportTaxi);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbAutoStart);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.bStop);
            this.Controls.Add(this.bStart);
            this.Controls.Add(this.cbGeSeparate);
            this.Controls.Add(this.tbRemotePath);
            this.Controls.Add(this.label40);
            this.Controls.Add(this.tbKMLPath);
            this.Controls.Add(this.label34);
            this.Controls.Add(this.bChangeKml);
            this.Controls.Add(this.cbGEshowUser);
            this.Controls.Add(this.label35);
            this.Controls.Add(this.nudKmlSeconds);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "GoogleEarthStarter";
            this.Text = "Google Earth Live View Settings";
            ((System.ComponentModel.ISupportInitialize)(this.nudKmlSeconds)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFollowAlt)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox cbGeSeparate;
        private System.Windows.Forms.TextBox tbRemotePath;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.TextBox tbKMLPath;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Button bChangeKml;
        private System.Windows.Forms.CheckBox cbGEshowUser;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.NumericUpDown nudKmlSeconds;
        private System.Windows.Forms.Button bStart;
        private System.Windows.Forms.Button bStop;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox cbAutoStart;
        private System.Windows.Forms.RadioButton rbAllRoutes;
        private System.Windows.Forms.RadioButton rbSelectedRoute;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbNoRoutes;
        private System.Windows.Forms.Button bExportTaxi;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rb10Min;
        private System.Windows.Forms.RadioButton rb5Min;
        private System.Windows.Forms.CheckBox cbFollowUser;
        private System.Windows.Forms.NumericUpDown nudFollowAlt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rb30Min;
        private System.Windows.Forms.CheckBox cbRouteExtrude;
        private System.Windows.Forms.CheckBox cbUserRoute;
        private System.Windows.Forms.Button bClearUserRoute;
    }
}
