/*
 * Registers results zones that arrive in a results document in the data tree model, then creates
 * or reuses spreadsheet and graph views for them according to the user's run settings; it also
 * handles tree selection, refresh and drag-and-drop for documents and zones. OnMultipleZonesAdded
 * handles a batch of consecutive zone indices and OnZoneAdded handles a single zone. Both read
 * _settings to decide whether earlier sheet and graph views are kept, replaced or retargeted. Both
 * record the newest views in the document's running-view slots, so the next call continues from
 * them. Sheets are built by AddSpreadsheetView, either alone or over a range through
 * AddSpreadsheetsForZones. Tree selection goes through SelectTreeNode, which maps an object to a
 * path through a ResultsManagerModel and then to a node.
 */
using Aga.Controls.Tree;
using RequestCenter;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using Trios.Graph;
using Trios.Spreadsheet;

namespace Trios.DocumentManagers {
    public partial class ResultsManager : DockCntrlBase, IDocumentManager, ICmdConsumerExtended, IRequestHandler {

        /// <summary>
        /// Handles the zones at indices startZoneIndex through lastZoneAddedIndex inclusive, which
        /// must already be in document.Results. The running graph and running sheet views stored on
        /// the document carry state between successive calls during a run.
        /// </summary>
        private void OnMultipleZonesAdded(int startZoneIndex, int lastZoneAddedIndex, ResultsDoc document) {
            // After the loop this holds the last zone of the range, or null when startZoneIndex is
            // greater than lastZoneAddedIndex; the graph-splitting test below compares it with the
            // running graph.
            IResultsZone zone =null;
            for (int i = startZoneIndex; i <= lastZoneAddedIndex; ++i) {
                zone = document.Results[i];
                // Each zone enters the tree model before any view is built, so the tree lists it
                // even when both views are suppressed.
                _modelData.Add(document, zone);
            }

            // Opens a window for the document the first time zones arrive for it.
            if (EuphylliaAppWrap.Instance.WindowManager.FindDocumentWindow(document) == null) {
                EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(document);
            }


            // This is false only when a developer-level user runs the performance tester with
            // SuppressSpreadsheet set; every other combination allows sheets. The graph flag below
            // follows the same rule with SuppressGraph.
            bool allowSpreadsheetView = !(EuphylliaAppWrap.Instance.UserLevel == UserLevels.Developer && PerformanceTester.Instance.Running) || !PerformanceTester.SuppressSpreadsheet;

            //Allow graph view
            bool allowGraphView = !(EuphylliaAppWrap.Instance.UserLevel == UserLevels.Developer && PerformanceTester.Instance.Running) || !PerformanceTester.SuppressGraph;

            IAppViewSettings runningSpreadsheetViewSettings = document.GetRunningView(AppViewType.Sheet);
            // Holds the most recently created sheet; if it is set by the end, it becomes the
            // document's running sheet view.
            IAppViewSettings addedSpreadsheetViewSettings = null;


			// Sheets for the RetainOldViews setting are not made here but inside the graph switch
			// below, one per addable zone, so they are only created when the graph view is allowed
			// too.
			var RemovePreviousSpreadsheetsDuringRun = _settings.RemovePreviousSpreadsheetsDuringRun;
			if (allowSpreadsheetView) {
                


				//First, take care of spreadsheet views if needed			
				if (RemovePreviousSpreadsheetsDuringRun == RemovePreviousSpreadsheetsDuringRun.RemoveOldViewsAfterRefresh) {
                    // The previous running sheet is only detached from the running slot here; it
                    // stays among the document's views.
                    if(runningSpreadsheetViewSettings != null)
                        document.SetRunningView(AppViewType.Sheet, null);

					//Only keep a spreadsheet for the last zone
					if (RemovePreviousSpreadsheetsDuringRun == RemovePreviousSpreadsheetsDuringRun.RemoveOldViewsAfterRefresh) {                        
                        // Scans backward so that only one sheet is created, for the newest zone
                        // that ShouldAddView accepts. Example: zones 4 to 6 with zone 6 rejected
                        // give a single sheet for zone 5.
                        for (int i = lastZoneAddedIndex; i >= startZoneIndex; i--) {
							IResultsZone testZone = document.Results[i];
							if (document.ShouldAddView(testZone)) {
                                addedSpreadsheetViewSettings = AddSpreadsheetView(document, testZone);
                                break;
							}
						}
					}


				}
			}

			GraphViewsDuringRun GraphViewsDuringRun = _settings.GraphViewsDuringRun;
			RemovePreviousGraphsDuringRun removePreviousGraphsDuringRun = _settings.RemovePreviousGraphsDuringRun;
			IAppViewSettings runningGraphViewSettings = document.GetRunningView(AppViewType.Graph);
			if (allowGraphView) {
                IResultsZone firstAddedRunningGraphZone = null;
                // The first zone of the running graph is the reference for deciding whether the
                // new zones still belong in that graph.
                if(runningGraphViewSettings != null && runningGraphViewSettings.DataSettings is GraphDataSettings) {
                    firstAddedRunningGraphZone = document.GetZone((runningGraphViewSettings.DataSettings as GraphDataSettings).GetZone(0));
                }

				// Set only when a running graph existed and was removed under RemovePreviousGraph;
				// the per-sequence and per-procedure cases then backfill the replacement graph
				// with earlier matching zones.
				bool graphViewAdded = false;

				// A new graph is opened when none is running, always in GraphPerZone mode, or when
				// the last zone of the batch differs from the running graph's first zone in
				// procedure type (GraphPerProcedure) or in procedure or ramp type
				// (GraphPerSequence). OneGraphMode with a running graph never opens one here.
				if (runningGraphViewSettings == null || GraphViewsDuringRun == GraphViewsDuringRun.GraphPerZone ||
					(zone != null && firstAddedRunningGraphZone != null &&
					 (GraphViewsDuringRun == GraphViewsDuringRun.GraphPerProcedure && zone.ProcedureType != firstAddedRunningGraphZone.ProcedureType ||
					  GraphViewsDuringRun == GraphViewsDuringRun.GraphPerSequence && (zone.ProcedureType !=firstAddedRunningGraphZone.ProcedureType || zone.RampType != firstAddedRunningGraphZone.RampType)))) {

					if (runningGraphViewSettings != null && removePreviousGraphsDuringRun == RemovePreviousGraphsDuringRun.RemovePreviousGraph) {
                        //for experiment, only remove the last view. Other views belongs to the finished experiments.
                        
                            document.SetRunningView(AppViewType.Graph, null);
							// The removed graph was the running one; views of earlier finished
							// experiments are left alone.
							document.RemoveView(runningGraphViewSettings);
							graphViewAdded = true;
 
					}


                    // When the condition above is false, the existing running graph is kept and
                    // the batch is appended to it.
                    runningGraphViewSettings = document.CreateViewSettings(AppViewType.Graph);
                    document.AddView(runningGraphViewSettings);
                }

				var graphViewSettings = runningGraphViewSettings.DataSettings as GraphDataSettings;

                // This index is read even when the batch range is empty, so lastZoneAddedIndex
                // must be a valid index into document.Results.
                IResultsZone runningAddedZone = document.Results[lastZoneAddedIndex];

				ProcedureType procedureType;
				int rampType;
				// Both branches take the grouping key from the last zone of the batch; in the
				// per-sequence and per-procedure loops the key changes only when a new graph is
				// opened.
				if (graphViewAdded || firstAddedRunningGraphZone == null) {
                    procedureType = runningAddedZone.ProcedureType;
                    rampType = runningAddedZone.RampType;
                }
				else {
					procedureType = runningAddedZone.ProcedureType;
					rampType = runningAddedZone.RampType;
				}

				//Add zones
				switch (GraphViewsDuringRun) {
					// Every addable zone goes into the single running graph, and with
					// RetainOldViews each one also gets its own sheet.
					case GraphViewsDuringRun.OneGraphMode:
                        //one graph per experiment.
                        for (int i = startZoneIndex; i <= lastZoneAddedIndex; ++i) {
                            runningAddedZone = document.Results[i];
							if (document.ShouldAddView(runningAddedZone)) {
								if (allowGraphView)
									graphViewSettings.AddZone(runningAddedZone.Id);
								if ((RemovePreviousSpreadsheetsDuringRun == RemovePreviousSpreadsheetsDuringRun.RetainOldViews) & allowSpreadsheetView)
									addedSpreadsheetViewSettings = AddSpreadsheetView(document, runningAddedZone);
							}
						}
						document.ActiveView = runningGraphViewSettings;
						break;
					case GraphViewsDuringRun.GraphPerSequence:
						if (graphViewAdded) {
                            //so we've opened a new graph for this latest zone. Let's see how many earlier zones we can add to it first.
                            int firstZoneNotTolerated = lastZoneAddedIndex;
							for (int i = lastZoneAddedIndex - 1; i >= startZoneIndex; --i) {
								runningAddedZone = document.Results[i];
								if (document.ShouldAddView(runningAddedZone)) {
									if (runningAddedZone.ProcedureType == procedureType && runningAddedZone.RampType == rampType)
										firstZoneNotTolerated = i;
									else
										break;
								}
							}

							// Zones before that run get sheets only and no graph.
							if ((RemovePreviousSpreadsheetsDuringRun == RemovePreviousSpreadsheetsDuringRun.RetainOldViews) & allowSpreadsheetView) {
								if (firstZoneNotTolerated > startZoneIndex)
									addedSpreadsheetViewSettings = AddSpreadsheetsForZones(startZoneIndex, firstZoneNotTolerated - 1, document);
							}

							// Zones from the run onward, the last one included, go into the new
							// graph, each with a sheet under RetainOldViews.
							for (int i = firstZoneNotTolerated; i <= lastZoneAddedIndex; ++i) {
								runningAddedZone = document.Results[i];
								if (document.ShouldAddView(runningAddedZone)) {
									graphViewSettings.AddZone(runningAddedZone.Id);
									if ((RemovePreviousSpreadsheetsDuringRun ==
										 RemovePreviousSpreadsheetsDuringRun.RetainOldViews) & allowSpreadsheetView)
										addedSpreadsheetViewSettings = AddSpreadsheetView(document, runningAddedZone);
								}
							}
						}
						else {
							// Here the first addable zone joins the current graph unchecked, and
							// each later zone whose procedure or ramp type differs from the key
							// opens a new graph and becomes the new key. Because the key starts
							// from the last zone, zones A, A, B put the first A in the current
							// graph and give each following zone its own graph.
							bool firstAddedGraphZone = true;
							//Add zones
							for (int i = startZoneIndex; i <= lastZoneAddedIndex; ++i) {
								runningAddedZone = document.Results[i];
								if (document.ShouldAddView(runningAddedZone)) {
									if (!firstAddedGraphZone) {
										if (runningAddedZone.ProcedureType != procedureType || runningAddedZone.RampType != rampType) {
											runningGraphViewSettings = document.CreateViewSettings(AppViewType.Graph);
											document.AddView(runningGraphViewSettings);
											graphViewSettings = runningGraphViewSettings.DataSettings as GraphDataSettings;
											procedureType = runningAddedZone.ProcedureType;
											rampType = runningAddedZone.RampType;
										}
									}
									graphViewSettings.AddZone(runningAddedZone.Id);
									if ((RemovePreviousSpreadsheetsDuringRun ==
										 RemovePreviousSpreadsheetsDuringRun.RetainOldViews) & allowSpreadsheetView)
										addedSpreadsheetViewSettings = AddSpreadsheetView(document, runningAddedZone);
									firstAddedGraphZone = false;
								}
							}

						}
						break;
					// Follows the same steps as the per-sequence case but compares only the
					// procedure type.
					case GraphViewsDuringRun.GraphPerProcedure:
						if (graphViewAdded) {
							//so we've opened a new graph for this latest zone. Let's see how many earlier zones we can add to it first.
							int firstZoneNotTolerated = lastZoneAddedIndex;
							for (int i = lastZoneAddedIndex - 1; i >= startZoneIndex; --i) {
								runningAddedZone = document.Results[i];
                                if (document.ShouldAddView(runningAddedZone)) {
									if (runningAddedZone.ProcedureType == procedureType)
										firstZoneNotTolerated = i;
									else
										break;
								}
							}

							if ((RemovePreviousSpreadsheetsDuringRun == RemovePreviousSpreadsheetsDuringRun.RetainOldViews) & allowSpreadsheetView) {
								if (firstZoneNotTolerated > startZoneIndex)
									addedSpreadsheetViewSettings = AddSpreadsheetsForZones(startZoneIndex, firstZoneNotTolerated - 1, document);
							}
							for (int i = firstZoneNotTolerated; i <= lastZoneAddedIndex; ++i) {
                                runningAddedZone = document.Results[i];
                                if (document.ShouldAddView(runningAddedZone)) {
									graphViewSettings.AddZone(runningAddedZone.Id);
									if ((RemovePreviousSpreadsheetsDuringRun == RemovePreviousSpreadsheetsDuringRun.RetainOldViews) & allowSpreadsheetView) {
										addedSpreadsheetViewSettings = AddSpreadsheetView(document, runningAddedZone);
									}
								}
							}
						}
						else {
							bool firstAddedGraphZone = true;
							//Add zones
							for (int i = startZoneIndex; i <= lastZoneAddedIndex; ++i) {
								runningAddedZone=document.Results[i] ;
								if (document.ShouldAddView(runningAddedZone)) {
									if (!firstAddedGraphZone) {
										if (runningAddedZone.ProcedureType != procedureType) {
											runningGraphViewSettings = document.CreateViewSettings(AppViewType.Graph);
											document.AddView(runningGraphViewSettings);
											graphViewSettings = runningGraphViewSettings.DataSettings as GraphDataSettings;
											procedureType = runningAddedZone.ProcedureType;
										}
									}
									graphViewSettings.AddZone(runningAddedZone.Id);
									if ((RemovePreviousSpreadsheetsDuringRun ==
										 RemovePreviousSpreadsheetsDuringRun.RetainOldViews) & allowSpreadsheetView)
										addedSpreadsheetViewSettings = AddSpreadsheetView(document, runningAddedZone);
									firstAddedGraphZone = false;
								}
							}
						}
						break;
					case GraphViewsDuringRun.GraphPerZone:
						//Add zones
						if (removePreviousGraphsDuringRun == RemovePreviousGraphsDuringRun.RemovePreviousGraph) {
							IResultsZone lastGraphZone = null;
							for (int i = startZoneIndex; i <= lastZoneAddedIndex; ++i) {
								runningAddedZone = document.Results[i];
								if (document.ShouldAddView(runningAddedZone)) {
									lastGraphZone = runningAddedZone;
									if ((RemovePreviousSpreadsheetsDuringRun == RemovePreviousSpreadsheetsDuringRun.RetainOldViews) & allowSpreadsheetView)
										addedSpreadsheetViewSettings = AddSpreadsheetView(document, runningAddedZone);
								}
							}
							if (lastGraphZone != null)
								graphViewSettings.AddZone(lastGraphZone.Id);
						}
						else {
							// Otherwise the first addable zone fills the graph opened above and
							// every later addable zone gets a new graph of its own.
							bool firstAddedGraphZone = true;
							//Add zones
							for (int i = startZoneIndex; i <= lastZoneAddedIndex; ++i) {
								runningAddedZone = document.Results[i];
								if (document.ShouldAddView(runningAddedZone)) {
									if (!firstAddedGraphZone) {
										runningGraphViewSettings = document.CreateViewSettings(AppViewType.Graph);
										document.AddView(runningGraphViewSettings);
										graphViewSettings = runningGraphViewSettings.DataSettings as GraphDataSettings;
									}
									runningAddedZone = document.Results[i];
									graphViewSettings.AddZone(runningAddedZone.Id);
									if ((RemovePreviousSpreadsheetsDuringRun == RemovePreviousSpreadsheetsDuringRun.RetainOldViews) & allowSpreadsheetView)
										addedSpreadsheetViewSettings = AddSpreadsheetView(document, runningAddedZone);
									firstAddedGraphZone = false;
								}
							}
						}
						break;
				}

				// The graph created last becomes the running graph, so the next batch compares
				// against it and appends to it.
				document.SetRunningView(AppViewType.Graph, runningGraphViewSettings);
				document.ActiveView = runningGraphViewSettings;
			}

			// Set after the graph step, so in either spreadsheet mode the running sheet is the one
			// for the latest zone that got a sheet.
			if (addedSpreadsheetViewSettings != null) {
				document.SetRunningView(AppViewType.Sheet, addedSpreadsheetViewSettings);
			}


		}

