/*
 * Carries out script requests against the running application through EuphylliaAppWrap.Instance:
 * it toggles the script handler's UI lock, shows the Script ribbon context, prints the active view
 * to PDF and acts on a document's views. The report methods all go through GetReportTab, which
 * picks the first view of the document whose physical view is a ReportTab. When the document has
 * no such view they return false, so a script can tell a missing report from success. Environment
 * settings are passed on to the instrument only when it implements
 * IHasAutoPilotEnvironmentSettings. Its only own state is the single instance and the PythonPath
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using CalroVex.Utils;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.Common.PublicInterfaces.Core.Enums;
using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;
using CalroVex.Common.PublicInterfaces.Reports.View.Enums;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.CommonComponents.UI;

using Trios.DocTabs;
using AppViewType = CalroVex.Utils.AppViewType;

namespace Trios.PyThunkHelpers
{
	/// <summary>
	/// Application-level operations for scripts: UI enable state, the AutoPilot ribbon, report
	/// building and PDF printing, view removal and the parameter views.
	/// </summary>
	internal class TriosAppHelper : IAppHelper
	{
		#region Private data
		private static TriosAppHelper _instance;
		#endregion

		#region construction
		protected TriosAppHelper()
		{
		}

		/// <summary>
		/// Creates the instance on the first call and returns that same one afterwards; the
		/// constructor is protected, so this is how callers get one.
		/// </summary>
		public static TriosAppHelper Instance()
		{
			if (_instance == null)
				_instance = new TriosAppHelper();
			return _instance;
		}
		#endregion

		#region IAppHelper

		/// <summary>
		/// With no script handler the call does nothing, and UIEnabled then reports true because a
		/// missing handler counts as not disabled.
		/// </summary>
		public void SetUIEnabled(bool bEnabled)
		{
			if (EuphylliaAppWrap.Instance.ScriptHandler != null)
				EuphylliaAppWrap.Instance.ScriptHandler.DisableUI = !bEnabled;
		}

		public bool UIEnabled => !(EuphylliaAppWrap.Instance.ScriptHandler?.DisableUI ?? false);

		public void SetAutoPilotRibbon()
		{
			EuphylliaAppWrap.Instance.ShowRibbonContext("Script");
		}

		/// <summary>
		/// The application's menu command names.
		/// </summary>
		public List<string> MenuCmdList
		{
			get
			{
				// Reflects over the public static fields of the MenuCmdList class and keeps only
				// string constants, so each read builds a fresh list of their values; static
				// readonly fields and non-string constants are left out.
				return typeof(CalroVex.Utils.MenuCmdList)
					.GetFields(BindingFlags.Public | BindingFlags.Static)
					.Where(f => f.IsLiteral && f.FieldType == typeof(string))
					.Select(f => (string)f.GetRawConstantValue())
					.ToList();
			}
		}

		public bool BuildReport(string templateFileName, IAppDoc doc)
		{
			ReportTab report = GetReportTab(doc);
			if (report == null)
				return false;
			report.LoadTextTemplate(templateFileName);
			return true;
		}

		public bool PrintPDFToFile(string pdfFileName)
		{
			IPrintableView view = EuphylliaAppWrap.Instance.ActiveView as IPrintableView;
			if (view == null)
				return false;
			return EuphylliaAppWrap.Instance.PrintToPDF(pdfFileName, view);
		}

		public bool AddReportText(string reportText, IAppDoc doc)
		{
			ReportTab report = GetReportTab(doc);
			if (report == null)
				return false;
			report.InsertText(reportText, InsertTextLocation.IP);
			return true;
		}

		public bool ApplyReportFormat(Align alignment, string fontFamily, int fontSize, bool isBold,
			bool isItalic, bool isStrikeout, bool isSubscript, bool isSuperscript,
			bool isUnderline, string textBackColor, string textColor, IAppDoc doc)
		{
			ReportTab report = GetReportTab(doc);
			if (report == null)
				return false;
			report.ApplyFormat(alignment, fontFamily, fontSize, isBold, isItalic, isStrikeout, isSubscript, isSuperscript, isUnderline, textBackColor, textColor);
			return true;
		}

		public bool InsertReportToken(IAppDoc doc, ReportToken iToken)
		{
			ReportTab report = GetReportTab(doc);
			if (report == null || iToken == ReportToken.None)
				return false;
			// The token reaches the report as its numeric enum value; ReportToken.None is refused
			// above, so it is never inserted.
			report.InsertElement((long)iToken);
			return true;
		}

		public bool RemoveViewType(IAppDoc doc, AppViewType viewType)
		{
			AppDocBase appDoc = doc as AppDocBase;
			if (appDoc == null)
				return false;
			bool removed = false;
			// Every view of the type is passed to RemoveView. The result is true if at least one
			// removal succeeded, and false when there is no such view or none was removed.
			foreach (IAppViewSettings view in appDoc.GetViewsOfType((int)viewType))
			{
				removed |= appDoc.RemoveView(view);
			}
			return removed;
		}

		/// <summary>
		/// The visible parameters of a parameter view, by section: each section header starts a
		/// new inner dictionary of parameter name to value.
		/// </summary>
		public Dictionary<string, Dictionary<string, string>> HandleParameterView(IAppViewSettings settings)
		{
			var result = new Dictionary<string, Dictionary<string, string>>();
			ISimpleRunTabParameters parameterView = settings?.PhysicalView as ISimpleRunTabParameters;
			if (parameterView == null)
				return result;

			Dictionary<string, string> section = null;
			// A parameter that comes before any header goes into the section keyed by the empty
			// string. Example: A, header H1, B, C gives { "": {A}, "H1": {B, C} }. A repeated
			// header name reuses its existing dictionary, and a header with a null name also maps
			// to the empty key. When a parameter name repeats in one section, the last value is
			// kept.
			foreach (ParameterInformation parameter in parameterView.GetVisibleParameters(ParameterInformationExportMode.OriginalText))
			{
				if (parameter.IsSectionHeader || section == null)
				{
					string sectionName = parameter.IsSectionHeader ? parameter.Name ?? string.Empty : string.Empty;
					if (!result.TryGetValue(sectionName, out section))
					{
						section = new Dictionary<string, string>();
						result[sectionName] = section;
					}
					if (parameter.IsSectionHeader)
						continue;
				}
				// Parameters with no name are skipped because a null dictionary key would throw.
				if (parameter.Name != null)
					section[parameter.Name] = parameter.Value;
			}
			return result;
		}

		/// <summary>
		/// The script output window, which receives the scripts' text.
		/// </summary>
		public ITextOutSinkHelper TriosTextOutSinkHelper => EuphylliaAppWrap.Instance.FindToolWindow("ScriptOutputControl") as ITextOutSinkHelper;

		public string PythonPath { get; set; }

		#endregion

		#region IHasAutoPilotEnvironmentSettings

		public bool TryCreateEnvironmentSettingList(string category, out IReadOnlyDictionary<string, string> settingsDisplayText)
		{
			// An instrument without this interface gives false and a null dictionary rather than
			// an exception.
			if (EuphylliaAppWrap.Instance.Instrument is IHasAutoPilotEnvironmentSettings instrument)
				return instrument.TryCreateEnvironmentSettingList(category, out settingsDisplayText);
			settingsDisplayText = null;
			return false;
		}

		public bool TryGetEnvironmentSetting(string category, string key, out string value)
		{
			if (EuphylliaAppWrap.Instance.Instrument is IHasAutoPilotEnvironmentSettings instrument)
				return instrument.TryGetEnvironmentSetting(category, key, out value);
			value = null;
			return false;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// The first report view of the document, or null when it has none.
		/// </summary>
		private static ReportTab GetReportTab(IAppDoc doc)
		{
			AppDocBase appDoc = doc as AppDocBase;
			if (appDoc == null)
				return null;
			return appDoc.GetViewsOfType((int)AppViewType.Report)
				.Select(v => v.PhysicalView as ReportTab)
				.FirstOrDefault(r => r != null);
		}

		#endregion
	}
}
