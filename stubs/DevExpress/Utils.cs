// Stand-in for DevExpress.Utils: appearance settings that are applied to the WinForms control they belong to.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum ToolTipIconType { None, Hand }

    public enum HorzAlignment { Default, Near, Center, Far }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
    }

    public class AppearanceObject
    {
        private readonly Control owner;
        public AppearanceObject(Control owner) { this.owner = owner; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        /// <summary>
        /// Assigning BackColor, ForeColor or Font here leaves the matching Options flag false;
        /// DevExpress turns it on.
        /// </summary>
        public Color BackColor { get { return owner.BackColor; } set { owner.BackColor = value; } }
        public Color ForeColor { get { return owner.ForeColor; } set { owner.ForeColor = value; } }
        public Font Font { get { return owner.Font; } set { owner.Font = value; } }
    }
}
