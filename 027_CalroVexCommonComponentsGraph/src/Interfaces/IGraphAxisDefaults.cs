/*
 * Loads and saves axis default settings and supplies the variables that can be put on an axis.
 * RemoveUnsupportedVariables takes its collection by ref, so it may replace the caller's
 * reference.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface IGraphAxisDefaults
    {
        GraphAxisDefaultsCollection LoadAxisSettings();
        void SaveAxisSettings(GraphAxisDefaultsCollection axisSettings);
        VariableDisplayCollection GetAvailableVariables(bool extendedList);
        void RemoveUnsupportedVariables(ref VariableDisplayCollection variables);
        bool UserDefaultsFileExists { get; }
    }
}
