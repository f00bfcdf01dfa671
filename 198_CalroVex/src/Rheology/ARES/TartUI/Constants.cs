namespace CalroVex.Rheology.ARES.TartUI
{
    using System.Reflection;

    /// <summary>
    /// Constants defined for use with the TartUI library code
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Holds the name of this assembly, retrieved by reflection
        /// </summary>
        public static readonly string ThisAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
    }
}
