using LockheedMartin.Prepar3D.SimConnect;
using System;
using System.Windows.Forms;

namespace BellaRia
{
    public partial class MainDialog : Form
    {
        /// <summary>
        /// Disconnect from GE plugin
        /// </summary>
        public void buttonDisconnect_Click(object sender, EventArgs e)
        {
            labelTotalFlights.Text = "0";
            // The feed is asked to stop first; closeConnection closes the same client later.
            if (myOnlineClient != null)
                myOnlineClient.RequestStop();
            CloseWaitWindow();
            closeConnection();
            removedAi.Clear();
            deletedAi.Clear();
            // The captured flight ends with the session.
            capturedAircraft = null;
            lbMyFlightData.Text = "-";
            createAiBuffer.Clear();
            createSimObjectFIFO = new System.Collections.Concurrent.ConcurrentQueue<AiAircraft>();
            airportMaps.Clear();
            viewableAIObjectIds.Clear();
            // Observers belong to the connection; the saved ones are created again at connect.
            observers.Clear();
            // clear table
            dataGridView1.Rows.Clear();
            // stopping timer which controls removal of a/c from table
            simConnectionTimer.Stop();
            geLiveActive = false;
            profile.ResetVirtualHelipads();
            
            // Cleared only after closeConnection, which still needs the handler to remove the
            // injected aircraft. Its route result timer stops, or it would take the next session's results.
            if (aiHandler != null) aiHandler._StopMe = true;
            aiHandler = null;
            setButtons(true, false, false, false, false, false);
        }

        private void closeConnection()
        {
            SimConnectActive = false;
            try
            {
                pictureBox1.Image = (System.Drawing.Image)Properties.Resources.arkearth_fix;
                if (simconnect != null)
                {
                    // Period argument 0 switches each periodic request off, so the simulator stops
                    // sending position and key data before the link is disposed.
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.ONE_SECOND_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, 0, 0, 0, 0, 0);
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.USER_DATA_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, 0, 0, 0, 0, 0);
                    simconnect.RequestClientData(CLIENT_DATA_ID.KEY_EVENTS, DATA_REQUESTS.REQUEST_CLIENT_KEY_EVENTS, DEFINITIONS.CLIENT_KEY_EVENTS, 0, SIMCONNECT_CLIENT_DATA_REQUEST_FLAG.CHANGED, 0, 0, 0);
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.GE_ONE_SECOND_LOOP, DEFINITIONS.AC_DATA, SimConnect.SIMCONNECT_OBJECT_ID_USER, 0, 0, 0, 0, 0);

                
                    // Injected aircraft must be removed while the SimConnect link is still open,
                    // so this comes before Dispose.
                    if (aiHandler != null)
                        aiHandler.RemoveAllAi();
                    simconnect.Dispose();
                    simconnect = null;
                }
                if (myOnlineClient != null)
                    myOnlineClient.Close();
            }
            catch
            {
                // Any failure still drops the reference, so the next connect starts with a new
                // link.
                simconnect = null;
            }
        }
    }
}
