/*
 * Parameter form for the running integral; the model constructor builds the designer controls and
 * then attaches the model.
 */
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.Models {
	public partial class RunningIntegralParameterForm : Kinetics.AnalysisFormThermal, IAnalysisInputParametersForm {

		public RunningIntegralParameterForm() {
			InitializeComponent();
		}

		public RunningIntegralParameterForm(RunningIntegralModel model)
			: base(model) {
			InitializeComponent();
			this.attachModel();
		}

	}
}
