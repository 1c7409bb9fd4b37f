namespace BellaRia
{
    partial class AircraftDatabase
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbModelSet = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.dgvModels = new System.Windows.Forms.DataGridView();
            this.folderName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.modelName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.atcAirline = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.typeMapping = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.airlineMapping = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.installed = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbModel = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbTypes = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbAirline = new System.Windows.Forms.TextBox();
            this.bAdd = new System.Windows.Forms.Button();
            this.bRemove = new System.Windows.Forms.Button();
            this.bTransponders = new System.Windows.Forms.Button();
            this.bOffline = new System.Windows.Forms.Button();
            this.bWrite = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvModels)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbModelSet);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 50);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Model set";
            // 
            // cbModelSet
            // 
            this.cbModelSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbModelSet.Items.AddRange(new object[] {
            "Custom",
            "MyTraffic 6",
            "Ultimate Traffic 2",
            "World of AI",
            "UT Live",
            "BVAI",
            "FLAI",
            "AIG AI Manager"});
            this.cbModelSet.Location = new System.Drawing.Point(10, 19);
            this.cbModelSet.Name = "cbModelSet";
            this.cbModelSet.Size = new System.Drawing.Size(280, 21);
            this.cbModelSet.TabIndex = 0;
            this.cbModelSet.SelectionChangeCommitted += new System.EventHandler(this.cbModelSet_SelectionChangeCommitted);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.treeView1);
            this.groupBox2.Controls.Add(this.progressBar1);
            this.groupBox2.Location = new System.Drawing.Point(12, 68);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(300, 440);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Installed in the simulator";
            // 
            // treeView1
            // 
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(6, 19);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(288, 390);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(6, 414);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(288, 16);
            this.progressBar1.TabIndex = 1;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.dgvModels);
            this.groupBox3.Location = new System.Drawing.Point(318, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(570, 400);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Model database";
            // 
            // dgvModels
            // 
            this.dgvModels.AllowUserToAddRows = false;
            this.dgvModels.AllowUserToDeleteRows = false;
            this.dgvModels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvModels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.folderName,
            this.modelName,
            this.atcAirline,
            this.typeMapping,
            this.airlineMapping,
            this.installed});
            this.dgvModels.Location = new System.Drawing.Point(6, 19);
            this.dgvModels.Name = "dgvModels";
            this.dgvModels.ReadOnly = true;
            this.dgvModels.RowHeadersVisible = false;
            this.dgvModels.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvModels.Size = new System.Drawing.Size(558, 375);
            this.dgvModels.TabIndex = 0;
            this.dgvModels.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvModels_CellClick);
            // 
            // folderName
            // 
            this.folderName.HeaderText = "Folder";
            this.folderName.Name = "folderName";
            this.folderName.Width = 90;
            // 
            // modelName
            // 
            this.modelName.HeaderText = "Title";
            this.modelName.Name = "modelName";
            this.modelName.Width = 170;
            // 
            // atcAirline
            // 
            this.atcAirline.HeaderText = "atc_airline";
            this.atcAirline.Name = "atcAirline";
            this.atcAirline.Width = 90;
            // 
            // typeMapping
            // 
            this.typeMapping.HeaderText = "ICAO type";
            this.typeMapping.Name = "typeMapping";
            this.typeMapping.Width = 70;
            // 
            // airlineMapping
            // 
            this.airlineMapping.HeaderText = "Airline";
            this.airlineMapping.Name = "airlineMapping";
            this.airlineMapping.Width = 60;
            // 
            // installed
            // 
            this.installed.HeaderText = "Installed";
            this.installed.Name = "installed";
            this.installed.Width = 55;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.tbModel);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.tbTypes);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.tbAirline);
            this.groupBox4.Controls.Add(this.bAdd);
            this.groupBox4.Controls.Add(this.bRemove);
            this.groupBox4.Location = new System.Drawing.Point(318, 418);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(570, 90);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Assignment";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Model:";
            // 
            // tbModel
            // 
            this.tbModel.Location = new System.Drawing.Point(90, 21);
            this.tbModel.Name = "tbModel";
            this.tbModel.ReadOnly = true;
            this.tbModel.Size = new System.Drawing.Size(340, 20);
            this.tbModel.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "ICAO type(s):";
            // 
            // tbTypes
            // 
            this.tbTypes.Location = new System.Drawing.Point(90, 53);
            this.tbTypes.Name = "tbTypes";
            this.tbTypes.Size = new System.Drawing.Size(120, 20);
            this.tbTypes.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(225, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Airline ICAO:";
            // 
            // tbAirline
            // 
            this.tbAirline.Location = new System.Drawing.Point(300, 53);
            this.tbAirline.Name = "tbAirline";
            this.tbAirline.Size = new System.Drawing.Size(130, 20);
            this.tbAirline.TabIndex = 5;
            // 
            // bAdd
            // 
            this.bAdd.Location = new System.Drawing.Point(445, 19);
            this.bAdd.Name = "bAdd";
            this.bAdd.Size = new System.Drawing.Size(115, 25);
            this.bAdd.TabIndex = 6;
            this.bAdd.Text = "Add / Change";
            this.bAdd.UseVisualStyleBackColor = true;
            this.bAdd.Click += new System.EventHandler(this.bAdd_Click);
            // 
            // bRemove
            // 
            this.bRemove.Location = new System.Drawing.Point(445, 51);
            this.bRemove.Name = "bRemove";
            this.bRemove.Size = new System.Drawing.Size(115, 25);
            this.bRemove.TabIndex = 7;
            this.bRemove.Text = "Remove";
            this.bRemove.UseVisualStyleBackColor = true;
            this.bRemove.Click += new System.EventHandler(this.bRemove_Click);
            // 
            // bTransponders
            // 
            this.bTransponders.Location = new System.Drawing.Point(12, 518);
            this.bTransponders.Name = "bTransponders";
            this.bTransponders.Size = new System.Drawing.Size(150, 28);
            this.bTransponders.TabIndex = 4;
            this.bTransponders.Text = "Transponder assignments";
            this.bTransponders.UseVisualStyleBackColor = true;
            this.bTransponders.Click += new System.EventHandler(this.bTransponders_Click);
            // 
            // bOffline
            // 
            this.bOffline.Location = new System.Drawing.Point(170, 518);
            this.bOffline.Name = "bOffline";
            this.bOffline.Size = new System.Drawing.Size(150, 28);
            this.bOffline.TabIndex = 5;
            this.bOffline.Text = "Offline traffic models";
            this.bOffline.UseVisualStyleBackColor = true;
            this.bOffline.Click += new System.EventHandler(this.bOffline_Click);
            // 
            // bWrite
            // 
            this.bWrite.Location = new System.Drawing.Point(618, 518);
            this.bWrite.Name = "bWrite";
            this.bWrite.Size = new System.Drawing.Size(130, 28);
            this.bWrite.TabIndex = 6;
            this.bWrite.Text = "Write database";
            this.bWrite.UseVisualStyleBackColor = true;
            this.bWrite.Click += new System.EventHandler(this.bWrite_Click);
            // 
            // bClose
            // 
            this.bClose.Location = new System.Drawing.Point(758, 518);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(130, 28);
            this.bClose.TabIndex = 7;
            this.bClose.Text = "Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // AircraftDatabase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 558);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.bTransponders);
            this.Controls.Add(this.bOffline);
            this.Controls.Add(this.bWrite);
            this.Controls.Add(this.bClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AircraftDatabase";
            this.Text = "Aircraft database";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvModels)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbModelSet;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.DataGridView dgvModels;
        private System.Windows.Forms.DataGridViewTextBoxColumn folderName;
        private System.Windows.Forms.DataGridViewTextBoxColumn modelName;
        private System.Windows.Forms.DataGridViewTextBoxColumn atcAirline;
        private System.Windows.Forms.DataGridViewTextBoxColumn typeMapping;
        private System.Windows.Forms.DataGridViewTextBoxColumn airlineMapping;
        private System.Windows.Forms.DataGridViewCheckBoxColumn installed;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbModel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbTypes;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbAirline;
        private System.Windows.Forms.Button bAdd;
        private System.Windows.Forms.Button bRemove;
        private System.Windows.Forms.Button bTransponders;
        private System.Windows.Forms.Button bOffline;
        private System.Windows.Forms.Button bWrite;
        private System.Windows.Forms.Button bClose;
    }
}
