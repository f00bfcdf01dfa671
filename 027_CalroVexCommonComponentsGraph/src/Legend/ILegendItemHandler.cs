using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Curves;

namespace CalroVex.CommonComponents.Graph.Legend
{
	/// <summary>
	/// Interface for classes that will provide information for legend items.
	/// </summary>
	public interface ILegendItemHandler : ISubSelection
	{
		/// <summary>
		/// Gets a value indicating whether or not this is selected.
		/// </summary>
		/// <value>
		///     <c>true</c> if this is selected, otherwise <c>false</c>.
		/// </value>
		bool IsSelected{get;}

		/// <summary>
		/// Select this legend item.
		/// </summary>
		void Select();

		/// <summary>
		/// Finds the curve override that belongs to this object.
		/// </summary>
		/// <param name="overrideCollection">The collection to search in.</param>
		/// <returns>The applicable curve override if found; otherwise <c>null</c> if not found.</returns>
		CurveOverride FindCurveOverride(CurveOverrideCollection overrideCollection);

		/// <summary>
		/// Adds a curve override that belongs to this object.
		/// </summary>
		/// <param name="overrideCollection">The collection to add the override to.</param>
		/// <returns>A copy of the override that was added.  This can be modified afterwards.</returns>
		CurveOverride AddCurveOverride(CurveOverrideCollection overrideCollection);

		/// <summary>
		/// Removes a curve override that belongs to this object.
		/// </summary>
		/// <param name="overrideCollection">The collection to remove the override from.</param>
		void RemoveCurveOverride(CurveOverrideCollection overrideCollection);

		/// <summary>
		/// Replaces an override that belongs to this object with a new curve override.
		/// </summary>
		/// <param name="overrideCollection">The collection to search for the override to be replaced.</param>
		/// <param name="curveOverride">The override that will replace the old one.</param>
		void ReplaceCurveOverride(CurveOverrideCollection overrideCollection, CurveOverride curveOverride);

		/// <summary>
		/// Determines if the given legend item handler uses the same curve or not.
		/// </summary>
		/// <param name="handler">The handler to compare to the current one.</param>
		/// <returns><c>true</c> if the given handler matches the current one; otherwise <c>false</c>.</returns>
		bool IsMatchingItem(ILegendItemHandler handler);
		
		/// <summary>
		/// Gets a value indicating whether or not the curve of the given legend item handler is a special curve.
		/// </summary>
		bool IsSpecialCurve{get;}
	}
}
