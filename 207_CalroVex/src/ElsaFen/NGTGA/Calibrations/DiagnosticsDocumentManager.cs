/*
 * Registers two diagnostic documents in the inherited settings list, Preweigh first and then
 * PunchCycleTest, each with its title, description and image. CreateDocument builds the matching
 * document object for either type.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalGeneral.Calibrations;

namespace CalroVex.ElsaFen.NGTGA.Calibrations
{
	/// <summary>
	/// The TGA diagnostic documents: preweigh and the punch cycle test.
	/// </summary>
	public class DiagnosticsDocumentManager : CalibrationDocumentsManagerBase
	{
		public DiagnosticsDocumentManager()
		{
			// The settings are filled at construction, so the list holds both entries before any
			// use.
			AddDocumentSettings();
		}

		protected override void AddDocumentSettings()
		{
			settings.Add(new CalibrationDocumentSettings((int)ThermalCalibrationDocumentType.Preweigh,
				PreweighCalDoc.DocumentTitle,
				PreweighCalDoc.DocumentDescription,
				PreweighCalDoc.DocumentImage));
			// Added after Preweigh, so the settings list keeps this order.
			settings.Add(new CalibrationDocumentSettings((int)ThermalCalibrationDocumentType.PunchCycleTest,
				PunchCycleTestDoc.DocumentTitle,
				PunchCycleTestDoc.DocumentDescription,
				PunchCycleTestDoc.DocumentImage));
		}

		protected override ThermalCalibrationBaseDoc CreateDocument(ThermalCalibrationDocumentType type)
		{
			switch (type)
			{
				case ThermalCalibrationDocumentType.Preweigh:
					return new PreweighCalDoc();

				case ThermalCalibrationDocumentType.PunchCycleTest:
					return new PunchCycleTestDoc();
			}
			// Any other type yields null.
			return null;
		}
	}
}
