using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.InstrumentARUI.ViewModels;
using CalroVex.VelroLio.Controls;

namespace CalroVex.Rheology.AR.InstrumentARUI.WPFProcedureViews.Powder
{
    /// <summary>
    /// View of the powder compressibility step, written from its caller (ArInstrumentUiWrapper),
    /// which only constructs it; the tree holds no layout for its settings.
    /// </summary>
    public partial class DHRPowderCompressibilityView : BaseView
    {
        public DHRPowderCompressibilityView(
            IResultsDoc doc,
            ScalarBucket scalars,
            List<ILimitsPool> limits,
            IInstrumentAr instrument)
            : base()
        {
            ViewModel = new BaseDHRProcedureViewModel(
                doc,
                scalars,
                limits,
                instrument);

            InitializeComponent();
        }
    }
}
