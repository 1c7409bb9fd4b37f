namespace BellaRia.OnlineClient
{
    partial class WaitForRealTraffic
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
            this.components = new System.ComponentModel.Container();
            this.labelWait = new System.Windows.Forms.Label();
            this.timerWait = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelWait
            // 
            this.labelWait.Location = new System.Drawing.Point(12, 9);
            this.labelWait.Name = "labelWait";
            this.labelWait.Size = new System.Drawing.Size(360, 45);
            this.labelWait.TabIndex = 0;
            this.labelWait.Text = "Waiting for RealTraffic data on UDP port {0}.\r\nPlease start RealTraffic.";
            // 
            // timerWait
            // 
            this.timerWait.Enabled = true;
            this.timerWait.Interval = 500;
            this.timerWait.Tick += new System.EventHandler(this.timerWait_Tick);
            // 
            // WaitForRealTraffic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 63);
            this.ControlBox = false;
            this.Controls.Add(this.labelWait);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "WaitForRealTraffic";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RealTraffic";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelWait;
        private System.Windows.Forms.Timer timerWait;
    }
}
