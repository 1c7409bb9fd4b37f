/*
 * Stores airport data in SQLite and answers location queries for it: airports, runway endpoints,
 * helipads, gates, taxiway points and links, radio frequencies, plus a one-row schema version
 * table. The constructor compares that stored version with Definitions.dbversion and drops and
 * recreates every table when it is missing or differs. The Add methods each write one row, with
 * text fields escaped and upper-cased. Most spatial queries first narrow rows with latitude and
 * longitude ranges built from GeoCalc.FindPointAtDistanceFrom. They then pick in C# by distance,
 * by a bearing score, or at random through one shared Random instance.
 */
using System.Data.SQLite;
using System.Collections.Generic;
using System;
using System.Windows.Forms;

namespace BellaRia.Database
{
    /// <summary>
    /// Builds every query as SQL text on the inherited m_dbConnection and reads columns through the
    /// inherited getStringField, getDoubleField and getIntField helpers.
    /// </summary>
    public class RunwayInformationDbHandler : SQLiteDbHandler
    {
        /// <summary>
        /// Shared by the GetRandom... methods, so each random pick comes from one sequence per
        /// handler instance.
        /// </summary>
        private Random rnd;

        /// <summary>
        /// Runs the schema check at once, so the tables exist and match Definitions.dbversion
        /// before any other method is called on the instance.
        /// </summary>
        public RunwayInformationDbHandler(SQLiteConnection dbConnection) : base(dbConnection)
        {
            // Seeds from a fresh Guid's hash, so handlers created in quick succession still get
            // different pick sequences.
            rnd = new Random(Guid.NewGuid().GetHashCode());

            // Looks in sqlite_master for the dbversion table; its absence means the file is new or
            // holds an unknown layout.
            string sql = "SELECT name FROM sqlite_master WHERE type='table' AND name='dbversion'";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();
            // No dbversion table: the file is rebuilt from scratch.
            if (!reader.HasRows)
            {
                // The drop has to come before CreateTables, whose "create table if not exists"
                // would otherwise keep any old table with its old columns.
                DropDatabase();
                CreateTables();
            }
            else
            {
                reader.Close();
                // Here dbok set to true means "rebuild"; it turns false only when a version row
                // exists and equals Definitions.dbversion. An empty dbversion table therefore also
                // leads to a rebuild.
                bool dbok = true;
                sql = "SELECT versionNumber FROM dbversion";
                command = new SQLiteCommand(sql, m_dbConnection);
                reader = command.ExecuteReader();
                if (reader.Read())
                {
                    int version = getIntField(reader, "versionNumber");
                    // Example: stored version 3 and Definitions.dbversion 3 keeps all data. Stored
                    // version 2 drops every table and recreates it empty.
                    if (version == Definitions.dbversion)
                    {
                        dbok = false;
                    }
                }
                reader.Close();
                // A rebuild discards all stored airport data, which the Add methods must then load
                // again.
                if (dbok)
                {
                    DropDatabase();
                    CreateTables();
                }
            }
        }

        /// <summary>
        /// Empties the seven data tables but keeps dbversion, so the constructor's version check
        /// still passes on the next start.
        /// </summary>
        public void ClearDatabase()
        {
            // Wraps the seven deletes in one transaction, so they are committed together.
            BeginTransaction();
            string sql = "delete from gate";
            ExectueNonQuery(sql);

            sql = "delete from runway";
            ExectueNonQuery(sql);

            sql = "delete from helipad";
            ExectueNonQuery(sql);

            sql = "delete from taxiwaypoint";
            ExectueNonQuery(sql);

            sql = "delete from taxiwayLink";
            ExectueNonQuery(sql);

            sql = "delete from airport";
            ExectueNonQuery(sql);

            sql = "delete from comradios";
            ExectueNonQuery(sql);

            CommitTransaction();
        }

        /// <summary>
        /// Removes all eight tables, dbversion among them. The constructor depends on this order:
        /// drop first, then CreateTables writes a new version row.
        /// </summary>
        public void DropDatabase()
        {
            BeginTransaction();

            string sql = "drop table if exists gate";
            ExectueNonQuery(sql);

            sql = "drop table if exists runway";
            ExectueNonQuery(sql);

            sql = "drop table if exists helipad";
            ExectueNonQuery(sql);

            sql = "drop table if exists taxiwaypoint";
            ExectueNonQuery(sql);

            sql = "drop table if exists taxiwayLink";
            ExectueNonQuery(sql);

            sql = "drop table if exists airport";
            ExectueNonQuery(sql);

            sql = "drop table if exists comradios";
            ExectueNonQuery(sql);

            // Dropping dbversion as well lets the insert in CreateTables leave exactly one version
            // row.
            sql = "drop table if exists dbversion";
            ExectueNonQuery(sql);

            CommitTransaction();
        }

        /// <summary>
        /// Creates the tables without a transaction. Only helipad gets an index, on icao; the other
        /// tables are scanned for each icao or coordinate filter.
        /// </summary>
        private void CreateTables()
        {
            string sql = "create table if not exists gate (icao varchar(10), tindex INT, latitude real, longitude real, heading real, radius real, tee1 real, tee2 real, tee3 real, tee4 real, descriptor text, codes text, parkingtype text)";
            ExectueNonQuery(sql);

            sql = "create table if not exists runway (icao varchar(10), latitude real, longitude real, altitude real, heading real, length real, width real, rwnum INT, rwid varchar(10))";
            ExectueNonQuery(sql);

            sql = "create table if not exists helipad (icao varchar(10), latitude real, longitude real, altitude real, heading real)";
            ExectueNonQuery(sql);
            // Speeds the icao lookups and the helipad-to-airport join used by
            // GetHelipadsForAirport and GetRandomHelipadInBox.
            sql = "create index if not exists hpidx on helipad(icao)";
            ExectueNonQuery(sql);

            sql = "create table if not exists taxiwaypoint (icao varchar(10), tindex INT, latitude real, longitude real, flag INT, type INT)";
            ExectueNonQuery(sql);

            sql = "create table if not exists taxiwayLink (icao varchar(10), sindex INT, tindex INT, type INT, rwnum INT, taxiwayname varchar(8))";
            ExectueNonQuery(sql);

            sql = "create table if not exists airport (icao varchar(10), latitude real, longitude real, altitude real, rwlength INT, numpark INT, civillian INT, military INT, slopedrwy INT)";
            ExectueNonQuery(sql);

            sql = "create table if not exists comradios (icao varchar(10), frequency real, type INT, comname varchar(48))";
            ExectueNonQuery(sql);

            // The version row written next is what the constructor reads back on later starts to
            // decide whether to keep the data.
            sql = "create table if not exists dbversion (versionNumber int)";
            ExectueNonQuery(sql);

            // Definitions.dbversion is added as plain text, so the stored number always equals the
            // compile-time value.
            sql = "insert into dbversion (versionNumber) values (" + Definitions.dbversion + ")";
            ExectueNonQuery(sql);
        }

