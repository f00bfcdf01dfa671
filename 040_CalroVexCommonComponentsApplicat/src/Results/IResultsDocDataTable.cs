#nullable enable
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ApplicationSupport.Results
{
	/// <summary>
	/// Generalization of <see cref="ResultsDocDataTable"/>.
	/// </summary>
	public interface IResultsDocDataTable
	{
		/// <summary>
		/// Gets the currently valid data table definitions (read-only, empty list if nothing valid) for pass from the result file without the need
		/// for unpacking the data as well. This is safe/possible since the data/columns can currently only be changed by the instrument API which
		/// regenerates the result file and thus, cause the result document to reinitialize (which will start out with valid definitions)..
		/// </summary>
		List<DataTableDefinition> GetValidDataTableDefinitions();
	}
}
