using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia
{
    /// <summary>
    /// Picker for the taxi guide when several airports lie in range: the chosen ICAO is handed to
    /// OnItemSelected, then the form closes.
    /// </summary>
    public partial class AirportSelection : Form
    {
        public delegate void SelectionDelegate(string icao);
        public event SelectionDelegate OnItemSelected;

        public AirportSelection(List<string> icaos)
        {
            InitializeComponent();
            foreach (string icao in icaos)
                lbAirports.Items.Add(icao);
            if (lbAirports.Items.Count > 0)
                lbAirports.SelectedIndex = 0;
        }

        private void bSelect_Click(object sender, EventArgs e)
        {
            if (lbAirports.SelectedItem != null && OnItemSelected != null)
                OnItemSelected((string)lbAirports.SelectedItem);
            Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
