/*
 * Holds the list of airport corrections and the list of engine effect adjustments together.
 */
using System.Collections.Generic;

namespace BellaRia.UserAdjustment
{
    public class UserAdjustmentsDB
    {
        public List<AirportCorrection> apCorrections;
        public List<EngineEffectAdjustment> acEngEffectAdjust;
    }


}
