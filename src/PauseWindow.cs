using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia
{
    /// <summary>
    /// Shown modally while the simulator is paused; the unpause event closes it.
    /// </summary>
    public partial class PauseWindow : Form
    {
        public PauseWindow()
        {
            InitializeComponent();
        }
    }
}
