namespace BellaRia
{
    partial class SceneryDisplay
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
            this.lvScenery = new System.Windows.Forms.ListView();
            this.chLayer = new System.Windows.Forms.ColumnHeader();
            this.chTitle = new System.Windows.Forms.ColumnHeader();
            this.chPath = new System.Windows.Forms.ColumnHeader();
            this.chActive = new System.Windows.Forms.ColumnHeader();
            this.bMakerwys = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvScenery
            // 
            this.lvScenery.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chLayer,
            this.chTitle,
            this.chPath,
            this.chActive});
            this.lvScenery.FullRowSelect = true;
            this.lvScenery.Location = new System.Drawing.Point(12, 12);
            this.lvScenery.Name = "lvScenery";
            this.lvScenery.Size = new System.Drawing.Size(560, 300);
            this.lvScenery.TabIndex = 0;
            this.lvScenery.UseCompatibleStateImageBehavior = false;
            this.lvScenery.View = System.Windows.Forms.View.Details;
            // 
            // chLayer
            // 
            this.chLayer.Text = "Layer";
            this.chLayer.Width = 50;
            // 
            // chTitle
            // 
            this.chTitle.Text = "Title";
            this.chTitle.Width = 200;
            // 
            // chPath
            // 
            this.chPath.Text = "Path";
            this.chPath.Width = 240;
            // 
            // chActive
            // 
            this.chActive.Text = "Active";
            this.chActive.Width = 50;
            // 
            // bMakerwys
            // 
            this.bMakerwys.Location = new System.Drawing.Point(12, 322);
            this.bMakerwys.Name = "bMakerwys";
            this.bMakerwys.Size = new System.Drawing.Size(140, 28);
            this.bMakerwys.TabIndex = 1;
            this.bMakerwys.Text = "MAKERWYS import";
            this.bMakerwys.UseVisualStyleBackColor = true;
            this.bMakerwys.Click += new System.EventHandler(this.bMakerwys_Click);
            // 
            // bClose
            // 
            this.bClose.Location = new System.Drawing.Point(472, 322);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(100, 28);
            this.bClose.TabIndex = 2;
            this.bClose.Text = "Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // SceneryDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.bMakerwys);
            this.Controls.Add(this.lvScenery);
            this.Name = "SceneryDisplay";
            this.Text = "Scenery library";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ListView lvScenery;
        private System.Windows.Forms.ColumnHeader chLayer;
        private System.Windows.Forms.ColumnHeader chTitle;
        private System.Windows.Forms.ColumnHeader chPath;
        private System.Windows.Forms.ColumnHeader chActive;
        private System.Windows.Forms.Button bMakerwys;
        private System.Windows.Forms.Button bClose;
    }
}
