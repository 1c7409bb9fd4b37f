namespace BellaRia.RunwayCam
{
    partial class RunwayCameras
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunwayCameras));
            this.tbIcao = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbApName = new System.Windows.Forms.TextBox();
            this.cbRunways = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.bCreateObs = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.bClose = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.nudHaspect = new System.Windows.Forms.NumericUpDown();
            this.nudVaspect = new System.Windows.Forms.NumericUpDown();
            this.bRemoveFromDB = new System.Windows.Forms.Button();
            this.bAddToDb = new System.Windows.Forms.Button();
            this.gbAlt = new System.Windows.Forms.GroupBox();
            this.bAltDown = new System.Windows.Forms.Button();
            this.bAltUp = new System.Windows.Forms.Button();
            this.gbZoom = new System.Windows.Forms.GroupBox();
            this.bZoomIn = new System.Windows.Forms.Button();
            this.bZoomOut = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.pbUp = new System.Windows.Forms.PictureBox();
            this.pbLeft = new System.Windows.Forms.PictureBox();
            this.pbDown = new System.Windows.Forms.PictureBox();
            this.pbRight = new System.Windows.Forms.PictureBox();
            this.cbCameras = new System.Windows.Forms.ComboBox();
            this.bResetTrack = new System.Windows.Forms.Button();
            this.bOffsetTrack = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHaspect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVaspect)).BeginInit();
            this.gbAlt.SuspendLayout();
            this.gbZoom.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbUp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRight)).BeginInit();
            this.SuspendLayout();
            // 
            // tbIcao
            // 
            this.tbIcao.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbIcao.Location = new System.Drawing.Point(121, 19);
            this.tbIcao.MaxLength = 4;
            this.tbIcao.Name = "tbIcao";
            this.tbIcao.Size = new System.Drawing.Size(89, 20);
            this.tbIcao.TabIndex = 0;
            this.tbIcao.TextChanged += new System.EventHandler(this.tbIcao_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(45, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Type in ICAO";
            // 
            // tbApName
            // 
            this.tbApName.Location = new System.Drawing.Point(12, 45);
            this.tbApName.Name = "tbApName";
            this.tbApName.ReadOnly = true;
            this.tbApName.Size = new System.Drawing.Size(286, 20);
            this.tbApName.TabIndex = 3;
            // 
            // cbRunways
            // 
            this.cbRunways.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRunways.FormattingEnabled = true;
            this.cbRunways.Location = new System.Drawing.Point(142, 71);
            this.cbRunways.Name = "cbRunways";
            this.cbRunways.Size = new System.Drawing.Size(105, 21);
            this.cbRunways.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(62, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Select runway";
            // 
            // bCreateObs
            // 
            this.bCreateObs.Location = new System.Drawing.Point(110, 105);
            this.bCreateObs.Name = "bCreateObs";
            this.bCreateObs.Size = new System.Drawing.Size(82, 35);
            this.bCreateObs.TabIndex = 7;
            this.bCreateObs.Text = "Create cameras";
            this.bCreateObs.UseVisualStyleBackColor = true;
            this.bCreateObs.Click += new System.EventHandler(this.bCreateObs_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbIcao);
            this.groupBox1.Controls.Add(this.bCreateObs);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbApName);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbRunways);
            this.groupBox1.Location = new System.Drawing.Point(5, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(317, 155);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Create runway cameras";
            // 
            // bClose
            // 
            this.bClose.Location = new System.Drawing.Point(240, 392);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(82, 35);
            this.bClose.TabIndex = 11;
            this.bClose.Text = "Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.groupBox6);
            this.groupBox2.Controls.Add(this.bRemoveFromDB);
            this.groupBox2.Controls.Add(this.bAddToDb);
            this.groupBox2.Controls.Add(this.gbAlt);
            this.groupBox2.Controls.Add(this.gbZoom);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Controls.Add(this.cbCameras);
            this.groupBox2.Location = new System.Drawing.Point(5, 174);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(317, 212);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Change Camera Parameters";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label5);
            this.groupBox6.Controls.Add(this.label3);
            this.groupBox6.Controls.Add(this.nudHaspect);
            this.groupBox6.Controls.Add(this.nudVaspect);
            this.groupBox6.Location = new System.Drawing.Point(100, 62);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(77, 103);
            this.groupBox6.TabIndex = 19;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Aspect ratio";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 66);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(14, 13);
            this.label5.TabIndex = 16;
            this.label5.Text = "V";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 31);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(15, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "H";
            // 
            // nudHaspect
            // 
            this.nudHaspect.Location = new System.Drawing.Point(34, 29);
            this.nudHaspect.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudHaspect.Name = "nudHaspect";
            this.nudHaspect.ReadOnly = true;
            this.nudHaspect.Size = new System.Drawing.Size(37, 20);
            this.nudHaspect.TabIndex = 1;
            this.nudHaspect.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nudHaspect.ValueChanged += new System.EventHandler(this.nudHaspect_ValueChanged);
            // 
            // nudVaspect
            // 
            this.nudVaspect.Location = new System.Drawing.Point(34, 64);
            this.nudVaspect.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudVaspect.Name = "nudVaspect";
            this.nudVaspect.ReadOnly = true;
            this.nudVaspect.Size = new System.Drawing.Size(37, 20);
            this.nudVaspect.TabIndex = 0;
            this.nudVaspect.Value = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.nudVaspect.ValueChanged += new System.EventHandler(this.nudVaspect_ValueChanged);
            // 
            // bRemoveFromDB
            // 
            this.bRemoveFromDB.Location = new System.Drawing.Point(48, 171);
            this.bRemoveFromDB.Name = "bRemoveFromDB";
            this.bRemoveFromDB.Size = new System.Drawing.Size(101, 35);
            this.bRemoveFromDB.TabIndex = 18;
            this.bRemoveFromDB.Text = "Remove From LLTX Database";
            this.bRemoveFromDB.UseVisualStyleBackColor = true;
            this.bRemoveFromDB.Click += new System.EventHandler(this.bRemoveFromDB_Click);
            // 
            // bAddToDb
            // 
            this.bAddToDb.Location = new System.Drawing.Point(170, 171);
            this.bAddToDb.Name = "bAddToDb";
            this.bAddToDb.Size = new System.Drawing.Size(101, 35);
            this.bAddToDb.TabIndex = 17;
            this.bAddToDb.Text = "Save to LLTX Database";
            this.bAddToDb.UseVisualStyleBackColor = true;
            this.bAddToDb.Click += new System.EventHandler(this.bAddToDb_Click);
            // 
            // gbAlt
            // 
            this.gbAlt.Controls.Add(this.bAltDown);
            this.gbAlt.Controls.Add(this.bAltUp);
            this.gbAlt.Location = new System.Drawing.Point(6, 117);
            this.gbAlt.Name = "gbAlt";
            this.gbAlt.Size = new System.Drawing.Size(87, 48);
            this.gbAlt.TabIndex = 16;
            this.gbAlt.TabStop = false;
            this.gbAlt.Text = "Shift Altitude";
            // 
            // bAltDown
            // 
            this.bAltDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAltDown.Location = new System.Drawing.Point(6, 15);
            this.bAltDown.Name = "bAltDown";
            this.bAltDown.Size = new System.Drawing.Size(29, 27);
            this.bAltDown.TabIndex = 1;
            this.bAltDown.Text = "-";
            this.bAltDown.UseVisualStyleBackColor = true;
            this.bAltDown.Click += new System.EventHandler(this.bAltDown_Click);
            // 
            // bAltUp
            // 
            this.bAltUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAltUp.Location = new System.Drawing.Point(49, 15);
            this.bAltUp.Name = "bAltUp";
            this.bAltUp.Size = new System.Drawing.Size(29, 27);
            this.bAltUp.TabIndex = 0;
            this.bAltUp.Text = "+";
            this.bAltUp.UseVisualStyleBackColor = true;
            this.bAltUp.Click += new System.EventHandler(this.bAltUp_Click);
            // 
            // gbZoom
            // 
            this.gbZoom.Controls.Add(this.bZoomIn);
            this.gbZoom.Controls.Add(this.bZoomOut);
            this.gbZoom.Location = new System.Drawing.Point(6, 62);
            this.gbZoom.Name = "gbZoom";
            this.gbZoom.Size = new System.Drawing.Size(88, 49);
            this.gbZoom.TabIndex = 15;
            this.gbZoom.TabStop = false;
            this.gbZoom.Text = "Zoom";
            // 
            // bZoomIn
            // 
            this.bZoomIn.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bZoomIn.Location = new System.Drawing.Point(6, 16);
            this.bZoomIn.Name = "bZoomIn";
            this.bZoomIn.Size = new System.Drawing.Size(29, 27);
            this.bZoomIn.TabIndex = 3;
            this.bZoomIn.Text = "-";
            this.bZoomIn.UseVisualStyleBackColor = true;
            this.bZoomIn.Click += new System.EventHandler(this.bZoomIn_Click);
            // 
            // bZoomOut
            // 
            this.bZoomOut.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bZoomOut.Location = new System.Drawing.Point(50, 16);
            this.bZoomOut.Name = "bZoomOut";
            this.bZoomOut.Size = new System.Drawing.Size(29, 27);
            this.bZoomOut.TabIndex = 2;
            this.bZoomOut.Text = "+";
            this.bZoomOut.UseVisualStyleBackColor = true;
            this.bZoomOut.Click += new System.EventHandler(this.bZoomOut_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 32);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(75, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "Select camera";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.pbUp);
            this.groupBox3.Controls.Add(this.pbLeft);
            this.groupBox3.Controls.Add(this.pbDown);
            this.groupBox3.Controls.Add(this.pbRight);
            this.groupBox3.Location = new System.Drawing.Point(183, 62);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(128, 103);
            this.groupBox3.TabIndex = 13;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Shift position";
            // 
            // pbUp
            // 
            this.pbUp.Image = global::BellaRia.Properties.Resources.Arrow_up;
            this.pbUp.Location = new System.Drawing.Point(47, 19);
            this.pbUp.Name = "pbUp";
            this.pbUp.Size = new System.Drawing.Size(34, 28);
            this.pbUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbUp.TabIndex = 10;
            this.pbUp.TabStop = false;
            this.pbUp.Click += new System.EventHandler(this.pbUp_Click);
            // 
            // pbLeft
            // 
            this.pbLeft.Image = global::BellaRia.Properties.Resources.Arrow_left;
            this.pbLeft.Location = new System.Drawing.Point(19, 41);
            this.pbLeft.Name = "pbLeft";
            this.pbLeft.Size = new System.Drawing.Size(34, 28);
            this.pbLeft.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbLeft.TabIndex = 8;
            this.pbLeft.TabStop = false;
            this.pbLeft.Click += new System.EventHandler(this.pbLeft_Click);
            // 
            // pbDown
            // 
            this.pbDown.Image = global::BellaRia.Properties.Resources.Arrow_down;
            this.pbDown.Location = new System.Drawing.Point(47, 64);
            this.pbDown.Name = "pbDown";
            this.pbDown.Size = new System.Drawing.Size(34, 28);
            this.pbDown.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbDown.TabIndex = 11;
            this.pbDown.TabStop = false;
            this.pbDown.Click += new System.EventHandler(this.pbDown_Click);
            // 
            // pbRight
            // 
            this.pbRight.Image = global::BellaRia.Properties.Resources.Arrow_right;
            this.pbRight.Location = new System.Drawing.Point(76, 41);
            this.pbRight.Name = "pbRight";
            this.pbRight.Size = new System.Drawing.Size(34, 28);
            this.pbRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbRight.TabIndex = 9;
            this.pbRight.TabStop = false;
            this.pbRight.Click += new System.EventHandler(this.pbRight_Click);
            // 
            // cbCameras
            // 
            this.cbCameras.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCameras.FormattingEnabled = true;
            this.cbCameras.Location = new System.Drawing.Point(88, 29);
            this.cbCameras.Name = "cbCameras";
            this.cbCameras.Size = new System.Drawing.Size(141, 21);
            this.cbCameras.TabIndex = 5;
            this.cbCameras.SelectedIndexChanged += new System.EventHandler(this.cbCameras_SelectedIndexChanged);
            // 
            // bResetTrack
            // 
            this.bResetTrack.Location = new System.Drawing.Point(5, 392);
            this.bResetTrack.Name = "bResetTrack";
            this.bResetTrack.Size = new System.Drawing.Size(82, 35);
            this.bResetTrack.TabIndex = 13;
            this.bResetTrack.Text = "Reset Tracking";
            this.bResetTrack.UseVisualStyleBackColor = true;
            this.bResetTrack.Click += new System.EventHandler(this.bResetTrack_Click);
            // 
            // bOffsetTrack
            // 
            this.bOffsetTrack.Location = new System.Drawing.Point(100, 392);
            this.bOffsetTrack.Name = "bOffsetTrack";
            this.bOffsetTrack.Size = new System.Drawing.Size(82, 35);
            this.bOffsetTrack.TabIndex = 14;
            this.bOffsetTrack.Text = "Offset Tracking";
            this.bOffsetTrack.UseVisualStyleBackColor = true;
            this.bOffsetTrack.Click += new System.EventHandler(this.bOffsetTrack_Click);
            // 
            // RunwayCameras
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(329, 434);
            this.Controls.Add(this.bOffsetTrack);
            this.Controls.Add(this.bResetTrack);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RunwayCameras";
            this.Text = "Runway Cameras";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHaspect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVaspect)).EndInit();
            this.gbAlt.ResumeLayout(false);
            this.gbZoom.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRight)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox tbIcao;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbApName;
        private System.Windows.Forms.ComboBox cbRunways;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button bCreateObs;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button bClose;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cbCameras;
        private System.Windows.Forms.PictureBox pbLeft;
        private System.Windows.Forms.PictureBox pbDown;
        private System.Windows.Forms.PictureBox pbUp;
        private System.Windows.Forms.PictureBox pbRight;
        private System.Windows.Forms.GroupBox gbAlt;
        private System.Windows.Forms.GroupBox gbZoom;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button bAltDown;
        private System.Windows.Forms.Button bAltUp;
        private System.Windows.Forms.Button bZoomIn;
        private System.Windows.Forms.Button bZoomOut;
        private System.Windows.Forms.Button bRemoveFromDB;
        private System.Windows.Forms.Button bAddToDb;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudHaspect;
        private System.Windows.Forms.NumericUpDown nudVaspect;
        private System.Windows.Forms.Button bResetTrack;
        private System.Windows.Forms.Button bOffsetTrack;
    }
}
