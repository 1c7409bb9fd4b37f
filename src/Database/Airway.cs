/*
 * Walks an airway's ordered waypoint list from a given point in one direction. SetDirection fixes
 * the start index and a step of +1 or -1, GetNextWaypoint then advances one step per call, and the
 * Peek methods read around the current index without moving it.
 */
using System.Collections.Generic;


namespace BellaRia.Database
{
    public class Airway
    {
        // simple container for airway waypoints
        
        public string airwayName;
        public List<Waypoint> waypoints;

        /// <summary>
        /// Current position in waypoints; the step is toadd, which stays 0 until SetDirection runs.
        /// </summary>
        int index;
        int toadd;

        public void SetDirection(Waypoint pnt, GeoLocation target)
        {
            // Forward is the default, also when pnt is not found, in which case index keeps its
            // previous value.
            toadd = 1;

            for (int i = 0; i < waypoints.Count; i++)
            {
                if (waypoints[i].pointname.Equals(pnt.pointname))
                {
                    index = i;

                    // middle of list: check distance to previous and next point, search for closest
                    if (i > 0 && i < waypoints.Count - 1)
                    {
                        double dist1 = GeoCalc.distanceFeet(new GeoLocation(waypoints[i - 1].latitude, waypoints[i - 1].longitude),target);
                        double dist2 = GeoCalc.distanceFeet(new GeoLocation(waypoints[i + 1].latitude, waypoints[i + 1].longitude), target);

                        // Steps toward whichever neighbour is nearer target; for example, a
                        // previous point at 10 NM and a next point at 30 NM gives -1.
                        if (dist1 < dist2) toadd = -1;
                    }
                    // last point in list: search backwards
                    else if (i == waypoints.Count - 1)
                    {
                        toadd = -1;
                    }

                    // Only the first waypoint with a matching name is used.
                    return;
                }

            }
        }
        
        public Waypoint GetNextWaypoint()
        {
            if (toadd == 0) return null;

            int nextIdx = index + toadd;

            // array bounds reached
            if (nextIdx < 0 || nextIdx >= waypoints.Count) return null;

            // if waypoints are more than 1500 NM apart: break
            double dist = GeoCalc.distanceFeet(new GeoLocation(waypoints[index].latitude, waypoints[index].longitude), new GeoLocation(waypoints[nextIdx].latitude, waypoints[nextIdx].longitude));
            // Stops without advancing when the next leg is longer than 1500 NM, so index stays
            // where it is.
            if (dist > 1500 * Definitions.NmInFeet) return null;

            index = nextIdx;
            return waypoints[index];
        }

        public Waypoint PeekCurrentWaypoint()
        {
            return waypoints[index];
        }
        public Waypoint PeekNextWaypoint()
        {
            if (toadd == 0) return null;

            int nextIdx = index + toadd;

            // array bounds reached
            if (nextIdx < 0 || nextIdx >= waypoints.Count) return null;

            // Unlike GetNextWaypoint, no leg-length limit applies here.
            return waypoints[nextIdx];
        }

        public bool ContainsWaypoint(Waypoint wp)
        {
            foreach (Waypoint wpn in waypoints)
            {
                // Matches on name plus exact latitude, so same-named points at other latitudes do
                // not count.
                if (wpn.pointname.Equals(wp.pointname) && wpn.latitude == wp.latitude) return true;
            }

            return false;
        }

    }
}
