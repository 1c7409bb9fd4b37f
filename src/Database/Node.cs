/*
 * Holds one graph vertex: its geographic point, its outgoing edges, parking attributes, and the
 * per-search state that a shortest-path search fills in (accumulated cost, parent link, visited
 * flag). Reset should run before each search to clear that state and to set each edge's
 * LengthAdjust penalty. LowestDeviation picks the outgoing edge whose bearing is closest to a
 * given heading and stores it in lowestEdg as a side effect. Equality and hashing use latitude,
 * longitude and Index together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace BellaRia.Database
{
    /// <summary>
    /// A vertex (intersection or dead end) of our graph models
    /// </summary>
    public class Node : IEquatable<Node>
    {
        public List<Edge> Connections { get; set; } = new List<Edge>();

        public Node(Map map) {
            this.map = map;
        }

        public Map map { get; set; }

        public int Index { get; set; }          // our Index in our graph nodes list

        public string StrId { get; set; }

        public GeoLocation Point { get; set; }  //Lat and Long of intersection

        /// <summary>
        /// Null means the node has not been reached yet in the current search; Reset puts it back
        /// to null.
        /// </summary>
        public double? MinCostToStart { get; set; }  // The lowest cost from the start node to here. This is the accumulated value

        public Node NearestToStart { get; set; }     // The parent Node of this Node back to the Start

        public bool Visited { get; set; }            // A flag indicating if Node has been visited
        public double StraightLineDistanceToEnd { get; set; }

        public double StraightLineBearingToEnd { get; set; }

        public bool Occupied { get; set; }                //True if a parked plane already is occupying
        public uint OccupiedById { get; set; }             //Who is the aircraft.  Sim Obj Id
        public bool Static { get; set; }
        public double Radius { get; set; }                        //Jetway radius
        public double Tee1 { get; set; }                       //tee, ahead normal
        public double Tee2 { get; set; }                      //tee, behind left
        public double Tee3 { get; set; }                       //tee, behind, straight
        public double Tee4 { get; set; }                        //tee, behind right
        public string IcaoCodes { get; set; }

        public string ParkingType { get; set; }

        public bool isMilitary { get; set; }

        public bool isHoldShort { get; set; }

        public bool CargoParking { get; set; }

        public bool isVirtualHelipad { get; set; }

        public bool showsPadObject { get; set; }
        public int Type { get; set; }
        public double StraightLineDistanceTo(Node end)
        {
            return GeoCalc.distanceFeet(Point, end.Point);
        }

        public double StraightLineBearingTo(Node end)
        {
            return GeoCalc.degreeBearing(Point, end.Point);
        }

        public string OnRunway { get; set; }
        

        /// <summary>
        /// Set only by LowestDeviation when it picks a candidate edge; if no edge qualifies, it
        /// keeps its previous value.
        /// </summary>
        public Edge lowestEdg { get; set; }


        /// <summary>
        /// Compares each connection's bearing from this node against heading and keeps the smallest
        /// absolute deviation. Ties keep the earlier edge because the comparison is strict. When
        /// straightAllowed is false, edges deviating 2 degrees or less are skipped, so deviations
        /// of 1 and 30 yield the 30-degree edge. With no connections, or none that qualify, it
        /// returns null.
        /// </summary>
        public EdgeDeviation LowestDeviation(double heading, Boolean straightAllowed) {
            EdgeDeviation lowest = null;
            foreach (Edge edg in this.Connections)
            {
                double edgeHeading = GeoCalc.degreeBearing(this.Point, edg.ConnectedNode.Point);
                double devAngle = Math.Abs(GeoCalc.GetAngleBetween(heading, edgeHeading));
                if (straightAllowed || devAngle > 2.0)
                {
                    if(lowest == null || (devAngle < lowest.difference))
                    {
                        lowest = new EdgeDeviation(edgeHeading, devAngle);
                        this.lowestEdg = edg;
                    }
                }
            }
            return lowest;
        }

        /// <summary>
        /// Returns true as soon as any node lies strictly under 10 feet away. An empty list gives
        /// false, and a list that contains this node itself gives true at distance 0.
        /// </summary>
        internal bool ToCloseToAny(List<Node> nodes)
        {
            foreach (Node n in nodes)
            {
                double distance = GeoCalc.distanceFeet(this.Point, n.Point);
                if (distance < 10.0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// With ignoreRunways set, edges of Type 2 get a LengthAdjust penalty of 10000 and every
        /// other edge is set back to 0, so no penalty from an earlier search carries over.
        /// StraightLineBearingToEnd is not cleared here.
        /// </summary>
        public void Reset(bool ignoreRunways)
        {
            this.MinCostToStart = null;
            this.NearestToStart = null;
            this.Visited = false;
            this.StraightLineDistanceToEnd = 0.0;
            foreach (Edge edge in Connections)
            {
                if (ignoreRunways && edge.Type == 2)
                {
                    edge.LengthAdjust = 10000.0;
                }
                else
                {
                    edge.LengthAdjust = 0.0;
                }
            }
        }

        public Boolean Equals(Node obj)
        {
            Node target = (Node)obj;
            if (target == null)
                return false;
            if (target.Point.Latitude == this.Point.Latitude && target.Point.Longitude == this.Point.Longitude && this.Index == target.Index)
                return true;
            else
                return false;
        }
        public override bool Equals(Object obj)
        {
            return Equals(obj as Node);
        }
        /// <summary>
        /// XORs the same three values that Equals compares, so equal nodes always produce equal
        /// hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.Point.Latitude.GetHashCode() ^ this.Point.Longitude.GetHashCode() ^ this.Index.GetHashCode());
        }
    }
}
