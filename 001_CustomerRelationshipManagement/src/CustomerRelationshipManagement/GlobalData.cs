/*
 * Supplies database connection strings read from CRM.config in the startup folder, plus static
 * settings shared across the application. DecryptConnection turns a config entry into a pooled
 * connection string, and CheckDbConn test-opens such a string, reporting failures both by message
 * box and through the error log.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Specialized;
using AlriTra.EncryptData;
using Utility;
using DataConnection = DBSynchronizer.Data_File;

namespace CustomerRelationshipManagement
{
    /// <summary><para> Decrypt the Connection string </para></summary>
    public class GlobalData
    {
        public static string DecryptConnection(string TagName)
        {
            try
            {
                // The DataBaseERP tag is redirected to the AlriTraTagERP entry, which is returned
                // as stored: no decryption and no pooling suffix. If that entry is missing,
                // control falls through to the general path with TagName unchanged.
                if (TagName == "DataBaseERP")
                    if(connConfig["AlriTraTagERP"] != null)
                        return connConfig["AlriTraTagERP"];
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToFile(DataConnection.errorFile, "GlobalData : DecryptConnection", ex.Message);
            }
            // Encryption.Decrypt hands back its input when decrypting it fails, so plain entries
            // pass through. A missing tag yields null, leaving only the pooling options.
            return Encryption.Decrypt(connConfig[TagName]) + "Connection Lifetime = 0; Enlist = false;  Min Pool Size=5;Max Pool Size=25;Pooling =True";
        }

        private static string configFile = Application.StartupPath + "\\CRM.config";
        /// <summary>
        /// Static initializers run in textual order, so configFile must stay declared above this
        /// line or the path would still be null here.
        /// </summary>
        public static System.Collections.Specialized.NameValueCollection
          connConfig = Utility.Configuration.CreateNameValueCollection(configFile, "connection");
        public static string GetVersion = "V-1.0.0.0";
        public static int ExpDays = 0;
        public static int Global_NOLC = 0;

        public static int G_IIT = 1000 * 480;
        public static int G_ETT = 1000 * 330;
        public static int AppRun = 10 * 1000;

        public static string HideFileName = "WNLF1.dbf";
        public static string RegFileName = "RegFile.reg";
        public static string EncKey = "ENC_KEY_PLACEHOLDER";
        public static string App_Client_DBConfigFileName = "ClientDBConfig.dat";
        public static string HiddenDBCKey = "DB_CONFIG_KEY_PLACEHOLDER";
        public static string AppName = "SBS";

        public static string infoDiplay = "Phone: +00 0000 000000 \nMobile: +00 00000 00000";

        public static string L_EncKey = null;

        DataConnection StaticConn = new DataConnection();
        public static bool CheckDbConn(string connectionString)
        {
            SqlConnection conn = null;
            bool isConnSucccess = true;
            try
            {
                conn = new SqlConnection(connectionString);
                conn.Open();
                // Open either succeeds or throws, so this state check is an extra guard; returning
                // false here still runs the finally block.
                var cns = conn.State;
                if (cns == ConnectionState.Closed || cns == ConnectionState.Broken)
                {
                   MessageBox.Show("Connection failed in DB connection test on CheckDBConnection", "AlriTra Alert", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToFile(DataConnection.errorFile, "Login Form: CheckDbConn : Error in DB connection test on CheckDbConn ", ex.Message, ex.StackTrace);
               MessageBox.Show("Error in DB connection Check the DB Exist or Not.", "AlriTra Alert", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // The finally block also runs on both early returns. A failing Close shows a
                // message and turns a success into false, while an earlier false stays false.
                try
                {
                    if (conn != null)
                        conn.Close();
                }
                catch (Exception ex)
                {
                    ErrorLog.WriteToFile(DataConnection.errorFile, "Login Form: CheckDbConn : Error closing connection on CheckDBConnection", ex.Message, ex.StackTrace);
                   MessageBox.Show("Error closing connection on CheckDBConnection", "AlriTra Alert", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    isConnSucccess = false;
                }
            }
            return isConnSucccess;
        }
        public GlobalData() { }

        /// <summary>
        /// Returns "" when reading or decrypting throws. A missing tag gives null either way, since
        /// NameValueCollection yields null and Decrypt hands that null straight back from its
        /// catch.
        /// </summary>
        private static string GetCommondataFromConfig(bool idProtectedData, System.Collections.Specialized.NameValueCollection NameValueCollection, string TagName)
        {
            string decData = "";
            try
            {
                if (idProtectedData) decData = Encryption.Decrypt(NameValueCollection[TagName]);
                else decData = NameValueCollection[TagName];
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToFile(DataConnection.errorFile, "GlobalData : DecryptConnection", ex.Message);
            }
            return decData;
        }

        
    }
}
