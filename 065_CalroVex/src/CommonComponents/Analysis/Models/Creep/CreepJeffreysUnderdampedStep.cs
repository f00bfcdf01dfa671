/*
 * Fits the Jeffreys creep-ringing response, in underdamped form here and in overdamped form
 * through an IsOverdamped switch that a subclass overrides. The model class only builds steps of
 * this type for each step definition. The step takes the base class's starting guesses, then
 * GuessStartParameters searches the solvent viscosity until a damping ratio lands on the wanted
 * side, and copies the guesses into the free parameters. GenerateTheoreticalCurve turns the fitted
 * modulus and two viscosities into compliance values in column 1 of the output matrix, or the 1e35
 * sentinel on every row when the regime does not hold, and then publishes derived outputs through
 * SetOutputParameters.
 */
using System;

namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    /// <summary>
    /// This is the model (the analysis model) these concrete creep ringing models
    /// incorporate the particular parameters with a multistep supplied from the wizard step.
    /// </summary>
    public class CreepRingingJeffreysUnderdampedModel : AnalysisModel
    {
        #region constructor
        public CreepRingingJeffreysUnderdampedModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CreepRingingJeffreysUnderdampedStep(this, stepDefinition);
        }
        #endregion
    }

    /// <summary>
    /// Implementation of Jeffreys Underdamped step.
    /// </summary>
    public class CreepRingingJeffreysUnderdampedStep : CreepRingingStep
    {
        /// <summary>
        /// False selects the oscillating branch throughout this class: cos/sin in the curve and a
        /// damping ratio below 0.9 in the guess search. The overdamped subclass returns true to get
        /// cosh/sinh and a ratio above 1.1.
        /// </summary>
        protected virtual bool IsOverdamped { get { return false; } }
        #region Constructor
        public CreepRingingJeffreysUnderdampedStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }
        #endregion

        /// <summary>
        /// Positions of the modulus and the two viscosities in Parameters; GenerateTheoreticalCurve
        /// reads them back through the same indices.
        /// </summary>
        private const int ElasticModulusIndex = 0;
        private const int PolymericViscosityIndex = 1;
        private const int SolventViscosityIndex = 2;
        #region
        protected override void GuessStartParameters()
        {
            base.GuessStartParameters();
            var originalSolventViscosity = SolventViscosity;
            // The first pass tests the base guesses unchanged. Later passes double the solvent
            // viscosity up to 1e20, then restart from half the original and halve down to 1e-20.
            // If neither sweep succeeds, the original value is restored and the search ends.
            var needToOptimise = true;
            var greaterThanOne = true;
            var finished = false;
            while (!finished)
            {
                if (!needToOptimise) // it might of the first time around
                {
                    if (greaterThanOne)
                    {
                        SolventViscosity *= 2;
                        if (SolventViscosity > 1.0E+20)
                        {
                            SolventViscosity = originalSolventViscosity/2.0;
                            greaterThanOne = false;
                        }
                    }
                    else
                    {
                        SolventViscosity /= 2.0;
                        if (SolventViscosity < 1.0E-20)
                        {
                            SolventViscosity = originalSolventViscosity;
                            finished = true;
                        }
                    }
                }
                needToOptimise = false;

                // lhs is (I·G + ηs·ηp)² / (4·I·ηp·G·(ηs+ηp)). With I = G = ηp = 1 and ηs = 1 it is
                // 4/8 = 0.5, which ends the underdamped search at once. The overdamped search goes
                // on to ηs = 2 (9/12 = 0.75) and ηs = 4 (25/20 = 1.25 > 1.1), where it stops.
                var lhs = (ModifiedInertia*ElasticModulus + (SolventViscosity*PolymericViscosity));
                lhs *= lhs;
                lhs = lhs/(4.0*ModifiedInertia*(PolymericViscosity*ElasticModulus)*(SolventViscosity + PolymericViscosity));
                if (!IsOverdamped)
                {
                    if (lhs < 0.9) finished = true;
                }
                else
                {
                    if (lhs > 1.1) finished = true;
                }
            }

            // Only free parameters take the guesses; fixed ones keep their values.
            if (Parameters[PolymericViscosityIndex].IsFree)
            {
                Parameters[PolymericViscosityIndex].OutputValue = PolymericViscosity;
            }
            if (Parameters[SolventViscosityIndex].IsFree)
            {
                Parameters[SolventViscosityIndex].OutputValue = SolventViscosity;
            }
            if (Parameters[ElasticModulusIndex].IsFree)
            {
                Parameters[ElasticModulusIndex].OutputValue = ElasticModulus;
            }
        }

        /// <summary>
        ///   Generate the theoretical curve
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            //here need to use the generated parameters eta1,eta2 to generate
            //x = 0 to matrix.RowCount, and y = theory curve values.
            //so copy the original x, generate the theoretical curve y values
            var eta1 = Parameters[ElasticModulusIndex].OutputValue;
            var eta2 = Parameters[SolventViscosityIndex].OutputValue;
            var eta = Parameters[PolymericViscosityIndex].OutputValue;
            var matrixRows = outputMatrix.RowCount;
            var success = false;

            // eta3 is the total viscosity. The guard keeps the divisions by I, eta3 and eta
            // finite.
            var eta3 = eta2 + eta;
            if (ModifiedInertia > AnalysisConstants.NearZero && eta3 > AnalysisConstants.NearZero && eta > AnalysisConstants.NearZero)
            {
                // lambda1 is the decay rate and b2 the squared natural frequency. b1 = sqrt|b2 −
                // lambda1²| is the ringing frequency, and Abs lets the overdamped branch share the
                // code.
                var lambda1 = (ModifiedInertia*eta1 + eta2*eta)/(2.0*ModifiedInertia*eta3);
                var lambda1s = Math.Pow(lambda1, 2);
                var c3 = (ModifiedInertia*eta3)/(eta*eta1)*(2.0*lambda1/eta - 1.0/ ModifiedInertia);
                var b2 = (eta*eta1)/(ModifiedInertia*eta3);
                // The frequency needs b2 > lambda1² when underdamped, and the reverse when
                // overdamped; otherwise the curve is the sentinel.
                if (IsOverdamped ? lambda1s > b2 : b2 > lambda1s)
                {
                    var b1 = Math.Sqrt(Math.Abs(b2 - lambda1s));
                    for (var i = 0; i < matrixRows; i++)
                    {
                        double j;
                        var test1 = outputMatrix[i, 0];
                        // An exponent above 700 would overflow Exp, so that point gets the
                        // sentinel. Below −700 the transient is taken as zero and only the flow
                        // part t/eta − c3 remains.
                        var exponent = -(lambda1*test1);
                        if (exponent > 700) j = 1.0E+35;
                        else
                        {
                            var angle = b1*test1;
                            if (exponent < -700) j = 0.0;
                            else
                            {
                                // J(t) = t/eta − c3 + e^(−lambda1·t)·[c3·cos(b1 t) +
                                // (lambda1/b1)(c3 − 1/(lambda1·eta))·sin(b1 t)]. At t = 0 the sine
                                // term vanishes and the c3 terms cancel, giving 0.
                                j = c3 * (IsOverdamped ? Math.Cosh(angle) : Math.Cos(angle));
                                j += (lambda1/b1)*(c3 - 1.0/(lambda1* eta))*(IsOverdamped ? Math.Sinh(angle) : Math.Sin(angle));
                                j *= Math.Exp(exponent);
                            }
                            j += test1/eta;
                            j -= c3;
                        }
                        outputMatrix[i, 1] = j;
                    }
                    success = true;
                }
            }

            // Any failed guard sets every row to 1e35, so no row keeps a value from an earlier
            // call.
            if (!success)
            {
                for (var i = 0; i < matrixRows; i++)
                    outputMatrix[i, 1] = 1.0E+35;
            }
            // The solvent viscosity goes in as eta1, the polymeric viscosity as eta2 and the
            // modulus as g.
            SetOutputParameters(eta2, eta, eta1);
        }
        #endregion
    }
}
