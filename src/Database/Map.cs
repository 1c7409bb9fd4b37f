/*
 * Holds one airport's taxi graph (Nodes, Gates, Helipads, Runways) and answers location queries
 * over it: the nearest node, gate, helipad or runway point, which taxiways meet a position, and
 * which parking spot to hand out. GetClosestEdges is the main entry for positions. It tries a
 * runway search, then a gate search, then a plain radius scan, using recursive Find* helpers that
 * walk Node.Connections. Those helpers share the visited list, which is cleared before each walk,
 * so two searches on one Map must not run at the same time. Some walks rename unnamed edges that
 * end at a gate, and that change stays in the graph.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BellaRia.Database
{
    public class Map
    {
        public string icao;
        /// <summary>
        /// Shared random source for the pick in GetClosestGate and for the tugmodel choice.
        /// </summary>
        private Random rnd = new Random();
        public List<Node> Nodes { get; set; } = new List<Node>();
        public List<Node> Gates { get; set; } = new List<Node>();
        public List<Node> Helipads { get; set; } = new List<Node>();
        public List<GeoLocation> RunwayPoints { get; set; } = new List<GeoLocation>();
        public Dictionary<string, Runway> Runways { get; set; } = new Dictionary<string, Runway>();
        public List<Node> ShortestPath { get; set; } = new List<Node>();

        /// <summary>
        /// Nodes already walked by the current Find* search; it lives on the Map so the recursive
        /// helpers can share it, and it is cleared before each new walk.
        /// </summary>
        private List<Node> visited = new List<Node>();

        public Node StartNode { get; set; }
        public Node EndNode { get; set; }

        public int UpdateCount { get; set; }
        public GeoLocation Location { get; set; }
        public bool isCivillian { get; set; }
        public bool isMiliatry { get; set; }
        public bool hasSlopedRunway { get; set; }
        public double RunwayLength { get; set; }

        /// <summary>
        /// Clears the route endpoints and ShortestPath and resets each node; Gates are always reset
        /// with false, while Nodes get the caller's ignoreRunways flag.
        /// </summary>
        public void Reset(bool ignoreRunways)
        {
            StartNode = null;
            EndNode = null;
            foreach (Node n in Nodes)
                n.Reset(ignoreRunways);
            foreach (Node n in Gates)
                n.Reset(false);
            ShortestPath.Clear();
        }
        /// <summary>
        /// Linear scan for the node nearest to loc within radiusFeet, inclusive; returns null if no
        /// node is that close or Nodes is empty. On equal distances the first node in list order
        /// stays, since only a strictly smaller d replaces it.
        /// </summary>
        public Node GetClosestNode(GeoLocation loc, double radiusFeet)
        {
            double closestDistance = 0;
            Node closestNode = null;
            foreach (Node n in Nodes)
            {
                double d = GeoCalc.distanceFeet(loc, n.Point);
                if (d <= radiusFeet)
                {
                    if (closestNode == null || d < closestDistance)
                    {
                        closestDistance = d;
                        closestNode = n;
                    }
                }
            }
            return closestNode;
        }

        /// <summary>
        /// Same scan as GetClosestNode, but a node only counts when the bearing from loc to it,
        /// rounded to whole degrees, equals the rounded heading: bearing 89.6 and heading 90.4 both
        /// round to 90 and match, while bearing 89.4 rounds to 89 and is skipped.
        /// </summary>
        public Node GetClosestNodeDirectional(GeoLocation loc, double radiusFeet, double heading)
        {
            double closestDistance = 0;
            Node closestNode = null;
            foreach (Node n in Nodes)
            {
                double bearing = GeoCalc.degreeBearing(loc, n.Point);
                if (Math.Round(bearing) != Math.Round(heading))
                    continue;
                double d = GeoCalc.distanceFeet(loc, n.Point);
                if (d <= radiusFeet)
                {
                    if (closestNode == null || d < closestDistance)
                    {
                        closestDistance = d;
                        closestNode = n;
                    }
                }
            }
            return closestNode;
        }

        /// <summary>
        /// Finds the taxiways reachable at loc, one edge per distinct TaxiWayName, and appends them
        /// to retList. Returns a label for the spot (the runway's GetLabel result or the nearest
        /// gate's StrId), or null. The three stages run in order, and each later stage runs only if
        /// the earlier ones found no edge.
        /// </summary>
        public string GetClosestEdges(GeoLocation loc, List<Edge> retList, List<Edge> gateNodes)
        {
            // Keyed by TaxiWayName so each taxiway appears once; in the first two stages the first
            // edge added for a name wins.
            Dictionary<string, Edge> edgeDictionary = new Dictionary<string, Edge>();
            bool onRunway = false;

            string onRunwayStr = null;
            string gateId = null;

            foreach (Runway r in Runways.Values)
            {
                // Only runways whose Label starts with a digit are considered: a label such as 27L
                // gives 27 and is kept, while a label starting with a letter gives an empty string
                // and is skipped.
                string IntValue = new string(r.Label.TakeWhile(c => char.IsDigit(c)).ToArray());
                if (IntValue.Length == 0)
                    continue; // no runway -> ignore
                double cLength = GeoCalc.distanceFeet(r.start, r.end);
                if (cLength > 1000) // Ignored the really short runway
                    if (r.IsLocationOnRunway(loc))
                    {
                        onRunway = true;
                        onRunwayStr = r.Label;
                        // gateId becomes this runway's label for the position; the gate stage
                        // below replaces it if no taxiway edge is found.
                        gateId = r.GetLabel(loc);
                        break;
                    }
            }

            // make sure, that we found a junction, if we are on runway
            if (onRunway && onRunwayStr != null)
            {
                // The nearest Type 2 node is taken from all Nodes, not only from the runway just
                // matched.
                Node runwayPoint = GetClosestRunwayPoint(loc);
                if (runwayPoint != null)
                {
                    List<Edge> taxiways = new List<Edge>();
                    // visited must be empty before each walk, or nodes left over from an earlier
                    // search would stop the recursion early.
                    visited.Clear();
                    FindTaxiConnectionsForRunway(runwayPoint, onRunwayStr, taxiways);
                    foreach (Edge taxiEdge in taxiways)
                    {
                        if (taxiEdge != null && !edgeDictionary.ContainsKey(taxiEdge.TaxiWayName))
                            edgeDictionary.Add(taxiEdge.TaxiWayName, taxiEdge);
                    }
                }
            }

            // Gate stage: gateId takes the nearest gate's StrId even when that gate is beyond 200
            // feet and no edges are searched.
            if (edgeDictionary.Count == 0)
            {
                Node gateNode = GetClosestGate(loc);
                if (gateNode != null)
                {
                    gateId = gateNode.StrId;
                    double length = GeoCalc.distanceFeet(loc, gateNode.Point);
                    if (length <= 200)
                    {
                        List<Edge> taxiways = new List<Edge>();
                        visited.Clear();
                        // The gate's first connection goes into gateNodes for the caller, so the
                        // gate needs at least one connection here.
                        gateNodes.Add(gateNode.Connections[0]);
                        FindTaxiConnectionsForGate(gateNode, taxiways);
                        foreach (Edge taxiEdge in taxiways)
                        {
                            if (taxiEdge != null && !edgeDictionary.ContainsKey(taxiEdge.TaxiWayName))
                                edgeDictionary.Add(taxiEdge.TaxiWayName, taxiEdge);
                        }
                    }
                }
            }

            // try to find edge from geometric way, when all failed
            if (edgeDictionary.Count == 0)
            {
                // Every node within 1000 feet contributes its named edges, and for each name the
                // edge whose ConnectedNode is closest to loc is kept: two edges of one name ending
                // 300 and 120 feet away leave the 120-foot one.
                foreach (Node n in Nodes)
                {
                    double d = GeoCalc.distanceFeet(loc, n.Point);
                    if (d <= 1000)
                    {
                        foreach (Edge edg in n.Connections)
                        {
                            if (edg != null && edg.TaxiWayName != null && edg.TaxiWayName.Length > 0)
                            {
                                Edge edg2;
                                if (edgeDictionary.TryGetValue(edg.TaxiWayName, out edg2))
                                {
                                    double l2 = GeoCalc.distanceFeet(loc, edg2.ConnectedNode.Point);
                                    double l1 = GeoCalc.distanceFeet(loc, edg.ConnectedNode.Point);
                                    if (l1 < l2)
                                        edgeDictionary[edg.TaxiWayName] = edg;
                                }
                                else
                                {
                                    edgeDictionary.Add(edg.TaxiWayName, edg);
                                }
                            }
                        }
                    }
                }
            }
            // retList is appended to, not cleared, so entries already in it stay.
            retList.AddRange(edgeDictionary.Values.ToList());
            return gateId;
        }

        /// <summary>
        /// Names edg after the first qualifying runway (digit-led label, longer than 1000 feet)
        /// that contains either end, checking ConnectedNode before SourceNode; the name is GetLabel
        /// for that end's point. If no runway matches, TaxiWayName is left unchanged.
        /// </summary>
        public void SetRunwayNameForEdge(Edge edg)
        {
            foreach (Runway r in Runways.Values)
            {
                string IntValue = new string(r.Label.TakeWhile(c => char.IsDigit(c)).ToArray());
                if (IntValue.Length == 0)
                    continue; // no runway -> ignore
                double cLength = GeoCalc.distanceFeet(r.start, r.end);
                if (cLength > 1000) // Ignored the really short runway
                {
                    if (r.IsLocationOnRunway(edg.ConnectedNode.Point))
                    {
                        edg.TaxiWayName = r.GetLabel(edg.ConnectedNode.Point);
                        break;
                    }
                    if (r.IsLocationOnRunway(edg.SourceNode.Point))
                    {
                        edg.TaxiWayName = r.GetLabel(edg.SourceNode.Point);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same matching as SetRunwayNameForEdge, but the edge gets the runway's whole Label
        /// instead of a label that depends on position.
        /// </summary>
        public void SetRunwayIdForEdge(Edge edg)
        {
            foreach (Runway r in Runways.Values)
            {
                string IntValue = new string(r.Label.TakeWhile(c => char.IsDigit(c)).ToArray());
                if (IntValue.Length == 0)
                    continue; // no runway -> ignore
                double cLength = GeoCalc.distanceFeet(r.start, r.end);
                if (cLength > 1000) // Ignored the really short runway
                {
                    if (r.IsLocationOnRunway(edg.ConnectedNode.Point))
                    {
                        edg.TaxiWayName = r.Label;
                        break;
                    }
                    if (r.IsLocationOnRunway(edg.SourceNode.Point))
                    {
                        edg.TaxiWayName = r.Label;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Lists the taxiways met along the taxiway of start, one edge per name. The walk begins at
        /// start.SourceNode, follows each connection sharing start's TaxiWayName, and collects the
        /// edges it branches onto. A null TaxiWayName on start matches no connection, so the result
        /// is then empty.
        /// </summary>
        public List<Edge> GetEdgesOnTaxiway(Edge start)
        {
            Dictionary<string, Edge> edgeDictionary = new Dictionary<string, Edge>();
            List<Edge> taxiways = new List<Edge>();
            List<Edge> nextNodes = new List<Edge>();

            visited.Clear();
            // The source node is marked first so the walk does not come back through it.
            visited.Add(start.SourceNode);
            foreach (Edge e in start.SourceNode.Connections)
            {
                if (e.TaxiWayName != null && e.TaxiWayName.Equals(start.TaxiWayName))
                    nextNodes.Add(e);
            }
            foreach (Edge n in nextNodes)
            {
                FindTaxiConnectionsOnTaxiway(n.ConnectedNode, start.TaxiWayName, taxiways);
            }
            foreach (Edge taxiEdge in taxiways)
            {
                if (taxiEdge != null && !edgeDictionary.ContainsKey(taxiEdge.TaxiWayName))
                    edgeDictionary.Add(taxiEdge.TaxiWayName, taxiEdge);
            }

            return edgeDictionary.Values.ToList();
        }

        /// <summary>
        /// Depth-first search from a gate for the nearest named edges. Named connections of the
        /// current node are collected, and the walk goes on through unnamed ones only while the
        /// shared taxiways list is still empty. After the first hit, nodes already entered still
        /// add their own named connections but go no deeper.
        /// </summary>
        private void FindTaxiConnectionsForGate(Node gate, List<Edge> taxiways)
        {
            if (visited.Contains(gate))
                return;
            visited.Add(gate);
            List<Edge> nextNodes = new List<Edge>();
            foreach (Edge e in gate.Connections)
            {
                if (e.TaxiWayName != null && e.TaxiWayName.Length > 0)
                {
                    taxiways.Add(e);
                }
                else
                {
                    nextNodes.Add(e);
                }
            }
            if (taxiways.Count == 0)
            {
                foreach (Edge node in nextNodes)
                    FindTaxiConnectionsForGate(node.ConnectedNode, taxiways);
            }
        }

        /// <summary>
        /// Walks along edges whose TaxiWayName equals rwId, the runway label; every other edge
        /// leaving a runway node is followed by FindTaxiwayOnPath to its first named or gate edge.
        /// That call yields null at a dead end, and GetClosestEdges filters the nulls out.
        /// </summary>
        private void FindTaxiConnectionsForRunway(Node rwNode, string rwId, List<Edge> taxiways)
        {
            if (visited.Contains(rwNode))
                return;
            visited.Add(rwNode);
            foreach (Edge edg in rwNode.Connections)
            {
                if (edg.TaxiWayName != null && edg.TaxiWayName.Length > 0)
                {
                    if (edg.TaxiWayName.Equals(rwId))
                    {
                        FindTaxiConnectionsForRunway(edg.ConnectedNode, rwId, taxiways);
                    }
                    else
                    {
                        taxiways.Add(FindTaxiwayOnPath(edg));
                    }
                }
                else
                {
                    taxiways.Add(FindTaxiwayOnPath(edg));
                }
            }
        }

        /// <summary>
        /// Recursive walk along the taxiway named wayId. Same-named edges are followed at both ends
        /// when unvisited, differently named edges are collected as crossings, and unnamed edges go
        /// to FindAllTaxiwaysOnEmptyPath. The node is marked on entry; the recursive calls check
        /// visited beforehand.
        /// </summary>
        private void FindTaxiConnectionsOnTaxiway(Node taxiNode, string wayId, List<Edge> taxiways)
        {
            visited.Add(taxiNode);
            foreach (Edge edg in taxiNode.Connections)
            {
                if (edg.TaxiWayName != null && edg.TaxiWayName.Length > 0)
                {
                    if (edg.TaxiWayName.Equals(wayId))
                    {
                        if (!visited.Contains(edg.ConnectedNode))
                        {
                            FindTaxiConnectionsOnTaxiway(edg.ConnectedNode, wayId, taxiways);
                        }
                        if (!visited.Contains(edg.SourceNode))
                        {
                            FindTaxiConnectionsOnTaxiway(edg.SourceNode, wayId, taxiways);
                        }
                    }
                    else {
                        taxiways.Add(edg);
                    }
                }
                else
                {
                    FindAllTaxiwaysOnEmptyPath(edg, taxiways);
                }
            }
        }

        /// <summary>
        /// Follows an unnamed edge on through further unnamed edges and collects every named edge
        /// it meets, unlike FindTaxiwayOnPath, which stops at the first. An unnamed edge that ends
        /// at a gate is renamed to the gate's StrId and collected, and the walk never steps
        /// straight back to the node it came from.
        /// </summary>
        private void FindAllTaxiwaysOnEmptyPath(Edge edg, List<Edge> results)
        {
            if (!visited.Contains(edg.ConnectedNode))
            {
                visited.Add(edg.ConnectedNode);
                if (Gates.Contains(edg.ConnectedNode))
                {
                    // The rename is written into the shared graph, so later searches see this edge
                    // as named.
                    edg.TaxiWayName = edg.ConnectedNode.StrId;
                    results.Add(edg);
                }
                else
                {
                    foreach (Edge con in edg.ConnectedNode.Connections)
                    {
                        if (con.TaxiWayName == null || con.TaxiWayName.Length == 0)
                        {
                            if (!con.ConnectedNode.Equals(edg.SourceNode))
                                FindAllTaxiwaysOnEmptyPath(con, results);
                        }
                        else
                        {
                            results.Add(con);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Depth-first search from edg for the first named edge, returned as soon as found; null
        /// when every branch ends or was already visited. An unnamed edge reaching a gate is
        /// renamed to the gate's StrId, and that change stays on the edge.
        /// </summary>
        private Edge FindTaxiwayOnPath(Edge edg)
        {
            if (edg.TaxiWayName != null && edg.TaxiWayName.Length > 0)
            {
                return edg;
            }
            else
            {
                if (!visited.Contains(edg.ConnectedNode))
                {
                    visited.Add(edg.ConnectedNode);
                    if (Gates.Contains(edg.ConnectedNode))
                    {
                        edg.TaxiWayName = edg.ConnectedNode.StrId;
                        return edg;
                    }
                    foreach (Edge e in edg.ConnectedNode.Connections)
                    {
                        if (!e.ConnectedNode.Equals(edg.SourceNode))
                        {
                            Edge next = FindTaxiwayOnPath(e);
                            if (next != null)
                                return next;
                        }
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Chooses a parking spot. Candidates are first gates listing airlineIcao, then gates whose
        /// StrId contains CARGO or GATE as set by isCargo, then any usable gate. They are sorted by
        /// distance to loc; with more than four, the nearest half is kept and one is drawn at
        /// random, otherwise one is drawn from the smaller-radius half. Returns null when every
        /// filter leaves nothing.
        /// </summary>
        public Node GetClosestGate(GeoLocation loc, GeoLocation userPos, double wingSpanMeters, string airlineIcao, bool replaceStatic, bool forceGate, bool isCargo)
        {
            List<SortedNode> nodesFinal = GetGatesByAirline(airlineIcao, loc, userPos, replaceStatic, wingSpanMeters);
            if (nodesFinal.Count == 0)
            {
                nodesFinal = GetGatesByType(isCargo ? "CARGO" : "GATE", loc, userPos, replaceStatic, wingSpanMeters);
                if (nodesFinal.Count == 0)
                    nodesFinal = GetGatesByType(null, loc, userPos, replaceStatic, wingSpanMeters);
            }
            if (nodesFinal.Count == 0)
                return null;
            nodesFinal.Sort((x, y) => x.distance.CompareTo(y.distance));
            if (nodesFinal.Count > 4)
            {
                // Integer half: 9 candidates give half 4, so RemoveRange(4, 5) keeps the 4 nearest
                // and rnd.Next(4) picks index 0 to 3.
                int half = nodesFinal.Count / 2;
                nodesFinal.RemoveRange(half, nodesFinal.Count - half);
                nodesFinal.Sort((x, y) => x.sNode.Radius.CompareTo(y.sNode.Radius));
                int randIndex = rnd.Next(nodesFinal.Count);
                return nodesFinal[randIndex].sNode;
            }
            else
            {
                nodesFinal.Sort((x, y) => x.sNode.Radius.CompareTo(y.sNode.Radius));
                // Only the first Count / 2 entries can be drawn: 4 candidates allow index 0 or 1,
                // while 3 or fewer give Next(1) or Next(0), both of which return 0, the smallest
                // radius.
                int randIndex = rnd.Next(nodesFinal.Count / 2);
                return nodesFinal[randIndex].sNode;
            }
        }

        /// <summary>
        /// Collects usable gates whose StrId contains gateType (any gate when gateType is null),
        /// each paired with its distance to loc.
        /// </summary>
        private List<SortedNode> GetGatesByType(string gateType, GeoLocation loc, GeoLocation userPos, bool replaceStatic, double wingSpanMeters)
        {
            List<SortedNode> nodes = new List<SortedNode>();
            foreach (Node n in Gates)
            {
                double distanceToUser = GeoCalc.distanceFeet(n.Point, userPos);
                bool tooCloseToUser = distanceToUser < 50;
                // A gate is skipped when it is under 50 feet from userPos, when it is occupied
                // unless replaceStatic is set and the gate is Static, or when wingSpanMeters
                // exceeds twice its Radius: a 36 m wingspan rejects a gate with Radius 15.
                if (tooCloseToUser || (n.Occupied && (!replaceStatic || !n.Static))
                   || wingSpanMeters > n.Radius * 2)
                    continue;
                if (gateType == null || n.StrId.Contains(gateType))
                {
                    nodes.Add(new SortedNode(n, GeoCalc.distanceFeet(loc, n.Point)));
                }
            }
            return nodes;
        }

        /// <summary>
        /// Same filters as GetGatesByType, but a gate qualifies when its upper-cased, '|'-separated
        /// IcaoCodes contain airlineIcao exactly. airlineIcao itself is not upper-cased, and gates
        /// with null IcaoCodes never qualify.
        /// </summary>
        private List<SortedNode> GetGatesByAirline(string airlineIcao, GeoLocation loc, GeoLocation userPos, bool replaceStatic, double wingSpanMeters)
        {
            List<SortedNode> nodes = new List<SortedNode>();
            foreach (Node n in Gates)
            {
                double distanceToUser = GeoCalc.distanceFeet(n.Point, userPos);
                bool tooCloseToUser = distanceToUser < 50;
                if (tooCloseToUser || (n.Occupied && (!replaceStatic || !n.Static))
                   || wingSpanMeters > n.Radius * 2)
                    continue;
                if (n.IcaoCodes != null)
                {
                    string[] split = n.IcaoCodes.ToUpper().Split('|');
                    if (split.Contains(airlineIcao))
                        nodes.Add(new SortedNode(n, GeoCalc.distanceFeet(loc, n.Point)));
                }
            }
            return nodes;
        }
        /// <summary>
        /// Nearest helipad with no distance limit; null only when Helipads is empty.
        /// </summary>
        public Node GetClosestHelipad(GeoLocation loc)
        {
            double closestDistance = 0;
            Node closestNode = null;
            foreach (Node n in Helipads)
            {
                double d = GeoCalc.distanceFeet(loc, n.Point);
                if (closestNode == null || d < closestDistance)
                {
                    closestDistance = d;
                    closestNode = n;
                }
            }
            return closestNode;
        }
        /// <summary>
        /// Nearest gate with no distance limit or occupancy filter; null only when Gates is empty.
        /// </summary>
        public Node GetClosestGate(GeoLocation loc)
        {
            double closestDistance = 0;
            Node closestNode = null;
            foreach (Node n in Gates)
            {
                double d = GeoCalc.distanceFeet(loc, n.Point);
                if (closestNode == null || d < closestDistance)
                {
                    closestDistance = d;
                    closestNode = n;
                }
            }
            return closestNode;
        }
        /// <summary>
        /// Nearest node whose Type is 2, which GetClosestEdges uses as the start of its runway
        /// walk.
        /// </summary>
        public Node GetClosestRunwayPoint(GeoLocation loc)
        {
            double closestDistance = 0;
            Node closestNode = null;
            foreach (Node n in Nodes)
            {
                if (n.Type != 2)
                    continue;
                double d = GeoCalc.distanceFeet(loc, n.Point);
                if (closestNode == null || d < closestDistance)
                {
                    closestDistance = d;
                    closestNode = n;
                }
            }
            return closestNode;
        }
        /// <summary>
        /// As GetClosestRunwayPoint, but limited to nodes whose StrId equals rwid.
        /// </summary>
        public Node GetClosestRunwayPointOnRunway(GeoLocation loc, string rwid)
        {
            double closestDistance = 0;
            Node closestNode = null;
            foreach (Node n in Nodes)
            {
                if (n.Type != 2 || !n.StrId.Equals(rwid))
                    continue;
                double d = GeoCalc.distanceFeet(loc, n.Point);
                if (closestNode == null || d < closestDistance)
                {
                    closestDistance = d;
                    closestNode = n;
                }
            }
            return closestNode;
        }
        /// <summary>
        /// Nearest node of any Type except 3, with no distance limit.
        /// </summary>
        public Node GetClosestNode(GeoLocation loc)
        {
            double closestDistance = 0;
            Node closestNode = null;
            foreach (Node n in Nodes)
            {
                if (n.Type == 3)
                    continue;
                double d = GeoCalc.distanceFeet(loc, n.Point);
                if (closestNode == null || d < closestDistance)
                {
                    closestDistance = d;
                    closestNode = n;
                }
            }
            return closestNode;
        }

        /// <summary>
        /// Counts entries by kind and occupancy: entries whose StrId contains GATE are gates, and
        /// all others, including a null StrId, are parkings. With ignoreStatic set, an occupied
        /// Static entry is counted as free.
        /// </summary>
        public GateState GateState(bool ignoreStatic)
        {
            GateState gs = new GateState();
            foreach (Node gate in Gates)
            {
                if (gate.StrId != null && gate.StrId.Contains("GATE"))
                {
                    if (gate.Occupied)
                    {
                        if (gate.Static & ignoreStatic)
                        {
                            gs.numberOfFreeGates++;
                        }
                        else
                        {
                            gs.numberOfOccupiedGates++;
                        }
                    }
                    else
                    {
                        gs.numberOfFreeGates++;
                    }
                }
                else
                {
                    if (gate.Occupied)
                    {
                        if (gate.Static & ignoreStatic)
                        {
                            gs.numberOfFreeParkings++;
                        }
                        else
                        {
                            gs.numberOfOccupiedParkings++;
                        }
                    }
                    else
                    {
                        gs.numberOfFreeParkings++;
                    }
                }
            }
            return gs;
        }

        /// <summary>
        /// Picks one of three tug model names at random on each read. rnd.Next(100) gives 0 to 99,
        /// so 0 to 33 keep the first name, 34 to 66 give the second and 67 to 99 the third. The
        /// setter discards any value assigned.
        /// </summary>
        public string tugmodel
        {
            get
            {
                string tug = "LLTX_Pushback_Tug";
                int rndNum = rnd.Next(100);
                if (rndNum > 33 ) {
                    tug = "LLTX_Pushback_Tug_2";
                }
                if (rndNum > 66) {
                    tug = "LLTX_Pushback_Tug_3";
                }
                return tug;
            }
            set
            {
            }
        }
    }

    /// <summary>
    /// Counters filled by Map.GateState.
    /// </summary>
    public class GateState
    {
        public int numberOfOccupiedGates = 0;
        public int numberOfFreeGates = 0;
        public int numberOfOccupiedParkings = 0;
        public int numberOfFreeParkings = 0;
    }

    /// <summary>
    /// Pairs a gate with its distance from the target location so that GetClosestGate can sort by
    /// distance.
    /// </summary>
    public class SortedNode
    {
        public Node sNode;
        public double distance;

        public SortedNode(Node sNode, double dist)
        {
            this.sNode = sNode;
            this.distance = dist;
        }
    }
}
