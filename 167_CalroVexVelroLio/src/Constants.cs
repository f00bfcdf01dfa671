/*
 * Caches the simple name of this assembly, computed once when the class is initialized.
 */
using System.Reflection;

namespace CalroVex.VelroLio
{
    public static class Constants
    {
        public static readonly string ThisAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
    }
}
