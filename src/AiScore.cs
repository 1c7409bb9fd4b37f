/*
 * Data holder for a candidate model and its score; the three-argument constructor sets only the
 * model name, airline and cargo flag.
 */
namespace BellaRia
{
    public class AiScore
    {
        public string modelName;
        public string icao;
        public string airline;
        public string descript;
        public bool isCargo;
        public double score;

        public AiScore()
        {
        }

        public AiScore(string modelName, string airline, bool isCargo)
        {
            this.modelName = modelName;
            this.airline = airline;
            this.isCargo = isCargo;
        }
    }
}
