/*
 * Creates, steers and removes AI aircraft in a SimConnect session and keeps them in three lists:
 * liveAI for bound live or sim-AI aircraft, staticAircraft for parked objects whose data requests
 * are stopped, and offlineTraffic for generated helicopter, GA and military flights. Creation
 * takes two steps. A dispatch method issues a create request and enqueues the aircraft on
 * MainDialog's createSimObjectFIFO. Later, createWaypointsForAi, assignIdToAi or the Switch
 * methods dequeue an aircraft through MainDialog, bind the new object id and start a periodic data
 * request on a free offset. Flight-plan aircraft pass through MainDialog's route queue and are
 * created by a 250 ms timer, while the waypoint and slew helpers turn positions into SimConnect
 * waypoint arrays and clamped axis rates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using BellaRia.Database;
using LockheedMartin.Prepar3D.SimConnect;
using static BellaRia.MainDialog;

namespace BellaRia
{
    /// <summary>
    /// The route timer is a Windows Forms timer, so its ticks run on the thread that pumps the
    /// form's messages, the same thread as other UI callers of these methods.
    /// </summary>
    public class AiHandler
    {
        /// <summary>
        /// Mode value that GetNewAiAircraft hands to every AiAircraft it builds.
        /// </summary>
        public static int AI_REC_WP = 0;
        public static int AI_REC_WP_PARK = 1;
        /// <summary>
        /// Cap checked only by GetNewAiAircraft against liveAI.Count. It is static, so all handler
        /// instances share it, and offline and static aircraft do not count toward it.
        /// </summary>
        public static int max_AI = 100;

        /// <summary>
        /// Aircraft with a bound sim object id that are driven live or by sim AI.
        /// createWaypointsForAi, assignIdToAi and SwitchOfflineToLive add to it, and getAiAircraft,
        /// StopDataLoops and GetFreeDataRequestOffset search it first or only.
        /// </summary>
        public List<AiAircraft> liveAI = new List<AiAircraft>();

        public SimConnect simconnect;
        /// <summary>
        /// Aircraft kept as parked scenery after MakeAiStatic stopped their data requests.
        /// createWaypointsForAi removes the first one standing within 50 ft of a newly created
        /// aircraft.
        /// </summary>
        public List<AiAircraft> staticAircraft = new List<AiAircraft>();

        private Definitions profile;

        private Random rnd = new Random();
        public List<MainDialog.DATA_REQUESTS> createRequestsInUse;

        /// <summary>
        /// Keyed by icao24. Within this class an entry is only ever removed, once
        /// createWaypointsForAi or assignIdToAi binds an object for that aircraft.
        /// </summary>
        public Dictionary<string, int> UnableToCreate = new Dictionary<string, int>();
        /// <summary>
        /// Generated helicopter, GA and military flights. ActiveAircraft counts those that are
        /// landing or enroute, and the offline and helicopter request-offset scans check only this
        /// list.
        /// </summary>
        public List<AiAircraft> offlineTraffic = new List<AiAircraft>();
        private System.Windows.Forms.Timer routeFinderTimer;
        /// <summary>
        /// When set, the next timer tick stops the route timer instead of draining route results.
        /// Nothing in this class resets it.
        /// </summary>
        public bool _StopMe = false;
        private MapFactory mapFactory;
        private TaxiRouteSearcher taxiRoutSearcher;
        /// <summary>
        /// Taxi maps per ICAO code, filled on first use by GetAirportMap. No entry is ever removed
        /// in this class.
        /// </summary>
        private Dictionary<string, Map> airportMaps = new Dictionary<string, Map>();

        
        /// <summary>
        /// The timer starts before the route searcher and map factory are assigned. Its first tick
        /// can only run once the message loop runs again, which is after the constructor has
        /// returned.
        /// </summary>
        public AiHandler(SimConnect simconnect)
        {
            this.simconnect = simconnect;
            profile = Definitions.Instance;
            routeFinderTimer = new System.Windows.Forms.Timer();
            // Route results are drained at most four times a second.
            routeFinderTimer.Interval = 250;
            routeFinderTimer.Tick += RouteFinderTimer_Tick;
            routeFinderTimer.Start();
            taxiRoutSearcher = new TaxiRouteSearcher();
            mapFactory = new MapFactory();
        }

        /// <summary>
        /// Adds every liveAI aircraft to the offline aircraft that are currently LANDING or
        /// ENROUTE; static aircraft and offline aircraft in any other state are left out. Example:
        /// 12 live aircraft and 5 offline ones, of which 2 are enroute, give 14.
        /// </summary>
        public int ActiveAircraft
        {
            get
            {
                int activeCount = 0;
                foreach (AiAircraft curr in offlineTraffic)
                    if (curr.trafficState == TRAFFICSTATE.LANDING ||
                        curr.trafficState == TRAFFICSTATE.ENROUTE)
                        activeCount++;
                return liveAI.Count + activeCount;
            }
        }

        /// <summary>
        /// Only builds the aircraft object at startLocation; nothing is added to a list or created
        /// in the sim here. airline must not be null, because its ICAO code is copied into
        /// atcAirline.
        /// </summary>
        public AiAircraft GetNewAiAircraft(int mode,
            GeoLocation startLocation,
            string callsign,
            string icao24,
            string type,
            AirlineCode airline,
            string flightnumber,
            string tailnumber)
        {
            // Creation is blocked once the liveAI count reaches or passes max_AI.
            if (liveAI.Count >= max_AI) return null;
            AiAircraft newAc = new AiAircraft(
                callsign,
                icao24,
                AI_REC_WP,
                null,
                startLocation
                );
            newAc.airline = airline;
            newAc.atcAirline = airline.ICAO;
            newAc.flightnumber = flightnumber;
            newAc.displayedType = type;
            newAc.tailnumber = tailnumber;
            // Starts at zero. SendWaypointsToPlane and SendWaypointListToPlane also reset it
            // whenever they run.
            newAc.obsoleteCount = 0;
            return newAc;
        }

        /// <summary>
        /// Picks the creation path. Parked aircraft are created at once as simulated objects, LIVE
        /// mode always goes to dispatchLive, and SIMAI mode or the OpenSky source always get a
        /// flight plan. In any other mode, an aircraft above 10000 ft with ground speed over 100 is
        /// created live and everything else gets a flight plan. Only the flight-plan path can
        /// return false.
        /// </summary>
        public bool dispatchAiAircraft(AiAircraft newAc)
        {
            if (Definitions.logCreates) profile.logIt("this.aiHandler.dispatchAiAircraft");
            if (newAc.trafficState == TRAFFICSTATE.PARKED)
            {
                // Parked aircraft
                newAc.startLocation = new SIMCONNECT_DATA_INITPOSITION();
                newAc.startLocation.Latitude = newAc.startLoc.Latitude;
                newAc.startLocation.Longitude = newAc.startLoc.Longitude;
                newAc.startLocation.Heading = newAc.startLoc.Heading;
                // OnGround = 1 makes SimConnect place the object on the ground rather than at this
                // altitude. The same 20000 and OnGround pair is used in dispatchLive and
                // HandleCreateError.
                newAc.startLocation.Altitude = 20000;
                newAc.startLocation.OnGround = 1;
                // Enqueued before the create request, so the aircraft is already in the FIFO when
                // the reply or error for that request is handled.
                Instance.createSimObjectFIFO.Enqueue(newAc);

                // No id is bound here; the handler that receives the created object's id dequeues
                // this aircraft later.
                simconnect.AICreateSimulatedObject(newAc.title, newAc.startLocation, DATA_REQUESTS.CREATE_PARKED_AIRCRAFT);
                return true;
            }

            if (profile.mode == OPERATION_MODE.LIVE)
            {
                // Live traffic
                return dispatchLive(newAc);
            }
            else
            {
                // Sim AI or Hybrid traffic
                if (profile.mode == OPERATION_MODE.SIMAI || profile.Datasource == DATASOURCE.OPENSKY)
                {
                    return dispatchWithFlightPlan(newAc);
                }
                else
                {
                    // Both conditions must hold. Example: 12000 ft at ground speed 250 is created
                    // live, while 12000 ft at 90, or 8000 ft at any speed, gets a flight plan.
                    if (newAc.startLoc.Altitude > 10000 && newAc.startLoc.GroundSpeed > 100)
                    {
                        return dispatchLive(newAc);
                    }
                    else
                        return dispatchWithFlightPlan(newAc);
                }
            }
        }

        /// <summary>
        /// Spawns the aircraft as a non-ATC object at its reported state and queues it for
        /// createWaypointsForAi, which binds the id and sends the real world route. A zero heading
        /// or altitude is filled in first. When a real world route exists and there is no taxi
        /// route, the route's first point gives the spawn position instead. Always returns true.
        /// </summary>
        private bool dispatchLive(AiAircraft newAc)
        {
            newAc.mode = OPERATION_MODE.LIVE;
            // Check for Heading
            if (newAc.startLoc.Heading == 0)
            {
                newAc.startLoc.Heading = GeoCalc.degreeBearing(
                    newAc.startLoc,
                    newAc.NextWaypoint);
            }

            // Check: altitude must be non-zero...
            if (newAc.startLoc.Altitude == 0)
            {
                newAc.startLoc.Altitude = 20000;
                newAc.startLoc.OnGround = 1;
            }

            // Route data replaces the reported position only when there is no taxi route; an
            // aircraft with a taxi route keeps its own startLoc position.
            if (newAc.realWorldRoute != null && newAc.realWorldRoute.Count > 0 &&
                (newAc.taxiRoute == null || newAc.taxiRoute.Count == 0))
            {
                // The route point's altitude is rounded to whole feet; pitch, bank and heading
                // still come from startLoc below.
                newAc.startLocation.Altitude = System.Math.Round(newAc.realWorldRoute[0].Altitude, 0);
                newAc.startLocation.Latitude = newAc.realWorldRoute[0].Latitude;
                newAc.startLocation.Longitude = newAc.realWorldRoute[0].Longitude;
            }
            else
            {
                newAc.startLocation.Altitude = newAc.startLoc.Altitude;
                newAc.startLocation.Latitude = newAc.startLoc.Latitude;
                newAc.startLocation.Longitude = newAc.startLoc.Longitude;
            }
            newAc.startLocation.Pitch = newAc.startLoc.Pitch;
            newAc.startLocation.Bank = newAc.startLoc.Bank;
            newAc.startLocation.Heading = newAc.startLoc.Heading;
            // Convert.ToUInt32 rounds to the nearest whole number with ties to even, so 151.5
            // becomes 152 and 152.5 also becomes 152.
            newAc.startLocation.OnGround = Convert.ToUInt32(newAc.startLoc.OnGround);
            newAc.startLocation.Airspeed = Convert.ToUInt32(newAc.startLoc.AirSpeed);
            // The callsign for the create call is capped at 10 characters, so a 12-character
            // callsign keeps its first 10. A null callsign becomes N/A.
            if (newAc.callsign == null) newAc.callsign = "N/A";
            if (newAc.callsign.Length > 10) newAc.callsign = newAc.callsign.Substring(0, 10);

            if (Definitions.logCreates)
                profile.logIt(
                    "live 1 <" + newAc.title + "> <" + newAc.callsign + ">" +
                    newAc.startLocation.Latitude + " " +
                    newAc.startLocation.Longitude + " " +
                    newAc.startLocation.Altitude + " " +
                    newAc.startLocation.Airspeed + " " +
                    newAc.startLocation.Heading
                    );
            // The create log gets these values whether or not logCreates is on.
            MainDialog.Instance.AddToCreateLog(
                "live <" + newAc.title + "> <" + newAc.callsign + "> <" +
                    newAc.startLocation.Latitude + " " +
                    newAc.startLocation.Longitude + " " +
                    newAc.startLocation.Altitude + " " +
                    newAc.startLocation.Airspeed + " " +
                    newAc.startLocation.Heading + ">"
                );

            // The aircraft is queued right after the create request; createWaypointsForAi later
            // dequeues it and binds the object id the sim returns.
            simconnect.AICreateNonATCAircraft(newAc.title, newAc.callsign, newAc.startLocation, DATA_REQUESTS.CREATE_LIVE_AIRCRAFT);

            MainDialog.Instance.createSimObjectFIFO.Enqueue(newAc);
            if (Definitions.logCreates) profile.logIt("Live enqueue: " + newAc.callsign);

            return true;
        }

        /// <summary>
        /// Resolves departure and destination airports, then either creates the aircraft parked at
        /// a destination less than 20 nm away or builds an AiFlightPlan and queues it with
        /// MainDialog.EnqueueRouteRequest. The sim aircraft itself is created later, by
        /// RouteFinderTimer_Tick. Airports come from the database by ICAO code; when one is missing
        /// and AllowArtificialAi is set, it is searched near points projected behind or ahead of
        /// the aircraft. Returns true only when a route request was queued.
        /// </summary>
        private bool dispatchWithFlightPlan(AiAircraft newAc)
        {
            try
            {
                newAc.mode = OPERATION_MODE.SIMAI;
                string from = newAc.fromICAO;
                string to = newAc.toICAO;
                // The codes as received are kept before any swap or search replaces fromICAO and
                // toICAO, and are logged by UpdateFlightPlan and the route timer.
                newAc.originalFrom = from;
                newAc.originalTo = to;
                if (Definitions.logCreates)
                    profile.logIt(
                        DateTime.Now.ToString("HH:mm:ss") + " Dispatch: " + newAc.callsign + " " +
                        from + " - " + to);

                // Reciprocal of the aircraft heading, used to search for a departure behind the
                // aircraft. Example: heading 90 gives -90, wrapped to 270; heading 200 gives 20.
                double reciprocalHeading = newAc.heading - 180;
                if (reciprocalHeading < 0) reciprocalHeading += 360;
                // Where shall the plane go next? Set new routing...

                double bonusDist = 0;
                AirportInformation fromAp = profile.rwDB.GetAirport(from);

                // Check correct departure
                if (profile.Datasource == DATASOURCE.REALTRAFFIC)
                {
                    if (fromAp != null && 
                        ((newAc.startLoc.VerticalSpeed == 0 &&
                        System.Math.Abs(newAc.startLoc.Altitude - fromAp.altitude) < 500) ||
                        newAc.startLoc.VerticalSpeed >= 1000))
                    {
                        // distanceFeet divided by NmInFeet gives nautical miles, the unit compared
                        // with 100.
                        double dist_to_start = GeoCalc.distanceFeet(newAc.startLoc, new GeoLocation(fromAp.latitude, fromAp.longitude)) / Definitions.NmInFeet;
                        if (dist_to_start > 100)
                        {
                            // Switch departure and destination
                            from = newAc.toICAO;
                            fromAp = profile.rwDB.GetAirport(from);
                            to = newAc.fromICAO;
                        }
                    }
                    // A code of four or more characters that the database does not know marks the
                    // aircraft to override airports; shorter or null codes do not.
                    if (fromAp == null && from != null && from.Length >= 4) newAc.overrideAirports = true;
                }

                // A zero range is replaced with 2000 and a 6000 ft runway length, so the
                // range-based searches below never use a zero radius.
                if (newAc.range == 0)
                {
                    newAc.range = 2000;
                    newAc.runwayLength = 6000;
                }
                // Find an aiport around aircraft location
                if (fromAp == null && profile.AllowArtificialAi && newAc.range > 0)
                {
                    // Find a model based aifp around start location
                    // assuming the plane will fly outbound only
                    if (newAc.verticalSpeed > 1000)
                    {
                        // climbing departure
                        double climb = (newAc.altitude / 30000) * 100;
                        GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(newAc.startLoc, reciprocalHeading, climb);
                        fromAp = profile.rwDB.GetClosestHub(searchLoc, 2000, newAc.runwayLength);
                    }
                    else
                    {
                        if (newAc.verticalSpeed < -1000)
                        {
                            // Descend from outside range
                            double climb = rnd.Next(
                            Convert.ToInt32(newAc.range * 0.25),
                            Convert.ToInt32(newAc.range * 0.75));
                            GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(newAc.startLoc, reciprocalHeading, climb);
                            fromAp = profile.rwDB.GetClosestHub(searchLoc, 2000, newAc.runwayLength);

                        }
                        else
                        {
                            // Level flight splits a random distance in two: tripdistance, from 50
                            // up to climb, goes behind, and the rest becomes bonusDist ahead.
                            // Example: climb 800 and tripdistance 300 leave bonusDist 500 for the
                            // destination search.
                            int climb = rnd.Next(
                                Convert.ToInt32(newAc.range * 0.25),
                                Convert.ToInt32(newAc.range * 0.75));
                            double tripdistance = rnd.Next(50, climb);
                            bonusDist = climb - tripdistance;
                            GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(newAc.startLoc, reciprocalHeading, tripdistance);
                            fromAp = profile.rwDB.GetClosestHub(searchLoc, 2000, newAc.runwayLength);
                        }
                    }
                    if (fromAp == null)
                        fromAp = profile.rwDB.GetHubInBox(newAc.startLoc, newAc.range, newAc.range * 0.5, newAc.runwayLength, false);
                }
                if (fromAp != null)
                {
                    newAc.fromICAO = fromAp.icao;
                    newAc.fromDescription = profile.GetAirportDescriptionForIcao(newAc.fromICAO);
                    AirportInformation toAp = profile.rwDB.GetAirport(to);
                    if (profile.Datasource == DATASOURCE.REALTRAFFIC && toAp == null && to != null && to.Length >= 4) newAc.overrideAirports = true;
                    // The destination search mirrors the departure one but projects ahead along
                    // the heading. Climbing uses a random 25 to 75 percent of range, and
                    // descending uses the altitude-scaled distance with a search radius of 200
                    // instead of 2000. Level flight uses bonusDist, which is 0, so the search
                    // centres on the aircraft itself, when the departure came from the database.
                    if (toAp == null && profile.AllowArtificialAi)
                    {
                        if (newAc.verticalSpeed > 1000)
                        {
                            // Climb outbound
                            bonusDist = rnd.Next(
                           Convert.ToInt32(newAc.range * 0.25),
                           Convert.ToInt32(newAc.range * 0.75));
                            GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(newAc.startLoc, newAc.heading, bonusDist);
                            toAp = profile.rwDB.GetClosestHub(searchLoc, 2000, newAc.runwayLength);
                        }
                        else
                        {
                            if (newAc.verticalSpeed < -1000)
                            {
                                double descent = (newAc.altitude / 30000) * 100;
                                GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(newAc.startLoc, newAc.heading, descent);
                                toAp = profile.rwDB.GetClosestHub(searchLoc, 200, newAc.runwayLength);
                            }
                            else
                            {
                                GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(newAc.startLoc, newAc.heading, bonusDist);
                                toAp = profile.rwDB.GetClosestHub(searchLoc, 2000, newAc.runwayLength);
                            }
                        }

                        if (toAp == null)
                            toAp = profile.rwDB.GetHubInBox(newAc.startLoc, newAc.range, newAc.range * 0.5, newAc.runwayLength, false);
                    }
                    if (toAp != null)
                    {
                        newAc.toICAO = toAp.icao;
                        newAc.toDescription = profile.GetAirportDescriptionForIcao(newAc.toICAO);
                        // Logs only when the departure equals the one ICAO code written here.
                        if (Definitions.logCreates && fromAp.icao.Equals("ZGGG"))
                        {
                            profile.logIt(
                                "plan <" + newAc.title + "> <" + newAc.callsign + ">" );
                        }

                        // Set again after the swap and searches, so both codes match the airports
                        // used for the plan.
                        newAc.fromICAO = fromAp.icao;
                        newAc.toICAO = toAp.icao;
                        double arrivalDist = GeoCalc.distanceFeet(newAc.startLoc, toAp.MyLocation);

                        // Aircraft close to its destination is created parked there
                        if (arrivalDist < 20 * Definitions.NmInFeet && !profile.AutoAdjustRange)
                        {
                            double userDist = GeoCalc.distanceFeet(toAp.MyLocation,MainDialog.Instance.userPosition) / Definitions.NmInFeet;
                            if (MainDialog.Instance.IsAirportInCache(toAp.icao) || userDist < 30)
                            {
                                newAc.trafficState = TRAFFICSTATE.PARKED;
                                newAc.parkTimestamp = DateTime.Now;
                                newAc.landOnIcao = toAp.icao;
                                // A parked ATC aircraft is created at the destination's parking,
                                // and the FIFO enqueue follows so that the returned id can be
                                // bound.
                                simconnect.AICreateParkedATCAircraft(
                                    newAc.title, newAc.callsign, toAp.icao, DATA_REQUESTS.CREATE_SIMAI_AIRCRAFT);
                                if (Definitions.logCreates)
                                    profile.logIt("CreatePlaneParked: " +
                                    newAc.icao24 + " " + newAc.callsign + " " +
                                    newAc.fromICAO.Substring(0, 4) + " " + newAc.toICAO.Substring(0, 4));
                                MainDialog.Instance.createSimObjectFIFO.Enqueue(newAc);
                                if (Definitions.logCreates) profile.logIt("SimAiParked enqueue: " + newAc.callsign);
                            }
                            else
                            {
                                // The aircraft is handed to MainDialog.IgnoreAircraft, and nothing
                                // is created.
                                MainDialog.Instance.IgnoreAircraft(newAc.icao24);
                                if (Definitions.logCreates)
                                    profile.logIt("CreatePlaneParkedIgnore: " +
                                    newAc.icao24 + " " + newAc.callsign + " " +
                                    newAc.fromICAO.Substring(0, 4) + " " + newAc.toICAO.Substring(0, 4));
                            }
                            return false;
                        }

                        // Get crusing altitude in thousands
                        int cruise = Convert.ToInt32(newAc.startLoc.Altitude);
                        if (newAc.startLoc.AirSpeed < 30 || newAc.startLoc.Altitude < 5000)
                        {
                            Random rnDoM = new Random();
                            cruise = 20000 + rnDoM.Next(20000);
                        }
                        // Distances in feet from the aircraft to both airports; they also decide
                        // which extra waypoints are added below.
                        double fromDist = GeoCalc.distanceFeet(newAc.startLoc, fromAp.MyLocation);
                        double toDist = GeoCalc.distanceFeet(newAc.startLoc, toAp.MyLocation);
                        // Total distance via the current position
                        double doubleDist = (fromDist + toDist) / Definitions.NmInFeet;
                        // Up to 280 nm the cruise level is a thousand feet per 7 nm. Example: 210
                        // nm gives 30, so 30000 ft; 100 nm gives 14.29, which rounds to 14, so
                        // 14000 ft.
                        if (doubleDist <= 280)
                        {
                            // AI plane will fly less than seven hours
                            // assuming 400kts airspeed, cruising altitude will give 7000ft per hour
                            cruise = (Convert.ToInt32(doubleDist / 7) * 1000);
                        }
                        else
                        {
                            // If the plane will fly more than 7 hours, choose a higher
                            // cruise in order to reduce time needed to climb / descend
                            // take into account aircraft range for better results
                            Random rnDoM = new Random();
                            // Beyond 280 nm a random level is used. Under 500 nm it is 20000 to
                            // 29999 ft for a range below 1000 and 30000 to 34999 ft otherwise;
                            // from 500 nm on it is 30000 to 39999 ft.
                            if (doubleDist < 500)
                            {
                                // Small airliners
                                if (newAc.range < 1000)
                                {
                                    cruise = 20000 + rnDoM.Next(10000);
                                }
                                else
                                    // medium airliners
                                    cruise = 30000 + rnDoM.Next(5000);
                            }
                            else
                                // Heavy airliners
                                cruise = 30000 + rnDoM.Next(10000);
                        }
                        // Round cruise altitude to thousands
                        cruise = Convert.ToInt32(Convert.ToDouble(cruise) / 1000) * 1000;
                        // Create flight plan
                        newAc.aifp = new AiFlightPlan(fromAp.icao,
                                        fromAp.latitude,
                                        fromAp.longitude,
                                        toAp.icao,
                                        toAp.latitude,
                                        toAp.longitude,
                                        cruise);

                        // Add at most two waypoints for the first and second hop
                        if (profile.mode == OPERATION_MODE.SIMAI)
                        {
                            if (profile.RouteType == ROUTING_TYPE.STRAIGHT || Definitions.Instance.Datasource == DATASOURCE.OPENSKY)
                            {
                                // Destroy the tragetcities flight plan and build your own
                                newAc.aifp.waypoints.Clear();
                                if (fromDist < 35 * Definitions.NmInFeet)
                                {
                                    // Add a waypoint after departure
                                    double bearing = GeoCalc.degreeBearing(fromAp.MyLocation, newAc.startLoc);
                                    GeoLocation wp = GeoCalc.FindPointAtDistanceFrom(fromAp.MyLocation, bearing, 40);
                                    newAc.aifp.waypoints.Add(wp);
                                }
                                // Add a sim waypoint
                                newAc.aifp.waypoints.Add(newAc.startLoc);
                                if (toDist > 80 * Definitions.NmInFeet)
                                {
                                    // Add a waypoint before arrival
                                    double bearing = GeoCalc.degreeBearing(toAp.MyLocation, newAc.startLoc);
                                    GeoLocation wp = GeoCalc.FindPointAtDistanceFrom(toAp.MyLocation, bearing, 60);
                                    newAc.aifp.waypoints.Add(wp);
                                }
                            }
                        }

                        // Hybrid mode flies at the current altitude with the current position as
                        // the only waypoint. fpPos 1 is non-negative, so RouteFinderTimer_Tick
                        // keeps it unless the aircraft is within 15 nm of the departure.
                        if (profile.mode == OPERATION_MODE.HYBRID)
                        {
                            newAc.aifp.cruiseAlt = Convert.ToInt32(newAc.startLoc.Altitude);
                            // And destroy the tragetcities flight plan and build your own
                            newAc.aifp.waypoints.Clear();
                            newAc.aifp.waypoints.Add(newAc.startLoc);
                            newAc.aifp.fpPos = 1;
                        }
                        // RouteFinderTimer_Tick picks this aircraft up from MainDialog's route
                        // result queue and creates the sim aircraft there.
                        MainDialog.Instance.EnqueueRouteRequest(newAc);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with its stack trace, and the method returns false.
                profile.logIt("dispatchWithFlightPlan: Exception " + ex.Message + " " + ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Plans a departure for an offline aircraft that already has a sim object id; nothing is
        /// created here. Helicopters fly to a virtual helipad, a database helipad or a hub gate
        /// along a generated waypoint chain. Fixed-wing military aircraft get a random military
        /// hub. GA aircraft get a nearby GA airfield and, if departureSloped is set, a runway
        /// chosen by wind and a taxi route, sent as a waypoint list instead of an IFR plan. windDir
        /// is used only for that runway choice.
        /// </summary>
        public void DispatchOfflineTrafficOutbound(AiAircraft aiac, double windDir)
        {
            // Find an aiport around center location
            AirportInformation fromAp = null;

            // A virtual helipad departure has no database entry, so an airport record is built
            // from the helipad node and the aircraft's start location is moved onto it.
            if (aiac.isHelicopter && aiac.departureGate != null && aiac.departureGate.isVirtualHelipad)
            {
                fromAp = new AirportInformation();
                fromAp.icao = aiac.departureGate.StrId;
                fromAp.latitude = aiac.departureGate.Point.Latitude;
                fromAp.longitude = aiac.departureGate.Point.Longitude;
                fromAp.altitude = aiac.departureGate.Point.Altitude;
                fromAp.rwlength = 3000;
                fromAp.numpark = 1;
                fromAp.civillian = !aiac.departureGate.isMilitary;
                fromAp.military = aiac.departureGate.isMilitary;
                aiac.startLoc = fromAp.MyLocation.clone();
            } else
                fromAp = profile.rwDB.GetAirport(aiac.fromICAO);
            // Without a departure airport nothing happens, and no data request is started either.
            if (fromAp != null)
            {
                aiac.fromICAO = fromAp.icao;
                aiac.fromDescription = profile.GetAirportDescriptionForIcao(aiac.fromICAO);
                // Helicopter departures need departureGate to be set, since its point and heading
                // place the first waypoint.
                if (aiac.isHelicopter)
                {
                    double helipadAlt = 0; Node helipad = null;
                    // One of the nearby virtual helipads is picked at random. A military
                    // helicopter drops the pick again when it is civilian, so it can only land on
                    // military pads.
                    List<Node> helipads = profile.GetVirtualHelipadsInRange(aiac.startLoc, 10, 250, fromAp.icao);
                    if (helipads.Count > 0)
                    {
                        helipad = helipads[rnd.Next(helipads.Count)];
                        if (aiac.isMilitary && !helipad.isMilitary) helipad = null;
                    }
                    Node vhelipad = null;
                    // Find a helipad around center location
                    GateInformation gnToAp = profile.rwDB.GetRandomHelipadInBox(aiac.startLoc, 150, 100, aiac.isMilitary);
                    if (gnToAp == null && aiac.isMilitary) gnToAp = profile.rwDB.GetRandomHelipadInBox(aiac.startLoc, 150, 100, false);
                    AirportInformation toAp = null;
                    // A database helipad fixes the destination airport; otherwise a random hub is
                    // chosen and one of its gates becomes the target.
                    if (gnToAp != null) {
                        toAp = profile.rwDB.GetAirport(gnToAp.icao);
                    } else
                    {
                        // Find an aiport around center location
                        toAp = profile.rwDB.GetRandomHubInBox(aiac.startLoc, 150, 100, 10, aiac.isMilitary);
                        if (toAp != null)
                        {
                            List<GateInformation> possibleTargets = profile.rwDB.GetGatesForAirport(toAp.icao);
                            // Each PARK gate is taken with a 10 percent chance, in list order; if
                            // none is taken, a random gate of any kind is used. Example: with 5
                            // PARK gates, the chance that one of them is taken is about 41
                            // percent.
                            foreach (GateInformation ttgn in possibleTargets)
                            {
                                if (ttgn.description.Contains("PARK") && rnd.Next(100) < 10)
                                { gnToAp = ttgn; break; }
                            }
                            if (gnToAp == null && possibleTargets.Count > 0)
                                gnToAp = possibleTargets[rnd.Next(possibleTargets.Count)];
                        }
                    }
                    // Chose a vhelipad if one is in range
                    if (helipad != null && rnd.Next(10) < 6)
                    {
                        vhelipad = helipad;
                        helipadAlt = helipad.Point.Altitude;
                        toAp = new AirportInformation();
                        toAp.icao = helipad.StrId;
                        toAp.latitude = helipad.Point.Latitude;
                        toAp.longitude = helipad.Point.Longitude;
                        toAp.altitude = helipad.Point.Altitude;
                        toAp.rwlength = 3000;
                        toAp.numpark = 1;
                        toAp.civillian = !helipad.isMilitary;
                        toAp.military = helipad.isMilitary;
                    }
                    
                    if (toAp != null)
                    {
                        // Helicopter flights are labelled with the military or the private airline
                        // code, never with a database airline.
                        if (aiac.isMilitary)
                        {
                            aiac.airline = Definitions.milCode;
                        }
                        else
                        {
                            aiac.airline = Definitions.privCode;
                        }
                        aiac.toICAO = toAp.icao;
                        aiac.toDescription = profile.GetAirportDescriptionForIcao(aiac.toICAO);

                        // Cruise is 100 ft per nm of direct distance, capped at 11000 ft. Example:
                        // 25 nm gives 2500 ft, and 150 nm gives 11000 ft.
                        double startHeading = GeoCalc.degreeBearing(fromAp.MyLocation, toAp.MyLocation);
                        double dist = GeoCalc.distanceFeet(fromAp.MyLocation, toAp.MyLocation) / Definitions.NmInFeet;
                        int cruise = System.Math.Abs(Convert.ToInt32(dist * 100));
                        // limit cruising alt to 11000 feet
                        if (cruise > 11000) cruise = 11000;
                        aiac.aifp = new AiFlightPlan(fromAp.icao,
                                        fromAp.latitude,
                                        fromAp.longitude,
                                        toAp.icao,
                                        toAp.latitude,
                                        toAp.longitude,
                                        cruise
                                        );
                        // The first point lies 50 ft ahead of the departure gate along its
                        // heading; 50 / NmInFeet turns feet into the nautical miles that
                        // FindPointAtDistanceFrom takes.
                        GeoLocation wp1 = GeoCalc.FindPointAtDistanceFrom(aiac.departureGate.Point,
                            aiac.departureGate.Point.Heading, 50 / Definitions.NmInFeet);
                        // Objects flagged melbetraFDE get a lower first point (70 ft) at zero
                        // speed. Others hover-taxi at 200 ft and 25 kts.
                        if (!aiac.melbetraFDE)
                        {
                            wp1.Altitude = 200;
                            wp1.AirSpeed = 25;
                        }
                        else
                        {
                            wp1.Altitude = 70;
                            wp1.AirSpeed = 0;
                        }
                        aiac.aifp.waypoints.Add(wp1.clone());

                        // The next point lies 10 nm out toward the destination at cruise altitude
                        // and 90 kts; it is only added inside the loop.
                        wp1 =GeoCalc.FindPointAtDistanceFrom(fromAp.MyLocation,
                            startHeading, 10);
                        wp1.Altitude = aiac.aifp.cruiseAlt;
                        wp1.AirSpeed = 90;

                        // The loop first tests the direct trip distance, then the remaining
                        // distance from each new point, stepping 5 nm and re-aiming at the
                        // destination each time. Example for a 60 nm trip: points at 10, 15, 20,
                        // 25, 30 and 35 nm are added, and the 40 nm point, 20 nm from the
                        // destination, ends the loop without being added. A trip of 20 nm or less
                        // adds no points.
                        while (dist > 20)
                        {
                            aiac.aifp.waypoints.Add(wp1.clone());
                            wp1 = GeoCalc.FindPointAtDistanceFrom(wp1,
                                                startHeading, 5.0);
                            wp1.Altitude = aiac.aifp.cruiseAlt;
                            wp1.AirSpeed = 90;
                            startHeading = GeoCalc.degreeBearing(wp1, toAp.MyLocation);
                            dist = GeoCalc.distanceFeet(wp1, toAp.MyLocation) / Definitions.NmInFeet;
                        }

                        // With a virtual helipad an approach is built. An entry point sits at
                        // cruiseAlt / 300 nm from the pad toward the last point, so 3000 ft gives
                        // 10 nm. Then come points on the pad's reciprocal heading at 2, 1.5, 1,
                        // 0.75, 0.5, 0.25 and 0.05 nm, descending from 1000 to 150 ft above the
                        // pad and slowing from 60 to 20 kts.
                        if (vhelipad != null)
                        {
                            aiac.arrivalGate = vhelipad;
                            aiac.helipadLoc = new GeoLocation(vhelipad.Point.Latitude, vhelipad.Point.Longitude);
                            aiac.helipadLoc.Heading = vhelipad.Point.Heading;

                            double dist1 = aiac.aifp.cruiseAlt / 300;
                            double brg = GeoCalc.degreeBearing(aiac.helipadLoc, wp1);
                            GeoLocation wp2 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, dist1);
                            wp2.Altitude = aiac.aifp.cruiseAlt;
                            wp2.AirSpeed = 90;

                            aiac.aifp.waypoints.Add(wp2);
                            // Reciprocal of the pad heading, so 270 becomes 90. A heading of 180
                            // gives 360, which is the same direction as 0.
                            brg = aiac.helipadLoc.Heading + 180;
                            if (brg > 360) brg -= 360;
                            wp1 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 2);
                            wp1.AirSpeed = 60;
                            wp1.Altitude = 1000 + helipadAlt;
                            aiac.aifp.waypoints.Add(wp1);
                            wp1 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 1.5);
                            wp1.AirSpeed = 30;
                            wp1.Altitude = 800 + helipadAlt;
                            aiac.aifp.waypoints.Add(wp1);
                            GeoLocation wp3 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 1);
                            wp3.AirSpeed = 30;
                            wp3.Altitude = 500 + helipadAlt;
                            aiac.aifp.waypoints.Add(wp3);
                            wp1 = wp3;

                            wp3 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 0.75);
                            wp3.AirSpeed = 30;
                            wp3.Altitude = 350 + helipadAlt;
                            aiac.aifp.waypoints.Add(wp3);
                            wp1 = wp3;

                            wp3 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 0.5);
                            wp3.AirSpeed = 30;
                            wp3.Altitude = 250 + helipadAlt;
                            aiac.aifp.waypoints.Add(wp3);
                            wp1 = wp3;

                            wp3 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 0.25);
                            wp3.AirSpeed = 25;
                            wp3.Altitude = 200 + helipadAlt;
                            aiac.aifp.waypoints.Add(wp3);
                            wp1 = wp3;

                            wp3 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 0.05);
                            wp3.AirSpeed = 20;
                            wp3.Altitude = 150 + helipadAlt;
                            aiac.aifp.waypoints.Add(wp3);
                            if (!aiac.melbetraFDE)
                            {
                                aiac.helipadLoc.AirSpeed = 15;
                                aiac.helipadLoc.Altitude = 100 + helipadAlt;
                            }
                            else
                            {
                                // melbetraFDE objects get an extra point 100 ft out at 5 kts and
                                // then end at altitude 0 and speed 0. The others end hovering 100
                                // ft above the pad at 15 kts.
                                wp3 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 100 / Definitions.NmInFeet);
                                wp3.AirSpeed = 5;
                                wp3.Altitude = 100 + helipadAlt;
                                aiac.aifp.waypoints.Add(wp3);
                                aiac.helipadLoc.AirSpeed = 0;
                                aiac.helipadLoc.Altitude = 0;
                            }

                            // The pad itself is the final point. It is cloned, so later changes to
                            // helipadLoc do not alter the plan.
                            aiac.aifp.waypoints.Add(aiac.helipadLoc.clone());

                        }   else
                        {
                            // destination is a parking gate
                            if (gnToAp != null)
                            {
                                aiac.helipadLoc = new GeoLocation(gnToAp.latitude, gnToAp.longitude);
                                aiac.helipadLoc.Heading = gnToAp.heading;
                            }
                        }

                        if (!aiac.melbetraFDE)
                        {

                            // Takes a request offset from the offline range. If none is free (-1),
                            // the base, offset and definition keep their earlier values.
                            int dataRequestOffset = GetFreeOfflineDataRequestOffset();
                            if (dataRequestOffset != -1)
                            {
                                aiac.baseDataRequest = MainDialog.DATA_REQUESTS.OFFLINE_AI_DATA_BASE;
                                aiac.dataRequestOffset = dataRequestOffset;
                                aiac.boundDefinition = MainDialog.DEFINITIONS.AI_DATASTRUCT;
                            }

                            // HandleCreateError sets replaceObject after a failed helicopter
                            // creation. Such an aircraft waits in HOVER_TO_DEPART_PREPARED and is
                            // polled every visual frame instead of getting an IFR plan.
                            if (aiac.replaceObject)
                            {
                                aiac.trafficState = TRAFFICSTATE.HOVER_TO_DEPART_PREPARED;
                                simconnect.RequestDataOnSimObject(
                                    aiac.boundDataRequest(),
                                    MainDialog.DEFINITIONS.AI_DATASTRUCT,
                                    aiac.objectId,
                                    SIMCONNECT_PERIOD.VISUAL_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                            }
                            else
                            {
                                // Otherwise the plan is written to file and assigned to the
                                // object, and position data is polled once a second.
                                aiac.trafficState = TRAFFICSTATE.ENROUTE;

                                aiac.aifp.writeIFRPlanToFile();
                                simconnect.AISetAircraftFlightPlan(aiac.objectId, aiac.aifp.flightPlanFile, DATA_REQUESTS.SET_FLIGHTPLAN);

                                simconnect.RequestDataOnSimObject(
                                    aiac.boundDataRequest(),
                                    MainDialog.DEFINITIONS.AI_DATASTRUCT,
                                    aiac.objectId,
                                    SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                            }
                        } else
                        {
                            // The creation time is recorded for melbetraFDE objects. They get no
                            // plan file here and are polled every visual frame, but only when a
                            // helicopter-range offset is free.
                            aiac.CreateTimestamp = DateTime.Now;
                            // The melbetraFDE branch uses its own request id range, so its ids
                            // cannot collide with the offline range.
                            int dataRequestOffset = GetFreeFsxHeloDataRequestOffset();
                            if (dataRequestOffset != -1)
                            {
                                aiac.baseDataRequest = MainDialog.DATA_REQUESTS.FSX_HELO_DATA_BASE;
                                aiac.dataRequestOffset = dataRequestOffset;
                                aiac.boundDefinition = MainDialog.DEFINITIONS.AI_DATASTRUCT;

                                simconnect.RequestDataOnSimObject(
                                    aiac.boundDataRequest(),
                                    MainDialog.DEFINITIONS.AI_DATASTRUCT,
                                    aiac.objectId,
                                    SIMCONNECT_PERIOD.VISUAL_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                            }
                        }
                    }
                } else
                {
                    // Fixed-wing aircraft are split into military and GA, and both use the
                    // database departure.
                    if (aiac.isMilitary)
                    {
                        // Random.Next(300, 500) yields 300 to 499 for the first search argument.
                        int range = rnd.Next(300, 500);
                        AirportInformation t1 = profile.rwDB.GetRandomHubInBox(aiac.startLoc, range, 150, 100, true);
                        if (t1 != null)
                        {
                            aiac.trafficState = TRAFFICSTATE.ENROUTE;
                            aiac.airline = Definitions.milCode;
                            aiac.toICAO = t1.icao;
                            aiac.toDescription = profile.GetAirportDescriptionForIcao(aiac.toICAO);
                            // Military cruise is random, from 25000 to 39999 ft.
                            aiac.aifp = new AiFlightPlan(fromAp.icao,
                                            fromAp.latitude,
                                            fromAp.longitude,
                                            t1.icao,
                                            t1.latitude,
                                            t1.longitude,
                                            25000 + rnd.Next(15000)
                                            );
                            // Two waypoints are added: one 40 nm out from the departure toward the
                            // destination, and one 60 nm before the destination on the line toward
                            // the aircraft's start.
                            double startHeading = GeoCalc.degreeBearing(fromAp.MyLocation, t1.MyLocation);
                            GeoLocation wp1 = GeoCalc.FindPointAtDistanceFrom(fromAp.MyLocation,
                                                startHeading, 40);
                            aiac.aifp.waypoints.Add(wp1);
                            startHeading = GeoCalc.degreeBearing(t1.MyLocation, aiac.startLoc);
                            GeoLocation wp2 = GeoCalc.FindPointAtDistanceFrom(t1.MyLocation,
                                                startHeading, 60);
                            aiac.aifp.waypoints.Add(wp2);

                            // The IFR plan file is written before AISetAircraftFlightPlan is given
                            // its name.
                            aiac.aifp.writeIFRPlanToFile();
                            simconnect.AISetAircraftFlightPlan(aiac.objectId, aiac.aifp.flightPlanFile, DATA_REQUESTS.SET_FLIGHTPLAN);

                            // Position data is polled once a second using the offline range;
                            // without a free offset no data request is made.
                            int dataRequestOffset = GetFreeOfflineDataRequestOffset();
                            if (dataRequestOffset != -1)
                            {
                                aiac.baseDataRequest = MainDialog.DATA_REQUESTS.OFFLINE_AI_DATA_BASE;
                                aiac.dataRequestOffset = dataRequestOffset;
                                simconnect.RequestDataOnSimObject(
                                    aiac.boundDataRequest(),
                                    MainDialog.DEFINITIONS.AI_DATASTRUCT,
                                    aiac.objectId,
                                    SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                                aiac.boundDefinition = MainDialog.DEFINITIONS.AI_DATASTRUCT;
                            }
                        }

                    } else
                    {
                        // This is a GA plane
                        AirportInformation t1 = profile.rwDB.GetRandomGAAirfieldInBox(aiac.startLoc, 200, 150);
                        if (t1 != null)
                        {
                            aiac.trafficState = TRAFFICSTATE.ENROUTE;
                            aiac.airline = Definitions.privCode;
                            aiac.toICAO = t1.icao;
                            aiac.toDescription = profile.GetAirportDescriptionForIcao(aiac.toICAO);
                            aiac.aifp = new AiFlightPlan(fromAp.icao,
                                            fromAp.latitude,
                                            fromAp.longitude,
                                            t1.icao,
                                            t1.latitude,
                                            t1.longitude,
                                            5000 + rnd.Next(10000)
                                            );
                            double startHeading = GeoCalc.degreeBearing(fromAp.MyLocation, t1.MyLocation);
                            GeoLocation wp1 = GeoCalc.FindPointAtDistanceFrom(fromAp.MyLocation,
                                                startHeading, 15);
                            wp1.Altitude = aiac.aifp.cruiseAlt;
                            aiac.aifp.waypoints.Add(wp1);
                            startHeading = GeoCalc.degreeBearing(t1.MyLocation, aiac.startLoc);
                            GeoLocation wp2 = GeoCalc.FindPointAtDistanceFrom(t1.MyLocation,
                                                startHeading, 40);
                            wp2.Altitude = aiac.aifp.cruiseAlt;
                            aiac.aifp.waypoints.Add(wp2);

                            // A sloped departure is flown as a raw waypoint list instead. Each
                            // runway end is compared with the wind direction, and the one with the
                            // smallest absolute angle wins. Example: wind 250 with runway ends 240
                            // and 060 gives deltas of 10 and 170, so 240 is used.
                            if (aiac.departureSloped)
                            {
                                
                                //Assign runway based on wind direction
                                List<RunwayInformation> rwys = profile.rwDB.GetRunwayPoints(aiac.fromICAO);
                                RunwayInformation rw = null;
                                double delta = -1;
                                foreach (RunwayInformation rwp in rwys)
                                {
                                    double bearing = System.Math.Abs(GeoCalc.GetAngleBetween(windDir, rwp.heading));
                                    if (delta < 0 || bearing < delta)
                                    {
                                        delta = bearing;
                                        rw = rwp;
                                    }
                                }
                                if (rw != null)
                                {
                                    // Waypoints are inserted at the front, in reverse of flying
                                    // order. The finished order is: the taxi route, possibly an
                                    // early copy of the 150 ft point at 15 kts, the runway point
                                    // at 5 kts on the ground, a point 150 ft down the runway at 25
                                    // kts, a point 5 nm along the runway heading at 150 kts and
                                    // cruise altitude, then the two enroute waypoints.
                                    wp1 = GeoCalc.FindPointAtDistanceFrom(rw.MyLocation,
                                                rw.heading, 5);
                                    wp1.AirSpeed = 150;
                                    wp1.Altitude = aiac.aifp.cruiseAlt;
                                    aiac.aifp.waypoints.Insert(0, wp1);

                                    wp1 = rw.MyLocation.clone();
                                    startHeading = GeoCalc.degreeBearing(wp1, aiac.aifp.waypoints[0]);
                                    GeoLocation wp3 = GeoCalc.FindPointAtDistanceFrom(wp1,
                                                startHeading, 150 / Definitions.NmInFeet);
                                    wp3.AirSpeed = 25;
                                    wp3.Altitude = 0;
                                    aiac.aifp.waypoints.Insert(0, wp3);

                                    // at taxi, remove flighlevels from flightplan until departure... otherwise
                                    // aircraft does not sit on ground

                                    wp1.AirSpeed = 5;
                                    wp1.Altitude = 0;
                                    aiac.aifp.waypoints.Insert(0, wp1);
                                    double distHead = GeoCalc.distanceFeet(aiac.departureGate.Point, wp1);
                                    double dist3 = GeoCalc.distanceFeet(aiac.departureGate.Point, wp3);
                                    // When the 150 ft point is nearer the departure gate than the
                                    // runway point, a 15 kts copy of it is put first, so the
                                    // aircraft passes that spot before reaching the runway point.
                                    if (dist3 < distHead)
                                    {
                                        wp3 = wp3.clone();
                                        wp3.AirSpeed = 15;
                                        aiac.aifp.waypoints.Insert(0, wp3);
                                    }

                                    // Get the nearest taxiway route
                                    Map dMap = GetAirportMap(aiac.fromICAO,wp1);
                                    if (dMap != null)
                                    {
                                        dMap.Reset(false);
                                        // The route ends at the runway point closest to the
                                        // takeoff point, or at the closest node of any kind when
                                        // no runway point is found, and starts at the departure
                                        // gate node.
                                        dMap.EndNode = dMap.GetClosestRunwayPoint(wp1);
                                        if (dMap.EndNode == null)
                                        {
                                            dMap.EndNode = dMap.GetClosestNode(wp1);
                                        }
                                        if (dMap.EndNode != null)
                                        {
                                            dMap.StartNode = aiac.departureGate;
                                            List<GeoLocation> route =
                                            taxiRoutSearcher.GetShortestPath(dMap);
                                            // Each route point goes to the front in turn, so the
                                            // points end up in reverse of the order
                                            // GetShortestPath returns them.
                                            for (int i = 0; i < route.Count; i++)
                                            {
                                                // Taxi speed
                                                route[i].AirSpeed = 5;
                                                aiac.aifp.waypoints.Insert(0,route[i]);
                                            }
                                        }
                                    }

                                    // takeOffPoint is set to the index of the last waypoint in the
                                    // list, and takeOffHeading is stored in radians.
                                    aiac.takeOffPoint = aiac.aifp.waypoints.Count - 1;
                                    aiac.takeOffHeading = GeoCalc.DegreesToRadians(rw.heading);
                                }

                                // The list is sent with MSL altitudes, and its zero-altitude
                                // points carry the ON_GROUND flag. This also runs when no runway
                                // was found, sending just the two enroute points.
                                ChangeFlightplanIntoWpListMSL(aiac);
                            }
                            else
                            {
                                aiac.aifp.writeIFRPlanToFile();
                                simconnect.AISetAircraftFlightPlan(aiac.objectId, aiac.aifp.flightPlanFile, DATA_REQUESTS.SET_FLIGHTPLAN);
                            }

                            // GA aircraft are polled every sim frame, more often than military
                            // ones, which are polled once a second.
                            int dataRequestOffset = GetFreeOfflineDataRequestOffset();
                            if (dataRequestOffset != -1)
                            {
                                aiac.baseDataRequest = MainDialog.DATA_REQUESTS.OFFLINE_AI_DATA_BASE;
                                aiac.dataRequestOffset = dataRequestOffset;
                                simconnect.RequestDataOnSimObject(
                                    aiac.boundDataRequest(),
                                    MainDialog.DEFINITIONS.AI_DATASTRUCT,
                                    aiac.objectId,
                                    SIMCONNECT_PERIOD.SIM_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                                aiac.boundDefinition = MainDialog.DEFINITIONS.AI_DATASTRUCT;
                            }
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Sets up an arriving offline aircraft and issues its create request; the created object
        /// is bound later from the FIFO. The arrival airport is looked up from fromICAO, or built
        /// from a virtual arrival helipad, and stored as toICAO; an origin is then chosen and
        /// written to fromICAO. Helicopters get a full waypoint chain in aifp and are created as
        /// non-ATC objects. Military and GA aircraft get one waypoint and are created as enroute
        /// ATC aircraft from an IFR plan, or, for sloped GA arrivals, as airborne non-ATC objects.
        /// arrivalGate must be set on every path that creates an aircraft.
        /// </summary>
        public void DispatchOfflineTrafficInbound(AiAircraft aiac, double winddir)
        {
            double helipadAlt = 0;
            // The state is ENROUTE from the start, even when no airport or origin is found and
            // nothing is created.
            aiac.trafficState = TRAFFICSTATE.ENROUTE;

            AirportInformation toAp; 

            // Find an airrport around center location
            if (aiac.isHelicopter && aiac.arrivalGate != null  && aiac.arrivalGate.isVirtualHelipad)
            {
                toAp = new AirportInformation();
                toAp.icao = aiac.arrivalGate.StrId;
                toAp.latitude = aiac.arrivalGate.Point.Latitude;
                toAp.longitude = aiac.arrivalGate.Point.Longitude;
                toAp.altitude = aiac.arrivalGate.Point.Altitude;
                toAp.rwlength = 3000;
                toAp.numpark = 1;
                toAp.civillian = !aiac.arrivalGate.isMilitary;
                toAp.military = aiac.arrivalGate.isMilitary;
            }
            else
                toAp = profile.rwDB.GetAirport(aiac.fromICAO);
            if (toAp != null)
            {
                aiac.toICAO = toAp.icao;
                aiac.toDescription = profile.GetAirportDescriptionForIcao(aiac.toICAO);
                // targetLoc is a copy, so later changes to it do not touch the airport record.
                aiac.targetLoc = toAp.MyLocation.clone();

                if (aiac.isHelicopter)
                {
                    
                    Node helipad = null;
                    List<Node> helipads = profile.GetVirtualHelipadsInRange(aiac.startLoc,10,250,toAp.icao);
                    if (helipads.Count > 0)
                    {
                        helipad = helipads[rnd.Next(helipads.Count)];
                        if (aiac.isMilitary && !helipad.isMilitary) helipad = null;
                    }

                    // Find a helipad around center location
                    GateInformation gnFromAp = profile.rwDB.GetRandomHelipadInBox(aiac.startLoc, 150, 100, aiac.isMilitary);
                    if (gnFromAp == null && aiac.isMilitary) gnFromAp = profile.rwDB.GetRandomHelipadInBox(aiac.startLoc, 150, 100, false);
                    AirportInformation fromAp = null;
                    if (gnFromAp != null)
                    {
                        fromAp = profile.rwDB.GetAirport(gnFromAp.icao);
                    }
                    else
                    {
                        // Find an aiport around center location
                        fromAp = profile.rwDB.GetRandomHubInBox(aiac.startLoc, 150, 100, 10, aiac.isMilitary);
                    }
                    // Six times in ten a nearby virtual helipad replaces the origin. helipadAlt
                    // then holds that helipad's altitude, which is added to every approach
                    // altitude below.
                    if (helipad != null && rnd.Next(10) < 6)
                    {
                        gnFromAp = new GateInformation();
                        gnFromAp.icao = helipad.StrId;
                        gnFromAp.latitude = helipad.Point.Latitude;
                        gnFromAp.longitude = helipad.Point.Longitude;
                        gnFromAp.heading = helipad.Point.Heading;
                        helipadAlt = helipad.Point.Altitude;
                        fromAp = new AirportInformation();
                        fromAp.icao = helipad.StrId;
                        fromAp.latitude = helipad.Point.Latitude;
                        fromAp.longitude = helipad.Point.Longitude;
                        fromAp.altitude = helipad.Point.Altitude;
                        fromAp.rwlength = 3000;
                        fromAp.numpark = 1;
                        fromAp.civillian = !helipad.isMilitary;
                        fromAp.military = helipad.isMilitary;
                        
                    }


                    if (fromAp != null)
                    {
                        if (aiac.isMilitary)
                        {
                            aiac.airline = Definitions.milCode;
                        }
                        else
                        {
                            aiac.airline = Definitions.privCode;
                        }
                        aiac.fromICAO = fromAp.icao;
                        aiac.fromDescription = profile.GetAirportDescriptionForIcao(aiac.fromICAO);
                        // The approach is built around a clone of the arrival gate's point, so its
                        // airspeed and altitude can be changed for the final point.
                        aiac.helipadLoc = aiac.arrivalGate.Point.clone();

                        double dist = GeoCalc.distanceFeet(toAp.MyLocation, fromAp.MyLocation) / Definitions.NmInFeet;
                        // find position just off b
                        
                        double startHeading = GeoCalc.degreeBearing(toAp.MyLocation, fromAp.MyLocation);
                        // The start distance is capped at the radar range and then scaled by a
                        // random 25 to 99 percent. Example: 80 nm with a 60 nm radar range gives
                        // 60, and a factor of 0.5 gives 30 nm.
                        if (dist > profile.RadarRange) dist = profile.RadarRange;
                        dist = dist * (rnd.Next(25, 100) / 100.0);
                        // Cruise is 100 ft per nm of start distance, capped at 11000 ft. Example:
                        // 30 nm gives 3000 ft.
                        int cruise = System.Math.Abs(Convert.ToInt32(dist * 100));
                        // limit cruising alt to 11000 feet
                        if (cruise > 11000) cruise = 11000;
                        aiac.aifp = new AiFlightPlan(fromAp.icao,
                                        fromAp.latitude,
                                        fromAp.longitude,
                                        toAp.icao,
                                        toAp.latitude,
                                        toAp.longitude,
                                        cruise
                                        );
                        // The spawn point lies dist nm from the arrival gate toward the origin, at
                        // cruise altitude and 90 kts.
                        GeoLocation wp1 = GeoCalc.FindPointAtDistanceFrom(aiac.arrivalGate.Point,
                            startHeading, dist);
                        wp1.Altitude = aiac.aifp.cruiseAlt;
                        wp1.AirSpeed = 90;

                        aiac.aifp.waypoints.Add(wp1);
                        startHeading = GeoCalc.degreeBearing(wp1, toAp.MyLocation);
                        double dist2 = GeoCalc.distanceFeet(wp1, toAp.MyLocation) / Definitions.NmInFeet;
                        // find position just off b and create a cloud of wps
                        GeoLocation wpStart = wp1;
                        wp1 = GeoCalc.FindPointAtDistanceFrom(wp1,
                                                startHeading, 10.0);
                        wp1.Altitude = aiac.aifp.cruiseAlt;
                        wp1.AirSpeed = 90;
                        // As in the outbound chain, points are added 10 nm out and then every 5 nm
                        // toward the destination while more than 20 nm remain. The last computed
                        // point is only used as the reference for the approach entry. With a spawn
                        // point 20 nm out or less, no points are added.
                        while (dist2 > 20)
                        {
                            aiac.aifp.waypoints.Add(wp1);
                            wp1 = GeoCalc.FindPointAtDistanceFrom(wp1,
                                                startHeading, 5.0);
                            wp1.Altitude = aiac.aifp.cruiseAlt;
                            wp1.AirSpeed = 90;
                            startHeading = GeoCalc.degreeBearing(wp1, toAp.MyLocation);
                            dist2 = GeoCalc.distanceFeet(wp1, toAp.MyLocation) / Definitions.NmInFeet;
                        }
                        // The approach chain matches the outbound helipad approach: an entry at
                        // cruiseAlt / 300 nm, then points along the pad's reciprocal heading from
                        // 2 nm down to 0.05 nm.
                        double dist1 = aiac.aifp.cruiseAlt / 300;
                        double brg = GeoCalc.degreeBearing(aiac.helipadLoc, wp1);
                        GeoLocation wp = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, dist1);
                        wp.Altitude = aiac.aifp.cruiseAlt;
                        wp.AirSpeed = 90;

                        aiac.aifp.waypoints.Add(wp);
                        brg = aiac.helipadLoc.Heading + 180;
                        if (brg > 360) brg -= 360;
                        wp1 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 2);
                        wp1.AirSpeed = 60;
                        wp1.Altitude = 1000 + helipadAlt;
                        aiac.aifp.waypoints.Add(wp1);

                        wp1 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 1.5);
                        wp1.AirSpeed = 30;
                        wp1.Altitude = 800 + helipadAlt;
                        aiac.aifp.waypoints.Add(wp1);
                        GeoLocation wp3 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 1);
                        wp3.AirSpeed = 30;
                        wp3.Altitude = 500 + helipadAlt;
                        aiac.aifp.waypoints.Add(wp3);
                        wp1 = wp3;
                        
                        wp3 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 0.75);
                        wp3.AirSpeed = 30;
                        wp3.Altitude = 350 + helipadAlt;
                        aiac.aifp.waypoints.Add(wp3);
                        wp1 = wp3;
                        
                        wp3 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 0.5);
                        wp3.AirSpeed = 30;
                        wp3.Altitude = 250 + helipadAlt;
                        aiac.aifp.waypoints.Add(wp3);
                        wp1 = wp3;
                        
                        wp3 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 0.25);
                        wp3.AirSpeed = 25;
                        wp3.Altitude = 200 + helipadAlt;
                        aiac.aifp.waypoints.Add(wp3);
                        wp1 = wp3;
                        
                        wp3 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 0.05);
                        wp3.AirSpeed = 20;
                        wp3.Altitude = 150 + helipadAlt;
                        aiac.aifp.waypoints.Add(wp3);
                        if (!aiac.melbetraFDE)
                        {
                            aiac.helipadLoc.AirSpeed = 15;
                            aiac.helipadLoc.Altitude = 100 + helipadAlt;
                        }
                        else
                        {
                            wp3 = GeoCalc.FindPointAtDistanceFrom(aiac.helipadLoc, brg, 100 / Definitions.NmInFeet);
                            wp3.AirSpeed = 5;
                            wp3.Altitude = 100 + helipadAlt;
                            aiac.aifp.waypoints.Add(wp3);
                            aiac.helipadLoc.AirSpeed = 0;
                            aiac.helipadLoc.Altitude = 0;
                        }

                        aiac.aifp.waypoints.Add(aiac.helipadLoc.clone());

                        // The create position is the spawn point, facing straight at the pad.
                        aiac.startLocation = new SIMCONNECT_DATA_INITPOSITION();
                        aiac.startLocation.Latitude = wpStart.Latitude;
                        aiac.startLocation.Longitude = wpStart.Longitude;
                        aiac.startLocation.Heading = GeoCalc.degreeBearing(wpStart, aiac.helipadLoc);
                        aiac.startLocation.Altitude = wpStart.Altitude;
                        aiac.startLocation.OnGround = 1;
                        // Queued before the create request, as in the parked path of
                        // dispatchAiAircraft.
                        Instance.createSimObjectFIFO.Enqueue(aiac);
                        if (!aiac.melbetraFDE)
                        {
                            simconnect.AICreateNonATCAircraft(aiac.title, aiac.callsign, aiac.startLocation, DATA_REQUESTS.CREATE_OFFLINE_ENROUTE_AIRCRAFT);
                        } else
                        {
                            // prepareFreeze is set only for melbetraFDE helicopters. Both branches
                            // issue the same create call.
                            aiac.prepareFreeze = true;
                            simconnect.AICreateNonATCAircraft(aiac.title, aiac.callsign, aiac.startLocation, DATA_REQUESTS.CREATE_OFFLINE_ENROUTE_AIRCRAFT);
                        }
                    }
                } else
                {
                   
                    // Military arrivals come from a random military hub, with cruise chosen at
                    // random from 25000 to 39999 ft.
                    if (aiac.isMilitary)
                    {
                        // Pick a military airbase for enroute flights
                        int range = rnd.Next(300, 500);
                        AirportInformation t1 = profile.rwDB.GetRandomHubInBox(aiac.startLoc, range, 150, 100, true);
                        if (t1 != null)
                        {
                            aiac.airline = Definitions.milCode;
                            aiac.fromICAO = t1.icao;
                            aiac.fromDescription = profile.GetAirportDescriptionForIcao(aiac.fromICAO);
                            aiac.toICAO = toAp.icao;
                            aiac.toDescription = profile.GetAirportDescriptionForIcao(aiac.toICAO);
                            aiac.aifp = new AiFlightPlan(t1.icao,
                                            t1.latitude,
                                            t1.longitude,
                                            toAp.icao,
                                            toAp.latitude,
                                            toAp.longitude,
                                            25000 + rnd.Next(15000)
                                            );

                            double dist = GeoCalc.distanceFeet(toAp.MyLocation, t1.MyLocation) / Definitions.NmInFeet;
                            // find position just off b
                            double bearing = GeoCalc.degreeBearing(toAp.MyLocation, t1.MyLocation);
                            // Cap it at radar, so we don't have traffic popping up ;)
                            if (dist > profile.RadarRange) dist = profile.RadarRange;
                            // The spawn distance is the origin distance capped at the radar range
                            // and scaled by 25 to 99 percent, measured from the arrival gate
                            // toward the origin.
                            dist = dist * (rnd.Next(25, 100) / 100.0);
                            GeoLocation wp = GeoCalc.FindPointAtDistanceFrom(aiac.arrivalGate.Point,
                                 bearing, dist);
                            wp.Altitude = aiac.aifp.cruiseAlt;
                            wp.AirSpeed = 90;

                            aiac.aifp.waypoints.Add(wp);

                            aiac.aifp.writeIFRPlanToFile();

                            Instance.createSimObjectFIFO.Enqueue(aiac);
                            // flightnumber must parse as an int; a non-numeric or null value makes
                            // int.Parse throw out of this method, since nothing here catches it.
                            // The value 1 is passed as the flight plan position.
                            simconnect.AICreateEnrouteATCAircraft(
                                aiac.title,
                                aiac.callsign,
                                int.Parse(aiac.flightnumber),
                                aiac.aifp.flightPlanFile,
                                1d,
                                false,
                                DATA_REQUESTS.CREATE_OFFLINE_ENROUTE_AIRCRAFT);
                        }
                    } else
                    {
                        // This is a GA plane
                        AirportInformation t1 = profile.rwDB.GetRandomGAAirfieldInBox(aiac.startLoc, 200, 150);
                        if (t1 != null)
                        {
                            aiac.airline = Definitions.privCode;
                            aiac.fromICAO = t1.icao;
                            aiac.fromDescription = profile.GetAirportDescriptionForIcao(aiac.fromICAO);
                            aiac.toICAO = toAp.icao;
                            aiac.toDescription = profile.GetAirportDescriptionForIcao(aiac.toICAO);
                            aiac.aifp = new AiFlightPlan(t1.icao,
                                            t1.latitude,
                                            t1.longitude,
                                            toAp.icao,
                                            toAp.latitude,
                                            toAp.longitude,
                                            5000 + rnd.Next(10000)
                                            );

                            double dist = GeoCalc.distanceFeet(toAp.MyLocation, t1.MyLocation) / Definitions.NmInFeet;
                            // find position just off b
                            double bearing = GeoCalc.degreeBearing(toAp.MyLocation, t1.MyLocation);
                            // Cap it at radar, so we don't have traffic popping up ;)
                            if (dist > profile.RadarRange) dist = profile.RadarRange;
                            // GA spawns use 50 to 99 percent of the capped distance, a narrower
                            // and higher range than the military 25 to 99 percent.
                            dist = dist * (rnd.Next(50, 100) / 100.0);
                            GeoLocation wp = GeoCalc.FindPointAtDistanceFrom(aiac.arrivalGate.Point,
                                 bearing, dist);
                            wp.Altitude = aiac.aifp.cruiseAlt;

                            aiac.aifp.waypoints.Add(wp);

                            // Sloped GA arrivals are created as airborne non-ATC objects at the
                            // spawn point, at 90 kts and heading for the destination, instead of
                            // from the plan file.
                            if (aiac.arrivalSloped)
                            {
                                // Do not create an enroute aircraft
                                // in C3 or on the other hand such aircraft will file an IFR land once created... which is bad
                                // create this type of aircraft by simobject 
                                aiac.startLocation = new SIMCONNECT_DATA_INITPOSITION();
                                aiac.startLocation.Latitude = wp.Latitude;
                                aiac.startLocation.Longitude = wp.Longitude;
                                aiac.startLocation.Heading = GeoCalc.degreeBearing(wp, toAp.MyLocation);
                                aiac.startLocation.Altitude = wp.Altitude;
                                aiac.startLocation.Airspeed = 90;
                                aiac.startLocation.OnGround = 0;
                                Instance.createSimObjectFIFO.Enqueue(aiac);
                                simconnect.AICreateNonATCAircraft(aiac.title, aiac.callsign, aiac.startLocation, DATA_REQUESTS.CREATE_OFFLINE_ENROUTE_AIRCRAFT);
                            } else
                            {
                                // Other GA arrivals use the written plan file, with the same
                                // flightnumber parsing rule as the military branch.
                                aiac.aifp.writeIFRPlanToFile();

                                Instance.createSimObjectFIFO.Enqueue(aiac);
                                simconnect.AICreateEnrouteATCAircraft(
                                    aiac.title,
                                    aiac.callsign,
                                    int.Parse(aiac.flightnumber),
                                    aiac.aifp.flightPlanFile,
                                    1d,
                                    false,
                                    DATA_REQUESTS.CREATE_OFFLINE_ENROUTE_AIRCRAFT);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills a straight segment with intermediate points. Each step toward end is 15 ft per
        /// knot of the current speed, and speed and altitude are interpolated linearly by the
        /// fraction of the distance covered. Example: start at 100 kts and 1000 ft, end at 20 kts
        /// and 0 ft, 6000 ft apart. The first step of 1500 ft leaves 4500 ft (0.75 remaining),
        /// giving 80 kts and 750 ft, and the next step is 1200 ft. start and end are added as they
        /// are, not copied.
        /// </summary>
        private List<GeoLocation> FillUpRoute(GeoLocation start, GeoLocation end)
        {
            List<GeoLocation> retList = new List<GeoLocation>();
            retList.Add(start);
            GeoLocation wp = start.clone();
            double startSpeed = start.AirSpeed;
            double startAlt = start.Altitude;
            double enDist = GeoCalc.distanceFeet(start, end);
            double distrem = enDist;
            // The step length in feet is speed times 15, so at 100 kts it is 1500 ft.
            double wpCycleDist = startSpeed * 15;
            while (distrem > wpCycleDist)
            {
                double startHeading = GeoCalc.degreeBearing(wp, end);
                wp = GeoCalc.FindPointAtDistanceFrom(wp,
                                    startHeading, wpCycleDist / Definitions.NmInFeet);
                distrem = GeoCalc.distanceFeet(wp, end);
                double doneDist = distrem / enDist;
                startSpeed = start.AirSpeed - (start.AirSpeed - end.AirSpeed) * (1 - doneDist);
                wp.AirSpeed = startSpeed;
                startAlt = start.Altitude - (start.Altitude - end.Altitude) * (1 - doneDist);
                wp.Altitude = startAlt;
                retList.Add(wp);
                wpCycleDist = startSpeed * 15;
            }
            retList.Add(end);
            return retList;
        }

        /// <summary>
        /// Sends every plan waypoint with AGL altitude and requested speed, then a final stop at
        /// helipadLoc with altitude 0 and speed 0, firing the systems events before the waypoints.
        /// helipadLoc must be set, because its position is read for the last point.
        /// </summary>
        public void ChangeFlightplanIntoWpListAGL(AiAircraft aircraft)
        {
            if (aircraft.aifp != null)
            {
                // Have a look at the flight plan
                List<SIMCONNECT_DATA_WAYPOINT> flugwaypointList = new List<SIMCONNECT_DATA_WAYPOINT>();

                SIMCONNECT_DATA_WAYPOINT wp;
                wp = new SIMCONNECT_DATA_WAYPOINT();
                for (int i = 0; i < aircraft.aifp.waypoints.Count; i++)
                {
                    GeoLocation swp = aircraft.aifp.waypoints[i];

                    wp = new SIMCONNECT_DATA_WAYPOINT();
                    wp.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED |
                                (uint)SIMCONNECT_WAYPOINT_FLAGS.ALTITUDE_IS_AGL;

                    wp.Latitude = swp.Latitude;
                    wp.Longitude = swp.Longitude;
                    wp.Altitude = swp.Altitude;
                    wp.ktsSpeed = swp.AirSpeed;
                    flugwaypointList.Add(wp);
                }
                // Add the helipad location
                wp = new SIMCONNECT_DATA_WAYPOINT();
                // The final point has no AGL flag, so its altitude of 0 is read as MSL.
                wp.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED;

                wp.Latitude = aircraft.helipadLoc.Latitude;
                wp.Longitude = aircraft.helipadLoc.Longitude;
                wp.Altitude = 0;
                wp.ktsSpeed = 0;
                flugwaypointList.Add(wp);
                // Set flight plan
                SIMCONNECT_DATA_WAYPOINT[] wpArray = new SIMCONNECT_DATA_WAYPOINT[flugwaypointList.Count];
                int j = 0;
                foreach (SIMCONNECT_DATA_WAYPOINT myWP in flugwaypointList)
                {
                    if (j == wpArray.Length) { break; }
                    wpArray[j++] = myWP;
                }

                // SetDataOnSimObject takes the waypoint array as an object array with one element
                // per waypoint.
                object[] myObjects = new object[wpArray.Length];
                wpArray.CopyTo(myObjects, 0);
                // Some monkey might want the lights
                simconnect.TransmitClientEvent(aircraft.objectId, MainDialog.EVENTS.TOGGLE_MASTER_BATTERY_ALTERNATOR, 1,
                    MainDialog.NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.TransmitClientEvent(aircraft.objectId, MainDialog.EVENTS.STROBE_TOGGLE, 1,
                    MainDialog.NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.TransmitClientEvent(aircraft.objectId, MainDialog.EVENTS.BEACON_TOGGLE, 1,
                    MainDialog.NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.TransmitClientEvent(aircraft.objectId, MainDialog.EVENTS.NAV_TOGGLE, 1,
                    MainDialog.NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.TransmitClientEvent(aircraft.objectId, MainDialog.EVENTS.ENGINE_START, 1,
                    MainDialog.NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                // The gear is raised here; the MSL sender lowers the flaps instead.
                simconnect.TransmitClientEvent(aircraft.objectId, MainDialog.EVENTS.GEAR_UP, 1,
                    MainDialog.NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.AIWAYPOINTS, aircraft.objectId, 0, myObjects);
                // Waypoints are logged only for the aircraft the dialog is following.
                if (Definitions.logSendWaypoints && MainDialog.Instance.followedAi == aircraft)
                {
                    string x = "";
                    for (int i = 0; i < wpArray.Length; i++)
                        x += wpArray[i].Altitude + "/" + wpArray[i].ktsSpeed + "/" + wpArray[i].Flags + ", ";
                    profile.logIt(aircraft.callsign + " ChangeFlightplanIntoWpListAGL " + aircraft.trafficState.ToString() + " " + x);
                }
            }
        }

        /// <summary>
        /// Sends the plan waypoints with absolute altitudes and requested speed, choosing flags per
        /// point. A zero altitude marks a ground point. A ground point that follows an airborne one
        /// while LANDING also gets vertical speed computation and the AGL flag. Airborne points
        /// compute vertical speed. Unlike the AGL variant, no final helipad point is added.
        /// </summary>
        public void ChangeFlightplanIntoWpListMSL(AiAircraft aircraft)
        {
            if (aircraft.aifp != null)
            {
                // Have a look at the flight plan
                List<SIMCONNECT_DATA_WAYPOINT> flugwaypointList = new List<SIMCONNECT_DATA_WAYPOINT>();

                SIMCONNECT_DATA_WAYPOINT wp;
                wp = new SIMCONNECT_DATA_WAYPOINT();
                for (int i = 0; i < aircraft.aifp.waypoints.Count; i++)
                {
                    GeoLocation swp = aircraft.aifp.waypoints[i];

                    wp = new SIMCONNECT_DATA_WAYPOINT();
                    if (swp.Altitude == 0)
                    {
                        // flugwaypointList holds exactly one entry for each earlier waypoint, so
                        // index i - 1 is the previous point.
                        if (i > 0 && flugwaypointList[i - 1].Altitude > 0d && aircraft.trafficState == TRAFFICSTATE.LANDING)
                        {
                            wp.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED |
                                (uint)SIMCONNECT_WAYPOINT_FLAGS.COMPUTE_VERTICAL_SPEED |
                                (uint)SIMCONNECT_WAYPOINT_FLAGS.ALTITUDE_IS_AGL |
                                (uint)SIMCONNECT_WAYPOINT_FLAGS.ON_GROUND;
                        }
                        else
                        {
                            wp.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED | (uint)SIMCONNECT_WAYPOINT_FLAGS.ON_GROUND;
                        }
                    }
                    else
                    {
                        wp.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED | (uint)SIMCONNECT_WAYPOINT_FLAGS.COMPUTE_VERTICAL_SPEED;
                    }

                    wp.Latitude = swp.Latitude;
                    wp.Longitude = swp.Longitude;
                    wp.Altitude = swp.Altitude;
                    wp.ktsSpeed = swp.AirSpeed;
                    flugwaypointList.Add(wp);

                }
                // Set flight plan
                SIMCONNECT_DATA_WAYPOINT[] wpArray = new SIMCONNECT_DATA_WAYPOINT[flugwaypointList.Count];
                int j = 0;
                foreach (SIMCONNECT_DATA_WAYPOINT myWP in flugwaypointList)
                {
                    if (j == wpArray.Length) { break; }
                    wpArray[j++] = myWP;
                }

                object[] myObjects = new object[wpArray.Length];
                wpArray.CopyTo(myObjects, 0);
                // Some monkey might want the lights
                simconnect.TransmitClientEvent(aircraft.objectId, MainDialog.EVENTS.TOGGLE_MASTER_BATTERY_ALTERNATOR, 1,
                    MainDialog.NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.TransmitClientEvent(aircraft.objectId, MainDialog.EVENTS.STROBE_TOGGLE, 1,
                    MainDialog.NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.TransmitClientEvent(aircraft.objectId, MainDialog.EVENTS.BEACON_TOGGLE, 1,
                    MainDialog.NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.TransmitClientEvent(aircraft.objectId, MainDialog.EVENTS.NAV_TOGGLE, 1,
                    MainDialog.NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.TransmitClientEvent(aircraft.objectId, MainDialog.EVENTS.ENGINE_START, 1,
                    MainDialog.NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                // The flaps are lowered here; the AGL sender raises the gear instead.
                simconnect.TransmitClientEvent(aircraft.objectId, MainDialog.EVENTS.FLAPS_DOWN, 1,
                    MainDialog.NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.AIWAYPOINTS, aircraft.objectId, 0, myObjects);
                if (Definitions.logSendWaypoints && MainDialog.Instance.followedAi == aircraft)
                {
                    string x = "";
                    for (int i = 0; i < wpArray.Length; i++)
                        x += wpArray[i].Altitude + "/" + wpArray[i].ktsSpeed + "/" + wpArray[i].Flags + ", ";
                    profile.logIt(aircraft.callsign + " ChangeFlightplanIntoWpListMSL " + aircraft.trafficState.ToString() + " " + x);
                }
            }
        }

        /// <summary>
        /// Drains all finished route requests on each tick. For each aircraft the flight plan
        /// position is fixed and the plan file rewritten. Then a new enroute ATC aircraft is
        /// created when objectId is 0 or equals Definitions.createId; otherwise the existing object
        /// gets the updated plan. A COMException stops the timer, while any other exception only
        /// skips that aircraft.
        /// </summary>
        private void RouteFinderTimer_Tick(object sender, EventArgs e)
        {
            if (_StopMe)
            {
                routeFinderTimer.Stop();
            } else
            {
                AiAircraft newAc;
                while (MainDialog.Instance._RouteResultQueue.TryDequeue(out newAc))
                {
                    if (newAc != null)
                    {
                        try
                        {
                            double dist = GeoCalc.distanceFeet(
                                newAc.startLoc,
                                new GeoLocation(
                                    newAc.aifp.dplat,
                                    newAc.aifp.dplon)
                                    );
                            // Within 15 nm of the departure the aircraft starts at position 0.
                            // Otherwise a negative fpPos is computed from the start location, and
                            // a value already set by the planner is kept.
                            if (dist < 15 * Definitions.NmInFeet)
                            {
                                // Just at start
                                newAc.aifp.fpPos = 0;
                            }
                            else
                            {
                                if (newAc.aifp.fpPos < 0)
                                    newAc.aifp.fpPos = newAc.aifp.SetLocationOnFlightplan(
                                        newAc.startLoc
                                        );
                            }

                            // Flight number for the create call; it defaults to 1 when
                            // flightnumber does not parse.
                            int id = 1;
                            try
                            {
                                id = Int32.Parse(newAc.flightnumber);
                            } catch
                            { }
                            // Rewritten on every pass, so the file matches the aifp just planned.
                            newAc.aifp.writeIFRPlanToFile(); // Make sure
                            if (newAc.objectId == 0 || newAc.objectId == Definitions.createId)
                            {
                                // CREATE AI
                                simconnect.AICreateEnrouteATCAircraft(
                                    newAc.title,
                                    newAc.callsign,
                                    id,
                                    newAc.aifp.flightPlanFile,
                                    newAc.aifp.fpPos, false, DATA_REQUESTS.CREATE_SIMAI_AIRCRAFT);

                                // Queued right after the create request, for the id handler to
                                // bind.
                                Instance.createSimObjectFIFO.Enqueue(newAc);
                                if (Definitions.logCreates)
                                    profile.logIt("SimAi enroute enqueue: " + newAc.callsign);
                                newAc.trafficState = TRAFFICSTATE.SIMAI_ENROUTE;
                                // The distances below only feed the log. wpos rounds fpPos to the
                                // nearest whole number, so with fpPos 2.4 the previous waypoint is
                                // waypoints[1]. Past the end of the list, the arrival airport is
                                // used instead.
                                int wpos = Convert.ToInt32(newAc.aifp.fpPos);
                                double dMyd = GeoCalc.distanceFeet(MainDialog.Instance.userPosition, newAc.startLoc);
                                double dAcd = GeoCalc.distanceFeet(new GeoLocation(newAc.aifp.dplat, newAc.aifp.dplon), newAc.startLoc);
                                double dAcc = GeoCalc.distanceFeet(new GeoLocation(newAc.aifp.dplat, newAc.aifp.dplon), MainDialog.Instance.userPosition);
                                if (wpos > 0)
                                {
                                    if (wpos < newAc.aifp.waypoints.Count)
                                    {
                                        GeoLocation  prew = newAc.aifp.waypoints[wpos - 1];
                                        dAcd = GeoCalc.distanceFeet(prew, newAc.startLoc);
                                        dAcc = GeoCalc.distanceFeet(prew, MainDialog.Instance.userPosition);
                                    }
                                    else
                                    {
                                        dAcd = GeoCalc.distanceFeet(
                                        new GeoLocation(newAc.aifp.aplat, newAc.aifp.aplon),
                                        newAc.startLoc);
                                        dAcc = GeoCalc.distanceFeet(new GeoLocation(newAc.aifp.aplat, newAc.aifp.aplon), MainDialog.Instance.userPosition);
                                    }
                                }
                                if (Definitions.logCreates)
                                    profile.logIt(
                                    "CreatePlane: " + newAc.icao24 + " " + newAc.callsign + " " +
                                    newAc.fromICAO.Substring(0, 4) + " " + newAc.toICAO.Substring(0, 4) +
                                    " fppos: " + newAc.aifp.fpPos + 
                                    " in " + (newAc.aifp.waypoints.Count + 2) + 
                                    " cdist: " + System.Math.Round(dAcc / Definitions.NmInFeet, 0) +
                                    " adist: " + System.Math.Round(dAcd / Definitions.NmInFeet,0) +
                                    " mydist: " + System.Math.Round(dMyd / Definitions.NmInFeet,0) +
                                    " alt: " + System.Math.Round(newAc.startLoc.Altitude, 0) +
                                    " altfp: " + newAc.aifp.cruiseAlt +
                                    " " + newAc.title + " " +  newAc.aifp.flightPlanFile);
                                MainDialog.Instance.AddToCreateLog(
                                    "plan enroute <" + newAc.title + "> <" + newAc.callsign + "> <" +
                                       newAc.aifp.flightPlanFile + "> <" +
                                       newAc.aifp.dicao + " - " + newAc.aifp.aicao + "> <" +
                                       MainDialog.Instance.createSimObjectFIFO.Count + "> <" +
                                       1 + ">");
                            }
                            else
                            {
                                // Refresh Sim
                                if (Definitions.logCreates)
                                    profile.logIt("SimAi update flight plan to: " + newAc.callsign + ": " +
                                        newAc.originalFrom + " - " + newAc.originalTo);
                                // P3D 5.1 completely freezes if AI is set flightplan on the ground
                                // but we need to set the plane to its departure airport ends
                                if (newAc.currentLoc.OnGround == 1 ||
                                    profile.mode != OPERATION_MODE.HYBRID)
                                    simconnect.AISetAircraftFlightPlan(newAc.objectId, newAc.aifp.flightPlanFile, DATA_REQUESTS.SET_FLIGHTPLAN);
                            }
                        }
                        catch (System.Runtime.InteropServices.COMException)
                        {
                            // After a COM failure the timer stays stopped and queued route results
                            // are no longer drained; _StopMe is left unchanged.
                            routeFinderTimer.Stop();
                        }
                        catch
                        { }
                    }
                }
            }
        }

        /// <summary>
        /// Re-creates an existing aircraft from where it is now. In LIVE mode a new non-ATC object
        /// is spawned from currentLoc and queued for binding; in SIMAI mode the full flight-plan
        /// dispatch runs again. Other modes do nothing, and the old object is not removed here.
        /// </summary>
        public void RecreateAiAircraft(AiAircraft newAc)
        {
            // used only for 1. replace of invalid aircraft (TCAS)
            // ... and 2. as a correction method for slowed down AIs
            // .. and 3. for planning issues if syncher FLPLAN is too slow
            if (profile.mode == OPERATION_MODE.LIVE)
            {
                // startLocation keeps any fields not set below from its previous use.
                newAc.startLocation.Altitude = System.Math.Round(newAc.currentLoc.Altitude, 0);
                newAc.startLocation.Latitude = newAc.currentLoc.Latitude;
                newAc.startLocation.Longitude = newAc.currentLoc.Longitude;
                newAc.startLocation.Pitch = newAc.currentLoc.Pitch;
                newAc.startLocation.Bank = newAc.currentLoc.Bank;
                double bearing = GeoCalc.degreeBearing(newAc.currentLoc, newAc.NextWaypoint);
                newAc.startLocation.Heading = newAc.currentLoc.Heading;
                newAc.startLocation.OnGround = Convert.ToUInt32(newAc.currentLoc.OnGround);
                newAc.startLocation.Airspeed = Convert.ToUInt32(newAc.currentLoc.AirSpeed);
                // Same callsign rule as dispatchLive: N/A when null, and at most 10 characters.
                if (newAc.callsign == null) newAc.callsign = "N/A";
                if (newAc.callsign.Length > 10) newAc.callsign = newAc.callsign.Substring(0, 10);
                if (Definitions.logCreates)
                {
                    profile.logIt("rca<" + newAc.title + "> <" + newAc.callsign + ">");
                    profile.logIt(
                newAc.startLocation.Latitude + " " +
                newAc.startLocation.Longitude + " " +
                newAc.startLocation.Altitude + " " +
                newAc.startLocation.Airspeed + " " +
                newAc.startLocation.Heading);
                    
                }
                MainDialog.Instance.AddToCreateLog(
                    "live 2 <" + newAc.title + "> <" + newAc.callsign + "> <" +
                newAc.startLocation.Latitude + " " +
                newAc.startLocation.Longitude + " " +
                newAc.startLocation.Altitude + " " +
                newAc.startLocation.Airspeed + " " +
                newAc.startLocation.Heading + ">"
                    );

                simconnect.AICreateNonATCAircraft(newAc.title, newAc.callsign, newAc.startLocation, DATA_REQUESTS.CREATE_LIVE_AIRCRAFT);
                Instance.createSimObjectFIFO.Enqueue(newAc);
                if (Definitions.logCreates) profile.logIt("recreate enqueue: " + newAc.callsign);
            }
            if (profile.mode == OPERATION_MODE.SIMAI)
            {
                dispatchWithFlightPlan(newAc);
            }
        }

        /// <summary>
        /// Binds the next created aircraft from MainDialog's queue to objectId and registers it in
        /// liveAI. It optionally adds flight info and long names, replaces any static object within
        /// 50 ft, sends waypoints and starts a once-a-second data request. Returns the aircraft's
        /// icao24, or null when nothing was queued.
        /// </summary>
        public string createWaypointsForAi(uint objectId)
        {
            AiAircraft createdAC;
            if (MainDialog.Instance.DequeueCreatedAc(out createdAC))
            {
                if (Definitions.logCreates) profile.logIt("live dequeue " + createdAC.callsign);
                createdAC.objectId = objectId;
                if (UnableToCreate.ContainsKey(createdAC.icao24)) UnableToCreate.Remove(createdAC.icao24);
                // With AddFlightInfo, SetFlightPlanForLiveAi finds airports and sets a
                // one-waypoint plan on the object, which needs objectId to be assigned first, as
                // it is just above.
                if (profile.AddFlightInfo) SetFlightPlanForLiveAi(createdAC);
                if (profile.UseLongAirlineNames)
                {
                    // Assign longname
                    assignNameToAi(createdAC);
                }

                liveAI.Add(createdAC);
                // The second argument is 0 here and 1 in assignIdToAi.
                MainDialog.Instance.RemoveFromCreateBuffer(createdAC.icao24, 0);

                // Remove a static plane standing at the same spot
                foreach (AiAircraft ac in staticAircraft)
                {
                    double dist = GeoCalc.distanceFeet(createdAC.startLoc, ac.startLoc);
                    if (dist < 50)
                    {
                        removeAI(ac.objectId, 23);
                        // The departure gate is marked as held by the new object.
                        if (createdAC.departureGate != null)
                        {
                            createdAC.departureGate.Occupied = true;
                            createdAC.departureGate.OccupiedById = createdAC.objectId;
                        }
                        break;
                    }
                }
                // Request the flight plans
                if (createdAC.trafficState != TRAFFICSTATE.PARKED)
                {
                    if (profile.mode == OPERATION_MODE.HYBRID || createdAC.trafficState
                        == TRAFFICSTATE.TAKEOFF_ROLL)
                    {
                        // For hybrid always wps
                        SendWaypointListToPlane(createdAC);
                    }
                    else if (createdAC.trafficState
                        != TRAFFICSTATE.PUSHBACK_START)
                    {
                        SendWaypointsToPlane(createdAC);
                    }
                }
                // Takes an offset from the native range. At -1 no data request is started, but the
                // aircraft stays registered.
                int dataRequestOffset = GetFreeDataRequestOffset();
                if (dataRequestOffset != -1)
                {
                    createdAC.baseDataRequest = MainDialog.DATA_REQUESTS.NATIVE_AI_DATA_BASE;
                    createdAC.dataRequestOffset = dataRequestOffset;
                    simconnect.RequestDataOnSimObject(
                        createdAC.boundDataRequest(),
                        MainDialog.DEFINITIONS.AI_DATASTRUCT,
                        createdAC.objectId,
                        SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                    createdAC.boundDefinition = MainDialog.DEFINITIONS.AI_DATASTRUCT;
                }
                return createdAC.icao24;
            }
            return null;
        }

        /// <summary>
        /// Replaces an aircraft's sim object with a newly created one. The queued aircraft's old
        /// object is removed, the new id is bound, and the full real world route is sent. Unlike
        /// createWaypointsForAi, it is not added to liveAI here.
        /// </summary>
        public void SwitchToLiveAi(uint objectId)
        {
            AiAircraft createdAC;
            if (MainDialog.Instance.DequeueCreatedAc(out createdAC))
            {
                if (Definitions.logCreates) profile.logIt("switch dequeue " + createdAC.callsign);
                // Removal must use the old id, so it happens before objectId is overwritten.
                simconnect.AIRemoveObject(createdAC.objectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
                
                createdAC.objectId = objectId;
                if (profile.AddFlightInfo) SetFlightPlanForLiveAi(createdAC);
                if (profile.UseLongAirlineNames)
                {
                    // Assign longname
                    assignNameToAi(createdAC);
                }
                SendWaypointListToPlane(createdAC);

                int dataRequestOffset = GetFreeDataRequestOffset();
                if (dataRequestOffset != -1)
                {
                    createdAC.baseDataRequest = MainDialog.DATA_REQUESTS.NATIVE_AI_DATA_BASE;
                    createdAC.dataRequestOffset = dataRequestOffset;
                    simconnect.RequestDataOnSimObject(
                        createdAC.boundDataRequest(),
                        MainDialog.DEFINITIONS.AI_DATASTRUCT,
                        createdAC.objectId,
                        SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                    createdAC.boundDefinition = MainDialog.DEFINITIONS.AI_DATASTRUCT;
                }
                
            }
        }

        /// <summary>
        /// The same swap for an aircraft going over to sim AI. No waypoints or plan are sent, only
        /// the name (when long names are on) and a new data request.
        /// </summary>
        public void SwitchToSimAi(uint objectId)
        {
            AiAircraft createdAC;
            if (MainDialog.Instance.DequeueCreatedAc(out createdAC))
            {
                if (Definitions.logCreates)
                    profile.logIt("SimAi switch dequeue " + createdAC.callsign + " " + 
                        createdAC.fromICAO + " " + createdAC.toICAO);
                simconnect.AIRemoveObject(createdAC.objectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);

                createdAC.objectId = objectId;
                if (profile.UseLongAirlineNames)
                {
                    // Assign longname
                    nameStruct data2;
                    data2 = new nameStruct();
                    data2.atcId = CutToLength(createdAC.callsign, 10);
                    if (createdAC.airline != null && createdAC.airline.Name != null)
                    {
                        data2.atcAirline = CutToLength(createdAC.airline.Name, 50);
                        // The flight number is the callsign after the airline's ICAO prefix, cut
                        // to 6 characters. Example: callsign ABC1234 with ICAO ABC gives 1234.
                        data2.flightNumber = CutToLength(createdAC.callsign.Substring(createdAC.airline.ICAO.Length), 6);
                    }
                    else
                    {
                        data2.flightNumber = CutToLength(createdAC.flightnumber, 6);
                    }
                    if (!profile.UseLongAirlineNames &&
                        createdAC.atcAirline != null && createdAC.atcAirline.Length > 0) data2.atcAirline = CutToLength(createdAC.atcAirline, 50).ToUpper();
                    if (Definitions.logCreates)
                    {
                        profile.logIt("<" + data2.atcId + "><" + data2.atcAirline + "><" + data2.flightNumber + ">");
                    }
                    simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.ACNAME, objectId, 0, data2);
                }

                int dataRequestOffset = GetFreeDataRequestOffset();
                if (dataRequestOffset != -1)
                {
                    createdAC.baseDataRequest = MainDialog.DATA_REQUESTS.NATIVE_AI_DATA_BASE;
                    createdAC.dataRequestOffset = dataRequestOffset;
                    simconnect.RequestDataOnSimObject(
                        createdAC.boundDataRequest(),
                        MainDialog.DEFINITIONS.AI_DATASTRUCT,
                        createdAC.objectId,
                        SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                    createdAC.boundDefinition = MainDialog.DEFINITIONS.AI_DATASTRUCT;
                }
            }
        }

        /// <summary>
        /// Writes the callsign, airline name and flight number into the object's ACNAME data. The
        /// long airline name is used only when the callsign has more than 4 characters; otherwise
        /// the flight number is the stored flightnumber. When long names are off, the short
        /// atcAirline, uppercased and cut to 50 characters, is used instead.
        /// </summary>
        public void assignNameToAi(AiAircraft createdAi)
        {
            nameStruct data2;
            data2 = new nameStruct();
            data2.atcId = CutToLength(createdAi.callsign, 10);
            if (createdAi.airline != null && createdAi.airline.Name != null && createdAi.callsign.Length > 4)
            {
                data2.atcAirline = CutToLength(createdAi.airline.Name, 50);
                data2.flightNumber = CutToLength(createdAi.callsign.Substring(createdAi.airline.ICAO.Length), 6);
            }
            else
            {
                data2.flightNumber = CutToLength(createdAi.flightnumber, 6);
            }
            if (!profile.UseLongAirlineNames &&
                createdAi.atcAirline != null && createdAi.atcAirline.Length > 0) data2.atcAirline = CutToLength(createdAi.atcAirline, 50).ToUpper();
            simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.ACNAME, createdAi.objectId, 0, data2);
        }

        /// <summary>
        /// Binding step for sim AI aircraft. It takes the next queued aircraft, binds objectId,
        /// sets its name when long names are on and registers it in liveAI. It then assigns the
        /// plan file unless the aircraft is parked or has no plan. Returns the aircraft's icao24,
        /// or null when nothing was queued.
        /// </summary>
        public string assignIdToAi(uint objectId)
        {
            AiAircraft createdAC;
            if (MainDialog.Instance.DequeueCreatedAc(out createdAC))
            {
                if (Definitions.logCreates)
                    profile.logIt("SimAi dequeue " + createdAC.callsign + " " + 
                        createdAC.fromICAO + " " + createdAC.toICAO);
                createdAC.objectId = objectId;
                if (UnableToCreate.ContainsKey(createdAC.icao24)) UnableToCreate.Remove(createdAC.icao24);
                if (profile.UseLongAirlineNames)
                {
                    // Assign longname
                    nameStruct data2;
                    data2 = new nameStruct();
                    data2.atcId = CutToLength(createdAC.callsign, 10);
                    if (createdAC.airline != null && createdAC.airline.Name != null)
                    {
                        data2.atcAirline = CutToLength(createdAC.airline.Name, 50);
                        data2.flightNumber = CutToLength(createdAC.callsign.Substring(createdAC.airline.ICAO.Length), 6);
                    }
                    else
                    {
                        data2.flightNumber = CutToLength(createdAC.flightnumber, 6);
                    }
                    if (!profile.UseLongAirlineNames &&
                        createdAC.atcAirline != null && createdAC.atcAirline.Length > 0) data2.atcAirline = CutToLength(createdAC.atcAirline, 50).ToUpper();
                    if (Definitions.logCreates)
                    {
                        profile.logIt("<" + data2.atcId + "><" + data2.atcAirline + "><" + data2.flightNumber + ">");
                    }
                    simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.ACNAME, objectId, 0, data2);
                }
                if (Definitions.logCreates) profile.logIt("Assigned " + createdAC.callsign + " to " + createdAC.icao24);
                MainDialog.Instance.RemoveFromCreateBuffer(createdAC.icao24, 1);
                liveAI.Add(createdAC);
                if (createdAC.trafficState != TRAFFICSTATE.PARKED && createdAC.aifp != null)
                    simconnect.AISetAircraftFlightPlan(
                        createdAC.objectId,
                        createdAC.aifp.flightPlanFile,
                        DATA_REQUESTS.SET_FLIGHTPLAN);

                int dataRequestOffset = GetFreeDataRequestOffset();
                if (dataRequestOffset != -1)
                {
                    createdAC.baseDataRequest = MainDialog.DATA_REQUESTS.NATIVE_AI_DATA_BASE;
                    createdAC.dataRequestOffset = dataRequestOffset;
                    simconnect.RequestDataOnSimObject(
                        createdAC.boundDataRequest(),
                        MainDialog.DEFINITIONS.AI_DATASTRUCT,
                        createdAC.objectId,
                        SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                    createdAC.boundDefinition = MainDialog.DEFINITIONS.AI_DATASTRUCT;
                }
                return createdAC.icao24;
            }
            return null;
        }

        

        /// <summary>
        /// Sends a single ground waypoint, with the altitude taken as AGL, ON_GROUND set and the
        /// point's airspeed as the target speed.
        /// </summary>
        public void SendSingleWaypointToPlane(uint objectId, GeoLocation point)
        {
            SIMCONNECT_DATA_WAYPOINT[] wpArray = new SIMCONNECT_DATA_WAYPOINT[1];

            SIMCONNECT_DATA_WAYPOINT wp; 
            wp = new SIMCONNECT_DATA_WAYPOINT();
            wp.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED |
                        (uint)SIMCONNECT_WAYPOINT_FLAGS.ALTITUDE_IS_AGL |
                        (uint)SIMCONNECT_WAYPOINT_FLAGS.ON_GROUND;
            wp.Altitude = point.Altitude;
            wp.Latitude = point.Latitude;
            wp.Longitude = point.Longitude;
            wp.ktsSpeed = point.AirSpeed;
            wpArray[0] = wp;
            object[] myObjects = new object[wpArray.Length];
            wpArray.CopyTo(myObjects, 0);
            simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.AIWAYPOINTS, objectId, 0, myObjects);
            if (Definitions.logSendWaypoints && MainDialog.Instance.followedAi != null && 
                MainDialog.Instance.followedAi.objectId == objectId)
            {
                string x = "";
                for (int i = 0; i < wpArray.Length; i++) 
                    x += wpArray[i].Altitude + "/" + wpArray[i].ktsSpeed + "/" + wpArray[i].Flags+ ", ";
                profile.logIt(
                    MainDialog.Instance.followedAi.callsign + " SendSingleWaypointToPlane " + 
                    MainDialog.Instance.followedAi.trafficState.ToString() + " " + x);
            }
        }

        /// <summary>
        /// Taxi-in path on the ground at altitude 0, with speed set by position. The first point is
        /// 20 kts when it is under 2500 ft from the start or the turnoff is sharper than 45
        /// degrees, and 40 kts otherwise. Later points are 20 kts, dropping to 10 within 600 ft of
        /// the last point and 5 within 200 ft. Example: a point 450 ft from the end gets 10 kts. An
        /// empty route sends an empty array.
        /// </summary>
        public void SendTaxiInWaypointsToPlane(uint objectId, List<GeoLocation> route, double distToStart, 
            double turnOffDegrees)
        {
            // Have a look at the flight plan
            List<SIMCONNECT_DATA_WAYPOINT> flugwaypointList = new List<SIMCONNECT_DATA_WAYPOINT>();

            SIMCONNECT_DATA_WAYPOINT wp;
            int wpCount = 0;
            foreach (GeoLocation swp in route)
            {

                wp = new SIMCONNECT_DATA_WAYPOINT();
                wp.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED |
                    (uint)SIMCONNECT_WAYPOINT_FLAGS.ON_GROUND;
                wp.Altitude = 0;

                wp.Latitude = swp.Latitude;
                wp.Longitude = swp.Longitude;

                if (wpCount == 0)
                {
                    if (distToStart < 2500 || turnOffDegrees > 45)
                    {
                        wp.ktsSpeed = 20;
                    }
                    else
                        wp.ktsSpeed = 40;
                }
                else
                {
                    double dTogo = GeoCalc.distanceFeet(swp, route[route.Count - 1]);
                    if (dTogo < 600)
                    {
                        wp.ktsSpeed = 10;
                        if (dTogo < 200)
                        {
                            wp.ktsSpeed = 5;
                        }
                    } else
                    {
                        wp.ktsSpeed = 20;
                    }
                }
                flugwaypointList.Add(wp);
                wpCount++;
            }
            // Set flight plan
            SIMCONNECT_DATA_WAYPOINT[] wpArray = new SIMCONNECT_DATA_WAYPOINT[flugwaypointList.Count];
            int j = 0;
            foreach (SIMCONNECT_DATA_WAYPOINT myWP in flugwaypointList)
            {
                wpArray[j++] = myWP;
            }

            object[] myObjects = new object[wpArray.Length];
            wpArray.CopyTo(myObjects, 0);
            simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.AIWAYPOINTS, objectId, 0, myObjects);
            if (Definitions.logSendWaypoints && MainDialog.Instance.followedAi != null &&
                MainDialog.Instance.followedAi.objectId == objectId)
            {
                string x = "";
                for (int i = 0; i < wpArray.Length; i++)
                    x += wpArray[i].Altitude + "/" + wpArray[i].ktsSpeed + "/" + wpArray[i].Flags + ", ";
                profile.logIt(
                    MainDialog.Instance.followedAi.callsign + " SendTaxiInWaypointsToPlane " +
                    MainDialog.Instance.followedAi.trafficState.ToString() + " " + x);
            }
        }

        /// <summary>
        /// Pushback route: every point is on the ground with the REVERSE flag, at the one given
        /// speed.
        /// </summary>
        public void SendTugRoute(uint objectId, List<GeoLocation> route, double speed)
        {
            // Have a look at the flight plan
            List<SIMCONNECT_DATA_WAYPOINT> flugwaypointList = new List<SIMCONNECT_DATA_WAYPOINT>();

            SIMCONNECT_DATA_WAYPOINT wp;
            int wpCount = 0;
            foreach (GeoLocation swp in route)
            {

                wp = new SIMCONNECT_DATA_WAYPOINT();
                wp.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED |
                    (uint)SIMCONNECT_WAYPOINT_FLAGS.REVERSE |
                    (uint)SIMCONNECT_WAYPOINT_FLAGS.ON_GROUND;
                wp.Altitude = 0;
                wp.Latitude = swp.Latitude;
                wp.Longitude = swp.Longitude;

                wp.ktsSpeed = speed;
                flugwaypointList.Add(wp);
                wpCount++;
            }
            // Set flight plan
            SIMCONNECT_DATA_WAYPOINT[] wpArray = new SIMCONNECT_DATA_WAYPOINT[flugwaypointList.Count];
            int j = 0;
            foreach (SIMCONNECT_DATA_WAYPOINT myWP in flugwaypointList)
            {
                wpArray[j++] = myWP;
            }

            object[] myObjects = new object[wpArray.Length];
            wpArray.CopyTo(myObjects, 0);
            simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.AIWAYPOINTS, objectId, 0, myObjects);
            if (Definitions.logSendWaypoints && MainDialog.Instance.followedAi != null &&
                MainDialog.Instance.followedAi.objectId == objectId)
            {
                string x = "";
                for (int i = 0; i < wpArray.Length; i++)
                    x += wpArray[i].Altitude + "/" + wpArray[i].ktsSpeed + "/" + wpArray[i].Flags + ", ";
                profile.logIt(
                    MainDialog.Instance.followedAi.callsign + " SendTugRoute " +
                    MainDialog.Instance.followedAi.trafficState.ToString() + " " + x);
            }
        }

        /// <summary>
        /// Taxi-out path on the ground using each point's ground speed, slowed to 9 kts at inner
        /// points where the track turns by more than 10 degrees. The sent count and last point are
        /// stored on the aircraft, so the route must have at least one point and lastRoutePoint
        /// must already exist.
        /// </summary>
        public void SendTaxiOutWaypointsToPlane(AiAircraft aiac, List<GeoLocation> routeToTake)
        {
            // Have a look at the flight plan
            List<SIMCONNECT_DATA_WAYPOINT> flugwaypointList = new List<SIMCONNECT_DATA_WAYPOINT>();
            
            SIMCONNECT_DATA_WAYPOINT wp;
            int wpCount = 0;
            for (int i = 0; i < routeToTake.Count; i++)
            {
                GeoLocation swp = routeToTake[i];

                wp = new SIMCONNECT_DATA_WAYPOINT();
                wp.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED |
                    (uint)SIMCONNECT_WAYPOINT_FLAGS.ON_GROUND;
                wp.Altitude = swp.Altitude;
                wp.Latitude = swp.Latitude;
                wp.Longitude = swp.Longitude;
                // Taxi speed comes from GroundSpeed, not AirSpeed.
                wp.ktsSpeed = swp.GroundSpeed;
                // anticipate curves... break first
                if (i > 0 && i < routeToTake.Count - 1)
                {
                    double bearing1 = GeoCalc.degreeBearing(routeToTake[i - 1], swp);
                    double bearing2 = GeoCalc.degreeBearing(swp, routeToTake[i + 1]);
                    if (System.Math.Abs(GeoCalc.GetAngleBetween(bearing1, bearing2)) > 10)
                        wp.ktsSpeed = 9;

                }
                flugwaypointList.Add(wp);
                wpCount++;
            }
            // Set flight plan
            SIMCONNECT_DATA_WAYPOINT[] wpArray = new SIMCONNECT_DATA_WAYPOINT[flugwaypointList.Count];
            int j = 0;
            foreach (SIMCONNECT_DATA_WAYPOINT myWP in flugwaypointList)
            {
                wpArray[j++] = myWP;
            }
            aiac.lastRoutePointIdx = wpArray.Length;
            aiac.lastRoutePoint.Latitude = flugwaypointList[aiac.lastRoutePointIdx - 1].Latitude;
            aiac.lastRoutePoint.Longitude = flugwaypointList[aiac.lastRoutePointIdx - 1].Longitude;

            object[] myObjects = new object[wpArray.Length];
            wpArray.CopyTo(myObjects, 0);
            simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.AIWAYPOINTS, aiac.objectId, 0, myObjects);
            if (Definitions.logSendWaypoints && MainDialog.Instance.followedAi == aiac)
            {
                string x = "";
                for (int i = 0; i < wpArray.Length; i++)
                    x += wpArray[i].Altitude + "/" + wpArray[i].ktsSpeed + "/" + wpArray[i].Flags + ", ";
                profile.logIt(
                    aiac.callsign + " SendTaxiOutWaypointsToPlane " +
                    aiac.trafficState.ToString() + " " + x);
            }
        }

        /// <summary>
        /// Takeoff path. Points at altitude 0 are ground points with AGL altitude; all others are
        /// MSL points with requested speed but no computed vertical speed. The same last-point
        /// bookkeeping as taxi-out applies, so the route must not be empty.
        /// </summary>
        public void SendTakeoffWaypointsToPlane(AiAircraft aiac, List<GeoLocation> routeToTake)
        {
            // Have a look at the flight plan
            List<SIMCONNECT_DATA_WAYPOINT> flugwaypointList = new List<SIMCONNECT_DATA_WAYPOINT>();

            SIMCONNECT_DATA_WAYPOINT wp;
            int wpCount = 0;
            foreach (GeoLocation swp in routeToTake)
            {

                wp = new SIMCONNECT_DATA_WAYPOINT();
                if (swp.Altitude == 0)
                {
                    wp.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED |
                        (uint)SIMCONNECT_WAYPOINT_FLAGS.ALTITUDE_IS_AGL |
                        (uint)SIMCONNECT_WAYPOINT_FLAGS.ON_GROUND;
                }
                else
                {
                    wp.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED;
                }
                wp.Altitude = swp.Altitude;
                wp.Latitude = swp.Latitude;
                wp.Longitude = swp.Longitude;
                wp.ktsSpeed = swp.GroundSpeed;

                flugwaypointList.Add(wp);
                wpCount++;
            }
            // Set flight plan
            SIMCONNECT_DATA_WAYPOINT[] wpArray = new SIMCONNECT_DATA_WAYPOINT[flugwaypointList.Count];
            int j = 0;
            foreach (SIMCONNECT_DATA_WAYPOINT myWP in flugwaypointList)
            {
                wpArray[j++] = myWP;
            }

            aiac.lastRoutePointIdx = wpArray.Length;
            aiac.lastRoutePoint.Latitude = flugwaypointList[aiac.lastRoutePointIdx - 1].Latitude;
            aiac.lastRoutePoint.Longitude = flugwaypointList[aiac.lastRoutePointIdx - 1].Longitude;

            object[] myObjects = new object[wpArray.Length];
            wpArray.CopyTo(myObjects, 0);
            simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.AIWAYPOINTS, aiac.objectId, 0, myObjects);
            if (Definitions.logSendWaypoints && MainDialog.Instance.followedAi == aiac)
            {
                string x = "";
                for (int i = 0; i < wpArray.Length; i++)
                    x += wpArray[i].Altitude + "/" + wpArray[i].ktsSpeed + "/" + wpArray[i].Flags + ", ";
                profile.logIt(
                    aiac.callsign + " SendTakeoffWaypointsToPlane " +
                    aiac.trafficState.ToString() + " " + x);
            }
        }

        /// <summary>
        /// Use this WP injection only for arrivals
        /// </summary>
        /// <param name="aiac"></param>
        public void SendWaypointsToPlane(AiAircraft aiac)
        {
            // The counter is reset on every call, even when nothing is sent.
            aiac.obsoleteCount = 0;

            // While taking off or enroute, a next waypoint below 1500 ft is not sent at all.
            if (aiac.trafficState == TRAFFICSTATE.TAKEOFF ||
                aiac.trafficState == TRAFFICSTATE.ENROUTE)
            {
                // We were just a momemt ago flying... 
                if (aiac.nextWaypoint.Altitude < 1500)
                {
                    // we are taking of mean, set no wp yet
                    return;
                }
            }

            // While landing below 1750 ft AGL, a next waypoint lower than the aircraft is raised
            // to 200 ft below it. Example: at 2000 ft with the next point at 1200, the point
            // becomes 1800.
            if (aiac.trafficState == TRAFFICSTATE.LANDING &&
            aiac.currentLoc.AltAGL < 1750 && aiac.nextWaypoint.Altitude < aiac.currentLoc.Altitude)
                aiac.nextWaypoint.Altitude = aiac.currentLoc.Altitude - 200;
            
            // Nothing is sent once touchdown is set or while taxiing in.
            if (aiac.trafficState != TRAFFICSTATE.TOUCHDOWN_SET && 
                aiac.trafficState != TRAFFICSTATE.TAXI_IN)
            {
                //Have a look at the flight plan
                List<SIMCONNECT_DATA_WAYPOINT> flugwaypointList = new List<SIMCONNECT_DATA_WAYPOINT>();

                // Once, on TOUCHDOWN_PREPARED, a final approach fix is placed before the next
                // waypoint. It sits on the runway's extended centerline at half the aircraft's
                // distance, at half the current AGL and at the current speed. Example: 6 nm out at
                // 1200 ft AGL gives a fix 3 nm before the runway point at 600 ft AGL. The state
                // then moves to TOUCHDOWN_SET, so later calls send nothing.
                if (aiac.trafficState == TRAFFICSTATE.TOUCHDOWN_PREPARED)
                {
                    // Get the heading, which is against the runway
                    double y1 = GeoCalc.distanceFeet(aiac.currentLoc, aiac.runwayPoint.MyLocation);

                    // Reciprocal of the runway heading, so 90 becomes 270; values above 360 wrap.
                    double headingFaf = aiac.runwayPoint.heading + 180;
                    if (headingFaf > 360) headingFaf -= 360;
                    GeoLocation mywp1 = GeoCalc.FindPointAtDistanceFrom(aiac.runwayPoint.MyLocation, headingFaf, y1 / 2 / Definitions.NmInFeet);

                    SIMCONNECT_DATA_WAYPOINT wp1 = new SIMCONNECT_DATA_WAYPOINT();

                    wp1.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED |
                                (uint)SIMCONNECT_WAYPOINT_FLAGS.COMPUTE_VERTICAL_SPEED |
                                (uint)SIMCONNECT_WAYPOINT_FLAGS.ALTITUDE_IS_AGL;

                    wp1.Latitude = mywp1.Latitude;
                    wp1.Longitude = mywp1.Longitude;
                    wp1.Altitude = aiac.currentLoc.AltAGL / 2;
                    wp1.ktsSpeed = aiac.currentLoc.AirSpeed;
                    flugwaypointList.Add(wp1);
                    if (Definitions.logWaypoints)
                        System.Console.WriteLine(aiac.callsign + " final faf " +
                            y1 / 2 + "ft @" + GeoCalc.degreeBearing(aiac.currentLoc, mywp1) + " alt " + wp1.Altitude + "/" + aiac.currentLoc.AltAGL);

                    aiac.trafficState = TRAFFICSTATE.TOUCHDOWN_SET;
                    if (aiac.runwayPoint != null)
                    {
                        aiac.takeOffHeading = GeoCalc.DegreesToRadians(aiac.runwayPoint.heading);
                        aiac.assignedRunway = aiac.runwayPoint.RwId;
                        // Runway use is counted here, once per touchdown setup.
                        RunwayStats.Instance.AddRwyStat(aiac.runwayPoint.icao, aiac.runwayPoint.RwId);
                    }
                }
                // Always add the next waypoint
                flugwaypointList.Add(aiac.nextWaypoint);

                // Set Waypoints
                SIMCONNECT_DATA_WAYPOINT[] wpArray = new SIMCONNECT_DATA_WAYPOINT[flugwaypointList.Count];
                int i = 0;
                foreach (SIMCONNECT_DATA_WAYPOINT wp in flugwaypointList)
                {
                    wpArray[i++] = wp;
                }

                object[] myObjects = new object[wpArray.Length];
                wpArray.CopyTo(myObjects, 0);
                simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.AIWAYPOINTS, aiac.objectId, 0, myObjects);

                if (Definitions.logSendWaypoints && MainDialog.Instance.followedAi == aiac)
                {
                    string x = "";
                    for (i = 0; i < wpArray.Length; i++)
                        x += wpArray[i].Altitude + "/" + wpArray[i].ktsSpeed + "/" + wpArray[i].Flags + ", ";
                    profile.logIt(
                        aiac.callsign + " SendWaypointsToPlane " +
                        aiac.trafficState.ToString() + " " + x);
                }

            }
        }

        /// <summary>
        /// Sends live waypoints. realWorldRoute must not be null, because its count is read first.
        /// Normally every remaining route point is sent and the route list is emptied. On
        /// TOUCHDOWN_PREPARED at most one pattern point is sent instead, and the state moves to
        /// TOUCHDOWN_SET so later calls send nothing.
        /// </summary>
        public void SendWaypointListToPlane(AiAircraft aiac)
        {
            aiac.obsoleteCount = 0;
            int mCount = aiac.realWorldRoute.Count;
            if (aiac.trafficState == TRAFFICSTATE.TAKEOFF ||
                aiac.trafficState == TRAFFICSTATE.ENROUTE)
            {
                // We were just a momemt ago flying... 
                if (aiac.nextWaypoint.Altitude < 1500)
                {
                    // we are taking of mean, set no wp yet
                    return;
                }
            }

            if (aiac.trafficState != TRAFFICSTATE.TOUCHDOWN_SET &&
                aiac.trafficState != TRAFFICSTATE.TAXI_IN)
            {
                //Have a look at the flight plan
                List<SIMCONNECT_DATA_WAYPOINT> flugwaypointList = new List<SIMCONNECT_DATA_WAYPOINT>();

                if (aiac.trafficState == TRAFFICSTATE.TOUCHDOWN_PREPARED)
                {
                    // Get the heading, which is against the runway
                    double brg = GeoCalc.degreeBearing(aiac.currentLoc, aiac.runwayPoint.MyLocation);
                    double y1 = GeoCalc.distanceFeet(aiac.currentLoc, aiac.runwayPoint.MyLocation);
                    double dev = GeoCalc.GetAngleBetween(aiac.runwayPoint.heading, brg);
                    double newHead = aiac.currentLoc.Heading;
                    // A pattern point is added only when the runway point is more than 12000 ft
                    // away. Closer aircraft get nothing sent, though their state still changes.
                    if (y1 > 12000)
                    {
                        // Add a pattern waypoint
                        if (dev > 0)
                        {
                            newHead = brg + 15;
                            if (newHead > 360) newHead -= 360;
                        }
                        else
                        {
                            newHead = brg - 15;
                            if (newHead < 0) newHead += 360;
                        }

                        // Walks out along the new heading in 50 ft steps, up to 6000 ft, while the
                        // bearing to the runway keeps getting closer to the runway heading. The
                        // walk stops at the first step that does not bring it closer.
                        double currentDist = 50;
                        GeoLocation newPos = GeoCalc.FindPointAtDistanceFrom(
                            aiac.currentLoc,
                            newHead,
                            currentDist / Definitions.NmInFeet);
                        brg = GeoCalc.degreeBearing(newPos, aiac.runwayPoint.MyLocation);
                        double chkVal = brg;
                        double calVal = 360;
                        double calEnd = 0;
                        while (calVal > calEnd && currentDist < 6000)
                        {
                            chkVal = brg;
                            calVal = System.Math.Abs(GeoCalc.GetAngleBetween(chkVal, aiac.runwayPoint.heading));
                            brg = GeoCalc.degreeBearing(newPos, aiac.runwayPoint.MyLocation);
                            calEnd = System.Math.Abs(GeoCalc.GetAngleBetween(brg, aiac.runwayPoint.heading));
                            currentDist = currentDist + 50;
                            newPos = GeoCalc.FindPointAtDistanceFrom(
                            aiac.currentLoc,
                            newHead,
                            currentDist / Definitions.NmInFeet);
                        }

                        double dist = GeoCalc.distanceFeet(aiac.currentLoc, newPos);
                        // A point 600 ft or closer to the aircraft is not sent.
                        if (dist > 600)
                        {
                            SIMCONNECT_DATA_WAYPOINT wpt = new SIMCONNECT_DATA_WAYPOINT();
                            wpt.Flags = (uint)SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED |
                                (uint)SIMCONNECT_WAYPOINT_FLAGS.COMPUTE_VERTICAL_SPEED;

                            wpt.Latitude = newPos.Latitude;
                            wpt.Longitude = newPos.Longitude;
                            // AirSpeed / 60 * NmInFeet gives feet per minute, so timeSpan is in
                            // minutes and the point's altitude drops 650 ft per minute. Example:
                            // 120 kts covers 2 nm a minute, so 3000 ft takes about a quarter
                            // minute and the point is about 160 ft lower.
                            double kts = aiac.currentLoc.AirSpeed / 60 * Definitions.NmInFeet;
                            double timeSpan = dist / kts;
                            wpt.Altitude = System.Math.Round(newPos.Altitude - (timeSpan * 650), 0);
                            wpt.ktsSpeed = aiac.currentLoc.AirSpeed;
                            flugwaypointList.Add(wpt);
                        }
                    }

                    aiac.trafficState = TRAFFICSTATE.TOUCHDOWN_SET;
                    if (aiac.runwayPoint != null)
                    {
                        aiac.takeOffHeading = GeoCalc.DegreesToRadians(aiac.runwayPoint.heading);
                        aiac.assignedRunway = aiac.runwayPoint.RwId;
                        RunwayStats.Instance.AddRwyStat(aiac.runwayPoint.icao, aiac.runwayPoint.RwId);
                    }
                } 
                else
                {
                    // Send all remaining real world waypoints
                    for (int i = 0; i < mCount; i++)
                    {
                        // Index 0 is read and removed each time, so after the loop realWorldRoute
                        // is empty and the list holds the points in order.
                        flugwaypointList.Add(aiac.realWorldRoute[0]);
                        aiac.realWorldRoute.RemoveAt(0);
                    }
                }

                // Set Waypoints
                if (flugwaypointList.Count > 0)
                {
                    SIMCONNECT_DATA_WAYPOINT[] wpArray = new SIMCONNECT_DATA_WAYPOINT[flugwaypointList.Count];
                    int j = 0;
                    foreach (SIMCONNECT_DATA_WAYPOINT myWP in flugwaypointList)
                    {
                        wpArray[j++] = myWP;
                    }

                    object[] myObjects = new object[wpArray.Length];
                    wpArray.CopyTo(myObjects, 0);
                    simconnect.SetDataOnSimObject(MainDialog.DEFINITIONS.AIWAYPOINTS, aiac.objectId, 0, myObjects);

                    if (Definitions.logSendWaypoints && MainDialog.Instance.followedAi == aiac)
                    {
                        string x = "";
                        for (int i = 0; i < wpArray.Length; i++)
                            x += wpArray[i].Altitude + "/" + wpArray[i].ktsSpeed + "/" + wpArray[i].Flags + ", ";
                        profile.logIt(
                            aiac.callsign + " SendWaypointListToPlane " +
                            aiac.trafficState.ToString() + " " + x);
                    }

                    // The stored index is the count sent, and the stored point is the last one
                    // sent; both are updated only when something was sent.
                    aiac.lastRoutePointIdx = wpArray.Length;
                    aiac.lastRoutePoint.Latitude = flugwaypointList[aiac.lastRoutePointIdx - 1].Latitude;
                    aiac.lastRoutePoint.Longitude = flugwaypointList[aiac.lastRoutePointIdx - 1].Longitude;
                }
            }
        }

        #region Methods

        /// <summary>
        /// Drives a ground object toward newPos using slew axis rates. The heading rate turns
        /// toward the bearing of newPos and is limited to 0.5 per second before scaling; the
        /// forward rate comes from distance per second. If the bearing differs from the current
        /// heading by more than 0.8, forward and sideways rates are set to 0, so the object only
        /// turns. Each rate is scaled as sqrt(|rate| * factor), passed through LinearizeRate, and
        /// negated when the change is positive.
        /// </summary>
        private void SlewToPositionTaxi(GeoLocation oldPos, GeoLocation newPos, uint objectId, double passedSeconds,
            double altAboveGround, bool backwardAllowed)
        {
            // e is the distance in feet between the two positions.
            double e = GeoCalc.distanceFeet(
                oldPos.Latitude, oldPos.Longitude,
                newPos.Latitude, newPos.Longitude
                );
            double banken = GeoCalc.GetAngleBetweenRadians(newPos.Bank, oldPos.Bank);
            double umfaktor = banken / passedSeconds;
            int umrechnung = LinearizeRate(Convert.ToInt32(
                    System.Math.Sqrt(
                    System.Math.Abs(
                    umfaktor * 1.124e7
                    ))));

            if (umfaktor > 0) umrechnung *= -1;

            banken = GeoCalc.GetAngleBetweenRadians(newPos.Pitch, oldPos.Pitch);
            umfaktor = banken / passedSeconds;
            umrechnung = LinearizeRate(Convert.ToInt32(
                    System.Math.Sqrt(
                    System.Math.Abs(
                    umfaktor * 1.124e7
                    ))));

            if (umfaktor > 0) umrechnung *= -1;

            double diffAlt = newPos.Altitude - oldPos.Altitude;
            umfaktor = diffAlt / passedSeconds;
            umrechnung = LinearizeRate(Convert.ToInt32(
                    System.Math.Sqrt(
                    System.Math.Abs(
                    umfaktor * Definitions.FeetInMeters * 3.084e6
                    ))));
            if (umfaktor > 0) umrechnung *= -1;
            if (umrechnung <= 0 || altAboveGround > 0)
            {
                if (e < 0)
                {
                    simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_HEADING_SET, EncodeInt(0),
                        NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_HEADING_SET, EncodeInt(0),
                        NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_AHEAD_SET, EncodeInt(0),
                        NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    return;
                }
            }

            // setting slew speed ahead to x feeet per second
            double yBearing = GeoCalc.bearing(oldPos.Latitude, oldPos.Longitude, newPos.Latitude, newPos.Longitude);

            // turn towards the new position
            double ydiffBrg = GeoCalc.heading_delta(yBearing, oldPos.Heading);
            // Example: a bearing difference of 0.3 over 0.5 s gives 0.6, which is limited to 0.5;
            // sqrt(0.5 * 1.124e7) is about 2371.
            umfaktor = ydiffBrg / passedSeconds;
            umfaktor = limitValueMax(umfaktor, 0.5);
            umrechnung = LinearizeRate(Convert.ToInt32(
                    System.Math.Sqrt(
                    System.Math.Abs(
                    umfaktor * 1.124e7
                    ))));
            if (umfaktor > 0) umrechnung *= -1;
            simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_HEADING_SET, EncodeInt(umrechnung),
                NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

            // Instant 180-turn
            if (System.Math.Abs(ydiffBrg) > 0.8)
            {
                umrechnung = 0;
                simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_AHEAD_SET, EncodeInt(umrechnung),
                NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_SIDEWAYS_SET, EncodeInt(umrechnung),
                NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
            else
            {

                // The forward rate comes from distance per second, multiplied by FeetInMeters and
                // 45678 under the square root.
                umfaktor = e / passedSeconds;
                umrechnung = LinearizeRate(Convert.ToInt32(
                        System.Math.Sqrt(
                        System.Math.Abs(
                        umfaktor * Definitions.FeetInMeters * 45678
                        ))));
                // P3D bug: a plane won't go backwards when driving along a flightplan route
                if (umfaktor < 0)
                {
                    if (backwardAllowed)
                    {
                        umrechnung = -1 * umrechnung;
                    }
                    else
                        umrechnung = 0;
                }
                simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_AHEAD_SET, EncodeInt(umrechnung),
                    NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                //setting slew speed sideways to x feeet per second
                umrechnung = 0;
                simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_SIDEWAYS_SET, EncodeInt(umrechnung),
                    NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }
        }

        /// <summary>
        /// Clamps the magnitude to posLimit and keeps the sign. Example with 0.5: 0.7 gives 0.5,
        /// -0.9 gives -0.5, and 0.3 stays as it is.
        /// </summary>
        private double limitValueMax(double value, double posLimit)
        {
            if (value >= 0)
            {
                if (value > posLimit)
                    return posLimit;
            }
            else
            {
                if (System.Math.Abs(value) > posLimit)
                    return -1 * posLimit;
            }
            return value;
        }

        /// <summary>
        /// Raises the magnitude to at least posLimit and keeps the sign, treating zero as positive.
        /// Example with 2: 0.5 gives 2, -1 gives -2, 0 gives 2, and 5 stays as it is.
        /// </summary>
        private double limitValueMin(double value, double posLimit)
        {
            if (value >= 0)
            {
                if (value < posLimit)
                    return posLimit;
            }
            else
            {
                if (System.Math.Abs(value) < posLimit)
                    return -1 * posLimit;
            }
            return value;
        }
        /// <summary>
        /// Moves a replayed object from oldPos to newPos over passedSeconds by sending six slew
        /// rates: bank, pitch, altitude, heading, forward and sideways. Each rate is change per
        /// second, scaled by a square root and LinearizeRate, and negated when the change is
        /// positive. The altitude, forward and sideways rates are smoothed with retSet's averages
        /// and DampenRate. All rates are stored in retSet, so the next call dampens against them,
        /// and exceptions are logged.
        /// </summary>
        private void SlewToPositionBinPlayback(GeoLocation oldPos, GeoLocation newPos, uint objectId, double passedSeconds,
            SlewDataset retSet, double altAboveGround, bool backwardAllowed)
        {
            // construct a dataset which reflects all values
            try
            {
                double ydist = GeoCalc.distanceFeet(
                oldPos.Latitude, oldPos.Longitude,
                newPos.Latitude, newPos.Longitude
                );

                string da = "sec: " + passedSeconds +
                    " dist: " + ydist + " rate: " + ydist / passedSeconds;

                double ybanken = GeoCalc.GetAngleBetweenRadians(newPos.Bank, oldPos.Bank);
                double yumfaktor = ybanken / passedSeconds;
                // Example: a bank change of 0.1 over 1 s gives sqrt(0.1 * 1.124e7), about 1060.
                int yumrechnung = LinearizeRate(Convert.ToInt32(
                        System.Math.Sqrt(
                        System.Math.Abs(
                        yumfaktor * 1.124e7
                        ))));

                if (yumfaktor > 0) yumrechnung *= -1;
                // setting bank to change by per second
                // bank angle is defining the flight direction
                retSet.bankrate = yumrechnung;

                simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_BANK_SET, EncodeInt(retSet.bankrate),
                    NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);


                ybanken = GeoCalc.GetAngleBetweenRadians(newPos.Pitch, oldPos.Pitch);
                yumfaktor = ybanken / passedSeconds;
                yumrechnung = LinearizeRate(Convert.ToInt32(
                        System.Math.Sqrt(
                        System.Math.Abs(
                        yumfaktor * 1.124e7
                        ))));

                if (yumfaktor > 0) yumrechnung *= -1;
                // Bank is in radians here. Beyond pi/2 the object is upside down, and the pitch
                // rate's sign is flipped.
                if (System.Math.Abs(newPos.Bank) > System.Math.PI / 2) yumrechnung *= -1;
                retSet.pitchrate = yumrechnung;
                simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_PITCH_SET, EncodeInt(retSet.pitchrate),
                    NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);


                double ydiffAlt = newPos.Altitude - oldPos.Altitude;
                yumfaktor = ydiffAlt / passedSeconds;
                yumrechnung = LinearizeRate(Convert.ToInt32(
                        System.Math.Sqrt(
                        System.Math.Abs(
                        yumfaktor * Definitions.FeetInMeters * 3.084e6
                        ))));
              
                // Climbs of more than 5 ft are averaged over profile.VerticalAccuracy; any other
                // change clears that average, starting it over from the new rate.
                if (ydiffAlt > 5)
                {
                    yumrechnung = retSet.AverageValue(retSet.dampenVertical, yumrechnung,
                        profile.VerticalAccuracy);
                } else
                {
                    retSet.ClearAverage(retSet.dampenVertical, yumrechnung);
                }
                if (yumfaktor > 0) yumrechnung *= -1;
                retSet.altrate = DampenRate(retSet.altrate, yumrechnung);
                // A positive value here is a descent, so descents are sent only when
                // altAboveGround is above 0, while climb and level rates are always sent. The
                // value sent is the dampened retSet.altrate.
                if (yumrechnung <= 0 || altAboveGround > 0)
                    simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_ALT_SET, EncodeInt(retSet.altrate),
                                    NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                // setting heading to change by
                // now compute the difference between oldPos.Heading and newPos.Heading

                double yheading_diff = GeoCalc.heading_delta(newPos.Heading, oldPos.Heading);

                yumfaktor = yheading_diff / passedSeconds;
                yumrechnung = LinearizeRate(Convert.ToInt32(
                        System.Math.Sqrt(
                        System.Math.Abs(
                        yumfaktor * 1.124e7
                        ))));
                if (yumfaktor > 0) yumrechnung *= -1;

                retSet.headingrate = yumrechnung;
                simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_HEADING_SET, EncodeInt(retSet.headingrate),
                    NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                // setting slew speed ahead to x feeet per second
                double yBearing = GeoCalc.bearing(oldPos.Latitude, oldPos.Longitude, newPos.Latitude, newPos.Longitude);
                double ydiffBrg = GeoCalc.heading_delta(yBearing, newPos.Heading);


                // The travelled distance is split into a part along the heading (cosine) and a
                // part across it (sine), so the heading delta is treated as radians. Example: 100
                // ft at 0.1 off the heading gives about 99.5 ft forward and 10 ft sideways.
                double a = System.Math.Cos(ydiffBrg) * ydist;
                double b = System.Math.Sin(ydiffBrg) * ydist;
                yumfaktor = a / passedSeconds;
                yumrechnung = LinearizeRate(Convert.ToInt32(
                        System.Math.Sqrt(
                        System.Math.Abs(
                        yumfaktor * Definitions.FeetInMeters * 45678
                        ))));

                // The forward rate is averaged over profile.ForwardAccuracy before its sign is
                // applied.
                yumrechnung = retSet.AverageValue(retSet.dampenForward, yumrechnung,
                    profile.ForwardAccuracy);
                // Movement behind the heading is reversed only when backwardAllowed is set;
                // otherwise the forward speed is 0.
                if (yumfaktor < 0)
                {
                    if (backwardAllowed)
                    {
                        yumrechnung = -1 * yumrechnung;
                    }
                    else
                        yumrechnung = 0;
                }

                retSet.forwardrate = DampenRate(retSet.forwardrate, yumrechnung);
                da = da + " rate: " + retSet.forwardrate;
                simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_AHEAD_SET, EncodeInt(retSet.forwardrate),
                    NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                //setting slew speed sideways to x feeet per second
                yumfaktor = b / passedSeconds;
                yumrechnung = LinearizeRate(Convert.ToInt32(
                        System.Math.Sqrt(
                        System.Math.Abs(
                        yumfaktor * Definitions.FeetInMeters * 45678
                        ))));

                // The sideways rate is averaged over profile.SidewaysAccuracy, and positive values
                // are negated afterwards.
                yumrechnung = retSet.AverageValue(retSet.dampenSideways, yumrechnung,
                    profile.SidewaysAccuracy);
                
                if (yumfaktor > 0) yumrechnung *= -1;
                retSet.sidewaysrate = DampenRate(retSet.sidewaysrate, yumrechnung);
                simconnect.TransmitClientEvent(objectId, EVENTS.AXIS_SLEW_SIDEWAYS_SET, EncodeInt(retSet.sidewaysrate),
                    NOTIFICATION_GROUPS.GROUP_SLEW, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            } catch (Exception ex)
            {
                profile.logIt("SlewToPositionBinPlayback " + ex.Message + " " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Clamps to ±16383 and maps negative values into the uint range for the event data.
        /// Example: 20000 becomes 16383, and -100 becomes 4294967295 - 100 = 4294967195.
        /// </summary>
        private uint EncodeInt(int val)
        {
            if (val > 16383) val = 16383;
            if (val < -16383) val = -16383;
            if (val >= 0)
            {
                return Convert.ToUInt32(val);
            }
            else
            {
                return Convert.ToUInt32(((UInt32.MaxValue - 0) + val));
            }
        }

        /// <summary>
        /// this method tries to respect compessation for high rates
        /// meaning, a high difference cause a high acceleration in the opposite direction
        /// reduce this effect by halving high differences
        /// increasing low positve distances
        /// </summary>
        /// <param name="rate1"></param>
        /// <param name="rate2"></param>
        /// <returns></returns>
        private int DampenRate(int rate1, int rate2)
        {
            // When the sign reverses, the new rate is divided by the size of the jump, so
            // reversals shrink to near zero; rates of the same sign or zero pass through
            // unchanged. Example: going from -100 to 300 gives 300/400 = 0.75, rounded to 1; going
            // from -10 to 10 gives 0.5, rounded to even 0.
            if (rate1 < 0 && rate2 > 0)
            {
                double faktor = 1d / (rate2 - rate1);
                if (faktor > 1) faktor = .15;
                return Convert.ToInt32(rate2 * faktor);
            }
            else if (rate1 > 0 && rate2 < 0)
            {
                double faktor = 1d / (rate1 - rate2);
                if (faktor > 1) faktor = .15;
                return Convert.ToInt32(rate2 * faktor);
            }
            else return rate2;
        }

        /// <summary>
        /// Above 10000 only a fifth of the excess is kept. Example: 15000 becomes 11000.
        /// EncodeInt's cap of 16383 is reached only from an input of 41915.
        /// </summary>
        private int LinearizeRate(int rate)
        {
            if (rate > 10000)
            {
                double state = rate - 10000;
                state = 10000 + (state * 0.2);
                return Convert.ToInt32(state);
            }
            else return rate;
        }

        #endregion
        /// <summary>
        /// Searches liveAI, then staticAircraft, then offlineTraffic, and returns the first
        /// aircraft with this id, or null.
        /// </summary>
        public AiAircraft getAiAircraft(uint objectId)
        {
            foreach (AiAircraft ac in liveAI)
            {
                if (ac.objectId == objectId)
                {
                    return ac;
                }
            }

            foreach (AiAircraft ac in staticAircraft)
            {
                if (ac.objectId == objectId)
                {
                    return ac;
                }
            }
            foreach (AiAircraft ac in offlineTraffic)
            {
                if (ac.objectId == objectId)
                {
                    return ac;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches only liveAI and staticAircraft, so offline traffic is never found by icao24.
        /// </summary>
        public AiAircraft getAiAircraft(string icao24)
        {
            foreach (AiAircraft ac in liveAI)
            {
                if (ac.icao24.Equals(icao24))
                {
                    return ac;
                }

            }

            foreach (AiAircraft ac in staticAircraft)
            {
                if (ac.icao24.Equals(icao24))
                {
                    return ac;
                }

            }

            return null;
        }

        /// <summary>
        /// Stop all data loops & remove all aircraft
        /// </summary>
        public void RemoveAllAi()
        {
            // For every aircraft in all three lists, stops its data request if one is bound,
            // removes its attachments and removes the sim object, then empties the list. Engine
            // effects are removed for live and static aircraft; for offline aircraft, chaser
            // objects and their position requests are removed.
            foreach (AiAircraft ac in liveAI)
            {
                // A bound request id of 0 is skipped.
                if ((uint)ac.boundDataRequest() != 0)
                    simconnect.RequestDataOnSimObject(
                        ac.boundDataRequest(),
                        ac.boundDefinition,
                        ac.objectId,
                        SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                ac.ClearAttachments(simconnect);
                ac.RemoveEngineEffects(simconnect);
                simconnect.AIRemoveObject(ac.objectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
            }
            liveAI.Clear();

            foreach (AiAircraft ac in staticAircraft)
            {
                if ((uint)ac.boundDataRequest() != 0)
                    simconnect.RequestDataOnSimObject(
                        ac.boundDataRequest(),
                        ac.boundDefinition,
                        ac.objectId,
                        SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                ac.ClearAttachments(simconnect);
                ac.RemoveEngineEffects(simconnect);
                simconnect.AIRemoveObject(ac.objectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
            }
            staticAircraft.Clear();

            foreach (AiAircraft ac in offlineTraffic)
            {
                if ((uint)ac.boundDataRequest() != 0)
                    simconnect.RequestDataOnSimObject(
                        ac.boundDataRequest(),
                        ac.boundDefinition,
                        ac.objectId,
                        SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                // A chaser is handled only when both its request and its object id are nonzero and
                // the id differs from Definitions.createId.
                if (ac.chaserLoopRequest != 0 && ac.chaserObjectId != 0 && ac.chaserObjectId != Definitions.createId)
                {
                    simconnect.RequestDataOnSimObject(
                        ac.chaserLoopRequest,
                        MainDialog.DEFINITIONS.AC_POSITIONSTRUCT,
                        ac.chaserObjectId,
                        SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                    simconnect.AIRemoveObject(ac.chaserObjectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
                }
                ac.ClearAttachments(simconnect);
                simconnect.AIRemoveObject(ac.objectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
            }
            offlineTraffic.Clear();
        }

        /// <summary>
        /// Takes the aircraft with objectId out of the first list that holds it (live, then static,
        /// then offline). It then releases everything attached to it: the data request, the chaser,
        /// attachments, engine effects and gate flags. The sim object itself stays; removeAI
        /// removes it after calling this method.
        /// </summary>
        public void StopDataLoops(uint objectId)
        {
            AiAircraft ac = null;
            foreach (AiAircraft z in liveAI)
            {
                if (z.objectId == objectId)
                {
                    ac = z;
                    // The loop breaks right after Remove, because continuing a foreach over a
                    // changed list throws.
                    liveAI.Remove(z);
                    break;
                }
            }
            if (ac == null)
            {
                foreach (AiAircraft z in staticAircraft)
                {
                    if (z.objectId == objectId)
                    {
                        ac = z;
                        staticAircraft.Remove(z);
                        break;
                    }
                }
            }
            if (ac == null)
            {
                foreach (AiAircraft z in offlineTraffic)
                {
                    if (z.objectId == objectId)
                    {
                        ac = z;
                        offlineTraffic.Remove(z);
                        break;
                    }
                }
            }
            if (ac != null)
            {
                if (Definitions.logRemoves)
                    profile.logIt(" " + ac.callsign + " " + ac.title);
                if ((uint)ac.boundDataRequest() != 0)
                    simconnect.RequestDataOnSimObject(
                        ac.boundDataRequest(),
                        ac.boundDefinition,
                        objectId,
                        SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                if (ac.chaserLoopRequest != 0 && ac.chaserObjectId != 0 && ac.chaserObjectId != Definitions.createId)
                {
                    simconnect.RequestDataOnSimObject(
                        ac.chaserLoopRequest,
                        MainDialog.DEFINITIONS.AC_POSITIONSTRUCT,
                        ac.chaserObjectId,
                        SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                    simconnect.AIRemoveObject(ac.chaserObjectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
                }
                ac.ClearAttachments(simconnect);
                ac.RemoveEngineEffects(simconnect);
                // The chained assignment clears both Occupied and Static on each gate.
                if (ac.arrivalGate != null) ac.arrivalGate.Occupied = ac.arrivalGate.Static = false;
                if (ac.departureGate != null) ac.departureGate.Occupied = ac.departureGate.Static = false;
            }
        }

        /// <summary>
        /// who is used only in the log line. The data loops are stopped before the object is
        /// removed.
        /// </summary>
        public void removeAI(uint objectId, uint who)
        {
            if (Definitions.logRemoves)
            {
                profile.logIt("Remove a " + who + ":" + objectId);
                if (MainDialog.Instance.followedAi != null &&
                    MainDialog.Instance.followedAi.objectId == objectId)
                {
                    profile.logIt(" watched ");
                }
            }
            StopDataLoops(objectId);
            simconnect.AIRemoveObject(objectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
        }

        /// <summary>
        /// Stops the aircraft's data request, timestamps it and moves it to staticAircraft. It is
        /// added to the static list even when it was not in liveAI. The loop returns right after
        /// the removal, so the foreach never continues over the changed list.
        /// </summary>
        public void MakeAiStatic(AiAircraft airc)
        {
            if ((uint)airc.boundDataRequest() != 0)
                simconnect.RequestDataOnSimObject(
                    airc.boundDataRequest(),
                    airc.boundDefinition,
                    airc.objectId,
                    SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
            airc.parkTimestamp = DateTime.Now;
            staticAircraft.Add(airc);
            foreach (AiAircraft z in liveAI)
            {
                if (airc.objectId == z.objectId)
                {
                    liveAI.Remove(z);
                    return;
                }

            }
        }

        /// <summary>
        /// Returns true when any offline aircraft has this object id.
        /// </summary>
        public bool IsOfflineId(uint aiId)
        {
            foreach (AiAircraft x in offlineTraffic)
            {
                if (x.objectId == aiId)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the next aircraft off createSimObjectFIFO as the one whose creation failed. When
        /// logRemoves is on, it logs the aircraft's position and plan file; either way it frees the
        /// aircraft's gates. Returns the aircraft, or null if the queue was empty.
        /// </summary>
        public AiAircraft HandleCreateError(bool tryCreateAsObject, uint exception)
        {
            AiAircraft exAc;
            if (Instance.createSimObjectFIFO.TryDequeue(out exAc))
            {
                if (Definitions.logRemoves)
                {
                    profile.logIt("Failed to create " + exAc.callsign +
                        ": " + exception + " - " + exAc.title);
                    // In LIVE mode the SimConnect startLocation is logged; otherwise startLoc is
                    // logged.
                    if (profile.mode == OPERATION_MODE.LIVE)
                    {
                        profile.logIt("   at " + exAc.startLocation.Latitude + ", " + exAc.startLocation.Longitude +
                        ", " + exAc.startLocation.Altitude + ", " + exAc.startLocation.Airspeed + ", " +
                        exAc.startLocation.OnGround);
                    }
                    else
                    {
                        profile.logIt("   at " + exAc.startLoc.Latitude + ", " + exAc.startLoc.Longitude +
                        ", " + exAc.startLoc.Altitude + ", " + exAc.startLoc.AirSpeed + ", " +
                        exAc.startLoc.OnGround);
                    }

                    if (exAc.aifp != null)
                    {
                        try
                        {
                            if (File.Exists(exAc.aifp.flightPlanFile))
                            {
                                profile.logIt("fppos: " + exAc.aifp.fpPos);
                                // Read errors are swallowed, so logging the plan file cannot stop
                                // the gate cleanup below.
                                using (StreamReader sr = new StreamReader(exAc.aifp.flightPlanFile, System.Text.Encoding.Default, true))
                                {
                                    String line;
                                    while ((line = sr.ReadLine()) != null)
                                        profile.logIt(line);
                                }
                            }
                        }
                        catch
                        { }
                    }
                }
                if (exAc.arrivalGate != null) exAc.arrivalGate.Occupied = false;
                if (exAc.departureGate != null) exAc.departureGate.Occupied = false;

                // If an ifr helicopter cannot be created, try it with basic stuff...
                if (exAc.isHelicopter && exception == 36)
                {
                    // A helicopter failing with exception code 36 is retried as a simulated
                    // object. replaceObject makes DispatchOfflineTrafficOutbound put it into
                    // HOVER_TO_DEPART_PREPARED instead of giving it an IFR plan.
                    exAc.replaceObject = true;
                    exAc.startLocation = new SIMCONNECT_DATA_INITPOSITION();
                    exAc.startLocation.Latitude = exAc.startLoc.Latitude;
                    exAc.startLocation.Longitude = exAc.startLoc.Longitude;
                    exAc.startLocation.Heading = exAc.startLoc.Heading;
                    exAc.startLocation.Altitude = 20000;
                    exAc.startLocation.OnGround = 1;
                    exAc.isSimpleObject = true;
                    // It is placed on the ground at its start location with the same 20000 and
                    // OnGround pair as parked aircraft, and queued again right after the request.
                    simconnect.AICreateSimulatedObject(exAc.title, exAc.startLocation, DATA_REQUESTS.CREATE_OFFLINE_AIRCRAFT);
                    Instance.createSimObjectFIFO.Enqueue(exAc);
                }
                return exAc;
            }
            return null;
        }

        /// <summary>
        /// Left-pads with zeros to four digits. Example: 7 gives 0007, 42 gives 0042, and 12345
        /// stays as it is.
        /// </summary>
        private string make4Digits(int val)
        {
            string erg = val + "";
            if (val < 1000)
            {
                erg = "0" + erg;
            }
            if (val < 100)
            {
                erg = "0" + erg;
            }
            if (val < 10)
            {
                erg = "0" + erg;
            }
            return erg;
        }

        /// <summary>
        /// Scans linearly for the lowest offset whose request id (base plus offset) no liveAI
        /// aircraft holds, up to id 2999, and returns -1 when all are taken. Example: with offsets
        /// 0, 1 and 3 taken, it returns 2.
        /// </summary>
        public int GetFreeDataRequestOffset()
        {
            DATA_REQUESTS baseData = DATA_REQUESTS.NATIVE_AI_DATA_BASE;
            int df = 0;
            while (((int)baseData + df) <= 2999)
            {
                bool found = false;
                foreach (AiAircraft aiac in liveAI)
                {
                    if ((int)aiac.boundDataRequest() == ((int)baseData + df))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found) return df;
                df++;

            }
            return -1;
        }
        /// <summary>
        /// The same scan for the offline range, up to id 5999, checked only against offlineTraffic.
        /// </summary>
        public int GetFreeOfflineDataRequestOffset()
        {
            DATA_REQUESTS baseData = DATA_REQUESTS.OFFLINE_AI_DATA_BASE;
            int df = 0;
            while (((int)baseData + df) <= 5999)
            {
                bool found = false;
                foreach (AiAircraft aiac in offlineTraffic)
                {
                    if ((int)aiac.boundDataRequest() == ((int)baseData + df))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found) return df;
                df++;

            }
            return -1;
        }

        /// <summary>
        /// Same scheme for the melbetraFDE helicopter range, up to id 6999, checked against offline
        /// traffic.
        /// </summary>
        public int GetFreeFsxHeloDataRequestOffset()
        {
            DATA_REQUESTS baseData = DATA_REQUESTS.FSX_HELO_DATA_BASE;
            int df = 0;
            while (((int)baseData + df) <= 6999)
            {
                bool found = false;
                foreach (AiAircraft aiac in offlineTraffic)
                {
                    if ((int)aiac.boundDataRequest() == ((int)baseData + df))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found) return df;
                df++;

            }
            return -1;
        }

        /// <summary>
        /// Null and strings of len characters or fewer are returned unchanged; longer strings keep
        /// their first len characters.
        /// </summary>
        public string CutToLength(string source, int len)
        {
            if (source == null || source.Length <= len)
            {
                return source;
            }
            else
                return source.Substring(0, len);
        }

        /// <summary>
        /// Gives a live aircraft an ATC flight plan. Departure and destination come from the
        /// database or are searched around projected points; unlike dispatchWithFlightPlan, the
        /// search runs even without AllowArtificialAi. The plan cruises at the start altitude with
        /// the start location as its only waypoint, and it is written to file and set on objectId,
        /// which must already be bound. Any exception is swallowed without logging.
        /// </summary>
        private void SetFlightPlanForLiveAi(AiAircraft newAc)
        {
            try
            {
                string from = newAc.fromICAO;
                string to = newAc.toICAO;

                double reciprocalHeading = newAc.heading - 180;
                if (reciprocalHeading < 0) reciprocalHeading += 360;

                double bonusDist = 0;
                AirportInformation fromAp = profile.rwDB.GetAirport(from);

                if (newAc.range == 0)
                {
                    newAc.range = 2000;
                    newAc.runwayLength = 6000;
                }
                // find the start airport
                if (fromAp == null && newAc.range > 0)
                {
                    if (newAc.verticalSpeed > 1000)
                    {
                        double climb = (newAc.altitude / 30000) * 100;
                        GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(newAc.startLoc, reciprocalHeading, climb);
                        fromAp = profile.rwDB.GetClosestHub(searchLoc, 2000, newAc.runwayLength);
                    }
                    else
                    {
                        if (newAc.verticalSpeed < -1000)
                        {
                            // Descend from outside range
                            double climb = rnd.Next(
                            Convert.ToInt32(newAc.range * 0.25),
                            Convert.ToInt32(newAc.range * 0.75));
                            GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(newAc.startLoc, reciprocalHeading, climb);
                            fromAp = profile.rwDB.GetClosestHub(searchLoc, 2000, newAc.runwayLength);

                        }
                        else
                        {
                            int climb = rnd.Next(
                                Convert.ToInt32(newAc.range * 0.25),
                                Convert.ToInt32(newAc.range * 0.75));
                            double tripdistance = rnd.Next(50, climb);
                            bonusDist = climb - tripdistance;
                            GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(newAc.startLoc, reciprocalHeading, tripdistance);
                            fromAp = profile.rwDB.GetClosestHub(searchLoc, 2000, newAc.runwayLength);
                        }
                    }

                    if (fromAp == null)
                        fromAp = profile.rwDB.GetHubInBox(newAc.startLoc, newAc.range, newAc.range * 0.5, newAc.runwayLength, false);
                }
                if (fromAp != null)
                {
                    newAc.fromICAO = fromAp.icao;
                    newAc.fromDescription = profile.GetAirportDescriptionForIcao(newAc.fromICAO);
                    // find the destination airport
                    AirportInformation toAp = profile.rwDB.GetAirport(to);
                    // The destination search uses the same projections ahead along the heading as
                    // dispatchWithFlightPlan, with the GetHubInBox fallback.
                    if (toAp == null)
                    {
                        if (newAc.verticalSpeed > 1000)
                        {
                            // Climb outbound
                            bonusDist = rnd.Next(
                           Convert.ToInt32(newAc.range * 0.25),
                           Convert.ToInt32(newAc.range * 0.75));
                            GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(newAc.startLoc, newAc.heading, bonusDist);
                            toAp = profile.rwDB.GetClosestHub(searchLoc, 2000, newAc.runwayLength);
                        }
                        else
                        {
                            if (newAc.verticalSpeed < -1000)
                            {
                                double descent = (newAc.altitude / 30000) * 100;
                                GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(newAc.startLoc, newAc.heading, descent);
                                toAp = profile.rwDB.GetClosestHub(searchLoc, 200, newAc.runwayLength);
                            }
                            else
                            {
                                GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(newAc.startLoc, newAc.heading, bonusDist);
                                toAp = profile.rwDB.GetClosestHub(searchLoc, 2000, newAc.runwayLength);
                            }
                        }

                        if (toAp == null)
                            toAp = profile.rwDB.GetHubInBox(newAc.startLoc, newAc.range, newAc.range * 0.5, newAc.runwayLength, false);
                    }
                    if (toAp != null)
                    {
                        newAc.toICAO = toAp.icao;
                        newAc.toDescription = profile.GetAirportDescriptionForIcao(newAc.toICAO);

                        // Get crusing altitude in thousands
                        int cruise = Convert.ToInt32(newAc.startLoc.Altitude);

                        newAc.aifp = new AiFlightPlan(fromAp.icao,
                                        fromAp.latitude,
                                        fromAp.longitude,
                                        toAp.icao,
                                        toAp.latitude,
                                        toAp.longitude,
                                        cruise);
                        newAc.aifp.waypoints.Add(newAc.startLoc);
                        newAc.aifp.writeIFRPlanToFile();
                        simconnect.AISetAircraftFlightPlan(newAc.objectId, newAc.aifp.flightPlanFile, DATA_REQUESTS.SET_FLIGHTPLAN);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Re-plans an aircraft already in the sim around its current position. Airports are
        /// resolved as in dispatchWithFlightPlan, but the searches start from currentLoc, the
        /// current altitude is used as cruise, and there is no parking case. With create set, the
        /// result is queued for RouteFinderTimer_Tick, which creates or updates the object
        /// depending on its id. Exceptions are logged.
        /// </summary>
        public void UpdateFlightPlan(AiAircraft existingAc, bool create)
        {
            try
            {
                string from = existingAc.fromICAO;
                string to = existingAc.toICAO;
                if (Definitions.logCreates)
                    profile.logIt(
                    DateTime.Now.ToString("HH:mm:ss") +
                    " Update " + existingAc.callsign + " " +
                    existingAc.originalFrom + " - " + existingAc.originalTo + " -> " +
                       from + " - " + to);
                // The codes are saved before any search can replace them, and they are logged on
                // the next update.
                existingAc.originalFrom = from;
                existingAc.originalTo = to;

                double reciprocalHeading = existingAc.heading - 180;
                if (reciprocalHeading < 0) reciprocalHeading += 360;

                double bonusDist = 0;
                AirportInformation fromAp = profile.rwDB.GetAirport(from);
                if (profile.Datasource == DATASOURCE.REALTRAFFIC)
                {
                    if (fromAp == null && from != null && from.Length >= 4) existingAc.overrideAirports = true;
                }

                if (existingAc.range == 0)
                {
                    existingAc.range = 2000;
                    existingAc.runwayLength = 6000;
                }
                // find the start airport
                if (fromAp == null && profile.AllowArtificialAi && existingAc.range > 0)
                {
                    if (existingAc.verticalSpeed > 1000)
                    {
                        double climb = (existingAc.altitude / 30000) * 100;
                        GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(existingAc.currentLoc, reciprocalHeading, climb);
                        fromAp = profile.rwDB.GetClosestHub(searchLoc, 2000, existingAc.runwayLength);
                    }
                    else
                    {
                        if (existingAc.verticalSpeed < -1000)
                        {
                            // Descend from outside range
                            double climb = rnd.Next(
                            Convert.ToInt32(existingAc.range * 0.25),
                            Convert.ToInt32(existingAc.range * 0.75));
                            GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(existingAc.currentLoc, reciprocalHeading, climb);
                            fromAp = profile.rwDB.GetClosestHub(searchLoc, 2000, existingAc.runwayLength);

                        }
                        else
                        {
                            int climb = rnd.Next(
                                Convert.ToInt32(existingAc.range * 0.25),
                                Convert.ToInt32(existingAc.range * 0.75));
                            double tripdistance = rnd.Next(50, climb);
                            bonusDist = climb - tripdistance;
                            GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(existingAc.currentLoc, reciprocalHeading, tripdistance);
                            fromAp = profile.rwDB.GetClosestHub(searchLoc, 2000, existingAc.runwayLength);
                        }
                    }

                    if (fromAp == null)
                        fromAp = profile.rwDB.GetHubInBox(existingAc.currentLoc, existingAc.range, existingAc.range * 0.5, existingAc.runwayLength, false);
                }
                if (fromAp != null)
                {
                    existingAc.fromICAO = fromAp.icao;
                    existingAc.fromDescription = profile.GetAirportDescriptionForIcao(existingAc.fromICAO);
                    // find the destination airport
                    AirportInformation toAp = profile.rwDB.GetAirport(to);
                    if (profile.Datasource == DATASOURCE.REALTRAFFIC && toAp == null && to != null && to.Length >= 4) existingAc.overrideAirports = true;
                    if (toAp == null && profile.AllowArtificialAi)
                    {
                        if (existingAc.verticalSpeed > 1000)
                        {
                            // Climb outbound
                            bonusDist = rnd.Next(
                           Convert.ToInt32(existingAc.range * 0.25),
                           Convert.ToInt32(existingAc.range * 0.75));
                            GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(existingAc.currentLoc, existingAc.heading, bonusDist);
                            toAp = profile.rwDB.GetClosestHub(searchLoc, 2000, existingAc.runwayLength);
                        }
                        else
                        {
                            if (existingAc.verticalSpeed < -1000)
                            {
                                double descent = (existingAc.altitude / 30000) * 100;
                                GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(existingAc.currentLoc, existingAc.heading, descent);
                                toAp = profile.rwDB.GetClosestHub(searchLoc, 200, existingAc.runwayLength);
                            }
                            else
                            {
                                GeoLocation searchLoc = GeoCalc.FindPointAtDistanceFrom(existingAc.currentLoc, existingAc.heading, bonusDist);
                                toAp = profile.rwDB.GetClosestHub(searchLoc, 2000, existingAc.runwayLength);
                            }
                        }

                        if (toAp == null)
                            toAp = profile.rwDB.GetHubInBox(existingAc.currentLoc, existingAc.range, existingAc.range * 0.5, existingAc.runwayLength, false);
                    }
                    if (toAp != null)
                    {
                        if (Definitions.logCreates)
                        {
                            profile.logIt(
                                "plan <" + existingAc.title + "> <" + existingAc.callsign + ">");
                        }

                        existingAc.fromICAO = fromAp.icao;
                        existingAc.fromDescription = profile.GetAirportDescriptionForIcao(existingAc.fromICAO);
                        existingAc.toICAO = toAp.icao;
                        existingAc.toDescription = profile.GetAirportDescriptionForIcao(existingAc.toICAO);

                        // Get crusing altitude in thousands
                        int cruise = Convert.ToInt32(existingAc.currentLoc.Altitude);

                        existingAc.aifp = new AiFlightPlan(fromAp.icao,
                                        fromAp.latitude,
                                        fromAp.longitude,
                                        toAp.icao,
                                        toAp.latitude,
                                        toAp.longitude,
                                        cruise);

                        // Add at most two waypoints for the first and second hop

                        double fromDist = GeoCalc.distanceFeet(existingAc.currentLoc, fromAp.MyLocation);
                        double toDist = GeoCalc.distanceFeet(existingAc.currentLoc, toAp.MyLocation);

                        // In SIMAI straight routing, fpPos is set to the point count right after
                        // the current position is added. Example: a departure point plus the
                        // current position gives fpPos 2; without the departure point it is 1.
                        if (profile.mode == OPERATION_MODE.SIMAI)
                        {
                            if (profile.RouteType == ROUTING_TYPE.STRAIGHT || Definitions.Instance.Datasource == DATASOURCE.OPENSKY)
                            {
                                // Destroy the tragetcities flight plan and build your own
                                existingAc.aifp.waypoints.Clear();
                                if (fromDist < 35 * Definitions.NmInFeet)
                                {
                                    // Add a waypoint after departure
                                    double bearing = GeoCalc.degreeBearing(fromAp.MyLocation, existingAc.startLoc);
                                    GeoLocation wp = GeoCalc.FindPointAtDistanceFrom(fromAp.MyLocation, bearing, 40);
                                    existingAc.aifp.waypoints.Add(wp);

                                }
                                // Add a sim waypoint
                                existingAc.aifp.waypoints.Add(existingAc.startLoc);
                                existingAc.aifp.fpPos = Convert.ToDouble(existingAc.aifp.waypoints.Count);
                                if (toDist > 80 * Definitions.NmInFeet)
                                {
                                    // Add a waypoint before arrival
                                    double bearing = GeoCalc.degreeBearing(toAp.MyLocation, existingAc.startLoc);
                                    GeoLocation wp = GeoCalc.FindPointAtDistanceFrom(toAp.MyLocation, bearing, 60);
                                    existingAc.aifp.waypoints.Add(wp);

                                }
                            }
                        }

                        if (profile.mode == OPERATION_MODE.HYBRID)
                        {
                            // And destroy the tragetcities flight plan and build your own
                            existingAc.aifp.waypoints.Clear();
                            existingAc.aifp.waypoints.Add(existingAc.startLoc);
                            existingAc.aifp.fpPos = 1;
                        }

                        if (create) MainDialog.Instance.EnqueueRouteRequest(existingAc);

                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                profile.logIt("UpdateFlightPlan: Exception " + ex.Message + " " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the first other live aircraft that meets every test: above 2000 ft AGL,
        /// velocityZ within 60 of master's, the same assigned runway, within 7 nm, within 30
        /// degrees of master's heading, within 2000 ft in altitude and heading within 45 degrees of
        /// master. Returns null otherwise. master.assignedRunway must not be null, because Equals
        /// is called on it.
        /// </summary>
        public AiAircraft GetTrafficConflict(AiAircraft master)
        {
            if (master.currentLoc != null)
            {
                for (int i = 0; i < liveAI.Count; i++)
                {
                    if (liveAI[i].objectId != master.objectId &&
                        liveAI[i].currentLoc != null)
                    {

                        if (liveAI[i].currentLoc.AltAGL > 2000 &&
                            System.Math.Abs(liveAI[i].velocityZ - master.velocityZ) < 60
                        && master.assignedRunway.Equals(liveAI[i].assignedRunway))
                        {
                            // Detect abeam
                            double dist = GeoCalc.distanceFeet(master.currentLoc,
                                liveAI[i].currentLoc) / Definitions.NmInFeet;

                            if (dist < 7)
                            {
                                double brg = GeoCalc.degreeBearing(master.currentLoc, liveAI[i].currentLoc);
                                double delta = GeoCalc.GetAngleBetween(master.currentLoc.Heading, brg);

                                if (System.Math.Abs(delta) < 30)
                                {
                                    // at least looks forward
                                    double dAlt = liveAI[i].currentLoc.Altitude - master.currentLoc.Altitude;

                                    if (System.Math.Abs(dAlt) < 2000)
                                    {
                                            double brg2 = GeoCalc.GetAngleBetween(
                                                master.currentLoc.Heading,
                                                liveAI[i].currentLoc.Heading);
                                        if (System.Math.Abs(brg2) < 45)
                                            {
                                                // Old timer go away, he is in the way
                                                return (liveAI[i]);
                                            }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Clears trafficConflict on every live aircraft whose conflict is this aircraft.
        /// </summary>
        public void removeConflicts(AiAircraft aircraft)
        {
            foreach (AiAircraft ac in liveAI)
            {
                if (ac.trafficConflict == aircraft)
                    ac.trafficConflict = null;
            }
        }

        /// <summary>
        /// Return loaded or newly created map
        /// </summary>
        /// <param name="icao"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        public Map GetAirportMap(string icao, GeoLocation where)
        {
            if (icao == null) return null;
            if (!airportMaps.TryGetValue(icao, out Map reTaMa))
            {
                try
                {
                    reTaMa = mapFactory.GenerateMapForIcao(icao, where,true);
                    airportMaps.Add(icao, reTaMa);
                }
                catch
                { }
            }
            return reTaMa;
        }

        /// <summary>
        /// Moves an offline aircraft to liveAI and rebinds its data request to the native range.
        /// The old request must be stopped first, while the offline base and offset it was started
        /// with are still set on the aircraft.
        /// </summary>
        public void SwitchOfflineToLive(AiAircraft aiac)
        {
            simconnect.RequestDataOnSimObject(
                    aiac.boundDataRequest(),
                    DEFINITIONS.AI_DATASTRUCT,
                    aiac.objectId,
                    SIMCONNECT_PERIOD.NEVER, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
            aiac.mode = OPERATION_MODE.LIVE;
            aiac.switchedToLive = true;
            offlineTraffic.Remove(aiac);
            liveAI.Add(aiac);
            int dataRequestOffset = GetFreeDataRequestOffset();
            if (dataRequestOffset != -1)
            {
                aiac.baseDataRequest = MainDialog.DATA_REQUESTS.NATIVE_AI_DATA_BASE;
                aiac.dataRequestOffset = dataRequestOffset;
                simconnect.RequestDataOnSimObject(
                    aiac.boundDataRequest(),
                    MainDialog.DEFINITIONS.AI_DATASTRUCT,
                    aiac.objectId,
                    SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                aiac.boundDefinition = MainDialog.DEFINITIONS.AI_DATASTRUCT; 
            }
        }
    }
}
