/*
 * Model for the DSC auto analysis whose option properties pass straight through to its step.
 * CreateStep builds a DSCAutoStep, and BaselinesOnly, DSCOptions and View read and write that
 * step's members. Step must be a DSCAutoStep before any of these is used, since the as-cast
 * otherwise yields null.
 */
using System.Windows.Forms;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    public class DSCAutoModel : AnalysisModel, IDSCAutoOptionsHandler
    {
        public DSCAutoModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        #region IDSCAutoOptionsHandler Implementation

        public bool BaselinesOnly
        {
            get { return (Step as DSCAutoStep).BaselinesOnly; }
            set { (Step as DSCAutoStep).BaselinesOnly = value; }

        }
        public DSCAutoOptions DSCOptions
        {
            get { return (Step as DSCAutoStep).DSCOptions; }
            set { (Step as DSCAutoStep).DSCOptions = value; }
        }

        public IAnalyseableView View
        {
            get { return (Step as DSCAutoStep).View; }
            set { (Step as DSCAutoStep).View = value; }
        }

        #endregion

        /// <summary>
        /// Supplies the step that the properties above read and write.
        /// </summary>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new DSCAutoStep(this, stepDefinition);
        }

    }
}
