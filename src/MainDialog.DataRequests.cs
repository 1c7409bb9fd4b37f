/*
 * Sets up a SimConnect session for the form before any data flows. It wires message handlers on
 * the shared simconnect connection, subscribes to system events and adds a simulator menu. It maps
 * client events to named sim events and places them in notification groups, creates two named
 * client-data areas, and declares data definitions, each bound to a marshalled struct. Nothing is
 * requested here: replies and notifications reach the wired handlers later, when received messages
 * are dispatched. The simconnect field is dereferenced throughout, so it must already hold a live
 * connection.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;
using System.Runtime.InteropServices;
using LockheedMartin.Prepar3D.SimConnect;
using System.Timers;

namespace BellaRia {
    public partial class MainDialog : Form
    {
        /// <summary>
        /// function to initialize all SimConnect calls and data requests
        /// </summary>
        private void initDataRequest()
        {
            // Clears the pause flag at the start of setup, so a fresh session begins as unpaused.
            // Nothing in this method reads the sim's pause state, so the flag only changes again
            // where the Pause event subscribed below is handled.
            SimPaused = false;
            // Every call below shares this one try block and runs in order. A COMException from,
            // for example, the client-data creation skips every data definition after it, and any
            // later use of those definition IDs would find no fields defined.
            try
            {
                //Listen to connect & quit msgs
                simconnect.OnRecvOpen  += new SimConnect.RecvOpenEventHandler(simconnect_OnRecvOpen);
                // Handlers are attached with +=, so calling this method twice on the same
                // connection would attach each handler twice and run it twice for every message.
                simconnect.OnRecvQuit  += new SimConnect.RecvQuitEventHandler(simconnect_OnRecvQuit);

                //exceptions and such
                simconnect.OnRecvSystemState += new SimConnect.RecvSystemStateEventHandler(simconnect_OnRecvSystemState);
                // SimConnect reports many failed calls asynchronously, as exception messages
                // delivered to this handler rather than as a thrown COMException. A bad variable
                // name or unit in the definitions below can therefore surface here, after this
                // method has returned, instead of in the catch at the end.
                simconnect.OnRecvException += new SimConnect.RecvExceptionEventHandler(simconnect_OnRecvException);

                //communicating with the gauge
                simconnect.OnRecvClientData += new SimConnect.RecvClientDataEventHandler(simconnect_OnRecClientData);

                //request direct data
                simconnect.OnRecvSimobjectDataBytype += new SimConnect.RecvSimobjectDataBytypeEventHandler(simconnect_OnRecvSimobjectDataBytype);

                // A subscription only ties a client event ID to a named sim notification. The
                // notification arrives later through OnRecvEvent, wired below, and carries the
                // EVENTS value given here as its ID, which is how the handler tells Pause, Crashed
                // and SimStart apart.
                simconnect.SubscribeToSystemEvent(EVENTS.PAUSE, "Pause");
                simconnect.SubscribeToSystemEvent(EVENTS.CRASHED, "Crashed");
                simconnect.SubscribeToSystemEvent(EVENTS.SIMSTART, "SimStart");

                //subscribe to position change event, which is, by default, not sent
                simconnect.SubscribeToSystemEvent(EVENTS.POS_CHANGE, "PositionChanged");
                // One handler serves every plain event. The Pause, Crashed, SimStart and
                // PositionChanged subscriptions, the menu selections and the mapped client events
                // below all arrive here.
                simconnect.OnRecvEvent += new SimConnect.RecvEventEventHandler(simconnect_OnRecvEvent);

                // Object add and remove notifications use a separate message type that carries the
                // affected object's ID and object type. They therefore get their own handler on
                // the next lines rather than going through OnRecvEvent.
                simconnect.SubscribeToSystemEvent(EVENTS.ADDED_OBJECT, "ObjectAdded");
                simconnect.SubscribeToSystemEvent(EVENTS.REMOVED_OBJECT, "ObjectRemoved");
                simconnect.OnRecvEventObjectAddremove += new SimConnect.RecvEventObjectAddremoveEventHandler(simconnect_OnRecvEventObjectAddremove);

                // Traffic-settings replies come through their own handler, separate from the
                // object data and event handlers.
                simconnect.OnRecvTrafficSettings += new SimConnect.RecvTrafficSettingsEventHandler(simconnect_OnRecvTrafficSettings);

                // AircraftLoaded and FlightLoaded, subscribed just below, carry a file name, so
                // they arrive through this filename handler rather than OnRecvEvent. Wiring it
                // before the subscriptions is harmless, because nothing is dispatched until
                // messages are received later.
                simconnect.OnRecvEventFilename += new SimConnect.RecvEventFilenameEventHandler(simconnect_OnRecvEventFilename);

                // Both load events report the loaded file's name to the filename handler, each
                // under its own EVENTS ID.
                simconnect.SubscribeToSystemEvent(EVENTS.AIRCRAFT_LOADED, "AircraftLoaded");
                simconnect.SubscribeToSystemEvent(EVENTS.FLIGHT_LOADED, "FlightLoaded");

                simconnect.OnRecvGroundInfo += new SimConnect.RecvGroundInfoEventHandler(simconnect_OnRecvGroundInfo);

                // Requests that create simulation objects get the simulator-assigned object ID
                // back through this handler, matched to the request ID that was used.
                simconnect.OnRecvAssignedObjectId += new SimConnect.RecvAssignedObjectIdEventHandler(simconnect_OnRecvAssignedObjectId);

                // Adds a top-level simulator menu item whose selection fires MENU_EVENTS.TOP_MENU.
                // The numbers passed with this item and its sub-items are data values handed back
                // with a selection; this method does not interpret them.
                simconnect.MenuAddItem("BellaRia", MENU_EVENTS.TOP_MENU, 200);
                // Sub-items hang off TOP_MENU, so the parent item must be added first. Selecting a
                // sub-item fires its own MENU_EVENTS ID through the same OnRecvEvent handler.
                simconnect.MenuAddSubItem(MENU_EVENTS.TOP_MENU, "Show available COMs", MENU_EVENTS.SHOW_FREQUENCIES, 201);
                simconnect.MenuAddSubItem(MENU_EVENTS.TOP_MENU, "Show flight info", MENU_EVENTS.SHOW_FLIGHT_INFO, 202);
                // Airport list replies arrive through this handler. It is wired next to the menu
                // code but does not depend on the menu items.
                simconnect.OnRecvAirportList += new SimConnect.RecvAirportListEventHandler(Simconnect_OnRecvAirportList);

                //mapping all Client Events to Add to Notification Groups
                simconnect.MapClientEventToSimEvent(EVENTS.VIEW_MODE, "VIEW_MODE");
                // Mapping makes EVENTS.VIEW_MODE stand for the sim's VIEW_MODE event, so the
                // client can both send it and be told of it. Adding it to GROUP_VIEW with maskable
                // set to false asks for notification without swallowing the event, so the sim
                // still acts on it as usual. Every mapping in this block uses false.
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.VIEW_MODE, false);
                simconnect.MapClientEventToSimEvent(EVENTS.VIEW_VIRTUAL_COCKPIT_FORWARD, "VIEW_VIRTUAL_COCKPIT_FORWARD");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.VIEW_VIRTUAL_COCKPIT_FORWARD, false);
                simconnect.MapClientEventToSimEvent(EVENTS.VIEW_COCKPIT_FORWARD, "VIEW_COCKPIT_FORWARD");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.VIEW_COCKPIT_FORWARD, false);
                simconnect.MapClientEventToSimEvent(EVENTS.VIEW_RESET, "VIEW_RESET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.VIEW_RESET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.PREV_SUB_VIEW, "PREV_SUB_VIEW");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.PREV_SUB_VIEW, false);
                simconnect.MapClientEventToSimEvent(EVENTS.NEXT_SUB_VIEW, "NEXT_SUB_VIEW");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.NEXT_SUB_VIEW, false);
                simconnect.MapClientEventToSimEvent(EVENTS.MOUSE_LOOK_TOGGLE, "MOUSE_LOOK_TOGGLE");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.MOUSE_LOOK_TOGGLE, false);
                simconnect.MapClientEventToSimEvent(EVENTS.PAN_LEFT, "PAN_LEFT");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.PAN_LEFT, false);
                simconnect.MapClientEventToSimEvent(EVENTS.PAN_RIGHT, "PAN_RIGHT");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.PAN_RIGHT, false);
                simconnect.MapClientEventToSimEvent(EVENTS.PAN_UP, "PAN_UP");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.PAN_UP, false);
                simconnect.MapClientEventToSimEvent(EVENTS.PAN_DOWN, "PAN_DOWN");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.PAN_DOWN, false);
                simconnect.MapClientEventToSimEvent(EVENTS.PAN_RESET, "PAN_RESET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.PAN_RESET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.ZOOM_1X, "ZOOM_1X");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.ZOOM_1X, false);
                // Client names and sim names do not always match. ZOOM_IN_KEY maps to ZOOM_PLUS
                // and ZOOM_OUT_KEY to ZOOM_MINUS, which are distinct from ZOOM_IN and ZOOM_OUT
                // below. Handlers see the EVENTS value, so trace by the sim string to know which
                // sim action a client ID drives.
                simconnect.MapClientEventToSimEvent(EVENTS.ZOOM_IN_KEY, "ZOOM_PLUS");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.ZOOM_IN_KEY, false);
                simconnect.MapClientEventToSimEvent(EVENTS.ZOOM_OUT_KEY, "ZOOM_MINUS");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.ZOOM_OUT_KEY, false);
                simconnect.MapClientEventToSimEvent(EVENTS.ZOOM_IN, "ZOOM_IN");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.ZOOM_IN, false);
                simconnect.MapClientEventToSimEvent(EVENTS.ZOOM_OUT, "ZOOM_OUT");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.ZOOM_OUT, false);
                // The chase-distance client events map to the VIEW_CHASE_DISTANCE_SUB and
                // VIEW_CHASE_DISTANCE_ADD sim events, the last two of the nineteen events in
                // GROUP_VIEW.
                simconnect.MapClientEventToSimEvent(EVENTS.CHASE_DISTANCE_SUB, "VIEW_CHASE_DISTANCE_SUB");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.CHASE_DISTANCE_SUB, false);
                simconnect.MapClientEventToSimEvent(EVENTS.CHASE_DISTANCE_ADD, "VIEW_CHASE_DISTANCE_ADD");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_VIEW, EVENTS.CHASE_DISTANCE_ADD, false);
                simconnect.MapClientEventToSimEvent(EVENTS.GEAR_UP, "GEAR_UP");
                // From here the aircraft controls go into GROUP_SYSTEMS. Group membership only
                // decides which group's notification settings apply to an event; moving an event
                // to another group does not change what the event does in the sim.
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.GEAR_UP, false);
                simconnect.MapClientEventToSimEvent(EVENTS.GEAR_DOWN, "GEAR_DOWN");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.GEAR_DOWN, false);
                simconnect.MapClientEventToSimEvent(EVENTS.FLAPS_UP, "FLAPS_UP");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.FLAPS_UP, false);
                // EVENTS.FLAPS_DOWN maps to FLAPS_INCR, so each send or notification moves the
                // flap handle by one notch rather than to full extension. Similarly, EVENTS.BRAKES
                // below maps to PARKING_BRAKES.
                simconnect.MapClientEventToSimEvent(EVENTS.FLAPS_DOWN, "FLAPS_INCR");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.FLAPS_DOWN, false);
                simconnect.MapClientEventToSimEvent(EVENTS.SPOILERS_SET, "SPOILERS_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.SPOILERS_SET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.BRAKES, "PARKING_BRAKES");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.BRAKES, false);
                // COM_RADIO_SET takes its frequency as BCD16 event data, the same encoding the
                // position definitions use to read COM ACTIVE FREQUENCY. For example, 118.30 MHz
                // is passed as 0x1830.
                simconnect.MapClientEventToSimEvent(EVENTS.COM_RADIO_SET, "COM_RADIO_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.COM_RADIO_SET, false);
                // The *_SET events here take their value in the event data when transmitted,
                // unlike the toggles, which need none.
                simconnect.MapClientEventToSimEvent(EVENTS.MIXTURE_SET, "MIXTURE_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.MIXTURE_SET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.ELEVATOR_SET, "ELEVATOR_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.ELEVATOR_SET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.TOGGLE_PUSHBACK, "TOGGLE_PUSHBACK");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.TOGGLE_PUSHBACK, false);
                // The tug client events map to the KEY_TUG_HEADING and KEY_TUG_SPEED sim names, so
                // a search for TUG_HEADING alone finds the client ID but not the sim string.
                simconnect.MapClientEventToSimEvent(EVENTS.TUG_HEADING, "KEY_TUG_HEADING");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.TUG_HEADING, false);
                simconnect.MapClientEventToSimEvent(EVENTS.TUG_SPEED, "KEY_TUG_SPEED");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.TUG_SPEED, false);
                simconnect.MapClientEventToSimEvent(EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, "FREEZE_LATITUDE_LONGITUDE_TOGGLE");
                // The three freeze toggles form GROUP_FREEZE. Because they toggle, sending one
                // twice restores the original state, so a sender must know the current freeze
                // state to know which way a send goes.
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_FREEZE, EVENTS.FREEZE_LATITUDE_LONGITUDE_TOGGLE, false);
                simconnect.MapClientEventToSimEvent(EVENTS.FREEZE_ALTITUDE_TOGGLE, "FREEZE_ALTITUDE_TOGGLE");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_FREEZE, EVENTS.FREEZE_ALTITUDE_TOGGLE, false);
                simconnect.MapClientEventToSimEvent(EVENTS.FREEZE_ATTITUDE_TOGGLE, "FREEZE_ATTITUDE_TOGGLE");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_FREEZE, EVENTS.FREEZE_ATTITUDE_TOGGLE, false);
                simconnect.MapClientEventToSimEvent(EVENTS.SLEW_ON, "SLEW_ON");
                // SLEW_ON and SLEW_OFF set an explicit state rather than toggling, while the six
                // AXIS_SLEW_*_SET events carry an axis value as event data. All eight are in
                // GROUP_SLEW.
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SLEW, EVENTS.SLEW_ON, false);
                simconnect.MapClientEventToSimEvent(EVENTS.SLEW_OFF, "SLEW_OFF");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SLEW, EVENTS.SLEW_OFF, false);
                simconnect.MapClientEventToSimEvent(EVENTS.AXIS_SLEW_AHEAD_SET, "AXIS_SLEW_AHEAD_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SLEW, EVENTS.AXIS_SLEW_AHEAD_SET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.AXIS_SLEW_SIDEWAYS_SET, "AXIS_SLEW_SIDEWAYS_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SLEW, EVENTS.AXIS_SLEW_SIDEWAYS_SET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.AXIS_SLEW_HEADING_SET, "AXIS_SLEW_HEADING_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SLEW, EVENTS.AXIS_SLEW_HEADING_SET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.AXIS_SLEW_ALT_SET, "AXIS_SLEW_ALT_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SLEW, EVENTS.AXIS_SLEW_ALT_SET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.AXIS_SLEW_BANK_SET, "AXIS_SLEW_BANK_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SLEW, EVENTS.AXIS_SLEW_BANK_SET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.AXIS_SLEW_PITCH_SET, "AXIS_SLEW_PITCH_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SLEW, EVENTS.AXIS_SLEW_PITCH_SET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.TOGGLE_MASTER_BATTERY_ALTERNATOR, "TOGGLE_MASTER_BATTERY_ALTERNATOR");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.TOGGLE_MASTER_BATTERY_ALTERNATOR, false);
                // ENGINE_START and ENGINE_STOP map to the sim's automatic start and shutdown
                // events, not to single engine switches.
                simconnect.MapClientEventToSimEvent(EVENTS.ENGINE_START, "ENGINE_AUTO_START");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.ENGINE_START, false);
                simconnect.MapClientEventToSimEvent(EVENTS.ENGINE_STOP, "ENGINE_AUTO_SHUTDOWN");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.ENGINE_STOP, false);
                // The client and sim names differ again: REQUEST_JETWAY maps to TOGGLE_JETWAY, and
                // STROBE_TOGGLE, BEACON_TOGGLE, NAV_TOGGLE and TAXI_TOGGLE each map to a
                // differently worded light toggle.
                simconnect.MapClientEventToSimEvent(EVENTS.REQUEST_JETWAY, "TOGGLE_JETWAY");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.REQUEST_JETWAY, false);
                simconnect.MapClientEventToSimEvent(EVENTS.TOGGLE_AIRCRAFT_EXIT, "TOGGLE_AIRCRAFT_EXIT");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.TOGGLE_AIRCRAFT_EXIT, false);
                simconnect.MapClientEventToSimEvent(EVENTS.STROBE_TOGGLE, "STROBES_TOGGLE");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.STROBE_TOGGLE, false);
                simconnect.MapClientEventToSimEvent(EVENTS.LANDING_TOGGLE, "LANDING_LIGHTS_TOGGLE");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.LANDING_TOGGLE, false);
                simconnect.MapClientEventToSimEvent(EVENTS.BEACON_TOGGLE, "TOGGLE_BEACON_LIGHTS");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.BEACON_TOGGLE, false);
                simconnect.MapClientEventToSimEvent(EVENTS.NAV_TOGGLE, "TOGGLE_NAV_LIGHTS");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.NAV_TOGGLE, false);
                simconnect.MapClientEventToSimEvent(EVENTS.TAXI_TOGGLE, "TOGGLE_TAXI_LIGHTS");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.TAXI_TOGGLE, false);
                // Despite its client name, EVENTS.AXIS_RUDDER_SET maps to RUDDER_SET, not to an
                // AXIS_ sim event.
                simconnect.MapClientEventToSimEvent(EVENTS.AXIS_RUDDER_SET, "RUDDER_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.AXIS_RUDDER_SET, false);
                // The four zulu setters form GROUP_TIME. Each sets one date or time component from
                // its event data, so setting a full date and time takes one send per component.
                simconnect.MapClientEventToSimEvent(EVENTS.ZULU_YEAR_SET, "ZULU_YEAR_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_TIME, EVENTS.ZULU_YEAR_SET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.ZULU_DAY_SET, "ZULU_DAY_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_TIME, EVENTS.ZULU_DAY_SET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.ZULU_HOURS_SET, "ZULU_HOURS_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_TIME, EVENTS.ZULU_HOURS_SET, false);
                simconnect.MapClientEventToSimEvent(EVENTS.ZULU_MINUTES_SET, "ZULU_MINUTES_SET");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_TIME, EVENTS.ZULU_MINUTES_SET, false);
                // RELOAD_USER_AIRCRAFT joins GROUP_SYSTEMS as the last of the fifty-eight
                // client-event mappings in this method.
                simconnect.MapClientEventToSimEvent(EVENTS.RELOAD_USER_AIRCRAFT, "RELOAD_USER_AIRCRAFT");
                simconnect.AddClientEventToNotificationGroup(NOTIFICATION_GROUPS.GROUP_SYSTEMS, EVENTS.RELOAD_USER_AIRCRAFT, false);

                //Register client data + set DEFINITIONS BEGIN
                simconnect.MapClientDataNameToID("LLTXGaugeData", CLIENT_DATA_ID.GAUGE_DATA);
                // Defines the gauge area as a single block at offset 0, sized to the marshalled
                // size of cdaGaugeDataTransmitStruct. The bytes are copied as they are, so the
                // gauge's own structure must have the same size and byte layout; adding or
                // reordering a field on one side only garbles what the other side reads.
                simconnect.AddToClientDataDefinition(DEFINITIONS.CLIENT_GAUGE_DATA, 0, (uint)Marshal.SizeOf(typeof(cdaGaugeDataTransmitStruct)), 0, SimConnect.SIMCONNECT_UNUSED);
                // Called on the form rather than on simconnect, with the same definition ID and
                // struct type, so the struct paired with this client definition is the one whose
                // size was just declared.
                this.RegisterClientDataDefineStruct<cdaGaugeDataTransmitStruct>(DEFINITIONS.CLIENT_GAUGE_DATA);
                // Creates the area with the same struct size. The name mapped above is what ties
                // this area to the gauge, which must use the identical name, and DEFAULT leaves
                // the area writable rather than read-only.
                simconnect.CreateClientData(CLIENT_DATA_ID.GAUGE_DATA, (uint)Marshal.SizeOf(typeof(cdaGaugeDataTransmitStruct)), SIMCONNECT_CREATE_CLIENT_DATA_FLAG.DEFAULT);

                // The key-events area repeats the same three steps under its own name, client-data
                // ID and definition ID. Each area is sized from its own struct, so the two structs
                // can change independently.
                simconnect.MapClientDataNameToID("LLTXKeyEvents", CLIENT_DATA_ID.KEY_EVENTS);
                simconnect.AddToClientDataDefinition(DEFINITIONS.CLIENT_KEY_EVENTS, 0, (uint)Marshal.SizeOf(typeof(cdaGaugeKeyEventsStruct)), 0, SimConnect.SIMCONNECT_UNUSED);
                this.RegisterClientDataDefineStruct<cdaGaugeKeyEventsStruct>(DEFINITIONS.CLIENT_KEY_EVENTS);
                simconnect.CreateClientData(CLIENT_DATA_ID.KEY_EVENTS, (uint)Marshal.SizeOf(typeof(cdaGaugeKeyEventsStruct)), SIMCONNECT_CREATE_CLIENT_DATA_FLAG.DEFAULT);

                //see, definition has to meet struct exactly
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "Plane Altitude", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "PLANE ALT ABOVE GROUND", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Although the variable names say DEGREES, pitch, bank and heading are requested
                // in radians, and SimConnect converts to the unit given. A true heading of 90
                // degrees arrives as about 1.5708.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "PLANE PITCH DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "PLANE BANK DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "PLANE HEADING DEGREES TRUE", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GROUND VELOCITY", "knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "AIRSPEED INDICATED", "knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Vertical speed is requested in feet per second, not per minute, so a climb of
                // 1000 feet per minute arrives as about 16.67.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "VERTICAL SPEED", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The three body velocities are along the aircraft's own axes rather than north,
                // east and up, so they change with heading while ground velocity does not.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "VELOCITY BODY X", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "VELOCITY BODY Y", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "VELOCITY BODY Z", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "AMBIENT WIND VELOCITY", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "AMBIENT WIND DIRECTION", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "AMBIENT TEMPERATURE", "Celsius", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "AMBIENT VISIBILITY", "Meters", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Precipitation state and rate are requested with Mask and Enum units as INT64, so
                // they arrive as raw integer codes with no conversion applied.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "AMBIENT PRECIP STATE", "Mask", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "AMBIENT PRECIP RATE", "Enum", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "LOCAL DAY OF WEEK", "number", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "FLAPS HANDLE INDEX", "Number", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Bool variables requested as INT64 arrive as 0 or 1, each taking a full eight
                // bytes.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "TURB ENG AFTERBURNER:1", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GEAR TOTAL PCT EXTENDED", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "IS GEAR RETRACTABLE", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Throttle, mixture and combustion percentages are requested as INT64, so they
                // arrive as whole numbers and any fraction of a percent is lost.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG COMBUSTION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG COMBUSTION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG COMBUSTION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "GENERAL ENG COMBUSTION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // BCD16 packs the four digits after the leading 1 into hex nibbles, returned here
                // as a double. For example, 121.50 MHz reads as 0x2150, which is 8528.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "COM ACTIVE FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // XYZ fills three consecutive doubles, 24 bytes, so the struct needs a
                // three-double member at this point.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "EYEPOINT POSITION", "feet", SIMCONNECT_DATATYPE.XYZ, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // String variables take null units. STRING64 reserves a fixed 64 bytes whatever
                // the text length, so each of these three struct members must be a fixed 64-byte
                // buffer for the struct's total size to match the definition's 528 bytes.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "ATC ID", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "ATC AIRLINE", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_POSITIONSTRUCT, "ATC FLIGHT NUMBER", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Registration follows the last added field, binding the finished definition to
                // acPositionStruct so data received for AC_POSITIONSTRUCT is handed to the
                // handlers as that type.
                simconnect.RegisterDataDefineStruct<acPositionStruct>(DEFINITIONS.AC_POSITIONSTRUCT);

                // AC_FLIGHTDATA here and ACNAME below hold the same three strings in the same
                // order, 192 bytes each. They are registered to different structs, so each
                // definition ID returns its own type.
                simconnect.AddToDataDefinition(DEFINITIONS.AC_FLIGHTDATA, "ATC ID", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_FLIGHTDATA, "ATC AIRLINE", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_FLIGHTDATA, "ATC FLIGHT NUMBER", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<flightInfoStruct>(DEFINITIONS.AC_FLIGHTDATA);

                //AI Traffic Struct
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "AI TRAFFIC ETD", "seconds", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "AI TRAFFIC ETA", "seconds", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "IS USER SIM", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "Plane Altitude", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "PLANE ALT ABOVE GROUND", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "GROUND VELOCITY", "knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "PLANE PITCH DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "PLANE BANK DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "PLANE HEADING DEGREES TRUE", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "VELOCITY BODY X", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "VELOCITY BODY Y", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "VELOCITY BODY Z", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "AIRSPEED INDICATED", "knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "VERTICAL SPEED", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "DESIGN SPEED VC", "knots", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "ENGINE TYPE", "Enum", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "NUMBER OF ENGINES", "Number", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "GENERAL ENG COMBUSTION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "FLAPS HANDLE INDEX", "Number", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "TURB ENG AFTERBURNER:1", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "GEAR TOTAL PCT EXTENDED", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "IS GEAR RETRACTABLE", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "WING SPAN", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "PUSHBACK CONTACTX", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "PUSHBACK CONTACTY", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "PUSHBACK CONTACTZ", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "STATIC CG TO GROUND", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "STATIC PITCH", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The three INT64, fourteen FLOAT64, nine mixed eight-byte and six FLOAT64 fields
                // before this point end at byte 256. These five INT32 fields take 4 bytes each,
                // bytes 256 to 276, so the FLOAT64 after them starts at byte 276, and aiDataStruct
                // must place its members to match.
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "AI CURRENT WAYPOINT", "Number", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "LIGHT LANDING", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "LIGHT STROBE", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "LIGHT BEACON", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "LIGHT NAV", "Bool", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "COM ACTIVE FREQUENCY:1", "Frequency BCD16", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "AMBIENT WIND DIRECTION", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "EYEPOINT POSITION", "feet", SIMCONNECT_DATATYPE.XYZ, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // TITLE reserves 256 bytes and the ten ATC and traffic strings after it 64 bytes
                // each, bringing the whole AI definition to 1212 bytes.
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "ATC AIRLINE", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "ATC MODEL", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "ATC ID", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "ATC TYPE", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "ATC FLIGHT NUMBER", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // The traffic state, airports, runway and parking arrive as fixed 64-byte strings,
                // not codes, so comparing them means comparing text.
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "AI TRAFFIC STATE", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "AI TRAFFIC FROMAIRPORT", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "AI TRAFFIC TOAIRPORT", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "AI TRAFFIC ASSIGNED RUNWAY", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AI_DATASTRUCT, "AI TRAFFIC ASSIGNED PARKING", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                // Binds the 1212-byte AI layout to aiDataStruct so replies carrying this
                // definition ID are marshalled into that type.
                simconnect.RegisterDataDefineStruct<aiDataStruct>(DEFINITIONS.AI_DATASTRUCT);

                simconnect.AddToDataDefinition(DEFINITIONS.ACNAME, "ATC ID", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.ACNAME, "ATC AIRLINE", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.ACNAME, "ATC FLIGHT NUMBER", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<nameStruct>(DEFINITIONS.ACNAME);

                // Two STRING256 and three STRING64 fields fill the first 704 bytes, then seven
                // FLOAT64 and one INT64 follow, for 768 bytes in all. IS USER SIM comes last, so a
                // single reply can tell the user's aircraft from other objects.
                simconnect.AddToDataDefinition(DEFINITIONS.CHECK_OBJECT, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.CHECK_OBJECT, "CATEGORY", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.CHECK_OBJECT, "ATC ID", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.CHECK_OBJECT, "AI TRAFFIC FROMAIRPORT", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.CHECK_OBJECT, "AI TRAFFIC STATE", null, SIMCONNECT_DATATYPE.STRING64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.CHECK_OBJECT, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.CHECK_OBJECT, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.CHECK_OBJECT, "PLANE ALT ABOVE GROUND", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.CHECK_OBJECT, "WING SPAN", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.CHECK_OBJECT, "PUSHBACK CONTACTZ", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.CHECK_OBJECT, "STATIC CG TO GROUND", "Feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.CHECK_OBJECT, "STATIC PITCH", "Radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.CHECK_OBJECT, "IS USER SIM", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<checkObjectStruct>(DEFINITIONS.CHECK_OBJECT);

                //AI Waypoints request
                simconnect.AddToDataDefinition(DEFINITIONS.AIWAYPOINTS, "AI WAYPOINT LIST", "number", SIMCONNECT_DATATYPE.WAYPOINT, 0.0f, SimConnect.SIMCONNECT_UNUSED);

                //AC Struct for simple physics
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "TITLE", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "CATEGORY", null, SIMCONNECT_DATATYPE.STRING256, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "GENERAL ENG COMBUSTION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "GENERAL ENG COMBUSTION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "GENERAL ENG COMBUSTION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_DATA, "GENERAL ENG COMBUSTION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<acStruct>(DEFINITIONS.AC_DATA);

                //heading request
                simconnect.AddToDataDefinition(DEFINITIONS.AC_HEADING, "PLANE HEADING DEGREES TRUE", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<acHeadingStruct>(DEFINITIONS.AC_HEADING);

                //Struct for exit animation
                simconnect.AddToDataDefinition(DEFINITIONS.EXITSTRUCT, "EXIT OPEN:0", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.EXITSTRUCT, "EXIT OPEN:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.EXITSTRUCT, "EXIT OPEN:2", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.EXITSTRUCT, "EXIT OPEN:3", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<exitStruct>(DEFINITIONS.EXITSTRUCT);

                //position reset struct
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT, "Plane Altitude", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT, "PLANE HEADING DEGREES TRUE", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT, "PLANE PITCH DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT, "PLANE BANK DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<repositionStruct>(DEFINITIONS.REPOSITION_STRUCT);

                // The same seven fields in the same order as REPOSITION_STRUCT, but under a
                // separate definition ID bound to repositionStructPbh, so each reply marshals to
                // its own struct type.
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT_PBH, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT_PBH, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT_PBH, "Plane Altitude", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT_PBH, "PLANE HEADING DEGREES TRUE", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT_PBH, "PLANE PITCH DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT_PBH, "PLANE BANK DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.REPOSITION_STRUCT_PBH, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<repositionStructPbh>(DEFINITIONS.REPOSITION_STRUCT_PBH);

                //ground struct
                simconnect.AddToDataDefinition(DEFINITIONS.AC_LLAGLSTRUCT, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_LLAGLSTRUCT, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_LLAGLSTRUCT, "PLANE ALT ABOVE GROUND", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_LLAGLSTRUCT, "SIM ON GROUND", "Bool", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<acLLAGLStruct>(DEFINITIONS.AC_LLAGLSTRUCT);

                //ac LLA struct
                simconnect.AddToDataDefinition(DEFINITIONS.AC_LLASTRUCT, "Plane Latitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_LLASTRUCT, "Plane Longitude", "degrees", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_LLASTRUCT, "Plane Altitude", "feet", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<acLLAStruct>(DEFINITIONS.AC_LLASTRUCT);

                //pitch, bank, heading struct
                simconnect.AddToDataDefinition(DEFINITIONS.AC_PBHSTRUCT, "PLANE PITCH DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_PBHSTRUCT, "PLANE BANK DEGREES", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AC_PBHSTRUCT, "PLANE HEADING DEGREES TRUE", "radians", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<acPBHStruct>(DEFINITIONS.AC_PBHSTRUCT);

                //time sync struct
                simconnect.AddToDataDefinition(DEFINITIONS.TIMEDATA, "ZULU TIME", "seconds", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.TIMEDATA, "ZULU DAY OF YEAR", "Number", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.TIMEDATA, "ZULU YEAR", "Number", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.TIMEDATA, "TIME ZONE OFFSET", "seconds", SIMCONNECT_DATATYPE.INT32, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<timeStruct>(DEFINITIONS.TIMEDATA);

                //combustion struct for helicopters
                simconnect.AddToDataDefinition(DEFINITIONS.HELO_COMBUSTION, "GENERAL ENG COMBUSTION:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.HELO_COMBUSTION, "ROTOR RPM PCT:1", "Percent", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<combustionStruct>(DEFINITIONS.HELO_COMBUSTION);

                //z-velocity struct
                simconnect.AddToDataDefinition(DEFINITIONS.Z_VELOCITY_STRUCT, "VELOCITY BODY Z", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<zveloStruct>(DEFINITIONS.Z_VELOCITY_STRUCT);

                //engine position structs
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_POS_1, "STRUCT ENGINE POSITION:1", "feet", SIMCONNECT_DATATYPE.XYZ, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<enginePositionStruct>(DEFINITIONS.ENG_POS_1);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_POS_2, "STRUCT ENGINE POSITION:2", "feet", SIMCONNECT_DATATYPE.XYZ, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<enginePositionStruct>(DEFINITIONS.ENG_POS_2);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_POS_3, "STRUCT ENGINE POSITION:3", "feet", SIMCONNECT_DATATYPE.XYZ, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<enginePositionStruct>(DEFINITIONS.ENG_POS_3);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_POS_4, "STRUCT ENGINE POSITION:4", "feet", SIMCONNECT_DATATYPE.XYZ, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<enginePositionStruct>(DEFINITIONS.ENG_POS_4);

                //velo struct
                simconnect.AddToDataDefinition(DEFINITIONS.VELOCITY_STRUCT, "VELOCITY BODY X", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.VELOCITY_STRUCT, "VELOCITY BODY Y", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.VELOCITY_STRUCT, "VELOCITY BODY Z", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<veloStruct>(DEFINITIONS.VELOCITY_STRUCT);

                // for avatar/slew movement
                simconnect.AddToDataDefinition(DEFINITIONS.AVATAR_CONTROL_STRUCT, "ACCELERATION BODY X", "feet per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AVATAR_CONTROL_STRUCT, "ACCELERATION BODY Y", "feet per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.AVATAR_CONTROL_STRUCT, "ACCELERATION BODY Z", "feet per second squared", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<accelStruct>(DEFINITIONS.AVATAR_CONTROL_STRUCT);

                // holdline struct
                simconnect.AddToDataDefinition(DEFINITIONS.HOLD_LINE_STRUCT, "ROTATION VELOCITY BODY Y", "Radians per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.HOLD_LINE_STRUCT, "VELOCITY BODY X", "feet per second", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<holdLineStruct>(DEFINITIONS.HOLD_LINE_STRUCT);

                //rudder struct for turning aircraft off ground
                simconnect.AddToDataDefinition(DEFINITIONS.RUDDER_STRUCT, "RUDDER PEDAL POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<turnStruct>(DEFINITIONS.RUDDER_STRUCT);

                //combustion/throttle struct
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG THROTTLE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG THROTTLE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG THROTTLE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG THROTTLE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG MIXTURE LEVER POSITION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG MIXTURE LEVER POSITION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG MIXTURE LEVER POSITION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG MIXTURE LEVER POSITION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG COMBUSTION:1", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG COMBUSTION:2", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG COMBUSTION:3", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.AddToDataDefinition(DEFINITIONS.ENG_COMBUSTION, "GENERAL ENG COMBUSTION:4", "Percent", SIMCONNECT_DATATYPE.INT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<setCombustionStruct>(DEFINITIONS.ENG_COMBUSTION);

                //control surfaces struct for sim pilot
                simconnect.AddToDataDefinition(DEFINITIONS.CONTROL_SURFACES, "ELEVATOR POSITION", "Position", SIMCONNECT_DATATYPE.FLOAT64, 0.0f, SimConnect.SIMCONNECT_UNUSED);
                simconnect.RegisterDataDefineStruct<setElevatorStruct>(DEFINITIONS.CONTROL_SURFACES);

                //interpolate data request
                simconnect.OnRecvSimobjectData += new SimConnect.RecvSimobjectDataEventHandler(simconnect_OnRecvSimobjectData);
            }
            catch (COMException ex)
            {
                // Only the message is logged. The connection is not closed and handlers or
                // definitions added before the failure stay in place, so a partial setup remains
                // active.
                profile.logIt(ex.Message);
            }
        }
    }
}
