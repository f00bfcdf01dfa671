/*
 * Exposes the simple name of the assembly containing this code, read once through reflection.
 */
using System.Reflection;

namespace CalroVex.Thermal.Common.ThermalResources
{
    public static class Constants
    {
        public static readonly string ThisAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
    }
}
