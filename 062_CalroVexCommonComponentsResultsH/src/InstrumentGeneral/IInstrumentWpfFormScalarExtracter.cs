/*
 * Builds a WPF form scalar extracter for a scalar pool and a variables handler.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
	public interface IInstrumentWpfFormScalarExtracter
	{
		IWpfFormScalarExtracter GetScalarExtracter(ScalarPool scalars, IVariablesHandler variablesHandler);
	}
}
