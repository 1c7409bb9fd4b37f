/*
 * Binds the traffic density dialog to the shared Definitions instance. The constructor loads the
 * stored general aviation, helicopter and military percentages and the engine shutdown flag into
 * the controls. Each change handler then writes its value straight back, so an edit takes effect
 * at once and Close has nothing left to save.
 */
using System;
using System.Windows.Forms;

namespace BellaRia.OfflineTraffic
{
    public partial class OfflineTrafficPercentages : Form
    {
        public OfflineTrafficPercentages()
        {
            InitializeComponent();

            // Setting Value throws if the stored number lies outside the control's
            // Minimum/Maximum. Handlers are already wired by InitializeComponent, so any value
            // differing from the designer default of 100 fires ValueChanged and writes the same
            // number back.
            nudGaPerc.Value = Convert.ToDecimal(Definitions.Instance.OfflineTrafficPercentGA);
            nudHeliPerc.Value = Convert.ToDecimal(Definitions.Instance.OfflineTrafficPercentHelo);
            nudMilPerc.Value = Convert.ToDecimal(Definitions.Instance.OfflineTrafficPercentMil);

            cbPreventShutdown.Checked = Definitions.Instance.PreventEngineShutdown;
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void nudGaPerc_ValueChanged(object sender, EventArgs e)
        {
            Definitions.Instance.OfflineTrafficPercentGA = Convert.ToDouble(nudGaPerc.Value);
        }

        private void nudHeliPerc_ValueChanged(object sender, EventArgs e)
        {
            Definitions.Instance.OfflineTrafficPercentHelo = Convert.ToDouble(nudHeliPerc.Value);
        }

        private void nudMilPerc_ValueChanged(object sender, EventArgs e)
        {
            Definitions.Instance.OfflineTrafficPercentMil = Convert.ToDouble(nudMilPerc.Value);
        }

        private void cbPreventShutdown_Click(object sender, EventArgs e)
        {
            // This runs on Click, and by then Checked already shows the toggled state.
            Definitions.Instance.PreventEngineShutdown = cbPreventShutdown.Checked;
        }
    }
}
