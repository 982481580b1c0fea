using System;
using System.Data;
using Npgsql;

namespace FXC3.DL.DC
{
    /// <summary>Runs SQL with its parameters on the database and returns the rows.</summary>
    public static class DbUtil
    {
        public static DataTable ExecuteQuery(string sql, DataParameterCollection parameters, DbConnectionString connection)
        {
            using (var conn = new NpgsqlConnection(connection.ConnectionString))
            using (var cmd = CreateCommand(conn, sql, parameters))
            using (var adapter = new NpgsqlDataAdapter(cmd))
            {
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>Runs a command that returns no rows; gives the number of rows it changed.</summary>
        public static int ExecuteNonQuery(string sql, DataParameterCollection parameters, DbConnectionString connection)
        {
            using (var conn = new NpgsqlConnection(connection.ConnectionString))
            using (var cmd = CreateCommand(conn, sql, parameters))
            {
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        private static NpgsqlCommand CreateCommand(NpgsqlConnection conn, string sql, DataParameterCollection parameters)
        {
            var cmd = new NpgsqlCommand(TSql.Rewrite(sql), conn); // the given T-SQL's SQL Server forms (stubs/SqlServer)
            if (parameters != null)
            {
                foreach (var p in parameters)
                {
                    // DbType.Object leaves the type to the value, so that arrays (long[], int[],
                    // string[]) reach the database as PostgreSQL arrays (= ANY(@ids), unnest(@ids)).
                    // DbType.DateTime (the given T-SQL's, SQL Server's zoneless datetime) is bound as
                    // timestamp: Npgsql would take it for timestamptz, which refuses local times.
                    // A number given as text (a combo's value) is converted, as SQL Server's client does.
                    object value = p.Value is string text && (p.DbType == DbType.Int64 || p.DbType == DbType.Int32)
                        ? Convert.ChangeType(text, p.DbType == DbType.Int64 ? typeof(long) : typeof(int)) : p.Value;
                    if (p.DbType == DbType.Object)
                        cmd.Parameters.Add(new NpgsqlParameter(p.Name.TrimStart('@'), p.Value ?? DBNull.Value));
                    else
                        cmd.Parameters.Add(new NpgsqlParameter(p.Name.TrimStart('@'), p.DbType == DbType.DateTime ? DbType.DateTime2 : p.DbType) { Value = value ?? DBNull.Value });
                }
            }
            return cmd;
        }
    }
}
