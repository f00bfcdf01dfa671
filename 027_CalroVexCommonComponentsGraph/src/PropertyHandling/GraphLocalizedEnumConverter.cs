/*
 * Binds the shared enum converter to the graph assembly's resources and culture, so enum values
 * show localized names.
 */
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.PropertyHandling
{
	internal class GraphLocalizedEnumConverter : LocalizedEnumConverter
    {
        public GraphLocalizedEnumConverter(System.Type type)
            : base(type, Resources.ResourceManager, Resources.Culture) { }
    }
}
