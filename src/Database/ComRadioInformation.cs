/*
 * Holds one radio frequency record for an airport and turns its numeric type code into a readable
 * label.
 */
namespace BellaRia.Database
{
    public class ComRadioInformation
    {
        public string icao;
        public double     frequency;
        public int        type;
        public string     name;

        public string TypeStr
        {
            get
            {
                // Codes 1 to 15 map to fixed labels; for example, type 6 yields TOWER.
                switch (type)
                {
                    case 1:     return "ATIS";
                    case 2:     return "MULTICOM";
                    case 3:     return "UNICOM";
                    case 4:     return "CTAF";
                    case 5:     return "GROUND";
                    case 6:     return "TOWER";
                    case 7:     return "CLEARANCE";
                    case 8:     return "APPROACH";
                    case 9:     return "DEPARTURE";
                    case 10:    return "CENTER";
                    case 11:    return "FSS";
                    case 12:    return "AWOS";
                    case 13:    return "ASOS";
                    case 14:    return "CLEARANCE_PRE_TAXI";
                    case 15:    return "REMOTE_CLEARANCE_DELIVERY";
                    // Any other code, including 0 for an unset field, gives an empty string rather
                    // than an error.
                    default:    return "";
                }
            }
        }

        public ComRadioInformation()
        {
        }

    }

}
