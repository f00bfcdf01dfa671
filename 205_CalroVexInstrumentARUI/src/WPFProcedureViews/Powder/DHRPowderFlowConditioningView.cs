/*
 * Code-behind for a powder flow conditioning procedure view, built the same way as the
 * consolidation view. The data constructor wraps the results document, scalars, limits and
 * instrument in a BaseDHRProcedureViewModel before loading the XAML. ToString lists the end
 * position, start position, tip speed, data collection and save-image settings, one per line.
 */
namespace CalroVex.InstrumentARUI.WPFProcedureViews.Powder {
    using global::System;
    using global::System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Controls;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.InstrumentARUI.ViewModels;
    using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;
    using CalroVex.VelroLio.Controls;
    using CalroVex.VelroLio.SupportClasses.ViewModels;

    /// <summary>
    /// DHRPowderFlowConditioningView.xaml 的交互逻辑
    /// </summary>
    public partial class DHRPowderFlowConditioningView : BaseView {
        public DHRPowderFlowConditioningView() {
            this.InitializeComponent();
        }

        /// <summary>
        /// ViewModel is set ahead of InitializeComponent, so it exists before any XAML-defined
        /// control is built; the parameterless constructor assigns no view model.
        /// </summary>
        public DHRPowderFlowConditioningView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument) {
            this.ViewModel = new BaseDHRProcedureViewModel( doc, scalars, limits, instrument ) as IBaseProcedureViewModel;
            this.InitializeComponent();
        }

        public override string ToString() {
            var builder = new System.Text.StringBuilder();

            builder.AppendLine( this.EndPositionBlock.ToString() );
            builder.AppendLine( this.StartPositionBlock.ToString() );
            builder.AppendLine( this.TipSpeedBlock.ToString() );
            builder.AppendLine( this.DataCollectionCheckBox.ToString() );

            builder.AppendLine( this.SaveImageCheckBox.ToString() );
            // Image time is added as a sixth line only when saving images is checked.
            if (this.SaveImageCheckBox.IsChecked.Value) {
                builder.AppendLine( this.ImageTime.ToString() );
            }

            return builder.ToString();
        }
    }
}
