using System;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        private void InitRouteFinder()
        {
        }

        private void HybridLoop(AiAircraft ac)
        {
        }
    }
}
