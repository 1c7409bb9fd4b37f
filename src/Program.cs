/*
 * Enables visual styles and runs the shared MainDialog instance as the application's main form.
 */
using System;
using System.Windows.Forms;

namespace BellaRia
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(MainDialog.Instance);
        }
    }
}