		/// <summary>
		/// Creates a sheet for each addable zone from startZoneIndex to endZoneIndex inclusive and
		/// returns the last one created, or null when no zone qualified or the range is empty.
		/// </summary>
		private IAppViewSettings AddSpreadsheetsForZones(int startZoneIndex, int endZoneIndex, ResultsDoc document) {
            IAppViewSettings returnSettings = null;
			for (int i = startZoneIndex; i <= endZoneIndex; ++i) {
                IResultsZone addZone = document.Results[i];
                if(document.ShouldAddView(addZone)) {
                    IAppViewSettings addedSettings = AddSpreadsheetView(document, addZone);
                    returnSettings = addedSettings;
				}
			}
            return returnSettings;
		}

        /// <summary>
        /// Adds the new sheet view to the document first and then points it at the zone's id; it
        /// neither activates the sheet nor marks it as running.
        /// </summary>
        private IAppViewSettings AddSpreadsheetView(ResultsDoc document, IResultsZone zone) {
            CheckParameter.ForNull(document, null);
            CheckParameter.ForNull(zone, null);

            IAppViewSettings viewSettings = document.CreateViewSettings(AppViewType.Sheet);
            
            document.AddView(viewSettings);
            (viewSettings.DataSettings as SpreadsheetDataSettings).ZoneId = zone.Id;

            return viewSettings;
        }

