/*
 * Finds a route between a map's start and end nodes and returns it as GeoLocation points carrying
 * hold-short and on-runway flags. GetShortestPath runs the bearing-weighted best-first search; the
 * Dijkstra and A* variants share the same shape and differ only in how open nodes are ranked. Each
 * search writes its results onto the map's own nodes (MinCostToStart, NearestToStart, Visited).
 * BuildShortestPath then follows the NearestToStart links back from End, so the search must run
 * before the path is rebuilt. Map, Start, End and NodeVisits are per-call instance state, so one
 * instance serves one search at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BellaRia.Database;

namespace BellaRia.Database
{
    public class TaxiRouteSearcher
    {
        public Map Map { get; set; }
        public Node Start { get; set; }
        public Node End { get; set; }
        /// <summary>
        /// Number of nodes taken off the open list during the last search; it is reset to zero when
        /// each search starts.
        /// </summary>
        public int NodeVisits { get; private set; }

        public TaxiRouteSearcher() { }

        /// <summary>
        /// Returns the route from map.StartNode to map.EndNode, start first, using the
        /// bearing-weighted search.
        /// </summary>
        public List<GeoLocation> GetShortestPath(Map map)
        {
            return GetShortestPathMelbetra(map);
        }


        /// <summary>
        /// Plain Dijkstra, which ranks open nodes by their cost from Start alone.
        /// </summary>
        private List<GeoLocation> GetShortestPathDijikstra(Map map)
        {
            this.Map = map;
            this.End = map.EndNode;
            this.Start = map.StartNode;
            this.NodeVisits = 0;


            // The search leaves each reached node's NearestToStart pointing one step back toward
            // Start. The list is therefore built End-first from those links and then reversed. If
            // End has no NearestToStart, the result holds End alone.
            this.DijkstraSearch();
            List<Node> result = new List<Node>();
            result.Add(End);
            BuildShortestPath(result, End);
            result.Reverse();

            List<GeoLocation> locs = new List<GeoLocation>();
            foreach(Node n in result)
            {
                GeoLocation gl = n.Point.clone();
                gl.HoldShort = n.isHoldShort;
                gl.OnRunway = n.OnRunway;
                locs.Add(gl);
            }
            return locs;
        }

        /// <summary>
        /// Recursively appends each predecessor until it reaches a node with no NearestToStart,
        /// normally Start; the recursion depth equals the route length.
        /// </summary>
        private void BuildShortestPath(List<Node> list, Node node)
        {
            if (node.NearestToStart == null)
                return;
            list.Add(node.NearestToStart);
            BuildShortestPath(list, node.NearestToStart);
        }
        
        private void DijkstraSearch()
        {
                this.NodeVisits = 0;
                this.Start.MinCostToStart = 0;
                var activeNodes = new List<Node> { Start };
                do
                {
                    NodeVisits++;
                    // The open list is re-sorted on every pass and its first element expanded, so
                    // the lowest-cost node goes next. Its cost is final once it is marked Visited.
                    activeNodes = activeNodes.OrderBy(x => x.MinCostToStart.Value).ToList();
                    var node = activeNodes.First();
                    activeNodes.Remove(node);
                    foreach (var connection in node.Connections.OrderBy(x => x.Length))
                    {
                        var connectedNode = connection.ConnectedNode;

                        // Visited nodes already have their final cost and are not relaxed again.
                        if (connectedNode.Visited)
                            continue;

                        // A null cost means the node has not been reached yet; otherwise the new
                        // cost must be strictly lower, so on a tie the first predecessor found is
                        // kept. For example, a node at cost 10 with an edge of 5 lowers a
                        // neighbour from 17 to 15 and repoints it here.
                        if (connectedNode.MinCostToStart == null || node.MinCostToStart + connection.Length < connectedNode.MinCostToStart)
                        {
                            connectedNode.MinCostToStart = node.MinCostToStart + connection.Length;
                            connectedNode.NearestToStart = node;
                            // Keeps each node on the open list at most once; a node already there
                            // is re-ranked by the next sort.
                            if (!activeNodes.Contains(connectedNode))
                                activeNodes.Add(connectedNode);
                        }
                    }
                    node.Visited = true;

                    // Stops once End is expanded, since its cost and back-link are then fixed;
                    // otherwise the loop runs until the open list empties.
                    if (node == End)
                        return;

                } while (activeNodes.Any());
        }

        /// <summary>
        /// A* variant: each node's straight-line distance to End is stored first and then added to
        /// its cost when ranking.
        /// </summary>
        private List<GeoLocation> GetShortestPathAstar(Map map)
        {
            this.Map = map;
            this.End = map.EndNode;
            this.Start = map.StartNode;
            this.NodeVisits = 0;


            foreach (var node in Map.Nodes)
            {
                node.StraightLineDistanceToEnd = node.StraightLineDistanceTo(End);                            
            }

            this.AstarSearch();
            List<Node> result = new List<Node>();
            result.Add(End);
            BuildShortestPath(result, End);
            result.Reverse();

            List<GeoLocation> locs = new List<GeoLocation>();
            foreach (Node n in result)
            {
                GeoLocation gl = n.Point.clone();
                gl.HoldShort = n.isHoldShort;
                gl.OnRunway = n.OnRunway;
                locs.Add(gl);
            }
            return locs;
        }

        private void AstarSearch()
        {
            this.NodeVisits = 0;
            this.Start.MinCostToStart = 0;
            var activeNodes = new List<Node> { Start };
            do
            {
                // Ranks by cost so far plus straight-line distance to End; expansion and
                // relaxation are the same as in DijkstraSearch.
                activeNodes = activeNodes.OrderBy(x => x.MinCostToStart + x.StraightLineDistanceToEnd).ToList();
                var node = activeNodes.First();
                activeNodes.Remove(node);
                NodeVisits++;

                foreach (var connection in node.Connections.OrderBy(x => x.Length))
                {
                    var connectedNode = connection.ConnectedNode;

                    if (connectedNode.Visited)
                        continue;

                    if (connectedNode.MinCostToStart == null || node.MinCostToStart + connection.Length < connectedNode.MinCostToStart)
                    {
                        connectedNode.MinCostToStart = node.MinCostToStart + connection.Length;
                        connectedNode.NearestToStart = node;
                        if (!activeNodes.Contains(connectedNode))
                            activeNodes.Add(connectedNode);
                    }
                }
                node.Visited = true;

                if (node == End)
                    return;

            } while (activeNodes.Any());
        }

        private List<GeoLocation> GetShortestPathMelbetra(Map map)
        {
            this.Map = map;
            this.End = map.EndNode;
            this.Start = map.StartNode;
            this.NodeVisits = 0;


            double straightLineBearing = GeoCalc.degreeBearing(Start.Point, End.Point);

            foreach (var node in Map.Nodes)
            {
                // Stores the absolute angle between the node's bearing to End and the direct
                // Start-to-End bearing. Nodes near the direct line score close to zero.
                node.StraightLineBearingToEnd = Math.Abs(GeoCalc.GetAngleBetween(straightLineBearing, node.StraightLineBearingTo(End)));                
            }

            this.MelbetraSearch();
            List<Node> result = new List<Node>();
            result.Add(End);
            BuildShortestPath(result, End);
            result.Reverse();

            List<GeoLocation> locs = new List<GeoLocation>();
            foreach (Node n in result)
            {
                GeoLocation gl = n.Point.clone();
                gl.HoldShort = n.isHoldShort;
                gl.OnRunway = n.OnRunway;
                locs.Add(gl);
            }
            return locs;
        }

        private void MelbetraSearch()
        {
            this.NodeVisits = 0;
            this.Start.MinCostToStart = 0;
            var activeNodes = new List<Node> { Start };
            do
            {
                // Ranks by cost plus twice the stored angle. For example, a node at cost 100 with
                // a 10-degree angle ranks at 120, behind a node at cost 110 on the direct line.
                // The angle only biases ranking; MinCostToStart stays pure length.
                activeNodes = activeNodes.OrderBy(x => x.MinCostToStart + 2*x.StraightLineBearingToEnd).ToList();
                var node = activeNodes.First();
                activeNodes.Remove(node);
                NodeVisits++;
                foreach (var connection in node.Connections.OrderBy(x => x.Length))
                {
                    var connectedNode = connection.ConnectedNode;

                    if (connectedNode.Visited)
                        continue;

                    if (connectedNode.MinCostToStart == null || node.MinCostToStart + connection.Length < connectedNode.MinCostToStart)
                    {
                        connectedNode.MinCostToStart = node.MinCostToStart + connection.Length;
                        connectedNode.NearestToStart = node;
                        if (!activeNodes.Contains(connectedNode))
                            activeNodes.Add(connectedNode);
                    }
                }
                node.Visited = true;

                if (node == End)
                    return;

            } while (activeNodes.Any());
        }
    }
}
