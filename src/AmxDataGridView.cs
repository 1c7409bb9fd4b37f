using System.Windows.Forms;

namespace BellaRia
{
    /// <summary>
    /// The traffic grid: a DataGridView that paints without flicker.
    /// </summary>
    public class AmxDataGridView : DataGridView
    {
        public AmxDataGridView()
        {
            DoubleBuffered = true;
        }
    }
}
