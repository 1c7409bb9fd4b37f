/*
 * Lets the user maintain three lists of offline traffic models (helicopters, military airplanes,
 * GA airplanes) held in the shared profile's offlineDB. Scanning is handed to SimObjectFinder,
 * which was given the tree view and progress bar. Choosing a tree node whose text holds " | " adds
 * the part before it as a model, built from the text boxes, the checkbox and the flight-model
 * choice. The checked top radio button decides which list adds and deletes go to and which list
 * PopulateDataGrid binds to the grid. A right-click stores the clicked row in rowIndex for the
 * context menu handler to act on.
 */
using System;
using System.Windows.Forms;

namespace BellaRia.OfflineTraffic
{
    public partial class HeliMilitaryManager : Form
    {
        /// <summary>
        /// Created in the constructor with the tree view and progress bar; the Scan button
        /// delegates to it.
        /// </summary>
        private SimObjectFinder soFinder;

        /// <summary>
        /// Row under the last right-click, set in dgvModels_CellMouseUp and read in
        /// contextMenuStrip1_ItemClicked as an index into the list of the checked radio button,
        /// which matches because the grid is bound directly to that list.
        /// </summary>
        private int rowIndex;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button buttonScan;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonAddModel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbIcaoPref;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.CheckBox cbMilitary;
        private System.Windows.Forms.Button bClose;
        private System.Windows.Forms.DataGridView dgvModels;
        private System.Windows.Forms.RadioButton rbHelos;
        private System.Windows.Forms.RadioButton rbMilitary;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;


        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbIcaoCode;
        private System.Windows.Forms.RadioButton rbGAPlanes;

        /// <summary>
        /// Shared instance whose offlineDB lists are edited in place by adds, deletes and grid
        /// edits.
        /// </summary>
        private Definitions profile = Definitions.Instance;
        private System.Windows.Forms.DataGridViewTextBoxColumn title;
        private System.Windows.Forms.DataGridViewTextBoxColumn icao;
        private System.Windows.Forms.DataGridViewTextBoxColumn icaoPref;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isMil;
        private System.Windows.Forms.GroupBox gbFDE;
        private System.Windows.Forms.RadioButton rbSimFm;
        private System.Windows.Forms.RadioButton rbMelbetraFm;

        public HeliMilitaryManager()
        {
            // The Add button stays disabled until treeView1_AfterSelect finds a selectable model
            // node.
            InitializeComponent();
            soFinder = new SimObjectFinder(treeView1, progressBar1);
            buttonAddModel.Enabled = false;

            // The grid is filled on Load, when the designer's default (rbHelos checked) selects
            // the helicopter list.
            Load += HeliMilitaryManager_Load;

            // New helicopter models default to the simulator flight model.
            rbMelbetraFm.Checked = false;
            rbSimFm.Checked = true;
            gbFDE.Visible = true;
        }

        private void HeliMilitaryManager_Load(object sender, EventArgs e)
        {
            PopulateDataGrid();
        }

        private void buttonScan_Click(object sender, EventArgs e)
        {
            soFinder.Scan();
            // The guard skips expanding when the scan left the tree empty, which would otherwise
            // throw on Nodes[0].
            if (treeView1.Nodes.Count > 0)
                treeView1.Nodes[0].Expand();
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                // Node text is expected as "title | more"; pos > 0 also rejects an empty title, so
                // for "Bell 206 | x" pos is 8 and "Bell 206" is added, while a node without the
                // separator is ignored.
                int pos = treeView1.SelectedNode.Text.IndexOf(" | ");
                if (pos > 0)
                    AddAircraft(treeView1.SelectedNode.Text.Substring(0, pos));
            }
        }

        public void AddAircraft(string title)
        {
            if (title != null && title.Length > 0)
            {
                // ICAO fields are stored as typed here; only grid edits are upper-cased. The last
                // argument records whether the Melbetra flight model was chosen.
                var model = new OfflineModel(title, tbIcaoCode.Text, tbIcaoPref.Text, cbMilitary.Checked, this.rbMelbetraFm.Checked);

                // The radio buttons share the form as container, so at most one is checked and the
                // model lands in one list.
                if (rbHelos.Checked)
                    profile.offlineDB.helicopters.Add(model);
                if (rbMilitary.Checked)
                    profile.offlineDB.militaryplanes.Add(model);
                if (rbGAPlanes.Checked)
                    profile.offlineDB.gaplanes.Add(model);
                PopulateDataGrid();
            }
        }

