/*
 * Builds the plain-text summary of the interfacial pump conditioning settings. The injecting
 * constructor creates a BaseDHRProcedureViewModel before initializing the XAML elements. ToString
 * reads only the controls' checked states, not ViewModel. For each of three radio pairs, it writes
 * the text of the pair's checked member, and otherwise the other member. Lines are separated by
 * "\n".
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
    /// Interaction logic for DHRConditioningInterfacialPump.xaml
    /// </summary>
    public partial class DHRConditioningInterfacialPump : BaseView
    {
        #region Construction


        /// <summary>
        /// Default constructor for designer.
        /// </summary>
        public DHRConditioningInterfacialPump()
        {
            InitializeComponent();
        } // end constructor

        /// <summary>
        /// Constructor with results doc injection.
        /// </summary>
        /// <param name="doc">IResultsDoc</param>
        public DHRConditioningInterfacialPump(IResultsDoc doc,
                                    ScalarBucket scalars,
                                    List<ILimitsPool> limits,
                                    IInstrumentAr instrument)
        {
            // The view model is assigned before InitializeComponent, matching the other
            // conditioning views.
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

            // If ImmediateRadio is not checked, the NextRaedio text is written; a null IsChecked
            // throws from .Value.
            if (ImmediateRadio.IsChecked.Value)
            {
                sb.Append(ImmediateRadio.ToString());
            }
            else
            {
                sb.Append(NextRaedio.ToString());
            }
            sb.Append("\n");
            sb.Append(PumpCycleCheck.ToString());
            sb.Append("\n");

            sb.Append(ProcedureEventDelayTime.ToString());
            sb.Append("\n");

            // Each choice writes its radio text and then its matching value: duration radio with
            // event duration, or volume radio with target volume, never both.
            if (InterfacialPumpDurationRadio.IsChecked.Value)
            {
                sb.Append(InterfacialPumpDurationRadio.ToString());
                sb.Append("\n");
                sb.Append(ARProcedureEventDuration.ToString());
            }
            else
            {
                sb.Append(InterfacialPumpVolumeRadio.ToString());
                sb.Append("\n");
                sb.Append(ARProcedurePumpTargetVolume.ToString());
            }
            // This line break closes whichever duration or volume value was written above.
            sb.Append("\n");
            sb.Append(ArProcedurePumpFlowRate.ToString());
            sb.Append("\n");
            // The flow direction label and the chosen direction share the last line, joined by a
            // space.
            sb.Append(ArProcedurePumpFlowDirectionLabel.ToString());
            sb.Append(" ");

            // When PumpFlowRadio is unchecked, PumpReverseRadio is written; nothing follows it, so
            // the text ends without a newline.
            if (PumpFlowRadio.IsChecked.Value)
            {
                sb.Append(PumpFlowRadio.ToString());
            }
            else
            {
                sb.Append(PumpReverseRadio.ToString());
            }
            return sb.ToString();
        } // ToString

        #endregion Methods //
    } // end class
} // nmamespace
