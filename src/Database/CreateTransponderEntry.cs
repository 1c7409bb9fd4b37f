/*
 * Form for adding one transponder assignment: the user types a hexadecimal transponder ID, picks
 * an aircraft type code from a list filled from profile.icaoDB, and picks a livery by
 * double-clicking a row in a grid filled from profile.aiDB. Load fills both lists, and the
 * double-click copies the row's model name into the read-only livery box. Submit checks that both
 * boxes are filled, builds an Icao24Assignment, appends it to profile.transponderDB and writes the
 * profile out. The form then clears itself for another entry instead of closing, and closing it
 * activates the open form named TransponderDatabase.
 */
using System;
using System.Windows.Forms;

namespace BellaRia.Database
{
    public partial class CreateTransponderEntry : Form
    {
        private Definitions profile = Definitions.Instance;

        public CreateTransponderEntry()
        {
            InitializeComponent();
            this.tbIcaoId.Text = "";
            this.tbCurrentModel.Text = "";
            this.Load += AircraftFinder_Load;
            this.FormClosing += ProfileForm_FormClosing;
        }

        private void AircraftFinder_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            FillList();
            foreach (AircraftCode ac in profile.icaoDB.AircraftCodes) cbAcType.Items.Add(ac.ICAO);
            cbAcType.SelectedIndex = 0;
            Cursor.Current = Cursors.Default;
        }

        private void ProfileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Application.OpenForms["TransponderDatabase"].Activate();
        }

        private void buttonSubmit_Click(object sender, EventArgs e)
        {
            
            if(tbIcaoId.Text == null || tbIcaoId.Text.Length == 0)
            {
                MessageBox.Show("Please provide ICAO 24 ID");
                return;
            }
            if(tbCurrentModel.Text == null || tbCurrentModel.Text.Length == 0)
            {
                MessageBox.Show("Please select aircraft livery");
                return;
            }
            Icao24Assignment newA = new Icao24Assignment();
            // The ID is parsed as base 16 and stored as decimal text, so "ff" becomes "255"; the
            // KeyPress filter keeps typed input to hex digits.
            newA.icao24 = Convert.ToInt64(tbIcaoId.Text.ToLower(), 16).ToString();
            newA.typeIcao = cbAcType.SelectedItem.ToString();
            newA.title = tbCurrentModel.Text;
            newA.exclusive = cbExclusive.Checked;
            profile.transponderDB.TransponderAssignments.Add(newA);
            profile.WriteXML();

            // Resetting the inputs lets the user add another assignment without reopening the
            // form; the livery has to be picked again.
            tbIcaoId.Text = "";
            tbCurrentModel.Text = "";
            cbAcType.SelectedIndex = 0;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void dgvAirPlanes_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            int rowIndex = e.RowIndex;
            // The row index is -1 when the column header is double-clicked, so that case is
            // ignored.
            if (rowIndex < 0) return;

            dgvAirPlanes.ClearSelection();
            dgvAirPlanes.Rows[rowIndex].Selected = true;
            DataGridViewRow row = dgvAirPlanes.SelectedRows[0];
            // Cell 3 is the Model column, which FillList fills from ai.modelName; an empty model
            // leaves the current livery choice unchanged.
            DataGridViewCell c = row.Cells[3];
            if (c != null && c.Value != null)
            {
                string model = row.Cells[3].Value.ToString();
                if (model != null && model.Length > 0)
                {
                    tbCurrentModel.Text = model;
                   
                }
            }
        }

        /// <summary>
        /// This also runs on Enter, because the filter button is the form's AcceptButton.
        /// </summary>
        private void buttonFilter_Click(object sender, EventArgs e)
        {
            FillList();
        }

        private void FillList()
        {
            dgvAirPlanes.Rows.Clear();
            foreach (AiModel ai in profile.aiDB.models)
            {
                // An empty filter shows every model; otherwise a model is skipped only when the
                // filter text appears, ignoring case, in none of folder, airline, variation or
                // model name.
                if (tbfilter.Text != null && tbfilter.Text.Length > 0)
                {
                    if (!ai.folderName.ToLower().Contains(tbfilter.Text.ToLower()) &&
                       !ai.atcAirline.ToLower().Contains(tbfilter.Text.ToLower()) &&
                       !ai.uiVariation.ToLower().Contains(tbfilter.Text.ToLower()) &&
                       !ai.modelName.ToLower().Contains(tbfilter.Text.ToLower()))
                        continue;
                }
                DataGridViewRow r = new DataGridViewRow();
                r.CreateCells(dgvAirPlanes);
                r.Cells[0].Value = ai.folderName;
                r.Cells[1].Value = ai.atcAirline;
                r.Cells[2].Value = ai.uiVariation;
                r.Cells[3].Value = ai.modelName;
                string s = "";
                // The type mappings are joined with ';' and the trailing separator is dropped, so
                // ["A320","A321"] gives "A320;A321"; with no mappings the cell stays empty.
                foreach (string t in ai.typeMappings)
                {
                    s += t + ";";
                }
                if (s.Length > 0) r.Cells[4].Value = s.Substring(0, s.Length - 1);
                dgvAirPlanes.Rows.Add(r);
            }
        }

        /// <summary>
        /// Only hex digits in either case and backspace get through; any other key is marked
        /// handled, so it is not typed.
        /// </summary>
        private void tbIcaoId_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                case 'a':
                case 'b':
                case 'c':
                case 'd':
                case 'e':
                case 'f':
                case 'A':
                case 'B':
                case 'C':
                case 'D':
                case 'E':
                case 'F':
                case '\b':
                    break;
                default: e.Handled = true; break;
            }
                
        }

        
    }
}
