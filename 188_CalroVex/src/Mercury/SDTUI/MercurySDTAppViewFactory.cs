/*
 * Chooses the tab view and the default view settings for SDT documents, and falls back to the
 * general Mercury factory for types it does not handle. CreateView keys on the settings' Type,
 * while the two CreateViewSettings overloads key on a view type or on a stored object type id. A
 * group of types returns null instead of reaching the base factory, so callers must expect null
 * from every method here.
 */
using System;
using CalroVex.Mercury.General;
using CalroVex.Mercury.SDTUI.CalibrationDocuments;
using CalroVex.Mercury.SDTUI.CalibrationDocuments.Temperature_KCell;
using CalroVex.Mercury.SDTUI.ResultsFile;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Mercury.GeneralUI;
using CalroVex.ThermalCommonUI;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Mercury.SDTUI
{
	/// <summary>
	/// Created on demand by MercuryInstrumentSDTUI.AppViewFactory with that UI's instrument.
	/// </summary>
	internal class MercurySDTAppViewFactory: MercuryAppViewFactory
	{
		public MercurySDTAppViewFactory(IInstrument instrument)
			: base(instrument)
		{}

		#region CreateView & CreateViewSettings

		public override IDocTab CreateView (IAppDoc document, IAppViewSettings settings)
		{
			IDocTab view = null;
			// Null settings throws NullReferenceException here, before any case is tried.
			switch ((AppViewType)settings.Type)
			{
				// mercury SDT general
				case AppViewType.MercurySDTCalibrationSet:
					view = new MercuryCalibrationTab (document, settings);
					break;

				// mercury SDT calibrations
				case AppViewType.WeightCalibrationLowForce:
					view = new WeightCalTab (document, settings);
					break;
				case AppViewType.WeightCalibrationHighForce:
					// The high-force weight type is shown in the baseline calibration tab;
					// CreateViewSettings pairs it the same way.
					view = new BaselineCalTab (document, settings);
					break;
				case AppViewType.TemperatureKCell:
					view = new SdtTempKcellCalTab (document, settings);
					break;
				case AppViewType.HeatFlow:
					view = new HeatFlowCalTab (document, settings);
					break;
				case AppViewType.HeatCapacity:
					view = new HeatCpCalTab (document, settings);
					break;
				case AppViewType.ExperimentDetails:
					// A results document whose Results is not a ResultsFileMercury gets the UA
					// experiment tab. Every other document, including ones that are not results
					// documents, gets the SDT results experiment tab.
					if (document is IResultsDoc && !((document as IResultsDoc).Results is ResultsFileMercury))
						view = new UAExperimentTab (document, settings);
					else
						view = new MercurySDTResultsExperimentViewDocTab (document, settings);
					break;

				// use derived classes for the following view types
				case AppViewType.UaCalibration:
				// These four types return null here rather than falling through to the base
				// factory.
				case AppViewType.PerformStaticTest:
				case AppViewType.PreweighSet:
				case AppViewType.AutoCalibrationTest:
					break;
				default:
					view = base.CreateView(document, settings);
					break;
			}

			return view;
		}

		public override IAppViewSettings CreateViewSettings (AppViewType type)
		{
			IAppViewSettings settings = null;
			switch (type)
			{
				// mercury SDT calibrations
				case AppViewType.WeightCalibrationLowForce:
					settings = WeightCalTab.CreateDefaultViewSettings ();
					break;
				case AppViewType.WeightCalibrationHighForce:
					settings = BaselineCalTab.CreateDefaultViewSettings ();
					break;
				case AppViewType.HeatFlow:
					settings = HeatFlowCalTab.CreateDefaultViewSettings ();
					break;
				case AppViewType.TemperatureKCell:
					settings = SdtTempKcellCalTab.CreateDefaultViewSettings ();
					break;
				case AppViewType.HeatCapacity:
					settings = HeatCpCalTab.CreateDefaultViewSettings ();
					break;
				// use derived classes for the following view types
				case AppViewType.MercurySDTExperiment:
				case AppViewType.ExperimentDetails:
				case AppViewType.UaCalibration:
				case AppViewType.PerformStaticTest:
				case AppViewType.PreweighSet:
				case AppViewType.AutoCalibrationTest:
					break;
				default:
					settings = base.CreateViewSettings (type); break;
			}

			return settings;
		}

		/// <summary>
		/// Four calibration object ids map to the same default settings as their view types. There
		/// is no heat-capacity id case, so that id goes to the base factory.
		/// </summary>
		public override IAppViewSettings CreateViewSettings (short objectTypeId)
		{
			IAppViewSettings settings;
			switch (objectTypeId)
			{
				// mercury SDT calibrations
				case StandardObjectType.CALIBRATION_LOW_FORCE_WEIGHT:
					settings = WeightCalTab.CreateDefaultViewSettings ();
					break;
				case StandardObjectType.CALIBRATION_HIGH_FORCE_BASELINE:
					settings = BaselineCalTab.CreateDefaultViewSettings ();
					break;
				case StandardObjectType.CALIBRATION_HEAT_FLOW:
					settings = HeatFlowCalTab.CreateDefaultViewSettings ();
					break;
				case StandardObjectType.CALIBRATION_TEMPERATURE_KCELL:
					settings = SdtTempKcellCalTab.CreateDefaultViewSettings ();
					break;
				default:
					settings = base.CreateViewSettings (objectTypeId);
					break;
			}

			return settings;
		}

		#endregion
	}
}
