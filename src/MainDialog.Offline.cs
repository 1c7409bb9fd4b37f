using System;
using System.Collections.Generic;
using System.Linq;
using BellaRia.Database;
using BellaRia.UserAdjustment;
using LockheedMartin.Prepar3D.SimConnect;

namespace BellaRia
{
    public partial class MainDialog
    {
        /// <summary>
        /// The one-shot replies for created parked, static and offline aircraft, the loops of the
        /// offline aircraft and their chasers, and the engine positions for the exhaust effects.
        /// </summary>
        private void OfflineDataReceived(SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            DATA_REQUESTS request = (DATA_REQUESTS)data.dwRequestID;
            AiAircraft ac;
            if (request >= DATA_REQUESTS.AI_CHASER_LOOP_BASE && request <= DATA_REQUESTS.AI_CHASER_LOOP_END)
            {
                ac = aiHandler.offlineTraffic.Find(a => a.chaserObjectId == data.dwObjectID);
                if (ac != null) FlyChaser(ac, (acPositionStruct)data.dwData[0]);
                return;
            }
            if (request >= DATA_REQUESTS.OFFLINE_AI_DATA_BASE && request <= DATA_REQUESTS.FSX_HELO_DATA_END)
            {
                ac = aiHandler.getAiAircraft(data.dwObjectID);
                if (ac != null) OfflineLoop(ac, (aiDataStruct)data.dwData[0]);
                return;
            }
            if (request == DATA_REQUESTS.GET_ENGINE_POS)
            {
                ac = aiHandler.getAiAircraft(data.dwObjectID);
                if (ac != null) AttachEngineEffect(ac, ((enginePositionStruct)data.dwData[0]).enginePos);
                return;
            }
            if (!GetDataPool.TryGetValue(data.dwObjectID, out ac)) return;
            GetDataPool.Remove(data.dwObjectID);
            if (request == DATA_REQUESTS.REQUEST_STATIC_AIRCRAFT_DATA || request == DATA_REQUESTS.REQUEST_PARKED_AIRCRAFT_DATA)
            {
                ac.objectId = data.dwObjectID;
                ParkAtGate(ac, (checkObjectStruct)data.dwData[0]);
                // A parked flight (not a static one) is listed in the grid once it has its gate.
                if (request == DATA_REQUESTS.REQUEST_PARKED_AIRCRAFT_DATA && ac.arrivalGate != null) ac.addToView(dataGridView1, userPosition, ac.currentLoc, ac.mode.ToString()[0]);
                return;
            }
            // Offline traffic removed while its object was being created takes the object along.
            if (!aiHandler.offlineTraffic.Contains(ac))
            {
                simconnect.AIRemoveObject(data.dwObjectID, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
                return;
            }
            switch (request)
            {
                case DATA_REQUESTS.REQUEST_OFFLINE_AIRCRAFT_DATA:
                    ac.objectId = data.dwObjectID;
                    if (ac.departureGate != null) ac.departureGate.OccupiedById = ac.objectId;
                    aiHandler.DispatchOfflineTrafficOutbound(ac, userAcpSus.windDir);
                    break;
                case DATA_REQUESTS.REPLACE_OFFLINE_AIRCRAFT_DATA:
                    // The helicopter that flies takes over from the object standing on the pad, whose row goes.
                    simconnect.AIRemoveObject(ac.objectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
                    ac.removeFromView(dataGridView1);
                    if (ac.departureGate != null) ac.departureGate.Occupied = false;
                    goto case DATA_REQUESTS.REQUEST_OFFLINE_ENROUTE_AIRCRAFT_DATA;
                case DATA_REQUESTS.REQUEST_OFFLINE_ENROUTE_AIRCRAFT_DATA:
                    ac.objectId = data.dwObjectID;
                    ac.trafficState = TRAFFICSTATE.ENROUTE;
                    // A melbetraFDE helicopter is held still and follows its chaser instead.
                    if (ac.prepareFreeze) Freeze(ac);
                    else if (ac.isHelicopter) aiHandler.ChangeFlightplanIntoWpListAGL(ac);
                    else if (ac.arrivalSloped) aiHandler.ChangeFlightplanIntoWpListMSL(ac);
                    if (ac.attachRotor) AttachRotor(ac);
                    ac.baseDataRequest = ac.melbetraFDE ? DATA_REQUESTS.FSX_HELO_DATA_BASE : DATA_REQUESTS.OFFLINE_AI_DATA_BASE;
                    ac.dataRequestOffset = ac.melbetraFDE ? aiHandler.GetFreeFsxHeloDataRequestOffset() : aiHandler.GetFreeOfflineDataRequestOffset();
                    ac.boundDefinition = DEFINITIONS.AI_DATASTRUCT;
                    simconnect.RequestDataOnSimObject(ac.boundDataRequest(), DEFINITIONS.AI_DATASTRUCT, ac.objectId,
                        ac.melbetraFDE ? SIMCONNECT_PERIOD.VISUAL_FRAME : SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                    break;
            }
        }

        /// <summary>
        /// A created parked or static aircraft takes its gate. Airliners are created at the airport
        /// reference point and get a free gate of their airline (else one that fits) and its
        /// parking point; the others were created on their spot. Without a gate the object goes.
        /// </summary>
        private void ParkAtGate(AiAircraft ac, checkObjectStruct check)
        {
            Map map = GetAirportMap(ac.landOnIcao ?? ac.fromICAO);
            double wingSpan = check.wingSpan * Definitions.FeetInMeters;
            if (ac.arrivalGate == null && map != null)
                ac.arrivalGate = map.GetClosestGate(ac.currentLoc ?? map.Location, userPosition, wingSpan, ac.atcAirline, false, false, ac.isCargoPlane);
            if (ac.arrivalGate == null)
            {
                simconnect.AIRemoveObject(ac.objectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
                return;
            }
            ac.arrivalGate.Occupied = ac.arrivalGate.Static = true;
            ac.arrivalGate.OccupiedById = ac.objectId;
            if (!ac.isHelicopter) MoveToParkingPoint(ac.objectId, ac.arrivalGate, GetParkingPoint(ac.arrivalGate, wingSpan, check.pushbackOffsetZ), check.staticPitch);
            RemoveFromCreateBuffer(ac.icao24, 0);
            aiHandler.MakeAiStatic(ac);
        }

        /// <summary>
        /// The loop of one offline aircraft: it is shown in the grid and removed once out of radar
        /// range; a helicopter waiting on its pad is replaced by one that flies, and a melbetraFDE
        /// helicopter gets its chaser.
        /// </summary>
        private void OfflineLoop(AiAircraft ac, aiDataStruct ai)
        {
            ac.numberOfEngines = ai.numberOfEngs;
            ac.engineType = ai.engineType;
            ac.currentLoc = new GeoLocation(ai.latitude, ai.longitude, ai.altitude)
            {
                AltAGL = ai.altAGL, Heading = GeoCalc.RadiansToDegrees(ai.heading), GroundSpeed = ai.groundSpeed, OnGround = (int)ai.isOnGround
            };
            if (GeoCalc.distanceFeet(userPosition, ac.currentLoc) / Definitions.NmInFeet > profile.RadarRange)
            {
                RemoveAiAircraft(ac.objectId, false, 40);
                return;
            }
            ac.addToView(dataGridView1, userPosition, ac.currentLoc, 'O');
            if (profile.mode == OPERATION_MODE.HYBRID) HybridLoop(ac);
            if (ac.trafficState == TRAFFICSTATE.HOVER_TO_DEPART_PREPARED)
            {
                ac.trafficState = TRAFFICSTATE.HOVER_TO_DEPART;
                ac.isSimpleObject = false;
                ac.startLocation = new SIMCONNECT_DATA_INITPOSITION { Latitude = ai.latitude, Longitude = ai.longitude, Altitude = ai.altitude, Heading = ac.currentLoc.Heading, OnGround = 1 };
                createSimObjectFIFO.Enqueue(ac);
                simconnect.AICreateNonATCAircraft(ac.title, ac.callsign, ac.startLocation, DATA_REQUESTS.REPLACE_OFFLINE_AIRCRAFT);
            }
            else if (ac.melbetraFDE && ac.aifp != null && ac.chaserCreateRequest == DATA_REQUESTS.NO_REQUEST)
            {
                CreateAiChaserFiFo.Add(ac);
                ac.CreateChaser(simconnect, ac.currentLoc, GetFreeAiChaserCreateRequest(), 0);
            }
        }

        /// <summary>
        /// A melbetraFDE helicopter sits where its slewed chaser is, and the chaser is moved on to
        /// the next waypoint of the flight plan at that waypoint's speed. At the end the chaser goes.
        /// </summary>
        private void FlyChaser(AiAircraft ac, acPositionStruct p)
        {
            ac.chaserPosition = new GeoLocation(p.latitude, p.longitude, p.altitude) { Heading = GeoCalc.RadiansToDegrees(p.heading) };
            MoveObject(ac.objectId, ac.chaserPosition);
            double seconds = Math.Min(1, (DateTime.Now.Ticks - ac.LastFrameTicks) / (double)TimeSpan.TicksPerSecond);
            ac.LastFrameTicks = DateTime.Now.Ticks;
            if (ac.currentWaypointIndex >= ac.aifp.waypoints.Count)
            {
                simconnect.RequestDataOnSimObject(ac.chaserLoopRequest, DEFINITIONS.AC_POSITIONSTRUCT, ac.chaserObjectId, SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                simconnect.AIRemoveObject(ac.chaserObjectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
                ac.chaserObjectId = 0;
                ac.trafficState = TRAFFICSTATE.PARKED;
                return;
            }
            GeoLocation wp = ac.aifp.waypoints[ac.currentWaypointIndex];
            double togo = GeoCalc.distanceFeet(ac.chaserPosition, wp);
            double step = Math.Max(5, wp.AirSpeed) * Definitions.NmInFeet / 3600 * seconds;
            GeoLocation next = wp.clone();
            if (step < togo)
            {
                next = GeoCalc.FindPointAtDistanceFrom(ac.chaserPosition, GeoCalc.degreeBearing(ac.chaserPosition, wp), step / Definitions.NmInFeet);
                next.Altitude = p.altitude + (wp.Altitude - p.altitude) * step / togo;
            }
            else ac.currentWaypointIndex++;
            next.Heading = GeoCalc.degreeBearing(ac.chaserPosition, wp);
            MoveObject(ac.chaserObjectId, next);
        }

        private void MoveObject(uint objectId, GeoLocation to)
        {
            repositionStruct position = new repositionStruct { latitude = to.Latitude, longitude = to.Longitude, altitude = to.Altitude, heading = GeoCalc.DegreesToRadians(to.Heading) };
            simconnect.SetDataOnSimObject(DEFINITIONS.REPOSITION_STRUCT, objectId, SIMCONNECT_DATA_SET_FLAG.DEFAULT, position);
        }

        /// <summary>
        /// One heat-shimmer effect at an engine (offsets in feet, as AdjustEngineEffect places them),
        /// moved by the user's adjustment for the model.
        /// </summary>
        private void AttachEngineEffect(AiAircraft ac, SIMCONNECT_DATA_XYZ engine)
        {
            EngineEffectAdjustment adjust = ac.effectsAdjust ?? new EngineEffectAdjustment();
            SIMCONNECT_DATA_XYZ offset = new SIMCONNECT_DATA_XYZ
            {
                x = engine.x * Definitions.FeetInMeters + Math.Sign(engine.x) * adjust.shiftX,
                y = engine.y * Definitions.FeetInMeters + adjust.shiftY,
                z = engine.z * Definitions.FeetInMeters - 1 + adjust.shiftZ
            };
            CreateEngineEffectFiFo.Add(ac);
            simconnect.CreateEffect("fx_LLTX_Heatshimmer", new SIMCONNECT_DATA_LATLONALT(), offset, true, ac.objectId, DATA_REQUESTS.CREATE_ENGINE_EFFECT, -1);
        }

        /// <summary>
        /// Every few seconds: the simulator's airport list is asked for, the airports within the
        /// map range get their static aircraft and offline traffic as the options say, and the
        /// user's virtual helipads theirs. Inbound offline traffic is sent on its way, all offline
        /// traffic goes when the option is off, and static aircraft go after the parking time.
        /// </summary>
        private void AirportTrafficLoop()
        {
            simconnect.RequestFacilitiesList(SIMCONNECT_FACILITY_LIST_TYPE.AIRPORT, DATA_REQUESTS.REQUEST_AIRPORT_LIST);
            foreach (string icao in profile.rwDB.GetAirportsInRange(userPosition, 20))
            {
                Map map = GetAirportMap(icao);
                if (profile.AddStaticAircraft) PopulateAirportMap(map);
                if (profile.AddOfflineTraffic) DispatchOfflineTraffic(map);
            }
            if (profile.AddStaticAircraft || profile.AddOfflineTraffic)
                PopulateVirtualPads(profile.offlineDB.virtualHelipads.Select(p => p.Node)
                    .Where(n => GeoCalc.distanceFeet(userPosition, n.Point) / Definitions.NmInFeet <= profile.RadarRange).ToList());
            foreach (AiAircraft ac in aiHandler.offlineTraffic.ToArray())
            {
                if (profile.AddOfflineTraffic)
                {
                    if (ac.trafficState == TRAFFICSTATE.INBOUND) aiHandler.DispatchOfflineTrafficInbound(ac, userAcpSus.windDir);
                }
                else if (ac.objectId != 0) RemoveAiAircraft(ac.objectId, false, 41);
                else
                {
                    aiHandler.offlineTraffic.Remove(ac);
                    if (ac.arrivalGate != null) ac.arrivalGate.Occupied = false;
                    if (ac.departureGate != null) ac.departureGate.Occupied = false;
                }
            }
            foreach (AiAircraft ac in aiHandler.staticAircraft.ToArray())
                if (profile.ParkingTime > 0 && (DateTime.Now - ac.parkTimestamp).TotalMinutes > profile.ParkingTime)
                    RemoveAiAircraft(ac.objectId, false, 42);
        }

        /// <summary>
        /// Ground services of one live aircraft, from its per-second loop. At pushback the tug is
        /// attached, turns with the aircraft and is released for the taxi out. After the rollout
        /// the aircraft taxies to a gate, where the marshaller waits, and is parked there; without
        /// taxi-in or a route it is parked at once.
        /// </summary>
        private void GroundServices(AiAircraft ac)
        {
            switch (ac.trafficState)
            {
                case TRAFFICSTATE.PUSHBACK_START:
                    ac.trafficState = TRAFFICSTATE.PUSHBACK;
                    ac.parkTimestamp = DateTime.Now;
                    if (ac.pushbackTimeSeconds <= 0) break;
                    AttachTug(ac);
                    // Straight back from the gate at 3 kts for the pushback time.
                    GeoLocation back = GeoCalc.FindPointAtDistanceFrom(ac.currentLoc, ac.currentLoc.Heading + 180, 3 * ac.pushbackTimeSeconds / 3600);
                    aiHandler.SendTugRoute(ac.objectId, new List<GeoLocation> { back }, 3);
                    break;
                case TRAFFICSTATE.PUSHBACK:
                    ac.tugRoute.Add(ac.currentLoc.clone());
                    if ((DateTime.Now - ac.parkTimestamp).TotalSeconds < ac.pushbackTimeSeconds)
                    {
                        if (ac.attachedObjectId != 0) TurnTug(ac);
                        break;
                    }
                    ReleaseTug(ac);
                    ac.trafficState = TRAFFICSTATE.TAXI_OUT;
                    aiHandler.SendTaxiOutWaypointsToPlane(ac, ac.taxiRoute);
                    break;
                case TRAFFICSTATE.TOUCHDOWN_SET:
                    if (ac.currentLoc.OnGround == 0 || ac.currentLoc.GroundSpeed > 30) break;
                    Map map = GetAirportMap(ac.runwayPoint != null ? ac.runwayPoint.icao : ac.toICAO);
                    Node gate = map == null ? null : map.GetClosestGate(ac.currentLoc, userPosition, 0, ac.atcAirline, false, false, ac.isCargoPlane);
                    List<GeoLocation> route = new List<GeoLocation>();
                    if (gate != null && profile.LiveTaxiIn)
                    {
                        map.Reset(false);
                        map.StartNode = map.GetClosestNode(ac.currentLoc);
                        map.EndNode = gate;
                        if (map.StartNode != null) route = taxiRoutSearcher.GetShortestPath(map);
                    }
                    ac.arrivalGate = gate;
                    if (route.Count < 2)
                    {
                        ParkLiveArrival(ac);
                        break;
                    }
                    gate.Occupied = true;
                    ac.trafficState = TRAFFICSTATE.TAXI_IN;
                    aiHandler.SendTaxiInWaypointsToPlane(ac.objectId, route, GeoCalc.distanceFeet(ac.currentLoc, route[0]), 0);
                    if (!profile.ShowMarshaller) break;
                    GeoLocation stand = GeoCalc.FindPointAtDistanceFrom(gate.Point, gate.Point.Heading, 100 / Definitions.NmInFeet);
                    ac.groundObjects.Add(99999);
                    CreateGroundForAiFiFo.Add(ac);
                    simconnect.AICreateSimulatedObject("LLTX_Marshaller", new SIMCONNECT_DATA_INITPOSITION
                    {
                        Latitude = stand.Latitude, Longitude = stand.Longitude, Heading = gate.Point.Heading + 180, Altitude = 20000, OnGround = 1
                    }, DATA_REQUESTS.CREATE_GROUND_OBJECT);
                    break;
                case TRAFFICSTATE.TAXI_IN:
                    if (ac.currentLoc.GroundSpeed < 1 && GeoCalc.distanceFeet(ac.currentLoc, ac.arrivalGate.Point) < 200) ParkLiveArrival(ac);
                    break;
            }
        }

        /// <summary>
        /// The live arrival becomes a parked aircraft at its gate (or one parkAircraft finds).
        /// </summary>
        private void ParkLiveArrival(AiAircraft ac)
        {
            parkAircraft(ac);
            RemoveAiAircraft(ac.objectId, false, 43);
        }
    }
}
