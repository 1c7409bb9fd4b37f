using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia
{
    public class AircraftDatabase : Form
    {
        private static AircraftDatabase instance;
        public static AircraftDatabase Instance
        {
            get
            {
                if (instance == null || instance.IsDisposed)
                    instance = new AircraftDatabase();
                return instance;
            }
        }
    }
}
