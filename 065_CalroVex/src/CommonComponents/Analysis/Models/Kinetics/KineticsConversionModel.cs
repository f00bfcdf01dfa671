using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    public class KineticsConversionModel : PeakIntegrationModel
	{
		#region local definitions 

        /// <summary>
        /// These indices must match the order of the input parameters in the model definition.
        /// </summary>
        private const int indConversionStepType = 21;    // read only having no setter use to access
        private const int indReferenceConversion = 22;   // read only having no setter use to access
        private const int indConversionLimitType = 23;    // read only having no setter use to access
        private const int intReactionEnthalpy = 24;    // read only having no setter use to access
        private const int indReactionInitial = 25;    // read only having no setter use to access
        private const int indReactionFinal = 26;    // read only having no setter use to access
        private const int indEnthalpyLimitType = 27;    // read only having no setter use to access

		/// <summary>
		/// These output slot indices are also used by KineticsConversionStep to copy the values
		/// into the zone's scalar pool.
		/// </summary>
		public const int IndConversionTemp = 99;
		public const int IndConversionHeatingRate = 100;
		
		#endregion

		public KineticsConversionModel(AnalysisModelDefinition definition) : base(definition) { }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new KineticsConversionStep(this, stepDefinition);
        }

		// ConversionStepType - the type of data curve analysis performed
		public ConvOutputMode ConversionStepType { get { return (ConvOutputMode)InputParameters[indConversionStepType].Scalar.GetInt(); } }

		// ReferenceConversion - only has value if the analysis type is iso_conversion/conversion@rate
		public double ReferenceConversion { get { return InputParameters[indReferenceConversion].Value; } }

		// ConversionLimitType - used to determine how to find the limits
		public ConversionLimitMode ConversionLimitType { get { return (ConversionLimitMode)InputParameters[indConversionLimitType].Scalar.GetInt(); } }

		// EnthalpyReaction - only has value if the limit type is kineticsEnthalpyLimit
		public double ReactionEnthalpy { get { return InputParameters[intReactionEnthalpy].Value; } }

		// ReactionInitial - only has value if the limit type is kineticsMaxLimit
		public double ReactionInitial { get { return InputParameters[indReactionInitial].Value; } }

		// ReactionFinal - only has value if the limit type is kineticsMaxLimit
		public double ReactionFinal { get { return InputParameters[indReactionFinal].Value; } }

		// ReactionLimitType - determines if the reaction is measured from the rxn start or rxn end
		public EnthalpyLimitMode EnthalpyLimitType { get { return (EnthalpyLimitMode)InputParameters[indEnthalpyLimitType].Scalar.GetInt(); } }

		// ConversionTemp - the conversion temperature of the curve
		public double ConversionTemp
		{
		    // This is NaN unless the resolved output mode is an isothermal mode that could compute
		    // it.
		    get { return OutputParameters[IndConversionTemp].Value; }
		    set { OutputParameters[IndConversionTemp].Value = value; }
		}
		
		// ConversionHeatingRate - the conversion heating rate of the curve
        public double ConversionHeatingRate
		{
		    // This is NaN unless the resolved output mode is a ramp mode, and it is in the time
		    // units of column 2, without the per-minute scaling used for the threshold checks.
		    get { return OutputParameters[IndConversionHeatingRate].Value; }
		    set { OutputParameters[IndConversionHeatingRate].Value = value; }
		}


    }
}
