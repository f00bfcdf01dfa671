/*
 * Decides what a graph tab exposes as selected for property editing, and selects or resets objects
 * on request. A selection is either a graph object in the graph's own selection or a
 * ResultsDocPreferences held locally. While a local object is held, it overrides the graph
 * selection. Only graph objects that report HasProperties are offered to callers. SelectObject and
 * ResetCurrentObjectToDefaults lock the graph with all redraw suspended and release the lock in a
 * finally block. SelectObject then raises the tab's selected-object-changed event.
 */
using System;
using System.Collections.Generic;
using Trios.Graph;
using Trios.DocumentManagers;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;
using ObjectSelectionType = CalroVex.CommonComponents.Graph.ObjectSelectionType;
using CalroVex.CommonComponents.Variables.Graph;

namespace Trios.DocTabs
{
    /// <summary>
    /// <para>Graph Tab - management of IGraphObjects</para>
    /// </summary>
    ///
    internal class GraphTabObjects
    {
        /// <summary>
        /// Set only by SelectObject to a ResultsDocPreferences and cleared when a graph object is
        /// selected. While non-null it replaces the graph selection in GetSelectedObjects and
        /// ResetCurrentObjectToDefaults.
        /// </summary>
        private object _localSelectedObject;

        /// <summary>
        /// May be null; every public method checks it and does nothing, or returns an empty array,
        /// when it is.
        /// </summary>
        private ElteVan Graph
        {
            get
            {
                return GraphTab.Graph;
            }
        }

        private GraphTab GraphTab
        {
            get;
            set;
        }

        private CalroVex.CommonComponents.ResultsHandler.IResultsDoc HostDocument
        {
            get
            {
                return GraphTab.HostDocument;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphTabObjects"/> class.
        /// </summary>
        /// <param name="graphTab">The graph tab.</param>
        ///
        public GraphTabObjects(GraphTab graphTab)
        {
            GraphTab = graphTab;
        }

        /// <summary>
        /// Gets the selected objects.
        /// </summary>
        ///
        public object[] GetSelectedObjects()
        {
            var result = new List<Object>();
            // A local object wins outright: the result is that single object and the graph
            // selection is not consulted.
            if (_localSelectedObject != null)
            {
                result.Add(_localSelectedObject);
            }
            else
            {
                if (Graph != null)
                {
                    // Primary selection items without properties are left out.
                    for (int i = 0; i < Graph.Selection.Count; i++)
                    {
                        IGraphObject graphObject = Graph.Selection[i];

                        if (graphObject.HasProperties)
                        {
                            result.Add(graphObject);
                        }
                    }

                    // If we didn't have a primary selection, pass the secondary selection.
                    if (result.Count == 0)
                    {
                        IGraphObject secondaryObject = Graph.Selection.SecondarySelection;
                        if (secondaryObject != null && secondaryObject.HasProperties)
                        {
                            result.Add(secondaryObject);
                        }
                    }
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Ignores the local object. Drops null entries and objects without properties, and returns
        /// an empty array when there is no graph.
        /// </summary>
        public object[] GetAvailableObjects()
        {
            if (Graph != null)
            {
                IGraphObject[] graphObjects = Graph.Selection.GetAvailableObjects();

                List<object> result = new List<object>();

                for (int i = 0; i < graphObjects.Length; i++)
                {
                    IGraphObject graphObject = graphObjects[i];
                    if (graphObject != null)
                    {
                        if (graphObject.HasProperties == true)                {
                            result.Add(graphObject);
                        }
                    }
                }

                return result.ToArray();
            }
            else return new List<object>().ToArray();
        }

        /// <summary>
        /// Selects the given object.
        /// </summary>
        /// <param name="objectToSelect">The adObject to select.</param>
        /// <exception cref="InvalidOperationException"><c>Graph Tab</c> doesn't have control over selecting the supplied object.</exception>
        ///
        public void SelectObject(object objectToSelect)
        {
            if (Graph != null)
            {
                IGraphLock graphLock = null;

                try
                {
                    // If no lock is obtained, nothing is selected and no event is raised, but
                    // UnlockGraph is still called with the null lock.
                    graphLock = Graph.LockGraph(GraphSuspendRedraw.All);

                    if (graphLock != null)
                    {
                        IGraphObject selectedItem = objectToSelect as IGraphObject;
                        if (selectedItem != null)
                        {
                            // Attempt to select the object on the graph
                            Graph.Selection.AddObjectToSelection(selectedItem, ObjectSelectionType.AddAdditionalSelectionAsSecondary);
                            // Cleared so the graph selection becomes the reported selection again.
                            _localSelectedObject = null;
                        }
                        else
                        {
                            // Any other non-graph object throws; the finally block still unlocks
                            // the graph and the change event is not raised.
                            if (objectToSelect is ResultsDocPreferences)
                            {
                                _localSelectedObject = objectToSelect;
                            }
                            else
                            {
                                throw new InvalidOperationException(DocumentManagerResources.GraphTab_SelectObject_Cannot_select_a_non_graph_object_on_the_graph_);
                            }
                        }

                        // Raised for both graph-object and preferences selections.
                        GraphTab.OnSelectedObjectChanged(new CalroVex.Utils.SelectedObjectEventArgs());
                    }
                }
                finally
                {
                    Graph.UnlockGraph(graphLock);
                }
            }
        }

        /// <summary>
        /// Reset the current object[s] to defaults
        /// </summary>
        /// <param name="preferencesWrapper">Preferences to reset to defaults (if the current object pointer matches)</param>
        /// <param name="graphPanel">Graph Panel to match of (for values to reset).</param>
        public void ResetCurrentObjectToDefaults(ResultsDocPreferences preferencesWrapper, GraphPanel graphPanel)
        {
            // First, check for local
            if (_localSelectedObject != null)
            {
                // See if we can get a valid document
                if (HostDocument != null)
                {
                    // Reference comparison: preferences are reset only when the held local object
                    // is this exact instance, and only while a host document exists.
                    if (_localSelectedObject == preferencesWrapper)
                        preferencesWrapper.ResetToDefaults();
                }
            }
            else
            {
                if (Graph != null)
                {
                    IGraphLock graphLock = null;

                    try
                    {
                        graphLock = Graph.LockGraph(GraphSuspendRedraw.All);
                        if (graphLock != null)
                        {
                            IGraphSelectionCollection selection = Graph.Selection;
                            if (selection.Count > 0)
                            {
                                // Only the first selected item is checked. An axis is reset from
                                // the panel's default graph variables at the axis's own Index, and
                                // the axes properties are then stored in the tab settings.
                                IAxis axis = selection[0] as IAxis;
                                if (axis != null)
                                {
                                    GraphAxisDefaultsCollection axisCollection = graphPanel.Results.Matrix.GetDefaultGraphVariables();
                                    axis.SetToDefaults(axisCollection[axis.Index]);
                                    GraphTab.UpdateSettings(GraphPartsToStore.AxesProperties);
                                }
                            }

                            // Runs whenever the lock was obtained, whether or not an axis was
                            // reset.
                            graphPanel.ResetCurrentObjectToDefaults();
                        }
                    }
                    finally
                    {
                        Graph.UnlockGraph(graphLock);
                    }
                }
            }
        }

    }//GraphTabObjects
}//Trios.DocTabs
