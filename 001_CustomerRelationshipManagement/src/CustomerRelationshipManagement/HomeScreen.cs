/*
 * Home form that gates the four feature buttons on the licence days left in TotalValidDays. On
 * load it recalculates RemDays in the database, reads the first row, shows days left and version,
 * and copies the version into GlobalData.GetVersion. Each feature button opens a new, non-modal
 * form, and exceptions are written to the error log rather than shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using DataConnection = DBSynchronizer.Data_File;

namespace CustomerRelationshipManagement
{
    public partial class HomeScreen : Form
    {
        private DataConnection dc = new DataConnection();
        public HomeScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unlike ERPModule.isnull this does not accept null; it works here because
        /// Convert.ToString turns DBNull into an empty string.
        /// </summary>
        private string isnull(string str1, string str2)
        {
            if (str1.Replace(" ", "") == "") return str2; else return str1;
        }

        private void btnCustomerInfo_Click(object sender, EventArgs e)
        {
            try
            {
                CustomerInfo CIInfo = new CustomerInfo();
                // Show does not block, so every click opens another CustomerInfo window alongside
                // this one.
                CIInfo.Show();
            }
            catch (Exception ex)
            {
                Utility.ErrorLog.WriteToFile(DataConnection.errorFile, "HomeScreen : btnCustomerInfo_Click", ex.Message);
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void btnServiceCall_Click(object sender, EventArgs e)
        {
            try
            {
                ServiceCall scInfo = new ServiceCall();
                scInfo.Show();

            }
            catch (Exception ex)
            {
                Utility.ErrorLog.WriteToFile(DataConnection.errorFile, "HomeScreen : btnServiceCall_Click", ex.Message);
            }
        }

        private void btnReports_Click(object sender, EventArgs e)
        {
            try
            {
                Reports scRprts = new Reports();
                scRprts.Show();
            }
            catch (Exception ex)
            {
                Utility.ErrorLog.WriteToFile(DataConnection.errorFile, "HomeScreen : btnReports_Click", ex.Message);
            }
        }

        private void HomeScreen_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs before the SELECT so RemDays is fresh. It updates every row, and DATEDIFF
                // counts day boundaries: an EndDate ten days ahead stores 10, and a past one
                // stores a negative value.
                DataTable dtUp = dc.GetDataByCommandText("UPDATE TotalValidDays SET RemDays=DATEDIFF(dd, GETDATE(), EndDate)");
                DataTable dtRds = dc.GetDataByCommandText("SELECT ID,TotalDays,StartDate,EndDate,RemDays,Version FROM TotalValidDays");
                // Only the first row is used. An empty table or a non-numeric value throws, and
                // the catch leaves the labels and buttons as the designer set them. A DBNull
                // RemDays becomes "" and then "0".
                decimal dRemDays = Convert.ToDecimal(isnull(Convert.ToString(dtRds.Rows[0]["RemDays"]), "0"));
                labRemDays.Text = "License Day(s) Left : " + dRemDays + " Day(s)";
                string sVersion = isnull(Convert.ToString(dtRds.Rows[0]["Version"]), "0");
                labVersion.Text = sVersion;
                GlobalData.GetVersion = sVersion;
                // Zero counts as expired: an EndDate of today gives 0 and disables all four
                // buttons, while Exit stays usable.
                if (dRemDays <= 0)
                {
                    btnCustomerInfo.Enabled = false;
                    btnServiceCall.Enabled = false;
                    btnReports.Enabled = false;
                    btnServiceType.Enabled = false;
                }
                else
                {
                    btnCustomerInfo.Enabled = true;
                    btnServiceCall.Enabled = true;
                    btnReports.Enabled = true;
                    btnServiceType.Enabled = true;
                }
                
            }
            catch (Exception ex)
            {
                Utility.ErrorLog.WriteToFile(DataConnection.errorFile, "HomeScreen : HomeScreen_Load", ex.Message);
            }
        }

        private void btnServiceType_Click(object sender, EventArgs e)
        {
            try
            {
                ServiceType scSrType = new ServiceType();
                scSrType.Show();
            }
            catch (Exception ex)
            {
                Utility.ErrorLog.WriteToFile(DataConnection.errorFile, "HomeScreen : btnServiceType_Click", ex.Message);
            }
        }
    }
}
