/*
 * Hosts a multi-step strain form and describes it as text. The constructor creates the shared
 * procedure view model and then loads the XAML. ToString lists the displacement and strain
 * controls only when they are visible, then appends the three block descriptions in order.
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
    /// Interaction logic for TransientIsoStrainView.xaml
    /// </summary>
    public partial class TransientIsoStrainView : CalroVex.VelroLio.Controls.BaseView
    {
        /// <summary>
        /// Class Constructor
        /// </summary>
        public TransientIsoStrainView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // The view model is assigned first so it exists while InitializeComponent builds the
            // controls.
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }

        /// <summary>
        /// Returns a description of an instance of this class.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // If only the strain control is shown, for example, the output starts with its single
            // line, followed by the block text.
            if (DisplacementScalar.IsVisible) sb.AppendLine(DisplacementScalar.ToString());
            if (StrainScalar.IsVisible) sb.AppendLine(StrainScalar.ToString());

            sb.Append(TransientBlock.ToString());
            sb.Append(TempRampBlock.ToString());
            sb.Append(Settings.ToString());

            return sb.ToString();
        }
    }
}
