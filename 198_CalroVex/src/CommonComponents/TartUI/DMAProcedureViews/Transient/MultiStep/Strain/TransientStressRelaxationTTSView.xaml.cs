/*
 * Describes a multi-step relaxation form as text after building it around the shared procedure
 * view model. The constructor must assign the view model before InitializeComponent, which also
 * creates the named controls that ToString reads. Visible scalar controls come first, one line
 * each, then the step, sampling and settings blocks.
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
    /// Interaction logic for TransientStressRelaxationTTSView.xaml
    /// </summary>
    public partial class TransientStressRelaxationTTSView : CalroVex.VelroLio.Controls.BaseView
    {
        /// <summary>
        /// Class Constructor
        /// </summary>
        public TransientStressRelaxationTTSView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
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

            // Each hidden scalar is left out entirely. With all four visible there are four lines;
            // with none, the text begins with the step block.
            if (DisplacementScalar.IsVisible) sb.AppendLine(DisplacementScalar.ToString());
            if (StrainScalar.IsVisible) sb.AppendLine(StrainScalar.ToString());
            if (RelaxTimeScalar.IsVisible) sb.AppendLine(RelaxTimeScalar.ToString());
            if (RecoveryTimeScalar.IsVisible) sb.AppendLine(RecoveryTimeScalar.ToString());

            sb.Append(TempStepBlock.ToString());

            sb.Append(TransientSamplingBlock.ToString());
            sb.Append(SettingsPanel.ToString());

            return sb.ToString();
        }
    }
}
