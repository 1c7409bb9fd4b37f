using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia.Helpers
{
    public class SimAISettings : Form
    {

    }
}
