/*
 * Opens the CRM program's HomeScreen against the SBS database of the shared App fixture and checks
 * how it reads the TotalValidDays licence row. With an expired row it shows the days and version
 * and locks the four screen buttons. With no row, each button opens its own screen. Exit is
 * pressed on a thread of its own, as in the DBSynchronizer tests.
 */
extern alias crm;
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using GlobalData = crm::CustomerRelationshipManagement.GlobalData;
using HomeScreen = crm::CustomerRelationshipManagement.HomeScreen;

namespace Tests
{
    [Collection("App")]
    public class HomeScreenTests
    {
        private static readonly string[] screens = { "btnCustomerInfo", "btnServiceCall", "btnReports", "btnServiceType" };

        [Fact]
        public void ExpiredLicence_ShowsTheDaysAndVersion_AndDisablesTheScreens()
        {
            // EndDate is ten days ago while RemDays stores 0, so the expected -10 is counted from
            // EndDate and not read from RemDays.
            AppFixture.ExpiredLicence(10, 0, "V-2.5.0.0");
            HomeScreen home = new HomeScreen();
            try
            {
                home.Show();
                Assert.Equal("License Day(s) Left : -10 Day(s)", Ui.Find<Label>(home, "labRemDays").Text);
                Assert.Equal("V-2.5.0.0", Ui.Find<Label>(home, "labVersion").Text);
                // After Show, the version from the licence row is expected in GlobalData as well.
                Assert.Equal("V-2.5.0.0", GlobalData.GetVersion);
                Assert.All(screens, name => Assert.False(Ui.Find<Button>(home, name).Enabled));
            }
            finally
            {
                home.Close();
                AppFixture.Execute("SBS", "DELETE FROM TotalValidDays");
            }
        }

        [Fact]
        public void EachButtonOpensItsScreen()
        {
            // With the table empty, the buttons are expected to be enabled.
            AppFixture.Execute("SBS", "DELETE FROM TotalValidDays");
            HomeScreen home = new HomeScreen();
            home.Show();
            try
            {
                foreach (string[] pair in new[] { new[] { "btnCustomerInfo", "CustomerInfo" }, new[] { "btnServiceCall", "ServiceCall" },
                    new[] { "btnReports", "Reports" }, new[] { "btnServiceType", "ServiceType" } })
                {
                    Ui.Find<Button>(home, pair[0]).PerformClick();
                    // Single requires exactly one open form of that type, which is why each screen
                    // is closed before the next click.
                    Form screen = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == pair[1]);
                    Assert.True(screen.Visible);
                    screen.Close();
                }
            }
            finally { home.Close(); }
        }

        [Fact]
        public void Exit_ClosesTheProgramWindows()
        {
            Ui.OnOwnThread(() =>
            {
                HomeScreen home = new HomeScreen();
                home.Show();
                Ui.Find<Button>(home, "btnExit").PerformClick();
                Assert.True(home.IsDisposed);
                Assert.Empty(Application.OpenForms);
            });
        }
    }
}
