namespace BellaRia.Database
{
    partial class TransponderDatabase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvTransponders = new System.Windows.Forms.DataGridView();
            this.icao24 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.typeIcao = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.title = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.exclusive = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.bNew = new System.Windows.Forms.Button();
            this.bChange = new System.Windows.Forms.Button();
            this.bDelete = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTransponders)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvTransponders
            // 
            this.dgvTransponders.AllowUserToAddRows = false;
            this.dgvTransponders.AllowUserToDeleteRows = false;
            this.dgvTransponders.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTransponders.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.icao24,
            this.typeIcao,
            this.title,
            this.exclusive});
            this.dgvTransponders.Location = new System.Drawing.Point(12, 12);
            this.dgvTransponders.MultiSelect = false;
            this.dgvTransponders.Name = "dgvTransponders";
            this.dgvTransponders.ReadOnly = true;
            this.dgvTransponders.RowHeadersVisible = false;
            this.dgvTransponders.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvTransponders.Size = new System.Drawing.Size(540, 300);
            this.dgvTransponders.TabIndex = 0;
            // 
            // icao24
            // 
            this.icao24.HeaderText = "ICAO 24";
            this.icao24.Name = "icao24";
            this.icao24.Width = 70;
            // 
            // typeIcao
            // 
            this.typeIcao.HeaderText = "ICAO code";
            this.typeIcao.Name = "typeIcao";
            this.typeIcao.Width = 70;
            // 
            // title
            // 
            this.title.HeaderText = "Model";
            this.title.Name = "title";
            this.title.Width = 320;
            // 
            // exclusive
            // 
            this.exclusive.HeaderText = "Exclusive";
            this.exclusive.Name = "exclusive";
            this.exclusive.Width = 60;
            // 
            // bNew
            // 
            this.bNew.Location = new System.Drawing.Point(12, 322);
            this.bNew.Name = "bNew";
            this.bNew.Size = new System.Drawing.Size(125, 28);
            this.bNew.TabIndex = 1;
            this.bNew.Text = "New assignment";
            this.bNew.UseVisualStyleBackColor = true;
            this.bNew.Click += new System.EventHandler(this.bNew_Click);
            // 
            // bChange
            // 
            this.bChange.Location = new System.Drawing.Point(143, 322);
            this.bChange.Name = "bChange";
            this.bChange.Size = new System.Drawing.Size(125, 28);
            this.bChange.TabIndex = 2;
            this.bChange.Text = "Replace livery";
            this.bChange.UseVisualStyleBackColor = true;
            this.bChange.Click += new System.EventHandler(this.bChange_Click);
            // 
            // bDelete
            // 
            this.bDelete.Location = new System.Drawing.Point(274, 322);
            this.bDelete.Name = "bDelete";
            this.bDelete.Size = new System.Drawing.Size(125, 28);
            this.bDelete.TabIndex = 3;
            this.bDelete.Text = "Delete";
            this.bDelete.UseVisualStyleBackColor = true;
            this.bDelete.Click += new System.EventHandler(this.bDelete_Click);
            // 
            // bClose
            // 
            this.bClose.Location = new System.Drawing.Point(427, 322);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(125, 28);
            this.bClose.TabIndex = 4;
            this.bClose.Text = "Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // TransponderDatabase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(564, 362);
            this.Controls.Add(this.dgvTransponders);
            this.Controls.Add(this.bNew);
            this.Controls.Add(this.bChange);
            this.Controls.Add(this.bDelete);
            this.Controls.Add(this.bClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransponderDatabase";
            this.Text = "Transponder assignments";
            ((System.ComponentModel.ISupportInitialize)(this.dgvTransponders)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgvTransponders;
        private System.Windows.Forms.DataGridViewTextBoxColumn icao24;
        private System.Windows.Forms.DataGridViewTextBoxColumn typeIcao;
        private System.Windows.Forms.DataGridViewTextBoxColumn title;
        private System.Windows.Forms.DataGridViewCheckBoxColumn exclusive;
        private System.Windows.Forms.Button bNew;
        private System.Windows.Forms.Button bChange;
        private System.Windows.Forms.Button bDelete;
        private System.Windows.Forms.Button bClose;
    }
}
