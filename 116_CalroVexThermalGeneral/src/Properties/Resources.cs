namespace CalroVex.ThermalGeneral.Properties {

    /// <summary>
    /// The thermal general parts read their strings and images from the thermal resources; this
    /// name lets Properties.Resources inside CalroVex.ThermalGeneral reach them.
    /// </summary>
    internal class Resources : global::CalroVex.ThermalResources.Properties.Resources {
    }
}
