/*
 * Builds in-memory taxi graphs from database rows. GenerateMapForIcao reads one airport's runway
 * points, taxi points, gates, helipads and links from profile.rwDB. It turns them into a Map whose
 * Nodes are joined by paired Edge objects, one per direction. GenerateJetwayMap builds a graph
 * over every stored airway waypoint from profile.routeDB, linking consecutive points of one airway
 * and points that share coordinates. It then writes the graph back through InsertNode so
 * RoutingDbHandler.ReadWaypointMap can rebuild it later. Both methods resolve links by matching
 * Node.Index, so indexes must be unique within a map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BellaRia.Database;

namespace BellaRia.Database
{
    public class MapFactory
    {
        /// <summary>
        /// Shared Definitions singleton; both methods reach the databases only through its rwDB and
        /// routeDB members.
        /// </summary>
        Definitions profile = Definitions.Instance;
        /// <summary>
        /// One generator per factory instance, used only to pick the pushback tug model.
        /// </summary>
        Random rnd = new Random();

        //this generates the map data for an ICAO code
        public Map GenerateMapForIcao(string icao, GeoLocation userLocation, bool ignoreDistance)
        {            
            // The result has three shapes: null when rwDB knows no such airport, a Map with null
            // Location when the user is too far away, or a fully populated graph.
            Map map = new Map();
            map.icao = icao;
            map.tugmodel = "LLTX_Pushback_Tug";
            // Next(100) yields 0..99, so each model is picked about one time in three: 20 keeps
            // the first model, 50 passes only the first test and gets Tug_2, 80 passes both tests
            // and ends with Tug_3.
            int itug = rnd.Next(100);
            if(itug > 33)
            {
                map.tugmodel = "LLTX_Pushback_Tug_2";
            }
            if(itug > 66)
            {
                map.tugmodel = "LLTX_Pushback_Tug_3";
            }

            AirportInformation airport = profile.rwDB.GetAirport(icao);
            if (airport == null)
                return null; //airport not found


            //we found our airport, so fill in the airport information
            map.Location = airport.MyLocation.clone();
            map.isCivillian = airport.civillian;
            map.isMiliatry = airport.military;
            map.hasSlopedRunway = airport.slopedRunway;
            map.RunwayLength = airport.rwlength;

            //check distance from user to the airport and ignore people too far away.
            double dist = GeoCalc.distanceFeet(airport.MyLocation, userLocation) / Definitions.NmInFeet;
            // Feet divided by feet per nautical mile gives nautical miles, so the cutoff is 20 of
            // them. An airport 25 away gets a map with its flags and runway length but no Location
            // and no graph, unless ignoreDistance is set.
            if(dist > 20 && ignoreDistance == false) // this affects normal aircraft spawn distance only!
            {
                map.Location = null;
                return map;
            }

            #region runways
            //get runway (we need to do this first, as other points need to be filtered around the runway points)
            map.RunwayPoints = profile.rwDB.GetRunwayPointsForAirport(icao);
            // Runway points are grouped by Description: the first point with a label becomes start
            // and each later one overwrites end. A label seen once has no end, and a third point
            // with the same label would replace the second.
            foreach (GeoLocation geoLocation in map.RunwayPoints)
            {
                Runway runway;

                if (map.Runways.TryGetValue(geoLocation.Description, out runway))
                {
                    runway.end = geoLocation.clone();
                }
                else
                {
                    runway = new Runway();
                    runway.Label = geoLocation.Description;
                    runway.start = geoLocation.clone();

                    map.Runways.Add(geoLocation.Description, runway);
                }
            }

            #endregion

            #region nodes + runway holdshorts
            
            //fill taxipoints
            List<TaxiPointInformation> taxiPoints = profile.rwDB.GetTaxiwayPointsForAirport(icao);            
            foreach (TaxiPointInformation nodeInfo in taxiPoints)
            {
                Node node = new Node(map);
                node.Index = nodeInfo.index;
                node.Point = new GeoLocation(nodeInfo.latitude, nodeInfo.longitude);                
                // Only taxi points of type 2 are flagged as hold-short, both on the node and on
                // its GeoLocation, so code holding only the point can see the flag.
                node.isHoldShort = (nodeInfo.type == 2);
                node.Point.HoldShort = node.isHoldShort;
                map.Nodes.Add(node);
            }
            #endregion

            #region gates
            //get gates
            List<GateInformation> gateInfos = profile.rwDB.GetGatesForAirport(icao);
            foreach (GateInformation gateInfo in gateInfos)
            {
                // Each gate goes into both Nodes and Gates; the edge loop below finds gates again
                // through the offset index set here.
                Node node = new Node(map);
                node.Index = gateInfo.index + 10000; //so that no taxi nodes have the same indexes as gatenodes!
                node.StrId = gateInfo.description;
                node.IcaoCodes = gateInfo.airlineCodes;
                node.ParkingType = gateInfo.parkingType;
                // CargoParking is true only when parkingType is non-null and contains the
                // upper-case text CARGO; a null parkingType gives false instead of throwing.
                node.CargoParking = (gateInfo.parkingType != null && gateInfo.parkingType.Contains("CARGO"));
                node.Radius = gateInfo.radius;
                node.Tee1 = gateInfo.teeOffset_1;
                node.Tee2 = gateInfo.teeOffset_2;
                node.Tee3 = gateInfo.teeOffset_3;
                node.Tee4 = gateInfo.teeOffset_4;
                node.Point = new GeoLocation(gateInfo.latitude, gateInfo.longitude);
                node.Point.Heading = gateInfo.heading;
                map.Nodes.Add(node);
                map.Gates.Add(node);
            }
            #endregion

            #region helipads
            //get helipads
            List<GateInformation> helipadInfos = profile.rwDB.GetHelipadsForAirport(icao);
            int nhelipad = 1;
            foreach (GateInformation helipadInfo in helipadInfos)
            {
                // Helipads get no Index and take StrId "1", "2", ... in query order. They are
                // added only to Helipads, not Nodes, so no taxi link can reach them.
                Node node = new Node(map);
                node.StrId = "" + nhelipad++;
                node.Point = new GeoLocation(helipadInfo.latitude, helipadInfo.longitude);
                node.Point.Heading = helipadInfo.heading;
                map.Helipads.Add(node);
            }
            #endregion

            #region edges
            //fill edges
            List<TaxiLinkInformation> links = profile.rwDB.GetTaxiwayLinksForAirport(icao);
            
            // ........................................................
            // Now we can assign the edges
            // ........................................................

            foreach (TaxiLinkInformation link in links)
            {
                //create link from source to connected
                Edge edge = new Edge();
                // Each link becomes two edges or none: if its target or its source index is not
                // found, the link is dropped.
                edge.Type = link.type;
                edge.TaxiWayName = link.taxiWayName;

                //find connected node
                if (link.type == 3) //if outer gate node
                {
                    // Type 3 targets are looked up only among gates, adding the 10000 offset.
                    // Types 1, 2 and 4 search all Nodes by the raw index, and any other type
                    // leaves ConnectedNode null, so the link is skipped.
                    foreach (Node node in map.Gates)
                    {
                        if (node.Index == (link.targetindex + 10000)) // +10000, so as to not let the indexes mix with the taxi nodes!
                        {
                            edge.ConnectedNode = node;
                            break;
                        }
                    }
                }

                if (link.type == 1 || link.type == 2 || link.type == 4) //if inner node
                {
                    foreach (Node node in map.Nodes)
                    {
                        if (node.Index == link.targetindex)
                        {
                            edge.ConnectedNode = node;

                            // A type 2 link also stamps its target node with type 2 and names the
                            // node after the link's taxiway.
                            if (link.type == 2)
                            {
                                node.Type = link.type;
                                node.StrId = link.taxiWayName;
                            }

                            break;
                        }
                    }
                }

                //if we have a connected node, find source node
                if (edge.ConnectedNode != null)
                {
                    // Sources are matched against raw indexes in Nodes, with no gate offset added.
                    foreach (Node node in map.Nodes)
                    {
                        if (node.Index == link.sourceindex)
                        {

                            //edge length
                            edge.Length = GeoCalc.distanceFeet(
                                edge.ConnectedNode.Point,
                                node.Point);
                            // Length is in feet and is shared by the reverse edge below.
                            edge.SourceNode = node;
                            
                            if(edge.SourceNode != null && edge.ConnectedNode != null)
                            {
                                // Heading is the bearing from source to target; the reverse edge
                                // gets the bearing measured the other way.
                                edge.Heading = GeoCalc.degreeBearing(edge.SourceNode.Point, edge.ConnectedNode.Point);
                            }
                            else
                            {
                                edge.Heading = -1;
                            }

                            // Target Type is set only while it is still 0, so the first link
                            // reaching a node decides its type, except where a type 2 link has
                            // already overwritten it above.
                            if (edge.ConnectedNode.Type == 0)
                                edge.ConnectedNode.Type = link.type;

                            // The forward edge goes on the source and the reverse edge on the
                            // target, so one database link can be walked in both directions.
                            node.Connections.Add(edge);

                            //create reverse link
                            Edge edge2 = new Edge();
                            edge2.Type = link.type;
                            edge2.TaxiWayName = link.taxiWayName;
                            edge2.ConnectedNode = edge.SourceNode;
                            edge2.SourceNode = edge.ConnectedNode;
                            edge2.Length = edge.Length;

                            if (edge2.SourceNode != null && edge2.ConnectedNode != null)
                            {
                                edge2.Heading = GeoCalc.degreeBearing(edge2.SourceNode.Point, edge2.ConnectedNode.Point);
                            }
                            else
                            {
                                edge2.Heading = -1;
                            }

                            edge.ConnectedNode.Connections.Add(edge2);

                            break;
                        }
                    }
                }

            }

            //fill in any runway information for later
            foreach(Node nod in map.Nodes)
            {
                // A node touching a type 2 edge records that edge's taxiway name in OnRunway; with
                // several such edges, the last one in Connections wins.
                foreach(Edge edge in nod.Connections)
                {
                    if(edge.Type == 2)
                    {
                        nod.OnRunway = edge.TaxiWayName;
                    }
                }
            }
            #endregion            
            
            return map;

        }

        public Map GenerateJetwayMap()
        {

            // Only neighbours in the list are linked along an airway, so this depends on
            // GetAllWaypointsSorted returning rows ordered by airway, then sequence.
            Map map = new Map();
            map.icao = "JWAYS";

            List<Waypoint> points = profile.routeDB.GetAllWaypointsSorted();
            int index = 0;
            foreach(Waypoint point in points)
            {
                Node node = new Node(map);
                // Index equals the node's position in map.Nodes (0, 1, 2, ...). ReadWaypointMap
                // relies on this when it resolves stored edges by list position.
                node.Index = index++;
                node.StrId = point.airway;
                node.Point = new GeoLocation(point.latitude, point.longitude);
                map.Nodes.Add(node);
            }

            int idx = 0;
            // current trails the loop variable i by one position throughout the loop.
            Node current = map.Nodes[idx];
            //we need to connect nodes that have the same as gps _but_ not the same waypointname as themselves
            for (var i = 1; i < map.Nodes.Count; i++)
            {
                // Every node of a different airway at exactly the same latitude and longitude as
                // current is linked to it both ways, so a path can pass from one airway to another
                // at a shared point.
                foreach(Node node in map.Nodes)
                {
                    if (node.StrId.Equals(current.StrId))
                        continue;

                    if (node.Point.Latitude == current.Point.Latitude && node.Point.Longitude == current.Point.Longitude)
                    {
                        //ok we need to 'connect' the two nodes, so create a link both ways
                        Edge edge = new Edge();
                        edge.ConnectedNode = node;
                        edge.SourceNode = current;
                        edge.Length = GeoCalc.distanceFeet(edge.ConnectedNode.Point, current.Point);
                        edge.SourceNode.Connections.Add(edge);

                        Edge edge2 = new Edge();
                        edge2.ConnectedNode = current;
                        edge2.SourceNode = node;
                        edge2.Length = edge.Length;
                        edge2.SourceNode.Connections.Add(edge2);

                    }
                }

                // Consecutive entries with the same StrId are successive points of one airway and
                // get a two-way edge with their distance in feet. When the name changes, no edge
                // is added. For A1 seq 1, A1 seq 2, B2 seq 1, positions 0 and 1 are linked but 1
                // and 2 are not.
                if(map.Nodes[i].StrId.Equals(current.StrId))
                {
                    //ok we need to 'connect' the two nodes, so create a link both ways
                    Edge edge = new Edge();
                    edge.ConnectedNode = map.Nodes[i];
                    edge.SourceNode = current;
                    edge.Length = GeoCalc.distanceFeet(edge.ConnectedNode.Point, current.Point);
                    current.Connections.Add(edge);

                    Edge edge2 = new Edge();
                    edge2.ConnectedNode = current;
                    edge2.SourceNode = map.Nodes[i];
                    edge2.Length = edge.Length;
                    edge.ConnectedNode.Connections.Add(edge2);

                    current = map.Nodes[i];
                }
                else
                {
                    current = map.Nodes[i];                    
                }
                

            }

            //save the Jetway Node Graph to a table so it doesn't have to be calculated next time.
            foreach(Node node in map.Nodes)
                 profile.routeDB.InsertNode(node);


            
            return map;
        }

    }
}
