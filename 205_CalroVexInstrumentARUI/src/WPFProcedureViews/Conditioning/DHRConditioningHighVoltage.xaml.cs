/*
 * Builds the plain-text summary of the high-voltage conditioning settings shown in this view. The
 * injecting constructor creates a BaseDHRProcedureViewModel from the results document, scalars,
 * limits and instrument; the parameterless one does not assign ViewModel itself. ToString first
 * reads the Basic/Advanced radio state. It then reads integer values from
 * ViewModel.ValidatableProperties to pick which controls' text is written, one setting per line.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CalroVex.VelroLio.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.InstrumentARUI.ViewModels;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for DHRConditioningHighVoltage.xaml
    /// </summary>
    public partial class DHRConditioningHighVoltage : BaseView
    {
        #region Construction


        /// <summary>
        /// Default constructor for designer.
        /// </summary>
        public DHRConditioningHighVoltage()
        {
            InitializeComponent();
        } // end constructor

        /// <summary>
        /// Constructor with results doc injection.
        /// </summary>
        /// <param name="doc">IResultsDoc</param>
        public DHRConditioningHighVoltage(IResultsDoc doc,
                                    ScalarBucket scalars,
                                    List<ILimitsPool> limits,
                                    IInstrumentAr instrument)
        {
            // The view model is assigned before InitializeComponent, so it is already set while
            // the XAML-declared elements are created.
            this.ViewModel = new BaseDHRProcedureViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        } // end constructor
        #endregion Construction

        
        #region Methods

        /// <summary>
        /// Override the TAControl ToString to produce our custom string required for the procedure ToString.
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            StringBuilder sb = new System.Text.StringBuilder();

            // IsChecked is a bool?, and .Value throws InvalidOperationException when it is null;
            // false writes the AdvancedRadio text instead.
            if (BasicRadio.IsChecked.Value)
            {
                sb.Append(BasicRadio.ToString());
            }
            else
            {
                sb.Append(AdvancedRadio.ToString());
            }
            sb.AppendLine();

            // A test type of exactly 1 selects the wave-based listing; any other value (for
            // example 0 or 2) falls to the else branch, which lists the fixed voltage, AC voltage,
            // frequency, timing and motor trigger.
            if (ViewModel.ValidatableProperties["ProcedureERTestType"].ValueAsInt == 1)
            {
                sb.Append(ProcedureERWaveTypeLabel.ToString());
                sb.Append(" ");
                sb.Append(Link_ProcedureERWaveType__L.ToString()); 
                sb.Append("\n");
                sb.Append(AppliedVoltageRange.ToString());
                sb.Append("\n");
                // A burst type of 1 lists the burst fields using the "1"-suffixed range and timing
                // controls; any other value lists AppliedACRange, ElectroFreqRange and
                // ContinuousRadio instead.
                if (ViewModel.ValidatableProperties["ProcedureERBurstType"].ValueAsInt == 1)
                {
                    sb.Append(ProcedureERBurstEndVoltage.ToString());
                    sb.Append("\n");
                    sb.Append(AppliedACRange1.ToString());
                    sb.Append("\n");
                    sb.Append(ElectroFreqRange1.ToString());
                    sb.Append("\n");
                    sb.Append(ProcedureHVDelayTime1.ToString());
                    sb.Append("\n");
                    sb.Append(ProcedureHVOnTime1.ToString());
                    sb.Append("\n");
                    sb.Append(ProcedureERBurstDelay.ToString());
                    sb.Append("\n");
                    sb.Append(SpecifyBurstCountRadio.ToString());
                    sb.Append("\n");
                    sb.Append(ProcedureERBurstCount.ToString());
                    sb.Append("\n");
                    // The duty cycle line is written only for wave types above 4: a value of 5
                    // adds it, while 4 leaves it out and the motor trigger line follows the burst
                    // count directly.
                    if (ViewModel.ValidatableProperties["ProcedureERWaveType"].ValueAsInt > 4)
                    {
                        sb.Append(ProcedureERDutyCycle.ToString()); sb.Append("\n");
                    }
                    // MotorTriggerCheck is written here and in the non-wave branch, but not in the
                    // continuous (non-burst) branch.
                    sb.Append(MotorTriggerCheck.ToString()); sb.Append("\n");

                }
                else
                {
                    sb.Append(AppliedACRange.ToString());
                    sb.Append("\n");
                    sb.Append(ElectroFreqRange.ToString());
                    sb.Append("\n");
                    sb.Append(ContinuousRadio.ToString());
                    sb.Append("\n");
                }
            }
            else
            {
                sb.Append(ProcedureERVoltage.ToString()); sb.Append("\n");
                sb.Append(ProcedureERACVoltage.ToString()); sb.Append("\n");
                sb.Append(ProcedureERFrequency.ToString()); sb.Append("\n");

                sb.Append(ProcedureHVDelayTime.ToString()); sb.Append("\n");
                sb.Append(ProcedureHVOnTime.ToString()); sb.Append("\n");
                sb.Append(MotorTriggerCheck.ToString()); sb.Append("\n");
            }
            // Every branch ends with "\n" after its last control, so the returned text always ends
            // with a newline.
            return sb.ToString();
        } // ToString

        #endregion Methods //
    } // end class
} // nmamespace
