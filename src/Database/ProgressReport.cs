/*
 * Holds the three counts given to its constructor in numberOfApts, numberOfRwys and numberOfWps,
 * as one object.
 */
namespace BellaRia.Database
{
    public class ProgressReport
    {
        public int numberOfApts = 0;
        public int numberOfRwys = 0;
        public int numberOfWps = 0;
        public ProgressReport(int numApts, int numRws, int numWps)
        {
            this.numberOfApts = numApts;
            this.numberOfRwys = numRws;
            this.numberOfWps = numWps;
        }
    }
}
