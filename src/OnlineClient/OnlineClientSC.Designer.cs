namespace BellaRia.OnlineClient
{
    partial class OnlineClientSC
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
            this.labelLastUpdate = new System.Windows.Forms.Label();
            this.labelReceived = new System.Windows.Forms.Label();
            this.timerStatus = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelLastUpdate
            // 
            this.labelLastUpdate.Location = new System.Drawing.Point(12, 9);
            this.labelLastUpdate.Name = "labelLastUpdate";
            this.labelLastUpdate.Size = new System.Drawing.Size(360, 20);
            this.labelLastUpdate.TabIndex = 0;
            this.labelLastUpdate.Text = "Waiting for the user position";
            // 
            // labelReceived
            // 
            this.labelReceived.Location = new System.Drawing.Point(12, 34);
            this.labelReceived.Name = "labelReceived";
            this.labelReceived.Size = new System.Drawing.Size(360, 20);
            this.labelReceived.TabIndex = 1;
            this.labelReceived.Text = "Flights received: 0";
            // 
            // timerStatus
            // 
            this.timerStatus.Interval = 1000;
            this.timerStatus.Tick += new System.EventHandler(this.timerStatus_Tick);
            // 
            // OnlineClientSC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 63);
            this.Controls.Add(this.labelReceived);
            this.Controls.Add(this.labelLastUpdate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "OnlineClientSC";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelLastUpdate;
        private System.Windows.Forms.Label labelReceived;
        private System.Windows.Forms.Timer timerStatus;
    }
}
