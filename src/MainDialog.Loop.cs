using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        /// <summary>
        /// Every RequestDataOnSimObject reply: the user loops, the per-AI loops and the one-shot reads.
        /// </summary>
        private void simconnect_OnRecvSimobjectData(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            try
            {
                DATA_REQUESTS request = (DATA_REQUESTS)data.dwRequestID;
                if (request >= DATA_REQUESTS.NATIVE_AI_DATA_BASE && request <= DATA_REQUESTS.NATIVE_AI_DATA_END)
                {
                    NativeAiDataReceived(data);
                    return;
                }
                // The offline, helicopter and chaser loop ranges follow each other.
                if (request >= DATA_REQUESTS.OFFLINE_AI_DATA_BASE && request <= DATA_REQUESTS.AI_CHASER_LOOP_END)
                {
                    OfflineDataReceived(data);
                    return;
                }
                switch (request)
                {
                    case DATA_REQUESTS.USER_DATA_LOOP:
                        userAcpSus = (acPositionStruct)data.dwData[0];
                        userPosition = new GeoLocation(userAcpSus.latitude, userAcpSus.longitude, userAcpSus.altitude)
                        {
                            AltAGL = userAcpSus.altAGL, Heading = GeoCalc.RadiansToDegrees(userAcpSus.heading),
                            GroundSpeed = userAcpSus.speed, AirSpeed = userAcpSus.ias, OnGround = (int)userAcpSus.onGround
                        };
                        if (firstCall)
                        {
                            firstCall = false;
                            _userPosition.Enqueue(userPosition.clone());
                        }
                        if (!_aircraftList.IsEmpty) LiveUpdate();
                        break;
                    case DATA_REQUESTS.ONE_SECOND_LOOP:
                        oneSecStruct = (acPositionStruct)data.dwData[0];
                        OneSecondLoop();
                        break;
                    case DATA_REQUESTS.GE_ONE_SECOND_LOOP:
                        GeLiveDataReceived(data);
                        break;
                    case DATA_REQUESTS.CHANGE_VIEW_LOOP:
                        ViewDataReceived(data);
                        break;
                    case DATA_REQUESTS.REQUEST_TIME:
                        TimeDataReceived(data);
                        break;
                    case DATA_REQUESTS.REQUEST_AC_DATA:
                        aircraftName = (acStruct)data.dwData[0];
                        restoreCombustion = new setCombustionStruct
                        {
                            throttle_1 = aircraftName.throttle_1, throttle_2 = aircraftName.throttle_2, throttle_3 = aircraftName.throttle_3, throttle_4 = aircraftName.throttle_4,
                            mixture_1 = aircraftName.mixture_1, mixture_2 = aircraftName.mixture_2, mixture_3 = aircraftName.mixture_3, mixture_4 = aircraftName.mixture_4,
                            combustion_1 = aircraftName.combustion_1, combustion_2 = aircraftName.combustion_2, combustion_3 = aircraftName.combustion_3, combustion_4 = aircraftName.combustion_4
                        };
                        restoreElevator.elevatorPosition = aircraftName.elevatorPosition;
                        aircraftInitialized = true;
                        ReadAircraftCfg();
                        break;
                    case DATA_REQUESTS.REQUEST_OBJECT_CHECK:
                        // An added aircraft that is neither the user nor a static object can be viewed.
                        checkObjectStruct check = (checkObjectStruct)data.dwData[0];
                        if (check.isUserSim != 1 && (check.category == "Airplane" || check.category == "Helicopter")
                            && !staticAIObjectIds.Contains(data.dwObjectID) && !viewableAIObjectIds.Contains(data.dwObjectID))
                        {
                            viewableAIObjectIds.Add(data.dwObjectID);
                            viewableAIObjectIds.Sort();
                        }
                        break;
                    case DATA_REQUESTS.REQUEST_PARKED_AIRCRAFT_DATA:
                    case DATA_REQUESTS.REQUEST_STATIC_AIRCRAFT_DATA:
                    case DATA_REQUESTS.REQUEST_OFFLINE_AIRCRAFT_DATA:
                    case DATA_REQUESTS.REQUEST_OFFLINE_ENROUTE_AIRCRAFT_DATA:
                    case DATA_REQUESTS.REPLACE_OFFLINE_AIRCRAFT_DATA:
                    case DATA_REQUESTS.CREATE_HELIPAD_OBJECT_DATA:
                    case DATA_REQUESTS.GET_ENGINE_POS:
                        OfflineDataReceived(data);
                        break;
                }
            }
            catch (Exception ex)
            {
                profile.logIt("simconnect_OnRecvSimobjectData " + (DATA_REQUESTS)data.dwRequestID + ": " + ex.Message + " " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Drains the feed queue: known flights take the new position, new ones wait in the create
        /// buffer, and live aircraft the feed no longer reports age out.
        /// </summary>
        private void LiveUpdate()
        {
            PrepareForUpdate();
            numAircraft = 0;
            OnlineAircraft ola;
            while (_aircraftList.TryDequeue(out ola))
            {
                numAircraft++;
                // The feeds report pressure altitude; the QNH offset makes it the altitude above sea
                // level. Ground positions come as altitude 0 and stay so.
                if (ola.position.OnGround == 0) ola.position.Altitude -= profile.GetPressureAltCorrectionQnh();
                // The user's captured flight stays out until it is revived, whatever deletedAi's expiry.
                if (removedAi.Contains(ola.icao24) || deletedAi.Contains(ola.icao24) || (capturedAircraft != null && ola.icao24 == capturedAircraft.icao24)) continue;
                AiAircraft ac;
                if (!createAiBuffer.TryGetValue(ola.icao24, out ac)) ac = aiHandler.getAiAircraft(ola.icao24);
                if (ac == null)
                {
                    if (profile.LowerAltitudeLimit && ola.position.Altitude > profile.LowerAltitudeRange) continue;
                    ac = aiHandler.GetNewAiAircraft((int)profile.mode, ola.position, ola.callsign, ola.icao24,
                        ola.type ?? profile.GetTypeForIcao24(ola.icao24), profile.GetAirlineForFlight(ola.callsign), null, null);
                    if (ac == null) continue;
                    ac.InitFlightData(ola);
                    AddToCreateBuffer(ac);
                }
                else ac.RefreshData(ola);
                if (ac.AddWaypoint(ola, GetAirportMap(ac.fromICAO)) && ac.mode == OPERATION_MODE.LIVE && ac.objectId != 0 && ac.objectId != Definitions.createId)
                    aiHandler.SendWaypointsToPlane(ac);
            }
            RemoveObsolete();
            labelAllFlights.Text = "Flights: " + numAircraft;
            // Keeps the feed area about as large as the AI limit allows.
            if (profile.AutoAdjustRange && (numAircraft > AiHandler.max_AI || numAircraft < AiHandler.max_AI / 2))
            {
                trBRange.Value = Math.Max(trBRange.Minimum, Math.Min(trBRange.Maximum, trBRange.Value + (numAircraft > AiHandler.max_AI ? -5 : 5)));
                trBRange_Scroll(null, null);
            }
        }

        private void OneSecondLoop()
        {
            cycleCounter++;
            // Each refresh cycle hands the user position to the feed and lets it fetch again.
            if ((DateTime.Now - triggerDataCollection).TotalSeconds >= profile.MainRefreshClock)
            {
                triggerDataCollection = DateTime.Now;
                _userPosition.Enqueue(userPosition.clone());
                _signal.Set();
            }
            CreateFromBuffer();
            labelTotalFlights.Text = "" + aiHandler.ActiveAircraft;
            if (profile.ShowAiTraffic && (userAcpSus.altAGL < profile.ShowAiTrafficThresholdAlt) != belowAiThreshold)
            {
                belowAiThreshold = !belowAiThreshold;
                simconnect.RequestTrafficSettings(DATA_REQUESTS.SET_AI_SLIDERS);
            }
            WeatherTimeLoop();
            if (cycleCounter % 5 == 0) AirportTrafficLoop();
        }

        /// <summary>
        /// Buffered flights whose traffic state is known get their model and are created; without a
        /// type the type is looked up online first. Staggered creates send one per second.
        /// </summary>
        private void CreateFromBuffer()
        {
            foreach (AiAircraft ac in new List<AiAircraft>(createAiBuffer.Values))
            {
                if (ac.requestCreate || ac.trafficState == TRAFFICSTATE.NONE || ac.trafficState == TRAFFICSTATE.TAXI_LIVE) continue;
                ac.requestCreate = true;
                if (ac.displayedType == null)
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += backgroundWorker1_DoWork;
                    worker.RunWorkerCompleted += backgroundWorker1_RunWorkerCompleted;
                    myBackWorkers.Add(worker);
                    lbnumbw.Text = "" + myBackWorkers.Count;
                    backgroundWorkerRunning = true;
                    worker.RunWorkerAsync(new OnlineTypeWorkerObject { createAc = ac, onlineClient = new OpenSkyClient() });
                }
                else
                {
                    // A transponder assignment overrides the feed's type, as in the online lookup.
                    Icao24Assignment map = profile.GetModelForIcao24(ac.icao24);
                    if (map != null)
                    {
                        ac.displayedType = map.typeIcao;
                        ac.title = map.title;
                    }
                    else profile.GetModelFromDatabase(ac);
                    backgroundWorker1_RunWorkerCompleted(null, new RunWorkerCompletedEventArgs(ac, null, false));
                }
                if (profile.SpreadOutCreates) break;
            }
        }

        /// <summary>
        /// The per-second loop of one created AI aircraft.
        /// </summary>
        private void NativeAiDataReceived(SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            AiAircraft ac = aiHandler.getAiAircraft(data.dwObjectID);
            if (ac == null) return;
            aiDataStruct ai = (aiDataStruct)data.dwData[0];
            ac.numberOfEngines = ai.numberOfEngs;
            ac.engineType = ai.engineType;
            ac.velocityZ = ai.velocityBodyZ;
            ac.aiTrafficState = ai.trafficState;
            ac.aiAssignedParking = ai.assignedParking;
            ac.comFrequency = ai.comActiveFrequency;
            ac.currentLoc = new GeoLocation(ai.latitude, ai.longitude, ai.altitude)
            {
                AltAGL = ai.altAGL, Heading = GeoCalc.RadiansToDegrees(ai.heading), GroundSpeed = ai.groundSpeed,
                AirSpeed = ai.ias, VerticalSpeed = ai.vs * 60, OnGround = (int)ai.isOnGround
            };
            // "Delete aircraft below N ft": landing live aircraft go at the limit and are not created again.
            if (profile.AglLimit > 0 && ac.mode == OPERATION_MODE.LIVE && ac.trafficState >= TRAFFICSTATE.LANDING && ac.trafficState <= TRAFFICSTATE.ROLLOUT && ai.altAGL < profile.AglLimit)
            {
                RemoveAiAircraft(ac.objectId, true, 2);
                return;
            }
            // Within 2 nm of its runway end a landing live aircraft is sent to touch down 10 to 25 % down the runway.
            if (ac.mode == OPERATION_MODE.LIVE && ac.trafficState == TRAFFICSTATE.LANDING && ac.runwayPoint != null
                && GeoCalc.distanceFeet(ac.currentLoc, ac.runwayPoint.MyLocation) < 2 * Definitions.NmInFeet)
            {
                ac.AddTouchDown(ac.runwayPoint, rnd.Next(10, 26) / 100.0);
                aiHandler.SendWaypointsToPlane(ac);
            }
            if (profile.ShowEngineExhaust) ac.AttachEngineEffects(simconnect);
            GroundServices(ac);
            // An arrival parked by its ground services has left the live list, and its row stays gone.
            if (!aiHandler.liveAI.Contains(ac)) return;
            AiAircraft conflict = aiHandler.GetTrafficConflict(ac);
            if (conflict != null && ac.trafficState != TRAFFICSTATE.HOLD_FOR_AI)
            {
                ac.trafficConflict = conflict;
                HoldShortAi(ac, TRAFFICSTATE.HOLD_FOR_AI);
            }
            else if (conflict == null && ac.trafficState == TRAFFICSTATE.HOLD_FOR_AI)
            {
                ac.trafficConflict = null;
                ContinueTaxiAi(ac);
            }
            ac.addToView(dataGridView1, userPosition, ac.currentLoc, ac.mode.ToString()[0]);
            if (profile.mode == OPERATION_MODE.HYBRID) HybridLoop(ac);
        }

        private void rbLiveLive_CheckedChanged(object sender, EventArgs e)
        {
            if (rbLiveLive.Checked) ChangeMode(OPERATION_MODE.LIVE);
        }

        private void rbSimAi_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSimAi.Checked) ChangeMode(OPERATION_MODE.SIMAI);
        }

        /// <summary>
        /// As rbHybridMode_CheckedChanged: a connected session reconnects in the new mode.
        /// </summary>
        private void ChangeMode(OPERATION_MODE mode)
        {
            profile.mode = mode;
            if (buttonDisconnect.Enabled)
            {
                buttonDisconnect_Click(null, null);
                Thread.Sleep(5000);
                buttonConnect_Click(null, null);
            }
        }

        /// <summary>
        /// FLIGHTAWARE shares rbRealTraffic and is kept while that button stays checked. Without a
        /// source there is no live traffic, so only SimAI is offered.
        /// </summary>
        private void rBOperations_CheckedChanged(object sender, EventArgs e)
        {
            if (rbOpenSky.Checked) profile.Datasource = DATASOURCE.OPENSKY;
            else if (rbRealTraffic.Checked && profile.Datasource != DATASOURCE.FLIGHTAWARE) profile.Datasource = DATASOURCE.REALTRAFFIC;
            else if (rbNoDatasource.Checked) profile.Datasource = DATASOURCE.NONE;
            if (Definitions.RestrictModesByDatasource)
            {
                rbLiveLive.Enabled = rbHybridMode.Enabled = profile.Datasource != DATASOURCE.NONE;
                if (!rbLiveLive.Enabled) rbSimAi.Checked = true;
            }
        }

        private void cbSuspend_CheckedChanged(object sender, EventArgs e)
        {
            profile.SuspendRefresh = cbSuspend.Checked;
        }

        private void cbAllowFillIn_Click(object sender, EventArgs e)
        {
            profile.AllowArtificialAi = cbAllowFillIn.Checked;
        }

        /// <summary>
        /// With "Suspend refresh" the grid stops while the window is in the background.
        /// </summary>
        private void DlgLostFocus(object sender, EventArgs e)
        {
            suspended = profile.SuspendRefresh;
        }

        private void GainedFocus(object sender, EventArgs e)
        {
            suspended = false;
        }

        public void AddToCreateLog(string line)
        {
            createdAi.Add(line);
            File.AppendAllText(profile.createLogFileName, line + Environment.NewLine);
        }
    }
}
