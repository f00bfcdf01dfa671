using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using Trios.DocTabs;
using Trios.Reports.Classes.Settings;

namespace Trios.Reports.Classes.Helpers
{
	/// <summary>
	/// This helper class is here to facilitate the Analysis template being saved off.
	/// </summary>
	internal class AnalysisTemplateSaveHelper : ResultsDocTemplateSaveHelperBase
	{
		public const String AnalysisTemplateExtension = ".taant";

		#region Overriding properties

		protected override String FileExtension 
		{
			get 
			{ 
				return AnalysisTemplateExtension; 
			}
		}

		protected override String FileSaveTitle 
		{
			get 
			{ 
				return Properties.Resources.SaveAnalysisTemplateTitle; 
			}
		}

		protected override String FileSaveFilter 
		{
			get 
			{ 
				return Properties.Resources.AnalysisTemplateFilter; 
			}
		}

		/// <summary>
		/// Notification ids reported with the save outcome dialogs.
		/// </summary>
		protected override ushort FileSaveFailNotification 
		{
			get 
			{ 
				return 12662; 
			}
		}

		protected override String FileSaveFailMessage 
		{
			get 
			{ 
				return Properties.Resources.NotifyAnalysisSaveTemplateFailed; 
			}
		}

		protected override ushort FileSaveSuccessNotification 
		{
			get 
			{ 
				return 12663; 
			}
		}

		protected override String FileSaveSuccessMessage 
		{
			get 
			{ 
				return Properties.Resources.NotifyAnalysisSaveTemplate; 
			}
		}

		protected override bool DoIncludePresentationSettings 
		{
			get 
			{ 
				return true; 
			}
		}

		protected override String LastSaveDirectory 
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

