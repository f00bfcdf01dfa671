/*
 * Describes a multi-step stress form as text after creating the shared procedure view model. The
 * view model comes first so it exists while InitializeComponent builds the named controls.
 * ToString adds force and stress lines when they are visible, then the sampling, ramp and settings
 * blocks.
 */
using System.Text;
using System.Collections.Generic;
using System.Windows.Controls;

using CalroVex.VelroLio.Controls;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.TransientTestSettings;
using CalroVex.CommonComponents.TartUI.CommonViewModels;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.MultiStep.Stress
{
    /// <summary>
    /// Interaction logic for TransientStepIsoStressView.xaml
    /// </summary>
    public partial class TransientStepIsoStressView : CalroVex.VelroLio.Controls.BaseView
    {
        /// <summary>
        /// CTOR
        /// </summary>
        public TransientStepIsoStressView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // Create ViewModel
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            // Creates and assigns the named controls that ToString reads.
            InitializeComponent();
        }

        /// <summary>
        /// Returns a description of an instance of this class.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            if (ForceScalar.IsVisible) sb.AppendLine(ForceScalar.ToString());
            if (StressScalar.IsVisible) sb.AppendLine(StressScalar.ToString());

            // The three blocks are appended as they are, so any line breaks between them come only
            // from their own text.
            sb.Append(TransientSamplingBlock.ToString());
            sb.Append(RampBlock.ToString());

            sb.Append(SettingsPanel.ToString());

            return sb.ToString();
        }
    }
}
