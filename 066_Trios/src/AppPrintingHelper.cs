/*
 * Routes the host application's print, PDF, export and save-report menu commands to the active
 * view or report tab. HandleCmd picks a private handler by command string. Each handler checks
 * that the view can print, and some also save a dirty document while Guardian is active. It then
 * asks for a file name through a wrapped SaveFileDialog and hands the work to the view, the report
 * tab or a lazily created NovaPDFHelper. Every dialog-bearing step is bracketed by
 * OnModalFormShown/OnModalFormClosed in try/finally so the modal-form helper stays balanced on
 * failure. The folder used for each export is stored in user preferences so the next prompt starts
 * there.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Documents;
using System.Windows.Forms;
using CalroVex;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.PdfPrinting;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.Utils;
using Trios.DocTabs;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Trios
{
    internal class AppPrintingHelper : IPdfPrinter
	{
		/// <summary>
		/// Backing field for _pdfPrinter; stays null until the first PDF print needs it.
		/// </summary>
		private NovaPDFHelper _pdfPrinterValue;

		private IDocViewApp App { get; }

		private ModalFormCounter ModalFormHelper { get; }

		/// <summary>
		/// Lazily creates one shared NovaPDFHelper on first use. Because the instance is reused,
		/// every caller sets DoAppend itself before printing, so an earlier append request does not
		/// carry over.
		/// </summary>
		private NovaPDFHelper _pdfPrinter
		{
			get
			{
				if (_pdfPrinterValue == null)
				{
					_pdfPrinterValue = new NovaPDFHelper(EuphylliaAppWrap.Instance) { DoAppend = false };
				}
				return _pdfPrinterValue;
			}
		}

		/// <summary>
		/// Optional overrides for the two output folders; an empty value makes the matching
		/// property fall back to its default under the application data directory.
		/// </summary>
		private string _directoryPdf = string.Empty;
		private string _directoryReports = string.Empty;

		public AppPrintingHelper(IDocViewApp app, ModalFormCounter modalFormHelper)
		{
			App = app;
			ModalFormHelper = modalFormHelper;
		}

		#region "Directories"

		/// <summary>
		/// Returns the override when set, else DataDirectory\Data\Reports. The default is
		/// recomputed on every get and not stored, so assigning an empty string restores it. A
		/// failure to create the folder is swallowed and the path is still returned.
		/// </summary>
		public string DirectoryReports
		{
			get
			{
				string directory = _directoryReports;

				if (string.IsNullOrEmpty(directory))
				{
					directory = Path.Combine(EuphylliaAppWrap.Instance.DataDirectory, "Data\\Reports");
					if (!Directory.Exists(directory))
					{
						// Creation failure is ignored so that reading the setting never throws; a
						// later dialog or export simply meets the missing folder.
						try
						{
							Directory.CreateDirectory(directory);
						}
						catch
						{
						}
					}
				}
				return directory;
			}
			set { _directoryReports = value; }
		}

		/// <summary>
		/// Same scheme as DirectoryReports but for DataDirectory\Data\PDF; used as the fallback PDF
		/// folder when the user preference is unset.
		/// </summary>
		public string DirectoryPdf
		{
			get
			{
				string directory = _directoryPdf;

				if (string.IsNullOrEmpty(directory))
				{
					directory = Path.Combine(EuphylliaAppWrap.Instance.DataDirectory, "Data\\PDF");
					if (!Directory.Exists(directory))
					{
						try
						{
							Directory.CreateDirectory(directory);
						}
						catch
						{
						}
					}
				}
				return directory;
			}
			set { _directoryPdf = value; }
		}

		#endregion

		#region "AppCommandHandler"

		/// <summary>
		/// Claims only SaveAsReportView and forces it visible but disabled and unchecked. Returning
		/// true stops other handlers from changing it; any other command returns false and is left
		/// alone.
		/// </summary>
		public bool TweakMenuItem(MenuItemWrapper mi)
		{
			// Check whether We have handled this message and don't let 
			// anyone else handle it. 
			bool handled = false;
			if (mi.MenuCmd == "SaveAsReportView")
			{
				mi.Enabled = false;
				mi.Checked = false;
				mi.Visible = true;
				handled = true;
			}
			return handled;
		}

		/// <summary>
		/// Maps a menu command string to its handler and returns true when the command was
		/// recognised, even if the handler then did nothing because no printable view exists.
		/// Unknown commands return false so the caller can pass them on.
		/// </summary>
		public bool HandleCmd(MenuItemWrapper mi)
		{
			bool handled = true;
			switch (mi.MenuCmd)
			{
				//print
				case "FilePrintPDF":
					PrintPdfActiveView(false);
					break;
				case "FilePrintPDFCurrentName":
					PrintPdfActiveView(true);
					break;
				case "FilePrintPDFAllViews":
					PrintPdfAllViews();
					break;
				case "FilePrint":
					PrintActiveView(true);
					break;
				case "FilePrintNoDialog":
					PrintActiveView(false);
					break;
				case "FilePrintPreview":
					PrintPreviewActiveView();
					break;
				case "FilePrintPageSetup":
					PrintPageSetupActiveView();
					break;

				case "FileExportMSWordJelly":
					ExportReportToMsWord();
					break;

				case "FileExportReportTextJelly":
					ExportReportToPlainText();
					break;

				case "SaveAsReportView":
					SaveAsReportView();
					break;
				case "SaveReportView":
					SaveReportView();
					break;
				case "SaveNonEmbeddedReports":
					SaveNonEmbeddedReports();
					break;
				default:
					handled = false;
					break;
			}

			return handled;
		}

		/// <summary>
		/// Public entry that prints the active view to the given file without appending. A null
		/// name makes the worker derive the PDF path from the document's own file name.
		/// </summary>
		public void PrintPdfActiveView(string fileName)
		{
			PrintPdf(false, fileName, false);
		}

		public void PrintPdfAllViews(string fileName)
		{
		}

		/// <summary>
		/// This function handles and bypasses the usual edit-then-save behavior while the App is running in headless mode
		/// with Guardian active. The reason is because this function is not going to be called from the UI, so we need an
		/// independent behavior that currently bypasses modifying the doc to see what's in progress using Results Preview,
		/// then having to Save. The purpose of the behavior being bypassed is to allow direct printout of updated results
		/// in one-shot, E.g., over REST, calling the App API with command line argument "PrintPdfAllViews".
		/// </summary>
		/// <param name="activeView"></param>
		/// <returns>True if no problem, False if problem with saving file.</returns>
		private bool CheckSavedIfGuardianActive(IAppView activeView)
		{
			// Defaults to true so that printing proceeds when Guardian is absent or inactive, or
			// the document is clean. It becomes false only when the required save fails, which
			// blocks the caller from printing.
			bool retVal = true;
			if (MainApp.App.Guardian != null && ((IGuardianOverrides)MainApp.App.Guardian).Active)
			{
				if (((IDirty)activeView.Doc).Dirty)
				{
					retVal = (MainApp.App as IDocViewApp).DocumentManager.Save(activeView.Doc, out _);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Prints the active view, with or without the print dialog. It needs both a successful
		/// Guardian save check and a default printer. Invalid-printer errors get their own message;
		/// any other exception is reported as a general print failure.
		/// </summary>
		private void PrintActiveView(bool doShowDialog)
		{
			try
			{
				IAppView activeView = App.ActiveView;
				if(activeView != null && activeView.CanPrint)
				{
					if (CheckSavedIfGuardianActive(activeView) && CheckPrinterSelected())
					{
						// Shown/Closed are paired through finally so the modal count is restored
						// even when Print throws.
						ModalFormHelper.OnModalFormShown();
						try
						{
							activeView.Print(doShowDialog);
						}
						finally
						{
							ModalFormHelper.OnModalFormClosed();
						}
					}
				}
			}
			catch (InvalidPrinterException ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Error, 10550, Properties.Resources.InvalidPrinter, ex);
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Error, 10551, Properties.Resources.PrintFailed, ex);
			}
		}

		/// <summary>
		/// Preview runs the Guardian save check but not the default-printer check, unlike Print and
		/// Page Setup.
		/// </summary>
		private void PrintPreviewActiveView()
		{
			try
			{
				IAppView activeView = App.ActiveView;
				if(activeView != null && activeView.CanPrint)
				{
					if (CheckSavedIfGuardianActive(activeView))
					{
						ModalFormHelper.OnModalFormShown();
						try
						{
							App.ActiveView.PrintPreview();
						}
						finally
						{
							ModalFormHelper.OnModalFormClosed();
						}
					}
				}
			}
			catch (InvalidPrinterException ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Error, 10550, Properties.Resources.InvalidPrinter, ex);
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Error, 10552, Properties.Resources.PrintPreviewFailed, ex);
			}
		}

		/// <summary>
		/// Page setup checks for a default printer but does not save the document, because nothing
		/// is printed.
		/// </summary>
		private void PrintPageSetupActiveView()
		{
			try
			{
				IAppView activeView = App.ActiveView;
				if(activeView != null && activeView.CanPrint)
				{
					if (CheckPrinterSelected())
					{
						ModalFormHelper.OnModalFormShown();
						try
						{
							App.ActiveView.PageSetup();
						}
						finally
						{
							ModalFormHelper.OnModalFormClosed();
						}
					}
				}
			}
			catch (InvalidPrinterException ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Error, 10550, Properties.Resources.InvalidPrinter, ex);
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Error, 10553, Properties.Resources.PageSetupFailed, ex);
			}
		}

		// A quick check so we get a sensible err message, asking the user to select a printer
		// rather than just getting "no printing happens"
		private bool CheckPrinterSelected()
		{
			// Returns true only when a non-empty default printer name is found. An empty name
			// shows an error dialog; an exception while querying is logged without a dialog. Both
			// cases return false.
			bool printerSelected = false;
			try
			{
				string defaultPrinter = PrintHelper.GetDefaultPrinterName();
				if (string.IsNullOrEmpty(defaultPrinter))
				{
					MainAppNotify.NotifyDialog(NotificationLevel.Error, 10549, Properties.Resources.NoPrinter, null, false, false);
				}
				else
				{
					printerSelected = true;
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10548, Properties.Resources.FailedGetPrinter, ex, true);
			}
			return printerSelected;
		}

		/// <summary>
		/// Save: reuses the report tab's last native file name when it has one, otherwise behaves
		/// like Save As.
		/// </summary>
		private void SaveReportView()
		{
			if(App.ActiveView != null && App.ActiveView.CanPrint)
			{
				ModalFormHelper.OnModalFormShown();
				try
				{
					ExportNativeReportSave(Properties.Resources.NativeFileExtension, Properties.Resources.NativeFileDialogFilter, new List<ExportType> { ExportType.Native });
				}
				finally
				{
					ModalFormHelper.OnModalFormClosed();
				}
			}
		}

		/// <summary>
		/// Save As: always prompts for a native-format file name for the active report view.
		/// </summary>
		private void SaveAsReportView()
		{
			if(App.ActiveView != null && App.ActiveView.CanPrint)
			{
				ModalFormHelper.OnModalFormShown();
				try
				{
					ExportReport(Properties.Resources.NativeFileExtension, Properties.Resources.NativeFileDialogFilter, new List<ExportType> { ExportType.Native });
				}
				finally
				{
					ModalFormHelper.OnModalFormClosed();
				}
			}
		}

		/// <summary>
		/// Public Save As for a given results document. It goes through the ExportReport overload
		/// that searches the document's own views for a report tab. It returns true only when an
		/// export actually ran, and false when the document has no printable active view.
		/// </summary>
		public bool SaveAsReportView(ResultsDoc doc, string fileName = null)
		{
			bool success = false;
			if (!(doc.ActivePhysicalView is null) && doc.ActivePhysicalView.CanPrint)
			{
				ModalFormHelper.OnModalFormShown();
				try
				{
					success = ExportReport(Properties.Resources.NativeFileExtension, Properties.Resources.NativeFileDialogFilter, new List<ExportType> { ExportType.Native }, doc, fileName);
				}
				finally
				{
					ModalFormHelper.OnModalFormClosed();
				}
			}
			return success;
		}

		/// <summary>
		/// The filter order (DOCX then DOC) must match the order of exportTypes, because the chosen
		/// 1-based filter index selects the export type.
		/// </summary>
		private void ExportReportToMsWord()
		{
			if(App.ActiveView != null && App.ActiveView.CanPrint)
			{
				ModalFormHelper.OnModalFormShown();
				try
				{
					ExportReport(Properties.Resources.DOCXExtension, Properties.Resources.WordXFileOpenSearchString + "|" + Properties.Resources.WordFileOpenSearchString, new List<ExportType> { ExportType.WordDocX, ExportType.WordDocument });
				}
				finally
				{
					ModalFormHelper.OnModalFormClosed();
				}
			}
		}

		private void ExportReportToPlainText()
		{
			if(App.ActiveView != null && App.ActiveView.CanPrint)
			{
				ModalFormHelper.OnModalFormShown();
				try
				{
					ExportReport(Properties.Resources.TextfileExtension, Properties.Resources.TextFileSaveAsFilter, new List<ExportType> { ExportType.Text });
				}
				finally
				{
					ModalFormHelper.OnModalFormClosed();
				}
			}
		}

		/// <summary>
		/// Save with same filename, or Save As if no filename
		/// </summary>
		/// <param name="initialExtension"></param>
		/// <param name="filter"></param>
		/// <param name="exportTypes"></param>
		private void ExportNativeReportSave(string initialExtension, string filter, List<ExportType> exportTypes)
		{
			// Does nothing when the active view is not a report tab.
			IReportTab repTab = App.ActiveView as IReportTab;
			if (repTab is null)
				return;
			if(repTab.LastNativeFilename is null)
			{
				ExportReport(initialExtension, filter, exportTypes);
			}
			else
			{
				ExportReport(initialExtension, filter, exportTypes, repTab.LastNativeFilename);
			}
		}

		/// <summary>
		/// Exports the report tab of the given document, or of the active view when doc is null.
		/// With no name it prompts, and the dialog's 1-based filter index picks exportTypes[index -
		/// 1]. For example, in SaveNonEmbeddedReports choosing the third filter gives
		/// ExportType.WordDocX. A supplied name is accepted only for a single export type; with
		/// more types nothing happens. Errors are reported as a PDF print failure.
		/// </summary>
		private void ExportReport(string initialExtension, string filter, List<ExportType> exportTypes, string fileName = null, IAppDoc doc = null)
		{
			try
			{
				int filterIndex = 1; // Start filterIndex at 1 (from Microsoft<tm>)
				bool doContinue = false;
				IReportTab repTab = doc == null ? App.ActiveView as IReportTab : doc.ActivePhysicalView as IReportTab;
				if (repTab is null)
					return;

				if (fileName == null)
				{
					// The starting folder is the stored report-documents preference, falling back
					// to DirectoryReports when unset.
					doContinue = PromptReportFileName((string)MainApp.App.Prefs.GetUserSetting(PreferencesText.ReportDocuments, PreferencesText.Directory, DirectoryReports), initialExtension, filter, out fileName, ref filterIndex);
				}
				else
				{
					// We only attempt ExportReport from above with the full fileName known AND from Another App (e.g. VMB) ==> only 1 exportType in that case.
					// Special handling of single-type exports w/ potentially-known fileName:
					// 1) Prohibit mixup of appending extension for single-type export w/ full fileName known to Another App (e.g. VMB).
					if (!string.IsNullOrEmpty(fileName) && (exportTypes.Count <= 1))
					{
						doContinue = true;
						filterIndex = 1;
					}
				}

				if(doContinue)
				{
					// PDF is produced through the PDF printer for the active view rather than
					// through repTab.Export.
					if (exportTypes[filterIndex - 1] == ExportType.Pdf)
					{
						PrintPdf(false, fileName, false);
					}
					else
					{
						repTab.Export(exportTypes[filterIndex - 1], fileName);
					}
					// Logging only happens when the document is a ResultsDoc; otherwise the cast
					// gives null and LogReportExport returns at once.
					LogReportExport(exportTypes[filterIndex - 1], fileName, (doc ?? App.ActiveDoc) as ResultsDoc);
					
					// If the directory still exists, fix initial dir for New exports.
					string dirName = Path.GetDirectoryName(fileName);
					if (dirName != null)
					{
						if (Directory.Exists(dirName)) // should exist.
						{
							MainApp.App.Prefs.SetUserSetting(PreferencesText.ReportDocuments, PreferencesText.Directory, dirName);
						}
					}
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Error, 10554, Properties.Resources.PrintPdfFailed, ex);
			}
		}

		/// <summary>
		/// Same flow as the other overload, but the report tab is taken from the given document's
		/// views rather than the active view. Because ResultsDoc comes before fileName here, calls
		/// that pass a ResultsDoc positionally resolve to this bool overload. It returns true after
		/// an export, and false when no tab is found, the prompt is cancelled, the name is refused,
		/// or an exception was reported.
		/// </summary>
		private bool ExportReport(string initialExtension, string filter, List<ExportType> exportTypes, ResultsDoc doc, string fileName = null)
		{
			try
			{
				int filterIndex = 1; // Start filterIndex at 1 (from Microsoft<tm>)
				bool doContinue = false;

				IReportTab repTab = null;
				// Generate report for correct document not just for the selected document view
				foreach (IAppViewSettings view in doc.Views)
				{
					if (view == null)
					{
						continue;
					}
					else
					{
						ReportTab fond = view.PhysicalView as ReportTab;
						if (fond == null)
						{
							continue;
						}
						else
						{
							if (fond.Doc != doc)
							{
								continue;
							}
							else
							{
								repTab = fond;
								break;
							}
						}
					}
				}
				if (repTab is null)
					return false;

				if (fileName == null)
				{
					doContinue = PromptReportFileName((string)MainApp.App.Prefs.GetUserSetting(PreferencesText.ReportDocuments, PreferencesText.Directory, DirectoryReports), initialExtension, filter, out fileName, ref filterIndex);
				}
				else
				{
					// We only attempt ExportReport from above with the full fileName known AND from Another App (e.g. VMB) ==> only 1 exportType in that case.
					// Special handling of single-type exports w/ potentially-known fileName:
					// 1) Prohibit mixup of appending extension for single-type export w/ full fileName known to Another App (e.g. VMB).
					if (!string.IsNullOrEmpty(fileName) && (exportTypes.Count <= 1))
					{
						doContinue = true;
						filterIndex = 1;
					}
				}

				if (doContinue)
				{
					if (exportTypes[filterIndex - 1] == ExportType.Pdf)
					{
						PrintPdf(false, fileName, false);
					}
					else
					{
						repTab.Export(exportTypes[filterIndex - 1], fileName);
					}
					LogReportExport(exportTypes[filterIndex - 1], fileName, doc);

					// If the directory still exists, fix initial dir for New exports.
					string dirName = Path.GetDirectoryName(fileName);
					if (dirName != null)
					{
						if (Directory.Exists(dirName)) // should exist.
						{
							MainApp.App.Prefs.SetUserSetting(PreferencesText.ReportDocuments, PreferencesText.Directory, dirName);
						}
					}
				}
				return doContinue;
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Error, 10554, Properties.Resources.PrintPdfFailed, ex);
				return false;
			}
		}

		/// <summary>
		/// Records Word, PDF and text exports in the document's results log and sends the same text
		/// as an information notice. Native and any other types return without logging, as does a
		/// null document.
		/// </summary>
		private static void LogReportExport(ExportType exportType, string fileName, ResultsDoc resultsDoc)
		{
			if (resultsDoc is null) return;
			ushort logCode;
			string logText;
			switch (exportType)
			{
				case ExportType.WordDocX:
				case ExportType.WordDocument:
					logCode = 12186;
					logText = string.Format(Properties.Resources.ResultsLogExportToWord, fileName);
					break;
				case ExportType.Pdf:
					logCode = 12187;
					logText = string.Format(Properties.Resources.ResultsLogExportToPdf, fileName);
					break;
				case ExportType.Text:
					logCode = 12188;
					logText = string.Format(Properties.Resources.ResultsLogExportToText, fileName);
					break;
				default:
					return;
			}
			resultsDoc.AddResultsLogRecord(ResultsLogItemType.Results, logCode, logText, "");
			MainAppNotify.NotifyNoDialog(NotificationLevel.Information, 12652, logText);
		}

		/// <summary>
		/// Builds the default name from the active document's file name without extension, trimmed,
		/// plus initialExtension. For example, with an initialExtension of ".txt", "Run 7 .tdoc"
		/// becomes "Run 7.txt". Success requires OK and no Cancel in the existing-file prompt.
		/// selectedFilter is updated on OK so the caller can map it to an export type.
		/// </summary>
		private bool PromptReportFileName(string initialDirectory, string initialExtension, string filter, out string fileName, ref int selectedFilter)
		{
			bool success = false;
			fileName = null;

			string defaultFileName = Path.GetFileNameWithoutExtension(((IAppDocMain)App.ActiveDoc).FileName).Trim() + initialExtension;
			var filterIndex = selectedFilter;
			using (var dialogSentinel = DialogWrapper.CreateFromCommonDialog<SaveFileDialog>(new SaveFileDialog
					{
						FileName = defaultFileName,
						InitialDirectory = initialDirectory,
						Filter = filter,
						FilterIndex = filterIndex,
						RestoreDirectory = false,
						OverwritePrompt = false
					}))
			{
				ModalFormHelper.OnModalFormShown();
				try
				{
					// The first lambda reads the chosen name and filter index from the dialog. The
					// second supplies a result from the registered default-result provider, which
					// the sentinel can use in place of user input.
					var (dlgResult, (fName, filtIndex)) = dialogSentinel.ShowDialog(
						(result, dlg) => (dlg.FileName, dlg.FilterIndex),
						() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_AppPrintingHelper_GetReportFileNameAndFilterIndex(initialDirectory, defaultFileName, filterIndex));

					if (dlgResult == DialogResult.OK)
					{
						selectedFilter = filtIndex;
						// Starts as No so that a new file is treated like an overwrite.
						// File.Delete on a missing path does not throw, so the delete below is
						// harmless then.
						DialogResult overWriteResults = DialogResult.No;
						if (File.Exists(fName))
						{
							using (var fNotify = new FileAppendOverwriteorCancel())
							{
								overWriteResults = fNotify.ShowDialog(EuphylliaAppWrap.Instance.MainForm);
							}
						}
						success = overWriteResults != DialogResult.Cancel;
						fileName = fName;
						CheckParameter.ForNull(fileName);
						// No from the append/overwrite/cancel prompt means overwrite, so the old
						// file is removed. Yes keeps the existing file and still returns success.
						if (overWriteResults == DialogResult.No)
						{
							File.Delete(fileName);
						}
					}
				}
				finally
				{
					ModalFormHelper.OnModalFormClosed();
				}
			}
			return success;
		}

		/// <summary>
		/// With useCurrentFileName the prompt is skipped and the PDF goes next to the document. For
		/// example, C:\runs\a.tdoc becomes C:\runs\a.pdf.
		/// </summary>
		private void PrintPdfActiveView(bool useCurrentFileName)
		{
			IAppView activeView = App.ActiveView;
			if (activeView != null && activeView.CanPrint)
			{
				if (CheckSavedIfGuardianActive(activeView))
				{
					ModalFormHelper.OnModalFormShown();
					try
					{
						PrintPdf(false, useCurrentFileName);
					}
					finally
					{
						ModalFormHelper.OnModalFormClosed();
					}
				}
			}
		}

		/// <summary>
		/// Needs only an active document; the per-view print and Guardian checks happen inside
		/// PrintAllViewsToPDF.
		/// </summary>
		private void PrintPdfAllViews()
		{
			if (App.ActiveDoc != null)
			{
				ModalFormHelper.OnModalFormShown();
				try
				{
					PrintPdf(true);
				}
				finally
				{
					ModalFormHelper.OnModalFormClosed();
				}
			}
		}

		/// <summary>
		/// Prompts for a PDF name unless useCurrentFileName is set, in which case fileName stays
		/// null and the worker derives it. The PDF folder preference is updated only after a
		/// prompted export, and only if that folder still exists.
		/// </summary>
		private void PrintPdf(bool allViews, bool useCurrentFileName = false)
		{
			try
			{
				string fileName = null;
				bool doAppend = false;

				var doContinue = useCurrentFileName || PromptPdfFileName((string)MainApp.App.Prefs.GetUserSetting(PreferencesText.PDFDocuments, PreferencesText.Directory, DirectoryPdf), out fileName, out doAppend);

				if (doContinue)
				{
					PrintPdf(allViews, fileName, doAppend);

					if (!useCurrentFileName)
					{
						// If the directory still exists, fix initial dir for New exports.
						string dirName = Path.GetDirectoryName(fileName);
						if (dirName != null)
						{
							if (Directory.Exists(dirName)) // should exist.
							{
								MainApp.App.Prefs.SetUserSetting(PreferencesText.PDFDocuments, PreferencesText.Directory, dirName);
							}
						}
					}

				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Error, 10554, Properties.Resources.PrintPdfFailed, ex);
			}
		}

		/// <summary>
		/// Prints any printable view to a PDF without appending. An empty or null name opens a
		/// plain PDF save dialog; cancelling it prints nothing.
		/// </summary>
		public void PrintPdf(CalroVex.Common.PublicInterfaces.Utils.Interfaces.IPrintableView view, string fileName = "")
		{
			if (string.IsNullOrEmpty(fileName))
			{
				var saveNvDialog = new SaveFileDialog();
				saveNvDialog.Filter = "PDF document (*.pdf)|*.pdf";
				using (var dialogSentinel = DialogWrapper.CreateFromCommonDialog(saveNvDialog))
				{
					DialogResult result = dialogSentinel.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_AppPrintingHelper_GetPrintPdfResponse());
					if (result == DialogResult.OK)
					{
						_pdfPrinter.DoAppend = false;
						_pdfPrinter.PrintToPDF(saveNvDialog.FileName, view);
					}
				}
			}
			else
			{
				_pdfPrinter.DoAppend = false;
				_pdfPrinter.PrintToPDF(fileName, view);
			}
		}

		/// <summary>
		/// Worker for the PDF commands. For a single view it needs a printable active view and a
		/// passing Guardian save check, and a null name becomes the document file name with a .pdf
		/// extension. For all views it hands off to PrintAllViewsToPDF. A success notice naming the
		/// file follows; exceptions are reported as a PDF print failure.
		/// </summary>
		private void PrintPdf(bool allViews, string fileName, bool doAppend)
		{
			try
			{
				if (!allViews)
				{
					IAppView activeView = App.ActiveView;
					if (activeView != null && activeView.CanPrint)
					{
						if (CheckSavedIfGuardianActive(activeView))
						{
							if(fileName == null)
							{
								fileName = Path.ChangeExtension(((IAppDocMain)activeView.Doc).FileName, "pdf");
							}
							// The shared helper's DoAppend is set from the caller's choice, which
							// comes from the existing-file prompt when the user picked Yes.
							_pdfPrinter.DoAppend = doAppend;
							_pdfPrinter.PrintToPDF(fileName, App.ActiveView);
						}
					}
				}
				else
				{
					PrintAllViewsToPDF(fileName, App.ActiveDoc, doAppend);
				}
				EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Information, 10115, string.Format(Properties.Resources.NotifySuccessDocSavedAsPDF, fileName));
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Error, 10554, Properties.Resources.PrintPdfFailed, ex);
			}
		}

		/// <summary>
		/// Prints every view of the document into one PDF through a separate multi-page helper.
		/// This only happens when the active view belongs to that document and passes the Guardian
		/// save check. Each view is made active before it prints, because printing works on the
		/// active view. The originally active view is restored after AfterPrint.
		/// </summary>
		private void PrintAllViewsToPDF(string fileName, IAppDoc document, bool doAppend)
		{
			if (document != null)
			{
				var nvHelper = new NovaPdfMultiHelper(EuphylliaAppWrap.Instance) { DoAppend = doAppend };
				try
				{
					// BeforePrint is called before any view prints and AfterPrint after the last
					// one; any exception goes to HandlePrintException and is then rethrown.
					nvHelper.BeforePrint(fileName);
					var v = (MainApp.App as IDocViewApp).ActiveView;
					if (v != null && v.CanPrint)
					{
						if (v.Doc == document)
						{
							if (CheckSavedIfGuardianActive(v))
							{
								foreach (var setting in document.Views)
								{
									IAppView p = setting.PhysicalView;
									if (p != null)
									{
										document.ActiveView = setting;
										p.Print(false);
										// After the first view, later views are appended to the
										// same PDF instead of replacing it.
										nvHelper.SetToAppend();
									}
								}
								nvHelper.AfterPrint();
								document.ActiveView = v.Settings;
							}
						}
					}
				}
				catch (Exception e)
				{
					// The helper gets to react to the failure before the exception is rethrown to
					// PrintPdf, which reports it.
					Trace.WriteLine(e.Message);
					nvHelper.HandlePrintException(e);
					throw;
				}
			}
		}

		/// <summary>
		/// Used for Print into Nova PDF Writer's pseudo-printer as Pdf w/ Append Option (with extra-msg string for Append File Prompt).
		/// </summary>
		/// <param name="initialDirectory"></param>
		/// <param name="fileName"></param>
		/// <param name="doAppend"></param>
		/// <returns></returns>
		private bool PromptPdfFileName(string initialDirectory, out string fileName, out bool doAppend)
		{
			// All outputs start as failure/no-append so that every early exit or cancel leaves
			// them in that state.
			bool success = false;
			fileName = null;
			doAppend = false;

			// The default name comes from the document's SaveAsFileName with its extension
			// replaced by the PDF extension resource.
			string defaultFileName = Path.GetFileNameWithoutExtension(((IAppDocEx)App.ActiveDoc).SaveAsFileName) + Properties.Resources.PDFExtension;
			using (var dialogSentinel = DialogWrapper.CreateFromCommonDialog<SaveFileDialog>(new SaveFileDialog
			{
				FileName = defaultFileName,
				InitialDirectory = initialDirectory,
				// Okay for already-localized Constant String with English OpenFileDialog Filter line format.
				Filter = Properties.Resources.PDFFileOpenSearchString,
				FilterIndex = 0,
				RestoreDirectory = false,
				OverwritePrompt = false
			}))
			{
				ModalFormHelper.OnModalFormShown();
				try
				{
					var (dlgResult, fName) = dialogSentinel.ShowDialog((result, dlg) => dlg.FileName, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_AppPrintingHelper_GetPromptPdfFileName(initialDirectory, defaultFileName));

					if (dlgResult == DialogResult.OK)
					{
						DialogResult overWriteResults = DialogResult.No;
						if (File.Exists(fName))
						{
							using (var fNotify = new FileAppendOverwriteorCancel())
							{
								overWriteResults = fNotify.ShowDialog(EuphylliaAppWrap.Instance.MainForm);
							}
						}
						// Yes means append to the existing PDF, No means overwrite after deleting
						// it, and Cancel aborts. A new file takes the No path.
						success = overWriteResults != DialogResult.Cancel;
						doAppend = overWriteResults == DialogResult.Yes;
						fileName = fName;
						CheckParameter.ForNull(fileName);
						if (overWriteResults == DialogResult.No)
						{
							// If the old file cannot be deleted, for example because it is open
							// elsewhere, the whole prompt counts as failed so nothing is printed
							// over it.
							if (!DeleteFile(fileName))
							{
								success = false;
							}
						}
					}
				}
				finally
				{
					ModalFormHelper.OnModalFormClosed();
				}
			}
			return success;
		}

		/// <summary>
		/// Offers PDF, DOC, DOCX and native formats in one dialog for the given document or the
		/// active view. Since no file name is passed, the user always picks the name and the
		/// format.
		/// </summary>
		public void SaveNonEmbeddedReports(IAppDoc doc = null)
		{
			IAppView activeView = doc != null ? doc.ActivePhysicalView : App.ActiveView;
			if (activeView != null && activeView.CanPrint)
			{
				ModalFormHelper.OnModalFormShown();
				try
				{
					//PDF, DocX, Doc are all non-embedded formats.
					var filters = new List<string>
					{
						Properties.Resources.PDFFileOpenSearchString,
						Properties.Resources.WordFileOpenSearchString,
						Properties.Resources.WordXFileOpenSearchString,
						Properties.Resources.NativeFileDialogFilter,
					};

					// The joined filter order PDF|DOC|DOCX|Native must line up one-to-one with the
					// exportTypes list below.
					ExportReport(Properties.Resources.PDFExtension,
						filters[0]+"|" +filters[1]+"|"+filters[2]+ "|" + filters[3],
						new List<ExportType> { ExportType.Pdf, ExportType.WordDocument, ExportType.WordDocX, ExportType.Native },
						doc: doc);
				}
				finally
				{
					ModalFormHelper.OnModalFormClosed();
				}
			}
		}

		/// <summary>
		/// Only IOException is caught: it shows a message box and logs a warning, then returns
		/// false. Other exceptions from File.Delete reach the caller.
		/// </summary>
		private bool DeleteFile(string fileName)
		{
			bool fileDeleted = false;
			try
			{
				File.Delete(fileName);
				fileDeleted = true;
			}
			catch (IOException ioEx)
			{
				string logText = string.Format(Properties.Resources.ErrorPdfPrintFailAccessFile, fileName);
				TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.PdfPrinting, logText, MessageBoxIcon.Error);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10465, logText, ioEx);
			}
			return fileDeleted;
		}

		/// <summary>
		/// Public PDF entry points always clear DoAppend first, so an append left over from a
		/// prompted export cannot leak into these calls.
		/// </summary>
		public bool PrintToPDF(string fileName, IPrintableView viewToPrint, PrintDocument documentToPrint = null)
		{
			_pdfPrinter.DoAppend = false;
			return _pdfPrinter.PrintToPDF(fileName, viewToPrint, documentToPrint);
		}

		public bool PrintToPDF(string fileName, FixedDocument documentToPrint, out NovaPdfPrintStage printStage, out string errorMessage)
		{
			_pdfPrinter.DoAppend = false;
			return _pdfPrinter.PrintToPDF(fileName, documentToPrint, out printStage, out errorMessage);
		}
	}
}
#endregion
