/*
 * Edits the AI model database kept in the shared Definitions profile. It also shows the liveries
 * installed in the simulator. On load, a SimObjectFinder scans the liveries into the tree, the
 * combo box takes the profile's model set, and the grid is built from profile.aiDB.models. A row's
 * Installed flag is set when a scanned livery has the same title. Picking a tree node or grid row
 * loads a title into the assignment fields. Add/Change and Remove then change the in-memory list
 * and rebuild the grid, and only Write database calls WriteAircraftDatabase.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BellaRia.Database;
using BellaRia.OfflineTraffic;

namespace BellaRia
{
    /// <summary>
    /// The model database of the chosen model set, shown against the liveries installed in the
    /// simulator. Changes stay in memory until "Write database".
    /// </summary>
    public partial class AircraftDatabase : Form
    {
        private static AircraftDatabase instance;
        public static AircraftDatabase Instance
        {
            get
            {
                // A closed form is disposed and cannot be shown again, so a new one replaces it.
                if (instance == null || instance.IsDisposed)
                    instance = new AircraftDatabase();
                return instance;
            }
        }

        private Definitions profile = Definitions.Instance;
        private SimObjectFinder soFinder;

        public AircraftDatabase()
        {
            InitializeComponent();
            // liveryData, which FillList and bAdd_Click search, is filled only by Scan, which runs
            // in Load.
            soFinder = new SimObjectFinder(treeView1, progressBar1);
            Load += AircraftDatabase_Load;
        }

        private void AircraftDatabase_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            soFinder.Scan();
            // The list order follows the model set numbers (CUSTOM_MODELS ... AIGAIM_MODELS).
            cbModelSet.SelectedIndex = profile.AiModelsType;
            FillList();
            Cursor.Current = Cursors.Default;
        }

        private void cbModelSet_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The index is stored before ReadAircraftDatabase, so the read uses the newly chosen
            // set.
            profile.AiModelsType = cbModelSet.SelectedIndex;
            profile.ReadAircraftDatabase();
            FillList();
        }

        private void FillList()
        {
            // The rows are rebuilt from scratch after each change. Types are joined with ";", so
            // ["A320","A321"] shows "A320;A321", and Installed uses an exact, case-sensitive title
            // match.
            dgvModels.Rows.Clear();
            foreach (AiModel ai in profile.aiDB.models)
                dgvModels.Rows.Add(ai.folderName, ai.modelName, ai.atcAirline, string.Join(";", ai.typeMappings), ai.airlineMapping,
                    soFinder.liveryData.Exists(l => l.title.Equals(ai.modelName)));
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Livery nodes read "title | variation", as SimObjectFinder builds them.
            int pos = e.Node.Text.IndexOf(" | ");
            // Requiring pos > 0 skips nodes with no separator. "B738 Air X | Air X" yields "B738
            // Air X".
            if (pos > 0)
                ShowModel(e.Node.Text.Substring(0, pos));
        }

        private void dgvModels_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is a header click, and Cells[1] is the Title column.
            if (e.RowIndex >= 0)
                ShowModel(dgvModels.Rows[e.RowIndex].Cells[1].Value.ToString());
        }

        private void ShowModel(string title)
        {
            tbModel.Text = title;
            AiModel ai = profile.GetModelFromDatabase(title);
            // A title not in the database leaves both fields blank so new values can be typed.
            tbTypes.Text = ai != null ? string.Join(";", ai.typeMappings) : "";
            tbAirline.Text = ai != null ? ai.airlineMapping : "";
        }

        /// <summary>
        /// Updates the entry of the shown title, or adds the installed livery of that title.
        /// </summary>
        private void bAdd_Click(object sender, EventArgs e)
        {
            AiModel ai = profile.GetModelFromDatabase(tbModel.Text);
            Livery lv = soFinder.liveryData.Find(l => l.title.Equals(tbModel.Text));
            // An entry needs a title known to the database or to the scanned liveries, plus a
            // non-empty type.
            if ((ai == null && lv == null) || tbTypes.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please select a model and give its ICAO type");
                return;
            }
            // An existing entry keeps its own folder and ATC data, and only its types and airline
            // are replaced, trimmed and upper-cased ("a320;a321" becomes "A320;A321").
            if (ai != null)
                profile.AddModelToDataBase(ai.folderName, ai.atcAirline, ai.uiVariation, ai.modelName, tbTypes.Text.Trim().ToUpper(),
                    tbAirline.Text.Trim().ToUpper(), ai.atcParkingTypes, ai.wingSpan);
            else
                profile.AddModelToDataBase(lv.aircraftdir.Name, lv.atcAirline, lv.uiVariation, lv.title, tbTypes.Text.Trim().ToUpper(),
                    tbAirline.Text.Trim().ToUpper(), lv.atcParkingTypes, lv.wingSpan);
            FillList();
        }

        private void bRemove_Click(object sender, EventArgs e)
        {
            AiModel ai = profile.GetModelFromDatabase(tbModel.Text);
            // An unknown title removes nothing, but the grid is still rebuilt.
            if (ai != null)
                profile.aiDB.models.Remove(ai);
            FillList();
        }

        private void bWrite_Click(object sender, EventArgs e)
        {
            profile.WriteAircraftDatabase();
        }

        private void bTransponders_Click(object sender, EventArgs e)
        {
            // Each click opens a new modal dialog centred on this form.
            new TransponderDatabase() { StartPosition = FormStartPosition.CenterParent }.ShowDialog(this);
        }

        private void bOffline_Click(object sender, EventArgs e)
        {
            new HeliMilitaryManager() { StartPosition = FormStartPosition.CenterParent }.ShowDialog(this);
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
