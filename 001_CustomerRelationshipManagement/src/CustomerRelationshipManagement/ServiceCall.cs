/*
 * A blank window titled "Service Call", with no controls or handlers.
 */
using System.Windows.Forms;

namespace CustomerRelationshipManagement
{
    public class ServiceCall : Form
    {
        public ServiceCall()
        {
            this.Text = "Service Call";
        }
    }
}
