/*
 * Builds a plain-text summary of a flow peak-hold procedure view by walking its WPF controls in
 * on-screen order and joining each control's own ToString text. The full constructor creates a
 * BaseDHRFlowViewModel from the results document, scalars, limits and instrument, and ToString
 * later reads that model through ViewModel. Which sections appear depends on control visibility at
 * the moment ToString runs, so the text follows what the user currently sees.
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
    /// Interaction logic for DHRFlowPeakHoldView.xaml
    /// </summary>
    public partial class DHRFlowPeakHoldView : BaseView
    {
        //DO NOT ADD ->  to be used for design time 
        public DHRFlowPeakHoldView()
        {
            InitializeComponent();
        }

        public DHRFlowPeakHoldView(IResultsDoc doc, 
                       ScalarBucket scalars,
                       List<ILimitsPool> limits,                   
                       IInstrumentAr instrument)
        {
            // The view model is assigned before InitializeComponent, so it already exists when the
            // XAML-declared controls are created and wired up.
            ViewModel = new BaseDHRFlowViewModel(doc, scalars, limits,instrument);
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
            dhrFlowView.Append(EnvironmentalBlock.ToString());
            dhrFlowView.Append("\n");

            dhrFlowView.Append(TotalTime.ToString());
            dhrFlowView.Append("\n");

            dhrFlowView.Append(ProcedureCombo.ToString());

            // IsVisible is false for a control that is collapsed, hidden, inside a hidden parent
            // or not rendered, so a view that has never been shown yields only the unconditional
            // environmental, total-time and procedure text above.
            if (InheritChk.IsVisible)
            {
                dhrFlowView.Append(InheritChk.ToString());
                dhrFlowView.Append("\n");
            }

            if (LinearCombo.IsVisible)
            {
                dhrFlowView.Append(LinearCombo.ToString());
            }
            // Unlimited and express options exclude each other here: express text is added only
            // when the unlimited panel is not visible, and if neither is visible nothing follows
            // the linear combo.
            if (UnlimitedModeOptions.IsVisible)
            {
                if (RateAdvanced.IsVisible)
                {
                    dhrFlowView.Append(MotorBlock.ToString());
                }
                

                if(DataAcq.IsVisible)
                {
                    dhrFlowView.Append(TorqueVelocityBlock.ToString());
                    dhrFlowView.Append("\n");
                    // A controlled-variable value of 0 or 1 includes the fast-sampling checkbox; a
                    // value of 2 or more leaves it out.
                    if (ViewModel.ValidatableProperties["ArProcedureFlowControlledVariable"].ValueAsInt < 2)
                    {
                        dhrFlowView.Append(FastSamplingChk.ToString());
                        dhrFlowView.Append("\n");
                    }
                    if (SaveImage.IsVisible)
                    {
                        dhrFlowView.Append(SaveImage.ToString());
                    }
                }

                if (StepTerminationBlock.IsVisible)
                {
                    dhrFlowView.Append(StepTerminationBlock.ToString());
                }
            }
            else if (ExpressModeOptions.IsVisible)
            {
                dhrFlowView.Append(ArDataExpress.ToString());
            }



            return dhrFlowView.ToString();
        }
        #endregion

    }
}
