namespace BellaRia
{
    partial class AirportSelection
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
            this.lbAirports = new System.Windows.Forms.ListBox();
            this.bSelect = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbAirports
            // 
            this.lbAirports.FormattingEnabled = true;
            this.lbAirports.Location = new System.Drawing.Point(12, 12);
            this.lbAirports.Name = "lbAirports";
            this.lbAirports.Size = new System.Drawing.Size(160, 108);
            this.lbAirports.TabIndex = 0;
            this.lbAirports.DoubleClick += new System.EventHandler(this.bSelect_Click);
            // 
            // bSelect
            // 
            this.bSelect.Location = new System.Drawing.Point(12, 130);
            this.bSelect.Name = "bSelect";
            this.bSelect.Size = new System.Drawing.Size(75, 25);
            this.bSelect.TabIndex = 1;
            this.bSelect.Text = "Select";
            this.bSelect.UseVisualStyleBackColor = true;
            this.bSelect.Click += new System.EventHandler(this.bSelect_Click);
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(97, 130);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 25);
            this.bCancel.TabIndex = 2;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // AirportSelection
            // 
            this.AcceptButton = this.bSelect;
            this.CancelButton = this.bCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(184, 167);
            this.Controls.Add(this.lbAirports);
            this.Controls.Add(this.bSelect);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AirportSelection";
            this.Text = "Select airport";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListBox lbAirports;
        private System.Windows.Forms.Button bSelect;
        private System.Windows.Forms.Button bCancel;
    }
}
