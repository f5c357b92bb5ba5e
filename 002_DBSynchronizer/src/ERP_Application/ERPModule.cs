/*
 * Provides two static helpers: a fallback for blank strings, and a message box that logs instead
 * of throwing when it fails.
 */
using System;
using System.Windows.Forms;

using System.Data.SqlClient;
using DevExpress.XtraEditors;
using Utility;
using DBSynchronizer.ERP_Application;

namespace DBSynchronizer.ERP_Application
{
    sealed class ERPModule
    {
        public static string isnull(string str1, string str2)
        {
            // Only spaces count as blank: isnull("  ", "x") gives "x", while a tab-only string or
            // " a " is returned unchanged.
            if (str1 == null || str1.Replace(" ", "") == "")
                return str2;
            else
                return str1;
            
          
        }
        public static void ShowMessageBox(string Message, string DocNo, string AddtionalMessage)
        {
            try
            {
                // The parts are joined with single spaces, so an empty DocNo leaves two spaces in
                // the message.
                MessageBox.Show(Message + " " + DocNo + " " + AddtionalMessage, "SBS Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                              
               
            }
            catch (Exception e)
            {
                Utility.ErrorLog.WriteToFile(Data_File.errorFile, "LBSModule: ShowMessageBox", e.Message);

               
            }
        }

    }

    
}
