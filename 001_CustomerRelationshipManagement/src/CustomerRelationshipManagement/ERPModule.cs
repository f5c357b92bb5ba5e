/*
 * Static helpers shared by the forms: a fallback for blank text, and a message box whose display
 * errors are passed to ErrorLog.WriteToFile rather than thrown.
 */
using System;
using System.Windows.Forms;
using Utility;
using DataConnection = DBSynchronizer.Data_File;
using CustomerRelationshipManagement;

namespace CustomerRelationshipManagement
{
    sealed class ERPModule
       {
            public static string isnull(string str1, string str2)
            {
                // Null, empty and spaces-only text all count as blank: isnull("  ", "0") gives
                // "0", while isnull(" a", "0") returns " a" untouched.
                if (str1 == null || str1.Replace(" ", "") == "") return str2; else return str1;
            }
            /// <summary>Show the message box</summary>
            public static void ShowMessageBox(string Message, string DocNo, string AddtionalMessage)
                {
                    try
                    {
                        MessageBox.Show(Message + " " + DocNo + " " + AddtionalMessage, "AlriTra Alert", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.WriteToFile(DataConnection.errorFile, "LBSModule: ShowMessageBox", ex.Message);
                    }
        }

        }
}
