/*
 * Handles the AI traffic side of the main dialog. Background lookups finish in one handler, which
 * either dispatches the aircraft into the simulator or puts it on the removed list. Live aircraft
 * that keep missing feed updates are deleted or handed over to SimAI. SimConnect object-id replies
 * are routed by request id to the aircraft waiting for them. Those replies carry no aircraft
 * reference, so each creation kind keeps a first-in-first-out list, or goes through
 * DequeueCreatedAc, and takes the oldest waiting entry. The grid's context menu is rebuilt on each
 * right click from the current state, and its click handler acts on the item text, so the strings
 * added in dataGridView1_MouseDown must match those compared in listboxContextMenu_Click.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using BellaRia.UserAdjustment;
using Microsoft.Win32;
using BellaRia.RunwayCam;

namespace BellaRia
{
    public partial class MainDialog
    {
        /// <summary>
        /// Completion handler for the model lookup workers. When the worker returned no result or
        /// raised an error, the worker is only dropped from myBackWorkers and the method returns.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!(e != null && e.Result != null&& e.Error==null))
            {
                myBackWorkers.Remove((BackgroundWorker)sender);
                return;
            }

            // The worker's result is the aircraft it worked on. That same object is then completed
            // in place and dispatched, or put on the removed list.
            AiAircraft currentAc = e.Result as AiAircraft;

          
            if (Definitions.logCreates) Console.WriteLine("Data received: "+currentAc.callsign+": " + currentAc.displayedType + " " + currentAc.title);

            // is from database query
            if (currentAc.title == null)
            {
                // A null title means the worker resolved no model. The displayed type is cleared,
                // and the airline (looked up from the callsign) and the model are then taken from
                // the profile database here.
                currentAc.displayedType = null;
                currentAc.airline = profile.GetAirlineForFlight(currentAc.callsign);
                // load model...
                profile.GetModelFromDatabase(currentAc);
            }
            if (currentAc.modelNotFound)
            {
                // Aircraft with no usable model go on the removed list so that later updates skip
                // them, and leave the create buffer: once "Remove default AI" is turned off
                // (removedAi cleared) the feed brings them in anew.
                removedAi.Add(currentAc.icao24);
                RemoveFromCreateBuffer(currentAc.icao24, 3);
            }
            else
            {
                // When dispatchAiAircraft returns false, the aircraft is treated like one with no
                // model. It goes on removedAi and leaves the create buffer, so the feed does not
                // retry it until removedAi is cleared.
                if (!aiHandler.dispatchAiAircraft(currentAc))
                {
                    removedAi.Add(currentAc.icao24);
                    RemoveFromCreateBuffer(currentAc.icao24,3);
                    if (Definitions.logCreates) profile.logIt("BW couldn't dispatch: " + currentAc.title + " " + currentAc.callsign);
                }
            }

            // The worker is removed only after its aircraft has been handled, and the label then
            // shows how many workers are still outstanding.
            myBackWorkers.Remove((BackgroundWorker)sender);
            lbnumbw.Text = "" + myBackWorkers.Count;

            backgroundWorkerRunning = false;
        }

       
      

        /// <summary>
        /// Paired with RemoveObsolete. The counter only grows here, so after 15 calls without the
        /// counter being lowered in between, an aircraft reaches RemoveObsolete's threshold.
        /// Outside live mode nothing is counted.
        /// </summary>
        public void PrepareForUpdate()
        {
            if (profile.mode == OPERATION_MODE.LIVE)
            {
                foreach (AiAircraft ac in aiHandler.liveAI)
                    ac.obsoleteCount++;
            }
        }
        
        public void RemoveObsolete()
        {
            // Deletions are collected first and carried out after the loop, so RemoveAiAircraft
            // does not run while liveAI is still being enumerated.
            List<AiAircraft> delete = new List<AiAircraft>();
            foreach (AiAircraft ac in aiHandler.liveAI)
            {
                // Only after missing 15 or more updates, so a short gap in the feed does not delete
                // them. A live aircraft still enroute or landing then goes offline: with a flight plan
                // from where it is (UpdateFlightPlan, whose route result sets it on its object) it flies
                // on to its destination as a SimAI aircraft, as in Hybrid mode near the destination.
                // One that gets no plan is removed, and so are aircraft not airborne or landing.
                if (ac.obsoleteCount < 15) continue;
                if (ac.mode == OPERATION_MODE.LIVE && (ac.trafficState == TRAFFICSTATE.ENROUTE || ac.trafficState == TRAFFICSTATE.LANDING))
                {
                    // The old plan reference is kept so the outcome of UpdateFlightPlan can be
                    // judged. If aifp is still the same object afterwards, no new plan was made
                    // and the aircraft is deleted.
                    AiFlightPlan plan = ac.aifp;
                    aiHandler.UpdateFlightPlan(ac, true);
                    if (ac.aifp == plan) delete.Add(ac);
                    else
                    {
                        // The file of the superseded plan is deleted only once a new plan has
                        // replaced it.
                        if (plan != null) plan.DeleteFile();
                        // The new plan takes it up where it is, as in HybridLoop (its route result comes later).
                        ac.aifp.waypoints.Add(ac.currentLoc.clone());
                        ac.aifp.fpPos = 1;
                        // With mode SIMAI the aircraft no longer enters the LIVE branch above on
                        // later passes. Its state SIMAI_ENROUTE also keeps it out of the else-if
                        // deletion, even while its counter stays at 15 or more.
                        ac.mode = OPERATION_MODE.SIMAI;
                        ac.trafficState = TRAFFICSTATE.SIMAI_ENROUTE;
                    }
                }
                else if (ac.trafficState != TRAFFICSTATE.ENROUTE && ac.trafficState != TRAFFICSTATE.LANDING && ac.trafficState != TRAFFICSTATE.SIMAI_ENROUTE)
                    delete.Add(ac);
            }
            foreach (AiAircraft ac in delete)
            {
                RemoveAiAircraft(ac.objectId,false,32);
            }
        }

        /// <summary>
        /// SimConnect answers each create request with the new object id and the request id it was
        /// made under, and the request id picks the branch. Each kind takes the oldest entry from
        /// its own queue, so replies of one kind must arrive in the order their requests were sent.
        /// An empty queue throws on index 0 and lands in the catch at the end, which logs it.
        /// </summary>
        private void simconnect_OnRecvAssignedObjectId(SimConnect sender, SIMCONNECT_RECV_ASSIGNED_OBJECT_ID data)
        {
            try
            {
                // A whole range of request ids is set aside for chaser objects. It is therefore
                // tested before the switch, which only matches exact ids.
                if (data.dwRequestID >= (int)DATA_REQUESTS.CREATE_AI_CHASER_BASE && data.dwRequestID <= (int)DATA_REQUESTS.CREATE_AI_CHASER_END)
                {
                    // get the assigned AC from the fifo created
                    if (viewableAIObjectIds.Contains(data.dwObjectID))
                    {
                        // The chaser id moves from the viewable list to the static list.
                        // SwitchToAiView counts positions in viewableAIObjectIds to step through
                        // sub-views, so it does not count the chaser.
                        viewableAIObjectIds.Remove(data.dwObjectID);
                    }
                    if (!staticAIObjectIds.Contains(data.dwObjectID)) staticAIObjectIds.Add(data.dwObjectID);
                    // att fifo is used since some of the BackWorker in AiLookup runs in different order as requested...
                    AiAircraft aircraft = CreateAiChaserFiFo[0];
                    CreateAiChaserFiFo.RemoveAt(0);
                    aircraft.chaserObjectId = data.dwObjectID;
                    aircraft.chaserPosition = aircraft.currentLoc.clone();

                  
                    // Slew is switched on for the chaser, so its position can be set directly
                    // instead of being flown by the simulator's AI.
                    simconnect.TransmitClientEvent(aircraft.chaserObjectId, EVENTS.SLEW_ON, 1, NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    aircraft.chaserTimer = DateTime.Now;
                    // Each chaser gets its own request id from the free pool. Its position data is
                    // requested every visual frame under that id, so replies for different chasers
                    // can be told apart.
                    aircraft.chaserLoopRequest = GetFreeAiChaserLoopRequest();
                    simconnect.RequestDataOnSimObject((DATA_REQUESTS)aircraft.chaserLoopRequest, DEFINITIONS.AC_POSITIONSTRUCT, aircraft.chaserObjectId, SIMCONNECT_PERIOD.VISUAL_FRAME, 0, 0, 0, 0);
                }
                else
                    switch (data.dwRequestID)
                    {

                        case (uint)DATA_REQUESTS.MARKER_CREATE:
                            markerIds.Add(data.dwObjectID);
                            break;
                        case (uint)DATA_REQUESTS.TAXILIGHT_CREATE:
                            taxilightIds.Add(data.dwObjectID);
                            break;
                        case (uint)DATA_REQUESTS.CREATE_LIVE_AIRCRAFT:
                            // Live and SimAI creations are passed to aiHandler with the object id
                            // alone.
                            string assignFplnWP = aiHandler.createWaypointsForAi(data.dwObjectID);
                            break;
                        case (uint)DATA_REQUESTS.CREATE_SIMAI_AIRCRAFT:
                            string assignId = aiHandler.assignIdToAi(data.dwObjectID);
                            break;
                        case (uint)DATA_REQUESTS.SWITCH_TO_LIVE_AIRCRAFT:
                            aiHandler.SwitchToLiveAi(data.dwObjectID);
                            break;
                        case (uint)DATA_REQUESTS.SWITCH_TO_SIMAI_AIRCRAFT:
                            aiHandler.SwitchToSimAi(data.dwObjectID);
                            break;
                        case (uint)DATA_REQUESTS.CREATE_STATIC_AIRCRAFT:
                            {
                                AiAircraft newAiAircraft;
                                // Static, parked and offline creations all take their aircraft
                                // through DequeueCreatedAc. When it returns false, nothing is
                                // recorded for the new object and no data is requested.
                                if (DequeueCreatedAc(out newAiAircraft))
                                {
                                    if (Definitions.logCreates) Console.WriteLine("Created static "+newAiAircraft.callsign+" "+newAiAircraft.title+" "+newAiAircraft.landOnIcao);
                                    // GetDataPool keys the aircraft by its new object id, for the
                                    // one-shot CHECK_OBJECT reply requested below.
                                    GetDataPool.Add(data.dwObjectID, newAiAircraft);
                                    // Static objects go on the static list and come off the
                                    // viewable list, so the AI traffic camera never counts them.
                                    if (!staticAIObjectIds.Contains(data.dwObjectID)) staticAIObjectIds.Add(data.dwObjectID);
                                    if (viewableAIObjectIds.Contains(data.dwObjectID)) viewableAIObjectIds.Remove(data.dwObjectID);
                                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_STATIC_AIRCRAFT_DATA, DEFINITIONS.CHECK_OBJECT, data.dwObjectID, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                                }
                            }
                            break;
                        case (uint)DATA_REQUESTS.CREATE_PARKED_AIRCRAFT:
                            {
                                AiAircraft newAiAircraft;
                                if (DequeueCreatedAc(out newAiAircraft))
                                {
                                    if (Definitions.logCreates) Console.WriteLine("Created parked "+newAiAircraft.callsign);
                                    // Parked aircraft get the same list handling as static ones,
                                    // only with their own data request id.
                                    if (!staticAIObjectIds.Contains(data.dwObjectID)) staticAIObjectIds.Add(data.dwObjectID);
                                    if (viewableAIObjectIds.Contains(data.dwObjectID)) viewableAIObjectIds.Remove(data.dwObjectID);
                                    GetDataPool.Add(data.dwObjectID, newAiAircraft);
                                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_PARKED_AIRCRAFT_DATA, DEFINITIONS.CHECK_OBJECT, data.dwObjectID, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                                }
                            }
                            break;

                        case (uint)DATA_REQUESTS.CREATE_OFFLINE_AIRCRAFT:
                            {
                                AiAircraft newAiAircraft;
                                if (DequeueCreatedAc(out newAiAircraft))
                                {
                                    if (Definitions.logCreates) Console.WriteLine("Created offline "+newAiAircraft.callsign);
                                    GetDataPool.Add(data.dwObjectID, newAiAircraft);
                                    // Offline aircraft leave the viewable list only when they are
                                    // simple objects, and only if their id is not yet static. Full
                                    // models stay as they are.
                                    if (newAiAircraft.isSimpleObject && !staticAIObjectIds.Contains(data.dwObjectID))
                                    {
                                        if (viewableAIObjectIds.Contains(data.dwObjectID)) viewableAIObjectIds.Remove(data.dwObjectID);
                                        staticAIObjectIds.Add(data.dwObjectID);
                                    }
                                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_OFFLINE_AIRCRAFT_DATA, DEFINITIONS.AI_DATASTRUCT, data.dwObjectID, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                                }
                            }
                            break;

                        case (uint)DATA_REQUESTS.REPLACE_OFFLINE_AIRCRAFT:
                            {
                                AiAircraft newAiAircraft;
                                if (DequeueCreatedAc(out newAiAircraft))
                                {
                                    if (Definitions.logCreates) Console.WriteLine("Replaced offline "+newAiAircraft.callsign);
                                    GetDataPool.Add(data.dwObjectID, newAiAircraft);
                                    // Unlike the create case, a simple object here is taken off
                                    // the viewable list even when its id is already on the static
                                    // list.
                                    if (newAiAircraft.isSimpleObject)
                                    {
                                        if (!staticAIObjectIds.Contains(data.dwObjectID)) staticAIObjectIds.Add(data.dwObjectID);
                                        if (viewableAIObjectIds.Contains(data.dwObjectID)) viewableAIObjectIds.Remove(data.dwObjectID);
                                    }
                                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.REPLACE_OFFLINE_AIRCRAFT_DATA, DEFINITIONS.AI_DATASTRUCT, data.dwObjectID, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                                }
                            }
                            break;
                        case (uint)DATA_REQUESTS.CREATE_OFFLINE_ENROUTE_AIRCRAFT:
                            {
                                AiAircraft newAiAircraft;
                                if (DequeueCreatedAc(out newAiAircraft))
                                {
                                    if (Definitions.logCreates) Console.WriteLine("Created offline enroute "+newAiAircraft.callsign);
                                    // Enroute offline creations leave both id lists untouched.
                                    // Only the pool entry and the one-shot data request are made.
                                    GetDataPool.Add(data.dwObjectID, newAiAircraft);
                                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.REQUEST_OFFLINE_ENROUTE_AIRCRAFT_DATA, DEFINITIONS.AI_DATASTRUCT, data.dwObjectID, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                                }
                            }
                            break;
                        case (uint)DATA_REQUESTS.CREATE_HELIPAD_OBJECT_DATA:
                            // start helipad search
                            simconnect.RequestDataOnSimObject(DATA_REQUESTS.CREATE_HELIPAD_OBJECT_DATA, DEFINITIONS.REPOSITION_STRUCT, data.dwObjectID, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                            break;
                        case (uint)DATA_REQUESTS.ATTACH_AI_OBJECT:
                            // Attach replies take the oldest aircraft in AttachToAiFiFo. The
                            // observer is moved only if a ground observer exists and a tracker
                            // object has been created (aiTrackerObjectId not 0).
                            AiAircraft boundAC = AttachToAiFiFo[0];
                            AttachToAiFiFo.RemoveAt(0);
                            boundAC.attachedObjectId = data.dwObjectID;
                            if (boundAC.assignGroundTrackingObs && groundAssetObserver != null && aiTrackerObjectId != 0)
                            {
                                // The flag is cleared before use, so the observer is assigned once
                                // and not again by a later attach or ground-object reply.
                                boundAC.assignGroundTrackingObs = false;
                                AttachAiTracker(boundAC);
                                // The observer is set 2.5 up and 20 back on the attached object
                                // and looks at the tracker object, not at the aircraft.
                                SIMCONNECT_DATA_XYZ camOffset = new SIMCONNECT_DATA_XYZ();
                                camOffset.y = 2.5;
                                camOffset.z = -20;
                                simconnect.ObserverAttachToEntityOn(Definitions.GROUND_ASSET_OBSERVER, data.dwObjectID, camOffset);
                                simconnect.ObserverTrackEntityOn(Definitions.GROUND_ASSET_OBSERVER, aiTrackerObjectId);
                                groundAssetObserver.targetId = boundAC.objectId;
                                groundAssetObserver.attachedToId = data.dwObjectID;
                            }
                            break;
                        case (uint)DATA_REQUESTS.CREATE_GROUND_OBJECT:
                            // START GROUND SERVICES
                            simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.FREEZE_ALTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                            AiAircraft groundAC = CreateGroundForAiFiFo[0];
                            CreateGroundForAiFiFo.RemoveAt(0);
                            groundAC.groundObjects.Add(data.dwObjectID);
                            // Once a real object id has been added, any 99999 entry is dropped
                            // from groundObjects.
                            if (groundAC.groundObjects.Contains(99999)) groundAC.groundObjects.Remove(99999);

                            if (groundAC.assignGroundTrackingObs && groundAssetObserver != null)
                            {
                                groundAC.assignGroundTrackingObs = false;
                                // Here the observer sits 2 up and 3 forward on the ground object
                                // and tracks the aircraft itself, while the attach case tracks the
                                // tracker object.
                                SIMCONNECT_DATA_XYZ camOffset = new SIMCONNECT_DATA_XYZ();
                                camOffset.y = 2.0;
                                camOffset.z = 3;
                                simconnect.ObserverAttachToEntityOn(Definitions.GROUND_ASSET_OBSERVER, data.dwObjectID, camOffset);
                                simconnect.ObserverTrackEntityOn(Definitions.GROUND_ASSET_OBSERVER, groundAC.objectId);
                                groundAssetObserver.targetId = groundAC.objectId;
                                groundAssetObserver.attachedToId = data.dwObjectID;
                            }
                            break;
                        case (uint)DATA_REQUESTS.CREATE_AI_TRACKER:
                            // Until this id is set, the ATTACH_AI_OBJECT case leaves the observer
                            // alone.
                            aiTrackerObjectId = data.dwObjectID;
                            break;
                        case (uint)DATA_REQUESTS.CREATE_ENGINE_EFFECT:
                            AiAircraft aiEE = CreateEngineEffectFiFo[0];
                            CreateEngineEffectFiFo.RemoveAt(0);
                            aiEE.engineEffects.Add(data.dwObjectID);
                            break;
                        case (uint)DATA_REQUESTS.ATTACH_TRACKER_OBJECT:
                            // Only observers still aimed at the user aircraft are switched to the
                            // new tracker object. Observers already tracking something else keep
                            // their target.
                            attachedTrackerid = data.dwObjectID;
                            foreach (Observer o in observers)
                            {
                                if (o.targetId == SimConnect.SIMCONNECT_OBJECT_ID_USER)
                                {
                                    o.targetId = attachedTrackerid;
                                    SetObserverTrack(o);
                                }
                            }
                            break;
                        case (uint)DATA_REQUESTS.HAS_TAXILIGHT_OBJECT_DATA:
                            break;
                        case (uint)DATA_REQUESTS.HAS_TRIPOD_OBJECT_DATA:
                            break;
                        case (uint)DATA_REQUESTS.HAS_POIMARKER_OBJECT_DATA:
                            break;
                        case (uint)DATA_REQUESTS.HAS_TERR_PROBE_OBJECT_DATA:
                            break;
                         
                    }
            }
            catch (Exception e)
            {
                profile.logIt("simconnect_OnRecvAssignedObjectId  EXCEPTION!");
                profile.logIt(e.GetType().ToString());
                profile.logIt(e.Message);
                profile.logIt(e.StackTrace);
                // An exception whose stack trace passes through InteropServices.Marshal calls the
                // Disconnect button's handler with null arguments. Any other exception is only
                // logged.
                if (e.StackTrace.Contains("InteropServices.Marshal"))
                {
                    buttonDisconnect_Click(null, null);
                }
            }
        }

        private void dataGridView1_MouseDown(object sender, MouseEventArgs e)
        {
            // The menu is cleared and detached on every mouse-down, so a left click leaves the
            // grid with no context menu. Only a right click on a row builds one and shows it.
            listboxContextMenu.Items.Clear();
            dataGridView1.ContextMenuStrip = null;
            if (e.Button == MouseButtons.Right)
            {
                var hitTestInfo = dataGridView1.HitTest(e.X, e.Y);
                int rowIndex = hitTestInfo.RowIndex;
                if (rowIndex >= 0)
                {
                    dataGridView1.ClearSelection();
                    dataGridView1.Rows[rowIndex].Selected = true;
                    // The id is read from the row's first cell and only held as pre-selected. The
                    // click handlers copy it to menuSelectedId when an item is chosen.
                    menuPreSelectedId = Convert.ToUInt32(dataGridView1.Rows[rowIndex].Cells[0].Value);
                    // Camera items need three things: the cameras config file on disk, AI traffic
                    // display off in the profile, and the AI view not disabled.
                    if (File.Exists(camerasCfgFileName) && !profile.ShowAiTraffic && !disableAiView)
                    {
                        listboxContextMenu.Items.Add("Follow AI");
                        if (followedAi != null) listboxContextMenu.Items.Add("Stop following");
                        if (autotuneRadios)
                        {
                            listboxContextMenu.Items.Add("Stop autotune");
                        }
                        else
                        {
                            listboxContextMenu.Items.Add("Autotune radios");
                        }
                        if (autoSpottingOn)
                        {
                            listboxContextMenu.Items.Add("Stop AutoSpotting");
                        }
                        else
                        {
                            listboxContextMenu.Items.Add("Start AutoSpotting");
                        }
                    }
                    if (trackingObserver != null)
                    {
                        listboxContextMenu.Items.Add("Reset Observer tracking");
                    }
                    if (observers.Count > 0)
                    {
                        // The submenu lists every observer by name plus an All observers entry.
                        // aiItemDropDownItem_Click matches the clicked text against observer
                        // names, and any text starting with All selects every observer.
                        ToolStripMenuItem aiItemDropDownItems = new ToolStripMenuItem("Track with Observer");
                        aiItemDropDownItems.DropDownItems.Add("All observers");
                        foreach (Observer o in observers)
                        {
                            aiItemDropDownItems.DropDownItems.Add(o.szName);
                        }
                        aiItemDropDownItems.DropDownItemClicked += aiItemDropDownItem_Click;
                        listboxContextMenu.Items.Add(aiItemDropDownItems);
                    }
                    // Offline ids get no external map, model change or refresh items.
                    if (!aiHandler.IsOfflineId(menuPreSelectedId))
                    {
                        listboxContextMenu.Items.Add("Show on FlightRadar24");
                        listboxContextMenu.Items.Add("Change model");
                        listboxContextMenu.Items.Add("Refresh data");
                    }
                    // Exhaust adjustment is offered only for the aircraft being followed, and only
                    // when engine exhaust is shown in the profile.
                    if (profile.ShowEngineExhaust && followedAi != null && followedAi.objectId == menuPreSelectedId) listboxContextMenu.Items.Add("Adjust exhaust effects");
                    listboxContextMenu.Items.Add("Delete");
                    listboxContextMenu.Items.Add("This is my flight");
                    dataGridView1.ContextMenuStrip = listboxContextMenu;
                    listboxContextMenu.Show(dataGridView1, new Point(e.X, e.Y));
                }
            }
        }
        private void listboxContextMenu_Click(object sender, ToolStripItemClickedEventArgs e)
        {
            // The id is fixed at click time from the row last right-clicked. Each branch below
            // compares the clicked text with a string added in dataGridView1_MouseDown, so
            // renaming an item there needs the same change here.
            menuSelectedId = menuPreSelectedId;
            if (e.ClickedItem.Text.Equals("Change model"))
            {
                AircraftFinder.Instance.StartPosition = FormStartPosition.CenterParent;
                AircraftFinder.Instance.Initialize(aiHandler.getAiAircraft(menuSelectedId));
                AircraftFinder.Instance.ShowDialog(this);
            }
            if (e.ClickedItem.Text.Equals("Systems"))
            {
                SystemHandler.Instance.StartPosition = FormStartPosition.CenterParent;
                SystemHandler.Instance.Initialize(this.simconnect, aiHandler.getAiAircraft(menuSelectedId));
                SystemHandler.Instance.ShowDialog(this);
            }
            if (e.ClickedItem.Text.Equals("This is my flight"))
            {
                AiAircraft newUserAc = aiHandler.getAiAircraft(menuSelectedId);
                if (newUserAc != null)
                {
                    if (capturedAircraft != null)
                    {
                        // Removes the previously captured aircraft's icao24 from deletedAi,
                        // undoing the entry this branch added when that aircraft was captured.
                        if (deletedAi.Contains(capturedAircraft.icao24)) deletedAi.Remove(capturedAircraft.icao24);
                    }

                    flightInfoStruct atc = new flightInfoStruct();
                    atc.atcId = newUserAc.callsign;
                    // The spoken airline name and the flight number are split from the callsign
                    // only when it is longer than a usable airline ICAO code. Example: callsign
                    // ABC123, ICAO ABC and airline callsign ALPHA give atcAirline Alpha and flight
                    // number 123.
                    if (newUserAc.airline != null && newUserAc.airline.ICAO != null && !newUserAc.airline.ICAO.Equals("N/A") && newUserAc.callsign != null && newUserAc.callsign.Length > newUserAc.airline.ICAO.Length)
                    {
                        // A missing or one-letter airline callsign falls back to the airline name.
                        if (newUserAc.airline.Callsign != null && newUserAc.airline.Callsign.Length >1)
                        {
                            atc.atcAirline = newUserAc.airline.Callsign.Substring(0, 1) + newUserAc.airline.Callsign.Substring(1).ToLower();
                        }
                        else
                        {
                            atc.atcAirline = newUserAc.airline.Name;
                        }
                        atc.flightNumber = newUserAc.callsign.Substring(newUserAc.airline.ICAO.Length);
                    }
                    else
                    {
                        // Otherwise the aircraft's own atcAirline and flightnumber fields are used
                        // as stored.
                        atc.atcAirline = newUserAc.atcAirline;
                        atc.flightNumber = newUserAc.flightnumber;
                    }
                    // The identity is written to the user's aircraft first. Then the AI object
                    // with that identity is removed and its icao24 goes on deletedAi.
                    simconnect.SetDataOnSimObject(DEFINITIONS.AC_FLIGHTDATA, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, atc);
                    RemoveAiAircraft(newUserAc.objectId,false,444);
                    capturedAircraft = newUserAc;
                    lbMyFlightData.Text = atc.atcId + "  " + atc.atcAirline + " " + atc.flightNumber + "  " + newUserAc.DisplayedType() + "  " + newUserAc.fromICAO + " - " + newUserAc.toICAO;
                    deletedAi.Add(newUserAc.icao24);
                }
            }
            if (e.ClickedItem.Text.Equals("Stop autotune"))
            {
                autotuneRadios = false;
            }
            if (e.ClickedItem.Text.Equals("Autotune radios"))
            {
                autotuneRadios = true;
            }

            if (e.ClickedItem.Text.Equals("Delete"))
            {
                AiAircraft deleteAC = aiHandler.getAiAircraft(menuSelectedId);
                if (deleteAC != null)
                {
                    // Delete removes the simulator object, clears the grid row and puts the icao24
                    // on deletedAi.
                    aiHandler.removeAI(menuSelectedId, 7);
                    deleteAC.removeFromView(dataGridView1);
                    deletedAi.Add(deleteAC.icao24);
                }
            }

            if (e.ClickedItem.Text.Equals("Stop following"))
            {
                menuSelectedId = 0;
                followedAi = null;
                // If the selected camera config has a virtual cockpit, the view goes back to it;
                // otherwise it goes to the cockpit forward view.
                if (selectedCamerasCfg.vcfound)
                {
                    simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.VIEW_VIRTUAL_COCKPIT_FORWARD, 1, NOTIFICATION_GROUPS.GROUP_VIEW, 0);
                }
                else
                {
                    simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.VIEW_COCKPIT_FORWARD, 1, NOTIFICATION_GROUPS.GROUP_VIEW, 0);
                }
            }

            if (e.ClickedItem.Text.Equals("Refresh data"))
            {
                AiAircraft refreshAC = aiHandler.getAiAircraft(menuSelectedId);
                if (refreshAC != null)
                {
                    RefreshAircraft(refreshAC.objectId);
                }
            }
            if (e.ClickedItem.Text.Equals("Show on FlightRadar24"))
            {
                try
                {
                    AiAircraft selectedAircraft = aiHandler.getAiAircraft(menuSelectedId);

                    if (selectedAircraft != null)
                    {
                        // The map is centred ahead of the aircraft by 4 × GroundSpeed / 3600 along
                        // its real-world heading. A ground speed of 450, for example, gives a
                        // distance of 0.5.
                        GeoLocation position = GeoCalc.FindPointAtDistanceFrom(selectedAircraft.realWorldLoc, selectedAircraft.realWorldLoc.Heading, 4 * selectedAircraft.currentLoc.GroundSpeed / 60.0 / 60.0); ;
                        // Coordinates are rounded to two decimals and formatted with Definitions'
                        // culture, not the system's, so the decimal separator in the link stays
                        // fixed.
                        string targetUrl = "https://www.flightradar24.com/" + Math.Round(position.Latitude, 2).ToString("F2", Definitions.Instance.culture) + "," + Math.Round(position.Longitude, 2).ToString("F2", Definitions.Instance.culture) + "/11";

                        // open the target URL
                        Process.Start(targetUrl);
                    }
                }
                catch
                {
                    MessageBox.Show("Unable to open default browser!");
                }
            }
            if (e.ClickedItem.Text.Equals("Follow AI"))
            {
                // Choosing to follow ends autospotting and stops panTimer before the view is
                // switched.
                lastAiSwitch = DateTime.Now;
                restoreViewedCallsign = null;
                if (autoSpottingOn)
                {
                    autoSpottingOn = false;
                    panTimer.Stop();
                }
                SwitchToAiView(menuSelectedId);
            }
            if (e.ClickedItem.Text.Equals("Start AutoSpotting"))
            {
                // The selection dialog is modal. AtspselDlg_FormClosed turns autospotting on when
                // the dialog closes, whatever the user chose in it.
                Helpers.AutoSpotSelection atspsel = new Helpers.AutoSpotSelection();
                atspsel.FormClosed += new FormClosedEventHandler(AtspselDlg_FormClosed);
                atspsel.StartPosition = FormStartPosition.CenterParent;
                atspsel.ShowDialog(this);
            }
            if (e.ClickedItem.Text.Equals("Stop AutoSpotting"))
            {
                autoSpottingOn = false;
                panTimer.Stop();
            }
            if (e.ClickedItem.Text.Equals("Adjust exhaust effects"))
            {
                AiAircraft aiForAdjust = aiHandler.getAiAircraft(menuSelectedId);
                if (aiForAdjust != null)
                {
                    // Existing effects are removed and the aircraft is marked as being edited
                    // before the modal dialog opens. AdjEffDlg_FormClosed clears that state
                    // afterwards.
                    aiForAdjust.RemoveEngineEffects(simconnect);
                    aiForAdjust.engineEffectsEdit = true;
                    AdjustEngineEffect adjDlg = new AdjustEngineEffect(aiForAdjust);
                    adjDlg.FormClosed += new FormClosedEventHandler(AdjEffDlg_FormClosed);
                    adjDlg.StartPosition = FormStartPosition.CenterParent;
                    adjDlg.ShowDialog(this);
                }
            }
            if (e.ClickedItem.Text.Equals("Reset Observer tracking"))
            {
                // Resetting releases the tracker object from the user aircraft, deletes it and
                // zeroes its id, then points every observer back at the user aircraft.
                trackingObserver = null;
                if (attachedTrackerid != 0)
                {
                    simconnect.ReleaseSimObjectFromSimObject(SimConnect.SIMCONNECT_OBJECT_ID_USER, attachedTrackerid);
                    simconnect.AIRemoveObject(attachedTrackerid, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
                    attachedTrackerid = 0;
                }
                foreach (Observer o in observers)
                {
                    o.targetId = SimConnect.SIMCONNECT_OBJECT_ID_USER;
                    SetObserverTrack(o);
                }
            }

        }

        /// <summary>
        /// Runs when the exhaust dialog closes. Every live and offline aircraft, not just the
        /// edited one, loses its adjustment and edit flag and has its effects removed.
        /// </summary>
        private void AdjEffDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (AiAircraft ac in aiHandler.liveAI)
            {
                ac.effectsAdjust = null;
                ac.engineEffectsEdit = false;
                ac.RemoveEngineEffects(simconnect);
            }
            foreach (AiAircraft ac in aiHandler.offlineTraffic)
            {
                ac.effectsAdjust = null;
                ac.engineEffectsEdit = false;
                ac.RemoveEngineEffects(simconnect);
            }
        }

        private void aiItemDropDownItem_Click(object sender, ToolStripItemClickedEventArgs e)
        {
            menuSelectedId = menuPreSelectedId;
            foreach (Observer o in observers)
            {
                // When All observers is clicked, each observer becomes trackingObserver in turn.
                // The last one in the list stays set, and ChangeView is sent for each of them.
                if (o.szName.Equals(e.ClickedItem.Text) || e.ClickedItem.Text.StartsWith("All"))
                {
                    AiAircraft trackAC = aiHandler.getAiAircraft(menuSelectedId);
                    if (trackAC != null)
                    {
                        trackingObserver = o;
                        trackingObserver.targetId = trackAC.objectId;
                        SetObserverTrack(trackingObserver);
                        simconnect.ChangeView(o.szName);
                    }
                }
            }
        }
        private void AtspselDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            lastAiSwitch = DateTime.Now;
            autoSpottingOn = true;
            // panViewDirection is picked at random from 0 to 3.
            panViewDirection = rnd.Next(4);
            panTimer.Start();
            SwitchToAiView(menuSelectedId);
        }

        /// <summary>
        /// The viewable ids are sorted and the target's position in that order is counted. The AI
        /// traffic camera is then selected and NEXT_SUB_VIEW is sent that many times. Example: ids
        /// 5, 9 and 12 with target 12 give index 2 and two events. When a tracking observer is set,
        /// only that observer is retargeted.
        /// </summary>
        private void SwitchToAiView(uint objectId)
        {
            uint selected = 0;
            int lastSelectedInt = -1;
            int selectedInt = -1;
            int counter = 0;
            viewableAIObjectIds.Sort();
            foreach (uint t in viewableAIObjectIds)
            {
                if (t == objectId)
                {
                    selected = t;
                    selectedInt = counter;
                }
                if (t == lastSelectedId)
                {
                    lastSelectedInt = counter;
                }
                counter++;
            }
            lastSelectedId = objectId;
            
            // If objectId is not on the viewable list, selected stays 0 and the lookup is made
            // with 0.
            followedAi = aiHandler.getAiAircraft(selected);
            if (followedAi != null)
            {
                for (int row = 0; row < dataGridView1.Rows.Count; row++)
                {
                    // The grid row is found by comparing its first cell's text with the id, and
                    // its second cell becomes current.
                    if (dataGridView1.Rows[row].Cells[0].Value.ToString().Equals("" + objectId))
                    {
                        dataGridView1.Rows[row].Selected = true;
                        dataGridView1.CurrentCell = dataGridView1.Rows[row].Cells[1];
                        break;
                    }
                }
                lastAiSwitch = DateTime.Now;
                
                if (trackingObserver != null)
                {
                    trackingObserver.targetId = objectId;
                    SetObserverTrack(trackingObserver);
                }
                else
                {
                    simconnect.ChangeView(selectedCamerasCfg.aiTrafficCamTitle);
                    for (int count = 0; count < selectedInt; count++)
                    {
                        simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER, EVENTS.NEXT_SUB_VIEW, 0, NOTIFICATION_GROUPS.GROUP_VIEW, 0);
                    }
                    viewProcess = 0;
                    // Autospotting picks a random pan. Left or right is even odds. Up or down is
                    // even odds unless the profile prefers landing, in which case it is always up.
                    // Zoom in comes only 10 in 100 times, otherwise zoom out.
                    if (autoSpottingOn)
                    {
                        viewLeft = true;
                        viewRight = false;
                        if (rnd.Next(100) < 50)
                        {
                            viewLeft = false;
                            viewRight = true;
                        }
                        viewUp = true;
                        viewDown = false;
                        if (!profile.AutoSpotPreferLanding)
                        {
                            if (rnd.Next(100) < 50)
                            {
                                viewUp = false;
                                viewDown = true;
                            }
                        }
                        zoomIn = false;
                        zoomOut = true;
                        if (rnd.Next(100) < 10)
                        {
                            zoomIn = true;
                            zoomOut = false;
                        }
                    }
                    // After the switch, data on the user aircraft is requested once a second under
                    // CHANGE_VIEW_LOOP, with viewProcess reset to 0 above.
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.CHANGE_VIEW_LOOP, DEFINITIONS.AC_LLASTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SECOND, 0, 0, 0, 0);
                }
            }
        }
        public void RemoveAllObjects()
        {
            aiHandler.RemoveAllAi();
        }
        /// <summary>
        /// The aircraft is removed and recreated with the new title rather than changed in place.
        /// If it was being followed, its callsign is kept in restoreViewedCallsign. The model flags
        /// are cleared so the new title is not treated as missing or default.
        /// </summary>
        public void ChangeModelForAircraft(uint objectid, string newModel, string newType)
        {
            AiAircraft ac = aiHandler.getAiAircraft(objectid);
            if (ac != null)
            {
                if (followedAi == ac) restoreViewedCallsign = ac.callsign;
                ac.title = newModel;
                ac.displayedType = newType;
                ac.modelNotFound = false;
                ac.isDefaultModel = false;
                ac.removeFromView(dataGridView1);
                aiHandler.removeAI(objectid, 8);
                // An aircraft on the ground is recreated at its next waypoint instead of where it
                // stands.
                if (ac.currentLoc.OnGround == 1)
                {
                    ac.currentLoc = ac.NextWaypoint.clone();
                }
                aiHandler.RecreateAiAircraft(ac);
            }
        }
        /// <summary>
        /// Only removes the aircraft and its grid row; nothing in this method creates it again.
        /// </summary>
        public void RefreshAircraft(uint objectid)
        {
            AiAircraft ac = aiHandler.getAiAircraft(objectid);
            if (ac != null)
            {
                ac.removeFromView(dataGridView1);
                aiHandler.removeAI(objectid, 9);
            }
        }


        private void trBRange_Scroll(object sender, EventArgs e)
        {
            // The slider value becomes the profile's radar range, shown in nm in the group title.
            profile.RadarRange = trBRange.Value;
            gbDetectRange.Text = "Detection Range: " + profile.RadarRange + " nm";
        }

        private void buttonAcDb_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            AircraftDatabase.Instance.StartPosition = FormStartPosition.CenterParent;
            AircraftDatabase.Instance.ShowDialog(this);
            // The model database image is refreshed after the modal database dialog closes.
            SetModelDbImage();
        }

        private void cbRemoveDefault_CheckedChanged(object sender, EventArgs e)
        {
            profile.RemoveDefault = cbRemoveDefault.Checked;
            if (!profile.RemoveDefault) removedAi.Clear();
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            try
            {
                // The site opened follows the selected data source, with the third URL used for
                // any other source. A failure to launch is caught without any message.
                if (profile.Datasource == DATASOURCE.OPENSKY)
                {
                    Process.Start(profile.OpenSkyUrl);
                }
                else
                {
                    if (profile.Datasource == DATASOURCE.REALTRAFFIC)
                    {
                        Process.Start(profile.RealTrafficUrl);
                    }
                    else
                    {
                        Process.Start(profile.FlightAwareUrl);
                    }
                }
            }
            catch
            {

            }
        }
    }
}
