/*
 * Spawns offline traffic (helicopters, military and general-aviation planes) on the parking nodes
 * of one airport map or on a list of virtual pads, parks arriving AI aircraft, freezes and
 * releases AI positions, and handles a few dialog controls. Each spawn marks its node as occupied,
 * builds an AiAircraft with a name taken from the shared staticAircraftHexIds counter, and adds it
 * to aiHandler.offlineTraffic. Inbound aircraft only get an arrival gate. Outbound and static
 * aircraft are put in createSimObjectFIFO, in the same order as their SimConnect create requests.
 * The sim's freeze events are toggles, so Freeze and UnFreeze keep per-aircraft flags to know
 * which toggles to send.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using BellaRia.Database;

namespace BellaRia
{

    partial class MainDialog
    {
        /// <summary>
        /// dispatch offline traffic (like parked planes at a gate) for one map
        /// </summary>
        /// <param name="map"></param>
        private void DispatchOfflineTraffic(Map map)
        {
            // Maps listed in ignoreStaticIcaos get no offline traffic at all; cbStaticAc_Click
            // empties that set when static aircraft are switched back on.
            if (map == null || ignoreStaticIcaos.Contains(map.icao)) // no airports have been found for teleportation
                return;

            // The helicopter pass runs only when the offline database has at least one helicopter
            // and the helicopter share is above zero.
            if (profile.offlineDB.helicopters.Count > 0 && profile.OfflineTrafficPercentHelo > 0)
            {
                List<Node> pads = new List<Node>();
                // On a military field with a runway under 3000, gates count as helicopter pads
                // too, and they are visited before the real helipads.
                if (map.isMiliatry && map.RunwayLength < 3000) pads.AddRange(map.Gates);
                pads.AddRange(map.Helipads);
                int helos = 0;
                // Only pads with live, non-static helicopters count toward the limit. Static
                // occupants can still be swapped to offline traffic below.
                foreach (Node n in pads) if (n.Occupied && !n.Static) helos++;
                // The helicopter share is scaled by the overall share and then applied to the pad
                // count. Example: 10 pads, helicopter share 50 and overall share 80 give 50*80/100
                // = 40, then 10*40/100 = 4 helicopters.
                int maxhelo = Convert.ToInt32((pads.Count * (profile.OfflineTrafficPercentHelo * profile.OfflineTrafficPercent / 100) / 100));
                // Example: 2 pads at a 20 percent combined share compute to 0, which is raised to
                // 1, so any airport with pads can get a helicopter.
                if (maxhelo == 0 && pads.Count > 0) maxhelo = 1;     // allow at least 1
                foreach (Node n in pads)
                {
                    double distanceFeet = GeoCalc.distanceFeet(userPosition, n.Point);
                    if (distanceFeet < 100) continue; // //dont spawn just under the user
                    // The distance skip comes before this test, so a pad under the user is passed
                    // over even while the limit is still open.
                    if (helos >= maxhelo || !(maxhelo > 0)) break;

                    OfflineTraffic.OfflineModel ofMod = null;
                    // rnd.Next(100) yields 0 to 99, and the test uses <=. A combined share of 40
                    // therefore passes on 41 of the 100 values.
                    if (n.Occupied && n.Static && rnd.Next(100) <= (profile.OfflineTrafficPercentHelo * profile.OfflineTrafficPercent / 100))  // move static to offline to save one aircraft
                    {
                        // The static helicopter's model data is copied, the static object is
                        // removed, and the pad is freed. The count is lowered so the same model
                        // can be spawned straight away as offline traffic: ofMod is already set,
                        // so the random pick below is skipped.
                        AiAircraft ac = aiHandler.getAiAircraft(n.OccupiedById);
                        if (ac != null)
                        {
                            ofMod = new OfflineTraffic.OfflineModel();
                            ofMod.title = ac.title;
                            ofMod.icaoCode = ac.displayedType;
                            ofMod.isMilitary = ac.isMilitary;
                            ofMod.attachRotor = ac.attachRotor;
                            ofMod.shiftPitch = ac.shiftPitch;
                            ofMod.shiftX = ac.shiftX;
                            ofMod.shiftY = ac.shiftY;
                            ofMod.shiftZ = ac.shiftZ;
                            ofMod.melbetraFDE = ac.melbetraFDE;
                            aiHandler.removeAI(n.OccupiedById, 10);
                            n.Occupied = false;
                            n.Static = false;
                            helos--;
                        }
                    }
                    if (!n.Occupied)
                    {
                        // Models are drawn at random with replacement, at most as many times as
                        // the list is long. A fitting model can be missed, and an empty list
                        // yields nothing.
                        List<OfflineTraffic.OfflineModel> choppers = profile.GetHelicoptersByIcao(map.icao);
                        int trials = choppers.Count;
                        while (ofMod == null && trials > 0)
                        {
                            trials--;
                            ofMod = choppers[rnd.Next(choppers.Count)];
                            // A purely military field takes only military helicopters, a
                            // civilian-only field takes only civilian ones, and a field that is
                            // both takes either.
                            if (!map.isCivillian && map.isMiliatry && !ofMod.isMilitary) ofMod = null;
                            if (!map.isMiliatry && ofMod.isMilitary) ofMod = null;
                        }
                        if (ofMod != null)
                        {
                            n.Occupied = true;
                            helos++;
                            // The post-increment gives each spawned aircraft a distinct name
                            // suffix from the shared counter.
                            AiAircraft newAc = new AiAircraft("LLTH", "LLTX_HELO" + (staticAircraftHexIds++), 0, ofMod.title, map.Location);
                            SetOfflineCallsign("LLTH", newAc);
                            newAc.melbetraFDE = ofMod.melbetraFDE;
                            // Rotor attachment and its offsets are copied only when the model asks
                            // for them. Otherwise the new aircraft keeps its own defaults.
                            if (ofMod.attachRotor)
                            {
                                newAc.attachRotor = true;
                                newAc.shiftX = ofMod.shiftX;
                                newAc.shiftY = ofMod.shiftY;
                                newAc.shiftZ = ofMod.shiftZ;
                                newAc.shiftPitch = ofMod.shiftPitch;
                            }
                            newAc.fromICAO = map.icao;
                            newAc.atcAirline = ""; // logo file
                            newAc.displayedType = ofMod.icaoCode; // in title
                            newAc.isCargoPlane = false;
                            newAc.trafficState = TRAFFICSTATE.PARKED;
                            newAc.parkTimestamp = DateTime.Now;
                            newAc.isHelicopter = true;
                            newAc.isMilitary = ofMod.isMilitary;

                            if (Definitions.logCreates)
                                profile.logIt(map.icao + " request helo " + newAc.title);

                            aiHandler.offlineTraffic.Add(newAc);

                            // Half of the spawned helicopters become inbound and half outbound.
                            if (rnd.Next(100) < 50)
                            {
                                if (Definitions.logCreates)
                                    Console.WriteLine(map.icao + " helo for inbound: " + newAc.callsign + " " + newAc.title);
                                newAc.trafficState = TRAFFICSTATE.INBOUND;
    
                                newAc.arrivalGate = n;

                                // will be spawned elswhere for inbound
                            }
                            else
                            {
                                if (Definitions.logCreates)
                                    Console.WriteLine(map.icao + " helo for outbound: " + newAc.callsign + " " + newAc.title);

                                // The outbound helicopter is created as a simulated object at the
                                // pad's position and heading. OnGround 1 asks SimConnect to place
                                // it on the ground.
                                newAc.trafficState = TRAFFICSTATE.OUTBOUND;
                                newAc.departureGate = n;
                                newAc.replaceObject = true;
                                newAc.startLocation = new SIMCONNECT_DATA_INITPOSITION();
                                newAc.startLocation.Latitude = n.Point.Latitude;
                                newAc.startLocation.Longitude = n.Point.Longitude;
                                newAc.startLocation.Heading = n.Point.Heading;
                                newAc.startLocation.Altitude = 20000.0;
                                newAc.startLocation.OnGround = 1;
                                newAc.isSimpleObject = true;

                                simconnect.AICreateSimulatedObject(ofMod.title, newAc.startLocation, DATA_REQUESTS.CREATE_OFFLINE_AIRCRAFT);
                                // The aircraft is queued right after its create request, so queue
                                // order follows request order.
                                createSimObjectFIFO.Enqueue(newAc);
                            }
                        }
                    }
                }
            }

            // Military planes are added only at purely military fields whose runway is longer than
            // 6600.
            if (map.isMiliatry && !map.isCivillian && map.RunwayLength > 6600)
            {
                // Same scaling as for helicopters, but applied to the gate count. Example: 20
                // gates at a combined share of 25 allow 20*25/100 = 5 planes. Unlike the
                // helicopter pass, a result of 0 is not raised, so no plane is added.
                int maxmil = Convert.ToInt32((map.Gates.Count * (profile.OfflineTrafficPercentMil * profile.OfflineTrafficPercent / 100) / 100));
                int mils = 0;
                // Every occupied gate counts here, static ones included.
                foreach (Node n in map.Gates) if (n.Occupied) mils++;
                foreach (Node n in map.Gates)
                {
                    if (mils >= maxmil || !(maxmil > 0)) break;
                    OfflineTraffic.OfflineModel ofMod = null;
                    if (n.Occupied && n.Static && rnd.Next(100) <= (profile.OfflineTrafficPercentMil * profile.OfflineTrafficPercent / 100))  // move static to offline to save one aircraft
                    {
                        // As in the helicopter path, the conversion is skipped when OccupiedById
                        // does not resolve to a live aircraft.
                        AiAircraft ac = aiHandler.getAiAircraft(n.OccupiedById);
                        if (ac != null)
                        {
                            ofMod = new OfflineTraffic.OfflineModel();
                            ofMod.title = ac.title;
                            ofMod.icaoCode = ac.displayedType;
                            ofMod.isMilitary = ac.isMilitary;

                            aiHandler.removeAI(n.OccupiedById, 11);
                            n.Occupied = false;
                            n.Static = false;
                            mils--;
                        }
                    }
                    double distanceFeet = GeoCalc.distanceFeet(userPosition, n.Point);
                    if (distanceFeet < 100) continue; // //dont spawn just under the user
                    // A gate freed by the conversion above falls through with ofMod already set,
                    // so the same model is respawned there.
                    if (n.Occupied) continue;
                    if (n.StrId.Contains("GATE")) continue; // label of a 3D gate

                    List<OfflineTraffic.OfflineModel> mils2 = profile.GetMilitaryPlanesByIcao(map.icao);
                    int trials = mils2.Count;
                    while (ofMod == null && trials > 0)
                    {
                        trials--;
                        ofMod = mils2[rnd.Next(mils2.Count)];
                        // This block only runs on military fields, so any civilian model drawn
                        // here is discarded and drawn again.
                        if (map.isMiliatry && !ofMod.isMilitary) ofMod = null;
                    }
                    if (ofMod == null) continue;
                    mils++;
                    n.Occupied = true;
                    AiAircraft newAc = new AiAircraft("LLTZ", "LLTX_MIL" + (staticAircraftHexIds++), 0, ofMod.title, map.Location);
                    SetOfflineCallsign("LLTZ", newAc);
                    newAc.fromICAO = map.icao;
                    newAc.atcAirline = "AIR FORCE"; // logo file
                    newAc.isCargoPlane = false;
                    newAc.isMilitary = true;
                    newAc.trafficState = TRAFFICSTATE.PARKED;
                    newAc.parkTimestamp = DateTime.Now;
                    newAc.displayedType = ofMod.icaoCode; // in title

                    // The start position is always filled in, but AICreateParkedATCAircraft below
                    // takes only the title, callsign and airport, not this position.
                    newAc.startLocation = new SIMCONNECT_DATA_INITPOSITION();
                    newAc.startLocation.Latitude = n.Point.Latitude;
                    newAc.startLocation.Longitude = n.Point.Longitude;
                    newAc.startLocation.Heading = n.Point.Heading;
                    newAc.startLocation.Altitude = 20000.0;
                    newAc.startLocation.OnGround = 1;

                    if (Definitions.logCreates)
                        profile.logIt(map.icao + " request milplane " + newAc.title);
                    
                    aiHandler.offlineTraffic.Add(newAc);

                    // Inbound military planes only get their gate and the runway slope flag here.
                    if (rnd.Next(100) < 50)
                    {
                        if (Definitions.logCreates)
                            Console.WriteLine(map.icao + " mil for inbound: " + newAc.callsign + " " + newAc.title);
                        newAc.trafficState = TRAFFICSTATE.INBOUND;
                        newAc.arrivalGate = n;
                        newAc.arrivalSloped = map.hasSlopedRunway;
                    }
                    else
                    {
                        newAc.trafficState = TRAFFICSTATE.OUTBOUND;
                        newAc.departureGate = n;
                        newAc.departureSloped = map.hasSlopedRunway;
                        createSimObjectFIFO.Enqueue(newAc);
                        // On sloped-runway fields the plane is created at the gate as a simulated
                        // object. Elsewhere the sim places it as a parked ATC aircraft at the
                        // airport.
                        if (map.hasSlopedRunway)
                        {
                            simconnect.AICreateSimulatedObject(ofMod.title, newAc.startLocation,
                                DATA_REQUESTS.CREATE_OFFLINE_AIRCRAFT);
                        } else
                        {
                            simconnect.AICreateParkedATCAircraft(ofMod.title, newAc.callsign, map.icao, DATA_REQUESTS.CREATE_OFFLINE_AIRCRAFT);
                        }
                        if (Definitions.logCreates) 
                            Console.WriteLine(map.icao + " mil for outbound: " + newAc.callsign + " " + newAc.title);
                    }
                } 
            }

            if (!map.isMiliatry && map.Gates.Count < 20)  // no ga at big airports
            {
                // General aviation applies only to non-military fields with fewer than 20 gates.
                // Example: 8 gates at a combined share of 50 allow 8*50/100 = 4 planes.
                int maxga = Convert.ToInt32((map.Gates.Count * (profile.OfflineTrafficPercentGA * profile.OfflineTrafficPercent / 100) / 100));
                int gas = 0;
                foreach (Node n in map.Gates) if (n.Occupied) gas++;
                foreach (Node n in map.Gates)
                {
                    if (gas >= maxga || !(maxga > 0)) break;
                    OfflineTraffic.OfflineModel ofMod = null;
                    if (n.Occupied && n.Static && rnd.Next(100) <= (profile.OfflineTrafficPercentGA * profile.OfflineTrafficPercent / 100))  // move static to offline to save one aircraft
                    {
                        AiAircraft ac = aiHandler.getAiAircraft(n.OccupiedById);
                        if (ac != null)
                        {
                            ofMod = new OfflineTraffic.OfflineModel();
                            ofMod.title = ac.title;
                            ofMod.icaoCode = ac.displayedType;
                            ofMod.isMilitary = ac.isMilitary;

                            aiHandler.removeAI(n.OccupiedById, 12);
                            n.Occupied = false;
                            n.Static = false;
                            gas--;
                        }
                    }
                    double distanceFeet = GeoCalc.distanceFeet(userPosition, n.Point);
                    if (distanceFeet < 100) continue; // //dont spawn just under the user
                    if (n.Occupied) continue;
                    if (n.StrId.Contains("GATE")) continue; // label of a 3D gate
                    // One random model is drawn with no retry. There is no military filter here,
                    // and an empty list skips the gate.
                    List<OfflineTraffic.OfflineModel> gaplanes = profile.GetGAPlanesByIcao(map.icao);
                    if (gaplanes.Count <= 0) continue;
                    ofMod = gaplanes[rnd.Next(gaplanes.Count)];
                    // This catches a null entry in the model list.
                    if (ofMod == null) continue;
                    gas++;
                    n.Occupied = true;
                    AiAircraft newAc = new AiAircraft("LLTG", "LLTX_GA" + (staticAircraftHexIds++), 0, ofMod.title, map.Location);
                    SetOfflineCallsign("LLTG", newAc);
                    newAc.fromICAO = map.icao;
                    newAc.atcAirline = "PRIVATE"; // logo file
                    newAc.isCargoPlane = false;
                    newAc.isMilitary = false;
                    newAc.trafficState = TRAFFICSTATE.PARKED;
                    newAc.parkTimestamp = DateTime.Now;
                    newAc.displayedType = ofMod.icaoCode; // in title

                    newAc.startLocation = new SIMCONNECT_DATA_INITPOSITION();
                    newAc.startLocation.Latitude = n.Point.Latitude;
                    newAc.startLocation.Longitude = n.Point.Longitude;
                    newAc.startLocation.Heading = n.Point.Heading;
                    newAc.startLocation.Altitude = 20000.0;
                    newAc.startLocation.OnGround = 1;

                    if (Definitions.logCreates)
                        profile.logIt(map.icao + " request gaplane " + newAc.title);

                    aiHandler.offlineTraffic.Add(newAc);

                    if (rnd.Next(100) < 50)
                    {
                        if (Definitions.logCreates)
                            Console.WriteLine(map.icao + " ga for inbound: " + newAc.callsign + " " + newAc.title);
                        newAc.trafficState = TRAFFICSTATE.INBOUND;
                        newAc.arrivalGate = n;
                        newAc.arrivalSloped = map.hasSlopedRunway;
                    }
                    else
                    {
                        newAc.trafficState = TRAFFICSTATE.OUTBOUND;
                        newAc.departureGate = n;
                        newAc.departureSloped = map.hasSlopedRunway;
                        if (Definitions.logCreates)
                            Console.WriteLine(map.icao + " ga for outbound: " + newAc.callsign + " " + newAc.title);
                        createSimObjectFIFO.Enqueue(newAc);
                        // Only in the sloped case is replaceObject set, and the plane is then
                        // created at the gate instead of being placed by ATC.
                        if (map.hasSlopedRunway) // models with unsupported sloped runway animation operation
                        {
                            newAc.replaceObject = true;
                            simconnect.AICreateSimulatedObject(ofMod.title, newAc.startLocation, DATA_REQUESTS.CREATE_OFFLINE_AIRCRAFT);
                        }
                        else
                        {
                            simconnect.AICreateParkedATCAircraft(ofMod.title, newAc.callsign, map.icao, DATA_REQUESTS.CREATE_OFFLINE_AIRCRAFT);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills a list of virtual pads with helicopters until the number of occupied pads, as
        /// counted by the profile, reaches the helicopter share of the pad count. Each node
        /// supplies its own StrId as airport code and its own position. Each spawn becomes either
        /// offline traffic or a static object.
        /// </summary>
        private void PopulateVirtualPads(List<Node> pads)
        {
            if (profile.offlineDB.helicopters.Count > 0)
            {
                // The helicopter percentage is divided by 100 before it is multiplied by the pad
                // count. The overall offline share is not applied here; it decides at the end what
                // each spawn becomes.
                int totalparked = Convert.ToInt32(pads.Count * (profile.OfflineTrafficPercentHelo / 100));
                int parked2D = profile.GetNumberOccupiedPads(pads);
                foreach (Node n in pads)
                {
                    if (!(parked2D < totalparked)) break;
                    double distanceFeet = GeoCalc.distanceFeet(userPosition, n.Point);
                    if (distanceFeet < 100) continue; // //dont spawn just under the user
                    if (n.Occupied) continue;

                    // Models are looked up by the pad's StrId, not by an airport's code.
                    List<OfflineTraffic.OfflineModel> choppers = profile.GetHelicoptersByIcao(n.StrId);
                    int trials = choppers.Count;
                    OfflineTraffic.OfflineModel ofMod = null;
                    while (ofMod == null && trials > 0)
                    {
                        trials--;
                        ofMod = choppers[rnd.Next(choppers.Count)];
                        // Matching is strict in both directions: military pads take only military
                        // helicopters, and civilian pads only civilian ones.
                        if (n.isMilitary && !ofMod.isMilitary) ofMod = null;
                        if (!n.isMilitary && ofMod.isMilitary) ofMod = null;
                    }
                    if (ofMod == null) continue;
                    parked2D++;
                    n.Occupied = true;
                    // The aircraft is placed at the pad's own point, not at an airport location.
                    AiAircraft newAc = new AiAircraft("LLTH", "LLTX_HELO" + (staticAircraftHexIds++), 0, ofMod.title, n.Point);
                    SetOfflineCallsign("LLTH", newAc);
                    newAc.melbetraFDE = ofMod.melbetraFDE;
                    if (ofMod.attachRotor)
                    {
                        newAc.attachRotor = true;
                        newAc.shiftX = ofMod.shiftX;
                        newAc.shiftY = ofMod.shiftY;
                        newAc.shiftZ = ofMod.shiftZ;
                        newAc.shiftPitch = ofMod.shiftPitch;
                    }
                    newAc.fromICAO = n.StrId;
                    newAc.atcAirline = ""; // logo file
                    newAc.displayedType = ofMod.icaoCode; // in title
                    newAc.isCargoPlane = false;
                    newAc.trafficState = TRAFFICSTATE.PARKED;
                    newAc.parkTimestamp = DateTime.Now;
                    newAc.isHelicopter = true;
                    newAc.isMilitary = ofMod.isMilitary;

                    if (Definitions.logCreates)
                        profile.logIt(n.StrId + " request helo virtual " + newAc.title);

                    // A spawn becomes offline traffic only when offline traffic is enabled and a
                    // draw of 0 to 99 falls below the overall share. Example: a share of 30 passes
                    // on 30 of the 100 values. Every other spawn becomes a static object.
                    if (profile.AddOfflineTraffic && rnd.Next(100) < profile.OfflineTrafficPercent)
                    {
                        aiHandler.offlineTraffic.Add(newAc);
                        if (rnd.Next(100) < 50)
                        {
                            if (Definitions.logCreates)
                                Console.WriteLine(n.StrId + "helo inbound virtual: " + newAc.callsign + " " + newAc.title);
                            newAc.trafficState = TRAFFICSTATE.INBOUND;
                            newAc.arrivalGate = n;

                            // will be spawned elswhere for inbound
                        }
                        else
                        {
                            if (Definitions.logCreates)
                                Console.WriteLine(n.StrId + "helo outbound virtual: " + newAc.callsign + " " + newAc.title);
                            newAc.trafficState = TRAFFICSTATE.OUTBOUND;
                            newAc.departureGate = n;
                            newAc.replaceObject = true;
                            newAc.startLocation = new SIMCONNECT_DATA_INITPOSITION();
                            newAc.startLocation.Latitude = n.Point.Latitude;
                            newAc.startLocation.Longitude = n.Point.Longitude;
                            newAc.startLocation.Heading = n.Point.Heading;
                            newAc.startLocation.Altitude = 20000.0;
                            newAc.startLocation.OnGround = 1;

                            // Here the aircraft is queued before its create request is sent, which
                            // gives the same request order as in DispatchOfflineTraffic.
                            createSimObjectFIFO.Enqueue(newAc);
                            newAc.isSimpleObject = true;
                            simconnect.AICreateSimulatedObject(ofMod.title, newAc.startLocation,
                                DATA_REQUESTS.CREATE_OFFLINE_AIRCRAFT);
                        }
                    }
                    else
                    {
                        // This replaces the callsign set by SetOfflineCallsign. The static
                        // helicopter keeps the PARKED state and is not added to offlineTraffic.
                        newAc.callsign = "LLTX_STATIC";
                        newAc.arrivalGate = n;
                        newAc.startLocation = new SIMCONNECT_DATA_INITPOSITION();
                        newAc.startLocation.Latitude = n.Point.Latitude;
                        newAc.startLocation.Longitude = n.Point.Longitude;
                        newAc.startLocation.Heading = n.Point.Heading;
                        newAc.startLocation.Altitude = 20000.0;
                        newAc.startLocation.OnGround = 1;
                        if (Definitions.logCreates)
                            Console.WriteLine("helo parked virtual: " + newAc.callsign + " " + newAc.title);
                        // Static helicopters use their own request id, CREATE_STATIC_AIRCRAFT,
                        // rather than the offline one.
                        simconnect.AICreateSimulatedObject(ofMod.title, newAc.startLocation, DATA_REQUESTS.CREATE_STATIC_AIRCRAFT);
                        createSimObjectFIFO.Enqueue(newAc);
                    }
                }
            }
        }

        /// <summary>
        /// static aircraft additions to allow even paraking but no planned tarffic
        /// when switched off, the static aircraft are removed from the sim
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbStaticAc_Click(object sender, EventArgs e)
        {
            // The checkbox only sets the profile flag. Removal below happens only when the flag is
            // off and SimConnect is connected.
            profile.AddStaticAircraft = cbStaticAc.Checked;
            // Turned on, every airport starts afresh: none stays given up and the updates count anew.
            if (profile.AddStaticAircraft)
            {
                ignoreStaticIcaos.Clear();
                foreach (Map map in airportMaps.Values) map.UpdateCount = 0;
            }
            if (!profile.AddStaticAircraft && simconnect != null)
            {
                // Each static object is removed from the sim, and both flags of its arrival gate
                // are cleared so the gate can be used again.
                foreach (AiAircraft ac in aiHandler.staticAircraft)
                {
                    simconnect.AIRemoveObject(ac.objectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
                    ac.arrivalGate.Occupied = ac.arrivalGate.Static = false;
                }
            }
        }

        private void nudStaticCount_ValueChanged(object sender, EventArgs e)
        {
            // NumericUpDown.Value is a decimal, so it is converted to a whole number before it is
            // stored.
            profile.staticAircraftPercentage = Convert.ToInt32(nudStaticCount.Value);
        }

        /// <summary>
        /// Parks an AI aircraft at the nearest hub within 15 of its current location. If there is
        /// none, it uses the airport named in toICAO. Nothing happens unless a map exists for that
        /// airport. The aircraft is then set to PARKED, queued, and a create request is sent at its
        /// gate or at the airport location.
        /// </summary>
        private void parkAircraft(AiAircraft newAc)
        {
            try
            {
                AirportInformation aptInfo = profile.rwDB.GetClosestHub(newAc.currentLoc, 15, 0);

                if (aptInfo == null)
                {
                    string _icao = newAc.toICAO;
                    aptInfo = profile.rwDB.GetAirport(_icao);
                }

                if (aptInfo != null)
                {
                    Map toMap = GetAirportMap(aptInfo.icao);
                    if (toMap != null)
                    {
                        newAc.trafficState = TRAFFICSTATE.PARKED;
                        newAc.parkTimestamp = DateTime.Now;
                        newAc.landOnIcao = aptInfo.icao;

                        newAc.startLocation = new SIMCONNECT_DATA_INITPOSITION();
                        // An aircraft with an assigned gate goes exactly to that gate's position
                        // and heading.
                        if (newAc.arrivalGate != null)  // dont randomize
                        {
                            newAc.startLocation.Latitude = newAc.arrivalGate.Point.Latitude;
                            newAc.startLocation.Longitude = newAc.arrivalGate.Point.Longitude;
                            newAc.startLocation.Altitude = 20000;
                            newAc.startLocation.Heading = newAc.arrivalGate.Point.Heading;
                        }
                        else { 
                            // Without a gate the aircraft goes to the airport's reference
                            // location, and its heading stays at the default of 0.
                            newAc.startLocation.Latitude = toMap.Location.Latitude;
                            newAc.startLocation.Longitude = toMap.Location.Longitude;
                            newAc.startLocation.Altitude = 20000;
                        }
                        newAc.startLocation.OnGround = 1;
                        if (Definitions.logCreates)
                            profile.logIt(toMap.icao + " request parked " + newAc.title);

                        createSimObjectFIFO.Enqueue(newAc);
                        if (Definitions.logCreates)
                            Console.WriteLine("LiveParked enqueue: " + newAc.callsign);
                        // The queue entry is made before this request, matching the order used by
                        // the other spawns.
                        simconnect.AICreateSimulatedObject(newAc.title, newAc.startLocation,
                            DATA_REQUESTS.CREATE_PARKED_AIRCRAFT);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// store the autostart setting of the checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbAutoConnect_Click(object sender, EventArgs e)
        {
            profile.Autostart = cbAutoConnect.Checked;
        }

        /// <summary>
        /// freeze aircraft at its current position
        /// </summary>
        /// <param name="aiac"></param>
        private void HoldShortAi(AiAircraft aiac, TRAFFICSTATE state)
        {
            // The current state is saved so ContinueTaxiAi can restore it.
            aiac.previousTrafficState = aiac.trafficState;
            aiac.trafficState = state;
            aiac.parkTimestamp = DateTime.Now;
            // The event is a toggle, so each call must be paired with one ContinueTaxiAi. Unlike
            // Freeze and UnFreeze, this pair does not update isLatLonFrozen.
            simconnect.TransmitClientEvent(aiac.objectId,
                EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_SYSTEMS,
                SIMCONNECT_EVENT_FLAG.DEFAULT);
        }

        /// <summary>
        /// release aircraft from ground holding position (taxi)
        /// </summary>
        /// <param name="aiac"></param>
        private void ContinueTaxiAi(AiAircraft aiac)
        {
            // This restores the state saved by HoldShortAi. Sending the same toggle again undoes
            // its freeze, so calling it without a prior hold would freeze the aircraft instead.
            aiac.trafficState = aiac.previousTrafficState;
            simconnect.TransmitClientEvent(aiac.objectId,
                EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_SYSTEMS,
                SIMCONNECT_EVENT_FLAG.DEFAULT);

        }

        /// <summary>
        /// autopan in debug mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panTimer_Tick(object sender, EventArgs e)
        {
            // Values 0 and 2 pan left, 1 and 3 pan right, and any other value sends nothing.
            // panViewDirection is set outside this method.
            switch (panViewDirection)
            {
                case 0:
                    simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER,
                        EVENTS.PAN_LEFT, 1, NOTIFICATION_GROUPS.GROUP_VIEW,
                        SIMCONNECT_EVENT_FLAG.DEFAULT);
                    break;
                case 1:
                    simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER,
                        EVENTS.PAN_RIGHT, 1, NOTIFICATION_GROUPS.GROUP_VIEW,
                        SIMCONNECT_EVENT_FLAG.DEFAULT);
                    break;
                case 2:
                    simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER,
                        EVENTS.PAN_LEFT, 1, NOTIFICATION_GROUPS.GROUP_VIEW,
                        SIMCONNECT_EVENT_FLAG.DEFAULT);
                    break;
                case 3:
                    simconnect.TransmitClientEvent(SimConnect.SIMCONNECT_OBJECT_ID_USER,
                        EVENTS.PAN_RIGHT, 1, NOTIFICATION_GROUPS.GROUP_VIEW,
                        SIMCONNECT_EVENT_FLAG.DEFAULT);
                    break;
            }
        }

        /// <summary>
        /// true to freeze the position of the aircraft
        /// false to thaw the position of the aircraft
        /// </summary>
        /// <param name="aic"></param>
        public void Freeze(AiAircraft aic, bool latlon, bool alt, bool att)
        {
            // Brings each of the three axes to the requested state: true freezes it if it is
            // thawed, and false thaws it if it is frozen. Because the sim events are toggles, a
            // toggle is sent only when the flag changes. Example: with only latitude and longitude
            // frozen, Freeze(ac, false, true, false) sends the altitude toggle and then the
            // lat/lon toggle, and attitude stays as it was.
            string logme = "";
            if (latlon && !aic.isLatLonFrozen)
            {
                aic.isLatLonFrozen = true;
                logme = logme + " latlon ";

                simconnect.TransmitClientEvent(aic.objectId,
                    EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }

            if (alt && !aic.isAltFrozen)
            {
                aic.isAltFrozen = true;
                logme = logme + " alt ";

                simconnect.TransmitClientEvent(aic.objectId,
                    EVENTS.FREEZE_ALTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }

            if (att && !aic.isAttFrozen)
            {
                aic.isAttFrozen = true;
                logme = logme + " att ";

                simconnect.TransmitClientEvent(aic.objectId,
                    EVENTS.FREEZE_ATTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }

            // The thaw checks come after the freeze checks, so each axis changes at most once per
            // call.
            if (!latlon && aic.isLatLonFrozen)
            {
                aic.isLatLonFrozen = false;
                logme = logme + " ulatlon ";

                simconnect.TransmitClientEvent(aic.objectId,
                    EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }

            if (!alt && aic.isAltFrozen)
            {
                aic.isAltFrozen = false;
                logme = logme + " ualt ";

                simconnect.TransmitClientEvent(aic.objectId,
                    EVENTS.FREEZE_ALTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }

            if (!att && aic.isAttFrozen)
            {
                aic.isAttFrozen = false;
                logme = logme + " uatt ";

                simconnect.TransmitClientEvent(aic.objectId,
                    EVENTS.FREEZE_ATTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
        }

        public void UnFreeze(AiAircraft aic, bool latlon, bool alt, bool att)
        {
            // Unlike the four-argument Freeze, a false argument here leaves that axis alone. Only
            // axes passed as true and currently frozen are thawed.
            if (latlon && aic.isLatLonFrozen)
            {
                aic.isLatLonFrozen = false;
                simconnect.TransmitClientEvent(aic.objectId,
                    EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }

            if (alt && aic.isAltFrozen)
            {
                aic.isAltFrozen = false;
                simconnect.TransmitClientEvent(aic.objectId,
                    EVENTS.FREEZE_ALTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }

            if (att && aic.isAttFrozen)
            {
                aic.isAttFrozen = false;
                simconnect.TransmitClientEvent(aic.objectId,
                    EVENTS.FREEZE_ATTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
        }

        public void Freeze(AiAircraft aic)
        {
            // Freezes every axis that is not yet frozen and skips those already frozen, so
            // repeated calls send no extra toggles.
            string logme = "";
            if (!aic.isLatLonFrozen)
            {
                aic.isLatLonFrozen = true;
                logme = logme + " latlon ";

                simconnect.TransmitClientEvent(aic.objectId,
                    EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }

            if (!aic.isAltFrozen)
            {
                aic.isAltFrozen = true;
                logme = logme + " alt ";

                simconnect.TransmitClientEvent(aic.objectId,
                    EVENTS.FREEZE_ALTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }

            if (!aic.isAttFrozen)
            {
                aic.isAttFrozen = true;
                logme = logme + " att ";

                simconnect.TransmitClientEvent(aic.objectId,
                    EVENTS.FREEZE_ATTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE,
                    SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
        }
    }
}
