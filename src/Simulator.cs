using System.Collections.Generic;
using System.IO;

namespace BellaRia
{
    /// <summary>
    /// An installed simulator: its install folder and its configuration file.
    /// </summary>
    public class Simulator
    {
        public SIMULATOR Sim;
        public string SimDirectory;
        public string ConfigPath;

        public Simulator(SIMULATOR sim, string installPath, string configPath)
        {
            Sim = sim;
            SimDirectory = installPath;
            ConfigPath = configPath;
        }

        /// <summary>
        /// Adds the simulator's SimObjects folders (Airplanes, Rotorcraft, ...) to pathes.
        /// </summary>
        public void GetSimObjectsPaths(List<string> pathes)
        {
            string simObjects = Path.Combine(SimDirectory, "SimObjects");
            if (Directory.Exists(simObjects))
                pathes.AddRange(Directory.GetDirectories(simObjects));
        }
    }
}
