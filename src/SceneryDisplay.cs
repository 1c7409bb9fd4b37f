using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia
{
    public class SceneryDisplay : Form
    {

    }
}
