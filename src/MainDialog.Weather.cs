using System;
using System.Linq;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        /// <summary>
        /// When the simulator's clock was last set from the online time.
        /// </summary>
        private DateTime lastTimeSet;

        private void GetCurrentTime()
        {
            dateTimeUtc = googleTimeClient.GetUtcTime();
            utcOffestSeconds = 0;
        }

        /// <summary>
        /// Sets the closest station's weather everywhere in the simulator.
        /// </summary>
        private void bSetWeather_Click(object sender, EventArgs e)
        {
            closestMetar = noaaClient.GetMetars(userPosition, allMetars);
            lastMetar = DateTime.Now;
            if (closestMetar == null)
                return;
            simconnect.WeatherSetModeGlobal();
            simconnect.WeatherSetObservation(0, closestMetar.GetSimMetar(true));
        }

        private void bMetar_Click(object sender, EventArgs e)
        {
            closestMetar = noaaClient.GetMetars(userPosition, allMetars);
            lastMetar = DateTime.Now;
            MessageBox.Show(string.Join("\n", allMetars.Values.Select(m => m.raw)), "METAR");
        }

        /// <summary>
        /// Sets the simulator's clock to the online UTC.
        /// </summary>
        private void bSetTime_Click(object sender, EventArgs e)
        {
            DateTime utc = dateTimeUtc.AddSeconds(utcOffestSeconds);
            simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.ZULU_YEAR_SET, (uint)utc.Year, NOTIFICATION_GROUPS.GROUP_TIME, SIMCONNECT_EVENT_FLAG.DEFAULT);
            simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.ZULU_DAY_SET, (uint)utc.DayOfYear, NOTIFICATION_GROUPS.GROUP_TIME, SIMCONNECT_EVENT_FLAG.DEFAULT);
            simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.ZULU_HOURS_SET, (uint)utc.Hour, NOTIFICATION_GROUPS.GROUP_TIME, SIMCONNECT_EVENT_FLAG.DEFAULT);
            simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.ZULU_MINUTES_SET, (uint)utc.Minute, NOTIFICATION_GROUPS.GROUP_TIME, SIMCONNECT_EVENT_FLAG.DEFAULT);
            lastTimeSet = DateTime.Now;
        }

        private void cbAutoTime_Click(object sender, EventArgs e)
        {
            profile.AutoRefreshTime = cbAutoTime.Checked;
        }

        private void cbAutoWeather_Click(object sender, EventArgs e)
        {
            profile.AutoRefreshWeather = cbAutoWeather.Checked;
        }

        private void TimeDataReceived(SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            simTime = (timeStruct)data.dwData[0];
        }

        /// <summary>
        /// Once a second while connected: asks for the sim time, and with auto refresh sets the
        /// weather every minute (connect and a weather-mode change back-date lastMetar to force
        /// it) and the clock every 15 minutes, as often as the online time is read again.
        /// </summary>
        private void WeatherTimeLoop()
        {
            simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_TIME, DEFINITIONS.TIMEDATA, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
            if (profile.AutoRefreshWeather && lastMetar < DateTime.Now.AddMinutes(-1))
                bSetWeather_Click(null, null);
            if (profile.AutoRefreshTime && lastTimeSet < DateTime.Now.AddMinutes(-15))
                bSetTime_Click(null, null);
        }
    }
}
