/*
 * Fits the Maxwell creep-ringing response: underdamped here, and overdamped when a subclass
 * overrides IsOverdamped. The model class only creates steps of this type. GuessStartParameters
 * keeps the base class estimates of modulus and polymeric viscosity and copies them into whichever
 * parameters are free. GenerateTheoreticalCurve checks that inertia and viscosity are usable and
 * that the damping regime matches. It then writes compliance into column 1 of the output matrix,
 * or the 1e35 sentinel on every row, and publishes derived outputs.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;

#pragma warning disable 659

namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    /// <summary>
    /// This is the model (the analysis model) these concrete creep ringing models
    /// incorporate the particular parameters with a multistep supplied from the wizard step.
    /// </summary>
    public class CreepRingingMaxwellUnderdampedModel : AnalysisModel
    {
        #region constructor
        public CreepRingingMaxwellUnderdampedModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CreepRingingMaxwellUnderdampedStep(this, stepDefinition);
        }
        #endregion
    }
    /// <summary>
    /// implement the creep ringing maxwell underdamped step.
    /// </summary>
    public class CreepRingingMaxwellUnderdampedStep : CreepRingingStep
    {
        /// <summary>
        /// False gives sin/cos; the overdamped subclass returns true for sinh/cosh and the reversed
        /// regime test.
        /// </summary>
        protected virtual bool IsOverdamped { get { return false; } }

        #region private members

        /// <summary>
        /// Positions of modulus and polymeric viscosity in Parameters, matching the reads as 0 and
        /// 1 in the curve.
        /// </summary>
        private const int ElasticModulusIndex = 0;
        private const int PolymericViscosityIndex = 1;
        #endregion
        #region Constructor
        public CreepRingingMaxwellUnderdampedStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }
        #endregion

        #region override methods
        #region private functions
        protected override void GuessStartParameters()
        {
            base.GuessStartParameters();
            // No Maxwell-specific search is done; only free parameters receive the base guesses.
            if (Parameters[PolymericViscosityIndex].IsFree)
            {
                Parameters[PolymericViscosityIndex].OutputValue = PolymericViscosity;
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
            //here need to use the generated parameters elasticModulus,solventViscosity to generate
            //x = 0 to matrix.RowCount, and y = theory curve values.
            //so copy the original x, generate the theoretical curve y values
            var elasticModulus = Parameters[0].OutputValue;
            var polymericViscosity = Parameters[1].OutputValue;
            var matrixRows = outputMatrix.RowCount;
            var polymericViscSquared = polymericViscosity*polymericViscosity;
            var success = false;
            // Guards the later divisions by I, ηp and ηp².
            if (ModifiedInertia > AnalysisConstants.NearZero && polymericViscSquared > AnalysisConstants.NearZero)
            {
                // omega = G²/(4ηp²) is the squared decay rate and omega1 = G/I the squared natural
                // frequency. omega2 = sqrt|omega1 − omega| is the ringing frequency.
                var omega = Math.Pow(elasticModulus,2) / (4.0 * polymericViscSquared);
                var omega1 = elasticModulus/ ModifiedInertia;
                // Requires G / I > G² / (4 ηp²) when underdamped, and the reverse when overdamped,
                // so the square root for omega2 is real.
                if (IsOverdamped ? omega > omega1 : omega1 > omega)
                {
                    var omega2 = Math.Sqrt(Math.Abs(omega1 - omega));
                    // Both names are reused: omega becomes G/ηp, twice the decay rate, and omega1
                    // becomes G/ηp − ηp/I. The next test keeps omega1 away from zero because the
                    // curve divides by it.
                    omega = (elasticModulus * 1.0) / polymericViscosity;
                    omega1 = omega - (polymericViscosity/ ModifiedInertia);
                    if (Math.Abs(omega1) > AnalysisConstants.NearZero)
                    {
                        for (var i = 0; i < matrixRows; i++)
                        {
                            var temperature = double.NaN;
                            var rel = outputMatrix[i, 0];
                            var angle = omega2 * rel;
                            // An exponent above 700 would overflow Exp and gives the sentinel with
                            // no further terms. Below −700 the transient is dropped and the value
                            // reduces to (t − I·omega1/G)/ηp, that is t/ηp − I/ηp² + 1/G.
                            var exponential = -(rel * omega) / 2.0;
                            if (exponential > 700.0) temperature = 1.0E+35;
                            else
                            {
                                if (exponential < -700.0) temperature = 0.0;
                                else
                                {
                                    // The transient is −e^(−G·t/(2ηp))·[cos(omega2 t) + sin(omega2
                                    // t)·(G/ηp − 3ηp/I)·G/(2ηp·omega2·omega1)]. At t = 0 it is −1,
                                    // so after adding 1 both the scaled term and t are 0 and J(0)
                                    // = 0.
                                    temperature = IsOverdamped ? Math.Sinh(angle) : Math.Sin(angle);
                                    temperature *= omega - (3.0 * polymericViscosity / ModifiedInertia);
                                    temperature /= omega1;
                                    temperature *= elasticModulus / (2.0 * polymericViscosity * omega2);
                                    temperature += (IsOverdamped ? Math.Cosh(angle) : Math.Cos(angle));
                                    temperature *= -Math.Exp(exponential);
                                }
                                temperature += 1;
                                temperature *= (-ModifiedInertia * omega1) / elasticModulus;
                                temperature += rel;
                                temperature /= polymericViscosity;
                            }

                            outputMatrix[i, 1] = temperature;
                        }
                        success = true;
                    }
                }
            }

            if (!success)
            {
                for (var i = 0; i < matrixRows; i++) outputMatrix[i, 1] = 1.0E+35;
            }
            // Passing 0 as eta1 gives 1/G as output 0, 0 as output 1 and ηp as the zero-shear
            // viscosity.
            SetOutputParameters(0.0, polymericViscosity, elasticModulus);
        }
        #endregion
        #endregion
    }
}
