using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia
{
    public class AircraftFinder : Form
    {
        private static AircraftFinder instance;
        public static AircraftFinder Instance
        {
            get
            {
                if (instance == null || instance.IsDisposed)
                    instance = new AircraftFinder();
                return instance;
            }
        }

        public void Initialize(AiAircraft ac)
        {
        }
    }
}
