using System;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        private void GetCurrentTime()
        {
        }

        private void bSetWeather_Click(object sender, EventArgs e)
        {
        }

        private void bMetar_Click(object sender, EventArgs e)
        {
        }

        private void bSetTime_Click(object sender, EventArgs e)
        {
        }

        private void cbAutoTime_Click(object sender, EventArgs e)
        {
        }

        private void cbAutoWeather_Click(object sender, EventArgs e)
        {
        }

        private void TimeDataReceived(SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
        }

        private void WeatherTimeLoop()
        {
        }
    }
}
