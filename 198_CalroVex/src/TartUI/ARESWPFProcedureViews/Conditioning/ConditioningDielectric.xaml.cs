using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using TxtImp = CalroVex.TextImport;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for ConditioningDielectric.xaml
    /// </summary>
    public partial class ConditioningDielectric : BaseViewEx
    {
        /// <summary>
        /// Builds the layout only and leaves ViewModel unset.
        /// </summary>
        public ConditioningDielectric()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Constructor from business model data
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="scalars">the scalar value collection object</param>
        /// <param name="limits"></param>
        public ConditioningDielectric(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits)
        {
            // The view model is assigned before InitializeComponent so bindings created during
            // XAML loading resolve against it.
            this.ViewModel = new CalroVex.VelroLio.SupportClasses.ViewModels.BaseProcedureViewModel(doc, scalars, limits);
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns the base class text unchanged.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
