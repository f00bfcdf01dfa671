/*
 * Registers one calibration document, the Test experiment, with its title, description and image
 * in the inherited settings list, and creates an ExperimentCalibrationDoc when that type is
 * requested.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalGeneral.Calibrations;

namespace CalroVex.ElsaFen.NGTGA.Calibrations
{
	/// <summary>
	/// The TGA calibration documents: the Curie point calibration experiment.
	/// </summary>
	public class CalibrationDocumentsManager : CalibrationDocumentsManagerBase
	{
		/// <summary>
		/// The settings list is filled at construction.
		/// </summary>
		public CalibrationDocumentsManager()
		{
			AddDocumentSettings();
		}

		protected override void AddDocumentSettings()
		{
			settings.Add(new CalibrationDocumentSettings((int)ThermalCalibrationDocumentType.Test,
				ExperimentCalibrationDoc.DocumentTitle,
				ExperimentCalibrationDoc.DocumentDescription,
				ExperimentCalibrationDoc.DocumentImage));
		}

		protected override ThermalCalibrationBaseDoc CreateDocument(ThermalCalibrationDocumentType type)
		{
			switch (type)
			{
				case ThermalCalibrationDocumentType.Test:
					return new ExperimentCalibrationDoc();
			}
			// Any type other than Test yields null.
			return null;
		}
	}
}
