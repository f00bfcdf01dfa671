/*
 * Code-behind for the parallel-plate geometry view. The view model is built from the results
 * document, scalar bucket and limits pools. The thumbnail text is assembled from procedure scalars
 * through ThumbBuilder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.TartUI.AresWPFProcedureViewModels;
using CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls;

namespace CalroVex.TartUI.ARESWPFGeometryViews
{
    /// <summary>
    /// Interaction logic for ParallelPlateView.xaml
    /// </summary>
    public partial class ParallelPlateView : CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls.BaseViewEx
    {
        /// <summary>
        /// No view model is assigned here, so anything read from base.ViewModel depends on it being
        /// set elsewhere.
        /// </summary>
        public ParallelPlateView()
        {
            InitializeComponent();
        }

        public ParallelPlateView(IResultsDoc doc, ScalarBucket scalars, List<ILimitsPool> limits)
        {
            // The view model is assigned before InitializeComponent, so it is already in place
            // while the XAML loads.
            base.ViewModel = new BaseProcedureViewModel(doc, scalars, limits);
            InitializeComponent();
        }
        public override string ToString()
        {
            return base.ToString();
        }

        public override string GetThumbnailText()
        {
            ThumbBuilder tb = new ThumbBuilder(base.ViewModel, ", ");
            StringBuilder sb = new StringBuilder();
            // For example, a shear procedure with a discrete frequency type yields "temperature,
            // controlled variable" with nothing after it. A non-discrete type adds another ", "
            // and the frequency range. Axial procedures use the axial controlled variable in the
            // middle slot.
            sb.Append(tb.FormatScalar("ProcedureTemperature"))
                .Append(tb.Separator)
                .Append(tb.IsShear ? tb.ProcedureOscillationControlledVariable : tb.ProcedureOscillationAxialControlledVariable)
                .Append(tb.ProcedureFrequencyTypeSelect == ThumbBuilder.SelectType.Discrete ? string.Empty : tb.Separator)
                .Append(tb.ProcedureFrequencyTypeSelect == ThumbBuilder.SelectType.Discrete ? string.Empty : tb.ProcedureFrequencyType_Range);

            return sb.ToString();
        }
    }
}
