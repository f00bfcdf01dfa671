/*
 * Code-behind for a repeated creep step editor whose constructors build a BaseAresStepViewModel
 * for an ARES-G2 or ARES-G3 instrument before loading the XAML. ToString turns the current state
 * of the named controls into a text summary. Unlike the other step views here, it derives from
 * BaseView and offers no thumbnail text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.Controls;
using CalroVex.TartUI.AresWPFProcedureViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Step
{
    /// <summary>
    /// Interaction logic for StepRepeatedCreepView.xaml
    /// </summary>
    public partial class StepRepeatedCreepView : BaseView
    {
        public StepRepeatedCreepView()
        {
          this.InitializeComponent();
        }

        public StepRepeatedCreepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            this.ViewModel = new BaseAresStepViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public StepRepeatedCreepView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
        {
            this.ViewModel = new BaseAresStepViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }

        #region Overrides of Object

        /// <summary>
        /// Writes one line per setting in a fixed order: the environment block, then torque or
        /// stress together with the multiplication checkbox on a single line, then creep, recovery
        /// time, repeats and displacement start.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append(this.EnvironmentalBlock.ToString());
            sb.AppendLine();
            sb.Append(this.TorqueStressCombo.ToString());
            sb.Append(this.MultiplicationChk.ToString());
            sb.AppendLine();

            // The multiplier and its repeat count appear only when the multiplication checkbox is
            // checked.
            if (this.MultiplicationChk.IsChecked.Value)
            {
                sb.Append(this.ValueMultiplier.ToString());
                sb.AppendLine();
                sb.Append(this.MultiplyNumRepeats.ToString());
                sb.AppendLine();                
            }

            sb.Append(this.ProcedureCreep.ToString());
            sb.AppendLine();
            sb.Append(this.RecoveryTime.ToString());
            sb.AppendLine();
            sb.Append(this.NumberRepeats.ToString());
            sb.AppendLine();
            sb.Append(this.DisplacementStartChk.ToString());
            sb.AppendLine();
            // The termination block is added last, with no trailing line break, and only while WPF
            // reports it as visible.
            if (this.StepTerminationBlock.IsVisible)
            {
                sb.Append(this.StepTerminationBlock.ToString());
            }
            return sb.ToString();
        }

        #endregion
    }
}
