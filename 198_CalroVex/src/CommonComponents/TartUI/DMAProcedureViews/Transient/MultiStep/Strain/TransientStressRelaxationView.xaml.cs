/*
 * Builds a relaxation-test form around the shared procedure view model and describes it as text.
 * The view model is created from the results document, procedure and limit pools before the XAML
 * loads. ToString emits up to four scalar lines, each only when its control is visible, then the
 * sampling and test settings blocks.
 */
using System.Text;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

using CalroVex.VelroLio.Controls;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.TransientTestSettings;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.VelroLio.SupportClasses.ViewModels;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.MultiStep.Strain
{
    /// <summary>
    /// Interaction logic for TransientStressRelaxationView.xaml
    /// </summary>
    public partial class TransientStressRelaxationView : CalroVex.VelroLio.Controls.BaseView
    {
        /// <summary>
        /// Class Constructor
        /// </summary>
        public TransientStressRelaxationView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }

        /// <summary>
        /// Returns a description of an instance of this class.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // The four checks are independent. Their order fixes the line order: displacement,
            // then strain, then the two time values.
            if (DisplacementScalar.IsVisible) sb.AppendLine(DisplacementScalar.ToString());
            if (StrainScalar.IsVisible) sb.AppendLine(StrainScalar.ToString());
            if (RelaxTimeScalar.IsVisible) sb.AppendLine(RelaxTimeScalar.ToString());
            if (RecoveryTimeScalar.IsVisible) sb.AppendLine(RecoveryTimeScalar.ToString());

            // These two blocks are included even when hidden, and no extra line break is added
            // after them.
            sb.Append(TransientSamplingBlock.ToString());
            sb.Append(TestSettings.ToString());

            return sb.ToString();
        }
    }
}
