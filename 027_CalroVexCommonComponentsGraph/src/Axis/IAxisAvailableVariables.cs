/*
 * Exposes an axis's variables and its default variables, both IAxisVariables, and whether no
 * variable is allowed.
 */
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public interface IAxisAvailableVariables
    {
        bool AllowNoVariable { get; }
        IAxisVariables DefaultVariables { get; }
        IAxisVariables Variables { get; }
    }
}
