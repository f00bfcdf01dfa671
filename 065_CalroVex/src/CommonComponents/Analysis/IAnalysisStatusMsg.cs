using System.Windows.Forms;
using System.Xml.Serialization;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.Immutable;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.ResultsLog;
using CalroVex.Common.SchemaVersion;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.Version;
using CalroVex.CommonComponents.Analysis.AnalyseableView;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.DataExportSchema;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.AREBase;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Models;

namespace CalroVex.CommonComponents.Analysis
{
	/// <summary>
	/// Init, Report and Remove are the lifecycle of a status message, and Report receives the
	/// current error.
	/// </summary>
	public interface IAnalysisStatusMsg
	{
		void Init();
		void Report(double error);
		void Remove();
	}
}
