namespace BellaRia
{
    partial class AircraftFinder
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
            this.lbCurrent = new System.Windows.Forms.Label();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.lbType = new System.Windows.Forms.Label();
            this.tbType = new System.Windows.Forms.TextBox();
            this.bChange = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbCurrent
            // 
            this.lbCurrent.Location = new System.Drawing.Point(12, 9);
            this.lbCurrent.Name = "lbCurrent";
            this.lbCurrent.Size = new System.Drawing.Size(360, 20);
            this.lbCurrent.TabIndex = 0;
            // 
            // treeView1
            // 
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(12, 32);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(360, 300);
            this.treeView1.TabIndex = 1;
            this.treeView1.DoubleClick += new System.EventHandler(this.bChange_Click);
            // 
            // lbType
            // 
            this.lbType.Location = new System.Drawing.Point(12, 345);
            this.lbType.Name = "lbType";
            this.lbType.Size = new System.Drawing.Size(60, 20);
            this.lbType.TabIndex = 2;
            this.lbType.Text = "ICAO type";
            // 
            // tbType
            // 
            this.tbType.Location = new System.Drawing.Point(78, 342);
            this.tbType.Name = "tbType";
            this.tbType.Size = new System.Drawing.Size(60, 20);
            this.tbType.TabIndex = 3;
            // 
            // bChange
            // 
            this.bChange.Location = new System.Drawing.Point(216, 340);
            this.bChange.Name = "bChange";
            this.bChange.Size = new System.Drawing.Size(75, 25);
            this.bChange.TabIndex = 4;
            this.bChange.Text = "Change";
            this.bChange.UseVisualStyleBackColor = true;
            this.bChange.Click += new System.EventHandler(this.bChange_Click);
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(297, 340);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 25);
            this.bCancel.TabIndex = 5;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // AircraftFinder
            // 
            this.AcceptButton = this.bChange;
            this.CancelButton = this.bCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 377);
            this.Controls.Add(this.lbCurrent);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.lbType);
            this.Controls.Add(this.tbType);
            this.Controls.Add(this.bChange);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AircraftFinder";
            this.Text = "Change model";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lbCurrent;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Label lbType;
        private System.Windows.Forms.TextBox tbType;
        private System.Windows.Forms.Button bChange;
        private System.Windows.Forms.Button bCancel;
    }
}
