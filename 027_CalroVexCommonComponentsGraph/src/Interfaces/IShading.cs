using System;
using System.Drawing;

using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Other;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	/// <summary>
	/// Shaded region bounded by curves, axes or other graph objects; the Set methods are called
	/// back when the axis data limits change.
	/// </summary>
	public interface IShading
	{
		/// <summary>
		/// Callback method to set XMinAndMax in Shading based on the new data limits of the axis.
		/// </summary>
		/// <param name="xMinNew">The new minimum position of the shading.</param>
		/// <param name="xMaxNew">The new maximum position of the shading.</param>
		void SetXMinAndMax(double xMinNew, double xMaxNew);

		/// <summary>
		/// Callback method to set YMinAndMax in Shading based on the new data limits of the axis.
		/// </summary>
		/// <param name="yMinNew">The new minimum position of the shading.</param>
		/// <param name="yMaxNew">The new maximum position of the shading.</param>
		void SetYMinAndMax(double yMinNew, double yMaxNew);

		/// <summary>
		/// Sets the starting point of the shading in the X and Y data coordinates.
		/// </summary>
		void SetStartPosition(double xStartNew, double yStartNew);

		/// <summary>
		/// Re-add a curve after it has probably been removed from the bounding curves.
		/// </summary>
		/// <param name="resultsMatrix">Results matrix of the curve to be re-added.</param>
		void AddCurve(IGraphResultsMatrix resultsMatrix);
		/// <summary>
		/// Re-add a curve after it has probably been removed from the bounding curves.
		/// </summary>
		/// <param name="resultsMatrix">Results matrix of the curve to be re-added.</param>
		void AddCurve(IGraphResultsMatrix resultsMatrix, Guid yVariableId );

		/// <summary>
		/// Remove a curve using its results matrix.
		/// </summary>
		/// <param name="resultsMatrix">The results matrix used to determine which curve should be removed.</param>
		void RemoveCurve(IGraphResultsMatrix resultsMatrix, bool forceUpdate = true );

		/// <summary>
		/// Clears all the edges that this shading is bound by.
		/// </summary>
		void ClearEdges();
        /// <summary>
        /// Passing forceUpdate as false clears the edges without forcing an update, so several
        /// changes can be made before one update.
        /// </summary>
        void ClearEdges(bool forceUpdate);

        /// <summary>
        /// Determines if this shading contains the given curve.
        /// </summary>
        /// <param name="curve">The curve to check.</param>
        /// <returns><c>true</c> if this has the given curve, otherwise <c>false</c>.</returns>
        bool ContainsCurve(IGraphCurve curve);

        /// <summary>
        /// Returns true when the given object is one of the edges that bound this shading.
        /// </summary>
        bool ContainsBoundingObject(IGraphBaseObject boundingObject);

		/// <summary>
		/// Adds a graph object as an edge and the shading will be dependent 
		/// upon this edge.
		/// </summary>
		void AddEdge(IGraphBaseObject graphObject);
		/// <summary>
		/// With forceUpdate left at true the shading is updated at once; pass false when removing
		/// several edges in a row.
		/// </summary>
		void RemoveEdge(IGraphBaseObject graphObject, bool forceUpdate = true );
		/// <summary>
		/// Adds the X axis as a boundary of the shading.
		/// </summary>
		void AddXAxisAsBoundary();
		/// <summary>
		/// Adds the Y axis as a boundary of the shading.
		/// </summary>
		void AddYAxisAsBoundary();

		/// <summary>
		/// Color used to fill the shaded region.
		/// </summary>
		Color FillColor{get;set;}
		bool Visible{get;set;}

		/// <summary>
		/// Identifier of this shading.
		/// </summary>
		System.Guid Id{get;set;}

		IAxis XAxis{ get; }

		/// <summary>
		/// XMin and XMax are the X limits last given through SetXMinAndMax.
		/// </summary>
		double XMin{get;}

		double XMax{get;}

		double XStart{get;}
		
		IAxis YAxis{get;}

		/// <summary>
		/// YMin and YMax are the Y limits last given through SetYMinAndMax.
		/// </summary>
		double YMin{get;}

		double YMax{get;}

		/// <summary>
		/// XStart and YStart are the start position last given through SetStartPosition.
		/// </summary>
		double YStart{get;}
	}
}
