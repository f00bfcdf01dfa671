/*
 * Code-behind for a WPF view of a dielectric flow transient step, built the same way as the ramp
 * view and using the same view model type. ToString writes a fixed sequence of control summaries,
 * with ProcedureCombo in place of the ramp and sampling settings. It chooses lines only from the
 * frequency combo index and the series/parallel radio.
 */
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.InstrumentARUI.ViewModels;

namespace CalroVex.Rheology.AR.InstrumentARUI.WPFProcedureViews.Dielectric
{
    /// <summary>
    /// Interaction logic for DHRDielectricFlowTransientView.xaml
    /// </summary>
    public partial class DHRDielectricFlowTransientView : BaseView
    {
        /// <summary>
        /// Only creates the controls; ViewModel is not assigned here.
        /// </summary>
        public DHRDielectricFlowTransientView()
        {
            this.InitializeComponent();
            
        }
        
        public DHRDielectricFlowTransientView(CommonComponents.ResultsHandler.IResultsDoc doc,
            CommonComponents.General.ScalarBucket scalars,
            List<CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits,
            CommonComponents.InstrumentAR.IInstrumentAr instrument)
        {
            // Set before InitializeComponent so the view model exists when the XAML controls are
            // built.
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
            sb.AppendLine(ProcedureCombo.ToString());

            sb.AppendLine(ProcedureDETAVoltage.ToString());
            sb.AppendLine(FreqCombo.ToString());
            // Index 0 adds DielectricFreqRange, 1 adds DielectricFreqRange2, and any other index,
            // including -1 for no selection, adds DiscretePanel.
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
                // When Series is unchecked, the else branch reports ParallelRadio under the same
                // label.
                sb.AppendLine($"{Link_ProcedureDETACircuitMode_D}: {SeriesRadio.ToString()}");
            }
            else
            {
                sb.AppendLine($"{Link_ProcedureDETACircuitMode_D}: {ParallelRadio}");
            }


            // The motor line is written unconditionally here, with no ramp-range check.
            sb.AppendLine(MotorBlock.ToString());
            sb.AppendLine(SaveImage.ToString());
            sb.AppendLine(StepTerminationBlock.ToString());
            return sb.ToString();
        }
    }
}