        /// <summary>
        /// Picks the runway endpoint that best suits an approach along refHeading. Rows come from a
        /// square of about distanceMiles around pos. An endpoint is kept only if it lies ahead
        /// within 45 degrees of refHeading. It must also be seen more than 2 degrees below the
        /// horizon and have a runway heading within tolerance of refHeading. Returns null when no
        /// endpoint passes.
        /// </summary>
        public RunwayInformation GetClosestRunwayEndpointDirectional(GeoLocation pos, double refHeading, double distanceMiles, double tolerance)
        {
            // Each of the four points lies distanceMiles due south, north, west and east of pos.
            // Only the latitude of the north and south points and the longitude of the east and
            // west points are used as the box edges.
            GeoLocation southBoundLoc = GeoCalc.FindPointAtDistanceFrom(pos, 180, distanceMiles);
            GeoLocation northBoundLoc = GeoCalc.FindPointAtDistanceFrom(pos, 0, distanceMiles);
            GeoLocation westBoundLoc = GeoCalc.FindPointAtDistanceFrom(pos, 270, distanceMiles);
            GeoLocation eastBoundLoc = GeoCalc.FindPointAtDistanceFrom(pos, 90, distanceMiles);

            RunwayInformation rw = null;
            // Numbers are rounded to ten decimals and formatted through
            // Definitions.Instance.culture. Coordinates in this SQL text and those written by the
            // Add methods therefore share one format.
            string sql = "SELECT icao, latitude, longitude, altitude, heading, length, width, rwnum, rwid FROM runway WHERE latitude >= " + Math.Round(southBoundLoc.Latitude, 10).ToString("F10", Definitions.Instance.culture);
            sql += " and latitude <= " + Math.Round(northBoundLoc.Latitude, 10).ToString("F10", Definitions.Instance.culture);
            sql += " and longitude >= " + Math.Round(westBoundLoc.Longitude, 10).ToString("F10", Definitions.Instance.culture);
            sql += " and longitude <= " + Math.Round(eastBoundLoc.Longitude, 10).ToString("F10", Definitions.Instance.culture);
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();

            List<RunwayInformation> rwList = new List<RunwayInformation>();

            while (reader.Read())
            {
                RunwayInformation rwinfo = new RunwayInformation();
                rwinfo.icao = getStringField(reader, "icao");
                rwinfo.latitude = getDoubleField(reader, "latitude");
                rwinfo.longitude = getDoubleField(reader, "longitude");
                rwinfo.altitude = getDoubleField(reader, "altitude");
                rwinfo.heading = getDoubleField(reader, "heading");
                rwinfo.length = getDoubleField(reader, "length");
                rwinfo.width = getDoubleField(reader, "width");
                rwinfo.rwnum = getIntField(reader, "rwnum");
                rwinfo.rwid = getStringField(reader, "rwid");
                // Rows whose RwId is null are skipped entirely.
                if (rwinfo.RwId != null)
                {
                    // bearingDiff first holds the bearing from pos to the endpoint. The next line
                    // turns it into the absolute angle between that bearing and refHeading.
                    rwinfo.bearingDiff = GeoCalc.degreeBearing(pos, rwinfo.MyLocation);
                    rwinfo.bearingDiff = Math.Abs(GeoCalc.GetAngleBetween(refHeading, rwinfo.bearingDiff));
                    // An endpoint more than 45 degrees off the reference heading, to either side,
                    // is not ahead of the aircraft and is dropped.
                    if (rwinfo.bearingDiff < 45)
                    {
                        double tempalt = pos.AltAGL / 1000.0D;
                        double velocity = pos.AirSpeed != 0 ? pos.AirSpeed : 150;
                        double hspeed = (velocity / 60.0D) * tempalt * Definitions.NmInFeet;

                        double dist = GeoCalc.distanceFeet(pos, rwinfo.MyLocation);
                        // Angle down from pos to the endpoint in degrees. Example: AltAGL 1000 ft
                        // at 20000 ft gives atan(0.05) ≈ 2.86°, which is kept. At 40000 ft it
                        // gives ≈ 1.43°, which is rejected. With AltAGL zero or negative the angle
                        // is never above 2, so nothing qualifies.
                        double angle = GeoCalc.RadiansToDegrees(Math.Atan(pos.AltAGL / dist));

                        // Absolute difference between the runway's own heading and refHeading,
                        // checked against the caller's tolerance.
                        double rwbear = Math.Abs(GeoCalc.GetAngleBetween(refHeading, rwinfo.heading));

                        if (angle > 2 && rwbear <= tolerance)
                        {
                            // Score for sorting, in which being off the line of sight weighs three
                            // times as much as heading mismatch. Example: bearing off 10° with
                            // heading off 5° scores 35. Bearing off 2° with heading off 20° scores
                            // 26 and wins.
                            rwinfo.bearingDiff = (rwinfo.bearingDiff * 3.0D) + rwbear;
                            rwList.Add(rwinfo);
                        }
                    }
                }
            }
            reader.Close();
            // Lowest score first. List.Sort is not stable, so the order among equal scores is not
            // fixed.
            rwList.Sort((rw1, rw2) =>
            {
                return rw1.bearingDiff.CompareTo(rw2.bearingDiff);
            });
            // Debug output: each candidate as rwid-length-score on one console line, ending with
            // ">".
            if (Definitions.logDataStream)
            {
                foreach(RunwayInformation x in rwList) Console.Write(" " + x.rwid + "-" + x.length + "-" + x.bearingDiff) ;
                Console.WriteLine(">");
            }

            // The lowest score wins; an empty list leaves rw null.
            if (rwList.Count > 0) {
                rw = rwList[0];
            }
            return rw;
        }

