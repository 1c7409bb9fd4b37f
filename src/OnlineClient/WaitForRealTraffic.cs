using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia.OnlineClient
{
    public class WaitForRealTraffic : Form
    {

    }
}
