/*
 * Code-behind for a time-temperature superposition ramp view. The constructor sets a
 * BaseDMAProcedureViewModel before the XAML loads, and ToString joins each settings block's text
 * in screen order into a plain-text summary.
 */
using System.Collections.Generic;
using System.Text;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses;
using CalroVex.RheologyWpfControls;


namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.SingleStep
{
    /// <summary>
    /// Interaction logic for OscillationSingleTTSRampView.xaml
    /// </summary>
    public partial class OscillationSingleTTSRampView : BaseView
    {
        public OscillationSingleTTSRampView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }

        #region "IAresOstRichContents"
        public override string ToString()
        {
            StringBuilder retVar = new StringBuilder();

            // Parameter and auto-tension texts are appended without line breaks, so they run into
            // whatever follows, either the humidity block or the ramp start.
            retVar.Append(ParamBlock.ToString());
            retVar.Append(AutoTensionBlock.ToString());
            // The humidity block is written only while it is visible, and when hidden its line is
            // dropped rather than left blank.
            if (HumidityBlock.IsVisible)
                retVar.AppendLine(HumidityBlock.ToString());
            retVar.AppendLine(RampFromBlock.ToString());
            retVar.AppendLine(RampRateBlock.ToString());

            // The soak text shares a line with the time block's text.
            retVar.Append(SoakBlock.ToString());
            retVar.AppendLine(TimeBlock.ToString());
            retVar.AppendLine(FreqBlock.ToString());
            retVar.AppendLine(ClickButtonPanel.ToString());

            return retVar.ToString();
        }
        #endregion
    }
}
