/*
 * Extends peak integration with a melting-based purity calculation. After the inherited
 * integration runs, the step reads its settings into private fields, selects data points from the
 * peak, shifts their temperatures for thermal lag and fits them with a Simplex minimisation.
 * Impurity and melting results are written as output parameters. Method type 0 runs method A,
 * which picks points by peak-height fraction and cumulative area and fits a purityAMatrix with an
 * area correction; any other value runs method B, which takes evenly spaced points between two
 * peak-height thresholds and fits a purityBMatrix. The fitted matrix is copied into a related
 * results zone that is created on first use and emptied on later runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    public class PurityStep : CalroVex.CommonComponents.Analysis.Models.Thermal2.PeakIntegrationStep
    {
        /// <summary>
        /// Reads and writes this step's input and output parameters by scalar id. It is built in
        /// the constructor, so every property and method below can use it.
        /// </summary>
        private readonly AnalysisParameterHelper _paramHelper;

        private List<IAnalysisInputParametersForm> additionalInputParametersForms;
        /// <summary>
        /// Built on first access and then reused. The `as` cast passes null to the form when the
        /// model is not a PurityModel.
        /// </summary>
        public override List<IAnalysisInputParametersForm> AdditionalInputParametersForms
        {
            get
            {
                if (additionalInputParametersForms == null)
                {
                    additionalInputParametersForms = new List<IAnalysisInputParametersForm>();
                    additionalInputParametersForms.Add(new PurityInputParametersForm(_model as PurityModel));
                }
                return additionalInputParametersForms;
            }
        }

        public override Control InputLimitsForm
        {
            get
            {
                // Created once and cached in the inherited inputLimitsForm field. As above, a
                // model of another type reaches the form as null.
                return inputLimitsForm ?? (inputLimitsForm = new PeakIntegrationLimitsForm(_model as PeakIntegrationModel));
            }
        }

        /// <summary>
        /// Stored as the Purity_MW input parameter. DoAnalysis replaces a value of zero or below
        /// before any calculation reads it.
        /// </summary>
        public double MolecularWeight
        {
            get
            {
                return _paramHelper.GetInputDbl(AnalysisThermalScalarIds.Purity_MW);
            }
            set
            {
                _paramHelper.SetInput(AnalysisThermalScalarIds.Purity_MW, value);
            }
        }

        public PurityStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
            _paramHelper = new AnalysisParameterHelper(this);
        }

        /// <summary>
        /// Fixed positions in OutputParameters that get label-visibility entries besides the purity
        /// outputs.
        /// </summary>
        private const int onsetTempId = 17;
        private const int enthalpyId = 2;

        /// <summary>
        /// Working values for one run, filled by getParameters and the method routines. Each run
        /// overwrites them; getParameters re-reads _tempLagSlope before either method scales it.
        /// </summary>
        private bool _bUseDeltaHMeas;
        private bool _bUseTMeltMeas;
        private int _numAreas;
        private double _mw;
        private double _deltaHWt;
        private double _deltaHMol;
        private double _tempMelt;
        private double _minFrac;
        private double _maxFrac;
        private double _totalArea;
        private double _tempLagSlope;

        /// <summary>
        /// Holds the last fitted matrix. It keeps its previous value when a run has too few rows to
        /// fit.
        /// </summary>
        TAMatrix _purityMatrix;

        /// <summary>
        /// Column positions in the method A matrix that addPurityZone copies out. Column 0 is
        /// shifted by subtracting 273.15 on the way out.
        /// </summary>
        public const int iaTemp = 0;
        public const int iaArea = 1;
        public const int iaFcorr = 2;
        public const int iaFunc = 3;

        public const int ibTemp = 0;
        public const int ibArea = 1;
        public const int iXCol = 2;
        public const int iZCol = 3;
        public const int ibFx = 4;

        protected override void DoAnalysis()
        {

            // Runs the inherited integration first, because both purity methods read matrix,
            // _peakHeight and integral, and also the enthalpy, onset and peak height outputs.
            base.DoAnalysis();

            // The default is written back to the input parameter, so it persists and shows in the
            // input.
            if (MolecularWeight <= 0)
                MolecularWeight = 179.216;

            // A fit needs at least two rows. With zero or one row, the related zone is emptied and
            // the purity outputs become NaN.
            if (matrix.RowCount > 1)
            {
                int analysisMethod = _paramHelper.GetInputInt(AnalysisThermalScalarIds.Purity_MethodType);
                _purityMatrix = analysisMethod == 0 ? doMethodA() : doMethodB();
                addPurityZone(_purityMatrix);
            }
            else
            {
                ClearPurityZone();
                _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_MolarImpurity, double.NaN);
                _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_Percent, double.NaN);
                _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_AreaCorr, double.NaN);
                _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_TMPure, double.NaN);
                _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_TMeltDepression, double.NaN);
                _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_DeltaHCalc, double.NaN);
                _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_TMCalc, double.NaN);
            }

            AnalysisMatrixInputData aaa = this.MatrixInputData;

            // Visibility is refreshed after every run, whichever branch was taken.
            setDefaultVisibiliy();
        }

        /// <summary>
        /// Only input parameters from Purity_MW's position to the end get label entries, so the
        /// order of the input list decides which parameters are labelled. Display names come from
        /// the application's variable preferences.
        /// </summary>
        protected override void CreateInputParameterLabelVisibility()
        {
            IVariablePreferences preferences = ((CalroVex.CommonComponents.Variables.IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences;

            int firstVariableDependentInputParameterIndex = _paramHelper.InputParameterIndex(AnalysisThermalScalarIds.Purity_MW);

            for (int i = firstVariableDependentInputParameterIndex; i < InputParameters.Count; i++)
            {
                AnalysisParameter p = InputParameters[i];
                LabelVisibility.Add(LabelVisibilityKey.InputParameter(i), p.GetNameText(preferences), p.DefaultLabelVisibility);
            }
        }

        /// <summary>
        /// Adds the onset temperature and enthalpy entries first, then every output from
        /// Purity_DeltaHCalc's position to the end.
        /// </summary>
        protected override void CreateOutputParameterLabelVisibility()
        {
            IVariablePreferences preferences = ((CalroVex.CommonComponents.Variables.IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences;

            AnalysisParameter p = OutputParameters[onsetTempId];
            LabelVisibility.Add(LabelVisibilityKey.OutputParameter(onsetTempId), p.GetNameText(preferences), p.DefaultLabelVisibility);
            p = OutputParameters[enthalpyId];
            LabelVisibility.Add(LabelVisibilityKey.OutputParameter(enthalpyId), p.GetNameText(preferences), p.DefaultLabelVisibility);

            int firstVariableDependentOutputParameterIndex = _paramHelper.OutputParameterIndex(AnalysisThermalScalarIds.Purity_DeltaHCalc);

            for (int i = firstVariableDependentOutputParameterIndex; i < OutputParameters.Count; i++)
            {
                AnalysisParameter pp = OutputParameters[i];
                LabelVisibility.Add(LabelVisibilityKey.OutputParameter(i), pp.GetNameText(preferences), pp.DefaultLabelVisibility);
            }
        }

        /// <summary>
        /// A flag value of 0 means the measured value is used, so the manual entry is hidden. A
        /// constraint flag of 1 shows the area-correction bounds. Method 0 shows the peak-fraction
        /// limits, and any other method shows the peak-height limits.
        /// </summary>
        private void setDefaultVisibiliy()
        {
            bool bUseDeltaHMeas = _paramHelper.GetInputInt(AnalysisThermalScalarIds.Purity_UseDeltaH) == 0;
            _paramHelper.FindInputParameterScalar(AnalysisThermalScalarIds.Purity_DeltaH).Visible = !bUseDeltaHMeas;

            bool bUseTMeltMeas = _paramHelper.GetInputInt(AnalysisThermalScalarIds.Purity_UseTMelt) == 0;
            _paramHelper.FindInputParameterScalar(AnalysisThermalScalarIds.Purity_TM).Visible = !bUseTMeltMeas;

            bool bCorrectAreas = _paramHelper.GetInputInt(AnalysisThermalScalarIds.Purity_ContrainCorr) == 1;
            _paramHelper.FindInputParameterScalar(AnalysisThermalScalarIds.Purity_MinAreaCorr).Visible = bCorrectAreas;
            _paramHelper.FindInputParameterScalar(AnalysisThermalScalarIds.Purity_MaxAreaCorr).Visible = bCorrectAreas;

            int analysisMethod = _paramHelper.GetInputInt(AnalysisThermalScalarIds.Purity_MethodType);
            _paramHelper.FindInputParameterScalar(AnalysisThermalScalarIds.Purity_MinPeakFrac).Visible = (analysisMethod == 0);
            _paramHelper.FindInputParameterScalar(AnalysisThermalScalarIds.Purity_MaxPeakFrac).Visible = (analysisMethod == 0);
            _paramHelper.FindInputParameterScalar(AnalysisThermalScalarIds.Purity_PeakHtStart).Visible = (analysisMethod != 0);
            _paramHelper.FindInputParameterScalar(AnalysisThermalScalarIds.Purity_PeakHtEnd).Visible = (analysisMethod != 0);
        }

        private void getParameters()
        {
            _numAreas = _paramHelper.GetInputInt(AnalysisThermalScalarIds.Purity_NumAreas);
            // Values of 3 or below become 3 and are written back; for example, 1 becomes 3. Method
            // A divides by _numAreas - 2, so this keeps that divisor at 1 or more.
            if (_numAreas <= 3)
            {
                _numAreas = 3;
                _paramHelper.SetInput(AnalysisThermalScalarIds.Purity_NumAreas, _numAreas);
            }

            _bUseDeltaHMeas = _paramHelper.GetInputInt(AnalysisThermalScalarIds.Purity_UseDeltaH) == 0;
            _bUseTMeltMeas = _paramHelper.GetInputInt(AnalysisThermalScalarIds.Purity_UseTMelt) == 0;

            _mw = _paramHelper.GetInputDbl(AnalysisThermalScalarIds.Purity_MW);

            // This runs before TempLagSlope is read, so a calibration value found in the results
            // file replaces the user's input for this run.
            setOnsetSlope();

            // The scalar-pool path stores the slope multiplied by 1000, so dividing here restores
            // it; for example, a stored 2500 becomes 2.5.
            _tempLagSlope = _paramHelper.GetInputDbl(AnalysisThermalScalarIds.TempLagSlope) / 1000;

            if (_bUseDeltaHMeas)
            {
                // The measured enthalpy is scaled by the molecular weight and 0.001. For example,
                // 150 × 179.216 × 0.001 gives 26.88.
                _deltaHWt = _paramHelper.GetOutputDbl(CalroVex.CommonComponents.General.ScalarIds.EnthalpyNormalizedUnsigned);
                _deltaHMol = 0.001 * _deltaHWt * _mw;
            }
            else
                _deltaHMol = _paramHelper.GetInputDbl(AnalysisThermalScalarIds.Purity_DeltaH);

            // The melting temperature comes from the measured onset or from the user input. Either
            // value is also published as Purity_TMCalc, which method A later overwrites.
            if (_bUseTMeltMeas)
                _tempMelt = _paramHelper.GetOutputDbl(CalroVex.CommonComponents.General.ScalarIds.OnsetTemperature);
            else
                _tempMelt = _paramHelper.GetInputDbl(AnalysisThermalScalarIds.Purity_TM);
            _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_TMCalc, _tempMelt);
        }

        private const string qsOnsetSlopeString = "Calib";

        /// <summary>
        /// The KCellOnsetSlope1 scalar in the file's pool wins and is stored multiplied by 1000.
        /// Otherwise a run parameter named by qsOnsetSlopeString is parsed with double.TryParse in
        /// the current culture and stored unscaled. If neither is found, the input keeps its
        /// earlier value.
        /// </summary>
        private void setOnsetSlope()
        {
            if (resultsZone.File.ScalarPool.ContainsScalar(ScalarIds.KCellOnsetSlope1))
            {
                double value = resultsZone.File.ScalarPool[ScalarIds.KCellOnsetSlope1].GetDouble();
                value *= 1000.0;
                _paramHelper.SetInput(AnalysisThermalScalarIds.TempLagSlope, value);
            }
            else
            {
                ISimpleRunTabParameters run = resultsZone.File as ISimpleRunTabParameters;
                if (run != null)
                {
                    var allInformation = run.GetAllParameters(CalroVex.Common.RenmeDor.ParameterInformationExportMode.All);
                    int index = allInformation.FindIndex(x => x.Name == qsOnsetSlopeString);
                    if (index != -1)
                    {
                        double slope = 0;
                        if (double.TryParse(allInformation[index].Value, out slope))
                            _paramHelper.SetInput(AnalysisThermalScalarIds.TempLagSlope, slope);
                    }
                }
            }
        }


        private TAMatrix doMethodA()
        {
            getParameters();

            _minFrac = _paramHelper.GetInputDbl(AnalysisThermalScalarIds.Purity_MinPeakFrac);
            _maxFrac = _paramHelper.GetInputDbl(AnalysisThermalScalarIds.Purity_MaxPeakFrac);

            // Dividing by the extreme with the larger magnitude makes the main peak +1 whichever
            // way it points. For example, with max 0.2 and min -5, every value is divided by -5.
            TAVector phf = new TAVector(_peakHeight);
            bool flipped = Math.Abs(phf.Max) < Math.Abs(phf.Min);
            double ah = flipped ? phf.Min : phf.Max;
            phf /= ah;

            int variableStart = 0;
            // variableStart becomes the first point whose normalised height exceeds _minFrac.
            for (variableStart = 0; variableStart < phf.Count; variableStart++)
            {
                if (_minFrac < phf[variableStart])
                {
                    break;
                }
            }

            // The cumulative integral is negated when its largest magnitude is negative, so the
            // area grows upward. The last value is then the total peak area.
            bool flipped2 = Math.Abs(integral.Max) < Math.Abs(integral.Min);
            TAVector area = flipped2 ? -1 * integral : new TAVector(integral);
            _totalArea = area[area.Count - 1];

            int variableEnd = 0;
            double at = _totalArea * _maxFrac;
            // variableEnd becomes the first point whose area exceeds _maxFrac of the total, or the
            // last index if none does. For example, with a total of 10 and _maxFrac 0.5, it is the
            // first point above 5.
            for (variableEnd = 0; variableEnd < area.Count - 1; variableEnd++)
            {
                if (at < area[variableEnd])
                {
                    break;
                }
            }

            // Thermal-lag correction shifts temperature column 3 in place by minus the heat flow
            // over the slope, with the sign following the area orientation. It is skipped for a
            // zero slope, which would otherwise divide by zero. For normalised heat flow, the
            // slope is divided by the ratio of the raw to the normalised enthalpy.
            if (_tempLagSlope != 0.0)
            {
                if (isNormalizedHeatFlow)
                {
                    double enthalpyCalc = _paramHelper.GetOutputDbl(CalroVex.CommonComponents.General.ScalarIds.Enthalpy);
                    double enthalpyNorm = _paramHelper.GetOutputDbl(CalroVex.CommonComponents.General.ScalarIds.EnthalpyNormalized);
                    double normalizationFactor = enthalpyCalc / enthalpyNorm;
                    _tempLagSlope /= normalizationFactor;
                }

                for (int i = 0; i < _peakHeight.Count; i++)
                {
                    double phi = flipped2 ? -_peakHeight[i] : _peakHeight[i];
                    double phid = -(phi / _tempLagSlope);
                    matrix[i, 3] = matrix[i, 3] + phid;
                }
            }

            double T0 = matrix[0, 3];
            double Tf = matrix[matrix.RowCount - 1, 3];
            double T1 = matrix[variableStart, 3];
            double T2 = matrix[variableEnd, 3];

            // The bounds are entered in percent and converted to fractions. With the constraint
            // off, the correction may range from 0 to 1.
            bool correctAreas = _paramHelper.GetInputInt(AnalysisThermalScalarIds.Purity_ContrainCorr) == 1;
            double areaCorrectionMax = _paramHelper.GetInputDbl(AnalysisThermalScalarIds.Purity_MaxAreaCorr) / 100;
            double areaCorrectionMin = _paramHelper.GetInputDbl(AnalysisThermalScalarIds.Purity_MinAreaCorr) / 100;
            if (!correctAreas)
            {
                areaCorrectionMin = 0.0;
                areaCorrectionMax = 1.0;
            }

            // Reciprocal cumulative areas over the selected span, both ends included. A zero area
            // yields NaN instead of a division by zero.
            int reducedCount = variableEnd - variableStart + 1;
            TAVector area_;
            area_ = new TAVector(reducedCount);
            for (int i = 0; i < reducedCount; i++)
                area_[i] = area[i + variableStart] != 0 ? 1 / area[i + variableStart] : double.NaN;

            double min_ = area_.Min;
            double max_ = area_.Max;
            // Splits the reciprocal-area span into _numAreas - 2 bands. For example, with min 0.2,
            // max 1.0 and 6 areas, each band is 0.2 wide.
            double range = (max_ - min_) / (_numAreas - 2);

            // Picks the start point, then each point whose reciprocal area drops below the next
            // threshold (max - range, max - 2·range, …), then the end point. A single point
            // advances the threshold by only one band.
            List<int> vari = new List<int>();
            vari.Add(variableStart);
            double maxLimit = max_ - range;
            for (int i = 0, k = 0; k < reducedCount - 1; k++)
            {
                if (!double.IsNaN(area_[k]) && area_[k] < maxLimit)
                {
                    maxLimit = (max_ - (++i) * range);
                    vari.Add(k + variableStart);
                }
            }
            vari.Add(variableEnd);

            purityAMatrix pm;
            pm = new purityAMatrix(_numAreas, _totalArea, areaCorrectionMin, areaCorrectionMax);

            for (int i = 0; i < vari.Count; i++)
            {
                int ind = vari[i];
                double area__ = area[ind];
                // Each row holds the lag-corrected temperature and the cumulative area at a chosen
                // point.
                pm.setRow(i, matrix[ind, 3], area__);
            }

            // Seeds the fit, then Simplex minimises pm in place; every result below is read back
            // from pm.
            pm.calcStartPoint(20);

            Simplex simp = new Simplex(pm);
            simp.Minimize();

            TAVector ret = pm.GetNonFixedParameters();
            double areaCorrection = ret[0];
            double tempPurityRef = pm.Intercept;
            // Impurity is -slope · ΔH / (R · T0²), with R = 8.31451 and T0 the fitted intercept.
            // For example, slope -0.2, ΔH 30000 and T0 400 give 6000 / 1330321.6 ≈ 0.0045, so the
            // step reports 0.45 % impurity and 99.55 % purity.
            double molarImpurity = -pm.Slope * _deltaHMol / (8.31451 * tempPurityRef * tempPurityRef);
            double tempMeltDepression = -pm.Slope;

            _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_MolarImpurity, 100 * molarImpurity);
            double populationPercent = 100 * (1.0 - molarImpurity);
            _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_Percent, populationPercent);
            _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_AreaCorr, 100 * areaCorrection);
            // The intercept is converted to Celsius by subtracting 273.15. The calculated melting
            // point is then the pure melting point minus the depression.
            double tempMeltPure = tempPurityRef - 273.15;
            _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_TMPure, tempMeltPure);
            _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_TMeltDepression, tempMeltDepression);
            _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_TMCalc, tempMeltPure - tempMeltDepression);
            // The reported enthalpy is scaled up by the fitted area-correction fraction.
            double deltaHCorr = (1 + areaCorrection) * _deltaHMol;
            _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_DeltaHCalc, deltaHCorr);

            return pm;
        }

        private TAMatrix doMethodB()
        {
            getParameters();

            // The sign of the computed peak height decides the orientation, and the heights are
            // flipped so the peak is positive.
            double peakHeightCalc = _paramHelper.GetOutputDbl(AnalysisScalarIds.PeakHeight);
            bool flipped = peakHeightCalc < 0;
            TAVector peakHeight = flipped ? -1 * _peakHeight : new TAVector(_peakHeight);

            peakHeightCalc = Math.Abs(peakHeightCalc);

            double enthalpyCalc = _paramHelper.GetOutputDbl(CalroVex.CommonComponents.General.ScalarIds.Enthalpy);
            double enthalpyNorm = _paramHelper.GetOutputDbl(CalroVex.CommonComponents.General.ScalarIds.EnthalpyNormalized);
            double normalizationFactor = enthalpyCalc / enthalpyNorm;

            // Both thresholds are fractions of the absolute peak height.
            double peakHtStart = peakHeightCalc * _paramHelper.GetInputDbl(AnalysisThermalScalarIds.Purity_PeakHtStart);
            double peakHtEnd = peakHeightCalc * _paramHelper.GetInputDbl(AnalysisThermalScalarIds.Purity_PeakHtEnd);

            // Cumulative area uses the same flip. With normalised heat flow, it is multiplied by
            // the raw-to-normalised enthalpy ratio.
            TAVector fractionArea = flipped ? -1 * integral : new TAVector(integral);
            if (isNormalizedHeatFlow)
                fractionArea = normalizationFactor * fractionArea;

            // Both scans start at index 0, so each index is the first point above its own
            // threshold.
            int variableStart = 0;
            for (variableStart = 0; variableStart < peakHeight.Count; variableStart++)
            {
                if (peakHtStart < peakHeight[variableStart])
                {
                    break;
                }
            }

            int variableEnd = 0;
            for (variableEnd = 0; variableEnd < peakHeight.Count; variableEnd++)
            {
                if (peakHtEnd < peakHeight[variableEnd])
                {
                    break;
                }
            }

            // Here the unflipped _peakHeight is divided by the slope and added to column 3. When
            // the heat flow is normalised, the same slope scaling as method A is applied.
            if (_tempLagSlope != 0.0)
            {
                if (isNormalizedHeatFlow)
                {
                    _tempLagSlope /= normalizationFactor;
                }

                for (int i = 0; i < _peakHeight.Count; i++)
                {
                    double phid = _peakHeight[i] / _tempLagSlope;
                    matrix[i, 3] = matrix[i, 3] + phid;
                }
            }

            // The integer step spreads _numAreas samples after the start. For example, start 10,
            // end 110 and 5 areas give step 20 and rows 30, 50, 70, 90 and 110; with end 113 the
            // step is still 20.
            int reducedCount = (variableEnd - variableStart) / _numAreas;
            purityBMatrix pm;
            pm = new purityBMatrix(_numAreas);
            for (int i = 0; i < _numAreas; i++)
            {
                int ind = reducedCount * (i + 1) + variableStart;
                double area_ = fractionArea[ind];
                pm.setRow(i, matrix[ind, 3], area_);
            }

            Simplex simp = new Simplex(pm);
            simp.Minimize();

            // The fitted Gamma, Alpha and Beta are combined with the molecular weight, R and the
            // enthalpy factor × 1000 into the molar impurity.
            double area = pm.Gamma;
            double temp = -pm.Alpha;
            double enth = normalizationFactor * 1000.0;
            double molarImpurity = (area * temp - pm.Beta) * _mw / (8.31451 * area * area * enth);

            _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_MolarImpurity, 100 * molarImpurity);
            double populationPercent = 100 * (1.0 - molarImpurity);
            _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_Percent, populationPercent);
            // Method B reports no area correction. It does not write TMPure, TMeltDepression or
            // DeltaHCalc, so those keep whatever they held before.
            _paramHelper.SetOutput(AnalysisThermalScalarIds.Purity_AreaCorr, 0.0);

            return pm;
        }

        /// <summary>
        /// Empties the related zone inside a transaction but keeps the zone; does nothing when none
        /// exists.
        /// </summary>
        private void ClearPurityZone()
        {
            IResultsFile myOwningFile = resultsZone.File;
            IResultsZone purityZone = FindRelatedAnalysisZone(myOwningFile);
            if (purityZone != null)
            {
                using (Transaction.On(purityZone))
                    purityZone.Matrix.RemoveAllPoints();
            }
        }

        /// <summary>
        /// Reuses the related zone or adds a thermal-analysis zone titled from the Purity resource.
        /// A new zone is linked to this model's id through RelatedAnalysis, made deletable and
        /// given four variables; an existing zone only has its points removed. All writes happen
        /// inside one transaction on that zone.
        /// </summary>
        private void addPurityZone(TAMatrix m)
        {
            IResultsFile myOwningFile = resultsZone.File;
            bool created = false;
            IResultsZone purityZone = FindRelatedAnalysisZone(myOwningFile);
            if (purityZone == null)
            {
                purityZone = myOwningFile.AddZone(ProcedureType.AnalysisThermal, true, false, false, false);
                purityZone.Name = CalroVex.CommonComponents.Analysis.Properties.Resources.Purity;

                created = true;
            }

            using (Transaction.On(purityZone))
            {
                ResultsMatrix pm = purityZone.Matrix;
                if (created)
                {
                    ((SuperValue)purityZone.ScalarPool[AnalysisScalarIds.RelatedAnalysis]).SetValue(_model.Id);
                    ((IResultsZoneEx)purityZone).CanDelete = true;
                    pm.AddVariable(VariableConstants.Temperature);
                    pm.AddVariable(AnalysisVariableConstants.AreaFraction);
                    pm.AddVariable(AnalysisThermalVariableConstants.ReciprocalAreaFraction);
                    pm.AddVariable(AnalysisThermalVariableConstants.ReciprocalAreaFractionUncorr);
                }
                else
                    pm.RemoveAllPoints();

                int rows = m.RowCount;
                pm.AddPoint(rows);

                // Variable positions are looked up by name rather than assumed from the order in
                // which they were added.
                int tempF = pm.GetVariableIndex(VariableConstants.Temperature);
                int areaFractionF = pm.GetVariableIndex(AnalysisVariableConstants.AreaFraction);
                int recipAofT = pm.GetVariableIndex(AnalysisThermalVariableConstants.ReciprocalAreaFraction);
                int recipAofTu = pm.GetVariableIndex(AnalysisThermalVariableConstants.ReciprocalAreaFractionUncorr);

                // Column iaTemp is written with 273.15 subtracted; the other three columns are
                // copied unchanged.
                for (int i = 0; i < rows; i++)
                    pm.SetValue(tempF, i, m[i, iaTemp] + -273.15, FromExperiment.Yes);

                pm.SetValues(areaFractionF, 0, rows, m[iaArea].ToArray(), FromExperiment.Yes);
                pm.SetValues(recipAofT, 0, rows, m[iaFcorr].ToArray(), FromExperiment.Yes);
                pm.SetValues(recipAofTu, 0, rows, m[iaFunc].ToArray(), FromExperiment.Yes);

            }
        }
    }
}
