/*
 * A BaseView for single-mode DMA samples, built the same way: a BaseDMAProcedureViewModel from the
 * results document, procedure and limits is set as ViewModel before InitializeComponent loads the
 * XAML content.
 */
using System.Windows.Controls;
using CalroVex.VelroLio;

namespace CalroVex.CommonComponents.TartUI.DMASampleViews
{
    using System.Collections.Generic;

    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.TartUI.CommonViewModels;
    using CalroVex.VelroLio.Controls;

    /// <summary>
    /// Interaction logic for DMASingleModeSample.xaml
    /// </summary>
    public partial class DMASingleModeSample : BaseView
    {
        public DMASingleModeSample(ResultsHandler.IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
      this.ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            this.InitializeComponent();
        }
    }
}
