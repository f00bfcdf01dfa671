using CalroVex.Utils.PropertyHandling;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// An extension of the LocalizedPropertiesTypeConverter. The converter is used to retrieve string resources
    /// localized in various languages that are stored in the Thermal ComonResource.dll.
    /// </summary>
    public class ThermalPropertiesTypeConverter : LocalizedPropertiesTypeConverter
    {
        /// <summary>
        /// Retrieves a localized string for the given resource name from the Thermal ComonResource.dll.
        /// </summary>
        /// <param name="stringName">The resource name.</param>
        /// <returns>The localized string retrieved from the resource file.</returns>
        protected override string GetString(string stringName)
        {
            // A missing resource gives a visible "nullstr - name" marker instead of null, so a
            // missing key shows up in the UI.
            string localizedString = ThermalResources.Properties.Resources.ResourceManager.GetString(stringName,
                                                        ThermalResources.Properties.Resources.Culture) ?? ("nullstr - " + stringName);
            return localizedString;
        }
    }
}
