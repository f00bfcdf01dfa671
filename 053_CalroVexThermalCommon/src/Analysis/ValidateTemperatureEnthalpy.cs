using System;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.General;

namespace CalroVex.ThermalCommon.Analysis
{
    /// <summary>
    /// This Class will return the measured temperature and enthalpy given the results file
    /// And will run a Peak integration using the values of the standard as teh limits of the peak integration.
    /// The temperature and enthalpy calculations here do not have any noise filtering 
    /// as no noise filtering is applied to the data by the instrument when running the analysis.
    /// </summary>
    public abstract class ValidateTemperatureEnthalpy
    {

        #region Component and Constructors
        /// <summary>
        /// validate class to measure the enthalpy and temperature of a run standard after a run.
        /// </summary>
        /// <param name="results">results file to be analyzed</param>
        protected ValidateTemperatureEnthalpy(IResultsFile results)
        {
            rf = results;
            RampIndex = ThermalUtils.FindRampZoneIndex(results);
            // A negative index means no ramp zone was found; rz then stays null and the fetch
            // methods return false.
            if (RampIndex >= 0)
            {
                rz = (rf as IResultsFileMain)[RampIndex];
            }
        }
        /// <summary>
        /// index of the temperature ramp in the results file
        /// </summary>
        public int RampIndex
        {
            get;
            protected set;
        }
        /// <summary>
        /// Fetch the temperature and enthalpy of the transition given the temperature of the standard
        /// in question as calculated by a given automated analysis.
        /// </summary>
        /// <param name="tempMelt">temperature measured here</param>
        /// <param name="enthalpy">Enthalpy calculated here</param>
        /// <param name="standard">standard being analyzed</param>
        /// <returns></returns>
        public virtual bool FetchAutoCalc(out double tempMelt, out double enthalpy, out string standard)
        {
            bool rc = false;

            enthalpy = Double.NaN;
            tempMelt = Double.NaN;
            double tempRef;
            double onsetRef;

            // Without reference values there is no window to integrate over, so NaN outputs are
            // returned.
            if (! FetchRefValues(out tempRef, out onsetRef, out standard))
            {
                return false;
            }

            // Calculate the enthalpy using the similar method as the peak integration model does.
            var tempGuid = CommonComponents.Variables.VariableConstants.Temperature;
            var hfGuid = ThermalVariableConstants.NormalizedHeatFlow;
            // The integration window is asymmetric around the reference temperature; e.g. tempRef
            // 156.6 gives limits 142.6 to 172.6.
            var onsetLeftRes = tempRef - ValidateTemperatureEnthalpy.tempOnsetLeftDef;
            var onsetRightRes = tempRef + ValidateTemperatureEnthalpy.tempOnsetRightDef;

            var rzMain = rz as IResultsZoneMain;
            // Both the temperature and the normalized heat flow signals must be present, or the
            // integration is skipped and false is returned.
            if (rzMain != null
                && rzMain.Matrix.ContainsVariable(tempGuid)
                && rzMain.Matrix.ContainsVariable(hfGuid))
            {

                // Any failure in the integration or in reading the scalars leaves the outputs at
                // NaN and returns false.
                try
                {
                    MainAppNotify.NotifyNoDialogDebug("Performing PeakIntegrationModel for Temperature/Enthalpy Verification");
                    MainAppNotify.NotifyNoDialogDebug("PeakIntegrationModel: Using Left Limit: " + onsetLeftRes + "C, Right limit: " + onsetRightRes + " C");
                    AnalysisUtils.CalculateEnthalpy(rz, hfGuid, tempGuid, onsetLeftRes, onsetRightRes);
                    // Onset and enthalpy are read from the zone's scalar pool, which
                    // CalculateEnthalpy fills in the line before.
                    tempMelt = ((rz as IHasScalars).ScalarPool[AnalysisScalarIds.OnsetX] as SuperValue).GetNumericValue();
                    enthalpy = ((rz as IHasScalars).ScalarPool[ScalarIds.EnthalpyNormalized] as SuperValue).GetNumericValue();
                    MainAppNotify.NotifyNoDialogDebug("PeakIntegrationModel: Temp Melt = " + tempMelt + " Enthalpy = " + enthalpy);
                    rc = true;
                }
                catch (Exception)
                {
                }
            }

            return rc;
        }

