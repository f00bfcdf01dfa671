/*
 * Code-behind for a powder flowability procedure view that can show an express panel or an
 * unlimited panel. The data constructor builds a BaseDHRProcedureViewModel before loading the
 * XAML. ToString writes the start and end positions, then the settings of whichever panel is
 * visible, then data collection, save-image and, when checked, image time.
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
    /// DHRPowderFlowabilityView.xaml 的交互逻辑
    /// </summary>
    public partial class DHRPowderFlowabilityView : BaseView {
        public DHRPowderFlowabilityView() {
            this.InitializeComponent();
        }

        /// <summary>
        /// The view model is set before InitializeComponent, so it is present when the XAML
        /// controls are created.
        /// </summary>
        public DHRPowderFlowabilityView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits, IInstrumentAr instrument) {
            this.ViewModel = new BaseDHRProcedureViewModel( doc, scalars, limits, instrument ) as IBaseProcedureViewModel;
            this.InitializeComponent();
        }

        public override string ToString() {
            var builder = new System.Text.StringBuilder();

            builder.AppendLine( this.StartPositionBlock.ToString() );
            builder.AppendLine( this.EndPositionBlock.ToString() );

            // Panels are chosen by WPF IsVisible, which is false whenever the element is not
            // displayed, so text built while the view is not on screen leaves out these panel
            // settings.
            if( this.ExpressModePanel.IsVisible ) {
                builder.AppendLine( this.TipSpeedBlockExpress.ToString() );
                builder.AppendLine( this.TipSpeedUpBlockExpress.ToString() );
                builder.AppendLine( this.TipSpeedDownBlockExpress.ToString() );

            }
            if( this.UnlimitedModePanel.IsVisible ) {
                // In unlimited mode each motion is written as one tab-separated pair. The
                // conditioning radio button selects tip speed with helix angle; otherwise the pair
                // is axial speed with angular velocity.
                if( this.ConditioningRadioButton.IsChecked.Value) {
                    builder.Append( this.TipSpeedBlockUnlimited.ToString() );
                    builder.Append( "\t" );
                    builder.AppendLine( this.HelixAngleBlock.ToString() );

                } else {
                    builder.Append( this.AxialSpeedBlock.ToString() );
                    builder.Append( "\t" );
                    builder.AppendLine( this.AngularVelocityBlock.ToString() );
                }

                // The up and down pairs follow the same choice, each driven by its own radio
                // button and each written only when its enabled box is checked. Example: with
                // conditioning checked, unconfined enabled with its radio cleared and confined
                // disabled, the output has lines for tip speed/helix angle and axial speed
                // up/angular velocity up, and nothing for the down blocks.
                if( this.UnconfinedEnabledCheckBox.IsChecked.Value ){
                    if( this.UnconfinedRadioButton.IsChecked.Value ) {
                        builder.Append( this.TipSpeedUpBlockUnlimited.ToString() );
                        builder.Append( "\t" );
                        builder.AppendLine( this.HelixAngleUpBlock.ToString() );
                    } else {
                        builder.Append( this.AxialSpeedUpBlock.ToString() );
                        builder.Append( "\t" );
                        builder.AppendLine( this.AngularVelocityUpBlock.ToString() );
                    }
                }
                if( this.ConfinedEnabledCheckBox.IsChecked.Value ) {
                    if( this.ConfinedRadioButton.IsChecked.Value ) {
                        builder.Append( this.TipSpeedDownBlockUnlimited.ToString() );
                        builder.Append( "\t" );
                        builder.AppendLine( this.HelixAngleDownBlock.ToString() );
                    } else {
                        builder.Append( this.AxialSpeedDownBlock.ToString() );
                        builder.Append( "\t" );
                        builder.AppendLine( this.AngularVelocityDownBlock.ToString() );
                    }
                }
            }
            builder.AppendLine( this.DataCollectionCheckBox.ToString() );
            builder.AppendLine( this.SaveImageCheckBox.ToString() );
            if( this.SaveImageCheckBox.IsChecked.Value ) {
                builder.AppendLine( this.ImageTime.ToString() );
            }
            return builder.ToString();
        }
    }
}
