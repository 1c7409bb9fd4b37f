using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia.TaxiGuide
{
    public class GaugeServer : Form
    {
        public GaugeServer(int port, InputDialog owner)
        {
        }

        public void StartListening()
        {
        }

        public void Send(string response)
        {
        }

        public void StopAndClose()
        {
        }
    }
}
