/*
 * Connects the main form's settings buttons, taxi guidance, runway cameras and AI attachments to
 * the simulator through the shared simconnect session. Taxi guidance turns a chosen route of graph
 * edges into a list of lamp positions in lampLocs, spawns one taxilight object per position and
 * removes them again when the guide dialog closes. Runway cameras are SimConnect observers kept in
 * the observers list; an observer with no altitude is queued in observerCreateFiFo until a
 * ground-info reply supplies it. AI helpers attach rotors, tugs and trackers to aircraft, queueing
 * the aircraft in AttachToAiFiFo before the request so the reply can be matched. Most SimConnect
 * calls here assume simconnect is non-null, and only some methods check it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using System.Collections.Concurrent;
using BellaRia.Database;
using BellaRia.RunwayCam;
using BellaRia.TaxiGuide;
using BellaRia.OfflineTraffic;
using BellaRia.Helpers;
using Timer = System.Timers.Timer;

namespace BellaRia
{
    public partial class MainDialog : Form
    {
        #region simconnect Event function interface
        /// <summary>
        /// Clears each freeze flag that is set and sends the matching toggle event for that
        /// aircraft only, so a second call sends nothing. Because the events are toggles, the local
        /// flags must match the simulator's state or the toggle would freeze the aircraft instead.
        /// </summary>
        public void UnFreeze(AiAircraft aic)
        {
            String cc = "";
            if (aic.isLatLonFrozen)
            {
                aic.isLatLonFrozen = false;
                cc+=" latlon ";

                simconnect.TransmitClientEvent(aic.objectId, EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
            if (aic.isAltFrozen)
            {
                aic.isAltFrozen = false;
                cc += " alt ";
                simconnect.TransmitClientEvent(aic.objectId, EVENTS.FREEZE_ALTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
            if (aic.isAttFrozen)
            {
                aic.isAttFrozen = false;
                cc += " att ";
                simconnect.TransmitClientEvent(aic.objectId, EVENTS.FREEZE_ATTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
        }
        #endregion simconnect Event function interface
     
        private void cbHeliMil_Click(object sender, EventArgs e)
        {
            // The check box state is copied straight into the profile, with no further effect
            // here.
            this.profile.AddOfflineTraffic = this.cbHeliMil.Checked;
        }

        private void nudMilCount_ValueChanged(object sender, EventArgs e)
        {
            // The numeric control's decimal value becomes the profile's offline traffic percentage
            // as a double.
            this.profile.OfflineTrafficPercent = Convert.ToDouble(nudMilCount.Value);
        }

        #region create requests for SimConnect
        /// <summary>
        /// Returns the lowest request id at or above CREATE_AI_CHASER_BASE, up to 8499, that no
        /// offline traffic aircraft holds as its chaserCreateRequest, so each pending create gets
        /// its own id. Each candidate is checked against the whole list, so the cost grows with ids
        /// in use times aircraft count. If every id in range is taken, NO_REQUEST is returned.
        /// </summary>
        public DATA_REQUESTS GetFreeAiChaserCreateRequest()
        {
            DATA_REQUESTS startval = DATA_REQUESTS.CREATE_AI_CHASER_BASE;
            int i = 0;
            while ((int)(startval + i) <= 8499)
            {
                bool found = false;
                foreach (AiAircraft ai in aiHandler.offlineTraffic)
                {
                    if (ai.chaserCreateRequest == startval + i)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    return startval + i;
                i++;
            }
            return DATA_REQUESTS.NO_REQUEST;
        }
        /// <summary>
        /// Same search as for create requests, but over chaserLoopRequest values from
        /// AI_CHASER_LOOP_BASE up to 7999.
        /// </summary>
        public DATA_REQUESTS GetFreeAiChaserLoopRequest()
        {
            DATA_REQUESTS startval = DATA_REQUESTS.AI_CHASER_LOOP_BASE;
            int i = 0;
            while ((int)(startval + i) <= 7999)
            {
                bool found = false;
                foreach (AiAircraft ai in aiHandler.offlineTraffic)
                {
                    if (ai.chaserLoopRequest == startval + i)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    return startval + i;
                i++;
            }
            return DATA_REQUESTS.NO_REQUEST;
        }
        /// <summary>
        /// Clamps the value to plus or minus 16383 and returns it as an unsigned 32-bit value.
        /// Negative values become 4294967295 plus the value, e.g. -100 gives 4294967195, while 200
        /// stays 200.
        /// </summary>
        private UInt32 EncodeInt(int val)
        {
            if (val > 16383)
                val = 16383;
            if (val < -16383)
                val = -16383;
            if (val >= 0)
                return Convert.ToUInt32(val);
            else
                return Convert.ToUInt32(4294967295 + val);
        }
        /// <summary>
        /// When the two rates have opposite signs, the new rate2 is scaled by one over their
        /// difference, which softens a reversal. Example: rate1 -10 and rate2 30 give c = 1/40, and
        /// 30 * 0.025 = 0.75 rounds to 1. With equal signs or a zero, rate2 is returned unchanged.
        /// </summary>
        private int DampenRate(int rate1, int rate2)
        {                      
            if (rate1 < 0 && rate2 > 0)
            {
                double c = 1.0 / (rate2 - rate1);
                if (c > 1)
                    c = 0.15;
                return Convert.ToInt32(rate2 * c);
            }
            else
            if (rate1 > 0 && rate2 < 0)
            {
                double c = 1.0 / (rate1 - rate2);
                if (c > 1)
                    c = 0.15;
                return Convert.ToInt32(rate2 * c);
            }
            else
                return rate2;
        }
        /// <summary>
        /// Rates up to 10000 pass through; above that only a fifth of the excess is kept, e.g.
        /// 15000 gives 10000 + 5000 * 0.2 = 11000.
        /// </summary>
        private int LinearizeRate(int rate)
        {
            if (rate > 10000)
            {
                double t = rate - 10000;
                t = 10000 + t * 0.2;
                return Convert.ToInt32(t);
            }
            else
                return rate;
        }
        #endregion create requests for SimConnect
        #region ButtonClick Handlers    
        private void LiveModeSettings_FormClosed(object sender, FormClosedEventArgs e)
        {
            // When AI traffic is not to be shown, a traffic-settings request is sent tagged
            // SET_AI_SLIDERS_ZERO, so the reply can be told apart from other traffic-settings
            // replies.
            if (!profile.ShowAiTraffic)
            {
                if (simconnect != null)
                simconnect.RequestTrafficSettings(DATA_REQUESTS.SET_AI_SLIDERS_ZERO);
            }
        }

        private void bLiveSettings_Click(object sender, EventArgs e)
        {
            // The settings dialogs are modal: ShowDialog returns only after the dialog has closed
            // and its FormClosed handler has run.
            BellaRia.Helpers.LiveModeSettings lms = new LiveModeSettings()
            {
                StartPosition = FormStartPosition.CenterParent
            };
            lms.FormClosed += new FormClosedEventHandler(this.LiveModeSettings_FormClosed);
            lms.ShowDialog(this);

        }
        private void bHybridSettings_Click(object sender, EventArgs e)
        {
            BellaRia.Helpers.HybridModeSettings hybrSettings = new BellaRia.Helpers.HybridModeSettings()
            {
                StartPosition = FormStartPosition.CenterParent
            };
            // The hybrid dialog shares the live mode closing handler, so closing either one
            // reapplies the AI traffic check.
            hybrSettings.FormClosed += new FormClosedEventHandler(this.LiveModeSettings_FormClosed);
            hybrSettings.ShowDialog(this);
        }
        private void bSimAiSettings_Click(object sender, EventArgs e)
        {
            BellaRia.Helpers.SimAISettings simAiSettings = new BellaRia.Helpers.SimAISettings()
            {
                StartPosition = FormStartPosition.CenterParent
            };
            // This dialog's closing goes to Selroudlg_FormClosed instead of the live mode handler.
            simAiSettings.FormClosed += new FormClosedEventHandler(this.Selroudlg_FormClosed);
            simAiSettings.ShowDialog(this);
        }
        
        private void bStaticSettings_Click(object sender, EventArgs e)
        {
            ParkingSourceChoice ss = new ParkingSourceChoice()
            {
                StartPosition = FormStartPosition.CenterParent
            };

            ss.ShowDialog(this);
        }
        private void bGASettings_Click(object sender, EventArgs e)
        {
            BellaRia.OfflineTraffic.OfflineTrafficPercentages gas = new BellaRia.OfflineTraffic.OfflineTrafficPercentages()
            {
                StartPosition = FormStartPosition.CenterParent
            };
            gas.ShowDialog(this);
        }
        private void rbHybridMode_CheckedChanged(object sender, EventArgs e)
        {

            // The handler also runs when the button is unchecked, so only the change to checked
            // acts.
            if (rbHybridMode.Checked)
            {
                this.profile.mode = OPERATION_MODE.HYBRID;
                // When connected, the mode change takes effect through a full disconnect, a five
                // second pause and a reconnect; the pause runs on the calling thread, so the form
                // does not respond during it.
                if (buttonDisconnect.Enabled)
                {
                    buttonDisconnect_Click(null, null);
                    Thread.Sleep(5000);
                    buttonConnect_Click(null, null);
                }

            }
        }
        /// <summary>
        /// Takes the oldest aircraft from the concurrent create queue and passes its title to
        /// profile.ResetModel. On an empty queue it returns false and returnAc is left at its
        /// default, null.
        /// </summary>
        public bool DequeueCreatedAc(out AiAircraft returnAc)
        {
            if (createSimObjectFIFO.TryDequeue(out returnAc))
            {
                profile.ResetModel(returnAc.title);
                return true;
            }
            return false;
        }
        public void AppendCurrentRoute()
        {
            // A clone is stored rather than userPosition itself; nothing is added before a user
            // position exists.
            if (this.userPosition != null)
                this.currentRoute.Add(this.userPosition.clone());
        }
        #endregion ButtonClick Handlers
        #region Taxiing Aids
        // Taxilight functions
        private void bTaxiGuide_Click(object sender, EventArgs e)
        {
            // Airports within range 2 of the user decide the flow: one opens the guide dialog at
            // once, several open a selection list first, and none does nothing.
            List<string> departureICAOs = profile.rwDB.GetAirportsInRange(userPosition, 2);

            if (departureICAOs.Count == 1)
            {
                // The dialog must exist before PublishGaugeData, which reports dialogOpen as 1
                // only when taxiGuideDlg is non-null.
                this.taxiGuideDlg = new InputDialog(this.userPosition, departureICAOs[0], this.startInpDlgMinimized);
                Instance.PublishGaugeData();
                // The minimized start applies only to the first guide dialog; later ones open
                // normally.
                this.startInpDlgMinimized = false;
                taxiGuideDlg.FormClosing += new FormClosingEventHandler(this.InpDlg_FormClosing);
                taxiGuideDlg.StartPosition = FormStartPosition.CenterParent;
                taxiGuideDlg.Show();
            }
            else
            {
                if (departureICAOs.Count > 0)
                {
                    // The selection dialog is modeless; picking an airport builds the guide dialog
                    // in Tals_OnItemSelected and closing the list shows it in Tals_FormClosed.
                    AirportSelection tals = new AirportSelection(departureICAOs);
                    tals.StartPosition = FormStartPosition.CenterParent;
                    tals.OnItemSelected += new AirportSelection.SelectionDelegate(this.Tals_OnItemSelected);
                    tals.FormClosed += new FormClosedEventHandler(this.Tals_FormClosed);
                    tals.Show();
                }
            }
        }
        private void Tals_FormClosed(object sender, FormClosedEventArgs e)
        {
            // taxiGuideDlg is non-null here once an airport was picked; closing the list without a
            // pick leaves nothing to show.
            if (this.taxiGuideDlg != null)
            {
                Instance.PublishGaugeData();
                this.startInpDlgMinimized = false;
                taxiGuideDlg.FormClosing += new FormClosingEventHandler(this.InpDlg_FormClosing);
                taxiGuideDlg.StartPosition = FormStartPosition.CenterParent;
                taxiGuideDlg.Show();
            }
        }
        private void Tals_OnItemSelected(string _args)
        {
            // Only builds the dialog; it is wired up and shown when the selection list closes.
            this.taxiGuideDlg = new InputDialog(this.userPosition, _args, this.startInpDlgMinimized);
        }
        private void InpDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every spawned taxilight is removed from the simulator and the id list emptied, so a
            // new guide starts with no lamps.
            foreach (uint obj in taxilightIds)
            {
                simconnect.AIRemoveObject(obj, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
            }
            taxilightIds.Clear();
            // taxiGuideDlg is cleared before publishing so the gauge data reports the dialog as
            // closed.
            taxiGuideDlg = null;
            Instance.PublishGaugeData();
        }

        /// <summary>
        /// Builds lampLocs from an ordered list of edges and then respawns the taxilights. Between
        /// consecutive edges a shortest path on the airport map links the previous edge's end node
        /// to the next edge's start node, and its inner points become lamps, optionally with fill
        /// lamps between them. Each edge then adds its own lamps.
        /// </summary>
        internal void ShowTaxiRoute(Map airport, List<Edge> edges)
        {
            Edge last = null;
            lampLocs.Clear();
            foreach (Edge edge in edges)
            {
                if (last != null)
                {
                    // The map's search state is reset and given new end and start nodes before
                    // each search, since one map serves every gap in the route.
                    airport.Reset(false);
                    airport.EndNode = last.ConnectedNode;
                    airport.StartNode = edge.SourceNode;
                    // The path is reversed before its points are used as lamps.
                    List<GeoLocation> path = taxiRoutSearcher.GetShortestPath(airport);
                    path.Reverse();
                    // Fill in taxilight holes. Both ends of the path are lamps of the edges around
                    // it, so only the points between them are added.
                    if (profile.FillInTaxilights && path.Count >= 2)
                    {
                        GeoLocation prev = path[0];
                        for (int i = 1; i < path.Count; i++)
                        {
                            // prev here is path[i-1]; skipping i == 1 leaves out path[0], and the
                            // last point is never added since the loop ends before it would become
                            // prev.
                            if (i > 1)
                                lampLocs.Add(prev);
                            // Distance and bearing are taken once per segment, so every fill lamp
                            // lies on the straight line from prev towards path[i].
                            double dist = GeoCalc.distanceFeet(prev, path[i]);
                            double bearing = GeoCalc.degreeBearing(prev, path[i]);
                            // The number of fill lamps is the segment length divided by the fill
                            // distance, rounded up, less one: e.g. 300 ft / 65 = 4.6 gives 5 and
                            // up to 4 extra lamps. Each step moves FillInDistance and stops once
                            // less than FillInDistance is left, so no gap is longer than that.
                            int fillNum = Convert.ToInt32(Math.Ceiling(dist / profile.FillInDistance));
                            GeoLocation next = prev.clone();
                            for (int n = 0; n < fillNum - 1; n++)
                            {
                                dist = GeoCalc.distanceFeet(next, path[i]);
                                if (dist >= profile.FillInDistance)
                                {
                                    next = GeoCalc.FindPointAtDistanceFrom(next, bearing, profile.FillInDistance / Definitions.NmInFeet);
                                    lampLocs.Add(next.clone());
                                }
                            }
                            prev = path[i].clone();
                        }
                    }
                    else if (path.Count > 2)
                    {
                        // Without fill-in, only the path's inner points are kept: a four-point
                        // path adds points 1 and 2.
                        lampLocs.AddRange(path.GetRange(1, path.Count - 2));
                    }
                }
                // Lamps for the current edge follow any lamps for the gap before it, so lampLocs
                // runs in route order.
                List<GeoLocation> edgeLamps = GetLampsForEdge(edge);
                // Where two edges meet, the joint is already the previous edge's last lamp.
                if (last != null && last.ConnectedNode == edge.SourceNode)
                    edgeLamps.RemoveAt(0);
                lampLocs.AddRange(edgeLamps);
                last = edge;
            }
            // A last edge that reaches a gate marks the end, so its node becomes the target gate.
            if (last != null && airport.Gates.Contains(last.ConnectedNode))
            {
                // The gate position is cloned so later changes to the map node do not move myGate.
                myGate = last.ConnectedNode.Point.clone();
            }
            PaintTaxiLine();
        }
        // SimConnect functions
        private void PaintTaxiLine()
        {
            // Lamps from an earlier route are removed first, so repainting a route never doubles
            // the lights.
            foreach (uint obj in taxilightIds)
            {
                simconnect.AIRemoveObject(obj, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
            }
            taxilightIds.Clear();
            foreach (GeoLocation lampLoc in lampLocs)
            {
                SIMCONNECT_DATA_INITPOSITION init = default(SIMCONNECT_DATA_INITPOSITION);
                init.Latitude = lampLoc.Latitude;
                init.Longitude = lampLoc.Longitude;
                // OnGround is 1, so the object is placed on the ground; the 20000 altitude is the
                // value passed along with that flag.
                init.Altitude = 20000;
                init.OnGround = 1;

                // One taxilight object is requested per lamp position; the replies carry
                // TAXILIGHT_CREATE so they can be told apart from other creates.
                simconnect.AICreateSimulatedObject(profile.TaxilightModel, init, DATA_REQUESTS.TAXILIGHT_CREATE);
            }
        }
        /// <summary>
        /// Lamps for a single edge: the source point, optional fill lamps every FillInDistance ft,
        /// then the end point. A missing node just drops its lamp.
        /// </summary>
        private List<GeoLocation> GetLampsForEdge(Edge loc)
        {
            List<GeoLocation> lmList = new List<GeoLocation>();
            if (loc.SourceNode != null)
            {
                lmList.Add(loc.SourceNode.Point.clone());
            }
            if (loc.ConnectedNode != null)
            {
                // Fill in taxilight holes
                if (loc.SourceNode != null && profile.FillInTaxilights)
                {
                    // Worked example: a 300 ft edge with FillInDistance 65 gives fillNum 5 and
                    // four passes; the remaining distances 300, 235, 170 and 105 are all at least
                    // 65, so lamps go at 65, 130, 195 and 260 ft and the last gap to the end point
                    // is 40 ft.
                    double dist = GeoCalc.distanceFeet(loc.SourceNode.Point, loc.ConnectedNode.Point);
                    double bearing = GeoCalc.degreeBearing(loc.SourceNode.Point, loc.ConnectedNode.Point);
                    int fillNum = Convert.ToInt32(Math.Ceiling(dist / profile.FillInDistance));
                    GeoLocation next = loc.SourceNode.Point.clone();
                    for (int i = 0; i < fillNum -1; i++)
                    {
                        dist = GeoCalc.distanceFeet(next, loc.ConnectedNode.Point);
                        if (dist >= profile.FillInDistance)
                        {
                            next = GeoCalc.FindPointAtDistanceFrom(next, bearing, profile.FillInDistance / Definitions.NmInFeet);
                            lmList.Add(next.clone());
                        }
                    }
                }
                // The end point is added even without fill-in, so an edge with both nodes yields
                // at least two lamps.
                lmList.Add(loc.ConnectedNode.Point.clone());
            }
            return lmList;
        }
        #endregion Taxiing Aids

        #region gauge client data signaling
        public void PublishGaugeData()
        {
            // The gauge gets the server port, the lamp type index and whether the taxi guide
            // dialog is open, written to the GAUGE_DATA client data area in one SetClientData
            // call.
            this.cdaGaugeData.socketport = profile.GaugeServerPort;
            this.cdaGaugeData.lamptype = profile.TaxilightModelIndex;
            this.cdaGaugeData.dialogOpen = this.taxiGuideDlg == null ? 0 : 1;
            simconnect.SetClientData(CLIENT_DATA_ID.GAUGE_DATA, DEFINITIONS.CLIENT_GAUGE_DATA, SIMCONNECT_CLIENT_DATA_SET_FLAG.DEFAULT, 0, this.cdaGaugeData);
        }
        public void ReloadAircraft()
        {
            // The event goes to the user aircraft's object id, so only the user's aircraft is
            // reloaded.
            simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.RELOAD_USER_AIRCRAFT, 0, NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.DEFAULT);
        }
        #endregion
        #region RunwayCam Observer Dialog Functions
        private void bEnableAiView_Click(object sender, EventArgs e)
        {
            // The session is disconnected before the camera configuration is adjusted.
            this.buttonDisconnect_Click(null, null);
            this.AdjustCamerasCfg();
        }
        /// <summary>
        /// Draws random numbers from 0 to 9999 until prefix plus make4Digits of the number matches
        /// no callsign in offline traffic. The flight number keeps the plain number, e.g. 42 gives
        /// flightnumber "42", while the callsign uses the make4Digits form. A null prefix adds
        /// nothing to the concatenated name.
        /// </summary>
        private void SetOfflineCallsign(string prefix, AiAircraft farAi)
        {
            bool found = false;
            string fullName = prefix ?? "";
            int nr = rnd.Next(10000);
            while (!found)
            {
                nr = rnd.Next(10000);
                fullName = prefix + Definitions.make4Digits(nr);
                found = true;
                foreach (AiAircraft ai in aiHandler.offlineTraffic)
                {
                    if (ai.callsign.Equals(fullName))
                    {
                        found = false;
                        break;
                    }
                }
            }
            farAi.flightnumber = "" + nr;
            farAi.callsign = fullName;
        }
        private void bRunwayCameras_Click(object sender, EventArgs e)
        {
            // The camera dialog gets the live observers list, and its events are routed to the
            // handlers below while it is shown modally.
            RunwayCameras rc = new RunwayCameras(observers)
            {
                StartPosition = FormStartPosition.CenterParent
            };
         
            rc.OnCreateObservers += new RunwayCameras.CreateObsDelegate(this.Dlg_OnCreateObservers);
            rc.OnObsFovChange += new RunwayCameras.ObsFovDelegate(this.Dlg_OnObsFovChange);
            rc.OnObsPositionChange += new RunwayCameras.ObsPositionDelegate(this.Dlg_OnObsPositionChange);
            rc.OnResetObsTracking += new RunwayCameras.ResetObsTracking(this.Dlg_OnResetObsTracking);
            rc.OnObsSelected += new RunwayCameras.ObsSelected(this.Dlg_OnObsSelected);
            rc.OnOffsetObsTracking += new RunwayCameras.OffsetObsTracking(this.Dlg_OnOffsetObsTracking);
            rc.ShowDialog(this);
        }

        private void Dlg_OnOffsetObsTracking()
        {
            // With no tracker attached the first request creates one; later requests move
            // observers that follow the user aircraft onto the tracker object.
            if (this.attachedTrackerid == 0)
            {
                AttachObserverTracker();
            }
            else
            {
                foreach (Observer obs in observers)
                {
                    // Only observers still following the user aircraft are moved, so those already
                    // on the tracker are not sent the call again.
                    if (obs.targetId == SimConnect.SIMCONNECT_OBJECT_ID_USER)
                    {
                        obs.targetId = this.attachedTrackerid;
                        SetObserverTrack(obs);
                    }
                }
            }
        }

        private void Dlg_OnObsSelected(Observer _args)
        {
            if (simconnect != null && _args != null)
                simconnect.ChangeView(_args.szName);
        }
        private void Dlg_OnResetObsTracking()
        {
            // The tracker is released from the user aircraft before it is removed, and the id is
            // zeroed so the next offset request attaches a new tracker.
            if (this.attachedTrackerid != 0)
            {
                simconnect.ReleaseSimObjectFromSimObject(SimConnect.SIMCONNECT_OBJECT_ID_USER, attachedTrackerid);
                simconnect.AIRemoveObject(attachedTrackerid, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
                this.attachedTrackerid = 0;
            }
            // Every observer is pointed back at the user aircraft, whatever it was tracking.
            foreach (Observer obs in observers)
            {
                obs.targetId = SimConnect.SIMCONNECT_OBJECT_ID_USER;
                SetObserverTrack(obs);
            }
        }
        private void Dlg_OnObsPositionChange(Observer _args)
        {
            SIMCONNECT_DATA_LATLONALT pos;
            pos.Latitude = _args.ownLoc.Latitude;
            pos.Longitude = _args.ownLoc.Longitude;
            // The observer's own location is sent as is, with no unit conversion.
            pos.Altitude = _args.ownLoc.Altitude;

            simconnect.SetObserverPosition(_args.szName, pos);
        }

        private void Dlg_OnObsFovChange(Observer _args)
        {
            // Vertical field of view is the horizontal one scaled by the aspect ratio: 45 with
            // 16:9 gives 45 / 16 * 9 = 25.3125.
            simconnect.SetObserverFieldOfView(_args.szName, Convert.ToSingle(_args.foV), Convert.ToSingle(_args.foV / _args.hAspect * _args.vAspect));
        }
        private void Dlg_OnCreateObservers(List<Observer> _args)
        {
            foreach (Observer obs in _args)
            {
                bool alreadyThere = false;
                foreach (Observer eobs in observers)
                {
                    // Observer names identify observers in every SimConnect observer call, so a
                    // name already in use is skipped rather than created twice.
                    if (eobs.szName.Equals(obs.szName))
                    {
                        alreadyThere = true;
                        break;
                    }
                }
                if (!alreadyThere)
                {
                    obs.targetId = SimConnect.SIMCONNECT_OBJECT_ID_USER;
                    CreateObserver(obs);
                }
            }
        }
        private void CreateObserver(Observer obs)
        {
            if (simconnect == null || obs == null)
                return;
            obs.targetId = SimConnect.SIMCONNECT_OBJECT_ID_USER;
            // An altitude of 0 means the height is still unknown: the observer is queued and a
            // ground-info request is sent for a one-by-one grid at its position, from 0 to 20000
            // meters. The observer is created when the reply arrives.
            if (obs.ownLoc.Altitude == 0)
            {
                observerCreateFiFo.Add(obs);
                simconnect.RequestGroundInfo(DATA_REQUESTS.REQUEST_OBSERVER_ALT,
                    obs.ownLoc.Latitude, obs.ownLoc.Longitude, 0,
                    obs.ownLoc.Latitude, obs.ownLoc.Longitude, 20000,
                    1, 1,
                    SIMCONNECT_GROUND_INFO_LATLON_FORMAT.DEGREES,
                    SIMCONNECT_GROUND_INFO_ALT_FORMAT.METERS,
                    SIMCONNECT_GROUND_INFO_SOURCE_FLAG.GROUND);
            }
            else
            {
                SimConnectCreateObserver(obs);
            }
        }
        private void CreateGroundAssetObserver()
        {
            if (simconnect == null)
                return;
            this.groundAssetObserver = new Observer(Definitions.GROUND_ASSET_OBSERVER, userPosition);
            this.groundAssetObserver.focalLength = 0.02;
            this.groundAssetObserver.foV = 45.0;
            this.groundAssetObserver.hAspect = 16.0;
            this.groundAssetObserver.vAspect = 9.0;

            // mount on to vehicle
            this.groundAssetObserver.ownLoc.Altitude = 3.0 + this.groundAssetObserver.ownLoc.Altitude * Definitions.FeetInMeters;
            this.groundAssetObserver.targetId = SimConnect.SIMCONNECT_OBJECT_ID_USER;

            // The observer is created right away since its altitude is already known and needs no
            // ground lookup.
            SimConnectCreateObserver(this.groundAssetObserver);

            // create the tracker model
            SIMCONNECT_DATA_INITPOSITION init = default(SIMCONNECT_DATA_INITPOSITION);
            init.Latitude = userPosition.Latitude;
            init.Longitude = userPosition.Longitude;
            init.Heading = 0;
            init.Altitude = 20000;
            init.OnGround = 1;
            // The default chaser model is spawned as the tracker object; its reply is tagged
            // CREATE_AI_TRACKER.
            simconnect.AICreateSimulatedObject(Definitions.defaultChaserModel, init, DATA_REQUESTS.CREATE_AI_TRACKER);
            
        }
        private void simconnect_OnRecvGroundInfo(SimConnect sender, SIMCONNECT_RECV_GROUND_INFO data)
        {
            uint requestid = data.dwRequestID;
            switch ((DATA_REQUESTS)requestid)
            {
                case DATA_REQUESTS.REQUEST_OBSERVER_ALT:
                    // Replies are matched to observers by order: the first queued observer takes
                    // the first REQUEST_OBSERVER_ALT reply, so requests and replies must stay in
                    // the same order. An empty queue here would throw.
                    Observer obs = observerCreateFiFo[0];
                    observerCreateFiFo.RemoveAt(0);
                    // The first grid point's altitude is used, in meters as requested in
                    // CreateObserver.
                    obs.ownLoc.Altitude = ((SIMCONNECT_DATA_GROUND_INFO)((object[])data.rgData)[0]).fAlt;
                    SimConnectCreateObserver(obs);
                    break;
            }
        }
        private void SimConnectCreateObserver(Observer obs)
        {
            SIMCONNECT_DATA_OBSERVER sobs = default(SIMCONNECT_DATA_OBSERVER);
            sobs.Position.Altitude = obs.ownLoc.Altitude;
            sobs.Position.Latitude = obs.ownLoc.Latitude;
            sobs.Position.Longitude = obs.ownLoc.Longitude;
            sobs.Regime = 1;
            sobs.RotateOnTarget = 0;
            sobs.FocusFixed = 1;
            sobs.FocalLength = Convert.ToSingle(obs.focalLength);
            sobs.FieldOfViewH = Convert.ToSingle(obs.foV);
            // An observer with no horizontal aspect gets 16:9, so the vertical field of view below
            // is not divided by zero.
            if (obs.hAspect == 0)
            {
                obs.hAspect = 16.0;
                obs.vAspect = 9.0;
            }
            sobs.FieldOfViewV = Convert.ToSingle(obs.foV / obs.hAspect * obs.vAspect);

            // The view is opened only for setup: focal length, field of view, tracking target, a
            // 540 by 303 window and position are set on it, then it is closed again.
            simconnect.CreateObserver(obs.szName, sobs);
            simconnect.OpenView(obs.szName, obs.szName);
            simconnect.SetObserverFocalLength(obs.szName, sobs.FocalLength);
            simconnect.SetObserverFieldOfView(obs.szName, Convert.ToSingle(obs.foV), Convert.ToSingle(obs.foV / obs.hAspect * obs.vAspect));
            simconnect.ObserverTrackEntityOn(obs.szName, obs.targetId);
            simconnect.SetCameraWindowSize(obs.szName, 540, 303);
            simconnect.SetObserverPosition(obs.szName, sobs.Position);
            simconnect.CloseView(obs.szName);
            // The observer joins the list only after the simulator calls, so duplicate-name checks
            // see only created observers.
            observers.Add(obs);
        }

        private void SetObserverTrack(Observer obs)
        {
            if (simconnect == null)
                return;
            if (obs != null)
            {
                simconnect.ObserverTrackEntityOn(obs.szName, obs.targetId);
            }
        }
        #endregion RunwayCam Observer Dialog Functions

        #region Virtual Helipads VFR
        //Helipads offline
        public void ClearAllPads()
        {
            // Each pad object is removed and its id and created flag reset, so the pad can be
            // created again later; the active list is then emptied.
            foreach (VirtualHelipad vp in this.activePadObjects)
            {                
                this.simconnect.AIRemoveObject(vp.objectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
                vp.objectId = 0;
                vp.padObjectCreated = false;
            }
            this.activePadObjects.Clear();            
        }
        private void AttachRotor(AiAircraft helo)
        {
            if (simconnect == null)
                return;
            SIMCONNECT_DATA_XYZ heliOffsetPi;
            // The rotor offsets use the shift values directly, and the pitch offset is converted
            // from degrees to radians.
            heliOffsetPi.z = helo.shiftZ;
            heliOffsetPi.x = helo.shiftX;
            heliOffsetPi.y = helo.shiftY;

            SIMCONNECT_DATA_PBH noRot;
            noRot.Pitch = 0;
            noRot.Bank = 0;
            noRot.Heading = 0;

            SIMCONNECT_DATA_XYZ heliOffsetZe;
            heliOffsetZe.x = 0;
            heliOffsetZe.y = 0;
            heliOffsetZe.z = 0;

            SIMCONNECT_DATA_PBH noPitch;
            noPitch.Pitch = GeoCalc.DegreesToRadians(helo.shiftPitch);
            noPitch.Bank = 0;
            noPitch.Heading = 0;

            //attach the rotor...
            this.AttachToAiFiFo.Add(helo);
            simconnect.AttachObjectToSimObject(helo.objectId, heliOffsetPi, noRot, "LLTX_Helicopter_Rotor", heliOffsetZe, noPitch, DATA_REQUESTS.ATTACH_AI_OBJECT);
        }
        private void AttachAiTracker(AiAircraft acft)
        {
            if (simconnect == null)
                return;
            SIMCONNECT_DATA_XYZ heliOffsetPi;
            // The shift values are scaled by FeetInMeters, and 3.0 is added to the vertical
            // offset.
            heliOffsetPi.z = acft.shiftZ * Definitions.FeetInMeters;
            heliOffsetPi.x = acft.shiftX * Definitions.FeetInMeters;
            heliOffsetPi.y = acft.shiftY * Definitions.FeetInMeters + 3.0;

            SIMCONNECT_DATA_PBH noRot;
            noRot.Pitch = 0;
            noRot.Bank = 0;
            noRot.Heading = 0;

            SIMCONNECT_DATA_XYZ heliOffsetZe;
            heliOffsetZe.x = 0;
            heliOffsetZe.y = 0;
            heliOffsetZe.z = 0;

            SIMCONNECT_DATA_PBH noPitch;
            noPitch.Pitch = 0;
            noPitch.Bank = 0;
            noPitch.Heading = 0;

            // Joins this aircraft with the tracker object held in aiTrackerObjectId at the
            // computed offset, with no rotation on either side.
            simconnect.AttachSimObjectToSimObject(acft.objectId, heliOffsetPi, noRot, this.aiTrackerObjectId, heliOffsetZe, noPitch);
        }
        private void AttachTug(AiAircraft airliner)
        {
            Map airport = GetAirportMap(airliner.fromICAO);
            // With no airport map, no connection, tugs turned off or an object already attached,
            // attachedObjectId is set to 0 and nothing is attached.
            if (airport == null || simconnect == null || !profile.ShowPushbackTug || airliner.attachedObjectId != 0)
            {
                airliner.attachedObjectId = 0;
                return;
            }
            SIMCONNECT_DATA_XYZ heliOffsetPi;
            heliOffsetPi.z = airliner.shiftZ * Definitions.FeetInMeters;
            heliOffsetPi.x = airliner.shiftX * Definitions.FeetInMeters;
            heliOffsetPi.y = airliner.shiftY * Definitions.FeetInMeters + 0.25; //0.25m above ground

            SIMCONNECT_DATA_PBH noRot;
            noRot.Pitch = 0;
            noRot.Bank = 0;
            noRot.Heading = 0;

            SIMCONNECT_DATA_XYZ heliOffsetZe;
            heliOffsetZe.x = 0;
            heliOffsetZe.y = 0;
            heliOffsetZe.z = 0;

            SIMCONNECT_DATA_PBH noPitch;
            noPitch.Pitch = 0;
            noPitch.Bank = 0;
            // A heading of minus pi turns the tug half a turn relative to the airliner.
            noPitch.Heading = -Math.PI;

            // attach the tracker object
            if (this.groundAssetObserver != null && this.groundAssetObserver.attachedToId == 0)
            {
                // The first airliner to get a tug while the ground asset observer is unattached is
                // flagged to take that observer.
                airliner.assignGroundTrackingObs = true;
            }
            
            // The airliner is queued before the request, as for rotors, so the ATTACH_AI_OBJECT
            // reply finds it.
            this.AttachToAiFiFo.Add(airliner);
            simconnect.AttachObjectToSimObject(airliner.objectId, heliOffsetPi, noRot, airport.tugmodel, heliOffsetZe, noPitch, DATA_REQUESTS.ATTACH_AI_OBJECT);
            
        }
        private void TurnTug(AiAircraft airliner)
        {
            if (simconnect == null)
                return;
            // The tug is released and reattached with a new heading offset, since the attach call
            // fixes the relative orientation.
            simconnect.ReleaseSimObjectFromSimObject(airliner.objectId, airliner.attachedObjectId);
            SIMCONNECT_DATA_XYZ heliOffsetPi;
            heliOffsetPi.z = airliner.shiftZ * Definitions.FeetInMeters;
            heliOffsetPi.x = airliner.shiftX * Definitions.FeetInMeters;
            heliOffsetPi.y = airliner.shiftY * Definitions.FeetInMeters + 0.25; //0.25m above ground

            SIMCONNECT_DATA_PBH noRot;
            noRot.Pitch = 0;
            noRot.Bank = 0;
            noRot.Heading = 0;

            SIMCONNECT_DATA_XYZ heliOffsetZe;
            heliOffsetZe.x = 0;
            heliOffsetZe.y = 0;
            heliOffsetZe.z = 0;

            SIMCONNECT_DATA_PBH noPitch;
            noPitch.Pitch = 0;
            noPitch.Bank = 0;
            // s1 is the angle from the departure gate heading to the current heading. Within 0.5
            // degrees shiftHeading is left unchanged; up to 35 it is s1 * 1.25, e.g. 20 gives 25;
            // from 75 it is (90 - s1) * 2.5, e.g. 80 gives 25, and the tug is marked as turning.
            // Between 35 and 75 it also stays unchanged.
            double s1 = GeoCalc.GetAngleBetween(airliner.departureGate.Point.Heading, airliner.currentLoc.Heading);
            if (s1 > 0.5)
            {
                if (s1 <= 35)
                    airliner.shiftHeading = s1 * 1.25;
                if (s1 >= 75)
                {
                    airliner.shiftHeading = (90 - s1) * 2.5;
                    airliner.tugTurning = true;
                }
            }
            // Negative angles mirror the positive case: -20 gives -25 and -80 gives (-90 + 80) *
            // 2.5 = -25.
            if (s1 < -0.5)
            {
                if (s1 >= -35)
                    airliner.shiftHeading = s1 * 1.25;
                if (s1 <= -75)
                {
                    airliner.shiftHeading = (-90 - s1) * 2.5;
                    airliner.tugTurning = true;
                }
            }
            noPitch.Heading = -Math.PI - GeoCalc.DegreesToRadians(airliner.shiftHeading);
            
            simconnect.AttachSimObjectToSimObject(airliner.objectId, heliOffsetPi, noRot, airliner.attachedObjectId, heliOffsetZe, noPitch);
            // The rudder value is the heading offset as a fraction of 90 degrees, e.g. 25 gives
            // about 0.278, written to the airliner.
            rudderStr.velocity = airliner.shiftHeading / 90;
            simconnect.SetDataOnSimObject(DEFINITIONS.RUDDER_STRUCT, airliner.objectId, 0, this.rudderStr);
        }
        #endregion Virtual Helipads VFR
    }
}
