/*
 * Checks whether the dbversion table holds the version number the program expects.
 */
using System;
using System.Data.SQLite;

namespace BellaRia.Database
{
    public class VersionDbHandler : SQLiteDbHandler
    {

        Random rnd;

        public VersionDbHandler(SQLiteConnection dbConnection) : base(dbConnection)
        {

        }

        /// <summary>
        /// Compares the first row's versionNumber with Definitions.dbversion; returns false when
        /// the table is empty, the value differs, or any exception is thrown, such as when the
        /// table is missing.
        /// </summary>
        public bool IsVersionOK()
        {

            bool ok = false;

            try
            {
                string sqlCommand = "SELECT versionNumber FROM dbversion";
                SQLiteCommand command = new SQLiteCommand(sqlCommand, m_dbConnection);
                SQLiteDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    int dbversion = getIntField(reader, "versionNumber");
                    if (dbversion == Definitions.dbversion)
                    {
                        ok = true;
                    }
                }
                reader.Close();
            }
            catch { }

            return ok;

        }


    }
}
