/*
 * Base step shared by the creep-ringing fits: it supplies starting estimates, the effective
 * inertia of the measuring system and the derived output values. During initialisation,
 * BespokeInitializationPrologue reads the instrument or transducer inertia and the geometry
 * factors from the results file. It stores a modified inertia scaled by stress and strain
 * constants. GuessStartParameters then estimates the modulus and viscosities from the tail and
 * first peak of the data into protected fields, which subclasses refine and copy into their
 * parameters. Subclasses call SetOutputParameters after generating a curve to fill three outputs
 * from two viscosities and a modulus.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
#pragma warning disable 659

namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    /// <summary>
    /// implement the creep ringing step of the creep ringing models
    /// </summary>
    public class CreepRingingStep: RheologyWizardStep
    {
        /// <summary>
        ///     calculated creep ringing viscosity.
        /// </summary>
        protected double ElasticModulus;
        /// <summary>
        /// Viscosity is the total estimated from the tail slope; SolventViscosity and
        /// PolymericViscosity split it. Subclasses read and overwrite all four fields in their own
        /// guesses.
        /// </summary>
        protected double Viscosity;
        protected double SolventViscosity;
        protected double PolymericViscosity;

        #region constructor
        public CreepRingingStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }
        #endregion

        #region override methods
        #region private functions

        protected override void GuessStartParameters()
        {
            // Averages column 1 over the last n0 = min(rows, 20) rows and takes the reciprocal as
            // the modulus guess; a mean compliance of 0.01 gives G = 100.
            var sum = 0.0;
            var rowCount = matrix.RowCount;

            var n0 = Math.Min(rowCount, 20);
            for (var i = rowCount - 1; i >= rowCount - n0; --i)
            {
                sum += matrix[i, 1];
            }
            sum /= n0;

            ElasticModulus = 1.0 / sum;
            // Viscosity is the reciprocal of the slope that Statistics reports over the same n0
            // points; half of it is the default solvent share.
            var stats = new Statistics(matrix, 0, 1, n0);
            Viscosity = 1.0 / stats.Slope;
            SolventViscosity = Viscosity / 2.0;

            // With a first peak at time tp, the solvent viscosity becomes 2·I·sqrt(G/I − π²/tp²),
            // using the raw instrument inertia rather than ModifiedInertia. For I = 1, G = 100 and
            // tp = 0.5, rhs ≈ 39.48 and ηs ≈ 15.56.
            var peak = FirstPeakTime;
            if (!double.IsNaN(peak))
            {
                var rhs = Math.Pow(Math.PI, 2) / (peak * peak);
                if (((1.0 * ElasticModulus) / _inertia) > rhs && ElasticModulus > 0 && _inertia > 0)
                {
                    var sq1 = (1.0 * ElasticModulus) / _inertia;
                    SolventViscosity = 2.0 * _inertia * Math.Sqrt(sq1 - rhs);
                }

            }
            // The polymeric viscosity is computed before the clamps. Each value below NearZero is
            // then raised to twice NearZero, independently of the others.
            PolymericViscosity = Viscosity - SolventViscosity;
            if (ElasticModulus < AnalysisConstants.NearZero) ElasticModulus = 2.0 * AnalysisConstants.NearZero;
            if (Viscosity < AnalysisConstants.NearZero) Viscosity = 2.0 * AnalysisConstants.NearZero;            
            if (PolymericViscosity < AnalysisConstants.NearZero) PolymericViscosity = 2.0 * AnalysisConstants.NearZero;            
            if (SolventViscosity < AnalysisConstants.NearZero) SolventViscosity = 2.0 * AnalysisConstants.NearZero;            
        }

        protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
        {
            // Inertia is worked out only when base initialisation succeeds.
            var success = base.BespokeInitializationPrologue(zone, variables);
            if (success)
            {
                ModifiedInertia = 0.001;
                var main = (IResultsZoneMain)zone;
                Guid key = Guid.Empty;
                // The instrument inertia is preferred over the transducer inertia; if neither
                // scalar is in the pool, the inertia starts at 0.
                var pool = ((InstrumentGeneral.IHasOptions)main.File).Options.ScalarPool.MainBucket;
                if (pool.Contains(_instrumentInertiaId)) key = _instrumentInertiaId;
                else if (pool.Contains(_transducerInertiaId)) key = _transducerInertiaId;
                var inertia = 0.0;
                if (!key.Equals(Guid.Empty))
                {
                    inertia = pool[key].GetDouble();
                }
                _inertia = inertia;

                // When the geometry exposes factors, its inertia factor is added to the instrument
                // value.
                var geometry = ((InstrumentGeneral.IHasGeometry)main.File).Geometry as InstrumentGeneral.IGeometryScalars;
                if (geometry != null)
                {
                    var inertiaFactor = geometry.GetFactor(_inertiaId);
                    _inertia += inertiaFactor;
                }
                ModifiedInertia = _inertia;
                if (geometry != null)
                {
                    // CalcType is read by reflection; a value of 1 selects the linear stress and
                    // strain constants.
                    var stresscalctype = (int)geometry.GetType().GetProperty("CalcType").GetValue(geometry, null);
                    var linearMode = stresscalctype == 1; //if stress mode we are the linear variant

                    var stressConstant = geometry.GetFactor(linearMode ? _linearStressConstantId : _stressConstantId);
                    double strainConstant;
                    // If the geometry factors vary, the strain constant comes from the first rate
                    // factor of the data matrix; otherwise it comes from the geometry.
                    if (geometry.FactorsVary)
                    {
                        strainConstant = linearMode ? main.Matrix.GetFirstLinearRateFactor() : main.Matrix.GetFirstRateFactor();
                    }
                    else
                    {
                        strainConstant = geometry.GetFactor(linearMode ? _linearStrainConstantId : _strainConstantId);
                    }
                    // ModifiedInertia = (instrument inertia + geometry inertia) · stress constant
                    // / strain constant. This is the value every subclass formula uses as I.
                    ModifiedInertia *= stressConstant;
                    ModifiedInertia /= strainConstant;
                }
            }
            return success;
        }
        #endregion

        /// <summary>
        /// Work out time of first peak so we can calculate our values.
        /// </summary>
        /// 
        private double FirstPeakTime
        {
            // Returns the time of the first row, from index 3 to RowCount − 4, whose column 1
            // value has no greater value among the three rows on either side; ties still count as
            // a peak. With fewer than seven rows, or no such row, it returns NaN, which
            // GuessStartParameters treats as no peak.
            get
            {
                var retVal = double.NaN;
                for (var i = 3; i < matrix.RowCount - 3 && double.IsNaN(retVal); i++)
                {
                    var compare = matrix[i, 1];
                    var time = matrix[i, 0];
                    //see if i is a peak
                    var isPeak = true;
                    for (var j = i - 3; j <= i + 3; j++)
                    {
                        if (j == i) continue;
                        if (matrix[j, 1] > compare)
                        {
                            isPeak = false; //it's not a peak
                        }
                    }
                    if (isPeak)
                    {
                        retVal = time;
                    }

                }
                return retVal;
            }
        }

        #region Private members
        private const int JIndex = 0;
        private const int NVIndex = 1;
        private const int N0Index = 2;
        private readonly Guid _instrumentInertiaId = new Guid(" 6594D858-7E8D-402c-8554-12377D9F33C0");
        private readonly Guid _transducerInertiaId = new Guid(" e1de7826-c914-413d-a4c1-b8d9e1d5e4c8");
        private readonly Guid _inertiaId = new Guid(" 2DAD9EBD-BDAE-4839-9BD4-44C39E65F684");
        private readonly Guid _stressConstantId = new Guid(" E4FEA4E5-A210-4f38-B6B2-0A28B2137A9C");
        private readonly Guid _strainConstantId = new Guid(" EDE68290-5170-4e8c-9A1C-2EF75318268A");
        private readonly Guid _linearStressConstantId = new Guid(" 0F9B889A-A649-40c1-A6C2-5B227E936B55");
        private readonly Guid _linearStrainConstantId = new Guid(" E5AA36F6-A44D-4ead-9ADA-6AA3298D31F9");
        private double _inertia;
        protected double ModifiedInertia;
        #endregion
        #endregion

        /// <summary>
        /// Computes muZero = (1/g)·(eta2/(eta1+eta2))², tauZero = (eta1/eta2)·(eta1+eta2) and the
        /// zero-shear viscosity eta1+eta2, written to outputs 0, 1 and 2. The 1e35 sentinel
        /// replaces muZero when g or the sum is below NearZero, and replaces tauZero when eta2 is
        /// below NearZero. For eta1 = eta2 = 2 and g = 4 the outputs are 0.0625, 4 and 4.
        /// </summary>
        protected void SetOutputParameters(double eta1, double eta2, double g)
        {
            var muZero = ((g < AnalysisConstants.NearZero) || ((eta1 + eta2) < AnalysisConstants.NearZero)) ? 1.0E+35 : (1.0 / g) * (eta2 / (eta1 + eta2)) * (eta2 / (eta1 + eta2));
            var tauZero = (eta2 < AnalysisConstants.NearZero) ? 1.0E+35 : (eta1 / eta2) * (eta1 + eta2);
            var zeroSheerVisc = (eta1 + eta2);
            OutputParameters[0].Value = muZero;
            OutputParameters[2].Value = zeroSheerVisc;
            OutputParameters[1].Value = tauZero;
        }
    }
}
