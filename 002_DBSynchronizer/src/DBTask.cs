/*
 * Runs SQL Server commands through one static connection, Trans_conn, and an optional static
 * transaction that every caller shares. Constructing a DBTask resolves the connection string
 * through Global_Data.DecryptConnection and creates Trans_conn the first time. Until then
 * Trans_conn is null, and every Execute helper fails when PrepareCommand reads its State. The
 * spName overloads fetch a parameter array from SqlHelperParameterCache, fill it by position and
 * pass it to the CommandType overloads. Those pass it on to the SqlConnection overloads, where
 * PrepareCommand opens Trans_conn and binds it. ExecuteNonQuery rethrows errors, while the
 * dataset, scalar and reader helpers log them and return null.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Xml.XPath;
using System.Windows.Forms;
using Utility;
using AlriTra.EncryptData;
namespace DBSynchronizer
{
    public sealed class DBTask
    {
       public static string configFile = Application.StartupPath + "\\LBA.Data.Config";
       /// <summary>
       /// Holds the last connection string read by InitConnection; it is static, so every instance
       /// shares it.
       /// </summary>
       public static string dbConn;
        static NameValueCollection connConfig;

        /// <summary>
        /// Every instance shares the static connection, so creating more instances does not create
        /// more connections.
        /// </summary>
        public DBTask()
        {
            InitConnection();
        }

        public string InitConnection()
        {
            try
            {
                
                dbConn = Global_Data.DecryptConnection("DataBaseERP");
                // Only the first successful call creates Trans_conn; later calls keep the existing
                // connection even if the decrypted string has changed.
                if (Trans_conn == null)
                {
                    Trans_conn=new SqlConnection(dbConn);
                }
                
            }
            catch (Exception e)
            {

                // Failures are logged and swallowed, so Trans_conn can stay null and later
                // PrepareCommand calls then fail on it.
                ErrorLog.WriteToFile(Data_File.errorFile, "InitConnection", e.Message);
                
            }

            return dbConn;

        }

        /// <summary>
        /// An Input or InputOutput parameter with a null Value is given DBNull, so SqlClient sends
        /// SQL NULL instead of treating the parameter as not supplied.
        /// </summary>
        public static void AttachParameters(SqlCommand command, SqlParameter[] commandParameters)
        {

            try
            {
            // A null array makes the foreach throw, and the exception is logged here;
            // PrepareCommand only calls this with a non-null array.
            foreach (SqlParameter p in commandParameters)
            {

                if ((p.Direction == ParameterDirection.InputOutput || p.Direction == ParameterDirection.Input) && p.Value == null)
                {
                    p.Value = DBNull.Value;
                }
                // Output and ReturnValue parameters are added unchanged. A SqlParameter can sit in
                // only one command's collection at a time, which is why the Execute helpers clear
                // the collection after running.
                command.Parameters.Add(p);
            }
            }
            catch (Exception e)
            {
                // Parameters added before a failing one remain on the command.
                ErrorLog.WriteToFile(Data_File.errorFile, "DBTask : AttachParameters", e.Message);
            }
        }


        /// <summary>
        /// Copies values by position: value i goes to parameter i, and the count comes from
        /// commandParameters. With three parameters and two values, the first two are set, index 2
        /// throws and the exception is logged, leaving the third parameter as it was. Values beyond
        /// the parameter count are ignored.
        /// </summary>
        public static void AssignParameterValues(SqlParameter[] commandParameters, object[] parameterValues)
        {
            try
            {
            if ((commandParameters == null) || (parameterValues == null))
            {

                // If either array is null, every parameter is left untouched.
                return;
            }

            for (int i = 0, j = commandParameters.Length; i < j; i++)
            {
                commandParameters[i].Value = parameterValues[i];
            }
            }
            catch (Exception e)
            {
                // Concatenating the arrays writes their type names into the log, not their
                // contents.
                ErrorLog.WriteToFile(Data_File.errorFile, "DBTask : GetSpParameterSet", "" + commandParameters + "=" + parameterValues + e.Message);
            }
        }

        /// <summary>
        /// Binds the command to the shared Trans_conn and the current static transaction. Errors
        /// are logged and thrown on to the caller.
        /// </summary>
        public static void PrepareCommand(SqlCommand command, SqlConnection connection, CommandType commandType, string commandText, SqlParameter[] commandParameters)
        
        {
            try
            {


                // Opens the shared connection on first use or after a reader has closed it; the
                // connection is left open afterwards.
                if (Trans_conn.State != ConnectionState.Open)
            {
                Trans_conn.Open();
            }

            command.CommandText = commandText;

            command.Connection = Trans_conn;

            
            
            command.CommandType = commandType;
            // This is null unless a caller has set it. While the connection has a pending local
            // transaction, SqlClient rejects commands whose Transaction is not that transaction,
            // so every command picks up the static one here.
            command.Transaction = transaction;
            // Null means no parameters, so AttachParameters is never handed null from here.
            if (commandParameters != null)
            {
                AttachParameters(command, commandParameters);
            }
            }
            catch (Exception e)
            {
                ErrorLog.WriteToFile(Data_File.errorFile, "DBTask : GetSpParameterSet", e.Message);
                // Rethrown after logging, so each caller's own catch decides whether the error
                // surfaces or becomes null.
                throw;
            }
            
            return;
        }
        /// <summary>
        /// connectionString is not used; the call always goes to Trans_conn.
        /// </summary>
        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            
            return ExecuteNonQuery(Trans_conn, commandType, commandText, commandParameters);
        
        
        }
        public static int ExecuteNonQuery(string connectionString, string spName, params object[] parameterValues)
        {

            try
            {
            // Null or empty values run the procedure with no parameters, so the procedure's own
            // defaults apply.
            if ((parameterValues != null) && (parameterValues.Length > 0))
            {
                
                // The order of this array for spName decides which value each parameter receives
                // below.
                SqlParameter[] commandParameters = SqlHelperParameterCache.GetSpParameterSet(connectionString, spName);
                        
                AssignParameterValues(commandParameters, parameterValues);

                return ExecuteNonQuery(connectionString, CommandType.StoredProcedure, spName, commandParameters);
            }
            
            else
            {
                return ExecuteNonQuery(connectionString, CommandType.StoredProcedure, spName);
            }
            }
            catch (Exception e)
            {
                ErrorLog.WriteToFile(Data_File.errorFile, "DBTask : GetSpParameterSet", e.Message);
                // Logged here and rethrown, unlike the dataset, scalar and reader helpers, which
                // return null.
                throw;
            }
        }

        public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {

            try
            { 
                SqlCommand cmd = new SqlCommand();

                PrepareCommand(cmd, connection, commandType, commandText, commandParameters);
                // Replaces the Trans_conn binding set by PrepareCommand with the argument, so that
                // connection must already be open. From the string overload, the argument is
                // Trans_conn itself.
                cmd.Connection = connection;
                
                // Returns the rows affected, or -1 when the statement reports no count, for
                // example a procedure using SET NOCOUNT ON.
                int retval = cmd.ExecuteNonQuery();

                // Skipped when execution throws, so the parameters then stay attached to this
                // command.
                cmd.Parameters.Clear();

                return retval;

            }
            catch (Exception)
            {
                // No logging happens here; the spName overload logs, and the CommandType overload
                // passes the error on untouched.
                throw;
            }
        }

        public static DataSet ExecuteDataset(string connectionString, CommandType commandType,
            string commandText, params SqlParameter[] commandParameters)
        {
            try
            {
                // Because the connection is opened here, a failed Open is caught by this method
                // and becomes null.
                if (Trans_conn.State != ConnectionState.Open)
                {
                    Trans_conn.Open();
                }
                return ExecuteDataset(Trans_conn, commandType, commandText, commandParameters);

            }
            catch (Exception e)
            {
                ErrorLog.WriteToFile(Data_File.errorFile, "DBTask : GetSpParameterSet", e.Message);
                // Callers must check for null, because no exception reaches them.
                return null;
            }
        }


        public static DataSet ExecuteDataset(string connectionString, string spName, params object[] parameterValues)
        {
            // The dataset helpers catch at each layer, so a failure anywhere ends as a logged
            // null.
            try
            {
            if ((parameterValues != null) && (parameterValues.Length > 0))
            {
                SqlParameter[] commandParameters = SqlHelperParameterCache.GetSpParameterSet(connectionString, spName);

                AssignParameterValues(commandParameters, parameterValues);

                return ExecuteDataset(connectionString, CommandType.StoredProcedure, spName, commandParameters);
            }
            
            else
            {
                return ExecuteDataset(connectionString, CommandType.StoredProcedure, spName);
            }
            }
            catch (Exception e)
            {
                ErrorLog.WriteToFile(Data_File.errorFile, "DBTask : GetSpParameterSet", e.Message);
                return null;
            }
        }
        public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            try
            {
            SqlCommand cmd = new SqlCommand();
         
            // The connection argument is not passed on; the command runs on Trans_conn and the
            // static transaction.
            PrepareCommand(cmd, Trans_conn, commandType, commandText, commandParameters);

           

            // Create the DataAdapter & DataSet
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // Fill leaves the connection open because PrepareCommand already opened it, and each
            // result set becomes one table.
            DataSet ds = new DataSet();

            // Fill the DataSet using default values for DataTable names, etc
            da.Fill(ds);

            // Detach the SqlParameters from the command object, so they can be used again
            cmd.Parameters.Clear();

            // Return the dataset
            return ds;
            }
            catch (Exception e)
            {
                ErrorLog.WriteToFile(Data_File.errorFile, "DBTask : ExecuteDataset", e.Message);
                return null;
            }
        }

        public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            try
            {
                // As in ExecuteDataset, a failed Open here is logged and turned into null.
                if (Trans_conn.State != ConnectionState.Open)
                {
                    Trans_conn.Open();
                }
                return ExecuteScalar(Trans_conn, commandType, commandText, commandParameters);
            
            }
            catch (Exception e)
            {
                ErrorLog.WriteToFile(Data_File.errorFile, "DBTask : ExecuteScalar", e.Message);
                return null;
            }
        }
        public static object ExecuteScalar(string connectionString, string spName, params object[] parameterValues)
        {
            try
            {
            if ((parameterValues != null) && (parameterValues.Length > 0))
            {
                
                SqlParameter[] commandParameters = SqlHelperParameterCache.GetSpParameterSet(connectionString, spName);

                AssignParameterValues(commandParameters, parameterValues);

                return ExecuteScalar(connectionString, CommandType.StoredProcedure, spName, commandParameters);
            }
            else
            {
                return ExecuteScalar(connectionString, CommandType.StoredProcedure, spName);
            }
            }
            catch (Exception e)
            {
                ErrorLog.WriteToFile(Data_File.errorFile, "DBTask : ExecuteScalar", e.Message);
                return null;
            }
        }
        public static object ExecuteScalar(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            try
            {
            SqlCommand cmd = new SqlCommand();

            PrepareCommand(cmd, Trans_conn, commandType, commandText, commandParameters);

            // Returns the first column of the first row: null when no rows come back, and
            // DBNull.Value when that cell is SQL NULL. Because errors also return null, null alone
            // does not tell a missing row from a failure.
            object retval = cmd.ExecuteScalar();

            

            // Detach the SqlParameters from the command object, so they can be used again
            cmd.Parameters.Clear();

            return retval;
            }
            catch (Exception e)
            {
                ErrorLog.WriteToFile(Data_File.errorFile, "DBTask : ExecuteScalar", e.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds conn from connString, but the command runs on Trans_conn; conn is never opened
        /// and is only closed on failure.
        /// </summary>
        public static SqlDataReader ExecuteReader(string connString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            try
            {
            SqlCommand cmd = new SqlCommand();
            SqlConnection conn = new SqlConnection(connString);
            try
            {
                PrepareCommand(cmd,Trans_conn, cmdType, cmdText, cmdParms);
                // With CloseConnection, closing the returned reader closes Trans_conn itself, and
                // the next PrepareCommand sees it closed and reopens it. Until the reader is
                // closed, the shared connection is busy with it for other commands unless multiple
                // active result sets are enabled in the connection string.
                SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return reader;
            }
            catch
            {
                conn.Close();
                throw;
            }
            }
            catch (Exception e)
            {
                // Errors from the inner block arrive here after conn is closed; they are logged
                // and become null.
                ErrorLog.WriteToFile(Data_File.errorFile, "DBTask : GetSpParameterSet", e.Message);
                return null;
            }
        }
        public static SqlDataReader ExecuteReader(string connectionString, string spName, params object[] parameterValues)
        {
            try
            {
            if ((parameterValues != null) && (parameterValues.Length > 0))
            {
                

                SqlParameter[] commandParameters = SqlHelperParameterCache.GetSpParameterSet(connectionString, spName);

                AssignParameterValues(commandParameters, parameterValues);

                // Goes to the string overload, so connectionString here only matters for the
                // parameter lookup.
                return ExecuteReader(connectionString, CommandType.StoredProcedure, spName, commandParameters);
            }
            
            else
            {
                return ExecuteReader(connectionString, CommandType.StoredProcedure, spName);
            }
            }
            catch (Exception e)
            {
                ErrorLog.WriteToFile(Data_File.errorFile, "DBTask : GetSpParameterSet", e.Message);
                return null;
            }
        }
        public static SqlDataReader ExecuteReader(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            try
            {
            SqlCommand cmd = new SqlCommand();
            
            try
            {
                PrepareCommand(cmd, Trans_conn, commandType, commandText, commandParameters);
                SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return dr;
            }
            catch
            {
                // Closes the argument connection on failure; if that is Trans_conn, the next
                // command reopens it.
                connection.Close();
                throw;
            }
            }
            catch (Exception e)
            {
                ErrorLog.WriteToFile(Data_File.errorFile, "DBTask : GetSpParameterSet", e.Message);
                return null;
            }
        }

        /// <summary>
        /// Shared by every helper in this class; it is null until InitConnection runs.
        /// </summary>
        public static SqlConnection Trans_conn=null;
        /// <summary>
        /// Never assigned in this class; PrepareCommand attaches whatever it holds, including null,
        /// to every command.
        /// </summary>
        public static SqlTransaction transaction;

    }
}
