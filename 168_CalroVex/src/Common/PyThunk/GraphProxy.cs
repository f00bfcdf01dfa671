/*
 * Exposes graph, overlay, spreadsheet, selection and transform operations to scripts. Each call
 * checks or converts its arguments and then forwards to the graph or spreadsheet helper, which is
 * fetched from the application's PyThunk interface factory on every access. Failures are reported
 * through PyNotify.PostErrorAbort with an id that names the kind of failure, and many methods also
 * return a bool. The step-index methods read the active data set and check the index against its
 * zone count before passing its document on. Work that must touch the UI runs through InvokeForUI,
 * either directly or by posting a named menu command through doCommand.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using CalroVex.CommonComponents.PyThunk;
using CalroVex.CommonComponents.PyThunk.Instrument;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.Common.RenmeDor.PyThunk;

using PyNotify = CalroVex.CommonComponents.PyThunk.PyNotify;
using DataProxy = CalroVex.Common.PyThunk.Data.DataProxy;
using DataSet = CalroVex.CommonComponents.PyThunk.Data.DataSet;

using CalroVex.Utils;

namespace CalroVex.Common.PyThunk
{
    /// <summary>
    /// Holds no state of its own; every member reads or writes through the helper properties at the
    /// end of the class.
    /// </summary>
    public class GraphProxy
    {
        /// <summary>
        /// These flags are read live from the helper, so they reflect whichever view is active at
        /// the moment of the call.
        /// </summary>
        public bool IsGraphView { get { return GraphHelper.IsGraphView; } }
        public bool IsOverlay { get { return GraphHelper.IsOverlayView; } }
        public bool IsSpreadsheetView { get { return GraphHelper.IsSpreadsheetView; } }


        /// <summary>
        /// The color must parse as a KnownColor name, and dx and dy are percentages from 0 to 100
        /// inclusive; an invalid value posts an error and returns before the helper is called. The
        /// color string as given, not the parsed enum, is what gets passed on.
        /// </summary>
        public void AddAnnotationToActiveGraph(string annotationText, String color, double dx, double dy)
        {
            KnownColor kc;
            if (!Enum.TryParse(color, out kc))
            {
                PyNotify.PostErrorAbort(PyNotifyId.InvalidColor);
                return;
            }

            // The range is checked before scaling, so the converted values always fall between 0
            // and 10000.
            if (dx < 0.0 || dx > 100.0 || dy < 0 || dy > 100.0)
            {
                PyNotify.PostErrorAbort(PyNotifyId.InvalidCoordinates);
                return;
            }

            // Scales to hundredths of a percent and flips y so that 0 means the bottom. For
            // example dx=25, dy=10 gives dxInt=2500 and dyInt=9000; the int cast truncates, so
            // dx=12.345 gives 1234.
            int dxInt = (int)(dx * 100.0);
            int dyInt = (int)((100.0 - dy) * 100.0);

            GraphHelper.AddAnnotationToActiveGraph(annotationText, color, dxInt, dyInt);
        }

        /// <summary>
        /// Returns false without touching the graph when the active view is not a graph; each y
        /// argument is turned into a list of variable names by BuildVarStringList.
        /// </summary>
        public bool SetActiveGraphVariables(string xVar, Object yLeftVars, Object yRightVars, Object y2LeftVars, Object y2RightVars)
        {
            bool ok = false;
            if (GraphHelper.IsGraphView)
            {
                ok = GraphHelper.SetActiveGraphVariables(xVar, ProxyHelpers.BuildVarStringList(yLeftVars),
                    ProxyHelpers.BuildVarStringList(yRightVars), ProxyHelpers.BuildVarStringList(y2LeftVars),
                    ProxyHelpers.BuildVarStringList(y2RightVars));
            }
            return ok;
        }


        /// <summary>
        /// Does nothing when there is no active document.
        /// </summary>
        public void RemoveAllViews()
        {
            IAppDoc doc = AppProxy.ActiveDoc;
            if (doc != null)
            {
                GraphHelper.RemoveAllViews(doc);
            }
        }

        /// <summary>
        /// Sets the specified axis scale to log scale or linear scale
        /// </summary>
        /// <param name="axis">Y is left Y axis, Y2 is the right Y axis (if present)</param>
        /// <param name="bLog">True if log</param>
        public void SetAxisLog(AxisId axis, bool bLog)
        {
            // The cast maps by numeric value, so each AxisId member must have the same value as
            // the matching GraphAxisId member.
            GraphHelper.SetAxisLog((GraphAxisId)axis, bLog);
        }

        /// <summary>
        /// Sets the axis min and max to auto calculated values
        /// </summary>
        /// <param name="axis">Y is left Y axis, Y2 is the right Y axis (if present)</param>
        public void SetAxisAutoScale(AxisId axis)
        {
            GraphHelper.SetAxisAutoScale((GraphAxisId)axis);
        }
        /// <summary>
        /// Sets the axis to a manual min and max
        /// </summary>
        /// <param name="axis">Y is left Y axis, Y2 is the right Y axis (if present)</param>
        /// <param name="minValue">Minimum value for the axis (based on units set)</param>
        /// <param name="maxValue">Maximum value for the axis</param>
        public void SetAxisScale(AxisId axis, double minValue, double maxValue)
        {
            GraphHelper.SetAxisScale((GraphAxisId)axis, minValue, maxValue);
        }

        /// <summary>
        /// The load is attempted only when AbortIfFileMissing returns true; a helper refusal is
        /// reported as WrongViewType.
        /// </summary>
        public bool LoadGraphVariables(String fileName)
        {
            if (PyNotify.AbortIfFileMissing(fileName))
            {
                if (GraphHelper.LoadGraphVariables(fileName))
                {
                    return true;
                }
                PyNotify.PostErrorAbort(PyNotifyId.WrongViewType);
            }
            return false;
        }

        /// <summary>
        /// Same pattern as LoadGraphVariables, but loads settings; a helper refusal is reported as
        /// WrongViewType.
        /// </summary>
        public bool LoadGraphSettings(String fileName)
        {
            if (PyNotify.AbortIfFileMissing(fileName))
            {
                if (GraphHelper.LoadGraphSettings(fileName))
                {
                    return true;
                }
                PyNotify.PostErrorAbort(PyNotifyId.WrongViewType);
            }
            return false;

        }

        /// <summary>
        /// Reuses the active spreadsheet when one is showing and otherwise opens a new one, then
        /// loads the variable list from the file into it.
        /// </summary>
        public bool LoadSpreadsheetVariables(string fileName)
        {
            if (PyNotify.AbortIfFileMissing(fileName))
            {
                doCommand(IsSpreadsheetView ? "FileToSpreadsheet" : "FileToNewSpreadsheet");
                // the following setter expects the spreadsheet view to be active and built, so we must wait
                // about 1 sec for the doCommands to complete before we set the variable list...
                System.Threading.Thread.Sleep(1000);
                // Any false result here, whether from a wrong view or a view that is not ready, is
                // reported as WrongViewType.
                if (SpreadsheetHelper.LoadSpreadsheetVariables(fileName))
                {
                    return true;
                }
                PyNotify.PostErrorAbort(PyNotifyId.WrongViewType);
            }
            return false;
        }

        /// <summary>
        /// Changes the selection to a range of data points
        /// </summary>
        /// <param name="signalName">The signal to search for the range</param>
        /// <param name="minIndex">The beginning index</param>
        /// <param name="maxIndex">The ending index</param>
        /// <returns>True if selection made successfully</returns>
        public bool SelectVariableIndices(string signalName, int minIndex, int maxIndex)
        {
            // Like the two select methods below, this posts SelectFailed on failure and still
            // returns the helper's result.
            bool ok = GraphHelper.SelectVariableIndices(signalName, minIndex, maxIndex);
            if (!ok)
            {
                PyNotify.PostErrorAbort(PyNotifyId.SelectFailed);
            }
            return ok;
        }

        /// <summary>
        /// Changes the selection in the graph to a range in the values
        /// </summary>
        /// <param name="signalName">The signal to search for the range of values in</param>
        /// <param name="minValue">minimum value to start at</param>
        /// <param name="maxValue">Maximum value to end at</param>
        /// <returns>True if selected successfully</returns>
        public bool SelectVariableRange(string signalName, double minValue, double maxValue)
        {
            bool ok = GraphHelper.SelectVariableRange(signalName, minValue, maxValue);
            if (!ok)
            {
                PyNotify.PostErrorAbort(PyNotifyId.SelectFailed);
            }
            return ok;
        }

        /// <summary>
        /// Selects the entire duration of a variable
        /// </summary>
        /// <param name="signalName">Name of the variable (Temp, Time, etc) to select for</param>
        /// <returns>Returns true if selection made successfully</returns>
        public bool SelectVariable(string signalName)
        {
            bool ok = GraphHelper.SelectVariable(signalName);
            if (!ok)
            {
                PyNotify.PostErrorAbort(PyNotifyId.SelectFailed);
            }
            return ok;
        }

        /// <summary>
        /// Collects the document behind each loaded data set in index order, 0 to DocCount-1, and
        /// sends them all to one new overlay. It always returns true.
        /// </summary>
        public bool SendAllFilesToNewOverlay()
        {
            List<IAppDoc> docList = new List<IAppDoc>();

            for (int doc = 0; doc < DataProxy.DocCount; ++doc)
            {
                // Each data set's Results is expected to be an IResultsFileMain whose Doc is an
                // IAppDoc.
                IAppDoc appDoc = (IAppDoc)(DataProxy.GetDocument(doc).Results as IResultsFileMain).Doc;
                docList.Add(appDoc);
            }

            GraphHelper.SendAllToNewOverlay(docList);
            return true;
        }

        /// <summary>
        /// Creates an overlay and then renames its document to a name in the data path made unique
        /// with the ".tri" extension.
        /// </summary>
        public void CreateNewOverlay()
        {
            IAppDoc newDoc = GraphHelper.CreateNewOverlay();
            string defPath = dataHelper.DataPath;
            IAppDocMain appDoc = newDoc;
            appDoc.FileName = DataProxy.MakeUniqueFile(defPath, appDoc.FileName, ".tri");
        }

        /// <summary>
        /// Same renaming as CreateNewOverlay, applied to a newly created control chart.
        /// </summary>
        public void CreateNewControlChart()
        {
            IAppDoc newDoc = GraphHelper.CreateNewControlChart();
            string defPath = dataHelper.DataPath;
            IAppDocMain appDoc = newDoc;
            appDoc.FileName = DataProxy.MakeUniqueFile(defPath, appDoc.FileName, ".tri");
        }

        public int OverlayCount
        {
            get { return GraphHelper.OverlayCount; }
        }

        /// <summary>
        /// Turns each curve object from the helper into its ToString text; no curves gives an empty
        /// array.
        /// </summary>
        public String[] ActiveGraphList
        {
            get
            {
                List<Object> graphVars = GraphHelper.BuildGraphCuves();
                List<String> vars = new List<string>();

                foreach (Object v in graphVars)
                {
                    vars.Add(v.ToString());
                }
                return vars.ToArray();
            }
        }

        /// <summary>
        /// The valid range is 0 to ZoneCount-1. For example, with ZoneCount 3 the indices 0, 1 and
        /// 2 pass and 3 or -1 fail. An invalid data set, an out-of-range index or a false result
        /// from the helper each post InvalidZone.
        /// </summary>
        public bool GraphStepIndex(int stepIndex)
        {
            bool ok = false;
            DataSet ds = DataProxy.GetActiveDoc();
            if (ds.IsValid && ds.ZoneCount > stepIndex && stepIndex >= 0)
            {
                ok = GraphHelper.SendZoneToActiveGraph((ds.Results as IResultsFileMain).Doc as IAppDoc, stepIndex);
            }

            if (!ok)
            {
                PyNotify.PostErrorAbort(PyNotifyId.InvalidZone);
            }
            return ok;
        }

        /// <summary>
        /// Same index check as GraphStepIndex, but the zone is sent to a new graph instead of the
        /// active one.
        /// </summary>
        public bool NewGraphStepIndex(int stepIndex)
        {
            bool ok = false;
            DataSet ds = DataProxy.GetActiveDoc();
            if (ds.IsValid && ds.ZoneCount > stepIndex && stepIndex >= 0)
            {
                ok = GraphHelper.SendZoneToNewGraph((ds.Results as IResultsFileMain).Doc as IAppDoc, stepIndex);
            }

            if (!ok)
            {
                PyNotify.PostErrorAbort(PyNotifyId.InvalidZone);
            }
            return ok;
        }

        /// <summary>
        /// Same index check as GraphStepIndex, but the zone is sent to a new spreadsheet.
        /// </summary>
        public bool NewSpreadSheetStepIndex(int stepIndex)
        {
            bool ok = false;
            DataSet ds = DataProxy.GetActiveDoc();
            if (ds.IsValid && ds.ZoneCount > stepIndex && stepIndex >= 0)
            {
                ok = GraphHelper.SendZoneToNewSpreadsheet((ds.Results as IResultsFileMain).Doc as IAppDoc, stepIndex);
            }

            if (!ok)
            {
                PyNotify.PostErrorAbort(PyNotifyId.InvalidZone);
            }
            return ok;
        }

        /// <summary>
        /// Same index check as GraphStepIndex, but the zone is removed from the graph.
        /// </summary>
        public bool GraphRemoveStepIndex(int stepIndex)
        {
            bool ok = false;
            DataSet ds = DataProxy.GetActiveDoc();
            if (ds.IsValid && ds.ZoneCount > stepIndex && stepIndex >= 0)
            {
                ok = GraphHelper.GraphRemoveStepIndex((ds.Results as IResultsFileMain).Doc as IAppDoc, stepIndex);
            }

            if (!ok)
            {
                PyNotify.PostErrorAbort(PyNotifyId.InvalidZone);
            }
            return ok;
        }
        /// <summary>
        /// Turns each two-character backslash-n sequence into CRLF so scripts can pass line breaks.
        /// For example, the text a\nb becomes a, CRLF, b.
        /// </summary>
        public bool AnnotateSelectedData(String annotationText)
        {
            annotationText = annotationText.Replace("\\n", "\r\n");
            bool ok = GraphHelper.StampSelectedData(annotationText);
            if (!ok) PyNotify.PostErrorAbort(PyNotifyId.SelectFailed);
            return ok;
        }

        /// <summary>
        /// Checks for a selection first, so a missing selection reports NoSelection rather than
        /// SelectFailed.
        /// </summary>
        public bool StampSelectedData(StampType stampType)
        {
            bool ok = false;
            if (!GraphHelper.HasGraphSelection)
            {
                PyNotify.PostErrorAbort(PyNotifyId.NoSelection);
            }
            else
            {
                ok = GraphHelper.StampSelectedData(stampType);
                if (!ok) PyNotify.PostErrorAbort(PyNotifyId.SelectFailed);
            }
            return ok;
        }

        public bool SetGraphVariables(String jsonString)
        {
            bool ok = GraphHelper.HandleGraphVariablesForm();
            return ok;
        }

        /// <summary>
        /// Null or the literal "None" maps to Guid.Empty; any other value is resolved as a variable
        /// short name. The same mapping is used by AddSecondDerivative and SmoothSignal.
        /// </summary>
        public void AddDerivative(String signalName, bool adjust = false)
        {
            Guid viewId = (signalName == null || signalName == "None") ? Guid.Empty : ProxyHelpers.GetVariableIdFromShortName(signalName);
            GraphHelper.AddDerivative(viewId, adjust);
        }
        public void AddSecondDerivative(String signalName, bool adjust = false)
        {
            Guid viewId = (signalName == null || signalName == "None") ? Guid.Empty : ProxyHelpers.GetVariableIdFromShortName(signalName);
            GraphHelper.AddSecondDerivative(viewId, adjust);
        }
        /// <summary>
        /// Unlike the two derivative methods, this posts Failed when the helper returns false.
        /// </summary>
        public void SmoothSignal(String signalName, bool adjust = false)
        {
            Guid viewId = (signalName == null || signalName == "None") ? Guid.Empty : ProxyHelpers.GetVariableIdFromShortName(signalName);
            if (!GraphHelper.SmoothSignal(viewId, adjust))
                PyNotify.PostErrorAbort(PyNotifyId.Failed);
        }

        /// <summary>
        /// The derivative and smoothing window properties pass straight through to the helper with
        /// no range check here.
        /// </summary>
        public double DerivativeWindow
        {
            get { return GraphHelper.DerivativeWindow; }
            set { GraphHelper.DerivativeWindow = value; }
        }

        public double SecondDerivativeWindow
        {
            get { return GraphHelper.SecondDerivativeWindow; }
            set { GraphHelper.SecondDerivativeWindow = value; }
        }



        /// <summary>
        /// Goes through the SmoothWindow setter, so it has exactly the same effect as setting that
        /// property.
        /// </summary>
        public void SetSmoothingWindow(double window)
        {
            SmoothWindow = window;
        }

        public double SmoothWindow
        {
            get { return GraphHelper.SmoothingWindow; }
            set { GraphHelper.SmoothingWindow = value; }
        }

        /// <summary>
        /// The zone id is looked up in fileName, but it is sent using the active data set's
        /// document.
        /// </summary>
        public bool SendStepToActiveGraph(int stepIndex, string fileName)
        {
            //zone index is zero based, has 0 or more zones...
            int numZones = DataProxy.GetZoneCount(fileName);
            // A count of 0 returns false with no notification; -1 marks a file that could not be
            // found.
            if (numZones == 0)
            {
                return false;
            }
            if (numZones == -1)
            {
                PyNotify.PostErrorAbort(PyNotifyId.FileNotFound);
                return false;
            }

            // Guid.Empty means no zone matched stepIndex in that file.
            Guid id = GraphHelper.getZoneId(fileName, stepIndex);
            if (Guid.Empty != id)
            {
                DataSet ds = DataProxy.GetActiveDoc();
                return GraphHelper.SendZoneIdActiveGraph((ds.Results as IResultsFileMain).Doc as IAppDoc, id);
            }
            else
            {
                PyNotify.PostErrorAbort(PyNotifyId.InvalidZone);
            }

            return false;
        }

        /// <summary>
        /// Display the form to setup the graph variables that
        /// would otherwise be added by dragging icons onto a graph.  
        /// </summary>
        public void AxisLayout()
        {
            doCommand("GraphVariablesSetup");
        }

        /// <summary>
        /// Display the graph scaling form that would otherwise
        /// be displayed by pressing the "Autoscale/Manual" link
        /// on a graph
        /// </summary>
        public void AxisScaling()
        {
            doCommand("GraphScaling");
        }

        /// <summary>
        /// Issues a menu command rather than a per-axis helper call like SetAxisAutoScale.
        /// </summary>
        public void SetGraphAutoScale()
        {
            doCommand("GraphFullScaleAll");
        }

        /// <summary>
        /// Any axis other than YLeft is sent as YRight. A divisor of zero is rejected before
        /// anything reaches the UI thread.
        /// </summary>
        public bool LinearTransform(AxisId axis, double multiply, double divide, double offset)
        {
            bool brtn = false;

            if (divide == 0.0)
            {
                PyNotify.PostErrorAbort(PyNotifyId.AnalysisForbidden, Properties.Resources.LinearTransformDivideByZeroError);
            }
            else
            {
                // Any axis other than YLeft is treated as the right axis.
                GraphAxisId a = axis == AxisId.YLeft ? GraphAxisId.YLeft : GraphAxisId.YRight;
                // brtn is read after InvokeForUI returns, so it holds the helper's result only
                // when the action has already run by then.
                Utils.MainApp.App.InvokeForUI(new Action(() =>
                {
                    brtn = GraphHelper.LinearTransform(a, multiply, divide, offset);
                }));
            }

            return brtn;
        }

        /// <summary>
        /// The result and any AnalysisForbidden notice are both set inside the UI action.
        /// </summary>
        public bool BaselineSubtractionTransform(string fileName, string variableBase, string operation)
        {
            // BASELINE_SUBTRACTION[ dataFileName, variableBase,TEMP or DELTA_TIME, operation,SUBTRACTION or TWEAK]
            bool ok = false;
            // Matching is exact and case-sensitive: only "TEMP" gives 0 and only "SUBTRACTION"
            // gives 0. Any other text, including "temp", gives 1.
            int theVariable = (variableBase == "TEMP") ? 0 : 1;
            int theOperation = (operation == "SUBTRACTION") ? 0 : 1;
            Utils.MainApp.App.InvokeForUI(new Action(() =>
            {
                ok = GraphHelper.BaselineSubtractionTransform(fileName, theVariable, theOperation);
                if (!ok)
                {
                    PyNotify.PostErrorAbort(PyNotifyId.AnalysisForbidden, Properties.Resources.BaselineSubtractionNotPermitted);
                }
            }));

            return ok;
        }

        /// <summary>
        /// Runs the rotation on the UI thread and returns the captured result, following the same
        /// pattern as LinearTransform.
        /// </summary>
        public bool Rotate(double rotatePositionX, double rotateToY, double anchorPositionX)
        {
            bool brtn = false;
            Utils.MainApp.App.InvokeForUI(new Action(() =>
            {
                brtn = GraphHelper.Rotate(rotatePositionX, rotateToY, anchorPositionX);
            }));

            return brtn;
        }

        //--helpers
        private ICmdConsumer AppCmd { get { return CommonComponents.ApplicationSupport.ApplicationHelper.CommandConsumer; } }
        /// <summary>
        /// All helpers are resolved on each access, which requires MainApp.App to implement
        /// IHasPyThunkInterfaceFactory.
        /// </summary>
        IGraphHelper GraphHelper { get { return (Utils.MainApp.App as IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.GraphHelper; } }
        ISpreadsheetHelper SpreadsheetHelper { get { return (Utils.MainApp.App as IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.SpreadsheetHelper; } }
        static CalroVex.Common.RenmeDor.PyThunk.IDataHelper dataHelper { get { return (Utils.MainApp.App as IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.DataHelper; } }
        /// <summary>
        /// Wraps the command name and optional parameter in a MenuItemWrapper and hands it to the
        /// command consumer on the UI thread. It returns true whatever the command does.
        /// </summary>
        private bool doCommand(String cmdStr, String cmdParameter = null)
        {
            MenuItemWrapper menuCmd = new MenuItemWrapper(cmdStr);
            menuCmd.Parameter = cmdParameter;

            Utils.MainApp.App.InvokeForUI(new Action(() =>
            {
                AppCmd.HandleCmd(menuCmd);
            }));
            return true;
        }

    }
}
