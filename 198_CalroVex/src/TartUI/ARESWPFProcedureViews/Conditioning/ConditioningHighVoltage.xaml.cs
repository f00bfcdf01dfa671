using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;
using TxtImp = CalroVex.TextImport;

namespace CalroVex.TartUI.ARESWPFProcedureViews.Conditioning
{
    /// <summary>
    /// Interaction logic for ConditioningHighVoltage.xaml
    /// </summary>
    public partial class ConditioningHighVoltage : BaseViewEx
    {
        /// <summary>
        /// Builds the layout only and leaves ViewModel unset.
        /// </summary>
        public ConditioningHighVoltage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor from business model data
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="scalars">the scalar value collection object</param>
        /// <param name="limits"></param>
        public ConditioningHighVoltage(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits)
        {
            // Set before InitializeComponent so the bindings see the view model when the XAML is
            // parsed.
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
