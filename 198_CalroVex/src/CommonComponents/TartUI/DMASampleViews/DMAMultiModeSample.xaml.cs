/*
 * A BaseView for multi-mode DMA samples whose view model is a BaseDMAProcedureViewModel built from
 * the results document, procedure and limits; it is assigned before InitializeComponent, so it
 * exists while the XAML content is built.
 */
namespace CalroVex.CommonComponents.TartUI.DMASampleViews
{
    using System.Collections.Generic;
    using ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.TartUI.CommonViewModels;
    using CalroVex.VelroLio.Controls;

    /// <summary>
    /// Interaction logic for DMAMultiModeSample.xaml
    /// </summary>
    public partial class DMAMultiModeSample : BaseView
    {
        public DMAMultiModeSample(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
      this.ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            this.InitializeComponent();
        }
    }
}
