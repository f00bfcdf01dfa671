/*
 * Runs automatic calibration and verification on open result documents identified by procedure id.
 * Callers pass a list of procedure ids, and buildResultsList maps them back to the document
 * manager's documents. CanAnalyze gates a run on the application's instrument type and a per-mode
 * readiness check. DoAutoCal then hands the documents to a named document-manager transform and
 * posts a notification. DoVerification skips both CanAnalyze and the notification, so TestAutoCal
 * calls CanAnalyze first. All state is read from MainApp.App, its instrument and its document
 * manager on each call, and nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.ThermalCommon.Calibration;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.ThermalGeneral.Analysis
{
    public class AutoCalFactory
    {
        /// <summary>
        /// Takes the selected documents that carry a procedure id and traces each results file name
        /// with its id. It then checks and runs Verify on all of them; the values 1.0 and 0.02 go
        /// unchanged to DoVerification, and its result is only traced.
        /// </summary>
        public static void TestAutoCal()
        {
            Trace.WriteLine("TestAutoCal()");
            Dictionary<Guid, IAppDoc> procIdDict = buildProcDictionary(true);
            foreach (Guid key in procIdDict.Keys)
            {
                IAppDoc appDoc = procIdDict[key];
                if (appDoc is IResultsDoc)
                {
                    Trace.WriteLine("File: " + (appDoc as IResultsDoc).FileName + " procId: " + key.ToString());
                }
            }
            // The keys are already unique and never Guid.Empty, because buildProcDictionary drops
            // both.
            List<Guid> procIds = new List<Guid>();
            foreach (Guid key in procIdDict.Keys)
                procIds.Add(key);
            AutoCalResult calStatus;
            if ( CanAnalyze( AutoCalMode.Verify, procIds, out calStatus) )
            {
                double paramOne = 1.0d;
                double paramTwo = 0.02d;
                DoVerification( AutoCalMode.Verify, procIds, out calStatus, paramOne, paramTwo );
                Trace.WriteLine("   DoVerification( " + AutoCalMode.Verify + " ) returns calResult: " + calStatus.ToString()); 
            }
        }
        /// <summary>
        /// Returns true, with calStatus Passed, only when three things hold: the application
        /// instrument is Discovery or SDTQ50, every results file for procIds has that same type,
        /// and the mode's own check accepts the list. On failure calStatus carries the reason from
        /// the first failing step, and a mode with no case here returns false with None.
        /// </summary>
        public static bool CanAnalyze( AutoCalMode mode, List<Guid> procIds, out AutoCalResult calStatus )
        {
            // AppInstrumentType is None when the application exposes no instrument, so that case
            // is rejected here too.
            if (AppInstrumentType != InstrumentGeneral.InstrumentType.Discovery && AppInstrumentType != InstrumentGeneral.InstrumentType.SDTQ50)
            {
                calStatus = AutoCalResult.NotSupportedForInstrument;
                return false;
            }

            List<IResultsFile> resultsList = buildResultsList(procIds);
            foreach ( IResultsFile results in resultsList ) {
                // One file of another instrument type rejects the whole set; an empty list passes
                // this loop and is left to the mode check.
                if (results.InstrumentType != AppInstrumentType)
                {
                    calStatus = AutoCalResult.NotSupportedForInstrument;
                    return false;
                }
            }

            bool bCanAnalyze = false;
            calStatus = AutoCalResult.None;
            switch (mode)
            {
                case AutoCalMode.TZeroCal:
                    bool bHasTZero;
                    bCanAnalyze = TZeroCalResultsFactory.CanCalibrate(resultsList, out bHasTZero, out calStatus);
                    break;
                case AutoCalMode.TempKCellCal:
                case AutoCalMode.TempOnlyCal:
                case AutoCalMode.TempKCellAllCal:
                    bCanAnalyze = TempCalSetTransform.CanTransformStatic(resultsList, out calStatus);
                    break;
                case AutoCalMode.StdHeatCapCal:
                    bCanAnalyze = HeatCapCalTransformation.CanTransformStd(resultsList, out calStatus);
                    break;
                case AutoCalMode.ModHeatCapCal:
                    bCanAnalyze = HeatCapCalTransformation.CanTransformMod(resultsList, out calStatus);
                    break;
                // This check and the Verify check report no status, so calStatus stays None when
                // they fail.
                case AutoCalMode.TGATempCal:
                    bCanAnalyze = TGATempCalSetTransform.CanTransformStatic(resultsList);
                    break;
                case AutoCalMode.Verify:
                    DiscoveryCalValidator validator = new DiscoveryCalValidator();
                    bCanAnalyze = validator.CanValidate(resultsList);
                    break;
            }

            // A passing mode check overwrites whatever status it reported with Passed.
            if (bCanAnalyze)
                calStatus = AutoCalResult.Passed;
            return bCanAnalyze;
        }
        /// <summary>
        /// Runs CanAnalyze, then applies the transform for mode with action appended to its name.
        /// The Std and Mod heat-capacity modes share one transform and differ only in their
        /// CanAnalyze check and notification text. Modes without a case here, such as Verify, leave
        /// calStatus None, so they post the failure notification and return false.
        /// </summary>
        public static bool DoAutoCal( AutoCalAction action, AutoCalMode mode, List<Guid> procIds, out AutoCalResult calStatus )
        {
            if ( !CanAnalyze(mode, procIds, out calStatus) )
                return false;

            // Rebuilt from the current documents rather than reused from CanAnalyze, so the lookup
            // runs twice per call.
            List<IResultsFile> resultsList = buildResultsList(procIds);
            // Reset because CanAnalyze left it at Passed; from here only the transform's result
            // decides the outcome.
            calStatus = AutoCalResult.None;
            switch (mode)
            {
                case AutoCalMode.TZeroCal:
                    calStatus = Transform(resultsList, TZeroCalibrationTransformation.TypeName, action);
                    break;
                case AutoCalMode.TempKCellCal:
                    calStatus = Transform(resultsList, TempCalSetTransform.TypeName, action);
                    break;
                case AutoCalMode.TempOnlyCal:
                    calStatus = Transform(resultsList, TempOnlyCalSetTransform.TypeName, action);
                    break;
                case AutoCalMode.TempKCellAllCal:
                    calStatus = Transform(resultsList, TempKCellAllCalSetTransform.TypeName, action);
                    break;
                case AutoCalMode.StdHeatCapCal:
                case AutoCalMode.ModHeatCapCal:
                    calStatus = Transform(resultsList, HeatCapCalTransformation.TypeName, action);
                    break;
                case AutoCalMode.TGATempCal:
                    calStatus = Transform(resultsList, TGATempCalSetTransform.TypeName, action);
                    break;
            }

            postNotification(mode, calStatus);
            return calStatus == AutoCalResult.Passed;
        }
        /// <summary>
        /// Does not call CanAnalyze. Only Verify does work: the two check modes and any other mode
        /// leave calStatus None and return false.
        /// </summary>
        public static bool DoVerification( AutoCalMode mode, List<Guid> procIds, out AutoCalResult calStatus, double paramOne, double paramTwo = double.NaN )
        {
            List<IResultsFile> resultsList = buildResultsList(procIds);
            calStatus = AutoCalResult.None;
            DiscoveryCalValidator validator = new DiscoveryCalValidator();
            switch (mode)
            {
                case AutoCalMode.ModHeatCapCalCheck:
                    break;
                case AutoCalMode.Verify:
                    // Discovery verifies temperature and enthalpy with both parameters, SDTQ50
                    // verifies the Curie calibration with paramOne only, and any other instrument
                    // yields None.
                    if (AppInstrumentType == InstrumentGeneral.InstrumentType.Discovery)
                        calStatus = validator.VerifyTempEnthalpyCalibration(resultsList, paramOne, paramTwo);
                    else if (AppInstrumentType == InstrumentGeneral.InstrumentType.SDTQ50)
                        calStatus = validator.VerifyCurieCalibration(resultsList, paramOne);
                    else
                        calStatus = AutoCalResult.None;
                    break;
                case AutoCalMode.TZeroCheck:
                    break;
            }

            return calStatus == AutoCalResult.Passed;
        }

        private static InstrumentGeneral.InstrumentType AppInstrumentType
        {
            get
            {
                if (MainApp.App is IHasInstrument)
                    return (MainApp.App as IHasInstrument).Instrument.InstrumentType;
                return InstrumentGeneral.InstrumentType.None;
            }
        }
        /// <summary>
        /// Null unless the application's instrument also implements IThermalInstrument.
        /// </summary>
        private static IThermalInstrument ThermalInstrument
        {
            get
            {
                if (MainApp.App is IHasInstrument && (MainApp.App as IHasInstrument).Instrument is IThermalInstrument)
                    return (MainApp.App as IHasInstrument).Instrument as IThermalInstrument;
                return null;
            }
        }

        /// <summary>
        /// Maps procedure id to document, for either the selected documents or all of them, in
        /// document-manager order.
        /// </summary>
        private static Dictionary<Guid, IAppDoc> buildProcDictionary(bool selectedOnly = false)
        {
            Dictionary<Guid, IAppDoc> procIdDict = new Dictionary<Guid, IAppDoc>();
            IDocumentManager docManager = (MainApp.App as IDocViewApp).DocumentManager;
            List<IAppDoc> docs = selectedOnly ? docManager.GetSelectedDocuments() : docManager.GetDocuments();
            foreach (IAppDoc doc in docs)
            {
                Guid procId = fetchProcId(doc);
                // Documents with no procedure id are skipped. Only the first document for an id is
                // kept.
                if (procId != Guid.Empty && !procIdDict.ContainsKey(procId))
                    procIdDict.Add(procId, doc);
            }
            return procIdDict;
        }
        /// <summary>
        /// Scans all documents, not only the selected ones, and keeps those whose procedure id is
        /// in procIds. The list follows document-manager order, not procIds order. Unlike
        /// buildProcDictionary, it adds every document that shares an id. Ids with no open document
        /// are absent, so the list may be shorter than procIds, or empty.
        /// </summary>
        private static List<IResultsFile> buildResultsList(List<Guid> procIds)
        {
            List<IResultsFile> resultsList = new List<IResultsFile>();
            IDocumentManager docManager = (MainApp.App as IDocViewApp).DocumentManager;
            List<IAppDoc> docs = docManager.GetDocuments();

            foreach ( IAppDoc doc in docs )
            {
                if (procIds.Contains(fetchProcId(doc)))
                    resultsList.Add((doc as IResults).Results);
            }

            return resultsList;
        }
        /// <summary>
        /// Returns Guid.Empty for a document that is not a results document holding a
        /// ResultsFileThermalNG, or whose info has no procedure id text.
        /// </summary>
        public static Guid fetchProcId(IAppDoc doc)
        {
            IResultsDoc rd = doc as IResultsDoc;
            Guid procId = Guid.Empty;
            if (rd != null)
            {
                if (rd.Results is ResultsFileThermalNG)
                {
                    var infoPeeker = new NGDataFileInfoPeeker(rd.Results);
                    // new Guid throws FormatException when the text is not a recognised GUID
                    // format, and nothing here catches it.
                    if (!string.IsNullOrEmpty(infoPeeker.ProcId))
                        procId = new Guid(infoPeeker.ProcId);
                }
            }
            return procId;
        }
        /// <summary>
        /// Collects the owning document of each results file and asks the document manager to run
        /// the named transform on all of them together. Passed needs exactly one converted document
        /// back, while zero or several give None. Any exception is shown in an error dialog and
        /// reported as TransformException.
        /// </summary>
        private static AutoCalResult Transform(List<IResultsFile> resultsList, string transformName, AutoCalAction mode)
        {
            AutoCalResult calResult = AutoCalResult.None;

            List<IAppDoc> appDocs = new List<IAppDoc>();
            foreach (IResultsFile result in resultsList)
                appDocs.Add(result.Doc);

            IDocumentManager docManager = (MainApp.App as IDocViewApp).DocumentManager;
            String actionName = transformName;
            // The action follows a '#', so action X on transform name T gives "T#X"; with None the
            // bare transform name is used.
            if (mode != AutoCalAction.None)
                actionName += "#" + mode.ToString();
            
            try
            {
                List<IAppDoc> converted = docManager.Transform(appDocs, actionName);
                if (converted.Count == 1)
                    calResult = AutoCalResult.Passed;
            }
            catch ( Exception ex)
            {
                MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10830, ex.Message);
                calResult = AutoCalResult.TransformException;
            }
            return calResult;
        }
        /// <summary>
        /// Passed posts a success notice, ValidationFailed a warning, and any other status an error
        /// that also includes the status value. None of them opens a dialog.
        /// </summary>
        private static void postNotification(AutoCalMode mode, AutoCalResult calStatus)
        {
            string strAutoCal = getNotifyAutoCal(mode);
            switch (calStatus)
            {
                case AutoCalResult.Passed:
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Success, 10831, String.Format(CalroVex.ThermalResources.Properties.Resources.AutoCal_Success, strAutoCal));
                    break;
                case AutoCalResult.ValidationFailed:
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, 10832, String.Format(CalroVex.ThermalResources.Properties.Resources.AutoCal_ValidateFailed, strAutoCal));
                    break;
                default:
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10830, String.Format(CalroVex.ThermalResources.Properties.Resources.AutoCal_Failed, strAutoCal, calStatus));
                    break;
            }
        }
        /// <summary>
        /// The three temperature-calibration modes share the TempKCellCal text, and any mode not
        /// listed falls through to AutoCal_None.
        /// </summary>
        private static string getNotifyAutoCal( AutoCalMode mode )
        {
            switch ( mode )
            {
                case AutoCalMode.TZeroCal:
                    return CalroVex.ThermalResources.Properties.Resources.AutoCal_TZeroCal;
                case AutoCalMode.TZeroCheck:
                    return CalroVex.ThermalResources.Properties.Resources.AutoCal_TZeroCheck;
                case AutoCalMode.TempKCellCal:
                    return CalroVex.ThermalResources.Properties.Resources.AutoCal_TempKCellCal;
                case AutoCalMode.TempKCellAllCal:
                    return CalroVex.ThermalResources.Properties.Resources.AutoCal_TempKCellCal;
                case AutoCalMode.TempOnlyCal:
                    return CalroVex.ThermalResources.Properties.Resources.AutoCal_TempKCellCal;
                case AutoCalMode.Verify:
                    return CalroVex.ThermalResources.Properties.Resources.AutoCal_TempCheck;
                case AutoCalMode.StdHeatCapCal:
                    return CalroVex.ThermalResources.Properties.Resources.AutoCal_StdHeatCap;
                case AutoCalMode.ModHeatCapCal:
                    return CalroVex.ThermalResources.Properties.Resources.AutoCal_ModHeatCap;
                case AutoCalMode.ModHeatCapCalCheck:
                    return CalroVex.ThermalResources.Properties.Resources.AutoCal_HeatCapChk;
                case AutoCalMode.TGATempCal:
                    return CalroVex.ThermalResources.Properties.Resources.AutoCal_TGATempCal;
            }

            return CalroVex.ThermalResources.Properties.Resources.AutoCal_None;
        }
        }
}
