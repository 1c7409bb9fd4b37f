/*
 * Holds per-axis slew rates and velocities along with histories used for smoothing. AverageValue
 * keeps a sliding window of recent inputs, bounded by Definitions.Instance.DampeningFactor, and
 * returns a weighted mean in which the new value counts accuracyFactor times. ClearAverage resets
 * a window to a single value. The Accelerated methods move the stored current rates toward a
 * target in steps that scale with the larger of the two magnitudes.
 */
using System;
using System.Collections.Generic;


namespace BellaRia
{
    public class SlewDataset
    {
        public List<int> dampenForward = new List<int>();
        public List<int> dampenSideways = new List<int>();
        public List<int> dampenVertical = new List<int>();
        public List<double> dampenVerticalMove = new List<double>();

        public int bankrate;
        public int pitchrate;
        public int altrate;
        public int headingrate;
        public int forwardrate;
        public int sidewaysrate;

        public double bankvelocity;
        public double pitchvelocity;
        public double altvelocity;
        public double headingvelocity;
        public double forwardvelocity;
        public double sidewaysvelocity;

        public double currentAltRate;
        public double currentSpeedRate;

        /// <summary>
        /// Once the window holds more than DampeningFactor entries, the oldest is dropped and only
        /// DampeningFactor old values are summed. For example, with history [10, 20], value 40 and
        /// accuracyFactor 2, the result is (10+20+80)/4, which integer division makes 27. With an
        /// empty list and accuracyFactor 0, the division throws DivideByZeroException.
        /// </summary>
        public int AverageValue(List<int> collection, int value, int accuracyFactor)
        {
            int colCount = collection.Count;
            if (colCount > Definitions.Instance.DampeningFactor)
            {
                collection.RemoveAt(0);
                colCount = Definitions.Instance.DampeningFactor;
            }
            int acc = 0;
            for (int i = 0; i < colCount; i++)
                acc = acc + (int)collection[i];
            acc = acc  + accuracyFactor * value;
            collection.Add(value);
            return acc / (accuracyFactor + colCount);
        }
        /// <summary>
        /// Afterwards the next average starts from this single value.
        /// </summary>
        public void ClearAverage(List<int> collection, int value)
        {

            collection.Clear();
            collection.Add(value);
        }
        /// <summary>
        /// Works the same way as the integer overload but without truncation; an empty list with
        /// accuracyFactor 0 divides zero by zero and gives NaN.
        /// </summary>
        public double AverageValue(List<double> collection, double value, int accuracyFactor)
        {
            int colCount = collection.Count;
            if (colCount > Definitions.Instance.DampeningFactor)
            {
                collection.RemoveAt(0);
                colCount = Definitions.Instance.DampeningFactor;
            }
            double acc = 0;
            for (int i = 0; i < colCount; i++)
                acc = acc + collection[i];
            acc = acc + accuracyFactor * value;
            collection.Add(value);
            return acc / (accuracyFactor + colCount);
        }

        /// <summary>
        /// Moves currentAltRate toward target in steps of the larger magnitude of target and
        /// currentAltRate divided by changeFactor, and snaps to target once within one step.
        /// </summary>
        public double AcceleratedAltChange(double target, double changeFactor)
        {
            double diff = Math.Abs(target - currentAltRate);
            // For example, with current 0, target 100 and changeFactor 10, the step is 10 and the
            // method returns 10. When target and current are both 0, the step is 0 and the rate
            // stays at 0.
            double step = Math.Max(Math.Abs(target), Math.Abs(currentAltRate)) / changeFactor;
            if (diff < step) return target;
            if (currentAltRate > target)
                currentAltRate -= step;
            else if (currentAltRate < target)
                currentAltRate += step;
            return currentAltRate;
        }

        /// <summary>
        /// Does for currentSpeedRate what AcceleratedAltChange does for currentAltRate. For
        /// example, with current 50, target -20 and changeFactor 5, the step is 10 and the method
        /// returns 40.
        /// </summary>
        public double AcceleratedSpeedChange(double target, double changeFactor)
        {
            double diff = Math.Abs(target - currentSpeedRate);
            double step = Math.Max(Math.Abs(target), Math.Abs(currentSpeedRate)) / changeFactor;
            if (diff < step) return target;
            if (currentSpeedRate > target)
                currentSpeedRate -= step;
            else if (currentSpeedRate < target)
                currentSpeedRate += step;
            return currentSpeedRate;
        }
    }
}
