using System;
using System.Drawing;

using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Text
{
	/// <summary>
	/// Bordered text block showing information tied to a variable of a results matrix.
	/// </summary>
	public interface IInformationText : IBorderedGraphObject
	{
		/// <summary>
		/// Determines if this information text should have a default toggle action that the user is not
		/// allowed to change.
		/// </summary>
		/// <value>
		///     <c>true</c> if this has a toggle action, otherwise <c>false</c>.
		/// </value>
		bool ToggleActionEnabled{get;}

		/// <summary>
		/// Gets the Variable ID of the IVariable/IVariableDisplay that the text is associated with.
		/// </summary>
		System.Guid AssociatedVariableId{get;}

		/// <summary>
		/// Gets the Variable ID of the String IVariable/IVariableDisplay that is associated with the result matrix for this text.
		/// </summary>
		System.Guid AssociatedVariableRelationship { get; }

		/// <summary>
		/// Gets the analyses remove warning message.
		/// </summary>
		string AnalysesRemoveWarning { get; }

		/// <summary>
		/// Gets the analyses remove title.
		/// </summary>
		string AnalysesRemoveTitle { get; }

		/// <summary>
		/// Gets the Variable ID of the sample ID used when stamping a point.
		/// </summary>
		System.Guid SampleScalarId { get; }

        /// <summary>
        /// Gets the font style for the text.
        /// </summary>
        FontSettings Font { get; set;}

        /// <summary>
        /// Updates the text at once from its associated variables.
        /// </summary>
        void ForceUpdate();
	}
}
