/*
 * Builds a model whose step is a TGAAutoStep and exposes that step's options, view and input line
 * color as its own properties. Each property reads or writes the current step directly, so nothing
 * is stored on the model itself.
 */
using CalroVex.CommonComponents.General;
using System.Drawing;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    public class TGAAutoModel : AnalysisModel, ITGAAutoOptionsHandler
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="definition"></param>
        public TGAAutoModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        /// <summary>
        /// Override CreateStep to make a TGAAutoStep
        /// </summary>
        /// <param name="stepDefinition"></param>
        /// <returns></returns>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new TGAAutoStep(this, stepDefinition);
        }

        public TGAAutoOptions TGAOptions
        {
            // This needs Step to be a TGAAutoStep, as CreateStep produces; for any other step the
            // as-cast yields null and the access throws NullReferenceException.
            get { return (Step as TGAAutoStep).TGAOptions; }
            set { (Step as TGAAutoStep).TGAOptions = value; }
        }

        public IAnalyseableView View
        {
            get { return (Step as TGAAutoStep).View; }
            set { (Step as TGAAutoStep).View = value;}
        }

        public Color InputLineColor
        {
            get { return (Step as TGAAutoStep).InputLineColor; }
            set { (Step as TGAAutoStep).InputLineColor = value; }
        }
    }
}