        /// <summary>
        /// Fetch the temperature and enthalpy given the endpoint of a transition of an experiment 
        /// in which a peak integration was performed and put into an analysis file.
        /// </summary>
        /// <param name="tempMelt"></param>
        /// <param name="enthalpy"></param>
        /// <returns></returns>
        public bool FetchPrevious(out double tempMelt, out double enthalpy)
        {
            // This succeeds only when exactly one peak integration is attached to the ramp zone;
            // otherwise both outputs are NaN.
            if (this.loadPreviousAnalysis())
            {
                tempMelt = this.tempMeltPrevious;
                enthalpy = this.enthalpyPrevious;
                return true;
            }
            tempMelt = enthalpy = Double.NaN;
            return false;
        }
        
        /// <summary>
        /// Pass by reference the temperature of the transition of the reference material run in a calibration
        /// and the amount of energy in the transistion.
        /// </summary>
        /// <param name="tempRef">Temperature of the transition of the reference material.</param>
        /// <param name="enthalpyRef">Energy in of the transistion</param>
        /// <param name="standard">id of the calibartion item to validate against.</param>
        /// <returns>Success/failure</returns>
        public abstract bool FetchRefValues(out double tempRef, out double enthalpyRef, out string standard);

        #endregion

        #region Data Members

        /// <summary>
        /// reference to the results file
        /// </summary>
        protected IResultsFile rf;

        /// <summary>
        /// reference to the ramp zone to use to measure the data
        /// </summary>
        protected IResultsZone rz;

        /// <summary>
        /// Default onset left limit
        /// </summary>
        protected const double tempOnsetLeftDef = 14;

        /// <summary>
        /// Default value for right limit
        /// </summary>
        protected const double tempOnsetRightDef = 16;

        /// <summary>
        /// enthalpy of the previous peak integration if used
        /// </summary>
        protected double enthalpyPrevious = double.NaN;

        /// <summary>
        /// temp at the start of the standards melting from the perv analysis
        /// </summary>
        protected double tempMeltPrevious = double.NaN;

        #endregion Data Members

        #region Implentation

        /// <summary>
        /// load a previous analysis file and get the results of a analysis found there in
        /// </summary>
        /// <returns>success failure</returns>
        private bool loadPreviousAnalysis()
        {
            IAnalysisDoc doc
                = (rf as IResultsFileMain).Doc != null ? (rf as IResultsFileMain).Doc as IAnalysisDoc : null;
            int cnt = 0;
            if (doc != null && rz != null)
            {
                foreach (var aid in doc.GetAnalysisIdsFromAnalysedZone((rz as IResultsZoneMain).Id))
                {
                    var analysis = doc.GetAnalysis(aid);
                    if (analysis is PeakIntegrationModel)
                    {
                        fetchPeakIntegration(analysis as PeakIntegrationModel);
                        ++cnt;
                    }
                }
            }
            // Equal to cnt == 1. With two or more peak integrations the stored values come from
            // the last one, but the result is still false.
            return !(cnt != 1);
        }


        /// <summary>
        /// extracts the out param of a peak integration using the given analysis model
        /// </summary>
        /// <param name="peakInt">analysis to extra params from</param>
        /// <returns></returns>
        private bool fetchPeakIntegration(PeakIntegrationModel peakInt)
        {
            // Both values are reset first, so values from an earlier model cannot leak into this
            // one.
            this.enthalpyPrevious = this.tempMeltPrevious = double.NaN;
            foreach (AnalysisParameter param in peakInt.OutputParameters)
            {
                if (param.Scalar.Id == CommonComponents.General.ScalarIds.EnthalpyNormalized)
                {
                    this.enthalpyPrevious = param.Value;
                }
                else if (param.Scalar.Id == AnalysisScalarIds.OnsetX)
                {
                    this.tempMeltPrevious = param.Value;
                }
            }
            // The fetch counts as successful only if both onset and normalized enthalpy were
            // found.
            return !Double.IsNaN(this.enthalpyPrevious) && !Double.IsNaN(this.tempMeltPrevious);
        }

        #endregion Implentation
    }
}
