namespace BellaRia.TaxiGuide
{
    partial class InputDialog
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.tbLoc = new System.Windows.Forms.TextBox();
            this.lbAvailableLinks = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lbCurrentRoute = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.bClose = new System.Windows.Forms.Button();
            this.bClearRoute = new System.Windows.Forms.Button();
            this.bAddTaxiway = new System.Windows.Forms.Button();
            this.bUndo = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbConstantRed = new System.Windows.Forms.RadioButton();
            this.rbBlinkYellow = new System.Windows.Forms.RadioButton();
            this.cbFill = new System.Windows.Forms.CheckBox();
            this.nudFillIn = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.mousePanel = new System.Windows.Forms.Panel();
            this.bGaugeInstall = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFillIn)).BeginInit();
            this.mousePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Location";
            // 
            // tbLoc
            // 
            this.tbLoc.Location = new System.Drawing.Point(66, 6);
            this.tbLoc.Name = "tbLoc";
            this.tbLoc.ReadOnly = true;
            this.tbLoc.Size = new System.Drawing.Size(109, 20);
            this.tbLoc.TabIndex = 1;
            // 
            // lbAvailableLinks
            // 
            this.lbAvailableLinks.FormattingEnabled = true;
            this.lbAvailableLinks.Location = new System.Drawing.Point(12, 57);
            this.lbAvailableLinks.Name = "lbAvailableLinks";
            this.lbAvailableLinks.Size = new System.Drawing.Size(110, 199);
            this.lbAvailableLinks.TabIndex = 2;
            this.lbAvailableLinks.SelectedIndexChanged += new System.EventHandler(this.lbAvailableLinks_SelectedIndexChanged);
            this.lbAvailableLinks.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbAvailableLinks_MouseDoubleClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(93, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Available taxi links";
            // 
            // lbCurrentRoute
            // 
            this.lbCurrentRoute.FormattingEnabled = true;
            this.lbCurrentRoute.Location = new System.Drawing.Point(188, 57);
            this.lbCurrentRoute.Name = "lbCurrentRoute";
            this.lbCurrentRoute.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.lbCurrentRoute.Size = new System.Drawing.Size(110, 199);
            this.lbCurrentRoute.TabIndex = 4;
            this.lbCurrentRoute.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbCurrentRoute_MouseDoubleClick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(189, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Taxi route";
            // 
            // bClose
            // 
            this.bClose.Location = new System.Drawing.Point(188, 341);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(110, 31);
            this.bClose.TabIndex = 6;
            this.bClose.Text = "Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // bClearRoute
            // 
            this.bClearRoute.Location = new System.Drawing.Point(128, 231);
            this.bClearRoute.Name = "bClearRoute";
            this.bClearRoute.Size = new System.Drawing.Size(54, 25);
            this.bClearRoute.TabIndex = 7;
            this.bClearRoute.Text = "Clear";
            this.bClearRoute.UseVisualStyleBackColor = true;
            this.bClearRoute.Click += new System.EventHandler(this.bClearRoute_Click);
            // 
            // bAddTaxiway
            // 
            this.bAddTaxiway.Location = new System.Drawing.Point(128, 77);
            this.bAddTaxiway.Name = "bAddTaxiway";
            this.bAddTaxiway.Size = new System.Drawing.Size(54, 25);
            this.bAddTaxiway.TabIndex = 8;
            this.bAddTaxiway.Text = "-->";
            this.bAddTaxiway.UseVisualStyleBackColor = true;
            this.bAddTaxiway.Click += new System.EventHandler(this.bAddTaxiway_Click);
            // 
            // bUndo
            // 
            this.bUndo.Location = new System.Drawing.Point(128, 122);
            this.bUndo.Name = "bUndo";
            this.bUndo.Size = new System.Drawing.Size(54, 25);
            this.bUndo.TabIndex = 9;
            this.bUndo.Text = "Undo";
            this.bUndo.UseVisualStyleBackColor = true;
            this.bUndo.Click += new System.EventHandler(this.bUndo_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbConstantRed);
            this.groupBox1.Controls.Add(this.rbBlinkYellow);
            this.groupBox1.Location = new System.Drawing.Point(16, 265);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(159, 70);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Guidance type";
            // 
            // rbConstantRed
            // 
            this.rbConstantRed.AutoSize = true;
            this.rbConstantRed.Location = new System.Drawing.Point(6, 42);
            this.rbConstantRed.Name = "rbConstantRed";
            this.rbConstantRed.Size = new System.Drawing.Size(106, 17);
            this.rbConstantRed.TabIndex = 1;
            this.rbConstantRed.TabStop = true;
            this.rbConstantRed.Text = "constant red light";
            this.rbConstantRed.UseVisualStyleBackColor = true;
            this.rbConstantRed.Click += new System.EventHandler(this.rbConstantRed_Click);
            // 
            // rbBlinkYellow
            // 
            this.rbBlinkYellow.AutoSize = true;
            this.rbBlinkYellow.Location = new System.Drawing.Point(6, 19);
            this.rbBlinkYellow.Name = "rbBlinkYellow";
            this.rbBlinkYellow.Size = new System.Drawing.Size(115, 17);
            this.rbBlinkYellow.TabIndex = 0;
            this.rbBlinkYellow.TabStop = true;
            this.rbBlinkYellow.Text = "flashing yellow light";
            this.rbBlinkYellow.UseVisualStyleBackColor = true;
            this.rbBlinkYellow.Click += new System.EventHandler(this.rbBlinkYellow_Click);
            // 
            // cbFill
            // 
            this.cbFill.AutoSize = true;
            this.cbFill.Location = new System.Drawing.Point(192, 277);
            this.cbFill.Name = "cbFill";
            this.cbFill.Size = new System.Drawing.Size(76, 17);
            this.cbFill.TabIndex = 11;
            this.cbFill.Text = "Fill in lights";
            this.cbFill.UseVisualStyleBackColor = true;
            this.cbFill.Click += new System.EventHandler(this.cbFill_Click);
            // 
            // nudFillIn
            // 
            this.nudFillIn.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudFillIn.Location = new System.Drawing.Point(3, 3);
            this.nudFillIn.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudFillIn.Minimum = new decimal(new int[] {
            65,
            0,
            0,
            0});
            this.nudFillIn.Name = "nudFillIn";
            this.nudFillIn.Size = new System.Drawing.Size(38, 20);
            this.nudFillIn.TabIndex = 12;
            this.nudFillIn.Value = new decimal(new int[] {
            65,
            0,
            0,
            0});
            this.nudFillIn.ValueChanged += new System.EventHandler(this.nudFillIn_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(197, 301);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(46, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = "Spacing";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(292, 301);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(13, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "ft";
            // 
            // mousePanel
            // 
            this.mousePanel.Controls.Add(this.nudFillIn);
            this.mousePanel.Location = new System.Drawing.Point(243, 297);
            this.mousePanel.Name = "mousePanel";
            this.mousePanel.Size = new System.Drawing.Size(43, 25);
            this.mousePanel.TabIndex = 15;
            this.mousePanel.MouseLeave += new System.EventHandler(this.mousePanel_MouseLeave);
            // 
            // bGaugeInstall
            // 
            this.bGaugeInstall.Location = new System.Drawing.Point(12, 341);
            this.bGaugeInstall.Name = "bGaugeInstall";
            this.bGaugeInstall.Size = new System.Drawing.Size(110, 31);
            this.bGaugeInstall.TabIndex = 16;
            this.bGaugeInstall.Text = "Install gauge";
            this.bGaugeInstall.UseVisualStyleBackColor = true;
            this.bGaugeInstall.Click += new System.EventHandler(this.bGaugeInstall_Click);
            // 
            // InputDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(307, 381);
            this.Controls.Add(this.bGaugeInstall);
            this.Controls.Add(this.mousePanel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbFill);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bUndo);
            this.Controls.Add(this.bAddTaxiway);
            this.Controls.Add(this.bClearRoute);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lbCurrentRoute);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lbAvailableLinks);
            this.Controls.Add(this.tbLoc);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputDialog";
            this.Text = "Taxi guidance";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFillIn)).EndInit();
            this.mousePanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbLoc;
        private System.Windows.Forms.ListBox lbAvailableLinks;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox lbCurrentRoute;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button bClose;
        private System.Windows.Forms.Button bClearRoute;
        private System.Windows.Forms.Button bAddTaxiway;
        private System.Windows.Forms.Button bUndo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbConstantRed;
        private System.Windows.Forms.RadioButton rbBlinkYellow;
        private System.Windows.Forms.CheckBox cbFill;
        private System.Windows.Forms.NumericUpDown nudFillIn;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel mousePanel;
        private System.Windows.Forms.Button bGaugeInstall;
    }
}
