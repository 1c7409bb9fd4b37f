using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia.OnlineClient
{
    public class OnlineClientSC : Form
    {
        public event EventHandler ShutDownClient;

        public virtual void RequestStop()
        {
        }
    }
}
