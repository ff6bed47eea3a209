using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Mono.Data.Sqlite;
using Newtonsoft.Json;

namespace Common
{
    /// <summary>
    /// Runs parameterised SQL ("?" marks the arguments, in order) against the SQLite database
    /// named by the DatabasePath appSetting, created on first use from App_Data/schema.sql,
    /// and turns rows into the services' answer {"success":"1","data":[...]}.
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>
        /// One lock serialises every statement in the process and guards the first-use setup of
        /// connectionString.
        /// </summary>
        private static readonly object sync = new object();
        private static string connectionString;

        private static SqliteConnection Open()
        {
            // connectionString is set only after the schema ran, so a failed creation is tried
            // again on the next call.
            if (connectionString == null)
            {
                // AppDomainAppPath is null outside an ASP.NET host.
                string root = HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory;
                string path = Path.Combine(root, ConfigurationManager.AppSettings["DatabasePath"]);
                // Existence is checked before connecting, because opening a connection creates the
                // file.
                bool create = !File.Exists(path);
                string source = "Data Source=" + path + ";Enlist=N";
                if (create)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    try
                    {
                        using (SqliteConnection con = new SqliteConnection(source))
                        {
                            con.Open();
                            // One ExecuteNonQuery runs every statement in the file. Insert relies
                            // on the same multi-statement behaviour.
                            using (SqliteCommand cmd = Command(con, File.ReadAllText(Path.Combine(root, "App_Data/schema.sql"))))
                                cmd.ExecuteNonQuery();
                        }
                    }
                    catch
                    {
                        File.Delete(path);   // created again from the schema on the next use
                        throw;
                    }
                }
                connectionString = source;
            }
            SqliteConnection connection = new SqliteConnection(connectionString);
            connection.Open();
            return connection;
        }

        private static SqliteCommand Command(SqliteConnection con, string sql, params object[] args)
        {
            // Each "?" (outside quotes) becomes @pN: Mono binds unnamed arguments wrongly from a command's third statement on.
            int n = 0;
            SqliteCommand cmd = con.CreateCommand();
            // Quoted literals are matched and kept, so a "?" inside text is not replaced. For
            // example, "a = ? AND b = '?' AND c = ?" becomes "a = @p0 AND b = '?' AND c = @p1".
            cmd.CommandText = Regex.Replace(sql, @"'[^']*'|\?", m => m.Value == "?" ? "@p" + n++ : m.Value);
            // The i-th argument fills the i-th "?".
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.Add(new SqliteParameter("@p" + i,
                    args[i] is DateTime ? ((DateTime)args[i]).ToString("yyyy-MM-dd HH:mm:ss") : args[i] ?? DBNull.Value));
            return cmd;
        }

        public static DataTable Query(string sql, params object[] args)
        {
            lock (sync)
                using (SqliteConnection con = Open())
                using (SqliteCommand cmd = Command(con, sql, args))
                using (IDataReader reader = cmd.ExecuteReader())
                {
                    // Loaded without the key constraints that Mono's reader schema reports (each column of a
                    // composite key as unique, NOT NULL for a LEFT JOIN's missing row).
                    DataTable table = new DataTable();
                    // EnforceConstraints belongs to a DataSet, so the table joins one before Load.
                    new DataSet { EnforceConstraints = false }.Tables.Add(table);
                    table.Load(reader);
                    return table;
                }
        }

        /// <summary>Runs the statements and answers how many rows they changed.</summary>
        public static int Execute(string sql, params object[] args)
        {
            lock (sync)
                using (SqliteConnection con = Open())
                using (SqliteCommand cmd = Command(con, sql, args))
                    return cmd.ExecuteNonQuery();
        }

        /// <summary>Answers the first column of the first row, or null.</summary>
        public static object Scalar(string sql, params object[] args)
        {
            lock (sync)
                using (SqliteConnection con = Open())
                using (SqliteCommand cmd = Command(con, sql, args))
                {
                    object value = cmd.ExecuteScalar();
                    // Both no row and a NULL value answer null, so callers test with == null.
                    return value == DBNull.Value ? null : value;
                }
        }

        /// <summary>Runs an INSERT and answers the new row's id.</summary>
        public static int Insert(string sql, params object[] args)
        {
            // last_insert_rowid is per connection, and every call opens a new one. It must run in
            // this same command, or it would not see the insert.
            return Convert.ToInt32(Scalar(sql + "; SELECT last_insert_rowid();", args));
        }

        /// <summary>The rows of a query as a success answer.</summary>
        public static string Json(string sql, params object[] args)
        {
            return Success(Query(sql, args));
        }

        public static string Success(object data)
        {
            // success is the string "1", not a number.
            return JsonConvert.SerializeObject(new { success = "1", data = data });
        }

        public static string Fail(string reason)
        {
            return JsonConvert.SerializeObject(new { success = "0", data = reason });
        }
    }
}
