/*
 * Exposes this code's assembly simple name, read once at class initialization, for building pack
 * URIs.
 */
using System.Reflection;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public static class Constants
    {
        #region Public Constants ===================================================================
        public static readonly string ThisAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
        #endregion
    }
}
