/*
 * Code-behind for a WPF view whose ToString turns a dielectric flow ramp step's control settings
 * into multi-line text. The four-argument constructor builds the shared dielectric flow view model
 * from the results document, scalars, limits pools and instrument before the XAML controls exist.
 * ToString writes one line per block in a fixed order. It picks which controls to include from the
 * linear/log radio, the frequency combo index, the series/parallel radio and the ramp range index.
 */
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.Rheology.AR.InstrumentARUI.WPFProcedureViews.Dielectric
{
    /// <summary>
    /// Interaction logic for DHRDielectricFlowRampView.xaml
    /// </summary>
    public partial class DHRDielectricFlowRampView : BaseView
    {
        /// <summary>
        /// Only creates the controls; no ViewModel is assigned here, unlike the four-argument
        /// constructor.
        /// </summary>
        public DHRDielectricFlowRampView()
        {
            this.InitializeComponent();
            
        }
        
        public DHRDielectricFlowRampView(CommonComponents.ResultsHandler.IResultsDoc doc,
            CommonComponents.General.ScalarBucket scalars,
            List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits,
            CommonComponents.InstrumentAR.IInstrumentAr instrument)
        {
            // ViewModel is set before InitializeComponent, so it already exists when the
            // XAML-defined controls are built.
            ViewModel = new BaseDHRDielectricFlowViewModel(doc, scalars, limits, instrument);
            InitializeComponent();
        }
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine(TemperatureBlock.ToString());
            sb.AppendLine(InheritBlock.ToString());
            sb.AppendLine(SoakTimeBlock.ToString());
            sb.AppendLine(WaitBlock.ToString());
            sb.AppendLine(TotalTime.ToString());

            // Sampling Mode 
            if (FlowLinearRampRadio.IsChecked.Value)
            {
                // The linear radio decides this mode line and also, further down, whether
                // ProcedureSampleSuper or PointsPerDecade is written; unchecked means the log
                // ramp.
                sb.AppendLine(FlowLinearRampRadio.ToString());
            }
            else
            {
                sb.AppendLine(FlowLogRampRadio.ToString());
            }

            // Ramp
            sb.AppendLine(RampRange.ToString());

            // Sampling
            if (FlowLinearRampRadio.IsChecked.Value)
            {
                sb.AppendLine(ProcedureSampleSuper.ToString());
            }
            else
            {
                sb.AppendLine(PointsPerDecade.ToString());
            }


            // Voltage
            sb.AppendLine(ProcedureDETAVoltage.ToString());

            // Frequency
            sb.AppendLine(FreqCombo.ToString());
            // Index 0 adds DielectricFreqRange, 1 adds DielectricFreqRange2, and any other index,
            // including -1 when nothing is selected, adds DiscretePanel.
            switch (FreqCombo.SelectedIndex)
            {
                case 0:
                    sb.AppendLine(DielectricFreqRange.ToString());
                    break;
                case 1:
                    sb.AppendLine(DielectricFreqRange2.ToString());
                    break;
                default:
                    sb.AppendLine(DiscretePanel.ToString());
                    break;
            }


            // Average Mode
            sb.AppendLine(DetaAverageModeOptions.ToString());

            // Circuit Mode
            if (SeriesRadio.IsChecked.Value)
            {
                // Both circuit branches prefix the chosen radio's text with the
                // Link_ProcedureDETACircuitMode_D label.
                sb.AppendLine($"{Link_ProcedureDETACircuitMode_D}: {SeriesRadio.ToString()}");
            }
            else
            {
                sb.AppendLine($"{Link_ProcedureDETACircuitMode_D}: {ParallelRadio}");
            }

            // Motor
            if((RampRange.SelectedIndex) < 2) // Not for frequency or temp ramps, motor is not used at all.
            {
                // Written only when RampRange.SelectedIndex is below 2, so an index of 0 or 1
                // includes the motor line and 2 or higher omits it.
                sb.AppendLine(MotorBlock.ToString());
            }

            // Over Sampling
            sb.AppendLine(Oversampling.ToString());

            // Torque
            sb.AppendLine(TorqueVelocityBlock.ToString());

            // The summary always ends with the save-image and step-termination lines.
            sb.AppendLine(SaveImage.ToString());
            sb.AppendLine(StepTerminationBlock.ToString());
            return sb.ToString();
        }

    }
}
