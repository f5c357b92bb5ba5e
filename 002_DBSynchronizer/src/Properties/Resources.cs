/*
 * Gives four bitmaps embedded in the assembly as DBSynchronizer.Properties.Resources. Each is
 * looked up by its own name through one shared ResourceManager whenever its property is read. A
 * name missing from the resources yields null rather than an exception, since casting null to
 * Bitmap succeeds.
 */
using System.Drawing;
using System.Resources;

namespace DBSynchronizer.Properties
{
    /// <summary>The images of Resources.resx.</summary>
    internal class Resources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("DBSynchronizer.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap CommonBackgroundBig { get { return (Bitmap)resourceManager.GetObject("CommonBackgroundBig"); } }
        internal static Bitmap Completed1 { get { return (Bitmap)resourceManager.GetObject("Completed1"); } }
        internal static Bitmap DBSynch { get { return (Bitmap)resourceManager.GetObject("DBSynch"); } }
        internal static Bitmap Start1 { get { return (Bitmap)resourceManager.GetObject("Start1"); } }
    }
}
