using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace DBSynchronizer
{
    /// <summary>
    /// The parameters of a stored procedure, in declared order and without the return value, as
    /// the server reports them. They are fetched once per connection string and procedure name,
    /// and each caller gets its own copies.
    /// </summary>
    public sealed class SqlHelperParameterCache
    {
        private static Hashtable paramCache = Hashtable.Synchronized(new Hashtable());

        public static SqlParameter[] GetSpParameterSet(string connectionString, string spName)
        {
            string hashKey = connectionString + ":" + spName;
            SqlParameter[] cachedParameters = (SqlParameter[])paramCache[hashKey];
            if (cachedParameters == null)
            {
                cachedParameters = DiscoverSpParameterSet(connectionString, spName);
                paramCache[hashKey] = cachedParameters;
            }

            SqlParameter[] clonedParameters = new SqlParameter[cachedParameters.Length];
            for (int i = 0; i < cachedParameters.Length; i++)
                clonedParameters[i] = (SqlParameter)((ICloneable)cachedParameters[i]).Clone();
            return clonedParameters;
        }

        private static SqlParameter[] DiscoverSpParameterSet(string connectionString, string spName)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlCommand command = new SqlCommand(spName, connection))
            {
                connection.Open();
                command.CommandType = CommandType.StoredProcedure;
                SqlCommandBuilder.DeriveParameters(command);
                command.Parameters.RemoveAt(0);
                SqlParameter[] discoveredParameters = new SqlParameter[command.Parameters.Count];
                command.Parameters.CopyTo(discoveredParameters, 0);
                command.Parameters.Clear();
                return discoveredParameters;
            }
        }
    }
}
