/*
 * One parameterless notification, ParameterAdjusted, which carries no detail about the change.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;


namespace CalroVex.CommonComponents.Analysis
{
	public interface IAnalysisToolWindow
	{
		void ParameterAdjusted();
	}
}
