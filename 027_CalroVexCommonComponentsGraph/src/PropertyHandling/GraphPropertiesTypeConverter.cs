/*
 * Looks up property display strings in the graph's resources for the shared localized type
 * converter.
 */
using System.Resources;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.PropertyHandling
{
	internal class GraphPropertiesTypeConverter : LocalizedPropertiesTypeConverter
	{
		protected override string GetString(string stringName)
		{
			string value = Resources.ResourceManager.GetString(stringName, Resources.Culture);
			// A missing key gives a visible placeholder that names the key instead of null, so
			// "Title" becomes "nullstr(Title)".
			if (value == null)
			{
				value = "nullstr(" + stringName + ")";
			}

			return value;
		}
	}
}
