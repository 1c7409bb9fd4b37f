/*
 * Keeps icao24 values with a typeIcao string in a SQLite table and answers lookups from an
 * in-memory cache. Initialize reads every row in ascending icao24 order and cuts them into
 * consecutive chunks, each recording its largest icao24. GetTypeForIcao24 picks the first chunk
 * whose maximum is not below the requested value and scans it linearly. The cache is filled only
 * by Initialize, so lookups return null until it has run.
 */
using System.Collections.Generic;
using System.Data.SQLite;

namespace BellaRia.Database
{

    public class Transponder
    {
        public int icao24;
        public string acIcao;

    }

    public class TransponderDbHandler : SQLiteDbHandler
    {

        /// <summary>
        /// Chunks in ascending icao24 order, filled only by Initialize.
        /// </summary>
        List<TransponderList> cache = new List<TransponderList>();
        /// <summary>
        /// Target chunk count; each full chunk holds row count divided by this value.
        /// </summary>
        static int cacheSplit = 20;


        public TransponderDbHandler(SQLiteConnection dbConnection) : base(dbConnection)
        {
            CreateTables();
        }


        public void ClearDatabase()
        {
            string query = "delete from transponders";
            ExectueNonQuery(query);
        }

        private void CreateTables()
        {
            // icao24 is the primary key, so each value has at most one row.
            string sqlCommand = "CREATE TABLE IF NOT EXISTS transponders (icao24 INTEGER PRIMARY KEY, typeIcao VARCAHR(4))";
            base.ExectueNonQuery(sqlCommand);
        }

        public void Initialize()
        {
            int number = GetNumberOfTransponders();
            // With 1010 rows splitNumber is 50, giving 20 full chunks plus one of 10; with fewer
            // than 20 rows it is 0, loops never equals it, and all rows end up in one final chunk.
            int splitNumber = number / cacheSplit;
            int loops = 0;

            TransponderList transponders = new TransponderList();

            string sqlCommand = "SELECT icao24, typeIcao FROM transponders order by icao24 asc";
            SQLiteCommand command = new SQLiteCommand(sqlCommand, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                Transponder trans = new Transponder();
                trans.icao24 = getIntField(reader, "icao24");
                trans.acIcao = getStringField(reader, "typeIcao");
                transponders.transponders.Add(trans);

                loops++;
                if (loops == splitNumber)
                {
                    // Rows arrive in ascending order, so the row just added is this chunk's
                    // maximum.
                    transponders.maxIcao24 = trans.icao24;
                    cache.Add(transponders);
                    transponders = new TransponderList();
                    loops = 0;
                }
            }
            // Stores leftover rows; the guard also avoids indexing an empty list when the rows
            // divided evenly.
            if (loops > 0)
            {
                transponders.maxIcao24 = transponders.transponders[transponders.transponders.Count - 1].icao24;
                cache.Add(transponders);
            }

            reader.Close();
        }

        public int GetNumberOfTransponders()
        {
            string sqlCommand = "SELECT count(*) FROM transponders";
            SQLiteCommand command = new SQLiteCommand(sqlCommand, m_dbConnection);
            int number = System.Convert.ToInt32(command.ExecuteScalar());
            return number;
        }

        public string GetTypeForIcao24(int icao24)
        {
            for (int i = 0; i < cache.Count; i++)
            { 
                // Chunks ascend, so the first one whose maximum is at least icao24 is the only one
                // that can hold it; a value above every maximum returns null.
                if (icao24 <= cache[i].maxIcao24) return cache[i].GetTypeForTransponder(icao24);
            }

            return null;
        }
    }

    public class TransponderList
    {
        public List<Transponder> transponders = new List<Transponder>();
        public int maxIcao24;

        /// <summary>
        /// Linear scan; returns null when the value is not in this chunk.
        /// </summary>
        public string GetTypeForTransponder(int icao24)
        {
            for (int i = 0; i < transponders.Count; i++)
            {
                if (transponders[i].icao24 == icao24) return transponders[i].acIcao;
            }
            return null;
        }
    }
}
