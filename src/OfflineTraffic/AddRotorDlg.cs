/*
 * Previews a helicopter rotor on an OfflineModel inside the simulator and lets the user tune the
 * rotor's offsets and pitch before saving them. On Load the form opens a SimConnect connection
 * bound to its window handle, defines the position layout and asks once for the user's position.
 * That reply spawns the model 20 m ahead of the user. The model's assigned ID then freezes it and
 * attaches the rotor, and the rotor's assigned ID turns on live repositioning whenever a numeric
 * box changes. Closing removes both preview objects and disposes the connection; only Apply writes
 * the four values back to the model.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LockheedMartin.Prepar3D.SimConnect;


namespace BellaRia.OfflineTraffic
{
    /// <summary>
    /// Simple input dialog
    /// </summary>
    public partial class AddRotorDlg : Form
    {
        /// <summary>
        /// Client event IDs that initDataRequest maps to the simulator's freeze toggles; each value
        /// must stay distinct.
        /// </summary>
        private enum EVENTS // SimConnect client events
        {
            FREEZE_LATITUDE_LONGITUDE_TOGGLE = 0,
            FREEZE_ALTITUDE_TOGGLE,
            FREEZE_ATTITUDE_TOGGLE,
        };
        private enum DEFINITIONS // data definitions
        {
            USER_POSITION = 0,
        };

        /// <summary>
        /// Request IDs route the asynchronous replies. GET_USER_POS is handled in
        /// simconnect_OnRecvSimobjectData, and CREATE_SIMOBJECT and CREATE_ROTOR in
        /// Simconnect_OnRecvAssignedObjectId; both removals share REMOVE_OBJECT.
        /// </summary>
        private enum DATA_REQUESTS // Requests
        {
            GET_USER_POS = 0,
            CREATE_SIMOBJECT,
            CREATE_ROTOR,
            REMOVE_OBJECT,
        };

        enum NOTIFICATION_GROUPS // Notification Groups
        {
            GROUP_FREEZE = 0,
        }

        /// <summary>
        /// Field order and types must match the five FLOAT64 AddToDataDefinition calls one for one,
        /// because the marshaller fills the fields in sequence. Pack = 1 keeps padding out of the
        /// layout, and heading arrives in radians.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct positionStruct
        {
            public double latitude;
            public double longitude;
            public double altAgl;
            public double heading;
            public double staticCgToGround;
        }


        /// <summary>
        /// SimConnect posts this window message to the form, and DefWndProc intercepts it to pump
        /// replies.
        /// </summary>
        const int WM_USER_SIMCONNECT = 1107;

        OfflineModel toEdit;
        /// <summary>
        /// Both IDs stay 0 until the simulator assigns them; RepositionRotor reads 0 as "not
        /// created yet".
        /// </summary>
        uint toEditObjectId;
        uint rotorObjectId;
        /// <summary>
        /// Holds the spawn heading: the user's heading turned a quarter circle.
        /// </summary>
        double objectHeading;

        SimConnect simconnect = null;
        Definitions profile = Definitions.Instance;

        #region Construction and Disposal
        /// <summary>
        /// Setting each Value raises nud_ValueChanged, which does nothing here because simconnect
        /// is still null. A shift outside -100..100 (the designer Minimum and the default Maximum)
        /// makes the Value setter throw ArgumentOutOfRangeException.
        /// </summary>
        public AddRotorDlg(OfflineModel aic)
        {
            InitializeComponent();
            toEdit = aic;
            nudUD.Value = Convert.ToDecimal(aic.shiftY);
            nudFB.Value = Convert.ToDecimal(aic.shiftZ);
            nudLR.Value = Convert.ToDecimal(aic.shiftX);
            nudPitch.Value = Convert.ToDecimal(aic.shiftPitch);
            this.Load += new EventHandler(AddRotorDlg_Load);
            this.FormClosing += new FormClosingEventHandler(AddRotorDlg_FormClosing);
        }

        /// <summary>
        /// The rotor is removed first, then the model. Errors are swallowed so closing always
        /// completes, and nulling simconnect stops later box changes from calling into a disposed
        /// connection.
        /// </summary>
        private void AddRotorDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (simconnect != null)
            {
                try
                {
                    simconnect.AIRemoveObject(rotorObjectId, DATA_REQUESTS.REMOVE_OBJECT);
                    simconnect.AIRemoveObject(toEditObjectId, DATA_REQUESTS.REMOVE_OBJECT);
                    simconnect.Dispose();
                }
                catch { }
                simconnect = null;
            }
        }

        void AddRotorDlg_Load(object sender, EventArgs e)
        {
            try
            {
                // If the simulator is not running this constructor throws and the catch leaves
                // simconnect null. The dialog then works as a plain editor, and Apply still saves.
                simconnect = new SimConnect("LLTXAddRotor", Handle, WM_USER_SIMCONNECT, null, 0);
                if (simconnect != null)
                {
                    initDataRequest();
                    // A single (ONCE) reply starts the spawn, freeze and attach chain.
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.GET_USER_POS, DEFINITIONS.USER_POSITION,
                        SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_PERIOD.ONCE, SIMCONNECT_DATA_REQUEST_FLAG.DEFAULT, 0, 0, 0);
                }
            }
            catch { }
        }
        #endregion

        #region Message Processing

        /// <summary>
        /// Replies arrive as window messages, and ReceiveMessage dispatches them to the handlers on
        /// the UI thread. Any exception, such as a lost connection, closes the dialog.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            try
            {
                if (m.Msg == WM_USER_SIMCONNECT)
                {
                    if (simconnect != null)
                    {
                        simconnect.ReceiveMessage();
                    }
                }
                else
                {
                    base.DefWndProc(ref m);
                }
            }
            catch
            {
                Close();
            }
        }
        /// <summary>
        /// Must run before the position request so the definition, the struct registration and the
        /// handlers are in place when the reply arrives.
        /// </summary>
        void initDataRequest()
        {
            try
            {
                // listen to connect and quit msgs
                simconnect.OnRecvOpen += new SimConnect.RecvOpenEventHandler(simconnect_OnRecvOpen);
                simconnect.OnRecvQuit += new SimConnect.RecvQuitEventHandler(simconnect_OnRecvQuit);

                //register Freeze toggles
                simconnect.MapClientEventToSimEvent(EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, "FREEZE_LATITUDE_LONGITUDE_TOGGLE");
                // Passing false makes the event non-maskable within the freeze group.
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_FREEZE, EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, false);

                simconnect.MapClientEventToSimEvent(EVENTS.FREEZE_ALTITUDE_TOGGLE, "FREEZE_ALTITUDE_TOGGLE");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_FREEZE, EVENTS.FREEZE_ALTITUDE_TOGGLE, false);

                simconnect.MapClientEventToSimEvent(EVENTS.FREEZE_ATTITUDE_TOGGLE, "FREEZE_ATTITUDE_TOGGLE");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_FREEZE, EVENTS.FREEZE_ATTITUDE_TOGGLE, false);

                simconnect.OnRecvAssignedObjectId += new SimConnect.RecvAssignedObjectIdEventHandler(Simconnect_OnRecvAssignedObjectId);

                // define a data structure
                simconnect.AddToDataDefinition(DEFINITIONS.USER_POSITION, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.USER_POSITION, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.USER_POSITION, "PLANE ALT ABOVE GROUND", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.USER_POSITION, "PLANE HEADING DEGREES TRUE", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.USER_POSITION, "STATIC CG TO GROUND", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                // IMPORTANT: register it with the simconnect managed wrapper marshaller
                // if you skip this step, you will only receive a uint in the .dwData field.
                simconnect.RegisterDataDefineStruct<positionStruct>(DEFINITIONS.USER_POSITION);

                // catch a simobject data request
                simconnect.OnRecvSimobjectData += new SimConnect.RecvSimobjectDataEventHandler(simconnect_OnRecvSimobjectData);

            }
            catch { }
        }

        /// <summary>
        /// Called once per created object, with the request ID telling the model and the rotor
        /// apart.
        /// </summary>
        private void Simconnect_OnRecvAssignedObjectId(SimConnect sender, SIMCONNECT_RECV_ASSIGNED_OBJECT_ID data)
        {
            switch((DATA_REQUESTS)data.dwRequestID)
            {
                case DATA_REQUESTS.CREATE_SIMOBJECT:
                    // The two toggles freeze the model's lat/lon and attitude but not its
                    // altitude. AttachRotor then runs with the fresh ID.
                    toEditObjectId = data.dwObjectID;
                    //freeze the carrier's lat/lon so calculating the rotor position is consistent
                    simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    simconnect.TransmitClientEvent(data.dwObjectID, EVENTS.FREEZE_ATTITUDE_TOGGLE, 1, NOTIFICATION_GROUPS.GROUP_FREEZE, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                    AttachRotor();
                    break;
                case DATA_REQUESTS.CREATE_ROTOR:
                    // Storing this ID is what lets RepositionRotor act.
                    rotorObjectId = data.dwObjectID;
                    break;
                default:
                    break;

            }
        }

        void simconnect_OnRecvSimobjectData(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {

            switch ((DATA_REQUESTS)data.dwRequestID)
            {
                //get the user lat/lon/alt/hdg
                case DATA_REQUESTS.GET_USER_POS:
                    // dwData[0] holds a positionStruct only because RegisterDataDefineStruct was
                    // called for this definition.
                    positionStruct pos = (positionStruct)data.dwData[0];
                    GeoLocation pGeo = new GeoLocation(pos.latitude, pos.longitude);
                    // The distance argument is 20.000/1000 = 0.02, read as 20 m per the inline
                    // note.
                    GeoLocation newPoint = GeoCalc.FindPointAtDistanceFrom(pGeo, GeoCalc.RadiansToDegrees(pos.heading), 20.000/1000); //set the 3rd number to the forward/backward distance (eg 20.000/1000=20m)
                    //create a SIMCONNECT_DATA_INITPOSITION struct to be used when we call AddFlight
                    SIMCONNECT_DATA_INITPOSITION ip = new SIMCONNECT_DATA_INITPOSITION();
                    ip.Altitude = 1000;
                    ip.Latitude = newPoint.Latitude;
                    ip.Longitude = newPoint.Longitude;
                    ip.Pitch = 0;
                    ip.Bank = 0;
                    // Example: a user heading of 0 rad gives 90 degrees, so the model spawns
                    // crosswise to the user's view.
                    objectHeading = GeoCalc.RadiansToDegrees(pos.heading + Math.PI/2);
                    ip.Heading = objectHeading;
                    ip.OnGround = 1;
                    ip.Airspeed = 0;
                    //create a SimObject in front of the user's position
                    simconnect.AICreateSimulatedObjectEx(toEdit.title, ip, DATA_REQUESTS.CREATE_SIMOBJECT, false, 0);
                    break;
            }

        }

        void simconnect_OnRecvOpen(SimConnect sender, SIMCONNECT_RECV data)
        {
        }

        // The case where the user closes Flight Simulator or Prepar3D
        void simconnect_OnRecvQuit(SimConnect sender, SIMCONNECT_RECV data)
        {
            // Close raises FormClosing, which still tries to remove the objects before disposing
            // the connection.
            Close();
        }

        /// <summary>
        /// The model changes only here, so Cancel or closing the window discards edits. Close then
        /// removes the preview objects.
        /// </summary>
        private void bApply_Click(object sender, EventArgs e)
        {
            toEdit.shiftY = Convert.ToDouble(nudUD.Value);
            toEdit.shiftZ = Convert.ToDouble(nudFB.Value);
            toEdit.shiftX = Convert.ToDouble(nudLR.Value);
            toEdit.shiftPitch = Convert.ToDouble(nudPitch.Value);
            toEdit.attachRotor = true;
            Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Uses the model's stored shifts rather than the boxes. Box edits made before the rotor's
        /// ID arrives are not shown until the next change.
        /// </summary>
        void AttachRotor()
        {
            SIMCONNECT_DATA_XYZ xyz;


            if (simconnect == null) return;

            xyz.z = toEdit.shiftZ;
            xyz.x = toEdit.shiftX;
            xyz.y = toEdit.shiftY;  

            SIMCONNECT_DATA_PBH pitch;
            pitch.Pitch = 0.00;
            pitch.Bank = 0.00;
            pitch.Heading = 0.00;

            SIMCONNECT_DATA_XYZ blank;
            blank.x = 0.00;
            blank.y = 0.00;
            blank.z = 0.00;  
            
            SIMCONNECT_DATA_PBH rotorpitch;
            // The pitch is stored in degrees and sent in radians, e.g. 5 degrees becomes about
            // 0.0873 rad.
            rotorpitch.Pitch = GeoCalc.DegreesToRadians(toEdit.shiftPitch);
            rotorpitch.Bank = 0.00;
            rotorpitch.Heading = 0.00;

            // Creates the rotor object by its title at the given offset; its ID comes back under
            // CREATE_ROTOR.
            simconnect.AttachObjectToSimObject(toEditObjectId, xyz, pitch, "LLTX_Helicopter_Rotor", blank, rotorpitch, DATA_REQUESTS.CREATE_ROTOR);
        }

        /// <summary>
        /// Changes the offset by releasing the rotor and reattaching it with the current box
        /// values, so the preview follows edits that are not yet saved.
        /// </summary>
        void RepositionRotor()
        {
            if (toEditObjectId == 0 || rotorObjectId == 0) return;
            simconnect.ReleaseSimObjectFromSimObject(toEditObjectId, rotorObjectId);

            SIMCONNECT_DATA_XYZ xyz;
            xyz.z = Convert.ToDouble(nudFB.Value);
            xyz.x = Convert.ToDouble(nudLR.Value);
            xyz.y = Convert.ToDouble(nudUD.Value);

            SIMCONNECT_DATA_PBH pitch;
            pitch.Pitch = 0.00;
            pitch.Bank = 0.00;
            pitch.Heading = 0.00;

            SIMCONNECT_DATA_XYZ blank;
            blank.x = 0.00;
            blank.y = 0.00;
            blank.z = 0.00;

            SIMCONNECT_DATA_PBH rotorpitch;
            rotorpitch.Pitch = GeoCalc.DegreesToRadians(Convert.ToDouble(nudPitch.Value));
            rotorpitch.Bank = 0.00;
            rotorpitch.Heading = 0.00;

            simconnect.AttachSimObjectToSimObject(toEditObjectId, xyz, pitch, rotorObjectId, blank, rotorpitch);
        }

        /// <summary>
        /// All four boxes share this handler, so any single change resends all four values.
        /// </summary>
        private void nud_ValueChanged(object sender, EventArgs e)
        {
            if (simconnect != null) RepositionRotor();
        }

        #endregion
    }
}
