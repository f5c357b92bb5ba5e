/*
 * Tests the helper classes of both programs against the fixture's SBS database: DBTask, Data_File,
 * Global_Data and CRM's GlobalData, Encryption and ERPModule. Connection gets the connection
 * string that constructing DBTask places in the static Data_File.dbConn. Tests that change shared
 * static or config state, such as dbConn, connConfig or the host config file, put it back in
 * finally so the later tests see the original.
 */
extern alias crm;
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using AlriTra.EncryptData;
using DBSynchronizer;
using Xunit;
using GlobalData = crm::CustomerRelationshipManagement.GlobalData;

namespace Tests
{
    [Collection("App")]
    public class SharedClassTests
    {
        private static string Connection()
        {
            // The instance is discarded; only its effect on Data_File.dbConn is used.
            new DBTask();
            return Data_File.dbConn;
        }

        [Fact]
        public void DBTask_RunsTextCommandsWithParameters()
        {
            string conn = Connection();
            DBTask.ExecuteNonQuery(conn, CommandType.Text, "CREATE TABLE TaskText (ID int, Name nvarchar(20))");
            Assert.Equal(1, DBTask.ExecuteNonQuery(conn, CommandType.Text, "INSERT INTO TaskText VALUES (@id, @name)", new SqlParameter("@id", 1), new SqlParameter("@name", "one")));
            DataSet set = DBTask.ExecuteDataset(conn, CommandType.Text, "SELECT Name FROM TaskText WHERE ID = @id", new SqlParameter("@id", 1));
            Assert.Equal("one", set.Tables[0].Rows[0]["Name"]);
            // Assert.Equal compares as object here, so the count has to come back as a boxed
            // Int32, not a long.
            Assert.Equal(1, DBTask.ExecuteScalar(conn, CommandType.Text, "SELECT COUNT(*) FROM TaskText WHERE Name = @name", new SqlParameter("@name", "one")));
            using (SqlDataReader reader = DBTask.ExecuteReader(conn, CommandType.Text, "SELECT ID, Name FROM TaskText WHERE ID = @id", new SqlParameter("@id", 1)))
            {
                Assert.True(reader.Read());
                Assert.Equal("one", reader.GetString(1));
            }
        }

        [Fact]
        public void DBTask_RunsStoredProceduresWithValuesByPosition()
        {
            string conn = Connection();
            AppFixture.Execute("SBS", "CREATE TABLE TaskProc (ID int, Amount decimal(18,2), Note nvarchar(20))");
            AppFixture.Execute("SBS", "CREATE PROCEDURE spTaskAdd @ID int, @Amount decimal(18,2), @Note nvarchar(20) = N'none' AS INSERT INTO TaskProc VALUES (@ID, @Amount, @Note)");
            AppFixture.Execute("SBS", "CREATE PROCEDURE spTaskGet @ID int AS SELECT Amount, Note FROM TaskProc WHERE ID = @ID");
            // Values bind to the procedure's parameters by position, so 1, 12.5m and "first" fill
            // @ID, @Amount and @Note.
            Assert.Equal(1, DBTask.ExecuteNonQuery(conn, "spTaskAdd", 1, 12.5m, "first"));
            DataRow row = DBTask.ExecuteDataset(conn, "spTaskGet", 1).Tables[0].Rows[0];
            // Here too the value must be a decimal, not a double, for the comparison to pass.
            Assert.Equal(12.5m, row["Amount"]);
            Assert.Equal("first", row["Note"]);
            Assert.Equal(12.5m, DBTask.ExecuteScalar(conn, "spTaskGet", 1));
            using (SqlDataReader reader = DBTask.ExecuteReader(conn, "spTaskGet", 1))
            {
                Assert.True(reader.Read());
                Assert.Equal("first", reader["Note"]);
            }
            // A null value reaches the procedure as SQL NULL, not as a parameter left out.
            DBTask.ExecuteNonQuery(conn, "spTaskAdd", 2, null, "second");
            Assert.IsType<DBNull>(AppFixture.Scalar("SBS", "SELECT Amount FROM TaskProc WHERE ID = 2"));
        }

