/*
 * Describes a multi-step creep form as text after building it around the shared procedure view
 * model. The constructor assigns the view model before InitializeComponent creates the named
 * controls. ToString lists force, stress, creep time and recovery time lines for visible controls
 * only, then the step, transient and settings blocks in that order.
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
    /// Interaction logic for TransientCreepTTSView.xaml
    /// </summary>
    public partial class TransientCreepTTSView : CalroVex.VelroLio.Controls.BaseView
    {
        /// <summary>
        /// CTOR
        /// </summary>
        public TransientCreepTTSView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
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

            // Visibility is read at call time, so the text reflects whatever is shown when
            // ToString runs.
            if (ForceScalar.IsVisible) sb.AppendLine(ForceScalar.ToString());
            if (StressScalar.IsVisible) sb.AppendLine(StressScalar.ToString());
            if (CreepTimeScalar.IsVisible) sb.AppendLine(CreepTimeScalar.ToString());
            if (RecoveryTimeScalar.IsVisible) sb.AppendLine(RecoveryTimeScalar.ToString());

            // The block descriptions follow the scalars unconditionally.
            sb.Append(TempStepBlock.ToString());

            sb.Append(TransientBlock.ToString());
            sb.Append(SettingsPanel.ToString());

            return sb.ToString();
        }
    }
}
