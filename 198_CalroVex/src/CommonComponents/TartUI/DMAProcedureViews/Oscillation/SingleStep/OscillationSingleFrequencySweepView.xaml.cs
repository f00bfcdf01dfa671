/*
 * Shows the settings of a single-step frequency sweep through a BaseDMAProcedureViewModel.
 * ToString renders them as text by joining, in order, the environment, oscillation-parameter,
 * frequency and button-panel blocks.
 */
using System.Windows;
using System.Windows.Forms;
using FormsApp = System.Windows.Application;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Controls;
using System.Windows.Markup;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.VelroLio.Controls;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.TestSettings;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.CommonComponents.TartUI.WpfNGDMA;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.SingleStep
{
    /// <summary>
    /// Interaction logic for OscillationSingleFrequencySweepView.xaml
    /// </summary>
    public partial class OscillationSingleFrequencySweepView : BaseView
    {
        public OscillationSingleFrequencySweepView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
            : base()
        {
            // Assigned before InitializeComponent, so the view model exists while the XAML
            // controls are built.
            this.ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }
        override public String ToString()
        {
            StringBuilder txt = new StringBuilder();

            // Plain Append adds no separators. Every block is written whatever its visibility, and
            // any line breaks come from the blocks' own text.
            txt.Append(this.EnvBlock.ToString());
            txt.Append(OscParamBlock.ToString());
            txt.Append(FreqBlock.ToString());
            txt.Append(ClickButtonPanel.ToString());

            return txt.ToString();
        }
    }
}
