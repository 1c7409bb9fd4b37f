/*
 * Keeps the state of one AI aircraft that mirrors an aircraft from a live traffic feed, and turns
 * each feed position into SimConnect waypoints for the simulator. AddWaypoint does most of the
 * work. It filters each OnlineAircraft update, may start a departure from the ground (a
 * gate-to-runway taxi route built on the airport Map, or direct placement on the runway), sets the
 * traffic state, tracks the likely runway and appends a waypoint through AppendRealWorldRoute.
 * InitFlightData and RefreshData keep airports and callsign current, and AddTouchDown replaces the
 * next waypoint with a touchdown point. The methods share state through nextWaypoint/lastWaypoint,
 * startLoc, runwayPoint, trafficState and objectId. The remaining methods show the aircraft in a
 * grid keyed by objectId, or create and remove the simulator objects tied to it.
 */
using LockheedMartin.Prepar3D.SimConnect;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BellaRia.Database;
using static BellaRia.MainDialog;
using BellaRia.UserAdjustment;

namespace BellaRia
{
    /// <summary>
    /// Mutable per-aircraft record with public fields that other code reads and writes directly;
    /// Equals and GetHashCode make two instances equal when their icao24 values match.
    /// </summary>
    public class AiAircraft
    { 
        public string callsign;
        /// <summary>
        /// Identity key: Equals and GetHashCode use only this value, so it must be non-null before
        /// the object is compared or put into a hash set.
        /// </summary>
        public string icao24;
        public string tailnumber;
        public string title; //aircraft type in mdl-file
        public string atcAirline = null;
        /// <summary>
        /// Filled from profile.GetAirlineForFlight whenever the callsign changes, and shown as the
        /// airline name in grid column 3.
        /// </summary>
        public AirlineCode airline = null;
        public string flightnumber;
        /// <summary>
        /// Shared settings singleton, used here for the operation mode, refresh clock, runway
        /// database, airport descriptions and logging.
        /// </summary>
        Definitions profile = Definitions.Instance;
        public int createCounter = 0;
        public int refreshCounter = 0;
        public bool melbetraFDE = false;
        public bool isSimpleObject = false;
        public bool departureSloped = false; //slope wings
        public bool arrivalSloped = false; //slope wings
        public bool isCargoPlane = false;
        public bool isHelicopter = false;
        public bool gearDown = false;
        public bool isMilitary = false;

        public bool replaceObject = false;
        public string aiTrafficState;
        /// <summary>
        /// Drives the branching in AddWaypoint; TAXI_IN, PARKED, HOLD_FOR_AI and HOLD_FOR_USER make
        /// AddWaypoint ignore new feed positions.
        /// </summary>
        public TRAFFICSTATE trafficState;
        /// <summary>
        /// 0 means no creation has been requested yet (AddWaypoint tests objectId == 0).
        /// AddWaypoint stores Definitions.createId here when it requests creation, and the
        /// frozen-aircraft check in AddWaypoint excludes that value.
        /// </summary>
        private uint _objectId;
        public uint objectId
        {
            get
            {
                return _objectId;
            }
            // Any assignment, even of the same value, clears all four freeze flags, so a newly
            // bound or re-bound object never starts out frozen.
            set
            {
                _objectId = value;
                isFrozen = false;
                isLatLonFrozen = false;
                isAltFrozen = false;
                isAttFrozen = false;
            }
        }

        public bool lightSon = false;


        public bool requestCreate = false;
        public int stuckCounter = 0;
        public string displayedType = null;
        public int flightMode;
        public DateTime lastUpdate;
        public GeoLocation startLoc; //initial startup position
        public GeoLocation currentLoc;
        public GeoLocation realWorldLoc;
        public GeoLocation NextWaypoint;
        public SIMCONNECT_DATA_INITPOSITION startLocation;
        /// <summary>
        /// The default struct has Latitude 0, which AddWaypoint reads as "no previous waypoint yet"
        /// and uses to skip the vertical-speed and start-location steps.
        /// </summary>
        public SIMCONNECT_DATA_WAYPOINT lastWaypoint = new SIMCONNECT_DATA_WAYPOINT();
        public SIMCONNECT_DATA_WAYPOINT nextWaypoint = new SIMCONNECT_DATA_WAYPOINT();
        public DateTime nextWaypointSet;
        /// <summary>
        /// Waypoints accepted for the simulator, in feed order; AppendRealWorldRoute adds to it,
        /// and the direct-takeoff branch of AddWaypoint adds to it without that check.
        /// </summary>
        public List<SIMCONNECT_DATA_WAYPOINT> realWorldRoute = new List<SIMCONNECT_DATA_WAYPOINT>();
        public int currentRoutePointIdx = 0;
        public int lastRoutePointIdx = 0;
        public SIMCONNECT_DATA_WAYPOINT lastRoutePoint = new SIMCONNECT_DATA_WAYPOINT();
        public bool switchedToLive = false;
        public bool createModel = false;

        public bool newData;
        public bool highFrequency;
        public bool liveryRequested;

        public int obsoleteCount = 0;
        public DEFINITIONS boundDefinition;
        /// <summary>
        /// Adds the offset to the base request's integer value, e.g. a base with value 100 and
        /// offset 3 yields request value 103; an offset of -1 means no request is bound.
        /// </summary>
        public DATA_REQUESTS boundDataRequest()
        {
            if (dataRequestOffset == -1) return DATA_REQUESTS.NO_REQUEST; else return (DATA_REQUESTS)((int)baseDataRequest+ dataRequestOffset);
        }
        /// <summary>
        /// -1 means unbound; boundDataRequest tests exactly this value.
        /// </summary>
        public int dataRequestOffset = -1;
        public DATA_REQUESTS baseDataRequest = DATA_REQUESTS.NO_REQUEST;
        public DateTime CreateTimestamp;
        public int bearing;
        public int heading;
        public double distance;
        public double latitude;
        public double longitude;
        public double altitude;
        public double staticCgToGround;
        public double staticPitch;
        public double verticalSpeed;
        public int parkTimeout = -1;
        public int runwayLength;
        public int range;
        public int landingCounter = 0;
        public string fromICAO = null;
        public string toICAO = null;
        public string fromDescription;
        public string toDescription;
        /// <summary>
        /// For a live taxi-out, taxiRoute runs from the gate to the last hold-short point, and
        /// takeoffRoute runs from there onto the runway and into the climb.
        /// </summary>
        public List<GeoLocation> taxiRoute = new List<GeoLocation>();
        public List<GeoLocation> takeoffRoute = new List<GeoLocation>();
        public List<GeoLocation> currentRoute = new List<GeoLocation>();
        /// <summary>
        /// Default pushback duration; AddWaypoint sets it to 0 when the first taxi leg already
        /// points roughly the way the gate faces.
        /// </summary>
        public double pushbackTimeSeconds = 10.0;
        public double turnAfterSeconds = 10.0;
        public uint pushbackDir = 0;
        public List<TaxiRouteConflict> routesTaken = new List<TaxiRouteConflict>();
        public List<TaxiRouteConflict> conflicts = new List<TaxiRouteConflict>();
        public AiFlightPlan aifp;
        public int createErrorCounter = 0;
        public bool modelNotFound = false;
        public bool isDefaultModel = false;
        public GeoLocation chaserPosition = null;
        /// <summary>
        /// Starts at the creation marker value rather than 0, so a fresh instance has no real
        /// chaser object id.
        /// </summary>
        public uint chaserObjectId = Definitions.createId;
        public DateTime parkTimestamp;
        /// <summary>
        /// -1 marks "no runway candidate compared yet"; AddWaypoint keeps the best distance and
        /// heading difference here while choosing runwayPoint.
        /// </summary>
        private double minRwpDist = -1;
        private double minHedDiff = -1;
        public SlewDataset slewSet;
        private Random rnd = new Random();

        public string assignedRunway = "";

        public acHeadingStruct headingStruct; //needed to create AI with a heading

        public List<uint> groundObjects = new List<uint>();
        public uint attachedObjectId;
        /// <summary>
        /// -1 until a departure is set up; AddWaypoint then stores the runway heading converted to
        /// radians.
        /// </summary>
        public double takeOffHeading = -1;
        public string landOnIcao = null; //on what airport the ai will land (takeoff airport might be missing)
        public bool createOnGround = false;
        public List<GeoLocation> tugRoute = new List<GeoLocation>();
        public RunwayInformation runwayPoint = null;
        public DateTime lastRwpCheck;
        public Node departureGate = null;
        public Node arrivalGate = null;
        /// <summary>
        /// While landing, a runway candidate can replace runwayPoint only while this is below 2;
        /// AddWaypoint only ever sets it back to 0.
        /// </summary>
        public int runwayConfidence = 0; //hard to describe, but how reliable is the possible runway found
        public double waypointHeading;
        /// <summary>
        /// -1 until AddWaypoint takes the heading of the first feed position; it is not updated
        /// again in this class, and runway searches use it as the aircraft's direction.
        /// </summary>
        public double actualHeading = -1;
        public int waypointIndex = -1;
        public int lastHoldShortIndex = 0;
        public uint holdForPartnerId = 0;
        public TaxiRouteConflict holdForConflict;
        public TRAFFICSTATE previousTrafficState;
        public DateTime AppendRouteCounter;
        public bool overrideAirports = false;
        public bool prepareFreeze = false;
        public bool isFrozen = false;
        public bool isLatLonFrozen = false;
        public bool isAltFrozen = false;
        public bool isAttFrozen = false;
        public DateTime freezeTimestamp;
        public GeoLocation helipadLoc;
        public double hoverDistance;
        public DateTime chaserTimer;
        public DATA_REQUESTS chaserCreateRequest = DATA_REQUESTS.NO_REQUEST;
        public DATA_REQUESTS chaserLoopRequest = DATA_REQUESTS.NO_REQUEST;
        public int currentWaypointIndex = 0;
        public DateTime lastWaypointChange;

