using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Whether to return a results value.
	/// </summary>
	public enum ActivateColumn { No, Yes,
 UnActivateColumn, }
}
