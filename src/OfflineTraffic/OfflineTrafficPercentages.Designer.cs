namespace BellaRia.OfflineTraffic
{
    partial class OfflineTrafficPercentages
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BellaRia.OfflineTraffic.OfflineTrafficPercentages));
            this.nudGaPerc = new System.Windows.Forms.NumericUpDown();
            this.nudHeliPerc = new System.Windows.Forms.NumericUpDown();
            this.nudMilPerc = new System.Windows.Forms.NumericUpDown();
            this.bClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbPreventShutdown = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudGaPerc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeliPerc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMilPerc)).BeginInit();
            this.SuspendLayout();
            // 
            // nudGaPerc
            // 
            this.nudGaPerc.Increment = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.nudGaPerc.Location = new System.Drawing.Point(108, 12);
            this.nudGaPerc.Name = "nudGaPerc";
            this.nudGaPerc.Size = new System.Drawing.Size(52, 20);
            this.nudGaPerc.TabIndex = 0;
            this.nudGaPerc.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudGaPerc.ValueChanged += new System.EventHandler(this.nudGaPerc_ValueChanged);
            // 
            // nudHeliPerc
            // 
            this.nudHeliPerc.Increment = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.nudHeliPerc.Location = new System.Drawing.Point(108, 36);
            this.nudHeliPerc.Name = "nudHeliPerc";
            this.nudHeliPerc.Size = new System.Drawing.Size(52, 20);
            this.nudHeliPerc.TabIndex = 1;
            this.nudHeliPerc.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudHeliPerc.ValueChanged += new System.EventHandler(this.nudHeliPerc_ValueChanged);
            // 
            // nudMilPerc
            // 
            this.nudMilPerc.Increment = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.nudMilPerc.Location = new System.Drawing.Point(108, 62);
            this.nudMilPerc.Name = "nudMilPerc";
            this.nudMilPerc.Size = new System.Drawing.Size(52, 20);
            this.nudMilPerc.TabIndex = 2;
            this.nudMilPerc.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudMilPerc.ValueChanged += new System.EventHandler(this.nudMilPerc_ValueChanged);
            // 
            // bClose
            // 
            this.bClose.Location = new System.Drawing.Point(51, 154);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(66, 24);
            this.bClose.TabIndex = 3;
            this.bClose.Text = "Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "General aviation";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Helicopters";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(39, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Military";
            // 
            // cbPreventShutdown
            // 
            this.cbPreventShutdown.AutoSize = true;
            this.cbPreventShutdown.Location = new System.Drawing.Point(12, 105);
            this.cbPreventShutdown.Name = "cbPreventShutdown";
            this.cbPreventShutdown.Size = new System.Drawing.Size(156, 30);
            this.cbPreventShutdown.TabIndex = 7;
            this.cbPreventShutdown.Text = "Prevent engine shutdown \r\nwhen using Carenado as AI";
            this.cbPreventShutdown.UseVisualStyleBackColor = true;
            this.cbPreventShutdown.Click += new System.EventHandler(this.cbPreventShutdown_Click);
            // 
            // OfflineTrafficPercentages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(178, 190);
            this.Controls.Add(this.cbPreventShutdown);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.nudMilPerc);
            this.Controls.Add(this.nudHeliPerc);
            this.Controls.Add(this.nudGaPerc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "OfflineTrafficPercentages";
            this.Text = "Adjust traffic density";
            ((System.ComponentModel.ISupportInitialize)(this.nudGaPerc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeliPerc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMilPerc)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NumericUpDown nudGaPerc;
        private System.Windows.Forms.NumericUpDown nudHeliPerc;
        private System.Windows.Forms.NumericUpDown nudMilPerc;
        private System.Windows.Forms.Button bClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox cbPreventShutdown;
    }
}
