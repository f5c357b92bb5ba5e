/*
 * Runs a single Windows form that applies SQL scripts to a SQL Server database, optionally
 * creating that database first. On construction it reads the last-used settings from
 * DBSynchronizer.xml and fills the connection fields by parsing a connection string. A Proceed
 * click calls validateControls, which checks the fields, unpacks a password-protected zip package
 * in Bat mode, creates or looks up the database, and runs each .sql file found two folder levels
 * below the script root, one batch at a time. The isGotError field carries the outcome from step
 * to step and decides the button's next state. Failures are written to errorlog.txt beside the
 * executable and shown in message boxes.
 */
namespace DBSynchronizer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using Utility;
    using Ionic.Zip;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    /// <summary>
    /// The single form holds both the UI and the whole run, and the Default property hands out one
    /// shared instance of it.
    /// </summary>
    public class FrmDBSynchronizer : Form
    {
        /// <summary>
        /// Outcome flag for the last run. validateControls sets it to true before its checks,
        /// runSQL clears it on entry and sets it again on any failed batch or outer exception, and
        /// btnProceed_Click reads it afterwards to choose the button text.
        /// </summary>
        private bool isGotError = false;

        Data_File df = new Data_File();

        /// <summary>
        /// Shared by restoreDB, runSQL and the Update DB branch of validateDB. Each of them assigns
        /// a fresh connection here, so the field only reaches the most recent one.
        /// </summary>
        private SqlConnection sqlConnection;

        /// <summary>
        /// Backing field for Default. It is cleared when that form closes, so the next access
        /// builds a new form.
        /// </summary>
        private static FrmDBSynchronizer defaultInstance;

        private PictureBox picCompleted;
        private PictureBox picStart;
        private PictureBox picCompanyDB;
        private ComboBoxEdit cmbServerName;
        private RadioButton radCreateold;
        private TextBox txtLogFile;
        private RadioGroup rgExecutionType;
        private CheckEdit chkDefault;
        private TextBox txtScriptPath;
        private Label lblDBFilePath;
        private Label label6;
        private TextBox txtDBFilePath;
        private Label label7;
        private TextBox txtDBVersion;
        private ProgressBar progress;
        private TextBox txtServerName;
        private TextBox txtUserName;
        private Button btnProceed;
        private Label label4;
        private RadioGroup rgFileType;
        private Label label1;
        private TextBox txtDBName;
        private Label label2;
        private Label label3;
        private TextBox txtPassword;
        private Label labProcess;
        private SimpleButton btnPath;
        private FolderBrowserDialog folderBrowserDialog1;
        private RadioGroup radCreate;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private Label labTitle;
        private SimpleButton btnExit;

        private IContainer components = null;

        #region Application Version
        /// <summary>
        /// The constructor copies this into the read-only DB Version box, and validateControls
        /// refuses a run if that box is blank.
        /// </summary>
        public static string VersionString = "1.0.0.0";
        #endregion

        /// <summary>
        /// The order matters here. The controls must exist before loadSettings runs, because it
        /// fills the connection fields through GetConnectionDetails and reads the designer defaults
        /// of the radio groups.
        /// </summary>
        public FrmDBSynchronizer()
        {
            this.InitializeComponent();
            // loadSettings has no try block. A failure reading DBSynchronizer.xml, or a missing
            // LogPath entry, therefore propagates out of the constructor.
            this.loadSettings();
            this.txtDBVersion.Text = VersionString;
        }

        /// <summary>
        /// Lazily creates one form and hooks its FormClosed event, so a closed form is never handed
        /// out again.
        /// </summary>
        public static FrmDBSynchronizer Default
        {
            get
            {
                if (defaultInstance == null)
                {
                    defaultInstance = new FrmDBSynchronizer();
                    defaultInstance.FormClosed += new FormClosedEventHandler(defaultInstance_FormClosed);
                }
                return defaultInstance;
            }
        }

        private static void defaultInstance_FormClosed(object sender, FormClosedEventArgs e)
        {
            defaultInstance = null;
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Replaces the start picture with the working picture before the run. Only on success is
        /// the working picture swapped for the completed one; after a failure the working picture
        /// stays.
        /// </summary>
        private void btnProceed_Click(object sender, EventArgs e)
        {
            this.picStart.Visible = false;
            this.picCompanyDB.Visible = true;
            // The button text acts as the state: Proceed starts a run and Exit quits. After a failed
            // check or run it reads Proceed again, so the next click retries.
            if (this.btnProceed.Text == "&Proceed")
            {
                // validateControls does all its work synchronously on the UI thread, and
                // isGotError is read only after it returns.
                this.validateControls();
                if (isGotError)
                {
                    // The text is set back because validateControls switched it to Exit at its
                    // start.
                    this.btnProceed.Text = "&Proceed";
                }
                else
                {
                    this.btnProceed.Text = "E&xit";
                    this.picCompanyDB.Visible = false;
                    this.picCompleted.Visible = true;
                }
            }
            else if (this.btnProceed.Text == "E&xit")
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// The checks run in a fixed order and stop at the first empty field, which then gets
        /// focus. Only when all of them pass does the method go on to ExtractFile, then validateDB,
        /// then runSQL, then the final step. Each later step runs only if the one before returned
        /// true or left isGotError false.
        /// </summary>
        private void validateControls()
        {
            // The button reads Exit while the run goes on. isGotError stays set unless runSQL runs,
            // so a failed check counts as a failed run.
            this.btnProceed.Text = "E&xit";
            isGotError = true;
            this.rgFileType.Enabled = false;
            this.rgExecutionType.Enabled = false;

            // Every check trims first, so a field holding only spaces counts as empty. The
            // password must also be non-empty.
            if (this.cmbServerName.Text.Trim() == "")
            {
                MessageBox.Show("Enter a valid Server Name");
                this.cmbServerName.Focus();
            }
            else if (this.txtDBName.Text.Trim() == "")
            {
                MessageBox.Show("Enter a valid Database Name");
                this.txtDBName.Focus();
            }
            else if (this.txtPassword.Text.Trim() == "")
            {
                MessageBox.Show("Enter a valid Password");
                this.txtPassword.Focus();
            }
            else if (this.txtUserName.Text.Trim() == "")
            {
                MessageBox.Show("Enter a valid User");
                this.txtUserName.Focus();
            }
            else if (this.txtDBVersion.Text.Trim() == "")
            {
                MessageBox.Show("Enter DB Version Name.");
                this.txtDBVersion.Focus();
            }
            else if (this.txtScriptPath.Text.Trim() == "")
            {
                MessageBox.Show("Enter a valid DB Script Folder Name");
                this.txtScriptPath.Focus();
            }
            else if (this.radCreate.EditValue == "Create DB" && this.txtDBFilePath.Text.Trim() == "")
            {
                this.txtDBFilePath.Visible = true;
                MessageBox.Show("Enter the Path to Save the Datbase files");
                this.txtDBFilePath.Focus();
            }
            else if (this.ExtractFile())
            {
                // validateDB creates the database in Create DB mode or confirms that it exists in
                // Update DB mode. A false result ends the run with isGotError still true.
                if (this.validateDB())
                {
                    this.progress.Visible = true;
                    this.runSQL();
                    if (!isGotError)
                    {
                        try
                        {
                            int Res = 0;
                            // The final stored procedure runs only for the Client file type. It
                            // goes through Data_File.dbConn rather than through a connection
                            // string built from the form fields.
                            if (isnull(Convert.ToString(rgFileType.EditValue), "") == "Client")
                            {
                                Res = DBTask.ExecuteNonQuery(Data_File.dbConn, "spFinalDBConfigRun");
                            }
                            // In Bat mode the unpacked folder is removed after a successful run.
                            // For Client only the inner DBSynchronizerFolder is deleted and the
                            // outer folder is kept. For the other types the whole DBSynchronizer
                            // folder is deleted.
                            if (isnull(Convert.ToString(rgExecutionType.EditValue), "") == "Bat File Execution")
                            {
                                try
                                {
                                    string commonFolder = Application.StartupPath + "\\DBSynchronizer";
                                    if (Directory.Exists(commonFolder))
                                    {
                                        if (isnull(Convert.ToString(rgFileType.EditValue), "") == "Client")
                                            commonFolder = commonFolder + "\\DBSynchronizerFolder";
                                        if (Directory.Exists(commonFolder))
                                            Directory.Delete(commonFolder, true);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failed cleanup is only logged and does not set isGotError,
                                    // so the run still counts as successful.
                                    ErrorLog.WriteToFile(fileName, "FrmDBSynchronizer : DBVersion Update : Delete DBConfigFiles", ex.Message);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure in the final step marks the run as failed, even though all
                            // the scripts ran.
                            isGotError = true;
                            MessageBox.Show("Error While Update Final Run", "AlriTra Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            ErrorLog.WriteToFile(fileName, "DBVersion Update : ", ex.Message, ex.StackTrace);
                        }
                    }
                }
            }
            // Re-enables the selectors disabled at the top. This happens on every path, including
            // early validation failures.
            this.btnProceed.Enabled = true;
            this.rgFileType.Enabled = true;
            this.rgExecutionType.Enabled = true;
        }

        /// <summary>
        /// Rewrites the application's own .config file. Inside the connectionStrings element, the
        /// third attribute of its first child is replaced with con. The index, not an attribute
        /// name, picks which attribute changes, so this depends on that element having at least
        /// three attributes in a fixed order. Setting XmlResolver to null stops Load from resolving
        /// external references such as a DTD.
        /// </summary>
        public void updateConfigFile(string con)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            foreach (XmlElement element in doc.DocumentElement)
            {
                if (element.Name == "connectionStrings")
                {
                    element.FirstChild.Attributes[2].Value = con;
                }
            }
            doc.Save(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
        }

        /// <summary>
        /// Opens a connection built from the form fields and moves the progress bar through 20, 40
        /// and 100. Open is called outside the try, so a failed connection propagates to the caller
        /// instead of being logged here.
        /// </summary>
        private void restoreDB()
        {
            string connectionString = "Data Source=" + this.cmbServerName.Text.Trim() + ";Initial Catalog=" + this.txtDBName.Text.Trim() + ";User Id=" + this.txtUserName.Text.Trim() + ";Password=" + this.txtPassword.Text.Trim();
            this.sqlConnection = new SqlConnection(connectionString);
            this.sqlConnection.Open();
            try
            {
                this.progress.Value = 20;
                // Moves the session off the catalog named in the connection string before the
                // restore statement runs.
                string commandText = " use master";
                new SqlCommand(commandText, this.sqlConnection).ExecuteNonQuery();
                this.progress.Value = 40;
                commandText = "RESTORE DATABASE [AlriTra] FROM  DISK = N'' WITH  FILE = 1,  NOUNLOAD,  REPLACE,  STATS = 10";
                new SqlCommand(commandText, this.sqlConnection).ExecuteNonQuery();
                this.progress.Value = 100;
                this.progress.Visible = true;
                MessageBox.Show("DB Restore Completed Successfully");
            }
            catch (Exception exception)
            {
                ErrorLog.WriteToFile(fileName, "Restore DB ", exception.Message);
                ErrorLog.WriteToFile(fileName, "Restore DB", exception.StackTrace);
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Walks a fixed two-level tree: each folder under the script root, each folder under that
        /// one, and each *.sql file inside it. Files placed directly in the root or in the first
        /// level are never read, and neither is anything deeper. Folders and files are handled in
        /// the order GetDirectories and GetFiles return them.
        /// </summary>
        private void runSQL()
        {
            try
            {
                // Cleared here so a run that gets this far starts clean. Any later failure sets it
                // again.
                isGotError = false;
                string connectionString = "Data Source=" + this.cmbServerName.Text.Trim() + ";Initial Catalog=" + this.txtDBName.Text.Trim() + ";User Id=" + this.txtUserName.Text.Trim() + ";Password=" + this.txtPassword.Text.Trim();
                this.sqlConnection = new SqlConnection(connectionString);
                this.sqlConnection.Open();
                string scriptPath = "";
                // Bat mode reads the folder that ExtractFile unpacked, so that step must run
                // first. Normal mode reads the path typed into txtScriptPath.
                if (isnull(Convert.ToString(rgExecutionType.EditValue), "") == "Bat File Execution")
                {
                    scriptPath = Application.StartupPath + "\\DBSynchronizer";
                    if (isnull(Convert.ToString(rgFileType.EditValue), "") == "Client")
                        scriptPath = scriptPath + "\\DBSynchronizerFolder";
                }
                else
                {
                    scriptPath = this.txtScriptPath.Text;
                }

                DirectoryInfo dir = new DirectoryInfo(scriptPath);
                DirectoryInfo[] dirs = dir.GetDirectories();
                // The start value of 3 is the base that the progress formulas below add to.
                progress.Value = 3;
                // l is the 1-based number of the top-level folder being processed.
                int l = 1;
                // Only the first failed batch of the whole run raises a message box. Later
                // failures are only logged, and the run continues through all the files.
                bool messageShown = false;

                foreach (var subdir in dirs)
                {
                    DirectoryInfo[] subsubdirs = subdir.GetDirectories();

                    foreach (var subsubdir in subsubdirs)
                    {
                        // A three-letter extension pattern also matches longer extensions that
                        // begin with it, such as .sqlx.
                        FileInfo[] files = subsubdir.GetFiles("*.sql");
                        // k counts the files within the current second-level folder and resets for
                        // each such folder.
                        int k = 0;

                        foreach (var file in files)
                        {
                            string script = File.ReadAllText(file.FullName);

                            // split script on GO command

                            IEnumerable<string> commandStrings = Regex.Split(script, @"^\s*GO\s*$",
                                                     RegexOptions.Multiline | RegexOptions.IgnoreCase);
                            // The pattern matches a line holding only GO, in any case, with
                            // optional surrounding spaces. For example, "CREATE TABLE t(a int)",
                            // then a GO line, then "INSERT ..." gives two batches. A GO inside a
                            // line, or one followed by a count such as GO 5, is not treated as a
                            // separator.
                            foreach (string commandString in commandStrings)
                            {
                                // Blank pieces, such as the text after a trailing GO, are skipped
                                // rather than sent as empty commands.
                                if (commandString.Trim() != "")
                                {
                                    try
                                    {
                                        // Every batch runs on the same open connection, so a
                                        // setting a batch changes, such as USE, carries into later
                                        // batches and files. No transaction wraps the batches, so
                                        // batches that succeed stay applied when a later one
                                        // fails.
                                        new SqlCommand(commandString, this.sqlConnection).ExecuteNonQuery();
                                    }
                                    catch (Exception ex)
                                    {
                                        isGotError = true;
                                        ErrorLog.WriteToFile(fileName, "Update DB " + file.FullName, ex.Message);
                                        ErrorLog.WriteToFile(fileName, "Update DB" + file.FullName, ex.StackTrace);
                                        if (!messageShown)
                                        {
                                            MessageBox.Show(ex.Message);
                                            messageShown = true;
                                        }
                                    }
                                }
                            }

                            // The last top-level folder skips these updates, and the bar is set to
                            // 100 after the loop instead.
                            if (l < dirs.Length)
                            {
                                // Per-file progress scales the file index k by the folder counter
                                // l over folders times files. With 4 top folders, l = 2, 5 files
                                // and k = 3, that is 6 / 20 = 0.3, so the bar shows 3 + 29 = 32.
                                // The share is of the 97 points above the start value 3, so the
                                // bar never passes 100.
                                decimal i = Convert.ToDecimal(k * l) / (dirs.Length * files.Length);
                                progress.Value = 3 + Convert.ToInt16(i * 97);
                            }
                            // DoEvents lets the form repaint the bar between files while the run
                            // blocks the UI thread. It also lets queued clicks and key presses run
                            // in the middle of the run.
                            Application.DoEvents();
                            k++;
                        }
                    }
                    if (l < dirs.Length)
                    {
                        // After a top-level folder finishes, the bar jumps to that folder's share
                        // of the whole. For example, l = 2 of 4 gives 0.5 of 97, so the bar shows
                        // 51. Convert.ToInt16 rounds to the nearest value, with ties going to the
                        // even number.
                        decimal i = Convert.ToDecimal(l) / dirs.Length;
                        progress.Value = 3 + Convert.ToInt16(i * 97);
                    }

                    l++;
                }

                // If the root has no sub-folders the loops do nothing, and the run saves settings
                // and reports success without running any script.
                progress.Value = 100;
                this.sqlConnection.Close();
                // Settings are saved only after every folder is processed without an outer
                // exception. Failed batches do not prevent the save, but the success message is
                // shown only when no batch failed.
                this.saveSettings();
                if (!isGotError)
                    MessageBox.Show("DB Updated Successfully");
                // The bar is reset to 0 but left visible for the next run.
                this.progress.Visible = true;
                this.progress.Value = 0;

            }
            catch (Exception exception)
            {
                // Outer errors end the run at once and skip saveSettings. Examples are a script
                // root that does not exist, which makes GetDirectories throw, or a connection that
                // fails to open.
                isGotError = true;
                if (this.sqlConnection != null)
                    this.sqlConnection.Close();
                ErrorLog.WriteToFile(fileName, "Update DB", exception.Message);
                ErrorLog.WriteToFile(fileName, "Update DB", exception.StackTrace);
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Overwrites DBSynchronizer.xml beside the executable with one DBSettings element holding
        /// four child elements. The user name and password are not stored. loadSettings reads this
        /// file back at start-up but applies only LogPath.
        /// </summary>
        private void saveSettings()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            XmlWriter writer = XmlWriter.Create(Application.StartupPath + @"\DBSynchronizer.xml", settings);
            writer.WriteStartDocument();
            writer.WriteComment("DBSynchronizer.xml contains Last used DB details when running DB Synchronizer");
            writer.WriteStartElement("DBSettings");
            writer.WriteElementString("ServerName", this.cmbServerName.Text);
            writer.WriteElementString("DatabaseName", this.txtDBName.Text);
            writer.WriteElementString("ScriptRoot", this.txtScriptPath.Text);
            writer.WriteElementString("LogPath", this.txtLogFile.Text);
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Returns true when the CREATE DATABASE statement succeeds in the Create DB branch. In the
        /// other branch it returns true when a database with that name is listed in
        /// master.dbo.sysdatabases. Both branches connect to master, not to the target database.
        /// </summary>
        private bool validateDB()
        {
            bool returnVal = false;
            if (radCreate.EditValue == "Create DB")
            {
                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = "SERVER = " + cmbServerName.Text.Trim() + "; DATABASE = master; User ID = " 
                    + txtUserName.Text.Trim() + "; Pwd =" + txtPassword.Text.Trim();
                string dbName = txtDBName.Text.Trim();
                // Bracket-quotes the name and doubles any closing bracket, so a name like a]b
                // becomes [a]]b] and stays a single identifier. The log name gets the _log suffix
                // before quoting.
                string quotedName = "[" + dbName.Replace("]", "]]") + "]";
                string quotedLogName = "[" + (dbName + "_log").Replace("]", "]]") + "]";
                // Doubles single quotes for the file-path string literals. The files become the
                // folder plus the database name with .mdf, and the same with _log.ldf. For
                // example, folder D:\O'Data and name Shop give 'D:\O''Data\Shop.mdf'.
                string filePrefix = (txtDBFilePath.Text.Trim() + "\\" + dbName).Replace("'", "''");
                // Data starts at 5 MB and the log at 2 MB, and each grows in steps of 1024 KB.
                string commandText = " CREATE DATABASE " + quotedName + " ON PRIMARY " +
                    " (NAME = " + quotedName + ",  FILENAME = '" + filePrefix + ".mdf',  SIZE = 5MB, FILEGROWTH =1024KB) " +
                    " LOG ON (NAME =" + quotedLogName + ",  FILENAME = '" + filePrefix + "_log.ldf',  SIZE = 2MB,  FILEGROWTH =1024KB) ";

                SqlCommand command = new SqlCommand(commandText, conn);
                try
                {
                    conn.Open();
                    command.ExecuteNonQuery();
                    returnVal = true;
                }
                catch (Exception exception)
                {
                    ErrorLog.WriteToFile(fileName, "validateDB", exception.Message);
                    MessageBox.Show(exception.ToString(), "Create Database", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    // Closes the connection whether or not the create succeeded.
                    conn.Close();
                }
            }
            else
            {
                string connectionString = "Data Source=" + cmbServerName.Text.Trim() + ";Initial Catalog=master" +
                   ";User Id=" + txtUserName.Text.Trim()  + ";Password=" + txtPassword.Text.Trim();
                // The name is passed as a parameter, so it is compared as a value and needs no
                // quoting.
                string select = "select * from master.dbo.sysdatabases where name=@name";
                this.sqlConnection = new SqlConnection(connectionString);
                SqlCommand cmd = new SqlCommand(select, this.sqlConnection);
                cmd.Parameters.AddWithValue("@name", txtDBName.Text.Trim());
                try
                {
                    sqlConnection.Open();
                    SqlDataReader reader = cmd.ExecuteReader();

                    // True when at least one row matched the name.
                    returnVal = reader.HasRows;
                    this.sqlConnection.Close();
                }
                catch (Exception ex)
                {
                    returnVal = false;
                    if (sqlConnection.State == ConnectionState.Open)
                        sqlConnection.Close();
                    ErrorLog.WriteToFile(fileName, "validateDB", ex.Message);
                    ErrorLog.WriteToFile(fileName, "validateDB", ex.StackTrace);
                    MessageBox.Show(ex.Message);
                }
            }
            return returnVal;
        }

        #region isnull
        /// <summary>
        /// Returns str2 when str1 is null or contains only space characters; otherwise it returns
        /// str1 unchanged. For example, isnull("  ", "") gives "", while isnull(" Client ", "")
        /// gives " Client " untouched, so the equality tests that call it see the original text.
        /// Only the space character is removed for the test, not tabs. Convert.ToString turns a
        /// null EditValue into an empty string, which then maps to str2.
        /// </summary>
        public static string isnull(string str1, string str2)
        {
            if (str1 == null || str1.Replace(" ", "") == "")
                return str2;
            else
                return str1;
        }
        #endregion

        /// <summary>
        /// In Bat mode it unpacks the package from the startup folder into a fresh folder. In
        /// Normal mode it returns true without touching the disk. Only the Client type sets a
        /// package path. For the other types the path stays empty, File.Exists("") is false, and
        /// the not-found message is shown.
        /// </summary>
        private bool ExtractFile()
        {
            bool returnVal = false;

            try
            {
                if (isnull(Convert.ToString(rgExecutionType.EditValue), "") == "Bat File Execution")
                {
                    string extractFile = "";

                    if (isnull(Convert.ToString(rgFileType.EditValue), "") == "Client")
                    {
                        extractFile = Application.StartupPath + "\\" + Global_Data.App_Client_DBConfigFileName;
                    }

                    string commonFolder = Application.StartupPath + "\\DBSynchronizer";

                    if (File.Exists(extractFile))
                    {
                        // The outer DBSynchronizer folder is created if it is absent and otherwise
                        // kept.
                        if (!Directory.Exists(commonFolder))
                            Directory.CreateDirectory(commonFolder);

                        if (isnull(Convert.ToString(rgFileType.EditValue), "") == "Client")
                            commonFolder = commonFolder + "\\DBSynchronizerFolder";

                        // Deleting and recreating the target folder keeps scripts from an earlier
                        // package out of this run.
                        if (Directory.Exists(commonFolder))
                            Directory.Delete(commonFolder, true);

                        Directory.CreateDirectory(commonFolder);

                        // Every entry is extracted with the same password from Global_Data,
                        // overwriting files of the same name. returnVal turns true after the first
                        // entry, so an empty archive returns false without any message.
                        using (ZipFile zip = ZipFile.Read(extractFile))
                        {
                            foreach (ZipEntry e in zip)
                            {
                                e.ExtractWithPassword(commonFolder, ExtractExistingFileAction.OverwriteSilently, Global_Data.HiddenDBCKey);
                                returnVal = true;
                            }
                        }
                    }
                    else
                    {
                        returnVal = false;
                        MessageBox.Show("Can't Get .dat File From Application Path.", "AlriTra Alert", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }

                }
                else
                {
                    returnVal = true;
                }
            }
            catch (Exception ex)
            {
                returnVal = false;
                // A message containing "is denied." gets advice to run as administrator, and any
                // other failure gets a general message. Both cases are logged.
                if (ex.Message.Contains("is denied."))
                    MessageBox.Show("Please Run The Application as Administrator.", "AlriTra Alert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                else
                    MessageBox.Show("Problem While Get .dat File.", "AlriTra Alert", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                ErrorLog.WriteToFile(fileName, "ExtractFile", ex.Message);
                ErrorLog.WriteToFile(fileName, "ExtractFile", ex.StackTrace);
            }

            return returnVal;
        }

        /// <summary>
        /// Path of the error log used by every ErrorLog call in this class. It is static, so it is
        /// set once, when the class is first used.
        /// </summary>
        public static string fileName = Application.StartupPath + @"\errorlog.txt";

        /// <summary>
        /// Reads each child element of DBSettings into a dictionary from name to text, then fills
        /// the connection fields and applies only LogPath. A duplicate element name makes
        /// Dictionary.Add throw, and a missing LogPath makes the indexer throw; neither is caught
        /// here. value is not reset between elements, so an element with no text gets the previous
        /// element's text.
        /// </summary>
        private void loadSettings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreWhitespace = true;
            settings.IgnoreProcessingInstructions = true;

            Dictionary<string, string> list = new Dictionary<string, string>();

            XmlReader reader = XmlReader.Create(Application.StartupPath + @"\DBSynchronizer.xml", settings);

            string name = "";
            string value = "";
            // Each pass of the middle loop handles one child element. The name comes from its
            // start tag, stepping past the DBSettings start tag first. The reader then moves on to
            // the matching end tag, keeping the last text node it saw as the value.
            while (reader.Read())
            {
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "DBSettings")
                            reader.Read();
                        name = reader.Name;
                        while (reader.NodeType != XmlNodeType.EndElement)
                        {
                            reader.Read();
                            if (reader.NodeType == XmlNodeType.Text)
                            {
                                value = reader.Value;
                            }
                        }
                        list.Add(name, value);
                    }
                    else
                    {
                        reader.Read();
                    }
                }
            }
            reader.Close();

            // GetConnectionDetails overwrites the server, database, user and password fields. The
            // server and database names stored in the XML are therefore never shown.
            this.GetConnectionDetails();

            this.txtLogFile.Text = list["LogPath"];
        }

        /// <summary>
        /// Parses a connection string with SqlConnectionStringBuilder and copies its server,
        /// catalog, password and user into the read-only fields. Only the Client type supplies a
        /// string. For Branch or Central, connStr stays empty, the builder yields empty values, and
        /// the fields are blanked.
        /// </summary>
        private void GetConnectionDetails()
        {
            try
            {

                Data_File df = new Data_File();
                DBTask dbTask = new DBTask();
                string connStr = "";
                string packagePath = "";
                if (isnull(Convert.ToString(rgFileType.EditValue), "") == "Client")
                {
                    connStr = Data_File.dbConn;
                    packagePath = Application.StartupPath + "\\" + Global_Data.App_Client_DBConfigFileName;
                }

                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connStr);
                cmbServerName.Text = builder.DataSource;
                txtDBName.Text = builder.InitialCatalog;
                txtPassword.Text = builder.Password;
                txtUserName.Text = builder.UserID;

                // Bat mode shows the package file path when it exists, otherwise a prompt text in
                // the same box. In Normal mode the folder the user entered stays.
                if (isnull(Convert.ToString(rgExecutionType.EditValue), "") == "Bat File Execution")
                {
                    if (File.Exists(packagePath))
                        this.txtScriptPath.Text = packagePath;
                    else
                        this.txtScriptPath.Text = "Provide Execution File For DBSynchronizer";
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToFile(fileName, "FrmCompany : GetConnectionDetails", ex.Message);
                ErrorLog.WriteToFile(fileName, "FrmCompany : GetConnectionDetails", ex.StackTrace);
                MessageBox.Show(ex.Message);
            }


        }

        /// <summary>
        /// Runs a SERVERPROPERTY query through GetDataByCommandText. Only when the reported server
        /// name equals this machine's name does it list that server in the combo and make the combo
        /// editable. The comparison is exact and case-sensitive, so a name reported in a different
        /// case adds nothing and leaves the combo read-only.
        /// </summary>
        private void myServer()
        {
            try
            {
                string vComputerName = Environment.MachineName;
                DataTable dt = df.GetDataByCommandText("SELECT SERVERPROPERTY('ServerName') AS ServerName, SERVERPROPERTY('InstanceName') AS InstanceName");
                // The list is filled anew on each call, so F2 does not add the names again.
                cmbServerName.Properties.Items.Clear();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (vComputerName == dt.Rows[i]["ServerName"].ToString())
                    {
                        // A default instance returns a null InstanceName, and "as string" turns
                        // that null into null, so only a named instance gets the server\instance
                        // entry. For a default instance that entry is the server name itself,
                        // which is then not added twice.
                        if (dt.Rows[i]["InstanceName"] as string != null)
                            cmbServerName.Properties.Items.Add(dt.Rows[i]["ServerName"] + @"\" + dt.Rows[i]["InstanceName"]);
                        else
                            cmbServerName.Properties.Items.Add(string.Concat(dt.Rows[i]["ServerName"], dt.Rows[i]["InstanceName"]));
                        // Also adds the bare server name when it is not already listed, so a named
                        // instance offers both forms, for example HOST\INST and HOST.
                        if (!cmbServerName.Properties.Items.Contains(dt.Rows[i]["ServerName"]))
                            cmbServerName.Properties.Items.Add(dt.Rows[i]["ServerName"]);
                        cmbServerName.Properties.ReadOnly = false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// With Default checked, the data-file box shows the directory part of a DataPath entry
        /// under the startup folder and is locked. Otherwise the box is editable. The server list
        /// is filled last.
        /// </summary>
        private void FrmDBSynchronizer_Load(object sender, EventArgs e)
        {
            txtDBFilePath.ReadOnly = true;
            if (chkDefault.Checked)
            {
                FileInfo dataPath = new FileInfo(Application.StartupPath + @"\\DataPath");
                this.txtDBFilePath.Text = dataPath.DirectoryName;
            }
            else
            {
                txtDBFilePath.ReadOnly = false;
            }
            myServer();
        }

        /// <summary>
        /// F2 toggles the combo's drop-down, and opening it also reloads the server list.
        /// </summary>
        private void cmbServerName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.F2)
                {
                    if (cmbServerName.IsPopupOpen == false)
                    {
                        cmbServerName.ShowPopup();
                        myServer();
                    }
                    else
                    {
                        cmbServerName.ClosePopup();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Leaving the server combo empty brings up a message and returns focus to the combo. A
        /// filled combo moves focus to the database box. The check is skipped while the button
        /// reads Exit.
        /// </summary>
        private void cmbServerName_Leave(object sender, EventArgs e)
        {
            try
            {
                if (btnProceed.Text == "E&xit")
                    return;
                if ((cmbServerName.Text != "") && (cmbServerName.Text != null))
                {
                    txtDBName.Focus();
                }
                else
                {
                    MessageBox.Show("Please Enter The Server Name");
                    cmbServerName.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Unchecking clears the box and unlocks it for a typed or browsed folder. Checking
        /// restores the derived folder and locks the box again.
        /// </summary>
        private void chkDefault_EditValueChanged(object sender, EventArgs e)
        {
            if (chkDefault.Checked)
            {
                FileInfo dataPath = new FileInfo(Application.StartupPath + @"\\DataPath");
                this.txtDBFilePath.Text = dataPath.DirectoryName;
                txtDBFilePath.ReadOnly = true;
            }
            else
            {
                txtDBFilePath.ReadOnly = false;
                txtDBFilePath.Text = "";
            }
        }

        /// <summary>
        /// Changing the file type reloads the fields, because only Client supplies a connection
        /// string and a package path.
        /// </summary>
        private void rgFileType_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                GetConnectionDetails();
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToFile(fileName, "FrmDBSynchronizer : rgFileType_EditValueChanged", ex.Message);
                ErrorLog.WriteToFile(fileName, "FrmDBSynchronizer : rgFileType_EditValueChanged", ex.StackTrace);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Bat mode locks the script box and fills it through GetConnectionDetails. Normal mode
        /// clears the box for a typed folder, which runSQL then reads. The connection fields are
        /// not refreshed in Normal mode.
        /// </summary>
        private void rgExecutionType_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (isnull(Convert.ToString(rgExecutionType.EditValue), "") == "Bat File Execution")
                {
                    GetConnectionDetails();
                    txtScriptPath.ReadOnly = true;
                    txtScriptPath.Enabled = false;
                }
                else
                {
                    txtScriptPath.Text = "";
                    txtScriptPath.Enabled = true;
                    txtScriptPath.ReadOnly = false;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToFile(fileName, "FrmDBSynchronizer : rgExecutionType_EditValueChanged", ex.Message);
                ErrorLog.WriteToFile(fileName, "FrmDBSynchronizer : rgExecutionType_EditValueChanged", ex.StackTrace);
            }
        }
        /// <summary>
        /// Sets the data-file folder that the Create DB statement uses. The dialog is a local
        /// created on each click, not the field of the same name. Cancelling leaves the box
        /// unchanged.
        /// </summary>
        private void btnPath_Click(object sender, EventArgs e)
        {

            FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
            folderBrowserDialog1.ShowNewFolderButton = true;
            DialogResult result = folderBrowserDialog1.ShowDialog();

            if (result.Equals(DialogResult.OK))
            {
                // Use the selected path of the user.
                this.txtDBFilePath.Text = folderBrowserDialog1.SelectedPath;
            }

        }

        /// <summary>
        /// Switching between Create DB and Update DB puts the button back to Proceed, so a finished
        /// run can be followed by another run in the other mode.
        /// </summary>
        private void radCreate_EditValueChanged(object sender, EventArgs e)
        {
            this.btnProceed.Text = "&Proceed";
        }

        /// <summary>
        /// Disposes the components held by the designer before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and sets the defaults the run logic relies on: Update DB, Bat File
        /// Execution, Client, and Default checked. It also wires the event handlers. The server
        /// combo starts both disabled and read-only, and myServer clears only ReadOnly.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmDBSynchronizer));
            this.radCreate = new RadioGroup();
            this.picCompanyDB = new PictureBox();
            this.picCompleted = new PictureBox();
            this.picStart = new PictureBox();
            this.cmbServerName = new ComboBoxEdit();
            this.radCreateold = new RadioButton();
            this.btnPath = new SimpleButton();
            this.txtLogFile = new TextBox();
            this.rgExecutionType = new RadioGroup();
            this.chkDefault = new CheckEdit();
            this.txtScriptPath = new TextBox();
            this.lblDBFilePath = new Label();
            this.label6 = new Label();
            this.txtDBFilePath = new TextBox();
            this.label7 = new Label();
            this.txtDBVersion = new TextBox();
            this.txtServerName = new TextBox();
            this.txtUserName = new TextBox();
            this.btnProceed = new Button();
            this.label4 = new Label();
            this.rgFileType = new RadioGroup();
            this.label1 = new Label();
            this.txtDBName = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.txtPassword = new TextBox();
            this.labProcess = new Label();
            this.progress = new ProgressBar();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.panel3 = new Panel();
            this.panel4 = new Panel();
            this.labTitle = new Label();
            this.btnExit = new SimpleButton();
            ((ISupportInitialize)(this.radCreate.Properties)).BeginInit();
            ((ISupportInitialize)(this.picCompanyDB)).BeginInit();
            ((ISupportInitialize)(this.picCompleted)).BeginInit();
            ((ISupportInitialize)(this.picStart)).BeginInit();
            ((ISupportInitialize)(this.cmbServerName.Properties)).BeginInit();
            ((ISupportInitialize)(this.rgExecutionType.Properties)).BeginInit();
            ((ISupportInitialize)(this.chkDefault.Properties)).BeginInit();
            ((ISupportInitialize)(this.rgFileType.Properties)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // radCreate
            // 
            this.radCreate.EditValue = "Update DB";
            this.radCreate.Location = new Point(515, 38);
            this.radCreate.Name = "radCreate";
            this.radCreate.Properties.Appearance.BackColor = SystemColors.Control;
            this.radCreate.Properties.Appearance.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            this.radCreate.Properties.Appearance.Options.UseBackColor = true;
            this.radCreate.Properties.Appearance.Options.UseFont = true;
            this.radCreate.Properties.Items.AddRange(new RadioGroupItem[] {
                new RadioGroupItem("Create DB", "Create DB"),
                new RadioGroupItem("Update DB", "Update DB")});
            this.radCreate.Size = new Size(212, 21);
            this.radCreate.TabIndex = 32;
            this.radCreate.EditValueChanged += new EventHandler(this.radCreate_EditValueChanged);
            // 
            // picCompanyDB
            // 
            this.picCompanyDB.Image = global::DBSynchronizer.Properties.Resources.DBSynch;
            this.picCompanyDB.Location = new Point(5, 5);
            this.picCompanyDB.Name = "picCompanyDB";
            this.picCompanyDB.Size = new Size(739, 260);
            this.picCompanyDB.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picCompanyDB.TabIndex = 6;
            this.picCompanyDB.TabStop = false;
            this.picCompanyDB.Visible = false;
            // 
            // picCompleted
            // 
            this.picCompleted.Image = global::DBSynchronizer.Properties.Resources.Completed1;
            this.picCompleted.Location = new Point(5, 4);
            this.picCompleted.Name = "picCompleted";
            this.picCompleted.Size = new Size(739, 260);
            this.picCompleted.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picCompleted.TabIndex = 8;
            this.picCompleted.TabStop = false;
            this.picCompleted.Visible = false;
            // 
            // picStart
            // 
            this.picStart.Image = global::DBSynchronizer.Properties.Resources.Start1;
            this.picStart.Location = new Point(5, 4);
            this.picStart.Name = "picStart";
            this.picStart.Size = new Size(739, 260);
            this.picStart.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picStart.TabIndex = 7;
            this.picStart.TabStop = false;
            // 
            // cmbServerName
            // 
            this.cmbServerName.Enabled = false;
            this.cmbServerName.Location = new Point(94, 11);
            this.cmbServerName.Name = "cmbServerName";
            this.cmbServerName.Properties.Appearance.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmbServerName.Properties.Appearance.Options.UseFont = true;
            this.cmbServerName.Properties.BorderStyle = BorderStyles.Office2003;
            this.cmbServerName.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.cmbServerName.Properties.ReadOnly = true;
            this.cmbServerName.Size = new Size(158, 21);
            this.cmbServerName.TabIndex = 96;
            this.cmbServerName.KeyDown += new KeyEventHandler(this.cmbServerName_KeyDown);
            this.cmbServerName.Leave += new EventHandler(this.cmbServerName_Leave);
            // 
            // radCreateold
            // 
            this.radCreateold.AutoSize = true;
            this.radCreateold.Checked = true;
            this.radCreateold.Location = new Point(519, 40);
            this.radCreateold.Name = "radCreateold";
            this.radCreateold.Size = new Size(130, 17);
            this.radCreateold.TabIndex = 0;
            this.radCreateold.TabStop = true;
            this.radCreateold.Text = "Create New Database";
            this.radCreateold.UseVisualStyleBackColor = true;
            this.radCreateold.Visible = false;
            // 
            // btnPath
            // 
            this.btnPath.Location = new Point(704, 11);
            this.btnPath.Name = "btnPath";
            this.btnPath.Size = new Size(30, 22);
            this.btnPath.TabIndex = 31;
            this.btnPath.Text = "...";
            this.btnPath.Click += new EventHandler(this.btnPath_Click);
            // 
            // txtLogFile
            // 
            this.txtLogFile.Location = new Point(535, 38);
            this.txtLogFile.Name = "txtLogFile";
            this.txtLogFile.ReadOnly = true;
            this.txtLogFile.Size = new Size(13, 20);
            this.txtLogFile.TabIndex = 1;
            this.txtLogFile.Visible = false;
            // 
            // rgExecutionType
            // 
            this.rgExecutionType.EditValue = "Bat File Execution";
            this.rgExecutionType.Location = new Point(9, 35);
            this.rgExecutionType.Name = "rgExecutionType";
            this.rgExecutionType.Properties.Appearance.BackColor = SystemColors.Control;
            this.rgExecutionType.Properties.Appearance.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            this.rgExecutionType.Properties.Appearance.Options.UseBackColor = true;
            this.rgExecutionType.Properties.Appearance.Options.UseFont = true;
            this.rgExecutionType.Properties.Items.AddRange(new RadioGroupItem[] {
                new RadioGroupItem("Bat File Execution", "Bat File Execution"),
                new RadioGroupItem("Normal Execution", "Normal Execution")});
            this.rgExecutionType.Size = new Size(235, 25);
            this.rgExecutionType.TabIndex = 15;
            this.rgExecutionType.EditValueChanged += new EventHandler(this.rgExecutionType_EditValueChanged);
            // 
            // chkDefault
            // 
            this.chkDefault.EditValue = true;
            this.chkDefault.Location = new Point(9, 10);
            this.chkDefault.Name = "chkDefault";
            this.chkDefault.Properties.Appearance.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.chkDefault.Properties.Appearance.Options.UseFont = true;
            this.chkDefault.Properties.Caption = "Default";
            this.chkDefault.Size = new Size(59, 19);
            this.chkDefault.TabIndex = 30;
            this.chkDefault.EditValueChanged += new EventHandler(this.chkDefault_EditValueChanged);
            // 
            // txtScriptPath
            // 
            this.txtScriptPath.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtScriptPath.Location = new Point(348, 38);
            this.txtScriptPath.Name = "txtScriptPath";
            this.txtScriptPath.ReadOnly = true;
            this.txtScriptPath.Size = new Size(201, 22);
            this.txtScriptPath.TabIndex = 0;
            // 
            // lblDBFilePath
            // 
            this.lblDBFilePath.AutoSize = true;
            this.lblDBFilePath.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblDBFilePath.Location = new Point(70, 13);
            this.lblDBFilePath.Name = "lblDBFilePath";
            this.lblDBFilePath.Size = new Size(103, 13);
            this.lblDBFilePath.TabIndex = 3;
            this.lblDBFilePath.Text = "Database File Path";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            this.label6.Location = new Point(255, 41);
            this.label6.Name = "label6";
            this.label6.Size = new Size(91, 13);
            this.label6.TabIndex = 1;
            this.label6.Text = "Script Root Path";
            // 
            // txtDBFilePath
            // 
            this.txtDBFilePath.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtDBFilePath.Location = new Point(177, 11);
            this.txtDBFilePath.Name = "txtDBFilePath";
            this.txtDBFilePath.ReadOnly = true;
            this.txtDBFilePath.Size = new Size(521, 22);
            this.txtDBFilePath.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new Point(558, 41);
            this.label7.Name = "label7";
            this.label7.Size = new Size(69, 13);
            this.label7.TabIndex = 5;
            this.label7.Text = "DB Version :";
            // 
            // txtDBVersion
            // 
            this.txtDBVersion.BackColor = SystemColors.Control;
            this.txtDBVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDBVersion.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtDBVersion.Location = new Point(627, 41);
            this.txtDBVersion.Name = "txtDBVersion";
            this.txtDBVersion.ReadOnly = true;
            this.txtDBVersion.Size = new Size(71, 15);
            this.txtDBVersion.TabIndex = 4;
            this.txtDBVersion.Text = "1.0.0.0";
            // 
            // txtServerName
            // 
            this.txtServerName.Location = new Point(94, 11);
            this.txtServerName.Name = "txtServerName";
            this.txtServerName.Size = new Size(158, 20);
            this.txtServerName.TabIndex = 0;
            // 
            // txtUserName
            // 
            this.txtUserName.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtUserName.Location = new Point(94, 37);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.ReadOnly = true;
            this.txtUserName.Size = new Size(158, 22);
            this.txtUserName.TabIndex = 15;
            // 
            // btnProceed
            // 
            this.btnProceed.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            this.btnProceed.Location = new Point(515, 10);
            this.btnProceed.Name = "btnProceed";
            this.btnProceed.Size = new Size(212, 23);
            this.btnProceed.TabIndex = 28;
            this.btnProceed.Text = "&Proceed";
            this.btnProceed.UseVisualStyleBackColor = true;
            this.btnProceed.Click += new EventHandler(this.btnProceed_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new Point(19, 41);
            this.label4.Name = "label4";
            this.label4.Size = new Size(64, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "User Name";
            // 
            // rgFileType
            // 
            this.rgFileType.EditValue = "Client";
            this.rgFileType.Location = new Point(515, 11);
            this.rgFileType.Name = "rgFileType";
            this.rgFileType.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
            this.rgFileType.Properties.Items.AddRange(new RadioGroupItem[] {
                new RadioGroupItem("Client", "Client"),
                new RadioGroupItem("Branch", "Branch"),
                new RadioGroupItem("Central", "Central")});
            this.rgFileType.Size = new Size(212, 21);
            this.rgFileType.TabIndex = 14;
            this.rgFileType.EditValueChanged += new EventHandler(this.rgFileType_EditValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(19, 14);
            this.label1.Name = "label1";
            this.label1.Size = new Size(73, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Server Name";
            // 
            // txtDBName
            // 
            this.txtDBName.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtDBName.Location = new Point(351, 11);
            this.txtDBName.Name = "txtDBName";
            this.txtDBName.ReadOnly = true;
            this.txtDBName.Size = new Size(158, 22);
            this.txtDBName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(261, 14);
            this.label2.Name = "label2";
            this.label2.Size = new Size(89, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Database Name";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(261, 40);
            this.label3.Name = "label3";
            this.label3.Size = new Size(57, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtPassword.Location = new Point(351, 37);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.ReadOnly = true;
            this.txtPassword.Size = new Size(158, 22);
            this.txtPassword.TabIndex = 2;
            // 
            // labProcess
            // 
            this.labProcess.AutoSize = true;
            this.labProcess.BackColor = Color.Gainsboro;
            this.labProcess.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labProcess.ForeColor = Color.Maroon;
            this.labProcess.Location = new Point(317, 12);
            this.labProcess.Name = "labProcess";
            this.labProcess.Size = new Size(115, 14);
            this.labProcess.TabIndex = 6;
            this.labProcess.Text = "Table Creation ....";
            this.labProcess.Visible = false;
            // 
            // progress
            // 
            this.progress.Location = new Point(13, 6);
            this.progress.Name = "progress";
            this.progress.Size = new Size(721, 23);
            this.progress.Step = 1;
            this.progress.TabIndex = 17;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radCreate);
            this.panel1.Controls.Add(this.txtUserName);
            this.panel1.Controls.Add(this.cmbServerName);
            this.panel1.Controls.Add(this.txtPassword);
            this.panel1.Controls.Add(this.radCreateold);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.txtServerName);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.txtDBName);
            this.panel1.Controls.Add(this.btnProceed);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.rgFileType);
            this.panel1.Location = new Point(43, 51);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(747, 67);
            this.panel1.TabIndex = 98;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.labProcess);
            this.panel2.Controls.Add(this.progress);
            this.panel2.Location = new Point(43, 124);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(747, 35);
            this.panel2.TabIndex = 99;
            // 
            // panel3
            // 
            this.panel3.BackColor = SystemColors.Control;
            this.panel3.Controls.Add(this.btnPath);
            this.panel3.Controls.Add(this.txtScriptPath);
            this.panel3.Controls.Add(this.txtLogFile);
            this.panel3.Controls.Add(this.txtDBVersion);
            this.panel3.Controls.Add(this.rgExecutionType);
            this.panel3.Controls.Add(this.label7);
            this.panel3.Controls.Add(this.chkDefault);
            this.panel3.Controls.Add(this.txtDBFilePath);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.lblDBFilePath);
            this.panel3.Location = new Point(43, 165);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(747, 67);
            this.panel3.TabIndex = 100;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.picCompanyDB);
            this.panel4.Controls.Add(this.picStart);
            this.panel4.Controls.Add(this.picCompleted);
            this.panel4.Location = new Point(43, 238);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(747, 270);
            this.panel4.TabIndex = 101;
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.BackColor = Color.Transparent;
            this.labTitle.Font = new Font("Segoe UI", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labTitle.ForeColor = Color.FromArgb(58, 58, 89);
            this.labTitle.Location = new Point(43, 14);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new Size(215, 25);
            this.labTitle.TabIndex = 102;
            this.labTitle.Text = "DataBase Synchronizer";
            // 
            // btnExit
            // 
            this.btnExit.Appearance.BackColor = Color.Transparent;
            this.btnExit.Appearance.Options.UseBackColor = true;
            this.btnExit.ButtonStyle = BorderStyles.NoBorder;
            this.btnExit.Cursor = Cursors.Hand;
            this.btnExit.Image = ((Image)(resources.GetObject("btnExit.Image")));
            this.btnExit.Location = new Point(797, 9);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(37, 34);
            this.btnExit.TabIndex = 103;
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            // 
            // FrmDBSynchronizer
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = global::DBSynchronizer.Properties.Resources.CommonBackgroundBig;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new Size(839, 548);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.labTitle);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FrmDBSynchronizer";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "DataBase Synchronizer";
            this.Load += new EventHandler(this.FrmDBSynchronizer_Load);
            ((ISupportInitialize)(this.radCreate.Properties)).EndInit();
            ((ISupportInitialize)(this.picCompanyDB)).EndInit();
            ((ISupportInitialize)(this.picCompleted)).EndInit();
            ((ISupportInitialize)(this.picStart)).EndInit();
            ((ISupportInitialize)(this.cmbServerName.Properties)).EndInit();
            ((ISupportInitialize)(this.rgExecutionType.Properties)).EndInit();
            ((ISupportInitialize)(this.chkDefault.Properties)).EndInit();
            ((ISupportInitialize)(this.rgFileType.Properties)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
