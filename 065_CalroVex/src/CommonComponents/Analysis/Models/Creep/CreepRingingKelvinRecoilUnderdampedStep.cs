/*
 * Fits the Kelvin creep-ringing response with an added instantaneous compliance: underdamped here,
 * and overdamped through an IsOverdamped override in a subclass. The model class only creates
 * steps of this type. GuessStartParameters takes the base estimates and sets the solvent viscosity
 * just below or above critical damping. It then seeds the free parameters, taking the compliance
 * from the first row of the output matrix. GenerateTheoreticalCurve writes compliance into column
 * 1 of the output matrix, or the 1e35 sentinel throughout when inertia is near zero or the damping
 * regime does not match, and then publishes outputs.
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
    public class CreepRingingKelvinRecoilUnderdampedModel : AnalysisModel
    {
        #region constructor
        public CreepRingingKelvinRecoilUnderdampedModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new CreepRingingKelvinRecoilUnderdampedStep(this, stepDefinition);
        }
        #endregion
    }

    /// <summary>
    /// implement the Kelvin Underdamped Step
    /// </summary>
    public class CreepRingingKelvinRecoilUnderdampedStep : CreepRingingStep
    {
        #region Private Members
        /// <summary>
        /// Order of modulus, solvent viscosity and instantaneous compliance in Parameters;
        /// GenerateTheoreticalCurve reads the same positions as 0, 1 and 2.
        /// </summary>
        private const int ElasticModulusIndex = 0;
        private const int SolventViscosityIndex = 1;
        private const int InstantaneousComplianceIndex = 2;
        #endregion
        /// <summary>
        /// False selects sin/cos and a 0.9 factor; the overdamped subclass returns true for
        /// sinh/cosh and a 1.1 factor.
        /// </summary>
        protected virtual bool IsOverdamped { get { return false; } }
        #region Constructor
        public CreepRingingKelvinRecoilUnderdampedStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }
        #endregion
        #region
        protected override void GuessStartParameters()
        {
            // After the base estimates, the solvent viscosity is set to 0.9 or 1.1 times critical
            // damping 2·sqrt(I·G). With I = 1 and G = 100, critical damping is 20, so the guess is
            // 18 underdamped or 22 overdamped.
            base.GuessStartParameters();
            //have to work out our own guesses.
            SolventViscosity = Math.Sqrt(4.0*ModifiedInertia*ElasticModulus)*(IsOverdamped?1.1:0.9);
            // temp = ηs/(2I) is the decay rate. Comparing its square with G/I decides whether the
            // response oscillates.
            var temp = (SolventViscosity*0.5)/ModifiedInertia;
            var test = Math.Pow(temp,2);
            // If the overdamped guess would still oscillate, the viscosity is raised to 2.5 · I ·
            // sqrt(G / I).
            if (IsOverdamped && (ElasticModulus/ModifiedInertia) > test)
            {
                SolventViscosity = Math.Sqrt(ElasticModulus/ModifiedInertia)*ModifiedInertia*2.5;
            }

            if (Parameters[SolventViscosityIndex].IsFree)
            {
                Parameters[SolventViscosityIndex].OutputValue = SolventViscosity;
            }

            if (Parameters[ElasticModulusIndex].IsFree)
            {
                Parameters[ElasticModulusIndex].OutputValue = ElasticModulus;
            }

            if (Parameters[InstantaneousComplianceIndex].IsFree)
            {
                // The compliance guess is column 1 of the first row of the output matrix.
                Parameters[InstantaneousComplianceIndex].OutputValue = outputMatrix[0, 1];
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
            var instantaneousCompliance = Parameters[2].OutputValue;
            var success = false;
            // Guards the division by I; with inertia near zero every row gets the sentinel.
            if (ModifiedInertia > AnalysisConstants.NearZero)
            {
                var temp = (solventViscosity * 0.5)/ModifiedInertia;
                var d = Math.Pow(temp,2);
                var omega = elasticModulus/ModifiedInertia;
                // d is the squared decay rate and omega = G/I the squared natural frequency. The
                // branch must match IsOverdamped so that omega1 is a real square root.
                if (IsOverdamped ? d > omega : d < omega)
                {
                    var omega1 = Math.Sqrt(IsOverdamped ? d - (omega) : (omega) - d);

                    for (var i = 0; i < outputMatrix.RowCount; i++)
                    {
                        double val;
                        var t = outputMatrix[i, 0];
                        var angle = omega1 * t;
                        var expNum = -temp*t;
                        // An exponent above 700 (a negative decay rate) would overflow Exp and
                        // gives the sentinel. Below −700 the transient has died out and the point
                        // equals the instantaneous compliance.
                        if (expNum > 700.0) val = 1.0E+35;
                        else if (expNum < -700) val = instantaneousCompliance;
                        else
                        {
                            // J(t) = J0 − e^(−temp·t)·[cos(omega1 t) + (temp/omega1)·sin(omega1
                            // t)]/G. At t = 0 this is J0 − 1/G.
                            val = (IsOverdamped ? Math.Sinh(angle) : Math.Sin(angle));
                            val *= temp/omega1;
                            val += IsOverdamped ? Math.Cosh(angle) : Math.Cos(angle);
                            val *= -Math.Exp(expNum);
                            val /= elasticModulus;
                            val += instantaneousCompliance;
                        }

                        outputMatrix[i, 1] = val;
                    }
                    success = true;
                }
            }

            if (!success)
            {
                for (var i = 0; i < outputMatrix.RowCount; i++)
                    outputMatrix[i, 1] = 1.0E+35;
            }
            // Passing 0 as eta2 makes SetOutputParameters return 1e35 for output 1 and 0 for
            // output 0 whenever G and ηs clear NearZero. The instantaneous compliance is not
            // passed on.
            SetOutputParameters(solventViscosity, 0.0, elasticModulus);
        }
        #endregion
    }
}
