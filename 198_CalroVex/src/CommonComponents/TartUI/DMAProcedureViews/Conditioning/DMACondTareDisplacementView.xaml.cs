/*
 * Hosts the tare displacement conditioning step. The constructor builds the view model and then
 * loads the XAML, and ToString gives the thumbnail a fixed text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.CommonComponents.TartUI.CommonViewModels;


namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for DMACondTareDisplacementView.xaml
    /// </summary>
    public partial class DMACondTareDisplacementView : BaseView
    {
        /// <summary>
        /// ctor
        /// </summary>
        public DMACondTareDisplacementView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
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

            // No control is read here, so the summary stays "Measure Again" whatever the user
            // enters.
            str.Append("Measure Again");

            return str.ToString();


        }

    }
}
