/*
 * Code-behind for a time-temperature superposition step view. A BaseDMAProcedureViewModel is set
 * before the XAML loads, and ToString joins the settings controls' texts in screen order into a
 * plain-text summary. No block here is conditional, so every control is written whatever its
 * visibility.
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
	/// Interaction logic for OscillationSingleTTSView.xaml
	/// </summary>
	public partial class OscillationSingleTTSView : BaseView
	{
        public OscillationSingleTTSView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }

		#region "IAresOstRichContents"
		public override string ToString()
		{
			StringBuilder retVar = new StringBuilder();

            // Parameter and auto-tension texts are appended without line breaks, so they share a
            // line with the sweep block.
            retVar.Append(ParamBlock.ToString());
            retVar.Append(AutoTensionBlock.ToString());
			retVar.AppendLine(SweepBlock.ToString());

			retVar.AppendLine(TempIncrement.ToString());
            retVar.AppendLine(SoakTime.ToString());
			retVar.AppendLine(FreqBlock.ToString());
			retVar.AppendLine(ClickButtonPanel.ToString());

			return retVar.ToString();
		}
		#endregion
	}
}
