/*
 * Code-behind for a step stress relaxation view that, unlike the powder views, builds a
 * BaseDHRStepViewModel from the results document, scalars, limits and instrument before loading
 * the XAML. ToString joins the environment, total time, strain and data acquisition text with
 * whichever optional sections are visible.
 */
namespace CalroVex.InstrumentARUI.WPFProcedureViews.Step {
    using global::System;
    using global::System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARUI.ViewModels;
    using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;
    using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
    using CalroVex.VelroLio.Controls;
    using CalroVex.VelroLio.SupportClasses.ViewModels;

    /// <summary>
    /// DHRStepStressRelaxationView.xaml 的交互逻辑
    /// </summary>
    public partial class DHRStepStressRelaxationView : BaseView {
        public DHRStepStressRelaxationView() {
            this.InitializeComponent();
        }

        public DHRStepStressRelaxationView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument) {
            this.ViewModel = new BaseDHRStepViewModel( doc, scalars, limits, instrument ) as IBaseProcedureViewModel;
            this.InitializeComponent();
        }

        public override string ToString() {
            var builder = new System.Text.StringBuilder();

            // Append followed by an empty AppendLine puts each of the first two blocks on its own
            // line.
            builder.Append(EnvironmentalBlock.ToString());
            builder.AppendLine();

            builder.Append(this.TotalTime.ToString());
            builder.AppendLine();

            // The strain and step data acquisition text are appended with no line break, so each
            // runs straight into the next text unless its own string ends with one.
            builder.Append(this.StrainCombo.ToString());

            builder.Append(this.StepDataAcq.ToString());
            // Optional sections depend on IsVisible, so they are written only while the view is
            // actually shown and those sections are displayed.
            if (this.UnlimitedModeParameters.IsVisible) {
                builder.Append(this.SteadyStateSensingBlock.ToString());
                builder.AppendLine();
            }

            if (this.Advanced.IsVisible) {
                builder.Append(this.StrainRiseTime.ToString());
                builder.AppendLine();
            }

            if (this.DataExpress.IsVisible) {
                builder.Append(this.DataExpress.ToString());
            }

            if (this.StepTerminationBlock.IsVisible) {
                builder.Append(this.StepTerminationBlock.ToString());
            }

            return builder.ToString();
        }


    }

}
