namespace Trios.Reports.Classes.Helpers
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using CalroVex.CommonComponents.General.RichText;
	using Trios.DocTabs;
	using Trios.Reports.Classes.Settings;
	using Trios.Reports.Classes.ViewSupport;
	using Trios.Reports.Enums;
	using Trios.Spreadsheet;
	using CalroVex.Utils;
	using Trios.Reports;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
	using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
	using static CalroVex.Utils.MainApp;
	/// <summary>
	/// This class is used to serialize and load a report or analysis template
	/// Analysis templates can be loaded into reports or analysis docs
	/// Report templates can be loaded only into ReportDoc's
	/// </summary>
	internal class AnalysisTemplateLoadHelper : ResultsDocTemplateLoadHelperBase
	{
		#region Overriding properties

		protected override String FileExtension
		{
			get
			{
				return AnalysisTemplateSaveHelper.AnalysisTemplateExtension;
			}
		}

		protected override String FileLoadTitle
		{
			get
			{
				return "Analysis TODO";
			}
		}

		protected override String FileLoadFilter
		{
			get
			{
				return Properties.Resources.AnalysisTemplateFilter;
			}
		}

		/// <summary>
		/// Returns whether to load the report view settings as well as the analysis.
		/// </summary>
		protected virtual bool DoLoadReportView
		{
			get
			{
				return false;
			}
		}

		protected override bool RemoveAllDataTableViews
		{
			get
			{
				return true;
			}
		}

		protected override String LastLoadDirectory
		{
			get
			{
				return AnalysisTemplateDirectory.LastDirectory;
			}

			set
			{
				AnalysisTemplateDirectory.LastDirectory = value;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for this Load Helper class.
		/// </summary>
		/// <param name="mruList">If not null from the app, updated to reflect the latest template loading settings.</param>
		public AnalysisTemplateLoadHelper(MRUListNameOnly mruList) : base(mruList)
		{
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Returns whether it is legal to apply a report template on the specified list of documents.
		/// </summary>
		/// <param name="documents">Documents to check status on to see if it is permissible to load a report template.</param>
		/// <returns>True means report template may be loaded on the specified documents.</returns>
		public static bool CanLoadReportTemplate(List<IAppDoc> documents)
		{
			// Only a single document qualifies; an empty list or more than one document yields
			// false. The element must be a concrete ResultsDoc, so another IResultsDoc
			// implementation is refused here.
			bool returnValue = false;
			if (documents.Count == 1)
			{
				ResultsDoc resultsDoc = documents[0] as ResultsDoc;
				if (resultsDoc != null)
				{
					if (CanLoadReportTemplateForDocument(resultsDoc))
					{
						returnValue = true;
					}
				}
			}
			return returnValue;
		}

		/// <summary>
		/// This is used to apply an analysis template to documents which are not running and are not experiment, report or overlay documents
		/// </summary>
		/// <param name="documents">documents to apply </param>
		/// <returns>true if allowed, false if not</returns>
		public static bool CanApplyAnalysisTemplate(List<IAppDoc> documents)
		{
			bool returnValue = false;
			// Entries that are not results documents are dropped before checking, so an empty list
			// or one with no results documents yields false.
			List<IResultsDoc> resultsDocs = documents.OfType<IResultsDoc>().ToList();
			if(resultsDocs.Count > 0)
			{
				if(resultsDocs.Count == 1)
				{
					IResultsDoc resultsDoc = resultsDocs[0];
					returnValue = 	!resultsDoc.IsRunning 
									&& !resultsDoc.IsExperimentDoc
									&& !resultsDoc.IsReportDoc
									&& !resultsDoc.IsOverlayDoc;
				}
				else
				{
					// Every results document must pass; one running, experiment, overlay or report
					// document makes the whole selection fail. The loop does not stop early, but
					// the result is the same.
					returnValue = true;
					foreach(IResultsDoc resultsDoc in resultsDocs)
					{
						bool rowReturn = 	!resultsDoc.IsRunning 
											&& !resultsDoc.IsExperimentDoc
											&& !resultsDoc.IsOverlayDoc
											&& !resultsDoc.IsReportDoc;
						if(!rowReturn)
						{
							returnValue = false;
						}
					}
				}
			}
			return returnValue;
		}


		/// <summary>
		/// A template may be loaded only while a report view is the active tab; any other active
		/// view, or none, refuses the load.
		/// </summary>
		public static bool CanLoadReportTemplateForDocument(IResultsDoc document)
		{
			// Document must be valid with a report view which is not running.  Must be a non-experiment document.
			if (document.ActiveView != null && document.ActiveView.Type == (int)AppViewType.Report)
			{
				return !document.IsRunning && !document.IsExperimentDoc;
			}
			return false;
		}

		/// <summary>
		/// Handles the loading of the new report template and copying the settings to the old report view
		/// </summary>
		/// <param name="reportViewSource">new report view</param>
		/// <param name="reportViewTarget">old report view that should receive report settings</param>
		public static void CopySettings(ReportViewSettings reportViewSource, ReportViewSettings reportViewTarget)
		{
			#region Handle report settings

			// Copy the report settings over.  Note that the DoRemoveFromReport has been removed for this purpose.
			ReportPresentationSettings sourcePresentation = reportViewSource.PresentationSettings as ReportPresentationSettings;
			// Only the serialized text content of the presentation is copied, and only when both
			// sides are report presentation settings; other presentation values on the target stay
			// as they were.
			ReportPresentationSettings targetPresentation = reportViewTarget.PresentationSettings as ReportPresentationSettings;
			if (sourcePresentation != null && targetPresentation != null)
			{
				targetPresentation.SerializedTextControlContent = sourcePresentation.SerializedTextControlContent;
			}

			// Copy the data sources
			// Write the new report out to a buffer.
			using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
			{
				// The writers are told to leave the stream open so it can be rewound and read back
				// after they are disposed.
				using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memoryStream, new System.Text.UTF8Encoding(), true))
				{
					using (CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter legacyWriter = new CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter(writer, true))
					{

						reportViewSource.DataSettings.Write(legacyWriter, null, null, null);
					}
				}
				// The write leaves the position at the end, so it must be rewound before the
				// target reads the same bytes.
				memoryStream.Seek(0, SeekOrigin.Begin);
				// Read the report back in.
				using (BinaryReader bodyReader = new BinaryReader(memoryStream))
				{
					reportViewTarget.DataSettings.Read(bodyReader, null, null);
				}
			}

			// These are copied separately - these they are lost in the above serialization code
			(reportViewTarget.DataSettings as ReportDataSettings).OriginalModelIds = (reportViewSource.DataSettings as ReportDataSettings).OriginalModelIds;
			(reportViewTarget.DataSettings as ReportDataSettings).NewModelIds = (reportViewSource.DataSettings as ReportDataSettings).NewModelIds;
			(reportViewTarget.DataSettings as ReportDataSettings).Blocks_DoRemoveFromReport = (reportViewSource.DataSettings as ReportDataSettings).Blocks_DoRemoveFromReport;

			// Fire an event for anyone interested
			reportViewTarget.Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.Data, reportViewTarget));
			#endregion
		}

		#endregion

		#region Private/protected/internal methods

		/// <summary>
		/// Returns whether it is legal to apply a report template on the specified document.
		/// </summary>
		/// <remarks>This is an override of the base class.</remarks>
		/// <param name="document"></param>
		/// <returns></returns>
		protected override bool CanLoadTemplate(IResultsDoc document)
		{
			return CanLoadReportTemplateForDocument(document);
		}

		protected override bool CanLoadTemplate(List<IAppDoc> documents)
		{
			return CanLoadReportTemplate(documents);
		}

		/// <summary>
		/// Loads the list of views into the given document
		/// </summary>
		/// <param name="document">document to get the view</param>
		/// <param name="views">list of views</param>
		protected override void LoadOrReplaceViews(IResultsDoc document, IEnumerable<IAppViewSettings> views, List<Guid> originalModelIds, List<Guid> newModelIds)
		{
			// Ids of views actually placed in the document, in template order. Nothing reads this
			// list after the loop.
			List<ViewAndType> loadedViews = new List<ViewAndType>();
			List<IAppViewSettings> viewsToReconcile = new List<IAppViewSettings>();

			foreach(IAppViewSettings viewSetting in views)
			{
				Guid viewId = Guid.Empty;
				AppViewType viewType = (AppViewType)viewSetting.Type;

				// For Experiment views - find an existing tab in the report, copy the contents from the template, but leave the tab in the same spot
				if(IsExperimentView(viewType))
				{
					viewId = FindViewId(document, viewSetting);
				}
				else	// For other views, just add new copies of each to the report - one per type
				{
					// We can always just add the view - load the setting, make it saveable, and add it to the doc
					viewId = AddView(document, viewSetting, Guid.Empty);
					viewsToReconcile.Add(viewSetting);
				}
				if(viewId != Guid.Empty)
				{
					loadedViews.Add(new ViewAndType{ViewId = viewId, ViewType = (AppViewType)viewSetting.Type});
				}
			}
			ResultsDoc resultsDoc = document as ResultsDoc;
			if(resultsDoc != null)
			{
				// Analyses are applied only when the document is a concrete ResultsDoc; titles are
				// refreshed either way.
				resultsDoc.ApplyReportAnalyses(viewsToReconcile);
			}
			UpdateViewTitles(document, viewsToReconcile);
		}

		/// <summary>
		/// Does additional work when the load is complete.
		/// </summary>
		/// <param name="document">Document being initialized (and just completed)</param>
		/// <param name="activeViewIndex">index of new ative view in the document or -1 for no active view</param>
		/// <param name="views">load list of settings</param>
		protected override void CompleteLoadViews(IResultsDoc document, int activeViewIndex, List<IAppViewSettings> views)
		{
		}

		/// <summary>
		/// Handle replacement of zone Ids for Report Views being loaded as Analysis templates
		/// </summary>
		/// <param name="wrapper">Current ResultsDoc interface</param>
		/// <param name="documentZones">list of all zones in document</param>
		/// <param name="addedZones">list of zones which have been added by the load</param>
		/// <param name="viewsToRemove">list of views which have been slated for removal</param>
		/// <param name="settingsIndex">index of the settings</param>
		/// <param name="settings"></param>
		protected override void ReplaceZoneIdsInViewSettings(ResultsDocViewsWrapper wrapper, List<Guid> documentZones, List<ResultsDocTemplateLoadHelperBase.ZoneIdPair> addedZones, List<int> viewsToRemove, int settingsIndex, IAppViewSettings settings)
		{
			// The base handles the view's own zone ids first; this override then also fixes
			// spreadsheets embedded in report table blocks.
			base.ReplaceZoneIdsInViewSettings(wrapper, documentZones, addedZones, viewsToRemove, settingsIndex, settings);

			if (settings.HasDataSettings)
			{
				ReportDataSettings reportDataSettings = settings.DataSettings as ReportDataSettings;
				if (reportDataSettings != null)
				{
					foreach (IBlockDefinition<ElementType> block in reportDataSettings.Blocks)
					{
						ITableBlockDefinition<ElementType> tableBlock = block as ITableBlockDefinition<ElementType>;
						if (tableBlock != null)
						{
							ReplaceZoneIdsInTableBlock(tableBlock, wrapper, documentZones, addedZones, viewsToRemove);
						}
					}
				}
			}
		}



		/// <summary>
		/// Replaces the zone Ids within the serialized table blocks.
		/// </summary>
		/// <param name="tableBlock">Currently serialized table block .</param>
		/// <param name="wrapper">ResultsDocViewsWrapper view which has just been added.</param>
		/// <param name="documentZones">Collection of new zone Ids for the document</param>
		/// <param name="addedZones">Export of zones already added.</param>
		private static void ReplaceZoneIdsInTableBlock(ITableBlockDefinition<ElementType> tableBlock, ResultsDocViewsWrapper wrapper, List<Guid> documentZones, List<ResultsDocTemplateLoadHelperBase.ZoneIdPair> addedZones, List<int> viewsToRemove)
		{
			SpreadsheetViewSettings tableSettings = tableBlock.ViewSettings as SpreadsheetViewSettings;
			if(tableSettings != null)
			{
				SpreadsheetDataSettings tableDataSettings = tableSettings.DataSettings as SpreadsheetDataSettings;

				if(tableDataSettings != null)
				{
					// -1 and null are passed because an embedded table has no index or settings of
					// its own in the document's view list.
					ResultsDocTemplateLoadHelperBase.FixSpreadsheetSettings(wrapper, tableDataSettings, documentZones, addedZones, viewsToRemove, -1, null);
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns true if this view type is one that displays experiment-specific data.
		/// We ignore view name for these and just pull the existing view out to add to the results
		/// </summary>
		protected bool IsExperimentView(AppViewType viewType)
		{
			return viewType == AppViewType.Graph ||
				viewType == AppViewType.MethodTextView ||
				viewType == AppViewType.DataTableGridView;
		}

		/// <summary>
		/// Returns the id of the existing view in the result matching the type of the given view.
		/// </summary>
		/// <returns>Returns Guid.Empty if there is no view of the same type.</returns>
		Guid FindViewId(IResultsDoc document, IAppViewSettings viewSettings)
		{
			Guid returnValue = Guid.Empty;
			// Only the first view of the type is used, so a document with two graph views always
			// receives the template into the first.
			IAppViewSettings matchingView = FindViewOfType(document, (AppViewType)viewSettings.Type);
			if(matchingView != null)
			{
				returnValue = matchingView.Id;
			}
			return returnValue;
		}

		/// <summary>
		/// Adds the passed in view because it is a new one. The results
		/// doc has no view of that type to load into.
		/// </summary>
		Guid AddView(IResultsDoc document, IAppViewSettings viewSettings, Guid reportViewId)
		{
			Guid id = viewSettings.Id;

			IAppViewSettingsState viewSettingsState = viewSettings as IAppViewSettingsState;
			if(viewSettingsState != null)
			{
				// Clearing the temporary flag keeps the view when the document is saved. The
				// association is set to the id passed in, which is Guid.Empty from the load path.
				viewSettingsState.IsTemporary = false;
				viewSettingsState.AssociatedViewId = reportViewId;
			}

			// And add that view in. It was not found
			document.AddView(viewSettings);
			return id;
		}

		/// <summary>
		/// Returns the settings for the first view in the results with the given
		/// view type. Or null if there is no view of the given type in the results.
		/// </summary>
		IAppViewSettings FindViewOfType(IResultsDoc document, AppViewType viewType)
		{
			return document.Views.FirstOrDefault(view => view.Type == (int)viewType);
		}


		/// <summary>
		/// Private method which reconciles the report view settings template with the current
		/// overlay's main report view (since only overlays contain report view settings).
		/// </summary>
		/// <param name="reportViewSource"></param>
		/// <param name="reportViewTarget"></param>
		void FixReportReferences(ReportViewSettings reportViewSource, ReportViewSettings reportViewTarget, List<ViewAndType> loadedViews, IResultsDoc document, List<Guid> originalModelIds, List<Guid> newModelIds)
		{
			ReportDataSettings sourceReportDataSettings = reportViewSource.DataSettings as ReportDataSettings;
			if (sourceReportDataSettings != null)
			{
				sourceReportDataSettings.OriginalModelIds = originalModelIds;
				sourceReportDataSettings.NewModelIds = newModelIds;

				// In overlay and report documents the blocks are flagged for removal instead of
				// being remapped to loaded views.
				if (document.IsOverlayDoc || document.IsReportDoc)
				{
					sourceReportDataSettings.Blocks_DoRemoveFromReport = true;
				}
				else
				{
					ReplaceViewIdsInBlocks(loadedViews, originalModelIds, newModelIds, sourceReportDataSettings);
				}
			}

			// The settings are copied into the existing report view only when the report view
			// itself is not being loaded, and only when both views are present.
			if (!DoLoadReportView)
			{
				if (reportViewSource != null && reportViewTarget != null)
				{
					CopySettings(reportViewSource, reportViewTarget);
				}
			}
		}

		/// <summary>
		/// Replaces the view IDs in the blocks' view associations.
		/// </summary>
		/// <param name="loadedViews">List of view settings which were loaded.</param>
		/// <param name="reportDataSource">Report data settings.</param>
		private void ReplaceViewIdsInBlocks(List<ViewAndType> loadedViews, List<Guid> originalModelIds, List<Guid> newModelIds, ReportDataSettings reportDataSource)
		{
			foreach (IBlockDefinition<ElementType> block in reportDataSource.Blocks)
			{
				if (block.ViewId != Guid.Empty)
				{
					AppViewType viewType;
					// A block's view is located by its position among views of the same type, not
					// by id, because the views loaded into the document may carry different ids.
					int indexOfType = FindViewInSource(block.ViewId, reportDataSource, out viewType);
					if (indexOfType >= 0)
					{
						// indexOfType needs to point to a view of that type in the list of loaded views.
						Guid newViewId = FindViewAtIndexOfType(indexOfType, viewType, loadedViews);
						// If no loaded view sits at that position the block keeps its old view id.
						if (newViewId != Guid.Empty)
						{
							block.ViewId = newViewId;
						}
					}
				}

				if (block.ElementType == ElementType.Analysis)
				{
					// Analysis blocks carry a model id. The two lists are parallel: the original
					// id at index i maps to the new id at index i. Ids not found are left
					// unchanged.
					int indexOfOriginalModelId = originalModelIds.IndexOf(block.AdditionalId);
					if (indexOfOriginalModelId >= 0)
					{
						block.AdditionalId = newModelIds[indexOfOriginalModelId];
					}
				}
			}
		}

		/// <summary>
		/// Remove all blocks from the report.
		/// </summary>
		private void RemoveReportBlocks(ReportViewSettings reportViewSource)
		{
			ReportDataSettings reportDataSource = reportViewSource.DataSettings as ReportDataSettings;
			if (reportDataSource != null)
			{
				reportDataSource.Blocks.Clear();
			}
		}

		/// <summary>
		/// Finds the index of the type of view, based on the index in its source collection and the view. 
		/// </summary>
		/// <param name="indexOfType">Index of view in collection of its type from report source.</param>
		/// <param name="viewType">The type of the view.</param>
		/// <param name="loadedViews">Collection of views which were loaded into the document.</param>
		/// <returns>Id of the loaded view at that index of its type, or Guid.Empty.</returns>
		private Guid FindViewAtIndexOfType(int indexOfType, AppViewType viewType, List<ViewAndType> loadedViews)
		{
			Guid viewId = Guid.Empty;
			int indexOfTypeInLoaded = 0;

			// Counts only views of the requested type. For example, index 1 for graphs skips the
			// first loaded graph and returns the second, with other types in between ignored.
			foreach (ViewAndType viewAndType in loadedViews)
			{
				if (viewAndType.ViewType == viewType)
				{
					if (indexOfTypeInLoaded == indexOfType)
					{
						viewId = viewAndType.ViewId;
						break;
					}
					++indexOfTypeInLoaded;
				}
			}

			return viewId;
		}

		/// <summary>
		/// Finds the view in the source report data settings which matches that passed in,
		/// then returns the index in the view's type collection memberships in the settings.
		/// </summary>
		/// <param name="viewId">The ID of the view to find in the source.</param>
		/// <param name="reportDataSource">Report data settings from saved file.</param>
		/// <param name="viewType">Out: The view type.</param>
		/// <returns>Zero-based index of the view's type in the base report data settings.</returns>
		private int FindViewInSource(Guid viewId, ReportDataSettings reportDataSource, out AppViewType viewType)
		{
			int indexOfType = -1;
			Dictionary<AppViewType, int> typeCount = new Dictionary<AppViewType, int>();
			viewType = AppViewType.Unknown;

			foreach (ViewAndType viewAndType in reportDataSource.ReportViewsOnly)
			{
				if (typeCount.ContainsKey(viewAndType.ViewType))
				{
					typeCount[viewAndType.ViewType] += 1;
				}
				else
				{
					typeCount[viewAndType.ViewType] = 1;
				}

				if (viewAndType.ViewId == viewId)
				{
					// Zero-based position among views of this type in the saved report. For
					// example, the order graph, table, graph with the match on the second graph
					// gives 1. -1 and Unknown mean no match.
					indexOfType = typeCount[viewAndType.ViewType] - 1;
					viewType = viewAndType.ViewType;
					break;
				}
			}
			return indexOfType;
		}

		/// <summary>
		/// Activate the given view. This is done after all the settings
		/// load and reconcile.
		/// </summary>
		/// <param name="document">Results document which includes the views owned by that document.</param>
		/// <param name="activeViewIndex">-1, or a valid index into the views of the document.</param>
		/// <param name="views">List of views to load into the doc.</param>
		protected override void ActivateView(IResultsDoc document, int activeViewIndex, List<IAppViewSettings> views)
		{
		}

		protected override void FixAnalysisSettings(IAppViewSettings settings)
		{
		}

		public void GenerateNewReportFromTemplate(IResultsDoc document, string fileName, ReportViewSettings reportView = null)
		{
			// Experiment documents, running documents and a null document are ignored without any
			// message.
			if (document != null  && !document.IsExperimentDoc && !document.IsRunning)
			{
				// Show the document, load the new views, display the last report view
				EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(document);
				LoadDocumentTemplate(document, fileName);
				List<IAppViewSettings> displayedViews = document.GetViewsOfType((int)AppViewType.Report);
				if (displayedViews.Count > 0)
				{
					// The last report view is shown, which is assumed to be the one the load just
					// added.
					document.ActiveView = displayedViews[displayedViews.Count - 1];
				}
			}
		}

		private void AddNewTab(AppViewType appViewType, IResultsDoc document)
		{
			IAppViewSettings addedSettings = document.CreateViewSettings(appViewType);
			document.AddView(addedSettings);
			document.ActiveView = addedSettings;
		}

		/// <summary>
		/// Refresh the titles of the views, replacing the existing titles
		/// </summary>
		private void UpdateViewTitles(IResultsDoc document, List<IAppViewSettings> viewsToReconcile)
		{
			foreach (IAppViewSettings viewSettings in viewsToReconcile)
			{
				if(viewSettings.PhysicalView != null)
				{
					// Each view is made active before its title and refresh; the active view
					// therefore ends as the last reconciled view that has a physical view.
					document.ActiveView = viewSettings;
					UpdateGraphTitle(viewSettings.PhysicalView, document);
					viewSettings.PhysicalView.RefreshFromSettings();
				}
			}
		}

		private void UpdateGraphTitle(IAppView physicalView, IResultsDoc document)
		{
			GraphTab graphTab = physicalView as GraphTab;
			if (graphTab != null && graphTab.Graph != null)
			{
				// Rich text titles are kept as they are; plain titles are replaced with the
				// document's display name.
				if (!RichTextHandler.IsRichTextPackage(graphTab.Graph.Title.Text))
				{
					graphTab.Graph.Title.Text = document.DisplayFileName();
				}
			}
		}
	}
}
