/*
 * Builds the settings view for a multi-step frequency sweep on a BaseDMAProcedureViewModel made
 * from the results document, procedure and limits pools. ToString renders it as text by joining
 * its parameter, frequency and test-settings blocks in that order.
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

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.MultiStep
{
    /// <summary>
    /// Interaction logic for OscillationFrequencySweepView.xaml
    /// </summary>
    public partial class OscillationFrequencySweepView : BaseView
    {
        public OscillationFrequencySweepView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
            : base()
        {
            // The view model is assigned before InitializeComponent, so it already exists while
            // the XAML-defined controls are built.
            this.ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();

        }
        override public String ToString()
        {
            StringBuilder buttonText = new StringBuilder();

            // Blocks are joined with plain Append, so any line breaks between them come only from
            // each block's own text.
            buttonText.Append(ParamBlock.ToString());
            buttonText.Append(FreqBlock.ToString());
            buttonText.Append(TestSettingsBlock.ToString());
            
            return buttonText.ToString();
        }
    }
}
