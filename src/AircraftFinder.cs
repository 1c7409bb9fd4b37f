/*
 * Lets the user pick an installed livery to replace the model of one AI aircraft. Initialize must
 * run first: it stores the aircraft, scans liveries into the tree if the tree is still empty, and
 * shows the current callsign, title and type. Change, also reached by double-clicking the tree,
 * passes the aircraft's objectId, the chosen title and the upper-cased type to
 * MainDialog.Instance.ChangeModelForAircraft, then closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia
{
    /// <summary>
    /// "Change model" of the traffic grid: the installed liveries, one of which the AI aircraft
    /// is created again with.
    /// </summary>
    public partial class AircraftFinder : Form
    {
        private static AircraftFinder instance;
        public static AircraftFinder Instance
        {
            get
            {
                // A disposed form is replaced, and a new form scans again on its first Initialize.
                if (instance == null || instance.IsDisposed)
                    instance = new AircraftFinder();
                return instance;
            }
        }

        private AiAircraft aircraft;
        private SimObjectFinder soFinder;

        public AircraftFinder()
        {
            InitializeComponent();
            // No progress bar is given, unlike the database form.
            soFinder = new SimObjectFinder(treeView1, null);
        }

        public void Initialize(AiAircraft ac)
        {
            aircraft = ac;
            // The tree keeps its nodes while the form lives, so later calls skip the scan.
            if (treeView1.Nodes.Count == 0)
                soFinder.Scan();
            lbCurrent.Text = ac == null ? "" : ac.callsign + ": " + ac.title;
            tbType.Text = ac == null ? "" : ac.displayedType;
        }

        private void bChange_Click(object sender, EventArgs e)
        {
            // Livery nodes read "title | variation", as SimObjectFinder builds them.
            int pos = treeView1.SelectedNode == null ? -1 : treeView1.SelectedNode.Text.IndexOf(" | ");
            // pos <= 0 also covers no selection and nodes without the " | " separator.
            if (aircraft == null || pos <= 0)
            {
                MessageBox.Show("Please select a model");
                return;
            }
            MainDialog.Instance.ChangeModelForAircraft(aircraft.objectId, treeView1.SelectedNode.Text.Substring(0, pos), tbType.Text.Trim().ToUpper());
            Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
