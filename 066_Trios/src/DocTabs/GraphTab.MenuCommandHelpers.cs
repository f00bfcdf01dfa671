namespace Trios.DocTabs
{
    #region Usings

    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;

    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using CalroVex.CommonComponents.Analysis;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Graph;
    using CalroVex.CommonComponents.Graph.Curves;
    using CalroVex.CommonComponents.Graph.Cursor;
    using CalroVex.CommonComponents.Graph.Interfaces;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.Utils;

    using Trios.Analysis;
    using Trios.Graph;
    using Trios.Properties;
    using GraphCurveDefinition = Trios.Graph.GraphCurveDefinition;
    #endregion

    /// <summary>
    /// Handles operations between TriosLib and the graph control
    /// </summary>
    public partial class GraphTab : ResultsTabBase,
        CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasPointData,
		IGraphAxisDefaults,
        IAnalyseableView, Trios.Analysis.TTS.IHasTTSView, CalroVex.Common.RenmeDor.PyThunk.IGraphTabHelper,CalroVex.CommonComponents.Graph.Interfaces.IGraphCommandAllowedHandler
	{
		#region Private Methods

		private string GetSelectionContextMenuName()
		{
			string menuName = DefaultContextMenuName;
			// A menu name set on the selection itself wins over everything below.
			if (!string.IsNullOrEmpty(this.Graph.Selection.SelectionMenuName))
			{
				menuName = this.Graph.Selection.SelectionMenuName;
			}
			else
			{
				AnalysisModel activeWizardModel = ActiveWizardModel;


				if (activeWizardModel != null)
				{
					// Outside an active step (started, not on step, or back at completion) the
					// wizard offers the finish menu. Inside a step it offers the cursor-adjust
					// menu.
					if (activeWizardModel.State == AnalysisStepState.OnStepStarted
						|| activeWizardModel.State == AnalysisStepState.NotOnStep
						|| activeWizardModel.State == AnalysisStepState.CompleteBack)
					{
						menuName = "GraphTabFinishWizardAdjust";
					}
					else
					{
						menuName = "GraphTabWizardCursorAdjust";
					}
				}
				else if (IsAutoAnalysisActive)
				{
					menuName = "GraphTabFinishWizardAdjust";
				}
				else
				{
					// Only the first selected object decides the menu.
					if (this.Graph.Selection.AnySelected)
					{
						IGraphObject selection = this.Graph.Selection[0];
						if (selection != null)
						{
							menuName = selection.MenuName;
							IGraphCurveSelection curveselection = selection as IGraphCurveSelection;
							if (curveselection != null)
							{
								if (curveselection.Curve.IsDefined)
								{
									Guid zoneId = curveselection.Curve.GraphResultsMatrix.ZoneId;
									CurveManipulator manipulator = CurveManipulatorHelper.FindActiveCurveManipulator(zoneId);
									if (manipulator != null)
									{
										// A curve whose zone has an active curve manipulator gets
										// the "Adjust" variant of its own menu name.
										menuName += "Adjust";
									}
								}
							}

							// The cursor check runs after the curve check. A cursor owned by an
							// active manipulator replaces any name chosen above.
							IGraphCursor cursor = selection as IGraphCursor;
							if (cursor != null && cursor.ResultsMatrix != null)
							{
								Guid zoneId = cursor.ResultsMatrix.ZoneId;
								CurveManipulator manipulator = CurveManipulatorHelper.FindActiveCurveManipulator(zoneId);
								if (manipulator != null)
								{
									if (manipulator.IsOwnedCursor(cursor))
									{
										menuName = "GraphTabCursorAdjust";
									}
								}
							}
						}
					}
				}
			}

			return menuName;
		} // GetSelectionContextMenuName


		/// <summary>
		/// Returns the object's MenuName when graphObject is non-null, and otherwise the default
		/// menu name.
		/// </summary>
		private string GetObjectContextMenuName(IGraphObject graphObject)
		{
			string menuName = DefaultContextMenuName;
			if (graphObject != null)
			{
				if (!string.IsNullOrEmpty(graphObject.MenuName))
				{
					menuName = graphObject.MenuName;
				}
				else
				{
					menuName = graphObject.MenuName;
				}
			}
			return menuName;
		}

		#endregion

		#region File menu commands



		#region ...Add/RemoveZones commands
		/// <summary>
		/// Zones cannot be added or removed while a wizard or auto analysis is running.
		/// </summary>
		public bool CanAddZones
		{
			get
			{
				return (!IsAnalysisOrAutoAnalysisActive);
			}
		}
		public bool CanRemoveZones
		{
			get
			{
				return (!IsAnalysisOrAutoAnalysisActive);
			}
		}
		#endregion
		#endregion
		#region Delete Point commands

		/// <summary>
		/// Handles tweaking the Delete Point command in the Edit menu.
		/// </summary>
		/// <param name="mi"></param>
		private void TweakDeletePoints(MenuItemWrapper mi)
		{
			// The user must be permitted analyze data
			if (!CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.AnalyzeDataSettingGuid))
			{
				mi.Enabled = false;
				mi.Checked = false;

				return;
			}

			bool enabled = false;
			if (Graph.Selection.AnySelected)
			{
				// Points cannot be deleted while a delayed update is pending. DeletePoints repeats
				// these same checks, so the two must stay in step.
				if (!DelayedUpdateEnabled)
				{
					IGraphCurveSelection curveselection = Graph.Selection[0] as IGraphCurveSelection;
					if (curveselection != null)
					{
						if (curveselection.Curve.IsDefined)
						{
							if (curveselection.AnyPointsSelected)
							{
								if ((curveselection.Curve.GraphResultsMatrix.CanSelectAnyPoints)
									&& (curveselection.Curve.GraphResultsMatrix.OriginalResultsMatrix.GetCanUserDeletePoints())
									)
								{
									enabled = true;
								}
							}
						}
					}
				}
			}

			mi.Enabled = enabled;
			mi.Checked = false;
		} // TweakDeletePoints



		/// <summary>
		/// Delete Point - implements deleting points from the graph.
		/// </summary>
		private void DeletePoints()
		{
			// Every step below reads Graph, so a null Graph ends the command before any
			// transaction or log entry is made.
			if (Graph == null) return; // sanity check to avoid if(Graph==null) all the time below

			Trace.WriteLine("GraphTab deletePoints");
			// ... selections can exist without points being selected
			if (Graph.Selection.AnySelected)
			{
				if (!DelayedUpdateEnabled)
				{
					IGraphCurveSelection curveselection = Graph.Selection[0] as IGraphCurveSelection;
					if (curveselection != null)
					{
						if (curveselection.Curve.IsDefined)
						{
							if (curveselection.AnyPointsSelected)
							{
								if ((curveselection.Curve.GraphResultsMatrix.CanSelectAnyPoints)
									&& (curveselection.Curve.GraphResultsMatrix.OriginalResultsMatrix.GetCanUserDeletePoints()))
								{
									var rmx = curveselection.Curve.GraphResultsMatrix.OriginalResultsMatrix;
									// All removals and their log records share one transaction on
									// the matrix.
									using (Transaction.On(rmx))
									{
										// Obtain the index below which points are deleted
										// At the end it is the index of the row, which needs
										// updating somewhere else.  If it ends up as -1 nothing
										// needs to be updated.
										int startIndex = -1;

										// When every point is selected, one call removes them all
										// and one log record covers rows 1 to PointCount.
										if (curveselection.SelectedPoints.Count == curveselection.Curve.GraphResultsMatrix.NumberOfPoints) // cool - simple - everything's gone
										{
											int firstRow = 0;
											int lastRow = rmx.PointCount - 1;
											startIndex = 0;
											rmx.RemovePoint(0, rmx.PointCount);
											string logText = string.Format(Resources.ResultsLogDeleteRows, firstRow + 1, lastRow + 1);
											ResultsLogHelper.AddResultsLogRecordDataChange(rmx, 12023, logText);
										}
										else
										{
											// ensure ranges are transformed into a set of points for removal
											// for each point we determine the preceding and following point

											// To cope with ID_1911, a number of coordinates needing removal is kept
											int removedCount = 0;
											foreach (PointSelection range in curveselection.SelectedPointRanges)
											{
												// Earlier ranges have already shifted later rows
												// down by removedCount, so each range start is
												// offset by that amount. Example: ranges 5..6 and
												// 10..12 remove rows 5 to 6, then rows 8 to 10 of
												// the shortened matrix. This assumes the ranges
												// arrive in ascending order.
												rmx.RemovePoint(range.Start - removedCount, range.Count);

												// Locate the index that would be used in the command to remove points,
												// write an unconditional log record about the actions that are going to be executed.
												int firstRow = range.Start - removedCount;
												int lastRow = firstRow + range.Count - 1;
												string logText = string.Format(Resources.ResultsLogDeleteRows, firstRow + 1, lastRow + 1);
												ResultsLogHelper.AddResultsLogRecordDataChange(rmx, 12023, logText);
												removedCount += range.Count;

												// startIndex keeps the smallest original range
												// start, so the new selection lands at or before the
												// first gap.
												if (startIndex < 0)
												{
													startIndex = range.Start;
												}
												else
												{
													if (range.Start < startIndex)
													{
														startIndex = range.Start;
													}
												}
											}
										}

										if (startIndex >= 0)
										{
											ArrayList newSelection = new ArrayList();
											// After all points are deleted there is no row to
											// select, so an empty selection is still sent to clear
											// the views.
											if (rmx.PointCount > 0) // when there isn't any data, the above index wont work
											{
												// Deleting the tail can leave startIndex past the
												// end. Example: 10 points with rows 8 to 9 removed
												// gives startIndex 8 and PointCount 8, so it is
												// clamped to row 7.
												if (startIndex >= rmx.PointCount)
												{
													startIndex = rmx.PointCount - 1;
												}

												newSelection.Add(new ViewSelectionData(ViewSelectionData.SelectionType.Cells,
													curveselection.Curve.YAxis.Variable.Id, startIndex, startIndex,
													rmx));
											}
											if(_hostDocument!=null)
												_hostDocument.NotifyViewsSelectionChange(newSelection);
										}
									}
								}
							}
						}
					}
				}
			}
		} // DeletePoints
		#endregion



		#region Remove all files commands

		/// <summary>
		/// Handles tweaking the Edit menu item
		/// </summary>
		/// <param name="mi"></param>
		private void TweakRemoveAllFiles(MenuItemWrapper mi)
		{
			// The user must be permitted analyze data
			if (!CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.AnalyzeDataSettingGuid))
			{
				mi.Enabled = false;
				mi.Checked = false;

				return;
			}

			bool visible = false;
			bool enabled = false;
			GraphDataSettings graphDataSettings = GraphDataSettings;
			// Removing files is also offered while Settings reports a run, even when analysis
			// blocks zone removal.
			if (graphDataSettings != null && _hostDocument != null && (CanRemoveZones || Settings.IsRunning))
			{
				int numFilesToRemove = EuphylliaAppWrap.Instance.ResultsManager.CountFilesOnGraph(this, _hostDocument);
				enabled = numFilesToRemove > 0;
				// An overlay document always shows the item, and shows it disabled when there are
				// no files to remove. Other documents show it only when there is something to
				// remove.
				visible = _hostDocument.IsOverlayDoc || enabled;
			}

			mi.Visible = visible;
			mi.Enabled = enabled;
		} // TweakRemoveAllFiles
		#endregion


		/// <summary>
		/// Handles visiblity of remove zone/file menu command.
		/// </summary>
		/// <param name="mi"></param>
		private void TweakRemoveFileOrZone(MenuItemWrapper mi)
		{
			// The user must be permitted analyze data
			if (!CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.AnalyzeDataSettingGuid))
			{
				mi.Enabled = false;
				mi.Checked = false;

				return;
			}

			bool enabled = false;
			if (Graph.Selection.AnySelected)
			{
                if (CanRemoveZones)
                {
                    IGraphCurveSelection curveSelection = Graph.Selection[0] as IGraphCurveSelection;
                    if (curveSelection != null)
                    {
                        if (curveSelection.Curve.IsDefined)
                        {
                            IGraphResultsMatrix rmx = curveSelection.Curve.GraphResultsMatrix;
                            // A zone must be recorded as selected, and the curve itself selected,
                            // before removal is offered.
                            if (curveSelection.IsSelected &&
                                (_selectedZoneId != Guid.Empty)
                                )
                            {
                                if (rmx.ResultsFile != null)
                                {
                                    CurveManipulator curveManipulator = _curveManipulatorHelper.FindCurveManipulator(rmx);
                                    // Curves driven by a curve manipulator cannot be removed here.
                                    if (curveManipulator == null)
                                    {
                                        enabled = true;
                                    }
                                }
                            }
                        }
                    }
                }
			}

			mi.Enabled = enabled;
		} // TweakRemoveFileOrZone



		/// <summary>
		/// Handles visibility of ViewShowEvents
		/// </summary>
		/// <param name="mi"></param>
		private void TweakShowEvents(MenuItemWrapper mi)
		{
			// Ensure that instrument events are present
			bool visible = false;
			bool check = false;
			GraphDataSettings graphDataSettings = GraphDataSettings;
			if (graphDataSettings != null)
			{
				if (graphDataSettings.ZoneCount > 0)
				{
					bool eventsPresent = false;
					// One zone with instrument events is enough to offer the command.
					for (int i = 0; i < graphDataSettings.ZoneCount; i++)
					{
						IResultsZone zone = graphPanel.ResultsDoc.GetZone(graphDataSettings.GetZone(i));
						if (zone != null)
						{
							if ((zone as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrumentEvents).InstrumentEventsPresent)
							{
								eventsPresent = true;
								break;
							}
						}
					}

					if (eventsPresent)
					{
						// Event cursors are placed by time, so the command is only enabled when
						// the first X-axis variable is time in seconds.
						if ((graphPanel.Graph.AxisX1.DisplayedVariables.Count > 0)
							&& (graphPanel.Graph.AxisX1.GetDisplayedVariableWithOverride(0).Id == VariableConstants.TimeSeconds))
						{
							check = _showInstrumentEvents;
							visible = true;
						}
					}
				}
			}

			// The item is disabled rather than hidden when events are not applicable.
			mi.Enabled = visible;
			mi.Checked = check;
		} // TweakShowEvents


		#region Curve Specific Methods
		private void CurveSaveAsDefaults()
		{
			// Settings are gathered from the graph before they are written, so the saved file
			// matches what is shown.
			UpdateSettings(GraphPartsToStore.SettingsPersistAll);
			SavePresentationSettings();
		}

		private void CurveResetToFactoryDefaults()
		{
			ResetPresentationToDefaults();
			AfterSettingsReset();
			// These should be done after curves are properly added, for everything to properly
			// rely on all dependent objects to be in place.
			RegisterDocumentDirty();
		}

		/// <summary>
		/// Falls back to the factory defaults when no user settings file exists.
		/// </summary>
		private void CurveResetToUserDefaults()
		{
			string fileName = GetPresentationSettingsFileName();

			if (System.IO.File.Exists(fileName))
			{
				LoadPresentationSettings();
			}
			else
			{
				ResetPresentationToDefaults();
			}
			AfterSettingsReset();
			// These should be done after curves are properly added, for everything to properly
			// rely on all dependent objects to be in place.
			RegisterDocumentDirty();
		}

		private void SpecialCurves_SettingsReplaced(object sender, EventArgs e)
		{
			try
			{
				AfterSettingsReset();
			}
			catch (Exception ex)
			{
				//It's not critical when this fails, so I'm using log and continue rather than aborting.
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10572, Resources.GraphSpecialCurvesSettingsReplacedFailed, ex, false);
			}
		}

		

		/// <summary>
		/// Runs under a graph lock so the redraw is suspended while each zone's analysis settings
		/// are reapplied. The lock is released in finally, even when the lock is null or a step
		/// throws.
		/// </summary>
		public void AfterSettingsReset()
		{
			if (Graph != null)
			{
				if (_hostDocument != null)
				{
					IGraphLock graphLock = null;
					try
					{
						graphLock = Graph.LockGraph(GraphSuspendRedraw.Normal);
						if (graphLock != null)
						{
							GraphDataSettings gds = GraphDataSettings;
							if (gds != null)
							{
								for (int i = 0; i < gds.ZoneCount; ++i)
								{
									GraphCurveDefinition curveDefn = gds.GetZoneDefinition(i);
									IResultsZone resultsZone = _hostDocument.GetZone(curveDefn.ZoneId);
									if (resultsZone != null)
									{
										AnalysisModel model = this.GetAnalysis(_hostDocument.GetAnalysisIdFromOutputZone(resultsZone.Id));
										if (model != null)
										{
											//if we are not a CurveManipulator then this is a VDPUI Analysis dialog and we should reload the previous settings again...
											if (model as CurveManipulator == null)
											{
												_analysisHelper.SetSpecialCurveSettings(model);
											}
										}
									}
								}
							}
						}
					}
					finally
					{
						Graph.UnlockGraph(graphLock);
					}
				}
			}
		}
		#endregion

		#region Variables commands

		private void VariablesSaveAsDefaults()
		{
			SaveDataProcedureSettings();
		}

		private void VariablesSaveAs()
		{
			if (_viewSettingsHandler != null)
			{
				_viewSettingsHandler.VariablesSaveAs(Results);
			}
		}

		private void VariablesResetToFactoryDefaults()
		{
			ResetAxisVariablesToDefaults();
		}

		private void VariablesResetToUserDefaults()
		{
			// A runnable without stored procedure settings returns quietly instead of raising a
			// notification.
			if(!CanStoreDataProcedureSettings(Results))
				return; //prevents the CommonNotify to appear when loading a runable

			string fileName = GetDataProcedureSettingsFileName(Results);

			if (System.IO.File.Exists(fileName))
			{
				if (_viewSettingsHandler != null)
				{
					_viewSettingsHandler.LoadDataProcedureSettings(Results);
				}
			}
			else
			{
				ResetAxisVariablesToDefaults();
			}
		}
		private void VariablesLoad()
		{
			if (_viewSettingsHandler != null)
			{
				_viewSettingsHandler.VariablesLoad(Results);
			}
		}

		#endregion

		#region ViewHelp commands

		/// <summary>
		/// Toggles service variable state
		/// </summary>
		private void ShowEvents()
		{
			// Turning the flag off removes the event cursors that turning it on added.
			_showInstrumentEvents = !_showInstrumentEvents;
			if (_showInstrumentEvents)
			{
				if (Graph != null)
				{
					IGraphLock graphLock = null;
					try
					{
						graphLock = Graph.LockGraph(GraphSuspendRedraw.Normal);
						if (graphLock != null)
						{
							GraphDataSettings gds = GraphDataSettings;
							if (gds != null)
							{
								for (int i = 0; i < gds.ZoneCount; i++)
								{
									IResultsZone resultsZone = this.graphPanel.ResultsDoc.GetZone(gds.GetZone(i));
									if (resultsZone != null)
									{
										if ((resultsZone as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrumentEvents).InstrumentEventsPresent)
										{
											if ((graphPanel.Graph.AxisX1.DisplayedVariables.Count > 0)
												&& (graphPanel.Graph.AxisX1.GetDisplayedVariableWithOverride(0).Id == VariableConstants.TimeSeconds))
											{
												ResultsMatrix eventsMatrix = (resultsZone as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrumentEvents).InstrumentEvents;
												// Each event gets a fixed red vertical cursor at its
												// time. Only the first zone with events and a time X
												// axis gets cursors, because of the break below.
												for (int iCursor = 0; iCursor < eventsMatrix.PointCount; iCursor++)
												{
													double cursorValue = eventsMatrix.GetDouble(VariableConstants.TimeSeconds, iCursor);
													IGraphCursor cursor = Graph.Cursors.AddCursor(GraphCursorStyles.OneWayVertical,
														0, 0, cursorValue, 0.000000, Color.Red);
													// Event markers must not be dragged by the user.
													cursor.CanMove = false;
													_instrumentEventCursors.Add(cursor);
												}
												break;
											}
										}
									}
								}
							}
						}
					}
					finally
					{
						Graph.UnlockGraph(graphLock);
					}
				}
			}
			else
			{
				foreach (IGraphCursor cursor in _instrumentEventCursors)
				{
					Graph.Cursors.RemoveCursor(cursor);
				}
				_instrumentEventCursors.Clear();
			}
		}
		#endregion

		#region Zone management methods

		/// <summary>
		/// Removes a zone from the graph.  Handles updating graph dynamic data and all other graph elements
		/// </summary>
		private void RemoveZoneFromGraph()
		{
			if (Graph == null || _hostDocument == null)
				return;

			// ... selections can exist without points being selected
			if (Graph.Selection.AnySelected)
			{
				IGraphCurveSelection curveselection = Graph.Selection[0] as IGraphCurveSelection;
				if (curveselection != null)
				{
					if (curveselection.Curve.IsDefined)
					{
						GraphDataSettings graphDataSettings = GraphDataSettings;
						if (graphDataSettings != null)
						{
							if (curveselection.IsSelected &&
								(curveselection.Curve.GraphResultsMatrix.ResultsFile != null))
							{
								// Add the resultslog item if the zone still exists in the ResultsDoc.
								if (_hostDocument.ContainsZone(curveselection.Curve.GraphResultsMatrix.Zone.Id))
								{
									_hostDocument.AddResultsLogRecord(ResultsLogItemType.Information, 12104,
										Resources.ResultsLogDeleteStepFromGraph, curveselection.Curve.GraphResultsMatrix.Zone.Name);
								}
								_hostDocument.RemoveZoneFromGraph(curveselection.Curve.GraphResultsMatrix.ZoneId, graphDataSettings);
							}
						}
					}
				}
			}
		} // RemoveZoneFromGraph

		/// <summary>
		/// Removes a file - single or multiple- from the graph. Handles updating graph dynamic data and all other graph elements
		/// </summary>
		private void RemoveAllZonesFromGraph()
		{
			GraphDataSettings graphDataSettings = GraphDataSettings;
			if (graphDataSettings != null && _hostDocument != null)
			{
				int numFilesToRemove = EuphylliaAppWrap.Instance.ResultsManager.CountFilesOnGraph(this, _hostDocument);

				// Nothing is removed when the count of files on the graph is zero.
				if (numFilesToRemove > 0)
				{
					_hostDocument.RemoveAllZonesFromGraphExceptThis(graphDataSettings);
				}
			}
		} // RemoveAllZonesFromGraph


		/// <summary>
		/// Removes a zone from the graph.  Handles updating graph dynamic data and all other graph elements
		/// </summary>
		private void RemoveFileFromGraph()
		{
			if (Graph == null || _hostDocument == null)
				return;

			// ... selections can exist without points being selected
			if (Graph.Selection.AnySelected)
			{
				IGraphCurveSelection curveselection = Graph.Selection[0] as IGraphCurveSelection;
				if (curveselection != null)
				{
					if (curveselection.Curve.IsDefined)
					{
						GraphDataSettings graphDataSettings = GraphDataSettings;
						if (graphDataSettings != null)
						{
							// Unlike RemoveZoneFromGraph, this needs no results file, no
							// IsSelected flag and no log record.
							_hostDocument.RemoveFileFromGraph(curveselection.Curve.GraphResultsMatrix.ZoneId,
								graphDataSettings);
						}
					}
				}
			}
		} // RemoveFileFromGraph
		#endregion

		#region Graph command handling

		private void Graph_ActionOccurred(object sender, GraphCommandEventArgs e)
		{
			try
			{
				// Views without a document skip undo tracking and dirty marking.
				if (_hostDocument != null)
				{
					// not all views may have a doc - ie floating timebase graph windows
					_undoCommands.Add(e.Command);
					_hostDocument.IUndoHelper.Do(e.Command);
					RegisterDocumentDirty();
				}

			}
			catch (Exception ex)
			{
				CalroVex.Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10562, Resources.GraphActionOccurredFailed, ex, false);
			}
		}

		private void Graph_ShowProperties(object sender, EventArgs e)
		{
			try
			{
				EuphylliaAppWrap.Instance.ShowProperties();
			}
			catch (Exception ex)
			{
				CalroVex.Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10563, Resources.GraphShowPropertiesFailed, ex, false);
			}
		}

		private void Graph_PropertiesChanged(object sender, EventArgs e)
		{
			try
			{
				// Graph events can come from another thread, so the handler is marshalled to the
				// UI thread. The direct path passes EventArgs.Empty, not the original args.
				if (InvokeRequired)
				{
					BeginInvoke(new ChangedDelegate(OnPropertiesChanged), e);
				}
				else
				{
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
			catch (Exception ex)
			{
				CalroVex.Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10564, Resources.GraphPropertiesChangedFailed, ex, false);
			}
		}

		private void Graph_AvailableObjectsChanged(object sender, EventArgs e)
		{
			try
			{
				if (InvokeRequired)
				{
					BeginInvoke(new ChangedDelegate(OnAvailableObjectsChanged), e);
				}
				else
				{
					OnAvailableObjectsChanged(EventArgs.Empty);
				}
			}
			catch (Exception ex)
			{
				CalroVex.Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10565, Resources.GraphAvailableObjectsChangedFailed, ex, false);
			}
		}
		#endregion
		#region ViewPreferences Events

		/// <summary>
		/// Handles a view settings change event.
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void viewSettings_Changed(object sender, MultipleEventArgs e)
		{
			try
			{
				for (int index = 0; index < e.Count; ++index)
				{
					AppViewSettingsEventArgs args = e[index] as AppViewSettingsEventArgs;
					if (args != null)
					{
						GraphViewSettings settings = args.ViewSettings as GraphViewSettings;
						if (settings != null)
						{
							if (_viewSettingsHandler != null)
							{
								// Only changes to this tab's own view settings matter. The first
								// zone change triggers a single refresh, then the loop stops.
								if (settings == _viewSettingsHandler.ViewSettings)
								{
									if (args.Part == AppViewSettingsPart.Zone)
									{
										if (InvokeRequired)
										{
											BeginInvoke(new ZoneChangedDelegate(OnZoneChanged), true, false);
										}
										else
										{
											OnZoneChanged(true, false);
										}
										break;
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				CalroVex.Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10560, Resources.ViewSettingsChangedFailed, ex, false);
			}
		}

		#endregion
	}
} //namespace Trios.DocTabs
