namespace BellaRia
{
    partial class PauseWindow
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lbPaused = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbPaused
            // 
            this.lbPaused.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbPaused.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lbPaused.Name = "lbPaused";
            this.lbPaused.TabIndex = 0;
            this.lbPaused.Text = "Simulator paused";
            this.lbPaused.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PauseWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 80);
            this.ControlBox = false;
            this.Controls.Add(this.lbPaused);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PauseWindow";
            this.ShowInTaskbar = false;
            this.Text = "BellaRia";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lbPaused;
    }
}
