using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia
{
    public class AirportSelection : Form
    {
        public delegate void SelectionDelegate(string icao);
        public event SelectionDelegate OnItemSelected;

        public AirportSelection(List<string> icaos)
        {
        }
    }
}
