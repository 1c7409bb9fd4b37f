using System;
using System.Windows.Forms;
using BellaRia.Database;

namespace BellaRia
{
    /// <summary>
    /// Lists the scenery areas that SceneryFinder reads, highest layer first, and offers the
    /// MAKERWYS runway import.
    /// </summary>
    public partial class SceneryDisplay : Form
    {
        public SceneryDisplay()
        {
            InitializeComponent();
            SceneryFinder finder = new SceneryFinder();
            finder.ReadSceneryCfgs();
            // scenery.cfg's [General] section has no scenery path: only the areas are listed.
            foreach (SceneryElement el in finder.sections.FindAll(s => s.Local != null))
                lvScenery.Items.Add(new ListViewItem(new string[] { "" + el.Layer, el.Title, el.Local, el.Active ? "yes" : "no" }));
        }

        private void bMakerwys_Click(object sender, EventArgs e)
        {
            new MakerwysImporter().ShowDialog(this);
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
