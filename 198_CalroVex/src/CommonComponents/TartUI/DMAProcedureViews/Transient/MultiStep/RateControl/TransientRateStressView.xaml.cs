/*
 * Hosts the settings form for a rate-controlled transient step and describes it as text. The
 * constructor builds the shared procedure view model before loading the XAML. ToString lists the
 * visible controls in a fixed order, then both settings blocks.
 */
using System.Text;
using System.Collections.Generic;
using System.Windows.Controls;

using CalroVex.VelroLio.Controls;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.TransientTestSettings;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.VelroLio.SupportClasses.ViewModels;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.MultiStep.RateControl
{
    /// <summary>
    /// Interaction logic for TransientRateStressView.xaml
    /// </summary>
    public partial class TransientRateStressView : CalroVex.VelroLio.Controls.BaseView
    {
        /// <summary>
        /// Class Constructor
        /// </summary>
        public TransientRateStressView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // Set before InitializeComponent so the view model already exists when the
            // XAML-declared controls are built.
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }

        /// <summary>
        /// Returns a description of an instance of this class.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // IsVisible is false for collapsed or hidden controls and for a view that is not on
            // screen, so such lines are skipped.
            if (Link_ProcedureInheritRate_D.IsVisible)
            {
                sb.Append(Link_ProcedureInheritRate_D.Content.ToString() + ": ");
                // The control's content serves as the label, and a null check state reads as
                // False, giving a line like "Content: False".
                sb.AppendLine(Link_ProcedureInheritRate_D.IsChecked.GetValueOrDefault() ? "True" : "False");
            }
            if (Link_ProcedureLinearDisplacement_E.IsVisible)
            {
                sb.AppendLine(Link_ProcedureLinearDisplacement_E.ToString());
            }
            if (ForceRampScalar.IsVisible) sb.AppendLine(ForceRampScalar.ToString());
            if (RampFromScalar.IsVisible) sb.AppendLine(RampFromScalar.ToString());
            if (RampScalar.IsVisible) sb.AppendLine(RampScalar.ToString());

            // Both blocks are appended whatever their visibility, and no line break is added after
            // them.
            sb.Append(TransientBlock.ToString());
            sb.Append(TestSettings.ToString());

            return sb.ToString();
        }
    }
}