        public double horizontalVelocity; //true heading
        public double verticalVelocity;
        public double turnVelocity; //yaw
        public double pitchVelocity;
        public double bankVelocity;
        public DateTime lastViewUpdate;
        public accelStruct marshallerStr;
        public int marshallerReplace = 0;
        public List<uint> engineEffects = new List<uint>();
        public bool attachRotor;
        public GeoLocation targetLoc;
        public double fullTargetDist;
        public double initialSpeed;
        public double targetSpeed;
        public long lastTargetUpdate;
        /// <summary>
        /// Minimum time in milliseconds between grid refreshes; starts at 0, so the first addToView
        /// call always goes through, after which it is drawn at random.
        /// </summary>
        private double updateMS;

        public string originalFrom;
        public string originalTo;

        public AiAircraft trafficConflict;

        public double velocityZ;
        public long onGroundCount; //tells how long the AI is on ground already

        public OPERATION_MODE mode; //to distinguish from LIVE, FSLTL and MIX mode

        public AirportInformation departure;
        public AirportInformation arrival;

        public double comFrequency; //used for freeFlight

        public double shiftX;
        public double shiftY;
        public double shiftZ;
        public double shiftPitch;
        public double shiftHeading;

        public int takeOffPoint = 0;

        public DateTime lastTugUpdate;
        public bool tugTurning;
        public bool tugStopping;
        public DateTime lastHeadingUpdate;
        public GeoLocation avatarPoint;

        public long LastFrameTicks;
        public GeoLocation teeLoc = null;
        public EngineEffectAdjustment effectsAdjust;
        public long engineType; //1 jet, 2 prop
        public long numberOfEngines;
        public bool engineEffectsEdit = false;
        public string aiAssignedParking;
        public bool assignGroundTrackingObs = false;
        /// <summary>
        /// Starts with heading -1, which AddWaypoint later reads as "not yet set", and with
        /// trafficState NONE, so the first waypoints go through the state detection in AddWaypoint;
        /// startLoc must be non-null.
        /// </summary>
        public AiAircraft(string callsign, string icao24, int flightMode, string planeModel, GeoLocation startLoc)
        { //used for startup positions AI creation only
            mode = profile.mode;

            this.callsign = callsign;
            this.icao24 = icao24;
            this.flightMode = flightMode;
            this.title = planeModel;
            displayedType = null;
            this.startLoc = startLoc.clone();
            realWorldLoc = startLoc.clone();
            requestCreate = false;
            highFrequency = false;
            trafficState = TRAFFICSTATE.NONE;
            liveryRequested = false;
            refreshCounter = 0;
            createCounter = 0;
            heading = -1;
            slewSet = new SlewDataset();

            CreateTimestamp = DateTime.Now;
            AppendRouteCounter = DateTime.Now;
            lastRwpCheck = DateTime.Now;
        }

        /// <summary>
        /// Falls back to the model title when displayedType is null, empty or whitespace only.
        /// </summary>
        public string DisplayedType()
        {
            if (displayedType == null || displayedType.Trim().Length == 0) return title;
            return displayedType;
        }

        /// <summary>
        /// Returns 0 when nothing changed, 1 when the route was replaced and 2 when the callsign
        /// was replaced; if both change, 2 wins. Nothing changes while overrideAirports is set.
        /// </summary>
        public int RefreshData(OnlineAircraft ola)
        {
            int anyRefresh = 0;
            if (!overrideAirports)
            {
                // A route change is detected only once originalTo has been set, and only when the
                // stored destination does not start with the feed's; clearing departure and
                // arrival forces them to be looked up again.
                if (ola.to != null && originalTo !=null && (!originalTo.StartsWith(ola.to)))
                {
                    fromICAO = ola.from;
                    fromDescription = profile.GetAirportDescriptionForIcao(fromICAO);
                    originalFrom = ola.from;
                    toICAO = ola.to;
                    toDescription = profile.GetAirportDescriptionForIcao(toICAO);
                    originalTo = ola.to;
                    anyRefresh = 1;
                    departure = null;
                    arrival = null;
                }
                // The callsign is replaced only when none is stored, or when the stored one
                // differs and contains a dash; a differing callsign without a dash is kept.
                if (ola.callsign != null && (callsign == null || (!callsign.Equals(ola.callsign) && callsign.Contains("-")))) //callsign becomes numeric sometimes
                {
                    callsign = ola.callsign;
                    airline = profile.GetAirlineForFlight(callsign);
                    anyRefresh = 2;
                }
            }
            return anyRefresh;
        }

        /// <summary>
        /// Unlike AddWaypoint, it overwrites the airports and callsign unconditionally, and sets
        /// createOnGround when the feed altitude is exactly 0.
        /// </summary>
        public void InitFlightData(OnlineAircraft ola)
        {
            fromICAO = Definitions.CutIcaoFromString(ola.from);
            fromDescription = profile.GetAirportDescriptionForIcao(fromICAO);
            toICAO = Definitions.CutIcaoFromString(ola.to);
            toDescription = profile.GetAirportDescriptionForIcao(toICAO);
            callsign = ola.callsign;
            airline = profile.GetAirlineForFlight(callsign);
            if (ola.position.Altitude == 0) createOnGround = true;
        }

