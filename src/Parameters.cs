/*
 * Holds every profile setting as a public field with its starting value, so a newly constructed
 * instance is already a complete default profile with no further setup. The class has no logic of
 * its own: other code reads and writes the fields directly, as the wait dialog does with the
 * broadcast port. Blank lines and short comments group the fields by area: mode and source,
 * service addresses and fees, range and refresh, routing, spotting, fallback models, static and
 * offline traffic, map export, smoothing, hybrid switching and taxi lights.
 */
using System;
using System.Collections.Generic;
using BellaRia.RunwayCam;

namespace BellaRia
{
    /// <summary>
    /// The user's profile: every setting behind the properties of Definitions, written to and
    /// read from the profile XML file. The initial values are the defaults of a new profile.
    /// </summary>
    public class Parameters
    {
        public OPERATION_MODE mode = OPERATION_MODE.LIVE;
        public DATASOURCE datasource = DATASOURCE.OPENSKY;
        public bool autoStart = false;
        public int aiModelsType = 0;
        public bool removeDefault = false;

        // Addresses of the online services
        public string openSkyUrl = "https://opensky-network.org";
        public string realTrafficUrl = "https://www.flyrealtraffic.com";
        /// <summary>
        /// UDP port of the broadcast feed; the wait dialog formats this value into the {0}
        /// placeholder of its label when the dialog is built.
        /// </summary>
        public int realTrafficPort = 49003;
        public string adsbExUrl = "https://public-api.adsbexchange.com";
        public string flightAwareUrl = "https://flightxml.flightaware.com";
        public string metarUrl = "https://aviationweather.gov";
        public string timeUrl = "https://www.google.com";
        public double flightAwareFeeClass2 = 0.0079;
        public double flightAwareFeeClass3 = 0.0020;

        public bool suspendRefresh = false;
        public double lowerAltitudeRange = 10000;
        /// <summary>
        /// Stored apart from lowerAltitudeRange, which keeps its own value while this flag is off.
        /// </summary>
        public bool lowerAltitudeLimit = false;
        public bool autoAdjustRange = false;
        public int radarRange = 80;
        public int mainRefreshClock = 15;

        public ROUTING_TYPE routeType = ROUTING_TYPE.STRAIGHT;
        public SIMAI_OPMODE simAiTaxiIn = SIMAI_OPMODE.LLTX;
        public SIMAI_OPMODE simAiTakeoff = SIMAI_OPMODE.LLTX;

        /// <summary>
        /// A double, so the spotting window can hold fractional minutes such as 1.5.
        /// </summary>
        public double autoSpotMinutes = 2;
        public bool autoSpotPreferLanding = true;
        public bool autoSpotPreferTakeoff = true;
        public bool autoSpotIncludeTaxi = false;
        public bool autoSpotPreferPushPark = false;

        // Models used when the model database has no match
        public string defaultAirliner = "Boeing 737-800 Paint1";
        /// <summary>
        /// All fallback models except the helicopter one start with the same title as
        /// defaultAirliner, so the fixed-wing categories look alike until the user sets others.
        /// </summary>
        public string defaultProp = "Boeing 737-800 Paint1";
        public string defaultGA = "Boeing 737-800 Paint1";
        public string defaultHelo = "Bell 206B JetRanger Paint1";
        public string defaultTwin = "Boeing 737-800 Paint1";
        public string defaultRegional = "Boeing 737-800 Paint1";
        public string defaultBusiJet = "Boeing 737-800 Paint1";

        public bool addStaticAircraft = false;
        public bool allowLiveGa = true;
        /// <summary>
        /// A whole-number percentage that starts at 50, unlike the offline traffic percentages
        /// below, which are doubles, and showAiTrafficPercentage, which is unsigned.
        /// </summary>
        public int staticAircraftPercentage = 50;
        public bool staticByGateCodes = true;
        public bool staticAirliners = true;
        public bool staticMilitary = false;
        public bool staticHelos = true;
        public bool staticGA = true;
        public double parkingTime = 30;

        public bool autoRefreshWeather = false;
        public bool autoRefreshTime = false;
        public bool spreadOutCreates = true;
        public bool preventEngineShutdown = false;
        public bool useLongAirlineNames = false;
        public bool addFlightInfo = true;
        public bool allowArtificialAi = true;

        public bool showPushbackTug = true;
        public bool showEngineExhaust = true;
        public bool showMarshaller = true;

        public bool lltxIsNetworked = false;
        public string lltxRemotePath = "";
        public string lltxLocalPath = "";

        // Google Earth
        public bool geIsNetworked = false;
        public string geRemotePath = "";
        public string geLivePath = "";
        public int geLiveInterval = 5;
        public bool geAutoStart = false;
        public bool geLiveShowUser = true;
        public bool geShowUserRoute = true;
        public bool geRouteExtrude = false;
        public bool geFollowUser = true;
        public bool geLiveShowRoutes = true;
        public bool geLiveShowAllRoutes = false;
        public int geRouteTimelength = 10;

        // Smoothing of the live positions
        public int dampeningFactor = 5;
        /// <summary>
        /// The three accuracy values start at the same 50, so a new profile has equal settings on
        /// all three axes.
        /// </summary>
        public int forwardAccuracy = 50;
        public int sidewaysAccuracy = 50;
        public int verticalAccuracy = 50;

        public double hybridApproachThreshold = 30;
        public bool hybridDepartureSwitchByDist = false;
        public double hybridDepartureThresholdDist = 5;
        public double hybridDepartureThresholdAlt = 1000;

        public string simObjectsDir = "";
        public double aglLimit = 200;
        public bool takeoff = true;
        public bool taxiIn = true;
        public bool taxiOut = true;

        // The simulator's own AI traffic
        public bool showAiTraffic = false;
        /// <summary>
        /// Unsigned, so this field cannot hold a negative percentage.
        /// </summary>
        public uint showAiTrafficPercentage = 30;
        public double showAiTrafficThresholdAlt = 1500;

        public bool addOfflineTraffic = false;
        /// <summary>
        /// Offline traffic as a whole starts at 100 percent, while the GA, helicopter and military
        /// shares start at 30 each.
        /// </summary>
        public double offlineTrafficPercent = 100;
        public double offlineTrafficPercentGA = 30;
        public double offlineTrafficPercentHelo = 30;
        public double offlineTrafficPercentMil = 30;

        // Taxi guide
        public int taxilightModelIndex = 0;
        public bool fillInTaxilights = true;
        public double fillInDistance = 65;
        public int gaugeServerPort = 5150;

        /// <summary>
        /// Starts as an empty list rather than null, so a new profile can be enumerated or added to
        /// without a null check.
        /// </summary>
        public List<Observer> savedObservers = new List<Observer>();
    }
}
