/*
 * Holds a settable DSCAutoOptions and a settable IAnalyseableView. One public View property can
 * satisfy both this interface and ITGAAutoOptionsHandler.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	public interface IDSCAutoOptionsHandler
	{
		DSCAutoOptions DSCOptions { get; set; }
		IAnalyseableView View { get; set; }
	}
}
