using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalCommonUI;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Helper for ScalarForm on next generation
    /// </summary>
    public class ScalarFormHelperNG : ScalarFormHelper
    {
        /// <summary>
        /// Load a string from the instrument name space translation.
        /// </summary>
        /// <param name="sb">the scalar bucket</param>
        /// <param name="id">the scalar id</param>
        /// <param name="c">the control</param>
        public new static void FromScalarStrNameSpace(ScalarBucket sb, Guid id, Control c)
        {
            // The stored string is used as a translation key; when the id is missing, the generic
            // "Unknown" resource is shown.
            c.Text = sb.Contains(id) ? iiAccessor.GetInstString(sb[id].GetString()) : Resources.Unknown;
        }
    }
}
