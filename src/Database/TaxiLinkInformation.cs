namespace BellaRia.Database
{
    /// <summary>
    /// Row of the taxiwayLink table: a taxi path from one taxi point to another.
    /// </summary>
    public class TaxiLinkInformation
    {
        public string icao;
        public int sourceindex;
        public int targetindex;
        public int type;
        public int rwnum;
        public string taxiWayName;
    }
}
