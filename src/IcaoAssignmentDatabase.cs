/*
 * Container that groups the airline, aircraft and airport code lists.
 */
using System.Collections.Generic;

namespace BellaRia
{
    public class IcaoAssignmentDatabase
    {
        public List<AirlineCode> AirlineCodes;
        public List<AircraftCode> AircraftCodes;
        public List<AirportCode> AirportCodes;
    }
}
