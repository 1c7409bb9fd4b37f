/*
 * Holds the main window's state and drives the simulator connection lifecycle. The constructor
 * loads the shared profile settings and aircraft database, then builds the controls and timers,
 * and MainDialog_Load copies the stored settings into those controls. A 5 s timer retries the
 * SimConnect connection. The first success stops the timer, registers the data requests and opens
 * the online traffic client chosen by the profile's Datasource. SimConnect signals arrive as
 * window message 838, which DefWndProc turns into ReceiveMessage calls on the UI thread. Closing
 * asks for confirmation, then stops the timers, writes the create log and settings, flags the
 * workers to stop and disconnects.
 */
using System;
using System.Threading;
using System.Timers;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using LockheedMartin.Prepar3D.SimConnect;
using BellaRia.ConfigFiles;
using BellaRia.RunwayCam;
using BellaRia.TaxiGuide;
using BellaRia.Database;
using BellaRia.KML;
using BellaRia.OnlineClient;
using BellaRia.OfflineTraffic;

namespace BellaRia
{
    // All SimConnect calls are done in main thread

    /// <summary>
    /// Main dialog window
    /// </summary>

    public partial class MainDialog : Form
    {
        // Single-Ton instance of this main dialog
        private static MainDialog instance;

        // Simulator and Prepar3d DB Conection
        private SimConnect simconnect = null;
        /// <summary>
        /// Created in simConnectionTimer_Tick around the newly opened connection, so it stays null
        /// until the first successful connect; LocalFormClosing sets its _StopMe flag only when it
        /// is not null.
        /// </summary>
        public AiHandler aiHandler = null;

        /// <summary>
        /// SimConnect struct for AI creation data refresh.
        /// </summary>
        private aiDataStruct aips;

        /// <summary>
        /// SimConnect struct for AI action
        /// </summary>
        private acPositionStruct acPsus;

        /// <summary>
        /// SimConnect struct for user aircraft position reader.
        /// </summary>
        private acPositionStruct userAcpSus;

        /// <summary>
        /// SimConnect struct for one second actions
        /// </summary>
        private acPositionStruct oneSecStruct;

        private Dictionary<string, AiAircraft> createAiBuffer = new Dictionary<string, AiAircraft>();

        /// <summary>
        /// Window message used by SimConnect to signal new data.
        /// </summary>
        private const int WM_USER_SIMCONNECT = 838;

        private DateTime AppendRouteCounter;

        /// <summary>
        /// Object Queue for AI creation.
        /// </summary>
        public ConcurrentQueue<AiAircraft> createSimObjectFIFO = new ConcurrentQueue<AiAircraft>();

        /// <summary>
        /// Cached Waypoints to avoid multiple queries for the same route.
        /// </summary>
        public List<GeoLocation> currentRoute = new List<GeoLocation>();

        /// <summary>
        /// List to collect object ids of removed aircraft.
        /// </summary>
        public List<string> removedAi = new List<string>();

        /// <summary>
        /// List of current deleted AI aircraft.
        /// </summary>
        public List<string> deletedAi = new List<string>();
        
        /// <summary>
        /// List of current created AI aircraft.
        /// </summary>
        public List<string> createdAi = new List<string>();

        /// <summary>
        /// FiFo to manage and attach chase aircraft.
        /// </summary>
        public List<AiAircraft> CreateAiChaserFiFo = new List<AiAircraft>();

        /// <summary>
        /// MainDialog_Load replaces this instance with a new 250 ms timer wired to panTimer_Tick;
        /// LocalFormClosing stops whichever instance the field holds at that moment.
        /// </summary>
        private System.Windows.Forms.Timer panTimer = new System.Windows.Forms.Timer();

        public GeoLocation userPosition = new GeoLocation(0.0, 0.0);
        private Dictionary<string, Metar> allMetars = new Dictionary<string, Metar>();

        private bool aircraftInitialized = false;

        /// <summary>
        /// MainDialog_Load also replaces this with a new 5000 ms timer wired to
        /// simConnectionTimer_Tick, which keeps retrying the connection until one attempt succeeds
        /// and stops it.
        /// </summary>
        private System.Windows.Forms.Timer simConnectionTimer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer dsConnectionTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Module aircraft.cfg file
        /// </summary>
        public AircraftCfg selectedAircraftCfg = null;

