/*
 * Starts the program: enables visual styles and GDI text rendering, then runs the form from
 * FrmDBSynchronizer.Default until it closes.
 */
using System;
using System.Windows.Forms;

namespace DBSynchronizer
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(FrmDBSynchronizer.Default);
        }
    }
}
