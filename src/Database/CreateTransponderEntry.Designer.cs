namespace BellaRia.Database
{
    partial class CreateTransponderEntry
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateTransponderEntry));
            this.buttonSubmit = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbAcType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbIcaoId = new System.Windows.Forms.TextBox();
            this.tbCurrentModel = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonFilter = new System.Windows.Forms.Button();
            this.tbfilter = new System.Windows.Forms.TextBox();
            this.dgvAirPlanes = new System.Windows.Forms.DataGridView();
            this.folderName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.atcAirline = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.uiVariation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.model = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TypeMapping = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cbExclusive = new System.Windows.Forms.CheckBox();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAirPlanes)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonSubmit
            // 
            this.buttonSubmit.Location = new System.Drawing.Point(414, 479);
            this.buttonSubmit.Name = "buttonSubmit";
            this.buttonSubmit.Size = new System.Drawing.Size(141, 31);
            this.buttonSubmit.TabIndex = 3;
            this.buttonSubmit.Text = "Submit";
            this.buttonSubmit.UseVisualStyleBackColor = true;
            this.buttonSubmit.Click += new System.EventHandler(this.buttonSubmit_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(15, 479);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(145, 31);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbExclusive);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.cbAcType);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.tbIcaoId);
            this.groupBox4.Controls.Add(this.tbCurrentModel);
            this.groupBox4.Location = new System.Drawing.Point(15, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(540, 133);
            this.groupBox4.TabIndex = 13;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Aircraft data";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(110, 86);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Livery";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(88, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Aircraft type";
            // 
            // cbAcType
            // 
            this.cbAcType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAcType.FormattingEnabled = true;
            this.cbAcType.Location = new System.Drawing.Point(160, 56);
            this.cbAcType.Name = "cbAcType";
            this.cbAcType.Size = new System.Drawing.Size(121, 21);
            this.cbAcType.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(31, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "ICAO 24 transponder ID";
            // 
            // tbIcaoId
            // 
            this.tbIcaoId.Location = new System.Drawing.Point(160, 30);
            this.tbIcaoId.Name = "tbIcaoId";
            this.tbIcaoId.Size = new System.Drawing.Size(124, 20);
            this.tbIcaoId.TabIndex = 2;
            this.tbIcaoId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbIcaoId_KeyPress);
            // 
            // tbCurrentModel
            // 
            this.tbCurrentModel.Location = new System.Drawing.Point(160, 83);
            this.tbCurrentModel.Name = "tbCurrentModel";
            this.tbCurrentModel.ReadOnly = true;
            this.tbCurrentModel.Size = new System.Drawing.Size(372, 20);
            this.tbCurrentModel.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonFilter);
            this.groupBox1.Controls.Add(this.tbfilter);
            this.groupBox1.Controls.Add(this.dgvAirPlanes);
            this.groupBox1.Location = new System.Drawing.Point(15, 151);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(540, 322);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Doubleclick livery to select it";
            // 
            // buttonFilter
            // 
            this.buttonFilter.Location = new System.Drawing.Point(284, 287);
            this.buttonFilter.Name = "buttonFilter";
            this.buttonFilter.Size = new System.Drawing.Size(112, 19);
            this.buttonFilter.TabIndex = 15;
            this.buttonFilter.Text = "Filter";
            this.buttonFilter.UseVisualStyleBackColor = true;
            this.buttonFilter.Click += new System.EventHandler(this.buttonFilter_Click);
            // 
            // tbfilter
            // 
            this.tbfilter.Location = new System.Drawing.Point(125, 286);
            this.tbfilter.Name = "tbfilter";
            this.tbfilter.Size = new System.Drawing.Size(148, 20);
            this.tbfilter.TabIndex = 14;
            // 
            // dgvAirPlanes
            // 
            this.dgvAirPlanes.AllowUserToAddRows = false;
            this.dgvAirPlanes.AllowUserToDeleteRows = false;
            this.dgvAirPlanes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAirPlanes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.folderName,
            this.atcAirline,
            this.uiVariation,
            this.model,
            this.TypeMapping});
            this.dgvAirPlanes.Location = new System.Drawing.Point(6, 19);
            this.dgvAirPlanes.Name = "dgvAirPlanes";
            this.dgvAirPlanes.RowHeadersVisible = false;
            this.dgvAirPlanes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvAirPlanes.Size = new System.Drawing.Size(526, 252);
            this.dgvAirPlanes.TabIndex = 1;
            this.dgvAirPlanes.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvAirPlanes_CellMouseDoubleClick);
            // 
            // folderName
            // 
            this.folderName.HeaderText = "Folder";
            this.folderName.Name = "folderName";
            this.folderName.ReadOnly = true;
            // 
            // atcAirline
            // 
            this.atcAirline.HeaderText = "atc_airline";
            this.atcAirline.Name = "atcAirline";
            // 
            // uiVariation
            // 
            this.uiVariation.HeaderText = "ui_variation";
            this.uiVariation.Name = "uiVariation";
            // 
            // model
            // 
            this.model.HeaderText = "Model";
            this.model.Name = "model";
            this.model.ReadOnly = true;
            // 
            // TypeMapping
            // 
            this.TypeMapping.HeaderText = "ICAO code";
            this.TypeMapping.Name = "TypeMapping";
            this.TypeMapping.ReadOnly = true;
            // 
            // cbExclusive
            // 
            this.cbExclusive.AutoSize = true;
            this.cbExclusive.Location = new System.Drawing.Point(160, 109);
            this.cbExclusive.Name = "cbExclusive";
            this.cbExclusive.Size = new System.Drawing.Size(127, 17);
            this.cbExclusive.TabIndex = 7;
            this.cbExclusive.Text = "Exclusive assignment";
            this.cbExclusive.UseVisualStyleBackColor = true;
            // 
            // CreateTransponderEntry
            // 
            this.AcceptButton = this.buttonFilter;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(571, 522);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSubmit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateTransponderEntry";
            this.Text = "Create new Transponder assignment";
            this.TopMost = true;
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAirPlanes)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button buttonSubmit;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox tbCurrentModel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView dgvAirPlanes;
        private System.Windows.Forms.DataGridViewTextBoxColumn folderName;
        private System.Windows.Forms.DataGridViewTextBoxColumn atcAirline;
        private System.Windows.Forms.DataGridViewTextBoxColumn uiVariation;
        private System.Windows.Forms.DataGridViewTextBoxColumn model;
        private System.Windows.Forms.DataGridViewTextBoxColumn TypeMapping;
        private System.Windows.Forms.Button buttonFilter;
        private System.Windows.Forms.TextBox tbfilter;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbIcaoId;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbAcType;
        private System.Windows.Forms.CheckBox cbExclusive;
    }
}
