/*
 * Fits an Arrhenius line, ln k against 1/T, over a conversion window and writes the results back
 * to the model and to a results zone. DoAnalysis builds a BDMatrix, which resamples the source
 * data on an even temperature grid. The reaction order n is either searched by Simplex, with
 * BDMatrix as its client refitting for each trial order, or taken from the fixed value. The last
 * fit then yields the activation energy, the pre-exponential factor and the temperature at which a
 * first-order half-life equals 3600.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using CalroVex.Common.GraphAxisConvert;
    using CalroVex.CommonComponents.Analysis.ThermalTransforms;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.Variables;

    public class BDKineticsStep : WizardStep, IHasKinetics
    {
        /// <summary>
        /// These are indices into OutputParameters. The accessors below use the same literal slots
        /// 1 to 6, so the two must change together.
        /// </summary>
        public const Int32 iASTMMethod = 0;
        public const Int32 iRxnOrder = 1;
        public const Int32 iEa = 2;
        public const Int32 iLnPreExp = 3;
        public const Int32 iLog10PreExp = 4;
        public const Int32 iPreExp = 5;
        public const Int32 iHalfLifeTemp = 6;
        public const Int32 iFitError = 7;
        /// <summary>
        /// Created on the first DoAnalysis run and reused afterwards, so reruns overwrite the same
        /// zone instead of adding new ones.
        /// </summary>
        protected IResultsZone bdOutoutZone = null;
        /// <summary>
        /// This is ln 2 / 3600, about 1.925e-4, the first-order rate constant whose half-life ln 2
        /// / k equals 3600.
        /// </summary>
        private readonly double halfFactor = -Math.Log(0.5) / 3600.0;

        protected override Boolean DefaultAddAnalysedYVariableLabelForModelsTakingAnyY { get { return false; } }

        public BDKineticsStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
            _defaultModelNameLabelVisibility = true;
        }

        public override Boolean SetInputData(IAnalyseableView view,
                                              IResultsZone zone,
                                              string fileName,
                                              string stepName,
                                              AnalysisVariables variables,
                                              IAnalyseableViewAxis[] graphAxes,
                                              AnalysisAxesNeedGraphValues axesNeedGraphValues,
                                              Boolean registerErrors,
                                              ref AnalysisErrors errors)
        {
            analysisHelper.DumpModel(_model, false);
            return base.SetInputData(view, zone, fileName, stepName, variables, graphAxes, axesNeedGraphValues, registerErrors, ref errors);
        }

        protected override void DoAnalysis()
        {
            // BDMatrix divides the temperature span by NumIntervals - 1, so a count below 2 would
            // divide by zero or give a negative step. The clamped value is also written back to
            // the model.
            if (NumIntervals < 2) NumIntervals = 2;

            BDMatrix bdm = new BDMatrix(MatrixInputData.InputZone.Matrix, ConvMin, ConvMax, NumIntervals);
            Polynomial linearFit;
            if (!LockRxnOrder)
            {
                // Each trial order from Simplex goes through GenerateTheoreticalCurve(TAVector),
                // which rewrites the ln k column and stores the new fit in lastFit.
                Simplex simp = new Simplex(bdm);

                simp.Minimize();
            }
            else
            {
                // With the order locked, the fixed value becomes the single non-fixed parameter
                // and one fit is made with it, so lastFit is set as it would be after a search.
                TAVector modelconstants = new TAVector(1);
                modelconstants[0] = RxnOrderFixed;
                bdm.SetNonFixedParameters(modelconstants);
                bdm.GenerateTheoreticalCurve();
            }
            // Coefficient 0 is the intercept and coefficient 1 the slope of ln k against 1/T, with
            // T in kelvin.
            linearFit = bdm.Poly();
            Slope = linearFit.Coefficients[1];
            Intercept = linearFit.Coefficients[0];
            // These span every temperature in the source matrix, not just the conversion window.
            TempMax = bdm.TempMax;
            TempMin = bdm.TempMin;

            OutputParameters[iASTMMethod].Scalar.SetValue("E2041-08");
            OutputParameters[iFitError].Value = bdm.CalculateRSqr();

            // The Arrhenius slope is -Ea/R, so Ea = -slope * R with R = 8.31451 J/(mol K). For
            // example, a slope of -12000 gives about 99774.
            ActivationEnergy = -Slope * 8.31451;

            // The intercept is ln A. Log10PreExpFactor multiplies A by 60 before taking log10, so
            // A = 1e10 gives log10(6e10), about 10.778.
            LnPreExpFactor = Intercept;
            PreExpFactor = Math.Exp(Intercept);
            Log10PreExpFactor = Math.Log10(PreExpFactor / (1.0 / 60.0));

            TAVector final = bdm.GetNonFixedParameters();

            FractionalReactionOrder = final[0];

            // This solves k = A exp(-Ea/(R T)) for the T at which k equals halfFactor. With Ea =
            // 100000 and A = 1e10, ln(1.925e-14) is about -31.58, which gives T of about 380.8 K
            // and a stored value of about 107.7 °C.
            double tHalf = -ActivationEnergy / (8.31451 * Math.Log(halfFactor / PreExpFactor));
            HalfLife60MinTemp = tHalf + -273.15;

            // The zone is tagged with the model id and marked deletable only when it is created.
            // fillOutputZone rewrites its points on every run.
            if (bdOutoutZone == null)
            {
                bdOutoutZone = bdm.createOutputZone(MatrixInputData.InputZone.File);
                bdOutoutZone.ScalarPool[AnalysisScalarIds.RelatedAnalysis].SetValue(_model.Id);
                ((IResultsZoneEx)bdOutoutZone).CanDelete = true;
            }
            bdm.fillOutputZone(bdOutoutZone);
        }

        #region Implementation of IAnalysisStep

        public override IAnalysisInputParametersForm InputParametersForm
        {
            // The form is created on first access and cached for later calls.
            get { return inputParametersForm ?? (inputParametersForm = new BDKineticsInputParametersForm(_model as BDKineticModel)); }
        }
        #endregion

        #region Model parameter accessors
        /// <summary>
        /// Input slots: 0 and 1 hold the conversion limits, 2 the interval count, 3 the lock flag
        /// (any nonzero int locks the order) and 4 the fixed order.
        /// </summary>
        private double ConvMin { get { return _model.InputParameters[0].Value; } }

        private double ConvMax { get { return _model.InputParameters[1].Value; } }

        private int NumIntervals
        {
            get { return _model.InputParameters[2].Scalar.GetInt(); }
            set { _model.InputParameters[2].Scalar.SetValue(value); }
        }

        private Boolean LockRxnOrder { get { return _model.InputParameters[3].Scalar.GetInt() != 0; } }

        private double RxnOrderFixed { get { return _model.InputParameters[4].Value; } }

        /// <summary>
        /// Slot 1 holds the fitted slope and slot 0 the intercept. The getters read OutputValue
        /// while the setters write the scalar.
        /// </summary>
        private double Slope
        {
            get { return _model.Parameters[1].OutputValue; }

            set { _model.Parameters[1].Scalar.SetNumericValue(value); }
        }

        private double Intercept
        {
            get { return _model.Parameters[0].OutputValue; }

            set { _model.Parameters[0].Scalar.SetNumericValue(value); }
        }

        public double FractionalReactionOrder
        {
            get { return _model.OutputParameters[1].Value; }

            set { _model.OutputParameters[1].Scalar.SetNumericValue(value); }
        }

        public double ActivationEnergy
        {
            get { return _model.OutputParameters[2].Value; }

            set { _model.OutputParameters[2].Scalar.SetNumericValue(value); }
        }

        private double LnPreExpFactor
        {
            get { return _model.OutputParameters[3].Value; }

            set { _model.OutputParameters[3].Scalar.SetNumericValue(value); }
        }

        private double Log10PreExpFactor
        {
            get { return _model.OutputParameters[4].Value; }

            set { _model.OutputParameters[4].Scalar.SetNumericValue(value); }
        }

        public double PreExpFactor
        {
            get { return _model.OutputParameters[5].Value; }

            set { _model.OutputParameters[5].Scalar.SetNumericValue(value); }
        }

        public double HalfLife60MinTemp
        {
            get { return _model.OutputParameters[6].Value; }

            set { _model.OutputParameters[6].Scalar.SetNumericValue(value); }
        }
        #endregion

        #region IHasKinetics Members

        /// <summary>
        /// Reads the same slot as FractionalReactionOrder. As with the other IHasKinetics setters
        /// here, assigning throws NotSupportedException.
        /// </summary>
        public double ReactionOrderN
        {
            get
            {
                return _model.OutputParameters[1].Value;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Always 0, because this model has a single order n.
        /// </summary>
        public double ReactionOrderM
        {
            get
            {
                return 0;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public double TempMin { get; set; }

        public double TempMax { get; set; }

        public ReactionModel ReactionModel
        {
            get
            {
                return ReactionModel.NthOrder;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds one row per grid temperature, with five columns addressed by the ind constants. It
    /// implements ISimplexClient with the order n as its only parameter, and each fit regresses
    /// column indRateConst on indInvTemp.
    /// </summary>
    internal class BDMatrix : TAMatrix, ISimplexClient
    {
        internal double TempMax { get; set; }
        internal double TempMin { get; set; }

        /// <summary>
        /// All three variables must be present before any row is filled.
        /// </summary>
        private readonly Guid[] BDInputVars = new Guid[] { VariableConstants.Temperature,
                                                           AnalysisThermalVariableConstants.ReactionUnreacted,
                                                           AnalysisThermalVariableConstants.ReactionRate };

        internal const int indTemp = 0;
        internal const int indInvTemp = 1;
        internal const int indLnRate = 2;
        internal const int indLnUnReact = 3;
        internal const int indRateConst = 4;
        private readonly double mlnPtFive = -1 * Math.Log(0.5);

        private List<Guid> varIds = new List<Guid>
                {
                    VariableConstants.Temperature,
                    AnalysisThermalVariableConstants.RateConstant,
                     AnalysisThermalVariableConstants.HalfLife,
                    VariableConstants.OneOverK,
                     AnalysisThermalVariableConstants.LnRateConstant
                };

        private Polynomial lastFit;

        internal BDMatrix(ResultsMatrix rmSrc, double convMin, double convMax, int numIntervals) : base(numIntervals, 5)
        {
            // If a variable is missing or any spline cannot be built, no rows are written here and
            // TempMin and TempMax stay 0.
            if (rmSrc.ContainsVariables(new List<Guid>(BDInputVars)))
            {
                CubicSpline convToTemp;
                CubicSpline tempToUnreact;
                CubicSpline tempToRate;
                if (analysisHelper.BuildInterpolateMatrix(rmSrc, AnalysisThermalVariableConstants.ReactionConversion, VariableConstants.Temperature, out convToTemp))
                {
                    if (analysisHelper.BuildInterpolateMatrix(rmSrc, VariableConstants.Temperature, AnalysisThermalVariableConstants.ReactionUnreacted, out tempToUnreact))
                    {
                        if (analysisHelper.BuildInterpolateMatrix(rmSrc, VariableConstants.Temperature, AnalysisThermalVariableConstants.ReactionRate, out tempToRate))
                        {
                            // Grid temperatures are evenly spaced between the temperatures at the
                            // two conversion limits. For example, 150 and 200 with 6 intervals
                            // give a step of 10 and rows at 150, 160, ..., 200.
                            double convMinTemp = convToTemp.Interpolate(convMin);
                            double convMaxTemp = convToTemp.Interpolate(convMax);
                            double interval = (convMaxTemp - convMinTemp) / (numIntervals - 1);
                            for (int i = 0; i < numIntervals; i++)
                            {
                                double tempPoint = convMinTemp + (i * interval);
                                this[i, indTemp] = tempPoint;
                                // Converts to kelvin before inverting. A temperature of exactly
                                // -273.15 would divide by zero, so that row gets NaN instead.
                                double invTemp = tempPoint != -273.15 ? 1 / (tempPoint - -273.15) : double.NaN;
                                this[i, indInvTemp] = invTemp;
                                // Math.Log gives -Infinity for a zero interpolated value and NaN
                                // for a negative one, and either value then enters the fit.
                                this[i, indLnRate] = Math.Log(tempToRate.Interpolate(tempPoint));
                                this[i, indLnUnReact] = Math.Log(tempToUnreact.Interpolate(tempPoint));
                                // From rate = k * unreacted^n, ln k = ln rate - n ln unreacted.
                                // This first pass uses n = 1, and updateNFactor rewrites the
                                // column for other orders.
                                this[i, indRateConst] = this[i, indLnRate] - (1.0 * this[i, indLnUnReact]); //baked in n=1
                            }
                            int tempIndex = rmSrc.GetVariableIndex(VariableConstants.Temperature);
                            double maxT = double.MinValue;
                            double minT = double.MaxValue;
                            for (int i = 0; i < rmSrc.PointCount; i++)
                            {
                                double currentTemp = rmSrc.GetDouble(tempIndex, i);
                                if (currentTemp < minT) minT = currentTemp;
                                if (currentTemp > maxT) maxT = currentTemp;
                            }
                            TempMin = minT;
                            TempMax = maxT;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the latest fit, or null until a GenerateTheoreticalCurve overload has run.
        /// </summary>
        public Polynomial Poly()
        {
            return lastFit;
        }
        private double nFactor;
        /// <summary>
        /// Rewrites the ln k column of every row for order nFac, fits it against 1/T and returns
        /// the fit's error. The caller's out argument receives the fit.
        /// </summary>
        internal double updateNFactor(double nFac, out Polynomial p)
        {
            for (int i = 0; i < RowCount; i++) this[i, indRateConst] = this[i, indLnRate] - (nFac * this[i, indLnUnReact]);
            p = new Polynomial(this, indInvTemp, indRateConst, 2);
            Statistics s = new Statistics(this, indInvTemp, indRateConst);
            return p.Error;
        }

        /// <summary>
        /// Reads the column as last written, so the result reflects the last order passed to
        /// updateNFactor.
        /// </summary>
        internal double CalculateRSqr()
        {
            Statistics s = new Statistics(this, indInvTemp, indRateConst);
            return s.Regression;
        }

        /// <summary>
        /// Adds the zone to the file and sets its ramp type, name and variables inside one
        /// transaction. No points are added here.
        /// </summary>
        internal IResultsZone createOutputZone(IResultsFile rf)
        {
            IResultsZone rz = rf.AddZone(ProcedureType.AnalysisThermal, true, false, false, false);
            using (Transaction t = Transaction.On(rz))
            {
                rz.RampType = (int)AnalysisThermalRampType.BDKinetics;
                rz.Name = analysisHelper.AnalysisThermalRampTypeString(AnalysisThermalRampType.BDKinetics);
                ResultsMatrix bdMatrix = rz.Matrix;
                foreach (Guid id in varIds) bdMatrix.AddVariable(id);
            }
            return rz;
        }

        /// <summary>
        /// Resizes the zone to RowCount points and overwrites each one. Here k = exp(ln k) and the
        /// half-life is ln 2 / k, so ln k = -4.605 gives k of about 0.01 and a half-life of about
        /// 69.3.
        /// </summary>
        internal void fillOutputZone(IResultsZone rz)
        {
            ResultsMatrix bdMatrix = rz.Matrix;
            using (Transaction t = Transaction.On(bdMatrix))
            {
                bdMatrix.PointCount = RowCount;
                for (int i = 0; i < RowCount; i++)
                {
                    bdMatrix.SetValue(VariableConstants.Temperature, i, this[i, indTemp], FromExperiment.Yes);
                    double rateConstant = Math.Exp(this[i, indRateConst]);
                    double halfLife = mlnPtFive / rateConstant;
                    bdMatrix.SetValue(AnalysisThermalVariableConstants.RateConstant, i, rateConstant, FromExperiment.Yes);
                    bdMatrix.SetValue(AnalysisThermalVariableConstants.HalfLife, i, halfLife, FromExperiment.Yes);
                    bdMatrix.SetValue(VariableConstants.OneOverK, i, this[i, indInvTemp], FromExperiment.Yes);
                    bdMatrix.SetValue(AnalysisThermalVariableConstants.LnRateConstant, i, this[i, indRateConst], FromExperiment.Yes);
                }
            }
        }

        #region ISimplexClient Memebers

        public int Iterations
        {
            get;
            set;
        }

        /// <summary>
        /// Uses modelConstants[0] as the trial order and stores the resulting fit in lastFit.
        /// </summary>
        public void GenerateTheoreticalCurve(TAVector modelConstants)
        {

            double nFactor = modelConstants[0];
            updateNFactor(nFactor, out lastFit);
        }

        public double CalculateStandardError()
        {
            // Returns NaN before any fit has been made.
            return lastFit != null ? lastFit.Error : double.NaN;
        }

        public void UpdateProgressIndicators(double value)
        {
            Iterations++;
        }

        /// <summary>
        /// This setter ignores its value, and Accepted and Aborted always report false.
        /// </summary>
        public AnalysisStepTerminationReason TerminationReason { set { } }

        public Boolean Accepted { get { return false; } }

        public Boolean Aborted { get { return false; } }

        public int NonFixedParameterCount { get { return 1; } }

        /// <summary>
        /// Stores the order that GetNonFixedParameters returns and that the parameterless
        /// GenerateTheoreticalCurve fits with.
        /// </summary>
        public void SetNonFixedParameters(TAVector modelConstants)
        {
            nFactor = modelConstants[0];
        }

        public TAVector GetNonFixedParameters()
        {
            TAVector temp = new TAVector(1);
            temp[0] = nFactor;
            return temp;
        }

        /// <summary>
        /// DoAnalysis relies on this overload after SetNonFixedParameters when the order is locked.
        /// </summary>
        public void GenerateTheoreticalCurve()
        {
            GenerateTheoreticalCurve(GetNonFixedParameters());
        }
        #endregion
    }
}
