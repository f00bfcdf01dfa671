/*
 * Hosts the verification view, connecting DSCCalibrationViewSettings at construction and
 * disconnecting it on dispose; the default settings use the Verification view type.
 */
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// Verification view of the Discovery DSC.
	/// </summary>
	public class VerificationTab : DocTabBase
	{
		private readonly DSCCalibrationViewSettings viewSettings;

		public VerificationTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Title = Resources.VerificationTitle;
			viewSettings = settings as DSCCalibrationViewSettings;
			viewSettings?.ConnectView(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				viewSettings?.DisconnectView();
			}
			base.Dispose(disposing);
		}

		public static IAppViewSettings CreateDefaultViewSettings()
		{
			// The second argument is 0, as in the temperature calibration tab, not an
			// ObjectTypeIds value.
			return new DSCCalibrationViewSettings(AppViewType.Verification, 0);
		}
	}
}
