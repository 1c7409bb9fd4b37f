using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        /// <summary>
        /// Shows the picture of the model set in use: the PNG beside its database in the
        /// installation folder (e.g. Default\BellaRia_Aircraft_DB_custom.png), if there is one.
        /// </summary>
        private void SetModelDbImage()
        {
            string image = Path.Combine(profile.modelDatabasePath, Path.ChangeExtension(profile.aircraftFile, "png"));
            pictureBoxModelDB.Image = File.Exists(image) ? Image.FromFile(image) : null;
        }

        private void pictureBoxModelDB_Click(object sender, EventArgs e)
        {
            buttonAcDb_Click(sender, e);
        }
    }
}
