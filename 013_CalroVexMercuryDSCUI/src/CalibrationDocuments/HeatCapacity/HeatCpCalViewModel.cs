/*
 * Backs a heat capacity calibration document. At construction it picks the summary whose
 * calibration type is HeatCap, or RevCp if there is none, sets the title from that type, and runs
 * any pending automatic calibration once. The chosen summary is stored in HeatCpSummary. CanApply
 * compares each dependency GUID that summary records with the calibrations currently applied on
 * the instrument's Cortex. Printing fills the heat capacity template with the base placeholders
 * plus the cooler type and standard name, both taken from the first calibration summary.
 */
using System;
using System.Windows.Media;
using CalroVex.Common.General;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.Common.Variables;
using CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;

using CommonResources=CalroVex.ThermalResources.Properties.Resources;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.AppCommonContainer;
using CalroVex.InstrumentMercuryDsc.Nodes;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.HeatCapacity
{
	public class HeatCpCalViewModel : CalibrationAnalysisBaseViewModel, IHeatCpCalViewModel
	{
		#region Fields

	    /// <summary>
	    /// Backing store for HeatCpSummary; CanApply reads it directly, so it must be set before
	    /// CanApply runs, which the constructor does.
	    /// </summary>
	    private ICalibrationSummaryBase _heatCpSummary;

		#endregion

		#region Constructor

		public HeatCpCalViewModel(IAppDoc doc) : base(doc)
		{

            // HeatCap is preferred and RevCp is searched only when no HeatCap summary exists, so a
            // document holding both is treated as HeatCap.
            var summary = CalibrationSummaries.Find(x =>
                ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.HeatCap);
            if (summary == null)
            {
                summary = CalibrationSummaries.Find(x =>
                    ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.RevCp);
            }

            // The title follows the chosen type: HeatCapacity text for HeatCap, RevCpCalibration
            // text otherwise.
            Title = ((IMercuryCalibration)summary.InstrumentResponse).CalibrationType == CalibrationTypes.HeatCap ? CommonResources.HeatCapacity : CommonResources.RevCpCalibration;
            HeatCpSummary = summary;
            if (((IMercuryCalibration)summary.InstrumentResponse).CalibrationType == CalibrationTypes.HeatCap)
                Title = CommonResources.HeatCapacity;

            HeatCpSummary = summary;

            // A pending automatic action runs once, and AnalysisMode is reset to None afterwards.
            if (AnalysisMode == AutoCalAction.None) return;

            DoAutoCal(AnalysisMode);

            AnalysisMode = AutoCalAction.None;
		}
		#endregion

		#region Properties
		public ICalibrationSummaryBase HeatCpSummary
		{
            get { return _heatCpSummary; }
		    set
		    {
                _heatCpSummary = value;
		        // Raised so that bindings on HeatCpSummary refresh when the summary is replaced.
		        RaisePropertyChanged("HeatCpSummary");
		    }
		}

        /// <summary>
        /// Starts from the heat capacity template and passes it through CommonPrintStringReplace,
        /// so both the base placeholders and the &lt;CTYPE&gt; and &lt;STANDARDTYPE&gt;
        /// placeholders are resolved.
        /// </summary>
        public override string PrintString
        {
            get
            {
                string returnString;
                returnString = CommonResources.HeatCapCalibrationTemplate;

                returnString = CommonPrintStringReplace(returnString);
                return returnString;
            }
        }

		#endregion

        public override string CommonPrintStringReplace(string input)
        {
            // Base replacements run first. The two extra placeholders read CalibrationSummaries[0]
            // cast to DscCalData and to CpCalData, not HeatCpSummary, so the first summary must be
            // of both kinds or the cast throws.
            return base.CommonPrintStringReplace(input)
                .Replace("<CTYPE>", ((DscCalData)CalibrationSummaries[0]).CoolerType.ToString())
                .Replace("<STANDARDTYPE>", ((InstrumentItemBase) (((CpCalData) CalibrationSummaries[0]).SelectedStandard)).UserName);
        }

        public override bool CanApply(out MercuryTransformationErrors error, out string reason)
        {
            // The base result is kept. Each later failing check overwrites error, so the last
            // failure decides the code, and it adds its message to reason. The message is appended
            // after a space when a check has already failed, and replaces reason otherwise.
            // Example: base passes, Temp is missing and the KCell GUID differs; the result is
            // IllegalAppliedCalibration with reason NoTemperatureApplied followed by
            // KCellMismatch.
            var baseReturn = base.CanApply(out error, out reason);

            //check to see if the values are good
            if (!((IMercuryCalibration)_heatCpSummary.InstrumentResponse).IsValid)
            {
                // An invalid response ends the check at once, discarding the base reason and
                // skipping every dependency check.
                error = MercuryTransformationErrors.CalibrationFactorOutsideOfRange;
                reason = CommonResources.CalibrationFactorOutsideOfRange;
                return false;
            }

            // if this is a reversing C.p. calibration, we must make sure the T1 cal matches
            if (((IMercuryCalibration)_heatCpSummary.InstrumentResponse).CalibrationType == CalibrationTypes.RevCp
                && (TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex as IDSCCortexNode).HeatFlowType == MercuryHeatFlowType.Reversing)
            {
                // A RevCp calibration under reversing heat flow depends on T1; every other case
                // depends on TZero instead. Either way, the GUID recorded in the summary must
                // equal the one currently applied on the instrument.
                if (!TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations.ContainsKey(CalibrationTypes.T1))
                {
                    error = MercuryTransformationErrors.ChildCalMissing;
                    reason = baseReturn ? CommonResources.NoT1CalibrationOnInstrument : reason + " " + CommonResources.NoT1CalibrationOnInstrument;
                    baseReturn = false;
                }
                else if(HeatCpSummary.Dependencies[CalibrationTypes.T1] != TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations[CalibrationTypes.T1].GUID )
                {
                    error = MercuryTransformationErrors.IllegalAppliedCalibration;
                    reason = baseReturn ? CommonResources.T1Mismatch : reason+ " " +CommonResources.T1Mismatch;
                    baseReturn = false;
                }
            }
            else if (!TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations.ContainsKey(CalibrationTypes.TZero))
            {
                error = MercuryTransformationErrors.ChildCalMissing;
                reason = baseReturn ? CommonResources.NoTZeroCalibration : reason + " " +CommonResources.NoTZeroCalibration;
                baseReturn = false;
            }
            else if (HeatCpSummary.Dependencies[CalibrationTypes.TZero] != TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations[CalibrationTypes.TZero].GUID)
            {
                error = MercuryTransformationErrors.IllegalAppliedCalibration;
                reason = baseReturn ? CommonResources.TZeroMismatch : reason+ " " +CommonResources.TZeroMismatch;
                baseReturn = false;
            }

            // Temp and KCell are checked for every calibration type, after the T1 or TZero check,
            // so several failures can accumulate in reason.
            if (!TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations.ContainsKey(CalibrationTypes.Temp))
            {
                error = MercuryTransformationErrors.ChildCalMissing;
                reason = baseReturn ? CommonResources.NoTemperatureApplied : reason + " " +CommonResources.NoTemperatureApplied;
                baseReturn = false;
            }
            else if (HeatCpSummary.Dependencies[CalibrationTypes.Temp] != TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations[CalibrationTypes.Temp].GUID)
            {
                error = MercuryTransformationErrors.IllegalAppliedCalibration;
                reason = baseReturn ? CommonResources.TempMismatch : reason + " " + CommonResources.TempMismatch;
                baseReturn = false;
            }

            if (!TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations.ContainsKey(CalibrationTypes.KCell))
            {
                error = MercuryTransformationErrors.ChildCalMissing;
                reason = baseReturn ? CommonResources.NoKCellApplied : reason + " " + CommonResources.NoKCellApplied;
                baseReturn = false;
            }
            else if (HeatCpSummary.Dependencies[CalibrationTypes.KCell] != TriosMercuryCommonPlugin.TheMercuryInstrument.Cortex.Calibrations[CalibrationTypes.KCell].GUID)
            {
                error = MercuryTransformationErrors.IllegalAppliedCalibration;
                reason = baseReturn ? CommonResources.KCellMismatch : reason + " " + CommonResources.KCellMismatch;
                baseReturn = false;
            }
            
            // True only when the base check passed and every dependency is present with a matching
            // GUID.
            return baseReturn;
        }
	}
}