		public AnalysisTemplateSaveHelper(MRUListNameOnly mruList) : base(mruList)
		{
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Returns the Last loaded or saved analysis template directory
		/// </summary>
		public static String LastTemplateSaveDirectory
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

		public static bool CanSaveAnalysisTemplate(List<IAppDoc> documents)
		{
			bool returnValue = false;
			// Only a single document qualifies, and it must be a concrete ResultsDoc; otherwise
			// the result is false.
			if (documents.Count == 1)
			{
				ResultsDoc resultsDoc = documents[0] as ResultsDoc;
				if (resultsDoc != null)
				{
					returnValue = CanSaveAnalysisTemplate(resultsDoc);
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Analysis templates can be saved only from a document which is not running, is not an experiment, report or overlay document,
		/// has a report view and where the current user may analyze data
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		public static bool CanSaveAnalysisTemplate(IResultsDoc document)
		{
			// This also requires at least one report view and the current user's analyze data
			// permission. A null document gives false.
			return  document != null && !document.IsRunning 
										&& !document.IsExperimentDoc 
										&& !document.IsReportDoc && !document.IsOverlayDoc
				    					&& document.GetViewsOfType((int)AppViewType.Report).Count > 0
										&& CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.AnalyzeDataSetting);
		}

		public static bool CanSaveAnalysisTemplateActive()
		{
			IResultsDoc resultsDoc = EuphylliaAppWrap.Instance.ActiveDoc as IResultsDoc;

			return CanSaveAnalysisTemplate(resultsDoc);
		}
		
		public void SaveAnalysisTemplateActive()
		{
			IAppDoc document = EuphylliaAppWrap.Instance.ActiveDoc;
			if(document != null)
			{
				SaveAnalysisTemplate(document as IResultsDoc);
			}
		}

		public void SaveAnalysisTemplate(IResultsDoc document)
		{
			bool reportTabCreated = false;
			try
			{
				if(CanSaveAnalysisTemplate(document))
				{
					// This command is expected to add a report tab built from all graph views and
					// make it active; the template is then read from the active view, and that
					// view is removed after saving.
					EuphylliaAppWrap.Instance.HandleCmd(new MenuItemWrapper("NewReportTabFromAllGraphViewsActive"));
					reportTabCreated = true;
					List<IAppViewSettings> viewsToSave = new List<IAppViewSettings>();
					ReportViewSettings reportSettings = document.ActiveView as ReportViewSettings;
					if (reportSettings != null)
					{
						// Flip this setting - allows for saving template to modified values, without modifying the settings
						reportSettings.IsAnalysisTemplate = true;
						reportSettings.UpdateSettings();
						ReportDataSettings reportDataSettings = document.ActiveView.DataSettings as ReportDataSettings;
						if (reportDataSettings != null)
						{
							// For a template, we need to write out the blocks and the views associated with the blocks
							IEnumerable<Guid> viewIds = GetViewsToSave(reportDataSettings);
							// Find the views based on the IDs - add them to the result
							viewsToSave.AddRange(viewIds.Select((Guid entry) =>	FindView(entry, document)).Where((IAppViewSettings view) => view != null));
						}
					}
					SaveDocumentTemplate(document, viewsToSave);

					// Remove the view after the serialization is complete
					reportTabCreated = false;
					document.RemoveView(document.ActiveView);
				}
			}
			catch(Exception ex)
			{
				// Any failure is reported at Info level and is not rethrown, so callers cannot
				// detect that the save failed.
				MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, FileSaveFailNotification, String.Format(Properties.Resources.NotifyAnalysisSaveTemplateFailedNoFileName, ex.Message), ex, true, false);
				if (reportTabCreated)
				{
					document.RemoveView(document.ActiveView);
				}
			}
		}

		/// <summary>
		/// Save all of the documents which would be applicable to this situation - handed in from a file manager view (documents)
		/// </summary>
		/// <param name="documents"></param>
		public void SaveAnalysisTemplate(List<IAppDoc> documents)
		{
			// The check passes only for exactly one document, so this loop saves at most one
			// template.
			if (CanSaveAnalysisTemplate(documents))
			{
				foreach (IAppDoc document in documents)
				{
					ResultsDoc resultsDoc = document as ResultsDoc;	// Save only extracts ResultsDoc from the list
					if(resultsDoc != null)
					{
						SaveAnalysisTemplate(resultsDoc);
					}
				}
			}
		}

		protected override bool CanSaveTemplate(IResultsDoc document)
		{
			return CanSaveAnalysisTemplate(document);
		}

		protected override bool CanSaveTemplate(List<IAppDoc> documents)
		{
			return CanSaveAnalysisTemplate(documents);
		}
		#endregion

		#region Private/protected/internal methods

		/// <summary>
		/// Returns the settings for the view with the specified id, searching visible views first and then hidden views.  If not located, returns null
		/// </summary>
		/// <param name="viewId"></param>
		/// <param name="document"></param>
		/// <returns></returns>
		private IAppViewSettings FindView(Guid viewId, IResultsDoc document)
		{
			IAppViewSettings returnValue = null;
			// Visible views are searched first, so if an id appears in both lists the visible view
			// wins.
			returnValue = FindViewSettings(viewId, document.Views);
			if (returnValue == null)
			{
				returnValue = FindViewSettings(viewId, document.HiddenViews);
			}
			return returnValue;
		}

		/// <summary>
		/// Returns the first view which matches the view ID passed in, in the collection of the views given (visible views vs hidden views)
		/// </summary>
		/// <param name="viewId">view id to match</param>
		/// <param name="views">potentially visible or hidden collection of views</param>
		/// <returns></returns>
		private static IAppViewSettings FindViewSettings(Guid viewId, IEnumerable<IAppViewSettings> views)
		{
			IAppViewSettings returnValue = null;
			foreach (IAppViewSettings view in views)
			{
				if (view.Id == viewId)
				{
					returnValue = view;
					break;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Returns a list of the distinct view ids associated with blocks on the current report
		/// </summary>
		/// <param name="reportDataSettings">This is the data settings of the report - a low level list of zones, and collections of blocks</param>
		/// <returns></returns>
		private IEnumerable<Guid> GetViewsToSave(ReportDataSettings reportDataSettings)
		{
			List<Guid> returnValue = new List<Guid>();
			foreach (IBlockDefinition<Enums.ElementType> block in reportDataSettings.Blocks)
			{
				// Get the view information
				if (block.ViewId != Guid.Empty)
				{
					// Several blocks can point at the same view; each view id is kept only once so
					// the view is written a single time.
					if (!returnValue.Contains(block.ViewId))
					{
						returnValue.Add(block.ViewId);
					}
				}
			}
			return returnValue;
		}

		#endregion


	}
}
