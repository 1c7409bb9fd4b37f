namespace BellaRia
{
    partial class SceneryScanner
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
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbAirports = new System.Windows.Forms.Label();
            this.lbRunways = new System.Windows.Forms.Label();
            this.lbWaypoints = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // worker
            // 
            this.worker.WorkerReportsProgress = true;
            this.worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
            this.worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.worker_ProgressChanged);
            this.worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 12);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(260, 23);
            this.progressBar.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Airports:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 68);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Runways:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Waypoints:";
            // 
            // lbAirports
            // 
            this.lbAirports.AutoSize = true;
            this.lbAirports.Location = new System.Drawing.Point(100, 48);
            this.lbAirports.Name = "lbAirports";
            this.lbAirports.Size = new System.Drawing.Size(13, 13);
            this.lbAirports.TabIndex = 4;
            this.lbAirports.Text = "0";
            // 
            // lbRunways
            // 
            this.lbRunways.AutoSize = true;
            this.lbRunways.Location = new System.Drawing.Point(100, 68);
            this.lbRunways.Name = "lbRunways";
            this.lbRunways.Size = new System.Drawing.Size(13, 13);
            this.lbRunways.TabIndex = 5;
            this.lbRunways.Text = "0";
            // 
            // lbWaypoints
            // 
            this.lbWaypoints.AutoSize = true;
            this.lbWaypoints.Location = new System.Drawing.Point(100, 88);
            this.lbWaypoints.Name = "lbWaypoints";
            this.lbWaypoints.Size = new System.Drawing.Size(13, 13);
            this.lbWaypoints.TabIndex = 6;
            this.lbWaypoints.Text = "0";
            // 
            // SceneryScanner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 114);
            this.Controls.Add(this.lbWaypoints);
            this.Controls.Add(this.lbRunways);
            this.Controls.Add(this.lbAirports);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SceneryScanner";
            this.Text = "Scanning scenery library";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SceneryScanner_FormClosing);
            this.Shown += new System.EventHandler(this.SceneryScanner_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.BackgroundWorker worker;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lbAirports;
        private System.Windows.Forms.Label lbRunways;
        private System.Windows.Forms.Label lbWaypoints;
    }
}
