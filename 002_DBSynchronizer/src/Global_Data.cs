/*
 * Resolves connection strings from the connection section of a config file that is read once, when
 * the class is first used, and holds app-wide constants. DBTask and Data_File take their
 * connection strings from DecryptConnection. CheckDbConn tests a given string by opening and
 * closing a connection. Each Global_Data instance also builds a Data_File, whose constructor
 * refreshes Data_File's static connection fields.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections.Specialized;
using System.Configuration;
using System.Xml.XPath;



using Utility;
using AlriTra.EncryptData;
using DBSynchronizer.ERP_Application;
using System.Data;


namespace DBSynchronizer
{
    public class Global_Data
    {

        /// <summary>
        /// This is the file loaded into connConfig; DBTask.configFile names a different file.
        /// </summary>
        static string configFile = Application.StartupPath + "\\LBS.Data.config";
       
        /// <summary>
        /// Runs in the static initializer, so a failure here surfaces as a
        /// TypeInitializationException on every later use of Global_Data.
        /// </summary>
        public static NameValueCollection connConfig = Utility.Configuration.CreateNameValueCollection(configFile, "connection");

        public static int ExpDays = 0;///Expirey Date ///

        /// <summary>
        /// For DataBaseERP, a plain AlriTraTagERP entry wins and is returned as is, without the
        /// pool settings. Otherwise the entry under TagName is decrypted and the pool settings are
        /// appended.
        /// </summary>
        public static string DecryptConnection(string TagName)
        {
            try
            {
                if (TagName == "DataBaseERP")
                {
                    // The indexer returns null for a missing key, which falls through to the
                    // decrypted path below.
                    if (connConfig["AlriTraTagERP"] != null)
                    {
                        return connConfig["AlriTraTagERP"];
                    }
                    
                }


            }
            catch (Exception e)
            {

                ErrorLog.WriteToFile(Data_File.errorFile, "Global_Data : DecryptConnection", e.Message);
            }

            // The settings are appended as they are, so the decrypted string must end with a
            // semicolon or its last value runs into Connection Lifetime. Enlist=false keeps
            // connections out of ambient System.Transactions scopes, and the pool holds 5 to 25
            // connections.
            return AlriTra.EncryptData.Encryption.Decrypt(connConfig[TagName]) + "Connection Lifetime = 0; Enlist = false;  Min Pool Size=5;Max Pool Size=25;Pooling =True";
            
        }

        private static string GetCommondataFromConfig(bool idProtectedData, NameValueCollection NameValueCollection, string TagName)
        {
            string retval = "";
            try
            {

                // A decryption failure is logged and leaves the empty string; an unprotected
                // missing key returns null.
                if (idProtectedData)
                    retval = AlriTra.EncryptData.Encryption.Decrypt(NameValueCollection[TagName]);
                else
                    retval = NameValueCollection[TagName];
            }
            catch (Exception e)
            {

                ErrorLog.WriteToFile(Data_File.errorFile, "Global_Data : DecryptConnection", e.Message);

            }
            return retval;

        }
        /// <summary>
        /// Check whether DbConn Exist
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static bool CheckDbConn(string connectionString)
        {
            SqlConnection dbConn = null;

            bool retval = true;
            try
            {
                dbConn = new SqlConnection(connectionString);
                // Open throws when the server or database can't be reached, so most failures reach
                // the catch rather than the state check.
                dbConn.Open();
                ConnectionState dbConnectionState = dbConn.State;

                if ((dbConnectionState == ConnectionState.Closed) || (dbConnectionState == ConnectionState.Broken))
                {
                    MessageBox.Show("Connection failed in DB connection test on CheckDBConnection", "SBS Alert", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                 }
            }
            catch (Exception e)
            {

                ErrorLog.WriteToFile(Data_File.errorFile, "Login Form: CheckDbConn : Error in DB connection test on CheckDbConn ", e.Message, e.StackTrace);
                MessageBox.Show("Error in DB connection Check the DB Exist or Not.", "SBS Alert", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The finally block still runs and closes the connection, and its later change to
                // retval cannot alter this false.
                return false;
            }
            finally
            {
                try
                {
                    if (dbConn != null)
                    {
                        dbConn.Close();
                    }
                }
                catch (Exception e)
                {

                    ErrorLog.WriteToFile(Data_File.errorFile, "Login Form: CheckDbConn : Error closing connection on CheckDBConnection", e.Message, e.StackTrace);
                    MessageBox.Show("Error closing connection on CheckDBConnection", "SBS Alert", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // After a successful open, a failed close turns the result into false.
                    retval = false;

                }
            }
            return retval;
        }


        public static int Global_NOLC = 0; // login Count

        public static int G_IIT = 480000;//init file
        public static int G_ETT = 330000;//expirey time
        public static int AppRun = 10000;
        public static string HideFileName = "WNLF1.dbf";
        public static string RegFileName = "RegFile.reg";
        public static string EncKey = "000";
        public static string L_EncKey = null;
        public static string App_Client_DBConfigFileName = "ClientDBConfig.dat";
        public static string HiddenDBCKey = "DB_KEY_PLACEHOLDER";
        public static string AppName = "SBS";
        public static string infoDiplay = "Phone: +00 0000 000000 \nMobile: +00 00000 00000";

        /// <summary>
        /// This field initializer makes each new Global_Data create a Data_File, whose constructor
        /// reruns Data_File.InitConnection.
        /// </summary>
        Data_File StaticConn = new Data_File();
        
    }
}