        //adds waypoints and automatically determines restrictions for speed, altitude based on connections, wind data, etc.
        public bool AddWaypoint(OnlineAircraft ola, Map airportMap)
        {
            // Any update, even one rejected below, resets the obsolete counter and refreshes
            // lastUpdate, so a filtered aircraft is not treated as gone.
            obsoleteCount = 0;
            lastUpdate = DateTime.Now;
            // Aircraft that are taxiing in, parked or holding take no feed positions; their
            // movement is handled by the ground logic instead.
            if (trafficState == TRAFFICSTATE.TAXI_IN || trafficState == TRAFFICSTATE.PARKED || trafficState == TRAFFICSTATE.HOLD_FOR_AI
                || trafficState == TRAFFICSTATE.HOLD_FOR_USER)
            {
                return false; //additional waypoint in hibernate mode
            }
            if (profile.mode == OPERATION_MODE.LIVE)
            {
                //Having problems with updating existing targets
                //via teleports although we can control the data
                //cycle since we know that anyway from user request cycles
                //so we send data always to avoid flickering
                if (ola.from != null && 
                    (fromICAO == null || (fromICAO != null && !fromICAO.StartsWith(ola.from))))
                {
                    // The airport is replaced only when the stored ICAO does not start with the
                    // feed value, so repeated identical updates skip the description lookup.
                    fromICAO = Definitions.CutIcaoFromString(ola.from);
                    fromDescription = profile.GetAirportDescriptionForIcao(fromICAO); //ICAO might be without an airport
                }
                if (ola.to != null &&
                    (toICAO == null || (toICAO != null && !toICAO.StartsWith(ola.to))))
                {
                    toICAO = Definitions.CutIcaoFromString(ola.to);
                    toDescription = profile.GetAirportDescriptionForIcao(toICAO);
                }
                // In live mode the feed callsign always wins, which differs from RefreshData's
                // dash rule.
                if (callsign == null || (!callsign.Equals(ola.callsign)))
                {
                    callsign = ola.callsign;
                    airline = profile.GetAirlineForFlight(callsign);
                }
            }
            // From here on NextWaypoint (a GeoLocation) is the new feed target, while nextWaypoint
            // (the SimConnect struct) still holds the previous target until it is rebuilt near the
            // end.
            NextWaypoint = ola.position.clone();
            if (NextWaypoint.AltAGL == 0 && currentLoc!=null)
            {
                // A missing height above ground is estimated from the last AGL plus a quarter of
                // the feed's vertical speed.
                NextWaypoint.AltAGL = currentLoc.AltAGL + ola.position.VerticalSpeed * 0.25;
            }
            //filter waypoints coming too fast 
            double factor = (1 + 0.02 * (NextWaypoint.Altitude / 1000)); // that makes 3% for FL170 and 2% for FL100, seems to be near real world data
            // The result is in feet, since it is compared with distanceFeet. Example with
            // MainRefreshClock 5 at 10000 ft and 300 kt: factor = 1 + 0.02 × 10 = 1.2, 300 / 1.2 =
            // 250 kt, 250 / 3600 × 5 ≈ 0.347 NM, converted to feet and then taken at 40%.
            double distMetersPerRefreshTime = (NextWaypoint.AirSpeed / factor / 60 / 60) * Convert.ToDouble(profile.MainRefreshClock) * Definitions.NmInFeet * 0.4; //that means speed with factor 0.x
            if (currentLoc !=null) {
                double distFullMeters = GeoCalc.distanceFeet(currentLoc, NextWaypoint);
                double waypHeading = GeoCalc.degreeBearing(currentLoc, NextWaypoint);
                // Points closer than that minimum travel are dropped only when more than 200 ft
                // above ground, so slow movement on or near the ground is always accepted.
                if (distFullMeters < distMetersPerRefreshTime && currentLoc.AltAGL > 200) {
                    return false; //AI fly too fast, wait with this position until it is again nearer matching likely speed
                }
            }

            //suppress obsolete waypoints for frozen aircrafts:
            if (objectId > 0 && objectId != Definitions.createId)
            {
                // Once a real simulator object exists, feed positions below 100 ft are dropped and
                // the pending-data flag is cleared, leaving the object to the ground logic.
                if (ola.position.Altitude < 100)
                {
                    newData = false;
                    return false;
                }
            }
            // Set only on the first call; later calls keep the first feed heading.
            if (actualHeading < 0) actualHeading = ola.position.Heading;

            //determine at least roughly taxi out
            if ((profile.mode == OPERATION_MODE.LIVE || profile.LiveTaxiOut) && !requestCreate && objectId == 0)
            {
                // Before creation currentLoc holds the feed position of the update before, or null.
                GeoLocation lastLoc = currentLoc;
                // Before creation, currentLoc simply follows the feed, so lastLoc is the previous
                // feed position.
                currentLoc = ola.position.clone();
                // Positions below 100 ft never produce a waypoint here: they either mark the
                // aircraft as parked (returning true) or just update the taxi state and return
                // false.
                if (ola.position.Altitude < 100)
                {
                    if (createOnGround)
                    {
                        // A position on the ground unchanged since the update before is taken as
                        // a parked aircraft.
                        if (lastLoc != null && lastLoc.Latitude == NextWaypoint.Latitude && lastLoc.Longitude == NextWaypoint.Longitude)
                        {
                            // An unchanged position counts as parked only when createOnGround is
                            // already set, for example by InitFlightData for an altitude of 0.
                            if (Definitions.logCreates) profile.logIt(callsign + " parked");
                            startLoc = ola.position.clone();
                            trafficState = TRAFFICSTATE.PARKED;
                            return true;
                            //park ai aircraft
                        }
                    }
                    // Only a NONE state becomes TAXI_LIVE, and only when live taxi-out is enabled;
                    // an aircraft already in TAXI_LIVE is kept marked for ground creation.
                    if (trafficState == TRAFFICSTATE.NONE && profile.LiveTaxiOut) trafficState = TRAFFICSTATE.TAXI_LIVE;
                    if (trafficState == TRAFFICSTATE.TAXI_LIVE)
                    {
                        createOnGround = true;
                    }
                    return false;
                }
                // Above 15000 ft a ground start is ruled out, whatever is known about the airport.
                if (ola.position.Altitude > 15000)
                {
                    createOnGround = false;
                }
                // With a known origin, a ground start is possible only within 5 NM of that airport
                // (the distance is converted to nautical miles) and below 15000 ft.
                if (fromICAO != null)
                {
                    AirportInformation ai = profile.rwDB.GetAirport(fromICAO);
                    if (ai != null)
                    {
                        double distMeters = GeoCalc.distanceFeet(ola.position, ai.MyLocation) / Definitions.NmInFeet;
                        if (distMeters <= 5 && ola.position.Altitude < 15000)
                        {
                            createOnGround = true;
                        }
                        else
                        {
                            createOnGround = false;
                        }
                    }
                } else
                {
                    // Without an origin, the origin is taken from the airport of the nearest
                    // runway endpoint found along actualHeading, but only while a ground start is
                    // still possible.
                    if (createOnGround)
                    {
                        //update description for from field, since closest distance might have shifted
                        RunwayInformation ai = profile.rwDB.GetClosestRunwayEndpointDirectional(
                            NextWaypoint, actualHeading, 10, 60);
                        if (ai != null)
                        {
                            fromICAO = ai.icao;
                            fromDescription = profile.GetAirportDescriptionForIcao(fromICAO);
                        }
                    }
                }
                // Ground starts are limited to aircraft within 15 NM of the user position.
                double distFromUser = GeoCalc.distanceFeet(ola.position, MainDialog.Instance.userPosition) / Definitions.NmInFeet;
                if (distFromUser > 15) createOnGround = false;

                //we want to avoid single models at other parts of the world
                if (createOnGround)
                {
                    // The flag is cleared before the runway search; on every path below it stays
                    // false, so it gates this block for one update only.
                    createOnGround = false;
                    RunwayInformation runwayPoint2 = null;
                    // With no origin airport this search is skipped, and the check below works
                    // with whatever runwayPoint is already stored.
                    if (fromICAO != null)
                    {
                        List<RunwayInformation> runwayPoints = profile.rwDB.GetRunwayPoints(fromICAO);
                        RunwayInformation closestPoint = null;
                        double minDist = -1;
                        // Picks the nearest runway endpoint whose heading is within 60 degrees of
                        // actualHeading; endpoints pointing elsewhere are never chosen, even if
                        // nearer.
                        foreach (RunwayInformation rwp in runwayPoints)
                        {
                            double thisDist = GeoCalc.distanceFeet(rwp.MyLocation, currentLoc);
                            if (minDist < 0 || thisDist < minDist)
                            {
                                double diff = GeoCalc.GetAngleBetween(actualHeading, rwp.heading);
                                if (Math.Abs(diff) < 60)
                                {
                                    minDist = thisDist;
                                    closestPoint = rwp;
                                }
                            }
                        }
                        if (closestPoint != null)
                        {
                            // The other end of the same runway shares rwid but has a different
                            // heading; the first match is taken.
                            foreach (RunwayInformation rwp in runwayPoints)
                            {
                                if (rwp.rwid.Equals(closestPoint.rwid) && rwp.heading != closestPoint.heading)
                                {
                                    runwayPoint2 = rwp; break;
                                }
                            }

                            // This bearing is used only in the log line.
                            double brToPoint = GeoCalc.degreeBearing(closestPoint.MyLocation, currentLoc);
                            double diffHdg = Math.Abs(GeoCalc.GetAngleBetween(closestPoint.heading, ola.position.Heading));
                            if (Definitions.logWaypoints) profile.logIt(callsign + " closest " + closestPoint.RwId + " hdg " + ola.position.Heading + " hbr " + brToPoint + " a " + diffHdg);
                            // The check uses the current feed heading, not actualHeading. If the
                            // aircraft points more than 90 degrees away from the chosen endpoint,
                            // the two ends are swapped and the opposite end becomes the departure
                            // end.
                            if (diffHdg > 90)
                            {
                                runwayPoint = runwayPoint2;
                                runwayPoint2 = closestPoint;
                                if (Definitions.logWaypoints) profile.logIt(callsign + " flipped " + closestPoint.RwId);
                            } else
                            {
                                runwayPoint = closestPoint;
                            }
                        }

                    }
                    // Note that runwayPoint is a field, so a runway stored by an earlier update
                    // also passes this check.
                    if (runwayPoint == null)
                    {
                        //else hard to tell from what runway AI is taking off
                        if (Definitions.logWaypoints) profile.logIt(callsign + " no rwp");
                        //probably still parked somewhere or not yet even spawned
                    } else
                    {
                        runwayConfidence = 0;
                        double rwyToStart;
                        // When the opposite end is still unknown, it is looked up in the runway's
                        // own airport in the same way as above.
                        if (runwayPoint2 == null)
                        {
                            //we need the matching start point
                            List<RunwayInformation> runwayPoints = profile.rwDB.GetRunwayPoints(runwayPoint.icao);
                            foreach (RunwayInformation r in runwayPoints)
                            {
                                if (r.rwid.Equals(runwayPoint.rwid) && r.heading != runwayPoint.heading)
                                {
                                    runwayPoint2 = r; break;
                                }
                            }
                        }
                        // Only logged; it gives the bearing from the departure end toward the
                        // other end.
                        rwyToStart = GeoCalc.degreeBearing(runwayPoint.MyLocation, runwayPoint2.MyLocation);
                        
                        if (Definitions.logWaypoints) profile.logIt(callsign + " took off from " + runwayPoint.RwId + 
                            " rwph " + rwyToStart +
                            " state "+ trafficState.ToString());
                        // assignedRunway is what the grid tooltip shows next to the traffic state.
                        assignedRunway = runwayPoint.RwId;
                        //there are still issues with the altitude and other data (partially empty)
                        //but we estimate the error as very small and assume the scenario might be right
                        //this will be mitigated by NPM route finder
                        distFromUser = GeoCalc.distanceFeet(runwayPoint.MyLocation, MainDialog.Instance.userPosition) / Definitions.NmInFeet;
                        //prevent traffic escort from Europe
                        if (profile.mode == OPERATION_MODE.LIVE && profile.LiveTakeOff && distFromUser < 15)
                        {
                            // The taxi-route branch needs both LiveTaxiOut and an airport map;
                            // otherwise the aircraft is placed straight on the runway in the else
                            // branch below.
                            switchedToLive = true;
                            //try to determine the departure gate with current waypoint and follow route
                            //to the start search field (only for approved gates)
                            if (profile.LiveTaxiOut && airportMap!=null)
                            {
                                // Reset(true) prepares the shared map for a new search before the
                                // start and end nodes are set.
                                airportMap.Reset(true);
                                // A gate the main dialog already links to this aircraft is
                                // preferred; otherwise the gate closest to the departure runway
                                // end is used.
                                departureGate = MainDialog.Instance.GetGateWithAircraft(this);
                                if (departureGate == null) departureGate = airportMap.GetClosestGate(runwayPoint.MyLocation, runwayPoint.MyLocation,
                                    5, atcAirline, true, false, isCargoPlane);
                                if (Definitions.logWaypoints)
                                {
                                    if (departureGate != null) profile.logIt(callsign + " departure gate " + departureGate.StrId);
                                    if (departureGate == null) profile.logIt(callsign + " no departure gate found");
                                }
                                // The search runs from the runway to the gate, which is why the
                                // result is reversed below to get gate-to-runway order.
                                airportMap.EndNode = departureGate;
                                Node startNode = airportMap.GetClosestRunwayPointOnRunway(runwayPoint.MyLocation, runwayPoint.rwid);
                                // When the gate or the runway node is missing, no route is built,
                                // and the code falls through to the creation request after the
                                // if/else below.
                                if (airportMap.EndNode != null && startNode!=null)
                                {

                                    // The gate is marked occupied as soon as a search is
                                    // attempted, even if no route is found.
                                    departureGate.Occupied = true;
                                    HashSet<Node> walkedNodes = new HashSet<Node>();
                                    // Walks along dead-end chains (nodes with exactly one
                                    // connection) until it reaches a junction; the set stops the
                                    // walk if the chain loops back.
                                    while (startNode.Connections.Count == 1 && walkedNodes.Add(startNode))
                                    {
                                        startNode = startNode.Connections[0].ConnectedNode;
                                    }
                                    // Among centerline neighbours, the first one whose bearing to
                                    // the gate lies within 90 degrees of the start node's bearing
                                    // to the gate becomes the start, so the route leaves in the
                                    // direction of travel.
                                    double dirCompStartNode = GeoCalc.degreeBearing(startNode.Point, airportMap.EndNode.Point);
                                    foreach (Edge e in startNode.Connections)
                                    {
                                        if (e.Type == 3)
                                        { //3 centerline (we need to set a start here that is in the travel direction)
                                            double dirCompCandidate = GeoCalc.degreeBearing(e.ConnectedNode.Point, airportMap.EndNode.Point);
                                            if (Math.Abs(GeoCalc.GetAngleBetween(dirCompStartNode, dirCompCandidate)) < 90)
                                            {
                                                startNode = e.ConnectedNode;
                                                break;
                                            }
                                        }
                                    }

                                    // The search needs StartNode and EndNode set on the map before
                                    // GetShortestPath is called.
                                    airportMap.StartNode = startNode;
                                    TaxiRouteSearcher trs = new TaxiRouteSearcher();
                                    taxiRoute.Clear();
                                    takeoffRoute.Clear();
                                    taxiRoute = trs.GetShortestPath(airportMap);
                                    // A one-point or empty result means no usable route; that case
                                    // is handled in the else branch below.
                                    if (taxiRoute.Count() > 1)
                                    {
                                        taxiRoute.Reverse();

                                        // Pushback begins from the gate; parkTimestamp marks when
                                        // the aircraft started waiting there.
                                        trafficState = TRAFFICSTATE.PUSHBACK_START;
                                        parkTimestamp = DateTime.Now;
                                        takeOffHeading = GeoCalc.DegreesToRadians(runwayPoint.heading);

                                        //start startLocat at the gate with a sim freeze, but first move nextWaypoint to the gate
                                        startLoc.Latitude = airportMap.EndNode.Point.Latitude;
                                        // startLoc moves to the gate with altitude 20000 and
                                        // OnGround 1, the same drop-from-altitude setup the direct
                                        // takeoff branch uses.
                                        startLoc.Longitude = airportMap.EndNode.Point.Longitude;
                                        startLoc.Heading = airportMap.EndNode.Point.Heading;
                                        startLoc.Altitude = 20000;
                                        startLoc.AirSpeed = 0;
                                        startLoc.GroundSpeed = 0;
                                        startLoc.OnGround = 1;
                                        // The new struct has no flags set; only its position and
                                        // altitude are filled, at the gate.
                                        nextWaypoint = new SIMCONNECT_DATA_WAYPOINT();
                                        
                                        nextWaypoint.Latitude = startLoc.Latitude;
                                        nextWaypoint.Longitude = startLoc.Longitude; //place the AI directly at the gate to avoid jumps
                                        nextWaypoint.Altitude = 15000;

                                        //add hold short points to route finder to split it
                                        int splitterIdx = 0;
                                        // Every point is set to altitude 0 and, after any clone,
                                        // to 20 kt. Points from the last hold-short on are cloned
                                        // at 7 kt into takeoffRoute. Example: hold shorts at
                                        // indices 3 and 7 in 10 points leave takeoffRoute = points
                                        // 7–9, and taxiRoute is trimmed to 0–6.
                                        for (int i=0; i < taxiRoute.Count; i++)
                                        {
                                            GeoLocation gl = taxiRoute[i];
                                            gl.Altitude = 0;
                                            if (gl.HoldShort)
                                            {
                                                // A later hold-short discards the segment collected
                                                // so far, so only the part after the last hold-short
                                                // is kept.
                                                if (splitterIdx > 0)
                                                {
                                                    takeoffRoute.Clear();
                                                    //we found a second hold short index
                                                    //which means we might have found another runway
                                                    //we clear the takeoffList (contains only up to hold short)
                                                }
                                                splitterIdx = i;
                                            }
                                            // A hold-short at index 0 never starts a segment,
                                            // because splitterIdx stays 0.
                                            if (splitterIdx > 0) //save in newly created segment
                                            {
                                                gl.GroundSpeed = 7;
                                                takeoffRoute.Add(gl.clone());
                                            }
                                            // The clone above was taken first, so takeoffRoute
                                            // keeps 7 kt while the taxiRoute point gets 20 kt.
                                            gl.GroundSpeed = 20; //taxi back to runway with reasonable speed (new in 607)
                                        }
                                        if (taxiRoute.Count >= takeoffRoute.Count)
                                        {
                                            //remove the takeoff segment from the taxi route (bottom up, since counter will be reduced)
                                            for (int i=0; i < takeoffRoute.Count; i++) taxiRoute.RemoveAt(taxiRoute.Count - 1);
                                        } else
                                        {
                                            // When no trim is possible, both lists are left as
                                            // they are and only a log line is written.
                                            if (Definitions.logWaypoints) profile.logIt("bs route");
                                        }

                                        // With more than two points, when the first leg is within
                                        // 45 degrees of the gate heading, the aircraft needs no
                                        // pushback time.
                                        if (taxiRoute.Count > 2)
                                        {
                                            double dirToStart = GeoCalc.degreeBearing(taxiRoute[0], taxiRoute[1]);
                                            double angle = GeoCalc.GetAngleBetween(departureGate.Point.Heading, dirToStart);
                                            if (Math.Abs(angle) < 45)
                                            {
                                                pushbackTimeSeconds = 0;
                                            }
                                        }

                                        //continue in runway direction, even if the runway (end nodes)
                                        //have the connections crossed over it (not in flight direction)
                                        //We asume parallel runway connections so the distance to last taxiroute point
                                        //is relatively close
                                        GeoLocation tempLoc = takeoffRoute.Count > 0 ? takeoffRoute[takeoffRoute.Count -1] : taxiRoute[taxiRoute.Count-1];
                                        // tempLoc is the last point of the ground route; its
                                        // distance from the runway end sets how far down the
                                        // runway the first extension point lies.
                                        double distToEnd = GeoCalc.distanceFeet(runwayPoint.MyLocation, tempLoc);
                                        // FindPointAtDistanceFrom takes nautical miles here, so
                                        // the feet are divided by NmInFeet. Example: a last point
                                        // 400 ft from the runway end gives a point 600 ft down the
                                        // runway at 7 kt.
                                        GeoLocation geoLoc = GeoCalc.FindPointAtDistanceFrom(runwayPoint.MyLocation,
                                            runwayPoint.heading, distToEnd * 1.5 / Definitions.NmInFeet);
                                        // Then two more points follow on the runway heading: 150
                                        // ft further at 10 kt and 200 ft beyond that at 30 kt, to
                                        // speed up the roll gradually.
                                        geoLoc.Altitude = 0; geoLoc.GroundSpeed = 7; //create reasonable speed to end point
                                        takeoffRoute.Add(geoLoc.clone());
                                        // Each point is measured from the previous generated
                                        // point, not from the runway end.
                                        geoLoc = GeoCalc.FindPointAtDistanceFrom(geoLoc,
                                            runwayPoint.heading, 150 / Definitions.NmInFeet);
                                        geoLoc.Altitude = 0; geoLoc.GroundSpeed = 10; //create reasonable speed to end point
                                        takeoffRoute.Add(geoLoc.clone());
                                        // This is the last point on the ground; the next one is
                                        // already airborne.
                                        geoLoc = GeoCalc.FindPointAtDistanceFrom(geoLoc,
                                            runwayPoint.heading, 200 / Definitions.NmInFeet);
                                        geoLoc.Altitude = 0; geoLoc.GroundSpeed = 30; //create reasonable speed to end point
                                        takeoffRoute.Add(geoLoc.clone());
                                        //finally set speed to match airborne data
                                        GeoLocation endLoc = GeoCalc.FindPointAtDistanceFrom(geoLoc, runwayPoint.heading, 2);
                                        // The final point, 2 NM beyond, is airborne at 15000 and
                                        // 200 kt, so the climb speed matches the feed once the
                                        // aircraft is in the air.
                                        endLoc.Altitude = 15000; endLoc.GroundSpeed = 200;
                                        takeoffRoute.Add(endLoc);

                                        
                                        // Setting the creation marker also clears all freeze flags
                                        // through the objectId setter.
                                        objectId = Definitions.createId;
                                        if (Definitions.logWaypoints) profile.logIt("Route found on " + airportMap.icao + " " + taxiRoute.Count + " + " + takeoffRoute.Count);

                                        // This path returns without appending a waypoint; the
                                        // aircraft follows taxiRoute and takeoffRoute instead of
                                        // realWorldRoute.
                                        return true;
                                    }
                                    else
                                    {
                                        // Without a route, trafficState is left unchanged, and the
                                        // code still falls through to the creation request below.
                                        taxiRoute.Clear();
                                        Console.WriteLine("No route found for " + callsign);
                                    }
                                }
                            } else
                            {
                                // The aircraft is placed 150 ft down the runway from the departure
                                // end, with a single waypoint 5 NM ahead at 5000 ft and 200 kt.
                                Console.WriteLine("Direct takeoff for " + callsign);
                                trafficState = TRAFFICSTATE.TAKEOFF_ROLL;

                                //start location
                                startLoc.Latitude = runwayPoint.latitude;
                                // The runway end's own heading is used here, not the feed heading.
                                startLoc.Longitude = runwayPoint.longitude;
                                startLoc.Heading = runwayPoint.heading;
                                takeOffHeading = GeoCalc.DegreesToRadians(runwayPoint.heading);
                                //determine 150ft ahead
                                startLoc = GeoCalc.FindPointAtDistanceFrom(startLoc, runwayPoint.heading, 150 / Definitions.NmInFeet);
                                // Altitude 20000 with OnGround 1 follows the same drop-in setup as
                                // the gate start.
                                startLoc.Altitude = 20000; //we drop it from sky as soon we got prepared 
                                startLoc.OnGround = 1;

                                // startFarPoint only gives the direction and position of the first
                                // waypoint.
                                GeoLocation startFarPoint = GeoCalc.FindPointAtDistanceFrom(startLoc, startLoc.Heading, 5);
                                nextWaypoint = new SIMCONNECT_DATA_WAYPOINT();
                                // SPEED_REQUESTED makes the simulator use ktsSpeed, and
                                // COMPUTE_VERTICAL_SPEED lets it derive the climb rate.
                                nextWaypoint.Flags = (uint)(SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED | SIMCONNECT_WAYPOINT_FLAGS.COMPUTE_VERTICAL_SPEED);
                                nextWaypoint.Latitude = startFarPoint.Latitude;
                                nextWaypoint.Longitude = startFarPoint.Longitude; 
                                nextWaypoint.Altitude = 5000;
                                nextWaypoint.ktsSpeed = 200;
                                // This is added directly, without the sharp-turn check of
                                // AppendRealWorldRoute.
                                realWorldRoute.Add(nextWaypoint);
                                
                            }
                            //there are several cases where takeoff is not clear so we do simple call out
                            objectId = Definitions.createId;
                            // Reached after a direct takeoff, a failed route search or a missing
                            // gate or runway node; each of them ends with a creation request and
                            // the new-data flag set.
                            newData = true;
                            lastUpdate = DateTime.Now;
                            nextWaypointSet = DateTime.Now;
                            return true;
                        }
                    }
                }
               

                //else we don't create since the plane is not going to leave
            }
            // From here the normal path runs, also for live aircraft whose runway was not close
            // enough to the user for a ground departure.
            if (Definitions.logWaypoints) profile.logIt(callsign + " add wp " + nextWaypoint.Latitude + " - " + NextWaypoint.Latitude);
            // The bearing runs from the previous target (the struct) to the new feed target.
            waypointHeading = GeoCalc.degreeBearing(new GeoLocation(nextWaypoint.Latitude, nextWaypoint.Longitude),
                NextWaypoint);
            //shift timestamp to lastupdate
            
            lastWaypoint.Altitude = nextWaypoint.Altitude;
            // lastWaypoint takes over the previous target field by field, just before nextWaypoint
            // is rebuilt.
            lastWaypoint.Flags = nextWaypoint.Flags;
            lastWaypoint.ktsSpeed = nextWaypoint.ktsSpeed;
            lastWaypoint.Latitude = nextWaypoint.Latitude;
            lastWaypoint.Longitude = nextWaypoint.Longitude;
            lastWaypoint.percentThrottle = nextWaypoint.percentThrottle;
            // Skipped on the very first waypoint, since the default struct has latitude 0.
            if (lastWaypoint.Latitude != 0)
            {
                // Seconds since the previous waypoint was accepted, taken from nextWaypointSet.
                TimeSpan span = new TimeSpan(DateTime.Now.Ticks - nextWaypointSet.Ticks);
                double sec = span.TotalSeconds;
                if (sec > 0)
                {
                    // Feet per minute, from altitude change over time. Example: 10000 to 10500 ft
                    // within 30 s gives 500 / 30 × 60 = 1000 ft/min.
                    verticalSpeed = (NextWaypoint.Altitude - lastWaypoint.Altitude) / sec * 60;
                }
               
                // Before creation, the previous waypoint becomes the start position; a feed
                // heading of 0 is replaced by the bearing toward the new target.
                if (objectId == 0)
                { //only for the first after initialization
                  //we need to overwrite the start location for the first point anyway
                    startLoc = LastWaypoint.clone();
                    startLoc.Heading = ola.position.Heading;
                    if (startLoc.Heading == 0) startLoc.Heading = GeoCalc.degreeBearing(startLoc, 
                        NextWaypoint);
                    // The heading and altitude fields are seeded only once, while heading is still
                    // -1 from the constructor.
                    if (heading == -1)
                    {
                        heading = Convert.ToInt32(GeoCalc.degreeBearing(startLoc, NextWaypoint));
                        altitude = startLoc.Altitude;
                    }
                }
                // First classification: near-level aircraft (less than 300 ft/min) within 20 NM of
                // the user, on the ground or slower than 40 kt, are taxiing; other level ones are
                // en route; climbers are taking off; the rest are landing.
                if (trafficState == TRAFFICSTATE.NONE)
                {
                    //try to determine flight direction
                    if (Math.Abs(NextWaypoint.VerticalSpeed) < 300)
                    {
                        //we might have a TaxiOut, which has a flat ground
                        double distMeters = GeoCalc.distanceFeet(startLoc, MainDialog.Instance.userPosition) / Definitions.NmInFeet;

                        // The distance is measured from startLoc, which was just set from the
                        // previous waypoint.
                        if (distMeters < 20 && (NextWaypoint.Altitude == 0 || NextWaypoint.GroundSpeed < 40))
                        {
                            trafficState = TRAFFICSTATE.TAXI_LIVE;
                        } else { 
                            trafficState = TRAFFICSTATE.ENROUTE;
                        }
                    }
                    else
                    {
                        if (NextWaypoint.VerticalSpeed > 0)
                        {
                            trafficState = TRAFFICSTATE.TAKEOFF;
                        } else
                        {
                            trafficState = TRAFFICSTATE.LANDING;
                        }   
                    }
                    if (Definitions.logWaypoints) profile.logIt(callsign + ": " + NextWaypoint.Altitude + 
                        ", " + NextWaypoint.VerticalSpeed + " -> " + trafficState);
                } else
                {
                    //New check if AI initial state was wrongly determined
                    //that happens quite often after flightplan was read

                    startLoc.Heading = GeoCalc.degreeBearing(startLoc, NextWaypoint);
                    // While taxiing, the creation time is pushed forward on every update, and the
                    // runway endpoint that best fits the track is remembered.
                    if (trafficState == TRAFFICSTATE.TAXI_LIVE)
                    {
                        //runway might be the very last runway in use, but we have to ensure,
                        //3 degrees tollerance for final, 8 degrees for landing
                        CreateTimestamp = DateTime.Now;
                        // The search position uses the new target and the heading of the latest
                        // leg.
                        GeoLocation wpToSearch = new GeoLocation (NextWaypoint.Latitude, NextWaypoint.Longitude);
                        wpToSearch.Heading = waypointHeading;
                        // The 2 passed here is handed to the runway search unchanged.
                        RunwayInformation wpinf = profile.rwDB.GetClosestRunwayEndpoint(wpToSearch, 2);
                        if (wpinf != null)
                        {
                            double thisDist = GeoCalc.distanceFeet(NextWaypoint, wpinf.MyLocation);
                            // The first hit is stored with a heading difference of 180, so any
                            // later endpoint that fits better replaces it.
                            if (runwayPoint == null)
                            {
                                minRwpDist = thisDist;
                                minHedDiff = 180;
                                runwayPoint = wpinf;
                            } else
                            {
                                // The track is the bearing of the latest leg, previous waypoint to
                                // new target.
                                double track = GeoCalc.degreeBearing(LastWaypoint, NextWaypoint);
                                // GetAngleBetween360 gives the heading difference used to rank
                                // endpoints.
                                double headingDiff = GeoCalc.GetAngleBetween360(wpinf.heading, track);
                                // A smaller heading difference wins; on an exact tie, the nearer
                                // endpoint wins.
                                if ((headingDiff == minHedDiff && thisDist < minRwpDist) || headingDiff < minHedDiff )
                                {
                                    minRwpDist = thisDist;
                                    minHedDiff = headingDiff;
                                    runwayPoint = wpinf;
                                    runwayConfidence = 0;
                                }
                            }
                        }

                        // A taxiing aircraft counts as airborne once the feed shows more than 500
                        // ft and more than 40 kt; its lights are switched on.
                        if (NextWaypoint.Altitude > 500 && NextWaypoint.GroundSpeed > 40)
                        {
                            if (Definitions.logCreates) profile.logIt(callsign + " take off " + NextWaypoint.Altitude + " " + NextWaypoint.GroundSpeed);
                            trafficState = TRAFFICSTATE.TAKEOFF;
                            lightSon = true;
                            // With live takeoff, the start point is chosen: either the tracked
                            // runway end, or the current feed position in the air when no runway
                            // fits.
                            if (profile.LiveTakeOff && currentLoc != null)
                            {
                                //try to figure out the right runway
                                //AI may use one Endpoint of runway, but come from another (if parked at tail)
                                double newHeading = GeoCalc.degreeBearing(currentLoc, NextWaypoint);
                                // A missing runway, or one more than 45 degrees off the actual
                                // track, puts the aircraft straight into the air at the feed
                                // position.
                                if (runwayPoint == null ||
                                    Math.Abs(GeoCalc.GetAngleBetween(runwayPoint.heading, newHeading)) > 45)
                                {
                                    if (Definitions.logCreates)
                                    {
                                        if (runwayPoint == null)
                                        {
                                            profile.logIt(callsign + " no runway point");
                                        }
                                        else
                                        {
                                            profile.logIt(callsign + " missed runway point " + runwayPoint.heading
                                                + " " + newHeading);
                                        }
                                    }
                                    
                                    // Airborne start: the aircraft is placed at the new feed
                                    // target with its track heading, altitude and speed.
                                    startLoc.Latitude = NextWaypoint.Latitude;
                                    startLoc.Longitude = NextWaypoint.Longitude;
                                    startLoc.Heading = newHeading;
                                    startLoc.Altitude = NextWaypoint.Altitude;
                                    startLoc.AirSpeed = NextWaypoint.AirSpeed;
                                    startLoc.OnGround = 0;
                                } else
                                {
                                    if (Definitions.logCreates) profile.logIt(callsign + " runway point set " +
                                        runwayPoint.heading + " " + newHeading);
                                    //check for collision between AI and runway to avoid a takeoff, when the lift off path is not empty
                                    bool okRunwayTakeoff = true;
                                    // Other live aircraft that are landing, have touchdown set or
                                    // are taxiing in, within 6000 ft of the runway end, block a
                                    // runway start.
                                    foreach (AiAircraft ai in MainDialog.Instance.aiHandler.liveAI)
                                    {
                                        // Only aircraft with a different objectId are checked;
                                        // note that all aircraft waiting for creation share the
                                        // createId marker value.
                                        if (ai.objectId != objectId &&
                                        (ai.trafficState == TRAFFICSTATE.LANDING || ai.trafficState == TRAFFICSTATE.TOUCHDOWN_SET ||
                                        ai.trafficState == TRAFFICSTATE.TAXI_IN))
                                        {
                                            //check AI within 2 nm from center line
                                            double remoteDist = GeoCalc.distanceFeet(runwayPoint.MyLocation, ai.currentLoc);
                                            if (remoteDist < 6000)
                                            {
                                                double remoteAngle = GeoCalc.degreeBearing(runwayPoint.MyLocation, ai.currentLoc);
                                                double remoteHeadingDiff = Math.Abs(GeoCalc.GetAngleBetween(runwayPoint.heading, remoteAngle));
                                                // A bearing within 10 degrees of the runway heading,
                                                // or within 10 degrees of its reciprocal, puts the
                                                // other aircraft on the runway line.
                                                if (remoteHeadingDiff < 10 || remoteHeadingDiff > 170)
                                                {
                                                    //there is a reciprocal aircraft that is close to the runway -> don't create it here
                                                    startLoc.Latitude = NextWaypoint.Latitude;
                                                    startLoc.Longitude = NextWaypoint.Longitude;
                                                    startLoc.Heading = newHeading;
                                                    startLoc.Altitude = NextWaypoint.Altitude;
                                                    startLoc.AirSpeed = NextWaypoint.AirSpeed;
                                                    startLoc.OnGround = 0;
                                                    okRunwayTakeoff = false; break;
                                                }
                                            }
                                        }
                                    }
                                    // A clear runway puts the aircraft 150 ft down the runway from
                                    // the end, at altitude 5000 with OnGround 1.
                                    if (okRunwayTakeoff)
                                    { 
                                        startLoc.Latitude = runwayPoint.latitude;
                                        startLoc.Longitude = runwayPoint.longitude;
                                        startLoc.Heading = runwayPoint.heading;
                                        // Here startLoc is replaced by the computed point, which
                                        // then gets its altitude and ground flag.
                                        startLoc = GeoCalc.FindPointAtDistanceFrom(startLoc, runwayPoint.heading, 150 / Definitions.NmInFeet);
                                        startLoc.Altitude = 5000; //we drop it from sky as soon we got prepared 
                                        startLoc.OnGround = 1;
                                        //current position must also be set
                                        GeoLocation geoLoc = GeoCalc.FindPointAtDistanceFrom(startLoc, startLoc.Heading, 5); //just for the vector calculation
                                        // The new target is moved 5 NM ahead on the runway line at
                                        // 5000 ft and 200 kt, so the first leg follows the runway.
                                        NextWaypoint.Latitude = geoLoc.Latitude;
                                        NextWaypoint.Longitude = geoLoc.Longitude;
                                        NextWaypoint.AirSpeed = 200;
                                        NextWaypoint.Altitude = 5000;
                                        NextWaypoint.OnGround = 0;
                                        
                                    }
                                }
                            }
                        }
                        
                    }
                    // These state checks run only after currentLoc has been filled.
                    if (currentLoc != null)
                    {
                        // An aircraft en route below 5000 ft AGL that descends faster than 500
                        // ft/min, by either the computed or the feed vertical speed, switches to
                        // LANDING.
                        if (trafficState == TRAFFICSTATE.ENROUTE && currentLoc.AltAGL < 5000 && (verticalSpeed < -500 || NextWaypoint.VerticalSpeed < -500))
                        {
                            trafficState = TRAFFICSTATE.LANDING;
                            if (Definitions.logCreates) profile.logIt(callsign + " LANDING");
                        }
                        // Below 17000 ft, a landing aircraft searches for runway endpoints ahead
                        // of it on every update.
                        if (trafficState == TRAFFICSTATE.LANDING && ola.position.Altitude < 17000)
                        {
                            if (Definitions.logCreates) profile.logIt(callsign + " check rwp");
                            //set the landing Target Here
                            //getClosestEnd might not be enough for changing runways (another one with lower distance)
                            //or with short runways, in example 06 vs. 24
                            //with multiple targets along the approach path but on every path on
                            RunwayInformation wpinf = profile.rwDB.GetClosestRunwayEndpointDirectional(NextWaypoint, actualHeading, 10, 5);
                            // An endpoint at another airport than a known destination is ignored;
                            // an unknown destination is taken from the endpoint.
                            if (wpinf != null && (toICAO == null || toICAO.Equals(wpinf.icao)))
                            {
                                if (Definitions.logCreates) profile.logIt(callsign + " rw found " + wpinf.RwId);
                                if (toICAO == null || toICAO.Length == 0)
                                {
                                    toICAO = wpinf.icao;
                                    toDescription = profile.GetAirportDescriptionForIcao(toICAO);
                                }
                                double distFeet;
                                distFeet = GeoCalc.distanceFeet(NextWaypoint, wpinf.MyLocation);
                                // Minutes of descent left at 2500 ft per minute. Example: 5000 ft
                                // AGL gives 2 minutes.
                                double distLimit = ((currentLoc.AltAGL / 2500)); //runway must be at least 5000 ft below
                                // Distance in feet flown in that time. Example: 150 kt / 60 = 2.5
                                // NM per minute × 2 = 5 NM, so at 5000 ft AGL a runway closer than
                                // 5 NM is skipped as too close to reach.
                                double speedLimit = currentLoc.AirSpeed / 60 * distLimit * Definitions.NmInFeet;
                                if (distFeet > speedLimit)
                                {
                                    // The first acceptable endpoint is stored unless a runway with
                                    // confidence 2 or more is already set.
                                    if (minRwpDist < 0 || runwayPoint == null)
                                    {
                                        minRwpDist = distFeet;
                                        if (runwayPoint == null || runwayConfidence < 2)
                                        {
                                            runwayPoint = wpinf;
                                            runwayConfidence = 0;
                                        }
                                    }
                                    else
                                    {
                                        // A different endpoint replaces the current one only if it
                                        // lies closer to the current heading, as seen from the new
                                        // target.
                                        if (wpinf.latitude != runwayPoint.latitude || wpinf.longitude != runwayPoint.longitude)
                                        {
                                            double hdgFromNextWp = GeoCalc.degreeBearing(NextWaypoint, wpinf.MyLocation);
                                            double hdgDiff = Math.Abs(GeoCalc.GetAngleBetween(currentLoc.Heading, hdgFromNextWp));
                                            hdgFromNextWp = GeoCalc.degreeBearing(NextWaypoint, runwayPoint.MyLocation);
                                            double hdgDiff2 = Math.Abs(GeoCalc.GetAngleBetween(currentLoc.Heading, hdgFromNextWp));
                                            // minRwpDist is updated even when the confidence check
                                            // below keeps the old runway.
                                            if (hdgDiff < hdgDiff2)
                                            { //runway is most in direction of flight
                                                minRwpDist = distFeet;
                                                if (runwayPoint == null || runwayConfidence < 2)
                                                {
                                                    runwayPoint = wpinf;
                                                    runwayConfidence = 0;
                                                }
                                            }
                                        }
                                    }
                                }

                                // The grid tooltip shows this runway.
                                if (runwayPoint != null) assignedRunway = runwayPoint.RwId;
                            }
                            else
                            {
                                if (Definitions.logCreates) profile.logIt(callsign + " no rwp");
                            }
                        }
                    }

                }
            }
            // Logs the current and target altitudes of landing aircraft in pipe-separated form.
            if (Definitions.logCreates && trafficState == TRAFFICSTATE.LANDING && currentLoc !=null) profile.logIt("|" + callsign + "|curalt|" +
                        Math.Round(currentLoc.Altitude) + "|wpalt|" + Math.Round(NextWaypoint.Altitude)
                        + "|altagl|" + Math.Round(currentLoc.AltAGL));
            // Falls back to the feed airspeed when any of the speeds needed for the correction is
            // 0.
            double gSpeed = NextWaypoint.AirSpeed;
            if (currentLoc != null && currentLoc.GroundSpeed != 0 && currentLoc.AirSpeed != 0 && NextWaypoint.GroundSpeed != 0)
            {
                // Keeps the current airspeed-to-groundspeed ratio for the new target. Example: 250
                // kt airspeed at 300 kt groundspeed and a new groundspeed of 310 gives 250 / 300 ×
                // 310 ≈ 258 kt.
                gSpeed = (currentLoc.AirSpeed / currentLoc.GroundSpeed) * NextWaypoint.GroundSpeed;
            }
            // The struct is rebuilt from the new feed target; lastWaypoint already holds the old
            // one.
            nextWaypoint = new SIMCONNECT_DATA_WAYPOINT();
            nextWaypoint.Flags = (uint)(SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED | SIMCONNECT_WAYPOINT_FLAGS.COMPUTE_VERTICAL_SPEED);
            nextWaypoint.Latitude = NextWaypoint.Latitude;
            nextWaypoint.Longitude = NextWaypoint.Longitude;
            nextWaypoint.Altitude = Math.Round(NextWaypoint.Altitude, 0);
            // A speed of 10 kt or less would stall the waypoint, so the previous speed is reused.
            nextWaypoint.ktsSpeed = gSpeed > 10 ? gSpeed : lastWaypoint.ktsSpeed;
            // When the point is rejected, nextWaypoint and lastWaypoint have already been
            // replaced, but newData and nextWaypointSet stay unchanged.
            if (!AppendRealWorldRoute(nextWaypoint)) return false;
            newData = true;
            nextWaypointSet = DateTime.Now;
            return true;
        }

