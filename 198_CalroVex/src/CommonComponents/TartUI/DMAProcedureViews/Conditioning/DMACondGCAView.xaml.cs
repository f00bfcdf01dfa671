/*
 * Code-behind for a conditioning procedure view. The constructor builds a
 * BaseDMAProcedureViewModel from the results document, procedure and limits, and ToString returns
 * only the text of the GCAFillControl.
 */
using System.Collections.Generic;
using System.Text;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.CommonViewModels;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Conditioning
{
	/// <summary>
	/// Interaction logic for DMACondGCAView.xaml
	/// </summary>
	public partial class DMACondGCAView : BaseView
    {
        public DMACondGCAView(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // The view model is created before InitializeComponent, so it already exists while the
            // markup's controls are being built.
            ViewModel = new BaseDMAProcedureViewModel(doc, procedure, limits);
            InitializeComponent();
        }

		#region "IAresOstRichContents"
		public override string ToString()
		{
			StringBuilder retVar = new StringBuilder();

			retVar.Append(GCAFillControl.ToString());

			return retVar.ToString();
		}
		#endregion
	}
}
