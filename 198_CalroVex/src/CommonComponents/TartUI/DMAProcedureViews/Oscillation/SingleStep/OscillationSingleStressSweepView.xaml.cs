/*
 * Shows the settings of a single-step stress sweep through a BaseDMAProcedureViewModel and renders
 * them as text. ToString writes the fixed environment, frequency and auto-tension blocks, then the
 * sweep-mode label with the checked ramp option. It then writes only the visible force, ramp,
 * point, increment and discrete-list blocks, followed by the sweep count and button panel.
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
    /// Interaction logic for OscillationSingleStressSweepView.xaml
    /// </summary>
    public partial class OscillationSingleStressSweepView : BaseView
    {
        public OscillationSingleStressSweepView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
            : base()
        {
            this.ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }
        override public String ToString()
        {
            StringBuilder txt = new StringBuilder();

            txt.Append(this.EnvBlock.ToString());
            txt.AppendLine(this.FreqBlock.ToString());
            txt.Append(this.AutoTensionBlock.ToString());
            // The label gets no line break, so the checked option's text completes its line. With
            // none checked, the following block continues it.
            txt.Append(((ContentControl)SweepModeLabel).Content.ToString() + ": ");
            // Comparing the nullable IsChecked with true skips both null and false. A checked
            // option's Content must be non-null for ToString to succeed.
            if (Link_ProcedureAmplitudeRampType_0.IsChecked == true) txt.AppendLine(((ContentControl)Link_ProcedureAmplitudeRampType_0).Content.ToString());
            if (Link_ProcedureAmplitudeRampType_1.IsChecked == true) txt.AppendLine(((ContentControl)Link_ProcedureAmplitudeRampType_1).Content.ToString());
            if (Link_ProcedureAmplitudeRampType_2.IsChecked == true) txt.AppendLine(((ContentControl)Link_ProcedureAmplitudeRampType_2).Content.ToString());
            // Each optional block is written only while IsVisible is true. IsVisible is false if
            // the block or any ancestor is hidden or collapsed, so fields of unselected modes drop
            // out.
            if (StressSweepForce.IsVisible) txt.AppendLine(StressSweepForce.ToString());
            if (TempRampStress.IsVisible) txt.AppendLine(TempRampStress.ToString());
            if (PointsPerDecade.IsVisible) txt.AppendLine(PointsPerDecade.ToString());
            if (FlowSweepIncrement.IsVisible) txt.AppendLine(FlowSweepIncrement.ToString());
            if (FlowSweepIncrement2.IsVisible) txt.AppendLine(FlowSweepIncrement2.ToString());
            if (DiscreteList.IsVisible) txt.AppendLine(DiscreteList.ToString());
            if (DiscreteListStress.IsVisible) txt.AppendLine(DiscreteListStress.ToString());
            txt.AppendLine(NumberSweeps.ToString());
            // Unlike the sibling views, the button panel is followed by a line break, so the text
            // ends with a newline.
            txt.AppendLine(ClickButtonPanel.ToString());
            return txt.ToString();
        }
    }
}
