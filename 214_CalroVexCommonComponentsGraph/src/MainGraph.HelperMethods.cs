/*
 * Routes change notifications from results matrices, curves, axes and graph objects to the axes,
 * the display object and the parent control, and decides in each case whether to rescale the axes,
 * reposition objects or only invalidate. Many handlers do nothing while _mainGraphDisplay is null,
 * and most of them end by calling OnGraphContentsChanged. The operations that rebuild state (a
 * data reload, resizing an object and reading serialized content) first take a results lock with
 * LockResults and release it with UnlockResults in a finally block. The reload and read paths also
 * wrap their work in SuspendRedraw and ResumeRedraw. Commands raised by changes pass through
 * OnActionOccurred, which either folds them into a preview operation or forwards them to the
 * parent control. Serialized content is read into a temporary MainGraphSettings and only then
 * loaded into the live axes, curves and objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.GraphObjects;
using CalroVex.CommonComponents.Graph.Annotations.StepAnnotations;
using CalroVex.CommonComponents.Graph.Annotations.AnalysisLineToPoint;
using CalroVex.CommonComponents.Graph.UI.MouseHandlers;
using CalroVex.CommonComponents.Graph.Annotations.DrawingObjects;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.Graph.ObjectCommands;
using CalroVex.CommonComponents.Graph.Annotations.PointStampAndShading;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.Graph.Annotations;
using CalroVex.CommonComponents.Graph.ScaleMarkers;
using CalroVex.CommonComponents.Graph.Annotations.Cursors;
using CalroVex.CommonComponents.Graph.Text;

namespace CalroVex.CommonComponents.Graph
{
    partial class MainGraph
    {
        /// <summary>
        /// Removes every shading object that contains the given curve. Only a GraphResultsMatrix
        /// can match, so a null argument or any other IGraphResultsMatrix implementation leaves
        /// shading untouched. Entries in _shadingObjects that are not a ShadingObject are skipped.
        /// </summary>
        private void RemoveShadingAttachedToCurve(IGraphResultsMatrix resultsMatrix)
        {
            GraphResultsMatrix graphResultsMatrix = resultsMatrix as GraphResultsMatrix;

            if(_shadingObjects != null && graphResultsMatrix != null)
            {
                // The loop walks backwards so that, if RemoveShading takes the entry out of
                // _shadingObjects, the entries still to be visited keep their indexes.
                for(int i = _shadingObjects.Count-1; i >= 0; i--)
                {
                    ShadingObject shadingObject = _shadingObjects[i] as ShadingObject;

                    if(shadingObject != null)
                    {
                        if(shadingObject.ContainsCurve(graphResultsMatrix))
                        {
                            RemoveShading(_shadingObjects[i]);
                        }
                    }
                }
            }
        }

        #region Graph Scaling

        /// <summary>
        /// Passes the request to _axes. Unlike RescaleAllAxes, this method does not call
        /// ForceReposition itself.
        /// </summary>
        public void ForceRecalculateScaling()
        {
            _axes.ForceRecalculateScaling();
        }

        public void ForceRecalculateScalingX()
        {
            _axes.ForceRecalculateScalingX();
        }

        #endregion

        #region Display Objects

        /// <summary>
        /// Registers the legend, title, information text, header and footer with the given display,
        /// in that order. CheckParameter rejects a null displayObject before any object is added.
        /// </summary>
        public void SetupDisplayObjects(MainGraphDisplay displayObject)
        {
            CheckParameter.ForNull(displayObject, "displayObject");
            displayObject.AddDisplayObject(_legend);
            displayObject.AddDisplayObject(_title);
            displayObject.AddDisplayObject(_informationText);
            displayObject.AddDisplayObject(_header);
            displayObject.AddDisplayObject(_footer);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Reports the command and invalidates without forcing an update. The display is asked to
        /// reset its settings only when clearCachedColors is set and a display exists, and
        /// contents-changed listeners are notified in every case.
        /// </summary>
        public void OnBackgroundSettingsChanged(bool clearCachedColors, GraphCommand command)
        {
            OnActionOccurred(new GraphCommandEventArgs(command));
            Invalidate(ForceUpdate.No);

            if(clearCachedColors && _mainGraphDisplay != null)
            {
                _mainGraphDisplay.OnDisplaySettingsChanged();
            }

            OnGraphContentsChanged();
        }

        /// <summary>
        /// Called whenever the LayoutSettings of the graph object are changed
        /// </summary>
        /// <param name="rescaleRequired">If true, all axes will be rescaled</param>
        public void OnGraphLayoutChanged(bool rescaleRequired, GraphCommand command)
        {
            OnActionOccurred(new GraphCommandEventArgs(command));
            // RescaleAllAxes already ends with a forced reposition, so the reposition-only branch
            // is needed only when no rescale is requested.
            if(rescaleRequired)
            {
                RescaleAllAxes();
            }
            else
            {
                ForceReposition(ForceUpdate.No);
            }
            OnGraphContentsChanged();
        }

        /// <summary>
        /// Called whenever new points are added.
        /// </summary>
        /// <param name="graphResultsMatrix">Collection whose results to check for new points.</param>
        /// <param name="e"> </param>
        public void OnInsertedPoints(GraphResultsMatrix graphResultsMatrix, InsertedPointsEventArgs e,
            IgnoreTimer ignoreTimer)
        {
            // The whole handler is ignored while no display exists, so the null check on
            // graphResultsMatrix runs only once a display is present.
            if(_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(graphResultsMatrix, "graphResultsMatrix");

                // The display receives the new points before the axes check whether a rescale is
                // required, so it already holds them when that check runs.
                _mainGraphDisplay.OnInsertedPoints(graphResultsMatrix, e);

                // If drawing has been delayed, rescale will be handled in the timer event handler.
                if(!_delayedUpdateEnabled || ignoreTimer == IgnoreTimer.Yes)
                {
                    // Otherwise, redraw here...
                    bool rescaleWasRequired = _axes.CheckRescaleRequired(graphResultsMatrix);

                    // A rescale requires every object to be repositioned. Otherwise an invalidate
                    // is enough, and RememberScaleRangePointCount is called on the matrix cache
                    // only in this no-rescale branch.
                    if(rescaleWasRequired)
                    {
                        ForceReposition(ForceUpdate.No);
                    }
                    else
                    {
                        Invalidate(ForceUpdate.No);
                        graphResultsMatrix.Cache.RememberScaleRangePointCount();
                    }
                }

                // Contents-changed listeners are notified even when the redraw is left to the
                // delayed-update timer.
                OnGraphContentsChanged();

            }
        }

        /// <summary>
        /// After a matrix's data is reloaded, rebuilds the curves, the axis scaling, the
        /// annotations and the display state. While CacheingText is true, the matrix is only queued
        /// in DataReloadedMatrices and nothing is redrawn. Nothing happens once the graph is
        /// disposed.
        /// </summary>
        internal void OnDataReloaded(GraphResultsMatrix graphResultsMatrix)
        {
            if(!AlreadyDisposed)
            {
                if(CacheingText)
                {
                    DataReloadedMatrices.Add(graphResultsMatrix);
                }
                else
                {
                    CheckParameter.ForNull(_annotations, "_annotations");

                    // resultsLock starts as null so that UnlockResults in the finally block
                    // receives null if LockResults throws. If LockResults returns null, the reload
                    // is skipped but UnlockResults is still called.
                    IGraphLock resultsLock = null;
                    try
                    {
                        resultsLock = LockResults(GraphSuspendRedraw.Yes);

                        if(resultsLock != null)
                        {
                            try
                            {

                                // SuspendRedraw is paired with ResumeRedraw in the inner finally
                                // block, which runs before the outer finally releases the lock.
                                SuspendRedraw();

                                // The curves are updated before the axes rescale, so the scaling
                                // is computed from the current set of curves. Point stamps and
                                // cursors on this matrix are then removed before the display is
                                // told about the reload.
                                UpdateCurves();
                                RescaleAllAxes();

                                _annotations.RemoveAllPointStamps(graphResultsMatrix);
                                _cursors.RemoveAllCursors(graphResultsMatrix);
                                _mainGraphDisplay.OnDataReloaded(graphResultsMatrix);

                                // This second forced reposition follows the one inside
                                // RescaleAllAxes, so objects are placed again after the stamps and
                                // cursors have been removed.
                                ForceReposition(ForceUpdate.Yes);

                                OnGraphContentsChanged();
                            }
                            finally
                            {
                                ResumeRedraw();
                            }
                        }
                    }
                    finally
                    {
                        UnlockResults(resultsLock);
                    }
                }
            }
        }

        /// <summary>
        /// Called whenever points are removed.
        /// </summary>
        /// <param name="graphResultsMatrix"> Collection whose results have had points removed. </param>
        /// <param name="e"> PointRange of removed points. </param>
        public void OnRemovedPoints(GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e, int originalSelectedIndex)
        {
            // Unlike the insertion handler, this one checks AlreadyDisposed rather than
            // _mainGraphDisplay, and then calls the display directly.
            if(!AlreadyDisposed)
            {
                CheckParameter.ForNull(_annotations, "_annotations");

                // Annotations are updated first. The display then receives the removal together
                // with originalSelectedIndex, and finally the matrix's curve display is redrawn
                // with Guid.Empty as the variable id.
                _annotations.OnRemovedPoints(graphResultsMatrix, e);

                _mainGraphDisplay.OnRemovedPoints(graphResultsMatrix, e, originalSelectedIndex);

                _mainGraphDisplay.RedrawCurveDisplay(graphResultsMatrix, Guid.Empty);
                OnGraphContentsChanged();
            }
        }

        /// <summary>
        /// Lets the display act before points are removed and returns its integer result. Returns
        /// -1 when no display exists.
        /// </summary>
        public int OnBeforeRemovePoints(GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e)
        {
            return _mainGraphDisplay != null ? _mainGraphDisplay.OnBeforeRemovePoints(graphResultsMatrix, e) : -1;
        }

        /// <summary>
        /// The curves are rebuilt before the display and the curve collection are told about the
        /// new variables. Everything is then repositioned with the parameterless ForceReposition
        /// overload.
        /// </summary>
        public void OnInsertedVariables(GraphResultsMatrix graphResultsMatrix, InsertedVariablesEventArgs e)
        {
            if(_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_curves, "_curves");

                UpdateCurves();
                _mainGraphDisplay.OnInsertedVariables(graphResultsMatrix, e);
                _curves.OnInsertedVariables();

                ForceReposition();
                OnGraphContentsChanged();
            }
        }

        public void OnRemovedVariables(GraphResultsMatrix graphResultsMatrix, RemovedVariablesEventArgs e)
        {
            if(_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(e.Variables, "e.Variables");
                CheckParameter.ForNull(_curves, "_curves");


                // Make sure that we do not attempt to remove any variables still used by other curves.
                foreach(Guid movedGuid in e.Variables)
                {
                    // For each removed variable id, every curve is scanned, and the axes drop the
                    // variable only if no non-special curve's original matrix still contains it.
                    // Example: if curves A and B both use variable V and B's original matrix still
                    // holds V, movedGuidStillUsed becomes true at B and the axes keep V.
                    bool movedGuidStillUsed = false;
                    foreach(IGraphResultsMatrix resultsMatrix in _curves)
                    {
                        if(resultsMatrix.OriginalResultsMatrix.ContainsVariable(movedGuid) && !resultsMatrix.IsSpecialCurve)
                        {
                            movedGuidStillUsed = true;
                            break;
                        }
                    }

                    // No more curves on the graph (NOT counting special curves) contain this guid, so remove it from the axes.
                    if(!movedGuidStillUsed)
                    {
                        _axes.OnRemovedVariables(graphResultsMatrix, e, movedGuid);
                    }
                }


                // UpdateCurves runs only after the axes pass, so the scan above still sees the
                // curve set as it was before this update.
                UpdateCurves();
                _mainGraphDisplay.OnRemovedVariables(graphResultsMatrix, e);
                _curves.OnRemovedVariables();

                ForceReposition();
                OnGraphContentsChanged();

            }
        }

        /// <summary>
        /// Point stamps inside the modified ranges are removed before the display updates.
        /// OnModifiedCurve then chooses between a full rescale and a redraw of this curve only.
        /// </summary>
        public void OnModifiedPointValues(GraphResultsMatrix graphResultsMatrix, List<PointRange> pointRanges, Guid variableId)
        {
            if(_mainGraphDisplay != null)
            {
                _annotations.RemoveAllPointStamps(graphResultsMatrix, pointRanges);
                _mainGraphDisplay.OnModifiedPointValues(graphResultsMatrix, pointRanges, variableId);
                OnModifiedCurve(graphResultsMatrix, variableId);
            }
        }

        /// <summary>
        /// A flag change carries no variable id, so Guid.Empty is passed on to OnModifiedCurve.
        /// </summary>
        public void OnModifiedPointFlags(GraphResultsMatrix graphResultsMatrix, List<PointRange> pointRanges)
        {
            if(_mainGraphDisplay != null)
            {
                _mainGraphDisplay.OnModifiedPointFlags(graphResultsMatrix, pointRanges);
                OnModifiedCurve(graphResultsMatrix, Guid.Empty);
            }
        }

        /// <summary>
        /// Rescales all axes when the axes report that this matrix needs a rescale. Otherwise it
        /// redraws only this matrix's curve display for variableId. Both paths end with a
        /// contents-changed notification.
        /// </summary>
        public void OnModifiedCurve(GraphResultsMatrix graphResultsMatrix, Guid variableId)
        {
            if(_mainGraphDisplay != null)
            {
                // We don't have data ranges, so we need to see if we really need to
                // rescale. need to make sure points remaining are within range,
                // even though we do not know which points were just removed.
                if(_axes.CheckRescaleRequired(graphResultsMatrix))
                {
                    RescaleAllAxes();
                }
                else
                {
                    _mainGraphDisplay.RedrawCurveDisplay(graphResultsMatrix, variableId);
                }

                OnGraphContentsChanged();
            }
        }

        public void OnMatrixCleared(GraphResultsMatrix graphResultsMatrix)
        {
            if(_mainGraphDisplay != null)
            {
                _mainGraphDisplay.OnMatrixCleared(graphResultsMatrix);
                OnGraphContentsChanged();
            }
        }

        #endregion

        #region Curve Display

        public void RedrawCurveDisplay()
        {
            if(_mainGraphDisplay != null)
            {
                _mainGraphDisplay.RedrawCurveDisplay();
            }
        }

        /// <summary>
        /// Rescaling always finishes with a forced reposition, so a caller of RescaleAllAxes does
        /// not need to reposition separately.
        /// </summary>
        public void RescaleAllAxes()
        {
            _axes.RescaleAllAxes();
            ForceReposition(ForceUpdate.Yes);

        }

        /// <summary>
        /// Called whenever the graph size has changed
        /// </summary>
        public void OnSizeChanged()
        {
            // Scroll bars are hidden after the display has adapted to the new size. Nothing
            // happens while no display exists.
            if(_mainGraphDisplay != null)
            {
                _mainGraphDisplay.OnSizeChanged();
                HideScrollBars();
            }
        }

        /// <summary>
        /// Searches _curves in order by reference equality and returns the zero-based position, or
        /// -1 if the matrix is absent. Example: with curves [A, B, C] and B requested, the loop
        /// breaks with index 1. With an absent matrix, index reaches 3 but the method returns -1.
        /// </summary>
        public int GetResultsMatrixIndex(IGraphResultsMatrix resultsMatrixToFind)
        {
            bool found = false;
            int index = 0;
            foreach(IGraphResultsMatrix resultsMatrix in _curves)
            {
                if(resultsMatrix == resultsMatrixToFind)
                {
                    found = true;
                    break;
                }
                index++;
            }

            return found ? index : -1;
        }

        #endregion

        #region Axis Settings

        /// <summary>
        /// Returns an empty string when both X and Y variables are defined, and otherwise text
        /// saying what is missing. A missing X variable takes precedence: with no curves at all the
        /// parent's GraphNotDefinedString is used, and with curves but no X variable the resource
        /// text is used. The Y axes are checked only when X is defined.
        /// </summary>
        public string CheckGraphDefined()
        {

            CheckParameter.ForNull(_curves, "_curves");
            CheckParameter.ForNull(ParentControl, "ParentControl");

            string message = String.Empty;
            if(_axes.AxisX1.DisplayedVariablesCount == 0)
            {
                if(_curves.Count == 0 && _parentControl != null)
                {
                    message = _parentControl.GraphNotDefinedString;
                }
                else
                {
                    message = Resources.NoXVariablesDefinedText;
                }
            }
            else if(!AnyYAxesDefined)
            {
                message = Resources.NoYVariablesDefinedText;
            }
            return message;
        }

        /// <summary>
        /// Applies the same conditions as CheckGraphDefined but returns a boolean. It is true only
        /// when AxisX1 displays at least one variable and some Y axis is defined.
        /// </summary>
        public bool IsGraphDefined
        {
            get
            {
                return _axes.AxisX1.DisplayedVariablesCount != 0 && AnyYAxesDefined;
            }
        }

        public bool AnyYAxesDefined
        {
            get { return _axes.AnyYAxesDefined; }
        }

        /// <summary>
        /// Returns the number of stacked Y axes for this axis, and the axis's position among them
        /// through axisIndex. This happens only when the layout stacks axes and the axis is
        /// vertical and fully defined; otherwise both results are 0.
        /// </summary>
        public int GetAxisStackingSettings(AxisDefinition axis, out int axisIndex)
        {
            CheckParameter.ForNull(_graphLayout, "_graphLayout");
            CheckParameter.ForNull(axis, "axis");


            // Inefficient to check this here for every curve with physically stacked axes.
            int count = 0;
            if(_graphLayout.StackedAxes && axis.Vertical && axis.IsFullyDefined)
            {
                count = _axes.CountYAxes(axis, out axisIndex);
            }
            else
            {
                axisIndex = 0;
            }

            return count;
        }

        /// <summary>
        /// CheckParameter rejects a missing parent control before WhatToDraw is read from it.
        /// </summary>
        public IGraphObjectsEnabled WhatToDraw
        {
            get
            {
                CheckParameter.ForNull(ParentControl, "ParentControl");
                return ParentControl.WhatToDraw;
            }
        }

        #endregion

        #region Other Event Handlers

        /// <summary>
        /// Called whenever curve display settings have changed.
        /// </summary>
        private void CurvesDisplaySettingsSettingsChanged(object sender, CurvesDisplayEventArgs e)
        {
            // A reposition is done only when the event asks for one, and an invalidate is done
            // otherwise. In both cases the display's OnDisplaySettingsChanged is called
            // afterwards.
            if(_mainGraphDisplay != null)
            {
                if(e.RepositionRequired == RepositionObjects.Yes)
                {
                    ForceReposition(ForceUpdate.No);
                }
                else
                {
                    Invalidate(ForceUpdate.No);
                }

                _mainGraphDisplay.OnDisplaySettingsChanged();
                OnGraphContentsChanged();
            }
        }
        #endregion

        #region Legend Items

        /// <summary>
        /// The collection is built under _key, so reading the curves' legend items cannot overlap
        /// with other code that locks _key, such as LoadFromLocalSettings while it rebuilds the
        /// curves. A new collection is returned on each call.
        /// </summary>
        public LegendItemCollection GetLegendItems(List<Guid> automaticTextIds,
            LegendEntryType legendEntryType,
            LegendImageContents imageContents, Color defaultColor,
            Font font)
        {
            CheckParameter.ForNull(automaticTextIds, "automaticTextIds");
            CheckParameter.ForNull(_curves, "_curves");

            lock(_key)
            {
                LegendItemCollection col = new LegendItemCollection();

                col.AddRange(_curves.GetLegendItems(automaticTextIds, legendEntryType, imageContents, defaultColor, font));
                return col;
            }
        }

        #endregion

        #region Information Text

        /// <summary>
        /// Returns the information text items of the curves.
        /// </summary>
        /// <returns></returns>
        public List<GraphFileTextItem> GetInformationTextItems()
        {
            CheckParameter.ForNull(_curves, "_curves");
            return _curves.GetInformationTextItems();
        }

        public Scalar GetInformationScalar(GraphFileTextItem item)
        {
            CheckParameter.ForNull(_curves, "_curves");
            return _curves.GetInformationScalar(item);
        }

        #endregion

        #region Copy/Cut/Delete

        /// <summary>
        /// Object positions are captured before the display copies an image and restored in the
        /// finally block, so they are put back even if Copy throws. Width and height values of -1
        /// are passed to the display unchanged. Returns false when no display exists.
        /// </summary>
        internal bool Copy(int imageSizeWidth = -1, int imageSizeHeight = -1)
        {
            bool performed = false;
            if(_mainGraphDisplay != null)
            {
                List<GraphObjectPosition> list = GetObjectPositions();
                try
                {
                    performed = _mainGraphDisplay.Copy(imageSizeWidth, imageSizeHeight);
                }
                finally
                {
                    ReinstatePositions(list);
                }
            }

            return performed;
        }

        internal bool CanCutSelected
        {
            get
            {
                return _mainGraphDisplay != null && _mainGraphDisplay.CanCutSelected;
            }
        }

        internal void Cut()
        {
            if(_mainGraphDisplay != null)
            {
                _mainGraphDisplay.Cut();
            }
        }

        public bool CanPaste
        {
            get
            {
                // Pasting also requires a defined graph, meaning X and Y variables are present.
                return _mainGraphDisplay != null && IsGraphDefined && _mainGraphDisplay.CanPaste;
            }
        }

        /// <summary>
        /// When undo recording is on, the command is created before the paste. Only if the paste
        /// succeeds is it completed with StoreMementoNew and reported through OnActionOccurred; a
        /// failed paste reports nothing.
        /// </summary>
        public void Paste()
        {
            if(_mainGraphDisplay != null)
            {
                ObjectsCommand command = null;
                if(_addCommandToUndo)
                {
                    command = new ObjectsCommand(this, GraphAction.Paste,
                        GraphStringPool.Instance.GetUndoString("Paste"));
                }
                bool pastePerformed = _mainGraphDisplay.Paste();

                if(pastePerformed)
                {
                    if(command != null)
                    {
                        command.StoreMementoNew ();
                        OnActionOccurred(new GraphCommandEventArgs(command));
                    }
                }
            }
        }

        public bool CanDeleteSelected
        {
            get
            {
                return _mainGraphDisplay != null && _mainGraphDisplay.CanDeleteSelected;
            }
        }

        public void Delete()
        {
            if(_mainGraphDisplay != null)
            {
                _mainGraphDisplay.Delete();
            }
        }

        #endregion

        #region Undo/redo

        internal bool Undo(int recordCount)
        {
            throw new Exception(MakeGraphFailureString("The method or operation is not implemented."));
        }

        internal bool Redo(int recordCount)
        {
            throw new Exception(MakeGraphFailureString("The method or operation is not implemented."));
        }

        #endregion

           
        /// <summary>
        /// Lets the display refresh the legend and then repositions objects, with or without
        /// invalidating. It then raises ObjectSettingsChanged for the legend, asking for a resize,
        /// which feeds into the handler below.
        /// </summary>
        public void OnLegendContentsChanged(bool invalidate = true)
        {
            if(!AlreadyDisposed)
            {
                _mainGraphDisplay.OnLegendContentsChanged();
                OnObjectContentsChanged(invalidate);
                ObjectSettingsChanged(_legend,
                    new ObjectSettingsEventArgs(ObjectNeedsResizing.Yes));
            }
        }
        public void OnLegendContentsChanged(List<Guid> oldZoneIds, List<Guid> newZoneIds, bool invalidate = true)
        {
            if(!AlreadyDisposed)
            {
                OnLegendContentsChanged(invalidate);
            }
        }

        public void OnHeaderContentsChanged(bool invalidate = true)
        {
            if(_mainGraphDisplay != null)
            {
                _mainGraphDisplay.OnHeaderContentsChanged();
                OnObjectContentsChanged(invalidate);
            }
        }

        public void OnInformationTextContentsChanged(bool invalidate = true)
        {
            if(_mainGraphDisplay != null)
            {
                _mainGraphDisplay.OnInformationTextChanged();
                OnObjectContentsChanged(invalidate);
            }
        }

        /// <summary>
        /// The invalidate flag chooses between ForceReposition(ForceUpdate.No) and
        /// ForceRepositionNoInvalidate.
        /// </summary>
        public void OnObjectContentsChanged(bool invalidate)
        {
            if(invalidate)
            {
                ForceReposition(ForceUpdate.No);
            }
            else
            {
                ForceRepositionNoInvalidate();
            }
        }

        public void OnInformationTextChanged(bool invalidate)
        {
            if(_mainGraphDisplay != null)
            {
                _mainGraphDisplay.OnInformationTextChanged();
                if(invalidate)
                {
                    ForceReposition(ForceUpdate.No);
                }
                else
                {
                    ForceRepositionNoInvalidate();
                }
            }
        }

        private void Title_TextChanged(object sender, TextChangedEventArgs e)
        {
            OnGraphContentsChanged();
        }

        /// <summary>
        /// Handles a settings change on a graph object only after the parent control is fully
        /// loaded and not while the graph resets to defaults. A resize, or a visibility change on a
        /// docked object, triggers a reposition, which takes the place of a redraw of that object
        /// alone. Any other change makes the object redraw itself.
        /// </summary>
        private void ObjectSettingsChanged(object sender, ObjectSettingsEventArgs e)
        {
            if(_mainGraphDisplay != null && ParentControl != null && ParentControl.IsFullyLoaded && !ResettingToDefaults)
            {
                GraphBaseObject graphObject = sender as GraphBaseObject;
                if(graphObject != null)
                {
                    CheckParameter.ForNull(Selection, "Selection");


                    bool redrawNeeded = true;
                    // Both resize kinds mark the object as needing a resize. A reposition happens
                    // only for objects limited within the plot area or docked; any other object
                    // keeps RequiresResize set and is redrawn instead.
                    if(e.NeedsResizing == ObjectNeedsResizing.Yes || e.NeedsResizing == ObjectNeedsResizing.ResizeNoClearCache)
                    {
                        graphObject.RequiresResize = true;
                        if(graphObject.LimitWithinPlotArea != 0 || graphObject.IsDocked)
                        {
                            ForceReposition(ForceUpdate.No);

                            redrawNeeded = false;
                        }
                    }
                    else
                    {
                        if(e.VisibilityChanged == ObjectVisibilityChanged.Yes && graphObject.IsDocked)
                        {
                            ForceReposition(ForceUpdate.No);
                            redrawNeeded = false;
                        }
                    }
                    // While an object is being dragged, only its first move event redraws. A
                    // background object that is not moving, or that is on its first move,
                    // regenerates all bitmaps (All), while a foreground object uses
                    // DetermineBitmapGeneration. FirstMove is cleared here so later moves skip
                    // this branch.
                    if(redrawNeeded && (!graphObject.IsMoving || graphObject.FirstMove))
                    {
                        RequireRegenerateBitmap enRequireRegenerateBitmap;
                        if(graphObject.IsMoving)
                        {
                            enRequireRegenerateBitmap = graphObject.IsForegroundObject ||
                                                         !graphObject.FirstMove
                                                             ? RequireRegenerateBitmap.DetermineBitmapGeneration
                                                             : RequireRegenerateBitmap.All;
                            graphObject.FirstMove = false;
                        }
                        else
                        {
                            enRequireRegenerateBitmap = graphObject.IsForegroundObject
                                                         ? RequireRegenerateBitmap.DetermineBitmapGeneration
                                                         : RequireRegenerateBitmap.All;
                        }

                        graphObject.Redraw(ForceUpdate.No, enRequireRegenerateBitmap);
                    }
                    // The properties-changed notification is suppressed for the object currently
                    // being created and while an object is being edited inline.
                    if(graphObject != _objectBeingCreated && !graphObject.IsInlineEditing)
                    {
                        OnPropertiesChanged();
                    }


                    // A visibility change also updates the selection and the list of available
                    // objects, even when a reposition was already done above.
                    if(e.VisibilityChanged == ObjectVisibilityChanged.Yes)
                    {
                        OnObjectVisibilityChanged(graphObject);
                    }
                }
            }
        }

        /// <summary>
        /// Removes an object whose visibility changed from the selection, if it is selected. The
        /// exception is an IIndirectCurveSelection object while the selection holds exactly one
        /// entry and that entry is a GraphCurveSelection. Listeners for available objects are
        /// notified in every case.
        /// </summary>
        private void OnObjectVisibilityChanged(GraphBaseObject graphObject)
        {
            if(graphObject.IsSelected)
            {
                bool removeSelection = true;
                
                // Special case... an indirectly selected object whose curve is the single selection keeps the selection.
                IIndirectCurveSelection indirect = graphObject as IIndirectCurveSelection;
                if(indirect != null)
                {
                    if(Selection.Count == 1)
                    {
                        GraphCurveSelection notRemoval = Selection[0] as GraphCurveSelection;
                        if(notRemoval != null)
                        {
                            removeSelection = false;
                        }
                    }
                }
                if(removeSelection)
                {
                    Selection.RemoveObjectFromSelection(graphObject);
                }
            }
            OnAvailableObjectsChanged();
        }

        #region Objects Positioning and Generation

        /// <summary>
        /// Caches the object's text again using a Graphics from the parent control and, for an
        /// undocked object, positions it inside the graph rectangle with all edges kept inside.
        /// RequiresResize is cleared whenever a display exists, even when the object is not drawn
        /// or the lock is not obtained.
        /// </summary>
        public void ResizeObject(GraphBaseObject graphObject)
        {
            if(_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(ParentControl, "ParentControl");
                CheckParameter.ForNull(graphObject, "graphObject");


                GraphObjectsEnabled whatToDraw = new GraphObjectsEnabled();

                if(graphObject.ShouldDraw(whatToDraw))
                {
                    IGraphLock resultsLock = null;
                    try
                    {
                        resultsLock = LockResults(GraphSuspendRedraw.Yes);

                        if(resultsLock != null)
                        {
                            // The using block disposes the Graphics object before the finally
                            // block releases the lock.
                            using(Graphics graphics = ParentControl.CreateGraphics())
                            {
                                graphObject.DisplayObject.CacheTextFromUiThread(graphics, ParentControl.WhatToDraw as GraphObjectsEnabled);

                                if(!graphObject.IsDocked)
                                {
                                    graphObject.PositionAfterResize(graphics, GraphRectangle, _mainGraphDisplay, LimitWithinFlags.AllInside);
                                }
                            }
                        }
                    }
                    finally
                    {
                        UnlockResults(resultsLock);
                    }
                }
                graphObject.RequiresResize = false;
            }
        }
        #endregion

        #region Notifications of property changes for stored type objects

        /// <summary>
        /// While a preview operation is active, commands are collected into it instead of reaching
        /// the parent. The first command, or one whose action differs from the stored one, replaces
        /// PreviewOperation.Command, and one with the same action is merged through MergeNewValue.
        /// Without a preview, the revert operation is cleared and the parent is notified.
        /// Contents-changed listeners are notified in both cases.
        /// </summary>
        internal void OnActionOccurred(GraphCommandEventArgs e)
        {
            CheckParameter.ForNull(ParentControl, "ParentControl");

            if(PreviewOperation != null)
            {
                if(e.Command != null)
                {
                    if(PreviewOperation.Command == null || e.Command.Action != PreviewOperation.Command.Action)
                    {
                        PreviewOperation.Command = e.Command;
                    }
                    else
                    {
                        // You usually get an uneven number of these, so we don't worry
                        // about multiple command objects being returned...
                        PreviewOperation.Command.MergeNewValue(e.Command);
                    }
                }
            }
            else
            {
                ClearRevertOperation();
                if(ParentControl != null)
                {
                    ParentControl.OnActionOccurred(e);
                }
            }
            OnGraphContentsChanged();
        }
        /// <summary>
        /// Axis changes are forwarded to the parent, and contents-changed listeners are notified,
        /// only while the graph is not resetting to defaults.
        /// </summary>
        internal void OnAxisSettingsChanged(IAxis axis, GraphPartsToStore partsChanged)
        {
            CheckParameter.ForNull(ParentControl, "ParentControl");

            if(!ResettingToDefaults)
            {
                ParentControl.OnAxisSettingsChanged(axis, partsChanged);
                OnGraphContentsChanged();
            }
        }

        #endregion
        #region Rectangles

        public Rectangle BoundingRectangle
        {
            get
            {
                // Returns Rectangle.Empty while no display exists.
                return _mainGraphDisplay != null ? _mainGraphDisplay.BoundingRectangle : Rectangle.Empty;
            }
        }

        #endregion

        #region Fast Serialization

        /// <summary>
        /// Reads serialized graph content into a temporary MainGraphSettings and, if that read
        /// succeeds, loads it into the live graph under the results lock with redraw suspended. A
        /// GraphPresentationLoadInformation passed as o can limit loading to positions or defer
        /// reinstating shading; any other o gets a full load. Returns false when the graph is
        /// disposed or the local read fails.
        /// </summary>
        private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            if(!AlreadyDisposed)
            {
                CheckParameter.ForNull(_defaultAnnotation, "_defaultAnnotation");
                CheckParameter.ForNull(_defaultDrawingObject, "_defaultDrawingObject");
                CheckParameter.ForNull(_defaultAnalysisLineToPoint, "_defaultAnalysisLineToPoint");
                CheckParameter.ForNull(AxesCommonSettings, "AxesCommonSettings");
                CheckParameter.ForNull(_graphObjects, "_graphObjects");
                CheckParameter.ForNull(_informationText, "_informationText");
                CheckParameter.ForNull(Header, "Header");
                CheckParameter.ForNull(Title, "Title");
                CheckParameter.ForNull(Selection, "Selection");

                bool success = true;
                // _loadingFromSerialization stays true for the whole read and is reset in the
                // finally blocks, including when the read throws.
                _loadingFromSerialization = true;

                // Read into local settings first, then copy them over while the results are locked.
                IGraphLock resultsLock = null;
                try
                {
                    resultsLock = LockResults(GraphSuspendRedraw.Yes);

                    if(resultsLock != null)
                    {
                        try
                        {
                            SuspendRedraw();

                            // localSettings is disposed at the end of the using block, after its
                            // contents have been loaded into the graph.
                            using(MainGraphSettings localSettings = new MainGraphSettings(this))
                            {
                                success = localSettings.FastReadContent(reader, log, thisVersion, thisByteCount, o);
                                if(success)
                                {
                                    bool onlyLoadPositions = false;
                                    bool deferReinstateShading = false;
                                    GraphPresentationLoadInformation loadInformation = o as GraphPresentationLoadInformation;
                                    if(loadInformation != null)
                                    {
                                        onlyLoadPositions = loadInformation.OnlyLoadPositions;
                                        deferReinstateShading = loadInformation.DeferReinstateShading;
                                    }

                                    if(!onlyLoadPositions)
                                    {
                                        LoadFromLocalSettings(thisVersion, o, localSettings, deferReinstateShading);
                                    }
                                    else
                                    {
                                        LoadFromLocalSettingsPositionOnly(thisVersion, o, localSettings, loadInformation);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            ResumeRedraw();
                            _loadingFromSerialization = false;
                        }
                    }
                }
                finally
                {
                    UnlockResults(resultsLock);
                    _loadingFromSerialization = false;
                }


                return success;
            } return false;
        }

        /// <summary>
        /// PartsAvailable decides what is loaded. DefaultSettingsOnly, or any set that includes
        /// Presentation, loads the layout, background and default object settings. Anything other
        /// than DefaultSettingsOnly then clears and rebuilds the objects, and Presentation also
        /// brings in curve and axis settings. Example: a PartsAvailable with only the SpecialCurves
        /// bit skips layout and axes but still clears every object and copies the special-curve
        /// settings.
        /// </summary>
        private void LoadFromLocalSettings(byte thisVersion, object o, MainGraphSettings localSettings, bool deferReinstateShading)
        {
            if (localSettings.PartsAvailable == GraphPartsToStore.DefaultSettingsOnly || (localSettings.PartsAvailable & GraphPartsToStore.Presentation) != 0)
            {
                ElteVan.CopySettings(localSettings.GraphLayout, _graphLayout, localSettings.PartsAvailable, null);
                ElteVan.CopySettings(localSettings.BackgroundSettings, _backgroundSettings, localSettings.PartsAvailable, null);

                _defaultAnnotation.CopyDefaults(localSettings.DefaultAnnotation);
                _defaultDrawingObject.CopyDefaults(localSettings.DefaultDrawingObject);
                _defaultAnalysisLineToPoint.CopyDefaults(localSettings.DefaultAnalysisLineToPoint);
            }
            if (localSettings.PartsAvailable != GraphPartsToStore.DefaultSettingsOnly)
            {

                if ((localSettings.PartsAvailable & GraphPartsToStore.Presentation) != 0)
                {

                    ElteVan.CopySettings(localSettings.CurvesDisplaySettings, _curvesSettings, localSettings.PartsAvailable, o);
                    _curvesSettings.CheckSingleStepStyle = localSettings.CurvesDisplaySettings.CheckSingleStepStyle;

                    // Two X axes and four Y axes are copied by index. Only the Y axes, the curve
                    // settings and the common settings receive o.
                    for(int i = 0; i < 2; i++)
                        ElteVan.CopySettings(localSettings.GetXAxis(i), _axes.GetXAxis(i), localSettings.PartsAvailable, null);
                    for(int i = 0; i < 4; i++)
                        ElteVan.CopySettings(localSettings.GetYAxis(i), _axes.GetYAxis(i), localSettings.PartsAvailable, o);

                    // Without stored common settings, the fonts are taken from AxisY1's
                    // LoadedAxesCommonSettings. In either case the axes are reconnected to the
                    // common settings afterwards.
                    if(localSettings.AxesCommonSettings != null)
                    {
                        ElteVan.CopySettings(localSettings.AxesCommonSettings, _axes.AxesCommonSettings, localSettings.PartsAvailable, o);
                    }
                    else
                    {
                        AxesCommonSettings.LabelFont = _axes.AxisY1.LoadedAxesCommonSettings.LabelFont;
                        AxesCommonSettings.MajorTickFont = _axes.AxisY1.LoadedAxesCommonSettings.MajorTickFont;
                        AxesCommonSettings.MinorTickFontSize = _axes.AxisY1.LoadedAxesCommonSettings.MinorTickFontSize;
                    }
                    _axes.ConnectCommonSettingsToAxes();
                }

                // Under _key, the selection, graph objects, annotations, cursors and drawing
                // objects are all cleared before the loaded ones are copied in. Legend reads that
                // take the same lock therefore cannot run while the set is half built.
                lock(_key)
                {
                    Selection.ClearSelectedObjects(false, false);
                    _graphObjects.Clear();
                    _annotations.RemoveAll();
                    _cursors.RemoveAllCursors();
                    _drawingObjects.Clear();

                    if((localSettings.PartsAvailable & GraphPartsToStore.Presentation) != 0)
                    {
                        ElteVan.CopySettings(localSettings.Curves, _curves, localSettings.PartsAvailable, o);
                    }


                    // Special curves before overrides.
                    if((localSettings.PartsAvailable & GraphPartsToStore.SpecialCurves) != 0)
                    {
                        CopySpecialCurveSettings(localSettings.SpecialCurves, _curvesSettings, localSettings.PartsAvailable);
                    }

                    if((localSettings.PartsAvailable & GraphPartsToStore.CurveOverrides) != 0)
                    {
                        CopyCurveOverrides(localSettings.CurveOverrides, _curvesSettings, localSettings.PartsAvailable);
                    }

                    CopyGraphObjects(localSettings.GraphObjects, localSettings.PartsAvailable, thisVersion);


                    // The loaded visibility of the header and title is overridden when they are
                    // not allowed.
                    if(!HeaderAllowed)
                    {
                        _header.Visible = false;
                    }
                    if(!TitleAllowed)
                    {
                        Title.Visible = false;
                    }

                    // Display objects are set up and groups reinstated before point stamps and
                    // shading. Callers can defer the stamps and shading through
                    // deferReinstateShading.
                    _mainGraphDisplay.SetupDisplayObjects();

                    ReinstateGroups();

                    if(!deferReinstateShading)
                    {
                        ReinstatePointStampsAndShading(false);
                    }

                    // The selection is cleared a second time after the rebuild, so this path
                    // always ends with an empty selection.
                    Selection.ClearSelectedObjects(false, false);
                }

            }
        }
        #endregion
    }
}
