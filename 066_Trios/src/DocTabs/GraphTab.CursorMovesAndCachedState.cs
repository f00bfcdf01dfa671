#region Using Directives
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;


using CalroVex;
using CalroVex.Common;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Utils;

using Trios.Analysis;
using Trios.Analysis.TTS;
using Trios.Graph;
using Trios.Properties;

using Divelements.SandRibbon;


using Rheology=CalroVex.Rheology;


using CalroVex.Common.TriosPythonScripting;
using System.Reflection;
using System.IO;

using Infragistics.Win;
using Control = System.Windows.Forms.Control;
using ContextMenu = System.Windows.Forms.ContextMenu;
using MenuItem = System.Windows.Forms.MenuItem;

using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LightListView;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

using CalroVex.Common.RenmeDor;
using Infragistics.Win.UltraWinGrid;
using static CalroVex.CommonComponents.Variables.VariableType;
#endregion

using CalroVex.RibbonSupport;
using IPrintableView = CalroVex.Common.PublicInterfaces.Utils.Interfaces.IPrintableView;

namespace Trios.DocTabs
{
	#region GraphTab
	
	/// <summary>
	/// Provides the graph view within a document tab
	/// </summary>
	public partial class GraphTab : ResultsTabBase
		,IViewPreferences
		,IPropertiesView
		,IHasPointData
		,IGraphAxisDefaults
		,IAnalyseableView
		,IAppView
		,ICmdConsumer
		,IEditableView
		,IPrintableView
		,ISelectableView
		,IHasTTSView
		,IImageExportSupport
		,IViewSelectionText
		,ICmdConsumerExtended
        , IViewInitialized
        , IAnalyseVariables
		,IGraphTabHelper
        ,IGraphCommandAllowedHandler
	{
		/// <summary>
		/// Handles the Cursor Moved event of the cursor control. This updates the 
		/// cursor position shown in status and updates the model's cursor value.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="CalroVex.CommonComponents.Graph.Cursor.GraphCursorMovedEventArgs"/> instance containing the event data.</param>
		private void cursor_CursorMoved(object sender, GraphCursorMovedEventArgs e)
		{
			// Runs inside a catch-all, so any failure while moving a cursor is reported without a
			// dialog rather than breaking the drag; the handler fires for every move step.
			try
			{
				// A move that leaves X unchanged (within DoubleRange's equality tolerance) does no
				// model update, unless the model is editing Y cursors.
				if (DoubleRange.AreValuesEqual(e.OldX, e.NewX) && !IsEditingYCursors(sender))
				{
					return;
				}

				// Set while cursor positions are pushed from the model to the graph, so those
				// moves are not written back into the model.
				if (PreventInformingModelOfCursorMovement)
				{
					return;
				}

				//
				// Find the model
				//
				IGraphCursor cursor = sender as IGraphCursor;
				if (cursor == null || _hostDocument == null)
				{
					return;
				}

				Guid modelId = cursor.Id;
				AnalysisModel model = GetAnalysis(modelId);

				if (Graph == null || model == null)
				{
					return;
				}

				// The cursor must belong to one of the three cursor tables; cursors of models this
				// tab did not register are ignored.
				if (!(_modelCursors.ContainsKey(modelId) || _secondaryModelCursors.ContainsKey(modelId) || _tertiaryModelCursors.ContainsKey(modelId)))
				{
					return;
				}

				IGraphLock graphLock = null;
				try
				{
					// Redraw is suspended for the graph and the rest of the view while parameters
					// change; a null lock means no update is done at all.
					graphLock = Graph.LockGraph(GraphSuspendRedraw.Both);
					if (graphLock == null)
					{
						return;
					}

					CurveManipulator manip = CurveManipulatorHelper.FindCurveManipulator(model);
					if (manip != null)
					{
						// Curve manipulators take the move themselves and use the first output
						// zone; OutputZoneIds must hold at least one entry here.
						IResultsZone zone = _hostDocument.GetZone(model.OutputZoneIds[0]);
						manip.OnCursorMoved(cursor, e, zone);
					}
					else
					{

						string text = string.Empty;

						//
						// Update model
						//
						_ignoreAnalysisParameterChanged = true;
						// Both flags stop the parameter writes below from re-entering this tab or
						// re-running the analysis per write; the finally clears them even if a
						// conversion throws.
						model.DontRespondInstantlyToParameterChanges = true;
						try
						{
							double cursorX = cursor.CursorXPosition;
							string displayedXStr = string.Empty;

							IVariableDisplay xvar = FindVariable(model.AnalysedXVariable);
							if (xvar != null)
							{
								// The status text is built from the raw cursor position before any
								// conversion, so it shows the value as displayed on the axis.
								displayedXStr = xvar.FormatWithoutConvert(cursorX, model.AnalysedAxes[0].Preferences, null, false, 0, false);
								string units = xvar.GetCurrentUnits(model.AnalysedAxes[0].Preferences, (VariableOverrideCollection)null);
								if (!string.IsNullOrEmpty(units))
									displayedXStr = displayedXStr + " " + units;
							}

							IAxisConvert xConvert = model.AnalysedAxes[0] as IAxisConvert;
							if (xConvert != null)
							{
								// Cursor position is in display units; it is turned into axis
								// units, then into base units unless the model asks for graph
								// values for that axis.
								cursorX = xConvert.DisplayValueToAxisValue(cursorX, model.AnalysedXVariable);

								// check if the x cursor values are expected to be in base units or graph axis units
								if (!model.NeedGraphValues[0])
								{
									cursorX = xConvert.AxisValueToBaseValue(cursorX, model.AnalysedXVariable);
								}
							}

							if (model.State == AnalysisStepState.RunningEditingXSecondaryCursors)
							{
								// Parameter slots are laid out as XCursorCount X slots, then
								// XCursorCount Y slots, then secondary X, then tertiary X. With 2
								// X cursors, secondary cursor 1 goes to slot 2*2+1 = 5.
								model.SetParameter(AnalysisParameterType.XPosition, model.XCursorCount * 2 + _secondaryModelCursors[modelId].IndexOf(cursor), cursorX);
							}
							else if (model.State == AnalysisStepState.RunningEditingXTertiaryCursors)
							{
								// Tertiary slots follow the secondary ones; with 2 X cursors and 3
								// secondary cursors, tertiary cursor 0 goes to slot 4+3+0 = 7.
								model.SetParameter(AnalysisParameterType.XPosition, model.XCursorCount * 2 + model.SecondaryXCursorCount + _tertiaryModelCursors[modelId].IndexOf(cursor), cursorX);
							}
							else
							{
								// In any other state the cursor's position in the primary list is
								// used directly as the X slot.
								model.SetParameter(AnalysisParameterType.XPosition, _modelCursors[modelId].IndexOf(cursor), cursorX);
							}

							double cursorY = cursor.CursorYPosition;
							IVariableDisplay yvar = FindVariable(model.AnalysedYVariable);
							if (yvar != null)
							{
								string displayedYStr = yvar.FormatWithoutConvert(cursorY, model.AnalysedAxes[1].Preferences, null, false, 0, false);
								string units = yvar.GetCurrentUnits(model.AnalysedAxes[1].Preferences, (VariableOverrideCollection)null);
								if (!string.IsNullOrEmpty(units))
									displayedYStr = displayedYStr + " " + units;
								// X and Y parts are joined with the culture's list separator, so
								// the status text follows regional settings.
								text = string.Format("{0}{1} {2}", displayedXStr, CultureInfo.CurrentCulture.TextInfo.ListSeparator, displayedYStr);
							}

							// The Y limit may apply to an axis other than the first Y axis; the
							// same index selects the variable, the axis and the NeedGraphValues
							// entry.
							int analysisIndex = model.YVariableIndexLimitsApplyTo;
							Guid analysedVariableId = model.AnalysedVariables[
														analysisIndex];
							IAxisConvert convert = model.AnalysedAxes[analysisIndex] as IAxisConvert;
							if (convert != null)
							{
								cursorY = convert.DisplayValueToAxisValue(cursorY, analysedVariableId);

								// check if the y cursor values are expected to be in base units or graph axis units
								if (!model.NeedGraphValues[analysisIndex])
								{
									cursorY = convert.AxisValueToBaseValue(cursorY, analysedVariableId);
								}
							}
							// Y is only written in the Y-cursor state; its slot follows the X
							// slots, so with 2 X cursors Y cursor 1 lands in slot 3.
							if (model.State == AnalysisStepState.RunningEditingYCursors)
							{
								model.SetParameter(AnalysisParameterType.YPosition, model.XCursorCount + _modelCursors[modelId].IndexOf(cursor), cursorY);
							}
						}
						finally
						{
							_ignoreAnalysisParameterChanged = false;
							model.DontRespondInstantlyToParameterChanges = false;
						}

						// Appearance is refreshed live only in states whose cursors change shading
						// or greyed ranges; the final full refresh is left to EndCursorMoving.
						if (model.State == AnalysisStepState.RunningEditingYCursors || model.State == AnalysisStepState.RunningEditingXSecondaryCursors || model.State == AnalysisStepState.RunningEditingXTertiaryCursors)
						{
							UpdateAnalysisModelAppearance(model, false);
							SetHalfGreyPointRange(model);
						}

						// Status text stays unchanged when the Y variable could not be found.
						if (!string.IsNullOrEmpty(text))
						{
							SelectionText = text;
						}
					}
				}
				finally
				{
					// Unlocking happens even after the early return on a null lock; the null lock
					// is passed through as is.
					Graph.UnlockGraph(graphLock);
				}
			}
			catch (Exception eX)
			{
				CalroVex.Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.UnexpectedError, 10578, Properties.Resources.GraphCursorMovedFailed, eX, false);
			}
		}

