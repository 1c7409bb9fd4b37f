/*
 * Shows the transponder assignments held in the shared profile as grid rows and lets the user add,
 * replace or delete them. Each button either runs a modal dialog or changes the list, then
 * rebuilds the grid from the list, so grid rows always follow list order.
 */
using System;
using System.Windows.Forms;

namespace BellaRia.Database
{
    /// <summary>
    /// Lists the transponder (ICAO24) assignments. CreateTransponderEntry and AircraftChanger
    /// return to this form by its name when they close.
    /// </summary>
    public partial class TransponderDatabase : Form
    {
        private Definitions profile = Definitions.Instance;

        public TransponderDatabase()
        {
            InitializeComponent();
            Load += TransponderDatabase_Load;
        }

        private void TransponderDatabase_Load(object sender, EventArgs e)
        {
            FillList();
        }

        private void FillList()
        {
            // Clearing first keeps each refill from stacking a second copy of every row.
            dgvTransponders.Rows.Clear();
            foreach (Icao24Assignment a in profile.transponderDB.TransponderAssignments)
                dgvTransponders.Rows.Add(a.Icao24Str, a.typeIcao, a.title, a.exclusive);
        }

        private Icao24Assignment Selected()
        {
            if (dgvTransponders.SelectedRows.Count == 0) return null;
            // The grid row index doubles as the list index, which holds only because FillList adds
            // the rows in list order.
            return profile.transponderDB.TransponderAssignments[dgvTransponders.SelectedRows[0].Index];
        }

        private void bNew_Click(object sender, EventArgs e)
        {
            new CreateTransponderEntry() { StartPosition = FormStartPosition.CenterParent }.ShowDialog(this);
            FillList();
        }

        private void bChange_Click(object sender, EventArgs e)
        {
            Icao24Assignment a = Selected();
            if (a == null) return;
            // ShowDialog blocks until the changer closes, so the FillList below shows its result.
            new AircraftChanger(a) { StartPosition = FormStartPosition.CenterParent }.ShowDialog(this);
            FillList();
        }

        private void bDelete_Click(object sender, EventArgs e)
        {
            Icao24Assignment a = Selected();
            if (a == null) return;
            profile.transponderDB.TransponderAssignments.Remove(a);
            // The removal is saved to the profile file right away, before the grid is rebuilt.
            profile.WriteXML();
            FillList();
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
