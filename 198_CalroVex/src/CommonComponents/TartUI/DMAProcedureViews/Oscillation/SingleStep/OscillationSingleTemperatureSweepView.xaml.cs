/*
 * Code-behind for a single-step oscillation temperature sweep form. The constructor creates a
 * BaseDMAProcedureViewModel from the results document, procedure and limit pools before the XAML
 * is loaded. ToString lists the form's blocks as text in a fixed order.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;

using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.CommonComponents.TartUI.WpfNGDMA;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VelroLio.SupportClasses.ViewModels;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.SingleStep
{
    /// <summary>
    /// Interaction logic for OscillationSingleTemperatureSweepView.xaml
    /// </summary>
    public partial class OscillationSingleTemperatureSweepView
    {
        #region Constructor

        public OscillationSingleTemperatureSweepView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }
        #endregion

        #region Overrides

        public override string ToString()
        {
            StringBuilder content = new StringBuilder();
            // Every block here is written unconditionally. ParamBlock and AutoTensionBlock use
            // Append, so this method adds no line break after them.
            content.Append(ParamBlock.ToString());
            content.AppendLine(FreqBlock.ToString());
            content.Append(AutoTensionBlock.ToString());
            content.AppendLine(TemperatureBlock.ToString());
            content.AppendLine(TempIncrementBlock.ToString());
            content.AppendLine(SoakTimeBlock.ToString());
            content.AppendLine(ClickButtonPanel.ToString());
           
            return content.ToString();
        }
        #endregion
    }
}
