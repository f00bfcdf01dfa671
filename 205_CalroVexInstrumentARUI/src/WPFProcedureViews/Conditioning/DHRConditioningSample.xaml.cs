namespace CalroVex.InstrumentARUI.WPFProcedureViews.Conditioning
{
    using System.Collections.Generic;
    using System.Text;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARUI.ViewModels;
    using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
    using CalroVex.VelroLio.Controls;
    using CalroVex.VelroLio.SupportClasses.ViewModels;

    /// <summary>
    ///     Interaction logic for DHRConditioningSample.xaml.
    /// </summary>
    public partial class DHRConditioningSample : BaseView
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DHRConditioningSample" /> class. 
        /// </summary>
        public DHRConditioningSample()
        {
            // Only builds the visual tree; no view model is assigned here, so bindings stay
            // unresolved until one is set.
            this.InitializeComponent();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DHRConditioningSample" /> class. 
        /// </summary>
        /// <param name="doc">the SimpleResults Doc</param>
        /// <param name="scalars">the scalar scalars from the SimpleResults Doc</param>
        /// <param name="limits">limits</param>
        /// <param name="instrument">the InstrumentAr instance</param>
        public DHRConditioningSample(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            // The view model is assigned before InitializeComponent so the named controls already
            // have it when the XAML loads.
            base.ViewModel = new BaseDHRProcedureViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }
        #endregion

        #region Public methods

        /// <summary>
        ///     Returns a <see cref="System.String" /> that represents the current <see cref="System.Object" />.
        /// </summary>
        /// <returns>A <see cref="System.String" />
        ///     that represents the current <see cref="System.Object" />.
        /// </returns>
        public override string ToString()
        {
            // Builds a text summary in layout order: environment, wait, preshear, equilibration,
            // each checkbox line ending in a newline.
            StringBuilder sb = new StringBuilder();

            // "Environmental condition" part
            sb.Append(this.EnvironmentalBlock.ToString());
            sb.Append("\n");
            
            // "Wait" group
            sb.Append(this.WaitForChk.ToString());
            sb.Append("\n");
            
            // IsChecked is a nullable bool; .Value throws if the checkbox is ever left in the
            // indeterminate state.
            if (this.WaitForChk.IsChecked.Value)
            {
                // No newline follows, so the next group's text runs straight on from the combo's
                // text.
                sb.Append(this.NormalSuper.ToString());
            }

            // "Preshear" group
            sb.Append(this.PreshearChk.ToString());
            sb.Append("\n");
            
            if (this.PreshearChk.IsChecked.Value)
            {
                sb.Append(this.PreshearSuper.ToString());
                
                // Only the time entry is written; the velocity, rate, torque and stress entries
                // never appear in the summary.
                sb.Append(this.ProcedurePreshearTime.ToString());
                sb.Append("\n");

                // Expander
                if (this.PreshearAdvancedExpander.IsVisible)
                {
                    // Label and combo share one line, separated by a space, as a label and value
                    // pair.
                    sb.Append(this.Link_ARZeroSpeedAfterPreshear2_D.ToString());
                    sb.Append(" ");
                    sb.Append(this.Link_ARZeroSpeedAfterPreshear2_L.ToString());
                    sb.Append("\n");
                    sb.Append(this.VelocityText.ToString());
                    sb.Append("\n");
                    // The advanced lines appear only while the expander is actually shown, so the
                    // summary depends on the current display state.
                    sb.Append(this.MotorBlock.ToString());                    
                }                
            }

            // "Equilibration" group
            sb.Append(this.equilibrationChk.ToString());
            sb.Append("\n");
            
            // Same nullable rule as the other checkboxes: an indeterminate state throws here.
            if (this.equilibrationChk.IsChecked.Value)
            {
                sb.Append(this.ArProcedureEquilibrationTime.ToString());
            }
            
            // There is no trailing newline after the equilibration time.
            return sb.ToString();
        }
        #endregion
    }
}
