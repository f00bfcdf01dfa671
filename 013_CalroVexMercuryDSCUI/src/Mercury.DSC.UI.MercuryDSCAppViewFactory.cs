/*
 * Picks the document tab and the default view settings for Mercury DSC views. It handles the four
 * DSC calibration kinds itself and passes every other kind to MercuryAppViewFactory. CreateView
 * and both CreateViewSettings overloads follow the same mapping: T1, heat capacity, temperature
 * K-cell and Tzero each go to their own tab class. One overload selects by view type and the other
 * by stored object type id. CALIBRATION and CAL_BASELINE give null from CreateView and from the
 * view-type overload instead of going to the base class.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.ThermalCommonUI;

namespace CalroVex.Mercury.DSCUI
{
    public class MercuryDSCAppViewFactory : MercuryAppViewFactory
    {
        /// <summary>
        /// The instrument is passed through to the base factory.
        /// </summary>
        public MercuryDSCAppViewFactory(IInstrument instrument)
            : base(instrument)
        {
        }

        public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            IDocTab docTab = null;

            // settings.Type is cast to AppViewType, so a null settings argument throws here.
            switch ((AppViewType)settings.Type)
            {
                // A results document whose Results is not a ResultsFileMercury gets
                // UAExperimentTab. Any other document, including a non-results document, gets the
                // Mercury DSC experiment tab.
                case AppViewType.ExperimentDetails:
                    // special case for now, pick view based on type of experiment
                    if ((document is IResultsDoc) && ((document as IResultsDoc).Results as ResultsFileMercury) == null)
                    {
                        docTab = new UAExperimentTab(document, settings);
                    }
                    else
                    {
                        docTab = new Mercury.DSCUI.ResultsFile.MercuryDSCResultsExperimentViewDocTab(document, settings);
                    }
                    break;

                // These types yield a null tab, and the base factory is not consulted.
                case AppViewType.CALIBRATION:
                case AppViewType.CAL_BASELINE:
                    // no view for these types
                    break;

                case AppViewType.T1Calibration:
                    docTab = new CalibrationDocuments.T1.T1CalTab(document, settings);
                    break;

                case AppViewType.HeatCapCalibration:
                    docTab = new CalibrationDocuments.HeatCapacity.HeatCpCalTab(document, settings);
                    break;

                case AppViewType.TempCellConstSet:
                    docTab = new CalibrationDocuments.Temperature_KCell.TempKcellCalTab(document, settings);
                    break;

                case AppViewType.TZeroCalibration:
                    docTab = new CalibrationDocuments.Tzero.TzeroCalTab(document, settings);
                    break;

                // Any view type not listed here is left to the base Mercury factory.
                default:
                    docTab = base.CreateView(document, settings);
                    break;
            }

            return docTab;
        }

        /// <summary>
        /// Keep these cases aligned with CreateView, so that each calibration tab it builds has
        /// matching default settings.
        /// </summary>
        public override IAppViewSettings CreateViewSettings(CalroVex.Utils.AppViewType type)
        {
            IAppViewSettings settings = null;

            switch (type)
            {
                case AppViewType.CALIBRATION:
                case AppViewType.CAL_BASELINE:
                    // no view settings for these types
                    break;

                case AppViewType.T1Calibration:
                    settings = CalibrationDocuments.T1.T1CalTab.CreateDefaultViewSettings();
                    break;
                                    
                case AppViewType.HeatCapCalibration:
                    settings = CalibrationDocuments.HeatCapacity.HeatCpCalTab.CreateDefaultViewSettings();
                    break;

                case AppViewType.TempCellConstSet:
                    settings = CalibrationDocuments.Temperature_KCell.TempKcellCalTab.CreateDefaultViewSettings();
                    break;

                case AppViewType.TZeroCalibration:
                    settings = CalibrationDocuments.Tzero.TzeroCalTab.CreateDefaultViewSettings();
                    break;

                default:
                    settings = base.CreateViewSettings(type);
                    break;
            }

            return settings;
        }

        /// <summary>
        /// Selects by the stored calibration object type id rather than the view type. Unmatched
        /// ids go to the base class, with no null cases here.
        /// </summary>
        public override CalroVex.Utils.IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            IAppViewSettings settings = null;

            switch (objectTypeId)
            {
                case UID.CALIBRATION_TAU_DSC_OBJECT_TYPE_ID:        // T-1 @ 13637
                    settings = CalibrationDocuments.T1.T1CalTab.CreateDefaultViewSettings();
                    break;

                case UID.CALIBRATION_TCAPN_DSC_OBJECT_TYPE_ID:      // Heat Capacity @ 13636
                    settings = CalibrationDocuments.HeatCapacity.HeatCpCalTab.CreateDefaultViewSettings();
                    break;

                case UID.CALIBRATION_KTEMP_DSC_OBJECT_TYPE_ID:      // Temperature K-Cell @ 13638
                    settings = CalibrationDocuments.Temperature_KCell.TempKcellCalTab.CreateDefaultViewSettings();
                    break;

                case UID.CALIBRATION_TZERO_DSC_OBJECT_TYPE_ID:      // TZero @ 13635
                    settings = CalibrationDocuments.Tzero.TzeroCalTab.CreateDefaultViewSettings();
                    break;

                default:
                    settings = base.CreateViewSettings(objectTypeId);
                    break;
            }

            return settings;
        }
    }
}
