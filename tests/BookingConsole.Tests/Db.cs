using System.Configuration;
using System.Data;
using System.Linq;
using MySqlConnector;
using Xunit;

// The tests share one database.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BookingConsole.Tests
{
    // Puts in and reads the rows that a test needs, with its values as parameters @p0, @p1, ...
    static class Db
    {
        public static DataTable Query(string sql, params object[] values)
        {
            using (MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["caldebexCPConnectionString1"].ConnectionString))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                DataTable table = new DataTable();
                new MySqlDataAdapter(command).Fill(table);
                return table;
            }
        }

        // The first column's values, as strings, in order.
        public static string[] Column(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[0].ToString()).OrderBy(v => v).ToArray();
        }
    }
}
