using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// This enum type is used to provide the event details of the variable event
	/// For example, when a variable in the varible handler gets added, modified. removed
	/// then a varible event gets fired with the event id  as variable add, removed, modify
	/// </summary>
	public enum VariableEventTypes
	{
		None = 0,
		/// <summary>
		/// The event values start at 0x4000. The VariableModifiedParts flags fill the low bits.
		/// </summary>
		VariableAdded = 0x4000,
		VariableRemoved = 0x4001,
		VariableModified = 0x4002
	}

	/// <summary>
	/// This enum type is used when a variable is modified. The integer value is appended in the eventType of the event 
	/// so that the variable modification can be categorized based on the modification type
	/// </summary>
	[Flags]
	public enum VariableModifiedParts
	{
		None = 0x0000,
		/// <summary>
		/// Powers of two, so modification parts can be OR-ed together.
		/// </summary>
		Definition = 0x0001,
		Text = 0x0002,
		UnitType = 0x0004,
		Id = 0x0008,
		NamesUnitsConstants = Text | UnitType,
	}

	/// <summary>
	/// This enum type allows String and List sources to be interchangeable
	/// when adding to the VariablesList Control
	/// </summary>
	[Flags]
	public enum VariablesListContent
	{
		/// <summary>
		/// Flags, so one list can hold more than one source.
		/// </summary>
		Standard = 0x0001,
		Extended = 0x0002,
		UserVariables = 0x0004,
		UserDefined = UserVariables,
		Parameter = 0x0008,
	}


	public enum VariablesListSort
	{
		No = 0,
		Yes = 1,
		Name = Yes,
	}
}
