using System;

namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    /// <summary>
    /// This is the model (the analysis model) these concrete creep ringing models
    /// incorporate the particular parameters with a multistep supplied from the wizard step.
    /// </summary>
    public class CreepRingingKelvinUnderdampedModel : AnalysisModel
    {
        #region constructor
        public CreepRingingKelvinUnderdampedModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CreepRingingKelvinUnderdampedStep(this, stepDefinition);
        }
        #endregion
    }

    /// <summary>
    /// implementation of Kelvin undeampled model step
    /// </summary>
    public class CreepRingingKelvinUnderdampedStep : CreepRingingStep
    {
        protected virtual bool IsOverdamped { get { return false; } }
        #region Private Members
        private const int ElasticModulusIndex = 0;
        private const int SolventViscosityIndex = 1;
        #endregion
        #region Constructor
        public CreepRingingKelvinUnderdampedStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }
        #endregion

        #region
        /// <summary>
        /// Sets the solvent viscosity to 0.9 (underdamped) or 1.1 (overdamped) times the critical
        /// damping value sqrt(4 · I · G).
        /// </summary>
        protected override void GuessStartParameters()
        {
            base.GuessStartParameters();
            //have to work out our own guesses.
            SolventViscosity = Math.Sqrt(4.0*ModifiedInertia*ElasticModulus)*(IsOverdamped ? 1.1 : 0.9);
            var temp = (SolventViscosity*0.5)/ModifiedInertia;
            var test = temp*temp;
            if (IsOverdamped && (ElasticModulus/ModifiedInertia) > (test*0.99))
            {
                ElasticModulus = (test*ModifiedInertia)/2.0;
            }

            // Fixed parameters keep their user values; only free ones receive the guesses.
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
            //here need to use the generated parameters elasticModulus,solventViscosity to generate
            //x = 0 to matrix.RowCount, and y = theory curve values.
            //so copy the original x, generate the theoretical curve y values
            var elasticModulus = Parameters[0].OutputValue;
            var solventViscosity = Parameters[1].OutputValue;
            var temp = solventViscosity*0.5/ModifiedInertia;
            var d = Math.Pow(temp, 2);
            var omega = elasticModulus/ModifiedInertia;
            // The curve is evaluated only when the squared damping rate exceeds G / I (overdamped)
            // or falls below it (underdamped); otherwise every point is set to the 1e35 sentinel.
            if (IsOverdamped ? d > omega : omega > d)
            {
                var omega1 = Math.Sqrt(Math.Abs(d - (omega)));

                for (var i = 0; i < outputMatrix.RowCount; i++)
                {
                    double j;
                    var t = outputMatrix[i, 0];
                    var angle = omega1*t;
                    var expNum = -temp*t;
                    // The exponent and angle are capped before the exponential and hyperbolic
                    // functions can overflow a double. A very negative exponent returns the
                    // long-time limit 1/G.
                    if (expNum > 700.0 || angle > 1000.0) j = 1.0E+35;
                    else if (expNum < -700) j = 1.0 / elasticModulus;
                    else
                    {
                        j = (IsOverdamped ? Math.Sinh(angle) : Math.Sin(angle));
                        j *= temp / omega1;
                        j += IsOverdamped ? Math.Cosh(angle) : Math.Cos(angle);
                        j *= -Math.Exp(expNum);
                        j++;
                        j /= elasticModulus;
                    }
                    outputMatrix[i, 1] = j;
                }
            }
            else
            {
                for (var i = 0; i < outputMatrix.RowCount; i++)
                    outputMatrix[i, 1] = 1.0E+35;
            }
            SetOutputParameters(solventViscosity, 0.0, elasticModulus);
        }
        #endregion
    }
}
