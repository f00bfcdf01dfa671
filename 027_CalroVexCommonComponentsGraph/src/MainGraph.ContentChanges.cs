using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// Contains all the details of the layout of a graph
	/// including all enabled objects - curves, legends, headers, footers, titles, inset graphs etc.
	/// </summary>
	public partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
	{
		private void RemoveShadingAttachedToCurve(IGraphResultsMatrix resultsMatrix)
		{
			// Only GraphResultsMatrix instances can be matched against shading, so any other
			// IGraphResultsMatrix leaves every shading object in place.
			GraphResultsMatrix resultsMatrixC = resultsMatrix as GraphResultsMatrix;

			if (_shadingObjects != null && resultsMatrixC != null)
			{
				// Iterates backwards because RemoveShading may shrink _shadingObjects; counting
				// down keeps the indices still to visit valid.
				for (int i = _shadingObjects.Count - 1; i >= 0; i--)
				{
					ShadingObject shadingObject = _shadingObjects[i] as ShadingObject;

					if (shadingObject != null)
					{
						if (shadingObject.ContainsCurve(resultsMatrixC))
						{
							RemoveShading(_shadingObjects[i]);
						}
					}
				}
			}

		}

		public void ForceRecalculateScaling()
		{
			_axes.ForceRecalculateScaling();
		}

		public void ForceRecalculateScalingX()
		{
			_axes.ForceRecalculateScalingX();
		}

		public void SetupDisplayObjects(MainGraphDisplay displayObject)
		{
			CheckParameter.ForNull(displayObject);

			displayObject.AddDisplayObject(_legend);
			displayObject.AddDisplayObject(_title);
			displayObject.AddDisplayObject(_informationText);
			displayObject.AddDisplayObject(_header);
			displayObject.AddDisplayObject(_footer);
		}

		public void OnBackgroundSettingsChanged(bool clearCachedColors, GraphCommand command)
		{
			OnActionOccurred(new GraphCommandEventArgs(command));

			Invalidate(ForceUpdate.No);

			if (clearCachedColors && _mainGraphDisplay != null)
			{
				// Clear the cached colors for all displayed objects, so if hatch alpha has changed it'll take effect
				_mainGraphDisplay.OnDisplaySettingsChanged();
			}

			OnGraphContentsChanged();
		}

		public void OnGraphLayoutChanged(bool rescaleRequired, GraphCommand command)
		{
			OnActionOccurred(new GraphCommandEventArgs(command));

			// Note: Rescale will reposition the graph too
			if (rescaleRequired)
			{
				RescaleAllAxes();
			}
			else
			{
				ForceReposition(ForceUpdate.No);
			}

			OnGraphContentsChanged();
		}

		public void OnInsertedPoints(GraphResultsMatrix graphResultsMatrix, InsertedPointsEventArgs e, IgnoreTimer ignoreTimer)
		{
			if (_mainGraphDisplay == null) return;

			CheckParameter.ForNull(graphResultsMatrix);

			_mainGraphDisplay.OnInsertedPoints(graphResultsMatrix, e);

			// With delayed updates on, rescaling is left to the timer unless the caller passes
			// IgnoreTimer.Yes; only the display is told about the new points here.
			if (!_delayedUpdateEnabled || ignoreTimer == IgnoreTimer.Yes)
			{
				if (_axes.RescaleRequired(graphResultsMatrix))
				{
					ForceReposition(ForceUpdate.No);
				}
				else
				{
					Invalidate(ForceUpdate.No);
					// The point count is remembered only when no rescale was needed, so the next
					// RescaleRequired check compares against the range the axes last fitted.
					graphResultsMatrix.Cache.RememberScaleRangePointCount();
				}
			}

			OnGraphContentsChanged();
		}

		internal void OnDataReloaded(GraphResultsMatrix graphResultsMatrix)
		{
			if (AlreadyDisposed) return;

			// While text is being cached the reload is only queued in DataReloadedMatrices;
			// curves, axes, stamps and cursors are not touched until that queue is processed.
			if (CacheingText)
			{
				DataReloadedMatrices.Add(graphResultsMatrix);
			}
			else
			{
				CheckParameter.ForNull(_annotations);
				IGraphLock graphLock = null;

				try
				{
					// A null lock skips the whole reload silently, but UnlockResults in the outer
					// finally still receives it, so it must accept null.
					graphLock = LockResults(GraphSuspendRedraw.Yes);

					if (graphLock != null)
					{
						// Because we want to prevent flicker due to several updates the Suspend/Resume handles this
						try
						{
							SuspendRedraw();
							UpdateCurves();
							RescaleAllAxes();
							// Point stamps and cursors are removed after rescaling and before the
							// display reload, since they refer to points in the data being
							// replaced.
							_annotations.RemoveAllPointStamps((IGraphResultsMatrix)graphResultsMatrix);
							_cursors.RemoveAllCursors(graphResultsMatrix);
							_mainGraphDisplay.OnDataReloaded(graphResultsMatrix);
							// ForceUpdate.Yes is required because RescaleAllAxes has already
							// repositioned, and this second pass must still take effect with
							// redraw suspended.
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
					UnlockResults(graphLock);
				}
			}
		}

		public void OnRemovedPoints(GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e,
			int originalSelectedIndex)
		{
			if (AlreadyDisposed) return;

			// Do Parent object updates
			CheckParameter.ForNull(_annotations);
			_annotations.OnRemovedPoints(graphResultsMatrix, e);

			_mainGraphDisplay.OnRemovedPoints(graphResultsMatrix, e, originalSelectedIndex);

			_mainGraphDisplay.RedrawCurveDisplay(graphResultsMatrix, Guid.Empty);

			OnGraphContentsChanged();
		}


		public int OnBeforeRemovePoints(GraphResultsMatrix graphResultsMatrix, RemovedPointsEventArgs e)
		{
			if (_mainGraphDisplay == null) return -1;

			return _mainGraphDisplay.OnBeforeRemovePoints(graphResultsMatrix, e);
		}

		public void OnInsertedVariables(GraphResultsMatrix graphResultsMatrix, InsertedVariablesEventArgs e)
		{
			if (_mainGraphDisplay == null) return;

			CheckParameter.ForNull(_curves);

			UpdateCurves();

			_mainGraphDisplay.OnInsertedVariables(graphResultsMatrix, e);
			_curves.OnInsertedVariables();
			ForceReposition();
			OnGraphContentsChanged();
		}

		public void OnRemovedVariables(GraphResultsMatrix graphResultsMatrix, RemovedVariablesEventArgs e)
		{
			if (_mainGraphDisplay == null) return;
			CheckParameter.ForNull(e.Variables);
			CheckParameter.ForNull(_curves);

			// We have to ask each axis if it still wants/needs the variable (Curve Config may not know all variables for
			// some types of graphs)
			foreach (Guid variableId in e.Variables)
			{
				bool variableInUse = false;

				foreach (IGraphResultsMatrix graphResultsMatrix1 in _curves)
				{
					if (graphResultsMatrix1.OriginalResultsMatrix.ContainsVariable(variableId) &&
						!graphResultsMatrix1.IsSpecialCurve)
					{
						variableInUse = true;
						break;
					}
				}

				if (!variableInUse)
				{
					_axes.OnRemovedVariables(graphResultsMatrix, e, variableId);
				}
			}

			// Axes are updated before UpdateCurves so the rebuilt curves no longer refer to a
			// removed variable.
			UpdateCurves();

			_mainGraphDisplay.OnRemovedVariables(graphResultsMatrix, e);

			_curves.OnRemovedVariables();

			ForceReposition();

			OnGraphContentsChanged();
		}

		public void OnModifiedPointValues(GraphResultsMatrix graphResultsMatrix, List<PointRange> pointRanges, Guid variableId)
		{
			if (_mainGraphDisplay != null)
			{
				// Stamps are cleared only within the modified ranges, as the stamped values there
				// may no longer match.
				_annotations.RemoveAllPointStamps((IGraphResultsMatrix)graphResultsMatrix, pointRanges);

				_mainGraphDisplay.OnModifiedPointValues(graphResultsMatrix, pointRanges, variableId);
				OnModifiedCurve(graphResultsMatrix, variableId);
			}
		}

		public void OnModifiedPointFlags(GraphResultsMatrix graphResultsMatrix, List<PointRange> pointRanges)
		{
			if (_mainGraphDisplay != null)
			{
				_mainGraphDisplay.OnModifiedPointFlags(graphResultsMatrix, pointRanges);
				// Guid.Empty redraws the whole curve because flag changes are not tied to one
				// variable.
				OnModifiedCurve(graphResultsMatrix, Guid.Empty);
			}
		}

		public void OnModifiedCurve(GraphResultsMatrix graphResultsMatrix, Guid variableId)
		{
			if (_mainGraphDisplay != null)
			{
				if (_axes.RescaleRequired(graphResultsMatrix))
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
			if (_mainGraphDisplay != null)
			{
				_mainGraphDisplay.OnMatrixCleared(graphResultsMatrix);
				OnGraphContentsChanged();
			}
		}

		public void RedrawCurveDisplay()
		{
			if (_mainGraphDisplay != null)
			{
				_mainGraphDisplay.RedrawCurveDisplay();
			}
		}

		public void RescaleAllAxes()
		{
			_axes.RescaleAllAxes();
			ForceReposition(ForceUpdate.Yes);
		}

		public void OnSizeChanged()
		{
			if (_mainGraphDisplay != null)
			{
				_mainGraphDisplay.OnSizeChanged();
				// We always hide any scroll bars in case the display controls have allowed them to show
				HideScrollBars();
			}
		}

		public int GetResultsMatrixIndex(IGraphResultsMatrix resultsMatrixToFind)
		{
			bool found = false;
			int index = 0;

			// Matches by reference, not equality, and returns the position in enumeration order,
			// or -1 when absent.
			foreach (var resultsMatrix in _curves)
			{
				if (resultsMatrix == resultsMatrixToFind)
				{
					found = true;
					break;
				}

				index++;
			}

			return found ? index : -1;
		}

		/// <summary>
		/// This method checks the graph definition is sufficient to draw or update the graph
		/// </summary>
		/// <returns>The message explaining the problem or an empty string if the definition is good to go</returns>
		public string CheckGraphDefined()
		{
			CheckParameter.ForNull(_curves);
			CheckParameter.ForNull(ParentControl);

			// An empty string means the graph is defined. X is checked first, so a graph missing
			// both X and Y reports only the X problem.
			string problemText = string.Empty;

			if (_axes.AxisX1.DisplayedVariablesCount == 0)
			{
				// With no curves at all, the parent's generic not-defined message is shown instead
				// of the X-specific one.
				if (_curves.Count == 0 && _parentControl != null)
				{
					problemText = _parentControl.GraphNotDefinedString;
				}
				else
				{
					problemText = Resources.NoXVariablesDefinedText;
				}
			}
			else
			{
				if (!AnyYAxesDefined)
				{
					problemText = Resources.NoYVariablesDefinedText;
				}
			}

			return problemText;
		}

		public bool IsGraphDefined => _axes.AxisX1.DisplayedVariablesCount != 0 && AnyYAxesDefined;

		public bool AnyYAxesDefined => _axes.AnyYAxesDefined;

		public int GetAxisStackingSettings(AxisDefinition axis, out int axisIndex)
		{
			CheckParameter.ForNull(_graphLayout);
			CheckParameter.ForNull(axis);

			int axisCount = 0;

			// A count of zero with index 0 means no stacking applies: stacking is off, the axis is
			// horizontal, or the axis is not fully defined.
			if (_graphLayout.StackedAxes)
			{
				if (axis.Vertical && axis.IsFullyDefined)
				{
					axisCount = _axes.CountYAxes(axis, out axisIndex);
				}
				else
				{
					axisIndex = 0;
				}
			}
			else
			{
				axisIndex = 0;
			}

			return axisCount;
		}

		public IGraphObjectsEnabled WhatToDraw
		{
			get
			{
				CheckParameter.ForNull(ParentControl);

				return ParentControl.WhatToDraw;
			}
		}


		#region Private Methods

		private void CurvesDisplaySettingsSettingsChanged(object sender, CurvesDisplayEventArgs e)
		{
			if (_mainGraphDisplay != null)
			{
				if (e.RepositionRequired == RepositionObjects.Yes)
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


		public LegendItemCollection GetLegendItems(List<Guid> automaticTextIds, LegendEntryType legendEntryType,
			LegendImageContents imageContents, Color defaultColor, Font font)
		{
			CheckParameter.ForNull(automaticTextIds);
			CheckParameter.ForNull(_curves);

			// Lock the overall scale for the graph while creating the legend items
			// Otherwise the setting of variable scaling will make this operate differently depending on when/where/how the 
			// legend items are derived
			lock (_key)
			{
				LegendItemCollection legendItems = new LegendItemCollection();

				legendItems.AddRange(_curves.GetLegendItems(automaticTextIds, legendEntryType,
					imageContents, defaultColor, font, GetEffectiveMaxDisplayedLegendItems()));

				return legendItems;
			}
		}

		/// <summary>
		/// Gets the effective limit used for rendering before truncation, including ("…").
		/// </summary>
		internal int GetEffectiveMaxDisplayedLegendItems()
		{
			if (_legend == null)
			{
				// 30 is the limit used only while no legend exists; otherwise the legend setting
				// is clamped by GraphOptions.
				return 30;
			}

			return GraphOptions.ClampMaxDisplayedLegendItems(_legend.MaxDisplayedLegendItems);
		}

		internal void ApplyNewGraphLegendEntryLimitFromUserPreference()
		{
			if (_legend != null)
			{
				_legend.ApplyNewGraphLegendEntryLimitFromUserPreference();
			}
		}

		public List<GraphFileTextItem> GetInformationTextItems()
		{
			CheckParameter.ForNull(_curves);
			return _curves.GetInformationTextItems();
		}

		public Scalar GetInformationScalar(GraphFileTextItem item)
		{
			CheckParameter.ForNull(_curves);
			return _curves.GetInformationScalar(item);
		}

		#endregion Private Methods

		#region Internal Methods

		internal bool Copy(int imageSizeWidth = -1,
			int imageSizeHeight = -1)
		{
			bool success = false;

			if (_mainGraphDisplay != null)
			{
				// We want the graph to be exported as shown and not tweaked for the actual places on screen and any displacement of items on screen
				// This just has a position null for any GraphBaseObjects as they will be drawn to spec and relative to screen ... and not reposition themselves
				List<GraphObjectPosition> positions = GetObjectPositions();

				try
				{
					success = _mainGraphDisplay.Copy(imageSizeWidth, imageSizeHeight);
				}
				finally
				{
					// We then reinstate the positions regardless of whether the export worked or not
					ReinstatePositions(positions);
				}
			}

			return success;
		}

		internal bool CanCutSelected => _mainGraphDisplay != null && _mainGraphDisplay.CanCutSelected;

		internal void Cut()
		{
			if (_mainGraphDisplay != null)
			{
				_mainGraphDisplay.Cut();
			}
		}

		public bool CanPaste => _mainGraphDisplay != null
			&& IsGraphDefined
			&& _mainGraphDisplay.CanPaste;

		public void Paste()
		{
			if (_mainGraphDisplay != null)
			{
				ObjectsCommand command = null;

				// The memento is created before pasting so it reflects the state beforehand. It is
				// stored and reported only when Paste returns true, so a failed paste leaves no
				// undo record.
				if (_addCommandToUndo)
				{
					command = new ObjectsCommand(this, GraphAction.Paste, GraphStringPool.Instance.GetUndoString("Paste"));
				}

				if (_mainGraphDisplay.Paste())
				{
					if (command != null)
					{
						command.StoreMementoNew();
						OnActionOccurred(new GraphCommandEventArgs(command));
					}
				}
			}
		}

		public bool CanDeleteSelected => _mainGraphDisplay != null && _mainGraphDisplay.CanDeleteSelected;

		public void Delete()
		{
			if (_mainGraphDisplay != null)
			{
				_mainGraphDisplay.Delete();
			}
		}

		internal bool Undo(int recordCount)
		{
			throw new Exception(MakeGraphFailureString("The method or operation is not implemented."));
		}

		internal bool Redo(int recordCount)
		{
			throw new Exception(MakeGraphFailureString("The method or operation is not implemented."));
		}

		#endregion Internal Methods

		public void OnLegendContentsChanged(bool invalidate = true)
		{
			if (AlreadyDisposed) return;
			
			// Unlike the other handlers here, this one does not guard against a null
			// _mainGraphDisplay, so it relies on the display existing once the graph is not
			// disposed.
			_mainGraphDisplay.OnLegendContentsChanged();

			OnObjectContentsChanged(invalidate);

			ObjectSettingsChanged(_legend, 
				new ObjectSettingsEventArgs(ObjectNeedsResizing.Yes));
		}

		/// <summary>
		/// The zone lists are accepted but ignored; this overload behaves exactly like the simpler
		/// one.
		/// </summary>
		public void OnLegendContentsChanged(List<Guid> oldZoneIds, List<Guid> newZoneIds, bool invalidate = true)
		{
			if (AlreadyDisposed) return;
			
			OnLegendContentsChanged(invalidate); 
		}

		public void OnHeaderContentsChanged(bool invalidate = true)
		{
			if (_mainGraphDisplay != null)
			{
				_mainGraphDisplay.OnHeaderContentsChanged();

				OnObjectContentsChanged(invalidate);
			}
		}

		public void OnInformationTextContentsChanged(bool invalidate = true)
		{
			if (_mainGraphDisplay != null)
			{
				_mainGraphDisplay.OnInformationTextChanged();

				OnObjectContentsChanged(invalidate);
			}
		}

		public void OnObjectContentsChanged(bool invalidate)
		{
			if (invalidate)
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
			if (_mainGraphDisplay != null)
			{
				_mainGraphDisplay.OnInformationTextChanged();

				if (invalidate)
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

		// Occurs when an object that is part of the graph has some settings changed that need a new layout
		private void ObjectSettingsChanged(object sender, ObjectSettingsEventArgs e)
		{
			// Changes arriving before the parent is fully loaded or during a reset to defaults are
			// ignored, so partly built graphs are not laid out.
			if (_mainGraphDisplay == null) return;
			if (ParentControl == null) return;
			if (!ParentControl.IsFullyLoaded) return;
			if (ResettingToDefaults) return;

			GraphBaseObject graphObject = sender as GraphBaseObject;

			if (graphObject != null)
			{
				CheckParameter.ForNull(Selection);

				// every time we have a change in an object we want the chance to lay out the graph again.
				// For example: if we change the graph title text from no text to some text, or from some text to
				// more text, we want to give other graph objects a chance to move out of the way
				bool repositionAndRedrawRequired = true;

				if (e.NeedsResizing == ObjectNeedsResizing.Yes ||
					e.NeedsResizing == ObjectNeedsResizing.ResizeNoClearCache)
				{
					// the reposition code only calls this object's PositionAfterResize method if the flag below is set
					// In the case where the object belongs to some other object (i.e. a cursor that belongs to a curve)
					// then positioning takes place through that belonging-to object.  That object will Ask for a re-position
					// with requireResize = false.  The graph object that generated the resize in the first instance (for instance, a
					// cursor being resized through dragging) calls this method to request a reposition but with requireReposition == true
					graphObject.RequiresResize = true;

					// Docked or top location objects will get caught in the main code path at the top, so no need to go through
					// that code path here
					// This code path is generally for curves and other graph objects overlaying them (like cursors etc)
					if (graphObject.LimitWithinPlotArea != LimitWithinFlags.TopInside ||
						graphObject.IsDocked)
					{
						ForceReposition(ForceUpdate.No);

						repositionAndRedrawRequired = false;
					}
				}
				else if (e.VisibilityChanged == ObjectVisibilityChanged.Yes)
				{
					if (graphObject.IsDocked)
					{
						// We only need to reposition the whole graph if the visibility of the object changed
						ForceReposition(ForceUpdate.No);

						repositionAndRedrawRequired = false;
					}
				}

				// Don't redraw or reposition if we are in the middle of drawing the object!
				// (Looping/recursion happens otherwise)
				if (repositionAndRedrawRequired)
				{
					// While dragging, only the first move redraws a background object without
					// regenerating the bitmap. Later moves regenerate it, and FirstMove is cleared
					// so that shortcut is taken once per drag.
					if (!graphObject.IsMoving || graphObject.FirstMove)
					{
						RequireRegenerateBitmap regenerateBitmap;

						if (graphObject.IsMoving)
						{
							regenerateBitmap = (!graphObject.IsForegroundObject && graphObject.FirstMove) ? 
								RequireRegenerateBitmap.No : RequireRegenerateBitmap.Yes;


							graphObject.FirstMove = false;
						}
						else
						{
							// Only foreground objects need the bitmap regenerated when redrawn
							// while they are still.
							regenerateBitmap = graphObject.IsForegroundObject ? RequireRegenerateBitmap.Yes : RequireRegenerateBitmap.No;
						}

						graphObject.Redraw(ForceUpdate.No, regenerateBitmap);
					}
				}

				// Never update the graph properties if we are creating an object
				// or currently inline editing the object
				if (graphObject != _objectBeingCreated && !graphObject.IsInlineEditing)
				{
					OnPropertiesChanged();
				}

				if (e.VisibilityChanged == ObjectVisibilityChanged.Yes)
				{
					OnObjectVisibilityChanged(graphObject);
				}
			}
		}

		private void OnObjectVisibilityChanged(GraphBaseObject graphObject)
		{
			if (graphObject.IsSelected)
			{
				bool removeFromSelection = true;

				// The only allowed situation where a curve can be visible and be part of a selected object 
				//(that doesn't carry the curve) is if the curve is selected in which case it'll be in reverse.
				// Otherwise, remove the object from selection.
				if (graphObject is IIndirectCurveSelection)
				{
					if (Selection.Count == 1)
					{
						if (Selection[0] is GraphCurveSelection)
						{
							// Allowed to reverse selection
							removeFromSelection = false;
						}
					}
				}

				if (removeFromSelection)
				{
					Selection.RemoveObjectFromSelection(graphObject);
				}
			}

			OnAvailableObjectsChanged();
		}

		public void ResizeObject(GraphBaseObject graphObject)
		{
			if (_mainGraphDisplay == null) return;
			CheckParameter.ForNull(ParentControl);
			CheckParameter.ForNull(graphObject);

			// We want to do this with respect to what's being drawn on this deck, but don't really have
			// an appropriate what-to-draw set up
			GraphObjectsEnabled what2Draw = new GraphObjectsEnabled();

			if (graphObject.ShouldDraw(what2Draw))
			{
				IGraphLock graphLock = null;
				try
				{
					graphLock = LockResults(GraphSuspendRedraw.Yes);
					if (graphLock != null)
					{
						using (Graphics g = ParentControl.CreateGraphics())
						{
							graphObject.DisplayObject.CacheTextFromUiThread(g, ParentControl.WhatToDraw as GraphObjectsEnabled);

							// Docked objects are repositioned with a graph wide force reposition
							if (!graphObject.IsDocked)
							{
								graphObject.PositionAfterResize(g, GraphRectangle, _mainGraphDisplay, LimitWithinFlags.AllInside);
							}
						}
					}
				}
				finally
				{
					UnlockResults(graphLock);
				}
			}

			// The flag is cleared even when the object is not drawn or the lock fails, so a
			// pending resize is never retried automatically.
			graphObject.RequiresResize = false;
		}

		internal void OnActionOccurred(GraphCommandEventArgs e)
		{
			CheckParameter.ForNull(ParentControl);
			if (PreviewOperation != null)
			{
				if (e.Command != null)
				{
					// During a preview, commands with the same action merge into one, so a drag
					// produces a single undo step. A different action replaces the stored command.
					if (PreviewOperation.Command == null
						|| e.Command.Action != PreviewOperation.Command.Action)
					{
						PreviewOperation.Command = e.Command;
					}
					else
					{
						// If the command already exists, better to merge it
						PreviewOperation.Command.MergeNewValue(e.Command);
					}
				}
			}
			else
			{
				// Outside a preview, any pending revert is discarded before the parent records the
				// action.
				ClearRevertOperation();

				if (ParentControl != null)
				{
					ParentControl.OnActionOccurred(e);
				}
			}

			OnGraphContentsChanged();
		}

		internal void OnAxisSettingsChanged(IAxis axis, GraphPartsToStore partsChanged)
		{
			CheckParameter.ForNull(ParentControl);

			if (!ResettingToDefaults)
			{
				ParentControl.OnAxisSettingsChanged(axis, partsChanged);

				OnGraphContentsChanged();
			}
		}

		#region IHitDetect Members

		public new Rectangle BoundingRectangle => _mainGraphDisplay?.BoundingRectangle ?? Rectangle.Empty;

		#endregion



		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
		{
			if (AlreadyDisposed) return false;


			CheckParameter.ForNull(_defaultAnnotation);
			CheckParameter.ForNull(_defaultDrawingObject);
			CheckParameter.ForNull(_defaultAnalysisLineToPoint);

			CheckParameter.ForNull(AxesCommonSettings);
			CheckParameter.ForNull(_graphObjects);
			CheckParameter.ForNull(_informationText);
			CheckParameter.ForNull(Header);
			CheckParameter.ForNull(Title);
			CheckParameter.ForNull(Selection);

			bool success = false;

			// Note: We want to avoid attempting to lay the graph out when we haven't loaded
			// all the things we need ... so prevent any layout or graph object moves from crashing things
			// We must also therefore do this with obtaining lock on results
			_loadingFromSerialization = true;

			IGraphLock graphLock = null;

			try
			{
				graphLock = LockResults(GraphSuspendRedraw.Yes);

				if (graphLock != null)
				{
					try
					{
						SuspendRedraw();

						using (MainGraphSettings mainGraphSettings = new MainGraphSettings(this))
						{
							success = mainGraphSettings.FastReadContent(reader, log, thisVersion, thisByteCount, o);

							if (success)
							{
								bool onlyLoadPositions = false;
								bool deferReinstateShading = false;
								// Without GraphPresentationLoadInformation in o, a full load is
								// done and shading is reinstated immediately.
								GraphPresentationLoadInformation graphPresentationLoadInfo = o as GraphPresentationLoadInformation;
								if (graphPresentationLoadInfo != null)
								{
									onlyLoadPositions = graphPresentationLoadInfo.OnlyLoadPositions;
									deferReinstateShading = graphPresentationLoadInfo.DeferReinstateShading;
								}

								// A position-only load keeps the setups already in place and
								// applies just sizes and tweaked positions from mainGraphSettings.
								if (!onlyLoadPositions)
								{
									// First load the common settings
									LoadFromLocalSettings(thisVersion, o, mainGraphSettings, deferReinstateShading);
								}
								else
								{
									// We've already loaded certain setups, we just need certain items like
									// sizes and tweaked positions
									LoadFromLocalSettingsPositionOnly(thisVersion, o, mainGraphSettings, graphPresentationLoadInfo);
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
				UnlockResults(graphLock);
				_loadingFromSerialization = false;
			}

			return success;
		}
	}
}
