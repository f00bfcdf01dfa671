/*
 * Gives the TGA counterpart of the DSC handler: a settable TGAAutoOptions plus a settable
 * IAnalyseableView.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	public interface ITGAAutoOptionsHandler
	{
		TGAAutoOptions TGAOptions { get; set; }
		IAnalyseableView View { get; set; }
	}
}
