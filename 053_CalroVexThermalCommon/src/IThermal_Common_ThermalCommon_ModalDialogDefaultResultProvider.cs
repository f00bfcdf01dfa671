using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CalroVex.ThermalCommon
{
	/// <summary>
	/// This interface is only used in the HOC application(s). It allows the last result from a modal dialog to be saved
	///	even after said dialog has been disposed.
	/// Normally, a modal dialog would use PublicDialogResults.dialogResult
	/// to store the result of .ShowDialog, however if the form is disposed, the value would be lost.
	/// This custom interface allows for the dialog to explicitly store its DialogResult value so
	/// the caller can retrieve it after the modal dialog has been disposed.
	/// </summary>
	public interface IThermal_Common_ThermalCommon_ModalDialogDefaultResultProvider
	{
		
		/// <summary>
		/// will show the modal dialog and return the converson levels if ok and the min ad max temp range
		/// </summary>
		/// <returns>whether ok was pressed and the conversion levels.
		/// if Euro temp units ae used the return conversions are in degrees C anyways.</returns>
		(bool, List<double>) ThermalCommon_Transformations_TGAKineticsHeatingRateTransformation_GetConversionLevel(double min, double max);

	}
}
