/*
 * A blank window titled "Reports", with no controls or handlers.
 */
using System.Windows.Forms;

namespace CustomerRelationshipManagement
{
    public class Reports : Form
    {
        public Reports()
        {
            this.Text = "Reports";
        }
    }
}