        /// <summary>
        /// Keeps a rolling trail of recent positions; each call adds at most one point and drops at
        /// most one, the oldest.
        /// </summary>
        public void AppendCurrentRoute()
        {
            // Nothing is added while currentLoc is null, but the length is still checked.
            if (currentLoc != null) currentRoute.Add(currentLoc.clone());
            if (currentRoute.Count > profile.GeRouteTimelength * 60 / profile.MainRefreshClock)
            { //every 5 seconds * 24 = 2 minutes track length
                //every 1 seconds * 360 = 6 minutes track length);
                currentRoute.RemoveAt(0);
            }
        }
        /// <summary>
        /// Appends a new waypoint to the route, but first checks if drastic direction changes occur, which might lock the AI. In this case it will return false.
        /// </summary>
        /// <param name="newWp"></param>
        /// <returns>false, if the waypoint is not added</returns>
        public bool AppendRealWorldRoute(SIMCONNECT_DATA_WAYPOINT newWp)
        {
            int cnt = realWorldRoute.Count;
            // The turn check needs two points already in the route; the first two waypoints are
            // always accepted.
            if (cnt >= 2)
            {
                GeoLocation last0 = new GeoLocation(realWorldRoute[cnt - 2].Latitude, realWorldRoute[cnt - 2].Longitude);
                GeoLocation last1 = new GeoLocation(realWorldRoute[cnt - 1].Latitude, realWorldRoute[cnt - 1].Longitude);
                GeoLocation newLoc = new GeoLocation(newWp.Latitude, newWp.Longitude);
                //check for heading change -> angle too strong gives a hang
                double heading01 = GeoCalc.degreeBearing(last0, last1);
                double heading12 = GeoCalc.degreeBearing(last1, newLoc);
                // Only fast waypoints are checked. Example: a previous leg at 0 degrees and a new
                // leg at 120 degrees is rejected at 200 kt, but accepted at 140 kt.
                if (newWp.ktsSpeed > 150 && Math.Abs(GeoCalc.GetAngleBetween(heading01, heading12)) > 90) return false; //FS2020 lockup control, ignore this point
            }
            //save
            realWorldRoute.Add(newWp);
            return true;
        }

