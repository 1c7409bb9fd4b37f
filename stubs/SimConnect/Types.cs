// Plain stand-in for the simulator's managed SimConnect API (LockheedMartin.Prepar3D.SimConnect).
// The simulator is a host program that cannot run here; this file was written from the program's
// calls and holds only the enums, structs and message classes the program uses.
using System;
using System.Runtime.InteropServices;

namespace LockheedMartin.Prepar3D.SimConnect
{
    public enum SIMCONNECT_DATATYPE : uint { INT32 = 1, INT64 = 2, FLOAT64 = 4, STRING64 = 7, STRING256 = 9, WAYPOINT = 14, XYZ = 16 }

    public enum SIMCONNECT_PERIOD : uint { NEVER = 0, ONCE = 1, VISUAL_FRAME = 2, SIM_FRAME = 3, SECOND = 4 }

    public enum SIMCONNECT_DATA_REQUEST_FLAG : uint { DEFAULT = 0 }

    public enum SIMCONNECT_DATA_SET_FLAG : uint { DEFAULT = 0 }

    public enum SIMCONNECT_EVENT_FLAG : uint { DEFAULT = 0, GROUPID_IS_PRIORITY = 0x10 }

    public enum SIMCONNECT_CLIENT_DATA_PERIOD : uint { VISUAL_FRAME = 2 }

    public enum SIMCONNECT_CLIENT_DATA_REQUEST_FLAG : uint { CHANGED = 1 }

    public enum SIMCONNECT_CLIENT_DATA_SET_FLAG : uint { DEFAULT = 0 }

    public enum SIMCONNECT_CREATE_CLIENT_DATA_FLAG : uint { DEFAULT = 0 }

    public enum SIMCONNECT_SIMOBJECT_TYPE : uint { AIRCRAFT = 2, HELICOPTER = 3 }

    public enum SIMCONNECT_TEXT_TYPE : uint { MESSAGE = 0x100, MENU = 0x200 }

    public enum SIMCONNECT_TEXT_RESULT : uint
    {
        MENU_SELECT_1 = 0, MENU_SELECT_2, MENU_SELECT_3, MENU_SELECT_4, MENU_SELECT_5,
        MENU_SELECT_6, MENU_SELECT_7, MENU_SELECT_8, MENU_SELECT_9, MENU_SELECT_10
    }

    public enum SIMCONNECT_WAYPOINT_FLAGS : uint
    {
        SPEED_REQUESTED = 0x4, COMPUTE_VERTICAL_SPEED = 0x10, ALTITUDE_IS_AGL = 0x20,
        ON_GROUND = 0x100000, REVERSE = 0x200000
    }

    public enum SIMCONNECT_GROUND_INFO_LATLON_FORMAT : uint { DEGREES = 1 }

    public enum SIMCONNECT_GROUND_INFO_ALT_FORMAT : uint { METERS = 0 }

    public enum SIMCONNECT_GROUND_INFO_SOURCE_FLAG : uint { GROUND = 1 }

    public enum SIMCONNECT_FACILITY_LIST_TYPE : uint { AIRPORT = 0 }

    public enum SIMCONNECT_DYNAMIC_FREQUENCY : uint { VERY_SPARSE = 0, SPARSE, NORMAL, DENSE, VERY_DENSE, EXTREMELY_DENSE }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SIMCONNECT_DATA_XYZ { public double x; public double y; public double z; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SIMCONNECT_DATA_PBH { public double Pitch; public double Bank; public double Heading; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SIMCONNECT_DATA_LATLONALT { public double Latitude; public double Longitude; public double Altitude; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SIMCONNECT_DATA_WAYPOINT
    {
        public double Latitude;
        public double Longitude;
        public double Altitude;
        public uint Flags;
        public double ktsSpeed;
        public double percentThrottle;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SIMCONNECT_DATA_INITPOSITION
    {
        public double Latitude;
        public double Longitude;
        public double Altitude;
        public double Pitch;
        public double Bank;
        public double Heading;
        public uint OnGround;
        public uint Airspeed;
    }

    /// <summary>
    /// Only Icao is declared here; the library's airport facility struct also holds Latitude,
    /// Longitude and Altitude after the code, so its marshalled size is larger than this one's.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct SIMCONNECT_DATA_FACILITY_AIRPORT
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
        public string Icao;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SIMCONNECT_DATA_GROUND_INFO { public double fAlt; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SIMCONNECT_DATA_OBSERVER
    {
        public SIMCONNECT_DATA_LATLONALT Position;
        public int Regime;
        public int RotateOnTarget;
        public int FocusFixed;
        public float FocalLength;
        public float FieldOfViewH;
        public float FieldOfViewV;
    }

    /// <summary>
    /// The base message carries no fields in this stub, whereas the managed library's
    /// SIMCONNECT_RECV has dwSize, dwVersion and dwID.
    /// </summary>
    public class SIMCONNECT_RECV { }

    public class SIMCONNECT_RECV_OPEN : SIMCONNECT_RECV
    {
        public string szApplicationName;
        public uint dwApplicationVersionMajor;
        public uint dwApplicationVersionMinor;
        public uint dwApplicationBuildMajor;
    }

    public class SIMCONNECT_RECV_EXCEPTION : SIMCONNECT_RECV
    {
        public uint dwException;
        public uint dwSendID;
    }

    /// <summary>
    /// Unlike the library's event message, this one has no uGroupID, so a handler cannot read the
    /// notification group from it.
    /// </summary>
    public class SIMCONNECT_RECV_EVENT : SIMCONNECT_RECV
    {
        public uint uEventID;
        public uint dwData;
    }

    public class SIMCONNECT_RECV_EVENT_FILENAME : SIMCONNECT_RECV_EVENT { public string szFileName; }

    public class SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE : SIMCONNECT_RECV_EVENT { }

    /// <summary>
    /// Only the request id, object id and data are kept; the library's message also has dwDefineID,
    /// dwFlags, dwentrynumber, dwoutof and dwDefineCount.
    /// </summary>
    public class SIMCONNECT_RECV_SIMOBJECT_DATA : SIMCONNECT_RECV
    {
        public uint dwRequestID;
        public uint dwObjectID;
        public object[] dwData;
    }

    public class SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE : SIMCONNECT_RECV_SIMOBJECT_DATA { }

    public class SIMCONNECT_RECV_CLIENT_DATA : SIMCONNECT_RECV_SIMOBJECT_DATA { }

    public class SIMCONNECT_RECV_ASSIGNED_OBJECT_ID : SIMCONNECT_RECV
    {
        public uint dwRequestID;
        public uint dwObjectID;
    }

    public class SIMCONNECT_RECV_SYSTEM_STATE : SIMCONNECT_RECV { public string szString; }

    public class SIMCONNECT_RECV_TRAFFIC_SETTINGS : SIMCONNECT_RECV
    {
        public uint dwRequestID;
        public uint uAirlineDensity;
        public uint uGADensity;
        public uint uRoadTrafficDensity;
        public uint uShipsAndFerriesDensity;
        public uint uLeisureBoatDensity;
        public SIMCONNECT_DYNAMIC_FREQUENCY eAirportVehicleDensity;
        public uint bIFROnly;
    }

    public class SIMCONNECT_RECV_GROUND_INFO : SIMCONNECT_RECV
    {
        public uint dwRequestID;
        public object[] rgData;
    }

    public class SIMCONNECT_RECV_FACILITIES_LIST : SIMCONNECT_RECV { public uint dwArraySize; }

    public class SIMCONNECT_RECV_AIRPORT_LIST : SIMCONNECT_RECV_FACILITIES_LIST { public object[] rgData; }
}
