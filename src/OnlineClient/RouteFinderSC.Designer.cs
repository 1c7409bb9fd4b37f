namespace BellaRia.OnlineClient
{
    partial class RouteFinderSC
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
            this.labelQueue = new System.Windows.Forms.Label();
            this.labelRoute = new System.Windows.Forms.Label();
            this.timerRoute = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelQueue
            // 
            this.labelQueue.Location = new System.Drawing.Point(12, 9);
            this.labelQueue.Name = "labelQueue";
            this.labelQueue.Size = new System.Drawing.Size(360, 20);
            this.labelQueue.TabIndex = 0;
            this.labelQueue.Text = "Route requests waiting: 0";
            // 
            // labelRoute
            // 
            this.labelRoute.Location = new System.Drawing.Point(12, 34);
            this.labelRoute.Name = "labelRoute";
            this.labelRoute.Size = new System.Drawing.Size(360, 20);
            this.labelRoute.TabIndex = 1;
            this.labelRoute.Text = "Last route: none";
            // 
            // timerRoute
            // 
            this.timerRoute.Interval = 250;
            this.timerRoute.Tick += new System.EventHandler(this.timerRoute_Tick);
            // 
            // RouteFinderSC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 63);
            this.Controls.Add(this.labelRoute);
            this.Controls.Add(this.labelQueue);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "RouteFinderSC";
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation;
            this.Text = "Route finder";
            this.Load += new System.EventHandler(this.RouteFinderSC_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelQueue;
        private System.Windows.Forms.Label labelRoute;
        private System.Windows.Forms.Timer timerRoute;
    }
}
