// Plain stand-in for the simulator's managed SimConnect API (LockheedMartin.Prepar3D.SimConnect).
// The simulator is a host program that cannot run here; this class, written from the program's
// calls, is one session with the shared SimWorld. Every call is recorded; replies are queued and
// raised as events by ReceiveMessage. When a window handle is given, each queued reply posts the
// user message to that window (its DefWndProc runs on the UI thread and calls ReceiveMessage).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace LockheedMartin.Prepar3D.SimConnect
{
    public class SimConnect : IDisposable
    {
        public const uint SIMCONNECT_OBJECT_ID_USER = 0;
        public const uint SIMCONNECT_UNUSED = 0xFFFFFFFF;
        const int E_FAIL = unchecked((int)0x80004005);
        const uint EXCEPTION_UNRECOGNIZED_ID = 3, EXCEPTION_CREATE_OBJECT_FAILED = 22;

        public delegate void RecvOpenEventHandler(SimConnect sender, SIMCONNECT_RECV_OPEN data);
        public delegate void RecvQuitEventHandler(SimConnect sender, SIMCONNECT_RECV data);
        public delegate void RecvExceptionEventHandler(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data);
        public delegate void RecvSystemStateEventHandler(SimConnect sender, SIMCONNECT_RECV_SYSTEM_STATE data);
        public delegate void RecvClientDataEventHandler(SimConnect sender, SIMCONNECT_RECV_CLIENT_DATA data);
        public delegate void RecvSimobjectDataEventHandler(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA data);
        public delegate void RecvSimobjectDataBytypeEventHandler(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data);
        public delegate void RecvEventEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT data);
        public delegate void RecvEventObjectAddremoveEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE data);
        public delegate void RecvEventFilenameEventHandler(SimConnect sender, SIMCONNECT_RECV_EVENT_FILENAME data);
        public delegate void RecvTrafficSettingsEventHandler(SimConnect sender, SIMCONNECT_RECV_TRAFFIC_SETTINGS data);
        public delegate void RecvGroundInfoEventHandler(SimConnect sender, SIMCONNECT_RECV_GROUND_INFO data);
        public delegate void RecvAssignedObjectIdEventHandler(SimConnect sender, SIMCONNECT_RECV_ASSIGNED_OBJECT_ID data);
        public delegate void RecvAirportListEventHandler(SimConnect sender, SIMCONNECT_RECV_AIRPORT_LIST data);

        public event RecvOpenEventHandler OnRecvOpen;
        public event RecvQuitEventHandler OnRecvQuit;
        public event RecvExceptionEventHandler OnRecvException;
        public event RecvSystemStateEventHandler OnRecvSystemState;
        public event RecvClientDataEventHandler OnRecvClientData;
        public event RecvSimobjectDataEventHandler OnRecvSimobjectData;
        public event RecvSimobjectDataBytypeEventHandler OnRecvSimobjectDataBytype;
        public event RecvEventEventHandler OnRecvEvent;
        public event RecvEventObjectAddremoveEventHandler OnRecvEventObjectAddremove;
        public event RecvEventFilenameEventHandler OnRecvEventFilename;
        public event RecvTrafficSettingsEventHandler OnRecvTrafficSettings;
        public event RecvGroundInfoEventHandler OnRecvGroundInfo;
        public event RecvAssignedObjectIdEventHandler OnRecvAssignedObjectId;
        public event RecvAirportListEventHandler OnRecvAirportList;

        sealed class DataRequest { public uint Request, Define, Object; public int IntervalMs; public DateTime Next; }
        sealed class ClientRequest { public uint Request, Area, Define; public bool Changed; public int IntervalMs; public DateTime Next; public long Sent = -1; }

        static readonly MethodInfo defWndProc = typeof(Control).GetMethod("DefWndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        readonly IntPtr hWnd;
        readonly uint userEvent;
        readonly WaitHandle waitHandle;
        Control target;
        int posted;
        volatile bool closed, lost;
        readonly ConcurrentQueue<Action> inbox = new ConcurrentQueue<Action>();

        readonly Dictionary<uint, List<Datum>> definitions = new Dictionary<uint, List<Datum>>();
        readonly Dictionary<uint, Type> structs = new Dictionary<uint, Type>();
        readonly Dictionary<uint, Type> clientStructs = new Dictionary<uint, Type>();
        readonly Dictionary<uint, string> clientAreaNames = new Dictionary<uint, string>();
        readonly Dictionary<uint, uint[]> clientDefinitions = new Dictionary<uint, uint[]>();   // offset, size
        readonly Dictionary<uint, string> eventMap = new Dictionary<uint, string>();
        readonly Dictionary<uint, uint> eventGroups = new Dictionary<uint, uint>();
        readonly List<KeyValuePair<string, uint>> systemEvents = new List<KeyValuePair<string, uint>>();
        readonly List<Tuple<string, uint, uint>> menuItems = new List<Tuple<string, uint, uint>>();   // text, event id, data
        uint? textMenuEvent;
        readonly List<DataRequest> dataRequests = new List<DataRequest>();
        readonly List<ClientRequest> clientRequests = new List<ClientRequest>();

        public SimConnect(string szName, IntPtr hWnd, uint UserEventWin32, WaitHandle hEventHandle, uint ConfigIndex)
        {
            this.hWnd = hWnd;
            userEvent = UserEventWin32;
            waitHandle = hEventHandle;
            lock (SimWorld.Sync)
            {
                SimWorld.Record("SimConnect", new object[] { szName, hWnd, UserEventWin32, hEventHandle, ConfigIndex });
                if (!SimWorld.Running) throw new COMException("SimConnect stand-in: the simulator is not running", E_FAIL);
                if (hWnd != IntPtr.Zero) try { target = Control.FromHandle(hWnd); } catch { }
                SimWorld.Attach(this);
            }
            // In this stub the open reply always carries the same application name and version 4.5
            // build 12, whereas the simulator reports its own name and version numbers.
            var open = new SIMCONNECT_RECV_OPEN
            {
                szApplicationName = "Lockheed Martin® Prepar3D® v4",
                dwApplicationVersionMajor = 4, dwApplicationVersionMinor = 5, dwApplicationBuildMajor = 12
            };
            Post(() => OnRecvOpen?.Invoke(this, open));
        }

        #region delivery
        /// <summary>Raises every queued reply on the calling thread.</summary>
        public void ReceiveMessage()
        {
            if (closed) throw new COMException("SimConnect stand-in: connection closed", E_FAIL);
            Action a;
            for (int guard = 0; guard < 10000 && inbox.TryDequeue(out a); guard++) a();
        }

        void Post(Action raise)
        {
            inbox.Enqueue(raise);
            var ev = waitHandle as EventWaitHandle;
            if (ev != null) try { ev.Set(); } catch { }
            if (hWnd == IntPtr.Zero || closed || Interlocked.Exchange(ref posted, 1) == 1) return;
            try
            {
                Control c = target ?? (target = Control.FromHandle(hWnd));
                if (c == null || c.IsDisposed || !c.IsHandleCreated) { posted = 0; return; }
                c.BeginInvoke(new MethodInvoker(() => Deliver(c)));
            }
            catch { posted = 0; }
        }

        // On the UI thread: hand the window the user message, as the simulator's PostMessage would.
        void Deliver(Control c)
        {
            Interlocked.Exchange(ref posted, 0);
            if (closed || c.IsDisposed || inbox.IsEmpty) return;
            object[] args = { Message.Create(hWnd, (int)userEvent, IntPtr.Zero, IntPtr.Zero) };
            // In this stub the message goes straight to the window's DefWndProc through
            // reflection, not through the message queue and WndProc as a posted Win32 message
            // does. A form that looks for the message in an overridden WndProc therefore never
            // sees it here.
            try { defWndProc.Invoke(c, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        uint Send(string name, params object[] args)
        {
            if (closed || lost) throw new COMException("SimConnect stand-in: not connected", E_FAIL);
            return SimWorld.Record(name, args);
        }

        static uint Id(Enum e) { return e == null ? SIMCONNECT_UNUSED : unchecked((uint)Convert.ToInt64(e)); }

        void Exception(uint code, uint sendId)
        {
            var ex = new SIMCONNECT_RECV_EXCEPTION { dwException = code, dwSendID = sendId };
            Post(() => OnRecvException?.Invoke(this, ex));
        }

        void Assigned(uint request, uint objectId)
        {
            var m = new SIMCONNECT_RECV_ASSIGNED_OBJECT_ID { dwRequestID = request, dwObjectID = objectId };
            Post(() => OnRecvAssignedObjectId?.Invoke(this, m));
        }

        public void Dispose()
        {
            lock (SimWorld.Sync)
            {
                if (closed) return;
                SimWorld.Record("Dispose", new object[0]);
                closed = true;
                SimWorld.Detach(this);
            }
        }
        #endregion

        #region called by SimWorld (under its lock)
        internal void Close() { closed = true; }

        internal void Quit()
        {
            lost = true;
            var m = new SIMCONNECT_RECV();
            Post(() => OnRecvQuit?.Invoke(this, m));
        }

        internal void SystemEvent(string name, uint data, string fileName)
        {
            foreach (var s in systemEvents.Where(s => string.Equals(s.Key, name, StringComparison.OrdinalIgnoreCase)))
            {
                uint id = s.Value;
                if (fileName != null)
                {
                    var f = new SIMCONNECT_RECV_EVENT_FILENAME { uEventID = id, dwData = data, szFileName = fileName };
                    Post(() => OnRecvEventFilename?.Invoke(this, f));
                }
                else if (name.Equals("ObjectAdded", StringComparison.OrdinalIgnoreCase) || name.Equals("ObjectRemoved", StringComparison.OrdinalIgnoreCase))
                {
                    var a = new SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE { uEventID = id, dwData = data };
                    Post(() => OnRecvEventObjectAddremove?.Invoke(this, a));
                }
                else RaiseEvent(id, data);
            }
        }

        internal void SimEvent(string simEventName, uint data)
        {
            foreach (var m in eventMap.Where(m => eventGroups.ContainsKey(m.Key) && string.Equals(m.Value, simEventName, StringComparison.OrdinalIgnoreCase)).ToList())
                RaiseEvent(m.Key, data);
        }

        void RaiseEvent(uint id, uint data)
        {
            var e = new SIMCONNECT_RECV_EVENT { uEventID = id, dwData = data };
            Post(() => OnRecvEvent?.Invoke(this, e));
        }

        internal bool SelectMenu(string text)
        {
            var item = menuItems.FirstOrDefault(i => string.Equals(i.Item1, text, StringComparison.OrdinalIgnoreCase));
            if (item == null) return false;
            RaiseEvent(item.Item2, item.Item3);
            return true;
        }

        internal bool SelectTextMenu(SIMCONNECT_TEXT_RESULT result)
        {
            if (textMenuEvent == null) return false;
            RaiseEvent(textMenuEvent.Value, (uint)result);
            textMenuEvent = null;
            return true;
        }

        internal void AirportList(object[] airports)
        {
            var m = new SIMCONNECT_RECV_AIRPORT_LIST { dwArraySize = (uint)airports.Length, rgData = airports };
            Post(() => OnRecvAirportList?.Invoke(this, m));
        }

        internal void ForgetObject(uint id) { dataRequests.RemoveAll(r => r.Object == id); }

        internal void Tick(DateTime now)
        {
            if (closed || lost || inbox.Count > 2000) return;
            foreach (DataRequest r in dataRequests.Where(r => now >= r.Next).ToList())
            {
                r.Next = now.AddMilliseconds(r.IntervalMs);
                SendData(r);
            }
            foreach (ClientRequest r in clientRequests.Where(r => now >= r.Next).ToList())
            {
                r.Next = now.AddMilliseconds(r.IntervalMs);
                SendClientData(r);
            }
        }

        List<Datum> Datums(uint define)
        {
            List<Datum> d;
            if (!definitions.TryGetValue(define, out d)) definitions[define] = d = new List<Datum>();
            return d;
        }

        object DataFor(uint define, SimObject o)
        {
            Type t;
            return structs.TryGetValue(define, out t) ? SimWorld.Fill(t, Datums(define), o) : (object)0u;
        }

        void SendData(DataRequest r)
        {
            SimObject o = SimWorld.Find(r.Object);
            if (o == null) return;
            var m = new SIMCONNECT_RECV_SIMOBJECT_DATA { dwRequestID = r.Request, dwObjectID = r.Object, dwData = new[] { DataFor(r.Define, o) } };
            Post(() => OnRecvSimobjectData?.Invoke(this, m));
        }

        void SendClientData(ClientRequest r)
        {
            string name;
            ClientArea area = clientAreaNames.TryGetValue(r.Area, out name) ? SimWorld.Area(name, false) : null;
            if (area == null || area.Data == null || (r.Changed && area.Version == r.Sent)) return;
            r.Sent = area.Version;
            uint[] def;
            if (!clientDefinitions.TryGetValue(r.Define, out def)) def = new uint[] { 0, (uint)area.Data.Length };
            var bytes = new byte[def[1]];
            if (def[0] < area.Data.Length) Buffer.BlockCopy(area.Data, (int)def[0], bytes, 0, (int)Math.Min(def[1], area.Data.Length - def[0]));
            Type t;
            object value = clientStructs.TryGetValue(r.Define, out t) ? SimWorld.FromBytes(bytes, t) : bytes;
            var m = new SIMCONNECT_RECV_CLIENT_DATA { dwRequestID = r.Request, dwObjectID = r.Area, dwData = new[] { value } };
            Post(() => OnRecvClientData?.Invoke(this, m));
        }
        #endregion

        #region data definitions and requests
        // Runs one call under the world lock: records it (throws COMException when not connected), then body(send id).
        void Do(string name, Action<uint> body, params object[] args) { lock (SimWorld.Sync) body(Send(name, args)); }

        public void AddToDataDefinition(Enum DefineID, string DatumName, string UnitsName, SIMCONNECT_DATATYPE DatumType, float fEpsilon, uint DatumID) =>
            Do("AddToDataDefinition", sid => Datums(Id(DefineID)).Add(new Datum { Name = DatumName ?? "", Units = UnitsName, Type = DatumType }),
                DefineID, DatumName, UnitsName, DatumType, fEpsilon, DatumID);

        public void RegisterDataDefineStruct<T>(Enum dwID) =>
            Do("RegisterDataDefineStruct<" + typeof(T).Name + ">", sid => structs[Id(dwID)] = typeof(T), dwID);

        public void RegisterStruct<RECV, T>(Enum dwID) where RECV : SIMCONNECT_RECV =>
            Do("RegisterStruct<" + typeof(RECV).Name + ", " + typeof(T).Name + ">",
                sid => (typeof(RECV) == typeof(SIMCONNECT_RECV_CLIENT_DATA) ? clientStructs : structs)[Id(dwID)] = typeof(T), dwID);

        public void RequestDataOnSimObject(Enum RequestID, Enum DefineID, uint ObjectID, SIMCONNECT_PERIOD Period, SIMCONNECT_DATA_REQUEST_FLAG Flags, uint origin, uint interval, uint limit) =>
            Do("RequestDataOnSimObject", sid =>
            {
                uint req = Id(RequestID);
                dataRequests.RemoveAll(r => r.Request == req && r.Object == ObjectID);
                if (Period == SIMCONNECT_PERIOD.NEVER) return;
                if (SimWorld.Find(ObjectID) == null) { Exception(EXCEPTION_UNRECOGNIZED_ID, sid); return; }
                var request = new DataRequest { Request = req, Define = Id(DefineID), Object = ObjectID };
                SendData(request);
                if (Period == SIMCONNECT_PERIOD.ONCE) return;
                // Only SECOND gets a 1000 ms interval here, and VISUAL_FRAME and SIM_FRAME are
                // both sent every 200 ms rather than each frame. The CHANGED and TAGGED flags and
                // origin, interval and limit are not used, so unchanged data is sent again and
                // repeats never stop on their own, unlike in the simulator.
                request.IntervalMs = Period == SIMCONNECT_PERIOD.SECOND ? 1000 : 200;
                request.Next = DateTime.UtcNow.AddMilliseconds(request.IntervalMs);
                dataRequests.Add(request);
            }, RequestID, DefineID, ObjectID, Period, Flags, origin, interval, limit);

        public void RequestDataOnSimObjectType(Enum RequestID, Enum DefineID, uint dwRadiusMeters, SIMCONNECT_SIMOBJECT_TYPE type) =>
            Do("RequestDataOnSimObjectType", sid =>
            {
                foreach (SimObject o in SimWorld.InRange(dwRadiusMeters, (uint)type))
                {
                    var m = new SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE { dwRequestID = Id(RequestID), dwObjectID = o.Id, dwData = new[] { DataFor(Id(DefineID), o) } };
                    Post(() => OnRecvSimobjectDataBytype?.Invoke(this, m));
                }
            }, RequestID, DefineID, dwRadiusMeters, type);

        public void SetDataOnSimObject(Enum DefineID, uint ObjectID, SIMCONNECT_DATA_SET_FLAG Flags, object pDataSet) =>
            Do("SetDataOnSimObject", sid =>
            {
                SimObject o = SimWorld.Find(ObjectID);
                if (o == null) Exception(EXCEPTION_UNRECOGNIZED_ID, sid);
                else SimWorld.Store(o, Datums(Id(DefineID)), pDataSet);
            }, DefineID, ObjectID, Flags, pDataSet);
        #endregion

        #region events
        public void MapClientEventToSimEvent(Enum EventID, string EventName) =>
            Do("MapClientEventToSimEvent", sid => eventMap[Id(EventID)] = EventName ?? "", EventID, EventName);

        public void AddClientEventToNotificationGroup(Enum GroupID, Enum EventID, bool bMaskable) =>
            Do("AddClientEventToNotificationGroup", sid => eventGroups[Id(EventID)] = Id(GroupID), GroupID, EventID, bMaskable);

        /// <summary>
        /// The object id, group and flags are not used in this stub, and the event is applied by
        /// name alone. The simulator sends it to the given object and honors the group and flags.
        /// </summary>
        public void TransmitClientEvent(uint ObjectID, Enum EventID, uint dwData, Enum GroupID, SIMCONNECT_EVENT_FLAG Flags) =>
            Do("TransmitClientEvent", sid => Transmit(sid, Id(EventID), dwData), ObjectID, EventID, dwData, GroupID, Flags);

        public void TransmitClientEvent(uint ObjectID, uint EventID, uint dwData, uint GroupID, SIMCONNECT_EVENT_FLAG Flags) =>
            Do("TransmitClientEvent", sid => Transmit(sid, EventID, dwData), ObjectID, EventID, dwData, GroupID, Flags);

        void Transmit(uint sendId, uint eventId, uint data)
        {
            string simEvent;
            if (!eventMap.TryGetValue(eventId, out simEvent)) Exception(EXCEPTION_UNRECOGNIZED_ID, sendId);
            else SimWorld.ApplyEvent(simEvent, data);
        }

        public void SubscribeToSystemEvent(Enum EventID, string SystemEventName) =>
            Do("SubscribeToSystemEvent", sid => systemEvents.Add(new KeyValuePair<string, uint>(SystemEventName ?? "", Id(EventID))), EventID, SystemEventName);

        public void RequestSystemState(Enum RequestID, string szState) =>
            Do("RequestSystemState", sid =>
            {
                bool aircraft = string.Equals(szState, "AircraftLoaded", StringComparison.OrdinalIgnoreCase);
                // The request id is not copied into this reply, and every state other than
                // AircraftLoaded gets an empty string. The simulator echoes the request id and
                // also answers states such as FlightLoaded, FlightPlan, DialogMode and Sim.
                var m = new SIMCONNECT_RECV_SYSTEM_STATE { szString = aircraft ? SimWorld.AircraftFile ?? "" : "" };
                Post(() => OnRecvSystemState?.Invoke(this, m));
            }, RequestID, szState);
        #endregion

        #region client data
        public void MapClientDataNameToID(string szClientDataName, Enum ClientDataID) =>
            Do("MapClientDataNameToID", sid =>
            {
                clientAreaNames[Id(ClientDataID)] = szClientDataName ?? "";
                SimWorld.Area(szClientDataName ?? "", true);
            }, szClientDataName, ClientDataID);

        public void CreateClientData(Enum ClientDataID, uint dwSize, SIMCONNECT_CREATE_CLIENT_DATA_FLAG Flags) =>
            Do("CreateClientData", sid =>
            {
                string name;
                if (!clientAreaNames.TryGetValue(Id(ClientDataID), out name)) { Exception(EXCEPTION_UNRECOGNIZED_ID, sid); return; }
                ClientArea a = SimWorld.Area(name, true);
                if (a.Data == null) a.Data = new byte[dwSize];
                else if (a.Data.Length < dwSize) Array.Resize(ref a.Data, (int)dwSize);
            }, ClientDataID, dwSize, Flags);

        public void AddToClientDataDefinition(Enum DefineID, uint dwOffset, uint dwSizeOrType, float fEpsilon, uint DatumID) =>
            Do("AddToClientDataDefinition", sid =>
            {
                // Negative sizes are the SIMCONNECT_CLIENTDATATYPE values INT8 (-1) ... FLOAT64 (-6).
                uint size = dwSizeOrType >= 0xFFFFFFFA ? new uint[] { 8, 4, 8, 4, 2, 1 }[dwSizeOrType - 0xFFFFFFFA] : dwSizeOrType;
                uint[] d;
                if (clientDefinitions.TryGetValue(Id(DefineID), out d)) d[1] = Math.Max(d[1], dwOffset + size - d[0]);
                else clientDefinitions[Id(DefineID)] = new[] { dwOffset, size };
            }, DefineID, dwOffset, dwSizeOrType, fEpsilon, DatumID);

        public void SetClientData(Enum ClientDataID, Enum DefineID, SIMCONNECT_CLIENT_DATA_SET_FLAG Flags, uint dwReserved, object pDataSet) =>
            Do("SetClientData", sid =>
            {
                string name;
                if (!clientAreaNames.TryGetValue(Id(ClientDataID), out name) || pDataSet == null) { Exception(EXCEPTION_UNRECOGNIZED_ID, sid); return; }
                uint[] d;
                byte[] bytes = SimWorld.ToBytes(pDataSet);
                if (clientDefinitions.TryGetValue(Id(DefineID), out d) && bytes.Length > d[1]) Array.Resize(ref bytes, (int)d[1]);
                ClientArea a = SimWorld.Area(name, false);
                if (a != null && a.Data != null && d != null && d[0] + bytes.Length <= a.Data.Length
                    && a.Data.Skip((int)d[0]).Take(bytes.Length).SequenceEqual(bytes)) return;   // unchanged
                SimWorld.WriteArea(name, d == null ? 0 : d[0], bytes);
            }, ClientDataID, DefineID, Flags, dwReserved, pDataSet);

        public void RequestClientData(Enum ClientDataID, Enum RequestID, Enum DefineID, SIMCONNECT_CLIENT_DATA_PERIOD Period, SIMCONNECT_CLIENT_DATA_REQUEST_FLAG Flags, uint origin, uint interval, uint limit) =>
            Do("RequestClientData", sid =>
            {
                uint req = Id(RequestID), period = (uint)Period;   // 0 NEVER, 1 ONCE, 2 VISUAL_FRAME, 3 ON_SET, 4 SECOND
                clientRequests.RemoveAll(r => r.Request == req);
                if (period == 0) return;
                var request = new ClientRequest
                {
                    Request = req, Area = Id(ClientDataID), Define = Id(DefineID),
                    Changed = (Flags & SIMCONNECT_CLIENT_DATA_REQUEST_FLAG.CHANGED) != 0 || period == 3,
                    IntervalMs = period == 4 ? 1000 : 200
                };
                SendClientData(request);
                if (period == 1) return;
                request.Next = DateTime.UtcNow.AddMilliseconds(request.IntervalMs);
                clientRequests.Add(request);
            }, ClientDataID, RequestID, DefineID, Period, Flags, origin, interval, limit);
        #endregion

        #region AI objects
        SimObject Create(uint sendId, Enum RequestID, string title, string tail, double[] lla, double heading, double pitch, double bank,
            bool onGround, double speed, uint? parent, params string[] vars)
        {
            if (!SimWorld.IsKnownTitle(title)) { Exception(EXCEPTION_CREATE_OBJECT_FAILED, sendId); return null; }
            SimObject o = SimWorld.AddObject(this, title, null, lla[0], lla[1], lla[2], heading, pitch, bank, onGround, speed);
            if (!string.IsNullOrEmpty(tail)) o.Vars["ATC ID"] = tail;
            for (int i = 0; i + 1 < vars.Length; i += 2) o.Vars[vars[i]] = vars[i + 1];
            if (parent != null) { o.AttachedTo = parent; o.RemoveWithParent = true; }
            Assigned(Id(RequestID), o.Id);
            SimWorld.BroadcastAdded(o);
            return o;
        }

        static double[] Position(SimObject o) { return new[] { o.Number("PLANE LATITUDE"), o.Number("PLANE LONGITUDE"), o.Number("PLANE ALTITUDE") }; }

        SimObject Create(uint sendId, string title, string tail, SIMCONNECT_DATA_INITPOSITION p, Enum RequestID) =>
            Create(sendId, RequestID, title, tail, new[] { p.Latitude, p.Longitude, p.Altitude }, p.Heading, p.Pitch, p.Bank, p.OnGround != 0, p.Airspeed, null);

        /// <summary>
        /// When SimWorld knows no such airport, this stub places the aircraft at the user's
        /// position, whereas the creation fails in the simulator.
        /// </summary>
        public void AICreateParkedATCAircraft(string szContainerTitle, string szTailNumber, string szAirportID, Enum RequestID) =>
            Do("AICreateParkedATCAircraft", sid => Create(sid, RequestID, szContainerTitle, szTailNumber,
                SimWorld.Airport(szAirportID) ?? Position(SimWorld.User), 0, 0, 0, true, 0, null,
                "AI TRAFFIC FROMAIRPORT", szAirportID ?? "", "AI TRAFFIC STATE", "sleep"),
                szContainerTitle, szTailNumber, szAirportID, RequestID);

        public void AICreateEnrouteATCAircraft(string szContainerTitle, string szTailNumber, int iFlightNumber, string szFlightPlanPath, double dFlightPlanPosition, bool bTouchAndGo, Enum RequestID) =>
            Do("AICreateEnrouteATCAircraft", sid =>
            {
                double[] pos;
                string from, to;
                // An unreadable plan places the aircraft at the user's position in this stub
                // rather than failing as in the simulator, and bTouchAndGo is not used.
                if (!SimWorld.ReadPlan(szFlightPlanPath ?? "", dFlightPlanPosition, out pos, out from, out to)) pos = Position(SimWorld.User);
                SimObject o = Create(sid, RequestID, szContainerTitle, szTailNumber, pos, 0, 0, 0, dFlightPlanPosition < 1, 0, null, "ATC FLIGHT NUMBER", iFlightNumber.ToString(),
                    "AI TRAFFIC FROMAIRPORT", from, "AI TRAFFIC TOAIRPORT", to, "AI TRAFFIC STATE", "init");
                // an ATC aircraft created enroute flies its plan on from its plan position (one at its departure stays there)
                if (o != null && dFlightPlanPosition >= 1) o.Set("AI WAYPOINT LIST", SimWorld.PlanWaypoints(szFlightPlanPath ?? "", dFlightPlanPosition, PlanSpeed));
            }, szContainerTitle, szTailNumber, iFlightNumber, szFlightPlanPath, dFlightPlanPosition, bTouchAndGo, RequestID);

        public void AICreateNonATCAircraft(string szContainerTitle, string szTailNumber, SIMCONNECT_DATA_INITPOSITION InitPos, Enum RequestID) =>
            Do("AICreateNonATCAircraft", sid => Create(sid, szContainerTitle, szTailNumber, InitPos, RequestID), szContainerTitle, szTailNumber, InitPos, RequestID);

        public void AICreateSimulatedObject(string szContainerTitle, SIMCONNECT_DATA_INITPOSITION InitPos, Enum RequestID) =>
            Do("AICreateSimulatedObject", sid => Create(sid, szContainerTitle, null, InitPos, RequestID), szContainerTitle, InitPos, RequestID);

        /// <summary>
        /// isDisabled and OwnerID are ignored here, so the object is made exactly as by
        /// AICreateSimulatedObject, whereas the simulator applies them.
        /// </summary>
        public void AICreateSimulatedObjectEx(string szContainerTitle, SIMCONNECT_DATA_INITPOSITION InitPos, Enum RequestID, bool isDisabled, int OwnerID) =>
            Do("AICreateSimulatedObjectEx", sid => Create(sid, szContainerTitle, null, InitPos, RequestID), szContainerTitle, InitPos, RequestID, isDisabled, OwnerID);

        public void AIRemoveObject(uint ObjectID, Enum RequestID) =>
            Do("AIRemoveObject", sid => { if (!SimWorld.RemoveObject(ObjectID)) Exception(EXCEPTION_UNRECOGNIZED_ID, sid); }, ObjectID, RequestID);

        public void AISetAircraftFlightPlan(uint ObjectID, string szFlightPlanPath, Enum RequestID) =>
            Do("AISetAircraftFlightPlan", sid =>
            {
                SimObject o = SimWorld.Find(ObjectID);
                double[] pos;
                string from, to;
                if (o == null) Exception(EXCEPTION_UNRECOGNIZED_ID, sid);
                else if (SimWorld.ReadPlan(szFlightPlanPath ?? "", 0, out pos, out from, out to))
                {
                    o.Set("AI TRAFFIC FROMAIRPORT", from); o.Set("AI TRAFFIC TOAIRPORT", to);
                    // the aircraft takes up the new plan at its waypoint nearest to it, at the speed it flies
                    SIMCONNECT_DATA_WAYPOINT[] wps = SimWorld.PlanWaypoints(szFlightPlanPath, 0, o.Number("AIRSPEED INDICATED") > 0 ? o.Number("AIRSPEED INDICATED") : PlanSpeed);
                    int next = Enumerable.Range(0, wps.Length).OrderBy(i => SimWorld.Distance(o.Number("PLANE LATITUDE"), o.Number("PLANE LONGITUDE"), wps[i].Latitude, wps[i].Longitude)).FirstOrDefault();
                    o.Set("AI WAYPOINT LIST", wps.Skip(next).ToArray());
                }
            }, ObjectID, szFlightPlanPath, RequestID);

        /// <summary>Knots at which an ATC aircraft of the stand-in flies its flight plan where it has no speed of its own.</summary>
        const double PlanSpeed = 250;

        /// <summary>
        /// The offsets are not used here. The new object takes the parent's position and heading
        /// with zero pitch and bank, whereas the simulator places it at the given offsets.
        /// </summary>
        public void AttachObjectToSimObject(uint dwObjectID, SIMCONNECT_DATA_XYZ vecOffsetRel, SIMCONNECT_DATA_PBH rotOffsetRel, string szContainerTitle, SIMCONNECT_DATA_XYZ vecOffsetRel2, SIMCONNECT_DATA_PBH rotOffsetRel2, Enum RequestID) =>
            Do("AttachObjectToSimObject", sid =>
            {
                SimObject p = SimWorld.Find(dwObjectID);
                if (p == null) Exception(EXCEPTION_UNRECOGNIZED_ID, sid);
                else Create(sid, RequestID, szContainerTitle, null, Position(p), p.Number("PLANE HEADING DEGREES TRUE"), 0, 0, p.Number("SIM ON GROUND") != 0, 0, dwObjectID);
            }, dwObjectID, vecOffsetRel, rotOffsetRel, szContainerTitle, vecOffsetRel2, rotOffsetRel2, RequestID);

        /// <summary>
        /// The offsets are ignored in this stub and only the link is stored, while the simulator
        /// places the second object at them.
        /// </summary>
        public void AttachSimObjectToSimObject(uint dwObjectID, SIMCONNECT_DATA_XYZ vecOffsetRel, SIMCONNECT_DATA_PBH rotOffsetRel, uint dwOtherObjectID, SIMCONNECT_DATA_XYZ vecOtherOffsetRel, SIMCONNECT_DATA_PBH rotOtherOffsetRel) =>
            Do("AttachSimObjectToSimObject", sid =>
            {
                SimObject other = SimWorld.Find(dwOtherObjectID);
                if (SimWorld.Find(dwObjectID) == null || other == null) Exception(EXCEPTION_UNRECOGNIZED_ID, sid);
                else other.AttachedTo = dwObjectID;
            }, dwObjectID, vecOffsetRel, rotOffsetRel, dwOtherObjectID, vecOtherOffsetRel, rotOtherOffsetRel);

        public void ReleaseSimObjectFromSimObject(uint dwObjectID, uint dwOtherObjectID) =>
            Do("ReleaseSimObjectFromSimObject", sid =>
            {
                SimObject other = SimWorld.Find(dwOtherObjectID);
                if (other != null && other.AttachedTo == dwObjectID) other.AttachedTo = null;
            }, dwObjectID, dwOtherObjectID);

        /// <summary>
        /// The offset and iEffectDuration are not used here, so the effect stays until it is
        /// removed, unlike in the simulator, which ends it after the given duration.
        /// </summary>
        public void CreateEffect(string szEffectName, SIMCONNECT_DATA_LATLONALT lla, SIMCONNECT_DATA_XYZ xyz, bool bAttachToSimObject, uint dwObjectID, Enum RequestID, int iEffectDuration) =>
            Do("CreateEffect", sid =>
            {
                SimObject p = bAttachToSimObject ? SimWorld.Find(dwObjectID) : null;
                if (bAttachToSimObject && p == null) { Exception(EXCEPTION_UNRECOGNIZED_ID, sid); return; }
                double[] pos = p != null ? Position(p) : new[] { lla.Latitude, lla.Longitude, lla.Altitude };
                SimObject e = SimWorld.AddObject(this, szEffectName, "Effect", pos[0], pos[1], pos[2], 0, 0, 0, false, 0);
                if (p != null) { e.AttachedTo = dwObjectID; e.RemoveWithParent = true; }
                Assigned(Id(RequestID), e.Id);
            }, szEffectName, lla, xyz, bAttachToSimObject, dwObjectID, RequestID, iEffectDuration);

        public void RemoveEffect(uint dwObjectID) =>
            Do("RemoveEffect", sid =>
            {
                SimObject e = SimWorld.Find(dwObjectID);
                if (e == null || e.Category != "Effect") Exception(EXCEPTION_UNRECOGNIZED_ID, sid);
                else SimWorld.RemoveObject(dwObjectID);
            }, dwObjectID);
        #endregion

        #region menus, text, traffic, ground
        public void MenuAddItem(string szMenuItem, Enum MenuEventID, uint dwData) =>
            Do("MenuAddItem", sid => menuItems.Add(Tuple.Create(szMenuItem ?? "", Id(MenuEventID), dwData)), szMenuItem, MenuEventID, dwData);

        /// <summary>
        /// The parent MenuEventID is ignored, so a sub item is stored like a top-level item and is
        /// selected by its text alone, whereas the simulator nests it under its parent.
        /// </summary>
        public void MenuAddSubItem(Enum MenuEventID, string szMenuItem, Enum SubMenuEventID, uint dwData) =>
            Do("MenuAddSubItem", sid => menuItems.Add(Tuple.Create(szMenuItem ?? "", Id(SubMenuEventID), dwData)), MenuEventID, szMenuItem, SubMenuEventID, dwData);

        /// <summary>
        /// The display time fTimeSeconds is not used in this stub, whereas the simulator shows the
        /// text for that long.
        /// </summary>
        public void Text(SIMCONNECT_TEXT_TYPE type, float fTimeSeconds, Enum EventID, object pDataSet) =>
            Do("Text", sid =>
            {
                object text = pDataSet is string || pDataSet == null ? pDataSet
                    : SimWorld.Fields(pDataSet.GetType()).Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(pDataSet)).FirstOrDefault();
                SimWorld.SetText(text as string);
                if (type == SIMCONNECT_TEXT_TYPE.MENU) textMenuEvent = Id(EventID);
            }, type, fTimeSeconds, EventID, pDataSet);

        public void SetTrafficSettings(uint uAirlineDensity, uint uGADensity, uint uRoadTrafficDensity, uint uShipsAndFerriesDensity, uint uLeisureBoatDensity, SIMCONNECT_DYNAMIC_FREQUENCY eAirportVehicleDensity, bool bIFROnly) =>
            Do("SetTrafficSettings", sid => SimWorld.traffic = new[] { uAirlineDensity, uGADensity, uRoadTrafficDensity, uShipsAndFerriesDensity, uLeisureBoatDensity, (uint)eAirportVehicleDensity, bIFROnly ? 1u : 0u },
                uAirlineDensity, uGADensity, uRoadTrafficDensity, uShipsAndFerriesDensity, uLeisureBoatDensity, eAirportVehicleDensity, bIFROnly);

        public void RequestTrafficSettings(Enum RequestID) =>
            Do("RequestTrafficSettings", sid =>
            {
                uint[] t = SimWorld.traffic;
                var m = new SIMCONNECT_RECV_TRAFFIC_SETTINGS
                {
                    dwRequestID = Id(RequestID), uAirlineDensity = t[0], uGADensity = t[1], uRoadTrafficDensity = t[2],
                    uShipsAndFerriesDensity = t[3], uLeisureBoatDensity = t[4], eAirportVehicleDensity = (SIMCONNECT_DYNAMIC_FREQUENCY)t[5], bIFROnly = t[6]
                };
                Post(() => OnRecvTrafficSettings?.Invoke(this, m));
            }, RequestID);

        public void RequestGroundInfo(Enum RequestID, double minLat, double minLon, double minAlt, double maxLat, double maxLon, double maxAlt, uint dwGridWidth, uint dwGridHeight,
            SIMCONNECT_GROUND_INFO_LATLON_FORMAT eLatLonFormat, SIMCONNECT_GROUND_INFO_ALT_FORMAT eAltFormat, SIMCONNECT_GROUND_INFO_SOURCE_FLAG eSourceFlags) =>
            Do("RequestGroundInfo", sid =>
            {
                // Every cell gets the same altitude, held in feet and multiplied by 0.3048 for
                // METERS, so 1000 ft gives 304.8 m. The bounds, format and source flags are not
                // used, unlike in the simulator, which samples the terrain over the grid.
                double alt = SimWorld.GroundAltitude * (eAltFormat == SIMCONNECT_GROUND_INFO_ALT_FORMAT.METERS ? 0.3048 : 1);
                object[] grid = Enumerable.Repeat((object)new SIMCONNECT_DATA_GROUND_INFO { fAlt = alt }, (int)Math.Max(1, dwGridWidth * dwGridHeight)).ToArray();
                var m = new SIMCONNECT_RECV_GROUND_INFO { dwRequestID = Id(RequestID), rgData = grid };
                Post(() => OnRecvGroundInfo?.Invoke(this, m));
            }, RequestID, minLat, minLon, minAlt, maxLat, maxLon, maxAlt, dwGridWidth, dwGridHeight, eLatLonFormat, eAltFormat, eSourceFlags);

        /// <summary>Airports: those of stubs/sim/airports.txt within 100 km of the user (the simulator's reality bubble).</summary>
        public void RequestFacilitiesList(SIMCONNECT_FACILITY_LIST_TYPE type, Enum RequestID) =>
            Do("RequestFacilitiesList", sid => AirportList(SimWorld.AirportsNear(100000)), type, RequestID);
        #endregion

        #region weather
        /// <summary>
        /// This call is only recorded and the weather mode stays as it is, unlike in the simulator,
        /// which switches to global weather.
        /// </summary>
        public void WeatherSetModeGlobal() => Do("WeatherSetModeGlobal", sid => { });

        /// <summary>
        /// Seconds is ignored and the METAR is stored at once, while the simulator moves to it over
        /// that many seconds.
        /// </summary>
        public void WeatherSetObservation(uint Seconds, string szMETAR) => Do("WeatherSetObservation", sid => SimWorld.Weather = szMETAR, Seconds, szMETAR);
        #endregion

        #region observers and views (recorded; observers are kept in SimWorld.Observers)
        public void CreateObserver(string szName, SIMCONNECT_DATA_OBSERVER ObserverData) =>
            Do("CreateObserver", sid => SimWorld.observers[szName ?? ""] = ObserverData, szName, ObserverData);

        public void SetObserverPosition(string szName, SIMCONNECT_DATA_LATLONALT Position) =>
            Do("SetObserverPosition", sid => SimWorld.SetObserver(szName, o => { o.Position = Position; return o; }), szName, Position);

        public void SetObserverFieldOfView(string szName, float fHorizontal, float fVertical) =>
            Do("SetObserverFieldOfView", sid => SimWorld.SetObserver(szName, o => { o.FieldOfViewH = fHorizontal; o.FieldOfViewV = fVertical; return o; }), szName, fHorizontal, fVertical);

        public void SetObserverFocalLength(string szName, float fFocalLength) =>
            Do("SetObserverFocalLength", sid => SimWorld.SetObserver(szName, o => { o.FocalLength = fFocalLength; return o; }), szName, fFocalLength);

        /// <summary>
        /// This call and the view calls below are only recorded: no observer is attached or tracked
        /// and no view is changed, opened, closed or resized, unlike in the simulator.
        /// </summary>
        public void ObserverAttachToEntityOn(string szName, uint dwObjectID, SIMCONNECT_DATA_XYZ Offset) => Do("ObserverAttachToEntityOn", sid => { }, szName, dwObjectID, Offset);

        public void ObserverTrackEntityOn(string szName, uint dwObjectID) => Do("ObserverTrackEntityOn", sid => { }, szName, dwObjectID);

        public void ChangeView(string szName) => Do("ChangeView", sid => { }, szName);

        public void OpenView(string szName, string szTitle) => Do("OpenView", sid => { }, szName, szTitle);

        public void CloseView(string szName) => Do("CloseView", sid => { }, szName);

        public void SetCameraWindowSize(string szName, uint uWidth, uint uHeight) => Do("SetCameraWindowSize", sid => { }, szName, uWidth, uHeight);
        #endregion
    }
}
