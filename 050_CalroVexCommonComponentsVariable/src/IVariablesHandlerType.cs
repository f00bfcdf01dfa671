using CalroVex.CommonComponents.Variables.Interfaces;
namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// The IVariableHandlerType interface provides access to new variable methods that require 
	/// access to IVariableDefine.
	/// </summary>
	public interface IVariablesHandlerType
	{
		/// <summary>
		/// Looks a variable up by its type id string.
		/// </summary>
		IVariableDisplay FindVariableWithTypeId( string typeId );
	}
}
