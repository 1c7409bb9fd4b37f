/*
 * A form reached through one shared instance that is created on first use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia
{
    public class SystemHandler : Form
    {
        private static SystemHandler instance;
        public static SystemHandler Instance
        {
            get
            {
                // A disposed form cannot be shown again, so the next read of Instance creates a
                // new one.
                if (instance == null || instance.IsDisposed)
                    instance = new SystemHandler();
                return instance;
            }
        }

        public void Initialize(LockheedMartin.Prepar3D.SimConnect.SimConnect sc, AiAircraft ac)
        {
        }
    }
}
