using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Variables.Interfaces
{
	/// <summary>
	/// The IVariableDefine interface defines methods that allow certain aspects of Variable definintions to modify.
	/// </summary>
	public interface IVariableDefine
	{
		/// <summary>
		/// Sets the list of ids that IVariableDisplay.GetVariableIds returns.
		/// </summary>
		void SetVariableIds( List<Guid> variableIds );
	}
}
