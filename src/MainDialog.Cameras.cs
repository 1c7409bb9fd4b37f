using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BellaRia.ConfigFiles;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        private uint tunedFrequency;

        /// <summary>
        /// Reads cameras.cfg of the simulator's documents folder; true when it has the AI traffic camera.
        /// </summary>
        private bool IsCamerasCfgAdjusted()
        {
            camerasCfgFileName = Path.Combine(profile.simDocumentsPath, "cameras.cfg");
            if (!File.Exists(camerasCfgFileName))
                return false;
            selectedCamerasCfg = new CamerasCfg();
            selectedCamerasCfg.ReadCfg(camerasCfgFileName);
            return selectedCamerasCfg.aiTrafficCamTitle != null;
        }

        /// <summary>
        /// Adds the AI traffic camera to cameras.cfg; the views that need it are offered from the next connect.
        /// </summary>
        private void AdjustCamerasCfg()
        {
            if (selectedCamerasCfg == null)
            {
                MessageBox.Show("No cameras.cfg found in " + profile.simDocumentsPath);
                return;
            }
            if (selectedCamerasCfg.aiTrafficCamTitle == null)
            {
                selectedCamerasCfg.AddAiTrafficCamera();
                selectedCamerasCfg.WriteCfg();
            }
            disableAiView = false;
            bEnableAiView.Visible = false;
        }

        /// <summary>
        /// The user aircraft's aircraft.cfg, read when its data arrives; its own virtual cockpit counts as well.
        /// </summary>
        private void ReadAircraftCfg()
        {
            selectedAircraftCfg = new AircraftCfg(aircraftName.title);
            selectedAircraftCfg.ReadCfg(Path.Combine(Path.GetDirectoryName(airFile), "aircraft.cfg"));
            if (selectedCamerasCfg != null && selectedAircraftCfg.cameraDefinitions.Exists(c => "Virtual Cockpit".Equals(c.title)))
                selectedCamerasCfg.vcfound = true;
        }

        /// <summary>
        /// The Earth icon shows the connection; a click connects or disconnects.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            if (buttonDisconnect.Enabled)
                buttonDisconnect_Click(null, null);
            else
                buttonConnect_Click(null, null);
        }

        /// <summary>
        /// The per-second view loop that SwitchToAiView starts: follows a re-created aircraft again,
        /// tunes COM1 to the followed AI, and while autospotting moves the view and switches to
        /// another aircraft after the chosen minutes.
        /// </summary>
        private void ViewDataReceived(SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            if (restoreViewedCallsign != null)
            {
                AiAircraft restored = aiHandler.liveAI.Find(a => a.callsign == restoreViewedCallsign && viewableAIObjectIds.Contains(a.objectId));
                if (restored != null)
                {
                    restoreViewedCallsign = null;
                    SwitchToAiView(restored.objectId);
                }
                return;
            }
            // The AI's frequency comes as BCD16, as COM_RADIO_SET takes it.
            if (autotuneRadios && followedAi != null && followedAi.comFrequency > 0 && (uint)followedAi.comFrequency != tunedFrequency)
            {
                tunedFrequency = (uint)followedAi.comFrequency;
                simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.COM_RADIO_SET, tunedFrequency, NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.DEFAULT);
            }
            if (!autoSpottingOn)
                return;
            // The first seconds of a view tilt and zoom it; the pan timer turns it to the side.
            if (++viewProcess <= 3)
            {
                panViewDirection = viewLeft ? 0 : 1;
                simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, viewUp ? EVENTS.PAN_UP : EVENTS.PAN_DOWN, 1, NOTIFICATION_GROUPS.GROUP_VIEW, SIMCONNECT_EVENT_FLAG.DEFAULT);
                simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, zoomIn ? EVENTS.ZOOM_IN : EVENTS.ZOOM_OUT, 1, NOTIFICATION_GROUPS.GROUP_VIEW, SIMCONNECT_EVENT_FLAG.DEFAULT);
            }
            if ((DateTime.Now - lastAiSwitch).TotalMinutes >= profile.AutoSpotMinutes)
            {
                lastAiSwitch = DateTime.Now;
                AiAircraft next = NextAutoSpotAircraft();
                if (next != null)
                    SwitchToAiView(next.objectId);
            }
        }

        /// <summary>
        /// A random viewable aircraft other than the followed one, from those in the preferred
        /// traffic states when there are any.
        /// </summary>
        private AiAircraft NextAutoSpotAircraft()
        {
            List<AiAircraft> candidates = aiHandler.liveAI.FindAll(a => a != followedAi && viewableAIObjectIds.Contains(a.objectId));
            List<AiAircraft> preferred = candidates.FindAll(a =>
                (profile.AutoSpotPreferLanding && ((a.trafficState >= TRAFFICSTATE.LANDING && a.trafficState <= TRAFFICSTATE.ROLLOUT) || (profile.AutoSpotIncludeTaxi && a.trafficState == TRAFFICSTATE.TAXI_IN)))
                || (profile.AutoSpotPreferTakeoff && (a.trafficState == TRAFFICSTATE.TAKEOFF_ROLL || a.trafficState == TRAFFICSTATE.TAKEOFF))
                || (profile.AutoSpotPreferPushPark && (a.trafficState == TRAFFICSTATE.PUSHBACK_START || a.trafficState == TRAFFICSTATE.PUSHBACK || a.trafficState == TRAFFICSTATE.SPOOL_DOWN)));
            if (preferred.Count > 0)
                candidates = preferred;
            return candidates.Count > 0 ? candidates[rnd.Next(candidates.Count)] : null;
        }
    }
}
