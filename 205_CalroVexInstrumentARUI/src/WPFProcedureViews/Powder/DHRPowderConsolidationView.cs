/*
 * Code-behind for a powder consolidation procedure view. The data constructor builds a
 * BaseDHRProcedureViewModel from the results document, scalars, limits and instrument, and assigns
 * it before the XAML components load. ToString turns the current control settings into text, one
 * line per control.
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
    /// DHRPowderConsolidationView.xaml 的交互逻辑
    /// </summary>
    public partial class DHRPowderConsolidationView : BaseView {
        public DHRPowderConsolidationView() {
            this.InitializeComponent();
        }

        /// <summary>
        /// The view model is assigned before InitializeComponent, so it is already set when the
        /// XAML-defined controls are created.
        /// </summary>
        public DHRPowderConsolidationView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument) {
            this.ViewModel = new BaseDHRProcedureViewModel( doc, scalars, limits, instrument ) as IBaseProcedureViewModel;
            this.InitializeComponent();
        }

        public override string ToString() {
            var builder = new System.Text.StringBuilder();

            builder.AppendLine( this.EnvironmentalBlock.ToString() );
            builder.AppendLine( this.ConsolidationStressEntry.ToString() );
            builder.AppendLine( this.DataCollectionCheckBox.ToString() );

            builder.AppendLine( this.SaveImageCheckBox.ToString() );
            // Image time is written only while the save-image box is checked, so an unchecked box
            // gives four lines and a checked one gives five.
            if (this.SaveImageCheckBox.IsChecked.Value) {
                builder.AppendLine( this.ImageTime.ToString() );
            }

            return builder.ToString();
        }
    }
}