        /// <summary>
        /// Module cameras.cfg file
        /// </summary>
        public CamerasCfg selectedCamerasCfg = null;
        /// <summary>
        /// Cfg file categories.
        /// </summary>
        public List<Category> categories = new List<Category>();

        /// <summary>
        /// Shared singleton settings object: the constructor reads its XML and aircraft database,
        /// MainDialog_Load copies its values into controls, and LocalFormClosing writes the XML
        /// back.
        /// </summary>
        private Definitions profile = Definitions.Instance;
        public readonly ConcurrentQueue<GeoLocation> _userPosition = new ConcurrentQueue<GeoLocation>();

        // Datasources
        public readonly ConcurrentQueue<OnlineAircraft> _aircraftList = new ConcurrentQueue<OnlineAircraft>();
        /// <summary>
        /// Created in the signaled state; each datasource branch of simConnectionTimer_Tick calls
        /// Set again right before it opens the matching online client window.
        /// </summary>
        public readonly AutoResetEvent _signal = new AutoResetEvent(true);
        private NoaaClient noaaClient = new NoaaClient();
        private GoogleTimeClient googleTimeClient = new GoogleTimeClient();

        private Dictionary<string, Map> airportMaps = new Dictionary<string, Map>();

        private List<uint> viewableAIObjectIds = new List<uint>();
        private List<uint> staticAIObjectIds = new List<uint>();

        private ConcurrentQueue<uint> verifyAIObjectIds = new ConcurrentQueue<uint>();

        private bool belowAiThreshold = false;

        private List<BackgroundWorker> myBackWorkers = new List<BackgroundWorker>();

        public readonly ConcurrentQueue<AiAircraft> _RouteRequestQueue = new ConcurrentQueue<AiAircraft>();
        public readonly ConcurrentQueue<AiAircraft> _RouteResultQueue = new ConcurrentQueue<AiAircraft>();

        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
	
        // Object constructor
        private MainDialog()
        {
            // Seeding from a fresh Guid hash gives each dialog its own random sequence rather than
            // one derived from the clock.
            rnd = new System.Random(System.Guid.NewGuid().GetHashCode());

            // Settings and the aircraft database are read before the controls exist, so the values
            // are ready when MainDialog_Load later copies them into those controls.
            profile.ReadXML();
            profile.ReadAircraftDatabase();
            
            // Builds every designer control; the lbnumbw and labelCost accesses that follow would
            // fail on null controls if they ran before this call.
            InitializeComponent();

            lbnumbw.Visible = false;

            // Every 60 s this removes the front entry of deletedAi; it is started only after a
            // successful connect and stopped on closing.
            refreshTimer = new System.Windows.Forms.Timer();
            refreshTimer.Interval = 60000;
            refreshTimer.Tick += new EventHandler(RefreshTimer_Tick);

            // Ticks once per second to count delayCounter down; only the OpenSky branch of the
            // connect handler starts it, with a value of 35.
            delayTimer = new System.Windows.Forms.Timer();
            delayTimer.Interval = 1000;
            delayTimer.Tick += new EventHandler(DelayTimer_Tick);

            this.Load += new System.EventHandler(this.MainDialog_Load);
            lastCreate = System.DateTime.Now;
            Deactivate += new EventHandler(this.DlgLostFocus);
            Activated += new EventHandler(this.GainedFocus);
            // Routes closing through a Yes/No confirmation; see LocalFormClosing.
            this.FormClosing += LocalFormClosing;
        }

        /// <summary>
        /// The counter is decremented before it is shown, so a start value of 35 first displays
        /// "Collecting data 34". After the 35th tick it reaches 0, the timer stops and the label is
        /// hidden. A value already at or below 0 stops the timer on the next tick.
        /// </summary>
        private void DelayTimer_Tick(object sender, EventArgs e)
        {
            delayCounter--;
            if (delayCounter <= 0) {
                delayTimer.Stop();
                labelCost.Visible = false;
            }
            else {
                if (!labelCost.Visible) labelCost.Visible = true;
                labelCost.Text = "Collecting data " + delayCounter;
            }
        }

        /// <summary>
        /// Drops one entry per minute from the front of deletedAi, so entries appended at the end
        /// age out oldest first; an empty list is left untouched.
        /// </summary>
        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            if (deletedAi.Count > 0) deletedAi.RemoveAt(0);
        }

