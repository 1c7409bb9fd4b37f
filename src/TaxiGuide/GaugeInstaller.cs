using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia.TaxiGuide
{
    public class GaugeInstaller : Form
    {

    }
}
