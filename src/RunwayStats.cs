/*
 * Keeps one lazily created, shared set of runway counters keyed by ICAO; AddRwyStat builds an
 * airport's counter on that airport's first call and forwards each call to it.
 */
using System.Collections.Generic;

namespace BellaRia
{
    /// <summary>
    /// Runway usage counters of every airport, one RunwayUsageCounter per ICAO.
    /// </summary>
    public class RunwayStats
    {
        private static RunwayStats instance;
        public Dictionary<string, RunwayUsageCounter> counters = new Dictionary<string, RunwayUsageCounter>();

        public static RunwayStats Instance
        {
            get
            {
                if (instance == null)
                    instance = new RunwayStats();
                return instance;
            }
        }

        public void AddRwyStat(string icao, string rwId)
        {
            // A call with a null airport or runway is dropped silently, before any counter is
            // created.
            if (icao == null || rwId == null) return;
            if (!counters.TryGetValue(icao, out RunwayUsageCounter counter))
            {
                counter = new RunwayUsageCounter(icao);
                counters.Add(icao, counter);
            }
            counter.AddLandingStat(rwId);
        }
    }
}
