/*
 * Analysis model whose results are read from the first step's output parameters by fixed positions
 * 1, 4, 5 and 6, with the reaction order always 1. CreateStep makes each step an ASTMKineticsStep
 * bound to this model.
 */
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
    public class ASTMKineticsModel : AnalysisModel
    {
        public ASTMKineticsModel( AnalysisModelDefinition definition )
            : base( definition )
        {
        }

        public double ActivationEnergy { 
            get
        {
            return getOutputParam(1);
        } 
        }

        public double PreExpFactor { 
            get
        {
                return getOutputParam(4);
        } 
        }

        public double TempMin { 
            get
        {
                return getOutputParam(5);
        } 
        }

        public double TempMax { 
            get
        {
                return getOutputParam(6);
        } 
        }

        public int ReactionOrder
        {
            get { return 1; }
        }

        /// <summary>
        /// Positions index the output parameter list of Steps[0], so reordering the step
        /// definition's outputs changes what each property returns.
        /// </summary>
        private double getOutputParam(int index)
        {
            return Steps[0].OutputParameters[index].Value;
        }

        protected override AnalysisStep CreateStep( AnalysisStepDefinition stepDefinition )
        {
            return new ASTMKineticsStep( this, stepDefinition );
        }
    }
}
