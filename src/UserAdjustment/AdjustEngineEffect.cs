/*
 * Previews and saves a per-model position offset for a heat shimmer effect on the AI aircraft's
 * jet engines, using a SimConnect session owned by this form. On Load the session is opened, data
 * definitions for up to four engine positions are registered, and one position request is sent per
 * engine. Each reply is turned into an effect attached to the aircraft, and the assigned effect
 * IDs are collected so they can be removed. Changing any offset removes and re-requests all
 * effects for a live preview. Apply stores the edited copy in the profile; Cancel and closing
 * discard it after removing the effects.
 */
using LockheedMartin.Prepar3D.SimConnect;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BellaRia.UserAdjustment
{
    public partial class AdjustEngineEffect : Form
    {
        /// <summary>
        /// SimConnect posts this message to the form's window handle; DefWndProc must use the same
        /// value.
        /// </summary>
        const int WM_USER_SIMCONNECT = 0x0467;

        enum DEFINITIONS
        {
            ENG_POS_1,
            ENG_POS_2,
            ENG_POS_3,
            ENG_POS_4
        };

        enum DATA_REQUESTS
        {
            GET_ENGINE_POS,
            CREATE_ENGINE_EFFECT,
        };

        private AiAircraft toMerge;
        private SimConnect simconnect = null;
        /// <summary>
        /// This is the shared profile instance; it is read for the model folder and written only by
        /// Apply.
        /// </summary>
        private Definitions profile = Definitions.Instance;

        // simvars related to this particular dialog
        private EngineEffectAdjustment toEdit;
        public long engineType;
        public long numberOfEngines;

        // if multiple effects are requested, simconnect ReceiveMessage can get crossed up
        // use this way to prevent, until the ReceiveAssignedObjectId orphan event
        public List<uint> engineEffects = new List<uint>();

        // structures
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct enginePositionStruct
        {
            public SIMCONNECT_DATA_XYZ enginePos;
        };

        /// <summary>
        /// This is a working copy: an existing adjustment is cloned, so the aircraft's own
        /// adjustment is unchanged until Apply hands the copy to the profile. Without one, a new
        /// adjustment is filled with the title and the model's folder.
        /// </summary>
        public AdjustEngineEffect(AiAircraft aic)
        {
            InitializeComponent();

            engineType = aic.engineType;
            numberOfEngines = aic.numberOfEngines;

            toEdit = new EngineEffectAdjustment();
            if (aic.effectsAdjust != null)
                toEdit = aic.effectsAdjust.Clone();
            else
            {
                toEdit.title = aic.title;
                AiModel origModel = profile.GetModelFromDatabase(aic.title);
                toEdit.aircraftFolder = origModel.folderName;
            }

            // The session is still null at this point, so the ValueChanged events raised here skip
            // the effect rebuild.
            nudUD.Value = Convert.ToDecimal(toEdit.shiftY);
            nudFB.Value = Convert.ToDecimal(toEdit.shiftZ);
            nudLR.Value = Convert.ToDecimal(toEdit.shiftX);

            toMerge = aic;

            Load += AddRotorDlg_Load;
            FormClosing += AddRotorDlg_FormClosing;
        }

        private void AddRotorDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (simconnect != null)
            {
                try
                {
                    RemoveEngineEffects();
                    
                    simconnect.Dispose();
                }
                catch { }

                simconnect = null;
            }
        }

        /// <summary>
        /// The connection is opened in Load because it needs the window Handle. Handlers and
        /// definitions must be registered before AttachEngineEffects sends its requests. If the
        /// connection fails, the error is swallowed and the dialog stays usable without a preview.
        /// </summary>
        private void AddRotorDlg_Load(object sender, EventArgs e)
        {
            try
            {
                simconnect = new SimConnect("LLTXAddEngineEffect", Handle, WM_USER_SIMCONNECT, null, 0);
                if (simconnect != null)
                {
                    initDataRequest();
                    AttachEngineEffects();
                }
            } catch { }
        }

        /// <summary>
        /// ReceiveMessage dispatches the pending SimConnect replies to the On... handlers on the UI
        /// thread. An exception in any of them closes the dialog.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            try
            {
                if (m.Msg == WM_USER_SIMCONNECT)
                {
                    if (simconnect != null)
                        simconnect.ReceiveMessage();
                }
                else
                    base.DefWndProc(ref m);
            }
            catch { Close(); }
        }

        void initDataRequest()
        {
            try
            {
                simconnect.OnRecvOpen += new SimConnect.RecvOpenEventHandler(simconnect_OnRecvOpen);
                simconnect.OnRecvQuit += new SimConnect.RecvQuitEventHandler(simconnect_OnRecvQuit);

                simconnect.OnRecvAssignedObjectId += Simconnect_OnRecvAssignedObjectId;

                // engine position: get once
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_POS_1, "STRUCT ENGINE POSITION:1",
                    "feet", SIMCONNECT_DATATYPE.XYZ, 0, SimConnect.SIMCONNECT_UNUSED);
                // Registering the struct lets a reply's dwData[0] be cast to enginePositionStruct,
                // one XYZ value per definition.
                simconnect.RegisterDataDefineStruct<enginePositionStruct>(DEFINITIONS.ENG_POS_1);

                simconnect.AddToDataDefinition(DEFINITIONS.ENG_POS_2, "STRUCT ENGINE POSITION:2",
                    "feet", SIMCONNECT_DATATYPE.XYZ, 0, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<enginePositionStruct>(DEFINITIONS.ENG_POS_2);

                simconnect.AddToDataDefinition(DEFINITIONS.ENG_POS_3, "STRUCT ENGINE POSITION:3",
                    "feet", SIMCONNECT_DATATYPE.XYZ, 0, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<enginePositionStruct>(DEFINITIONS.ENG_POS_3);

                simconnect.AddToDataDefinition(DEFINITIONS.ENG_POS_4, "STRUCT ENGINE POSITION:4",
                    "feet", SIMCONNECT_DATATYPE.XYZ, 0, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<enginePositionStruct>(DEFINITIONS.ENG_POS_4);

                simconnect.OnRecvSimobjectData += new SimConnect.RecvSimobjectDataEventHandler(simconnect_OnRecvSimobjectData);
            } catch { }
        }

        private void Simconnect_OnRecvAssignedObjectId(SimConnect sender, SIMCONNECT_RECV_ASSIGNED_OBJECT_ID data)
        {
            DATA_REQUESTS rq = (DATA_REQUESTS)data.dwRequestID;
            switch (rq)
            {
                case DATA_REQUESTS.CREATE_ENGINE_EFFECT:
                    engineEffects.Add(data.dwObjectID);
                    break;
            }
        }

        void simconnect_OnRecvSimobjectData(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data)
        {
            DATA_REQUESTS rq = (DATA_REQUESTS)data.dwRequestID;
            switch (rq)
            {
                case DATA_REQUESTS.GET_ENGINE_POS:
                    // Every engine request shares GET_ENGINE_POS, so each reply is handled alike
                    // and gives one effect.
                    enginePositionStruct fnp = (enginePositionStruct)data.dwData[0];

                    SIMCONNECT_DATA_LATLONALT sdl = new SIMCONNECT_DATA_LATLONALT();
                    SIMCONNECT_DATA_XYZ sxyz = new SIMCONNECT_DATA_XYZ();

                    // The position is converted from feet with FeetInMeters, and z is then lowered
                    // by one more unit.
                    sxyz.x = fnp.enginePos.x * Definitions.FeetInMeters;
                    sxyz.y = fnp.enginePos.y * Definitions.FeetInMeters;
                    sxyz.z = fnp.enginePos.z * Definitions.FeetInMeters - 1;                    

                    sxyz.y += toEdit.shiftY;
                    sxyz.z += toEdit.shiftZ;
                    // The lateral shift pushes the effect away from the centerline. For example,
                    // with shiftX 0.5, x of -3 becomes -3.5 and x of 3 becomes 3.5; an engine
                    // exactly at x 0 gets no lateral shift.
                    if (sxyz.x < 0)
                        sxyz.x -= toEdit.shiftX;
                    else if (sxyz.x > 0)
                        sxyz.x += toEdit.shiftX;

                    // sdl stays zeroed because the effect is attached to the replying object with
                    // sxyz as its offset. The CREATE_ENGINE_EFFECT request ID routes the new
                    // effect's ID to Simconnect_OnRecvAssignedObjectId.
                    simconnect.CreateEffect("fx_LLTX_Heatshimmer", sdl, sxyz, true,
                        data.dwObjectID, DATA_REQUESTS.CREATE_ENGINE_EFFECT, -1);

                    break;
                default:
                    break;
            }
        }

        void simconnect_OnRecvOpen(SimConnect sender, SIMCONNECT_RECV data)
        {
        }

        // The case where the user closes P3D
        void simconnect_OnRecvQuit(SimConnect sender, SIMCONNECT_RECV data)
        {
            this.Close();
        }

        private void bApply_Click(object sender, EventArgs e)
        {
            toEdit.shiftY = Convert.ToDouble(nudUD.Value);
            toEdit.shiftZ = Convert.ToDouble(nudFB.Value);
            toEdit.shiftX = Convert.ToDouble(nudLR.Value);
            // Only Apply reaches the profile; Cancel or closing the window drops toEdit.
            profile.AddEngEffectAdjust(toEdit);
            Close();          
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// All three controls share this handler. The full offset is re-read, and the effects are
        /// rebuilt from fresh position replies rather than moved.
        /// </summary>
        private void nud_ValueChanged(object sender, EventArgs e)
        {
            if (simconnect != null)
            {
                toEdit.shiftY = Convert.ToDouble(nudUD.Value);
                toEdit.shiftZ = Convert.ToDouble(nudFB.Value);
                toEdit.shiftX = Convert.ToDouble(nudLR.Value);

                RemoveEngineEffects();
                AttachEngineEffects();
            }
        }

        void AttachEngineEffects()
        {
            // here only jet engine effects

            if (engineType == 1) {
                DEFINITIONS def = DEFINITIONS.ENG_POS_1;
                // def++ steps through the ENG_POS definitions in order, one per engine, each as a
                // one-off request on the aircraft.
                for (int i = 0; i < numberOfEngines; i++)
                    simconnect.RequestDataOnSimObject(DATA_REQUESTS.GET_ENGINE_POS, def++,
                        toMerge.objectId, SIMCONNECT_PERIOD.ONCE, 0,
                    0, 0, 0);
            }
        }

        void RemoveEngineEffects()
        {
            // using dummy 99999 to preserve well-being of 'User Defined' effects, in user appended fs9_actions_multirotor.xml
            foreach (uint i in engineEffects)
                if (i != 99999)
                    simconnect.RemoveEffect(i);

            // Clearing the list stops a later call, such as the one made on closing, from removing
            // the same IDs again.
            engineEffects.Clear();
        }
    }
}
