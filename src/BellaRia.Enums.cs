/*
 * Declares enumerations with default zero-based values: the traffic states an aircraft moves
 * through, from taxi and takeoff through landing, parking and AI handoff, plus modes for SimAI
 * handling, routing and route calculation.
 */
namespace BellaRia
{
	public enum TRAFFICSTATE
	{
		NONE,
		TAXI_LIVE,
        TAKEOFF_ROLL,
		TAKEOFF,
		ENROUTE,
		LANDING,
        TOUCHDOWN_PREPARED,
        TOUCHDOWN_SET,
        ROLLOUT,
		TAXI_IN,
		PUSHBACK_START,
		PUSHBACK,
		BEFORE_TAXI_OUT,
		TAXI_OUT,
		RUNWAY_CROSSING,
		HOLD_SHORT,
		TAXI_TO_TAKEOFF,
		SPOOL_DOWN,
		PARKED,
		SIMAI_ENROUTE,
		HOLD_FOR_AI,
		HOLD_FOR_USER,
		OUTBOUND,
		OUTBOUND_HANDOFF,
        INBOUND,
        HOVER_TO_LAND,
        HOVER_TO_DEPART_PREPARED,
		HOVER_TO_DEPART,
        SLIDE_TO_DEPART,
        SIMAI_TOUCHDOWN_SET,
        SIMAI_CONFLICT
	}
	
	public enum SIMAI_OPMODE
	{
		NATIVE,
		LLTX
	}

	public enum ROUTING_TYPE
	{
		STRAIGHT,
		COMPLEX,
		ROUTEFINDER
	}

	public enum ROUTE_CALC
	{
		DJIKSTRA,
		ASTAR,
		MELBETRA
	}
}
