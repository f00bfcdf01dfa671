/*
 * Fits the Kamal rate law r = (k1 + k2·α^m)(1 − α)^n to isothermal conversion data. CreateMatrix
 * settles the conversion range and builds a kamalKineticsMatrix over the input zone's results. The
 * matrix's Initialize picks the parameters to optimize and seeds their guesses. After the base
 * step solves it, Solve copies the solution into the parameter outputs, and SetOutputParameters
 * derives −1/RT and the logarithms of k1 and k2. The matrix adds a penalty to the fit error
 * whenever a parameter leaves its allowed range.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    public class KamalKineticsStep : IsoKineticsWizardStep {
        // Output parameter indices
        private const int iNegOneOverRT = 3;
        private const int iArrheniusLnK = 4;
        private const int iArrheniusLnK1 = 5;

        // Solution vector parameter indices
        private const int iKamalK1 = 0;
        private const int iKamalK2 = 1;

        /// <summary>
        /// Typed view over the shared KinMatrix; a read gives null if another matrix type is
        /// stored.
        /// </summary>
        private kamalKineticsMatrix kamalMat {
            get { return KinMatrix as kamalKineticsMatrix; }
            set { KinMatrix = value; }
        }

        public KamalKineticsStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition) {
            _defaultModelNameLabelVisibility = true;
        }
        /// <summary>
        /// Rebuilds the kinetics matrix to match output parameters, etc.
        /// Isoconversional fits have a different interface for creating and
        /// recalculating the matrix, so this function will throw an exception
        /// if called.
        /// </summary>
        /// <returns></returns>
        public override KineticsMatrix RebuildKineticsMatrix() {
            // Always throws; callers use the overload that takes a results matrix.
            throw new NotImplementedException(Resources.IsoArrheniusStep_RebuildKineticsMatrix_KamalKineticsStep_RebuildKineticsMatrix___not_valid);
        }

        /// <summary>
        /// Rebuilds the kinetics matrix for isoconversional fits.
        /// </summary>
        /// <param name="rmSrc">the original results matrix.</param>
        /// <returns></returns>
        public KineticsMatrix RebuildKineticsMatrix(ResultsMatrix rmSrc) {
            // Uses the last output values and only recalculates the new matrix over rmSrc and the
            // current conversion bounds, with no fit.
            TAVector solVec = buildSolutionVector();

            kamalKineticsMatrix newMat = new kamalKineticsMatrix(this, rmSrc, ConvMin, ConvMax);
            newMat.Recalculate(solVec);
            return newMat;
        }

        /// <summary>
        /// kineticsRange runs first because the matrix is built from the ConvMin and ConvMax that
        /// it may reset. Unlike the Arrhenius step, no parameters are locked here.
        /// </summary>
        public override void CreateMatrix() {
            kineticsRange(((IResultsZoneMain)resultsZone).Matrix, AnalysisThermalVariableConstants.ReactionConversion);
            kamalMat = new kamalKineticsMatrix(this, ((IResultsZoneMain)resultsZone).Matrix, ConvMin, ConvMax);
            kamalMat.Initialize();
        }
        public override IAnalysisInputParametersForm InputParametersForm {
            // Created once on first access and reused.
            get { return inputParametersForm ?? (inputParametersForm = new IsoKineticsCommonInputParametersForm(_model)); }
        }

        protected override void SetOutputParameters() {
            base.SetOutputParameters();
            // Computes −1/(R·T) with T in kelvin: 150 gives T = 423.15 K and a result of about
            // −2.842e-4. A NaN temperature gives NaN.
            OutputParameters[iNegOneOverRT].Value = -1.0 / (IsoTemperature + 273.15) / 8.31451;
            // Math.Log yields NaN for a negative rate constant and negative infinity for zero.
            OutputParameters[iArrheniusLnK].Value = Math.Log(Parameters[iKamalK2].OutputValue);
            OutputParameters[iArrheniusLnK1].Value = Math.Log(Parameters[iKamalK1].OutputValue);
        }

        internal class kamalKineticsMatrix : KineticsMatrix {
            /// <summary>
            /// The loops below run over the first NumParam step parameters, so the step needs at
            /// least four.
            /// </summary>
            internal const int NumParam = 4; // # of parameters in the model
            internal const int iK1Param = 0;
            internal const int iK2Param = 1;
            internal const int iNParam = 2;
            internal const int iMParam = 3;
            
            internal kamalKineticsMatrix(KamalKineticsStep step, ResultsMatrix rmSrc, double convMin, double convMax)
                : base(step, rmSrc, convMin, convMax) {
                CalcType = KineticsType.IsoRate;
            }

            /// <summary>
            /// Unlike the other constructor, this one does not set CalcType.
            /// </summary>
            internal kamalKineticsMatrix(TAVector paramVector, int npts, double maxTime, double convMin, double convMax)
                : base(paramVector, npts, maxTime, convMin, convMax) {
            }

            private KamalKineticsStep KamalStep {
                get { return modelStep as KamalKineticsStep; }
            }

            // Initial guesses used for the parameters the solver is free to optimize.
            readonly List<double> GuessList = new List<double>() {1e-5, 1, 1.2, 1.2 };

            /// <summary>
            /// Each unlocked parameter joins calcList. Only Free ones are reset to their guess
            /// (1e-5 for k1, 1 for k2, 1.2 for n and m), so other unlocked statuses start from
            /// their current value, and locked ones stay fixed at theirs.
            /// </summary>
            public override void Initialize() {
                calcList.Clear();
                SolutionVector = new TAVector(NumParam);
                for (int i = 0; i < NumParam; i++) {
                    if (KamalStep.Parameters[i].InputStatus != AnalysisCalculatedParameterInputStatus.Locked)
                        calcList.Add(i);
                    if (KamalStep.Parameters[i].InputStatus == AnalysisCalculatedParameterInputStatus.Free)
                        KamalStep.Parameters[i].Scalar.SetNumericValue(GuessList[i]);
                    SolutionVector[i] = KamalStep.Parameters[i].Scalar.GetNumericValue();
                }
            }
            public IsoModelType ModelType {
                get;
                set;
            }

            /// <summary>
            /// Copies the solution into the parameter outputs and reports success whatever the base
            /// solver did.
            /// </summary>
            public override bool Solve() {
                base.Solve();

                for (int i = 0; i < NumParam; i++)
                    KamalStep.Parameters[i].OutputValue = SolutionVector[i];
                return true;
            }

            /// <summary>
            /// Reads conversion from column 1 and writes the rate to column 3; no temperature term
            /// enters. With the default guesses at α = 0.5, 0.5^1.2 ≈ 0.4353, so r ≈ (1e-5 +
            /// 0.4353) × 0.4353 ≈ 0.1895.
            /// </summary>
            protected override void calcFromSolutionVector() {
                double k1 = SolutionVector[iK1Param];
                double k2 = SolutionVector[iK2Param];
                double n = SolutionVector[iNParam];
                double m = SolutionVector[iMParam];

                for (int i = 0; i < RowCount; i++) {
                    double ca = this[i, 1];
                    // At α < 0 the rate is set to 0 and at α = 0 it is k1, which avoids α^m with a negative m.
                    double r = ca < 0.0 ? 0.0 : ca == 0.0 ? k1 : (k1 + k2 * Math.Pow(ca, m)) * Math.Pow((1.0 - ca), n);
                    this[i, 3] = r;
                }

            }
            /// <summary>
            /// Adding 1e5 when any parameter is outside its range makes such solutions score far
            /// worse, steering the optimizer back.
            /// </summary>
            public override double CalculateStandardError() {
                double rslt = base.CalculateStandardError();
                if (ParametersOutOfRange) {
                    rslt += 1e5;
                }
                return rslt;
            }
            /// <summary>
            /// Writes each solution value into its parameter's output as a side effect and stops at
            /// the first one out of range, leaving later outputs unchanged.
            /// </summary>
            bool ParametersOutOfRange {
                get {
                    for (int i = 0; i < NumParam; i++) {
                        KamalStep.Parameters[i].OutputValue = SolutionVector[i];
                        if (KamalStep.Parameters[i].OutputValueOutOfRange) {
                            return true;
                        }
                    }
                    return false;
                }
            }
        }
    }
}