        /// <summary>
        /// Returns the runway endpoint nearest to pos in straight-line feet, from the rows inside a
        /// box of about distanceMiles around pos. Returns null if the box has no row with a
        /// non-null RwId.
        /// </summary>
        public RunwayInformation GetClosestRunwayEndpoint(GeoLocation pos, double distanceMiles)
        {
            // The same four compass points as in the directional search give the box edges. They
            // are used here without any reordering.
            GeoLocation southBoundLoc = GeoCalc.FindPointAtDistanceFrom(pos, 180, distanceMiles);
            GeoLocation northBoundLoc = GeoCalc.FindPointAtDistanceFrom(pos, 0, distanceMiles);
            GeoLocation westBoundLoc = GeoCalc.FindPointAtDistanceFrom(pos, 270, distanceMiles);
            GeoLocation eastBoundLoc = GeoCalc.FindPointAtDistanceFrom(pos, 90, distanceMiles);

            RunwayInformation rw = null;
            string sql = "SELECT icao, latitude, longitude, altitude, heading, length, width, rwnum, rwid FROM runway WHERE latitude >= " + Math.Round(southBoundLoc.Latitude, 10).ToString("F10", Definitions.Instance.culture);
            sql += " and latitude <= " + Math.Round(northBoundLoc.Latitude, 10).ToString("F10", Definitions.Instance.culture);
            sql += " and longitude >= " + Math.Round(westBoundLoc.Longitude, 10).ToString("F10", Definitions.Instance.culture);
            sql += " and longitude <= " + Math.Round(eastBoundLoc.Longitude, 10).ToString("F10", Definitions.Instance.culture);
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();

            List<RunwayInformation> rwList = new List<RunwayInformation>();

            double refDist = 0;
            while (reader.Read())
            {
                RunwayInformation rwinfo = new RunwayInformation();
                rwinfo.icao = getStringField(reader, "icao");
                rwinfo.latitude = getDoubleField(reader, "latitude");
                rwinfo.longitude = getDoubleField(reader, "longitude");
                rwinfo.altitude = getDoubleField(reader, "altitude");
                rwinfo.heading = getDoubleField(reader, "heading");
                rwinfo.length = getDoubleField(reader, "length");
                rwinfo.width = getDoubleField(reader, "width");
                rwinfo.rwnum = getIntField(reader, "rwnum");
                rwinfo.rwid = getStringField(reader, "rwid");

                // Distance is measured for every row, including those the test below then rejects
                // for a null RwId.
                double dist = GeoCalc.distanceFeet(pos, rwinfo.MyLocation);

                // The first qualifying row is always taken; later ones replace it only when
                // strictly closer.
                if (rwinfo.RwId != null && (rw == null || dist < refDist))
                {
                    refDist = dist;
                    rw = rwinfo;
                }
            }
            reader.Close();

            return rw;
        }

        /// <summary>
        /// Returns every endpoint row stored for the airport; rows with a null RwId are left out.
        /// </summary>
        public List<RunwayInformation> GetRunwayPoints(string icao)
        {
            List<RunwayInformation> rwList = new List<RunwayInformation>();
            // Codes are escaped and upper-cased here just as the Add methods store them, so a
            // lower-case icao still matches.
            string sql = "SELECT icao, latitude, longitude, altitude, heading, length, width, rwnum, rwid FROM runway WHERE icao = '" + escStr(icao).ToUpper() + "'";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();
            List<RunwayInformation> resultList = new List<RunwayInformation>();

            while (reader.Read())
            {
                RunwayInformation rwinfo = new RunwayInformation();
                rwinfo.icao = getStringField(reader, "icao");
                rwinfo.latitude = getDoubleField(reader, "latitude");
                rwinfo.longitude = getDoubleField(reader, "longitude");
                rwinfo.altitude = getDoubleField(reader, "altitude");
                rwinfo.heading = getDoubleField(reader, "heading");
                rwinfo.length = getDoubleField(reader, "length");
                rwinfo.width = getDoubleField(reader, "width");
                rwinfo.rwnum = getIntField(reader, "rwnum");
                rwinfo.rwid = getStringField(reader, "rwid");
                // Unlike the directional search, no bearing or distance filter applies: all
                // endpoints of the airport come back in query order.
                if (rwinfo.RwId != null)
                    rwList.Add(rwinfo);
            }
            reader.Close();

            return rwList;
        }


        /// <summary>
        /// Counts endpoint rows and halves the result. Example: 7 rows give 7 / 2 = 3 with integer
        /// division.
        /// </summary>
        public int GetNumberOfRunways() {
            int rwcount = 0;
            string sql = "SELECT count(latitude) FROM runway";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            rwcount = Convert.ToInt32(command.ExecuteScalar());
            // Integer division, so an odd row count loses the remainder.
            return rwcount / 2;

        }
        /// <summary>
        /// count(icao) counts every non-null icao row, so duplicate airport rows are each counted.
        /// </summary>
        public int GetNumberOfAirports()
        {
            int apcount = 0;
            string sql = "SELECT count(icao) FROM airport";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            apcount = Convert.ToInt32(command.ExecuteScalar());
            return apcount;

        }

