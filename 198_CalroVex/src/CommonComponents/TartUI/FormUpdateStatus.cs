/*
 * Four update statuses: Init and Running, then done with success or error.
 */
using System.Windows.Forms;

using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.TartUI
{
	public enum FormUpdateStatus {
		Init, Running, DoneSuccess, DoneError
	}
}
