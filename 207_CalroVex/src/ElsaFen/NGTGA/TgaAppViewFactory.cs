using CalroVex.ElsaFen.NGTGA.Calibrations;
using CalroVex.ThermalGeneral;
using CalroVex.ThermalGeneral.ExperimentHistory;
using CalroVex.Utils;

namespace CalroVex.ElsaFen.NGTGA
{
	/// <summary>
	/// Adds the TGA calibration and history views; any type not handled here goes to the thermal
	/// base factory.
	/// </summary>
	public class TgaAppViewFactory : ThermalAppViewFactory
	{
		/// <summary>
		/// Views are picked by the type their settings carry: the Curie point calibration settings
		/// carry ThermalCalExperiment.
		/// </summary>
		public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
		{
			switch ((AppViewType)settings.Type)
			{
				case AppViewType.ThermalCalExperiment:
					return new ExperimentCalibrationTab(document, settings);

				case AppViewType.ThermalHistoryView:
					return new ThermalHistoryTab(document, settings);
			}

			return base.CreateView(document, settings);
		}

		public override IAppViewSettings CreateViewSettings(AppViewType type)
		{
			switch (type)
			{
				case AppViewType.ExperimentCalibrationTab:
					return ExperimentCalibrationTab.CreateDefaultViewSettings();

				case AppViewType.PunchCycleTest:
					return new PunchCycleTestViewSettings();

				case AppViewType.ThermalHistoryView:
					return ThermalHistoryTab.CreateDefaultViewSettings(type);
			}

			return base.CreateViewSettings(type);
		}
	}
}
