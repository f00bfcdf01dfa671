/*
 * Saves selected results documents in other formats, runs named transformations on the selected
 * files or zones, and turns each transformation's output into new documents. A transformation by
 * file name stores its list in _calFileList and _calTransformation and loads any files that are
 * not open. The DocumentLoaded handler then selects the matching tree nodes and runs the
 * transform. The transform paths read the shared selection fields _selectedItemsData and
 * _zonesSelected, call AnalysisManager, then copy, name, log and add the new documents. Chained
 * analysis and data reduction also act on the same selection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.RibbonSupport;
using CalroVex.Utils;

namespace Trios.DocumentManagers
{
	public partial class ResultsManager : DockCntrlBase, IDocumentManager, ICmdConsumerExtended, RequestCenter.IRequestHandler
	{
        /// <summary>
        /// Saves in another format only when the active document is a ResultsDoc, and does nothing
        /// for any other active document type. The cancelled flag passed by reference is not read
        /// afterwards.
        /// </summary>
        private void FileSaveAsOtherJelly()
        {
            bool cancelled = false;
            if (EuphylliaAppWrap.Instance.ActiveDoc is ResultsDoc activeResult)
            {
                EuphylliaAppWrap.Instance.DocumentsManager.SaveAsOther(activeResult, ref cancelled);
            }
        }

        public void FileSaveAsOther(bool useDefault = false)
        {
            // cancelled is shared by the whole loop: once SaveAsOther sets it for one document,
            // the remaining selected documents are skipped. The report branch never sets it, so a
            // report save cannot stop the loop.
            bool cancelled = false;

            try
            {
                // Paired with OnModalFormClosed in the finally block, so the notification stays
                // balanced even when a save throws.
                EuphylliaAppWrap.Instance.OnModalFormShown();

                List<IAppDoc> selectedDocuments = GetSelectedDocuments();
                foreach (IAppDoc appDoc in selectedDocuments)
                {
                    // Report documents that hold no results data are saved through the printing
                    // helper instead of the documents manager. Every other document takes the
                    // SaveAsOther path, including reports that do have results.
                    if (appDoc is ResultsDoc document && document.IsReportDoc && !document.HasResults)
                    {
                        // useDefault saves straight to a report view under the document's own file
                        // name. Otherwise the helper runs its non-embedded report save.
                        if (useDefault)
                        {
                            new AppPrintingHelper(EuphylliaAppWrap.Instance, new ModalFormCounter()).
                                SaveAsReportView(document, ((AppDocBase)document).FileName);
                        }
                        else
                        {
                            new AppPrintingHelper(EuphylliaAppWrap.Instance, new ModalFormCounter()).SaveNonEmbeddedReports(document);
                        }
                    }
                    else
                    {
                        EuphylliaAppWrap.Instance.DocumentsManager.SaveAsOther(appDoc, ref cancelled);
                    }

                    if (cancelled)
                    {
                        break;
                    }
                }
            }
            finally
            {
                EuphylliaAppWrap.Instance.OnModalFormClosed();
            }
        }

		/// <summary>
		/// Found a transform to test if it can work on the selected files.
		/// </summary>
		public bool CanTransform(string transformation, out bool registered)
		{
			// The out flag is set before any other check. This lets a caller tell an unregistered
			// transformation from one that is registered but not applicable, even though both
			// return false.
			registered = AnalysisManager.Instance.TransformationRegistered(transformation);
			if (!registered)
			{
				return false;
			}

			if (_selectedItemsData.Count == 0)
			{
				return false;
			}

            bool retVal;
			// In zone mode each selected zone becomes an index within its own item's file. Only
			// the file of the last selected item is passed along with all of those indexes.
			if (_zonesSelected)
			{
				IResultsFile file = null;

                List<int> zoneIndexes = new List<int>();
				foreach (SelectedItem selectedItem in _selectedItemsData)
				{
					file = selectedItem.Document.Results;
					zoneIndexes.Add(file.IndexOf(selectedItem.Zone));
				}
				retVal = AnalysisManager.Instance.CanTransform(file, zoneIndexes, transformation);
			}
			else
            {
                // File mode skips documents whose Results is null. If none remain, the answer is
                // false without asking the analysis manager.
                List<IResultsFile> resultsFiles = new List<IResultsFile>();
                foreach (SelectedItem selectedItem in _selectedItemsData)
                {
                    if (selectedItem.Document.Results != null)
					    resultsFiles.Add(selectedItem.Document.Results);
				}

                if (resultsFiles.Count > 0)
                {
                    retVal = AnalysisManager.Instance.CanTransform(resultsFiles, transformation);
                }
                else
                {
                    retVal = false;
                }
            }
            return retVal;
		}

		/// <summary>
		/// Runs on each load event while TransformEx is waiting, and stays subscribed until every
		/// name in _calFileList is in _modelData. For example, with two missing files the first
		/// load still leaves one missing and is ignored. The second load unsubscribes the handler
		/// and finishes the transform.
		/// </summary>
		void DocumentsManager_DocumentLoaded(object sender, DocumentLoadedEventArgs e)
		{
			if (ContainsMultiple(_calFileList))
			{
				EuphylliaAppWrap.Instance.DocumentsManager.DocumentLoaded -= DocumentsManager_DocumentLoaded;
				TransformExFinish();
			}
		}

		void TransformExFinish()
        {
			List<string> li = new List<string>();
			for (int i = 0; i < _calFileList.Length; ++i)
				li.Add(_calFileList[i]);
			// Every tree node is reset. A results node is selected only if its document FileName
			// exactly matches one of the requested names, and all other nodes are deselected, so
			// earlier selections do not carry over.
			foreach (var item in treeData.AllNodes)
			{
				if (item.Tag is ResultsDocItem ri)
				{
					var fi = (ri.Data as ResultsDoc).FileName;
					item.IsSelected = li.Contains(fi);
				}
				else
					item.IsSelected = false;
			}
			// The transformation runs only when at least one node ended up selected, and the
			// document list it returns is dropped.
			if (treeData.SelectedNodes.Count > 0)
				Transform(_calTransformation);
		}

		/// <summary>
		/// Runs a named transformation on files given by name. An empty list returns before either
		/// field changes.
		/// </summary>
		public void TransformEx(string[] selectedFiles, string transformation)
		{
			if (selectedFiles.Length == 0)
				return;
			// Both values are stored before the load check because, when files must be loaded,
			// TransformExFinish runs later from the DocumentLoaded handler and reads them from
			// these fields.
			_calFileList = selectedFiles;
			_calTransformation = transformation;
			if (!ContainsMultiple(selectedFiles, out var missingList))
			{
				// The handler is subscribed before LoadFiles so that a load event raised during
				// the call still reaches it. Only the missing names are loaded, and files already
				// open are reused.
				EuphylliaAppWrap.Instance.DocumentsManager.DocumentLoaded += DocumentsManager_DocumentLoaded;
				EuphylliaAppWrap.Instance.DocumentsManager.LoadFiles(DocumentType.ResultsFile, missingList);
			}
			else
				TransformExFinish();
		}

		/// <summary>
		/// Returns true only when every name is already in _modelData. Otherwise missingList holds
		/// the absent names in input order with duplicates kept; e.g. {A, B, A} with only B open
		/// gives {A, A}.
		/// </summary>
		private bool ContainsMultiple(string[] fileList, out string[] missingList)
		{
			List<string> missingFilesList = new List<string>();
			for (int i = 0; i < fileList.Length; i++)
			{
				if (!_modelData.Contains(fileList[i]))
				{
					missingFilesList.Add(fileList[i]);
				}
			}

			missingList = missingFilesList.ToArray();
			return missingList.Length == 0;
		}

		private bool ContainsMultiple(string[] fileList)
        {
			return ContainsMultiple(fileList, out var missingList);
        }

		/// <summary>
		/// Builds its input the same way CanTransform does, then hands the outcome to
		/// PostTransformation. In zone mode resultsFiles holds just the last item's file, which
		/// feeds the log record and the no-new-document fallback, and it stays empty when nothing
		/// is selected.
		/// </summary>
		private List<IAppDoc> Transform(string transformation)
		{
			CalroVex.CommonComponents.Analysis.TransformationResult transformationResult;
			List<IResultsFile> resultsFiles = new List<IResultsFile>();

			if (_zonesSelected)
			{
				IResultsFile file = null;
				List<int> zoneIndexes = new List<int>();
				foreach (SelectedItem selectedItem in _selectedItemsData)
				{
					file = selectedItem.Document.Results;
					zoneIndexes.Add(file.IndexOf(selectedItem.Zone));
				}

				if (file != null)
				{
					resultsFiles.Add(file);
				}

				transformationResult = AnalysisManager.Instance.Transform(file, zoneIndexes, transformation);
			}
			else
			{
				foreach (SelectedItem selectedItem in _selectedItemsData)
				{
					if (selectedItem.Document.Results != null)
						resultsFiles.Add(selectedItem.Document.Results);
				}

				transformationResult = AnalysisManager.Instance.Transform(resultsFiles, transformation);
			}

			return PostTransformation(transformationResult, resultsFiles, transformation);
		}

		/// <summary>
		/// Transforms chosen steps of one document directly instead of the selection, and returns
		/// an empty list for anything other than a ResultsDoc. PostTransformation still takes the
		/// selected documents as parents for copying and naming.
		/// </summary>
		public List<IAppDoc> Transform(IAppDoc document, List<int> stepIndices, string transformation)
		{
			if (document is ResultsDoc resultsDocument)
			{
				IResultsFile resultsFile = resultsDocument.Results;
				TransformationResult transformationResult = AnalysisManager.Instance.Transform(resultsFile, stepIndices, transformation);
				List<IResultsFile> resultsFiles = new List<IResultsFile>() { resultsFile };
				return PostTransformation(transformationResult, resultsFiles, transformation);
			}

			return new List<IAppDoc>();
		}

		/// <summary>
		/// Collects, in selection order, the zone indexes of selected items whose file belongs to
		/// the document with the given Id. The result is a plain index list, the shape the
		/// step-index Transform overload takes.
		/// </summary>
		public List<int> GetSelectedIndices(IAppDoc document)
		{
			List<int> indexes = new List<int>();
			Guid id = document.Id;

			foreach (SelectedItem selectedItem in _selectedItemsData)
			{
				IResultsFile resultsFile = selectedItem.Document.Results;

				if (resultsFile.Doc.Id == id)
				{
					indexes.Add(resultsFile.IndexOf(selectedItem.Zone));
				}
			}

			return indexes;
		}

		/// <summary>
		/// Turns a transformation outcome into new documents added to this manager, and returns
		/// only the documents it created. Parents come from the current selection, so the selection
		/// seen here is the one the parent indexes refer to.
		/// </summary>
		private List<IAppDoc> PostTransformation(TransformationResult transformationResult, List<IResultsFile> resultsFiles, string transformation)
		{
			List<IAppDoc> parentDocuments = GetSelectedDocuments();
			List<IAppDoc> results = new List<IAppDoc>();
			bool analysed = false;
			if (transformationResult.NewResults != null)
			{
				for (int i = 0; i < transformationResult.NewResults.Count; i++)
				{
					string overrideFilename = null;


					// A new result whose full file name starts with "[override]" supplies its own
					// base name. Replace removes the marker wherever it appears, e.g.
					// "[override]Cycle 2" gives "Cycle 2".
					if (transformationResult.NewResults[i].FullFileName.StartsWith("[override]"))
					{
						overrideFilename= transformationResult.NewResults[i].FullFileName.Replace("[override]",string.Empty);
					}
					EuphylliaAppWrap.Instance.DocumentsManager.ActiveDocumentIndex = 0;
					ResultsDoc newDocument = new ResultsDoc();

					// A BaseFileIndex of -1 pairs new result i with parent i; any other value
					// sends every new result to that one parent. For example, two new results with
					// BaseFileIndex 0 both copy from the first selected document.
					newDocument.CopyFrom(parentDocuments[transformationResult.BaseFileIndex == -1 ? i : transformationResult.BaseFileIndex], transformationResult.NewResults[i]);

					// Default preferences and the Halted state are set after copying, so these
					// values do not depend on what CopyFrom carried over from the parent.
					newDocument.PreferencesWrapper.ResetToDefaults();

					newDocument.RunningState = RunningState.Halted;

					newDocument.CreateDefaultViews(transformationResult.DefaultViews);
					if (transformationResult.CopyActiveViewGraphSettings)
					{
						var activeView = ((IDocViewApp)MainApp.App).ActiveView;
						if (activeView != null && activeView.Settings != null)
						{
							var settings = activeView.Settings;
							var settingGraph = newDocument.FindFirstView(ViewBlockType.Graph) as Graph.GraphViewSettings;
							if (settingGraph != null)
							{
								var settingData = settingGraph.DataSettings as Graph.GraphDataSettings;
								if (settingData != null)
								{
									// The new graph's zone ids are saved before the settings round
									// trip. Afterwards they are restored and the analysis view
									// settings are cleared, so the graph keeps the new document's
									// own zones and no analysis view settings, whatever the active
									// view held.
									List<Guid> zoneIds = new List<Guid>();
									for (int j = 0; j < settingData.ZoneCount; j++)
									{
										zoneIds.Add(settingData.GetZone(j));
									}
									try
									{
										// The active view's settings are written to an in-memory
										// stream and read back into the new graph. The writer and
										// reader are made with leaveOpen true so disposing them
										// leaves the MemoryStream usable, and the seek rewinds it
										// before reading.
										using (var m = new System.IO.MemoryStream())
										{
											using (var w = new System.IO.BinaryWriter(m, new UTF8Encoding(), true))
											using (CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter writer = new CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter(w, true))
												settings.Write(writer, null, null, null);
											m.Seek(0, System.IO.SeekOrigin.Begin);
											using (var r = new System.IO.BinaryReader(m, new UTF8Encoding(), true))
											{
												settingGraph.Read(r, null, null);
											}
										}
									}
									catch (Exception exception)
									{
										// A failed copy is reported without a dialog and does not
										// stop document creation; the zone restore below still
										// runs.
										MainAppNotify.NotifyNoDialog(NotificationLevel.Resolve, 10000, "Failed to copy graph settings after transformation", exception);
									}

									settingGraph.AnalysisViewSettings.Clear();
									settingData.RemoveAllZones();
									for (int j = 0; j < zoneIds.Count; j++)
									{
										settingData.AddZone(zoneIds[j]);
									}
								}
							}
						}
					}

					string fileNameBase = null;

					// Without an override, the name is the parent's file name without extension, a
					// space, and the modifier; e.g. parent "Run1" with modifier "Smoothed" gives
					// "Run1 Smoothed". GetUniqueDisplayFileName then makes it distinct before the
					// default extension is appended.
					if (string.IsNullOrEmpty(overrideFilename))
					{
						fileNameBase = parentDocuments[transformationResult.BaseFileIndex == -1 ? i : transformationResult.BaseFileIndex].FileName;
						fileNameBase = System.IO.Path.GetFileNameWithoutExtension(fileNameBase);

						fileNameBase = string.Format("{0} {1}", fileNameBase, transformationResult.FileNameModifier);
					}
					else
					{
						fileNameBase = overrideFilename;
					}

					newDocument.FileName = string.Format("{0}{1}",
					GetUniqueDisplayFileName(fileNameBase), newDocument.DefaultFileExtension);

					// For standard documents on thermal results, comment suppression is switched
					// on only while the transformation log record is written, then set back to its
					// previous value.
					bool bOldSuppressionState = newDocument.ResultsLog.SuppressComment;
					if (newDocument.Results.IsThermalResultsFile && newDocument.DocType == ResultsDocType.Standard)
						newDocument.ResultsLog.SuppressComment = true;

					AddTransformationResultLogRecord(transformationResult, resultsFiles, newDocument);

					newDocument.ResultsLog.SuppressComment = bOldSuppressionState;
					Add(newDocument);
					results.Add(newDocument);
				}

				// analysed is true only when at least one document was created.
				analysed = results.Count > 0;
			}
			else
			{
				// With no new results the transformation may still ask for views, which are added
				// to the first source file's document. This branch needs resultsFiles to be
				// non-empty.
				if (transformationResult.DefaultViews.AddViewsForTransformationsWithNoNewDocument)
				{
					(resultsFiles[0].Doc as ResultsDoc).CreateDefaultViews(transformationResult.DefaultViews);
					analysed = true;
				}
			}

			// A chained analysis runs only after something was produced and a model id is set. It
			// targets the active physical view of the first new result's document, or of the first
			// source document when nothing new was made, and is skipped when that view is not
			// analysable.
			if (analysed && transformationResult.ChainedAnalysisModel != Guid.Empty)
			{
                CalroVex.CommonComponents.Analysis.IAnalyseableView viewForChainedAnalysis = null;
                if (transformationResult.NewResults == null || transformationResult.NewResults.Count == 0)
				{
					viewForChainedAnalysis = ((resultsFiles[0]).Doc as ResultsDoc)?.ActivePhysicalView as CalroVex.CommonComponents.Analysis.IAnalyseableView;
				}
				else
				{
					viewForChainedAnalysis = transformationResult.NewResults[0].Doc.ActivePhysicalView as CalroVex.CommonComponents.Analysis.IAnalyseableView;
				}

				if (viewForChainedAnalysis != null)
				{
					viewForChainedAnalysis.ExecuteAnalysis(transformationResult.ChainedAnalysisModel);
				}
			}

			return results;
		}

		/// <summary>
		/// Runs AnalysisManager.Transform on the given files through MainApp.App.InvokeForUI and
		/// reads the result captured by the lambda. Unlike PostTransformation, it does not reset
		/// preferences, set the active document index, make names unique or start a chained
		/// analysis.
		/// </summary>
		private List<IAppDoc> TransformResults(List<IResultsFile> resultsFiles, string transformation)
		{
			TransformationResult transformationResult = null;
			MainApp.App.InvokeForUI(new MethodInvoker(
			   () =>
			   {
				   transformationResult = AnalysisManager.Instance.Transform(resultsFiles, transformation);
			   })
			);

			var parentDocuments = GetSelectedDocuments();
			List<IAppDoc> results = new List<IAppDoc>();
			if (transformationResult.NewResults != null)
			{
				// When parent documents are selected, each new document copies from a parent
				// indexed as in PostTransformation. Without any parents, it is built from the new
				// result and the application's instrument instead.
				if (parentDocuments.Count > 0)
				{
					for (int i = 0; i < transformationResult.NewResults.Count; i++)
					{
						string overrideFilename = null;


						if (transformationResult.NewResults[i].FullFileName.StartsWith("[override]"))
						{
							overrideFilename = transformationResult.NewResults[i].FullFileName.Replace("[override]", string.Empty);
						}
						ResultsDoc newDocument = new ResultsDoc();

						newDocument.CopyFrom(parentDocuments[transformationResult.BaseFileIndex == -1 ? i : transformationResult.BaseFileIndex], transformationResult.NewResults[i]);

						newDocument.RunningState = RunningState.Halted;

						newDocument.CreateDefaultViews(transformationResult.DefaultViews);

						if (transformationResult.CopyActiveViewGraphSettings)
						{
							var activeView = ((IDocViewApp)MainApp.App).ActiveView;
							if (activeView != null && activeView.Settings != null)
							{
								var settings = activeView.Settings;
								var settingGraph = newDocument.FindFirstView(ViewBlockType.Graph) as Graph.GraphViewSettings;
								if (settingGraph != null)
								{
									var settingData = settingGraph.DataSettings as Graph.GraphDataSettings;
									if (settingData != null)
									{
										List<Guid> zoneIds = new List<Guid>();
										for (int j = 0; j < settingData.ZoneCount; j++)
										{
											zoneIds.Add(settingData.GetZone(j));
										}
										try
										{
											using (var m = new System.IO.MemoryStream())
											{
												using (var w = new System.IO.BinaryWriter(m, new UTF8Encoding(), true))
												using (CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter writer = new 
                                                    CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter(w, true))
													settings.Write(writer, null, null, null);
												m.Seek(0, System.IO.SeekOrigin.Begin);
												using (var r = new System.IO.BinaryReader(m, new UTF8Encoding(), true))
												{
													settingGraph.Read(r, null, null);
												}
											}
										}
										catch (Exception exception)
										{
											MainAppNotify.NotifyNoDialog(NotificationLevel.Resolve, 10000,
                                                "Failed to copy graph settings after transformation", exception);
										}

										settingGraph.AnalysisViewSettings.Clear();
										settingData.RemoveAllZones();
										for (int j = 0; j < zoneIds.Count; j++)
										{
											settingData.AddZone(zoneIds[j]);
										}
									}
								}
							}
						}

						string fileNameBase = null;

						if (string.IsNullOrEmpty(overrideFilename))
						{
							fileNameBase = parentDocuments[transformationResult.BaseFileIndex == -1 ? i : transformationResult.BaseFileIndex].FileName;
							fileNameBase = System.IO.Path.GetFileNameWithoutExtension(fileNameBase);

							fileNameBase = string.Format("{0} {1}", fileNameBase, transformationResult.FileNameModifier);
						}
						else
						{
							fileNameBase = overrideFilename;
						}

						// The name is used as built, without the GetUniqueDisplayFileName step
						// that PostTransformation applies.
						newDocument.FileName = string.Format("{0}{1}",
						fileNameBase, newDocument.DefaultFileExtension);

						bool bOldSuppressionState = newDocument.ResultsLog.SuppressComment;
						if (newDocument.Results.IsThermalResultsFile && newDocument.DocType == ResultsDocType.Standard)
							newDocument.ResultsLog.SuppressComment = true;
						AddTransformationResultLogRecord(transformationResult, resultsFiles, newDocument);

						newDocument.ResultsLog.SuppressComment = bOldSuppressionState;
						Add(newDocument);
						results.Add(newDocument);
					}
				}
				else
				{
					for (int i = 0; i < transformationResult.NewResults.Count; i++)
					{
						string overrideFilename = null;


						if (transformationResult.NewResults[i].FullFileName.StartsWith("[override]"))
						{
							overrideFilename = transformationResult.NewResults[i].FullFileName.Replace("[override]", string.Empty);
						}
						// A document built this way writes its log record with no comment
						// suppression around it.
						ResultsDoc newDocument = new ResultsDoc(transformationResult.NewResults[i], ((IHasInstrument)MainApp.App).Instrument);

						newDocument.RunningState = RunningState.Halted;

						newDocument.CreateDefaultViews(transformationResult.DefaultViews);

						if (transformationResult.CopyActiveViewGraphSettings)
						{
							var activeView = ((IDocViewApp)MainApp.App).ActiveView;
							if (activeView != null && activeView.Settings != null)
							{
								var settings = activeView.Settings;
								var settingGraph = newDocument.FindFirstView(ViewBlockType.Graph) as Graph.GraphViewSettings;
								if (settingGraph != null)
								{
									var settingData = settingGraph.DataSettings as Graph.GraphDataSettings;
									if (settingData != null)
									{
										List<Guid> zoneIds = new List<Guid>();
										for (int j = 0; j < settingData.ZoneCount; j++)
										{
											zoneIds.Add(settingData.GetZone(j));
										}
										try
										{
											using (var m = new System.IO.MemoryStream())
											{
												using (var w = new System.IO.BinaryWriter(m, new UTF8Encoding(), true))
												using (CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter writer = new 
                                                    CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter(w, true))
													settings.Write(writer, null, null, null);
												m.Seek(0, System.IO.SeekOrigin.Begin);
												using (var r = new System.IO.BinaryReader(m, new UTF8Encoding(), true))
												{
													settingGraph.Read(r, null, null);
												}
											}
										}
										catch (Exception exception)
										{
											MainAppNotify.NotifyNoDialog(NotificationLevel.Resolve, 10000,
                                                "Failed to copy graph settings after transformation", exception);
										}

										settingGraph.AnalysisViewSettings.Clear();
										settingData.RemoveAllZones();
										for (int j = 0; j < zoneIds.Count; j++)
										{
											settingData.AddZone(zoneIds[j]);
										}
									}
								}
							}
						}

						string fileNameBase = null;

						if (string.IsNullOrEmpty(overrideFilename))
						{
							fileNameBase = parentDocuments[transformationResult.BaseFileIndex == -1 ? i : transformationResult.BaseFileIndex].FileName;
							fileNameBase = System.IO.Path.GetFileNameWithoutExtension(fileNameBase);

							fileNameBase = string.Format("{0} {1}", fileNameBase, transformationResult.FileNameModifier);
						}
						else
						{
							fileNameBase = overrideFilename;
						}

						newDocument.FileName = string.Format("{0}{1}",
						fileNameBase, newDocument.DefaultFileExtension);

						AddTransformationResultLogRecord(transformationResult, resultsFiles, newDocument);

						Add(newDocument);
						results.Add(newDocument);
					}
				}
			}

			return results;
		}

		/// <summary>
		/// Writes one Transformation record to the new document's results log naming the source
		/// files. Only files whose document exists and has a non-empty FileName are listed, joined
		/// by the current culture's list separator and a space, e.g. "A, B" where the separator is
		/// a comma. A null or empty AdditionalTextForResultsLog is logged as string.Empty.
		/// </summary>
		private static void AddTransformationResultLogRecord(TransformationResult transformationResult, List<IResultsFile> resultsFiles, ResultsDoc newDocument)
		{
			string fileMessage;
			int selectedFilesCount = 0;
			StringBuilder selectedFiles = new StringBuilder();

			foreach (IResultsFile file in resultsFiles)
			{
				if (file.Doc != null && file.Doc.FileName.Length > 0)
				{
					if (selectedFiles.Length > 0)
					{
						selectedFiles.Append(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator);
						selectedFiles.Append(" ");
					}

					selectedFiles.Append(file.Doc.FileName);
					selectedFilesCount++;
				}
			}

			string additionalInfo;
			if (string.IsNullOrEmpty(transformationResult.AdditionalTextForResultsLog))
			{
				additionalInfo = string.Empty;
			}
			else
			{
				additionalInfo = transformationResult.AdditionalTextForResultsLog;
			}

			// The branch is picked by the number of files that have a named document. Files
			// without a name are left out of the listed names.
			if (selectedFilesCount == 1)
			{
				fileMessage = string.Format(Properties.Resources.ResultsLogFileCreatedTransformSingleFile,
				   transformationResult.TransformationName, selectedFiles);
			}
			else if (selectedFilesCount > 1)
			{
				fileMessage = string.Format(Properties.Resources.ResultsLogFileCreatedTransformMultipleFiles,
				   transformationResult.TransformationName, selectedFiles);
			}
			else
			{
				fileMessage = string.Format(Properties.Resources.ResultsLogFileCreatedTransformNoFiles,
				   transformationResult.TransformationName);
			}

			newDocument.AddResultsLogRecord(ResultsLogItemType.Transformation, 12003,
			   fileMessage, string.Empty, additionalInfo);
		}

        /// <summary>
        /// Collects zones for reduction: either the selected zones themselves, or every zone of
        /// each selected file that has results. It then opens the reduce dialog preset to the
        /// LinearizeTime technique, with SingleStep turned off.
        /// </summary>
        private void ReduceData()
        {
            // Initial this form with the latest selection
            List<IResultsZone> zones = new List<IResultsZone>();

            if (_zonesSelected)
            {
                foreach (SelectedItem selectedItem in _selectedItemsData)
                {
                    zones.Add(selectedItem.Zone);
                }
            }
            else 
            {
                foreach (SelectedItem selectedItem in _selectedItemsData)
                {
                    IResultsFile file = selectedItem.Document.Results;

                    if (file != null)
                    {
                        for (int i = 0; i < file.Count; i++)
                        {
                            zones.Add(file[i]);
                        }
                    }
                }
            }

            using (AnalysisReduceForm controller = new AnalysisReduceForm(zones, null,
               AnalysisReduceForm.Technique.LinearizeTime, new Guid(), false, Guid.Empty, false,
               EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences))
            {
               controller.SingleStep = false;
               // Cancelling the dialog does nothing.
               if (controller.ShowDialog() == DialogResult.OK)
               {
                        // On OK each collected zone is reduced in list order with the dialog's
                        // choices, under a wait cursor. The finally block restores the previous
                        // cursor even if a step throws.
                        Cursor oldCursor = MainApp.App.MainForm.Cursor;

                        try
                        {
                            MainApp.App.MainForm.Cursor = Cursors.WaitCursor;

                            for (int i = 0; i < zones.Count; i++)
                            {
                                ReduceStep(zones[i], controller);
                            }
                        }
                        finally
                        {
                            MainApp.App.MainForm.Cursor = oldCursor;
                        }
                
                }
            }
        }
    }
}
