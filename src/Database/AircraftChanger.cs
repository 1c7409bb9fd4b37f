/*
 * Lets the user pick a different model for one Icao24Assignment. The constructor copies the
 * assignment's type, title and exclusive flag into the form, and Load fills a grid from
 * profile.aiDB.models. A double-click on a grid row copies that row's model name and type codes
 * into the two read-only text boxes. Submit writes the three values back into the same assignment
 * object and saves through Definitions.Instance.WriteXML, while Cancel closes without touching it.
 * The Filter button is also the form's AcceptButton, so pressing Enter rebuilds the grid from the
 * filter text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BellaRia.Database
{
    public class AircraftChanger : Form
    {
        /// <summary>
        /// The assignment is edited in place, and it receives changes only in buttonSubmit_Click.
        /// </summary>
        private Icao24Assignment assi;

		private Button buttonSubmit;
        private Button buttonCancel;

		private GroupBox groupBox4;

		private Definitions profile = Definitions.Instance;
        private TextBox tbCurrentModel;
        private GroupBox groupBox1;
        private TextBox tbAcType;
        private DataGridView dgvAirPlanes;
		private Button buttonFilter;
		private TextBox tbfilter;
        private DataGridViewTextBoxColumn folderName;
        private DataGridViewTextBoxColumn atcAirline;
        private DataGridViewTextBoxColumn uiVariation;
        private DataGridViewTextBoxColumn model;
        private DataGridViewTextBoxColumn TypeMapping;
        private CheckBox cbExclusive;
        private IContainer components = null;

        public AircraftChanger(Icao24Assignment farassi)
		{
			InitializeComponent();
            assi = farassi;
            tbAcType.Text = assi.typeIcao;
            tbCurrentModel.Text = assi.title;
            cbExclusive.Checked = assi.exclusive;
            Load += AircraftFinder_Load;
			// On every close, whether by Submit, Cancel or the title bar, the open form named
			// "TransponderDatabase" is brought back to the front.
			FormClosing += ProfileForm_FormClosing;
        }

        private void AircraftFinder_Load(object sender, EventArgs e)
        {
            // Shows the wait cursor while the first grid fill runs through every model.
            Cursor.Current = Cursors.WaitCursor;
            FillList();
            Cursor.Current = Cursors.Default;
        }
		private void ProfileForm_FormClosing(object sender,FormClosingEventArgs e)
		{
			Application.OpenForms["TransponderDatabase"].Activate();
		}

        private void buttonSubmit_Click(object sender, EventArgs e)
        {
            assi.typeIcao = tbAcType.Text;
            assi.title = tbCurrentModel.Text;
            assi.exclusive = cbExclusive.Checked;
            Definitions.Instance.WriteXML();
            Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
        }

        private void dgvAirPlanes_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            var rownumber = e.RowIndex;
            // A negative row index comes from a click on the column header, which holds no model.
            if (rownumber < 0) return;
            // Selecting only the clicked row makes SelectedRows[0] that row.
            dgvAirPlanes.ClearSelection();
            dgvAirPlanes.Rows[rownumber].Selected = true;
            var row = dgvAirPlanes.SelectedRows[0];
            var cell = row.Cells[3];
            if (cell == null || cell.Value == null) return;
            var newTitle = row.Cells[3].Value.ToString();
            if (newTitle == null || newTitle.Length <= 0) return;
            // A model with no type mappings leaves column 4 empty, so the type box is then given
            // null.
            string newType = null;
            cell = row.Cells[4];
            if (cell!=null && cell.Value != null)
            {
                newType = row.Cells[4].Value.ToString();
            }
            tbAcType.Text = newType;
            tbCurrentModel.Text = newTitle;
        }

        private void buttonFilter_Click(object sender, EventArgs e)
        {
            FillList();
        }

        private void FillList()
        {
            dgvAirPlanes.Rows.Clear();
            foreach (var plane in profile.aiDB.models)
            {
                // A non-empty filter keeps a model only if the text occurs, ignoring case, in its
                // folder, atc_airline, ui_variation or model name. For example, "dlh" matches the
                // airline "DLH".
                if ((tbfilter.Text != null && tbfilter.Text.Length != 0) && !(plane.folderName.ToLower().Contains(tbfilter.Text.ToLower()) || plane.atcAirline.ToLower().Contains(tbfilter.Text.ToLower()) || plane.uiVariation.ToLower().Contains(tbfilter.Text.ToLower()) || plane.modelName.ToLower().Contains(tbfilter.Text.ToLower()))) continue;
                DataGridViewRow row = new DataGridViewRow();
                row.CreateCells(dgvAirPlanes);
                row.Cells[0].Value = plane.folderName;
                row.Cells[1].Value = plane.atcAirline;
                row.Cells[2].Value = plane.uiVariation;
                row.Cells[3].Value = plane.modelName;
                // Type mappings are joined with ';' and the trailing separator is dropped, so
                // ["B738","B737"] gives "B738;B737". An empty list leaves the cell null.
                string mapping = "";
                foreach(var line in plane.typeMappings)
                {
                    mapping += line + ";";
                }
                if (mapping.Length > 0)
                    row.Cells[4].Value = mapping.Substring(0, mapping.Length - 1);
                dgvAirPlanes.Rows.Add(row);
            }
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AircraftChanger));
            this.buttonSubmit = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.tbAcType = new System.Windows.Forms.TextBox();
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
            this.buttonSubmit.Location = new System.Drawing.Point(414, 444);
            this.buttonSubmit.Name = "buttonSubmit";
            this.buttonSubmit.Size = new System.Drawing.Size(141, 31);
            this.buttonSubmit.TabIndex = 3;
            this.buttonSubmit.Text = "Submit";
            this.buttonSubmit.UseVisualStyleBackColor = true;
            this.buttonSubmit.Click += new System.EventHandler(this.buttonSubmit_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(15, 444);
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
            this.groupBox4.Controls.Add(this.tbAcType);
            this.groupBox4.Controls.Add(this.tbCurrentModel);
            this.groupBox4.Location = new System.Drawing.Point(15, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(540, 89);
            this.groupBox4.TabIndex = 13;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Aircraft type and livery in use";
            // 
            // tbAcType
            // 
            this.tbAcType.Location = new System.Drawing.Point(21, 23);
            this.tbAcType.Name = "tbAcType";
            this.tbAcType.ReadOnly = true;
            this.tbAcType.Size = new System.Drawing.Size(124, 20);
            this.tbAcType.TabIndex = 1;
            // 
            // tbCurrentModel
            // 
            this.tbCurrentModel.Location = new System.Drawing.Point(160, 23);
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
            this.groupBox1.Location = new System.Drawing.Point(15, 116);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(540, 322);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Doubleclick livery to replace it";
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
            this.cbExclusive.Location = new System.Drawing.Point(160, 59);
            this.cbExclusive.Name = "cbExclusive";
            this.cbExclusive.Size = new System.Drawing.Size(127, 17);
            this.cbExclusive.TabIndex = 8;
            this.cbExclusive.Text = "Exclusive assignment";
            this.cbExclusive.UseVisualStyleBackColor = true;
            // 
            // AircraftChanger
            // 
            this.AcceptButton = this.buttonFilter;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(571, 488);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSubmit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AircraftChanger";
            this.Text = "Replace livery";
            this.TopMost = true;
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAirPlanes)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
