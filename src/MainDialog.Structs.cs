/*
 * Declares the fixed binary layouts and numeric IDs that the MainDialog partial class uses to
 * exchange data with SimConnect (Prepar3D), plus two small helpers. Each struct uses packed
 * sequential layout, so the order and type of its fields fix its byte image, and several embed
 * SimConnect's SIMCONNECT_DATA_XYZ. The enums give fixed request, definition, event, menu and
 * notification-group numbers, with DATA_REQUESTS reserving wide ranges above its sequential
 * entries. Outside the form, a shuffle extension reorders lists in place, and Compressor wraps
 * gzip data behind a 4-byte length prefix that Decompress reads back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Text;
using LockheedMartin.Prepar3D.SimConnect;
using System.Runtime.InteropServices;
using System.Data.SQLite;

namespace BellaRia
{
    public partial class MainDialog : Form
    {
        #region "Struct"
        /// <summary>
        /// Pack = 1 with sequential layout puts the fields back to back with no padding, so a
        /// received block maps onto them byte for byte; reordering, removing or retyping a field
        /// shifts every later offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct acHeadingStruct
        {
            public double heading;
        }
        /// <summary>
        /// simOnGround is a 64-bit long, so the block is 32 bytes: three 8-byte doubles followed by
        /// one 8-byte integer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct acLLAGLStruct
        {
            public double latitude;
            public double longitude;
            public double altitude;
            public long simOnGround;
        };
        /// <summary>
        /// Same first three fields as acLLAGLStruct without the ground flag, giving a 24-byte
        /// block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct acLLAStruct
        {
            public double latitude;
            public double longitude;
            public double altitude;
        };
        /// <summary>
        /// The order here is pitch, bank, heading, unlike the reposition structs, which put heading
        /// first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct acPBHStruct
        {
            public double pitch;
            public double bank;
            public double heading;
        };
        /// <summary>
        /// Doubles and 8-byte Int64 flags are interleaved, so a field's offset depends on every
        /// field above it. For example, latitude through visibility are 17 doubles occupying bytes
        /// 0 to 135, and precipState starts at byte 136.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct acPositionStruct
        {
            public double latitude;
            public double longitude;
            public double altitude;
            public double altAGL;
            public double pitch;
            public double bank;
            public double heading;
            public double speed;
            public double ias;
            public double vs;
            public double velocityBodyX;
            public double velocityBodyY;
            public double velocityBodyZ;
            public double windSpeed;
            public double windDir;
            public double temperature;
            public double visibility;
            public Int64 precipState;
            public Int64 precipRate;
            public Int64 dayOfWeek;
            public Int64 flapsHandlePos;
            public Int64 afterBurnerStage;
            public double gearHandlePos;
            public Int64 isGearRetractable;
            public Int64 onGround;
            public double elevatorPosition;
            public Int64 throttle_1;
            public Int64 throttle_2;
            public Int64 throttle_3;
            public Int64 throttle_4;
            public Int64 mixture_1;
            public Int64 mixture_2;
            public Int64 mixture_3;
            public Int64 mixture_4;
            public Int64 combustion_1;
            public Int64 combustion_2;
            public Int64 combustion_3;
            public Int64 combustion_4;
            public double comActiveFrequency;
            /// <summary>
            /// SIMCONNECT_DATA_XYZ holds three doubles, so this field adds 24 bytes inline.
            /// </summary>
            public SIMCONNECT_DATA_XYZ eyepoint;
            /// <summary>
            /// ByValTStr with SizeConst = 64 stores the string inline as a fixed buffer. The struct
            /// uses the default ANSI character set, so the buffer is 64 bytes, and a longer string
            /// is cut to fit with its terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcAirline;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string flightNumber;
        };
        /// <summary>
        /// After the two 256-character strings, the twelve Int64 values follow the same throttle,
        /// mixture, combustion order as setCombustionStruct, so the two share that 96-byte run.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct acStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string category;
            public double elevatorPosition;
            public Int64 throttle_1;
            public Int64 throttle_2;
            public Int64 throttle_3;
            public Int64 throttle_4;
            public Int64 mixture_1;
            public Int64 mixture_2;
            public Int64 mixture_3;
            public Int64 mixture_4;
            public Int64 combustion_1;
            public Int64 combustion_2;
            public Int64 combustion_3;
            public Int64 combustion_4;
        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct accelStruct
        {
            public double accelerationX;
            public double accelerationY;
            public double accelerationZ;
        }
        /// <summary>
        /// currentWaypoint and the four light fields are Int32, 4 bytes each, unlike the 8-byte
        /// Int64 flags elsewhere, so they take 20 bytes together and offset everything after them
        /// accordingly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct aiDataStruct
        {
            public long etd;
            public long eta;
            public Int64 isUserSim;
            public double latitude;
            public double longitude;
            public double altitude;
            public double altAGL;
            public double groundSpeed;
            public double pitch;
            public double bank;
            public double heading;
            public double velocityBodyX;
            public double velocityBodyY;
            public double velocityBodyZ;
            public double ias;
            public double vs;
            public double maxMach;
            public Int64 engineType;
            public Int64 numberOfEngs;
            public Int64 engCombustion;
            public Int64 throttlePos;
            public Int64 flapsHandlePos;
            public Int64 afterBurnerStage;
            public double gearHandlePos;
            public Int64 isGearRetractable;
            public Int64 isOnGround;
            public double wingSpan;
            public double pushbackOffsetX;
            public double pushbackOffsetY;
            public double pushbackOffsetZ;
            public double staticCgToGround;
            public double staticPitch;
            public Int32 currentWaypoint;
            public Int32 landingLights;
            public Int32 strobe;
            public Int32 navLights;
            public Int32 beacon;
            public double comActiveFrequency;
            public double windDir;
            public SIMCONNECT_DATA_XYZ eyepoint;
            /// <summary>
            /// title is 256 characters while the nine string fields after it are 64 each, so the
            /// strings together take 256 + 9 × 64 = 832 bytes at the end of the block.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcAirline;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcModel;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string flightNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string trafficState;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string fromAirport;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string toAirport;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string assignedRunway;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string assignedParking;
        }
        /// <summary>
        /// Every field is a double, including the port and the on/off style values, so integer
        /// values must be converted to double when filled in and back when read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct cdaGaugeDataTransmitStruct
        {
            public double socketport;
            public double lamptype;
            public double dialogOpen;
        }
        /// <summary>
        /// A single double carries the key-event value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct cdaGaugeKeyEventsStruct
        {
            public double keyEvents;
        }
        /// <summary>
        /// The five strings come first, so with ANSI buffers the numeric fields start at byte 256 +
        /// 256 + 3 × 64 = 704.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct checkObjectStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string title;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string category;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string fromIcao;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string trafficState;
            public double latitude;
            public double longitude;
            public double altAGL;
            public double wingSpan;
            public double pushbackOffsetZ;
            public double staticCgToGround;
            public double staticPitch;
            public Int64 isUserSim;
        }
        /// <summary>
        /// combustion_1 is a double here, while acStruct and setCombustionStruct carry combustion
        /// values as Int64.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct combustionStruct
        {
            public double combustion_1;
            public double rotorRpm_1;
        }
        /// <summary>
        /// One SIMCONNECT_DATA_XYZ, 24 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct enginePositionStruct
        {
            public SIMCONNECT_DATA_XYZ enginePos;
        }
        /// <summary>
        /// Four doubles for exits indexed 0 to 3.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct exitStruct
        {
            public double exitOpen_0;
            public double exitOpen_1;
            public double exitOpen_2;
            public double exitOpen_3;
        }
        /// <summary>
        /// Same layout as nameStruct and as the last three fields of acPositionStruct: atcId,
        /// atcAirline, flightNumber, 64 characters each.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct flightInfoStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcAirline;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string flightNumber;
        }
        /// <summary>
        /// Two doubles, turn velocity first, then translate velocity.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct holdLineStruct
        {
            public double turnVelocity;
            public double translateVelocity;
        };
        /// <summary>
        /// One inline 256-character string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct menuStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string text;
        }
        /// <summary>
        /// Byte-for-byte the same layout as flightInfoStruct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct nameStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string atcAirline;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string flightNumber;
        }
        /// <summary>
        /// Six doubles plus one Int64, 56 bytes, with heading before pitch and bank;
        /// repositionStructPbh below has the identical field list.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct repositionStruct
        {
            public double latitude;
            public double longitude;
            public double altitude;
            public double heading;
            public double pitch;
            public double bank;
            public Int64 onGround;
        };
        /// <summary>
        /// Identical fields and order to repositionStruct, so both marshal to the same 56 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct repositionStructPbh
        {
            public double latitude;
            public double longitude;
            public double altitude;
            public double heading;
            public double pitch;
            public double bank;
            public Int64 onGround;
        };
        /// <summary>
        /// Twelve Int64 values, 96 bytes, grouped as four throttles, four mixtures, then four
        /// combustion values.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct setCombustionStruct
        {
            public Int64 throttle_1;
            public Int64 throttle_2;
            public Int64 throttle_3;
            public Int64 throttle_4;
            public Int64 mixture_1;
            public Int64 mixture_2;
            public Int64 mixture_3;
            public Int64 mixture_4;
            public Int64 combustion_1;
            public Int64 combustion_2;
            public Int64 combustion_3;
            public Int64 combustion_4;
        }
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct setElevatorStruct
        {
            public double elevatorPosition;
        }
        /// <summary>
        /// Four 4-byte ints, 16 bytes in total.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct timeStruct
        {
            public int time;
            public int dayOfYear;
            public int year;
            public int offset;
        };
        /// <summary>
        /// A single double velocity.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct turnStruct
        {
            public double velocity;
        }
        /// <summary>
        /// Three doubles for X, Y and Z velocity.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct veloStruct
        {
            public double velocityX;
            public double velocityY;
            public double velocityZ;
        }
        /// <summary>
        /// Only the Z component, one double.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct zveloStruct
        {
            public double velocityZ;
        }

        #endregion


        #region "Enum"
        /// <summary>
        /// The two explicit values are consecutive: 750 for GAUGE_DATA and 751 for KEY_EVENTS.
        /// </summary>
        enum CLIENT_DATA_ID
        {
            GAUGE_DATA = 0X000002EE,
            KEY_EVENTS = 0X000002EF,
        }

        /// <summary>
        /// Sequential members count up from NO_REQUEST = 0, so HAS_TERR_PROBE_OBJECT_DATA is 48.
        /// Inserting an entry among them renumbers every later sequential entry, and new sequential
        /// entries must stay below 1000 so they don't reach NATIVE_AI_DATA_BASE.
        /// </summary>
        public enum DATA_REQUESTS
        {
            NO_REQUEST = 0,
            REQUEST_GENERIC_REMOVE,
            ONE_SECOND_LOOP,
            USER_DATA_LOOP,
            REQUEST_AC_DATA,
            REQUEST_ALL_AI_DATA,
            REQUEST_AIRPORT_LIST,
            REQUEST_OBJECT_CHECK,
            REQUEST_RELEASE_CONTROL,
            CREATE_PARKED_AIRCRAFT,
            REQUEST_PARKED_AIRCRAFT_DATA,
            CREATE_STATIC_AIRCRAFT,
            REQUEST_STATIC_AIRCRAFT_DATA,
            CREATE_OFFLINE_AIRCRAFT,
            REQUEST_OFFLINE_AIRCRAFT_DATA,
            REPLACE_OFFLINE_AIRCRAFT,
            REPLACE_OFFLINE_AIRCRAFT_DATA,
            CREATE_OFFLINE_ENROUTE_AIRCRAFT,
            REQUEST_OFFLINE_ENROUTE_AIRCRAFT_DATA,
            CREATE_HELIPAD_OBJECT,
            CREATE_HELIPAD_OBJECT_DATA,
            CREATE_LIVE_AIRCRAFT,
            CREATE_SIMAI_AIRCRAFT,
            SWITCH_TO_LIVE_AIRCRAFT,
            SWITCH_TO_SIMAI_AIRCRAFT,
            MOVE_STATIC_AIRCRFAT,
            GE_ONE_SECOND_LOOP,                             //Loop request
            CHANGE_VIEW_LOOP,                               //Loop request
            SYSTEM_STATE,                                   //Loop request
            SET_AI_SLIDERS,
            SET_AI_SLIDERS_ZERO,
            SET_FLIGHTPLAN,
            AC_SET_HEADING,
            MARKER_CREATE,
            TAXILIGHT_CREATE,
            REQUEST_EXIT_OPEN,
            REQUEST_TIME,
            REQUEST_CLIENT_KEY_EVENTS,
            REQUEST_OBSERVER_ALT,
            ATTACH_AI_OBJECT,
            ATTACH_TRACKER_OBJECT,
            CREATE_GROUND_OBJECT,
            GET_ENGINE_POS,
            CREATE_ENGINE_EFFECT,
            CREATE_AI_TRACKER,
            HAS_TAXILIGHT_OBJECT_DATA,
            HAS_TRIPOD_OBJECT_DATA,
            HAS_POIMARKER_OBJECT_DATA,
            HAS_TERR_PROBE_OBJECT_DATA,
            //Placeholder Requests
            NATIVE_AI_DATA_BASE = 0X000003E8, //Native AI Aircraft Loop
            NATIVE_AI_DATA_END = 0X00000BB7,
            /// <summary>
            /// Each BASE/END pair is an inclusive range, and each END is one below the next BASE.
            /// Native AI runs from 1000 to 2999, offline AI from 3000 to 5999, helicopter data from
            /// 6000 to 6999, chaser loops from 7000 to 7999, and chaser creation from 8000 to 8499,
            /// so the chaser-creation range holds 500 values.
            /// </summary>
            OFFLINE_AI_DATA_BASE = 0X00000BB8,
            OFFLINE_AI_DATA_END = 0X0000176F,
            FSX_HELO_DATA_BASE = 0X00001770,
            FSX_HELO_DATA_END = 0X00001B57,      //Request 6000-7000
            AI_CHASER_LOOP_BASE = 0X00001B58,
            AI_CHASER_LOOP_END = 0X00001F3F,     // Request 7000 - 8000
            CREATE_AI_CHASER_BASE = 0X00001F40,
            CREATE_AI_CHASER_END = 0x00002133,   // Request 8000 - 8500
        }
        /// <summary>
        /// Members count up from AC_POSITIONSTRUCT = 0 to CLIENT_KEY_EVENTS = 28. ENG_POS_1 to
        /// ENG_POS_4 are the consecutive values 21 to 24.
        /// </summary>
        public enum DEFINITIONS
        {
            #region "Vars Definitions"
            AC_POSITIONSTRUCT,
            AC_FLIGHTDATA,
            AI_DATASTRUCT,
            AIWAYPOINTS,
            ACNAME,
            AC_DATA,
            AC_HEADING,
            EXITSTRUCT,
            CHECK_OBJECT,
            REPOSITION_STRUCT,
            REPOSITION_STRUCT_PBH,
            TIMEDATA,
            AC_LLAGLSTRUCT,
            AC_PBHSTRUCT,
            AC_LLASTRUCT,
            HELO_COMBUSTION,
            VELOCITY_STRUCT,
            Z_VELOCITY_STRUCT,
            HOLD_LINE_STRUCT,
            RUDDER_STRUCT,
            ENG_COMBUSTION,
            ENG_POS_1,
            ENG_POS_2,
            ENG_POS_3,
            ENG_POS_4,
            CONTROL_SURFACES,
            AVATAR_CONTROL_STRUCT,
            CLIENT_GAUGE_DATA,
            CLIENT_KEY_EVENTS
            #endregion
        }
        /// <summary>
        /// Members number implicitly from PAUSE = 0 to ATC_MENU_0 = 71, so inserting a member
        /// shifts the value of every member after it.
        /// </summary>
        public enum EVENTS
        {
            PAUSE,
            COMS_MENU,
            ADDED_OBJECT,
            REMOVED_OBJECT,
            CRASHED,
            RELOAD_USER_AIRCRAFT,
            SITUATION_RESET,
            AIRCRAFT_LOADED,
            FLIGHT_LOADED,
            SIMSTART,
            FREEZE_LATITUDE_LONGITUDE_TOGGLE,
            FREEZE_ALTITUDE_TOGGLE,
            FREEZE_ATTITUDE_TOGGLE,
            POS_CHANGE,
            SLEW_ON,
            SLEW_OFF,
            AXIS_SLEW_AHEAD_SET,
            AXIS_SLEW_SIDEWAYS_SET,
            AXIS_SLEW_HEADING_SET,
            AXIS_SLEW_ALT_SET,
            AXIS_SLEW_BANK_SET,
            AXIS_SLEW_PITCH_SET,
            AXIS_RUDDER_SET,
            GEAR_UP,
            GEAR_DOWN,
            FLAPS_UP,
            FLAPS_DOWN,
            VIEW_MODE,
            VIEW_RESET,
            PREV_SUB_VIEW,
            NEXT_SUB_VIEW,
            VIEW_COCKPIT_FORWARD,
            VIEW_VIRTUAL_COCKPIT_FORWARD,
            MOUSE_LOOK_TOGGLE,
            PAN_RESET,
            PAN_LEFT,
            PAN_RIGHT,
            PAN_UP,
            PAN_DOWN,
            ZOOM_IN_KEY,
            ZOOM_OUT_KEY,
            ZOOM_IN,
            ZOOM_OUT,
            ZOOM_1X,
            CHASE_DISTANCE_ADD,
            CHASE_DISTANCE_SUB,
            ZULU_YEAR_SET,
            ZULU_DAY_SET,
            ZULU_HOURS_SET,
            ZULU_MINUTES_SET,
            ENGINE_START,
            ENGINE_STOP,
            REQUEST_JETWAY,
            TOGGLE_AIRCRAFT_EXIT,
            TOGGLE_MASTER_BATTERY_ALTERNATOR,
            STROBE_TOGGLE,
            LANDING_TOGGLE,
            BEACON_TOGGLE,
            NAV_TOGGLE,
            TAXI_TOGGLE,
            SPOILERS_SET,
            BRAKES,
            COM_RADIO_SET,
            DISPLAY_INFO,
            MIXTURE_SET,
            ELEVATOR_SET,
            TOGGLE_PUSHBACK,
            TUG_HEADING,
            TUG_SPEED,
            VIEW_ZOOM,
            WEATHERMODE_CHANGED,
            ATC_MENU_0
        }
        /// <summary>
        /// Numbering starts at 200, so SHOW_FLIGHT_INFO is 202. These values stay clear of EVENTS,
        /// whose 72 members end at 71.
        /// </summary>
        public enum MENU_EVENTS
        {
            TOP_MENU = 200,             //  200 Space
            SHOW_FREQUENCIES,           //  201
            SHOW_FLIGHT_INFO
        }
        /// <summary>
        /// Implicit values 0 to 5, GROUP_VIEW first.
        /// </summary>
        public enum NOTIFICATION_GROUPS
        {
            GROUP_VIEW,
            GROUP_TIME,
            GROUP_SLEW,
            GROUP_SYSTEMS,
            GROUP_FREEZE,
            MENU_GROUP
        }
        #endregion
    }

    #region "Other Classes"
    internal static class MyExtensions
    {
        /// <summary>
        /// One Random instance is shared by every Shuffle call rather than being created per call.
        /// </summary>
        private static Random rng = new Random();

        /// <summary>
        /// Performs a Fisher–Yates shuffle in place. It walks n down from Count - 1 to 1 and swaps
        /// element n with a random index k from 0 to n. For three items, position 2 swaps with one
        /// of 0 to 2, then position 1 swaps with 0 or 1. Empty and one-item lists are left
        /// unchanged because the loop never runs.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = rng.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
    public class Compressor
    {
        /// <summary>
        /// The result is a 4-byte length of the uncompressed input, in BitConverter's machine byte
        /// order, followed by the gzip stream. Decompress relies on this layout.
        /// </summary>
        public static byte[] Compress(byte[] buffer)
        {
            MemoryStream ms = new MemoryStream();
            // leaveOpen is true, so closing the GZipStream flushes the gzip trailer into ms
            // without disposing ms, which is still read below.
            GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true);
            zip.Write(buffer, 0, buffer.Length);

            // Close must come before ms is read, or the final compressed block and trailer would
            // be missing from the bytes copied out.
            zip.Close();
            // Rewinds ms after writing so the Read below starts at the first gzip byte.
            ms.Position = 0;

            MemoryStream outStream = new MemoryStream();

            byte[] compressed = new byte[ms.Length];
            ms.Read(compressed, 0, compressed.Length);

            // For example, a 100-byte input that compresses to 40 bytes yields 44 bytes: bytes 0
            // to 3 hold the value 100 and bytes 4 to 43 hold the gzip data.
            byte[] gzBuffer = new byte[compressed.Length + 4];
            System.Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
            // The prefix stores buffer.Length, the original size, not the compressed size, so
            // Decompress can allocate its output before inflating.
            System.Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);
            return gzBuffer;
        }

        /// <summary>
        /// Reads the 4-byte prefix as the output size, copies the remaining bytes into a memory
        /// stream, and inflates them into a buffer of exactly that size. An input shorter than 4
        /// bytes makes BitConverter.ToInt32 throw.
        /// </summary>
        public static byte[] Decompress(byte[] gzBuffer)
        {
            MemoryStream ms = new MemoryStream();
            int msgLength = BitConverter.ToInt32(gzBuffer, 0);
            ms.Write(gzBuffer, 4, gzBuffer.Length - 4);
            byte[] buffer = new byte[msgLength];
            // Writing left the position at the end, so without this rewind GZipStream would find
            // no data.
            ms.Position = 0;
            GZipStream zip = new GZipStream(ms, CompressionMode.Decompress);
            // Read is called repeatedly until the buffer is full or the stream ends.
            int offset = 0;
            int read;
            // The loop ends when the buffer is full or Read returns 0. If the stream ends early,
            // the unfilled tail of the buffer stays zero and the buffer is still returned at the
            // prefixed length.
            while (offset < buffer.Length && (read = zip.Read(buffer, offset, buffer.Length - offset)) > 0)
            {
                offset += read;
            }
            return buffer;
        }
    }
    #endregion
}