        private void MainDialog_Load(object sender, EventArgs e)
        {
            // Forced to 15 on every load, whatever value the profile held before.
            profile.MainRefreshClock = 15;
            labelCost.Visible = false;
            listboxContextMenu.ItemClicked += new ToolStripItemClickedEventHandler(listboxContextMenu_Click);

            foreach (DataGridViewColumn column in dataGridView1.Columns) {
                column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            // Start state: only Connect is enabled, because setButtons ties all the
            // connection-dependent buttons to the second flag.
            setButtons(true, false, false, false, false, false);

            trBRange.Value = profile.RadarRange;
            // Calls the scroll handler directly with null arguments so that its effects apply to
            // the range restored from the profile; the handler therefore has to cope with a null
            // sender and null args.
            trBRange_Scroll(null, null);

            this.Text = "BellaRia (" + Definitions.Instance.version + ") © 2017 MELBETRA-SI";

            cbRemoveDefault.Checked = profile.RemoveDefault;
            // Two-way binding: with OnPropertyChanged, any change to the control's Value is pushed
            // into profile.QNH immediately, not when focus leaves the control.
            nudQnH.DataBindings.Add(new Binding("Value", profile, "QNH", true, DataSourceUpdateMode.OnPropertyChanged));

            setButtons(true, false, false, false, false, false);

            combStr.combustion_1 = 1.0;
            combStr.rotorRpm_1 = 1.0;

            pictureBox1.Image = Properties.Resources.arkearth_fix;
            pictureBox2.MouseEnter += new EventHandler(pictureBox_MouseEnter);
            pictureBox2.MouseLeave += new EventHandler(pictureBox_MouseLeave);
            pictureBoxModelDB.MouseEnter += new EventHandler(pictureBox_MouseEnter);
            pictureBoxModelDB.MouseLeave += new EventHandler(pictureBox_MouseLeave);

            kmlHandler = new KmlHandler();
            backgroundWorkerRunning = false;

            // FLIGHTAWARE checks the same radio button as REALTRAFFIC; if several of these
            // branches matched, the last one to check its button would win.
            if (profile.Datasource == DATASOURCE.OPENSKY) {
                rbOpenSky.Checked = true;
            }
            if (profile.Datasource == DATASOURCE.REALTRAFFIC) {
                rbRealTraffic.Checked = true;
            }
            if (profile.Datasource == DATASOURCE.FLIGHTAWARE) {
                rbRealTraffic.Checked = true;
            }
            if (profile.Datasource == DATASOURCE.NONE) {
                rbNoDatasource.Checked = true;
            }
            // Runs the operations handler once with null arguments so that the UI state matches
            // the radio button just restored.
            rBOperations_CheckedChanged(null, null);

            cbSuspend.Checked = profile.SuspendRefresh;
            cbAllowFillIn.Checked = profile.AllowArtificialAi;
            cbAutoWeather.Checked = profile.AutoRefreshWeather;
            cbAutoTime.Checked = profile.AutoRefreshTime;
            cbAutoRange.Checked = profile.AutoAdjustRange;
            cbLowAltLimit.Checked = profile.LowerAltitudeLimit;
            cbHeliMil.Checked = profile.AddOfflineTraffic;
            nudMilCount.Value = Convert.ToDecimal(profile.OfflineTrafficPercent);
            rwpRefresh = DateTime.Now;
            cbStaticAc.Checked = profile.AddStaticAircraft;
            nudStaticCount.Value = Convert.ToDecimal(profile.staticAircraftPercentage);

            SetModelDbImage();

            // If profile.mode matches none of these three values, this code leaves every mode
            // button unchecked.
            if (profile.mode == OPERATION_MODE.LIVE) {
                rbLiveLive.Checked = true;
            }
            if (profile.mode == OPERATION_MODE.SIMAI) {
                rbSimAi.Checked = true;
            }
            if (profile.mode == OPERATION_MODE.HYBRID) {
                rbHybridMode.Checked = true;
            }

            disableAiView = false;
            mapFactory = new MapFactory();
            taxiRoutSearcher = new TaxiRouteSearcher();
            cbAutoConnect.Checked = profile.Autostart;

            // An airport count of 0 forces a scan. The plain message box offers only OK, so
            // dismissing it opens the scanner dialog, and Load waits until that modal dialog
            // closes.
            if (profile.rwDB.GetNumberOfAirports() == 0) {
                if (MessageBox.Show("LLTX database is empty!\n\nThe scenery library must be scanned now.") == DialogResult.OK) {
                    SceneryScanner scanner = new SceneryScanner();
                    scanner.StartPosition = FormStartPosition.CenterParent;
                    scanner.ShowDialog(this);
                }
            }

            panTimer = new System.Windows.Forms.Timer();
            panTimer.Tick += new EventHandler(panTimer_Tick);
            panTimer.Interval = 250;

            simConnectionTimer = new System.Windows.Forms.Timer();
            simConnectionTimer.Tick += new EventHandler(simConnectionTimer_Tick);
            simConnectionTimer.Interval = 5000;

            // The clock display runs on its own 1 s timer from this point for the whole life of
            // the window, whether or not the simulator is connected.
            GetCurrentTime();
            utcTimer = new System.Windows.Forms.Timer();
            utcTimer.Interval = 1000;
            utcTimer.Tick += new EventHandler(utcTimer_Tick);
            utcTimer.Start();

            // With Autostart on, the first connect attempt runs at once instead of after the first
            // 5 s interval; later attempts follow the timer.
            if (profile.Autostart) {
                simConnectionTimer.Start();
                simConnectionTimer_Tick(null, null);
            }

            myGate = null;
            bEnableAiView.Visible = false;
        }

        private void pictureBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void pictureBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Answering No cancels the close. Answering Yes stops all six timers and saves the
        /// created-aircraft log and the settings. It then raises the stop flags on the route finder
        /// and AI handler, runs the normal disconnect path only while a connection object exists,
        /// and finally clears the singleton.
        /// </summary>
        private void LocalFormClosing(object sender, FormClosingEventArgs e)
        {
            if (MessageBox.Show("Do you really want to quit?", "BellaRia", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No) {
                e.Cancel = true;
            }
            else {
                simConnectionTimer.Stop();
                dsConnectionTimer.Stop();
                utcTimer.Stop();
                panTimer.Stop();
                refreshTimer.Stop();
                delayTimer.Stop();

                profile.WriteCreateLog(createdAi);
                profile.WriteXML();

                if (RouteFinderWindow != null) {
                    RouteFinderWindow._StopMe = true;
                }
                if (aiHandler != null) aiHandler._StopMe = true;

                if (simconnect != null) {
                    buttonDisconnect_Click(sender, e);
                }
                // Resetting the static field makes the next Instance access construct a fresh
                // dialog rather than return this closed one.
                instance = null;
            }
        }

        /// <summary>
        /// Message 838 is the id handed to the SimConnect constructor, so the library posts it to
        /// this window whenever data is waiting, and ReceiveMessage dispatches the callbacks on the
        /// UI thread. All other messages go to the base procedure. Any exception from either path
        /// is swallowed here, so the message loop keeps running.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            try {
                if (m.Msg == WM_USER_SIMCONNECT) {
                    if (simconnect != null) {
                        simconnect.ReceiveMessage();
                    }
                }
                else {
                    base.DefWndProc(ref m);
                }
            }
            catch {
                // On a failure with at least one created aircraft, the list is shown unless
                // autoShutDown is set; the create log is written in both cases.
                if (createdAi.Count > 0) {
                    if (!autoShutDown) {
                        string message = "Simulator crash!\n\nLatest aircraft created:\n\n";
                        // Walks backwards so the newest creation comes first: for ["A", "B", "C"]
                        // the message lists C, then B, then A.
                        for (int i = createdAi.Count - 1; i >= 0; i--) {
                            message += createdAi[i] + "\n";
                        }
                        MessageBox.Show(message);
                    }
                    profile.WriteCreateLog(createdAi);
                }
            }
        }

