/*
 * Builds a plain-text summary of a flow temperature-ramp procedure view, writing the temperature
 * settings first and then the procedure, sampling and mode-dependent options. The full constructor
 * wires in a BaseDHRFlowViewModel, the same model type as the peak-hold view. ToString reads only
 * control state such as text, enablement and visibility, not the view model. Unlike the other flow
 * views, it separates lines with AppendLine, which adds Environment.NewLine rather than a bare \n.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.InstrumentARUI.WPFControls;
using CalroVex.VelroLio.Controls;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using System.Windows;
using System.Windows.Media.Animation;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Flow
{
    /// <summary>
    /// Interaction logic for DHRFlowTemperatureRampView.xaml
    /// </summary>
    public partial class DHRFlowTemperatureRampView : BaseView
    {

        //DO NOT ADD ->  to be used for design time 
        public DHRFlowTemperatureRampView()
        {
            InitializeComponent();
        }

        public DHRFlowTemperatureRampView(IResultsDoc doc,
                       ScalarBucket scalars,
                       List<ILimitsPool> limits,
                       IInstrumentAr instrument)
        {
            ViewModel = new BaseDHRFlowViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }

        #region To String
        /// <summary>
        /// ToString for all Flow procedures
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder dhrFlowView = new StringBuilder();

            // The start temperature label is always written, but its value and units follow only
            // when the field is enabled. A disabled field therefore yields the label, a space and
            // then the inherit combo text on the same line.
            dhrFlowView.Append(ProcedureTemp.Text);
            dhrFlowView.Append(" ");
            if (ProcedureTemp.IsEnabled)
            {
                dhrFlowView.Append(ProcedureTemp.Scalar.Value);
                dhrFlowView.Append(" ");
                dhrFlowView.Append(ProcedureTemp.Units);
                dhrFlowView.Append(" ");
            }
            dhrFlowView.Append(InheritTempCombo.ToString());
            dhrFlowView.AppendLine();
            dhrFlowView.Append(EquilibrationTime.ToString());
                     
            // When visible, the wait-for-temperature checkbox stays on the equilibration line,
            // separated by one space, before the line break below.
            if (WaitForTempChk.IsVisible)
            {
                dhrFlowView.Append(" ");
                dhrFlowView.Append(WaitForTempChk.ToString());
                
            }

            dhrFlowView.AppendLine();

            dhrFlowView.Append(TempRampRate.ToString());
            dhrFlowView.AppendLine();

            dhrFlowView.Append(EndTemp.ToString());
            dhrFlowView.AppendLine();

            dhrFlowView.Append(TimeAtEnd.ToString());
            dhrFlowView.AppendLine();

            dhrFlowView.Append(EstimatedTime.ToString());
            dhrFlowView.AppendLine();

            dhrFlowView.Append(ProcedureCombo.ToString());
            dhrFlowView.Append(SampleRateCombo.ToString());


            // As in the other flow views, express data is written only when the unlimited panel is
            // hidden.
            if (UnlimitedModeOptions.IsVisible)
            {
                if (RateAdvanced.IsVisible)
                {
                    dhrFlowView.Append(MotorBlock.ToString());
                }
                // The end-of-step choice is written only inside visible data-acquisition options
                // and gets its own line.
                if (DataAcq.IsVisible)
                {
                    dhrFlowView.Append(EndOfStepCombo.ToString());
                    dhrFlowView.AppendLine();

                    if (SaveImage.IsVisible)
                    {
                        dhrFlowView.Append(SaveImage.ToString());
                    }
                }

                if (StepTerminationBlock.IsVisible)
                {
                    dhrFlowView.Append(StepTerminationBlock.ToString());
                    dhrFlowView.AppendLine();
                }
            }
            else if (ExpressModeOptions.IsVisible)
            {
                dhrFlowView.Append(ExpressData.ToString());
            }



            return dhrFlowView.ToString();
        }
        #endregion

    }
}
