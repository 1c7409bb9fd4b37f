namespace BellaRia.OfflineTraffic
{
    partial class HeliMilitaryManager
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeliMilitaryManager));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.buttonScan = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gbFDE = new System.Windows.Forms.GroupBox();
            this.rbSimFm = new System.Windows.Forms.RadioButton();
            this.rbMelbetraFm = new System.Windows.Forms.RadioButton();
            this.tbIcaoCode = new System.Windows.Forms.TextBox();
            this.cbMilitary = new System.Windows.Forms.CheckBox();
            this.buttonAddModel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbIcaoPref = new System.Windows.Forms.TextBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.bClose = new System.Windows.Forms.Button();
            this.dgvModels = new System.Windows.Forms.DataGridView();
            this.title = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.icao = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.icaoPref = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.isMil = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.rbHelos = new System.Windows.Forms.RadioButton();
            this.rbMilitary = new System.Windows.Forms.RadioButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rbGAPlanes = new System.Windows.Forms.RadioButton();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbFDE.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvModels)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.progressBar1);
            this.groupBox3.Controls.Add(this.buttonScan);
            this.groupBox3.Location = new System.Drawing.Point(520, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(438, 80);
            this.groupBox3.TabIndex = 7;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Scan";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(137, 23);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(193, 28);
            this.progressBar1.TabIndex = 1;
            // 
            // buttonScan
            // 
            this.buttonScan.Location = new System.Drawing.Point(16, 23);
            this.buttonScan.Name = "buttonScan";
            this.buttonScan.Size = new System.Drawing.Size(96, 29);
            this.buttonScan.TabIndex = 0;
            this.buttonScan.Text = "Scan simulator";
            this.buttonScan.UseVisualStyleBackColor = true;
            this.buttonScan.Click += new System.EventHandler(this.buttonScan_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.gbFDE);
            this.groupBox2.Controls.Add(this.tbIcaoCode);
            this.groupBox2.Controls.Add(this.cbMilitary);
            this.groupBox2.Controls.Add(this.buttonAddModel);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.tbIcaoPref);
            this.groupBox2.Controls.Add(this.treeView1);
            this.groupBox2.Location = new System.Drawing.Point(520, 98);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(438, 369);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Choose Aircraft";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 291);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 17;
            this.label2.Text = "ICAO code:";
            // 
            // gbFDE
            // 
            this.gbFDE.Controls.Add(this.rbSimFm);
            this.gbFDE.Controls.Add(this.rbMelbetraFm);
            this.gbFDE.Location = new System.Drawing.Point(12, 318);
            this.gbFDE.Name = "gbFDE";
            this.gbFDE.Size = new System.Drawing.Size(284, 45);
            this.gbFDE.TabIndex = 20;
            this.gbFDE.TabStop = false;
            this.gbFDE.Text = "Helicopter flight model";
            // 
            // rbSimFm
            // 
            this.rbSimFm.AutoSize = true;
            this.rbSimFm.Location = new System.Drawing.Point(95, 19);
            this.rbSimFm.Name = "rbSimFm";
            this.rbSimFm.Size = new System.Drawing.Size(171, 17);
            this.rbSimFm.TabIndex = 1;
            this.rbSimFm.TabStop = true;
            this.rbSimFm.Text = "Simulator (Prepar3D V4/V5 only!)";
            this.rbSimFm.UseVisualStyleBackColor = true;
            // 
            // rbMelbetraFm
            // 
            this.rbMelbetraFm.AutoSize = true;
            this.rbMelbetraFm.Location = new System.Drawing.Point(19, 19);
            this.rbMelbetraFm.Name = "rbMelbetraFm";
            this.rbMelbetraFm.Size = new System.Drawing.Size(51, 17);
            this.rbMelbetraFm.TabIndex = 0;
            this.rbMelbetraFm.TabStop = true;
            this.rbMelbetraFm.Text = "Melbetra";
            this.rbMelbetraFm.UseVisualStyleBackColor = true;
            // 
            // tbIcaoCode
            // 
            this.tbIcaoCode.Location = new System.Drawing.Point(73, 288);
            this.tbIcaoCode.MaxLength = 4;
            this.tbIcaoCode.Name = "tbIcaoCode";
            this.tbIcaoCode.Size = new System.Drawing.Size(65, 20);
            this.tbIcaoCode.TabIndex = 16;
            // 
            // cbMilitary
            // 
            this.cbMilitary.AutoSize = true;
            this.cbMilitary.Location = new System.Drawing.Point(324, 290);
            this.cbMilitary.Name = "cbMilitary";
            this.cbMilitary.Size = new System.Drawing.Size(103, 17);
            this.cbMilitary.TabIndex = 15;
            this.cbMilitary.Text = "Is military aircraft";
            this.cbMilitary.UseVisualStyleBackColor = true;
            // 
            // buttonAddModel
            // 
            this.buttonAddModel.Location = new System.Drawing.Point(302, 323);
            this.buttonAddModel.Name = "buttonAddModel";
            this.buttonAddModel.Size = new System.Drawing.Size(130, 31);
            this.buttonAddModel.TabIndex = 14;
            this.buttonAddModel.Text = "Add to list";
            this.buttonAddModel.UseVisualStyleBackColor = true;
            this.buttonAddModel.Click += new System.EventHandler(this.buttonAddModel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(151, 291);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Airport preference:";
            // 
            // tbIcaoPref
            // 
            this.tbIcaoPref.Location = new System.Drawing.Point(246, 287);
            this.tbIcaoPref.MaxLength = 4;
            this.tbIcaoPref.Name = "tbIcaoPref";
            this.tbIcaoPref.Size = new System.Drawing.Size(65, 20);
            this.tbIcaoPref.TabIndex = 1;
            // 
            // treeView1
            // 
            this.treeView1.Location = new System.Drawing.Point(13, 19);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(414, 256);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
            // 
            // bClose
            // 
            this.bClose.Location = new System.Drawing.Point(408, 475);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(174, 51);
            this.bClose.TabIndex = 15;
            this.bClose.Text = "Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // dgvModels
            // 
            this.dgvModels.AllowUserToAddRows = false;
            this.dgvModels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvModels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.title,
            this.icao,
            this.icaoPref,
            this.isMil});
            this.dgvModels.Location = new System.Drawing.Point(12, 46);
            this.dgvModels.Name = "dgvModels";
            this.dgvModels.RowHeadersVisible = false;
            this.dgvModels.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvModels.Size = new System.Drawing.Size(485, 421);
            this.dgvModels.TabIndex = 16;
            this.dgvModels.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvModels_CellEndEdit);
            this.dgvModels.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvModels_CellMouseUp);
            // 
            // title
            // 
            this.title.DataPropertyName = "title";
            this.title.HeaderText = "Title";
            this.title.Name = "title";
            this.title.ReadOnly = true;
            this.title.Width = 230;
            // 
            // icao
            // 
            this.icao.DataPropertyName = "icaoCode";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.icao.DefaultCellStyle = dataGridViewCellStyle1;
            this.icao.HeaderText = "ICAO";
            this.icao.Name = "icao";
            this.icao.Width = 80;
            // 
            // icaoPref
            // 
            this.icaoPref.DataPropertyName = "icaoPreference";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.icaoPref.DefaultCellStyle = dataGridViewCellStyle2;
            this.icaoPref.HeaderText = "ICAO pref";
            this.icaoPref.MaxInputLength = 4;
            this.icaoPref.Name = "icaoPref";
            this.icaoPref.Width = 80;
            // 
            // isMil
            // 
            this.isMil.DataPropertyName = "isMilitary";
            this.isMil.HeaderText = "Is military";
            this.isMil.Name = "isMil";
            this.isMil.Width = 80;
            // 
            // rbHelos
            // 
            this.rbHelos.AutoSize = true;
            this.rbHelos.Checked = true;
            this.rbHelos.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbHelos.Location = new System.Drawing.Point(12, 12);
            this.rbHelos.Name = "rbHelos";
            this.rbHelos.Size = new System.Drawing.Size(123, 28);
            this.rbHelos.TabIndex = 17;
            this.rbHelos.TabStop = true;
            this.rbHelos.Text = "Helicopters";
            this.rbHelos.UseVisualStyleBackColor = true;
            this.rbHelos.Click += new System.EventHandler(this.rbHelos_Click);
            // 
            // rbMilitary
            // 
            this.rbMilitary.AutoSize = true;
            this.rbMilitary.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbMilitary.Location = new System.Drawing.Point(168, 12);
            this.rbMilitary.Name = "rbMilitary";
            this.rbMilitary.Size = new System.Drawing.Size(166, 28);
            this.rbMilitary.TabIndex = 18;
            this.rbMilitary.Text = "Military airplanes";
            this.rbMilitary.UseVisualStyleBackColor = true;
            this.rbMilitary.Click += new System.EventHandler(this.radioButton1_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(181, 48);
            this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            // 
            // rbGAPlanes
            // 
            this.rbGAPlanes.AutoSize = true;
            this.rbGAPlanes.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbGAPlanes.Location = new System.Drawing.Point(361, 12);
            this.rbGAPlanes.Name = "rbGAPlanes";
            this.rbGAPlanes.Size = new System.Drawing.Size(136, 28);
            this.rbGAPlanes.TabIndex = 19;
            this.rbGAPlanes.Text = "GA airplanes";
            this.rbGAPlanes.UseVisualStyleBackColor = true;
            this.rbGAPlanes.Click += new System.EventHandler(this.radioButton2_Click);
            // 
            // HeliMilitaryManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(970, 536);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.rbGAPlanes);
            this.Controls.Add(this.rbMilitary);
            this.Controls.Add(this.rbHelos);
            this.Controls.Add(this.dgvModels);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HeliMilitaryManager";
            this.Text = "Manage models for offline traffic";
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbFDE.ResumeLayout(false);
            this.gbFDE.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvModels)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
