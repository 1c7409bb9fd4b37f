using System;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using BellaRia.Database;

namespace BellaRia
{
    public partial class MainDialog
    {
        /// <summary>
        /// Stops a running route finder. Connected in SimAI mode with an airway route type, a new one
        /// is shown on this thread without a modal state, as the feed window (see OnlineClientSC), and
        /// EnqueueRouteRequest sends the flights through it.
        /// </summary>
        private void InitRouteFinder()
        {
            if (RouteFinderWindow != null) RouteFinderWindow._StopMe = true;
            RouteFinderWindow = null;
            if (!SimConnectActive || profile.mode != OPERATION_MODE.SIMAI || profile.RouteType == ROUTING_TYPE.STRAIGHT || profile.Datasource == DATASOURCE.OPENSKY)
                return;
            OnlineClient.RouteFinderSC finder = new OnlineClient.RouteFinderSC();
            finder.FormClosed += new FormClosedEventHandler(RouteFinderWindow_FormClosed);
            finder.Show();
            RouteFinderWindow = finder;
        }

        /// <summary>
        /// Hybrid switching, on each data reply of an AI aircraft. Within the approach distance of its
        /// destination a live aircraft gets a flight plan to land with. Beyond it, an aircraft past the
        /// departure threshold (height above ground, or distance from its departure) becomes live: a
        /// flight-plan aircraft through a new object, an offline one (still in mode HYBRID) in place.
        /// A new object's reply (SWITCH_TO_SIMAI_AIRCRAFT / SWITCH_TO_LIVE_AIRCRAFT) removes the old;
        /// the grid row of the old object goes at once.
        /// </summary>
        private void HybridLoop(AiAircraft ac)
        {
            AirportInformation fromAp = profile.rwDB.GetAirport(ac.fromICAO), toAp = profile.rwDB.GetAirport(ac.toICAO);
            double toDist = toAp == null ? double.MaxValue : GeoCalc.distanceFeet(ac.currentLoc, toAp.MyLocation) / Definitions.NmInFeet;
            if (toDist < profile.HybridApproachThreshold)
            {
                if (ac.mode != OPERATION_MODE.LIVE) return;
                fromAp = fromAp ?? toAp;
                ac.mode = OPERATION_MODE.SIMAI;
                ac.trafficState = TRAFFICSTATE.SIMAI_ENROUTE;
                ac.aifp = new AiFlightPlan(fromAp.icao, fromAp.latitude, fromAp.longitude, toAp.icao, toAp.latitude, toAp.longitude, Convert.ToInt32(ac.currentLoc.Altitude));
                ac.aifp.waypoints.Add(ac.currentLoc.clone());
                ac.aifp.fpPos = 1;
                ac.aifp.writeIFRPlanToFile();
                int id;
                if (!int.TryParse(ac.flightnumber, out id)) id = 1;
                ac.removeFromView(dataGridView1);
                createSimObjectFIFO.Enqueue(ac);
                simconnect.AICreateEnrouteATCAircraft(ac.title, ac.callsign, id, ac.aifp.flightPlanFile, ac.aifp.fpPos, false, DATA_REQUESTS.SWITCH_TO_SIMAI_AIRCRAFT);
            }
            else if (ac.mode != OPERATION_MODE.LIVE && fromAp != null && (profile.HybridDepartureSwitchByDist
                ? GeoCalc.distanceFeet(ac.currentLoc, fromAp.MyLocation) / Definitions.NmInFeet > profile.HybridDepartureThresholdDist
                : ac.currentLoc.AltAGL > profile.HybridDepartureThresholdAlt))
            {
                if (ac.mode == OPERATION_MODE.HYBRID)
                {
                    aiHandler.SwitchOfflineToLive(ac);
                    return;
                }
                ac.mode = OPERATION_MODE.LIVE;
                ac.switchedToLive = true;
                ac.startLocation = new SIMCONNECT_DATA_INITPOSITION
                {
                    Latitude = ac.currentLoc.Latitude, Longitude = ac.currentLoc.Longitude, Altitude = ac.currentLoc.Altitude,
                    Pitch = ac.currentLoc.Pitch, Bank = ac.currentLoc.Bank, Heading = ac.currentLoc.Heading, Airspeed = Convert.ToUInt32(ac.currentLoc.AirSpeed)
                };
                ac.removeFromView(dataGridView1);
                createSimObjectFIFO.Enqueue(ac);
                simconnect.AICreateNonATCAircraft(ac.title, ac.callsign, ac.startLocation, DATA_REQUESTS.SWITCH_TO_LIVE_AIRCRAFT);
            }
        }
    }
}