        [Fact]
        public void DBTask_OnAFailingCommand_NonQueryRethrows_OthersLogAndReturnNull()
        {
            string conn = Connection();
            int logged = AppFixture.Log("LBA.ErrorLog.txt").Length;
            // Only ExecuteNonQuery lets the exception out; the other three calls are expected to
            // return null and write to LBA.ErrorLog.txt.
            Assert.Throws<SqlException>(() => DBTask.ExecuteNonQuery(conn, CommandType.Text, "SELECT * FROM NoSuchTable"));
            Assert.Null(DBTask.ExecuteDataset(conn, CommandType.Text, "SELECT * FROM NoSuchTable"));
            Assert.Null(DBTask.ExecuteScalar(conn, CommandType.Text, "SELECT * FROM NoSuchTable"));
            Assert.Null(DBTask.ExecuteReader(conn, CommandType.Text, "SELECT * FROM NoSuchTable"));
            Assert.Null(DBTask.ExecuteScalar(conn, "spNoSuchProcedure", 1));
            Assert.Contains("DBTask : ExecuteScalar : SQLite Error 1: 'no such table: NoSuchTable'", AppFixture.Log("LBA.ErrorLog.txt").Substring(logged));
        }

        [Fact]
        public void DataFile_GetDataByCommandText_ReadsRows_AndGivesAnEmptyTableForABadCommand()
        {
            Data_File df = new Data_File();
            Assert.Equal(Environment.MachineName, df.GetDataByCommandText("SELECT SERVERPROPERTY('ServerName') AS ServerName").Rows[0]["ServerName"]);
            int logged = AppFixture.Log("LBA.ErrorLog.txt").Length;
            // A failing command gives an empty table, not null, so callers can read Rows without a
            // null check.
            Assert.Equal(0, df.GetDataByCommandText("SELECT * FROM NoSuchTable").Rows.Count);
            Assert.Contains("GetDataByCommandText : SQLite Error 1: 'no such table: NoSuchTable'", AppFixture.Log("LBA.ErrorLog.txt").Substring(logged));
        }

        [Fact]
        public void DataFile_addsqlparameter_CarriesADecimalWithItsScaleIntoADBTaskCall()
        {
            string conn = Connection();
            SqlParameter amount = new Data_File().addsqlparameter("@Amount", 1234.567m, null, 18, 2);
            Assert.Equal(SqlDbType.Decimal, amount.SqlDbType);
            DBTask.ExecuteNonQuery(conn, CommandType.Text, "CREATE TABLE Amounts (Amount decimal(18,2))");
            DBTask.ExecuteNonQuery(conn, CommandType.Text, "INSERT INTO Amounts VALUES (@Amount)", amount);
            // 1234.567 sent with scale 2 is stored as 1234.56: the third decimal is cut off, not
            // rounded up to 1234.57.
            Assert.Equal(1234.56m, AppFixture.Scalar("SBS", "SELECT Amount FROM Amounts"));
        }

        [Fact]
        public void DataFile_AutoBackUpDatabase_WritesABakBesideTheProgramFolder_OrReportsTheRefusal()
        {
            new Data_File();
            string backups = Path.Combine(Directory.GetParent(Application.StartupPath).FullName, "SBS_Backup");
            // Removing earlier backups lets Assert.Single count only the file this call writes.
            if (Directory.Exists(backups)) Directory.Delete(backups, true);
            Assert.True(Data_File.AutoBackUpDatabase());
            Assert.Single(Directory.GetFiles(backups, "SBS_DBBackup_*.bak"));

            string live = Data_File.dbConn;
            // dbConn is static and shared, so it is pointed at a missing database only inside try
            // and restored in finally.
            Data_File.dbConn = AppFixture.ConnectionString("NoSuchDatabase");
            bool result = true;
            try
            {
                Assert.Equal(new[] { "Failed To Backup DB File" }, Ui.Boxes(() => result = Data_File.AutoBackUpDatabase()));
                Assert.False(result);
            }
            finally { Data_File.dbConn = live; }
        }

        /// <summary>
        /// The plain AlriTraTagERP entry is expected to win. Once it is removed, the encrypted
        /// DataBaseERP entry is decrypted and the pool settings are appended to it.
        /// </summary>
        private static void AssertDecryptConnection(NameValueCollection config, Func<string, string> decryptConnection)
        {
            string plain = config["AlriTraTagERP"];
            Assert.Equal(plain, decryptConnection("DataBaseERP"));
            try
            {
                config.Remove("AlriTraTagERP");
                config["DataBaseERP"] = Encryption.Encrypt("Data Source=elsewhere;");
                Assert.Equal("Data Source=elsewhere;Connection Lifetime = 0; Enlist = false;  Min Pool Size=5;Max Pool Size=25;Pooling =True", decryptConnection("DataBaseERP"));
            }
            finally
            {
                // connConfig is shared, so the original entries are restored even when an
                // assertion fails.
                config.Remove("DataBaseERP");
                config["AlriTraTagERP"] = plain;
            }
        }