        /// <summary>
        /// Inserts one runway endpoint row; nothing checks for an existing row with the same icao
        /// and rwid, so calling twice stores two rows.
        /// </summary>
        public void AddRunway(RunwayInformation entry)
        {
            // icao and rwid are escaped and upper-cased; the lookups that upper-case their input
            // depend on this.
            string sql = "insert into runway (icao, latitude, longitude, altitude, heading, length, width, rwnum, rwid) values ('" + escStr(entry.icao).ToUpper() + "',";
            // Coordinates, altitude, heading, length and width are all written rounded to ten
            // decimals.
            sql += Math.Round(entry.latitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += Math.Round(entry.longitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += Math.Round(entry.altitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += Math.Round(entry.heading, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += Math.Round(entry.length, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += Math.Round(entry.width, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += entry.rwnum + ",'" + escStr(entry.rwid).ToUpper() + "')";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts one helipad row with the same escaping and number format as AddRunway.
        /// </summary>
        public void AddHelipad(HelipadInformation entry)
        {
            string sql = "insert into helipad (icao, latitude, longitude, altitude, heading) values ('" + escStr(entry.icao).ToUpper() + "',";
            sql += Math.Round(entry.latitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += Math.Round(entry.longitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += Math.Round(entry.altitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += Math.Round(entry.heading, 10).ToString("F10", Definitions.Instance.culture) + ")";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }


        /// <summary>
        /// Inserts one airport row; duplicate icao values are not rejected.
        /// </summary>
        public void AddAirport(AirportInformation entry)
        {
            string sql = "insert into airport (icao, latitude, longitude, altitude, rwlength, numpark, civillian, military, slopedrwy) values ('" + escStr(entry.icao).ToUpper() + "',";
            sql += Math.Round(entry.latitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += Math.Round(entry.longitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += Math.Round(entry.altitude, 10).ToString("F10", Definitions.Instance.culture);
            // The three flags are stored as 1 or 0; GetAirport turns them back into bools by
            // comparing with 1.
            sql += "," + entry.rwlength + "," + entry.numpark + "," + (entry.civillian ? "1" : "0") + "," + (entry.military ? "1" : "0") + "," + (entry.slopedRunway ? "1" : "0") + ")";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts one gate or parking row. Position keeps ten decimals, while heading, radius and
        /// the four tee offsets are rounded to whole units.
        /// </summary>
        public void AddGateinformation(GateInformation entry)
        {
            string sql = "insert into gate (icao, tindex, latitude, longitude, heading, radius, tee1, tee2, tee3, tee4, descriptor, codes, parkingtype) values ('" + escStr(entry.icao).ToUpper() + "'," + entry.index + ", ";
            sql += Math.Round(entry.latitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += Math.Round(entry.longitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
            // Math.Round to zero decimals leaves a whole number, e.g. 271.6 becomes 272. With no
            // decimal digits, the plain ToString here needs no culture for the separator.
            // Math.Round's default rounds a value ending in .5 to the even neighbour, so 2.5
            // becomes 2.
            sql += Math.Round(entry.heading, 0).ToString() + ",";
            sql += Math.Round(entry.radius, 0).ToString() + ",";
            sql += Math.Round(entry.teeOffset_1, 0).ToString() + ",";
            sql += Math.Round(entry.teeOffset_2, 0).ToString() + ",";
            sql += Math.Round(entry.teeOffset_3, 0).ToString() + ",";
            // description, airline codes and parking type are each escaped and upper-cased before
            // storing.
            sql += Math.Round(entry.teeOffset_4, 0).ToString() + ",'" + escStr(entry.description).ToUpper()+"','" + escStr(entry.airlineCodes).ToUpper() + "','" + escStr(entry.parkingType).ToUpper() + "')";

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts one taxiway node; its index is what the taxiway link rows refer to through
        /// sindex and tindex.
        /// </summary>
        public void AddTaxiPoint(TaxiPointInformation entry)
        {
            string sql = "insert into taxiwaypoint (icao, tindex, latitude, longitude, flag, type) values ('" + escStr(entry.icao).ToUpper() + "'," + entry.index + ", " ;
            sql += Math.Round(entry.latitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += Math.Round(entry.longitude, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += entry.flag + "," + entry.type + ")";

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();

        }

        /// <summary>
        /// Inserts one directed link between two taxiway node indexes of the same airport, with its
        /// type, runway number and name.
        /// </summary>
        public void AddTaxiLink(TaxiLinkInformation entry)
        {
            string sql = "insert into taxiwayLink (icao, sindex, tindex, type, rwnum, taxiwayname) values ('" + escStr(entry.icao).ToUpper() + "'," + entry.sourceindex + ", " + entry.targetindex + ", " + entry.type + ", " + entry.rwnum + ", '" + escStr(entry.taxiWayName).ToUpper() +  "')";

            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();

        }

        /// <summary>
        /// Inserts one radio row; the frequency is rounded to ten decimals like the coordinates.
        /// </summary>
        public void AddComRadio(ComRadioInformation entry)
        {
            string sql = "insert into comradios (icao, frequency, type, comname) values ('" + escStr(entry.icao).ToUpper() + "',";
            sql += Math.Round(entry.frequency, 10).ToString("F10", Definitions.Instance.culture) + ",";
            sql += entry.type + ",'" + escStr(entry.name).ToUpper() + "'" + ")";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Changes only rwlength, on every airport row whose icao matches.
        /// </summary>
        public void UpdateAirport(AirportInformation entry)
        {
            string sql = "update airport set rwlength = " + entry.rwlength + " where icao = '" + escStr(entry.icao).ToUpper() + "'";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }


        /// <summary>
        /// Removes only the airport rows for the code; runway, helipad, gate, taxiway and radio
        /// rows with that icao stay in their tables.
        /// </summary>
        public void DeleteAirport(string icao)
        {
            string sql = "delete from airport where icao = '" + escStr(icao).ToUpper() + "'";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }


        /// <summary>
        /// Loads one airport by exact code. Returns null for a null, empty or three-NUL-character
        /// code, when no row matches, or when the query throws.
        /// </summary>
        public AirportInformation GetAirport(string icao)
        {
            // Returns early for null so the log line in the catch block is not reached with a null
            // code.
            if (icao == null)
                return null;

            string sql = "";
            try {
                // A code made of three NUL characters is treated the same as an empty one.
                if (icao != null && icao.Length > 0 && !icao.Equals("\0\0\0"))
                {
                    AirportInformation rw = null;
                    // The code is bound as a parameter and is not upper-cased. Stored codes are
                    // upper case and SQLite's default "=" compares case-sensitively, so callers
                    // must pass upper case.
                    sql = "SELECT latitude, longitude, altitude, rwlength, numpark, civillian, military, slopedrwy FROM airport WHERE icao=@icao";
                    SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                    command.Parameters.AddWithValue("@icao", icao);
                    SQLiteDataReader reader = command.ExecuteReader();
                    // If several rows share the code, each one replaces the last, and the final
                    // row read is returned.
                    while (reader.Read())
                    {
                        rw = new AirportInformation();
                        rw.icao = icao;
                        rw.latitude = getDoubleField(reader, "latitude");
                        rw.longitude = getDoubleField(reader, "longitude");
                        rw.altitude = getDoubleField(reader, "altitude");
                        rw.rwlength = getIntField(reader, "rwlength");
                        rw.numpark = getIntField(reader, "numpark");
                        // Anything stored other than 1, including 0 and NULL read through
                        // getIntField, becomes false.
                        rw.civillian = getIntField(reader, "civillian") == 1 ? true : false;
                        rw.military = getIntField(reader, "military") == 1 ? true : false;
                        rw.slopedRunway = getIntField(reader, "slopedrwy") == 1 ? true : false;
                    }
                    reader.Close();
                    return rw;
                }
            } catch(Exception e) {
                // Errors are only logged, and only when Definitions.logCreates is on; the caller
                // sees null either way.
                if (Definitions.logCreates) Definitions.Instance.logIt(e.Message + " " + sql);
                
            }
            return null;
        }

        /// <summary>
        /// Returns all radio rows for the airport, possibly an empty list. Exceptions are not
        /// caught here.
        /// </summary>
        public List<ComRadioInformation> GetComRadiosForAirport(string icao) {
            List<ComRadioInformation> radios = new List<ComRadioInformation>();
            
            string sql = "SELECT frequency, type, comname FROM comradios WHERE icao=@icao";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            // A null code is sent as an empty string, and each returned item gets that same empty
            // icao.
            command.Parameters.AddWithValue("@icao", icao != null ? icao : "");
            SQLiteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                ComRadioInformation comradio = new ComRadioInformation();
                comradio.icao = icao != null ? icao : "";
                comradio.frequency = getDoubleField(reader, "frequency");
                comradio.type = getIntField(reader, "type");
                comradio.name = getStringField(reader, "comname");
                radios.Add(comradio);
            }

            return radios;
        }


        /// <summary>
        /// Finds the nearest airport to refpos that can serve as a hub for an aircraft needing
        /// runwayLength. The airport must lie in a box of about distanceMiles around refpos and
        /// have parking. Only icao, latitude and longitude are filled in the result, and it is null
        /// when nothing qualifies.
        /// </summary>
        public AirportInformation GetClosestHub(GeoLocation refpos, double distanceMiles, int runwayLength)
        {
            AirportInformation result = null;

            GeoLocation gl1 = GeoCalc.FindPointAtDistanceFrom(refpos, 180, distanceMiles);	// south lat
            double minLatitude = gl1.Latitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(refpos, 0, distanceMiles);				// north lat
            double maxLatitude = gl1.Latitude;
            // The swap guarantees min <= max, so the SQL range is never empty just because of the
            // order in which the two latitudes came back.
            if (minLatitude > maxLatitude)
            {
                double temp = maxLatitude;
                maxLatitude = minLatitude;
                minLatitude = temp;
            }

            gl1 = GeoCalc.FindPointAtDistanceFrom(refpos, 270, distanceMiles);				// left longitude
            double leftLong = gl1.Longitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(refpos, 90, distanceMiles);				// right longitude
            double rightLong = gl1.Longitude;
            // Same ordering guarantee for the two longitudes before they become SQL bounds.
            if (leftLong > rightLong)
            {
                double temp = rightLong;
                rightLong = leftLong;
                leftLong = temp;
            }

            string command = "SELECT icao, latitude, longitude FROM airport WHERE latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(rightLong, 10).ToString("F10", Definitions.Instance.culture);
            // The stored runway length must be at least 1.5 times the requested one. Example:
            // runwayLength 6000 requires rwlength >= 9000. numpark > 0 excludes airports without
            // parking.
            command += " and rwlength >= 1.5 * " + runwayLength + " and numpark > 0";
            
            SQLiteCommand myCommand = new SQLiteCommand(command, m_dbConnection);
            SQLiteDataReader reader = myCommand.ExecuteReader();

            double refdistance = 0;

            while (reader.Read())
            {
                GeoLocation gl = new GeoLocation(getDoubleField(reader, "latitude"), getDoubleField(reader, "longitude"));
                double newdistance = GeoCalc.distanceFeet(refpos, gl);
                // The first row is always taken; later rows replace it only when strictly closer
                // in feet. On equal distance, the earlier row stays.
                if (result == null || newdistance < refdistance)
                {
                    refdistance = newdistance;
                    result = new AirportInformation();
                    result.icao = getStringField(reader, "icao");
                    result.latitude = getDoubleField(reader, "latitude");
                    result.longitude = getDoubleField(reader, "longitude");
                }
            }
            return result;
        }

        /// <summary>
        /// Like GetClosestHub, but the airport must lie in a square ring around pos rather than in
        /// a full box. The ring reaches from distanceMiles - boxWidthMiles to distanceMiles +
        /// boxWidthMiles in each compass direction. isMilitary true also requires military = 1.
        /// Returns the candidate nearest to pos, or null.
        /// </summary>
        public AirportInformation GetHubInBox(GeoLocation pos, double distanceMiles, double boxWidthMiles, int runwayLength, bool isMilitary) {
            AirportInformation result = null;

            // Each direction gets an inner edge at distanceMiles - boxWidthMiles and an outer edge
            // at distanceMiles + boxWidthMiles. Example: 100 and 20 give edges 80 and 120 miles
            // out.
            GeoLocation gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 180, distanceMiles - boxWidthMiles);	// south lat
            double minLatitude = gl1.Latitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 180, distanceMiles + boxWidthMiles);				// south lat
            double maxLatitude = gl1.Latitude;

            // After each swap the smaller value of the pair comes first. For the south pair that
            // is normally the outer edge; for the north, west and east pairs see the ranges in the
            // SQL below.
            if (minLatitude > maxLatitude)
            {
                double temp = maxLatitude;
                maxLatitude = minLatitude;
                minLatitude = temp;
            }
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 0, distanceMiles - boxWidthMiles);				// north lat
            double minLatitude2 = gl1.Latitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 0, distanceMiles + boxWidthMiles);				// north lat
            double maxLatitude2 = gl1.Latitude;
            
            if (minLatitude2 > maxLatitude2)
            {
                double temp = maxLatitude2;
                maxLatitude2 = minLatitude2;
                minLatitude2 = temp;
            }


            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 270, distanceMiles - boxWidthMiles);				// left longitude
            double leftLong = gl1.Longitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 270, distanceMiles + boxWidthMiles);				// left longitude
            double leftLong2 = gl1.Longitude;

            // The swap makes leftLong the smaller longitude of the west pair. The first, second
            // and third bands use leftLong as their lower bound and the third uses leftLong2 as
            // its upper bound.
            if (leftLong > leftLong2)
            {
                double temp = leftLong2;
                leftLong2 = leftLong;
                leftLong = temp;
            }

            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 90, distanceMiles - boxWidthMiles);				// right longitude
            double rightLong = gl1.Longitude;

            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 90, distanceMiles + boxWidthMiles);				// right longitude
            double rightLong2 = gl1.Longitude;

            if (rightLong > rightLong2)
            {
                double temp = rightLong2;
                rightLong2 = rightLong;
                rightLong = temp;
            }
            // The filter matches rows in any of four bands. Two latitude bands south and north
            // span the full outer width, leftLong to rightLong2. Two longitude bands west and east
            // span the full outer height, minLatitude to maxLatitude2. Together they cover the
            // square ring and leave out its inner square.
            string command = "SELECT icao, latitude, longitude, military FROM airport WHERE rwlength >= 1.5 * ";
            command += runwayLength + " and numpark > 0 " + (isMilitary ? "and military = 1 " : "");
            // First band: the south latitude pair across the full outer longitude range.
            command += "and ((latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(rightLong2, 10).ToString("F10", Definitions.Instance.culture);
            // Second band: the north latitude pair across the same full longitude range.
            command += ") or (latitude >= " + Math.Round(minLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(rightLong2, 10).ToString("F10", Definitions.Instance.culture);
            // Third band: the west longitude pair across the full outer latitude range. It
            // overlaps the corners already covered by the first two bands, which does not
            // duplicate rows.
            command += ") or (latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(leftLong2, 10).ToString("F10", Definitions.Instance.culture);
            // Fourth band: the east longitude pair across the full outer latitude range.
            command += ") or (latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(rightLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(rightLong2, 10).ToString("F10", Definitions.Instance.culture) + "))";

            SQLiteCommand myCommand = new SQLiteCommand(command, m_dbConnection);
            SQLiteDataReader reader = myCommand.ExecuteReader();

            double refdistance = 0;

            while (reader.Read())
            {
                GeoLocation gl = new GeoLocation(getDoubleField(reader, "latitude"), getDoubleField(reader, "longitude"));
                double newdistance = GeoCalc.distanceFeet(pos, gl);
                // Nearest wins, with ties keeping the earlier row, as in GetClosestHub.
                if (result == null || newdistance < refdistance)
                {
                    refdistance = newdistance;
                    result = new AirportInformation();
                    result.icao = getStringField(reader, "icao");
                    result.latitude = getDoubleField(reader, "latitude");
                    result.longitude = getDoubleField(reader, "longitude");
                }
            }
            return result;
        }


        /// <summary>
        /// Same ring, runway, parking and military filters as GetHubInBox, but it returns one
        /// qualifying airport chosen uniformly at random from the rows read. Returns null when none
        /// qualify.
        /// </summary>
        public AirportInformation GetRandomHubInBox(GeoLocation pos, double distanceMiles, double boxWidthMiles, int runwayLength, bool isMilitary)
        {
            List<AirportInformation> results = new List<AirportInformation>();

            GeoLocation gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 180, distanceMiles - boxWidthMiles);	// south lat
            double minLatitude = gl1.Latitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 180, distanceMiles + boxWidthMiles);				// south lat
            double maxLatitude = gl1.Latitude;

            if (minLatitude > maxLatitude)
            {
                double temp = maxLatitude;
                maxLatitude = minLatitude;
                minLatitude = temp;
            }
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 0, distanceMiles - boxWidthMiles);				// north lat
            double minLatitude2 = gl1.Latitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 0, distanceMiles + boxWidthMiles);				// north lat
            double maxLatitude2 = gl1.Latitude;

            if (minLatitude2 > maxLatitude2)
            {
                double temp = maxLatitude2;
                maxLatitude2 = minLatitude2;
                minLatitude2 = temp;
            }


            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 270, distanceMiles - boxWidthMiles);				// left longitude
            double leftLong = gl1.Longitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 270, distanceMiles + boxWidthMiles);				// left longitude
            double leftLong2 = gl1.Longitude;

            if (leftLong > leftLong2)
            {
                double temp = leftLong2;
                leftLong2 = leftLong;
                leftLong = temp;
            }

            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 90, distanceMiles - boxWidthMiles);				// right longitude
            double rightLong = gl1.Longitude;

            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 90, distanceMiles + boxWidthMiles);				// right longitude
            double rightLong2 = gl1.Longitude;

            if (rightLong > rightLong2)
            {
                double temp = rightLong2;
                rightLong2 = rightLong;
                rightLong = temp;
            }
            // The SQL text is identical to GetHubInBox; a change to the ring there has to be
            // repeated here to keep the two in step.
            string command = "SELECT icao, latitude, longitude, military FROM airport WHERE rwlength >= 1.5 * ";
            command += runwayLength + " and numpark > 0 " + (isMilitary ? "and military = 1 " : "");
            command += "and ((latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(rightLong2, 10).ToString("F10", Definitions.Instance.culture);
            command += ") or (latitude >= " + Math.Round(minLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(rightLong2, 10).ToString("F10", Definitions.Instance.culture);
            command += ") or (latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(leftLong2, 10).ToString("F10", Definitions.Instance.culture);
            command += ") or (latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(rightLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(rightLong2, 10).ToString("F10", Definitions.Instance.culture) + "))";

            SQLiteCommand myCommand = new SQLiteCommand(command, m_dbConnection);
            SQLiteDataReader reader = myCommand.ExecuteReader();

            while (reader.Read())
            {
                AirportInformation result = new AirportInformation();
                result.icao = getStringField(reader, "icao");
                result.latitude = getDoubleField(reader, "latitude");
                result.longitude = getDoubleField(reader, "longitude");
                results.Add(result);
            }

            if (results.Count > 0)
            {
                // rnd.Next(n) returns 0 to n - 1, so every collected row has the same chance of
                // being picked.
                return results[rnd.Next(results.Count)];
            }
            return null;
        }

