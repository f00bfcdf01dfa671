/*
 * Code-behind for a procedure view that builds either a DMA or a non-DMA view model from the
 * results data, then turns the settings shown on screen into text. The constructor that takes the
 * results document stores the DMA flag, creates the matching view model and then loads the XAML.
 * ToString later reads control visibility and view model properties to decide which control
 * summaries to join together.
 */
using CalroVex.VelroLio.Controls;
using System.Text;
using System.Windows.Controls.Primitives;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.ViewModels;
using System.Windows;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Other
{
    /// <summary>
    /// Interaction logic for DHROtherDETA.xaml
    /// </summary>
    public partial class DHROtherDETA : BaseView
    {
        /// <summary>
        /// Loads the XAML only; no view model is assigned here.
        /// </summary>
        public DHROtherDETA()
        {
            InitializeComponent();
        }

        public DHROtherDETA(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument, bool isDMA = false)
        {
            // The flag is set once at construction, because the property has only a getter, and it
            // picks which view model type backs this view.
            IsDMA = isDMA;
            if (IsDMA)
            {
                ViewModel = new DHROtherDETADMAViewModel(doc, scalars, limits, instrument);
            }
            else
            {
                ViewModel = new DHROtherDETAViewModel(doc, scalars, limits, instrument);
            }
            // The view model is assigned before the XAML is loaded, so it is already in place when
            // the controls are created.
            InitializeComponent();
        }

        public bool IsDMA { get; }

        /// <summary>
        /// Builds the summary by appending the ToString text of each visible section in screen
        /// order; the text starts with a single space, and only some entries are followed by a line
        /// break.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(" ");
            sb.Append(this.EnvironmentControl.ToString());

            // The sampling-rate combo is included only when both it and its Sampling container are
            // visible.
            if (this.Sampling.IsVisible)
            {
                if (this.Link_ProcedureSamplingRateType_E.IsVisible)
                {
                    sb.Append(this.Link_ProcedureSamplingRateType_E.ToString());
                }
            }

            if (this.DMAParameters.IsVisible)
            {
                sb.Append(this.Link_ArProcedureOscillationControlledVariable_E.ToString());
                sb.Append(this.Link_ProcedureFrequencyType_E.ToString());
            }
            sb.Append(this.ProcedureDETAVoltage.ToString());
            sb.AppendLine();
            sb.Append(this.FreqCombo.ToString());
            sb.AppendLine();
            if (this.LogPanel.IsVisible)
            {
                sb.Append(this.DielectricFreqRange.ToString());
                sb.AppendLine();
                sb.Append(this.ProcedureFrequencyPointsPerDecade.ToString());
                sb.AppendLine();
            }
            if (this.LinearPanel.IsVisible)
            {
                sb.Append(this.DielectricFreqRange2.ToString());
                sb.AppendLine();
                sb.Append(this.Link_ProcedureFrequencyLinearPointCountType_E.ToString());
            }
            if (this.DiscretePanel.IsVisible)
            {
                sb.Append(this.DiscreteGrid.ToString());
                sb.AppendLine();
            }
            sb.Append(this.DetaAverageModeOptions.ToString());
            // Only one of series and parallel is written: if series is not checked, the parallel
            // radio is appended.
            if (this.seriesRadio.IsChecked.Value)
            {
                sb.Append(this.seriesRadio.ToString());
                sb.AppendLine();
            }
            else
            {
                sb.Append(this.ParallelRadio.ToString());
                sb.AppendLine();
            }

            if (this.DMAOptions.IsVisible)
            {

                if (this.StrainAdvanced.IsVisible)
                {
                    // The controlled-variable value chooses between strain and stress: a value
                    // above 1, such as 2, writes the strain block, while 0 or 1 writes the stress
                    // block, and each panel must also be visible.
                    if (this.ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariable"].ValueAsInt > 1)
                    {
                        sb.Append(this.StrainBlock.ToString());
                    }
                }
                if (this.StressAdvanced.IsVisible)
                {
                    if (this.ViewModel.ValidatableProperties["ArProcedureOscillationControlledVariable"].ValueAsInt < 2)
                    {
                        sb.Append(this.StressBlock.ToString());
                    }
                }
                sb.Append(this.TimeBlock.ToString());

                sb.Append(this.WaveBlock.ToString());
                sb.Append(this.SaveImage.ToString());
                sb.Append(this.HarmonicBlock.ToString());

                // The controlled block is skipped whenever linear geometry mode is on, even if
                // ControlledFlow is visible.
                if (!this.ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value)
                {
                    if (this.ControlledFlow.IsVisible)
                    {
                        sb.Append(this.ControlledBlock.ToString());
                    }
                }
            }
            // The step block is always written, whatever panels are visible.
            sb.Append(this.StepBlock.ToString());


            return sb.ToString();
        }
    }
}
