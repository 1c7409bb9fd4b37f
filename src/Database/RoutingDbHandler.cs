/*
 * Stores airway waypoints and a compact node/edge graph in three SQLite tables and answers lookups
 * on them. InsertWaypoint and UpdateWaypointSequence fill the waypoints table, InsertNode and
 * InsertEdge store the graph that MapFactory builds, and ReadWaypointMap turns nodes and edges
 * back into a Map. Coordinates are always rounded to 10 decimals and written with the F10 format
 * and Definitions.Instance.culture. An equality test in a later query therefore compares against
 * the same text that was inserted. Queries are built by string concatenation, with escStr for text
 * and parameters in a few places.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using BellaRia.Database;

namespace BellaRia.Database
{
    public class RoutingDbHandler : SQLiteDbHandler
    {
       /// <summary>
       /// Tables are created on construction, so a handler opened on an empty database can be used
       /// at once.
       /// </summary>
       public RoutingDbHandler(SQLiteConnection dbConnection) : base(dbConnection)
        {
            CreateTables();
        }


        /// <summary>
        /// Clears the entire database
        /// </summary>
        public void ClearDatabase()
        {
            // Removes all rows but keeps the tables, so the handler stays usable without calling
            // CreateTables again.
            string sql;
            sql = "delete from waypoints";
            ExectueNonQuery(sql);
            ExectueNonQuery("delete from nodes");
            ExectueNonQuery("delete from edges");
        }


        /// <summary>
        /// creates needed tables. if database is not present, creates the db as well
        /// </summary>
        private void CreateTables()
        {
            // IF NOT EXISTS leaves tables that are already present, and their rows, untouched on
            // each construction.
            string sql = "CREATE TABLE IF NOT EXISTS waypoints (" +
                "airway VARCHAR(10), " +
                "sequence INTEGER, " +
                "pointname VARCHAR(10), " +
                "latitude REAL, longitude REAL)";
            ExectueNonQuery(sql);

            //compact table for A* use
            sql = "CREATE TABLE IF NOT EXISTS nodes ("+
                "strid VARCHAR(10), " +
                "sequence INTEGER, " +
                "latitude REAL, longitude REAL)";
            ExectueNonQuery(sql);

            sql = "CREATE TABLE IF NOT EXISTS edges ("+
                "sindex INTEGER, " +
                "tindex INTEGER, " +
                "length REAL)";
            ExectueNonQuery(sql);


        }

        /// <summary>
        /// Airway and point names are escaped and upper-cased before storage, so name lookups
        /// compare against upper-case text.
        /// </summary>
        public void InsertWaypoint(Waypoint wp)
        {
            string sql = "insert into waypoints " +
                "(airway, " +
                "sequence, " +
                "pointname, " +
                "latitude, longitude) values ('" +
                escStr(wp.airway).ToUpper() + "'," +
                wp.sequence + ",'" +
                escStr(wp.pointname).ToUpper() + "'," +
                Math.Round(wp.latitude, 10).ToString("F10", Definitions.Instance.culture) + "," +
                Math.Round(wp.longitude, 10).ToString("F10", Definitions.Instance.culture) + ")";

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Matches only rows still at sequence 0 with this airway, name and exact rounded
        /// coordinates. It gives them the new sequence and renames their airway to newAw. A row
        /// that already has a sequence is never matched again, so a repeated call changes nothing.
        /// </summary>
        public void UpdateWaypointSequence(string airway, string wpName, double latitude, double longitude, string newAw, int seq)
        {
            string sql = "update waypoints set "
                + "sequence = " + seq + ", "
                + "airway = '" + escStr(newAw) + "' "
                + "where "
                + "airway = '" + escStr(airway) + "' and pointname = @pointname and sequence = 0 and "
                + "latitude = " + Math.Round(latitude, 10).ToString("F10", Definitions.Instance.culture) + " and "
                + "longitude = " + Math.Round(longitude, 10).ToString("F10", Definitions.Instance.culture);
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@pointname", wpName);
            command.ExecuteNonQuery();
        }


        public int GetNumberOfWaypoints()
        {
            int ret = 0;
            // Rows still at sequence 0, not yet placed by UpdateWaypointSequence, are left out of
            // the count.
            string sql = "SELECT count(*) FROM waypoints where sequence > 0";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            ret = Convert.ToInt32(command.ExecuteScalar());
            return ret;
        }


        /// <summary>
        /// finds closest waypoint in stored flightplan
        /// distance in miles
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="distanceMiles"></param>
        /// <returns></returns>
        public Waypoint GetClosestWaypoint(GeoLocation pos, double distanceMiles)
        {
            // The four points lie distanceMiles south, north, west and east of pos. Their
            // coordinates bound a box for the SQL filter, and only rows inside it are measured
            // exactly below.
            GeoLocation gs = GeoCalc.FindPointAtDistanceFrom(pos, 180, distanceMiles);
            GeoLocation gn = GeoCalc.FindPointAtDistanceFrom(pos, 0, distanceMiles);
            GeoLocation gw = GeoCalc.FindPointAtDistanceFrom(pos, 270, distanceMiles);
            GeoLocation ge = GeoCalc.FindPointAtDistanceFrom(pos, 90, distanceMiles);

            string sql = "SELECT airway, sequence, pointname, latitude, longitude FROM waypoints "
                + "WHERE latitude >= " + Math.Round(gs.Latitude, 10).ToString("F10", Definitions.Instance.culture) + " "
                + "and latitude <= " + Math.Round(gn.Latitude, 10).ToString("F10", Definitions.Instance.culture) + " "
                + "and longitude >= " + Math.Round(gw.Longitude, 10).ToString("F10", Definitions.Instance.culture) + " "
                + "and longitude <= " + Math.Round(ge.Longitude, 10).ToString("F10", Definitions.Instance.culture) + " "
                + "order by pointname";

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();

            Waypoint ret = null;
            double mindist = 0;

            while (reader.Read())
            {
                Waypoint wp = new Waypoint();
                wp.airway = getStringField(reader, "airway");
                wp.sequence = getIntField(reader, "sequence");
                wp.pointname = getStringField(reader, "pointname");
                wp.latitude = getDoubleField(reader, "latitude");
                wp.longitude = getDoubleField(reader, "longitude");

                // The exact distance in feet picks the winner. Because the comparison is strict
                // and rows come ordered by pointname, a tie goes to the alphabetically first name.
                double dist = GeoCalc.distanceFeet(new GeoLocation(wp.latitude, wp.longitude), pos);

                // The first row sets mindist; later rows replace it only when strictly closer.
                // With no rows the result is null.
                if (ret == null || dist < mindist)
                {
                    mindist = dist;
                    ret = wp;
                }
            }
            reader.Close();

            return ret;
        }

        /// <summary>
        /// Finds the stored waypoint closest to the target
        /// among those within the given distance (in miles) of the position
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="distanceMiles"></param>
        /// <returns></returns>
        public Waypoint GetClosestWaypointToTarget(GeoLocation pos, GeoLocation target, double distanceMiles, double targetBearing)
        {
            // The candidate box is centred on pos as in GetClosestWaypoint, but the ranking below
            // measures each candidate against target. The result is the point within reach of pos
            // that lies nearest the target.
            GeoLocation gs = GeoCalc.FindPointAtDistanceFrom(pos,
                180, distanceMiles);
            GeoLocation gn = GeoCalc.FindPointAtDistanceFrom(pos,
                0, distanceMiles);
            GeoLocation gw = GeoCalc.FindPointAtDistanceFrom(pos,
                270, distanceMiles);
            GeoLocation ge = GeoCalc.FindPointAtDistanceFrom(pos,
                90, distanceMiles);
            
            string sql = "SELECT airway, sequence, pointname, latitude, longitude FROM waypoints "
                + "WHERE latitude >= " + Math.Round(gs.Latitude, 10).ToString("F10", Definitions.Instance.culture) + " "
                + "and latitude <= " + Math.Round(gn.Latitude, 10).ToString("F10", Definitions.Instance.culture) + " "
                + "and longitude >= " + Math.Round(gw.Longitude, 10).ToString("F10", Definitions.Instance.culture) + " "
                + "and longitude <= " + Math.Round(ge.Longitude, 10).ToString("F10", Definitions.Instance.culture) + " "
                + "order by pointname";

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();

            Waypoint ret = null;
            double mindist = 0;

            while (reader.Read())
            {
                Waypoint wp = new Waypoint();
                wp.airway = getStringField(reader, "airway");
                wp.sequence = getIntField(reader, "sequence");
                wp.pointname = getStringField(reader, "pointname");
                wp.latitude = getDoubleField(reader, "latitude");
                wp.longitude = getDoubleField(reader, "longitude");

                double dist = GeoCalc.distanceFeet(new GeoLocation(wp.latitude, wp.longitude), target);

                // A tie keeps the earlier row, which is the lower pointname under the query's
                // ordering.
                if (ret == null || dist < mindist)
                {
                    mindist = dist;
                    ret = wp;
                }
            }
            reader.Close();

            return ret;
        }


        public List<Airway> GetAirwaysForPoint(Waypoint point)
        {
            List<Airway> ret = new List<Airway>();
            List<string> awnames = new List<string>();
            // The first pass collects the airway of every row at exactly these rounded
            // coordinates. Its reader is closed before the per-airway queries run on the same
            // connection.
            string sql = "SELECT airway FROM waypoints WHERE latitude = "
                    + Math.Round(point.latitude, 10).ToString("F10", Definitions.Instance.culture) + " and longitude = "
                    + Math.Round(point.longitude, 10).ToString("F10", Definitions.Instance.culture);

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                awnames.Add(getStringField(reader, "airway"));
            }
            reader.Close();

            foreach (String air in awnames)
            {

                // Each collected name yields one Airway holding all its waypoints in sequence
                // order; a name found twice at the point gives two entries.
                sql = "SELECT airway, sequence, pointname, latitude, longitude FROM waypoints "
                    + "WHERE airway = @airway order by sequence";
                command = new SQLiteCommand(sql, m_dbConnection);
                command.Parameters.AddWithValue("@airway", air);
                reader = command.ExecuteReader();
                Airway awy = new Airway();
                awy.airwayName = air;
                awy.waypoints = new List<Waypoint>();
                while (reader.Read())
                {
                    Waypoint wp = new Waypoint();
                    wp.airway = getStringField(reader, "airway");
                    wp.sequence = getIntField(reader, "sequence");
                    wp.pointname = getStringField(reader, "pointname");
                    wp.latitude = getDoubleField(reader, "latitude");
                    wp.longitude = getDoubleField(reader, "longitude");

                    awy.waypoints.Add(wp);
                }
                reader.Close();
                ret.Add(awy);
            }

            return ret;
        }

        public bool IsIntersection(Waypoint point)
        {
            // True when at least two rows share these exact coordinates. A point listed on two
            // airways counts 2 and is an intersection; a point on one airway counts 1 and gives
            // false.
            string sql = "SELECT count(*) FROM waypoints WHERE latitude = "
                    + Math.Round(point.latitude, 10).ToString("F10", Definitions.Instance.culture) + " and longitude = "
                    + Math.Round(point.longitude, 10).ToString("F10", Definitions.Instance.culture);

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            int count = Convert.ToInt32(command.ExecuteScalar());
            if (count > 1)
                return true;
            else
                return false;

        }

        public List<Waypoint> GetAllWaypointsSorted()
        {
            // The airway-then-sequence order is what GenerateJetwayMap needs to link neighbouring
            // points of an airway.
            string sql = "SELECT airway, sequence, pointname, latitude, longitude FROM waypoints order by airway, sequence";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();

            List<Waypoint> ret = new List<Waypoint>();

            while (reader.Read())
            {
              // A row whose fields fail to read is skipped without ending the loop, so the list
              // may hold fewer entries than the table.
              try {
                Waypoint wp = new Waypoint();
                wp.airway = getStringField(reader, "airway");
                wp.sequence = getIntField(reader, "sequence");
                wp.pointname = getStringField(reader, "pointname");
                wp.latitude = getDoubleField(reader, "latitude");
                wp.longitude = getDoubleField(reader, "longitude");
                ret.Add(wp);    
              }
              catch {}
             
            }
            reader.Close();

            return ret;
        }








        /// <summary>
        /// inserts a node and its edges
        /// </summary>
        /// <param name="nod"></param>
        public void InsertNode(Node nod)
        {
            // Index is stored in the sequence column, and ReadWaypointMap later uses it as the
            // list position.
            string sql = "insert into nodes " +
                    "(strid, " +
                    "sequence, " +
                    "latitude, longitude) values ('" +
                    escStr(nod.StrId).ToUpper() + "'," +
                    nod.Index + "," +
                    Math.Round(nod.Point.Latitude, 10).ToString("F10", Definitions.Instance.culture) + "," +
                    Math.Round(nod.Point.Longitude, 10).ToString("F10", Definitions.Instance.culture) + ")";

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();

            // Every outgoing edge is written with its node, so edge rows are stored only for nodes
            // saved this way.
            foreach (Edge e in nod.Connections)
                this.InsertEdge(e);


        }

        public void InsertEdge(Edge edg)
        {
            

            // Endpoints are stored by Index rather than by name, and Length keeps the feet value
            // rounded to 10 decimals.
            string sql = "insert into edges " +
                    "(sindex, " +
                    "tindex, " +
                    "length" +
                    ") values (" +
                    edg.SourceNode.Index + "," +
                    edg.ConnectedNode.Index + "," +
                    Math.Round(edg.Length, 10).ToString("F10", Definitions.Instance.culture) + ")";


            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Rebuilds the saved graph without recomputing it. Heading, Type and taxiway names are not
        /// stored, so edges come back with only their endpoints and length.
        /// </summary>
        public Map ReadWaypointMap()
        {
            Map map = new Map();
            map.icao = "JWAYS";

            // Ordering by sequence puts each node at the list position equal to its stored
            // sequence, provided sequences run 0, 1, 2 ... without gaps, as GenerateJetwayMap
            // assigns them.
            string sql = "SELECT strid, sequence, latitude, longitude FROM nodes order by sequence";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                try {
                    Node node = new Node(map);
                    node.StrId = getStringField(reader, "strid");
                    node.Index = getIntField(reader, "sequence");
                    node.Point = new GeoLocation(
                        getDoubleField(reader, "latitude"),
                        getDoubleField(reader, "longitude"));
                    map.Nodes.Add(node);
                }catch { }                
            }
            reader.Close();


            sql = "SELECT sindex, tindex, length FROM edges";
            command = new SQLiteCommand(sql, m_dbConnection);
            reader = command.ExecuteReader();
            while (reader.Read())
            {
                try
                {
                    Edge edge = new Edge();
                    // sindex and tindex are used as list positions, so an index past the end of
                    // the list throws inside the try and that row is dropped. Each row adds one
                    // directed edge; the reverse direction comes from its own row.
                    edge.SourceNode = map.Nodes[getIntField(reader, "sindex")];
                    edge.ConnectedNode = map.Nodes[getIntField(reader, "tindex")];
                    edge.Length = getDoubleField(reader, "length");
                    edge.SourceNode.Connections.Add(edge);
                }
                catch { }

            }
            reader.Close();

            return map;
        }

    }


}
