/*
 * Stores a shift along X, Y and Z for an aircraft, named by its title and aircraftFolder.
 */
using System.Xml.Serialization;

namespace BellaRia.UserAdjustment
{
    public class EngineEffectAdjustment
    {
        public string title;
        public string aircraftFolder;

        public double shiftX;
        public double shiftY;
        public double shiftZ;

        /// <summary>
        /// Overwrites every field of this object with the argument's values, so none of the old
        /// values are kept.
        /// </summary>
        public void MergeWith (EngineEffectAdjustment retVal)
        {
            this.title = retVal.title;
            this.aircraftFolder = retVal.aircraftFolder;
            this.shiftX = retVal.shiftX;
            this.shiftY = retVal.shiftY;
            this.shiftZ = retVal.shiftZ;
        }

        /// <summary>
        /// Returns a new object with the same field values, so changing the copy leaves this one
        /// unchanged.
        /// </summary>
        public EngineEffectAdjustment Clone() {
            EngineEffectAdjustment retVal = new EngineEffectAdjustment();

            retVal.title = this.title;
            retVal.aircraftFolder = this.aircraftFolder;
            retVal.shiftX = this.shiftX;
            retVal.shiftY = this.shiftY;
            retVal.shiftZ = this.shiftZ;

            return retVal;
        }
    }


}
