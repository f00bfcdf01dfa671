/*
 * Peak-integration model for crystallization kinetics that exposes its crystallization settings as
 * typed properties. Each property reads a fixed position in InputParameters or OutputParameters,
 * so those positions must match the order of the model definition's parameters. The two mode
 * properties read an integer scalar and cast it to an enum without range checks. Its steps are
 * KineticsCrystallizationStep, which reads these properties while building its results.
 */
using System.Diagnostics;
using System.Windows.Forms;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using TANotificationCenter;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    #region Model
    public class KineticsCrystallizationModel : PeakIntegrationModel
    {
        /// <summary>
        /// Positions 21 to 26 in InputParameters; each property below reads one of them.
        /// </summary>
        private const int indCrystallinityMinimum = 21;
        private const int indCrystallinityMaximum = 22;
        private const int indCrystallizationEnthalpy = 23;
        private const int indCrystallizationCalcMode = 24;
        private const int indConversionStepType = 25;
        private const int indReferenceConversion = 26;
        
        /// <summary>
        /// Public so the step and others can read the normalized peak enthalpy at output position
        /// 4.
        /// </summary>
        public const int IndPeakEnthalpyNormalized = 4;

        public KineticsCrystallizationModel(AnalysisModelDefinition definition) : base(definition)
        {
            Trace.WriteLine("KineticsCrystallizationModel");
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new KineticsCrystallizationStep(this, stepDefinition);
        }

        public double CrystallinityMinimum
        {
            get
            {
                return InputParameters[indCrystallinityMinimum].Value;
            }
        }
        public double CrystallinityMaximum
        {
            get
            {
                return InputParameters[indCrystallinityMaximum].Value;
            }
        }
        public double CrystallizationEnthalpy
        {
            get
            {
                return InputParameters[indCrystallizationEnthalpy].Value;
            }
        }
        /// <summary>
        /// Casts the stored integer to the enum; a value outside the defined members is returned as
        /// is.
        /// </summary>
        public CrystallizationCalcMode CrystallizationCalcMode
        {
            get
            {
                int i = InputParameters[indCrystallizationCalcMode].Scalar.GetInt();
                return (CrystallizationCalcMode)i;
            }
        }
        public ConvOutputMode ConversionStepType
        {
            get
            {
                int i = InputParameters[indConversionStepType].Scalar.GetInt();
                return (ConvOutputMode)i;
            }
        }
        public double ReferenceConversion
        {
            get
            {
                return InputParameters[indReferenceConversion].Value;
            }
        }

        /// <summary>
        /// Used by the step as the numerator of the enthalpy-based crystallinity ratio.
        /// </summary>
        public double PeakEnthalpyNormalized
        {
            get
            {
                return OutputParameters[KineticsCrystallizationModel.IndPeakEnthalpyNormalized].Value;
            }
        }
    }
    #endregion
}
