/*
 * Part of the main form that moves AI aircraft into the simulator, shows placement markers, and
 * builds, caches and fills airport maps. Aircraft pass either through a route-request queue or go
 * straight to the result queue, and pending creations sit in a buffer keyed by icao24. Airport
 * maps are generated once per ICAO and kept in airportMaps, while failedApIcaos and
 * ignoreStaticIcaos stop repeated work for airports that produced nothing. PopulateAirportMap
 * spawns parked helicopters, airliners, military and GA aircraft. Each static aircraft is pushed
 * onto createSimObjectFIFO just before its AICreateSimulatedObject request, so the queue follows
 * the order of the requests.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;
using BellaRia.Database;
using BellaRia.KML;
using BellaRia.OfflineTraffic;
using BellaRia.OnlineClient;

namespace BellaRia
{
    public partial class MainDialog : Form
    {

        private void RouteFinderWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The field is cleared only if the closing form is the one it still points to, so
            // closing an older window does not drop a newer one.
            if (RouteFinderWindow == sender) RouteFinderWindow = null;
        }

        /// <summary>
        /// In SIMAI mode with the route finder open, the aircraft waits in the request queue for a
        /// route. In every other case it goes straight to the result queue.
        /// </summary>
        public void EnqueueRouteRequest(AiAircraft aiac)
        {
            if (profile.mode == OPERATION_MODE.SIMAI && RouteFinderWindow != null)
                _RouteRequestQueue.Enqueue(aiac);
            else
                _RouteResultQueue.Enqueue(aiac );
        }

        /// <summary>
        /// Keyed by icao24, and the newest aircraft for a key replaces the old one.
        /// </summary>
        public void AddToCreateBuffer(AiAircraft aiac)
        {
            if (createAiBuffer.ContainsKey(aiac.icao24))
            {
                if (Definitions.logCreates)
                    profile.logIt("CreateBufferAdd: RemoveDuplicate " + createAiBuffer[aiac.icao24].icao24 + " " + createAiBuffer[aiac.icao24].callsign);
                // Removing first keeps the Add below from throwing on a duplicate key.
                createAiBuffer.Remove(aiac.icao24);
            }
            if (Definitions.logCreates)
                profile.logIt("CreateBufferAdd: " + aiac.icao24 + " " + aiac.callsign);
            createAiBuffer.Add(aiac.icao24, aiac);

        }
        /// <summary>
        /// The sender value only prefixes the log line. An icao24 that is not in the buffer changes
        /// nothing and is only logged.
        /// </summary>
        public void RemoveFromCreateBuffer(string icao24, int sender)
        {
            if (createAiBuffer.ContainsKey(icao24))
            {
                if (Definitions.logCreates)
                    profile.logIt(sender + " RemoveFromCreateBuffer " + createAiBuffer[icao24].icao24 + " " + createAiBuffer[icao24].callsign);
                createAiBuffer.Remove(icao24);
            }
            else
                if (Definitions.logCreates)
                profile.logIt("RemoveFromCreateBuffer: NotFound: " + icao24);
        }




        private void cbAutoRange_Click(object sender, EventArgs e)
        {
            // Copies the checkbox state into the profile on each click.
            profile.AutoAdjustRange = cbAutoRange.Checked;
        }

        private void cbLowAltLimit_Click(object sender, EventArgs e)
        {
            profile.LowerAltitudeLimit = cbLowAltLimit.Checked;
        }

        private void Selroudlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The route finder is set up again after this dialog closes.
            InitRouteFinder();
        }

        /// <summary>
        /// Removes the objects whose ids are in markerIds, then requests one ground marker per
        /// location. Hold-short and on-runway locations each get an extra marker 10 feet away, so
        /// those cases can be told apart in the simulator.
        /// </summary>
        internal void ShowMarkers(List<GeoLocation> markers)
        {

            foreach (UInt32 id in markerIds)
            {
                simconnect.AIRemoveObject(id, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
            }
            // The list is emptied after removal, so the same ids are not removed twice on the next
            // call.
            markerIds.Clear();
            foreach (GeoLocation location in markers)
            {

                LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION mloc = new LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION();
                mloc.Latitude = location.Latitude;
                mloc.Longitude = location.Longitude;
                mloc.Altitude = 20000;
                mloc.OnGround = 1;

                simconnect.AICreateSimulatedObject("LWR_PLACEMENT_MARKER", mloc, DATA_REQUESTS.MARKER_CREATE);

                if (location.HoldShort)
                {
                    Console.WriteLine("HS marker");
                    // 10 / NmInFeet turns 10 feet into nautical miles, the same conversion used
                    // for the airport distance in PopulateAirportMap. The offset is on a fixed
                    // bearing of 90, not along the location's heading.
                    GeoLocation hsLoc = GeoCalc.FindPointAtDistanceFrom(location, 90, 10 / Definitions.NmInFeet);
                    LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION hsmloc = new LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION();
                    hsmloc.Latitude = hsLoc.Latitude;
                    hsmloc.Longitude = hsLoc.Longitude;
                    hsmloc.Altitude = 20000;
                    hsmloc.OnGround = 1;
                    simconnect.AICreateSimulatedObject("LWR_PLACEMENT_MARKER", hsmloc, DATA_REQUESTS.MARKER_CREATE);
                }

                if (location.OnRunway != null)
                {
                    Console.WriteLine("OR marker");
                    // Unlike the hold-short marker, this offset follows the location's own
                    // heading, so the pair shows the direction the runway position faces.
                    GeoLocation hsLoc = GeoCalc.FindPointAtDistanceFrom(location, location.Heading, 10 / Definitions.NmInFeet);
                    LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION hsmloc = new LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION();
                    hsmloc.Latitude = hsLoc.Latitude;
                    hsmloc.Longitude = hsLoc.Longitude;
                    hsmloc.Altitude = 20000;
                    hsmloc.OnGround = 1;
                    simconnect.AICreateSimulatedObject("LWR_PLACEMENT_MARKER", hsmloc, DATA_REQUESTS.MARKER_CREATE);
                }
            }
        }

        /// <summary>
        /// Same clearing as ShowMarkers, then one large marker at the given position.
        /// </summary>
        internal void ShowBigMarkers(GeoLocation marker)
        {

            foreach (UInt32 id in markerIds)
            {
                simconnect.AIRemoveObject(id, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
            }
            markerIds.Clear();

            LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION mloc = new LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION();
            mloc.Latitude = marker.Latitude;
            mloc.Longitude = marker.Longitude;
            mloc.Altitude = 20000;
            mloc.OnGround = 1;
            simconnect.AICreateSimulatedObject("LWR_PLACEMENT_MARKER_BIG", mloc, DATA_REQUESTS.MARKER_CREATE);

        }
        /// <summary>
        /// Same as ShowMarkers but for taxi nodes, using each node's Point, with no extra
        /// hold-short or runway markers.
        /// </summary>
        internal void ShowNodes(List<Database.Node> markers)
        {

            foreach (UInt32 id in markerIds)
            {
                simconnect.AIRemoveObject(id, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
            }
            markerIds.Clear();

            foreach (Database.Node location in markers)
            {
                LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION mloc = new LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION();
                mloc.Latitude = location.Point.Latitude;
                mloc.Longitude = location.Point.Longitude;
                mloc.Altitude = 20000;
                mloc.OnGround = 1;
                simconnect.AICreateSimulatedObject("LWR_PLACEMENT_MARKER", mloc, DATA_REQUESTS.MARKER_CREATE);
            }
        }





        private void bScDisp_Click(object sender, EventArgs e)
        {
            // Shown non-modally with Show, so the main dialog stays usable while it is open.
            SceneryDisplay sd = new SceneryDisplay();
            sd.StartPosition = FormStartPosition.CenterParent;
            sd.Show();
        }




        public void ExportAirportMaps()
        {
            // The KML handler is created on first use and reused afterwards.
            if (kmlHandler == null) kmlHandler = new BellaRia.KML.KmlHandler();
            // The airports come from the runway database around the current user position, with 20
            // passed as the range.
            List<string> relevantIcaos = profile.rwDB.GetAirportsInRange(userPosition, 20);
            List<Map> maps = new List<Map>();
            foreach (string icao in relevantIcaos)
            {
                Map map = GetAirportMap(icao);
                // Airports with no map (failed, empty Location or exception) are left out of the
                // export.
                if (map != null) maps.Add(map);
            }

            string path = kmlHandler.ExportTaxiMaps(maps);
            try
            {
                // Opens the written file with the program the shell links to its type. If that
                // throws, the user is told where the file is instead.
                Process.Start(path);
            }
            catch
            {
                MessageBox.Show("Unable to open the taxi maps! They are written to " + path);
            }
        }

        public Map GetAirportMap(String icao)
        {
            // Same as GetAirportMap(icao, false), so the generator is told not to ignore distance.
            return GetAirportMap(icao, false);
        }
        public Map GetAirportMap(String icao, bool ignoreDistance)
        {
            // Null or empty codes and codes that failed before return null without another
            // generation attempt.
            if (icao == null || icao.Length == 0 || failedApIcaos.Contains(icao)) return null;

            if (!airportMaps.TryGetValue(icao, out Map map))
            {
                try
                {
                    // Only runs on a cache miss. If this throws, map is still null from
                    // TryGetValue, and the code is neither cached nor marked failed, so the next
                    // call tries again.
                    map = mapFactory.GenerateMapForIcao(icao, userPosition, ignoreDistance);
                    if (map != null)
                    {
                        if (map.Location != null)
                        {
                            // Only maps with a Location are cached. Later calls for this ICAO
                            // return the same Map instance, so state stored on it, such as
                            // UpdateCount and gate Occupied flags, persists.
                            airportMaps.Add(icao, map);
                        }
                        else
                        {
                            // A map without a Location is dropped and not marked failed, so it is
                            // generated again on the next call.
                            return null;
                        }
                    }
                    else
                    {
                        // A null result marks the ICAO as failed for good, and later calls return
                        // null at the first check.
                        failedApIcaos.Add(icao);
                        profile.logIt("Generate map failed for <" + icao + ">");
                    }
                }
                catch
                {

                }

            }

            return map;
        }

        public bool IsAirportInCache(String icao)
        {
            // Looks only at cachedIcaos, not at the airportMaps cache filled by GetAirportMap.
            if (cachedIcaos.ContainsKey(icao)) return true;
            return false;
        }

        public void IgnoreAircraft(string icao24)
        {
            // Records the icao24 in deletedAi.
            deletedAi.Add(icao24);
            if (Definitions.logCreates)
                profile.logIt(icao24 + " ignored");
        }

        /// <summary>
        /// Fills one airport with parked static aircraft up to a share of its gate count. Airports
        /// skipped are those in ignoreStaticIcaos, and those more than 10 nm from the user unless
        /// listed in cachedIcaos. Helicopters come first, then gate occupancy and airline codes are
        /// counted, then airliners, military and GA aircraft fill the remaining quota.
        /// </summary>
        private void PopulateAirportMap(Map map)
        {
            if (map == null || ignoreStaticIcaos.Contains(map.icao))
                return;
            // Feet divided by NmInFeet gives nautical miles, so the test below cuts off at 10 nm.
            double dist = GeoCalc.distanceFeet(userPosition, map.Location) / Definitions.NmInFeet;
            if (dist > 10 && !cachedIcaos.ContainsKey(map.icao)) return;
            Dictionary<string, double> dict = new Dictionary<string, double>();
            int all = 0;
            int occ = 0;

            //Helicopter options, only at deifned helipads
            if (profile.StaticHelos && profile.offlineDB.helicopters.Count > 0)
            {
                List<Node> helipads = new List<Node>();
                // At military fields with RunwayLength under 3000, gates are also treated as
                // helipads and are added ahead of the real helipads.
                if (map.isMiliatry && map.RunwayLength < 3000)
                {
                    helipads.AddRange(map.Gates);
                }
                helipads.AddRange(map.Helipads);
                int heliocc = 0;
                foreach (Node heli in helipads)
                    if (heli.Occupied)
                        heliocc++;
                // The quota uses the gate count, not the helipad count, and integer division
                // truncates. For example, 25 gates at 30 percent gives 750 / 100 = 7. With no
                // gates or a zero percentage, nMax is 0 and no helicopter is placed.
                int nMax = map.Gates.Count * profile.staticAircraftPercentage / 100;
                foreach (Node heli in helipads)
                {
                    if (!(heliocc < nMax))
                    {
                        break;
                    }
                    double dist2 = GeoCalc.distanceFeet(userPosition, heli.Point);
                    // Spots within 100 feet of the user are skipped, so nothing is created on top
                    // of the user.
                    if (dist2 < 100)
                        continue;
                    if (!heli.Occupied)
                    {
                        List<OfflineModel> helis = profile.GetHelicoptersByIcao(map.icao);
                        // Picks at random with replacement, at most as many times as the list is
                        // long, so a suitable model can be missed. An empty list skips the loop.
                        // Military-only fields reject civil models, non-military fields reject
                        // military ones, and mixed fields accept any.
                        int tries = helis.Count;
                        OfflineModel helicopter = null;
                        while (helicopter == null && tries > 0)
                        {
                            tries--;
                            helicopter = helis[rnd.Next(helis.Count)];
                            if (!map.isCivillian && map.isMiliatry && !helicopter.isMilitary)
                                helicopter = null;
                            if (!map.isMiliatry && helicopter.isMilitary)
                                helicopter = null;
                        }
                        if (helicopter != null)
                        {
                            // The spot is marked occupied before the creation request, so later
                            // passes do not fill it again.
                            heli.Occupied = true;
                            heliocc++;
                            AiAircraft aiac_heli = new AiAircraft("LLTX_STATIC", "LLTX_STATIC", 0, helicopter.title, map.Location);
                            aiac_heli.fromICAO = map.icao;
                            aiac_heli.atcAirline = "";
                            aiac_heli.displayedType = helicopter.icaoCode;
                            aiac_heli.isCargoPlane = false;
                            aiac_heli.flightnumber = "1";
                            aiac_heli.trafficState = TRAFFICSTATE.PARKED;
                            aiac_heli.parkTimestamp = DateTime.Now;
                            aiac_heli.isHelicopter = true;
                            aiac_heli.isMilitary = helicopter.isMilitary;
                            aiac_heli.arrivalGate = heli;
                            aiac_heli.startLocation = new LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION();
                            aiac_heli.startLocation.Latitude = heli.Point.Latitude;
                            aiac_heli.startLocation.Longitude = heli.Point.Longitude;
                            aiac_heli.startLocation.Heading = heli.Point.Heading;
                            aiac_heli.startLocation.Altitude = 20000;
                            aiac_heli.startLocation.OnGround = 1;
                            // Enqueued before the request, keeping the FIFO in request order.
                            createSimObjectFIFO.Enqueue(aiac_heli);
                            if (Definitions.logCreates)
                                Console.WriteLine("Static enqueue: " + aiac_heli.title + " at " + map.icao);
                            simconnect.AICreateSimulatedObject(aiac_heli.title, aiac_heli.startLocation, DATA_REQUESTS.CREATE_STATIC_AIRCRAFT);
                        }
                    }
                }
            }


            // Counts the passes that got past the distance filter, and feeds the give-up test
            // below.
            map.UpdateCount++;

            // Airports with two or fewer gates get no airliner, military or GA statics. The
            // helicopter step above still ran for them.
            if (map.Gates == null || map.Gates.Count <= 2)
                return;

            foreach (Node n in map.Gates)
            {
                if (n.Occupied) occ++;

                if (n.IcaoCodes != null)
                {
                    // IcaoCodes holds pipe-separated codes, upper-cased first. For example,
                    // "BAW|ezy|" adds BAW and EZY once each and raises all by 2, while the empty
                    // piece after the last pipe is skipped.
                    string[] icaos = n.IcaoCodes.ToUpper().Split(new char[] { '|' });
                    foreach (String s in icaos)
                    {
                        if (s == null || s.Length == 0) continue;
                        all++;
                        if (dict.ContainsKey(s))
                        {
                            dict[s]++;
                        }
                        else
                        {
                            dict.Add(s, 1);
                        }


                    }
                }
            }
            // After more than 10 passes with no occupied gate, the airport is ignored for the rest
            // of the run.
            if (map.UpdateCount > 10 && occ == 0)
            {

                ignoreStaticIcaos.Add(map.icao);
                return;
            }

            // Same formula as the helicopter quota. The target is a share of gates, and occ is how
            // many are already taken.
            int n_max = map.Gates.Count * profile.staticAircraftPercentage / 100;


            if (Definitions.logDataStream)
                Console.WriteLine(DateTime.Now.ToLongTimeString() + " " + map.icao + " " + n_max + " / " + occ + " / " + map.Gates.Count);
            if (occ >= n_max)
            {
                return;
            }
            // Without gate codes as the source, the airline mix is taken from live AI traffic
            // below.
            if (!profile.StaticByGateCodes)
            {
                dict.Clear();
                all = 0;
            }


            if (profile.StaticAirliners && map.isCivillian && profile.AddStaticAircraft)
            {
                if (dict.Count == 0)
                {
                    // Each live AI aircraft with an airline adds one to that airline's count and
                    // to all.
                    foreach (AiAircraft ac in aiHandler.liveAI)
                    {
                        if (ac.airline != null)
                        {
                            all++;
                            if (dict.ContainsKey(ac.airline.ICAO))
                            {
                                dict[ac.airline.ICAO]++;
                            }
                            else
                            {
                                dict.Add(ac.airline.ICAO, 1);
                            }
                        }
                    }
                }
                List<KeyValuePair<string, double>> myList = new List<KeyValuePair<string, double>>();
                foreach (KeyValuePair<string, double> pair in dict)
                    myList.Add(pair);
                // Sorted by count, highest first, so the busiest airlines are spawned before the
                // limit check can stop the loop.
                myList.Sort((pair1, pair2) => pair2.Value.CompareTo(pair1.Value));

                int n = n_max - occ;
                foreach (KeyValuePair<string, double> pair in myList)
                {
                    // Each airline gets its share of the n free slots, rounded by Convert.ToInt32,
                    // which rounds halves to even. For n = 5, all = 10 and counts BAW 6, EZY 3,
                    // DLH 1, that gives 3.0 to 3, 1.5 to 2 and 0.5 to 0, so five aircraft in
                    // total. Value is a double, so the division is not integer division.
                    int nicao = Convert.ToInt32(pair.Value / all * n);
                    for (int i = 0; i < nicao; i++) //Spawn static stuff
                    {
                        // occ rises on every attempt, including ones with no model found, and the
                        // loop stops only once occ passes n_max.
                        if (occ > n_max)
                        {
                            break;
                        }
                        // Picks a model for this airline code, with the airport's RunwayLength
                        // passed in.
                        AiModel am = profile.GetRandomModelForAirline(pair.Key, map.RunwayLength);

                        if (am != null)
                        {
                            // The post-incremented staticAircraftHexIds counter gives each static
                            // airliner its own callsign. It starts at the airport's Location with
                            // no heading and no gate set, unlike the helicopter, military and GA
                            // statics, which use a gate point.
                            AiAircraft aiac = new AiAircraft("LLTX_STATIC", "LLTX_STATIC" + staticAircraftHexIds++, 0, am.modelName, map.Location);
                            aiac.landOnIcao = map.icao;
                            aiac.atcAirline = pair.Key;
                            if (am.typeMappings.Count > 0) aiac.displayedType = am.typeMappings[0];
                            aiac.isCargoPlane = am.IsCargoPlane;
                            aiac.flightnumber = "1";
                            aiac.trafficState = TRAFFICSTATE.PARKED;
                            aiac.parkTimestamp = DateTime.Now;
                            aiac.startLocation = new LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION();
                            aiac.startLocation.Latitude = map.Location.Latitude;
                            aiac.startLocation.Longitude = map.Location.Longitude;
                            aiac.startLocation.Altitude = 20000;
                            aiac.startLocation.OnGround = 1;
                            if (Definitions.logCreates)
                                profile.logIt(map.icao + " request static " + aiac.title + "  " + aiac.callsign);
                            createSimObjectFIFO.Enqueue(aiac);
                            simconnect.AICreateSimulatedObject(am.modelName, aiac.startLocation, DATA_REQUESTS.CREATE_STATIC_AIRCRAFT);
                        }
                        occ++;
                    }
                }
            }
            // Only military-only fields with RunwayLength above 6600 get military statics. The
            // airliner block never runs for these fields, because it needs isCivillian.
            if (profile.StaticMilitary && map.isMiliatry && !map.isCivillian && map.RunwayLength > 6600)
            {
                // n counts down only when an aircraft is actually requested, so failed model picks
                // do not use up the quota.
                int n = n_max - occ;
                foreach (Node g in map.Gates)
                {
                    if (!(n > 0))
                    {
                        break;
                    }
                    double dist2 = GeoCalc.distanceFeet(userPosition, g.Point);
                    if (dist2 < 100)
                        continue;
                    if (!g.Occupied)
                    {
                        // Only parking nodes whose StrId does not contain "GATE" are used.
                        if (!g.StrId.Contains("GATE"))
                        {
                            OfflineModel ofm = null;
                            List<OfflineModel> ofml = profile.GetMilitaryPlanesByIcao(map.icao);
                            int tries = ofml.Count;
                            // Random picks with replacement, at most one per list entry, and
                            // non-military models are rejected. An empty list skips the loop and
                            // leaves the spot empty.
                            while (ofm == null && tries > 0)
                            {
                                tries--;
                                ofm = ofml[rnd.Next(ofml.Count)];
                                if (map.isMiliatry && !ofm.isMilitary)
                                    ofm = null;
                            }
                            if (ofm != null)
                            {
                                n--;
                                g.Occupied = true;
                                AiAircraft aiac = new AiAircraft("LLTX_STATIC", "LLTX_STATIC", 0, ofm.title, map.Location);
                                aiac.fromICAO = map.icao;
                                aiac.atcAirline = "AIR FORCE";
                                aiac.isCargoPlane = false;
                                aiac.isMilitary = true;
                                aiac.flightnumber = "1";
                                aiac.trafficState = TRAFFICSTATE.PARKED;
                                aiac.parkTimestamp = DateTime.Now;
                                aiac.displayedType = ofm.icaoCode;
                                aiac.startLocation = new LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION();
                                aiac.startLocation.Latitude = g.Point.Latitude;
                                aiac.startLocation.Longitude = g.Point.Longitude;
                                aiac.startLocation.Heading = g.Point.Heading;
                                aiac.startLocation.Altitude = 20000;
                                aiac.startLocation.OnGround = 1;
                                aiac.arrivalGate = g;
                                createSimObjectFIFO.Enqueue(aiac);
                                if (Definitions.logCreates)
                                    Console.WriteLine(map.icao + " mil static: " + aiac.callsign + " " + aiac.title);
                                simconnect.AICreateSimulatedObject(aiac.title, aiac.startLocation, DATA_REQUESTS.CREATE_STATIC_AIRCRAFT);
                            }
                        }
                    }
                }
            }
            // GA Aircraft Options
            if (profile.StaticGA && !map.isMiliatry && map.Gates.Count < 20)
            {
                // occ here already includes the airliner attempts above, so GA fills only what is
                // left. If the result is zero or negative, the loop stops at once.
                int n = n_max - occ;
                foreach (Node g in map.Gates)
                {
                    if (!(n > 0))
                    {
                        break;
                    }
                    double dist2 = GeoCalc.distanceFeet(userPosition, g.Point);
                    if (dist2 < 100)
                        continue;
                    if (!g.Occupied)
                    {
                        if (!g.StrId.Contains("GATE"))
                        {
                            OfflineModel ofm = null;
                            List<OfflineModel> ofml = profile.GetGAPlanesByIcao(map.icao);
                            // A single random pick with no type check. If there are no GA models,
                            // the spot is left free.
                            if (ofml.Count > 0)
                            {
                                ofm = ofml[rnd.Next(ofml.Count)];
                                if (ofm != null)
                                {
                                    n--;
                                    // The spot is marked occupied and tied to the aircraft as
                                    // arrivalGate, so the next pass leaves this node alone.
                                    g.Occupied = true;
                                    AiAircraft aiac = new AiAircraft("LLTX_STATIC", "LLTX_STATIC", 0, ofm.title, map.Location);
                                    aiac.fromICAO = map.icao;
                                    aiac.atcAirline = "PRIVATE";
                                    aiac.isCargoPlane = false;
                                    aiac.isMilitary = false;
                                    aiac.flightnumber = "1";
                                    aiac.trafficState = TRAFFICSTATE.PARKED;
                                    aiac.parkTimestamp = DateTime.Now;
                                    aiac.displayedType = ofm.icaoCode;
                                    aiac.startLocation = new LockheedMartin.Prepar3D.SimConnect.SIMCONNECT_DATA_INITPOSITION();
                                    aiac.startLocation.Latitude = g.Point.Latitude;
                                    aiac.startLocation.Longitude = g.Point.Longitude;
                                    aiac.startLocation.Heading = g.Point.Heading;
                                    aiac.startLocation.Altitude = 20000;
                                    aiac.startLocation.OnGround = 1;
                                    aiac.arrivalGate = g;
                                    if (Definitions.logCreates)
                                        Console.WriteLine(map.icao + " ga static: " + aiac.callsign + " " + aiac.title);
                                    createSimObjectFIFO.Enqueue(aiac);
                                    simconnect.AICreateSimulatedObject(aiac.title, aiac.startLocation, DATA_REQUESTS.CREATE_STATIC_AIRCRAFT);
                                }
                            }
                        }
                    }
                }
            }
        }


    }
}
