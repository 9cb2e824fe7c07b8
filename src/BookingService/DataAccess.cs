/*
 * Runs a named stored procedure and returns its results as a DataSet. The parameters come from a
 * flat array of name, type, value and direction groups. Each call builds a new SqlDatabase from
 * the caldebexCPConnectionString1 connection string. GetStoreProcCommand has to run first, because
 * it sets the sqlDatabase field that ExecuteDataSet then uses.
 */
using VALRIDORPartnerConnect.Model;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Data;
using System.Data.Common;
using System.Configuration;


namespace BookingService
{
    public class DataAccess
    {
        /// <summary>
        /// Replaced on every call by GetStoreProcCommand; GetDataSet reads it.
        /// </summary>
        private SqlDatabase sqlDatabase = null;
        /// <summary>
        /// The command is disposed when the using block ends. The ref parameter hands the caller
        /// only that disposed command.
        /// </summary>
        public DataSet GetDataSet(string storeProcedureName, ref DbCommand dbCommand, params object[] nameTypeValue)
        {
            using (dbCommand = this.GetStoreProcCommand(storeProcedureName, nameTypeValue))
            {
                DataSet dts;
                try
                {
                    dts = sqlDatabase.ExecuteDataSet(dbCommand);
                }
                catch (Exception ex)
                {
                    throw;
                }
                finally
                {
                    // Closes and disposes the connection only if it is still open after execution
                    // or failure.
                    if (dbCommand.Connection.State == ConnectionState.Open)
                    {
                        dbCommand.Connection.Close();
                        dbCommand.Connection.Dispose();
                    }
                }
                return dts;
            }
        }

        private DbCommand GetStoreProcCommand(string storedProcedureName, object[] nameTypeValue)
        {
            sqlDatabase = new SqlDatabase(this.GetConnectionString());
            DbCommand dbCommand = sqlDatabase.GetStoredProcCommand(storedProcedureName);
            // A CommandTimeout of 0 lets the command run with no time limit.
            dbCommand.CommandTimeout = 0;//because of sql server 
            this.BuildSqlParameterArray(sqlDatabase, ref dbCommand, nameTypeValue);
            return dbCommand;
        }

        private void BuildSqlParameterArray(SqlDatabase sqlDatabase, ref DbCommand dbCommand, params object[] nameTypeValue)
        {
            // Integer division drops any incomplete trailing group; 10 items, for example, give 2
            // parameters and the last 2 items are ignored.
            int count = nameTypeValue.Length / 4;
            int i = 0;
            int j = 0;
            while (i < count)
            {
                // The value sits at offset 2 and the direction at offset 3, so callers must pass
                // direction last in each group.
                sqlDatabase.AddParameter(dbCommand, (string)nameTypeValue[j], (SqlDbType)nameTypeValue[j + 1], (ParameterDirection)nameTypeValue[j + 3], string.Empty, DataRowVersion.Default, nameTypeValue[j + 2]);
                i++;
                j = j + 4;
            }
        }
        private string GetConnectionString()
        {
            return ConfigurationManager.ConnectionStrings["caldebexCPConnectionString1"].ConnectionString;
            
        }
    }
}