        [Fact]
        public void DecryptConnection_APlainEntryWins_ElseTheEncryptedOneGetsThePoolSettings()
        {
            AssertDecryptConnection(Global_Data.connConfig, Global_Data.DecryptConnection);
            AssertDecryptConnection(GlobalData.connConfig, GlobalData.DecryptConnection);
        }

        [Fact]
        public void CheckDbConn_TrueForALiveDatabase_FalseWithAMessageForOneThatDoesNotAnswer()
        {
            // Nothing is expected to listen on loopback port 1, and Connect Timeout=2 keeps the
            // failed attempt short.
            string dead = "Data Source=127.0.0.1,1;Initial Catalog=SBS;User Id=sa;Password=sbs;Connect Timeout=2";
            Assert.True(Global_Data.CheckDbConn(AppFixture.ConnectionString("SBS")));
            Assert.True(GlobalData.CheckDbConn(AppFixture.ConnectionString("SBS")));
            bool result = true;
            Assert.Equal(new[] { "Error in DB connection Check the DB Exist or Not." }, Ui.Boxes(() => result = Global_Data.CheckDbConn(dead)));
            Assert.False(result);
            Assert.Equal(new[] { "Error in DB connection Check the DB Exist or Not." }, Ui.Boxes(() => result = GlobalData.CheckDbConn(dead)));
            Assert.False(result);
        }

        [Fact]
        public void Encryption_RoundTrips_AndPassesTextThatIsNotEncrypted()
        {
            Assert.Equal("secret", Encryption.Decrypt(Encryption.Encrypt("secret")));
            Assert.NotEqual("secret", Encryption.Encrypt("secret"));
            Assert.Equal("secret", Encryption.Decrypt(Encryption.Encrypt("secret", "caller key"), "caller key"));
            Assert.Equal("not encrypted", Encryption.Decrypt("not encrypted"));
            Assert.Equal("not encrypted", Encryption.Decrypt("not encrypted", "caller key"));
            // GetNACList is expected to give the decrypted text as a character array.
            Assert.Equal("abc".ToCharArray(), Encryption.GetNACList(Encryption.Encrypt("abc", "k"), "k"));
        }

        [Fact]
        public void ERPModule_isnull_TreatsOnlySpacesAsBlank_AndShowMessageBoxJoinsItsParts()
        {
            // Each program has its own ERPModule, looked up by name and called through reflection
            // as static methods.
            foreach (Type module in new[] { typeof(Data_File).Assembly.GetType("DBSynchronizer.ERP_Application.ERPModule"),
                typeof(GlobalData).Assembly.GetType("CustomerRelationshipManagement.ERPModule") })
            {
                Func<string, string, object> isnull = (a, b) => module.GetMethod("isnull").Invoke(null, new object[] { a, b });
                Assert.Equal("N/A", isnull(null, "N/A"));
                Assert.Equal("N/A", isnull("  ", "N/A"));
                // Only spaces count as blank: a tab and a string with a leading space come back
                // unchanged.
                Assert.Equal("\t", isnull("\t", "N/A"));
                Assert.Equal(" a", isnull(" a", "N/A"));
                // The three parts are joined with one space each, so "Saved", "12" and "" give
                // "Saved 12 " with a trailing space.
                Assert.Equal(new[] { "Saved 12 " }, Ui.Boxes(() => module.GetMethod("ShowMessageBox").Invoke(null, new object[] { "Saved", "12", "" })));
            }
        }

        [Fact]
        public void UpdateConfigFile_RewritesTheConnectionStringOfTheProgramsConfig()
        {
            string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            string original = File.ReadAllText(config);
            FrmDBSynchronizer form = FrmDBSynchronizer.Default;
            try
            {
                // The program's own config is copied over the test host's, so updateConfigFile
                // edits a file of known shape; the original text is written back in finally.
                File.Copy(Path.Combine(AppFixture.Bin, "DBSynchronizer.exe.config"), config, true);
                form.updateConfigFile("Data Source=elsewhere;");
                Assert.Equal("Data Source=elsewhere;", XDocument.Load(config).Root.Element("connectionStrings").Element("add").Attribute("connectionString").Value);
            }
            finally
            {
                File.WriteAllText(config, original);
                form.Close();
            }
        }
    }
}
