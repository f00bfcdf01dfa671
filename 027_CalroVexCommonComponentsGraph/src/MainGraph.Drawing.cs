using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.RenmeDor;
using GraphCurveContentType = CalroVex.CommonComponents.Graph.Curves.GraphCurveContentType;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    ///     MainGraph describes the main graph object on a graph view.
    /// </summary>
    /// <description>
    ///     Currently, there can be only one MainGraph object on a graph view.
    ///     The MainGraph contains TA specific text information and the curve data.
    ///
    /// </description>
    public partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
    {
        #region Axes

        /// <summary>
        ///     Returns the axis definition for the X axis at the index
        /// </summary>
        /// <param name="index">
        ///     Index of which XAxis to return.
        /// </param>
        /// <returns>Returns an X axis: NEVER NULL</returns>
        public AxisDefinition GetXAxis(int index)
        {
            return _axes.GetXAxis(index);
        }

        /// <summary>
        ///     Returns the axis definition for the Y axis at the index
        /// </summary>
        /// <param name="index">
        ///     Index of which YAxis to return.
        /// </param>
        /// <returns>Returns an Y axis: NEVER NULL</returns>
        public AxisDefinition GetYAxis(int index)
        {
            return _axes.GetYAxis(index);
        }

        /// <summary>
        ///     Finds the first X axis which is displaying the given variable.
        /// </summary>
        /// <param name="variableId">
        ///     Id of the variable which must be displayed.
        /// </param>
        /// <returns>X axis which is displaying the variable or null if all axes can be considered empty.</returns>
        public AxisDefinition FindXAxisDisplaying(Guid variableId)
        {
            return _axes.FindXAxisDisplaying(variableId);
        }

        /// <summary>
        ///     Finds the first Y axis which is displaying the given variable.
        /// </summary>
        /// <param name="variableId">
        ///     Id of the variable which must be displayed.
        /// </param>
        /// <returns>Y axis which is displaying the variable or null if all axes can be considered empty.</returns>
        public AxisDefinition FindYAxisDisplaying(Guid variableId)
        {
            return _axes.FindYAxisDisplaying(variableId);
        }

        /// <summary>
        ///     Number of Y variables on the current axis settings. Which may be less than the number of Y axes.
        /// </summary>
        public int CurrentYVariableCount
        {
            get { return _axes.CurrentYVariableCount; }
        }

        /// <summary>
        ///     Returns the count of all variables up to, but not including, the given axis.
        /// </summary>
        /// <param name="yAxisIndex">
        ///     The axis index.
        /// </param>
        /// <returns>The variable count up to this axis.</returns>
        public int GetVariableCountUpToAxis(int yAxisIndex)
        {
            return _axes.GetVariableCountUpToAxis(yAxisIndex);
        }

        /// <summary>
        ///     Returns the count of all curves up to, but not including, the given axis.
        /// </summary>
        /// <param name="resultsMatrix">
        ///     The ResultsMatrix.
        /// </param>
        /// <param name="lastYAxisIndex">
        ///     The last axis.
        /// </param>
        /// <returns>The variable count up to this axis.</returns>
        public int GetCurveCountUpToAxis(IGraphResultsMatrix resultsMatrix, int lastYAxisIndex)
        {
            return _mainGraphDisplay.GetCurveCountUpToAxis(resultsMatrix, lastYAxisIndex);
        }

        /// <summary>
        ///     Returns the count of all curves up to, but not including, the variable on the given axis.
        ///     If the axis is fixed then it returns the spectrum count rather than a curve count.
        /// </summary>
        /// <param name="resultsMatrix">
        ///     The ResultsMatrix.
        /// </param>
        /// <param name="yAxis">
        ///     The axis.
        /// </param>
        /// <param name="yVariableIndex">
        ///     The variable index.
        /// </param>
        /// <returns>The variable count up to this variable.</returns>
        public int GetCurveCountUpToVariableOnAxis(IGraphResultsMatrix resultsMatrix, IAxis yAxis, int yVariableIndex)
        {
            return _mainGraphDisplay.GetCurveCountUpToVariableOnAxis(resultsMatrix, yAxis, yVariableIndex);
        }

        /// <summary>
        /// Gets the curve display settings for a given FileId or ZoneId from the MainGraphDisplay.
        /// </summary>
        /// <param name="fileOrZoneId">The FileId or ZoneId we are interested in, as a Guid.</param>
        /// <param name="isFile">True if it's a FileId and false if it's a ZoneId.</param>
        /// <returns>The GraphCurveDisplaySettings for the given FileId or ZoneId.</returns>
        public List<GraphCurveDisplaySettings> GetCurveDisplaySettingsForFileOrZone(
            Guid fileOrZoneId, bool isFile)
        {
            return _mainGraphDisplay.GetCurveDisplaySettingsForFileOrZone(fileOrZoneId, isFile);
        }

        /// <summary>
        ///     Processes the displayed variables changed event from the Main Graph
        /// </summary>
        /// <param name="sender">The object that generated the event</param>
        /// <param name="e">The Axis variable changes</param>
        private void MainGraphDisplayedVariablesChanged(object sender, AxisVariablesEventArgs e)
        {
            // Ignore it if we are setting them.
            if (!_ignoreVariablesChange && _mainGraphDisplay != null)
            {
                // Checked before any state is updated, so that a missing parent fails before the
                // display and axes get out of step.
                CheckParameter.ForNull(ParentControl, "ParentControl");

                _mainGraphDisplay.OnDisplayedVariablesChanged(e);

                OnAxisVariablesChanged();

                // The parent is told only after the display and axes have been refreshed, so its
                // handlers see the new state.
                ParentControl.OnDisplayedVariablesChanged(e);

                // Contents have changed.
                OnGraphContentsChanged();
            }
        }

        /// <summary>
        ///     Sets or clears all axes variables based on the given curve defaults and sets
        ///     their units override property from the curve defaults (or to no override if necessary).
        /// </summary>
        /// <param name="defaults">
        ///     A collection of axis defaults.
        ///     This is copied internally.
        /// </param>
        /// <returns>
        ///     Returns a list of all of the guids that were set/updated.
        /// </returns>
        public List<Guid> SetAxisVariables(GraphAxisDefaultsCollection defaults)
        {
            CheckParameter.ForNull(defaults, "Axis defaults");

            List<Guid> updatedVariables = new List<Guid>();

            try
            {
                // Ignore the variable changed event in the axis class until we
                // are finished and can handle the whole lot.
                _ignoreVariablesChange = true;

                // Make note of the curve content type before the update. This
                // allows us to tell if the curve content type has changed
                // (e.g. from isothermal data to non-isothermal data). If it
                // has changed, we then need to perform additional activities
                // to update the annotations.
                GraphCurveContentType priorCurveContentType =
                    _curvesSettings.CurveContentType;

                // The ignore flag is already set, so the per-axis change events raised inside this
                // call are dropped. They are handled once, below, after all axes are updated.
                updatedVariables = _axes.SetAxisVariables(defaults);

                // Inform the MainGraph that the axis variables have changed.
                OnAxisVariablesChanged(priorCurveContentType !=
                    _curvesSettings.CurveContentType);
            }
            finally
            {
                // Reset in finally so that an exception does not leave the graph ignoring every
                // later variable change.
                _ignoreVariablesChange = false;
            }

            return updatedVariables;
        }

        /// <summary>
        ///     Sets all of the axes to the given grpah settings.
        /// </summary>
        /// <param name="axisSettings">
        ///     The settings to apply.
        /// </param>
        /// <returns>
        ///     Returns a list of all of the guids that were set/updated.
        /// </returns>
        public List<Guid> SetAxesToSettings(GraphAxisDefaultsCollection axisSettings)
        {
            return _axes.SetAxesSettings(axisSettings);
        }

        /// <summary>
        ///     Inform the graph that the axis variables have been changed
        /// </summary>
        /// <param name="curveContentChanged">
        ///     Whether or not the resulting change to the axes results in a curve content
        ///     change. Although this is always assumed as true during this function, there is
        ///     one instance when it is false: when the user simply converts an axis, which
        ///     doesn't actually effect it. This allows us to handle this special case.
        /// </param>
        internal void OnAxisVariablesChanged(bool curveContentChanged = true)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_curves, null);
                CheckParameter.ForNull(_zoomHandler, null);
                CheckParameter.ForNull(_curvesSettings, null);

                // Update the intenral cached values
                _curves.OnAxisVariablesChanged(curveContentChanged);

                // The curve caches are updated first, so the display rebuilds from current values.
                _mainGraphDisplay.UpdateCurves();

                // Any zoom in progress is based on the old variables and ranges, so it is stopped
                // before the axes are rescaled.
                _zoomHandler.StopZooming();

                // This will require lock and give us new display ranges.
                RescaleAllAxes();

                // Curve settings are dependent on the Y axis, and the result of this function call
                // is dependent on that to yield different results, so it has to be
                // called after the Y axis update.
                _curveSettingsRibbonHandler.OnSelectionChanged();
            }
        }

        /// <summary>
        ///     Invoked only by AxisDefinition objects when their units override is changed.
        /// </summary>
        /// <param name="axis">
        ///     The AxisDefinition whose units override changed.
        /// </param>
        internal void OnAxisUnitsOverrideChanged(AxisDefinition axis)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_legend, null);
                CheckParameter.ForNull(_curves, null);
                CheckParameter.ForNull(_zoomHandler, null);
                CheckParameter.ForNull(ParentControl, null);

                // The legend cache holds unit text, so it is cleared before anything redraws with
                // the new override.
                _legend.ClearCache();

                _curves.OnAxisUnitsOverrideChanged(axis);
                _mainGraphDisplay.OnAxisUnitsOverrideChanged(axis);

                // A zoom rectangle drawn in the old units would be wrong after the units change.
                _zoomHandler.StopZooming();

                // The axis labels change width with the units, so the layout is repositioned.
                ForceReposition(ForceUpdate.No);

                ParentControl.OnAxisUnitsOverrideChanged();
            }
        }

        /// <summary>
        ///     Gets the axis defaults from the graph axis settings.
        /// </summary>
        /// <returns>Axis defaults.</returns>
        public GraphAxisDefaultsCollection GetAxisVariables()
        {
            return _axes.GetAxisVariables();
        }

        #endregion Axes

        /// <summary>
        ///     Draw the axes.
        /// </summary>
        /// <param name="graphics">Graphics area to draw on</param>
        /// <param name="clipRectangle">Clipping rectangle</param>
        /// <param name="whatToDraw">Indicator of what needs to be drawn.</param>
        internal void DrawAxes(Graphics graphics, RectangleF clipRectangle, IGraphObjectsEnabled whatToDraw)
        {
            _axes.DrawAxes(graphics, clipRectangle, whatToDraw);
        }

        /// <summary>
        ///     Monitor the display rectangles for any changes.
        ///     This is used if document or window units change to verify what the
        ///     rectangle should be.
        /// </summary>
        /// <param name="rectangleUnits">New units.</param>
        internal void BeforePrint(RectangleUnits rectangleUnits)
        {
            _axes.BeforePrint(rectangleUnits);
            _curves.BeforePrint();
        }

        /// <summary>
        ///     Resets the display achors so they follow the normal rules again.
        /// </summary>
        internal void AfterPrint()
        {
            _axes.AfterPrint();
            _curves.AfterPrint();
        }

        /// <summary>
        ///     Find the first Y axis which is defined.
        /// </summary>
        /// <returns>First Y axis which is defined or null if none are defined.</returns>
        internal AxisDefinition FindFirstDefinedYAxis()
        {
            return _axes.FindFirstDefinedYAxis();
        }

        /// <summary>
        ///     Find the first X axis which is defined.
        /// </summary>
        /// <returns>First X axis which is defined or null if none are defined.</returns>
        internal AxisDefinition FindFirstDefinedXAxis()
        {
            return _axes.FindFirstDefinedXAxis();
        }

        /// <summary>
        ///     Draw the graph object
        /// </summary>
        /// <param name="graphics">Graphics area to draw on</param>
        /// <param name="clipRectangle">Clipping rectangle</param>
        /// <param name="boundingRect">Bounding Rectangle - the volume we can draw in</param>
        /// <param name="whatToDraw">Indicator of what needs to be drawn.</param>
        /// <param name="mainGraph">The main graph for this document.</param>
        /// <param name="forceDraw">
        ///     True if we want to force a draw regardless of updating curves.
        ///     This is only usefull when there are more labelled ranges than we have colors.
        /// </param>
        public void Draw(
            Graphics graphics,
            RectangleF clipRectangle,
            Rectangle boundingRect,
            IGraphObjectsEnabled whatToDraw,
            MainGraph mainGraph,
            bool forceDraw = false)
        {
            if (_mainGraphDisplay != null)
            {
                _mainGraphDisplay.Draw(graphics, clipRectangle, boundingRect, whatToDraw, mainGraph, forceDraw);
            }
        }

        /// <summary>
        ///     Draw to a bitmap.
        /// </summary>
        /// <param name="graphics">Graphics area to draw on</param>
        /// <param name="drawRectangle">Rectangle to draw in</param>
        /// <param name="boundingRect">Bounding Rectangle - the volume we can draw in</param>
        /// <param name="whatToDraw">Indicator of what needs to be drawn.</param>
        /// <param name="bitmap">The bitmap we are drawing to.</param>
        public void DrawToBitmap(
            Graphics graphics,
            RectangleF drawRectangle,
            Rectangle boundingRect,
            IGraphObjectsEnabled whatToDraw,
            Bitmap bitmap)
        {
            if (_mainGraphDisplay != null)
            {
                // Works on a copy so the caller's flags stay unchanged for the foreground pass.
                IGraphObjectsEnabled whatToDrawBackground = new GraphObjectsEnabled(whatToDraw);

                // If curves are moving then stop them moving (we are making the bitmap)
                // and turn back on the full colour.
                if (AnyCurvesMoving)
                {
                    // A moving curve belongs in the foreground layer; drawing it into the
                    // background bitmap would leave a stale copy behind when it moves.
                    whatToDrawBackground.Set(DrawingPart.CurvesMoving, false);
                }

                // Stop objects from moving as we make up the bitmap.
                whatToDrawBackground.Set(DrawingPart.ObjectsMoving, false);
                // Selected and foreground curves are left out of the bitmap because the foreground
                // pass draws them on top.
                whatToDrawBackground.Set(DrawingPart.SelectedCurves, false);
                whatToDrawBackground.Set(DrawingPart.ForegroundCurves, false);

                // A selected header is drawn in the foreground, so it is kept out of the cached
                // bitmap.
                if (Header.IsSelected)
                {
                    whatToDrawBackground.Set(DrawingPart.Header, false);
                }

                // The background pass uses 5 and the foreground pass uses 1 for the same parameter
                // of the display's Draw.
                _mainGraphDisplay.Draw(graphics, drawRectangle, boundingRect, whatToDrawBackground,
                    whatToDraw, bitmap, 5, false);
            }
        }

        /// <summary>
        ///     Draws all of the stuff in the foreground as the mouse moves over the graph.
        /// </summary>
        /// <returns>True if the foreground was draw, false otherwise.</returns>
        /// <param name="graphics">Graphics area to draw on</param>
        /// <param name="drawRectangle">Rectangle to draw in</param>
        /// <param name="boundingRect">Bounding Rectangle - the volume we can draw in</param>
        /// <param name="whatToDraw">Indicator of what needs to be drawn.</param>
        public bool DrawForeground(
            Graphics graphics,
            RectangleF drawRectangle,
            Rectangle boundingRect,
            IGraphObjectsEnabled whatToDraw)
        {
            if (_mainGraphDisplay != null)
            {
                bool doDraw;
                // doDraw comes back false when nothing needs the foreground layer; in that case
                // the method returns true without drawing.
                IGraphObjectsEnabled whatToDrawForeground = GetWhatToDrawForeground(whatToDraw, out doDraw);

                if (doDraw)
                {
                    // A suspended draw returns false, the same as a failed draw, so callers can
                    // tell that the foreground is not current.
                    if (StopDraw == StopDrawState.No)
                    {
                        if (!_mainGraphDisplay.Draw(
                                graphics, drawRectangle, boundingRect, whatToDrawForeground, whatToDraw, null, 1, false))
                        {
                            Trace.WriteLine("Failed to draw foreground");
                            return false;
                        }
                    }
                    else
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        ///     Use the whatToDraw info to work out what IGraphObjectsEnabled parameter is passed to the function
        ///     to draw the foreground.
        /// </summary>
        /// <param name="whatToDraw">What is passed to the draw function.</param>
        /// <param name="doDraw">Out parameter which indicates if we need to draw the foreground.</param>
        /// <returns>IGraphObjectsEnabled object which indicates what is to be drawned to the foreground.</returns>
        private IGraphObjectsEnabled GetWhatToDrawForeground(IGraphObjectsEnabled whatToDraw, out bool doDraw)
        {
            IGraphObjectsEnabled whatToDrawForeground = new GraphObjectsEnabled();

            if (_mainGraphDisplay != null)
            {
                doDraw = true;

                // Lock the results as we are drawing on ourselves
                IGraphLock graphLock = null;

                try
                {
                    // The results stay locked while the flags are worked out, so selection and
                    // moving state cannot change half way through.
                    graphLock = LockResults(GraphSuspendRedraw.Yes);

                    // If the lock cannot be taken, doDraw stays true and the flags are empty, so
                    // the foreground draw that follows shows nothing.
                    if (graphLock != null)
                    {
                        // Disable all and then work out what we need to draw.
                        whatToDrawForeground.DisableAll();

                        // These three parts are set in every foreground pass; the branches below
                        // only add to them.
                        whatToDrawForeground.Set(DrawingPart.FullColor, true);
                        whatToDrawForeground.Set(DrawingPart.ItemsUsingBitmap, true);
                        whatToDrawForeground.Set(DrawingPart.SymbolsUsingBitmap, true);

                        // Always draw these as they are under the mouse.
                        if (AnyForegroundCurves)
                        {
                            whatToDrawForeground.Set(DrawingPart.ForegroundCurves, true);
                        }

                        // If things are selected then draw them on top, but only if we have
                        // non standard selected objects or we are moving something
                        // or selecting a curve.
                        // We don't draw things if they are selected since they are already
                        // being drawn and this stops a flicker.
                        if (AnyCurvesMoving)
                        {
                            // If the curves are moving we draw the curves in the foreground.
                            whatToDrawForeground.Set(DrawingPart.CurvesMoving, true);

                            // Cannot complete draw in background if curves
                            // are moving. This should only happen when the mouse
                            // is moving so the bitmap is being redrawn whenever
                            // the mouse moves anyway.

                            whatToDrawForeground.Set(DrawingPart.Curves, true);

                            // The order of the branches is their priority. Curve moves come first,
                            // then object moves and creation, the selection rectangle, foreground
                            // objects, curve selection and finally the plain selection; only the
                            // first match applies.
                            WhatToDrawHelper.AddSelectionRectangleIfRequired(whatToDraw, whatToDrawForeground);
                        }
                        else if (AnyObjectsMoving || ObjectBeingCreated != null)
                        {
                            // Used both for moving existing objects and for creating a new one; in
                            // each case the object follows the mouse.
                            GetWhatToDrawForegroundMovingOrCreating(whatToDraw, whatToDrawForeground);
                        }
                        else if (whatToDraw.Enabled(DrawingPart.SelectionRectangle) &&
                                 (DraggingSelectionRectangle || FindSelectionRectangle() != null))
                        {
                            // The selection rectangle is drawn only when the caller has enabled it
                            // and it is being dragged or already exists.
                            whatToDrawForeground.Set(DrawingPart.SelectionRectangle, true);

                            if (AnyForegroundObjects)
                            {
                                WhatToDrawHelper.AddForegroundObjectsToWhatToDraw(whatToDraw,
                                                                                  whatToDrawForeground);
                            }

                            if (_mainGraphDisplay.CurveSelection != null || AnyForegroundCurves)
                            {
                                WhatToDrawHelper.AddActiveCurvesToWhatToDraw(whatToDraw, whatToDrawForeground);
                            }
                        }
                        else if (AnyForegroundObjects)
                        {
                            WhatToDrawHelper.AddForegroundObjectsToWhatToDraw(whatToDraw, whatToDrawForeground);
                        }
                        else if (_mainGraphDisplay.CurveSelection != null || AnyForegroundCurves)
                        {
                            WhatToDrawHelper.AddActiveCurvesToWhatToDraw(whatToDraw, whatToDrawForeground);
                        }
                        else if (_mainGraphDisplay.Selection != null && _mainGraphDisplay.Selection.Count > 0)
                        {
                            // Draw the selected objects.
                            GetWhatToDrawForegroundSelectedObjects(whatToDraw, whatToDrawForeground);

                            // but not the object contents (or selection handles)
                            whatToDrawForeground.Set(DrawingPart.ObjectContents, false);
                            // Handles are shown only if the caller allows them. This differs from
                            // the moving and creating case, where they are always set.
                            if (whatToDraw.Enabled(DrawingPart.SelectionHandles))
                            {
                                whatToDrawForeground.Set(DrawingPart.SelectionHandles, true);
                            }
                        }
                        else
                        {
                            // Doesn't need drawing.
                            doDraw = false;
                        }
                    }
                }
                finally
                {
                    // Runs even if the lock failed; the unlock is given the null lock in that
                    // case.
                    UnlockResults(graphLock);
                }
            }
            else
            {
                // doDraw is assigned on every path because it is an out parameter.
                doDraw = false;
            }

            return whatToDrawForeground;
        }

        /// <summary>
        ///     Using information about what is to be drawn to the non foreground bitmap, work out what needs
        ///     to be drawn to the foreground layer.
        /// </summary>
        /// <param name="whatToDraw">Info about the standard drawing passed to draw function.</param>
        /// <param name="whatToDrawForeground">Info about foreground drawing (we add to this).</param>
        private void GetWhatToDrawForegroundMovingOrCreating(
            IGraphObjectsEnabled whatToDraw,
            IGraphObjectsEnabled whatToDrawForeground)
        {
            // Moving or creating an object so needs to be in foreground.
            whatToDrawForeground.Set(DrawingPart.ObjectsMoving, true);

            // Add the selected objects to what is in teh foreground.
            GetWhatToDrawForegroundSelectedObjects(whatToDraw, whatToDrawForeground);

            // While objects move, their contents and handles are drawn in the foreground, so the
            // dragged object appears complete.
            whatToDrawForeground.Set(DrawingPart.ObjectContents, true);
            whatToDrawForeground.Set(DrawingPart.SelectionHandles, true);
            whatToDrawForeground.Set(DrawingPart.HighlightRectangle, true);

            // If contents can change while selected then we need to keep displaying them.
            // Note: since this is in the foreground this flag only matters to
            // highlight curves or conent changes.
            // There MAY be cases where a lot of the Main Graph caontents can change
            // so we should put them in the foreground.
            if (_mainGraphDisplay.CurveSelection != null || AnyForegroundCurves)
            {
                whatToDrawForeground.Set(DrawingPart.Curves, true);
                whatToDrawForeground.Set(DrawingPart.FullColor, true);
                whatToDrawForeground.Set(DrawingPart.SelectedCurves, true);
                whatToDrawForeground.Set(DrawingPart.CurvesNotMoving, true);
                whatToDrawForeground.Set(DrawingPart.SelectionHandles, true);
                whatToDrawForeground.Set(DrawingPart.CurveSymbols, true);
                // To stop aliasing when drawing curve
                whatToDrawForeground.Set(DrawingPart.AntiAlias, true);
            }

            // If we have a curve selection we need to draw the legend as well.
            if (_mainGraphDisplay.CurveSelection != null && _legend.IsSelected)
            {
                // The legend is added only when a curve is selected and the legend is also
                // selected.
                WhatToDrawHelper.AddDrawLegend(whatToDrawForeground);
            }
        }

        /// <summary>
        ///     Work out what needs drawing to represent the selected graph objects.
        /// </summary>
        /// <param name="whatToDraw">What has been asked to be drawn.</param>
        /// <param name="whatToDrawForeground">What needs drawing in the foreground.</param>
        private void GetWhatToDrawForegroundSelectedObjects(
            IGraphObjectsEnabled whatToDraw,
            IGraphObjectsEnabled whatToDrawForeground)
        {
            // Check we are selecting something.
            if (_mainGraphDisplay.Selection != null && _mainGraphDisplay.Selection.Count > 0)
            {
                // Go through everything that is selected and draw it.
                foreach (IGraphObject graphObject in _mainGraphDisplay.Selection)
                {
                    LegendDefinition legend = graphObject as LegendDefinition;
                    if (legend != null)
                    {
                        WhatToDrawHelper.AddDrawLegend(whatToDrawForeground);

                        // A legend or a selection rectangle is fully handled here, so the general
                        // part handling below is skipped for it.
                        continue;
                    }

                    SelectionRectangle rectangle = graphObject as SelectionRectangle;
                    if (rectangle != null)
                    {
                        WhatToDrawHelper.AddSelectionRectangleIfRequired(whatToDraw, whatToDrawForeground);

                        continue;
                    }

                    DrawingPart drawingPart = graphObject.ObjectDrawingPart;

                    // NextUnused marks an object with no drawing part of its own.
                    if (drawingPart != DrawingPart.NextUnused)
                    {
                        whatToDrawForeground.Set(drawingPart, true);
                    }

                    TextBaseObject textObject = graphObject as TextBaseObject;
                    if (textObject != null)
                    {
                        whatToDrawForeground.Set(DrawingPart.Text, true);
                    }

                    if (drawingPart == DrawingPart.DrawingObjects)
                    {
                        // Drawing objects also need their background in the foreground, otherwise
                        // they draw without fill over the bitmap.
                        whatToDrawForeground.Set(DrawingPart.ObjectBackground, true);
                    }
                }
            }
        }

        /// <summary>
        ///     Determines whether the foreground drawing is triggered by all the drawable objects
        ///     or just by the selection rectangle (when the mouse is dragged in empty area.)
        /// </summary>
        /// <param name="whatToDraw">
        ///     Indicator of what needs to be drawn.
        /// </param>
        /// <returns>
        ///     Whether the foreground drawing is triggered by all the drawable objects
        ///     or just by the selection rectangle (when the mouse is dragged in empty area.)
        /// </returns>
        public ForegroundDrawing ForegroundDrawingRequired(IGraphObjectsEnabled whatToDraw)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(whatToDraw, null);

                IGraphLock graphLock = null;
                try
                {
                    // Waits at most 500 for the lock. If the lock is not obtained, None is
                    // returned and no foreground drawing is asked for.
                    graphLock = LockResults(500, GraphSuspendRedraw.Yes);

                    if (graphLock != null)
                    {
                        // Always draw these, as they are not full screen sized and we are under the mouse.
                        if (AnyCurvesMoving || AnyObjectsMoving || _mainGraphDisplay.CurveSelection != null ||
                            ObjectBeingCreated != null || AnyForegroundCurves)
                        {
                            // Anything moving, being created or selected as a curve is drawn as
                            // objects. This comes before the selection rectangle check, so a move
                            // while a rectangle exists still redraws the objects.
                            return ForegroundDrawing.Objects;
                        }
                        else if (FindSelectionRectangle() != null
                                 && whatToDraw.Enabled(DrawingPart.SelectionRectangle))
                        {
                            return ForegroundDrawing.SelectionRectangle;
                        }
                        else if (AnyForegroundObjects)
                        {
                            return ForegroundDrawing.Objects;
                        }

                        // If we are selecting something then draw it again.
                        if (_mainGraphDisplay.Selection != null && _mainGraphDisplay.Selection.Count > 0)
                        {
                            return ForegroundDrawing.Objects;
                        }
                    }
                }
                finally
                {
                    UnlockResults(graphLock);
                }
            }

            return ForegroundDrawing.None;
        }

        /// <summary>
        ///     Paints entire chart background, including the white, if any, around the non-white graph.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="graphRectangle"></param>
        /// <returns>Whether it has successfully painted or not.</returns>
        public bool PaintEntireBackground(Graphics graphics, Rectangle graphRectangle)
        {
            // Short-circuits to false when there is no display.
            return _mainGraphDisplay != null &&
                   _mainGraphDisplay.PaintEntireBackground(graphics, graphRectangle);
        }

        /// <summary>
        /// GetRequiredSize() is not implemented for a MainGraph because
        /// such a size does not actually make sense in the context of a 
        /// MainGraph. A MainGraph takes up the entire graph view area and 
        /// does its own resizing anyway, so it is not required by other 
        /// objects (like GraphObject does).
        /// </summary>
        /// <param name="graphics">Graphics area to draw on</param>
        /// <param name="whatToDraw">Indicator of what needs to be drawn.</param>
        /// <returns></returns>
        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            // Don't want to know the required size of the main graph.
            return SizeF.Empty;
        }

        #region Graph Selection

        /// <summary>
        ///     Return the current selection collection.
        /// </summary>
        public IGraphSelectionCollection Selection
        {
            get
            {
                if (!AlreadyDisposed)
                {
                    // Throws when no zoom handler is present, even when there is a selection.
                    CheckParameter.ForNull(ZoomHandler, null);
                    IGraphSelectionCollection selection = _mainGraphDisplay.Selection;
                    CheckParameter.ForNull(selection, null);
                    //Updating the SelectionMenuName to properly select the context menu, if zoom control exists.
                    selection.SelectionMenuName = null;
                    var zoomCtrl = ZoomHandler.ZoomControl;
                    if (zoomCtrl != null)
                        if (zoomCtrl.HasFocus)
                            selection.SelectionMenuName = "GraphTabZoomControl";

                    // The secondary selection's menu is used only when the zoom control has not
                    // already set one.
                    if (selection.SelectionMenuName == null && selection.SecondarySelection != null)
                        selection.SelectionMenuName = selection.SecondarySelection.MenuName;

                    return selection;
                }

                // Returns null after disposal, unlike SelectionInternal, which only checks that
                // the display exists.
                return null;
            }
        }

        /// <summary>
        ///     Return the current selection collection without checks.
        ///     This should only be user if certain someone does lock the var
        ///     and the collection will not be obtained.
        /// </summary>
        public IGraphSelectionCollection SelectionInternal
        {
            get { return _mainGraphDisplay?.Selection; }
        }

        #endregion Graph Selection

        /// <summary>
        ///     Return the current curve selection in a controlled way.
        /// </summary>
        public IGraphCurveSelection CurveSelection
        {
            get { return _mainGraphDisplay?.CurveSelection; }
        }

        /// <summary>
        ///     Return the collection of graph objects.
        /// </summary>
        internal GraphBaseObjectCollection GraphObjects
        {
            get { return _graphObjects; }
        }

        #region Dispose

        /// <summary>
        ///     Dispose of all resources, be safe and that anything that might keep a focus is removed.
        /// </summary>
        /// <param name="isDisposing">True if Disposing, false otherwise.</param>
        protected override void Dispose(bool isDisposing)
        {
            // A second Dispose call returns at once, so nothing below is disposed twice.
            if (AlreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                // Holding the lock means no other locked operation runs while fields are disposed
                // and cleared.
                lock (_key)
                {
                    // Set first, so the AlreadyDisposed guards in other members turn away calls
                    // made during the teardown.
                    AlreadyDisposed = true;

                    // The timer is stopped and events are disconnected before anything is
                    // disposed, so no callback reaches a half-disposed object.
                    StopRevertTimer();

                    // Ensure we don't get event calls or other actions taking place while trying to dispose.
                    DisconnectEvents();

                    _axes.Dispose();
                    _annotations.Dispose();

                    // This will remove all annotations from the results, which will stop
                    // annotation event calls and stop us getting locked while trying to discard the
                    // graph view in which this main graph is in.
                    // We are in the process of removing things.
                    foreach (IGraphBaseObject graphObject in _graphObjects)
                    {
                        // Only objects that implement IDisposable are disposed; the others are
                        // only released further down.
                        IDisposable disposeOfThisGraphObject = graphObject as IDisposable;
                        disposeOfThisGraphObject?.Dispose();
                    }

                    // Dispose of the Main Graph.
                    if (_mainGraphDisplay != null)
                    {
                        _mainGraphDisplay.Dispose();
                    }

                    if (_curves != null)
                    {
                        _curves.Dispose();
                    }

                    if (_graphRichTextHandler != null)
                    {
                        _graphRichTextHandler.Dispose();
                    }

                    // Dispose of the temporary items we have.
                    if (UpdateInformation != null)
                    {
                        UpdateInformation.Dispose();
                    }

                    _parentControl = null;

                    _legend = null;
                    _title = null;
                    _informationText = null;

                    if (_header != null)
                    {
                        _header.Dispose();
                        _header = null;
                    }

                    if (_footer != null)
                    {
                        _footer.Dispose();
                        _footer = null;
                    }

                    _insetGraphs = null;
                    _annotations = null;
                    _curves = null;
                    _curvesSettings = null;

                    if (_cursors != null)
                    {
                        _cursors = null;
                    }

                    if (_drawingObjects != null)
                    {
                        _drawingObjects = null;
                    }

                    if (_defaultAnnotation != null)
                    {
                        _defaultAnnotation.Dispose();
                        _defaultAnnotation = null;
                    }

                    if (_defaultDrawingObject != null)
                    {
                        _defaultDrawingObject.Dispose();
                        _defaultDrawingObject = null;
                    }

                    _defaultAnalysisLineToPoint = null;

                    if (_zoomHandler != null)
                    {
                        _zoomHandler.Dispose();
                        _zoomHandler = null;
                    }

                    _mainGraphDisplay = null;
                    _graphLayout = null;

                    if (_backgroundSettings != null)
                    {
                        _backgroundSettings.Dispose();
                        _backgroundSettings = null;
                    }

                    if (_graphObjects != null)
                    {
                        for (int i = 0; i < _graphObjects.Count; i++)
                        {
                            // Entries are set to null after they were disposed above, to drop the
                            // references.
                            _graphObjects[i] = null;
                        }

                        _graphObjects = null;
                    }

                    if (_scrollBars != null)
                    {
                        _scrollBars.Dispose();
                        _scrollBars = null;
                    }

                    if (_curveSettingsRibbonHandler != null)
                    {
                        // The ribbon handler is disconnected rather than disposed.
                        _curveSettingsRibbonHandler.Disconnect();
                        _curveSettingsRibbonHandler = null;
                    }
                }
            }

            // Called for both values of isDisposing, but not after a repeated call.
            base.Dispose(isDisposing);
        }

        #endregion Dispose

        /// <summary>
        ///     Return the rectangle the graph occupies and hence is where the curves are drawn.
        ///     As we don't print main graphs this is the rectangle we are drawing in.
        /// </summary>
        public RectangleF GraphRectangle
        {
            get
            {
                // Empty after disposal or before the display exists, so callers get a zero-sized
                // rectangle rather than an exception.
                return _mainGraphDisplay != null ? _mainGraphDisplay.GraphRectangle : RectangleF.Empty;
            }
        }

        /// <summary>
        ///     Add an annotation to the list.
        /// </summary>
        /// <param name="annotation">The annotation to add.</param>
        public void AddAnnotation(IAnnotation annotation)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_annotations, null);

                // An annotation that is not of type Annotation is passed on as null.
                _annotations.AddAnnotation(annotation as Annotation);
            }
        }

        /// <summary>
        ///     Stamps all of the selected points with a marker.
        /// </summary>
        /// <param name="graphDataSelection">The selected curve points.</param>
        /// <param name="command">
        ///     Command string which may need to be added to the results to indicate
        ///     this is associated with the annotation.
        /// </param>
        public void StampSelectedPoints(IGraphCurveSelection graphDataSelection, string command)
        {
            if (_mainGraphDisplay != null)
            {
                IGraphLock graphLock = null;

                try
                {
                    // Stamping changes the results, so it is done only while the results are
                    // locked; if the lock fails, nothing is stamped.
                    graphLock = LockResults(GraphSuspendRedraw.Yes);

                    if (graphLock != null)
                    {
                        _mainGraphDisplay.StampSelectedPoints(graphDataSelection, command);
                    }
                }
                finally
                {
                    UnlockResults(graphLock);
                }
            }
        }

        /// <summary>
        ///     Stamp the first (and assume only) selected point after having asked for a label.
        /// </summary>
        /// <param name="graphDataSelection">The selected curve points.</param>
        public void StampPointPrompt(IGraphCurveSelection graphDataSelection)
        {
            if (_mainGraphDisplay != null)
            {
                int firstIndex = -1;

                // Get the first (and assume only) selected point.
                GraphCurveSelection graphSelection = graphDataSelection as GraphCurveSelection;
                if (graphSelection != null)
                {
                    // A selection of another type, or one with no ranges, returns without showing
                    // the dialog.
                    SelectedPointRangeCollection selection = graphSelection.SelectedPointRangesInternal;

                    if (selection != null)
                    {
                        foreach (PointSelection pointSelection in selection)
                        {
                            CheckParameter.ForNull(pointSelection, null);

                            // Keeps the lowest Start across all ranges, so the earliest selected
                            // point wins even when the ranges are not in order; -1 means nothing
                            // has been seen yet.
                            if (firstIndex == -1 || pointSelection.Start < firstIndex)
                            {
                                firstIndex = pointSelection.Start;
                            }
                        }

                        // Ask for the users label (and if an analyte, whether they want curves stamped).
                        using (DialogWrapper<PointStampForm> wrapper =
                            DialogWrapper.CreateFromForm<PointStampForm>(new PointStampForm(graphSelection.Curve,
                                                                                            firstIndex)))
                        {
                            // Tell listeners that a modal form is shown.
                            OnModalFormShown();

                            try
                            {
                                (DialogResult,
                                    (PointStampContents PointStampContents, string Label)) modalResult =
                                wrapper.ShowDialog(ParentControl, frm =>
                                    { frm.PointStampContents = PointStampContents; },
                                    (res, dlg) => (dlg.PointStampContents, dlg.GetLabel()),
                                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<
                                            Common.Graph.ICommon_Graph_ModalDialogDefaultResultProvider>()
                                        .CommonComponents_Graph_MainGraph_GetLabel());

                                (DialogResult dialogResult,
                                    (PointStampContents pointStampContents, string label)) =
                                modalResult;
                                if (dialogResult == DialogResult.OK)
                                {
                                    // The chosen contents are kept as the default for the next
                                    // stamp, but only when the dialog was confirmed.
                                    PointStampContents = pointStampContents;

                                    // Let the main graph display stamp the point.
                                    _mainGraphDisplay.StampFirstSelectedPoint(graphDataSelection, label);
                                }
                            }
                            finally
                            {
                                OnModalFormClosed();
                            }
                        }
                    }
                }
            }
        }

        public void AnnotateCurve(IGraphCurveSelection graphDataSelection)
        {
        }

        /// <summary>
        ///     Put the curve statistics information into the first selected point.
        /// </summary>
        /// <param name="graphDataSelection">
        ///     Selection object containing the curve
        ///     and selected points.
        /// </param>
        public void AddCurveStatistics(IGraphCurveSelection graphDataSelection)
        {
            if (_mainGraphDisplay != null)
            {
                // Might be selection not on a curve.
                CheckParameter.ForNull(graphDataSelection, null);
                CheckParameter.ForNull(_mainGraphDisplay, null);

                // The statistics are computed only for a defined curve, using the default
                // annotation font.
                if (graphDataSelection.Curve.IsDefined)
                {
                    // Get the statistics for this curve and font.
                    string statisticsData = ((GraphCurve) graphDataSelection.Curve).GetStatistics(
                        graphDataSelection,
                        _defaultAnnotation.Font);

                    // So the curve statistics are displayed on the same row as the start of the 
                    // selection, call the method that processes the user generated point stamps.
                    // Otherwise, if displayed at y-axis low-end, the annotation could be so far down
                    // the graph view that it wouldn't get displayed.
                    _mainGraphDisplay.StampFirstSelectedPoint(graphDataSelection, statisticsData);
                }
            }
        }

        /// <summary>
        ///     Processes the annotation added event from the Main Graph
        ///     Need to save off the new object
        /// </summary>
        /// <param name="annotation">object that has been added</param>
        public void OnAnnotationAdded(IAnnotation annotation)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(ParentControl, null);

                Annotation newAnnotation = annotation as Annotation;
                if (newAnnotation != null)
                {
                    // While loading from serialization, the stored position is kept and the
                    // annotation is not repositioned or redrawn.
                    if (!_loadingFromSerialization)
                    {
                        using (Graphics graphics = ParentControl.CreateGraphics())
                        {
                            // Position it correctly.
                            // Since we have just created it, its size will be set correctly.
                            newAnnotation.Position(graphics, ParentControl.GraphRectangle, _mainGraphDisplay,
                                                   LimitWithinFlags.AllInside, new GraphObjectsEnabled(), false);
                        }

                        // Make sure it's redrawn.
                        newAnnotation.Redraw(ForceUpdate.Yes);
                    }

                    // Hook up the default settings event so the new annotation knows when it's
                    // settings have changed - we can then make the defaults unique per object.
                    newAnnotation.SettingsChanged += ObjectSettingsChanged;

                    // An object that is still being created does not mark the contents as changed
                    // yet.
                    if (annotation != _objectBeingCreated)
                    {
                        // Contents have changed.
                        OnGraphContentsChanged();
                    }
                }
            }
        }

        /// <summary>
        ///     Delete all the annotations.
        /// </summary>
        public void DeleteAllAnnotations()
        {
            if (!AlreadyDisposed)
            {
                IGraphLock graphLock = null;

                try
                {
                    graphLock = LockResults(GraphSuspendRedraw.Yes);

                    if (graphLock != null)
                    {
                        CheckParameter.ForNull(_annotations, null);

                        // Removed while the results are locked; the change is then reported once
                        // for the whole list.
                        _annotations.RemoveAll();

                        OnGraphContentsChanged();
                    }
                }
                finally
                {
                    UnlockResults(graphLock);
                }
            }
        }

        /// <summary>
        ///     Set up the default annotation creation properties
        /// </summary>
        /// <param name="annotation">An annotation to take the defaults from.</param>
        public void SetDefaultAnnotation(Annotation annotation)
        {
            CheckParameter.ForNull(annotation, null);
            CheckParameter.ForNull(_defaultAnnotation, null);

            // Only the defaults are copied, so later edits to the given annotation do not affect
            // new annotations.
            _defaultAnnotation.CopyDefaults(annotation);
        }

        #region Results Server Interaction

        /// <summary>
        ///     Get the graph object name.
        /// </summary>
        /// <param name="annotation">The object.</param>
        /// <returns>The name</returns>
        internal string GetObjectName(Annotation annotation)
        {
            if (!AlreadyDisposed)
            {
                // Get the name of the object.
                CheckParameter.ForNull(annotation, null);
                CheckParameter.ForNull(_annotations, null);

                // Make sure it's in there.
                int annotationIndex = -1;

                for (int i = 0; i < _annotations.Count; i++)
                {
                    Annotation possibleAnnotation = _annotations[i];

                    if (annotation == possibleAnnotation)
                    {
                        // The counter starts at -1, so the first match in the given coordinate
                        // system becomes 0, and 1 is added when the name is formatted. For
                        // example, the third point stamp in the list is named with 3.
                        annotationIndex++;

                        break;
                    }
                    else if (annotation.CoordinateSystem == possibleAnnotation.CoordinateSystem)
                    {
                        // Only annotations of the same coordinate system are counted, so
                        // annotations and point stamps are numbered independently of each other.
                        annotationIndex++;
                    }
                }

                // Stays -1 only when the list is empty. Annotations that are not in the list still
                // get a number, because same-system entries before the end are counted.
                if (annotationIndex >= 0)
                {
                    // Graph-pixel annotations are named as annotations; every other coordinate
                    // system is named as a point stamp.
                    string resourceString = (annotation.CoordinateSystem == CoordinateSystem.General
                                                 ? Properties.Resources.Annotation_Name
                                                 : Properties.Resources.PointStamp_Name);

                    return string.Format(resourceString, annotationIndex + 1);
                }
            }

            return string.Empty;
        }

        /// <summary>
        ///     Convert annotations from the results into annotating objects on the graph view.
        ///     Should be called when results are loaded.
        ///     This needs to be done when we convert curve types so the objects are related to the
        ///     correct curve type.
        /// </summary>
        /// <param name="makeShadingVisible">
        ///     Shading may be visible (in the whole graph) in this graph view, or not
        ///     visible in any graph view.
        /// </param>
        public void ReinstatePointStampsAndShading(bool makeShadingVisible = false)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_annotations, null);

                // Stamped points.

                // Get them from the results but everytime we get something new (if it has a command) we need to find the
                // curve that goes with the stamped point and get it to attatch it self.
                foreach (IGraphResultsMatrix matrix in _curves)
                {
                    // Point stamps are restored from every results matrix, then the shading is
                    // restored once.
                    _annotations.ReinstatePointStamps(matrix, false);
                }

                // If the display is null here, this line throws.
                _mainGraphDisplay.ReinstateShading(_shadingObjects, makeShadingVisible);
            }
        }

        #endregion Results Server Interaction

        /// <summary>
        ///     Gets the GraphCurveDisplaySettings from the curvesSettings.
        /// </summary>
        /// <param name="yAxis">The Y axis.</param>
        /// <param name="yVariableIndex">The index of the Y variable.</param>
        /// <param name="graphResultsMatrix">Results Matrix</param>
        /// <returns>GraphCurveDisplaySettings information.</returns>
        public GraphCurveDisplaySettings GetCurveDisplaySettings(
            IAxis yAxis,
            int yVariableIndex,
            IGraphResultsMatrix graphResultsMatrix)
        {
            CheckParameter.ForNull(_curvesSettings, null);
            // The false argument is passed to the curves settings call.
            return _curvesSettings.GetCurveDisplaySettings(yAxis, yVariableIndex, graphResultsMatrix, false);
        }

        /// <summary>
        ///     Gets the cached GraphCurveDisplaySettings from the MainGraphDisplay.
        /// </summary>
        /// <param name="xAxis">The X axis.</param>
        /// <param name="yAxis">The Y axis.</param>
        /// <param name="yVariableIndex">The index of the Y variable.</param>
        /// <param name="graphResultsMatrix">The Results Matrix.</param>
        /// <param name="imageContents">
        ///     The "ignore" options for the GraphCurveDisplaySettings, such as should they also check the line weight or line color.
        /// </param>
        /// <returns>Cached GraphCurveDisplaySettings information.</returns>
        public GraphCurveDisplaySettings GetCachedCurveDisplaySettings(
            IAxis xAxis,
            IAxis yAxis,
            int yVariableIndex,
            IGraphResultsMatrix graphResultsMatrix,
            LegendImageContents imageContents)
        {
            CheckParameter.ForNull(_mainGraphDisplay, null);
            return _mainGraphDisplay.GetCachedCurveDisplaySettings(xAxis, yAxis, yVariableIndex, graphResultsMatrix, imageContents);
        }

        public bool IsPointVisible(GraphCurve curve, int pointIndex)
        {
            return _mainGraphDisplay != null && _mainGraphDisplay.IsPointVisible(curve, pointIndex);
        }

        /// <summary>
        ///     Handle when the y axes layout has changed. This will update the layout.
        /// </summary>
        /// <param name="sender">Object that called the event.</param>
        /// <param name="e">The command args.</param>
        private void GraphLayoutYAxesLayoutChanged(object sender, GraphCommandEventArgs e)
        {
            this.OnActionOccurred(e);
            this.UpdateYAxesLayout();
        }

        /// <summary>
        ///     This will trigger the graph layout manager to update the y axes layout.
        ///     There is a workaround here where we do NOT add the command to the undo. This is a workaround
        ///     for the IGraph multiple axes variables issue.
        /// </summary>
        private void UpdateYAxesLayout()
        {
            if (_axes.YAxes != null)
            {
                bool storeValue = _addCommandToUndo;
                // The previous value is restored in finally, so an exception does not leave undo
                // recording turned off.
                _addCommandToUndo = false;

                try
                {
                    this._axes.UpdateYAxesLayout();
                }
                finally
                {
                    _addCommandToUndo = storeValue;
                }
            }
        }
    }
}