        private void buttonAddModel_Click(object sender, EventArgs e)
        {
            // Reuses the double-click logic; passing nulls works because it reads only
            // treeView1.SelectedNode.
            treeView1_NodeMouseDoubleClick(null, null);
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                // Same " | " test as the double-click handler, so the button is enabled exactly
                // when adding would succeed.
                int pos = treeView1.SelectedNode.Text.IndexOf(" | ");
                if (pos > 0)
                {
                    buttonAddModel.Enabled = true;
                    return;
                }
            }
            buttonAddModel.Enabled = false;
        }

        private void PopulateDataGrid()
        {
            // Clearing DataSource first makes the grid rebuild its columns for the newly bound
            // list.
            dgvModels.DataSource = null;
            if (rbHelos.Checked)
            {
                dgvModels.DataSource = profile.offlineDB.helicopters;
                // Columns are addressed by index 0 to 4, so the bound list must yield at least
                // five columns, index 4 being the flight model flag shown only for helicopters.
                dgvModels.Columns[0].Width = 260;
                dgvModels.Columns[0].HeaderText = "Model title";
                dgvModels.Columns[0].ReadOnly = true;
                dgvModels.Columns[1].Width = 55;
                dgvModels.Columns[1].HeaderText = "ICAO";
                dgvModels.Columns[2].Width = 55;
                dgvModels.Columns[2].HeaderText = "AP pref";
                dgvModels.Columns[3].Width = 50;
                dgvModels.Columns[3].HeaderText = "Is military";
                dgvModels.Columns[4].Width = 50;
                dgvModels.Columns[4].HeaderText = "Melbetra FDE";
                gbFDE.Visible = true;
            }

            if (rbMilitary.Checked)
            {
                dgvModels.DataSource = profile.offlineDB.militaryplanes;
                dgvModels.Columns[0].Width = 280;
                dgvModels.Columns[0].HeaderText = "Model title";
                dgvModels.Columns[0].ReadOnly = true;
                dgvModels.Columns[1].Width = 60;
                dgvModels.Columns[1].HeaderText = "ICAO";
                dgvModels.Columns[2].Width = 60;
                dgvModels.Columns[2].HeaderText = "AP pref";
                dgvModels.Columns[3].Width = 60;
                dgvModels.Columns[3].HeaderText = "Is military";
                // Airplane lists have no flight model choice, so the column and the group box are
                // hidden.
                dgvModels.Columns[4].Visible = false;
                gbFDE.Visible = false;
            }

            if (rbGAPlanes.Checked)
            {
                dgvModels.DataSource = profile.offlineDB.gaplanes;
                dgvModels.Columns[0].Width = 280;
                dgvModels.Columns[0].HeaderText = "Model title";
                dgvModels.Columns[0].ReadOnly = true;
                dgvModels.Columns[1].Width = 60;
                dgvModels.Columns[1].HeaderText = "ICAO";
                dgvModels.Columns[2].Width = 60;
                dgvModels.Columns[2].HeaderText = "AP pref";
                dgvModels.Columns[3].Width = 60;
                dgvModels.Columns[3].HeaderText = "Is military";
                dgvModels.Columns[4].Visible = false;
                gbFDE.Visible = false;
            }

            dgvModels.Refresh();
        }

        private void rbHelos_Click(object sender, EventArgs e)
        {
            PopulateDataGrid();
        }

        private void radioButton1_Click(object sender, EventArgs e)
        {
            PopulateDataGrid();
        }

        private void dgvModels_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            // RowIndex is -1 for the header row, which has no model behind it.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
            {
                rowIndex = e.RowIndex;
                // The menu is rebuilt per click; helicopter rows get rotor items chosen by
                // attachRotor, e.g. a row with attachRotor true offers Modify and Remove,
                // otherwise Add.
                contextMenuStrip1.Items.Clear();
                contextMenuStrip1.Items.Add("Delete");
                if (rbHelos.Checked)
                {
                    if (profile.offlineDB.helicopters[rowIndex].attachRotor)
                    {
                        contextMenuStrip1.Items.Add("Modify rotor");
                        contextMenuStrip1.Items.Add("Remove rotor");
                    }
                    else
                        contextMenuStrip1.Items.Add("Add rotor");
                }

                contextMenuStrip1.Show(dgvModels, e.Location);
                contextMenuStrip1.Show(Cursor.Position);
            }
        }

        private void dgvModels_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Column 0 (title) is read-only and skipped; other text edits are upper-cased, e.g.
            // "egll" becomes "EGLL". The null check avoids ToString on an emptied cell.
            if (e.ColumnIndex > 0 && dgvModels.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                dgvModels.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = dgvModels.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString().ToUpper();
        }

        private void radioButton2_Click(object sender, EventArgs e)
        {
            PopulateDataGrid();
        }

        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Items are matched by their text, so these strings must equal the ones added in
            // dgvModels_CellMouseUp.
            if (e.ClickedItem.Text.Equals("Delete"))
            {
                if (rbHelos.Checked)
                    profile.offlineDB.helicopters.RemoveAt(rowIndex);
                if (rbMilitary.Checked)
                    profile.offlineDB.militaryplanes.RemoveAt(rowIndex);
                if (rbGAPlanes.Checked)
                    profile.offlineDB.gaplanes.RemoveAt(rowIndex);
                // Rebinding refreshes the grid after the removal so row indexes match the list
                // again.
                PopulateDataGrid();
            }

            if (e.ClickedItem.Text.Equals("Add rotor") || e.ClickedItem.Text.Equals("Modify rotor"))
            {
                // The dialog receives the helicopter's model object itself and is shown modally
                // over this form.
                AddRotorDlg dlg = new AddRotorDlg(profile.offlineDB.helicopters[rowIndex]);
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ShowDialog(this);
            }

            // Only the flag is cleared; the next right-click on this row then offers "Add rotor".
            if (e.ClickedItem.Text.Equals("Remove rotor"))
                profile.offlineDB.helicopters[rowIndex].attachRotor = false;
        }
    }
}
