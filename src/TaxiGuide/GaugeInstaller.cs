/*
 * Loads the panel configuration found beside the loaded aircraft into a PanelCfg, lets the user
 * add, remove and reorder its gauge windows in memory, and writes it back on Save. The list box
 * mirrors panelCfg.twoDPanels.windows index for index, so every edit is followed by ShowWindows,
 * which rebuilds the list and picks the selection. When no file is found, the editing and Save
 * buttons are disabled and panelCfg stays null, leaving only Cancel usable.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BellaRia.Configfiles;

namespace BellaRia.TaxiGuide
{
    /// <summary>
    /// Adds the taxi guide gauge window to the panel.cfg of the aircraft the simulator reports as
    /// loaded (panel\panel.cfg beside its aircraft file). Save renames the original file to
    /// panel.cfg_orig once, writes the new one and reloads the user aircraft.
    /// </summary>
    public partial class GaugeInstaller : Form
    {
        private FileInfo panelFile;
        private PanelCfg panelCfg;

        public GaugeInstaller()
        {
            InitializeComponent();
            string airFile = MainDialog.Instance.airFile;
            if (!string.IsNullOrEmpty(airFile))
                panelFile = new FileInfo(Path.Combine(Path.GetDirectoryName(airFile), "panel", "panel.cfg"));
            // Both a missing aircraft file and a panel folder without panel.cfg end up here, and
            // the handlers that use panelCfg must not run after this return.
            if (panelFile == null || !panelFile.Exists)
            {
                lPanel.Text = "No panel.cfg found for the loaded aircraft";
                bInstall.Enabled = bRemove.Enabled = bUp.Enabled = bDown.Enabled = bSave.Enabled = false;
                return;
            }
            lPanel.Text = panelFile.FullName;
            panelCfg = new PanelCfg(panelFile);
            panelCfg.ReadData(new StreamReader(panelFile.FullName, Encoding.Default)).Close();
            ShowWindows(-1);
        }

        private void ShowWindows(int selected)
        {
            lbWindows.Items.Clear();
            foreach (WindowSection win in panelCfg.twoDPanels.windows)
                lbWindows.Items.Add("Window" + Definitions.make2Digits(win.windowNum) + "=" + win.name);
            // Math.Min keeps the index in range: -1 clears the selection. After Install with 3
            // windows, ShowWindows(3) selects index 3 if the list grew to 4 entries, or index 2 if
            // it did not.
            lbWindows.SelectedIndex = Math.Min(selected, lbWindows.Items.Count - 1);
        }

        private void bInstall_Click(object sender, EventArgs e)
        {
            panelCfg.AddGauges();
            ShowWindows(lbWindows.Items.Count);
        }

        private void bRemove_Click(object sender, EventArgs e)
        {
            panelCfg.RemoveGauges();
            ShowWindows(-1);
        }

        private void bUp_Click(object sender, EventArgs e)
        {
            int i = lbWindows.SelectedIndex;
            // The move is requested by window number, and the selection follows the window only
            // when the call reports that a move happened.
            if (i >= 0 && panelCfg.MoveWindowUp(panelCfg.twoDPanels.windows[i].windowNum))
                ShowWindows(i - 1);
        }

        private void bDown_Click(object sender, EventArgs e)
        {
            int i = lbWindows.SelectedIndex;
            if (i >= 0 && panelCfg.MoveWindowDown(panelCfg.twoDPanels.windows[i].windowNum))
                ShowWindows(i + 1);
        }

        private void bSave_Click(object sender, EventArgs e)
        {
            string orig = panelFile.FullName + "_orig";
            if (!File.Exists(orig))
                File.Move(panelFile.FullName, orig);
            // The file is written with the same Encoding.Default used to read it, replacing any
            // earlier content.
            using (StreamWriter writer = new StreamWriter(panelFile.FullName, false, Encoding.Default))
                panelCfg.WriteData(writer);
            MainDialog.Instance.ReloadAircraft();
            Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
