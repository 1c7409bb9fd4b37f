/*
 * One cloud layer: its cover code and its base height in feet.
 */
namespace BellaRia
{
    public class SkyCondition
    {
        public string skyCover;
        public double cloudBaseFt;
    }
}
