using System;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        private void ShowWaitWindow()
        {
        }

        private void CloseWaitWindow()
        {
        }
    }
}
