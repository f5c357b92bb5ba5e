/*
 * Runs each program's Main as the real start would and checks the title of the first window it
 * shows. A WinForms timer ticks only inside the message loop that Main starts, so it can close
 * that window; closing it ends the loop and lets Invoke return.
 */
extern alias crm;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DBSynchronizer;
using Xunit;
using HomeScreen = crm::CustomerRelationshipManagement.HomeScreen;

namespace Tests
{
    [Collection("App")]
    public class ProgramStartTests
    {
        /// <summary>Runs the program's Main and closes the window it opens; returns that window's title.</summary>
        private static string RunMain(Assembly program)
        {
            string title = null;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible);
                // Until a window is visible, the tick waits for the next one.
                if (shown == null) return;
                title = shown.Text;
                timer.Stop();
                shown.Close();
            };
            timer.Start();
            // Invoke blocks until Main's message loop ends.
            program.EntryPoint.Invoke(null, null);
            timer.Dispose();
            return title;
        }

        [Fact]
        public void EachProgramStartOpensItsMainWindow()
        {
            Assert.Equal("HomeScreen", RunMain(typeof(HomeScreen).Assembly));
            Assert.Equal("DataBase Synchronizer", RunMain(typeof(FrmDBSynchronizer).Assembly));
        }
    }
}
