/*
 * A blank window titled "Service Type", with no controls or handlers.
 */
using System.Windows.Forms;

namespace CustomerRelationshipManagement
{
    public class ServiceType : Form
    {
        public ServiceType()
        {
            this.Text = "Service Type";
        }
    }
}
