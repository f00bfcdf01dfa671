/*
 * Shows the temperature conditioning settings and builds their thumbnail text. The constructor
 * builds the view model before loading the XAML. ToString writes the text of each checked mode
 * radio followed by a space, then each visible temperature or time field on a line of its own.
 */
using System.Windows.Controls;
using System.Text;
using System.Collections.Generic;



using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;



using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.CommonComponents.TartUI.CommonViewModels;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for DMATemperatureView.xaml
    /// </summary>
    public partial class DMATemperatureView : BaseView
    {
        #region ctor
        /// <summary>
        /// ctor
        /// </summary>
        public DMATemperatureView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

            InitializeComponent();

            
        }
        #endregion

        /// <summary>
        /// converts class data to a string for the Thumbnail
        /// </summary>
        /// <returns>string of the thumbnail</returns>
        public override string ToString()
        {
            // The radio texts have no line break after them, so they share a line with the first
            // visible field's text.
            StringBuilder str = new StringBuilder();

            // IsChecked is a nullable bool, so a null state counts as not checked and adds
            // nothing.
            if (EquilibrateRadio.IsChecked == true)
                str.Append(EquilibrateRadio.Content.ToString() + " ");

            if (InitialRadio.IsChecked == true)
                str.Append(InitialRadio.Content.ToString() + " ");

            if (JumpRadio.IsChecked == true)
                str.Append(JumpRadio.Content.ToString() + " ");



            // For example, Jump checked and only TemperatureScalar visible gives the Jump text, a
            // space, the temperature text, then a line break.
            if (TemperatureScalar.IsVisible)
            {
                str.AppendLine(TemperatureScalar.ToString());
                
            }

            // Each field is added only while visible, so a hidden time setting does not appear in
            // the thumbnail.
            if (EquilTimeScalar.IsVisible)
            {
                str.AppendLine(EquilTimeScalar.ToString());
                
            }

            if (JumpTimeScalar.IsVisible)
            {
                str.AppendLine(JumpTimeScalar.ToString());

            }

            // If no radio is checked and no field is visible, the thumbnail text is empty.
            return str.ToString();


        }

    }
}