        /// <summary>
        /// Handles one new zone at index. With skipDataDisplay the zone only enters the tree model,
        /// plus the last-seen list while the main sequence runs, and no window or view is touched.
        /// Otherwise the sheet step runs before the graph step, and supressActiveViewSwitch leaves
        /// the active view unchanged.
        /// </summary>
        private void OnZoneAdded(int index, ResultsDoc document, FromExperiment fromExperiment,  bool supressActiveViewSwitch, bool includeScalarsInSpreadsheetView, bool skipDataDisplay) {
        	IResultsZone zone = document.Results[index];
			_modelData.Add(document, zone);

            if(skipDataDisplay) {
				if (document.RunningState == RunningState.RunningMainSequence) {
					UpdateLastSeenList(document.Id);
				}
                return;
            }

			if (EuphylliaAppWrap.Instance.WindowManager.FindDocumentWindow(document) == null) {
				EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(document);
			}

			var RemovePreviousSpreadsheetsDuringRun = _settings.RemovePreviousSpreadsheetsDuringRun;
            if (document.ShouldAddView(zone) && (!(EuphylliaAppWrap.Instance.UserLevel == UserLevels.Developer && PerformanceTester.Instance.Running) || !PerformanceTester.SuppressSpreadsheet)) {
				IAppViewSettings viewSettings = document.GetRunningView(AppViewType.Sheet);
				// A new sheet is made when none is running, for every NormalRun zone, or when old
				// sheets are retained; otherwise the running sheet is reused and retargeted below
				// to the new zone, replacing its previous zone.
				if (viewSettings == null || fromExperiment == FromExperiment.NormalRun || RemovePreviousSpreadsheetsDuringRun == RemovePreviousSpreadsheetsDuringRun.RetainOldViews) {
					// The old running sheet is detached, not removed, before its replacement is
					// created.
					if (viewSettings != null && fromExperiment == FromExperiment.SeparateView)
						document.SetRunningView(AppViewType.Sheet, null);

					viewSettings = document.CreateViewSettings(AppViewType.Sheet);
					if (includeScalarsInSpreadsheetView)
						(viewSettings as SpreadsheetViewSettings).EventsSettings.ShowScalars = true;
					document.AddView(viewSettings);
				}
				(viewSettings.DataSettings as SpreadsheetDataSettings).ZoneId = zone.Id;
                // Only SeparateView registers the sheet as running; a NormalRun sheet stays a
                // standalone view.
                if (fromExperiment == FromExperiment.SeparateView)
					document.SetRunningView(AppViewType.Sheet, viewSettings);
				if (!supressActiveViewSwitch)
					document.ActiveView = viewSettings;
			}

			// A NormalRun zone always gets a fresh graph of its own, which is never registered as
			// running.
			if (fromExperiment == FromExperiment.NormalRun) {
				if (document.ShouldAddView(zone) && (!(EuphylliaAppWrap.Instance.UserLevel == UserLevels.Developer && PerformanceTester.Instance.Running) || !PerformanceTester.SuppressGraph)) {
					IAppViewSettings graphViewSettingsIAppVS = document.CreateViewSettings(AppViewType.Graph);
					(graphViewSettingsIAppVS.DataSettings as GraphDataSettings).AddZone(zone.Id);
					document.AddView(graphViewSettingsIAppVS);
                    if (!supressActiveViewSwitch)
						document.ActiveView = graphViewSettingsIAppVS;
				}
			}
			else {
				// For other sources the graph rules follow OnMultipleZonesAdded, except that this
				// single zone is the one compared and a running graph with no resolvable first
				// zone also forces a new graph.
				GraphViewsDuringRun GraphViewsDuringRun = _settings.GraphViewsDuringRun;
				RemovePreviousGraphsDuringRun RemovePreviousGraphsDuringRun = _settings.RemovePreviousGraphsDuringRun;
				GraphViewSettings graphViewSettings = document.GetRunningView(AppViewType.Graph) as GraphViewSettings;
				if (document.ShouldAddView(zone) && (!(EuphylliaAppWrap.Instance.UserLevel == UserLevels.Developer && PerformanceTester.Instance.Running) || !PerformanceTester.SuppressGraph)) {

                    IResultsZone firstAddedGraphZone = null;
                    if(graphViewSettings != null) {
                        firstAddedGraphZone = document.GetZone((graphViewSettings.DataSettings as GraphDataSettings).GetZone(0));
                    }

					if (graphViewSettings == null || firstAddedGraphZone == null || GraphViewsDuringRun == GraphViewsDuringRun.GraphPerZone ||
						(GraphViewsDuringRun == GraphViewsDuringRun.GraphPerProcedure && zone.ProcedureType != firstAddedGraphZone.ProcedureType ||
						 GraphViewsDuringRun == GraphViewsDuringRun.GraphPerSequence && (zone.ProcedureType != firstAddedGraphZone.ProcedureType ||
						  zone.RampType != firstAddedGraphZone.RampType))) {
						if (graphViewSettings != null && RemovePreviousGraphsDuringRun == RemovePreviousGraphsDuringRun.RemovePreviousGraph) {
							//for experiment, only remove the last view. Other views belongs to the finished experiments.
							{
								document.SetRunningView(AppViewType.Graph, null);
								document.RemoveView(graphViewSettings);
							}
						}

						// a graph can have only a set of channels, as all these channels must use the same x axis. When new zone arrived but with different axis name, a new graph must be created.
						graphViewSettings = document.CreateViewSettings(AppViewType.Graph) as GraphViewSettings;
						document.AddView(graphViewSettings);
					}
					(graphViewSettings.DataSettings as GraphDataSettings).AddZone(zone.Id);
					// The graph is registered again even when it was reused, so the running slot
					// always names the graph holding this zone.
					document.SetRunningView(AppViewType.Graph, graphViewSettings);
					if (!supressActiveViewSwitch)
						document.ActiveView = graphViewSettings;
				}
			}
		}

