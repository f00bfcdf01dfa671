/*
 * Tick calculation giving tick and sub-tick settings per scale type; Set takes an ITickDefinition,
 * so another ITickCalculation can be passed in.
 */
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public interface ITickCalculation : ITickDefinition
    {
        ISubTickSettings GetSubTickSettings(AxisScaleTypes scaleType);
        ITickSettings GetTickSettings(AxisScaleTypes scaleType);
        void ResetToDefaults();
        void Set(ITickDefinition tickDefinition);
    }
}
