using CalroVex.CommonComponents.ResultsHandler.XmlExport;
using CalroVex.ThermalGeneral.XmlExport;

namespace CalroVex.ElsaFen.NGTGA
{
	/// <summary>
	/// XML exporter for TGA results: thermogravimetric data, one TA data set per exported segment.
	/// The IUPAC schema is not supported by the TGA (see TGAInstrument.SupportsIUPACSchema).
	/// </summary>
	public class TGAXmlExporter : ThermalXmlExporter
	{
		protected override DatasetType IupacDatasetType
		{
			get { return default(DatasetType); }
		}

		protected override TA_DatasetExperimentalDataDataType TaDatasetType
		{
			get { return TA_DatasetExperimentalDataDataType.ThermalGravimetricAnalysis; }
		}

		protected override string IupacValueTypeName
		{
			get { return "TGA"; }
		}

		/// <summary>
		/// Every TGA procedure exports in the TA schema; the IUPAC schema is not supported.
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
		/// TGA data carries no factors.
		/// </summary>
		protected override void AddFactors(XmlExportDatasetDataFromResults data)
		{
		}

		/// <summary>
		/// A TGA has no environmental controller.
		/// </summary>
		protected override string GetEnvironmentalController()
		{
			return null;
		}
	}
}
