/*
 * A blank window titled "Customer Info", with no controls or handlers.
 */
using System.Windows.Forms;

namespace CustomerRelationshipManagement
{
    public class CustomerInfo : Form
    {
        public CustomerInfo()
        {
            this.Text = "Customer Info";
        }
    }
}
