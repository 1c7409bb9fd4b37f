// Plain stand-in for the simulator's managed SimConnect API (LockheedMartin.Prepar3D.SimConnect).
// The simulator is a host program that cannot run here; this file, written from the program's
// calls, keeps the one small simulated world every SimConnect session of the process shares: the
// user aircraft (from stubs/sim/user.cfg), the objects the program creates, client data areas,
// the clock, the weather, traffic settings and observers, plus the record of calls and the hooks tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;

namespace LockheedMartin.Prepar3D.SimConnect
{
    /// <summary>One object of the world: the user aircraft (id 0), a created object or an effect.</summary>
    public class SimObject
    {
        public uint Id { get; internal set; }
        public string Title { get; internal set; }
        /// <summary>Airplane, Helicopter, SimpleObject or Effect.</summary>
        public string Category { get; internal set; }
        /// <summary>The object this one is attached to, if any.</summary>
        public uint? AttachedTo { get; internal set; }
        /// <summary>Sim variables by datum name (case-insensitive); numbers are doubles, angles in degrees.</summary>
        public readonly Dictionary<string, object> Vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal SimConnect Owner;
        internal bool RemoveWithParent;

        public object Get(string name) { lock (SimWorld.Sync) return SimWorld.ValueOf(this, name); }
        public double Number(string name) { return SimWorld.ToDouble(Get(name)); }
        public void Set(string name, object value) { lock (SimWorld.Sync) Vars[name] = value; }
    }

