using System;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        private void SetModelDbImage()
        {
        }

        private void pictureBoxModelDB_Click(object sender, EventArgs e)
        {
        }
    }
}
