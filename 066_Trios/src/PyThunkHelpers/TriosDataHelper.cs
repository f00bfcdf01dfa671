/*
 * Adapts the host application's document, results, variable and export services to the IDataHelper
 * interface. One shared instance, obtained through Instance, holds its own Documents manager for
 * report, hidden and procedure loads, while most other work goes to EuphylliaAppWrap's managers or
 * MainApp.App. Documents come from the load or create methods and are then closed, displayed,
 * searched for zones or exported. Each export method first collects the indices of zones that have
 * data points and hands them to the results manager. YesToAll and NoToAll are lock-guarded flags
 * that CloseResultsDoc sets from the save-prompt answer, and signal lists are built from a
 * throwaway experiment for each ramp type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

using CalroVex.Utils;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace Trios.PyThunkHelpers
{
	class TriosDataHelper:IDataHelper
	{
		#region Private data
		/// <summary>
		/// A separate Documents instance used for .tdoc report loads, hidden results loads and
		/// procedure loads; visible results loads go through the results manager instead.
		/// </summary>
		Documents _documentsManager;
		/// <summary>
		/// Created on the first Instance call and returned on every later call.
		/// </summary>
		private static TriosDataHelper _instance;
		/// <summary>
		/// Guards only the two answer flags below.
		/// </summary>
		private readonly object lockObj = new object();
		/// <summary>
		/// This class only ever sets this to true, from CloseResultsDoc when the save prompt
		/// answers Yes; resetting it is left to callers of the public setter.
		/// </summary>
		bool _toAll = false;
		/// <summary>
		/// Set to true by CloseResultsDoc when the save prompt answers No; like the Yes flag, it is
		/// never reset here.
		/// </summary>
		bool _notoAll = false;
		#endregion

		#region construction
		/*****************************************************************************/
		/// <summary>Done here vice declared and initialized for thread safety</summary>
		protected TriosDataHelper()
		{
			_documentsManager = new Documents();
		}

		/*****************************************************************************/
		/// <summary>Called from DataProviderContainer and other places</summary>
		public static TriosDataHelper Instance()
		{
			if (_instance == null)
				_instance = new TriosDataHelper();
			return _instance;
		}
		#endregion

		#region IDataHelper Members

		/*****************************************************************************/
		/// <summary>Check to see if given document is loaded</summary>
		public bool IsDocumentLoaded(string fileName)
		{
			bool isDocumentLoaded = false;
			// A null or empty name returns false without querying the documents manager.
			if (!String.IsNullOrEmpty(fileName))
			{
				IAppDoc doc = null;
				// Only results documents are searched, and the matched document is discarded.
				isDocumentLoaded = EuphylliaAppWrap.Instance.DocumentsManager.IsDocumentLoaded(DocumentType.Results, fileName, out doc);
			}
			return isDocumentLoaded;
		}

		/*****************************************************************************/
		public bool IsDocumentLoadedEx(string fileName, out string fullFileName)
		{
			// fullFileName stays empty whenever no loaded document matches.
			fullFileName = String.Empty;
			// A name without an extension gets "tri" added before any comparison, e.g. "run1"
			// becomes "run1.tri".
			if (!Path.HasExtension(fileName))
				fileName = Path.ChangeExtension(fileName, "tri");

			string dirName = Path.GetDirectoryName(fileName);
			// A bare file name has an empty directory part, so it is compared case-insensitively
			// with the file-name portion of each loaded results document, and the first match
			// wins; a name with a directory is looked up exactly as given.
			if (dirName == String.Empty)
			{
				List<string> loadedFilenames = LoadedFilenames;
				foreach (string file in loadedFilenames)
				{
					string onlyFile = Path.GetFileName(file);
					if (onlyFile.Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
					{
						fullFileName = file;
						return true;
					}
				}
			}
			else
			{
				if (IsDocumentLoaded(fileName))
				{
					fullFileName = fileName;
					return true;
				}
			}
			return false;
		}

		/*****************************************************************************/
		/// <summary>load given document resulting in open tab</summary>
		public IAppDoc LoadDocument(string fileName)
		{
			// Returns null for an empty name or a missing file; if the document is already loaded,
			// doc keeps the document returned by the loaded-check and is returned without a
			// reload.
			IAppDoc doc = null;
			//if the file is there and not already loaded then load it
			if (!String.IsNullOrEmpty(fileName) && !EuphylliaAppWrap.Instance.DocumentsManager.IsDocumentLoaded(DocumentType.Results,fileName, out doc))
			{
				String dir = Path.GetDirectoryName(fileName);
				if (Directory.Exists(dir) && File.Exists(fileName))
				{
					// .tdoc files load as report documents through the private Documents manager,
					// and every other extension goes through the results manager's find-or-load;
					// the comparison is case-sensitive, so ".TDOC" takes the results path.
					if (Path.GetExtension(fileName) == ".tdoc")
					{
						doc = _documentsManager.LoadReportDocument(fileName);
					}
					else
					{
						doc = EuphylliaAppWrap.Instance.ResultsManager.FindOrLoadSynchronous(fileName);
					}
					// Blocks until the active graph is initialized, so the caller gets the
					// document only after its views are ready.
					if (doc != null)
						waitGraphInitialized(doc);
				}
			}
			return doc;
		}

		/*****************************************************************************/
		public IAppDoc LoadHiddenDocument(string fileName)
		{
			// Unlike LoadDocument, this has no empty-name guard, no .tdoc branch and no graph
			// wait, and it loads through the private Documents manager; if the file is neither
			// loaded nor on disk, the value from the loaded-check is returned.
			IAppDoc doc;
			if (!EuphylliaAppWrap.Instance.DocumentsManager.IsDocumentLoaded(DocumentType.Results, fileName, out doc))
			{
				//file not loaded?  Nor appears in loaded list, so open from file
				if (System.IO.File.Exists(fileName))
				{
					doc = _documentsManager.LoadFileSynchronous(DocumentType.Results, fileName);
				}
			}
			return doc;
		}

		/*****************************************************************************/
		/// <summary>create a new IAppDoc</summary>
		public IAppDoc CreateNewDocument()
		{
			// Built for the host instrument type, and CreateExperiment runs on it before it is
			// returned.
			var doc = new ResultsDoc(triosInstrument.InstrumentType);
			doc.CreateExperiment();

			return doc;
		}

		/*****************************************************************************/
		/// <summary>get the type of an IAppDoc.  Always reports a results document.</summary>
		/// <param name="doc">IAppDoc</param>
		/// <returns>ResultsDocType.Results</returns>
		public ResultsDocType GetDocType(IAppDoc doc)
		{
			return ResultsDocType.Results;
		}

		/*****************************************************************************/
		public IAppDoc CreateNewDocumentFromResults(object resultObj)
		{
			IResultsFile results = resultObj as IResultsFile;

			// Returns a new document for the host instrument type; CreateExperiment is not called
			// here.
			var doc = new ResultsDoc(triosInstrument.InstrumentType);
			return doc;
		}

		/*****************************************************************************/
		public bool AddDocumentToFileManager(IAppDoc doc)
		{
			// Connects the active geometry first, then completes the new-document creation; true
			// is returned whatever those calls do.
			ResultsDoc rd = doc as ResultsDoc;
			//hook up the geometry properly
			EuphylliaAppWrap.Instance.ConnectActiveGeometry(rd);
			EuphylliaAppWrap.Instance.CompleteNewResultsDocumentCreate(rd);
			return true;
		}

		/*****************************************************************************/
		public bool YesToAll
		{
			get
			{
				// Both reads and writes take lockObj, so all threads see the flag through the same
				// lock.
				lock (lockObj)
				{
					return _toAll;
				}
			}
			set
			{
				lock (lockObj)
				{
					_toAll = value;
				}
			}
		}

		/*****************************************************************************/
		public bool NoToAll
		{
			get
			{
				lock (lockObj)
				{
					return _notoAll;
				}
			}
			set
			{
				lock (lockObj)
				{
					_notoAll = value;
				}
			}
		}

		/*****************************************************************************/
		/// <summary>close an open document in a particular way</summary>
		/// <param name="doc">IAppDoc</param>
		public bool CloseResultsDoc(IAppDoc doc, bool promptForSave = false)
		{
			// Returns false only when doc is not a ResultsDoc; any ResultsDoc is sent to be closed
			// and true is returned, whatever the close call reports.
			ResultsDoc results = doc as ResultsDoc;
			if (results != null)
			{
				if (promptForSave)
				{
					if (results.IsReportDoc)
					{
						//May not need to do anything if the report was not
						//saved since it is not stored in memory elsewhere, no results
						//If it has results then the user should be asked.
						if (results.HasResults == false)
						{
							EuphylliaAppWrap.Instance.ResultsManager.CloseEmptyReportDoc(results);
						}
						else
						{
							// dresult starts at OK, so a close that shows no prompt leaves both
							// flags unchanged; Yes sets YesToAll, No sets NoToAll, and Cancel or
							// any other answer sets neither.
							DialogResult dresult = DialogResult.OK;
							bool docClosedOK = EuphylliaAppWrap.Instance.ResultsManager.CloseDocument(doc as ResultsDoc, true, ref dresult);
							if (dresult == DialogResult.Yes)
								YesToAll = true;
							else if (dresult == DialogResult.No)
								NoToAll = true;
						}
					}
					else
					{
						// Same prompt handling as the report branch, applied to ordinary results
						// documents.
						DialogResult dresult = DialogResult.OK;
						bool docClosedOK = EuphylliaAppWrap.Instance.ResultsManager.CloseDocument(doc as ResultsDoc, true, ref dresult);
						if (dresult == DialogResult.Yes)
							YesToAll = true;
						else if (dresult == DialogResult.No)
							NoToAll = true;
					}
				}
				else
					EuphylliaAppWrap.Instance.ResultsManager.CloseDocument(doc as ResultsDoc);
				return true;
			}
			return false;
		}

		/*****************************************************************************/
		public bool DisplayDocument(IAppDoc doc)
		{
			// Only results documents are shown in a window; anything else returns false without
			// touching the window manager.
			if (doc as IResultsDoc != null)
			{
				EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(doc);
				return true;
			}
			return false;
		}
		
		/*****************************************************************************/
		public IAppDoc ActiveResultsDoc
		{
			get 
			{
				// Delegates to the results manager's most recently selected document in the
				// "Results" category.
				IAppDoc doc = EuphylliaAppWrap.Instance.ResultsManager.GetLastSelectedDocument("Results");
				return doc;
			}
		}

		/*****************************************************************************/
		public int ActiveZoneIndex(IAppDoc doc)
		{
			// Stays -1 when the active view is neither a graph nor a spreadsheet, no zone is
			// selected, or the selected id matches no zone.
			int index = -1;
			Guid zoneId = Guid.Empty;

			// Graph views get the selected zone from their graph tab, while spreadsheet views
			// carry their zone id directly.
			if ((doc as IViewableDoc).ActiveView as Graph.GraphViewSettings != null)
			{
				Graph.GraphViewSettings settings = (doc as IViewableDoc).ActiveView as Graph.GraphViewSettings;
				if (settings.PhysicalView as DocTabs.GraphTab != null)
					zoneId = (settings.PhysicalView as DocTabs.GraphTab).SelectedZoneId;
			}
			else if ((doc as IViewableDoc).ActiveView as Spreadsheet.SpreadsheetViewSettings != null)
			{
				Spreadsheet.SpreadsheetViewSettings settings = (doc as IViewableDoc).ActiveView as Spreadsheet.SpreadsheetViewSettings;
				zoneId = settings.ZoneId;
			}

			if ((zoneId != Guid.Empty) && (doc as IResultsDoc) != null)
			{
				IResultsFile results = (doc as IResultsDoc).Results;
				// Linear search by id: for zones [A, B, C] with B selected, the result is 1.
				for (int i = 0; i < results.Count; i++)
				{
					if (results[i].Id == zoneId)
					{
						index = i;
						break;
					}
				}
			}
			else
				zoneId = Guid.Empty;

			return index;
		}

		/*****************************************************************************/
        public string VariableIdToName(Guid id)
		{
            // An unknown id falls back to the Guid's string form, so the caller still gets
            // printable text.
            Variable var = VariablesManager.Instance.FindVariable(id);
			if (var != null)
				return var.Name;
			return id.ToString();
		}

		/*****************************************************************************/
        public string VariableIdToShortName(Guid id)
        {
            Variable var = VariablesManager.Instance.FindVariable(id);
            // An empty short name falls back to the full name, and an unknown variable falls back
            // to the Guid string.
            if (var != null && var.ShortName.Length > 0)
                return var.ShortName;
            else if (var != null)
                return var.Name;
            return id.ToString();
        }

		/*****************************************************************************/
        public string ScalarIdToName(Guid id)
		{
            ScalarDefinition def = ScalarManager2.Instance.GetScalarDefinition(id);
			// An unknown scalar id yields the literal "Invalid", not the Guid string used by the
			// variable lookups.
			return (def!=null)?def.Name:"Invalid";
		}

		/*****************************************************************************/
		/// <summary>Create the master list of all signal variables for the fields menu to include calculated variables</summary>
		/// <param name="extendedFlag">true returns all variables, false only the standard ones</param>
        public List<Guid> BuildAbstractSignalList(string instrumentTypeName, string procedureTypeString, bool extendedFlag)
		{
			//The ipy file passes in all kinds of goodies as string instead of enum so we need to convert.
			if (instrumentTypeName == "DMA850")
				instrumentTypeName = "NGDMA";
			else if (instrumentTypeName == "DHR")
				instrumentTypeName = "DHR3";
			// An unrecognized name leaves the type Unknown instead of throwing; the procedure type
			// below is parsed the same way.
			InstrumentType instrumentType = InstrumentType.Unknown;
			try
			{
				instrumentType = (InstrumentType)Enum.Parse(typeof(InstrumentType), instrumentTypeName);
			}
			catch (Exception)
			{
				//eat this, it's ok.
			}
			//convert from proc type string to enum
			ProcedureType procType = ProcedureType.Unknown;
			try
			{
				procType = (ProcedureType)Enum.Parse(typeof(ProcedureType), procedureTypeString);
			}
			catch (Exception)
			{
				//eat this, it's ok.
			}


			List<Guid> idList = new List<Guid>();
			// Each ramp type is built separately and merged in first-seen order with duplicates
			// dropped, e.g. ramp 1 giving [a, b] and ramp 2 giving [b, c] yields [a, b, c]; if
			// GetRampTypes returns nothing, the result is empty.
			List<int> rampTypes = GetRampTypes(instrumentType, procType);
			foreach (int rampType in rampTypes)
			{
				List<Guid> signals = BuildAbstractSignalList(instrumentType, procType, rampType, extendedFlag);
				foreach (Guid g in signals)
				{
					if (!idList.Contains(g))
						idList.Add(g);
				}
			}
			return idList;
		}

		/*****************************************************************************/
		public List<Guid> BuildAbstractSignalList(InstrumentType instrType, ProcedureType procType, int rampType, bool extendedFlag)
		{
			// A throwaway experiment for the requested instrument, so the variable list follows
			// that instrument rather than the host one.
			IInstrument instrument = InstrumentFactory.CreateInstrument(instrType);
			IResultsFile file = instrument.CreateExperiment();
#pragma warning disable 0618
			// When the host application exposes a geometry manager, its selected geometry is
			// applied to the experiment before the zone is added.
			if (MainApp.App is IGeometryApp && (MainApp.App as IGeometryApp).GeometryManager != null)
				file.SetGeometry((MainApp.App as IGeometryApp).GeometryManager.SelectedGeometry);
#pragma warning restore 0618
			// The zone starts with no default variables; standard, extended fundamental and
			// available calculated variables are then added explicitly, in that order.
			IResultsZone zoneRoot = file.AddZone(procType, ResultsFile.AddDefaultVariables.False, false, false, false, false);
			zoneRoot.RampType = rampType;
			CalroVex.CommonComponents.ResultsHandler.ResultsMatrix matrix;

			List<Guid> variables = zoneRoot.Matrix.DefaultStandardVariables;
			foreach (Guid id in variables)
			{
				zoneRoot.Matrix.AddVariable(id);
			}
			zoneRoot.Matrix.AddExtendedFundamentalVariables();
			zoneRoot.Matrix.AddAvailableCalculatedVariables();

			matrix = file[0].Matrix;

			//The master list of free variables
			List<Guid> freeVars;
			freeVars = matrix.GetVariables();
			// True returns every variable in the matrix; false keeps only those the matrix
			// calculator treats as standard, in matrix order.
			if (extendedFlag == true)
				return freeVars;
			else
			{
				List<Guid> standardsGuids = new List<Guid>();
				foreach (Guid guid in freeVars)
				{
					if (matrix.Calculator.IsStandardVariable(guid))
						standardsGuids.Add(guid);
				}
				return standardsGuids;
			}
		}

		/*****************************************************************************/
		public object LoadProcedureFromFile(string fileName)
		{
			// Null is returned when the file is missing or does not load as a procedure document;
			// otherwise the procedure is returned typed as object.
			IProcedure procedure = null;
			if (File.Exists(fileName))
			{ 
				ProcedureDocBase doc = _documentsManager.LoadFileSynchronous(DocumentType.DataFile, fileName) as ProcedureDocBase;
				if (doc != null)
					return doc.Procedure;
			}
			return procedure;
		}

		/*****************************************************************************/
		/// <summary>call to export to file</summary>
		public bool ExportToJson(IAppDoc doc, string destDirectory)
		{
			// Any argument that is not a ResultsDoc returns false at once.
			var rd = doc as ResultsDoc;
			if (rd == null )
			{
				return false;
			}

			// Gzip is used only when the results settings are ResultsManagerSettings and that
			// preference is on; any other settings type means plain JSON.
			bool  compressAsGzipPerUserPref =
				(EuphylliaAppWrap.Instance.ResultsManager.Settings as DocumentManagers.ResultsManagerSettings)?.
				DoCompressJsonExportAsGzip ?? false;

			(CalroVex.Common.JsonExport.JsonExportResult result, System.Collections.Generic.IReadOnlyList<string> messages)  
				result = CalroVex.Common.JsonExport.JsonWriter.TryWrite(destDirectory ?? Path.GetDirectoryName(rd.FileName), 
				rd, CalroVex.CommonComponents.Variables.VariablesManager.Instance, 
				((IVariablesApp)CalroVex.Utils.MainApp.App).VariablesHandler.VariablePreferences, 
				action => CalroVex.Utils.MainApp.App.InvokeForUI(action),
				compressAsGzipPerUserPref);


			if (result.result == CalroVex.Common.JsonExport.JsonExportResult.Succeeded)
			{
				// The first message is taken as the written file name for the log and notification
				// text.
				string fileName = result.messages.FirstOrDefault();
				//Have to perform these here since the actual JSON export routines are atomic and have to exist
				//elsewhere.
				string s = String.Format(Properties.Resources.ResultsLogExportToJson, fileName);
				// The log record and the info notification happen only on success; a failed export
				// just returns false.
				rd.AddResultsLogRecord(ResultsLogItemType.Completed, (ushort)12192, s, string.Empty);
				CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, 10431, s);
			}

			return result.result == CalroVex.Common.JsonExport.JsonExportResult.Succeeded;
		}

		/*****************************************************************************/
		/// <summary>call to export to file</summary>
		public bool ExportFileToExcel(IAppDoc doc, String destDirectory, TextColumnSeparator sep, bool useWorkSheets, bool showParameters, bool includeAnalyses, bool spreadsheetViewOnly)
		{
			DocumentManagers.ResultsManager rm = EuphylliaAppWrap.Instance.ResultsManager;
			// toSaveFile is true exactly when no destination directory is given; the results
			// manager decides what follows from it.
			bool toSaveFile = (destDirectory == null);
			ResultsDoc rd = doc as ResultsDoc;
			List<int> sheetIds = new List<int>();

			// Only zones with at least one point are exported, e.g. zones with 0, 40 and 12 points
			// give sheet indices [1, 2].
			for (int i = 0; i < rd.Results.Count; i++)
			{
				IResultsZone zone = rd.Results[i];
				if (zone.Matrix.PointCount > 0)
					sheetIds.Add(i);
			}

			rm.ExportFileToExcel(toSaveFile,
				destDirectory, 
				sep, useWorkSheets, 
				(ResultsDoc)rd, 
				spreadsheetViewOnly, 
				sheetIds, 
				FileExportDetails.expTypeAllInfo, 
				true, false, 
				showParameters, includeAnalyses);
			
			// True once the manager call returns, since it reports no status back here.
			return true;
		}

		/*****************************************************************************/
		/// <summary>call to export to file</summary>
		public bool ExportToText(IAppDoc doc, String destDirectory, TextColumnSeparator sep, bool showParameters, bool includeAnalyses, bool spreadsheetViewOnly)
		{
			// The export runs through the UI-thread invoker, and its bool result is passed back to
			// the caller.
			return AutoPilotUiThreadInvoker.InvokeForUi(new Func<bool>(() => ExportToTextCore(doc, destDirectory, sep, showParameters, includeAnalyses, spreadsheetViewOnly)));
		}

		private bool ExportToTextCore(IAppDoc doc, String destDirectory, TextColumnSeparator sep, bool showParameters, bool includeAnalyses, bool spreadsheetViewOnly)
		{
			DocumentManagers.ResultsManager rm = EuphylliaAppWrap.Instance.ResultsManager;
			bool toSaveFile = (destDirectory == null);
			ResultsDoc rd = doc as ResultsDoc;
			List<int> sheetIds = new List<int>();

			// Same zone filter as the Excel export: only zones with points become sheets.
			for (int i = 0; i < rd.Results.Count; i++)
			{
				IResultsZone zone = rd.Results[i];
				if (zone.Matrix.PointCount > 0)
					sheetIds.Add(i);
			}

			rm.ExportFileToTextEx(toSaveFile, destDirectory, sep, 
				rd, 
				spreadsheetViewOnly, 
				sheetIds, 
				FileExportDetails.expTypeAllInfo, 
				true, 
				showParameters, includeAnalyses);

			return true;
		}

		/*****************************************************************************/
		/// <summary>call to export to file</summary>
		public bool ExportToXml(IAppDoc doc, String destDirectory, bool useIUPAC, bool spreadsheetViewOnly)
		{
			// see ExportersPlugin.AutoPilotExport.AutoPilotExportCommandViewModel
			// or ExportersPlugin.ExportToTextExcel.ExportXmlCommandViewModel

			DocumentManagers.ResultsManager rm = EuphylliaAppWrap.Instance.ResultsManager;
			bool toSaveFile = (destDirectory == null);
			ResultsDoc rd = doc as ResultsDoc;
			List<int> sheetIds = new List<int>();
			for (int i = 0; i < rd.Results.Count; i++)
			{
				IResultsZone zone = rd.Results[i];
				if (zone.Matrix.PointCount > 0)
					sheetIds.Add(i);
			}

			// spreadsheetViewOnly selects spreadsheet columns instead of the variable list.
			XmlExportVariableType varType = spreadsheetViewOnly ? XmlExportVariableType.Spreadsheet : XmlExportVariableType.Variables;
			rm.ExportFileToXml(useIUPAC, toSaveFile, destDirectory, rd, varType, sheetIds);
			
			return true;
		}

		/*****************************************************************************/
		/// <summary>Export from the given document to the given file</summary>
		public bool ExportFileToText(IAppDoc doc, String fileName)
		{
			// Unlike ExportToText, this builds tab-separated text in memory with MakeTextForExport
			// and writes it to the exact path given.
			string directory = Path.GetDirectoryName(fileName);
			ResultsDoc doc2 = doc as ResultsDoc;
			if (doc2 != null)
			{
				List<int> sheetIds = new List<int>();
				for (int i = 0; i < doc2.Results.Count; i++)
				{
					if (doc2.Results[i].Matrix.PointCount > 0)
						sheetIds.Add(i);
				}

				StringBuilder sbDivided;
				string contents;
				// Any exception while building the text, creating the folder or writing the file
				// returns false, and no log record or notification is made.
				try
				{
					Trios.DocumentManagers.ResultsManager.MakeTextForExport(
						TextColumnSeparator.TextTabSeparated,
						doc2,
						false,
						sheetIds,
						FileExportDetails.expTypeAllInfo,
						false,
						false, false, false,
						out sbDivided, out contents);

					//Make sure the directory exists
					string dir = Path.GetDirectoryName(fileName);
					// Missing parent folders are created before writing.
					if (dir != null && !Directory.Exists(dir))
						Directory.CreateDirectory(dir);

					// An existing file at this path is overwritten.
					using (StreamWriter writer = new StreamWriter(fileName))
					{
						writer.Write(contents);
					}

					//Have to perform these here since the actual text export routines are atomic and have to exist
					//elsewhere.
					string s = String.Format(Properties.Resources.ResultsLogExportToText, fileName);
					doc2.AddResultsLogRecord(ResultsLogItemType.Completed, (ushort)12188, s, string.Empty);
					CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, 10111, s);

					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}
			return false;
		}

		/*****************************************************************************/
		/// <summary>Get the default data path</summary>
		public string DataPath
		{
			get
			{
				// Read from the results-manager preferences under "SavePath"; the cast expects the
				// stored value to be a string.
				return (string)(EuphylliaAppWrap.Instance.ResultsManager.Settings as IApplicationPropertiesEdit).GetPreferenceValue("SavePath");
			}
		}
		#endregion
	
		#region private routines
		/*****************************************************************************/
		/// <summary>convenience</summary>
		static IInstrument triosInstrument
		{
			get
			{
				// Requires the host application to implement IHasInstrument; both
				// document-creation methods use it.
				return (MainApp.App as IHasInstrument).Instrument;
			}
		}

		/*****************************************************************************/
		/// <summary>Have to do this with invoke since this routines executes in another thread.
		/// Need to wait until the graph is really done.</summary>
		private bool waitGraphInitialized(IAppDoc doc)
		{
			// When the active physical view is a graph tab, this polls once a second until the tab
			// reports it is initialized; other documents skip the wait.
			List<IAppView> views = (doc as IViewableDoc).PhysicalViews;
			if ((doc as IViewableDoc).ActivePhysicalView as DocTabs.GraphTab != null)
			{
				DocTabs.GraphTab tab = (doc as IViewableDoc).ActivePhysicalView as DocTabs.GraphTab;
				do
				{
					System.Threading.Thread.Sleep(1000);
				} while (tab.IsViewInitialized == false);
			}
			if (doc as ResultsDoc != null)
			{
				// ReconsileViews runs on the UI thread; the method returns true in every case.
				CalroVex.Utils.MainApp.App.InvokeForUI(new Action(() => (doc as ResultsDoc).ReconsileViews()));
			}
			return true;
		}

		/*****************************************************************************/
		/// <summary>Get the data directory from the default preferences data
		/// that the user has set, falling back to the user's documents folder.</summary>
		private static string dataDirectory
		{
			get
			{
				string fileDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				fileDir = (string)CalroVex.Utils.MainApp.App.Prefs.GetUserSetting("ResultsDocuments", CalroVex.Utils.PreferencesText.Directory, fileDir);
				return fileDir;
			}
		}

		/*****************************************************************************/
		/// <summary>Get the names of all currently opened/loaded files</summary>
		private static List<string> LoadedFilenames
		{
			get
			{
				List<string> sz = new List<string>();

				// Full paths of open results documents only, in document-manager order, which
				// decides which match IsDocumentLoadedEx finds first.
				IDocumentManager mgr = (MainApp.App as IDocViewApp).DocumentManager;
				List<IAppDoc> ids = mgr.GetDocuments();
				foreach (IAppDoc d in ids)
				{
					if (d as IResultsDoc != null)
						sz.Add(d.FileName);
				}
				return sz;
			}
		}

		/*****************************************************************************/
		/// <summary>Get the possible ramp types for a given
		/// instrument and procedure type.</summary>
		private List<int> GetRampTypes(InstrumentType instrType, ProcedureType procType)
		{
			// Empty for any instrument and procedure pair not listed, which gives
			// BuildAbstractSignalList an empty result.
			List<int> rampTypes = new List<int>();
			bool defaultCase = false;
			switch (instrType)
			{
				// DMA2980 and SDTA400 ramp procedures yield ramp types 1 and 2, while dynamic TG
				// and DMA procedures yield only 1.
				case InstrumentType.DMA2980:
				case InstrumentType.SDTA400:
					switch (procType)
					{
						case ProcedureType.RampProcedure:
							rampTypes.Add(1);
							rampTypes.Add(2);
							break;
						case ProcedureType.DynamicTGProcedure:
							rampTypes.Add(1);
							break;
						case ProcedureType.DMAProcedure:
							rampTypes.Add(1);
							break;
						default:
							defaultCase = true;
							break;
					}
					break;
				// The QCM, Spectral and ThermalAdvantage families each map their listed procedures
				// to the single ramp type 100.
				case InstrumentType.QCM:
				case InstrumentType.QCM200:
					switch (procType)
					{
						case ProcedureType.QCMThermalRampProcedure:
						case ProcedureType.QCMThinFilmThermalProcedure:
							rampTypes.Add(100);
							break;
						default:
							defaultCase = true;
							break;
					}
					break;
				case InstrumentType.Spectral:
					switch (procType)
					{
						case ProcedureType.ThinFilmThermalProcedure:
						case ProcedureType.ThermalRampSampleProperties:
							rampTypes.Add(100);
							break;
						default:
							defaultCase = true;
							break;
					}
					break;
				case InstrumentType.ThermalAdvantage:
					switch (procType)
					{
						case ProcedureType.ThermalAdvantage:
							rampTypes.Add(100);
							break;
						default:
							defaultCase = true;
							break;
					}
					break;
			}
			return rampTypes;
		}
		#endregion
	}
}