        /// <summary>
        /// Empties both tree models only; it does not itself remove any view or document.
        /// </summary>
        public void RemoveAll() {
            _modelData.Clear();
            _modelExperiments.Clear();
        }
        /// <summary>
        /// Replaces the data tree's selection with the zone's node and expands it; it does nothing
        /// when the model has no path for the zone.
        /// </summary>
        private void SelectZone(IResultsZone zone){
            SelectTreeNode(zone, treeData, _modelData,true);

        }
        /// <summary>
        /// Experiment documents are selected in the experiments tree, when that tree exists, and
        /// other results documents in the data tree. Objects that are not a ResultsDoc, and calls
        /// made while _ignoreDocChange is set, are ignored.
        /// </summary>
        public void Select(IAppDoc appDocument) {
            CheckParameter.ForNull(appDocument, null);
            var document = appDocument as ResultsDoc;
            if (!_ignoreDocChange && document != null) {
                if (document.IsExperimentDoc) {
                    if (treeExperiments != null) {
                        SelectTreeNode(document, treeExperiments, _modelExperiments, true);
                    }
                }
                else {
                    SelectTreeNode(document, treeData, _modelData, true);
                }
            }
        }

        /// <summary>
        /// Sets the selection of every data tree node in one pass: a node is selected exactly when
        /// its ResultsDocItem data is in the list, so every other node, including nodes without
        /// that tag, is deselected.
        /// </summary>
        private void Select(List<IAppDoc> documents) {
            foreach (var item in treeData.AllNodes) {
                var tag = item.Tag as ResultsDocItem;
                item.IsSelected = (tag != null && documents.Contains(tag.Data as IAppDoc));
            }
        }
       
