/*
 * Shows the settings of a single-step fatigue procedure through a BaseDMAProcedureViewModel and
 * renders them as text in ToString. The fixed environment, control, frequency, auto-tension and
 * total-cycle blocks come first. The sampling-mode label follows with the text of each checked
 * radio button, then only the sampling blocks currently visible, and the button panel last.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.WpfNGDMA;
using CalroVex.VelroLio.Controls;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.SingleStep
{
    public partial class OscillationSingleFatigueView : CalroVex.VelroLio.Controls.BaseView
    {
        public OscillationSingleFatigueView(CalroVex.CommonComponents.ResultsHandler.IResultsDoc doc, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IProcedure procedure, System.Collections.Generic.List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits)
            : base()
        {
            this.ViewModel = new CalroVex.CommonComponents.TartUI.CommonViewModels.BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }
        override public String ToString()
        {
            StringBuilder txt = new StringBuilder();

            txt.Append(this.EnvBlock.ToString());
            txt.Append(CntrlBlock.ToString());
            // AppendLine here and at TotalCyclesBlock ends a line after those blocks, while the
            // other fixed blocks are joined with no separator.
            txt.AppendLine(this.FreqBlock.ToString());
            txt.Append(this.AutoTensionBlock.ToString());
            txt.AppendLine(TotalCyclesBlock.ToString());
            // The label gets ": " and no line break, so the checked radio's text finishes the
            // line. If no radio is checked, the next block's text continues that same line.
            txt.Append(((ContentControl)SamplingModeTitle).Content.ToString() + ": ");

            // IsChecked is a nullable bool, so comparing with true skips both unchecked and null
            // states. A checked button's Content must be non-null, or ToString throws.
            if (SamplingRateType0Radio.IsChecked == true)
            {
                txt.AppendLine(((ContentControl)SamplingRateType0Radio).Content.ToString());
            }
            if (SamplingRateType1Radio.IsChecked == true)
            {
                txt.AppendLine(((ContentControl)SamplingRateType1Radio).Content.ToString());
            }
            if (SamplingRateType2Radio.IsChecked == true)
            {
                txt.AppendLine(((ContentControl)SamplingRateType2Radio).Content.ToString());
            }
            // IsVisible is false when the block or any ancestor is hidden or collapsed, so blocks
            // hidden for the chosen sampling mode are left out of the text.
            if (SamplingIntervalBlock.IsVisible)
            {
                txt.AppendLine(SamplingIntervalBlock.ToString());
            }
            if (MeasureBlock.IsVisible)
            {
                txt.AppendLine(MeasureBlock.ToString());
            }
            if (NumberPointsBlock.IsVisible)
            {
                txt.AppendLine(NumberPointsBlock.ToString());
            }
            txt.Append(ClickButtonPanel.ToString());

            return txt.ToString();
        }
    }
}
