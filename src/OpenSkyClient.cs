using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BellaRia
{
    public class OpenSkyClient : BellaRia.OnlineClient.OnlineClientSC
    {
        public void GetFlightData(AiAircraft acft)
        {
        }
    }
}
