/*
 * Maps DSC view types to their tab classes and default settings, and hands every type it does not
 * know to the base ThermalAppViewFactory. CreateView builds a tab from a document and its saved
 * settings. The two CreateViewSettings overloads produce fresh default settings, one keyed by view
 * type and one by stored object type id. Both view-type switches cover the same ten types, so a
 * type added to one normally needs a matching case in the other.
 */
using System;
using CalroVex.Utils;
using CalroVex.ThermalCommonUI;
using CalroVex.ThermalGeneral.ExperimentHistory;
using CalroVex.ElsaFen.NGDSC.Calibrations;
using CalroVex.ThermalGeneral;
using CalroVex.ThermalCommon;

namespace CalroVex.ElsaFen.NGDSC
{
	public class DSCAppViewFactory : ThermalAppViewFactory
	{
		public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
		{
			// settings.Type is cast to AppViewType; a value that matches none of the cases falls
			// through to the base factory call after the switch.
			switch ((AppViewType)settings.Type)
			{
				case AppViewType.GeneralCalib:
					return new GeneralCalibrationTab(document, settings);

				case AppViewType.TempCalib:
					return new TemperatureCalibrationTab(document, settings);

				case AppViewType.ServiceCalib:
					return new ServiceCalibrationTab(document, settings);

				case AppViewType.ExpCalib:
					return new ExperimentCalibrationTab(document, settings);

				case AppViewType.Verification:
					return new VerificationTab(document, settings);

				// The experiment history view (ThermalHistoryDoc's); its default settings depend
				// on the type passed in.
				case AppViewType.ThermalHistoryView:
					return new ThermalHistoryTab(document, settings);

				case AppViewType.Parameters:
					return new ParameterViewTab(document, settings);

                case AppViewType.DSCTZeroCalib:
                    return new TZeroCalTab(document, settings);

                case AppViewType.DSCTZeroCalSetup:
                    return new TempCalSetTab(document, settings);

                case AppViewType.DSCHeatCapCalib:
                    return new HeatCapCalTab(document, settings);
			}

			return base.CreateView(document, settings);
		}

		/// <summary>
		/// Each tab supplies its own defaults through a static CreateDefaultViewSettings, and a
		/// type that is not listed goes to the base factory.
		/// </summary>
		public override IAppViewSettings CreateViewSettings(AppViewType type)
		{
			switch (type)
			{
				case AppViewType.GeneralCalib:
					return GeneralCalibrationTab.CreateDefaultViewSettings();

				case AppViewType.TempCalib:
					return TemperatureCalibrationTab.CreateDefaultViewSettings();

				case AppViewType.ServiceCalib:
					return ServiceCalibrationTab.CreateDefaultViewSettings();

				case AppViewType.ExpCalib:
					return ExperimentCalibrationTab.CreateDefaultViewSettings();

				case AppViewType.Verification:
					return VerificationTab.CreateDefaultViewSettings();

				case AppViewType.ThermalHistoryView:
					return ThermalHistoryTab.CreateDefaultViewSettings(type);

				case AppViewType.Parameters:
					return ParameterViewTab.CreateDefaultViewSettings();

                case AppViewType.DSCTZeroCalib: 
				    return TZeroCalTab.CreateDefaultViewSettings();

                case AppViewType.DSCTZeroCalSetup: 
				    return TempCalSetTab.CreateDefaultViewSettings();

                case AppViewType.DSCHeatCapCalib: 
                    return HeatCapCalTab.CreateDefaultViewSettings();

            }

			return base.CreateViewSettings(type);
		}

        /// <summary>
        /// Only the three calibration settings object ids are handled here. Each returns the same
        /// defaults as the matching view-type case above, so these settings resolve to one tab
        /// whichever key is used; any other id goes to the base factory.
        /// </summary>
        public override IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            switch(objectTypeId)
            {
                case (short)ObjectTypeIds.TZeroCalibrationViewSettings:
                    return TZeroCalTab.CreateDefaultViewSettings();
                case (short)ObjectTypeIds.HeatCapCalViewSettings:
                    return HeatCapCalTab.CreateDefaultViewSettings();
                case (short)ObjectTypeIds.TempCalSetViewSettings:
                    return TempCalSetTab.CreateDefaultViewSettings();
            }
            return base.CreateViewSettings(objectTypeId);
        }
    }
}