        /// <summary>
        /// Lazily constructs the single dialog on first access, and again after LocalFormClosing
        /// has reset the field; there is no locking around the check.
        /// </summary>
        public static MainDialog Instance
        {
            get {
                if (instance == null) {
                    instance = new MainDialog();
                }
                return instance;
            }
        }

        /// <summary>
        /// Close raises FormClosing, so the quit confirmation in LocalFormClosing still applies.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The bDisconnect flag also drives the weather, time, METAR, live view, taxi guide and
        /// runway camera buttons, so these are enabled exactly when Disconnect is.
        /// </summary>
        private void setButtons(bool bConnect, bool bDisconnect, bool bFollow, bool bCancelFollow, bool bDispatch, bool bView)
        {
            buttonConnect.Enabled = bConnect;
            buttonDisconnect.Enabled = bDisconnect;
            bSetWeather.Enabled = bDisconnect;
            bSetTime.Enabled = bDisconnect;
            bMetar.Enabled = bDisconnect;
            bGeLiveView.Enabled = bDisconnect;
            bTaxiGuide.Enabled = bDisconnect;
            bRunwayCameras.Enabled = bDisconnect;
        }

        /// <summary>
        /// Resets the retry budget to 0 and makes the first attempt immediately; later attempts
        /// come every 5 s until one succeeds or the budget runs out.
        /// </summary>
        public void buttonConnect_Click(object sender, EventArgs e)
        {
            errorTimeout = 0;
            cycleCounter = 0;
            simConnectionTimer.Start();
            simConnectionTimer_Tick(null, null);
        }

