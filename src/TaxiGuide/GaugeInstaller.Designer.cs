namespace BellaRia.TaxiGuide
{
    partial class GaugeInstaller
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
            this.lPanel = new System.Windows.Forms.Label();
            this.lbWindows = new System.Windows.Forms.ListBox();
            this.bInstall = new System.Windows.Forms.Button();
            this.bRemove = new System.Windows.Forms.Button();
            this.bUp = new System.Windows.Forms.Button();
            this.bDown = new System.Windows.Forms.Button();
            this.bSave = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lPanel
            // 
            this.lPanel.AutoEllipsis = true;
            this.lPanel.Location = new System.Drawing.Point(12, 9);
            this.lPanel.Name = "lPanel";
            this.lPanel.Size = new System.Drawing.Size(360, 17);
            this.lPanel.TabIndex = 0;
            // 
            // lbWindows
            // 
            this.lbWindows.FormattingEnabled = true;
            this.lbWindows.Location = new System.Drawing.Point(12, 32);
            this.lbWindows.Name = "lbWindows";
            this.lbWindows.Size = new System.Drawing.Size(260, 186);
            this.lbWindows.TabIndex = 1;
            // 
            // bInstall
            // 
            this.bInstall.Location = new System.Drawing.Point(282, 32);
            this.bInstall.Name = "bInstall";
            this.bInstall.Size = new System.Drawing.Size(90, 25);
            this.bInstall.TabIndex = 2;
            this.bInstall.Text = "Install gauge";
            this.bInstall.UseVisualStyleBackColor = true;
            this.bInstall.Click += new System.EventHandler(this.bInstall_Click);
            // 
            // bRemove
            // 
            this.bRemove.Location = new System.Drawing.Point(282, 63);
            this.bRemove.Name = "bRemove";
            this.bRemove.Size = new System.Drawing.Size(90, 25);
            this.bRemove.TabIndex = 3;
            this.bRemove.Text = "Remove gauge";
            this.bRemove.UseVisualStyleBackColor = true;
            this.bRemove.Click += new System.EventHandler(this.bRemove_Click);
            // 
            // bUp
            // 
            this.bUp.Location = new System.Drawing.Point(282, 105);
            this.bUp.Name = "bUp";
            this.bUp.Size = new System.Drawing.Size(90, 25);
            this.bUp.TabIndex = 4;
            this.bUp.Text = "Up";
            this.bUp.UseVisualStyleBackColor = true;
            this.bUp.Click += new System.EventHandler(this.bUp_Click);
            // 
            // bDown
            // 
            this.bDown.Location = new System.Drawing.Point(282, 136);
            this.bDown.Name = "bDown";
            this.bDown.Size = new System.Drawing.Size(90, 25);
            this.bDown.TabIndex = 5;
            this.bDown.Text = "Down";
            this.bDown.UseVisualStyleBackColor = true;
            this.bDown.Click += new System.EventHandler(this.bDown_Click);
            // 
            // bSave
            // 
            this.bSave.Location = new System.Drawing.Point(282, 162);
            this.bSave.Name = "bSave";
            this.bSave.Size = new System.Drawing.Size(90, 25);
            this.bSave.TabIndex = 6;
            this.bSave.Text = "Save";
            this.bSave.UseVisualStyleBackColor = true;
            this.bSave.Click += new System.EventHandler(this.bSave_Click);
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(282, 193);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(90, 25);
            this.bCancel.TabIndex = 7;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // GaugeInstaller
            // 
            this.AcceptButton = this.bSave;
            this.CancelButton = this.bCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 230);
            this.Controls.Add(this.lPanel);
            this.Controls.Add(this.lbWindows);
            this.Controls.Add(this.bInstall);
            this.Controls.Add(this.bRemove);
            this.Controls.Add(this.bUp);
            this.Controls.Add(this.bDown);
            this.Controls.Add(this.bSave);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "GaugeInstaller";
            this.Text = "Install taxi guide gauge";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lPanel;
        private System.Windows.Forms.ListBox lbWindows;
        private System.Windows.Forms.Button bInstall;
        private System.Windows.Forms.Button bRemove;
        private System.Windows.Forms.Button bUp;
        private System.Windows.Forms.Button bDown;
        private System.Windows.Forms.Button bSave;
        private System.Windows.Forms.Button bCancel;
    }
}