		private bool IsEditingYCursors(object sender)
		{
			IGraphCursor cursor = sender as IGraphCursor;
			if (cursor == null || _hostDocument == null)
			{
				return false;
			}

			AnalysisModel model = GetAnalysis(cursor.Id);
			return model != null && model.State == AnalysisStepState.RunningEditingYCursors;
		}

		/// <summary>
		/// Handles the EndCursorMoving event of the cursor control.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void cursor_EndCursorMoving(object sender, EventArgs e)
		{
			try
			{
				IGraphCursor cursor = sender as IGraphCursor;
				if (cursor != null)
				{
					Guid modelId = cursor.Id;
					AnalysisModel model = GetAnalysis(modelId);

					if (Graph != null && model != null && (_modelCursors.ContainsKey(modelId) || _secondaryModelCursors.ContainsKey(modelId) || _tertiaryModelCursors.ContainsKey(modelId)))
					{
						IGraphLock graph_lock = null;
						try
						{
							// Only this graph's redraw is suspended here, unlike the live move
							// handler.
							graph_lock = Graph.LockGraph(GraphSuspendRedraw.Self);
							if (graph_lock != null)
							{
								CurveManipulator manip = CurveManipulatorHelper.FindCurveManipulator(model);
								if (manip != null)
								{
									// Curve manipulators need no end-of-drag refresh; the finally
									// still releases the lock.
									return;
								}

								if (model.State == AnalysisStepState.RunningEditingYCursors || model.State == AnalysisStepState.RunningEditingXSecondaryCursors || model.State == AnalysisStepState.RunningEditingXTertiaryCursors)
								{
									// Passing true asks for the full appearance update that the
									// live handler deferred with false.
									UpdateAnalysisModelAppearance(model, true);
								}
							}
						}
						finally
						{
							Graph.UnlockGraph(graph_lock);
						}
					}
				}
			}
			catch (Exception eX)
			{
				CalroVex.Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.UnexpectedError, 10579, Properties.Resources.GraphEndCursorMovingFailed, eX, false);
			}
		}

		/// <summary>
		/// Gets the index of a cursor in the list of a model's cursors. The model 
		/// can opt not to show all cursors to the user, so this index might not 
		/// directly match the model's cursor index.
		/// </summary>
		/// <param name="modelId">The model id.</param>
		/// <param name="cursor">The cursor.</param>
		/// <returns>A cursor index, or -1</returns>
		public int GetCursorIndex(Guid modelId, IGraphCursor cursor)
		{
			// Only primary cursors are indexed; secondary and tertiary cursors give -1.
			if (_modelCursors.ContainsKey(modelId))
			{
				return _modelCursors[modelId].IndexOf(cursor);
			}

			return -1;
		}

		/// <summary>
		/// Gets a cursor at the given index for a particular model. The cursor 
		/// index is only relevant the the model, and does not necessarily match 
		/// the cursor's graph Id.
		/// </summary>
		/// <param name="modelId">The model id.</param>
		/// <param name="cursorIndex">Index of the cursor.</param>
		/// <returns>A cursor, or null</returns>
		public IGraphCursor GetCursor(Guid modelId, int cursorIndex)
		{
			if (_modelCursors.ContainsKey(modelId))
			{
				List<IGraphCursor> cursors = _modelCursors[modelId];
				// A negative index is not rejected here and would throw on the list access.
				if (cursors.Count > cursorIndex)
				{
					return cursors[cursorIndex];
				}
			}

			return null;
		}

		private void UpdateAnalysisModelsAndLayoutsAfterZoneChange()
		{
			// With no plain data zones the analysis selection is dropped and analysis is disabled.
			if (_currentNonAnalysisZoneIds.Count == 0)
			{
				AnalysisModelId = Guid.Empty;
				SupportsAnalysis = false;
			}
			else
			{
				SupportsAnalysis = true;
			}

			// While combo updates are disabled the analysis UI keeps its old lists until a later
			// call.
			if (!_disableComboUpdate)
			{
				AnalysisUIManager.Instance.ViewAvailableAnalysisModelsChanged(this);
				AnalysisUIManager.Instance.ViewAvailablePredefinedVariablesChanged(this);
			}
		}

		private void UpdateAnalysisModelAfterSelectionChange()	
		{
			if (_selectedZoneId != Guid.Empty)
			{
				// Need to regenerate the list of analysis models,
				// as it depends on actual selection too
				AnalysisUIManager.Instance.ViewAvailableAnalysisModelsChanged(this);
				AnalysisUIManager.Instance.UpdateLS1Mode(this);
			}
		}

		/// <summary>
		/// Caches information about the zones displayed in this document, and the foreign files
		/// they are in.
		/// </summary>
		private void CacheZoneInformation()
		{
			// The caches are rebuilt from scratch; foreign files are unhooked before the list is
			// cleared, otherwise their handlers would stay attached.
			_currentNonAnalysisZoneIds.Clear();
			_currentNonAnalysisZoneVariableIds.Clear();

			DisconnectForeignResultsFiles();
			_currentForeignResultsFiles.Clear();

			List<IResultsFile> resultsFiles = new List<IResultsFile>();

			if (_hostDocument != null)
			{
				GraphDataSettings settings = (GraphDataSettings)GraphDataSettings;
				if (settings != null)
				{
					int count = settings.ZoneCount;
					for (int i = 0; i < count; i++)
					{
						Guid zoneId = settings.GetZone(i);
						IResultsZone zone = _hostDocument.GetZone(zoneId);
						if (zone != null)
						{
							// Analysis output zones are left out; only raw data zones count for
							// analysis input and foreign file tracking.
							if (!zone.ForAnalysis)
							{
								_currentNonAnalysisZoneIds.Add(zoneId);

								List<Guid> ids = zone.Matrix.GetVariables();
								foreach (Guid id in ids)
								{
									if (!_currentNonAnalysisZoneVariableIds.Contains(id))
									{
										_currentNonAnalysisZoneVariableIds.Add(id);
									}
								}

								// Each foreign file is listed once; the document's own results
								// file is never treated as foreign.
								if ((zone.File != null) && (zone.File != _hostDocument.Results) && (!resultsFiles.Contains(zone.File)))
								{
									resultsFiles.Add(zone.File);
								}
							}
						}
					}
				}
			}

			ConnectForeignResultsFiles(resultsFiles);

			// Must follow the reconnect, since it reads the freshly filled foreign file list.
			UpdateDelayedUpdateEnabled();
		}

		/// <summary>
		/// Updates whether or not the graph will show a notice about delayed updates
		/// </summary>
		internal void UpdateDelayedUpdateEnabled()
		{
			if (_hostDocument == null)
			{
				DelayedUpdateEnabled = false;
			}
			else
			{
				bool isInstrumentRunning = _hostDocument.RunningState == RunningState.Running;

				bool isForeignFileRunning = false;
				// Foreign running documents only matter for overlay documents.
				if (_hostDocument.IsOverlayDoc && _currentForeignResultsFiles != null)
				{
					for (int i = 0; i < _currentForeignResultsFiles.Count; i++)
					{
						IResultsDoc hostDoc = _currentForeignResultsFiles[i].Doc;
						if (hostDoc != null && hostDoc.RunningState == RunningState.Running)
						{
							isForeignFileRunning = true;
							break;
						}
					}
				}

				// DelayedUpdateEnabled is set to true only if:
				// - instrument is online
				// - OR the document holds start-up results
				// - OR instrument is running
				// - OR one of our foreign docs (used in this document) is running.
				DelayedUpdateEnabled = _hostDocument.IsOnline || _hostDocument.IsStartUpResults || isInstrumentRunning || isForeignFileRunning;
			}
		}

		private void ConnectForeignResultsFiles(List<IResultsFile> resultsFiles)
		{
			// when a scalar in an foreign file is changed, we need to update our graph information
			// when an overlay doc running state changes, we need to update our delayed-update state

			foreach (IResultsFile resultsFile in resultsFiles)
			{
				// Files without a sample are neither hooked nor tracked, so they are never
				// unhooked either.
				if (resultsFile.Sample != null)
				{
					resultsFile.Events.OnChanged += new EventHandler<MultipleEventArgs>(ForeignResultsFileScalarChanged);

					IResultsDoc doc = resultsFile.Doc;
					if (doc != null)
					{
						doc.Events.OnChanged += new EventHandler<MultipleEventArgs>(ForeignDocumentChanged);
					}

					_currentForeignResultsFiles.Add(resultsFile);
				}
			}
		}

		private void DisconnectForeignResultsFiles()
		{
			foreach (IResultsFile resultsFile in _currentForeignResultsFiles)
			{
				// Removing a new delegate works because delegates of the same method and target
				// compare equal.
				resultsFile.Events.OnChanged -= new EventHandler<MultipleEventArgs>(ForeignResultsFileScalarChanged);

				IResultsDoc doc = resultsFile.Doc;
				if (doc != null)
				{
					doc.Events.OnChanged -= new EventHandler<MultipleEventArgs>(ForeignDocumentChanged);
				}
			}
		}

		private void ForeignResultsFileScalarChanged(object sender, MultipleEventArgs e)
		{
			ScalarChangedEventArgs eBase = e.GetLastOccurrence(1) as ScalarChangedEventArgs;
			if (eBase != null && _hostDocument != null)
			{
				// Only a change of the scalar shown in the information text triggers a refresh.
				if (Graph.InformationText.SampleScalarId == eBase.ScalarId)
				{
					InformationTextScalarChanged();
				}
			}
		}

		private void ForeignDocumentChanged(object sender, MultipleEventArgs e)
		{
			ResultsDocRunningStateChangedEventArgs eArgs = e.GetLastOccurrence(12288) as ResultsDocRunningStateChangedEventArgs;
			if (eArgs != null)
			{
				UpdateDelayedUpdateEnabled();
			}
		}

		private void CacheSelection()
		{
			// cache the presently selected curve, and then work in 
			// AdjustToSelection() to determine what the selected zone
			// ids should be, if appropriate.

			ResultsMatrix matrix = null;

			if (Graph != null && _hostDocument != null)
			{
				//Curves in this tab can be selected either through curve selection (visual selection, not the one shown by legend clicking)
				//or through the graph object selection (as shown by legend clicking).
				if (Graph.CurveSelection == null)
				{
					if (Graph.Selection.Count > 0)
					{
						IIndirectCurveSelection indirectCurveSelection = Graph.Selection[0] as IIndirectCurveSelection;
						if (indirectCurveSelection != null)
						{
							IResultsZone resultsZone = indirectCurveSelection.Zone;
							if (resultsZone != null)
							{
								matrix = resultsZone.Matrix;
							}
						}
					}
				}
				else
				{
					if (Graph.CurveSelection.Curve.IsDefined)
					{
						matrix = Graph.CurveSelection.Curve.GraphResultsMatrix.OriginalResultsMatrix;
					}
				}

				//If the selected curve belongs to an analysis model, store it only if it is being tracked in the Analysis view
				if (matrix != null && matrix.Zone.ForAnalysis && !AnalysisViewSettings.Analyses.Contains(_hostDocument.GetAnalysisIdFromOutputZone(matrix.Zone.Id)))
				{
					matrix = null;
				}

				// cache the X variable that is supposed to be in the graph
				_selectedXVariableId = Guid.Empty;
				_selectedXAxis = null;
				// The X variable is taken from the first displayed variable of the first X axis,
				// or left empty when that axis shows none.
				if (graphPanel.Graph.XAxes[0].DisplayedVariables.Count > 0)
				{
					_selectedXAxis = graphPanel.Graph.XAxes[0];
				}

				if (_selectedXAxis != null)
				{
					_selectedXVariableId = _selectedXAxis.GetDisplayedVariableWithOverride(0).Id;
				}

				// cache the Y variable(s) that are supposed to be in the graph
				// based on whether there is a selected curve force it into the graph
				_selectedYVariablesId.Clear();
				_selectedYAxes.Clear();

				Guid selectedCurveYVariableId = Guid.Empty;
				// A selected curve forces only its own Y variable into the selection, paired with
				// the active axis.
				if (Graph.CurveSelection != null)
				{
					selectedCurveYVariableId = Graph.CurveSelection.Curve.YAxis.Variable.Id;
				}

				IAxis activeAxis = graphPanel.Graph.ActiveYAxis;
				if (selectedCurveYVariableId != Guid.Empty)
				{
					_selectedYVariablesId.Add(selectedCurveYVariableId);
					_selectedYAxes.Add(activeAxis);
				}
				else if (activeAxis != null)
				{
					// NOTE: does not consider variants atm, and just assumes all curves in the active
					// axis are wanted
					foreach (IVariableDisplay display in activeAxis.DisplayedVariables)
					{
						_selectedYVariablesId.Add(display.Id);
						_selectedYAxes.Add(activeAxis);
					}
				}

				// cache what variables are presently being displayed by the graph
				_presentYVariableIds.Clear();
				foreach (IAxis yAxis in graphPanel.Graph.YAxes)
				{
					foreach (IVariableDisplay display in yAxis.DisplayedVariables)
					{
						if (!_presentYVariableIds.Contains(display.Id))
						{
							_presentYVariableIds.Add(display.Id);
						}
					}
				}

				// determine what zone and analysis to use - checking if the 
				// preferred selection makes sense
				Guid oldSelectedZoneId = _selectedZoneId;

				_selectedZoneId = Guid.Empty;
				_selectedZoneVariableIds.Clear();

				Guid oldAnalysisId = _selectedAnalysisId;
				_selectedAnalysisId = Guid.Empty;
				// Both selection ids are reset before being worked out again, so a stale selection
				// never survives.
				_analysisHelper.ClickedOnCurveIsAnalysis = false;

				// check if the curve that was clicked on was a non-analysis zone curve
				if (matrix != null)
				{
					IResultsZone zone = matrix.Zone;

					if (zone.ForAnalysis)
					{
						Guid analysisId = _hostDocument.GetAnalysisIdFromOutputZone(zone.Id);
						// Output zones of curve manipulators may be analysed further, so their
						// zone becomes the selected input zone.
						CurveManipulator manip = GetAnalysis(analysisId) as CurveManipulator;
						if (manip != null)
						{
							_selectedZoneId = zone.Id;
							_selectedZoneVariableIds = zone.Matrix.GetVariables();
						}

						_selectedAnalysisId = analysisId;
						_analysisHelper.ClickedOnCurveIsAnalysis = true;
					}
					else
					{
						_selectedZoneId = zone.Id;
						_selectedZoneVariableIds = zone.Matrix.GetVariables();
					}
				}

				// if no zone is preffered, but there's only one non analysis zone,
				// just select that one
				if (_selectedZoneId == Guid.Empty && _currentNonAnalysisZoneIds.Count == 1 && _selectedAnalysisId == Guid.Empty)
				{
					_selectedZoneId = _currentNonAnalysisZoneIds[0];

					IResultsZone zone = _hostDocument.GetZone(_selectedZoneId);
					if (zone != null)
					{
						_selectedZoneVariableIds = zone.Matrix.GetVariables();
					}
					else
					{
						_selectedZoneVariableIds.Clear();
					}
				}

				// A selected annotation picks its analysis when the id is one this view tracks.
				if (_selectedAnalysisId == Guid.Empty && Graph.Selection.Count > 0 && Graph.Selection[0] is IAnnotation)
				{
					Guid id = ((IAnnotation)Graph.Selection[0]).Id;
					if (AnalysisViewSettings.Analyses.Contains(id))
					{
						_selectedAnalysisId = id;
					}
				}

				// Fallback order: the only analysis in the view, then the active wizard model.
				if (_selectedAnalysisId == Guid.Empty)
				{
					if (AnalysisViewSettings.AnalysisCount == 1)
					{
						_selectedAnalysisId = AnalysisViewSettings.Analyses[0];
					}
					else
					{
						AnalysisModel activeWizardModel = ActiveWizardModel;
						if (activeWizardModel != null)
						{
							_selectedAnalysisId = activeWizardModel.Id;
						}
					}

					// then check to see if the selected analysis model makes sense
					//Here we check if ALL the curves are in the graph
					if (_selectedAnalysisId != Guid.Empty)
					{
						AnalysisModel model = GetAnalysis(_selectedAnalysisId);
						if (model != null)
						{
							List<Guid> allVars = model.AnalysedVariables;
							bool bAllPresent = true;
							foreach (Guid id in allVars)
							{
								bool found = false;
								foreach (IAxis axis in Graph.AllAxes)
								{
									if (axis.DisplayedVariables.Contains(id))
									{
										found = true;
										break;
									}
								}
								if (!found)
								{
									bAllPresent = false;
									break;
								}
							}

							if (!bAllPresent)
								_selectedAnalysisId = Guid.Empty;
						}
					}
				}

				// Available models are only recalculated when the selected zone actually changed.
				if (_selectedZoneId != oldSelectedZoneId)
				{
					UpdateAnalysisModelAfterSelectionChange();
				}

				// check if TTS needs to be setup
				_tts.OnGraphSelectionChanged();
			}
		}

		public void AdjustZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds)
		{
			// Zone caches must be rebuilt before ids move in TTS and the graph.
			CacheZoneInformation();

			// adjust zone ids in TTS handler
			_tts.TTSAdjustShiftFactorZoneIds(oldZoneIds, newZoneIds);

			// adjust zone ids for graph
			if (Graph != null)
			{
				Graph.AdjustIds(oldZoneIds, newZoneIds);
			}
		}

		public void AdjustFileIds(List<Guid> oldFileIds, List<Guid> newFileIds)
		{
			// adjust file ids for graph
			if (Graph != null)
			{
				Graph.AdjustIds(oldFileIds, newFileIds);
			}
		}

		public void AdjustMatrixIds(List<Guid> oldMatrixIds, List<Guid> newMatrixIds)
		{
			// adjust matrix ids for graph
			if (Graph != null)
			{
				Graph.AdjustIds(oldMatrixIds, newMatrixIds);
			}
		}

		private string GetZoneFileName(IResultsZone zone)
		{
			return zone.File != null ? zone.File.Name : string.Empty;
		}

		private bool CanStartModelAnalysis(AnalysisMatrixInputDefinition definition, ModelAllowOneOptions allowOneOnly, Guid originalTypeId, ProcedureType requiredProcedureType = ProcedureType.Undefined)
		{
			bool bCanStart = false;

			// is the definition useful
			if (definition != null)
			{
				// there is a selected curve, or if there is only a single non-analysis zone
				if (_selectedZoneId != Guid.Empty || 
					_currentNonAnalysisZoneIds.Count == 1)
				{
					// do we have the variables we need
					AnalysisVariables requiredVars = definition.RequiredVariables;
					// With no selected zone, Guid.Empty is looked up; a null zone then blocks the
					// start.
					IResultsZone zone = _hostDocument.GetZone(_selectedZoneId);

					bool canAddModel = true;
					// Single-instance rules are skipped while report analyses are applied, so
					// these can add repeated models.
					if (allowOneOnly == ModelAllowOneOptions.AllowOnePerFile && 
						false == _applyingReportAnalyses)
					{
						foreach (Guid analysisId in _analysisHelper.AnalysisViewSettings.Analyses)
						{
							AnalysisModel model = _hostDocument.GetAnalysis(analysisId);
							if (model != null && 
								model.OriginalTypeId == originalTypeId)
							{
								canAddModel = false;
							}
						}
					}
					else if (allowOneOnly == ModelAllowOneOptions.AllowOnePerZone && !_applyingReportAnalyses)
					{
						foreach (Guid analysisId in _analysisHelper.AnalysisViewSettings.Analyses)
						{
							AnalysisModel model = _hostDocument.GetAnalysis(analysisId);
							if (model != null && 
								model.OriginalTypeId == originalTypeId && 
								zone != null && 
								zone.Id == model.InputZoneId)
							{
								canAddModel = false;
							}
						}
					}
							
					if (canAddModel)
					{
						// does it have data
						// is the data of the right type
						if (zone != null && zone.Matrix.PointCount > 0)
						{
							// list of all checks
							bool xisOk = 
								((requiredVars.CanTakeAnyX && (_selectedXVariableId != Guid.Empty)) ||
								(!requiredVars.CanTakeAnyX && (_selectedXVariableId == VariablesManager.Instance.GetEquivalent(requiredVars[0], _presentYVariableIds))));
							if (xisOk)
							{
								xisOk = zone.Matrix.ContainsVariable(_selectedXVariableId);
							}

							bool yisOk = true;

							// Any-Y analyses need exactly YCount selected Y variables, all present
							// in the zone.
							if (requiredVars.CanTakeAnyY)
							{
								if (_selectedYVariablesId.Count == requiredVars.YCount &&
									zone.Matrix.ContainsVariables(_selectedYVariablesId)) // function demands all variables to be in zone matrix
								{
								}
								else
								{
									yisOk = false;
								}
							}
							else
							{
								// With more Y variables selected than needed and nothing selected
								// in the graph, the first required Y variable is selected, which
								// changes the graph selection as a side effect.
								if(requiredVars.YCount < _selectedYVariablesId.Count)
								{
									// force selection to be a necessary variable
									if (!Graph.Selection.AnySelected)
										SelectVariable(requiredVars[1]);
								}

								bool onlyIfHasOne = false;
								// Required Y variables start at index 1; each, or an equivalent,
								// must be shown and in the zone, and at least one must be among
								// the selected ones.
								for (int i = 0; i < requiredVars.YCount; ++i)
								{
									// if exact variable is not found, we use equivalent variable
									Guid requiredVarId = VariablesManager.Instance.GetEquivalent(requiredVars[1 + i], _selectedYVariablesId);
									if (!_selectedYVariablesId.Contains(requiredVarId))
										requiredVarId = VariablesManager.Instance.GetEquivalent(requiredVars[1 + i], _presentYVariableIds);
									
									if (_selectedYVariablesId.Contains(requiredVarId))
										onlyIfHasOne = true;

									if (_presentYVariableIds.Contains(requiredVarId) 
										&& zone.Matrix.ContainsVariable(requiredVarId)) // function demands all variables to be in zone matrix
									{
									} 
									else 
									{
										yisOk = false;
									}
								}

								if (!onlyIfHasOne)
									yisOk = false;
							}

							if (xisOk && yisOk)
							{
								// NotSet accepts any procedure type.
								bCanStart =
									(requiredProcedureType == ProcedureType.Undefined ||
									requiredProcedureType == zone.ProcedureType);
							}
						}
					}
				}
			}
			return bCanStart;
		}

	}
    #endregion GraphTab
}
