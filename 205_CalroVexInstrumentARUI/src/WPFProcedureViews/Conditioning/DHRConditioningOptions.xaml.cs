/*
 * Builds a WPF conditioning-options view whose data comes from a BaseDHRProcedureViewModel created
 * from the results document, scalars, limits and instrument. ToString turns the current control
 * state into a multi-line text summary. It writes only the controls that apply to the current
 * selections: the axial group's enabled state, the tension, RSA and strain mode values, the
 * express and linear-geometry flags, and whether the advanced expander is visible. Each entry ends
 * with a newline, and paired entries share a line separated by a space.
 */
namespace CalroVex.InstrumentARUI.WPFProcedureViews.Conditioning
{
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows.Markup;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARUI.ViewModels;
    using CalroVex.VelroLio.Controls;
    using CalroVex.VelroLio.SupportClasses.ViewModels;

    /// <summary>
    /// Interaction logic for DHRConditioningOptions.xaml
    /// </summary>
    public partial class DHRConditioningOptions : BaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DHRConditioningOptions"/> class.
        /// </summary>
        public DHRConditioningOptions()
        {
            // Only loads the XAML, so no view model is assigned here, unlike the four-argument
            // overload.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DHRConditioningOptions"/> class.
        /// </summary>
        /// <param name="doc">
        /// The doc.
        /// </param>
        /// <param name="scalars">
        /// The scalars.
        /// </param>
        /// <param name="limits">
        /// The limits.
        /// </param>
        /// <param name="instrument">
        /// The instrument.
        /// </param>
        public DHRConditioningOptions(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument)
        {
            // The view model is assigned before InitializeComponent, so it already exists when the
            // XAML-defined controls are created.
            this.ViewModel = new BaseDHRProcedureViewModel(doc, scalars, limits, instrument);
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the format string.
        /// </summary>
        public override string ToString()
        {
            // Each control's own ToString supplies its text, and the method only chooses which
            // controls appear and in what order.
            var builder = new System.Text.StringBuilder();

            // The whole tension section is skipped while the axial group box is disabled, but the
            // purge gas and strain sections below are still written.
            if (this.AxialGroupBox.IsEnabled)
            {
                builder.Append(this.ComboTensionLabel.ToString());
                builder.Append(" ");
                builder.Append(this.Link_ArProcedureAutoTensionMode_L.ToString());
                builder.Append("\n");

                // Tension details appear only when the tension mode value is exactly 1; any other
                // value leaves just the label and mode line.
                if (this.ViewModel.ValidatableProperties["ArProcedureAutoTensionMode"].ValueAsInt == 1)
                {
                    // Writes whichever of the two tension radios is checked, taking the second
                    // whenever the first is not.
                    if (this.ProcedureAutoTensionRadio0.IsChecked.Value)
                    {
                        builder.Append(this.ProcedureAutoTensionRadio0.ToString());
                    }
                    else
                    {
                        builder.Append(this.ProcedureAutoTensionRadio1.ToString());
                    }

                    builder.Append("\n");
                    builder.Append(this.ArProcedureAutoTensionCommandedForce.ToString());
                    builder.Append(" ");
                    builder.Append(this.InitialValueChk.ToString());
                    builder.Append("\n");

                    // Express mode leaves the sensitivity line out.
                    if (!this.ViewModel.BooleanProperties["ProcedureExpressMode"].Value)
                    {
                        builder.Append(this.ProcedureAutoTensionSensitivity.ToString());
                        builder.Append("\n");
                    }

                    // The force mode and RSA mode pair is written only in linear geometry mode.
                    if (this.ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value)
                    {
                        builder.Append(this.ForceMode.ToString());
                        builder.Append(" ");
                        builder.Append(this.ProcedureAutoTensRSAMode.ToString());
                        builder.Append("\n");

                        // The minimum factor and minimum force lines follow only when the RSA mode
                        // value is 1.
                        if (this.ViewModel.ValidatableProperties["ProcedureAutoTensRSAMode"].ValueAsInt == 1)
                        {
                            builder.Append(this.ProcedureMinAutoTensionFactor.ToString());
                            builder.Append("\n");
                            builder.Append(this.ProcedureMinForceAutoTension.ToString());
                            builder.Append("\n");
                        }
                    }

                    // Uses visibility, not enabled state, so advanced limits are written only
                    // while the expander is visible on screen.
                    if (this.AdvancedExpander.IsVisible)
                    {
                        builder.Append(this.ArProcedureGapChangeLimitUp.ToString());
                        builder.Append("\n");
                        builder.Append(this.ArProcedureGapChangeLimitDown.ToString());
                        builder.Append("\n");

                        // In linear geometry mode the timeout replaces the return-type choice;
                        // outside it, the return type is written only when express mode is off.
                        if (!this.ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value)
                        {
                            if (!this.ViewModel.BooleanProperties["ProcedureExpressMode"].Value)
                            {
                                if (this.ProcedureAutoTensionCommandedForceReturnType_0Radio.IsChecked.Value)
                                {
                                    builder.Append(this.ProcedureAutoTensionCommandedForceReturnType_0Radio.ToString());
                                    builder.Append("\n");
                                }
                                else
                                {
                                    builder.Append(this.ProcedureAutoTensionCommandedForceReturnType_1Radio.ToString());
                                    builder.Append("\n");
                                }
                            }
                        }
                        else
                        {
                            // Timeout line for the linear geometry branch.
                            builder.Append(this.ProcedureAutoTensTimeOut.ToString());
                            builder.Append("\n");
                        }
                    }
                }
            }

            // The purge gas line is always written, so the result ends with a newline in every
            // case.
            builder.Append(this.PurgeGasChk.ToString());
            builder.Append("\n");

            // The strain section depends only on the linear geometry flag and not on the axial
            // group box. For example, with the box disabled and linear mode off, the output starts
            // with the purge gas line and then the strain mode label and combo on one line.
            if (!this.ViewModel.BooleanProperties["ProcedureLinearGeometryMode"].Value)
            {
                builder.Append(this.ArProcedureAutoStrainModeLabel.ToString());
                builder.Append(" ");
                builder.Append(this.AutoStrainModeCombo.ToString());
                builder.Append("\n");

                // Strain details follow only when the strain mode value is 1.
                if (this.ViewModel.ValidatableProperties["ArProcedureAutoStrainMode"].ValueAsInt == 1)
                {
                    if (!this.ViewModel.BooleanProperties["ProcedureExpressMode"].Value)
                    {
                        builder.Append(this.ArProcedureAutoStrainAdjust.ToString());
                        builder.Append("\n");
                    }

                    // Three strain choices are checked in order, and the third is used when
                    // neither of the first two radios is checked. Each choice writes its label
                    // followed by its own minimum and maximum lines.
                    if (this.ArProcedureControlledStrainVariable_0Radio.IsChecked.Value)
                    {
                        builder.Append(this.ArProcedureControlledStrainVariable_0Radio.ToString());
                        builder.Append("\n");
                        builder.Append(this.ArProcedureMinDisplacement.ToString());
                        builder.Append("\n");
                        builder.Append(this.ArProcedureMaxDisplacement.ToString());
                        builder.Append("\n");
                    }
                    else if (this.ArProcedureControlledStrainVariable_1Radio.IsChecked.Value)
                    {
                        builder.Append(this.ArProcedureControlledStrainVariable_1Radio.ToString());
                        builder.Append("\n");
                        builder.Append(this.ArProcedureMinStrain.ToString());
                        builder.Append("\n");
                        builder.Append(this.ArProcedureMaxStrain.ToString());
                        builder.Append("\n");
                    }
                    else
                    {
                        // Fallback strain entry, whose minimum and maximum are percentage fields.
                        builder.Append(this.ArProcedureControlledStrainVariable_2.ToString());
                        builder.Append("\n");
                        builder.Append(this.ArProcedureMinStrainPercent.ToString());
                        builder.Append("\n");
                        builder.Append(this.ArProcedureMaxStrainPercent.ToString());
                        builder.Append("\n");
                    }

                    // Outside express mode, the stress choice radio decides between the torque
                    // range and the stress range.
                    if (!this.ViewModel.BooleanProperties["ProcedureExpressMode"].Value)
                    {
                        if (this.ArProcedureControlledStressVariable0Radio.IsChecked.Value)
                        {
                            builder.Append(this.ArProcedureControlledStressVariable0Radio.ToString());
                            builder.Append("\n");
                            builder.Append(this.ProcedureMinTorque.ToString());
                            builder.Append("\n");
                            builder.Append(this.ProcedureMaxTorque.ToString());
                            builder.Append("\n");
                        }
                        else
                        {
                            builder.Append(this.ArProcedureControlledStressVariable1Radio.ToString());
                            builder.Append("\n");
                            builder.Append(this.ArProcedureMinStress.ToString());
                            builder.Append("\n");
                            builder.Append(this.ArProcedureMaxStress.ToString());
                            builder.Append("\n");
                        }
                    }
                    else
                    {
                        // In express mode only the stress range is written, with no radio label
                        // before it.
                        builder.Append(this.ArProcedureMinStress.ToString());
                        builder.Append("\n");
                        builder.Append(this.ArProcedureMaxStress.ToString());
                        builder.Append("\n");
                    }
                }
            }

            // Returns an empty string only if no entries were written, which cannot happen because
            // the purge gas line is always added.
            return builder.ToString();
        }
    }
}