        /// <summary>
        /// Builds a new GeoLocation from the struct on each read, with ktsSpeed as AirSpeed;
        /// changing the result does not change lastWaypoint.
        /// </summary>
        public GeoLocation LastWaypoint
        {
            get { 
                GeoLocation gl = new GeoLocation (lastWaypoint.Latitude, lastWaypoint.Longitude, lastWaypoint.Altitude);
                gl.AirSpeed = lastWaypoint.ktsSpeed;
                return gl;
            }
        }

        /// <summary>
        /// Only code in the same assembly can set this; nothing in this class does.
        /// </summary>
        public bool RouteByRouteFinder { 
            get; 
            internal set; 
        }

        /// <summary>
        /// Replaces the next target with a point on the runway. It reads currentLoc without a null
        /// check, so currentLoc must be set before the call.
        /// </summary>
        public void AddTouchDown(RunwayInformation wpinf, double rndTdFactor)
        {
            // Repeated calls after the first do nothing, so the touchdown point is not moved once
            // chosen.
            if (trafficState == TRAFFICSTATE.TOUCHDOWN_SET || trafficState == TRAFFICSTATE.TOUCHDOWN_PREPARED) return;
            trafficState = TRAFFICSTATE.TOUCHDOWN_PREPARED;

            // The previous target is kept as lastWaypoint; the struct is copied by assignment.
            lastWaypoint = nextWaypoint;

            //touchdown point
            landOnIcao = wpinf.icao;
            // The runway also fixes the destination and landing airport, overriding what the feed
            // said.
            runwayPoint = wpinf;
            toICAO = wpinf.icao;
            toDescription = profile.GetAirportDescriptionForIcao(toICAO);
            //wpinf.length in feet
            GeoLocation touchdownLoc = GeoCalc.FindPointAtDistanceFrom(wpinf.MyLocation, 
                wpinf.heading, wpinf.length * rndTdFactor / Definitions.NmInFeet);
            //we need a new next waypoint for the landing
            //try to land always at 165 knots (or higher if landing is faster)
            nextWaypoint = new SIMCONNECT_DATA_WAYPOINT();
            // The touchdown waypoint is on the ground at 0 ft above ground, with a requested speed
            // and a computed vertical speed.
            nextWaypoint.Flags = (uint)(SIMCONNECT_WAYPOINT_FLAGS.ON_GROUND | 
                SIMCONNECT_WAYPOINT_FLAGS.ALTITUDE_IS_AGL | SIMCONNECT_WAYPOINT_FLAGS.SPEED_REQUESTED 
                | SIMCONNECT_WAYPOINT_FLAGS.COMPUTE_VERTICAL_SPEED);
            nextWaypoint.Latitude = touchdownLoc.Latitude;
            nextWaypoint.Longitude = touchdownLoc.Longitude;
            nextWaypoint.Altitude = 0;
            // Never slower than 165 kt. Example: 140 kt gives 165, and 180 kt stays 180.
            nextWaypoint.ktsSpeed = currentLoc.AirSpeed > 165 ? currentLoc.AirSpeed : 165;
            // Used only for the log line.
            double distToTarget = GeoCalc.distanceFeet(currentLoc, touchdownLoc) / Definitions.NmInFeet;
            //for debugging
            if (Definitions.logWaypoints) profile.logIt("TD set: " + wpinf.RwId + " " + wpinf.heading + " " + distToTarget + " " + nextWaypoint.ktsSpeed);
            // The touchdown waypoint is not added to realWorldRoute, and newData is cleared.
            newData = false;
            obsoleteCount = 0;
        }

