using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph
   {
   /// <summary>
   /// The main graph
   /// </summary>
   public partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
      {
      /// <summary>
      /// Called when zoom control focus changed
      /// </summary>
      internal void OnZoomControlFocusChanged()
         {
         RemoveSelectionRectangle();

         OnSelectionChanged(GraphSelectionEventArgs.ObjectChanged);
         }

      /// <summary>
      /// Called when zoom control is repositioned
      /// </summary>
      internal void OnZoomControlRepositioned()
         {
         PositionScrollBars(GraphRectangle, WhatToDraw);
         }

      /// <summary>
      /// Called when the parent has changed
      /// </summary>
      internal void OnParentChanged()
         {
         CheckParameter.ForNull(ParentControl, null);
         CheckParameter.ForNull(ZoomHandler, null);

         // The zoom handler is given the parent of the graph's control, not the control itself.
         ZoomHandler.ParentControl = _parentControl.Parent;
         }

      /// <summary>
      /// Called when the context menu strip has changed
      /// </summary>
      internal void OnContextMenuStripChanged()
         {
         // Tell the zoom handler
         if ((ZoomHandler != null) && (ZoomHandler.ZoomControl != null) && (ParentControl != null))
            {
            ZoomHandler.ZoomControl.ContextMenuStrip = ParentControl.ContextMenuStrip;
            }

         // Tell the selection object
         if ((_mainGraphDisplay != null) && (_mainGraphDisplay.Selection != null))
            {
            _mainGraphDisplay.Selection.OnContextMenuChanged();
            }
         }

      /// <summary>
      /// Called when axis manual range changes
      /// </summary>
      /// <param name="axis">the axis</param>
      internal void OnManualRangeChanged(AxisDefinition axis)
         {
         // Do the axes limits affect ranged mode?
         CheckParameter.ForNull(ZoomHandler, null);

         if (_zoomHandler.IsZooming)
            {
            Boolean doShow = true;

            // When every axis is zoomed, any manual range change redraws the zoom rectangle. In
            // ranged mode only a change to the original active X or Y axis does.
            if (!_zoomHandler.AllAxes)
               {
               // In ranged mode, see if this is the X axis that is being changed
               if (axis.Horizontal)
                  {
                  // This checks the object reference, not equality, so an axis with the same
                  // settings that is a different instance does not count.
                  doShow = (Object.ReferenceEquals(axis, _zoomHandler.OriginalActiveXAxis));
                  }

               else
                  {
                  // In ranged mode, see if this is the Y axis that is being changed
                  doShow = (Object.ReferenceEquals(axis, _zoomHandler.OriginalActiveYAxis));
                  }
               }

            if (doShow)
               {
               // Force redraw of scroll bars
               _zoomHandler.ShowZoomRectangle();
               }
            }
         }

      /// <summary>
      /// Called when a non-manual axis range (zoom range) has changed
      /// </summary>
      /// <param name="axis">the axis</param>
      internal void OnScaleRangeChanged(AxisDefinition axis)
         {
         // Do the axes limits affect ranged mode?
         CheckParameter.ForNull(ZoomHandler, null);

         ZoomHandler.OnScrollRangeChanged();
         }

      /// <summary>
      /// Copy tick mark settings to all axes
      /// </summary>
      /// <param name="axisSource">the source axis</param>
      internal void CopyTickMarkSettingsToAllAxes(AxisDefinition axisSource)
         {
         _axes.CopyTickMarkSettingsToAllAxes(axisSource);
         }

      /// <summary>
      /// Get the graph curves
      /// </summary>
      /// <returns>The collection curves</returns>
      internal List<IGraphCurve> GetGraphCurves() => (_mainGraphDisplay != null) ? _mainGraphDisplay.GetGraphCurves() : new List<IGraphCurve>();

      /// <summary>
      /// Get the default graph variables object
      /// </summary>
      /// <returns>The default variables</returns>
      internal GraphAxisDefaultsCollection GetDefaultGraphVariables()
         {
         GraphAxisDefaultsCollection collection = null;
         if (_curves != null)
            {
            if (_curves.Count > 0)
               {
               // Defaults are taken from the first curve's original results only; with no curves,
               // or a null collection, the result is null.
               collection = _curves[0].OriginalResultsMatrix.GetDefaultGraphVariables();
               }
            }

         return collection;
         }

      /// <summary>
      /// Finish inline editing
      /// </summary>
      internal void FinishInlineEditing()
         {
         if (_mainGraphDisplay != null)
            {
            _mainGraphDisplay.FinishInlineEditing(false);
            }
         }

      /// <summary>
      /// Create a new drawing object
      /// </summary>
      /// <param name="drawingObjectType">The type of object to create</param>
      private void CreateDrawingObject(DrawingObjectType drawingObjectType)
         {
         IGraphLock graphLock = null;
         try
            {
            graphLock = LockResults(GraphSuspendRedraw.Yes);
            if (graphLock != null)
               {
               // BeingCreated is true only while the defaults are copied, then reset. The object
               // stays hidden until ShowObjectBeingCreated makes it visible at the start position.
               DrawingObject drawingObject = new DrawingObject(this, drawingObjectType, ActiveXAxis.Index, ActiveYAxis.Index)
                  {
                  BeingCreated = true
                  };
               drawingObject.CopyDefaults(DefaultDrawingObject);
               drawingObject.Visible = false;
               drawingObject.BeingCreated = false;
               // The object is not yet in _graphObjects or on the display; it is added by
               // FinishCreatingObject or disposed by AbandonCreateObject.
               _objectBeingCreated = drawingObject;
               }
            }

         finally
            {
            UnlockResults(graphLock);
            }
         }

      /// <summary>
      /// Create a new annotation
      /// </summary>
      private void CreateAnnotation()
         {
         IGraphLock graphLock = null;
         try
            {
            graphLock = LockResults(GraphSuspendRedraw.Yes);
            if (graphLock != null)
               {
               // Undo recording is turned off while the annotation is built and given its
               // defaults, and the earlier setting is put back afterwards. If the constructor or
               // CopyDefaults throws, the flag stays false.
               Boolean saveCommand = _addCommandToUndo;
               _addCommandToUndo = false;

               Annotation annotation = new Annotation(this);

               annotation.CopyDefaults(_defaultAnnotation);
               annotation.Visible = false;
               annotation.IsManual = true;

               _objectBeingCreated = annotation;

               _addCommandToUndo = saveCommand;
               }
            }

         finally
            {
            UnlockResults(graphLock);
            }
         }

      /// <summary>
      /// Show object being created
      /// </summary>
      /// <param name="startPosition">The start position</param>
      internal void ShowObjectBeingCreated(PointF startPosition)
         {
         if (_objectBeingCreated != null)
            {
            _objectBeingCreated.StartCreating(startPosition);
            _objectBeingCreated.Visible = true;
            _objectBeingCreated.IsBeingCreated = true;
            SelectObject(_objectBeingCreated);
            Invalidate(ForceUpdate.No);
            }
         }

      /// <summary>
      /// Finish creating the object
      /// </summary>
      internal void FinishCreatingObject()
         {
         if (!AlreadyDisposed)
            {
            CheckParameter.ForNull(_objectBeingCreated, null);
            CheckParameter.ForNull(_graphObjects, null);
            CheckParameter.ForNull(_annotations, null);
            CheckParameter.ForNull(_drawingObjects, null);
            IGraphLock graphLock = null;
            try
               {
               graphLock = LockResults(GraphSuspendRedraw.Yes);
               if (graphLock != null)
                  {
                  // Auto sizing is switched off so that the size the user dragged out is kept once
                  // the object becomes permanent.
                  _objectBeingCreated.AutoSize = AutoSizeType.None;
                  _graphObjects.Add(_objectBeingCreated);
                  _mainGraphDisplay.AddDisplayObject(_objectBeingCreated);

                  // Creation mode ends only after the object is in _graphObjects and on the
                  // display, before it is selected or edited inline.
                  ObjectBeingCreated.IsBeingCreated = false;

                  if (_objectBeingCreated is Annotation)
                     {
                     _annotations.AddAnnotation(_objectBeingCreated as Annotation);
                     }

                  else if (_objectBeingCreated is DrawingObject)
                     {
                     DrawingObject o = _objectBeingCreated as DrawingObject;
                     if (o != null)
                        {
                        _drawingObjects.Add(o);
                        }
                     }

                  SelectObject(ObjectBeingCreated);
                  if (ObjectBeingCreated.CanInlineEdit)
                     {
                     CheckParameter.ForNull(ObjectBeingCreated.DisplayObject, null);
                     ObjectBeingCreated.DisplayObject.StartInlineEdit();
                     }

                  Invalidate(ForceUpdate.No);

                  // The field is cleared only when the lock was obtained; if locking fails the
                  // object stays pending, so a later finish or abandon can still deal with it.
                  _objectBeingCreated = null;
                  }
               }

            finally
               {
               UnlockResults(graphLock);
               }

            // Listeners are notified outside the lock, and even when the lock could not be taken.
            OnAvailableObjectsChanged();
            }
         }

      /// <summary>
      /// Abandon creating the object
      /// </summary>
      internal void AbandonCreateObject()
         {
         if (_objectBeingCreated != null)
            {
            // The field is cleared before Dispose, so nothing reached during disposal still sees
            // the object as being created.
            GraphBaseObject unwantedObject = _objectBeingCreated;
            _objectBeingCreated = null;
            if (unwantedObject != null)
               {
               unwantedObject.Dispose();
               }

            Invalidate(ForceUpdate.No);
            }
         }

      /// <summary>
      /// Find space for an annotation
      /// </summary>
      /// <param name="annotation">The annotation to move to find space for</param>
      /// <param name="xDisplayPosition">The new X position</param>
      /// <param name="yDisplayPosition">The new Y position</param>
      internal void FindSpaceForAnnotation(Annotation annotation, ref float xDisplayPosition, ref float yDisplayPosition, out SizeF nonRichTextSize, out SizeF nonRichTextBorderSize)
         {
         nonRichTextSize = SizeF.Empty;
         nonRichTextBorderSize = SizeF.Empty;
         if (_mainGraphDisplay != null)
            {
            _mainGraphDisplay.FindSpaceForAnnotation(annotation, ref xDisplayPosition, ref yDisplayPosition, out nonRichTextSize, out nonRichTextBorderSize);
            }
         }

      /// <summary>
      /// Handle capabilities changed
      /// </summary>
      internal void OnCapabilitiesChanged()
         {
         CheckParameter.ForNull(_graphObjects, null);
         lock (_key)
            {
            // When editing is no longer allowed, any inline edit in progress is ended on every
            // object.
            if (!CommandAllowed("GraphObjectEdit"))
               {
               foreach (IGraphBaseObject graphObject in _graphObjects)
                  {
                  GraphBaseObject ebObject = graphObject as GraphBaseObject;
                  if (ebObject != null)
                     {
                     ebObject.IsInlineEditing = false;
                     }
                  }
               }

            if (!CommandAllowed("GraphZoom"))
               {
               CheckParameter.ForNull(ZoomHandler, null);

               // When zooming is no longer allowed, an active zoom is reset to full scale on all
               // axes.
               if (_zoomHandler.IsZooming)
                  {
                  _zoomHandler.ForceFullScaleAll();
                  }
               }
            }
         }

      internal void SetDefaultShape(DrawingObject drawingObject)
         {
         CheckParameter.ForNull(_defaultDrawingObject, null);
         _defaultDrawingObject.CopyDefaults(drawingObject);
         }

      internal IEnumerable<String> ListYVariables()
         {
         CheckParameter.ForNull(ParentControl, null);
         var yVariableText = new List<String>();
         foreach (IAxis axis in YAxes)
            {
            foreach (IVariableDisplay variableDisplay in axis.DisplayedVariables)
               {
               CheckParameter.ForNull(variableDisplay, null);
               // Each name is formatted with the control's preferences; the format string is
               // passed through unchanged.
               yVariableText.Add(variableDisplay.GetCurrentName(_parentControl.Preferences, "\\f0 {0} : {1}"));
               }
            }

         return yVariableText;
         }

      internal IEnumerable<String> ListFiles()
         {
         var includedFiles = new List<String>();
         var includedFileIds = new List<Guid>();
         foreach (IGraphResultsMatrix graphCurve in this.Curves)
            {
            CheckParameter.ForNull(graphCurve, null);
            if (graphCurve.Displayed && (!graphCurve.IsSpecialCurve))
               {
               // Only one name per file is listed even when several curves share it. The check
               // uses the curve's FileId, while the list records OriginalResultsMatrix.File.Id.
               if (!includedFileIds.Contains(graphCurve.FileId))
                  {
                  CheckParameter.ForNull(graphCurve.OriginalResultsMatrix, null);
                  includedFileIds.Add(graphCurve.OriginalResultsMatrix.File.Id);
                  includedFiles.Add(graphCurve.OriginalResultsMatrix.GetGraphTextItem(ScalarIds.GraphLegendFileName).GetString());
                  }
               }
            }

         return includedFiles;
         }

      internal IEnumerable<String> ListSteps()
         {
         var includedSteps = new List<String>();
         foreach (IGraphResultsMatrix graphCurve in this.Curves)
            {
            CheckParameter.ForNull(graphCurve, null);
            if (graphCurve.Displayed && (!graphCurve.IsSpecialCurve))
               {
               CheckParameter.ForNull(graphCurve.OriginalResultsMatrix, null);
               // Unlike ListFiles, zone names are not de-duplicated, so each displayed curve that
               // is not special contributes one entry.
               includedSteps.Add(graphCurve.OriginalResultsMatrix.GetGraphTextItem(ScalarIds.GraphLegendZoneName).GetString());
               }
            }

         return includedSteps;
         }

      internal void OnUserPreferencesChanged()
         {
         CheckParameter.ForNull(ParentControl, null);
         if (_parentControl.UserPreferences != null)
            {
            _options.Preferences = _parentControl.UserPreferences;
            }
         }

      /// <summary>
      /// Select an entire curve
      /// </summary>
      /// <param name="graphCurve">The curve to select</param>
      /// <param name="doSelectEntireCurve">True to select the entire curve</param>
      /// <returns>True if the curve is selected</returns>
      public Boolean SelectCurve(IGraphCurve graphCurve, Boolean doSelectEntireCurve = false)
         => (_mainGraphDisplay != null) && (_mainGraphDisplay.SelectCurve(graphCurve, doSelectEntireCurve));

      /// <summary>
      /// Select a zone
      /// </summary>
      /// <param name="resultsMatrix">The results matrix of the zone to select</param>
      public IGraphCurve SelectZone(IGraphResultsMatrix resultsMatrix) => (_mainGraphDisplay != null) ? _mainGraphDisplay.SelectZone(resultsMatrix) : GraphCurve.Undefined;

      /// <summary>
      /// Select a file
      /// </summary>
      /// <param name="resultsMatrix">The results matrix of the file to select</param>
      public IGraphCurve SelectFile(IGraphResultsMatrix resultsMatrix) => (_mainGraphDisplay != null) ? _mainGraphDisplay.SelectFile(resultsMatrix) : GraphCurve.Undefined;

      /// <summary>
      /// Is curve selected?
      /// </summary>
      /// <returns>True if the curve is selected</returns>
      public Boolean IsCurveSelected(IGraphCurve graphCurve) => (_mainGraphDisplay != null) && (_mainGraphDisplay.IsCurveSelected(graphCurve));

      /// <summary>
      /// Is zone selected?
      /// </summary>
      /// <param name="resultsMatrix">The results matrix of the zone to select</param>
      /// <returns>True if the zone is selected</returns>
      public Boolean IsZoneSelected(IGraphResultsMatrix resultsMatrix) => (_mainGraphDisplay != null) && (_mainGraphDisplay.IsZoneSelected(resultsMatrix));

      /// <summary>
      /// Is file selected?
      /// </summary>
      /// <param name="resultsMatrix">The results matrix of the file to select</param>
      /// <returns>True if the file is selected</returns>
      public Boolean IsFileSelected(IGraphResultsMatrix resultsMatrix) => (_mainGraphDisplay != null) && (_mainGraphDisplay.IsFileSelected(resultsMatrix));

      /// <summary>
      /// Add shading
      /// </summary>
      /// <param name="xAxis">The x axis</param>
      /// <param name="yAxis">The y axis</param>
      /// <param name="currentPosition">The current position</param>
      public IShading AddShading(IAxis xAxis, IAxis yAxis, Point currentPosition, Boolean forceUpdate) => AddShading(xAxis, yAxis, currentPosition, ShadingObject.DefaultFillColor, forceUpdate);

      /// <summary>
      /// Add shading
      /// </summary>
      /// <param name="xAxis">The x axis</param>
      /// <param name="yAxis">The y axis</param>
      /// <param name="currentPosition">The current position</param>
      /// <param name="fillColor">The fill color of the shading</param>
      public IShading AddShading(IAxis xAxis, IAxis yAxis, Point currentPosition, Color fillColor, Boolean forceUpdate)
         {
         var actualXAxis = xAxis as AxisDefinition;
         var actualYAxis = yAxis as AxisDefinition;
         if ((actualXAxis != null) && (actualYAxis != null))
            {
            // The click position in display coordinates is turned into actual axis values, so the
            // shading stays tied to the data and not to pixels.
            var xGraphValue = actualXAxis.DisplayPositionToDisplayValue(currentPosition.X, AxisValueType.ActualValue);
            var yGraphValue = actualYAxis.DisplayPositionToDisplayValue(currentPosition.Y, AxisValueType.ActualValue);
            var shadingObject = new ShadingObject(this, xAxis, yAxis, xGraphValue, yGraphValue, fillColor);
            AddShadingObject(shadingObject, forceUpdate);
            return shadingObject;
            }

         // Null is returned when either axis is not an AxisDefinition; no shading is created in
         // that case.
         return null;
         }

      /// <summary>
      /// Add shading
      /// </summary>
      /// <param name="shadingObject">The shading object to add</param>
      private void AddShadingObject(ShadingObject shadingObject, Boolean forceUpdate)
         {
         // With no display object the shading is built but never added, and the caller still gets
         // it back.
         if (_mainGraphDisplay != null)
            {
            CheckParameter.ForNull(_graphObjects, null);
            CheckParameter.ForNull(_shadingObjects, null);
            lock (_key)
               {
               _shadingObjects.Add(shadingObject);
               _graphObjects.Add(shadingObject);
               _mainGraphDisplay.AddDisplayObject(shadingObject);
               if (forceUpdate)
                  {
                  Invalidate(ForceUpdate.Yes);
                  }
               }
            }
         }

      /// <summary>
      /// Add shading
      /// </summary>
      /// <param name="xAxis">The x axis</param>
      /// <param name="yAxis">The y axis</param>
      /// <param name="currentPosition">The current position</param>
      /// <param name="fillColor">The fill color of the shading</param>
      public IShading AddShading(IAxis xAxis, IAxis yAxis, Point currentPosition, IGraphCurve[] curveToUse, Color fillColor, Boolean forceUpdate)
         {
         var actualXAxis = xAxis as AxisDefinition;
         var actualYAxis = yAxis as AxisDefinition;
         if ((actualXAxis != null) && (actualYAxis != null))
            {
            var xGraphValue = actualXAxis.DisplayPositionToDisplayValue(currentPosition.X, AxisValueType.ActualValue);
            var yGraphValue = actualYAxis.DisplayPositionToDisplayValue(currentPosition.Y, AxisValueType.ActualValue);
            var shadingObject = new ShadingObject(this, xAxis, yAxis, xGraphValue, yGraphValue, curveToUse, fillColor);
            AddShadingObject(shadingObject, forceUpdate);
            return shadingObject;
            }

         return null;
         }

      /// <summary>
      /// Add shading
      /// </summary>
      /// <param name="xAxis">The x axis</param>
      /// <param name="yAxis">The y axis</param>
      /// <param name="xPosition">The current X position</param>
      /// <param name="yPosition">The current Y position</param>
      /// <param name="fillColor">The fill color of the shading</param>
      public IShading AddShading(IAxis xAxis, IAxis yAxis, Double xPosition, Double yPosition, Color fillColor)
         {
         var shadingObject = new ShadingObject(this, xAxis, yAxis, xPosition, yPosition, fillColor);
         AddShadingObject(shadingObject, false);
         return shadingObject;
         }

      /// <summary>
      /// Remove shading and force update
      /// </summary>
      /// <param name="shading">The shading to remove</param>
      public void RemoveShading(IShading shading) => RemoveShading(shading, ForceUpdate.Yes);

      /// <summary>
      /// Remove shading and allow no update
      /// </summary>
      /// <param name="shading">The shading to remove</param>
      /// <param name="forceUpdate">True to force a redraw</param>
      public void RemoveShading(IShading shading, ForceUpdate forceUpdate)
         {
         if (_mainGraphDisplay != null)
            {
            CheckParameter.ForNull(_graphObjects, null);
            CheckParameter.ForNull(_shadingObjects, null);
            lock (_key)
               {
               // Shading that is not in the list is ignored, so removing the same shading twice is
               // harmless and draws nothing.
               if (_shadingObjects.Contains(shading))
                  {
                  _shadingObjects.Remove(shading);
                  GraphBaseObject displayObject = shading as GraphBaseObject;
                  _graphObjects.Remove(displayObject);
                  _mainGraphDisplay.RemoveDisplayObject(displayObject);
                  Invalidate(forceUpdate);
                  }
               }
            }
         }

      /// <summary>
      /// Show or hide all objects in a group
      /// </summary>
      /// <param name="id">The id of the group</param>
      /// <param name="doShow">Pass true to show all</param>
      public void ShowOrHideAll(Guid id, Boolean doShow)
         {
         CheckParameter.ForNull(_graphObjects, null);
         IGraphLock graphLock = null;

         try
            {
            graphLock = LockResults(GraphSuspendRedraw.Yes);
            if (graphLock != null)
               {
               // SuspendRedraw and ResumeRedraw are paired in their own try/finally inside the
               // lock, so the count stays balanced even if changing visibility throws.
               try
                  {
                  SuspendRedraw();
                  lock (_key)
                     {
                     Boolean doForceUpdate = false;
                     foreach (IGraphBaseObject graphObject in _graphObjects)
                        {
                        if (graphObject.Id == id)
                           {
                           graphObject.Visible = doShow;
                           doForceUpdate = true;
                           }
                        }

                     // The graph is invalidated only when at least one object carries the group
                     // id; an id with no matches changes nothing and draws nothing.
                     if (doForceUpdate)
                        {
                        Invalidate(ForceUpdate.Yes);
                        }
                     }
                  }

               finally
                  {
                  ResumeRedraw();
                  }
               }
            }

         finally
            {
            UnlockResults(graphLock);
            }
         }

      /// <summary>
      /// Remove all objects within a group
      /// </summary>
      /// <param name="id">The id</param>
      public void RemoveAll(Guid id)
         {
         if (_mainGraphDisplay != null)
            {
            CheckParameter.ForNull(_graphObjects, null);

            IGraphLock graphLock = null;
            try
               {
               graphLock = LockResults(GraphSuspendRedraw.Yes);
               if (graphLock != null)
                  {
                  try
                     {
                     SuspendRedraw();
                     lock (_key)
                        {
                        // Matches are copied to a separate list first so that the objects are not
                        // deleted from _graphObjects while it is being enumerated.
                        List<IGraphObject> objectsToDelete = new List<IGraphObject>();
                        foreach (IGraphBaseObject graphObject in _graphObjects)
                           {
                           if (graphObject.Id == id)
                              {
                              objectsToDelete.Add(graphObject);
                              }
                           }

                        // An empty group skips the delete call, and the graph is invalidated only
                        // when the delete reports that something changed.
                        if (objectsToDelete.Count > 0)
                           {
                           var hasChanged = _mainGraphDisplay.DeleteObjects(objectsToDelete.ToArray(), true);
                           if (hasChanged)
                              {
                              Invalidate(ForceUpdate.Yes);
                              }
                           }
                        }
                     }

                  finally
                     {
                     ResumeRedraw();
                     }
                  }
               }

            finally
               {
               UnlockResults(graphLock);
               }
            }
         }

      /// <summary>
      /// Select all object within a group
      /// </summary>
      /// <param name="id">The group id</param>
      public void SelectAll(Guid id)
         {
         CheckParameter.ForNull(_graphObjects, null);
         CheckParameter.ForNull(Selection, null);
         IGraphLock graphLock = null;
         try
            {
            graphLock = LockResults(GraphSuspendRedraw.Yes);
            if (graphLock != null)
               {
               try
                  {
                  SuspendRedraw();
                  lock (_key)
                     {
                     // Any earlier selection is cleared first so that afterwards only the group's
                     // objects are selected; with no matches the selection is left empty.
                     Selection.ClearSelectedObjects(false, false);
                     foreach (IGraphBaseObject graphObject in _graphObjects)
                        {
                        if (graphObject.Id == id)
                           {
                           Selection.AddObjectToSelection(graphObject, ObjectSelectionType.Append);
                           }
                        }

                     Invalidate(ForceUpdate.Yes);
                     }
                  }

               finally
                  {
                  ResumeRedraw();
                  }
               }
            }

         finally
            {
            UnlockResults(graphLock);
            }
         }

      /// <summary>
      /// Find a curve display
      /// </summary>
      /// <param name="curveToFind">The curve to find</param>
      internal GraphCurveSelection FindCurveDisplay(GraphCurve curveToFind)
         {
         CheckParameter.ForNull(_mainGraphDisplay, null);

         return _mainGraphDisplay.FindCurveDisplay(curveToFind);
         }

      /// <summary>
      /// Called when available graph objects changes
      /// </summary>
      public void OnAvailableObjectsChanged()
         {
         if (!IgnoreSettingsChanged)
            {
            CheckParameter.ForNull(ParentControl, null);
            ParentControl.OnAvailableObjectsChanged();
            }
         }

      #region Revert Operation

      /// <summary>
      /// Start the revert timer
      /// </summary>
      private void StartRevertTimer()
         {
         // Any running timer is stopped and disposed first, so only one revert timer exists; each
         // start moves the 500 ms revert back to full length.
         StopRevertTimer();
         _revertTimer = new Timer() { Interval = 500 };
         _revertTimer.Tick += RevertTimerTick;
         _revertTimer.Start();
         }

      /// <summary>
      /// Stop the revert timer
      /// </summary>
      private void StopRevertTimer()
         {
         if (_revertTimer != null)
            {
            // The field is cleared before the timer is stopped, so this method can be called
            // again, including from RevertPreview within a tick, and does nothing the second time.
            var revertTimer = _revertTimer;
            _revertTimer = null;
            if (revertTimer != null)
               {
               revertTimer.Stop();
               revertTimer.Tick -= RevertTimerTick;
               revertTimer.Dispose();
               }
            }
         }

      /// <summary>
      /// Called when the revert timer ticks
      /// </summary>
      /// <param name="sender">The sender</param>
      /// <param name="e">The event args</param>
      private void RevertTimerTick(Object sender, EventArgs e)
         {
         RevertPreview();
         }

      /// <summary>
      /// Revert the preview
      /// </summary>
      private void RevertPreview()
         {
         // Revert the operation
         if (_revertOperation != null)
            {
            // The revert operation is kept after reverting; only ClearRevertOperation and
            // ForceRemovePreview set it to null.
            _revertOperation.ForceRevert();
            }

         // Stop preview timer
         StopRevertTimer();
         }

      /// <summary>
      /// Clear the revert operation
      /// </summary>
      public void ClearRevertOperation()
         {
         // Clear the revert operation
         _revertOperation = null;

         // Stop preview timer
         StopRevertTimer();
         }

      /// <summary>
      /// Force remove the preview
      /// </summary>
      public void ForceRemovePreview()
         {
         // Revert the preview
         RevertPreview();

         // Lose the revert operation
         _revertOperation = null;
         }

      /// <summary>
      /// Get the graph preview if defined otherwise get the revert operation and check that it matches
      /// </summary>
      /// <param name="action">The action</param>
      /// <param name="propertyName">The property name</param>
      /// <returns>The graph action that matches</returns>
      public override GraphPreviewOperation GetPreviewIfMatches(GraphAction action, String propertyName)
         {
         // A pending preview is checked before the revert operation, and it must match both the
         // action and the undo name built from propertyName.
         GraphPreviewOperation previewOperation = PreviewOperation ?? RevertOperation;
         if ((previewOperation != null) && (previewOperation.Command != null))
            {
            if ((previewOperation.Command.Action == action) &&
               (previewOperation.Command.ActionName == GraphStringPool.Instance.GetUndoString(propertyName)))
               {
               return previewOperation;
               }
            }

         // Nothing that matches
         return null;
         }

      #endregion

      #region Redraw Control

      /// <summary>
      /// Suspend redraw
      /// </summary>
      public void SuspendRedraw()
         {
         _suspendRedrawCount++;
         }

      /// <summary>
      /// Resume redraw
      /// </summary>
      public void ResumeRedraw()
         {
         CheckParameter.ForNull(ParentControl, null);

         // The count never drops below zero, so an unmatched ResumeRedraw does nothing rather than
         // upsetting later suspend and resume pairs.
         if (_suspendRedrawCount > 0)
            {
            _suspendRedrawCount--;
            // Pending work is flushed only when the outermost suspend is resumed; for example,
            // after two SuspendRedraw calls the first ResumeRedraw leaves the count at 1 and draws
            // nothing.
            if (_suspendRedrawCount == 0)
               {
               Boolean doForceUpdate = false;
               if (DoRegenerateBitmap != RequireRegenerateBitmap.No)
                  {
                  ParentControl.ForceRegenerateBitmap(DoRegenerateBitmap);
                  DoRegenerateBitmap = RequireRegenerateBitmap.No;
                  doForceUpdate = true;
                  }

               // A full invalidate takes precedence, and the pending rectangle is then left as it
               // is; the rectangle is used only when no full invalidate is pending.
               if (DoInvalidate)
                  {
                  ParentControl.Invalidate();
                  DoInvalidate = false;
                  doForceUpdate = true;
                  }

               else if (!RectangleToInvalidate.IsEmpty)
                  {
                  // The rectangle's coordinates are truncated to integers for the control; for
                  // example, X 10.7 and Width 5.9 become 10 and 5.
                  var rect = new System.Drawing.Rectangle((int)RectangleToInvalidate.X, (int)RectangleToInvalidate.Y, (int)RectangleToInvalidate.Width, (int)RectangleToInvalidate.Height);
                  ParentControl.Invalidate(rect);
                  RectangleToInvalidate = Rectangle.Empty;
                  doForceUpdate = true;
                  }

               // UpdateWindow runs only when a bitmap regeneration or an invalidate was actually
               // issued, so a resume with nothing pending does no painting.
               if (doForceUpdate)
                  {
                  UpdateWindow();
                  }
               }
            }
         }

      /// <summary>
      /// Modal form shown
      /// </summary>
      public void OnModalFormShown()
         {
         ActiveModalFormCount++;
         }

      /// <summary>
      /// Modal form closed
      /// </summary>
      public void OnModalFormClosed()
         {
         // The count stops at zero, so an unmatched close does not make it negative.
         if (ActiveModalFormCount > 0)
            {
            ActiveModalFormCount--;
            }
         }

      /// <summary>
      /// Create a drawing state
      /// </summary>
      public void CreateUpdateInformation()
         {
         // The previous update information is disposed before it is replaced, so only one is ever
         // held.
         if (UpdateInformation != null)
            {
            UpdateInformation.Dispose();
            }

         UpdateInformation = new GraphUpdateInformation(_scrollBars);
         }

      /// <summary>
      /// Complete the update
      /// </summary>
      public void CompleteUpdate()
         {
         if (UpdateInformation != null)
            {
            UpdateInformation.Dispose();
            UpdateInformation = null;
            }
         }

      /// <summary>
      /// Complete the update in the background
      /// </summary>
      public void CompleteUpdateBackground()
         {
         if (UpdateInformation != null)
            {
            UpdateInformation.CompleteUpdateBackground();
            }
         }

      #endregion

      #region Capable group

      /// <summary>
      /// Reinstate groups
      /// </summary>
      private void ReinstateGroups()
         {
         CheckParameter.ForNull(GraphObjects, null);
         lock (_key)
            {
            for (Int32 scan = 0; scan < GraphObjects.Count; scan++)
               {
               GraphBaseObject graphObject = GraphObjects[scan] as GraphBaseObject;
               if (graphObject != null)
                  {
                  // This sets Group to null only when it is already null, so the visible effect is
                  // just the property setter for grouped objects whose group is not yet resolved.
                  if ((graphObject.CanGroup) && (graphObject.GroupId != Guid.Empty) && (graphObject.Group == null))
                     {
                     graphObject.Group = null;
                     // Don't call OnPropertyChange as this is called while in background thread and we don't want to create more notifications
                     }
                  }
               }
            }
         }

      /// <summary>
      /// Add all available objects for selection
      /// </summary>
      /// <param name="availableObjects">The objects</param>
      public void AddSelectableGraphObjects(IncludeHiddenObjects includeHiddenObjects, List<IGraphObject> includeTheseObjects, List<IGraphObject> availableObjects)
         {
         CheckParameter.ForNull(ParentControl, null);
         CheckParameter.ForNull(GraphObjects, null);
         lock (_key)
            {
            foreach (IGraphBaseObject graphObject in GraphObjects)
               {
               Boolean condition;
               if (includeHiddenObjects == IncludeHiddenObjects.Yes)
                  {
                  condition = true;
                  }

               else
                  {
                  condition = (graphObject.Visible || graphObject.ShowPropertiesIfHidden);
                  }

               // Objects in includeTheseObjects are offered even when hidden, but they must still
               // be selectable and of a part the control allows selecting.
               if ((includeTheseObjects != null) && (includeTheseObjects.Contains(graphObject)))
                  {
                  condition = true;
                  }

               if (graphObject.CanSelect && condition && ParentControl.WhatCanBeSelected.Enabled(graphObject.ObjectDrawingPart))
                  {
                  availableObjects.Add(graphObject);
                  }
               }
            }
         }

      #endregion

      /// <summary>
      /// Called when a sample has changed in the scalar pool
      /// </summary>
      /// <param name="scalarId"></param>
      internal void OnSampleChanged(Guid scalarId, ScalarPool scalarPool)
         {
         if (!AlreadyDisposed)
            {
            CheckParameter.ForNull(_curves, null);
            CheckParameter.ForNull(_legend, null);
            CheckParameter.ForNull(_header, null);

            // The sample's scalar is mapped to the graph text ids that depend on it, so the legend
            // and header are refreshed only when they show one of them.
            var scalarIds = _curves.GetGraphTextItemScalarIds(scalarId, scalarPool);
            if (_legend.IsScalarDisplayed(scalarIds))
               {
               OnLegendContentsChanged(true);
               }

            if (_header.IsScalarDisplayed(scalarIds))
               {
               OnHeaderContentsChanged(true);
               }

            // The information text is checked against the raw scalar id, not the mapped ids.
            if (_informationText.IsScalarDisplayed(scalarId))
               {
               OnInformationTextContentsChanged(true);
               }
            }
         }

      /// <summary>
      /// Lock the graph
      /// </summary>
      /// <param name="doSuspendRedraw">Pass GraphSuspendRedraw.Yes to suspend the redraw</param>
      /// <returns>The newly created graph lock</returns>
      public IGraphLock LockResults(GraphSuspendRedraw doSuspendRedraw = GraphSuspendRedraw.Yes)
         {
         // Every path either hands back a lock that holds both the graph and the curve results, or
         // unlocks what it took and returns null; callers must treat null as "not locked" and
         // still pass it to UnlockResults in their finally block.
         GraphLock graphLock = new GraphLock(this, true);
         if (doSuspendRedraw == GraphSuspendRedraw.Yes)
            {
            // Redraw is suspended on the lock before the graph is locked, so redraws requested
            // while the lock is held are batched until the lock is released.
            graphLock.SuspendRedraw();
            }

         Boolean lockResults = graphLock.LockGraph();

         if (lockResults)
            {
            CheckParameter.ForNull(_curves, null);
            lockResults = _curves.LockResults(graphLock);
            }

         // If either the graph lock or the curve results lock fails, the partial lock is released
         // here so nothing is left suspended or locked.
         if (!lockResults)
            {
            graphLock.Unlock();
            return null;
            }

         return graphLock;
         }
      }
   }