    /// <summary>Thread-safe list of recorded calls ("Name(arg, ...)").</summary>
    public sealed class CallList : IEnumerable<string>
    {
        readonly List<string> items = new List<string>();
        public int Count { get { lock (items) return items.Count; } }
        public string this[int i] { get { lock (items) return items[i]; } }
        public bool Contains(string s) { lock (items) return items.Contains(s); }
        public string[] ToArray() { lock (items) return items.ToArray(); }
        public void Clear() { lock (items) items.Clear(); }
        internal void Add(string s) { lock (items) items.Add(s); }
        public IEnumerator<string> GetEnumerator() { return ((IEnumerable<string>)ToArray()).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    internal sealed class Datum
    {
        public string Name, Units;
        public SIMCONNECT_DATATYPE Type;
        // The world keeps angles in degrees; "radians" on a ...DEGREES variable converts.
        public double Factor
        {
            get
            {
                // Every other unit pair passes through unchanged, so a datum asked for in meters
                // or knots gets the stored number as it is, whereas the simulator converts each
                // datum into the units named in its definition.
                return string.Equals(Units, "radians", StringComparison.OrdinalIgnoreCase)
                    && Name.IndexOf("DEGREES", StringComparison.OrdinalIgnoreCase) >= 0 ? Math.PI / 180 : 1;
            }
        }
    }

    internal sealed class ClientArea { public byte[] Data; public long Version; }

    public static class SimWorld
    {
        public static readonly object Sync = new object();
        /// <summary>False: new SimConnect(...) throws COMException. Starts true unless SIMCONNECT_STUB_OFFLINE=1.</summary>
        public static bool Running;
        public static bool Paused { get; private set; }
        public static readonly CallList Calls = new CallList();
        /// <summary>Send id of the latest recorded call (also what an exception's dwSendID refers to).</summary>
        public static uint LastSendId { get; private set; }
        public static string SimFolder { get; private set; }
        /// <summary>Full path of the user's aircraft file (user.cfg AIRCRAFT_FILE), as RequestSystemState("AircraftLoaded") answers.</summary>
        public static string AircraftFile { get; private set; }
        /// <summary>The latest text passed to SimConnect.Text.</summary>
        public static string LastText { get; private set; }
        /// <summary>The latest METAR passed to SimConnect.WeatherSetObservation.</summary>
        public static string Weather { get; internal set; }
        public static SimObject User { get; private set; }
        /// <summary>Snapshot of the created objects and effects by id (without the user).</summary>
        public static IDictionary<uint, SimObject> Objects { get { lock (Sync) return new Dictionary<uint, SimObject>(objects); } }
        public static IDictionary<string, SIMCONNECT_DATA_OBSERVER> Observers { get { lock (Sync) return new Dictionary<string, SIMCONNECT_DATA_OBSERVER>(observers); } }

        internal static readonly Dictionary<uint, SimObject> objects = new Dictionary<uint, SimObject>();
        internal static readonly Dictionary<string, SIMCONNECT_DATA_OBSERVER> observers = new Dictionary<string, SIMCONNECT_DATA_OBSERVER>();
        internal static readonly List<SimConnect> sessions = new List<SimConnect>();
        static readonly Dictionary<string, ClientArea> areas = new Dictionary<string, ClientArea>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, Dictionary<string, object>> titles;
        static Dictionary<string, double[]> airports;
        static List<double[]> towers;   // latitude, longitude, MHz
        static uint nextObjectId, sendId;
        static int inputLines;
        static TimeSpan clockOffset;
        internal static uint[] traffic;   // airline, GA, road, ships, leisure, airport vehicles, IFR only
        static Timer timer;
        static int ticking;

        static SimWorld()
        {
            Reset();
            // Lines written before this process started are no input to this run.
            string f = Environment.GetEnvironmentVariable("SIMCONNECT_STUB_INPUT");
            if (!string.IsNullOrEmpty(f) && File.Exists(f)) inputLines = File.ReadAllLines(f).Length;
        }

        /// <summary>Closes every session and reloads the world from the stubs/sim files.</summary>
        public static void Reset()
        {
            SimConnect[] old;
            lock (Sync)
            {
                old = sessions.ToArray();
                sessions.Clear();
                objects.Clear();
                observers.Clear();
                areas.Clear();
                Calls.Clear();
                nextObjectId = 1000;
                LastText = null;
                Weather = null;
                Paused = false;
                clockOffset = TimeSpan.Zero;
                traffic = new uint[] { 50, 20, 10, 10, 10, (uint)SIMCONNECT_DYNAMIC_FREQUENCY.NORMAL, 0 };
                Running = Environment.GetEnvironmentVariable("SIMCONNECT_STUB_OFFLINE") != "1";
                SimFolder = FindSimFolder();
                LoadTitles();
                LoadAirports();
                LoadTowers();
                LoadUser();
            }
            foreach (SimConnect s in old) s.Close();
        }

        #region test hooks
        /// <summary>Pauses or resumes; sessions subscribed to "Pause" get OnRecvEvent with dwData 1/0.</summary>
        public static void SetPaused(bool paused)
        {
            lock (Sync)
            {
                Paused = paused;
                foreach (SimConnect s in sessions)
                {
                    s.SystemEvent("Pause", paused ? 1u : 0u, null);
                    s.SystemEvent(paused ? "Paused" : "Unpaused", 0, null);
                }
            }
        }

        /// <summary>Selects an add-on menu item (MenuAddItem/MenuAddSubItem) by its text.</summary>
        public static bool SelectMenu(string itemText)
        {
            lock (Sync) return sessions.Any(s => s.SelectMenu(itemText));
        }

        /// <summary>Answers the latest SIMCONNECT_TEXT_TYPE.MENU text with the given choice.</summary>
        public static bool SelectTextMenu(SIMCONNECT_TEXT_RESULT result)
        {
            lock (Sync) return sessions.Any(s => s.SelectTextMenu(result));
        }

        /// <summary>
        /// Lines appended to the file named by SIMCONNECT_STUB_INPUT after the stand-in started act as the user in the simulator, so that
        /// a run can choose menu entries: "menu Show available COMs" (an add-on menu item by its text) or
        /// "menu 3" (the third entry of the open text menu); "pause" and "unpause" pause and resume;
        /// "quit" quits the simulator; "remove 5" takes the object 5 out of the simulator (ObjectRemoved).
        /// </summary>
        static void ReadInput()
        {
            string f = Environment.GetEnvironmentVariable("SIMCONNECT_STUB_INPUT");
            if (string.IsNullOrEmpty(f) || !File.Exists(f)) return;
            string[] lines = File.ReadAllLines(f);
            for (; inputLines < lines.Length; inputLines++)
            {
                string l = lines[inputLines].Trim(), arg = l.Length > 5 ? l.Substring(5).Trim() : "";
                int n;
                uint id;
                if (l == "pause" || l == "unpause") SetPaused(l == "pause");
                if (l == "quit") Quit();
                if (l.StartsWith("remove ") && uint.TryParse(l.Substring(7).Trim(), out id)) RemoveObject(id);
                if (!l.StartsWith("menu ")) continue;
                if (int.TryParse(arg, out n)) SelectTextMenu((SIMCONNECT_TEXT_RESULT)(n - 1));
                else SelectMenu(arg);
            }
        }

        /// <summary>Raises a system event (e.g. "SimStart", "Crashed", "AircraftLoaded" with a file name).</summary>
        public static void SendSystemEvent(string name, uint data = 0, string fileName = null)
        {
            lock (Sync) foreach (SimConnect s in sessions) s.SystemEvent(name, data, fileName);
        }

        /// <summary>A sim event happens (e.g. a key press "VIEW_MODE"): sessions that mapped it into a notification group get OnRecvEvent.</summary>
        public static void SendSimEvent(string simEventName, uint data = 0)
        {
            lock (Sync)
            {
                ApplyEvent(simEventName, data);
                foreach (SimConnect s in sessions) s.SimEvent(simEventName, data);
            }
        }

        /// <summary>Sends the airports of stubs/sim/airports.txt to every session (OnRecvAirportList).</summary>
        public static void SendAirportList()
        {
            lock (Sync)
            {
                // A negative radius lets every airport of airports.txt through, however far it is
                // from the user, whereas the simulator's list holds only the airports around the
                // user aircraft.
                object[] list = AirportsNear(-1);
                foreach (SimConnect s in sessions) s.AirportList(list);
            }
        }

        /// <summary>The simulator quits: every session gets OnRecvQuit, objects vanish, Running becomes false.</summary>
        public static void Quit()
        {
            lock (Sync)
            {
                Running = false;
                foreach (SimConnect s in sessions) s.Quit();
                sessions.Clear();
                objects.Clear();
            }
        }

        /// <summary>Writes a client data area by name, as a gauge would.</summary>
        public static void WriteClientData(string areaName, byte[] data)
        {
            lock (Sync) WriteArea(areaName, 0, data);
        }

        public static byte[] ReadClientData(string areaName)
        {
            lock (Sync) { ClientArea a = Area(areaName, false); return a == null || a.Data == null ? null : (byte[])a.Data.Clone(); }
        }
        #endregion

        #region world state (called under Sync)
        internal static uint Record(string name, object[] args)
        {
            uint id = ++sendId;
            LastSendId = id;
            string line = name + "(" + string.Join(", ", args.Select(Fmt)) + ")";
            Calls.Add(line);
            string log = Environment.GetEnvironmentVariable("SIMCONNECT_STUB_LOG");
            if (!string.IsNullOrEmpty(log))
                try { File.AppendAllText(log, line + Environment.NewLine); } catch { }
            return id;
        }

        internal static void Attach(SimConnect s)
        {
            sessions.Add(s);
            if (timer == null) timer = new Timer(Tick, null, 200, 200);
        }

        internal static void Detach(SimConnect s)
        {
            sessions.Remove(s);
            foreach (SimObject o in objects.Values.Where(o => o.Owner == s).ToList()) RemoveObject(o.Id);
        }

        static void Tick(object state)
        {
            if (Interlocked.Exchange(ref ticking, 1) == 1) return;
            try { lock (Sync) { DateTime now = DateTime.UtcNow; ReadInput(); Fly(now); foreach (SimConnect s in sessions.ToArray()) s.Tick(now); } }
            catch { }
            finally { ticking = 0; }
        }

        static DateTime lastFly = DateTime.UtcNow;

        /// <summary>
        /// AI objects fly straight to the first point of their AI WAYPOINT LIST at its speed; a reached point is dropped,
        /// and at the last one the object stops. ON_GROUND points lie on the ground; SIM ON GROUND follows the height.
        /// </summary>
        static void Fly(DateTime now)
        {
            // Objects keep moving here while Paused is set, unlike the simulator, where a pause
            // stops the simulation.
            double seconds = (now - lastFly).TotalSeconds;
            lastFly = now;
            foreach (SimObject o in objects.Values)
            {
                object list;
                if (!o.Vars.TryGetValue("AI WAYPOINT LIST", out list) || !(list is Array) || ((Array)list).Length == 0) continue;
                Array wps = (Array)list;
                var wp = (SIMCONNECT_DATA_WAYPOINT)wps.GetValue(0);
                double lat = ToDouble(o.Vars["PLANE LATITUDE"]), lon = ToDouble(o.Vars["PLANE LONGITUDE"]), alt = ToDouble(o.Vars["PLANE ALTITUDE"]);
                // Motion is a straight line at the waypoint's ktsSpeed, with the height eased by
                // the same fraction f and no flight model, turn or climb limits as the simulator's
                // AI has; percentThrottle and every flag but ON_GROUND and ALTITUDE_IS_AGL are
                // ignored.
                double dist = Distance(lat, lon, wp.Latitude, wp.Longitude), step = wp.ktsSpeed * 1852 / 3600 * seconds, f = dist <= step ? 1 : step / dist;
                double toAlt = (wp.Flags & (uint)SIMCONNECT_WAYPOINT_FLAGS.ON_GROUND) != 0 ? GroundAltitude
                    : wp.Altitude + ((wp.Flags & (uint)SIMCONNECT_WAYPOINT_FLAGS.ALTITUDE_IS_AGL) != 0 ? GroundAltitude : 0);
                if (dist > 0) o.Vars["PLANE HEADING DEGREES TRUE"] = (Math.Atan2((wp.Longitude - lon) * Math.Cos(lat * Math.PI / 180), wp.Latitude - lat) * 180 / Math.PI + 360) % 360;
                o.Vars["PLANE LATITUDE"] = lat + (wp.Latitude - lat) * f;
                o.Vars["PLANE LONGITUDE"] = lon + (wp.Longitude - lon) * f;
                o.Vars["PLANE ALTITUDE"] = alt += (toAlt - alt) * f;
                o.Vars["SIM ON GROUND"] = alt - GroundAltitude < 1 ? 1.0 : 0.0;
                o.Vars["AIRSPEED INDICATED"] = o.Vars["GROUND VELOCITY"] = f == 1 && wps.Length == 1 ? 0 : wp.ktsSpeed;
                if (f == 1) o.Vars["AI WAYPOINT LIST"] = wps.Cast<object>().Skip(1).ToArray();
            }
        }

        internal static SimObject Find(uint id)
        {
            if (id == SimConnect.SIMCONNECT_OBJECT_ID_USER) return User;
            SimObject o;
            return objects.TryGetValue(id, out o) ? o : null;
        }

        internal static bool IsKnownTitle(string title) { return title != null && titles.ContainsKey(title.Trim()); }

        internal static double[] Airport(string icao)
        {
            double[] a;
            return icao != null && airports.TryGetValue(icao.Trim(), out a) ? a : null;
        }

        internal static object[] AirportsNear(double meters)
        {
            double lat = ToDouble(User.Vars["PLANE LATITUDE"]), lon = ToDouble(User.Vars["PLANE LONGITUDE"]);
            return airports.Where(a => meters < 0 || Distance(lat, lon, a.Value[0], a.Value[1]) <= meters)
                .Select(a => (object)new SIMCONNECT_DATA_FACILITY_AIRPORT { Icao = a.Key }).ToArray();
        }

        /// <summary>
        /// The ground is flat at the user's GROUND ALTITUDE wherever an object is, unlike the
        /// simulator, where it follows the terrain at each position.
        /// </summary>
        internal static double GroundAltitude { get { return ToDouble(User.Vars.ContainsKey("GROUND ALTITUDE") ? User.Vars["GROUND ALTITUDE"] : null); } }

        internal static SimObject AddObject(SimConnect owner, string title, string category, double lat, double lon, double alt,
            double heading, double pitch, double bank, bool onGround, double speed)
        {
            var o = new SimObject { Id = nextObjectId++, Title = title, Owner = owner };
            Dictionary<string, object> template;
            if (title != null && titles.TryGetValue(title.Trim(), out template))
                foreach (var kv in template) o.Vars[kv.Key] = kv.Value;
            o.Vars["TITLE"] = title ?? "";
            if (category != null) o.Vars["CATEGORY"] = category;
            o.Category = Convert.ToString(o.Vars.ContainsKey("CATEGORY") ? o.Vars["CATEGORY"] : "SimpleObject");
            o.Vars["PLANE LATITUDE"] = lat;
            o.Vars["PLANE LONGITUDE"] = lon;
            o.Vars["PLANE ALTITUDE"] = onGround ? GroundAltitude : alt;
            o.Vars["PLANE HEADING DEGREES TRUE"] = heading;
            o.Vars["PLANE PITCH DEGREES"] = pitch;
            o.Vars["PLANE BANK DEGREES"] = bank;
            o.Vars["SIM ON GROUND"] = onGround ? 1.0 : 0.0;
            o.Vars["AIRSPEED INDICATED"] = speed;
            o.Vars["GROUND VELOCITY"] = speed;
            o.Vars["IS USER SIM"] = 0.0;
            // an aircraft listens to the tower of the nearest stand-in airport that has one (BCD16 without the leading 1, as the program reads it)
            double[] tower = towers.OrderBy(t => Distance(lat, lon, t[0], t[1])).FirstOrDefault();
            if (tower != null && (o.Category == "Airplane" || o.Category == "Helicopter"))
            {
                int digits = (int)Math.Floor((tower[2] - 100) * 100 + 1e-6);
                o.Vars["COM ACTIVE FREQUENCY:1"] = (double)(digits / 1000 % 10 << 12 | digits / 100 % 10 << 8 | digits / 10 % 10 << 4 | digits % 10);
            }
            objects[o.Id] = o;
            return o;
        }

        internal static bool RemoveObject(uint id)
        {
            SimObject o;
            if (!objects.TryGetValue(id, out o)) return false;
            objects.Remove(id);
            foreach (SimObject c in objects.Values.Where(c => c.AttachedTo == id).ToList())
            {
                if (c.RemoveWithParent) RemoveObject(c.Id);
                else c.AttachedTo = null;
            }
            foreach (SimConnect s in sessions)
            {
                s.ForgetObject(id);
                if (o.Category != "Effect") s.SystemEvent("ObjectRemoved", id, null);
            }
            return true;
        }

        internal static void BroadcastAdded(SimObject o)
        {
            foreach (SimConnect s in sessions) s.SystemEvent("ObjectAdded", o.Id, null);
        }

        internal static List<SimObject> InRange(uint radiusMeters, uint type)
        {
            Func<SimObject, bool> match = o => type == 1 ? o.Category != "Effect"
                : type == 2 ? o.Category == "Airplane" : type == 3 ? o.Category == "Helicopter"
                : type == 4 ? o.Category == "Boat" : type == 5 ? o.Category == "GroundVehicle" : false;
            var list = new List<SimObject>();
            if (type == 0 || match(User)) list.Add(User);
            if (type == 0) return list;
            double lat = ToDouble(User.Vars["PLANE LATITUDE"]), lon = ToDouble(User.Vars["PLANE LONGITUDE"]);
            list.AddRange(objects.Values.Where(o => match(o)
                && Distance(lat, lon, ToDouble(o.Vars["PLANE LATITUDE"]), ToDouble(o.Vars["PLANE LONGITUDE"])) <= radiusMeters)
                .OrderBy(o => o.Id));
            return list;
        }

        internal static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLon = (lon2 - lon1) * r;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * 6371000 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }

        /// <summary>The obvious effect of a transmitted or happening sim event (pause, clock and COM1 only).</summary>
        internal static void ApplyEvent(string simEvent, uint data)
        {
            DateTime t = DateTime.UtcNow + clockOffset, n = t;
            switch ((simEvent ?? "").ToUpperInvariant())
            {
                case "PAUSE_ON": SetPaused(true); return;
                case "PAUSE_OFF": SetPaused(false); return;
                case "PAUSE_TOGGLE": SetPaused(!Paused); return;
                case "PAUSE_SET": SetPaused(data != 0); return;
                // BCD16 without the leading 1: 0x1830 is 118.30 MHz (higher bits are dropped).
                case "COM_RADIO_SET": User.Vars["COM ACTIVE FREQUENCY:1"] = 100 + ((data >> 12 & 15) * 1000 + (data >> 8 & 15) * 100 + (data >> 4 & 15) * 10 + (data & 15)) / 100.0; return;
                case "ZULU_YEAR_SET": n = new DateTime((int)Math.Max(1, Math.Min(9998, data)), 1, 1).AddDays(Math.Min(t.DayOfYear, 365) - 1).Add(t.TimeOfDay); break;
                case "ZULU_DAY_SET": n = new DateTime(t.Year, 1, 1).AddDays(Math.Max(1, Math.Min(366, data)) - 1).Add(t.TimeOfDay); break;
                case "ZULU_HOURS_SET": n = t.Date.AddHours(data % 24).AddMinutes(t.Minute).AddSeconds(t.Second); break;
                case "ZULU_MINUTES_SET": n = t.Date.AddHours(t.Hour).AddMinutes(data % 60).AddSeconds(t.Second); break;
                default: return;
            }
            clockOffset += n - t;
        }

        internal static object ValueOf(SimObject o, string name)
        {
            DateTime z = DateTime.UtcNow + clockOffset;
            switch (name.ToUpperInvariant())
            {
                case "ZULU TIME": return Math.Floor(z.TimeOfDay.TotalSeconds);
                case "ZULU DAY OF YEAR": return (double)z.DayOfYear;
                case "ZULU YEAR": return (double)z.Year;
                case "GROUND ALTITUDE": return GroundAltitude;
                case "PLANE ALT ABOVE GROUND":
                    return ToDouble(o.Vars.ContainsKey("PLANE ALTITUDE") ? o.Vars["PLANE ALTITUDE"] : null) - GroundAltitude;
            }
            object v;
            return o.Vars.TryGetValue(name, out v) ? v : null;
        }

        internal static ClientArea Area(string name, bool create)
        {
            ClientArea a;
            if (!areas.TryGetValue(name, out a) && create) areas[name] = a = new ClientArea();
            return a;
        }

        internal static void WriteArea(string name, uint offset, byte[] bytes)
        {
            ClientArea a = Area(name, true);
            if (a.Data == null) a.Data = new byte[0];
            // An area grows to fit any write, whereas in SimConnect a client data area keeps the
            // size it was created with.
            if (a.Data.Length < offset + bytes.Length) Array.Resize(ref a.Data, (int)offset + bytes.Length);
            Buffer.BlockCopy(bytes, 0, a.Data, (int)offset, bytes.Length);
            a.Version++;
        }

        internal static void SetObserver(string name, Func<SIMCONNECT_DATA_OBSERVER, SIMCONNECT_DATA_OBSERVER> change)
        {
            SIMCONNECT_DATA_OBSERVER o;
            if (observers.TryGetValue(name ?? "", out o)) observers[name] = change(o);
        }

        internal static void SetText(string text) { LastText = text; }
        #endregion

        #region structs <-> variables
        internal static FieldInfo[] Fields(Type t)
        {
            return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(f => f.MetadataToken).ToArray();
        }

        /// <summary>An instance of t whose i-th field holds the value of the i-th datum.</summary>
        internal static object Fill(Type t, List<Datum> datums, SimObject o)
        {
            object box = Activator.CreateInstance(t);
            FieldInfo[] fs = Fields(t);
            for (int i = 0; i < fs.Length && i < datums.Count; i++)
                fs[i].SetValue(box, ToField(ValueOf(o, datums[i].Name), fs[i].FieldType, datums[i].Factor));
            return box;
        }

        /// <summary>Writes the fields of data (a struct, or an array for a one-datum definition) into the variables.</summary>
        internal static void Store(SimObject o, List<Datum> datums, object data)
        {
            var a = data as Array;
            if (a != null)
            {
                if (datums.Count == 1) { o.Vars[datums[0].Name] = a.Clone(); return; }
                data = a.Length > 0 ? a.GetValue(0) : null;
            }
            if (data == null || datums.Count == 0) return;
            Type t = data.GetType();
            if (t.IsPrimitive || data is string) { o.Vars[datums[0].Name] = FromField(data, datums[0].Factor); return; }
            FieldInfo[] fs = Fields(t);
            for (int i = 0; i < fs.Length && i < datums.Count; i++)
                o.Vars[datums[i].Name] = FromField(fs[i].GetValue(data), datums[i].Factor);
            if (o.Vars.ContainsKey("TITLE")) o.Title = Convert.ToString(o.Vars["TITLE"]);
        }

        static object ToField(object v, Type ft, double factor)
        {
            if (ft == typeof(string)) return v == null ? "" : Convert.ToString(v, CultureInfo.InvariantCulture);
            if (ft.IsPrimitive)
            {
                double d = ToDouble(v) * factor;
                if (ft == typeof(bool)) return d != 0;
                try { return Convert.ChangeType(d, ft, CultureInfo.InvariantCulture); } catch { return Activator.CreateInstance(ft); }
            }
            if (v != null && ft.IsInstanceOfType(v)) return v;
            if (ft == typeof(SIMCONNECT_DATA_XYZ) && v is string)
            {
                double[] p = ((string)v).Split(',').Select(s => ToDouble(s.Trim())).ToArray();
                if (p.Length == 3) return new SIMCONNECT_DATA_XYZ { x = p[0], y = p[1], z = p[2] };
            }
            return ft.IsValueType ? Activator.CreateInstance(ft) : null;
        }

        static object FromField(object v, double factor)
        {
            if (v is string) return ((string)v).TrimEnd('\0', ' ');
            if (v != null && v.GetType().IsPrimitive) return ToDouble(v) / factor;
            return v;
        }

        internal static double ToDouble(object v)
        {
            if (v == null) return 0;
            if (v is double) return (double)v;
            double d;
            if (v is string) return double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
            try { return Convert.ToDouble(v, CultureInfo.InvariantCulture); } catch { return 0; }
        }

        internal static byte[] ToBytes(object data)
        {
            if (data is byte[]) return (byte[])data;
            int size = Marshal.SizeOf(data);
            IntPtr p = Marshal.AllocHGlobal(size);
            try { Marshal.StructureToPtr(data, p, false); var b = new byte[size]; Marshal.Copy(p, b, 0, size); return b; }
            finally { Marshal.FreeHGlobal(p); }
        }

        internal static object FromBytes(byte[] bytes, Type t)
        {
            int size = Marshal.SizeOf(t);
            IntPtr p = Marshal.AllocHGlobal(size);
            try
            {
                var b = new byte[size];
                Buffer.BlockCopy(bytes, 0, b, 0, Math.Min(size, bytes.Length));
                Marshal.Copy(b, 0, p, size);
                return Marshal.PtrToStructure(p, t);
            }
            finally { Marshal.FreeHGlobal(p); }
        }

        static string Fmt(object a)
        {
            if (a == null) return "null";
            if (a is string) return "\"" + ((string)a).Replace("\0", "\\0") + "\"";
            if (a is Enum || a is IntPtr) return a.ToString();
            if (a is double) return ((double)a).ToString("R", CultureInfo.InvariantCulture);
            if (a is float) return ((float)a).ToString("R", CultureInfo.InvariantCulture);
            if (a is IFormattable && a.GetType().IsPrimitive) return ((IFormattable)a).ToString(null, CultureInfo.InvariantCulture);
            if (a is Array) return "[" + string.Join(", ", ((Array)a).Cast<object>().Select(Fmt)) + "]";
            if (a.GetType().IsValueType && !a.GetType().IsPrimitive)
                return "{" + string.Join(", ", Fields(a.GetType()).Select(f => f.Name + "=" + Fmt(f.GetValue(a)))) + "}";
            return a.ToString();
        }
        #endregion

        #region stubs/sim files
        static string FindSimFolder()
        {
            string env = Environment.GetEnvironmentVariable("SIMCONNECT_STUB_SIM");
            if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
            string start = Path.GetDirectoryName(typeof(SimWorld).Assembly.Location);
            for (DirectoryInfo d = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string p = Path.Combine(Path.Combine(d.FullName, "stubs"), "sim");
                if (Directory.Exists(p)) return p;
            }
            return null;
        }

        static IEnumerable<string> Lines(string fileName)
        {
            string f = SimFolder == null ? null : Path.Combine(SimFolder, fileName);
            if (f == null || !File.Exists(f)) return new string[0];
            return File.ReadAllLines(f).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#") && !l.StartsWith(";"));
        }

        static object Parse(string v)
        {
            double d;
            return double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (object)d : v;
        }

        /// <summary>Installed titles: every title= of an aircraft.cfg/sim.cfg under SimObjects, and objects.txt.</summary>
        static void LoadTitles()
        {
            titles = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);
            string root = SimFolder == null ? null : Path.Combine(SimFolder, "SimObjects");
            if (root != null && Directory.Exists(root))
                foreach (string f in Directory.GetFiles(root, "*.cfg", SearchOption.AllDirectories))
                {
                    string n = Path.GetFileName(f).ToLowerInvariant();
                    if (n == "aircraft.cfg" || n == "sim.cfg") try { ReadCfg(f); } catch { }
                }
            foreach (string t in Lines("objects.txt"))
                if (!titles.ContainsKey(t))
                    titles[t] = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "TITLE", t }, { "CATEGORY", "SimpleObject" } };
        }

        static void ReadCfg(string file)
        {
            var general = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var liveries = new List<Dictionary<string, string>>();
            Dictionary<string, string> current = null;
            string section = "";
            foreach (string raw in File.ReadAllLines(file))
            {
                string l = raw.Trim();
                if (l.Length == 0 || l.StartsWith("//") || l.StartsWith(";")) continue;
                if (l.StartsWith("["))
                {
                    section = l.Trim('[', ']').Trim().ToLowerInvariant();
                    current = section.StartsWith("fltsim") ? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) : null;
                    if (current != null) liveries.Add(current);
                    continue;
                }
                int eq = l.IndexOf('=');
                if (eq <= 0) continue;
                string key = l.Substring(0, eq).Trim(), val = l.Substring(eq + 1).Trim().Trim('"');
                if (current != null) current[key] = val; else general[section + "." + key] = val;
            }
            Func<Dictionary<string, string>, string, string> get = (d, k) => { string v; return d.TryGetValue(k, out v) ? v : null; };
            string category = get(general, "general.category");
            if (string.IsNullOrEmpty(category)) category = "airplane";
            category = char.ToUpperInvariant(category[0]) + category.Substring(1).ToLowerInvariant();
            foreach (var lv in liveries)
            {
                string title = get(lv, "title");
                if (string.IsNullOrEmpty(title)) continue;
                titles[title] = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    { "TITLE", title }, { "CATEGORY", category },
                    { "ATC TYPE", get(lv, "atc_type") ?? get(general, "general.atc_type") ?? "" },
                    { "ATC MODEL", get(lv, "atc_model") ?? get(general, "general.atc_model") ?? "" },
                    { "ATC AIRLINE", get(lv, "atc_airline") ?? "" },
                    { "ATC ID", get(lv, "atc_id") ?? "" },
                    { "WING SPAN", ToDouble(get(general, "airplane_geometry.wing_span")) },
                };
                // [GeneralEngineData] engine.N = longitudinal, lateral, vertical (feet); the XYZ is lateral, vertical, longitudinal.
                var engines = general.Where(g => g.Key.StartsWith("generalenginedata.engine.", StringComparison.OrdinalIgnoreCase)).ToList();
                foreach (var en in engines)
                {
                    string[] p = en.Value.Split(',');
                    if (p.Length >= 3) titles[title]["STRUCT ENGINE POSITION:" + (ToDouble(en.Key.Substring(25)) + 1)] = p[1].Trim() + "," + p[2].Trim() + "," + p[0].Trim();
                }
                titles[title]["NUMBER OF ENGINES"] = (double)engines.Count;
                titles[title]["ENGINE TYPE"] = ToDouble(get(general, "generalenginedata.engine_type"));
            }
        }

        static void LoadAirports()
        {
            airports = new Dictionary<string, double[]>(StringComparer.OrdinalIgnoreCase);
            foreach (string l in Lines("airports.txt"))
            {
                string[] p = l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length >= 4) airports[p[0]] = new[] { ToDouble(p[1]), ToDouble(p[2]), ToDouble(p[3]) };
            }
        }

        /// <summary>The tower frequencies (COM TOWER lines) of the stand-in scenery descriptions, stubs/bglgen/*.txt, at their airports.</summary>
        static void LoadTowers()
        {
            towers = new List<double[]>();
            string dir = SimFolder == null ? null : Path.Combine(Path.Combine(SimFolder, ".."), "bglgen");
            if (dir == null || !Directory.Exists(dir)) return;
            foreach (string f in Directory.GetFiles(dir, "*.txt"))
            {
                double[] airport = null;
                foreach (string l in File.ReadAllLines(f))
                {
                    string[] p = l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (p.Length >= 5 && p[0] == "AIRPORT") airport = new[] { ToDouble(p[3]), ToDouble(p[4]) };
                    if (p.Length >= 3 && p[0] == "COM" && p[1] == "TOWER" && airport != null) towers.Add(new[] { airport[0], airport[1], ToDouble(p[2]) });
                }
            }
        }

        static void LoadUser()
        {
            User = new SimObject { Id = SimConnect.SIMCONNECT_OBJECT_ID_USER };
            var v = User.Vars;
            v["TITLE"] = "Boeing 737-800 Paint1";
            v["PLANE LATITUDE"] = 52.3086; v["PLANE LONGITUDE"] = 4.7639; v["PLANE ALTITUDE"] = -11.0;
            v["GROUND ALTITUDE"] = -11.0; v["PLANE HEADING DEGREES TRUE"] = 0.0; v["SIM ON GROUND"] = 1.0;
            AircraftFile = null;
            foreach (string l in Lines("user.cfg"))
            {
                int eq = l.IndexOf('=');
                if (eq <= 0) continue;
                string key = l.Substring(0, eq).Trim(), val = l.Substring(eq + 1).Trim();
                if (key.Equals("AIRCRAFT_FILE", StringComparison.OrdinalIgnoreCase))
                    AircraftFile = Path.GetFullPath(Path.Combine(SimFolder, val.Replace('\\', Path.DirectorySeparatorChar)));
                else v[key] = Parse(val);
            }
            v["IS USER SIM"] = 1.0;
            Dictionary<string, object> template;
            if (titles.TryGetValue(Convert.ToString(v["TITLE"]), out template))
                foreach (var kv in template) if (!v.ContainsKey(kv.Key)) v[kv.Key] = kv.Value;
            if (!v.ContainsKey("CATEGORY")) v["CATEGORY"] = "Airplane";
            User.Title = Convert.ToString(v["TITLE"]);
            User.Category = Convert.ToString(v["CATEGORY"]);
        }

        /// <summary>Position of the waypoint at the plan position (0: the departure) and first/last waypoint ids of a .pln file.</summary>
        internal static bool ReadPlan(string path, double planPosition, out double[] position, out string from, out string to)
        {
            List<double[]> points = PlanPoints(path, out from, out to);
            position = points.Count == 0 ? null : points[(int)Math.Max(0, Math.Min(planPosition, points.Count - 1))];
            return position != null && !double.IsNaN(position[0]) && !double.IsNaN(position[1]);
        }

        /// <summary>
        /// The waypoints of a .pln file after the plan position, as an AI WAYPOINT LIST that Fly takes the object along
        /// at the given speed; the last one, the destination, lies on the ground.
        /// </summary>
        internal static SIMCONNECT_DATA_WAYPOINT[] PlanWaypoints(string path, double planPosition, double kts)
        {
            string from, to;
            List<double[]> points = PlanPoints(path, out from, out to).Skip((int)Math.Max(0, planPosition) + 1)
                .Where(p => p != null && !double.IsNaN(p[0]) && !double.IsNaN(p[1])).ToList();
            return points.Select((p, i) => new SIMCONNECT_DATA_WAYPOINT
            {
                Latitude = p[0], Longitude = p[1], Altitude = p[2], ktsSpeed = kts,
                Flags = i == points.Count - 1 ? (uint)SIMCONNECT_WAYPOINT_FLAGS.ON_GROUND : 0
            }).ToArray();
        }

        /// <summary>Latitude, longitude and altitude of each waypoint of a .pln file (null where unreadable), and its first/last waypoint ids.</summary>
        static List<double[]> PlanPoints(string path, out string from, out string to)
        {
            var points = new List<double[]>();
            from = to = "";
            try
            {
                string file = File.Exists(path) ? path : File.Exists(path + ".pln") ? path + ".pln" : null;
                if (file == null) return points;
                MatchCollection wps = Regex.Matches(File.ReadAllText(file), "<ATCWaypoint id=\"([^\"]*)\">(.*?)</ATCWaypoint>", RegexOptions.Singleline);
                if (wps.Count == 0) return points;
                from = wps[0].Groups[1].Value;
                to = wps[wps.Count - 1].Groups[1].Value;
                foreach (Match wp in wps)
                {
                    string[] p = Regex.Match(wp.Groups[2].Value, "<WorldPosition>(.*?)</WorldPosition>").Groups[1].Value.Split(',');
                    points.Add(p.Length < 3 ? null : new[] { Dms(p[0]), Dms(p[1]), ToDouble(p[2].Trim()) });
                }
            }
            catch { }
            return points;
        }

        static double Dms(string s)
        {
            Match m = Regex.Match(s.Trim(), @"^([NSEW])\s*([\d.]+)\D+([\d.]+)\D+([\d.]+)");
            if (!m.Success) return double.NaN;
            double v = ToDouble(m.Groups[2].Value) + ToDouble(m.Groups[3].Value) / 60 + ToDouble(m.Groups[4].Value) / 3600;
            return m.Groups[1].Value == "S" || m.Groups[1].Value == "W" ? -v : v;
        }
        #endregion
    }
}