        /// <summary>
        /// Adds or updates this aircraft's row in the traffic grid, using column 0 (holding the
        /// object id) as the row key. The char parameter mode hides the mode field, which is read
        /// here as this.mode.
        /// </summary>
        public void addToView(AmxDataGridView dgview, GeoLocation refPos, GeoLocation aiPos, char mode)
        {
            // Nothing is shown while the main dialog is suspended.
            if (MainDialog.Instance.suspended) return;
            TimeSpan span = new TimeSpan(DateTime.Now.Ticks - lastViewUpdate.Ticks);
            // Throttles refreshes per aircraft to the random interval drawn below.
            if (span.TotalMilliseconds < updateMS) return;
            //larger and more values updated faster, otherwise too much load, althoug we have adaptive refresh
            lastViewUpdate = DateTime.Now;
            // A new interval of 500 to 999 ms each time spreads row updates of many aircraft over
            // time.
            updateMS = rnd.Next(500, 1000);
            //calculate some others
            double brToPlane = GeoCalc.degreeBearing(refPos, aiPos);
            // A null currentLoc is filled from the reference position, not from the aircraft
            // position.
            if (currentLoc == null) currentLoc = refPos.clone();

            //fill structure
            bearing = Convert.ToInt32(brToPlane);
            heading = Convert.ToInt32(aiPos.Heading);
            // Wraps a rounded 360 to 0.
            if (heading >= 360) heading -= 360;
            altitude = aiPos.Altitude;
            distance = GeoCalc.distanceFeet(refPos, aiPos);
            latitude = aiPos.Latitude;
            longitude = aiPos.Longitude;


            DataGridViewRow row = null;
            // Column 0 holds the uint object id, and the search stops at the first row with the
            // same value.
            foreach (DataGridViewRow r in dgview.Rows)
            {
                if (r.Cells[0].Value.Equals(_objectId)) {
                    row = r;
                    break;
                }
            }
            //row still null -> add a new one
            //oldRow not null -> update
            if (row == null)
            {
                // A new row fills columns 0 to 8: id, callsign, type, airline, from, to,
                // bearing/heading, distance and altitude.
                DataGridViewRow gridView = new DataGridViewRow();
                gridView.CreateCells(dgview);
                gridView.Cells[0].Value = _objectId;
                gridView.Cells[1].Value = callsign;
                // When the numeric value of this.mode is 0, the tooltip shows the internal traffic
                // state; otherwise it shows aiTrafficState.
                gridView.Cells[1].ToolTipText = ((int)this.mode == 0 ? trafficState.ToString() : aiTrafficState) +
                    " " + assignedRunway;
                gridView.Cells[2].Value = DisplayedType();
                gridView.Cells[2].ToolTipText = title ?? "";
                gridView.Cells[3].Value = (airline != null ? airline.Name : "");

                setAirportInfo(gridView.Cells[4], fromICAO, fromDescription);
                setAirportInfo(gridView.Cells[5], toICAO, toDescription);

                gridView.Cells[6].Value = new BearingHeading(brToPlane, heading);
                gridView.Cells[7].Value = new Distance(distance);
                gridView.Cells[8].Value = new Altitude(aiPos.Altitude);
                // Default models are shown in dark blue.
                if (isDefaultModel)
                {
                    foreach (DataGridViewCell c in gridView.Cells) c.Style.ForeColor = Color.DarkBlue;
                }
                dgview.Rows.Add(gridView);
            } else
            {
                // Here mode is the char parameter, appended only when route logging is on; while
                // taxiing in, the tooltip shows the arrival gate instead of the runway.
                row.Cells[1].Value = callsign + (Definitions.logRoutes ? " ("+mode.ToString()+")": "");
                row.Cells[1].ToolTipText = ((int)this.mode == 0 ? trafficState.ToString() : aiTrafficState) +
                    " " + (trafficState == TRAFFICSTATE.TAXI_IN && arrivalGate!=null ? arrivalGate.StrId : assignedRunway);
                row.Cells[2].Value = DisplayedType();
                row.Cells[2].ToolTipText = title ?? "";
                row.Cells[3].Value =  (airline != null? airline.Name: "");
                
                setAirportInfo(row.Cells[4], fromICAO, fromDescription);
                setAirportInfo(row.Cells[5], toICAO, toDescription);
                
                row.Cells[6].Value = new BearingHeading(brToPlane, heading);
                row.Cells[7].Value = new Distance(distance);
                row.Cells[8].Value = new Altitude(aiPos.Altitude);
                if (isDefaultModel)
                {
                    foreach (DataGridViewCell c in row.Cells) c.Style.ForeColor = Color.DarkBlue;
                }
            }          
        }

