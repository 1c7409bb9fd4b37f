/*
 * Handles the callbacks that SimConnect raises and turns them into changes to the dialog's shared
 * state. The open handler works out which simulator is running and starts the connection timer,
 * then asks for the loaded aircraft. The system-state and filename handlers then record the
 * aircraft file and request the user aircraft data once per new file. Object add/remove events,
 * creation exceptions and the create buffer together keep the AI aircraft lists, gates and failure
 * counts in step. Menu and key events drive the COM frequency menu, whose paging relies on shared
 * fields and a BCD conversion, and a pause flag silences data callbacks while the simulator is
 * paused. Helpers at the end place AI aircraft on gate parking points and fetch online flight data
 * on a background worker.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using LockheedMartin.Prepar3D.SimConnect;
using BellaRia.Database;

namespace BellaRia
{
    public partial class MainDialog : Form
    {
        #region privat SIMCONNECT client data event handler
        //
        // Request Client Data
        //

        private void simconnect_OnRecClientData(SimConnect sender, SIMCONNECT_RECV_CLIENT_DATA data)
        {
            // Client data arrives here only for areas registered with
            // RegisterClientDataDefineStruct, so dwData[0] can be cast to the registered struct.
            switch ((DATA_REQUESTS)data.dwRequestID)
            {
                case DATA_REQUESTS.REQUEST_CLIENT_KEY_EVENTS:
                    // The cast works because cdaGaugeKeyEventsStruct was registered for this
                    // request's client data definition; codes other than the three below fall
                    // through without any action but still reach the SetClientData call.
                    cdaGaugeKeyEventsStruct retKeyEvents = (cdaGaugeKeyEventsStruct)data.dwData[0];
                    switch (retKeyEvents.keyEvents)
                    {
                        case 98: // select dedicated X-Key for starting Simcoonect menu
                            // Setting the flag before calling the click handler with null
                            // arguments makes the handler run as if the button were pressed, with
                            // the input dialog starting minimized.
                            startInpDlgMinimized = true;
                            bTaxiGuide_Click(null, null);
                            break;
                        case 130: // select dedicated U-Key for guideling blue taxiing
                            // Only the model index changes here; PaintTaxiLine must follow so the
                            // new colour is drawn.
                            profile.TaxilightModelIndex = 0;
                            PaintTaxiLine();
                            break;
                        case 131: // select dedicated V-Key for guideling green taxiing
                            profile.TaxilightModelIndex = 1;
                            PaintTaxiLine();
                            break;
                    }
                    // Request the next one
                    simconnect.SetClientData(CLIENT_DATA_ID.KEY_EVENTS, DEFINITIONS.CLIENT_KEY_EVENTS, SIMCONNECT_CLIENT_DATA_SET_FLAG.DEFAULT, 0,  cdaKeyEvents);
                    // After any key code, known or not, cdaKeyEvents is written back to the
                    // KEY_EVENTS client data area before the case ends.
                    break;
            }
        }

        /// <summary>
        /// Keeps cachedIcaos as a sliding set of airports seen recently: every ICAO in this batch
        /// gets the current time, then any entry older than 30 seconds is dropped.
        /// </summary>
        private void Simconnect_OnRecvAirportList(SimConnect sender, SIMCONNECT_RECV_AIRPORT_LIST data)
        {
            // An empty list (dwArraySize 0) only refreshes nothing and still runs the expiry pass
            // below.
            for (int i = 0; i < (long)data.dwArraySize; i++)
            {
                string icao = ((SIMCONNECT_DATA_FACILITY_AIRPORT)data.rgData[i]).Icao;
                if (cachedIcaos.ContainsKey(icao))
                {
                    // Indexer assignment on an existing key only updates its timestamp, so an
                    // airport reported in every batch never expires.
                    cachedIcaos[icao] = DateTime.Now;
                }
                else
                {
                    cachedIcaos.Add(icao, DateTime.Now);
                }
            }
            // Keys to drop are gathered first, because removing from a Dictionary while
            // enumerating its Keys throws InvalidOperationException.
            List<string> remove = new List<string>();
            foreach (string key in cachedIcaos.Keys)
            {
                TimeSpan ts = new TimeSpan(DateTime.Now.Ticks - cachedIcaos[key].Ticks);
                // Example: an ICAO last stamped 31 seconds ago gives TotalSeconds 31 > 30 and is
                // removed; one stamped exactly 30 seconds ago stays.
                if (ts.TotalSeconds > 30)
                {
                    remove.Add(key);
                }
            }
            foreach (string key in remove) cachedIcaos.Remove(key);
        }

        /// <summary>
        /// Builds the sorted list of AI object ids that can be viewed, from REQUEST_ALL_AI_DATA
        /// answers; the user aircraft is excluded both by object id and by the isUserSim flag.
        /// </summary>
        private void simconnect_OnRecvSimobjectDataBytype(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data)
        {
            // SimPaused is set by the PAUSE event in simconnect_OnRecvEvent.
            if (SimPaused) return;        // pause mode is detected by simconnect as simobject dataloss - no reaction on this event

            try
            {
                switch ((DATA_REQUESTS)data.dwRequestID)
                {
                    case DATA_REQUESTS.REQUEST_ALL_AI_DATA:
                        aiDataStruct aiData = (aiDataStruct)data.dwData[0];
                        if ((data.dwObjectID != SimConnect.SIMCONNECT_OBJECT_ID_USER) && (aiData.isUserSim != 1))
                        {
                            // The Contains check keeps each object id at most once, even though
                            // the same object is reported on every answer.
                            if (!viewableAIObjectIds.Contains(data.dwObjectID))
                            {
                                viewableAIObjectIds.Add(data.dwObjectID);
                                if (Definitions.logViewables) Console.WriteLine("Added viewable AI " + data.dwObjectID);
                            }
                            // Sorting runs on every accepted answer, also when nothing was added,
                            // so the list stays in ascending id order.
                            viewableAIObjectIds.Sort();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, and the exception is not rethrown, so one bad
                // answer does not stop later callbacks.
                profile.logIt("Ex: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Answers a traffic-settings request by writing back the same slider values with only the
        /// airline density replaced.
        /// </summary>
        private void simconnect_OnRecvTrafficSettings(SimConnect sender, SIMCONNECT_RECV_TRAFFIC_SETTINGS data)
        {
            switch ((int)data.dwRequestID)
            {
                case (int)MainDialog.DATA_REQUESTS.SET_AI_SLIDERS:
                    // Airline density defaults to 0 and is raised to the profile percentage only
                    // while belowAiThreshold is true.
                    uint density = 0;
                    if (belowAiThreshold)
                    {
                        density = profile.ShowAiTrafficPercentage;
                    }
                    // SetTrafficSettings is called only when the wanted density differs from the
                    // current one; example: current 0, belowAiThreshold false, nothing is sent.
                    if (density!=data.uAirlineDensity)
                        simconnect.SetTrafficSettings(density,
                            data.uGADensity,
                            data.uRoadTrafficDensity,
                            data.uShipsAndFerriesDensity,
                            data.uLeisureBoatDensity,
                            data.eAirportVehicleDensity,
                            ((data.bIFROnly == 1) ? true : false));
                    // All other densities and the IFR-only flag are passed back unchanged, with
                    // bIFROnly 1 mapped to true and any other value to false.
                    break;
                // This request id always forces the airline density to 0, with no comparison
                // against the current value.
                case (int)MainDialog.DATA_REQUESTS.SET_AI_SLIDERS_ZERO:
                    simconnect.SetTrafficSettings(0,
                            data.uGADensity,
                            data.uRoadTrafficDensity,
                            data.uShipsAndFerriesDensity,
                            data.uLeisureBoatDensity,
                            data.eAirportVehicleDensity,
                            ((data.bIFROnly == 1) ? true : false));
                    break;
            }
        }
        #endregion

        #region privat SIMCONNECT event handler
        //
        // initialization handler
        //

        private void simconnect_OnRecvOpen(SimConnect sender, SIMCONNECT_RECV_OPEN data)
        {
            // Starts from the user's Documents folder; each branch below appends the simulator's
            // files folder to it.
            profile.simDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Both sides are lowercased, so the name match ignores case; a name without it is
            // treated as an FSX variant and told apart by build number.
            if (data.szApplicationName.ToLower().Contains("Lockheed".ToLower()))
            {
                // Version tags are tested from V5 down to V2, and any Prepar3D name without one of
                // these tags falls back to P3D_V1.
                if (data.szApplicationName.ToLower().Contains("V5".ToLower()))
                {
                    actualSim = SIMULATOR.P3D_V5;
                    profile.simDocumentsPath = Path.Combine(profile.simDocumentsPath, @"Prepar3D V5 Files");
                }
                else if (data.szApplicationName.ToLower().Contains("V4".ToLower()))
                {
                    actualSim = SIMULATOR.P3D_V4;
                    profile.simDocumentsPath = Path.Combine(profile.simDocumentsPath, @"Prepar3D V4 Files");
                }
                else if (data.szApplicationName.ToLower().Contains("V3".ToLower()))
                {
                    actualSim = SIMULATOR.P3D_V3;
                    profile.simDocumentsPath = Path.Combine(profile.simDocumentsPath, @"Prepar3D V3 Files");
                }
                else if (data.szApplicationName.ToLower().Contains("V2".ToLower()))
                {
                    actualSim = SIMULATOR.P3D_V2;
                    profile.simDocumentsPath = Path.Combine(profile.simDocumentsPath, @"Prepar3D V2 Files");
                }
                else
                {
                    actualSim = SIMULATOR.P3D_V1;
                    profile.simDocumentsPath = Path.Combine(profile.simDocumentsPath, @"Prepar3D Files");
                }
            }
            else
            {
                // Both FSX branches use the same documents folder and differ only in the actualSim
                // value.
                if (data.dwApplicationBuildMajor > 61637 /*(62609 is SP2)*/) // fsx SE (Build - Major: 62606, Minor: 5)
                {
                    actualSim = SIMULATOR.FSX_SE;
                    profile.simDocumentsPath = Path.Combine(profile.simDocumentsPath, @"Flight Simulator X Files");
                }
                else // fsx classic
                {
                    actualSim = SIMULATOR.FSX;
                    profile.simDocumentsPath = Path.Combine(profile.simDocumentsPath, @"Flight Simulator X Files");
                }
            }

            // When the cameras configuration is not adjusted, the enable button is shown and AI
            // view stays disabled; otherwise the button is hidden and disableAiView is left as it
            // was.
            if (!IsCamerasCfgAdjusted())
            {
                bEnableAiView.Visible = true;
                disableAiView = true;
            }
            else
            {
                bEnableAiView.Visible = false;
            }

            // The timer runs until the first aircraft file arrives; simconnect_OnRecvSystemState
            // and the AIRCRAFT_LOADED case stop it on that first answer.
            dsConnectionTimer.Enabled = true;
            dsConnectionTimer.Start();

            // identify current aircraft config file

            simconnect.RequestSystemState(DATA_REQUESTS.SYSTEM_STATE, "AircraftLoaded");
        }

        //
        // quit handler
        //
        private void simconnect_OnRecvQuit(SimConnect sender, SIMCONNECT_RECV data)
        {
            // With Autostart the whole form closes and autoShutDown marks the close as caused by
            // the simulator quitting; otherwise the dialog stays open in the disconnected state.
            if (profile.Autostart)
            {
                autoShutDown = true;
                Close();
            }
            else
            {
                // The pause window is closed here as well, because a quit can arrive while the
                // simulator is paused and the window is still open.
                if (myPauseWindow != null)
                {
                    myPauseWindow.Close();
                    myPauseWindow = null;
                }
                simconnect = null;
                // Forgetting the created AI objects matters because their object ids belong to the
                // simulator session that just ended.
                createdAi.Clear();
                buttonDisconnect_Click(sender, new System.EventArgs());
                setButtons(true, false, false, false, false, false);
            }
        }

        /// <summary>
        /// Binds type T to a client data definition id, so SIMCONNECT_RECV_CLIENT_DATA answers for
        /// that id carry T in dwData[0], as simconnect_OnRecvClientData relies on.
        /// </summary>
        public void RegisterClientDataDefineStruct<T>(Enum dwID)
        {
            // now we can register our client data struct using the enum DataDefintion
            simconnect.RegisterStruct<SIMCONNECT_RECV_CLIENT_DATA, T>(dwID);
        }

        //
        // Simconnect exception handling
        //

        private void simconnect_OnRecvException(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data)
        {
            /* 31 = SIMCONNECT_EXCEPTION_INVALID_DATAFILE
             * 22 = DATA ERROR when calling TrafficToConfiguration ?
             * else = infoMessage:
             * Failed to open AI for visualization - most probably problems with model 
             * (corrupted bgl final nav data base or invalid sounds.cfg) 
             */ 
            if (data.dwException == 22 || (data.dwException >= 31 && data.dwException <= 37))
            {
                // The front of createSimObjectFIFO is taken as the create request that failed, so
                // an exception with an empty queue is ignored.
                int queueLength = createSimObjectFIFO.Count;                 // the number is set, when requestId is conform to generated aiObjectId in simconnect.AICreateNonATC...
                if (queueLength > 0)
                {
                    // HandleCreateError returns the aircraft for the first queued request, or
                    // null, in which case nothing else happens.
                    AiAircraft aiAc = aiHandler.HandleCreateError(true, data.dwException);     // handle fifo's first element
                    if (aiAc != null)
                    {
                        // The logged failure count is the stored count before this failure, or 1
                        // when the aircraft has none yet.
                        if (Definitions.logCreates) profile.logIt("Ex " + data.dwException + ": " + aiAc.callsign + " cannot be created as AI (wrong model?): <" + aiAc.title + "> fc:" + (createFailures.ContainsKey(aiAc.icao24)? createFailures[aiAc.icao24]:1));
                        if (data.dwException != 23) profile.SetModelAsBroken(aiAc.title);
                        AiAircraft dummy;
                        // Only an aircraft still in createAiBuffer is removed and gets its failure
                        // count raised, starting at 1 on its first failure.
                        if (createAiBuffer.TryGetValue(aiAc.icao24, out dummy))
                        {
                            createAiBuffer.Remove(aiAc.icao24);
                            if (createFailures.ContainsKey(aiAc.icao24))
                            {
                                createFailures[aiAc.icao24] = createFailures[aiAc.icao24] + 1;
                            }
                            else
                            {
                                createFailures.Add(aiAc.icao24, 1);
                            }
                        }
                        else
                        {
                            if (Definitions.logCreates) profile.logIt(aiAc.callsign + " not in create buffer ");
                        }
                        /* Error 31: aircraft specifiec but not located in simulator
                         *           simconnect does not raise create event, so following models will also not be created
                         *                 ==> at this moment: 
                         *                     * set to broken and
                         *                     * remove from buffer
                         * Error 22: DATA Error when calling TrafficToConfiguration (call would raise Error 31)
                         *                 ==> at this moment: 
                         *                     * set to broken and
                         *                     * remove from buffer
                         * Error 36 and 37: Specific Model(s) requested before SimConnect_AICreateParkedATCAircraft 
                         *                  exception 36: AI is Rescheduling
                         *                  exception 37: AI is Unassigning
                         *                 ==> at this moment: 
                         *                     * remove from buffer (will be create definitly not at the moment)
                        */
                    }
                }
            }
            else if (data.dwException == 23)
            {
                // Code 23 only writes a log line; no buffer, queue or model state changes.
                if (Definitions.logCreates) profile.logIt("Invalid Flightplan");
            }
        }

        //
        // system state info handler
        // this is featured when the simconnect client realizes that different aircraft are loaded
        //

        private void simconnect_OnRecvSystemState(SimConnect sender, SIMCONNECT_RECV_SYSTEM_STATE recEvent)
        {
            // Any aircraft state answer marks the aircraft as not initialized, which keeps the
            // MIXTURE_SET restore in simconnect_OnRecvEvent off until it is set again.
            aircraftInitialized = false;
            if (airFile == null)
            {
                // The first answer after connecting also ends the connection timer started in
                // simconnect_OnRecvOpen.
                dsConnectionTimer.Stop();
                dsConnectionTimer.Enabled = false;

                airFile = recEvent.szString;
                // The user aircraft data is requested once (PERIOD.ONCE); its answer arrives under
                // REQUEST_AC_DATA.
                simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_AC_DATA, DEFINITIONS.AC_DATA, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
            }
            else
            {
                // The same file path again causes no new request, so repeated answers for an
                // unchanged aircraft do nothing more.
                if (!airFile.Equals(recEvent.szString))
                {
                    // Clearing selectedAircraftCfg drops the configuration chosen for the old
                    // aircraft before data for the new one is requested.
                    selectedAircraftCfg = null;
                    airFile = recEvent.szString;
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_AC_DATA, DEFINITIONS.AC_DATA, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// sec event file name handler (aircraft file (e.g. Boeing 747-8) changed, or simulation stopped)
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="recEvent"></param>
        private void simconnect_OnRecvEventFilename(SimConnect sender, SIMCONNECT_RECV_EVENT_FILENAME recEvent)
        {
            // Same decision as simconnect_OnRecvSystemState: the first file stops the connection
            // timer, and a changed file clears selectedAircraftCfg and asks again for the user
            // aircraft data.
            switch (recEvent.uEventID)
            {
                case (uint)EVENTS.AIRCRAFT_LOADED:
                    aircraftInitialized = false;
                    if (airFile == null)
                    {
                        dsConnectionTimer.Stop();
                        dsConnectionTimer.Enabled = false;

                        airFile = recEvent.szFileName;
                        simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_AC_DATA, DEFINITIONS.AC_DATA, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                    }
                    else
                    {
                        if (!airFile.Equals(recEvent.szFileName))
                        {
                            selectedAircraftCfg = null;
                            airFile = recEvent.szFileName;
                            simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_AC_DATA, DEFINITIONS.AC_DATA, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                        }
                    }

                    break;
                // A new flight only clears the initialized flag and asks for the "Sim" system
                // state under the same SYSTEM_STATE request id; airFile is not changed here.
                case (uint)EVENTS.FLIGHT_LOADED:
                    aircraftInitialized = false;
                    // the different aircraft used to be garantueed to deal with other aircraft.cfg as the simulation has been aborted...
                    simconnect.RequestSystemState(DATA_REQUESTS.SYSTEM_STATE, "Sim");

                    break;
            }
        }

        private void simconnect_OnRecvEventObjectAddremove(SimConnect sender, SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE recEvent)
        {
            // method records which branch was running, so the catch block can log it with the
            // exception.
            string method = "";
            try
            {
                switch (recEvent.uEventID)
                {
                    case (uint)EVENTS.ADDED_OBJECT:
                        method = "ADDED_OBJECT";
                        // A new object is not added to any list here; only a one-time CHECK_OBJECT
                        // data request is sent for its id.
                        simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_OBJECT_CHECK, DEFINITIONS.CHECK_OBJECT, recEvent.dwData, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                        break;
                    case (uint)EVENTS.REMOVED_OBJECT:
                        method = "REMOVED_OBJECT";
                        uint removedObjectId = recEvent.dwData;

                        if (Definitions.logCreates) Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + ";RM;" + removedObjectId + ";");

                        // who = 1 gives reason code 201 inside RemoveAiAircraft; suppress false
                        // leaves the aircraft free to be created again.
                        RemoveAiAircraft(removedObjectId, false, 1);

                        if (viewableAIObjectIds.Contains(removedObjectId)) viewableAIObjectIds.Remove(removedObjectId);
                        if (staticAIObjectIds.Contains(removedObjectId)) staticAIObjectIds.Remove(removedObjectId);
                     
                        // If the removed object was the one being viewed, a new view target is
                        // chosen unless a callsign is waiting to be restored.
                        if (followedAi != null && removedObjectId == followedAi.objectId)
                        {
                            followedAi = null;

                            if (restoreViewedCallsign == null)
                            {
                                if (autoSpottingOn)
                                {
                                    // skip view selection at start
                                    lastAiSwitch = DateTime.Now.AddMinutes(-20);
                                }
                                else
                                {
                                    if (dataGridView1.Rows.Count > 0)
                                    {
                                        // rnd.Next(n) returns 0 to n-1, so any row of a non-empty
                                        // grid can be picked; with no rows the view is not
                                        // switched.
                                        int next = rnd.Next(dataGridView1.Rows.Count);
                                        uint selectId = (uint)dataGridView1.Rows[next].Cells[0].Value;
                                        SwitchToAiView(selectId);
                                    }

                                }
                            }
                        }
                        // A ground asset attached to the removed object is detached by zeroing
                        // both its target and attachment ids.
                        if (groundAssetObserver != null && groundAssetObserver.attachedToId == removedObjectId)
                        {
                            groundAssetObserver.targetId = 0;
                            groundAssetObserver.attachedToId = 0;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                profile.logIt("Exception in simconnect_OnRecvEventObjectAddremove" + ex.Message);
                profile.logIt("method: " + method);
                profile.logIt(ex.StackTrace);
            }
        }

        /// <summary>
        /// Tears down every trace of one AI aircraft: grid row, attachments, engine effects,
        /// conflicts, handler entry, flight plan file, gate reservations and create buffer entry.
        /// Unknown object ids are ignored.
        /// </summary>
        public void RemoveAiAircraft(uint objectId, bool suppress, uint who)
        {
            AiAircraft ai = aiHandler.getAiAircraft(objectId);
            if (ai != null)
            {
                ai.removeFromView(dataGridView1);
                if ((Definitions.logCreates) || (ai.toICAO!=null && ai.toICAO.StartsWith("EDRN"))) profile.logIt("RemoveAiAircraft " + ai.icao24 + " " + ai.callsign);
                ai.ClearAttachments(simconnect);
                ai.RemoveEngineEffects(simconnect);
                aiHandler.removeConflicts(ai);
                // The reason code is 200 + who; example: the object-removed event passes who = 1,
                // giving 201.
                aiHandler.removeAI(objectId, (uint)(200 + who));   // 200 unknown, 201 removeAI
                if (ai.aifp != null) ai.aifp.DeleteFile();
                // With suppress, the icao24 goes into removedAi, and only ReviveAiAircraft takes
                // it out again.
                if (suppress) removedAi.Add(ai.icao24);
                // Both gates are released by clearing Occupied and Static together.
                if (ai.arrivalGate != null) ai.arrivalGate.Occupied = ai.arrivalGate.Static = false;
                if (ai.departureGate != null) ai.departureGate.Occupied = ai.departureGate.Static = false;
                if (createAiBuffer.ContainsKey(ai.icao24)) createAiBuffer.Remove(ai.icao24);
            }
        }

        /// <summary>
        /// Reverses the suppress option of RemoveAiAircraft; a name that was never suppressed is
        /// ignored.
        /// </summary>
        public void ReviveAiAircraft(string nameId)
        {
            if (removedAi.Contains(nameId))
                removedAi.Remove(nameId);
        }
        /// <summary>
        /// event handler for the common simconnect ids (keyboard hotkeys, sim pause)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="recEvent"></param>
        private void simconnect_OnRecvEvent(SimConnect sender, SIMCONNECT_RECV_EVENT recEvent)
        {
            AiAircraft followAi;
            switch (recEvent.uEventID)
            {
                case (uint)EVENTS.PAUSE:
                    // dwData 1 means paused; any other value is treated as resumed.
                    uint dwData = recEvent.dwData;
                    if (dwData == 1)
                    {
                        SimPaused = true;
                        myPauseWindow = new PauseWindow();
                        myPauseWindow.StartPosition = FormStartPosition.CenterParent;
                        // ShowDialog is modal and does not return until the window is closed,
                        // which the resume branch and the quit handler do.
                        myPauseWindow.ShowDialog(this);
                    }
                    else
                    {
                        SimPaused = false;
                        if (myPauseWindow != null)
                        {
                            myPauseWindow.Close();
                            myPauseWindow = null;
                        }
                    }
                    break;

                case (uint)EVENTS.VIEW_MODE:
                    break;

                case (uint)EVENTS.VIEW_ZOOM:
                    break;

                case (uint)EVENTS.WEATHERMODE_CHANGED:
                    // Backdating lastMetar by one minute makes the last weather fetch look a
                    // minute older; the object removal below runs whether or not auto refresh is
                    // on.
                    if (profile.AutoRefreshWeather)
                        lastMetar = DateTime.Now.AddMinutes(-1);
                    RemoveAllObjects();
                    break;

                case (uint)EVENTS.ZOOM_IN_KEY:
                    // zoomsteps counts net zoom key presses: each zoom-in adds 1 and each zoom-out
                    // subtracts 1.
                    zoomsteps++;
                    break;

                case (uint)EVENTS.ZOOM_OUT_KEY:
                    zoomsteps--;
                    break;

                case (uint)MENU_EVENTS.SHOW_FREQUENCIES:
                    // The list is rebuilt and paging reset first, so the menu always opens on its
                    // first page.
                    InitFrequenciesList();
                    FrequencySelectionMenu();

                    break;
                case (uint)MENU_EVENTS.SHOW_FLIGHT_INFO:
                    // Info is shown for the last selected AI only if the handler still knows that
                    // id; otherwise nothing is displayed.
                    followAi = aiHandler.getAiAircraft(lastSelectedId);
                    if (followAi != null)
                    {
                        ShowInfoText(followAi);
                    }
                    break;
                case (uint)EVENTS.COMS_MENU:
                    // ComsMenuClicked sets reopenMenu only for the Next slot; it is cleared here
                    // before the next page is sent so the menu does not reopen twice.
                    ComsMenuClicked((SIMCONNECT_TEXT_RESULT)recEvent.dwData);
                    if (reopenMenu)
                    {
                        reopenMenu = false;
                        FrequencySelectionMenu();
                    }
                    break;
                case (uint)EVENTS.COM_RADIO_SET:
                    break;
                case (uint)EVENTS.ATC_MENU_0:
                    break;
                case (uint)EVENTS.MIXTURE_SET:
                    if (aircraftInitialized && profile.PreventEngineShutdown)
                    {
                        // The saved combustion state is restored only while aircraft data is
                        // initialized, the profile asks for it, the event carries 0, and a saved
                        // mixture exists. After that the elevator is restored once, on the next
                        // ELEVATOR_SET event.
                        if (recEvent.dwData == 0 && restoreCombustion.mixture_1 != 0)
                        {
                            // Logging shows the mixture and combustion values that are about to be
                            // written back.
                            if (Definitions.logCreates) profile.logIt("received mixture set " + recEvent.dwData + ", current val: " + restoreCombustion.mixture_1 + " | " + restoreCombustion.combustion_1);
                            simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.ENG_COMBUSTION, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, restoreCombustion);
                            CombustionRestored = true;
                            RestoreElevator = true;
                        }
                    }
                    break;
                case (uint)EVENTS.ELEVATOR_SET:
                    // The log line is written on every elevator event, but the saved elevator
                    // position is written back only once, after a combustion restore.
                    if (Definitions.logCreates) profile.logIt("received elevator set, current val: " + restoreElevator.elevatorPosition);
                    if (RestoreElevator)
                    {
                        RestoreElevator = false;
                        simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.CONTROL_SURFACES, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, restoreElevator);
                    }
                    break;
            }
        }

        /// <summary>
        /// mesage dialog with possible radios frequencies nearby the current position for pilot selection
        /// </summary>
        void InitFrequenciesList()
        {
            // Starts from an empty list, so frequencies from an earlier call never carry over.
            allFrequencies.Clear();

            // Every airport within the range value 10 of userPosition is searched, and all its COM
            // radios are added in the order the database returns them.
            List<string> icaoList = profile.rwDB.GetAirportsInRange(this.userPosition, 10);
            foreach (string icao in icaoList)
            {
                List<ComRadioInformation> rillList = profile.rwDB.GetComRadiosForAirport(icao);
                foreach (ComRadioInformation tmp in rillList)
                {
                    allFrequencies.Add(tmp);
                }
            }
            // Resetting lastMenuEntry makes FrequencySelectionMenu start again at the first
            // frequency.
            lastMenuEntry = 0;
        }
        /// <summary>
        /// Builds one menu page from allFrequencies, starting after the entries already shown, in
        /// SimConnect's menu format: title, prompt and items each ended by a null character, and a
        /// final extra null.
        /// </summary>
        void FrequencySelectionMenu()
        {
            int showentries = 0;
            int skipEntries = lastMenuEntry;
            int currentIdx = 0;
            menuFrequencies.Clear();
            menuText.text = "LLTX\0COM:\0";
            foreach (ComRadioInformation tmp in allFrequencies)
            {
                // currentIdx counts every entry, so the first lastMenuEntry entries, shown on
                // earlier pages, are skipped.
                if (currentIdx++ >= skipEntries)
                {
                    string isEntry = tmp.icao + " " + tmp.TypeStr + ": " + tmp.frequency.ToString("F3", profile.numberFormat) + '\0';
                    // An entry is added only while the whole text stays below 246 characters; the
                    // first entry that would not fit ends the page.
                    if (menuText.text.Length + isEntry.Length < 246)
                    {
                        menuText.text += isEntry;
                        menuFrequencies.Add(tmp.frequency);
                        showentries++;
                        // lastMenuEntry only grows here, so each page continues where the previous
                        // one stopped.
                        lastMenuEntry++;
                        if (showentries == 9) break;
                    }
                    else break;
                }
            }
            // Example: 12 frequencies with all fitting, so page one shows 9, lastMenuEntry becomes
            // 9 < 12 and Next follows; page two shows 3, lastMenuEntry becomes 12 and no Next is
            // added.
            if (lastMenuEntry < allFrequencies.Count)
            {
                // Padding with "." items keeps Next in slot 10 even when fewer than 9 entries fit;
                // example: 6 shown, so 3 dots are added.
                for (int i = showentries; i < 9; i++) menuText.text += ".\0";
                menuText.text += "Next\0";
            }
            menuText.text += "\0";
            simconnect.Text(SIMCONNECT_TEXT_TYPE.MENU, 0, MainDialog.EVENTS.COMS_MENU, menuText);
        }
        /// <summary>
        /// Maps the chosen slot to the frequency shown there on the current page and tunes the
        /// radio to it.
        /// </summary>
        void ComsMenuClicked(SIMCONNECT_TEXT_RESULT result)
        {
            double set = 0;
            switch (result)
            {
                case SIMCONNECT_TEXT_RESULT.MENU_SELECT_1:
                    // Each slot is checked against the entries shown, so picking a "." padding
                    // slot leaves set at 0.
                    if (menuFrequencies.Count >= 1) set = menuFrequencies[0];
                    break;
                case SIMCONNECT_TEXT_RESULT.MENU_SELECT_2:
                    if (menuFrequencies.Count >= 2) set = menuFrequencies[1];
                    break;
                case SIMCONNECT_TEXT_RESULT.MENU_SELECT_3:
                    if (menuFrequencies.Count >= 3) set = menuFrequencies[2];
                    break;
                case SIMCONNECT_TEXT_RESULT.MENU_SELECT_4:
                    if (menuFrequencies.Count >= 4) set = menuFrequencies[3];
                    break;
                case SIMCONNECT_TEXT_RESULT.MENU_SELECT_5:
                    if (menuFrequencies.Count >= 5) set = menuFrequencies[4];
                    break;
                case SIMCONNECT_TEXT_RESULT.MENU_SELECT_6:
                    if (menuFrequencies.Count >= 6) set = menuFrequencies[5];
                    break;
                case SIMCONNECT_TEXT_RESULT.MENU_SELECT_7:
                    if (menuFrequencies.Count >= 7) set = menuFrequencies[6];
                    break;
                case SIMCONNECT_TEXT_RESULT.MENU_SELECT_8:
                    if (menuFrequencies.Count >= 8) set = menuFrequencies[7];
                    break;
                case SIMCONNECT_TEXT_RESULT.MENU_SELECT_9:
                    if (menuFrequencies.Count >= 9) set = menuFrequencies[8];
                    break;
                // Slot 10 is the Next entry. It only sets reopenMenu and sends no frequency; the
                // COMS_MENU event handler then shows the next page.
                case SIMCONNECT_TEXT_RESULT.MENU_SELECT_10:
                    reopenMenu = true;
                    break;
                default:
                    break;
            }
            // A value of 0 means no frequency was picked, and then no event is sent.
            if (set != 0)
            {
                // Example: 118.300 times 100 gives 11830 (the double may be just under it, and
                // Convert.ToUInt32 rounds to nearest), which Dec2Bcd turns into 0x11830.
                set = set * 100;
                simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, MainDialog.EVENTS.COM_RADIO_SET, Dec2Bcd(Convert.ToUInt32(set)), MainDialog.NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.DEFAULT);
            }
        }

        /// <summary>
        /// Packs each decimal digit into its own hex nibble, so decimal 11830 becomes 0x11830
        /// (71728).
        /// </summary>
        uint Dec2Bcd(uint DecNum)
        {
            return HornerScheme(DecNum, 10, 16);
        }
        /// <summary>
        /// Recursive Horner evaluation: it splits off the last digit in base Divider and rebuilds
        /// the number with base Factor, so the digits stay the same and only the base changes.
        /// </summary>
        uint HornerScheme(uint Num, uint Divider, uint Factor)
        {
            uint Rest = 0;
            uint Fakt = 0;
            uint Res = 0;

            Rest = Num % Divider;                       // Least decimal digit
            Fakt = Num / Divider;

            // The recursion ends when both quotient and remainder are 0, which returns 0; so an
            // input of 0 yields 0.
            if ((Fakt != 0) || (Rest != 0))
            {
                // Trace for 118: H(118) = H(11)*16 + 8, H(11) = H(1)*16 + 1 = 17, so the result is
                // 17*16 + 8 = 280 = 0x118.
                Res += HornerScheme(Fakt, Divider, Factor) * Factor + Rest;
            }
            return Res;
        }

        /// <summary>
        /// displays additional informations of closest departing or arriving or flying ai
        /// </summary>
        /// <param name="closestAi"></param>
        void ShowInfoText(AiAircraft closestAi)
        {
            // The text ends with a null character before it is passed to simconnect.Text.
            infoText.text = closestAi.callsign + "\n" +
                            closestAi.airline.Name + "\n" +
                            closestAi.DisplayedType() + "\n" +
                            closestAi.fromICAO + "-" + closestAi.toICAO + "\0";
            // The message is sent as a MESSAGE text type with a display time of 10 seconds.
            simconnect.Text(SIMCONNECT_TEXT_TYPE.MESSAGE, 10, MainDialog.EVENTS.DISPLAY_INFO, infoText);
        }
        #endregion

        #region private ATC methods
        /// <summary>
        /// calculates geoLocation of parking in centre of gate by tee attribute
        /// </summary>
        /// <param name="gateNode"></param>
        /// <param name="wingSpan: in meters"></param>
        /// <param name="pushbackOffsetZ"></param>
        /// <returns></returns>
        GeoLocation GetParkingPointte(Node gateNode, double wingSpan, double pushbackOffsetZ)
        {
            // Takes the largest tee that is set, checking Tee4 down to Tee2 and falling back to
            // Tee1; the wing span does not change the choice.
            double tiefeetDistance = gateNode.Tee1;
            // determine size of aircraft
            if (gateNode.Tee4 != 0d)
            {
                tiefeetDistance = gateNode.Tee4;
            }
            else if (gateNode.Tee3 != 0d)
            {
                tiefeetDistance = gateNode.Tee3;
            }
            else if (gateNode.Tee2 != 0d)
            {
                tiefeetDistance = gateNode.Tee2;
            }
            // The tee distance is scaled by Definitions.MetersInFeet and divided by
            // Definitions.NmInFeet before being used as the distance along the gate heading.
            GeoLocation parkingLocation = GeoCalc.FindPointAtDistanceFrom(gateNode.Point, gateNode.Point.Heading, tiefeetDistance * Definitions.MetersInFeet / Definitions.NmInFeet);
            return parkingLocation;
        }
        /// <summary>
        /// calculates geoLocation of parking in a gate (gate centre & size) 
        /// </summary>
        /// <param name="gateNode"></param>
        /// <param name="wingSpanMeters"></param>
        /// <param name="pushbackOffsetZ"></param>
        /// <returns></returns>
        public GeoLocation GetParkingPoint(Node gateNode, double wingSpanMeters, double pushbackOffsetZ)
        {
            // find the Tee for the required gate size
            double tiefeetDistance = gateNode.Tee1;
            // determine size of aircraft
            if (gateNode.Tee4 != 0d)
            {
                // The gate diameter (Radius * 2) is split into as many equal bands as there are
                // tees; example: Radius 40 gives 80 / 4 = 20, so spans of 18, 35, 55 and 70 pick
                // Tee1, Tee2, Tee3 and Tee4.
                double gateWithme = gateNode.Radius * 2 / 4;
                if (wingSpanMeters <= gateWithme)
                {
                    tiefeetDistance = gateNode.Tee1;
                }
                else
                {
                    if (wingSpanMeters <= (gateWithme * 2))
                    {
                        tiefeetDistance = gateNode.Tee2;
                    }
                    else
                    {
                        if (wingSpanMeters <= (gateWithme * 3))
                        {
                            tiefeetDistance = gateNode.Tee3;
                        }
                        else
                        {
                            tiefeetDistance = gateNode.Tee4;
                        }
                    }
                }
            }
            else if (gateNode.Tee3 != 0d)
            {
                // With three tees the band is one third of the diameter; example: Radius 30 gives
                // 20, so a span of 45 exceeds 40 and picks Tee3.
                double gateWithme = gateNode.Radius * 2 / 3;
                if (wingSpanMeters <= gateWithme)
                {
                    tiefeetDistance = gateNode.Tee1;
                }
                else
                {
                    if (wingSpanMeters <= (gateWithme * 2))
                    {
                        tiefeetDistance = gateNode.Tee2;
                    }
                    else
                    {
                        tiefeetDistance = gateNode.Tee3;
                    }
                }
            }
            else if (gateNode.Tee2 != 0d)
            {
                // With two tees the band is the full diameter, so a span up to Radius * 2 picks
                // Tee1 and a larger one picks Tee2; with only Tee1 set, no branch runs and Tee1 is
                // used.
                double gateWithme = gateNode.Radius * 2 / 2;
                if (wingSpanMeters <= gateWithme)
                {
                    tiefeetDistance = gateNode.Tee1;
                }
                else
                {
                    tiefeetDistance = gateNode.Tee2;
                }
            }
            // A correction for the gate's airport is added after the band choice, so it can push
            // the result to 0 or below.
            tiefeetDistance += profile.GetTeeCorrection(gateNode.map.icao);
            if (tiefeetDistance>0) {
                // First step: move along the gate heading by the chosen tee distance, scaled as in
                // GetParkingPointte.
                GeoLocation parkingLocation = GeoCalc.FindPointAtDistanceFrom(gateNode.Point, gateNode.Point.Heading, tiefeetDistance * Definitions.MetersInFeet / Definitions.NmInFeet);
                // Second step: the negated pushbackOffsetZ, divided by NmInFeet, moves the point
                // back along the same heading.
                parkingLocation = GeoCalc.FindPointAtDistanceFrom(parkingLocation, gateNode.Point.Heading, -pushbackOffsetZ / Definitions.NmInFeet);
                return parkingLocation;
            } else return gateNode.Point.clone();
        }

        /// <summary>
        /// Method is used e.g. to reposition an ai aircraft to the ramp after search for the closest DEP gate and unoccupied space
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="gateNode"></param>
        /// <param name="teeLoc"></param>
        /// <param name="pitch"></param>
        private void MoveToParkingPoint(uint objectId, Node gateNode, GeoLocation teeLoc, double pitch)
        {
            // Position comes from the tee location while altitude and heading come from the gate
            // node, with the heading converted from degrees to radians.
            repositionStruct initPosition = new repositionStruct();
            initPosition.latitude = teeLoc.Latitude;
            initPosition.longitude = teeLoc.Longitude;
            initPosition.altitude = gateNode.Point.Altitude;
            initPosition.heading = GeoCalc.DegreesToRadians(gateNode.Point.Heading);
            initPosition.pitch = pitch;
            // onGround 1 asks for the aircraft to be placed on the ground at that point.
            initPosition.onGround = 1;
            simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.REPOSITION_STRUCT, objectId, SIMCONNECT_DATA_SET_FLAG.DEFAULT, initPosition);
        }

        /// <summary>
        /// Counts create-buffer entries flagged requestCreate; an empty buffer gives 0.
        /// </summary>
        private int NumReady()
        {
            int numReady = 0;
            foreach (AiAircraft acReady in createAiBuffer.Values)
            {
                if (acReady.requestCreate) numReady++;
            }
            return numReady;
        }

        /// <summary>
        /// background worker function for reentrant call of online requests
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread: the online client fills createAc in place, and the same
            // object is returned as the worker result.
            try
            {
                OnlineTypeWorkerObject onlineWorkerObject = e.Argument as OnlineTypeWorkerObject;
                onlineWorkerObject.onlineClient.GetFlightData(onlineWorkerObject.createAc);
                // If GetFlightData throws, the empty catch skips this line, so e.Result stays
                // unset and the completion side receives no aircraft.
                e.Result = onlineWorkerObject.createAc;
            }
            catch { }
        }
        #endregion
    }
}
