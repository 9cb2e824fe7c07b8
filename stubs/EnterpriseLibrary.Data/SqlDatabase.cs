// Stand-in for Enterprise Library's SqlDatabase, whose data package no registry here serves, and
// for SQL Server, which isn't to be had: it holds only what BookingService.DataAccess calls and
// hands each stored procedure call on to MariaDB through MySqlConnector.
using System;
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase
    {
        private readonly string connectionString;

        public SqlDatabase(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return new MySqlCommand(storedProcedureName) { CommandType = CommandType.StoredProcedure };
        }

        // MySqlConnector takes the parameter's type from its value, so dbType is not used.
        public void AddParameter(DbCommand command, string name, SqlDbType dbType, ParameterDirection direction, string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Direction = direction;
            parameter.SourceColumn = sourceColumn;
            parameter.SourceVersion = sourceVersion;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        // Opens a connection for the command, fills every result table and closes it again; the
        // connection stays on the command.
        public DataSet ExecuteDataSet(DbCommand command)
        {
            DataSet dataSet = new DataSet();
            command.Connection = new MySqlConnection(connectionString);
            command.Connection.Open();
            try
            {
                new MySqlDataAdapter((MySqlCommand)command).Fill(dataSet);
            }
            finally
            {
                command.Connection.Close();
            }
            return dataSet;
        }
    }
}
