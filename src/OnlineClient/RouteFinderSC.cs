using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BellaRia.Database;

namespace BellaRia.OnlineClient
{
    /// <summary>
    /// Route finder window, shown without a modal state on the main window's thread. Its timer takes
    /// the flights of the main window's route request queue, fills their flight plan waypoints over the
    /// airway network as profile.RouteType says and puts them on the result queue. Setting _StopMe
    /// closes it.
    /// </summary>
    public partial class RouteFinderSC : Form
    {
        public bool _StopMe;
        private Definitions profile = Definitions.Instance;
        private MainDialog main = MainDialog.Instance;
        private Map jetways;

        public RouteFinderSC()
        {
            InitializeComponent();
        }

        private void RouteFinderSC_Load(object sender, EventArgs e)
        {
            timerRoute.Start();
        }

        private void timerRoute_Tick(object sender, EventArgs e)
        {
            if (_StopMe)
            {
                Close();
                return;
            }
            AiAircraft ac;
            while (main._RouteRequestQueue.TryDequeue(out ac))
            {
                try
                {
                    ac.aifp.waypoints = FindRoute(ac.aifp);
                }
                catch (Exception ex)
                {
                    profile.logIt("RouteFinder: " + ac.callsign + " " + ex.Message);
                }
                // Without a route the aircraft's own position is the plan's only waypoint, as on the
                // straight route.
                if (ac.aifp.waypoints.Count == 0) ac.aifp.waypoints.Add(ac.startLoc);
                labelRoute.Text = "Last route: " + ac.callsign + " " + ac.aifp.dicao + " - " + ac.aifp.aicao + ", " + ac.aifp.waypoints.Count + " waypoints";
                main._RouteResultQueue.Enqueue(ac);
            }
            labelQueue.Text = "Route requests waiting: " + main._RouteRequestQueue.Count;
        }

        /// <summary>
        /// ROUTEFINDER: the shortest path over the jetway graph (nodes and edges tables) from the node
        /// closest to the departure to the node closest to the destination. COMPLEX: from the waypoint
        /// within 40 nm of the departure that lies closest to the destination, each step follows the
        /// airway through the current waypoint whose next point comes closest to the destination,
        /// until no step gets closer.
        /// </summary>
        private List<GeoLocation> FindRoute(AiFlightPlan fp)
        {
            GeoLocation dep = new GeoLocation(fp.dplat, fp.dplon), dest = new GeoLocation(fp.aplat, fp.aplon);
            List<GeoLocation> route = new List<GeoLocation>();
            if (profile.RouteType == ROUTING_TYPE.ROUTEFINDER)
            {
                if (jetways == null) jetways = profile.routeDB.ReadWaypointMap();
                jetways.Reset(false);
                jetways.StartNode = jetways.GetClosestNode(dep);
                jetways.EndNode = jetways.GetClosestNode(dest);
                if (jetways.StartNode == null) return route;
                // Airways meet in nodes of the same position; the route passes such a point once.
                foreach (GeoLocation p in new TaxiRouteSearcher().GetShortestPath(jetways))
                    if (route.Count == 0 || GeoCalc.distanceFeet(p, route.Last()) > 0) route.Add(p);
                return route;
            }
            Waypoint wp = profile.routeDB.GetClosestWaypointToTarget(dep, dest, 40, 0);
            while (wp != null)
            {
                route.Add(wp.MyLocation.clone());
                Waypoint next = null;
                foreach (Airway aw in profile.routeDB.GetAirwaysForPoint(wp))
                {
                    aw.SetDirection(wp, dest);
                    Waypoint n = aw.GetNextWaypoint();
                    if (n != null && GeoCalc.distanceFeet(n.MyLocation, dest) < GeoCalc.distanceFeet((next ?? wp).MyLocation, dest)) next = n;
                }
                wp = next;
            }
            return route;
        }
    }
}
