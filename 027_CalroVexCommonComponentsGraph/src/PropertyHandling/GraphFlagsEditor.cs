/*
 * Gives the shared flags editor this assembly's resources, so flag values appear with the graph's
 * own localized names.
 */
using System.Resources;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.PropertyHandling
{
	internal class GraphFlagsEditor : FlagsEditor
    {
        /// <summary>
        /// The value argument is ignored, so every value uses the same resource manager.
        /// </summary>
        protected override ResourceManager GetResourceManager(object value)
        {
            return Resources.ResourceManager;
        }

        protected override System.Globalization.CultureInfo GetResourceCulture(object value)
        {
            return Resources.Culture;
        }
    }
}
