using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture> { }

    /// <summary>
    /// Starts the SQL Server stand-in on a free loopback port, points both programs' settings at it
    /// and makes the SBS database with the client database scripts.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
        public static string Server;
        private readonly Process server;
        private readonly string dataFolder;

        [DllImport("__Internal")]
        private static extern void mono_runtime_set_main_args(int argc, string[] argv);

        public AppFixture()
        {
            // The programs look for their files beside the running program (Application.StartupPath).
            // Under the test host that is made the tests' output folder, where both programs' files are.
            mono_runtime_set_main_args(1, new[] { Path.Combine(Bin, "Tests.dll") });
            // The thread that first makes a window gets the quit message of every Application.Exit;
            // here that is a thread of its own, so the Exit buttons end no test's message loops.
            Ui.OnOwnThread(() => { using (Form first = new Form()) { first.CreateControl(); } });
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Server = "127.0.0.1," + port;
            dataFolder = Path.Combine(Path.GetTempPath(), "sqlserver-" + port);
            string configuration = Path.GetFileName(Path.GetDirectoryName(Bin));
            string root = Path.GetFullPath(Path.Combine(Bin, "..", "..", "..", ".."));
            string dll = Path.Combine(root, "stubs", "SqlServer", "bin", configuration, "net10.0", "SqlServer.dll");
            server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port + " \"" + dataFolder + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            server.StandardOutput.ReadLine();
            foreach (string file in new[] { "LBS.Data.config", "CRM.config" })
            {
                string path = Path.Combine(Bin, file);
                File.WriteAllText(path, Regex.Replace(File.ReadAllText(path), "Data Source=[^;]*", "Data Source=" + Server));
            }
            Execute("master", "CREATE DATABASE SBS");
            foreach (string script in Directory.GetFiles(Path.Combine(root, "002_DBSynchronizer", "src", "ClientDBScripts"), "*.sql", SearchOption.AllDirectories))
                foreach (string batch in Regex.Split(File.ReadAllText(script), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                    if (batch.Trim() != "") Execute("SBS", batch);
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
            Directory.Delete(dataFolder, true);
        }

        public static string ConnectionString(string database)
        {
            return "Data Source=" + Server + ";Initial Catalog=" + database + ";User Id=sa;Password=sbs;";
        }

        public static object Execute(string database, string sql, params SqlParameter[] parameters)
        {
            return Run(database, sql, parameters, command => command.ExecuteNonQuery());
        }

        public static object Scalar(string database, string sql, params SqlParameter[] parameters)
        {
            return Run(database, sql, parameters, command => command.ExecuteScalar());
        }

        private static object Run(string database, string sql, SqlParameter[] parameters, Func<SqlCommand, object> execute)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString(database)))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                connection.Open();
                command.Parameters.AddRange(parameters);
                return execute(command);
            }
        }

        /// <summary>A row of TotalValidDays for a licence that ended the given number of days ago.</summary>
        public static void ExpiredLicence(int daysAgo, int remDays, string version)
        {
            Execute("SBS", "DELETE FROM TotalValidDays");
            Execute("SBS", "INSERT INTO TotalValidDays (ID, TotalDays, StartDate, EndDate, RemDays, Version) VALUES (1, 30, @start, @end, @rem, @version)",
                new SqlParameter("@start", DateTime.Today.AddDays(-daysAgo - 30)), new SqlParameter("@end", DateTime.Today.AddDays(-daysAgo)),
                new SqlParameter("@rem", remDays), new SqlParameter("@version", version));
        }

        public static string Log(string name)
        {
            string path = Path.Combine(Bin, name);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }
    }

    public static class Ui
    {
        /// <summary>Runs the action, closing each message box it shows; returns their texts in order.</summary>
        public static List<string> Boxes(Action action)
        {
            List<string> texts = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return texts;
        }

        /// <summary>
        /// Runs the action on a thread of its own. Application.Exit ends the message loops of the
        /// thread that calls it, so the Exit buttons are pressed on such a thread.
        /// </summary>
        public static void OnOwnThread(Action action)
        {
            Exception failure = null;
            Thread thread = new Thread(() => { try { action(); } catch (Exception e) { failure = e; } });
            thread.Start();
            thread.Join();
            if (failure != null) throw new Exception("On own thread", failure);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Choose(Control radioGroup, string item)
        {
            radioGroup.Controls.Cast<RadioButton>().Single(b => b.Text == item).PerformClick();
        }
    }
}
