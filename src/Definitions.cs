/*
 * Holds the application-wide settings and lookup data behind one lazily created Definitions
 * object, reached through Instance. Its constructor sets up the documents and config folders, the
 * per-start log file and the SQLite database, whose handlers share one connection. ReadXML then
 * loads the saved profile and the XML lookup tables, ReadAircraftDatabase loads the AI model table
 * and InitializeAircraftModels scans the installed liveries; the model-matching methods need all
 * three to have run. Most properties simply forward to a Parameters object, which WriteXML writes
 * back to the profile file. GetModelFromDatabase picks a model title for a live aircraft by trying
 * ever looser matches, from type plus airline down to fixed default titles chosen by altitude and
 * speed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data.SQLite;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using BellaRia.Database;
using BellaRia.OfflineTraffic;
using BellaRia.RunwayCam;
using BellaRia.UserAdjustment;

namespace BellaRia
{
	public enum GlobeMode
	{
		GLOBE_NEW,
		GLOBE_ALREADY_EXISTS,
		GLOBE_CHANGE_ONLY
	};

	/// <summary>
	/// The constructor is private, so Instance is the only way to get the object, and every
	/// instance member relies on the state that constructor sets up.
	/// </summary>
	public class Definitions
	{
		public static int dbversion = 23;
		public static string simName = "P3D";
		/// <summary>
		/// Appended to the names of both the documents folder and the local config folder built in
		/// the constructor.
		/// </summary>
		public static string configDirSuffix = "_P3D_V4";
		public static bool RestrictModesByDatasource = true;

		/// <summary>
		/// These static switches gate diagnostic output; logCreates, for one, decides whether
		/// GetModelFromDatabase records each matching step through logIt.
		/// </summary>
		public static bool logCreates = false;
		public static bool logRemoves = false;
		public static bool logCollisions = false;
		public static bool logDataStream = false;
		public static bool logWaypoints = false;
		public static bool logSendWaypoints = false;
		public static bool logAiPlans = false;
		public static bool kmlRealRoute = false;
		public static bool logViewables = false;
		public static bool logSimo = false;
		/// <summary>
		/// While this is false, logIt appends to logFileName instead of writing to the console.
		/// </summary>
		private static bool LogToConsole = false;
		public static bool logRoutes = false;

		/// <summary>
		/// Filled on the first read of Instance and kept for the life of the process.
		/// </summary>
		private static Definitions instance;

		/// <summary>
		/// Backs most of the properties below; ReadXML replaces this object wholesale when it
		/// deserializes the profile, and WriteXML saves it.
		/// </summary>
		public Parameters parameters;

		public string version;

		/// <summary>
		/// The constructor sets this to the relative folder "Default", so this path, icaoFile and
		/// the shipped aircraft files under it resolve against the current working directory.
		/// </summary>
		public string modelDatabasePath;
		public string FlightAwareUser { get; set; }
		public string FlightAwareApiKey { get; set; }

		public string configPath;
		public string configFile;
		public string aircraftFile;
		public string icaoFile;
		public string icao24DbFile;
		public string dataBaseFile;
		public string offlineModelsFile;
		public string userAdjustmentsDbFile;
		public string logFileName;
		public string createLogFileName;
		public string documentsPath;
		public string simDocumentsPath;

		public CultureInfo culture;
		public NumberFormatInfo numberFormat;
		public string defaultPath;

		/// <summary>
		/// Lookup tables that stay null until ReadXML (icaoDB, transponderDB, userAdjustDB,
		/// offlineDB, defaultDb) and ReadAircraftDatabase (aiDB) have filled them.
		/// </summary>
		public AiModelDatabase aiDB;
		public DefaultAcModels defaultDb;
		public OfflineModelDB offlineDB;
		public IcaoAssignmentDatabase icaoDB;
		public Icao24AssignmentDatabase transponderDB;
		public List<string> AircraftCameras = new List<string>();
		public UserAdjustmentsDB userAdjustDB;

		/// <summary>
		/// One SQLite connection shared by rwDB, routeDB and transDB; OpenDataBase replaces it and
		/// the three handlers together.
		/// </summary>
		private SQLiteConnection m_dbConnection;
		public RunwayInformationDbHandler rwDB;
		public RoutingDbHandler routeDB;
		public TransponderDbHandler transDB;

		public static int maxWpsInFlightplan = 800;
		public static uint createId = 9999999;

		/// <summary>
		/// Seeded in the constructor and used for every random model pick in this class.
		/// </summary>
		private Random rnd;

		/// <summary>
		/// Set by InitializeAircraftModels; IsAircraftTitleValid and SetTitleByTailnumber read its
		/// liveryData.
		/// </summary>
		private SimObjectFinder soFinder;
		public static string DEFAULT_PILOT_CAM = "001: Main view";
		public static string GROUND_ASSET_OBSERVER = "LLTX Ground Asset Cam";

		public double GeFollowAltitude;
		public bool GeLiveShowTaxiMaps;

		/// <summary>
		/// Values of AiModelsType; ReadAircraftDatabase maps each one to its own aircraft XML file
		/// name.
		/// </summary>
		public static int CUSTOM_MODELS = 0;
		public static int MT6_MODELS = 1;
		public static int UT2_MODELS = 2;
		public static int WOAI_MODELS = 3;
		public static int UTLIVE_MODELS = 4;
		public static int BVAI_MODELS = 5;
		public static int FLAI_MODELS = 6;
		public static int AIGAIM_MODELS = 7;

		public static double gInFtPerSec = 29.52756;

		public static char CsvChar = ';';
		public static int NetworkTimeout = 60;
		public static double NmInFeet = 6076.12;
		/// <summary>
		/// Dividing a distance in feet by NmInFeet gives nautical miles, as the distance checks in
		/// GetModelFromDatabase and GetVirtualHelipadsInRange do.
		/// </summary>
		public static double NmInMeters = 1852;
		public static double FeetInMeters = 0.3048;
		/// <summary>
		/// About 3.2808, so 1000 m converts to roughly 3281 ft.
		/// </summary>
		public static double MetersInFeet = 1.0 / FeetInMeters;
		/// <summary>
		/// Multiply feet per second by this to get knots, e.g. 100 ft/s is about 59.25 kt;
		/// KnotsInFeetPerSecond goes the other way, 100 kt to about 168.78 ft/s.
		/// </summary>
		public static double FeetPerSecondInKnots = 0.592484;
		public static double KnotsInFeetPerSecond = 1.6878092;
		public static double MetersPerSecondInKnots = 1.94384;

		public static AirlineCode privCode = new AirlineCode("PRIV", "H", "Private");
		public static AirlineCode milCode = new AirlineCode("ZULU", "Z", "Military");

		public static string defaultChaserModel = "Melbetra Helicopter Chaser";

		/// <summary>
		/// Kept on this object rather than in parameters, so WriteXML does not save it and each run
		/// starts at 1013.0 until QNH is set.
		/// </summary>
		public double qnh = 1013.0;

		/// <summary>
		/// Indexed by TaxilightModelIndex through the TaxilightModel property.
		/// </summary>
		public static string[] TaxilightModels = { "LLTX_Taxilight_YLW_FLASH", "LLTX_Taxilight_RED" };

		/// <summary>
		/// Order matters: documentsPath and logFileName are set before the database is opened, so a
		/// database failure can already be written by logIt.
		/// </summary>
		private Definitions()
		{
			// Example: assembly version 4.3.12 gives "4.03 b12".
			version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Major + "." + make2Digits(System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Minor) +
				" b" + make2Digits(System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Build);

			parameters = new Parameters();

			culture = new CultureInfo("en-US");
			numberFormat = culture.NumberFormat;

			// The folder is created on first run; the separator is added only after the existence
			// check, so later names can be concatenated directly.
			documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "BellaRia" + configDirSuffix + " Files";
			if (!Directory.Exists(documentsPath))
				Directory.CreateDirectory(documentsPath);
			documentsPath = documentsPath + Path.DirectorySeparatorChar;

			// The timestamp gives one log file per start, for example
			// "BellaRia_log_20240131083005.txt" for 08:30:05.
			logFileName = documentsPath + "BellaRia_log_" + DateTime.Now.Year + make2Digits(DateTime.Now.Month) + make2Digits(DateTime.Now.Day) +
				make2Digits(DateTime.Now.Hour) + make2Digits(DateTime.Now.Minute) + make2Digits(DateTime.Now.Second) + ".txt";

			createLogFileName = documentsPath + "BellaRia_CreateLog.txt";

			simDocumentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

			// Per-user settings folder under LocalApplicationData; when it already exists,
			// leftover .pln and .hdf files are deleted, and a file that cannot be deleted is left
			// in place without error.
			configPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + 
				"MELBETRA_SI" + Path.DirectorySeparatorChar + "BellaRia" + configDirSuffix;
			if (!Directory.Exists(configPath))
				Directory.CreateDirectory(configPath);
			else
			{
				DirectoryInfo di = new DirectoryInfo(configPath);
				foreach (FileInfo fi in di.GetFiles("*.pln"))
				{
					try
					{
						fi.Delete();
					}
					catch
					{
					}
				}
				foreach (FileInfo fi in di.GetFiles("*.hdf"))
				{
					try
					{
						fi.Delete();
					}
					catch
					{
					}
				}
			}
			modelDatabasePath = "Default";
			configFile = Path.Combine(configPath, "BellaRia_DefaultProfile.xml");
			icaoFile = Path.Combine(modelDatabasePath, "BellaRia_ICAO_DB.XML");
			icao24DbFile = Path.Combine(documentsPath, "BellaRia_TRANSPONDER_DB.XML");
			userAdjustmentsDbFile = Path.Combine(documentsPath, "BellaRia_USER_DB.XML");

			offlineModelsFile = Path.Combine(documentsPath, "BellaRia_OFFLINE_MODELS_DB.XML");

			// A missing database is copied from the sample in the Default folder under the working
			// directory; this copy sits outside the try below, so a missing sample makes File.Copy
			// throw out of the constructor.
			dataBaseFile = Path.Combine(configPath, "LLTX_Database.sqlite");
			if (!File.Exists(dataBaseFile))
			{
				string SampleDB = Path.Combine(Path.Combine(Directory.GetCurrentDirectory(), "Default"), "LLTX_Database.sqlite");
				File.Copy(SampleDB, dataBaseFile);
			}

			try
			{
				// The first open runs the version check; on a mismatch OpenDataBase closes its
				// connection and returns false, the sample overwrites the file and is reopened
				// without the check, so the sample is taken as current.
				if (!OpenDataBase(dataBaseFile, true))
				{
					string SampleDB = Path.Combine(Path.Combine(Directory.GetCurrentDirectory(), "Default"), "LLTX_Database.sqlite");
					File.Copy(SampleDB, dataBaseFile, true);
					OpenDataBase(dataBaseFile, false);
				}
			}
			catch (Exception ee)
			{
				// Any exception from opening or copying is only logged, leaving the handlers as
				// they were, which is null on a fresh start.
				logIt("Database file error: " + ee.Message);
			}

			// Seeding from a new Guid's hash gives a different sequence on each start, even when
			// two starts fall in the same clock tick.
			rnd = new Random(Guid.NewGuid().GetHashCode());
		}

		public static Definitions Instance
		{
			get
			{
				// Created on first access; the constructor touches the disk and the database, so
				// the first read of Instance can be slow or log a database error.
				if (instance == null)
					instance = new Definitions();

				return instance;
			}
		}

		/// <summary>
		/// Returns true when the handlers were built. With versionCheck false the version handler
		/// is never asked, which is how the constructor reopens the freshly copied sample. A
		/// missing file is first created empty by CreateFile.
		/// </summary>
		public bool OpenDataBase(string databaseFile, bool versionCheck)
		{
			if (!File.Exists(databaseFile))
				SQLiteConnection.CreateFile(databaseFile);

			m_dbConnection = new SQLiteConnection("Data Source=" + databaseFile + ";Version=3;");
			m_dbConnection.Open();

			// Check the data base version
			VersionDbHandler vdh = new VersionDbHandler(m_dbConnection);
			if (!versionCheck || vdh.IsVersionOK())
			{
				rwDB = new RunwayInformationDbHandler(m_dbConnection);
				routeDB = new RoutingDbHandler(m_dbConnection);
				transDB = new TransponderDbHandler(m_dbConnection);
				// Only transDB gets an Initialize call after it is constructed.
				transDB.Initialize();
				return true;
			}
			else
			{
				// The connection is closed on rejection, and the handlers keep whatever they
				// pointed to before this call.
				m_dbConnection.Close();
				return false;
			}
		}

		/// <summary>
		/// Does nothing when no connection was ever opened.
		/// </summary>
		public void CloseDatabase()
		{
			if (m_dbConnection != null)
				m_dbConnection.Close();
		}

		/// <summary>
		/// Must run before IsAircraftTitleValid and the model-matching methods, since they read the
		/// livery list this scan builds.
		/// </summary>
		public void InitializeAircraftModels()
		{
			soFinder = new SimObjectFinder();
			soFinder.Scan();
		}

		/// <summary>
		/// This and the similar accessors below read and write parameters directly, so a change is
		/// saved by the next WriteXML and replaced when ReadXML reloads the profile.
		/// </summary>
		public OPERATION_MODE mode
		{
			get
			{
				return parameters.mode;
			}
			set
			{
				parameters.mode = value;
			}
		}

		public bool Autostart
		{
			get
			{
				return parameters.autoStart;
			}
			set
			{
				parameters.autoStart = value;
			}
		}

		public int AiModelsType
		{
			get
			{
				return parameters.aiModelsType;
			}
			set
			{
				parameters.aiModelsType = value;
			}
		}

		public bool RemoveDefault
		{
			get
			{
				return parameters.removeDefault;
			}
			set
			{
				parameters.removeDefault = value;
			}
		}

		public string OpenSkyUrl
		{
			get
			{
				return parameters.openSkyUrl;
			}
			set
			{
				parameters.openSkyUrl = value;
			}
		}

		public string RealTrafficUrl
		{
			get
			{
				return parameters.realTrafficUrl;
			}
			set
			{
				parameters.realTrafficUrl = value;
			}
		}

		public double QNH
		{
			get
			{
				return qnh;
			}
			set
			{
				qnh = value;
			}
		}

		public bool SuspendRefresh
		{
			get
			{
				return parameters.suspendRefresh;
			}
			set
			{
				parameters.suspendRefresh = value;
			}
		}

		/// <summary>
		/// Standard-atmosphere pressure altitude offset in feet for the current QNH: 0 at 1013.25
		/// hPa, about 7 ft at the default 1013.0 and about 280 ft at 1003. The result is positive
		/// when QNH is below standard, and it reads the value through Instance, which is this same
		/// object.
		/// </summary>
		public double GetPressureAltCorrectionQnh()
		{
			return (1.0 - Math.Pow(Instance.QNH / 1013.25, 0.190284)) * 145366.45;
		}

		public double LowerAltitudeRange
		{
			get
			{
				return parameters.lowerAltitudeRange;
			}
			set
			{
				parameters.lowerAltitudeRange = value;
			}
		}

		public bool LowerAltitudeLimit
		{
			get
			{
				return parameters.lowerAltitudeLimit;
			}
			set
			{
				parameters.lowerAltitudeLimit = value;
			}
		}

		public ROUTING_TYPE RouteType
		{
			get
			{
				return parameters.routeType;
			}
			set
			{
				parameters.routeType = value;
			}
		}

		public SIMAI_OPMODE SimAiTaxiIn
		{
			get
			{
				return parameters.simAiTaxiIn;
			}
			set
			{
				parameters.simAiTaxiIn = value;
			}
		}

		public SIMAI_OPMODE SimAiTakeOff
		{
			get
			{
				return parameters.simAiTakeoff;
			}
			set
			{
				parameters.simAiTakeoff = value;
			}
		}

		public bool AutoAdjustRange
		{
			get
			{
				return parameters.autoAdjustRange;
			}
			set
			{
				parameters.autoAdjustRange = value;
			}
		}

		public string AdsbExUrl
		{
			get
			{
				return parameters.adsbExUrl;
			}
			set
			{
				parameters.adsbExUrl = value;
			}
		}

		public string FlightAwareUrl
		{
			get
			{
				return parameters.flightAwareUrl;
			}
			set
			{
				parameters.flightAwareUrl = value;
			}
		}

		public double FlightAwareFeeClass2
		{
			get
			{
				return parameters.flightAwareFeeClass2;
			}
			set
			{
				parameters.flightAwareFeeClass2 = value;
			}
		}

		public double FlightAwareFeeClass3
		{
			get
			{
				return parameters.flightAwareFeeClass3;
			}
			set
			{
				parameters.flightAwareFeeClass3 = value;
			}
		}

		public double AutoSpotMinutes
		{
			get
			{
				return parameters.autoSpotMinutes;
			}
			set
			{
				parameters.autoSpotMinutes = value;
			}
		}

		public bool AutoSpotPreferLanding
		{
			get
			{
				return parameters.autoSpotPreferLanding;
			}
			set
			{
				parameters.autoSpotPreferLanding = value;
			}
		}

		public bool AutoSpotPreferTakeoff
		{
			get
			{
				return parameters.autoSpotPreferTakeoff;
			}
			set
			{
				parameters.autoSpotPreferTakeoff = value;
			}
		}

		public bool AutoSpotIncludeTaxi
		{
			get
			{
				return parameters.autoSpotIncludeTaxi;
			}
			set
			{
				parameters.autoSpotIncludeTaxi = value;
			}
		}

		public bool AutoSpotPreferPushPark
		{
			get
			{
				return parameters.autoSpotPreferPushPark;
			}
			set
			{
				parameters.autoSpotPreferPushPark = value;
			}
		}

		public string DefaultAirliner
		{
			get
			{
				return parameters.defaultAirliner;
			}
			set
			{
				parameters.defaultAirliner = value;
			}
		}

		public string DefaultProp
		{
			get
			{
				return parameters.defaultProp;
			}
			set
			{
				parameters.defaultProp = value;
			}
		}

		public string DefaultGA
		{
			get
			{
				return parameters.defaultGA;
			}
			set
			{
				parameters.defaultGA = value;
			}
		}

		public string DefaultHelo
		{
			get
			{
				return parameters.defaultHelo;
			}
			set
			{
				parameters.defaultHelo = value;
			}
		}

		public string DefaultTwin
		{
			get
			{
				return parameters.defaultTwin;
			}
			set
			{
				parameters.defaultTwin = value;
			}
		}

		public string DefaultRegional
		{
			get
			{
				return parameters.defaultRegional;
			}
			set
			{
				parameters.defaultRegional = value;
			}
		}

		public string DefaultBusiJet
		{
			get
			{
				return parameters.defaultBusiJet;
			}
			set
			{
				parameters.defaultBusiJet = value;
			}
		}

		public bool AddStaticAircraft
		{
			get
			{
				return parameters.addStaticAircraft;
			}
			set
			{
				parameters.addStaticAircraft = value;
			}
		}

		public bool AllowLiveGa
		{
			get
			{
				return parameters.allowLiveGa;
			}
			set
			{
				parameters.allowLiveGa = value;
			}
		}

		public int staticAircraftPercentage
		{
			get
			{
				return parameters.staticAircraftPercentage;
			}
			set
			{
				parameters.staticAircraftPercentage = value;
			}
		}

		/// <summary>
		/// Overwrites createLogFileName on each call (append is false), so the file holds only the
		/// latest list, one entry per line.
		/// </summary>
		internal void WriteCreateLog(List<string> createdAi)
		{
			using (StreamWriter sw = new StreamWriter(createLogFileName, false))
			{
				foreach (string s in createdAi)
					sw.WriteLine(s);
			}
		}

		public bool StaticByGateCodes
		{
			get
			{
				return parameters.staticByGateCodes;
			}
			set
			{
				parameters.staticByGateCodes = value;
			}
		}

		public bool AutoRefreshWeather
		{
			get
			{
				return parameters.autoRefreshWeather;
			}
			set
			{
				parameters.autoRefreshWeather = value;
			}
		}

		public bool SpreadOutCreates
		{
			get
			{
				return parameters.spreadOutCreates;
			}
			set
			{
				parameters.spreadOutCreates = value;
			}
		}

		public bool PreventEngineShutdown
		{
			get
			{
				return parameters.preventEngineShutdown;
			}
			set
			{
				parameters.preventEngineShutdown = value;
			}
		}

		public bool AutoRefreshTime
		{
			get
			{
				return parameters.autoRefreshTime;
			}
			set
			{
				parameters.autoRefreshTime = value;
			}
		}


		public bool LltxIsNetworked
		{
			get
			{
				return parameters.lltxIsNetworked;
			}
			set
			{
				parameters.lltxIsNetworked = value;
			}
		}

		public bool UseLongAirlineNames
		{
			get
			{
				return parameters.useLongAirlineNames;
			}
			set
			{
				parameters.useLongAirlineNames = value;
			}
		}

		public bool AddFlightInfo
		{
			get
			{
				return parameters.addFlightInfo;
			}
			set
			{
				parameters.addFlightInfo = value;
			}
		}

		public bool AllowArtificialAi
		{
			get
			{
				return parameters.allowArtificialAi;
			}
			set
			{
				parameters.allowArtificialAi = value;
			}
		}

		public double ParkingTime
		{
			get
			{
				return parameters.parkingTime;
			}
			set
			{
				parameters.parkingTime = value;
			}
		}

		public bool StaticAirliners
		{
			get
			{
				return parameters.staticAirliners;
			}
			set
			{
				parameters.staticAirliners = value;
			}
		}

		public bool StaticMilitary
		{
			get
			{
				return parameters.staticMilitary;
			}
			set
			{
				parameters.staticMilitary = value;
			}
		}

		public bool StaticHelos
		{
			get
			{
				return parameters.staticHelos;
			}
			set
			{
				parameters.staticHelos = value;
			}
		}

		public bool StaticGA
		{
			get
			{
				return parameters.staticGA;
			}
			set
			{
				parameters.staticGA = value;
			}
		}

		public bool ShowPushbackTug
		{
			get
			{
				return parameters.showPushbackTug;
			}
			set
			{
				parameters.showPushbackTug = value;
			}
		}

		public bool ShowEngineExhaust
		{
			get
			{
				return parameters.showEngineExhaust;
			}
			set
			{
				parameters.showEngineExhaust = value;
			}
		}

		public bool ShowMarshaller
		{
			get
			{
				return parameters.showMarshaller;
			}
			set
			{
				parameters.showMarshaller = value;
			}
		}

		public string LltxRemotePath
		{
			get
			{
				return parameters.lltxRemotePath;
			}
			set
			{
				parameters.lltxRemotePath = value;
			}
		}

		public string LltxLocalPath
		{
			get
			{
				return parameters.lltxLocalPath;
			}
			set
			{
				parameters.lltxLocalPath = value;
			}
		}

		public bool GeIsNetworked
		{
			get
			{
				return parameters.geIsNetworked;
			}
			set
			{
				parameters.geIsNetworked = value;
			}
		}

		public string GeRemotePath
		{
			get
			{
				return parameters.geRemotePath;
			}
			set
			{
				parameters.geRemotePath = value;
			}
		}

		public string GeLivePath
		{
			get
			{
				// An empty stored path falls back to documentsPath, and the fallback is written
				// into parameters, so the next WriteXML saves it.
				if (parameters.geLivePath.Length == 0)
					parameters.geLivePath = documentsPath;
				return parameters.geLivePath;
			}
			set
			{
				parameters.geLivePath = value;
			}
		}

		/// <summary>
		/// Created on demand inside parameters, so observers added through this list are serialized
		/// with the profile.
		/// </summary>
		public List<Observer> SavedObservers
		{
			get
			{
				if (parameters.savedObservers == null)
					parameters.savedObservers = new List<Observer>();
				return parameters.savedObservers;
			}
		}

		/// <summary>
		/// Deleting any observer with the same szName first keeps names unique, and a saved-again
		/// observer moves to the end of the list.
		/// </summary>
		public void SaveObserver(Observer obs)
		{
			DeleteObserver(obs);
			SavedObservers.Add(obs);
		}

		public void DeleteObserver(Observer obs)
		{
			foreach (Observer observer in SavedObservers)
			{
				if (observer.szName.Equals(obs.szName))
				{
					// The break right after Remove matters, because going on enumerating a List<T>
					// after changing it throws InvalidOperationException.
					SavedObservers.Remove(observer);
					break;
				}
			}
		}

		/// <summary>
		/// Matches by szName only; the other fields of obs are ignored.
		/// </summary>
		public bool IsObserverSaved(Observer obs)
		{
			foreach (Observer observer in SavedObservers)
			{
				if (observer.szName.Equals(obs.szName))
				{
					return true;
				}
			}
			return false;
		}

		public int GeLiveInterval
		{
			get
			{
				return parameters.geLiveInterval;
			}
			set
			{
				parameters.geLiveInterval = value;
			}
		}

		public bool GeAutoStart
		{
			get
			{
				return parameters.geAutoStart;
			}
			set
			{
				parameters.geAutoStart = value;
			}
		}

		public bool GeLiveShowUser
		{
			get
			{
				return parameters.geLiveShowUser;
			}
			set
			{
				parameters.geLiveShowUser = value;
			}
		}

		public bool GeShowUserRoute
		{
			get
			{
				return parameters.geShowUserRoute;
			}
			set
			{
				parameters.geShowUserRoute = value;
			}
		}

		public bool GeRouteExtrude
		{
			get
			{
				return parameters.geRouteExtrude;
			}
			set
			{
				parameters.geRouteExtrude = value;
			}
		}

		public bool GeFollowUser
		{
			get
			{
				return parameters.geFollowUser;
			}
			set
			{
				parameters.geFollowUser = value;
			}
		}

		public bool GeLiveShowRoutes
		{
			get
			{
				return parameters.geLiveShowRoutes;
			}
			set
			{
				parameters.geLiveShowRoutes = value;
			}
		}

		public bool GeLiveShowAllRoutes
		{
			get
			{
				return parameters.geLiveShowAllRoutes;
			}
			set
			{
				parameters.geLiveShowAllRoutes = value;
			}
		}

		public int GeRouteTimelength
		{
			get
			{
				return parameters.geRouteTimelength;
			}
			set
			{
				parameters.geRouteTimelength = value;
			}
		}

		public int DampeningFactor
		{
			get
			{
				return parameters.dampeningFactor;
			}
			set
			{
				parameters.dampeningFactor = value;
			}
		}

		public int ForwardAccuracy
		{
			get
			{
				return parameters.forwardAccuracy;
			}
			set
			{
				parameters.forwardAccuracy = value;
			}
		}

		public int SidewaysAccuracy
		{
			get
			{
				return parameters.sidewaysAccuracy;
			}
			set
			{
				parameters.sidewaysAccuracy = value;
			}
		}

		public int VerticalAccuracy
		{
			get
			{
				return parameters.verticalAccuracy;
			}
			set
			{
				parameters.verticalAccuracy = value;
			}
		}

		public DATASOURCE Datasource
		{
			get
			{
				return parameters.datasource;
			}
			set
			{
				parameters.datasource = value;
			}
		}

		public double HybridApproachThreshold
		{
			get
			{
				return parameters.hybridApproachThreshold;
			}
			set
			{
				parameters.hybridApproachThreshold = value;
			}
		}

		public bool HybridDepartureSwitchByDist
		{
			get
			{
				return parameters.hybridDepartureSwitchByDist;
			}
			set
			{
				parameters.hybridDepartureSwitchByDist = value;
			}
		}

		public double HybridDepartureThresholdDist
		{
			get
			{
				return parameters.hybridDepartureThresholdDist;
			}
			set
			{
				parameters.hybridDepartureThresholdDist = value;
			}
		}

		public double HybridDepartureThresholdAlt
		{
			get
			{
				return parameters.hybridDepartureThresholdAlt;
			}
			set
			{
				parameters.hybridDepartureThresholdAlt = value;
			}
		}

		/// <summary>
		/// Linear search by exact, case-sensitive modelName that returns the first match or null;
		/// the empty catch skips an entry whose modelName is null, where calling Equals would
		/// throw.
		/// </summary>
		public AiModel GetModelFromDatabase(string title)
		{
			foreach (AiModel aimod in aiDB.models)
			{
				try
				{
					if (aimod.modelName.Equals(title))
						return aimod;
				}
				catch
				{
				}
			}
			return null;
		}

		/// <summary>
		/// Leaves title unchanged when the finder hasn't run, the tail number is empty or nothing
		/// matches. Both sides are upper-cased with spaces removed and matched as a substring, so a
		/// short tail like N12 also matches an atcid of N123AB; the first such livery wins, and
		/// liveries with hasPanel set are skipped.
		/// </summary>
		public void SetTitleByTailnumber(AiAircraft aicft)
		{
			if (soFinder != null && aicft.tailnumber != null && aicft.tailnumber.Length > 0)
			{
				string tn = aicft.tailnumber.ToUpper().Replace(" ", "");
				foreach (Livery livery in soFinder.liveryData)
				{
					if (!livery.hasPanel && livery.atcid != null && livery.atcid.ToUpper().Replace(" ", "").Contains(tn))
					{
						aicft.title = livery.title;
						return;
					}
				}
			}
		}


		/// <summary>
		/// Fills title, atcAirline, displayedType, isCargoPlane, range and runwayLength by trying
		/// stages in order and returning at the first that yields a candidate: type for any airline
		/// (only for airline "N/A" with artificial AI allowed), else type plus airline, then
		/// airline alone with a route-length filter, then type alone, a fixed glider title, offline
		/// GA, helicopter and military models, and finally default titles.
		/// </summary>
		public void GetModelFromDatabase(AiAircraft aicft)
		{
			// Defaults that remain when a stage finds no AircraftCode for the chosen type, and for
			// the glider and offline stages, which never set them.
			aicft.modelNotFound = false;
			aicft.range = 2000;
			aicft.runwayLength = 5000;

			List<AiScore> possibleModels = new List<AiScore>();
			if (aiDB != null)
			{
				if (logCreates)
					logIt("GetModelFromDatabase " + aicft.callsign + " <" + aicft.displayedType + ">");
				// GetAirlineForFlight returns "N/A" when no airline prefix matched, so this branch
				// handles flights without a known operator.
				if ((aicft.airline.ICAO.Equals("N/A") && AllowArtificialAi && aicft.displayedType != null && aicft.displayedType.Length > 0))
				{
					foreach (AiModel aimod in aiDB.models)
					{
						// IsAircraftTitleValid drops titles that are broken or not installed, and
						// IsModelExclusive drops titles reserved for one transponder code; every
						// model-table stage applies both.
						if (aimod.typeMappings.Contains(aicft.displayedType.ToUpper()) && IsAircraftTitleValid(aimod.modelName) && !IsModelExclusive(aimod))
						{
							AiScore aiscf = new AiScore(aimod.modelName, aimod.atcAirline, aimod.IsCargoPlane);
							aiscf.modelName = aimod.modelName;
							aiscf.airline = aimod.atcAirline;
							// The type recorded is the model's first mapping, which is then used
							// for the range lookup and written back as displayedType.
							aiscf.icao = aimod.typeMappings[0];
							possibleModels.Add(aiscf);
						}
					}

					if (possibleModels.Count > 0)
					{
						// rnd.Next(n) yields 0 to n-1, so each candidate is equally likely.
						int rndIx = rnd.Next(possibleModels.Count);
						foreach (AircraftCode ac in icaoDB.AircraftCodes)
						{
							if (ac.ICAO.ToUpper().Equals(possibleModels[rndIx].icao))
							{
								// Example: an AircraftCode Range of 3000 gives aicft.range 1500.
								aicft.range = ac.Range / 2;
								aicft.runwayLength = ac.RunwayLength;
								break;
							}
						}
						aicft.title = possibleModels[rndIx].modelName;
						aicft.atcAirline = possibleModels[rndIx].airline;
						aicft.displayedType = possibleModels[rndIx].icao;
						aicft.isCargoPlane = possibleModels[rndIx].isCargo;
						if (logCreates)
							logIt("returned " + aicft.title);
						return;
					}
				}
				else
				{
					if (aicft.displayedType != null && aicft.displayedType.Length > 0)
					{
						foreach (AiModel aimod in aiDB.models)
						{
							if (aimod.typeMappings.Contains(aicft.displayedType.ToUpper()) &&
								aimod.airlineMapping.Equals(aicft.airline.ICAO) && IsAircraftTitleValid(aimod.modelName) && !IsModelExclusive(aimod))
							{
								AiScore aiscf = new AiScore(aimod.modelName, aimod.atcAirline, aimod.IsCargoPlane);
								// Here the requested type, upper-cased, is recorded, so
								// displayedType keeps the live value rather than the model's first
								// mapping.
								aiscf.icao = aicft.displayedType.ToUpper();
								possibleModels.Add(aiscf);
							}
						}

						if (possibleModels.Count > 0)
						{
							int rndIx = rnd.Next(possibleModels.Count);
							aicft.title = possibleModels[rndIx].modelName;
							aicft.atcAirline = possibleModels[rndIx].airline;
							aicft.displayedType = possibleModels[rndIx].icao;
							aicft.isCargoPlane = possibleModels[rndIx].isCargo;
							foreach (AircraftCode ac in icaoDB.AircraftCodes)
							{
								if (ac.ICAO.ToUpper().Equals(possibleModels[rndIx].icao))
								{
									aicft.range = ac.Range / 2;
									aicft.runwayLength = ac.RunwayLength;
									break;
								}
							}
							if (logCreates)
								logIt("returned " + aicft.title);
							return;
						}
					}

					// Reached when the type was missing or no model matched both type and airline;
					// possibleModels is still empty here, as it is at the start of every later
					// stage.
					if (AllowArtificialAi)
					{
						// if we couldn't identify the AC, we go further on, try adequate model depending on Airline and destination airport
						if (logCreates)
							logIt("No regular AC found, " + aicft.airline.ICAO);

						// dist stays 0 when either airport is unknown to rwDB, and then no route
						// filter is applied.
						double dist = 0;
						AirportInformation ap1 = rwDB.GetAirport(aicft.fromICAO);
						AirportInformation ap2 = rwDB.GetAirport(aicft.toICAO);
						if (ap1 != null && ap2 != null)
							dist = GeoCalc.distanceFeet(ap1.MyLocation, ap2.MyLocation) / NmInFeet;

						foreach (AiModel aimod in aiDB.models)
						{
							if (aimod.airlineMapping.Equals(aicft.airline.ICAO) && IsAircraftTitleValid(aimod.modelName) && !IsModelExclusive(aimod))
							{
								if (dist != 0)
								{
									double maxDist = 0;
									// The first AircraftCode whose ICAO is among the model's
									// mappings sets maxDist to 90% of its Range, which is compared
									// directly with the route length in nautical miles; a model
									// with no such code is not filtered.
									foreach (AircraftCode icao in icaoDB.AircraftCodes)
									{
										if (aimod.typeMappings.Contains(icao.ICAO.ToUpper()))
										{
											maxDist = icao.Range * 0.9;
											break;
										}
									}
									if (maxDist != 0)
									{
										// Example: a 4000 NM route drops a type with Range 3000,
										// whose maxDist is 2700.
										if (maxDist < dist)
										{
											continue;
										}
										// Short routes skip long-range types: on an 800 NM route a
										// Range of 7000 gives maxDist 6300, above 5000, so it is
										// skipped, while a Range of 3000 (maxDist 2700) stays.
										if (dist < 1000 && maxDist > 5000)
										{
											continue;
										}
									}
								}

								AiScore aiscf = new AiScore(aimod.modelName, aimod.atcAirline, aimod.IsCargoPlane);
								// A model with no type mappings keeps whatever icao its AiScore
								// was built with, so its range lookup may match nothing and the
								// defaults remain.
								if (aimod.typeMappings.Count > 0)
									aiscf.icao = aimod.typeMappings[0];
								possibleModels.Add(aiscf);
							}
						}

						if (possibleModels.Count > 0)
						{
							int rndIx = rnd.Next(possibleModels.Count);
							foreach (AircraftCode ac in icaoDB.AircraftCodes)
							{
								if (ac.ICAO.ToUpper().Equals(possibleModels[rndIx].icao))
								{
									aicft.range = ac.Range / 2;
									aicft.runwayLength = ac.RunwayLength;
									break;
								}
							}
							aicft.title = possibleModels[rndIx].modelName;
							aicft.atcAirline = possibleModels[rndIx].airline;
							aicft.displayedType = possibleModels[rndIx].icao;
							aicft.isCargoPlane = possibleModels[rndIx].isCargo;
							if (logCreates)
								logIt("returned " + aicft.title);
							return;
						}
					}
				}
			}

			// This step is skipped when aiDB is null.
			if (aiDB != null && AllowArtificialAi && aicft.displayedType != null && aicft.displayedType.Length > 0)
			{
				// nothing found, we check if we have a generic one required, even if there is no airline given
				if (logCreates)
					logIt("No alternative AC found, " + aicft.airline.ICAO);
				// Type-only match across all airlines, for aircraft whose airline produced no
				// fitting model.
				foreach (AiModel aimod in aiDB.models)
				{
					if (aimod.typeMappings.Contains(aicft.displayedType.ToUpper()) && IsAircraftTitleValid(aimod.modelName) && !IsModelExclusive(aimod))
					{
						AiScore aiscf = new AiScore(aimod.modelName, aimod.atcAirline, aimod.IsCargoPlane);
						if (aimod.typeMappings.Count > 0)
							aiscf.icao = aimod.typeMappings[0];
						possibleModels.Add(aiscf);
					}
				}

				if (possibleModels.Count > 0)
				{
					int rndIx = rnd.Next(possibleModels.Count);
					foreach (AircraftCode ac in icaoDB.AircraftCodes)
					{
						if (ac.ICAO.ToUpper().Equals(possibleModels[rndIx].icao))
						{
							aicft.range = ac.Range / 2;
							aicft.runwayLength = ac.RunwayLength;
							break;
						}
					}
					aicft.title = possibleModels[rndIx].modelName;
					aicft.atcAirline = possibleModels[rndIx].airline;
					aicft.displayedType = possibleModels[rndIx].icao;
					aicft.isCargoPlane = possibleModels[rndIx].isCargo;
					if (logCreates)
						logIt("returned " + aicft.title);
					return;
				}
			}

			// Glider types get a fixed title and bypass the RemoveDefault check below; range and
			// runwayLength keep the defaults.
			if (aicft.displayedType != null && aicft.displayedType.ToUpper().Equals("GLID"))
			{
				aicft.title = "LLTX_Glider";
				aicft.atcAirline = "Unknown";
				aicft.isCargoPlane = false;
				if (logCreates)
					logIt("returned " + aicft.title);
				return;
			}

			// The offline gaplanes, helicopters and militaryplanes lists are pooled in helos and
			// matched on icaoCode ignoring case; one title is drawn at random.
			if (AllowLiveGa && aicft.displayedType != null)
			{
				List<string> helos = new List<string>();
				foreach (OfflineModel model in offlineDB.gaplanes)
				{
					if (model.icaoCode != null && model.icaoCode.ToUpper().Equals(aicft.displayedType.ToUpper()))
					{
						helos.Add(model.title);
					}
				}
				foreach (OfflineModel model in offlineDB.helicopters)
				{
					if (model.icaoCode != null && model.icaoCode.ToUpper().Equals(aicft.displayedType.ToUpper()))
					{
						helos.Add(model.title);
					}
				}
				foreach (OfflineModel model in offlineDB.militaryplanes)
				{
					if (model.icaoCode != null && model.icaoCode.ToUpper().Equals(aicft.displayedType.ToUpper()))
					{
						helos.Add(model.title);
					}
				}
				if (helos.Count > 0)
				{
					aicft.title = helos[rnd.Next(helos.Count)];
					aicft.atcAirline = "Unknown";
					aicft.isCargoPlane = false;
					return;
				}
			}

			// From here on the aircraft is flagged as using a default model; with RemoveDefault
			// set the title is left as it was and modelNotFound tells the caller to drop it.
			aicft.isDefaultModel = true;
			if (RemoveDefault)
			{
				aicft.modelNotFound = true;
				return;
			}
			else
			{
				if (logCreates)
					logIt("Default");
				// still nothing found, we take default aircraft
				if (aicft.displayedType != null)
				{
					// defaultDb maps a type code to a fixed title; the first case-insensitive
					// match wins and also takes range and runway length from icaoDB when that type
					// is listed there.
					foreach (DefaultModelAssignment dma in defaultDb.modelList)
					{
						if (dma.ICAO.ToUpper().Equals(aicft.displayedType.ToUpper()))
						{
							aicft.title = dma.defaultModel;
							foreach (AircraftCode ac in icaoDB.AircraftCodes)
							{
								if (ac.ICAO.ToUpper().Equals(dma.ICAO.ToUpper()))
								{
									aicft.range = ac.Range / 2;
									aicft.runwayLength = ac.RunwayLength;
									break;
								}
							}
							if (logCreates)
								logIt("returned " + aicft.title);
							return;
						}
					}
				}

				// With no mapping for the type, displayedType becomes "DEF" and a generic title is
				// chosen from the next waypoint's altitude and the start ground speed.
				aicft.displayedType = "DEF";

				// Checked first, so a high aircraft gets the airliner title even when slow.
				// Examples: altitude 30000 at speed 120 gives the airliner; 5000 at 100 gives GA;
				// 18000 at 280 gives the prop with range 500; 5000 at 200 falls through to the
				// airliner with the 2000 and 5000 defaults.
				if (aicft.nextWaypoint.Altitude > 25000)
				{
					aicft.title = DefaultAirliner;
					aicft.range = 2000;
					aicft.runwayLength = 6000;
					if (logCreates)
						logIt("returned " + aicft.title);
					return;
				}
				if (aicft.startLoc.GroundSpeed < 130)
				{
					aicft.title = DefaultGA;
					if (logCreates)
						logIt("returned " + aicft.title);
					return;
				}
				if (aicft.nextWaypoint.Altitude > 10000 && aicft.startLoc.GroundSpeed < 350)
				{
					aicft.title = DefaultProp;
					aicft.range = 500;
					aicft.runwayLength = 5000;
					if (logCreates)
						logIt("returned " + aicft.title);
					return;
				}

				aicft.title = DefaultAirliner;
				if (logCreates)
					logIt("returned " + aicft.title);
			}
		}

		/// <summary>
		/// Each call adds one to the model's brokenCounter; on the eleventh call the title enters
		/// aiDB.brokenModels and the aircraft file is rewritten, after which IsAircraftTitleValid
		/// rejects it. The Contains check stops later calls from writing again, and titles not in
		/// aiDB are ignored.
		/// </summary>
		public void SetModelAsBroken(string title)
		{
			AiModel mod = GetModelFromDatabase(title);
			if (mod != null)
			{
				mod.brokenCounter++;
				if (mod.brokenCounter > 10)
				{
					if (aiDB.brokenModels == null)
						aiDB.brokenModels = new List<string>();
					if (!aiDB.brokenModels.Contains(title))
					{
						aiDB.brokenModels.Add(title);
						WriteAircraftDatabase();
					}
				}
			}
		}

		/// <summary>
		/// Clears the counter and, only if the title was listed as broken, removes it from the list
		/// and rewrites the file.
		/// </summary>
		public void ResetModel(string title)
		{
			AiModel mod = GetModelFromDatabase(title);
			if (mod != null)
			{
				mod.brokenCounter = 0;
				if (aiDB.brokenModels != null && aiDB.brokenModels.Contains(title))
				{
					aiDB.brokenModels.Remove(title);
					WriteAircraftDatabase();
				}
			}
		}

		/// <summary>
		/// Candidates need an exact airline match, an installed non-broken title and at least one
		/// mapped type whose RunwayLength fits, e.g. a 6000 runway admits a type needing 5500 but
		/// not one needing 7500. Returns null when none qualify.
		/// </summary>
		public AiModel GetRandomModelForAirline(string airline, double runwayLength)
		{
			List<AiModel> possibleModels = new List<AiModel>();
			foreach (AiModel aimod in aiDB.models)
			{
				if (airline.Equals(aimod.airlineMapping) && IsAircraftTitleValid(aimod.modelName))
				{
					foreach (AircraftCode icao in icaoDB.AircraftCodes)
					{
						if (aimod.typeMappings.Contains(icao.ICAO.ToUpper()) && runwayLength >= icao.RunwayLength)
						{
							possibleModels.Add(aimod);
							break;
						}
					}
				}
			}
			if (possibleModels.Count > 0)
				return possibleModels[rnd.Next(possibleModels.Count)];
			else
				return null;
		}

		/// <summary>
		/// Same speed and altitude thresholds as the end of GetModelFromDatabase, without its 25000
		/// check: speed 100 gives GA, altitude 18000 at 280 gives the prop, and 5000 at 300 gives
		/// the airliner.
		/// </summary>
		public string GetDefaultModel(double altitude, double groundSpeed)
		{
			if (groundSpeed < 130)
				return DefaultGA;
			else if (altitude > 10000 && groundSpeed < 350)
				return DefaultProp;
			else return DefaultAirliner;
		}

		/// <summary>
		/// Empties the model list only; brokenModels and the other fields of aiDB stay, and nothing
		/// is written to disk.
		/// </summary>
		public void ClearDatabase()
		{
			if (aiDB != null)
			{
				aiDB.models = new List<AiModel>();
			}
		}

		/// <summary>
		/// Upserts by folderName plus modelName. An update replaces uiVariation, atcAirline, type
		/// mappings, airlineMapping and atcParkingTypes but not wingSpan; a new model is also taken
		/// off brokenModels, so a re-added title is no longer rejected.
		/// </summary>
		public void AddModelToDataBase(string folderName, string atcAirline, string uiVariation, string modelName, string typeMapping, string airlineMapping,
			string atcParkingTypes, double wingSpan)
		{
			if (aiDB == null)
			{
				aiDB = new AiModelDatabase();
				aiDB.models = new List<AiModel>();
			}

			foreach (AiModel aimodel in aiDB.models)
			{
				if (aimodel.folderName.Equals(folderName) && aimodel.modelName.Equals(modelName))
				{
					aimodel.uiVariation = uiVariation;
					aimodel.atcAirline = atcAirline;
					aimodel.typeMappings = new List<string>();
					if (typeMapping != null)
					{
						// The string is split on semicolons, so "B738;B737" gives two mappings,
						// each stored as given.
						string[] typeMappings = typeMapping.Split(';');
						foreach (string s in typeMappings)
							aimodel.typeMappings.Add(s);
					}
					// On update a null airlineMapping is stored as is, while a new model takes it
					// only when it is not null.
					aimodel.airlineMapping = airlineMapping;
					aimodel.atcParkingTypes = atcParkingTypes;
					return;
				}
			}

			AiModel newModel = new AiModel(folderName, modelName, atcAirline, uiVariation, atcParkingTypes, wingSpan);
			newModel.typeMappings = new List<string>();
			if (typeMapping != null)
			{
				string[] typeMappings = typeMapping.Split(';');
				foreach (string s in typeMappings)
					newModel.typeMappings.Add(s);
			}
			if (airlineMapping != null)
				newModel.airlineMapping = airlineMapping;
			aiDB.models.Add(newModel);

			if (aiDB.brokenModels != null)
			{
				if (aiDB.brokenModels.Contains(newModel.modelName))
					aiDB.brokenModels.Remove(newModel.modelName);
			}
		}

		/// <summary>
		/// Picks the longest airline code that prefixes the flight number, ignoring case, and is
		/// followed by a digit: "BAW123" matches BAW since '1' follows, while a code "BA" is
		/// rejected because 'W' follows. With no match or a null flight number it returns a new
		/// placeholder whose ICAO is "N/A", which GetModelFromDatabase tests for.
		/// </summary>
		public AirlineCode GetAirlineForFlight(string flightNumber)
		{
			AirlineCode ac = new AirlineCode();
			ac.ICAO = "N/A";
			ac.Name = "Unknown";
			if (flightNumber != null)
			{
				int max = 0;
				foreach (AirlineCode alc in icaoDB.AirlineCodes)
				{
					if (alc.ICAO == null || alc.ICAO.Length == 0)
						continue;
					if (flightNumber.ToUpper().StartsWith(alc.ICAO.ToUpper()))
					{
						// Requiring at least one more character means a flight number equal to a
						// code, such as "BAW", never matches.
						if (flightNumber.Length > alc.ICAO.Length)
						{
							if (IsDigit(flightNumber[alc.ICAO.Length]))
							{
								if (max == 0 || alc.ICAO.Length > max)
								{
									max = alc.ICAO.Length;
									ac = alc;
								}
							}
						}
					}
				}
			}
			return ac;
		}

		/// <summary>
		/// ASCII 0 to 9 only; char.IsDigit would also accept other Unicode decimal digits.
		/// </summary>
		private bool IsDigit(char test)
		{
			if (test >= '0' && test <= '9')
				return true;
			return false;
		}

		/// <summary>
		/// Exact, case-sensitive match on icao; a found entry without a description yields "", and
		/// an unknown or null code is returned unchanged.
		/// </summary>
		public string GetAirportDescriptionForIcao(string icao)
		{
			if (icao != null)
			{
				foreach (AirportCode apc in icaoDB.AirportCodes)
				{
					if (apc.icao == null || apc.icao.Length == 0)
						continue;
					if (apc.icao.Equals(icao))
					{
						return apc.description ?? "";
					}
				}
			}
			return icao;
		}

		/// <summary>
		/// Translates an IATA code to the ICAO code of the first matching entry, case-sensitive,
		/// and falls back to returning the input.
		/// </summary>
		public string GetAirportForIata(string iata)
		{
			if (iata != null)
			{
				foreach (AirportCode apc in icaoDB.AirportCodes)
				{
					if (apc.iata == null || apc.iata.Length == 0)
						continue;
					if (apc.iata.Equals(iata))
					{
						return apc.icao ?? "";
					}
				}
			}
			return iata;
		}

		/// <summary>
		/// Wraps the values in a temporary AiAircraft so that the overload below does the insert or
		/// update; the type code is set on it explicitly.
		/// </summary>
		public void AddIcao24Assignment(string icao24, string type, string planeModel)
		{
			AiAircraft aic = new AiAircraft("", icao24, 0, planeModel, new GeoLocation(0, 0));
			aic.displayedType = type;
			AddIcao24Assignment(aic);
		}

		/// <summary>
		/// Upsert keyed by icao24 ignoring case; an update changes only typeIcao and title, so an
		/// entry's exclusive flag survives. Changes stay in memory until WriteXML saves
		/// transponderDB, and empty or null codes are ignored.
		/// </summary>
		public void AddIcao24Assignment(AiAircraft acft)
		{
			if (acft.icao24 == null || acft.icao24.Length == 0)
				return;
			foreach (Icao24Assignment a24a in transponderDB.TransponderAssignments)
			{
				if (a24a.icao24.ToUpper().Equals(acft.icao24.ToUpper()))
				{
					a24a.typeIcao = acft.displayedType;
					a24a.title = acft.title;
					return;
				}
			}
			Icao24Assignment newIcao = new Icao24Assignment();
			newIcao.icao24 = acft.icao24;
			newIcao.typeIcao = acft.displayedType;
			newIcao.title = acft.title;
			transponderDB.TransponderAssignments.Add(newIcao);
		}

		/// <summary>
		/// Returns a stored assignment only if its title is still installed and not broken.
		/// Otherwise it returns null, so that aircraft gets a fresh model choice. The ICAO24 match
		/// ignores case. Assignments hold the ICAO24 as a decimal string, as RealTraffic sends it;
		/// OpenSky's hex code is converted first, as in GetTypeForIcao24.
		/// </summary>
		public Icao24Assignment GetModelForIcao24(string icao24Code)
		{
			// Example: a hex code "A0" becomes "160"; a string that isn't hex makes Convert throw
			// FormatException.
			if (Datasource == DATASOURCE.OPENSKY)
				icao24Code = Convert.ToInt64(icao24Code, 16).ToString();
			// An entry whose title is no longer valid is passed over and the search goes on, so a
			// later entry with the same code can still be returned.
			foreach (Icao24Assignment icao24 in transponderDB.TransponderAssignments)
			{
				if (icao24.icao24.ToUpper().Equals(icao24Code.ToUpper()))
				{
					if (IsAircraftTitleValid(icao24.title))
						return icao24;
				}
			}
			return null;
		}

		/// <summary>
		/// Needs aiDB loaded and InitializeAircraftModels run. A title on the broken list fails
		/// even when installed; otherwise it must equal a scanned livery title exactly.
		/// </summary>
		public bool IsAircraftTitleValid(string title)
		{
			if (aiDB.brokenModels != null && aiDB.brokenModels.Contains(title))
				return false;

			foreach (Livery lv in soFinder.liveryData)
			{
				if (lv.title.Equals(title))
					return true;
			}
			return false;
		}

		/// <summary>
		/// True when any transponder assignment marks this title exclusive; the model-table stages
		/// of GetModelFromDatabase then skip it, keeping it for that ICAO24 code.
		/// </summary>
		private bool IsModelExclusive(AiModel aimod)
		{
			foreach (Icao24Assignment a24 in transponderDB.TransponderAssignments)
			{
				if (a24.title.Equals(aimod.modelName) && a24.exclusive)
					return true;
			}
			return false;
		}

		public int MainRefreshClock
		{
			get
			{
				return parameters.mainRefreshClock;
			}
			set
			{
				parameters.mainRefreshClock = value;
			}
		}

		public string SimObjectsDir
		{
			get
			{
				return parameters.simObjectsDir;
			}
			set
			{
				parameters.simObjectsDir = value;
			}
		}

		public int RadarRange
		{
			get
			{
				return parameters.radarRange;
			}
			set
			{
				parameters.radarRange = value;
			}
		}

		public double AglLimit
		{
			get
			{
				return parameters.aglLimit;
			}
			set
			{
				parameters.aglLimit = value;
			}
		}

		public bool LiveTakeOff
		{
			get
			{
				return parameters.takeoff;
			}
			set
			{
				parameters.takeoff = value;
			}
		}

		public bool LiveTaxiIn
		{
			get
			{
				return parameters.taxiIn;
			}
			set
			{
				parameters.taxiIn = value;
			}
		}

		public bool LiveTaxiOut
		{
			get
			{
				return parameters.taxiOut;
			}
			set
			{
				parameters.taxiOut = value;
			}
		}

		public bool ShowAiTraffic
		{
			get
			{
				return parameters.showAiTraffic;
			}
			set
			{
				parameters.showAiTraffic = value;
			}
		}

		public uint ShowAiTrafficPercentage
		{
			get
			{
				return parameters.showAiTrafficPercentage;
			}
			set
			{
				parameters.showAiTrafficPercentage = value;
			}
		}

		public double ShowAiTrafficThresholdAlt
		{
			get
			{
				return parameters.showAiTrafficThresholdAlt;
			}
			set
			{
				parameters.showAiTrafficThresholdAlt = value;
			}
		}

		public bool AddOfflineTraffic
		{
			get
			{
				return parameters.addOfflineTraffic;
			}
			set
			{
				parameters.addOfflineTraffic = value;
			}
		}

		public double OfflineTrafficPercent
		{
			get
			{
				return parameters.offlineTrafficPercent;
			}
			set
			{
				parameters.offlineTrafficPercent = value;
			}
		}

		public double OfflineTrafficPercentGA
		{
			get
			{
				return parameters.offlineTrafficPercentGA;
			}
			set
			{
				parameters.offlineTrafficPercentGA = value;
			}
		}

		public double OfflineTrafficPercentHelo
		{
			get
			{
				return parameters.offlineTrafficPercentHelo;
			}
			set
			{
				parameters.offlineTrafficPercentHelo = value;
			}
		}

		public double OfflineTrafficPercentMil
		{
			get
			{
				return parameters.offlineTrafficPercentMil;
			}
			set
			{
				parameters.offlineTrafficPercentMil = value;
			}
		}

		public int TaxilightModelIndex
		{
			get
			{
				return parameters.taxilightModelIndex;
			}
			set
			{
				parameters.taxilightModelIndex = value;
			}
		}

		public string TaxilightModel
		{
			get
			{
				// TaxilightModels has two entries, so only indexes 0 and 1 are valid; any other
				// value throws IndexOutOfRangeException.
				return Definitions.TaxilightModels[TaxilightModelIndex];
			}
		}

		public bool FillInTaxilights
		{
			get
			{
				return parameters.fillInTaxilights;
			}
			set
			{
				parameters.fillInTaxilights = value;
			}
		}

		public double FillInDistance
		{
			get
			{
				return parameters.fillInDistance;
			}
			set
			{
				parameters.fillInDistance = value;
			}
		}

		public int GaugeServerPort
		{
			get
			{
				return parameters.gaugeServerPort;
			}
			set
			{
				parameters.gaugeServerPort = value;
			}
		}

		/// <summary>
		/// Returns unoccupied helipad nodes whose distance from refLoc in nautical miles lies
		/// between minDist and rangeNm inclusive, leaving out pads whose icao equals except.
		/// Example: minDist 5 and rangeNm 50 accept a pad at 30 NM but not one at 3 NM.
		/// </summary>
		public List<Node> GetVirtualHelipadsInRange(GeoLocation refLoc, double minDist, double rangeNm, string except)
		{
			List<Node> result = new List<Node>();
			foreach (VirtualHelipad vhp in offlineDB.virtualHelipads)
			{
				// Example: 182283.6 ft divided by NmInFeet is 30 NM.
				double dist = GeoCalc.distanceFeet(refLoc, vhp.Node.Point) / NmInFeet;
				if (!vhp.Node.Occupied && dist >= minDist && dist <= rangeNm)
					if (!(except != null && vhp.icao != null && vhp.icao.Equals(except)))
						result.Add(vhp.Node);
			}
			return result;
		}

		public int GetNumberOccupiedPads(List<Node> list)
		{
			int count = 0;
			foreach (Node nd in list)
			{
				if (nd.Occupied)
					count++;
			}
			return count;
		}

		/// <summary>
		/// Frees every pad and clears padObjectCreated, so the next search and placement start from
		/// nothing.
		/// </summary>
		public void ResetVirtualHelipads()
		{
			foreach (VirtualHelipad vhp in offlineDB.virtualHelipads)
			{
				vhp.Node.Occupied = false;
				vhp.padObjectCreated = false;
			}
		}

		/// <summary>
		/// Groups helicopters by the length of an icaoPreference that prefixes icao and returns the
		/// most specific non-empty group: for "EHRD", a model preferring "EHRD" beats one
		/// preferring "EH", which beats one preferring "E". Models with no preference form the
		/// fallback, used only when no preference matches. Matching is case-sensitive, icao must
		/// not be null, and the result is a new list.
		/// </summary>
		public List<OfflineModel> GetHelicoptersByIcao(string icao)
		{
			List<List<OfflineModel>> result = new List<List<OfflineModel>>();
			result.Add(new List<OfflineModel>());	// 4
			result.Add(new List<OfflineModel>());	// 3
			result.Add(new List<OfflineModel>());	// 2
			result.Add(new List<OfflineModel>());	// 1
			List<OfflineModel> gen = new List<OfflineModel>();
			foreach (OfflineModel om in offlineDB.helicopters)
			{
				if (om.icaoPreference == null || om.icaoPreference.Length == 0)
				{
					gen.Add(om);
					continue;
				}

				// Preferences of four or more characters share the top group; a preference that is
				// not a prefix of icao is ignored entirely rather than treated as generic.
				if (icao.StartsWith(om.icaoPreference))
				{
					if (om.icaoPreference.Length >= 4)
					{
						result[0].Add(om);
						continue;
					}
					if (om.icaoPreference.Length == 3)
					{
						result[1].Add(om);
						continue;
					}
					if (om.icaoPreference.Length == 2)
					{
						result[2].Add(om);
						continue;
					}
					if (om.icaoPreference.Length == 1)
					{
						result[3].Add(om);
						continue;
					}
				}
			}
			// Groups are scanned from most to least specific, and the first non-empty one is
			// returned.
			for (int i = 0; i < result.Count; i++)
			{
				if (result[i].Count > 0)
					return result[i];
			}
			return gen;
		}

		/// <summary>
		/// Same ranking as GetHelicoptersByIcao, applied to the military planes list.
		/// </summary>
		public List<OfflineModel> GetMilitaryPlanesByIcao(string icao)
		{
			List<List<OfflineModel>> result = new List<List<OfflineModel>>();
			result.Add(new List<OfflineModel>());	// 4
			result.Add(new List<OfflineModel>());	// 3
			result.Add(new List<OfflineModel>());	// 2
			result.Add(new List<OfflineModel>());	// 1
			List<OfflineModel> gen = new List<OfflineModel>();
			foreach (OfflineModel om in offlineDB.militaryplanes)
			{
				if (om.icaoPreference == null || om.icaoPreference.Length == 0)
				{
					gen.Add(om);
					continue;
				}

				if (icao.StartsWith(om.icaoPreference))
				{
					if (om.icaoPreference.Length >= 4)
					{
						result[0].Add(om);
						continue;
					}
					if (om.icaoPreference.Length == 3)
					{
						result[1].Add(om);
						continue;
					}
					if (om.icaoPreference.Length == 2)
					{
						result[2].Add(om);
						continue;
					}
					if (om.icaoPreference.Length == 1)
					{
						result[3].Add(om);
						continue;
					}
				}
			}
			for (int i = 0; i < result.Count; i++)
			{
				if (result[i].Count > 0)
					return result[i];
			}
			return gen;
		}

		/// <summary>
		/// Same ranking again, applied to the GA planes list.
		/// </summary>
		public List<OfflineModel> GetGAPlanesByIcao(string icao)
		{
			List<List<OfflineModel>> result = new List<List<OfflineModel>>();
			result.Add(new List<OfflineModel>());	// 4
			result.Add(new List<OfflineModel>());	// 3
			result.Add(new List<OfflineModel>());	// 2
			result.Add(new List<OfflineModel>());	// 1
			List<OfflineModel> gen = new List<OfflineModel>();
			foreach (OfflineModel om in offlineDB.gaplanes)
			{
				if (om.icaoPreference == null || om.icaoPreference.Length == 0)
				{
					gen.Add(om);
					continue;
				}

				if (icao.StartsWith(om.icaoPreference))
				{
					if (om.icaoPreference.Length >= 4)
					{
						result[0].Add(om);
						continue;
					}
					if (om.icaoPreference.Length == 3)
					{
						result[1].Add(om);
						continue;
					}
					if (om.icaoPreference.Length == 2)
					{
						result[2].Add(om);
						continue;
					}
					if (om.icaoPreference.Length == 1)
					{
						result[3].Add(om);
						continue;
					}
				}
			}
			for (int i = 0; i < result.Count; i++)
			{
				if (result[i].Count > 0)
					return result[i];
			}
			return gen;
		}

		/// <summary>
		/// Overwrites the profile, transponder, user adjustment and offline model files from
		/// memory. The ICAO table and the aircraft model table are not written here;
		/// WriteIcaoDatabase and WriteAircraftDatabase do that.
		/// </summary>
		public void WriteXML()
		{
			XmlSerializer x = new XmlSerializer(typeof(Parameters));
			StreamWriter sw = new StreamWriter(configFile);
			x.Serialize(sw, parameters);
			sw.Close();

			x = new XmlSerializer(typeof(Icao24AssignmentDatabase));
			sw = new StreamWriter(icao24DbFile);
			x.Serialize(sw, transponderDB);
			sw.Close();

			x = new XmlSerializer(typeof(UserAdjustmentsDB));
			sw = new StreamWriter(userAdjustmentsDbFile);
			x.Serialize(sw, userAdjustDB);
			sw.Close();

			x = new XmlSerializer(typeof(OfflineModelDB));
			sw = new StreamWriter(offlineModelsFile);
			x.Serialize(sw, offlineDB);
			sw.Close();

			// In networked mode the .pln and .hdf files in LltxLocalPath are removed, each failure
			// ignored; the folder must exist, since GetFiles throws otherwise.
			if (LltxIsNetworked)
			{
				DirectoryInfo di = new DirectoryInfo(LltxLocalPath);
				foreach (FileInfo fi in di.GetFiles("*.pln"))
				{
					try
					{
						fi.Delete();
					}
					catch
					{
					}
				}
				foreach (FileInfo fi in di.GetFiles("*.hdf"))
				{
					try
					{
						fi.Delete();
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Loads the profile and the four XML tables, building defaults for anything missing. Only
		/// the profile read is guarded: a malformed ICAO, transponder, user or offline file throws
		/// out of this method.
		/// </summary>
		public void ReadXML()
		{
			// Set before loading, so it survives only when no profile file exists; a loaded or
			// rebuilt Parameters replaces it.
			parameters.mode = OPERATION_MODE.LIVE;
			StreamReader sr;

			if (File.Exists(configFile))
			{
				try
				{
					XmlSerializer x = new XmlSerializer(typeof(Parameters));
					using (sr = new StreamReader(configFile))
						parameters = (Parameters)x.Deserialize(sr);
				}
				catch
				{
					// An unreadable profile falls back to a fresh Parameters instead of failing
					// the start.
					parameters = new Parameters();
				}
			}

			if (File.Exists(icaoFile))
			{
				XmlSerializer x = new XmlSerializer(typeof(IcaoAssignmentDatabase));
				sr = new StreamReader(icaoFile);
				icaoDB = (IcaoAssignmentDatabase)x.Deserialize(sr);
				sr.Close();
			}
			// The null checks cover a missing file; an object already loaded by an earlier call is
			// kept.
			if (icaoDB == null)
			{
				icaoDB = new IcaoAssignmentDatabase();
				icaoDB.AircraftCodes = new List<AircraftCode>();
				icaoDB.AirlineCodes = new List<AirlineCode>();
				icaoDB.AirportCodes = new List<AirportCode>();
			}

			if (File.Exists(icao24DbFile))
			{
				XmlSerializer x = new XmlSerializer(typeof(Icao24AssignmentDatabase));
				sr = new StreamReader(icao24DbFile);
				transponderDB = (Icao24AssignmentDatabase)x.Deserialize(sr);
				sr.Close();
			}
			if (transponderDB == null)
			{
				transponderDB = new Icao24AssignmentDatabase();
				transponderDB.TransponderAssignments = new List<Icao24Assignment>();
			}

			if (File.Exists(userAdjustmentsDbFile))
			{
				XmlSerializer x = new XmlSerializer(typeof(UserAdjustmentsDB));
				sr = new StreamReader(userAdjustmentsDbFile);
				userAdjustDB = (UserAdjustmentsDB)x.Deserialize(sr);
				sr.Close();
			}
			if (userAdjustDB == null)
			{
				userAdjustDB = new UserAdjustmentsDB();
				userAdjustDB.apCorrections = new List<AirportCorrection>();
			}
			// A file lacking these lists can deserialize them as null, so each one is filled in
			// separately.
			if (userAdjustDB.apCorrections == null)
			{
				userAdjustDB.apCorrections = new List<AirportCorrection>();
			}
			if (userAdjustDB.acEngEffectAdjust == null)
			{
				userAdjustDB.acEngEffectAdjust = new List<EngineEffectAdjustment>();
			}

			if (File.Exists(offlineModelsFile))
			{
				XmlSerializer x = new XmlSerializer(typeof(OfflineModelDB));
				sr = new StreamReader(offlineModelsFile);
				offlineDB = (OfflineModelDB)x.Deserialize(sr);
				sr.Close();
			}
			// Without an offline models file a built-in set of helicopter, military and GA titles
			// with their type codes is used; it reaches disk only at the next WriteXML.
			if (offlineDB == null)
			{
				offlineDB = new OfflineModelDB();
				offlineDB.helicopters = new List<OfflineModel>();
				offlineDB.helicopters.Add(new OfflineModel("CH-46 Sea Knight", "H46", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky CH-53E - USMC", "H53", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky CH-53E - USN", "H53", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky MH-60K Black Hawk 160th SOAR", "H60", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky MH-60K Black Hawk 160th SOAR Clean", "H60", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky MH-60K Black Hawk 160th SOAR ND", "H60", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky S-70A Black Hawk IDFAF", "H60", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky S-70A-9 Black Hawk RAAF", "H60", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky UH-60A Black Hawk KFOR", "H60", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky UH-60L Black Hawk UN", "H60", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky UH-60L Black Hawk USA", "H60", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky UH-60Q Black Hawk MEDEVAC", "H60", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Robinson R22", "R22", false, false));
				offlineDB.helicopters.Add(new OfflineModel("Robinson R22 Paint1", "R22", false, false));
				offlineDB.helicopters.Add(new OfflineModel("Robinson R22 Paint2", "R22", false, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky S-97", "S97", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky MH-60R Seahawk", "H60", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky MH-60S Seahawk", "H60", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky UH-60M Battlehawk", "H60", true, false));
				offlineDB.helicopters.Add(new OfflineModel("Sikorsky UH-60Q Black Hawk", "H60", true, false));
				offlineDB.militaryplanes = new List<OfflineModel>();
				offlineDB.militaryplanes.Add(new OfflineModel("Lockheed Martin AC-130H - USAF", "C130", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Lockheed Martin C-130H - Japan AF", "C130", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Lockheed Martin C-130J - Soft Panels", "C130", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Lockheed Martin C-130J - USAF", "C130", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Lockheed Martin HC-130H - USCG", "C130", true));
				offlineDB.militaryplanes.Add(new OfflineModel("C130J_AI", "C130", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Lockheed Martin C-130J-30 - USAF", "C130", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-14", "F14", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-15", "F15", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-15 spec", "F15", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-15 spec & bump maps", "F15", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-16", "F16", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Lockheed Martin F-16A - Blue Camo", "F16", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Lockheed Martin F-16AM - Orange Demo", "F16", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Lockheed Martin F-16C - Blank Gray", "F16", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Lockheed Martin F-16C - USAF Gray", "F16", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Lockheed Martin F-16C - USAF Gray Camo", "F16", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-35A Traffic", "F35", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-35A Traffic Weaponized", "F35", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-35B Traffic", "F35", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-35B Traffic Weaponized", "F35", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-35C Traffic", "F35", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-35C Traffic Weaponized", "F35", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-35A Lightning II", "F35", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-35A Lightning II International Participation", "F35", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-22 Raptor - 525th Fighter Squadron", "F22", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-22 Raptor - 94th Fighter Squadron", "F22", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-22 Raptor - Black / Grey", "F22", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-22 Raptor - Brown Primer", "F22", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-22 Raptor - Green Primer", "F22", true));
				offlineDB.militaryplanes.Add(new OfflineModel("F-22 Raptor - U2 Special", "F22", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Jet Fighter 27", "MG27", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Jet Fighter 29", "MG29", true));
				offlineDB.militaryplanes.Add(new OfflineModel("KAI_T50", "K50", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Lockheed Martin KC-130H - USMC", "C130", true));
				offlineDB.militaryplanes.Add(new OfflineModel("V-22", "V22", true));
				offlineDB.militaryplanes.Add(new OfflineModel("Tornado", "TOR", true));
				offlineDB.militaryplanes.Add(new OfflineModel("TU-95", "TU95", true));
				offlineDB.gaplanes = new List<OfflineModel>();
				offlineDB.gaplanes.Add(new OfflineModel("Mooney Acclaim With G1000", "M20T", false));
				offlineDB.gaplanes.Add(new OfflineModel("Mooney Acclaim With G1000 1", "M20T", false));
				offlineDB.gaplanes.Add(new OfflineModel("Mooney Acclaim With G1000 2", "M20T", false));
				offlineDB.gaplanes.Add(new OfflineModel("Mooney Acclaim With G1000 3", "M20T", false));
				offlineDB.gaplanes.Add(new OfflineModel("Mooney Acclaim With G1000 4", "M20T", false));
				offlineDB.gaplanes.Add(new OfflineModel("Mooney Bravo", "M20M", false));
				offlineDB.gaplanes.Add(new OfflineModel("Mooney Bravo Retro", "M20M", false));
				offlineDB.gaplanes.Add(new OfflineModel("Mooney Bravo With G1000", "M20M", false));
				offlineDB.gaplanes.Add(new OfflineModel("Piper Cherokee 180", "P28A", false));
				offlineDB.gaplanes.Add(new OfflineModel("Piper Cherokee 180 Paint1", "P28A", false));
				offlineDB.gaplanes.Add(new OfflineModel("Piper Cherokee 180 Paint2", "P28A", false));
			}
			// Fewer than two pads replaces the whole list with three built-in ones, dropping a
			// single pad loaded from the file.
			if (offlineDB.virtualHelipads == null || offlineDB.virtualHelipads.Count < 2)
			{
				offlineDB.virtualHelipads = new List<VirtualHelipad>();
				VirtualHelipad hp = new VirtualHelipad();
				hp.icao = "EHTP";
				hp.latitude = 51.959372;
				hp.longitude = 4.0899278;
				hp.altitude = 0;
				hp.headingDegrees = 120;
				hp.isMilitary = false;
				hp.padObjectType = "small";
				offlineDB.virtualHelipads.Add(hp);

				hp = new VirtualHelipad();
				hp.icao = "NS01";
				hp.latitude = 52.200833;
				hp.longitude = 3.48733;
				hp.altitude = 147;
				hp.headingDegrees = 210;
				hp.isMilitary = false;
				hp.padObjectType = "none";
				offlineDB.virtualHelipads.Add(hp);

				hp = new VirtualHelipad();
				hp.icao = "NS02";
				hp.latitude = 61.214611;
				hp.longitude = 2.272951;
				hp.altitude = 116;
				hp.headingDegrees = 210;
				hp.isMilitary = false;
				hp.padObjectType = "none";
				offlineDB.virtualHelipads.Add(hp);
			}

			// Rebuilt on every call; it is not read from a file here.
			defaultDb = new DefaultAcModels();
		}

		/// <summary>
		/// Selects the aircraft XML by AiModelsType; a value outside the eight constants keeps the
		/// previous aircraftFile. The working copy under documentsPath is created from the shipped
		/// copy under modelDatabasePath when missing, and then loaded.
		/// </summary>
		public void ReadAircraftDatabase()
		{
			if (AiModelsType == CUSTOM_MODELS) aircraftFile = "BellaRia_Aircraft_DB_custom.xml";
			if (AiModelsType == MT6_MODELS) aircraftFile = "BellaRia_Aircraft_DB_MT6.xml";
			if (AiModelsType == UT2_MODELS) aircraftFile = "BellaRia_Aircraft_DB_UT2.xml";
			if (AiModelsType == UTLIVE_MODELS) aircraftFile = "BellaRia_Aircraft_DB_UTL.xml";
			if (AiModelsType == WOAI_MODELS) aircraftFile = "BellaRia_Aircraft_DB_WOAI.xml";
			if (AiModelsType == BVAI_MODELS) aircraftFile = "BellaRia_Aircraft_DB_BVAI.xml";
			if (AiModelsType == FLAI_MODELS) aircraftFile = "BellaRia_Aircraft_DB_FLAI.xml";
			if (AiModelsType == AIGAIM_MODELS) aircraftFile = "BellaRia_Aircraft_DB_AIGAIM.xml";

			// use modifyable and persistent file under documents path. This file will be 
			// initialized from the one in the installation dir, if available.
			// When the aircraft database is UPDATED, then the one in the installed dir will overwrite the one in the persistent path

			string workingPath = Path.Combine(documentsPath, aircraftFile);

			if (!File.Exists(workingPath))
			{
				if (File.Exists(Path.Combine(modelDatabasePath, aircraftFile)))
					File.Copy(Path.Combine(modelDatabasePath, aircraftFile), Path.Combine(documentsPath, aircraftFile));
			}

			if (File.Exists(workingPath))
			{
				StreamReader sr;
				XmlSerializer x = new XmlSerializer(typeof(AiModelDatabase));

				// read user db
				sr = new StreamReader(Path.Combine(documentsPath, aircraftFile));
				aiDB = (AiModelDatabase)x.Deserialize(sr);
				sr.Close();

				string def = Path.Combine(modelDatabasePath, aircraftFile);
				if (File.Exists(def))
				{
					// read LLX db
					sr = new StreamReader(def);
					// The shipped copy is parsed only to compare its version number with the
					// working copy.
					AiModelDatabase defDB = (AiModelDatabase)x.Deserialize(sr);
					sr.Close();
					// A higher version in the shipped file prompts the user; on Yes it overwrites
					// the working copy, discarding local edits, and is reloaded. On No the working
					// copy stays and the prompt returns the next time this runs.
					if (defDB.version > aiDB.version)
					{
						if (MessageBox.Show("Your local aircraft database is deprecated. Update now?",
							"LLTX Database check", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
						{
							// copy LLX db to work dir
							File.Copy(Path.Combine(modelDatabasePath, aircraftFile), Path.Combine(documentsPath, aircraftFile), true);
							// and reload
							x = new XmlSerializer(typeof(AiModelDatabase));
							sr = new StreamReader(Path.Combine(documentsPath, aircraftFile));
							aiDB = (AiModelDatabase)x.Deserialize(sr);
							sr.Close();
						}
					}
				}
			}
			else
			{
				// With neither copy present only the custom type gets an empty table; other types
				// leave aiDB as it was, null on a first call.
				if (AiModelsType == CUSTOM_MODELS)
				{
					// create empty database
					aiDB = new AiModelDatabase();
					aiDB.models = new List<AiModel>();
				}
			}
		}

		/// <summary>
		/// Saves aiDB over the working copy; aircraftFile must already be set by
		/// ReadAircraftDatabase.
		/// </summary>
		public void WriteAircraftDatabase()
		{
			XmlSerializer x = new XmlSerializer(typeof(AiModelDatabase));
			StreamWriter sw = new StreamWriter(Path.Combine(documentsPath, aircraftFile));
			x.Serialize(sw, aiDB);
			sw.Close();
		}

		/// <summary>
		/// Writes icaoDB back to icaoFile under the relative Default folder, not under the
		/// documents folder.
		/// </summary>
		public void WriteIcaoDatabase()
		{
			XmlSerializer x = new XmlSerializer(typeof(IcaoAssignmentDatabase));
			StreamWriter sw = new StreamWriter(icaoFile);
			x.Serialize(sw, icaoDB);
			sw.Close();
		}

		/// <summary>
		/// Opens, appends one line and closes the file on each call. Timestamps use DateTime's
		/// current-culture text plus an unpadded millisecond, so 5 ms shows as ".5".
		/// </summary>
		public void logIt(string s)
		{
			DateTime now = DateTime.Now;
			if (LogToConsole)
				Console.WriteLine(now + "." + now.Millisecond + " : " + s);
			else
				using (StreamWriter sw = new StreamWriter(logFileName, true))
				{
					sw.WriteLine(now + "." + now.Millisecond + " : " + s);
				}
		}

		/// <summary>
		/// Pads one-digit values with a zero, so 7 gives "07" and 31 stays "31"; values of 100 or
		/// more keep their last three characters, so 2024 gives "024".
		/// </summary>
		public static string make2Digits(int val)
		{
			string ret = val + "";
			if (val < 10) { ret = "0" + ret; }
			if (val >= 100) { ret = ret.Substring(ret.Length - 3); }
			return ret;
		}

		/// <summary>
		/// Both checks can fire: 5 gets one zero for being under 10 and another for being under
		/// 100, giving "005", while 42 gives "042".
		/// </summary>
		public static string make3Digits(int val)
		{
			string ret = val + "";
			if (val < 10) { ret = "0" + ret; }
			if (val < 100) { ret = "0" + ret; }
			if (val >= 1000) { ret = ret.Substring(ret.Length - 3); }
			return ret;
		}

		/// <summary>
		/// Up to three zeros are added the same way, so 7 gives "0007" and 250 gives "0250".
		/// </summary>
		public static string make4Digits(int val)
		{
			string ret = val + "";
			if (val < 10) { ret = "0" + ret; }
			if (val < 100) { ret = "0" + ret; }
			if (val < 1000) { ret = "0" + ret; }
			if (val >= 10000) { ret = ret.Substring(ret.Length - 3); }
			return ret;
		}

		/// <summary>
		/// Returns the executable path of the first process with that name. Reading MainModule can
		/// throw, for instance across 32- and 64-bit processes; any failure, or no such process,
		/// gives a fixed install folder path instead of an executable path.
		/// </summary>
		public string GetProcessPath(string name)
		{
			try
			{
				Process[] pname = Process.GetProcessesByName(name);
				if (pname.Length != 0)
				{
					return pname[0].MainModule.FileName;
				}
			}
			catch
			{
			}
			return @"C:\Program Files\Lockheed Martin\Prepar3D v4";
		}

		/// <summary>
		/// Any exception from the process query counts as not running.
		/// </summary>
		public bool isProcessRunning(string name)
		{
			try
			{
				Process[] pname = Process.GetProcessesByName(name);
				if (pname.Length != 0)
				{
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Formats decimal degrees as hemisphere, degrees, minutes and seconds with two decimals,
		/// using the en-US culture so the separator is a dot. Example: 51.959372 gives N51° 57'
		/// 33.74". Zero comes out as S, since only positive values count as north.
		/// </summary>
		public string GetLatStr(double latitudeFar)
		{
			string latitude = "";
			if (latitudeFar > 0)
			{
				latitude = "N";
			}
			else
			{
				latitude = "S";
			}
			double factor = Math.Abs(latitudeFar);
			double temp = Math.Floor(factor);
			latitude += Math.Abs(Convert.ToInt32(temp)) + "° ";
			double factor2 = Math.Floor((factor - temp) * 60.0);
			latitude += Math.Abs(Convert.ToInt32(factor2)) + "' ";
			double factor3 = (factor - temp - factor2 / 60.0) * 3600.0;
			latitude += Math.Round(factor3, 2).ToString("F2", Instance.culture) + "\"";
			return latitude;
		}

		/// <summary>
		/// Same layout for longitude, where zero comes out as E. Example: -4.5 gives W4° 30' 0.00".
		/// </summary>
		public string GetLonStr(double longitudeFar)
		{
			string longitude = "";
			if (longitudeFar < 0)
			{
				longitude = "W";
			}
			else
			{
				longitude = "E";
			}
			double factor = Math.Abs(longitudeFar);
			double temp = Math.Floor(factor);
			longitude = longitude + Math.Abs(Convert.ToInt32(temp)) + "° ";
			double factor2 = Math.Floor((factor - temp) * 60.0);
			longitude += Math.Abs(Convert.ToInt32(factor2)) + "' ";
			double factor3 = (factor - temp - factor2 / 60.0) * 3600.0;
			longitude += Math.Round(factor3, 2).ToString("F2", Instance.culture) + "\"";
			return longitude;
		}

		/// <summary>
		/// Returns the text before the first space when the string is longer than four characters,
		/// so "KJFK International" gives "KJFK"; otherwise it only trims. A leading space makes
		/// IndexOf return 0, so " EHAM" is just trimmed to "EHAM".
		/// </summary>
		public static string CutIcaoFromString(string icao)
		{
			if (icao == null)
				return (null);
			else if ((icao.Length > 4) && (icao.IndexOf(" ") > 0))
			{
				return (icao.Substring(0, icao.IndexOf(" ")).Trim());
			}
			else
				return (icao.Trim());
		}

		/// <summary>
		/// Exact, case-sensitive ICAO match; returns 0 when the airport has no correction.
		/// </summary>
		internal double GetTeeCorrection(string icao)
		{
			foreach (AirportCorrection ac in userAdjustDB.apCorrections)
			{
				if (ac.icao.Equals(icao))
					return ac.teeAdjustMeters;
			}
			return 0;
		}

		internal AirportCorrection GetAirportAdjustment(string icao)
		{
			foreach (AirportCorrection ac in userAdjustDB.apCorrections)
			{
				if (ac.icao.Equals(icao))
					return ac;
			}
			return null;
		}

		/// <summary>
		/// Returns right after Remove, so the foreach never goes on over the changed list.
		/// </summary>
		internal void DeleteAirportAdjustment(string icao)
		{
			foreach (AirportCorrection ac in userAdjustDB.apCorrections)
			{
				if (ac.icao.Equals(icao))
				{
					userAdjustDB.apCorrections.Remove(ac);
					return;
				}
			}
		}

		/// <summary>
		/// Looks up the model by title and then the adjustment by that model's folder, so all
		/// titles in one folder share an adjustment; returns null if either lookup fails.
		/// </summary>
		internal EngineEffectAdjustment GetEngEffectAdjust(string title)
		{
			AiModel mod = GetModelFromDatabase(title);
			if (mod != null)
			{ 
				foreach (EngineEffectAdjustment e in userAdjustDB.acEngEffectAdjust)
				{
					if (e.aircraftFolder.Equals(mod.folderName))
						return e;
				}
			}
			return null;
		}

		/// <summary>
		/// Upsert keyed by aircraftFolder: an existing entry gets the three shift values copied in
		/// and keeps its identity, otherwise the passed object itself is added. Here add means an
		/// entry was found.
		/// </summary>
		internal void AddEngEffectAdjust(EngineEffectAdjustment engAdjust)
		{
			bool add = false;
			foreach (EngineEffectAdjustment e in userAdjustDB.acEngEffectAdjust)
			{
				if (e.aircraftFolder.Equals(engAdjust.aircraftFolder))
				{
					add = true;
					e.shiftX = engAdjust.shiftX;
					e.shiftY = engAdjust.shiftY;
					e.shiftZ = engAdjust.shiftZ;
					break;
				}
			}
			if (!add)
			{
				userAdjustDB.acEngEffectAdjust.Add(engAdjust);
			}
		}

		internal void DeleteEngEffectAdjust(string aircraftFolder)
		{
			foreach (EngineEffectAdjustment ac in userAdjustDB.acEngEffectAdjust)
			{
				if (ac.aircraftFolder.Equals(aircraftFolder))
				{
					userAdjustDB.acEngEffectAdjust.Remove(ac);
					return;
				}
			}
		}

		/// <summary>
		/// RealTraffic codes are parsed as decimal and OpenSky codes as hex, e.g. "A0" to 160; any
		/// other datasource leaves 0 and returns null without asking transDB. Input that cannot be
		/// parsed throws from int.Parse or Convert.
		/// </summary>
		internal string GetTypeForIcao24(string sIcao24)
		{
			int icao24 = 0;
			if (Datasource == DATASOURCE.REALTRAFFIC)
			{
				icao24 = int.Parse(sIcao24);
			}
			if (Datasource == DATASOURCE.OPENSKY)
			{
				icao24 = Convert.ToInt32(sIcao24, 16);
			}
			if (icao24 > 0)
				return transDB.GetTypeForIcao24(icao24);
			else
				return null;
		}
	}
}
