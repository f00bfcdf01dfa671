
/*
 * Declares a partial class that only derived types can construct, through its protected
 * constructor.
 */
using CalroVex.Common.Variables;

namespace CalroVex.ThermalCommon
{
    /// <summary>
    /// ThermalVariableConstants
    /// </summary>
    public partial class ThermalVariableConstants
    {
        /// <summary>
        /// The body is empty, and subclasses can still call this as their base constructor.
        /// </summary>
        protected ThermalVariableConstants()
        {
        }
    }
}
