/*
 * Loads and saves default axis settings and supplies the variables that may be plotted.
 * RemoveUnsupportedVariables works through a ref parameter, so it may edit or replace the caller's
 * list.
 */
using CalroVex.CommonComponents.Variables;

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
