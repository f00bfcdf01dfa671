/*
 * Code-behind for a flow peak hold setup control. Each run-time constructor builds a
 * BaseAresFlowViewModel from the results document, scalars, limit pools and an ARES-G2 or ARES-G3
 * instrument, then loads the XAML. ToString builds a text summary by joining the ToString output
 * of named XAML controls and skipping any control that is hidden, so the summary changes with the
 * current settings.
 */
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Flow
{
    /// <summary>
    /// FlowPeakHoldView.xaml is a user control that allows the user to specify the setup options for a Flow
    /// Step Peak Hold Procedure
    /// </summary>
    public partial class FlowPeakHoldView : BaseView
    {
        #region CONSTRUCTORS
        /// <summary>
        /// This constructor is only for xaml support
        /// </summary>
        public FlowPeakHoldView()
        {
            // The XAML-support constructor creates no view model; only the parameterized
            // constructors build one.
            InitializeComponent();
        }

        /// <summary>
        /// run-time constructor
        /// </summary>
        public FlowPeakHoldView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, ITartInstrument instrument)
        {
            // Can't do following call from XAML because of constructor parameters
            ViewModel = new BaseAresFlowViewModel(doc, scalars, limits, instrument);
            // ViewModel is assigned first so it already exists when InitializeComponent creates
            // the controls declared in XAML.
            InitializeComponent();
        }

        /// <summary>
        /// The same for the ARES-G3 instrument.
        /// </summary>
        public FlowPeakHoldView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, CalroVex.CommonComponents.InstrumentAresG3.ITartInstrument instrument)
        {
            // Builds the same view model type as the G2 overload; only the instrument interface
            // passed in differs.
            ViewModel = new BaseAresFlowViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }
        #endregion CONSTRUCTORS

        /// <summary>
        /// Returns thumbnail view details
        /// </summary>
        public override string ToString()
        {
            // The environmental block and total time always lead the summary, each followed by a
            // line break.
            var sb = new StringBuilder();
            sb.Append(EnvironmentalBlock.ToString());
            sb.Append("\n");
            sb.Append(TotalTime.ToString());
            sb.Append("\n");

            // No line break follows the procedure combo or the linear combo, so the next visible
            // entry continues on the same line.
            sb.Append(ProcedureCombo.ToString());

            if (InheritChk.IsVisible)
            {
                sb.Append(InheritChk.ToString());
                sb.Append("\n");
            }
            if (LinearCombo.IsVisible)
            {
                sb.Append(LinearCombo.ToString());
            }

            // At most one mode panel contributes. The unlimited branch is checked first, and
            // express data is read only when the unlimited panel is hidden; if both are hidden,
            // nothing follows the combos.
            if (UnlimitedModeOptions.IsVisible)
            {
                if (RateAdvanced.IsVisible)
                {
                    sb.Append(MotorBlock.ToString());
                }

                if (DataAcq.IsVisible)
                {
                    sb.Append(TorqueVelocityBlock.ToString());
                    sb.Append("\n");
                    // Fast sampling is listed only while the controlled-variable value is below 2
                    // (for example 0 or 1); a value of 2 or more leaves it out.
                    if (ViewModel.ValidatableProperties["ArProcedureFlowControlledVariable"].ValueAsInt < 2)
                    {
                        sb.Append(FastSamplingChk.ToString());
                        sb.Append("\n");
                    }
                    if (SaveImage.IsVisible)
                    {
                        sb.Append(SaveImage.ToString());
                    }
                }
                if(StepTerminationBlock.IsVisible)
                {
                    sb.Append(StepTerminationBlock.ToString());
                }
            }
            else if (ExpressModeOptions.IsVisible)
            {
                sb.Append(ArDataExpress.ToString());
            }
            return sb.ToString();
        }
    }
}
