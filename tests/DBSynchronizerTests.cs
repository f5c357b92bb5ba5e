using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DBSynchronizer;
using DevExpress.XtraEditors;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every class in the App collection shares one AppFixture, and xUnit does not run tests of the
    /// same collection in parallel, so they take turns with the one server and the shared Default
    /// window.
    /// </summary>
    [Collection("App")]
    public class DBSynchronizerTests
    {
        /// <summary>
        /// Default hands back the program's shared window, and every test closes it when done; Show
        /// creates the controls that Ui.Find searches.
        /// </summary>
        private static FrmDBSynchronizer Open()
        {
            FrmDBSynchronizer form = FrmDBSynchronizer.Default;
            form.Show();
            return form;
        }

        /// <summary>
        /// Ui.Find uses Single, so a name that matches no control or several controls throws
        /// instead of returning a wrong box.
        /// </summary>
        private static TextBox Text(Form form, string name) { return Ui.Find<TextBox>(form, name); }

        /// <summary>
        /// The click runs synchronously and the Boxes timer closes each box it raises. An empty
        /// list means Proceed showed no message at all.
        /// </summary>
        private static System.Collections.Generic.List<string> Proceed(Form form)
        {
            return Ui.Boxes(() => Ui.Find<Button>(form, "btnProceed").PerformClick());
        }

        /// <summary>A script root with the given files, by path below the root.</summary>
        private static string Scripts(params string[] pathsAndTexts)
        {
            // The "N" format gives 32 hex digits without dashes, so every call gets a new folder.
            // With no arguments nothing is written and the folder is not created.
            string root = Path.Combine(Path.GetTempPath(), "scripts-" + Guid.NewGuid().ToString("N"));
            // Arguments come in pairs: a path below the root, then its text. For example,
            // Scripts("A/One/1.sql", "X") writes root/A/One/1.sql containing X. An odd count
            // throws on pathsAndTexts[i + 1].
            for (int i = 0; i < pathsAndTexts.Length; i += 2)
            {
                string file = Path.Combine(root, pathsAndTexts[i]);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, pathsAndTexts[i + 1]);
            }
            return root;
        }

        private static bool TableExists(string database, string table)
        {
            // OBJECT_ID gives NULL for an unknown name, and that arrives from ExecuteScalar as
            // DBNull.
            return !(AppFixture.Scalar(database, "SELECT OBJECT_ID(@table)", new System.Data.SqlClient.SqlParameter("@table", table)) is DBNull);
        }

        [Fact]
        public void Start_ShowsConnectionDetails_Version_DefaultPath_AndThisMachine()
        {
            FrmDBSynchronizer form = Open();
            try
            {
                ComboBoxEdit server = Ui.Find<ComboBoxEdit>(form, "cmbServerName");
                Assert.Equal(AppFixture.Server, server.Text);
                Assert.Equal("SBS", Text(form, "txtDBName").Text);
                Assert.Equal("sa", Text(form, "txtUserName").Text);
                Assert.Equal("sbs", Text(form, "txtPassword").Text);
                Assert.Equal("1.0.0.0", Text(form, "txtDBVersion").Text);
                Assert.Equal(Application.StartupPath + "\\ClientDBConfig.dat", Text(form, "txtScriptPath").Text);
                Assert.Equal(Application.StartupPath, Text(form, "txtDBFilePath").Text);
                Assert.Contains(Environment.MachineName, server.Properties.Items.Cast<object>().Select(Convert.ToString));
            }
            finally { form.Close(); }
        }

        [Fact]
        public void CreateDb_BatMode_CreatesTheDatabaseInTheFilePath_RunsThePackage_AndTheFinalStep()
        {
            // Scripts() with no pairs only names a folder, so the next line creates it to serve as
            // the path for the database files.
            string dbPath = Scripts();
            Directory.CreateDirectory(dbPath);
            AppFixture.ExpiredLicence(3, 999, "V-1");
            FrmDBSynchronizer form = Open();
            try
            {
                Text(form, "txtDBName").Text = "SBSCreated";
                Ui.Find<CheckEdit>(form, "chkDefault").Checked = false;
                Text(form, "txtDBFilePath").Text = dbPath;
                Ui.Choose(Ui.Find<RadioGroup>(form, "radCreate"), "Create DB");
                Assert.Equal(new[] { "DB Updated Successfully" }, Proceed(form));
                Assert.True(File.Exists(Path.Combine(dbPath, "SBSCreated.mdf")));
                Assert.True(TableExists("SBSCreated", "TotalValidDays"));
                // After a successful create, the run is expected to leave no DBSynchronizerFolder
                // behind.
                Assert.False(Directory.Exists(Path.Combine(AppFixture.Bin, "DBSynchronizer", "DBSynchronizerFolder")));
                Assert.Contains("<DatabaseName>SBSCreated</DatabaseName>", File.ReadAllText(Path.Combine(AppFixture.Bin, "DBSynchronizer.xml")));
                Assert.Equal(-3, Convert.ToInt32(AppFixture.Scalar("SBS", "SELECT RemDays FROM TotalValidDays")));
            }
            finally
            {
                form.Close();
                AppFixture.Execute("SBS", "DELETE FROM TotalValidDays");
            }
        }

        [Fact]
        public void UpdateDb_NormalMode_RunsTheScriptsTwoLevelsDown_InTheNamedDatabase()
        {
            // Only scripts exactly two folders below the root should run: A/One/1.sql and
            // B/Two/2.sql run, and A/NotRun.sql, one level down, must not. The GO separators are
            // written in both cases to show that batch splitting ignores case.
            string root = Scripts("A/One/1.sql", "CREATE TABLE NormalOne (ID int)\nGO\nINSERT INTO NormalOne VALUES (1)\ngo\n",
                "B/Two/2.sql", "CREATE TABLE NormalTwo (ID int)", "A/NotRun.sql", "CREATE TABLE NotRun (ID int)");
            // Enough top-level folders to carry a progress share of 100 points past the bar's end.
            for (int n = 0; n < 40; n++)
            {
                // Each Many folder also holds a script two levels down, "SELECT n", which runs but
                // changes no table.
                Directory.CreateDirectory(Path.Combine(root, "Many" + n, "Sub"));
                File.WriteAllText(Path.Combine(root, "Many" + n, "Sub", "x.sql"), "SELECT " + n);
            }
            FrmDBSynchronizer form = Open();
            try
            {
                Ui.Choose(Ui.Find<RadioGroup>(form, "rgExecutionType"), "Normal Execution");
                Text(form, "txtScriptPath").Text = root;
                Assert.Equal(new[] { "DB Updated Successfully" }, Proceed(form));
                // A count of one shows that the INSERT after the first GO ran exactly once.
                Assert.Equal(1, Convert.ToInt32(AppFixture.Scalar("SBS", "SELECT COUNT(*) FROM NormalOne")));
                Assert.True(TableExists("SBS", "NormalTwo"));
                Assert.False(TableExists("SBS", "NotRun"));
            }
            finally { form.Close(); }
        }

        [Fact]
        public void FailingBatch_IsLogged_FirstErrorShown_RestRuns_FinalStepSkipped()
        {
            // Of the four batches, the second and third fail. The fourth still follows them, so
            // the run has to go on past a failure.
            string root = Scripts("A/One/bad.sql", "CREATE TABLE FailOne (ID int)\nGO\nNOT SQL AT ALL\nGO\nALSO NOT SQL\nGO\nINSERT INTO FailOne VALUES (7)\nGO");
            AppFixture.ExpiredLicence(3, 999, "V-1");
            // The log's length before the run is kept, so Substring(logged) looks only at what
            // this run appended.
            int logged = AppFixture.Log("errorlog.txt").Length;
            FrmDBSynchronizer form = Open();
            try
            {
                Ui.Choose(Ui.Find<RadioGroup>(form, "rgExecutionType"), "Normal Execution");
                Text(form, "txtScriptPath").Text = root;
                System.Collections.Generic.List<string> boxes = Proceed(form);
                // The test expects exactly one box even though two batches fail, and its text
                // names the first failure.
                Assert.Contains("NOT", Assert.Single(boxes));
                // The caption back at &Proceed shows that the run has finished and the button has
                // been reset.
                Assert.Equal("&Proceed", Ui.Find<Button>(form, "btnProceed").Text);
                Assert.Equal(4, AppFixture.Log("errorlog.txt").Substring(logged).Split('\n').Count(line => line.Contains("bad.sql")));
                Assert.Equal(1, Convert.ToInt32(AppFixture.Scalar("SBS", "SELECT COUNT(*) FROM FailOne")));
                // RemDays left at 999 shows that the final licence step is skipped when any batch
                // failed.
                Assert.Equal(999, Convert.ToInt32(AppFixture.Scalar("SBS", "SELECT RemDays FROM TotalValidDays")));
            }
            finally
            {
                form.Close();
                AppFixture.Execute("SBS", "DELETE FROM TotalValidDays");
            }
        }

        [Fact]
        public void BlankFields_EachGiveTheirMessage()
        {
            FrmDBSynchronizer form = Open();
            RadioGroup create = Ui.Find<RadioGroup>(form, "radCreate");
            try
            {
                foreach (string[] field in new[] {
                    new[] { "cmbServerName", "Enter a valid Server Name" }, new[] { "txtDBName", "Enter a valid Database Name" },
                    new[] { "txtPassword", "Enter a valid Password" }, new[] { "txtUserName", "Enter a valid User" },
                    new[] { "txtDBVersion", "Enter DB Version Name." }, new[] { "txtScriptPath", "Enter a valid DB Script Folder Name" } })
                {
                    Control control = form.Controls.Find(field[0], true).Single();
                    string text = control.Text;
                    // A single space, not an empty string, is used, so whitespace-only text must
                    // count as blank.
                    control.Text = " ";
                    Assert.Equal(new[] { field[1] }, Proceed(form));
                    Assert.Equal("&Proceed", Ui.Find<Button>(form, "btnProceed").Text);
                    // Restoring the text means that only one field is blank at each pass, and each
                    // message is tied to its own field.
                    control.Text = text;
                }
                Ui.Choose(create, "Create DB");
                Ui.Find<CheckEdit>(form, "chkDefault").Checked = false;
                Assert.Equal(new[] { "Enter the Path to Save the Datbase files" }, Proceed(form));
            }
            finally { form.Close(); }
        }

        [Fact]
        public void MissingDatabaseOrPackage_RunsNothing()
        {
            string root = Scripts("A/One/1.sql", "CREATE TABLE NeverRun (ID int)");
            string package = Path.Combine(AppFixture.Bin, "ClientDBConfig.dat");
            FrmDBSynchronizer form = Open();
            try
            {
                // The package stays moved away through both Proceed presses and is put back in
                // finally, even when an assertion fails.
                File.Move(package, package + ".away");
                Assert.Equal(new[] { "Can't Get .dat File From Application Path." }, Proceed(form));
                Ui.Choose(Ui.Find<RadioGroup>(form, "rgExecutionType"), "Normal Execution");
                Text(form, "txtScriptPath").Text = root;
                Text(form, "txtDBName").Text = "NoSuchDatabase";
                // For a database that does not exist, Proceed is expected to raise no box and to
                // run no script.
                Assert.Empty(Proceed(form));
                Assert.False(TableExists("SBS", "NeverRun"));
            }
            finally
            {
                File.Move(package + ".away", package);
                form.Close();
            }
        }

        [Fact]
        public void FileType_ExecutionType_AndDefault_SetTheirBoxes()
        {
            FrmDBSynchronizer form = Open();
            // Choosing Branch is expected to clear the connection boxes and to put a prompt in the
            // script path box, and Client brings SBS back.
            Ui.Choose(Ui.Find<RadioGroup>(form, "rgFileType"), "Branch");
            Assert.Equal("", Text(form, "txtDBName").Text);
            Assert.Equal("", Text(form, "txtUserName").Text);
            Assert.Equal("", Ui.Find<ComboBoxEdit>(form, "cmbServerName").Text);
            Assert.Equal("Provide Execution File For DBSynchronizer", Text(form, "txtScriptPath").Text);
            Ui.Choose(Ui.Find<RadioGroup>(form, "rgFileType"), "Client");
            Assert.Equal("SBS", Text(form, "txtDBName").Text);

            Ui.Choose(Ui.Find<RadioGroup>(form, "rgExecutionType"), "Normal Execution");
            TextBox script = Text(form, "txtScriptPath");
            // Normal Execution is expected to empty the script path box and make it editable.
            Assert.True(script.Text == "" && script.Enabled && !script.ReadOnly);

            Ui.Find<CheckEdit>(form, "chkDefault").Checked = false;
            TextBox path = Text(form, "txtDBFilePath");
            // Unchecking chkDefault is expected to empty the file path box and make it writable.
            Assert.True(path.Text == "" && !path.ReadOnly);

            form.Close();
        }

        [Fact]
        public void Exit_ClosesTheProgram()
        {
            // Exit calls Application.Exit, which ends the message loops of the calling thread
            // only, so it is pressed off the test thread. A failed assertion inside comes back
            // wrapped by OnOwnThread.
            Ui.OnOwnThread(() =>
            {
                FrmDBSynchronizer shown = Open();
                Ui.Find<Button>(shown, "btnExit").PerformClick();
                Assert.True(shown.IsDisposed);
                Assert.Empty(Application.OpenForms);
            });
            // Application.Exit disposes the window without its FormClosed event, so the program's
            // Default instance is cleared here for the tests that follow.
            typeof(FrmDBSynchronizer).GetField("defaultInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