	    /// <summary>
	    /// Resolves item to a tree path through model and then to a node in tree, and returns
	    /// silently when either lookup fails. makeOnlySelection replaces the current selection and
	    /// expands the node; false adds the node to the existing selection without expanding it.
	    /// </summary>
	    private void SelectTreeNode(object item, TreeViewAdv tree, ResultsManagerModel model, bool makeOnlySelection) {
            TreePath treePath = model.GetTreePath(item);
            if (treePath != null) {
                TreeNodeAdv treeNode = tree.FindNode(treePath);
                if (treeNode != null) {
                    if (makeOnlySelection) {
                        tree.SelectedNode = treeNode;
                        tree.SelectedNode.IsExpanded = true;
                    }
                    else {
                        treeNode.IsSelected = true;
                    }
                }
            }
        }
        /// <summary>
        /// The argument is only checked to be a ResultsDoc; both trees are refreshed as a whole,
        /// not just the nodes of that document.
        /// </summary>
        public void Refresh(IAppDoc appDocument) {
            CheckParameter.ForNull(appDocument, null);
            var document = appDocument as ResultsDoc;
            CheckParameter.ForAsFailure(document, null);
            treeData.Refresh();
            if (treeExperiments != null)
                treeExperiments.Refresh();
        }
        public void RefreshAll() {
            treeData.Refresh();
            if (treeExperiments != null)
                treeExperiments.Refresh();
        }
        
      
        public bool CanDragDrop(DragEventArgs e) {
            var nodes = e.Data.GetData(typeof(TreeNodeAdv[]).ToString()) as TreeNodeAdv[];
            CheckParameter.ForNull(nodes, null);
			IResultsZone zone;
			// Only the first dragged node decides: dropping is allowed when that node maps to a
			// whole document, which is when no zone comes back for its path.
			_modelData.GetDocument(treeData.GetPath(nodes[0]), out zone);
			return (zone == null);
		}

        // Returns the dragged items. If the whole document is dragged, the document object is returned, otherwise,
        // the zone object.
        public List<SelectedItem> GetDragDropItems(DragEventArgs e, bool ignoreZones = false) {
            var nodes = e.Data.GetData(typeof(TreeNodeAdv[]).ToString()) as TreeNodeAdv[];
            CheckParameter.ForNull(nodes, null);
            List<SelectedItem> selectedItems = new List<SelectedItem>();
            for (int i = nodes.GetLowerBound(0); i <= nodes.GetUpperBound(0); ++i) {
                IResultsZone zone;
                // Each dragged node becomes one SelectedItem of its document and zone, where the
                // zone is null for a whole-document node.
                var document = _modelData.GetDocument(treeData.GetPath(nodes[i]), out zone);
                selectedItems.Add(new SelectedItem(document, zone));
            }

            if (!ignoreZones) {
                // Zones can also be selected whole or partially. we need to include the other zones not yet selected.
                var filledlist = new List<SelectedItem>();
                ExpandSelectionToIncludeZones(filledlist, selectedItems);
                return filledlist;
            }
            else
                return selectedItems;
        }
    }
}