        /// <summary>
        /// An unknown ICAO shows "???"; a known description is shown with the ICAO as tooltip;
        /// otherwise the ICAO alone is shown.
        /// </summary>
        private void setAirportInfo(DataGridViewCell cell, string icaoStr, string apDescription)
        {
            if (icaoStr == null)
            {
                cell.Value = "???";
            }
            else
            {
                if (apDescription != null && apDescription.Length > 0)
                {
                    cell.Value = apDescription;
                    cell.ToolTipText = icaoStr;
                }
                else
                {
                    cell.Value = icaoStr;
                }
            }
        }

        /// <summary>
        /// Removes only the first row whose column 0 equals this aircraft's object id.
        /// </summary>
        public void removeFromView(AmxDataGridView dgview)
        {
            foreach (DataGridViewRow r in dgview.Rows)
            {
                if (r.Cells[0].Value.Equals(_objectId))
                {
                    dgview.Rows.Remove(r);
                    break;
                }
            }
        }

        /// <summary>
        /// Adds a leading zero to values below 10, e.g. 7 becomes "07" while 12 stays "12".
        /// </summary>
        private string make2Digits(int val)
        {
            String hdg = $"{val}";
            if (val < 10)
            {
                hdg = "0" + hdg;
            }
            return hdg;
        }

