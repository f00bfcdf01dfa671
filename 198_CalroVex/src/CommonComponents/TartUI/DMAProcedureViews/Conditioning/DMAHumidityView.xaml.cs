/*
 * Shows the humidity conditioning settings and builds their thumbnail text. The constructor builds
 * the view model before loading the XAML. ToString puts the control type label and the chosen mode
 * on one line, then adds each shown humidity value and the optional wait value on lines of their
 * own.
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
    /// Interaction logic for DMAHumidityView.xaml
    /// </summary>
    public partial class DMAHumidityView : BaseView
    {

        /// <summary>
        /// ctor
        /// </summary>
        public DMAHumidityView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);

            InitializeComponent();

           
        }

        /// <summary>
        /// Generate the thumbnail string and display it
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();

            // The label text and ": " begin the first line, so the chosen mode follows on that
            // same line.
            str.Append(ControlTypeLabel.Content.ToString() + ": ");

            // Any state but checked, including null, writes IncrementRadio's text, so one mode
            // always appears.
            if (SetRadio.IsChecked == true)
                str.AppendLine(SetRadio.Content.ToString());
            else
                str.AppendLine(IncrementRadio.Content.ToString());

            // For example, label "Control", Set checked and the humidity field visible gives
            // "Control: Set" and then the field's own text on the next line.
            if (HumidityScalar.IsVisible)
            {
                str.AppendLine(HumidityScalar.ToString());
            }

            if (HumidityIncrementScalar.IsVisible)
            {
                str.AppendLine(HumidityIncrementScalar.ToString());

            }


            // The wait value depends on the checkbox, not on whether the wait field is visible.
            if (WaitHumidityCheck.IsChecked == true)
            {
                str.AppendLine(WaitHumidityScalar.ToString());
                        
            }


            return str.ToString();
        }

    }
}
