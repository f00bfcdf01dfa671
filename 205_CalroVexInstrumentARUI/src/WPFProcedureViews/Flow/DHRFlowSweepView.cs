/*
 * Builds a plain-text summary of a flow sweep procedure view by appending each relevant WPF
 * control's ToString text in display order. Unlike the peak-hold and ramp views, it creates a
 * DHRFlowSweepViewModel. ToString checks that model's ValidatableProperties and BooleanProperties
 * as well as control visibility and checkbox state. The result reflects the controls' state at the
 * time of the call, so it changes as the user switches sweep type, steady-state sensing or mode
 * panels.
 */
using System;
using System.Collections.Generic;
using System.Text;
using InstrumentAR = CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.VelroLio.Controls;
using CalroVex.CommonComponents.General;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.InstrumentARUI.WPFControls;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CalroVex.InstrumentARUI.WPFProcedureViews.Flow
{
    /// <summary>
    /// Interaction logic for DHRFlowSweepView.xaml
    /// </summary>
    public partial class DHRFlowSweepView : BaseView
    {

        //DO NOT ADD ->  to be used for design time 
        public DHRFlowSweepView()
        {
            InitializeComponent();
        }

        public DHRFlowSweepView(IResultsDoc doc,
                       ScalarBucket scalars,
                       List<InstrumentGeneral.ILimitsPool> limits,
                       InstrumentAR.IInstrumentAr instrument)
        {
            // Assigned before InitializeComponent so the sweep-specific view model exists before
            // the XAML controls are built.
            ViewModel = new DHRFlowSweepViewModel(doc, scalars, limits, instrument);

            this.InitializeComponent();
        }

        #region To String
        /// <summary>
        /// ToString for all sweep procedures
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder dhrSweepView = new StringBuilder();

            dhrSweepView.Append(EnviornmentalBlock.ToString());
            dhrSweepView.Append("\n");

            dhrSweepView.Append(SweepCombo.ToString());

            // The log and linear panels are tested independently, so if both are visible, both
            // groups are appended with the log group first.
            if (LogPanel.IsVisible)
            {
                dhrSweepView.Append(ConditioningCombo.ToString());
                dhrSweepView.Append(PointsPerDecade.ToString());
                dhrSweepView.Append("\n");
            }

            if (LinearPanel.IsVisible)
            {
                dhrSweepView.Append(LinearCombo.ToString());
                dhrSweepView.Append(PointCombo.ToString());
            }
            // Only a ramp type of exactly 2 adds the variable choice and the discrete grid; any
            // other value skips both.
            if (ViewModel.ValidatableProperties["ProcedureAmplitudeRampType"].ValueAsInt == 2)
            {

                // RADIO ITEMS
                if (ShearRadio.IsChecked.Value)
                {
                    dhrSweepView.Append(ShearRadio.ToString());
                    dhrSweepView.Append("\n");
                }
                else if (AngularRadio.IsChecked.Value)
                {
                    dhrSweepView.Append(AngularRadio.ToString());
                    dhrSweepView.Append("\n");
                }
                else if (StressRadio.IsChecked.Value)
                {
                    dhrSweepView.Append(StressRadio.ToString());
                    dhrSweepView.Append("\n");
                }
                else if (TorqueRadio.IsChecked.Value)
                {
                    dhrSweepView.Append(TorqueRadio.ToString());
                    dhrSweepView.Append("\n");
                }

                dhrSweepView.Append(DiscreteVariableGrid.ToString());
                dhrSweepView.Append("\n");
            }
            

            dhrSweepView.Append(SteadyStateChk.ToString());
            dhrSweepView.Append("\n");

            // Exactly one of two timing groups is written: with steady state checked, maximum
            // points, measurement, tolerance and consecutive count; otherwise, delay and
            // measurement time.
            if (SteadyStateChk.IsChecked.Value)
            {
                dhrSweepView.Append(MaxPoint.ToString());
                dhrSweepView.Append("\n");
                dhrSweepView.Append(Measurement.ToString());
                dhrSweepView.Append("\n");
                dhrSweepView.Append(PercentTolerance.ToString());
                dhrSweepView.Append("\n");
                dhrSweepView.Append(ConsecutiveWithinTolerance.ToString());
                dhrSweepView.Append("\n");
            }
            else
            {
                dhrSweepView.Append(DelayBefore.ToString());
                dhrSweepView.Append("\n");
                dhrSweepView.Append(MeasurementTime.ToString());
                dhrSweepView.Append("\n");
            }


            if (ScalePanel.IsVisible)
            {
                dhrSweepView.Append(ScaleChk.ToString());
                dhrSweepView.Append("\n");

                // The scale factor is written only when its checkbox is checked and the scale
                // panel is visible.
                if (ScaleChk.IsChecked.Value)
                {
                    dhrSweepView.Append(ScaleFactor.ToString());
                    dhrSweepView.Append("\n");
                }
            }

            if (UnlimitedModeOptions.IsVisible)
            {
                if (RateAdvanced.IsVisible)
                {
                    dhrSweepView.Append(MotorBlock.ToString());

                    // The averaging checkboxes and SaveWaveform depend on opposite values of
                    // ProcedureSteadyStateSensing. When it is false, the averaging options under
                    // visible rate or stress panels may appear; when it is true, only SaveWaveform
                    // can. The two therefore never appear together.
                    if (!ViewModel.BooleanProperties["ProcedureSteadyStateSensing"].Value)
                    {
                        dhrSweepView.Append(RotationAveragingChk.ToString());
                        dhrSweepView.Append("\n");
                    }
                }
                if (StressAdvanced.IsVisible)
                {
                    if (!ViewModel.BooleanProperties["ProcedureSteadyStateSensing"].Value)
                    {
                        dhrSweepView.Append(IntegerRotationAveragingChk.ToString());
                        dhrSweepView.Append("\n");
                    }
                }

                if (DataAcq.IsVisible)
                {
                    if (ViewModel.BooleanProperties["ProcedureSteadyStateSensing"].Value)
                    {
                        dhrSweepView.Append(SaveWaveform.ToString());
                        dhrSweepView.Append("\n");
                    }
                    if (SaveImage.IsVisible)
                    {
                        dhrSweepView.Append(SaveImage.ToString());
                    }
                }
                if (StepTerminationBlock.IsVisible)
                {
                    dhrSweepView.Append(StepTerminationBlock.ToString());
                    dhrSweepView.Append("\n");
                }
            }
            else if (ExpressModeOptions.IsVisible)
            {
                dhrSweepView.Append(DataExpress.ToString());
            }



            return dhrSweepView.ToString();
        }
        #endregion
    }
}
