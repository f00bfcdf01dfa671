/*
 * Builds the plain-text summary of the humidity conditioning settings. The injecting constructor
 * creates a BaseDHRProcedureViewModel before the XAML elements are initialized. ToString writes
 * the control type label followed by the selected Set, Increment or Sweep radio. It then writes
 * the humidity command and equilibration settings. The extra step settings are added only when
 * ViewModel reports control type 2.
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
    /// Interaction logic for DHRConditioningHumidity.xaml
    /// </summary>
    public partial class DHRConditioningHumidity : BaseView
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DHRConditioningHumidity()
        {
            InitializeComponent();
        } // end constructor

        /// <summary>
        /// Non default constructor.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="scalars"></param>
        /// <param name="limits"></param>
        /// <param name="instrument"></param>
        public DHRConditioningHumidity(IResultsDoc doc,
                                    ScalarBucket scalars,
                                    List<ILimitsPool> limits,
                                    IInstrumentAr instrument)
        {
            // The view model is created first so it exists while InitializeComponent builds the
            // XAML elements.
            this.ViewModel = new BaseDHRProcedureViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        } // end constructor

        #endregion Construction

        #region Methods

        /// <summary>
        /// Override the TAControl ToString to produce our custom string required for the procedure ToString.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(ArProcedureHumidityControlTypeLabel.ToString());
            sb.Append(" ");

            // The radios are tested in order: Set, then Increment, and Sweep is written when
            // neither is checked. A null IsChecked on Set or Increment makes .Value throw.
            if (SetRadio.IsChecked.Value)
            {
                sb.Append(SetRadio.ToString());
            }
            else if (IncrementRadio.IsChecked.Value)
            {
                sb.Append(IncrementRadio.ToString());
            }
            else
            {
                sb.Append(SweepRadio.ToString());
            }
            sb.AppendLine();

            sb.Append(ProcedureHumidityCmd.ToString());
            sb.AppendLine();
            // The equilibration time and HumidityChk share one line, separated by a space.
            sb.Append(ArProcedureHumidityEquilibrationTime.ToString());
            sb.Append(" ");
            sb.Append(HumidityChk.ToString());
            sb.AppendLine();

            // Only control type 2 appends the step, step time, end humidity, motor and estimated
            // time lines. For other values, the text stops after the equilibration line with a
            // trailing line break.
            if (ViewModel.ValidatableProperties["ArProcedureHumidityControlType"].ValueAsInt == 2)
            {
                sb.Append(ArProcedureHumidityStep.ToString());
                sb.AppendLine();
                sb.Append(ArProcedureHumidityStepTime.ToString());
                sb.AppendLine();
                sb.Append(ProcedureEndHumidityCmd.ToString());
                sb.AppendLine();
                sb.Append(MotorChkBox.ToString());
                sb.AppendLine();
                // ProcedureEstimatedTime has no line break after it, so in the type 2 case the
                // text ends without a newline.
                sb.Append(ProcedureEstimatedTime.ToString());
            }

            return sb.ToString();
        } // ToString

        #endregion Methods //
    } // end class
}
