/*
 * Gives the HomeScreen bitmap embedded in the assembly as
 * CustomerRelationshipManagement.Properties.Resources. It is looked up by name through one shared
 * ResourceManager each time the property is read, and a missing name yields null.
 */
using System.Drawing;
using System.Resources;

namespace CustomerRelationshipManagement.Properties
{
    /// <summary>The images of Resources.resx.</summary>
    internal class Resources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("CustomerRelationshipManagement.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap HomeScreen { get { return (Bitmap)resourceManager.GetObject("HomeScreen"); } }
    }
}
