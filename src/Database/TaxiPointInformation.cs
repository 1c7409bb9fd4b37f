namespace BellaRia.Database
{
    /// <summary>
    /// Row of the taxiwaypoint table. A type of 2 marks a hold-short point.
    /// </summary>
    public class TaxiPointInformation
    {
        public string icao;
        public int index;
        public double latitude;
        public double longitude;
        public int flag;
        public int type;
    }
}
