/*
 * Gives typed access to an analysis model's parameter lists for TGA conversion kinetics. Its
 * getters read fixed positions in InputParameters and cast the integer scalars to their enums. Two
 * read/write properties use positions 0 and 1 of OutputParameters. Every step this model creates
 * is a KineticsConversionTGAStep.
 */
#region UsingDirectives

using System.Diagnostics;

#endregion

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    /// <summary>
    /// Model for TGA conversion kinetics.
    /// </summary>
    public class KineticsConversionTGAModel : AnalysisModel
    {
        /// <summary>
        /// These are positions in InputParameters, so each getter depends on the model definition
        /// listing the parameters in this order.
        /// </summary>
        private const int indConversionStepType = 0;
        private const int indReferenceConversion = 1;
        private const int indConversionLimitType = 2;
        private const int indReactionInitial = 3;
        private const int indReactionFinal = 4;

        /// <summary>
        /// These are public positions in OutputParameters, used by the ConversionTemp and
        /// ConversionHeatingRate properties below.
        /// </summary>
        public const int IndConversionTemp = 0;

        public const int IndConversionHeatingRate = 1;

        public KineticsConversionTGAModel(AnalysisModelDefinition definition)
            : base(definition)
        {
            Trace.WriteLine("KineticsConversionTGAModel");
        }

        /// <summary>
        /// The base model calls this for each step definition, so every step of this model is a TGA
        /// conversion step bound to it.
        /// </summary>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new KineticsConversionTGAStep(this, stepDefinition);
        }

        public ConvOutputMode ConversionStepType
        {
            get
            {
                // The stored integer is cast straight to the enum, so it has to equal the number
                // of one of the enum's members.
                return (ConvOutputMode)InputParameters[indConversionStepType].Scalar.GetInt();
            }
        }
        public double ReferenceConversion
        {
            get
            {
                return InputParameters[indReferenceConversion].Value;
            }
        }
        public ConversionLimitMode ConversionLimitType
        {
            get
            {
                // The same cast rule applies here: the stored integer must match a
                // ConversionLimitMode value.
                return (ConversionLimitMode)InputParameters[indConversionLimitType].Scalar.GetInt();
            }
        }
        public double ReactionInitial
        {
            get
            {
                return InputParameters[indReactionInitial].Value;
            }
        }
        public double ReactionFinal
        {
            get
            {
                return InputParameters[indReactionFinal].Value;
            }
        }

        public double ConversionTemp
        {
            get
            {
                return OutputParameters[IndConversionTemp].Value;
            }

            set
            {
                OutputParameters[IndConversionTemp].Value = value;
            }
        }

        public double ConversionHeatingRate
        {
            get
            {
                return OutputParameters[IndConversionHeatingRate].Value;
            }

            set
            {
                OutputParameters[IndConversionHeatingRate].Value = value;
            }
        }
    }
}
