using CalroVex.CommonComponents.ResultsHandler.XmlExport;
using CalroVex.ThermalGeneral.XmlExport;

namespace CalroVex.ElsaFen.NGDSC
{
	/// <summary>
	/// XML exporter for DSC results: differential scanning calorimetry data, one TA data set per
	/// exported segment. The IUPAC schema is not supported (see DSCInstrument.SupportsIUPACSchema).
	/// </summary>
	public class DSCXmlExporter : ThermalXmlExporter
	{
		protected override DatasetType IupacDatasetType
		{
			get { return default(DatasetType); }
		}

		protected override TA_DatasetExperimentalDataDataType TaDatasetType
		{
			get { return TA_DatasetExperimentalDataDataType.DifferentialScanningCalorimetry; }
		}

		protected override string IupacValueTypeName
		{
			get { return "DSC"; }
		}

		/// <summary>
		/// Every DSC procedure exports in the TA schema; the IUPAC schema is not supported.
		/// </summary>
		public override bool CanExport(string schema, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType procedureType, int rampType)
		{
			return !IsIUPACSchema(schema);
		}

		protected override object CreateTaDataset()
		{
			return CreateTaData();
		}

		/// <summary>
		/// The DSC data carries no factors.
		/// </summary>
		protected override void AddFactors(XmlExportDatasetDataFromResults data)
		{
		}

		/// <summary>
		/// The DSC's environmental controller is its cell, which the results do not name.
		/// </summary>
		protected override string GetEnvironmentalController()
		{
			return null;
		}
	}
}
