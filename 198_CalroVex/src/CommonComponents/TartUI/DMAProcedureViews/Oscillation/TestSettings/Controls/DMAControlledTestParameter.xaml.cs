/*
 * A user control for choosing the controlled test parameter of a DMA oscillation procedure, with
 * two boolean dependency properties, ShowStrain and ShowStress, that default to true. ToString
 * writes the title followed by the caption of each visible, checked parameter option. It then adds
 * the display-mode option as a True/False line when that option is visible.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.TestSettings.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    /// <summary>
    /// Interaction logic for DMAControlledTestParameters.xaml
    /// </summary>
    public partial class DMAControlledTestParameter : UserControl
    {
        #region User defined Dependency properties

        /// <summary>
        /// Is Strian control visible
        /// </summary>
        public static readonly DependencyProperty ShowStrainProperty = DependencyProperty.Register(
            "ShowStrain",
            typeof(bool),
            typeof(DMAControlledTestParameter),
            new PropertyMetadata(true));

       /// <summary>
        /// Is ShowStress control visible
        /// </summary>
        public static readonly DependencyProperty ShowStressProperty = DependencyProperty.Register(
            "ShowStress",
            typeof(bool),
            typeof(DMAControlledTestParameter),
            new PropertyMetadata(true));

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DMAControlledTestParameter"/> class. 
        /// Initializes a new instance of the DMAControlledTestParameter class.
        /// </summary>
        public DMAControlledTestParameter()
        {
            this.InitializeComponent();
        }

        #region Dependency properties

        /// <summary>
        /// Gets or sets a value indicating whether is Show Strain visible.
        /// </summary>
        public bool ShowStrain
        {
            // The wrapper only forwards to the dependency property. XAML and bindings call
            // GetValue and SetValue directly, so logic added to these accessors will not run for
            // them. With nothing set, the metadata default of true is returned.
            get { return (bool)GetValue(ShowStrainProperty); }
            set { SetValue(ShowStrainProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is Show Stress visible.
        /// </summary>
        public bool ShowStress
        {
            get { return (bool)GetValue(ShowStressProperty); }
            set { SetValue(ShowStressProperty, value); }
        }

        #endregion

        /// <summary>
        ///  String representation
        /// </summary>
        /// <returns>string representation</returns>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // The title is left open so that the first checked option's caption completes its
            // line.
            builder.Append(this.TitleLabel.Content.ToString() + ": ");
            
            // Visibility is tested first, so a checked option that is hidden is skipped. If no
            // visible option is checked, the title line is closed by the next text written; if
            // several are checked, each gets its own line.
            if (this.Link_ProcedureOscCntrlParameter_0.IsVisible)
            {
                if (this.Link_ProcedureOscCntrlParameter_0.IsChecked.GetValueOrDefault())
                    builder.AppendLine(this.Link_ProcedureOscCntrlParameter_0.Content.ToString());
            }

            if (this.Link_ProcedureOscCntrlParameter_1.IsVisible)
            {
                if (this.Link_ProcedureOscCntrlParameter_1.IsChecked.GetValueOrDefault())
                    builder.AppendLine(this.Link_ProcedureOscCntrlParameter_1.Content.ToString());
            }

            if (this.Link_ProcedureOscCntrlParameter_2.IsVisible)
            {
                if (this.Link_ProcedureOscCntrlParameter_2.IsChecked.GetValueOrDefault())
                    builder.AppendLine(this.Link_ProcedureOscCntrlParameter_2.Content.ToString());
            }

            if (this.Link_ProcedureOscCntrlParameter_3.IsVisible)
            {
                if (this.Link_ProcedureOscCntrlParameter_3.IsChecked.GetValueOrDefault())
                    builder.AppendLine(this.Link_ProcedureOscCntrlParameter_3.Content.ToString());
            }

            // Unlike the options above, this one is written whether it is checked or not: its
            // caption plus ": True" when checked and ": False" otherwise, as long as it is
            // visible.
            if (this.Link_ProcedureDMADisplMode_D.IsVisible)
            {
                builder.AppendLine(this.Link_ProcedureDMADisplMode_D.Content.ToString() +
                                   (this.Link_ProcedureDMADisplMode_D.IsChecked.GetValueOrDefault() ? ": True" : ": False"));
            }

            // With no visible checked option and the display-mode option hidden, only the title
            // and ": " are returned, with no line break.
            return builder.ToString();
        }
    }
}
