namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Property type converrer strings comes from ThermalResources
    /// </summary> 
    public class TableViewPropertiesTypeConverter : CalroVex.Utils.PropertyHandling.LocalizedPropertiesTypeConverter
    {
        /// <summary>
        /// Getting a string from Resources.>
        /// </summary>
        /// <param name="stringName"></param>
        /// <returns></returns>
        protected override string GetString(string stringName)
        {
            // Strings are looked up in the ThermalResources culture, not in the thread UI culture.
            string stringValue = CalroVex.ThermalResources.Properties.Resources.ResourceManager.GetString(stringName, CalroVex.ThermalResources.Properties.Resources.Culture);
            // A missing resource shows the key with a "nullstr - " prefix instead of null, so gaps
            // are visible in the property grid.
            if(stringValue == null)
                stringValue = "nullstr - "+ stringName;
            return stringValue;
        }
    }
}