        /// <summary>
        /// Removes every ground object and the attached object from the simulator and resets the
        /// ids; an attachedObjectId of 0 means nothing is attached.
        /// </summary>
        public void ClearAttachments(SimConnect simconnect)
        {
            foreach (uint obj in groundObjects)
            {
                simconnect.AIRemoveObject(obj, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
            }
            groundObjects.Clear();
            if (attachedObjectId != 0)
                simconnect.AIRemoveObject(attachedObjectId, DATA_REQUESTS.REQUEST_GENERIC_REMOVE);
            attachedObjectId = 0;
        }

        //needed for HashSet creation
        public override bool Equals(object obj)
        {
            // Two aircraft are equal when their icao24 strings are equal; objects of any other
            // type are never equal.
            if (obj is AiAircraft)
                return icao24.Equals((obj as AiAircraft).icao24);

            return false;
        }

        /// <summary>
        /// Must stay consistent with Equals, so it hashes only icao24.
        /// </summary>
        public override int GetHashCode()
        {
            return icao24.GetHashCode();
        }

        /// <summary>
        /// Creates the chaser object at the user's position and heading, raised by altAdjust, and
        /// stores the request id so the reply can be matched to this aircraft.
        /// </summary>
        public void CreateChaser(SimConnect simconnect, GeoLocation userPosition, DATA_REQUESTS createRequest, double altAdjust)
        {
            // Every field of the struct is assigned before it is passed on, as C# requires for a
            // local struct.
            SIMCONNECT_DATA_INITPOSITION chaserStart;
            chaserStart.Altitude = userPosition.Altitude + altAdjust;
            chaserStart.Latitude = userPosition.Latitude;
            chaserStart.Longitude = userPosition.Longitude;
            chaserStart.Pitch = 0;
            chaserStart.Bank = 0;
            chaserStart.Heading = userPosition.Heading;
            chaserStart.OnGround = 0;
            chaserStart.Airspeed = 0;
            simconnect.AICreateSimulatedObject(Definitions.defaultChaserModel, chaserStart, createRequest);
            chaserCreateRequest = createRequest;
        }

        /// <summary>
        /// Copies only latitude, longitude and altitude; speeds and flags of the waypoints are not
        /// carried over.
        /// </summary>
        public List<GeoLocation> GetRealWorldRoute()
        {
            List<GeoLocation> geoLocs = new List<GeoLocation>();
            foreach (SIMCONNECT_DATA_WAYPOINT wp in realWorldRoute)
            {
                geoLocs.Add(new GeoLocation(wp.Latitude, wp.Longitude, wp.Altitude));
            }
            return geoLocs;
        }

        /// <summary>
        /// Runs its setup once: the 99999 marker in engineEffects makes later calls do nothing
        /// until RemoveEngineEffects clears the list.
        /// </summary>
        public void AttachEngineEffects(SimConnect simconnect)
        {
            if (engineEffectsEdit) return;
            // Adjustments are looked up once by model title and kept.
            if (effectsAdjust == null) effectsAdjust = profile.GetEngEffectAdjust(title);
            //attach via simvar access, since it is too much hassle with variables
            if (engineEffects.Count == 0)
            {
                // The marker is added before the engine-type check, so a non-jet is also marked as
                // done.
                engineEffects.Add(99999); //0 is already somewhere else used
                if (engineType != 1) return; //see SIMCONNECT_DATA_JETENGINES
                // For jets, the engines are started on the AI object and then one position request
                // is sent for each engine.
                simconnect.TransmitClientEvent(objectId, EVENTS.ENGINE_START, 1, 
                    NOTIFICATION_GROUPS.GROUP_SYSTEMS, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                //request data
                DEFINITIONS defEngPos = DEFINITIONS.ENG_POS_1;
                // defEngPos++ steps through consecutive DEFINITIONS values starting at ENG_POS_1.
                // Example: four engines use ENG_POS_1 and the next three enum values, all under
                // GET_ENGINE_POS.
                for (int i = 0; i < numberOfEngines; i++)
                {
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.GET_ENGINE_POS,
                        defEngPos++, objectId, SIMCONNECT_PERIOD.ONCE,
                    SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                }
                
            }
        }
        /// <summary>
        /// Skipped while effects are being edited; otherwise every effect id except the 99999
        /// marker is removed.
        /// </summary>
        public void RemoveEngineEffects(SimConnect simconnect)
        {
            if (engineEffectsEdit) return;
            foreach (uint i in engineEffects)
            {
                if (i != 99999) { 
                    simconnect.RemoveEffect((uint)i);
                }
            }
            // Clearing the list, marker included, lets AttachEngineEffects run its setup again.
            engineEffects.Clear();
        }
    }
}
