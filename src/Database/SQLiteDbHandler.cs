/*
 * Base class that gives subclasses a shared SQLite connection, a transaction flag and helpers. The
 * helpers escape strings for SQL text and read typed fields back, with defaults for null.
 */
using System;
using System.Data.SQLite;


namespace BellaRia.Database
{
    public class SQLiteDbHandler
    {
        protected SQLiteConnection m_dbConnection;
        protected DateTime lastUpdate;
        protected bool transactionActive;

        public SQLiteDbHandler(SQLiteConnection dbConnection)
        {
            this.m_dbConnection = dbConnection;
        }

        protected void ExectueNonQuery(string sql)
        {
            SQLiteCommand command = new SQLiteCommand(sql, this.m_dbConnection);
            command.ExecuteNonQuery();
        }

        public void BeginTransaction()
        {
            string sql = "BEGIN TRANSACTION";
            this.ExectueNonQuery(sql);
            this.transactionActive = true;
        }

        /// <summary>
        /// COMMIT is sent only while the flag is set, so a Commit without a matching Begin issues
        /// nothing; the flag is cleared either way.
        /// </summary>
        public void CommitTransaction()
        {
            string sql = "COMMIT";
            if (this.transactionActive == true)
                this.ExectueNonQuery(sql);
            this.transactionActive = false;
        }

        /// <summary>
        /// Cuts the text at its first NUL and doubles single quotes for use inside a quoted SQL
        /// literal, so "O'Hare" becomes "O''Hare". Null, or a NUL at index 0, gives an empty
        /// string.
        /// </summary>
        protected string escStr(string source)
        {
            if (source != null)
            {
                int term = source.IndexOf("\0");
                if (term == 0)
                    return "";
                else if (term > 0)
                    return source.Substring(0, term).Replace("'", "''");
                else
                    return source.Replace("'", "''");
            }
            else
                return "";
        }

        /// <summary>
        /// Turns doubled quotes back into single ones; a DBNull field yields an empty string
        /// through ToString.
        /// </summary>
        protected string getStringField(SQLiteDataReader reader, string fieldName)
        {
            object obValue = reader[fieldName];
            if (obValue != null)
                return obValue.ToString().Replace("''", "'");
            else
                return "";
        }

        /// <summary>
        /// Null or DBNull fields give 0, and DateTime.MinValue for dates; other values are parsed
        /// from their string form.
        /// </summary>
        protected int getIntField(SQLiteDataReader reader, string fieldName)
        {
            object obValue = reader[fieldName];
            if (obValue != null && obValue != DBNull.Value)
                return Int32.Parse(obValue.ToString());
            else
                return 0;
        }

        protected double getDoubleField(SQLiteDataReader reader, string fieldName)
        {
            object obValue = reader[fieldName];
            if (obValue != null && obValue != DBNull.Value)
                return Double.Parse(obValue.ToString());
            else
                return 0;
        }

        protected DateTime getDateTimeField(SQLiteDataReader reader, string fieldName)
        {
            object obValue = reader[fieldName];
            if (obValue != null && obValue != DBNull.Value)
                return DateTime.Parse(obValue.ToString());
            else
                return DateTime.MinValue;
        }
    }
}
