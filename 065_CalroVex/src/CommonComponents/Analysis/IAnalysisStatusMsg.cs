/*
 * Status reporting contract of three void methods: Init, Report taking a double error, and Remove.
 * The interface itself imposes no order among these calls and returns no result from any of them.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.CommonComponents.Analysis
{
	public interface IAnalysisStatusMsg
	{
		void Init();
		void Report(double error);
		void Remove();
	}
}
