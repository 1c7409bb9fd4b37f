/*
 * Pairs an airport's icao string with a tee adjustment in meters.
 */
namespace BellaRia.UserAdjustment
{
    public class AirportCorrection
    {
        public string icao { get; set; }
        public double teeAdjustMeters { get; set; }
    }
}