        /// <summary>
        /// Clears the removed-AI list, the airport maps and the viewable object ids on every
        /// attempt, even on one that fails. The SimConnect constructor throws COMException while no
        /// simulator accepts the connection, and each such failure adds one to errorTimeout. Other
        /// exception types are not caught here.
        /// </summary>
        private void simConnectionTimer_Tick(object sender, EventArgs e)
        {
            removedAi.Clear();
            airportMaps.Clear();
            viewableAIObjectIds.Clear();

            try {
                // Passing this window's handle together with WM_USER_SIMCONNECT is what makes
                // SimConnect post message 838 to DefWndProc.
                simconnect = new SimConnect("BellaRia", this.Handle, WM_USER_SIMCONNECT, null, 0);
                SimConnectActive = true;
                // The timer stops as soon as the constructor succeeds, so no later tick can
                // replace the live connection with a new one.
                simConnectionTimer.Stop();
                setButtons(false, true, true, false, true, true);

                // initDataRequest runs before the requests below, which refer to the DEFINITIONS
                // and DATA_REQUESTS ids.
                initDataRequest();
                profile.InitializeAircraftModels();
                aiHandler = new AiHandler(simconnect);
                InitRouteFinder();
                firstCall = true;

                // The user aircraft is polled twice with the same structure: every visual frame
                // under USER_DATA_LOOP and once per second under ONE_SECOND_LOOP. Client key
                // events are sent only when they change. The aircraft and helicopter requests
                // share one request id and one radius, so their replies arrive under the same id.
                simconnect.RequestDataOnSimObject(DATA_REQUESTS.USER_DATA_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.VISUAL_FRAME, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                simconnect.RequestDataOnSimObject(DATA_REQUESTS.ONE_SECOND_LOOP, DEFINITIONS.AC_POSITIONSTRUCT, SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.SECOND, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                simconnect.RequestClientData(CLIENT_DATA_ID.KEY_EVENTS, DATA_REQUESTS.REQUEST_CLIENT_KEY_EVENTS, DEFINITIONS.CLIENT_KEY_EVENTS, SIMCONNECT_CLIENT_DATA_PERIOD.VISUAL_FRAME, SIMCONNECT_CLIENT_DATA_REQUEST_FLAG.CHANGED, 0, 0, 0);
                simconnect.RequestDataOnSimObjectType(DATA_REQUESTS.REQUEST_ALL_AI_DATA, DEFINITIONS.AI_DATASTRUCT, 148159, SIMCONNECT_SIMOBJECT_TYPE.AIRCRAFT);
                simconnect.RequestDataOnSimObjectType(DATA_REQUESTS.REQUEST_ALL_AI_DATA, DEFINITIONS.AI_DATASTRUCT, 148159, SIMCONNECT_SIMOBJECT_TYPE.HELICOPTER);

                triggerDataCollection = DateTime.Now;
                this.ActiveControl = dataGridView1;
                dataGridView1.Focus();
                pictureBox1.Image = Properties.Resources.arkearth_e0;
                // Backdated by ten minutes, so the next elapsed-time check against lastMetar
                // already finds ten minutes gone.
                lastMetar = DateTime.Now.AddMinutes(-10.0);

                // Every observer saved in the profile is recreated on each successful connect.
                foreach (Observer observer in profile.SavedObservers) CreateObserver(observer);

                refreshTimer.Start();

                // OpenSky alone gets the 35 s "Collecting data" countdown label.
                if (profile.Datasource == DATASOURCE.OPENSKY) {
                    delayCounter = 35;
                    delayTimer.Start();
                }

                if (profile.Datasource == DATASOURCE.OPENSKY) {
                    _signal.Set();
                    ThreadProcOpenSky();
                }
                else if (profile.Datasource == DATASOURCE.REALTRAFFIC) {
                    _signal.Set();
                    ThreadProcRealTraffic();
                    ShowWaitWindow();
                }
                else if (profile.Datasource == DATASOURCE.FLIGHTAWARE) {
                    // When the FlightAware user or API key is empty, the credentials dialog opens
                    // and the method returns. The simulator stays connected with the retry timer
                    // already stopped, but no FlightAware client is opened on this pass.
                    if (string.IsNullOrEmpty(profile.FlightAwareUser) || string.IsNullOrEmpty(profile.FlightAwareApiKey)) {
                        FlightAwareCredentials credentialsDlg = new FlightAwareCredentials();
                        credentialsDlg.StartPosition = FormStartPosition.CenterParent;
                        credentialsDlg.ShowDialog(this);
                        return;
                    }
                    _signal.Set();
                    ThreadProcFlightAware();
                }
            }
            catch (COMException) {
                // Counts one failed attempt; the 120 limit below is checked after every tick that
                // reaches it.
                errorTimeout++;
            }

            // The limit trips on the 121st failure, about ten minutes of 5 s retries after the
            // last manual connect. It then disables the timer, reports the failure and runs both
            // teardown paths.
            if (errorTimeout > 120) {
                simConnectionTimer.Stop();
                simConnectionTimer.Enabled = false;
                MessageBox.Show("Unable to connect to simulator!", "BellaRia", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                closeConnection();
                buttonDisconnect_Click(null, null);
            }
        }

        /// <summary>
        /// Each ThreadProc opens its client window on this thread, without a modal state (see
        /// OnlineClientSC); the window reads the feed on a thread of its own. ShutDownClient routes
        /// back to the disconnect handler.
        /// </summary>
        private void ThreadProcFlightAware()
        {
            // Each connect stores a new client in myOnlineClient in place of the previous
            // reference, and subscribes the disconnect handler to its ShutDownClient event.
            myOnlineClient = new FlightAwareClient();
            myOnlineClient.ShutDownClient += new EventHandler(MyOnlineClient_ShutDownClient);
            myOnlineClient.Show();
        }

        /// <summary>
        /// Same pattern as ThreadProcFlightAware, but with a RealTrafficClient.
        /// </summary>
        private void ThreadProcRealTraffic()
        {
            myOnlineClient = new RealTrafficClient();
            myOnlineClient.ShutDownClient += new EventHandler(MyOnlineClient_ShutDownClient);
            myOnlineClient.Show();
        }

        /// <summary>
        /// Same pattern as ThreadProcFlightAware, but with an OpenSkyClient.
        /// </summary>
        private void ThreadProcOpenSky()
        {
            myOnlineClient = new OpenSkyClient();
            myOnlineClient.ShutDownClient += new EventHandler(MyOnlineClient_ShutDownClient);
            myOnlineClient.Show();
        }

        /// <summary>
        /// When the online client shuts down, the whole session is torn down through the normal
        /// disconnect handler.
        /// </summary>
        private void MyOnlineClient_ShutDownClient(object sender, EventArgs e)
        {
            buttonDisconnect_Click(null, null);
        }

        private List<string> ignoreStaticIcaos = new List<string>();
        private Dictionary<uint, AiAircraft> GetDataPool = new Dictionary<uint, AiAircraft>();
        private Dictionary<string, DateTime> cachedIcaos = new Dictionary<string, DateTime>();

        // All defined offsets
        private veloStruct fullVeloStr = new veloStruct();
        private zveloStruct slowDownStr = new zveloStruct();
        private holdLineStruct turnStr = new holdLineStruct();
        private turnStruct rudderStr = new turnStruct();

        private int panViewDirection;

        /// <summary>
        /// Seconds left in the OpenSky collection countdown shown by DelayTimer_Tick.
        /// </summary>
        private int delayCounter;

        private combustionStruct combStr = new combustionStruct();

        private TaxiRouteSearcher taxiRoutSearcher;
        private Node myDepartureGate;
        private Metar closestMetar;

        /// <summary>
        /// Failed connect attempts since the last Connect button press; the Autostart path does not
        /// reset it.
        /// </summary>
        private int errorTimeout;
        /// <summary>
        /// When true, DefWndProc skips the crash message box but still writes the create log.
        /// </summary>
        private bool autoShutDown;

        public string airFile;
        private string camerasCfgFileName;

        public acStruct aircraftName;
        public SIMULATOR actualSim;

        private System.Drawing.Point lastCursorPosition = new Point();

        private List<uint> markerIds = new List<uint>();
        private List<uint> taxilightIds = new List<uint>();

        private OnlineClientSC myOnlineClient;
        private double flightAwareCost;
        /// <summary>
        /// Set back to 0 by buttonConnect_Click.
        /// </summary>
        private int cycleCounter;
        private int numAircraft;

        /// <summary>
        /// Aircraft model specific key events.
        /// </summary>
        private cdaGaugeKeyEventsStruct cdaKeyEvents = new cdaGaugeKeyEventsStruct();
        private List<GeoLocation> lampLocs = new List<GeoLocation>();

        DateTime lastMetar;
        DateTime lastAiSwitch;

        private List<Observer> observers = new List<Observer>();
        private List<Observer> observerCreateFiFo = new List<Observer>();
        private List<string> titleList = new List<string>();
        private List<AiAircraft> AttachToAiFiFo = new List<AiAircraft>();
        private List<AiAircraft> CreateGroundForAiFiFo = new List<AiAircraft>();
        private List<AiAircraft> AttachTrackerToAiFiFo = new List<AiAircraft>();
        private List<AiAircraft> CreateEngineEffectFiFo = new List<AiAircraft>();
        private RunwayStats rwyStat = RunwayStats.Instance;

        // Online client variables
        private OnlineClient.WaitForRealTraffic waitdlg;
        /// <summary>
        /// Declared volatile so that a write made on one thread is seen by a read on another
        /// without a lock.
        /// </summary>
        public volatile bool _closeWaitDlg = false;

        // Kml Handling variables
        private KmlHandler kmlHandler;
        public bool geLiveActive = false;
        private int geCounter = 0;

        private GeoLocation lastUserPosition;
        /// <summary>
        /// Set to true on every successful connect.
        /// </summary>
        private bool firstCall;

        private List<VirtualHelipad> activePadObjects = new List<VirtualHelipad>();
        private List<VirtualHelipad> createPadFiFo = new List<VirtualHelipad>();

        /// <summary>
        /// Set to true as soon as the SimConnect constructor succeeds.
        /// </summary>
        public bool SimConnectActive = false;
        public bool SimPaused = false;
        public bool suspended = false;

        /// <summary>
        /// Stamped with the connect time on each successful connect.
        /// </summary>
        private DateTime triggerDataCollection;

        private List<string> failedApIcaos = new List<string>();

        private List<ComRadioInformation> allFrequencies = new List<ComRadioInformation>();
        private List<double> menuFrequencies = new List<double>();

        /// <summary>
        /// Avoid multiple creating datarequest void overload.
        /// </summary>
        private Dictionary<string, int> createFailures = new Dictionary<string, int>();
        private List<uint> reqsinUse = new List<uint>();

        private bool backgroundWorkerRunning;
        private OnlineClient.RouteFinderSC RouteFinderWindow;
        private System.Random rnd;
        private PauseWindow myPauseWindow;

        private bool disableAiView;

        // Menu properties
        public uint menuPreSelectedId;
        public uint menuSelectedId;
        public uint lastSelectedId;
        public AiAircraft followedAi = null;
        private string restoreViewedCallsign;
        private bool autoSpottingOn;

        /// <summary>
        /// 60 s timer that drains deletedAi; see RefreshTimer_Tick.
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer;

        private DateTime lastCreate;

        private MapFactory mapFactory;

        private long staticAircraftHexIds;
        public int localTime;
        private timeStruct simTime;
        private int simFrames;
        private double fps;
        private menuStruct menuText;
        private menuStruct infoText;

        private int zoomsteps;
        private int viewProcess;
        private bool viewLeft;
        private bool viewRight;
        private bool viewUp;
        private bool viewDown;
        private bool zoomIn;
        private bool zoomOut;

        public struct runwayPositionStruct
        {
            public double databaseLatitude;
            public double databaseLongitude;
            public double simAltitude;
            public double databaseHeading;
            public double simHeading;
            public double difference;

            public double userDatabaseDistance;
            public double userSimDistance;
        }

        public struct weatherUpdateStruct {
            public double windDirection;
            public double windSpeed;		// m/s

            public double visibility;		// m
            public double precipState;
            public double maxCloudCoverage;
            public double minCloudCoverage;

            public double ambientPressure;	// mbar
            public double tropopausePressure;	// mbar
            public double ambientTemperature;	// celsius
            public double tropopauseTemperature;	// celsius

        }

        private setCombustionStruct restoreCombustion;
        private setElevatorStruct restoreElevator;
        private bool CombustionRestored = false;
        private bool RestoreElevator = false;

        private InputDialog taxiGuideDlg;
        private cdaGaugeDataTransmitStruct cdaGaugeData;
        private bool autotuneRadios;
        private System.Windows.Forms.Timer delayTimer;
        private bool startInpDlgMinimized;
        private GeoLocation myGate;
        private bool halfViewSpeed;

        Observer trackingObserver;
        double globalWindDirection;
        uint attachedTrackerid;
        uint aiTrackerObjectId;

        RunwayInformation runwayPoint;
        private String assignedRunway;
        private DateTime rwpRefresh;

        /// <summary>
        /// 1 s clock timer, created and started in MainDialog_Load and stopped on closing.
        /// </summary>
        private System.Windows.Forms.Timer utcTimer;
        private double utcOffestSeconds;
        private DateTime dateTimeUtc;

        private int lastMenuEntry;
        private bool reopenMenu;
        private AiAircraft capturedAircraft;

        private Observer groundAssetObserver;

        // Controls
        private System.ComponentModel.IContainer components = null;
        private AmxDataGridView dataGridView1;
        private System.Windows.Forms.ContextMenuStrip listboxContextMenu;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonDisconnect;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button bScDisp;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TrackBar trBRange;
        private System.Windows.Forms.Button buttonAcDb;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckBox cbRemoveDefault;
        private System.Windows.Forms.DataGridViewTextBoxColumn Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn PlaneName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Type;
        private System.Windows.Forms.DataGridViewTextBoxColumn Airline;
        private System.Windows.Forms.DataGridViewTextBoxColumn From;
        private System.Windows.Forms.DataGridViewTextBoxColumn To;
        private System.Windows.Forms.DataGridViewTextBoxColumn Bearing;
        private System.Windows.Forms.DataGridViewTextBoxColumn Distance;
        private System.Windows.Forms.DataGridViewTextBoxColumn Altitude;
        private System.Windows.Forms.Label labelTotalFlights;
        private System.Windows.Forms.Label labelAllFlights;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label labelCost;
        private System.Windows.Forms.NumericUpDown nudQnH;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBoxModelDB;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button bSetWeather;
        private System.Windows.Forms.Button bGeLiveView;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.RadioButton rbOpenSky;
        private System.Windows.Forms.RadioButton rbRealTraffic;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.RadioButton rbSimAi;
        private System.Windows.Forms.RadioButton rbLiveLive;
        private System.Windows.Forms.Label lbnumbw;
        private System.Windows.Forms.CheckBox cbSuspend;
        private System.Windows.Forms.CheckBox cbAllowFillIn;
        private System.Windows.Forms.Button bMetar;
        private System.Windows.Forms.CheckBox cbAutoWeather;
        private System.Windows.Forms.Button bSetTime;
        private System.Windows.Forms.CheckBox cbAutoTime;
        private System.Windows.Forms.CheckBox cbAutoRange;
        private System.Windows.Forms.CheckBox cbLowAltLimit;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.GroupBox gbDetectRange;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudStaticCount;
        private System.Windows.Forms.CheckBox cbStaticAc;
        private System.Windows.Forms.CheckBox cbAutoConnect;
        private System.Windows.Forms.Label lbMilPerc;
        private System.Windows.Forms.NumericUpDown nudMilCount;
        private System.Windows.Forms.CheckBox cbHeliMil;
        private System.Windows.Forms.RadioButton rbNoDatasource;
        private System.Windows.Forms.RadioButton rbHybridMode;
        private System.Windows.Forms.Button bLiveSettings;
        private System.Windows.Forms.Button bHybridSettings;
        private System.Windows.Forms.Button bSimAiSettings;
        private System.Windows.Forms.Button bGASettings;
        private System.Windows.Forms.Button bStaticSettings;
        private System.Windows.Forms.ToolTip ttSettings;
        private System.Windows.Forms.Button bTaxiGuide;
        private System.Windows.Forms.Button bEnableAiView;
        private System.Windows.Forms.Button bRunwayCameras;
        private System.Windows.Forms.Label lbTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox gbMyFlight;
        private System.Windows.Forms.Label lbMyFlightData;
        private System.Windows.Forms.ContextMenuStrip myFlightContextmenu;
        private System.Windows.Forms.ToolStripMenuItem reviveRealFlightToolStripMenuItem;
    }
}
