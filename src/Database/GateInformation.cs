/*
 * Holds one gate or parking spot record for an airport as plain public fields: position, heading,
 * radius, offsets, and airline and parking type strings, with no behaviour of its own.
 */
namespace BellaRia.Database
{
    public class GateInformation
    {
        public string icao;
        public string description;
        public double latitude;
        public double longitude;
        public double altitude;
        public double heading;
        public double radius;
        public double teeOffset_1;
        public double teeOffset_2;
        public double teeOffset_3;
        public double teeOffset_4;
        public string airlineCodes;
        public string parkingType;
        public int index;

        public GateInformation()
        {
        }

    }
}