        /// <summary>
        /// Picks a random small civil airfield in the same square ring around pos: not military,
        /// with 1 to 19 parking spots, and no runway-length condition. Fills icao, latitude,
        /// longitude and altitude of the result.
        /// </summary>
        public AirportInformation GetRandomGAAirfieldInBox(GeoLocation pos, double distanceMiles, double boxWidthMiles)
        {
            List<AirportInformation> results = new List<AirportInformation>();

            GeoLocation gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 180, distanceMiles - boxWidthMiles);	// south lat
            double minLatitude = gl1.Latitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 180, distanceMiles + boxWidthMiles);				// south lat
            double maxLatitude = gl1.Latitude;

            if (minLatitude > maxLatitude)
            {
                double temp = maxLatitude;
                maxLatitude = minLatitude;
                minLatitude = temp;
            }
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 0, distanceMiles - boxWidthMiles);				// north lat
            double minLatitude2 = gl1.Latitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 0, distanceMiles + boxWidthMiles);				// north lat
            double maxLatitude2 = gl1.Latitude;

            if (minLatitude2 > maxLatitude2)
            {
                double temp = maxLatitude2;
                maxLatitude2 = minLatitude2;
                minLatitude2 = temp;
            }


            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 270, distanceMiles - boxWidthMiles);				// left longitude
            double leftLong = gl1.Longitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 270, distanceMiles + boxWidthMiles);				// left longitude
            double leftLong2 = gl1.Longitude;

            if (leftLong > leftLong2)
            {
                double temp = leftLong2;
                leftLong2 = leftLong;
                leftLong = temp;
            }

            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 90, distanceMiles - boxWidthMiles);				// right longitude
            double rightLong = gl1.Longitude;

            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 90, distanceMiles + boxWidthMiles);				// right longitude
            double rightLong2 = gl1.Longitude;

            if (rightLong > rightLong2)
            {
                double temp = rightLong2;
                rightLong2 = rightLong;
                rightLong = temp;
            }
            string command = "SELECT icao, latitude, longitude, altitude, military FROM airport WHERE ";
            // numpark > 0 and < 20 admits counts 1 through 19; airports with 20 or more spots
            // never qualify.
            command += "military = 0 and numpark > 0 and numpark < 20 ";
            command += "and ((latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(rightLong2, 10).ToString("F10", Definitions.Instance.culture);
            command += ") or (latitude >= " + Math.Round(minLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(rightLong2, 10).ToString("F10", Definitions.Instance.culture);
            command += ") or (latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(leftLong2, 10).ToString("F10", Definitions.Instance.culture);
            command += ") or (latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(rightLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(rightLong2, 10).ToString("F10", Definitions.Instance.culture) + "))";

            SQLiteCommand myCommand = new SQLiteCommand(command, m_dbConnection);
            SQLiteDataReader reader = myCommand.ExecuteReader();

            while (reader.Read())
            {
                AirportInformation result = new AirportInformation();
                result.icao = getStringField(reader, "icao");
                result.latitude = getDoubleField(reader, "latitude");
                result.longitude = getDoubleField(reader, "longitude");
                result.altitude = getDoubleField(reader, "altitude");
                results.Add(result);
            }

            if (results.Count > 0)
            {
                // Uniform pick over all matches, as in GetRandomHubInBox.
                return results[rnd.Next(results.Count)];
            }
            return null;
        }

        /// <summary>
        /// Picks a random helipad inside the square ring around pos and returns it as a
        /// GateInformation holding icao, position, altitude and heading. Only helipads whose icao
        /// also exists in the airport table are eligible. With military true, the owning airport
        /// must also have military = 1.
        /// </summary>
        public GateInformation GetRandomHelipadInBox(GeoLocation pos, double distanceMiles, double boxWidthMiles, bool military)
        {
            List<GateInformation> results = new List<GateInformation>();

            GeoLocation gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 180, distanceMiles - boxWidthMiles);	// south lat
            double minLatitude = gl1.Latitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 180, distanceMiles + boxWidthMiles);				// south lat
            double maxLatitude = gl1.Latitude;

            if (minLatitude > maxLatitude)
            {
                double temp = maxLatitude;
                maxLatitude = minLatitude;
                minLatitude = temp;
            }
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 0, distanceMiles - boxWidthMiles);				// north lat
            double minLatitude2 = gl1.Latitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 0, distanceMiles + boxWidthMiles);				// north lat
            double maxLatitude2 = gl1.Latitude;

            if (minLatitude2 > maxLatitude2)
            {
                double temp = maxLatitude2;
                maxLatitude2 = minLatitude2;
                minLatitude2 = temp;
            }


            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 270, distanceMiles - boxWidthMiles);				// left longitude
            double leftLong = gl1.Longitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 270, distanceMiles + boxWidthMiles);				// left longitude
            double leftLong2 = gl1.Longitude;

            if (leftLong > leftLong2)
            {
                double temp = leftLong2;
                leftLong2 = leftLong;
                leftLong = temp;
            }

            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 90, distanceMiles - boxWidthMiles);				// right longitude
            double rightLong = gl1.Longitude;

            gl1 = GeoCalc.FindPointAtDistanceFrom(pos, 90, distanceMiles + boxWidthMiles);				// right longitude
            double rightLong2 = gl1.Longitude;

            if (rightLong > rightLong2)
            {
                double temp = rightLong2;
                rightLong2 = rightLong;
                rightLong = temp;
            }
            // Inner join on icao: every helipad row appears once for each matching airport row.
            // Helipads at airports stored twice therefore have twice the chance of being picked.
            string command = "SELECT h.icao, h.latitude, h.longitude, h.altitude, h.heading FROM helipad h, airport a WHERE h.icao = a.icao ";
            // The opening parenthesis added in both branches groups the four OR'd bands, so the
            // join and military conditions apply to every band.
            command += (military ? "and military = 1 and (" : "and (");
            command += "(h.latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and h.latitude <= " + Math.Round(maxLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and h.longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and h.longitude <= " + Math.Round(rightLong2, 10).ToString("F10", Definitions.Instance.culture);
            command += ") or (h.latitude >= " + Math.Round(minLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and h.latitude <= " + Math.Round(maxLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and h.longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and h.longitude <= " + Math.Round(rightLong2, 10).ToString("F10", Definitions.Instance.culture);
            command += ") or (h.latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and h.latitude <= " + Math.Round(maxLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and h.longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and h.longitude <= " + Math.Round(leftLong2, 10).ToString("F10", Definitions.Instance.culture);
            command += ") or (h.latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and h.latitude <= " + Math.Round(maxLatitude2, 10).ToString("F10", Definitions.Instance.culture);
            command += " and h.longitude >= " + Math.Round(rightLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and h.longitude <= " + Math.Round(rightLong2, 10).ToString("F10", Definitions.Instance.culture) + "))";

            SQLiteCommand myCommand = new SQLiteCommand(command, m_dbConnection);
            SQLiteDataReader reader = myCommand.ExecuteReader();

            while (reader.Read())
            {
                GateInformation gi = new GateInformation();
                gi.icao = getStringField(reader, "icao");
                gi.latitude = getDoubleField(reader, "latitude");
                gi.longitude = getDoubleField(reader, "longitude");
                gi.altitude = getDoubleField(reader, "altitude");
                gi.heading = getDoubleField(reader, "heading");
                results.Add(gi);
            }

            if (results.Count > 0)
            {
                // Uniform pick over all joined rows read.
                return results[rnd.Next(results.Count)];
            }
            return null;
        }

        /// <summary>
        /// Returns the codes of airports inside a box of about distanceMiles around refpos. Each
        /// code gets its distance to refpos in feet, and the list is ordered by sorting those
        /// entries with DistSort's own comparison.
        /// </summary>
        public List<string> GetAirportsInRange(GeoLocation refpos, double distanceMiles)
        {
            List<DistSort> collector = new List<DistSort>();
            GeoLocation gl1 = GeoCalc.FindPointAtDistanceFrom(refpos, 180, distanceMiles);	// south lat
            double minLatitude = gl1.Latitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(refpos, 0, distanceMiles);				// north lat
            double maxLatitude = gl1.Latitude;
            if (minLatitude > maxLatitude)
            {
                double temp = maxLatitude;
                maxLatitude = minLatitude;
                minLatitude = temp;
            }
            gl1 = GeoCalc.FindPointAtDistanceFrom(refpos, 270, distanceMiles);				// left longitude
            double leftLong = gl1.Longitude;
            gl1 = GeoCalc.FindPointAtDistanceFrom(refpos, 90, distanceMiles);				// right longitude
            double rightLong = gl1.Longitude;
            if (leftLong > rightLong)
            {
                double temp = rightLong;
                rightLong = leftLong;
                leftLong = temp;
            }

            // DISTINCT applies to the whole selected row, so two rows with the same icao but
            // different coordinates both come back and the code appears twice.
            string command = "SELECT distinct(icao), latitude, longitude FROM airport WHERE latitude >= " + Math.Round(minLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and latitude <= " + Math.Round(maxLatitude, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude >= " + Math.Round(leftLong, 10).ToString("F10", Definitions.Instance.culture);
            command += " and longitude <= " + Math.Round(rightLong, 10).ToString("F10", Definitions.Instance.culture);
            SQLiteCommand myCommand = new SQLiteCommand(command, m_dbConnection);
            SQLiteDataReader reader = myCommand.ExecuteReader();

            while (reader.Read())
            {
                GeoLocation gl = new GeoLocation(getDoubleField(reader, "latitude"), getDoubleField(reader, "longitude"));
                DistSort ds = new DistSort();
                ds.item = getStringField(reader, "icao");
                ds.distance = GeoCalc.distanceFeet(refpos, gl);
                collector.Add(ds);
            }

            // Sort without a comparer relies on DistSort's own comparison; if DistSort is not
            // comparable, List.Sort throws InvalidOperationException.
            collector.Sort();
            List<string> output = new List<string>();
            foreach (DistSort ds in collector) output.Add(ds.item.ToString());
            return output;
        }

        /// <summary>
        /// Returns each runway endpoint of the airport as a GeoLocation carrying the runway heading
        /// and the rwid as Description. Any exception is swallowed, so the caller gets whatever was
        /// read before it, possibly nothing.
        /// </summary>
        public List<GeoLocation> GetRunwayPointsForAirport(string icao)
        {
            List <GeoLocation> resultlist = new List<GeoLocation>();
            try {
                // Null, empty or three-NUL codes return an empty list without querying. As in
                // GetAirport, the code is matched exactly as passed, with no upper-casing.
                if (icao != null && icao.Length > 0 && !icao.Equals("\0\0\0"))
                {
                    string sql = "SELECT latitude, longitude, heading, rwid FROM runway WHERE icao=@icao";
                    SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                    command.Parameters.AddWithValue("@icao", icao);
                    SQLiteDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        GeoLocation gl = new GeoLocation(getDoubleField(reader, "latitude"), getDoubleField(reader, "longitude"));
                        gl.Heading = getDoubleField(reader, "heading");
                        // Description holds the runway id, so callers can tell the endpoints apart
                        // by it.
                        gl.Description = getStringField(reader, "rwid");
                        resultlist.Add(gl);
                    }
                    reader.Close();
                }
            }catch
            {
            }
            // Errors are not reported; an empty list can mean "no runways" or "query failed".
            return resultlist;
        }


        /// <summary>
        /// Returns the taxiway nodes of the airport with their index, position, flag and type; icao
        /// is not set on the items. Errors are swallowed as in GetRunwayPointsForAirport.
        /// </summary>
        public List<TaxiPointInformation> GetTaxiwayPointsForAirport(string icao)
        {
            List<TaxiPointInformation> resultlist = new List<TaxiPointInformation>();
            try {
                if (icao != null && icao.Length > 0 && !icao.Equals("\0\0\0"))
                {
                    string sql = "SELECT tindex, latitude, longitude, flag, type FROM taxiwaypoint WHERE icao=@icao";
                    SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                    command.Parameters.AddWithValue("@icao", icao);
                    SQLiteDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        TaxiPointInformation tpoint = new TaxiPointInformation();
                        tpoint.index = getIntField(reader, "tindex");
                        tpoint.latitude = getDoubleField(reader, "latitude");
                        tpoint.longitude = getDoubleField(reader, "longitude");
                        tpoint.flag = getIntField(reader, "flag");
                        tpoint.type = getIntField(reader, "type");
                        resultlist.Add(tpoint);
                    }
                    reader.Close();
                }
            }catch
            {
            }
            return resultlist;
        }

        /// <summary>
        /// Returns the gates of the airport. The parkingtype column is not selected, so parkingType
        /// and icao stay unset on the items. Errors are swallowed as above.
        /// </summary>
        public List<GateInformation> GetGatesForAirport(string icao)
        {
            List<GateInformation> resultlist = new List<GateInformation>();
            try {
                if (icao != null && icao.Length > 0 && !icao.Equals("\0\0\0"))
                {
                    // Headings, radius and tee offsets come back as the whole numbers
                    // AddGateinformation rounded them to.
                    string sql = "SELECT tindex, latitude, longitude, radius, heading, tee1, tee2, tee3, tee4, descriptor, codes FROM gate WHERE icao=@icao";
                    SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                    command.Parameters.AddWithValue("@icao", icao);
                    SQLiteDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        GateInformation gate = new GateInformation();
                        gate.index = getIntField(reader, "tindex");
                        gate.latitude = getDoubleField(reader, "latitude");
                        gate.longitude = getDoubleField(reader, "longitude");
                        gate.radius = getDoubleField(reader, "radius");
                        gate.heading = getDoubleField(reader, "heading");
                        gate.teeOffset_1 = getDoubleField(reader, "tee1");
                        gate.teeOffset_2 = getDoubleField(reader, "tee2");
                        gate.teeOffset_3 = getDoubleField(reader, "tee3");
                        gate.teeOffset_4 = getDoubleField(reader, "tee4");
                        gate.description = getStringField(reader, "descriptor");
                        gate.airlineCodes = getStringField(reader, "codes");
                        resultlist.Add(gate);
                    }
                    reader.Close();
                }
            }catch
            {
            }
            return resultlist;
        }

        /// <summary>
        /// Helipads come back as GateInformation items with only position, altitude and heading
        /// filled; icao and the gate fields stay unset.
        /// </summary>
        public List<GateInformation> GetHelipadsForAirport(string icao)
        {
            List<GateInformation> resultlist = new List<GateInformation>();

            try {
                if (icao != null && icao.Length > 0 && !icao.Equals("\0\0\0"))
                {
                    string sql = "SELECT latitude, longitude, altitude, heading FROM helipad WHERE icao=@icao";
                    SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                    command.Parameters.AddWithValue("@icao", icao);
                    SQLiteDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        // Helipads reuse the gate type, so callers can handle gates and helipads
                        // with the same code.
                        GateInformation rw = new GateInformation();
                        rw.latitude = getDoubleField(reader, "latitude");
                        rw.longitude = getDoubleField(reader, "longitude");
                        rw.altitude = getDoubleField(reader, "altitude");
                        rw.heading = getDoubleField(reader, "heading");
                        resultlist.Add(rw);
                    }
                    reader.Close();
                }
            }catch
            {
            }

            return resultlist;
        }

        /// <summary>
        /// Returns the directed taxiway links of the airport. rwnum is read only to name unnamed
        /// type 2 links and is not stored on the item. Errors are swallowed as above.
        /// </summary>
        public List<TaxiLinkInformation> GetTaxiwayLinksForAirport(string icao)
        {
            List <TaxiLinkInformation> resultlist = new List<TaxiLinkInformation>();
            try {
                if (icao != null && icao.Length > 0 && !icao.Equals("\0\0\0"))
                {
                    string sql = "SELECT sindex, tindex, type, rwnum, taxiwayname FROM taxiwayLink WHERE icao=@icao";
                    SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                    command.Parameters.AddWithValue("@icao", icao);
                    SQLiteDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        TaxiLinkInformation link = new TaxiLinkInformation();
                        link.sourceindex = getIntField(reader, "sindex");
                        link.targetindex = getIntField(reader, "tindex");
                        link.type = getIntField(reader, "type");
                        link.taxiWayName = getStringField(reader, "taxiwayname");
                        // A type 2 link with a null or empty name takes the runway number as its
                        // name. Example: rwnum 9 gives the name "9".
                        if (link.type == 2 && (link.taxiWayName == null || link.taxiWayName.Length == 0))
                            link.taxiWayName = "" + getIntField(reader, "rwnum");
                        resultlist.Add(link);
                    }
                    reader.Close();
                }
            }catch
            {
            }
            return resultlist;
        }

    }

}
