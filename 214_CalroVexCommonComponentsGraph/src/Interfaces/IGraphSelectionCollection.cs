/*
 * The current selection of graph objects, both enumerable and indexable. Objects are added singly
 * or in lists, and curves or points are selected by results matrix with an optional variable id.
 * SelectNextObject and SelectPreviousObject step through objects. SelectionChanged is the change
 * event, and SecondarySelection exposes a second selected object.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface IGraphSelectionCollection : IEnumerable<IGraphObject>
	{
        bool AddObjectToSelection(IGraphObject graphObjectToAdd, ObjectSelectionType selectionType);
        bool AddObjectsToSelection(List<IGraphObject> graphObjectsToAdd, ObjectSelectionType selectionType);
        void SelectAllAvailableTextObjects();
        bool AllSameType { get; }
		bool AnySelected { get;}
        void ClearSelectedObjects(bool forceUpdate, bool ignoreSelectionRectangle = false);
		bool Contains(IGraphObject graphObject);
		int Count { get; }
		IGraphObject[] GetAvailableObjects();

		bool RemoveObjectFromSelection(IGraphObject graphObjectToRemove);
		event EventHandler<GraphSelectionEventArgs> SelectionChanged;
		/// <summary>
		/// doSelectEntireCurve defaults to false, so a whole curve is selected only when asked.
		/// </summary>
		bool SelectCurve(Guid variableId, ResultsMatrix resultsMatrix, bool doSelectEntireCurve = false);
	    bool SelectFirstCurve(ResultsMatrix resultsMatrix, bool doSelectEntireCurve = false);
	    bool SelectPoint(int pointIndex, ResultsMatrix resultsMatrix);
		bool SelectPoint(int pointIndex, Guid variableId, ResultsMatrix resultsMatrix);
		/// <summary>
		/// pointStart and pointEnd bound one range of points, while SelectPoint picks a single
		/// point with or without a variable id.
		/// </summary>
		bool SelectPoints(int pointStart, int pointEnd, Guid variableId, ResultsMatrix resultsMatrix);
		void ClearSelectedPoints(ResultsMatrix resultsMatrix);

		void SelectNextObject();
		void SelectPreviousObject();

        IGraphObject this[int index]
        {
            get;
        }

        [Localizable(false)]
        string SelectionMenuName
        {
            get;
            set;
        }

        void OnContextMenuChanged();

        IGraphObject SecondarySelection { get; }
    }
}
