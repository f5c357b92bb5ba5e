/*
 * Holds process-wide state for the data layer: the error-log path used by every class here, the
 * resolved connection string and a set of session strings. It also has helpers that each open
 * their own connection instead of DBTask's shared one. Constructing a Data_File fills dbConn and
 * DB_GLOBALCONNECTION from Global_Data.DecryptConnection. The static AutoBackUpDatabase and the
 * instance GetDataByCommandText both read dbConn, so an instance must have been created first.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;
using Utility;
using AlriTra.EncryptData;
namespace DBSynchronizer
{
    public  class Data_File
    {
        private static NameValueCollection connConfig;
        public static string dbConn;
        private string retval;
        
        /// <summary>
        /// Every class here writes its error log to this path.
        /// </summary>
        public static string errorFile = Application.StartupPath + "\\LBA.ErrorLog.txt";
        public static bool isLoginContactInfoShow = false;


        public Data_File()
        {
            InitConnection();
        }

        /// <summary>
        /// On failure both fields keep their earlier values: null for dbConn and an empty string
        /// for DB_GLOBALCONNECTION if this has never succeeded.
        /// </summary>
        public string InitConnection()
        {
            try
            {

                dbConn = Global_Data.DecryptConnection("DataBaseERP");
                DB_GLOBALCONNECTION = dbConn;
                
            }
            catch (Exception e)
            {

                ErrorLog.WriteToFile(errorFile, "Data_File : InitConnection", e.Message);
            }

            return dbConn;
        }
        /// <summary>
        /// Returns a Decimal parameter with the given precision and scale. cmd is not touched, so
        /// the caller must add the result to a command.
        /// </summary>
        public SqlParameter addsqlparameter(string input_p, decimal input_v, SqlCommand cmd, Byte precision, Byte scale)
        {


            SqlParameter parameter = new SqlParameter(input_p, SqlDbType.Decimal);
            parameter.Precision = precision;
            parameter.Scale = scale;
            parameter.Value = input_v;

            return parameter;
        }
        /// <summary>
        /// Uses a new connection per call, disposed on exit, so it runs outside DBTask's shared
        /// connection and transaction. Errors are logged and the table is returned anyway, so an
        /// empty table can mean failure as well as no rows.
        /// </summary>
        public DataTable GetDataByCommandText(string EnterCommandText)
        {
            DataTable dataTable = new DataTable();
            try
            {
                using (SqlConnection dbCon = new SqlConnection(dbConn))
                {
                    dbCon.Open();
                    SqlCommand dbCmd = new SqlCommand("", dbCon);

                    dbCmd.CommandText = EnterCommandText;
                    dbCmd.CommandType = CommandType.Text;
                    // CommandTimeout is in seconds: 20 * 60 * 1000 gives 1,200,000 seconds.
                    dbCmd.CommandTimeout = 20 * 60 * 1000;

                    SqlDataAdapter dbDataAdapter = new SqlDataAdapter(dbCmd);
                    dbDataAdapter.Fill(dataTable);
                }
            }
            catch (Exception e)
            {
                ErrorLog.WriteToFile(errorFile, "GetDataByCommandText", e.Message);
            }
            return dataTable;
        }
        public static bool AutoBackUpDatabase()
        {
            bool r=false;
            try
            {
                 // The backup folder sits beside the startup folder: a startup folder X\bin gives
                 // X\SBS_Backup\.
                 string _path = Directory.GetParent(Application.StartupPath).FullName;
                _path = Path.Combine(_path, "SBS_Backup\\");
                if (!Directory.Exists(_path))
                    Directory.CreateDirectory(_path);

                // hh is the 12-hour clock and tt adds the AM/PM marker. Two backups within the
                // same second get the same name, and INIT below overwrites the file's earlier
                // backup sets.
                string _backupFileName = "SBS_DBBackup_" + System.DateTime.Now.ToString("dd-MM-yyyy_hh-mm-ss_tt") + ".bak";


                DataTable dataTable = new DataTable();

                using (SqlConnection dbCon = new SqlConnection(dbConn))
                {
                     string backupCommandText = "";
                    backupCommandText += "               USE [msdb] \r\n";
                    backupCommandText += " declare @name varchar(100) \r\n";
                    backupCommandText += " select @name=@backupPath \r\n";
                    // The name comes from the connection string's database. Each ] is doubled so
                    // the name stays inside the brackets; for example, a]b becomes [a]]b].
                    backupCommandText += "BACKUP DATABASE [" + dbCon.Database.Replace("]", "]]") + "] TO  \r\n"; 
                    backupCommandText += "DISK = @name \r\n";
                    backupCommandText += " WITH NOFORMAT, INIT,  NAME = N'SBS-Full Database Backup', SKIP, NOREWIND, NOUNLOAD,  STATS = 10  \r\n";
                    SqlCommand dbCmd = new SqlCommand(backupCommandText, dbCon);
                    // The path travels as a parameter rather than in the SQL text. BACKUP resolves
                    // it on the SQL Server machine, so the folder created above only serves when
                    // the server runs on this computer.
                    dbCmd.Parameters.AddWithValue("@backupPath", _path + "\\" + _backupFileName);

                    dbCon.Open();
                    dbCmd.CommandType = CommandType.Text;
                    dbCmd.CommandTimeout = 20 * 60 * 1000;
                    SqlDataAdapter dbDataAdapter = new SqlDataAdapter(dbCmd);
                    dbDataAdapter.Fill(dataTable);
                    dbCmd.ExecuteNonQuery();
                // Set only after both executions return without error.
                r=true;

                }

            }
            catch (Exception e)
            {
                ErrorLog.WriteToFile(errorFile, "Data_File : AutoUpdatBackUpDatabase", e.Message);
                // A failure is logged, shown to the user and reported as false.
                MessageBox.Show("Failed To Backup DB File", "SBS Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                r= false;
            }
            return r;
            
        }

        public static string S_TERMINAL = "";
        public static string S_LOCCODE = "";
        public static string S_EMPID = "";
        public static string S_LOGIN_DATETIME = "";
        public static string S_ROLEName = "";
        public static string S_TrialDaysLeft = "";
        public static string S_LOGNAME = "";
        public static string S_COMPANYNAME = "";
        /// <summary>
        /// A copy of dbConn made by InitConnection.
        /// </summary>
        public static string DB_GLOBALCONNECTION = "";
        public static string S_SenderID ="";
        public static string S_UserName = "";


    }   


}
