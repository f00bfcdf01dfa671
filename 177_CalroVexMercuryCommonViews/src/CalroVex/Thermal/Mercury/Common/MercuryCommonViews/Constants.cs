/*
 * Caches the simple name of the assembly this code is compiled into.
 */
using System.Reflection;

namespace CalroVex.Thermal.Mercury.Common.MercuryCommonViews
{
    public static class Constants
    {
        public static readonly string ThisAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
    }
}
