/*
 * Builds the content of an asphalt test report: report scalars (file details, sample, geometry,
 * analysis summaries and the test's own scalars) and graph bitmaps. Setting TestHelper wires up
 * Handler and a new AnalysisHandler, and every later step reads TestHelper.Test, so it must be
 * assigned first. GetGraph renders a bitmap for a requested graph id, and InitializeGraph fills a
 * graph object the caller supplies. The failure and damage graphs rebuild a private
 * GraphResultsFile from ResultsDocuments, disposing the previous one each time. The static copy
 * helpers write into that results file inside a transaction, and Dispose releases it together with
 * the TestHelper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.Asphalt.Definitions;
using CalroVex.Asphalt.Tests.LAS;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.Asphalt.Reports;

/// <summary>
/// For the report, covers specific cases for test type. Could be a subclass of Testhelper.
/// </summary>
internal class TestReportHelper : ReportHelper
{
    /// <summary>
    /// list of scalar ids for that are found and displayed in the test report
    /// </summary>
    public static readonly Guid[] StandardTestReportScalars =
    {
        AsphaltScalarIds.AsphaltSampleName, AsphaltScalarIds.AsphaltProject, AsphaltScalarIds.AsphaltOperator,
        AsphaltScalarIds.AsphaltNotes, AsphaltScalarIds.AsphaltGeometryDiameter, AsphaltScalarIds.AsphaltTestName
    };

    /// <summary>
    /// Backing field for TestHelper; the setter also replaces Handler and AnalysisHandler, so the
    /// three always refer to the same helper.
    /// </summary>
    private TestHelper _testHelper;

    /// <summary>
    /// TestHelper associated with the test for which to generate a report.
    /// </summary>
    public TestHelper TestHelper
    {
        get => _testHelper;
        set
        {
            // Replacing the helper creates a fresh AnalysisHandler below, so analysis results held
            // for a previous helper are dropped.
            _testHelper = value;
            Handler = value;
            AnalysisHandler = new AnalysisHandler(value); // AnalysisHandler can be used without Handler
        }
    }

    /// <summary>
    /// Repeat entries of Results Documents
    /// </summary>
    public List<IResultsDoc> ResultsDocuments { get; set; }

    /// <summary>
    /// Results that are used for graph preparation
    /// </summary>
    private IResultsFile GraphResultsFile { get; set; }

    /// <summary>
    /// Keeps the result of calculations on Results Documents
    /// </summary>
    private AnalysisHandler AnalysisHandler { get; set; }

    /// <summary>
    /// Re-read from TestHelper.Test on every access, so TestHelper must be set before any graph or
    /// scalar method runs.
    /// </summary>
    private bool IsFailureTest => TestHelper.Test.GetIsFailureTest();

    private bool IsRepeatTest => TestHelper.Test.GetIsRepeatTest();

    #region common report

    /// <summary>
    /// Base scalars come first, then the standard ids, then file information; analysis and
    /// test-specific scalars are added only when a Handler exists. An explicit resultsFiles list
    /// replaces ResultsDocuments only for the test-specific step; the file-information and analysis
    /// steps still read ResultsDocuments.
    /// </summary>
    public override void AddReportScalars(ScalarHelper scalars, List<IResultsDoc> resultsFiles = null)
    {
        base.AddReportScalars(scalars, resultsFiles);

        // Registering each standard id here means the analysis step, which skips scalars already
        // present, never recomputes any of them.
        foreach (Guid scalarId in StandardTestReportScalars)
            scalars.AddScalar(scalarId);

        AddFileInformation(scalars);

        // Handler is set by the TestHelper setter, so without a helper only the base, standard and
        // file scalars are produced.
        if (Handler != null)
        {
            AddAnalysis(scalars);
            TestHelper.AddReportScalars(scalars, resultsFiles ?? ResultsDocuments, AnalysisHandler);
        }
    }

    /// <summary>
    /// Return a bitmap of a predefined graph for a report. In TestReportHelper, the graph
    /// is being recreated to provide the report flexibility to produce specific settings for the report.
    /// </summary>
    /// <param name="guid">identifies which graph is being requested (wide, narrow, or special)</param>
    /// <param name="preferences">user preferences</param>
    /// <param name="width">report width (96 dpi for HTML report)</param>
    /// <param name="height">report height (96 dpi for HTML report)</param>
    /// <param name="dpiX">graph resolution (use 0 for screen resolution, not accurate printing dimensions)</param>
    /// <param name="dpiY">graph resolution (use 0 for screen resolution, not accurate printing dimensions)</param>
    /// <returns>bitmap of the graph requested</returns>
    internal override Bitmap GetGraph(Guid guid, IVariablePreferences preferences, double width, double height, int dpiX,
        int dpiY)
    {
        // convert from screen DPI (96) to print DPI -1 uses screen DPI for conversion and is not accurate.
        var printWidth = dpiX > 0 ? width * dpiX / 96 : width;
        // Sizes arrive at 96 dpi and are scaled to the target resolution: a width of 500 at dpiX
        // 300 becomes 500 * 300 / 96 = 1562.5, which PrintToBitmap later truncates to 1562. A dpi
        // of zero or less keeps the screen size.
        var printHeight = dpiY > 0 ? height * dpiY / 96 : height;

        // The failure graph is drawn only for repeat tests with a main graph; this case, an
        // undefined graph and any unrecognised id all return null.
        if (guid == AsphaltScalarIds.AsphaltFailGraph)
            return TestHelper.IsMainGraphDefined && IsRepeatTest
                ? GetFailureGraph(preferences, printWidth, printHeight, dpiX, dpiY)
                : null;

        if (guid == AsphaltScalarIds.AsphaltOptionalProcedureGraph)
            return TestHelper.IsOptionalProcedureGraphDefined
                ? GetOptionalProcedureGraph(printWidth, printHeight, dpiX, dpiY)
                : null;

        return guid == AsphaltScalarIds.AsphaltDamageGraph && TestHelper.IsReportGraphDefined
            ? GetDamageGraph(printWidth, printHeight, dpiX, dpiY)
            : null;
    }


    /// <summary>
    /// Uses zone graph 0 of the report graph definition and rebuilds GraphResultsFile from
    /// ResultsDocuments. Failure tests get pass/fail colours, a failure-value line and
    /// Passed/Failed labels. Other repeat tests only get their curves. Returns null when there is
    /// no definition or the results file cannot be created.
    /// </summary>
    private Bitmap GetFailureGraph(IVariablePreferences preferences, double width, double height, int dpiX, int dpiY)
    {
        Bitmap bitmap = null;
        var graphDefinition = TestHelper.Test.Report.Graph.GetZoneGraph(0);
        if (graphDefinition != null)
        {
            // The previous results file is disposed before it is replaced, so repeated report
            // renders do not accumulate open results files.
            GraphResultsFile?.Dispose();
            GraphResultsFile =
                AsphaltGraph.InitializeRepeatTestResultsFile(graphDefinition, TestHelper.Test); // Release in Dispose
            if (GraphResultsFile != null)
            {
                // The results file must be filled before the curves are added, because AddCurves
                // plots whatever it holds at that moment.
                CopyValuesToGraphResults(GraphResultsFile, TestHelper.Test, AnalysisHandler, ResultsDocuments);
                // The graph object lives only for this method; just the printed bitmap is
                // returned.
                using var graph = new ElteVan();
                AsphaltGraph.InitializeGraph(graph, graphDefinition, Color.White, IsFailureTest);
                if (IsFailureTest)
                {
                    // Must run before AddAnnotations: it writes the pass/fail scalar into each
                    // zone, and AddAnnotations reads that scalar to choose the label and colour.
                    SetManualSettings(graph);
                    AsphaltGraph.AddCurves(graph, GraphResultsFile);
                    AddFailureLine(graph, preferences);
                    AddAnnotations(graph);
                }
                else
                {
                    AsphaltGraph.AddCurves(graph, GraphResultsFile);
                }

                bitmap = graph.PrintToBitmap((int)width, (int)height, new GraphResolution(dpiX, dpiY, RectangleUnits.Display), false,
                    false);
            }
        }

        return bitmap;
    }

    /// <summary>
    /// Adds a fixed, dashed, grey horizontal line at the failure value on the first Y axis that
    /// displays the failure variable. Nothing is drawn when FailureTestVariable is null or no axis
    /// shows that variable.
    /// </summary>
    private void AddFailureLine(ElteVan graph, IVariablePreferences preferences)
    {
        var yValueAtFailure = TestHelper.Test.FailureTest.Value;
        var variableDefinition = FailureTestVariable;
        if (variableDefinition != null)
        {
            // The stored failure value is converted to display units, because the axis is scaled
            // in the user's preferred units.
            var yDisplay = variableDefinition.ConvertToDisplay(yValueAtFailure, preferences);
            foreach (var axis in graph.YAxes)
                if (axis.DisplayedVariables.Contains(variableDefinition.Id))
                {
                    // add a horizontal cursor
                    var cursor = graph.Cursors.AddCursor(GraphCursorStyles.ArbitraryLine, 0, axis.Index, 0, yDisplay,
                        Color.DimGray);
                    cursor.CanMove = false;
                    cursor.LineStyle = GraphLineStyle.Dash;
                    // Including the line in the scaling range lets the axis grow to show the
                    // failure value even when it lies outside the plotted data.
                    cursor.IncludeInScalingRange = true;
                    // The label combines the formatted failure value with the current units from
                    // the same preferences used for the position.
                    cursor.Name = string.Format(Properties.Resources.FailureValueDisplay, // AT_FAILURE_VALUE
                        variableDefinition.Format(yValueAtFailure, preferences), variableDefinition.GetCurrentUnits(preferences));
                    // Only one line is added, on the first matching axis.
                    break;
                }
        }
    }

    /// <summary>
    /// Zone 0 is skipped because it holds the fit line; each later zone with points gets a green
    /// Passed or red Failed arrow label on its first point. A zone is skipped when an
    /// axis-coordinate annotation already references its matrix.
    /// </summary>
    private void AddAnnotations(ElteVan graph)
    {
        for (var index = 1; index < GraphResultsFile.Count; index++)
        {
            var zone = GraphResultsFile[index];
            if (zone != null && zone.Matrix.PointCount > 0)
            {
                // This value was written into the zone by SetManualSettings, which runs first.
                var pass = zone.ScalarPool[AsphaltScalarIds.AsphaltPassFail].GetBool();
                var annotationFound = false;
                foreach (var annotation in graph.Annotations)
                    if (annotation.UsesAxisCoordinates &&
                        annotation.Curve.GraphResultsMatrix.MatrixId == zone.Matrix.Id)
                    {
                        annotationFound = true;
                        break;
                    }

                if (!annotationFound)
                {
                    var matrix = graph.Curves.Find(zone.Matrix);
                    if (matrix != null)
                    {
                        // The curve is looked up on the primary X and Y axes, and a label is added
                        // only when that curve is defined and the matrix has points.
                        var curve = graph.FindGraphCurve(matrix, graph.AxisX1, graph.AxisY1, 0);
                        if (curve.IsDefined && matrix.NumberOfPoints > 0)
                        {
                            var annotation = graph.Annotations.AddAnnotation(
                                pass ? Properties.Resources.Passed : Properties.Resources.Failed,
                                pass ? Color.Green : Color.Red, zone.Matrix.Id,
                                curve, DrawArrowLine.ToFirstPointInZone, ArrowheadStyle.FilledArrow, true, false,
                                true, false);

                            // Normally, IsRichText is set to false in the calling code, but
                            // this graph instance is being handled locally, so we must handle it here.
                            annotation.TextIsNotRichText = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Null unless this is a failure test whose failure parameter is non-empty and names a variable
    /// known to AsphaltVariableSupport.
    /// </summary>
    public IVariableDisplay FailureTestVariable
    {
        get
        {
            IVariableDisplay variableDefinition = null;
            if (IsFailureTest)
            {
                var testParameter = TestHelper.Test.FailureTest.Parameter;
                if (!string.IsNullOrEmpty(testParameter))
                    variableDefinition = AsphaltVariableSupport.Instance.FindVariable(testParameter);
            }

            return variableDefinition;
        }
    }

    private void SetManualSettings(ElteVan graph)
    {
        // Runs only when the graph's curve display settings accept manual settings. The pass/fail
        // writes happen inside a transaction on GraphResultsFile, which is released when the using
        // block ends.
        if (graph.CurvesDisplaySettings is ICurvesManualSettings curvesManualSettings)
            using (Transaction.On(GraphResultsFile))
            {
                // Data zones start at index 1, and zone 0 keeps its default look. Zones without
                // points receive neither a pass/fail value nor a colour.
                for (var zoneIndex = 1; zoneIndex < GraphResultsFile.Count; zoneIndex++)
                {
                    var zone = GraphResultsFile[zoneIndex];
                    if (zone != null && zone.Matrix.PointCount > 0)
                    {
                        // Pass/fail is decided by AnalysisHandler for each zone's matrix and is
                        // stored in the zone, so AddAnnotations can label it later.
                        var passed = AnalysisHandler.GetPassFail(zone.Matrix);
                        zone.ScalarPool[AsphaltScalarIds.AsphaltPassFail].SetValue(passed);
                        curvesManualSettings.SetManualSettings(zoneIndex,
                            new CurveSettings(passed ? Color.Green : Color.Red, 0x2E, -1, LineSettings.ThinSolid));
                    }
                }
            } // release transaction
    }

    /// <summary>
    /// Plots the optional-procedure graph straight from the results of the first document matching
    /// the optional procedure's file name, with nothing copied into GraphResultsFile. Returns null
    /// when no document matches or no zone graph is defined.
    /// </summary>
    private Bitmap GetOptionalProcedureGraph(double width, double height, int dpiX, int dpiY)
    {
        Bitmap bitmap = null;
        var resultDoc = FindOptionalProcedureResults(ResultsDocuments, TestHelper.Test);
        if (resultDoc != null)
        {
            var graphDefinition = TestHelper.Test.OptionalProcedure.Graph.GetZoneGraph(0);
            if (graphDefinition != null)
            {
                using var graph = new ElteVan();
                AsphaltGraph.InitializeGraph(graph, graphDefinition, Color.White, false);
                AsphaltGraph.AddCurves(graph, resultDoc.Results);
                bitmap = graph.PrintToBitmap((int)width, (int)height, new GraphResolution(dpiX, dpiY, RectangleUnits.Display), false,
                    false);
            }
        }

        return bitmap;
    }

    /// <summary>
    /// Requires a non-null first results document. GraphResultsFile is rebuilt as two zones and
    /// filled with measured and modelled damage values before rendering.
    /// </summary>
    private Bitmap GetDamageGraph(double width, double height, int dpiX, int dpiY)
    {
        Bitmap bitmap = null;

        if (ResultsDocuments != null && ResultsDocuments.Count > 0 && ResultsDocuments[0] != null)
        {
            var graphDefinition = TestHelper.Test.Report.Graph.GetZoneGraph(0);
            if (graphDefinition != null)
            {
                GraphResultsFile?.Dispose();
                // InitializeDamageResultsFile returns null when the definition has no axes; both
                // the copy step and the render step then do nothing, and the bitmap is null.
                GraphResultsFile = InitializeDamageResultsFile(graphDefinition);
                CopyValuesToDamageGraphResults(GraphResultsFile, TestHelper.Test, AnalysisHandler, ResultsDocuments);
                bitmap = GetReportDamageGraph(width, height, dpiX, dpiY, GraphResultsFile);
            }
        }

        return bitmap;
    }

    /// <summary>
    /// Only the first results document is used, and only when it has at least two zones and its
    /// zone 1 has more than two points. Zone 1 of the destination receives each axis variable
    /// measured at every point from index 2 on. Zone 0 receives damage intensity paired with a
    /// modelled G*·sinδ.
    /// </summary>
    public static void CopyValuesToDamageGraphResults(IResultsFile graphResultsFile, TestDefinition testDefinition,
        AnalysisHandler analysisHandler,
        List<IResultsDoc> resultsDocuments)
    {
        if (graphResultsFile != null && graphResultsFile.Count > 0 && testDefinition.Graph != null)
            using (Transaction.On(graphResultsFile))
            {
                // A separate LasTestAnalysis is run on the first document to supply the undamaged
                // G* and the fit function used for the modelled curve.
                var tempLasTestAnalysis = new LasTestAnalysis(resultsDocuments[0]);
                tempLasTestAnalysis.Analyze();
                var tgDestinationMatrix = graphResultsFile[0].Matrix;
                // Zone 0 is emptied so the modelled curve is rebuilt from scratch on each call.
                tgDestinationMatrix.RemoveAllPoints();

                var resultDoc = resultsDocuments[0];
                if (resultDoc.Results.Count > 1)
                {
                    var lasZone = resultDoc.Results[1];
                    if (lasZone.Matrix.PointCount > 2)
                    {
                        var gStarDestinationMatrix = graphResultsFile[1].Matrix;
                        var gStarResultsMatrix = lasZone.Matrix;
                        var zoneGraph = testDefinition.Report.Graph.GetZoneGraph(0);
                        if (zoneGraph != null)
                        {
                            var gStarUndamaged = tempLasTestAnalysis.GetGStarUndamaged();
                            // The first two source points are skipped: a source zone with 10
                            // points yields 8 points in each destination zone.
                            for (var pointIndex = 2; pointIndex < gStarResultsMatrix.PointCount; pointIndex++)
                            {
                                // The point is appended first, because CopyValueToResults always
                                // writes into the destination's last point.
                                gStarDestinationMatrix.AddPoint();

                                // load the values needed to be graphed
                                //     these values are stored in the gStarDestinationMatrix
                                //     this values now can be graphed
                                foreach (var axis in zoneGraph.Axes)
                                    CopyValueToResults(axis.Variable, gStarResultsMatrix, gStarDestinationMatrix,
                                        pointIndex);

                                // add a point that uses the damage intensity and temperature curve
                                //     (this curve is on a different result zone)
                                var damageIntensityLocal = gStarResultsMatrix.GetDouble(
                                    AsphaltVariableConstants.AsphaltDamageIntensity, pointIndex);
                                // Modelled G* is the fit value at this damage intensity times the
                                // undamaged G*. For example, a fit of 0.8 and an undamaged G* of
                                // 1e6 give 8e5, and with sin δ = 0.5 the plotted G*·sinδ is 4e5.
                                // Math.Sin takes radians, so the stored Delta is used as radians.
                                var gStarLocal = tempLasTestAnalysis.GetFitValue(damageIntensityLocal) * gStarUndamaged;
                                var deltaLocal =
                                    gStarResultsMatrix.GetDouble(VariableConstants.Delta, pointIndex);
                                var gStarSinDeltaLocal = gStarLocal * Math.Sin(deltaLocal);

                                tgDestinationMatrix.AddPoint();
                                // PointCount - 1 addresses the point appended just above.
                                tgDestinationMatrix.SetValue(AsphaltVariableConstants.AsphaltDamageIntensity,
                                    tgDestinationMatrix.PointCount - 1, damageIntensityLocal);
                                tgDestinationMatrix.SetValue(VariableConstants.GStarSinDelta,
                                    tgDestinationMatrix.PointCount - 1, gStarSinDeltaLocal);
                            }
                        }
                    }
                }
            }
    }

    /// <summary>
    /// Creates two zones with identical columns, one per axis variable: zone 0 for the modelled
    /// curve and zone 1 for the measured values, matching the indexes the damage copy step writes
    /// to. Returns null without a definition or axes.
    /// </summary>
    private static IResultsFile InitializeDamageResultsFile(ZoneGraph graphDefinition)
    {
        if (graphDefinition != null && graphDefinition.Axes != null)
        {
            var resultsFileForDisplay = new ResultsFile();
            AddZone(resultsFileForDisplay, graphDefinition);
            AddZone(resultsFileForDisplay, graphDefinition);
            return resultsFileForDisplay;
        }

        return null;
    }

    /// <summary>
    /// The new zone is always the last one, so its matrix is taken at Count - 1 before the axis
    /// variables are added as columns.
    /// </summary>
    private static void AddZone(IResultsFile resultsFileForDisplay, ZoneGraph graphDefinition)
    {
        resultsFileForDisplay.AddZone();
        var matrix = resultsFileForDisplay[resultsFileForDisplay.Count - 1].Matrix;

        // add the needed variables to the matrix
        foreach (var axis in graphDefinition.Axes) AddVariableToMatrix(axis.Variable, matrix);
    }

    /// <summary>
    /// Given a variable name and a matrix, check and see if this variable is in the matrix
    /// if it is not in the matrix, add it. If we do not know about this variable,
    /// this is a noop.
    /// </summary>
    /// <param name="variableName"></param>
    /// <param name="matrix"></param>
    public static void AddVariableToMatrix(string variableName, ResultsMatrix matrix)
    {
        var variableDefinition = AsphaltVariableSupport.Instance.FindVariable(variableName);
        if (variableDefinition != null)
        {
            if (!matrix.ContainsVariable(variableDefinition.Id)) matrix.AddVariable(variableDefinition.Id);
        }
        else
        {
            // Unknown names are only traced; no column is added, so later writes of that variable
            // are skipped as well.
            Trace.WriteLine("trying to add unknown variable " + variableName + " to matrix");
        }
    }

    /// <summary>
    /// Renders the filled damage results file with zone graph 0 of the report graph definition;
    /// returns null when the results file or the definition is missing.
    /// </summary>
    private Bitmap GetReportDamageGraph(double width, double height, int dpiX, int dpiY, IResultsFile graphResultsFile)
    {
        Bitmap bitmap = null;
        if (graphResultsFile != null)
        {
            var graphDefinition = TestHelper.Test.Report.Graph.GetZoneGraph(0);
            if (graphDefinition != null)
            {
                using var graph = new ElteVan();
                AsphaltGraph.InitializeGraph(graph, graphDefinition, Color.White, true);
                AsphaltGraph.AddCurves(graph, graphResultsFile);
                bitmap = graph.PrintToBitmap((int)width, (int)height, new GraphResolution(dpiX, dpiY, RectangleUnits.Display),
                    false, false);
            }
        }

        return bitmap;
    }

    /// <summary>
    /// Called prior to drawing the graph...
    /// <para>
    /// Must be aware of the type of test in order to recreate the graph to place the result
    /// within the report.
    /// </para>
    /// </summary>
    internal override void InitializeGraph(ElteVan graph, Guid guid)
    {
        // The damage graph id is not handled here, so for it and any other id the supplied graph
        // is left unchanged.
        if (guid == AsphaltScalarIds.AsphaltFailGraph)
        {
            if (TestHelper.IsMainGraphDefined && IsRepeatTest)
                InitializeFailureGraph(graph);
        }
        else if (guid == AsphaltScalarIds.AsphaltOptionalProcedureGraph)
        {
            if (TestHelper.IsOptionalProcedureGraphDefined)
                InitializeOptionalProcedureGraph(graph);
        }
    }

    /// <summary>
    /// Fills a graph object owned by the caller, using the same results rebuild as the failure
    /// bitmap. For failure tests it adds only the fit-line setup, zone 0 as a normal curve and zone
    /// 1 as a special curve. It does not add the manual colours, failure line or labels that the
    /// bitmap path adds.
    /// </summary>
    private void InitializeFailureGraph(ElteVan graph)
    {
        var graphDefinition = TestHelper.Test.Report.Graph.GetZoneGraph(0);
        if (graphDefinition != null)
        {
            GraphResultsFile?.Dispose();
            GraphResultsFile =
                AsphaltGraph.InitializeRepeatTestResultsFile(graphDefinition, TestHelper.Test); // Release in Dispose
            if (GraphResultsFile != null)
            {
                CopyValuesToGraphResults(GraphResultsFile, TestHelper.Test, AnalysisHandler, ResultsDocuments);
                AsphaltGraph.InitializeGraph(graph, graphDefinition, Color.White, IsFailureTest);
                if (IsFailureTest)
                {
                    AsphaltGraph.InitializeGraphFitLine(graph);
                    AsphaltGraph.AddCurve(graph, GraphResultsFile, 0);
                    AsphaltGraph.AddSpecialCurve(graph, GraphResultsFile, 1);
                }
                else
                {
                    AsphaltGraph.AddCurves(graph, GraphResultsFile);
                }
            }
        }
    }

    private void InitializeOptionalProcedureGraph(ElteVan graph)
    {
        var resultDoc = FindOptionalProcedureResults(ResultsDocuments, TestHelper.Test);
        if (resultDoc != null)
        {
            var graphDefinition = TestHelper.Test.OptionalProcedure.Graph.GetZoneGraph(0);
            if (graphDefinition != null)
            {
                AsphaltGraph.InitializeGraph(graph, graphDefinition, Color.White, false);
                AsphaltGraph.AddCurves(graph, resultDoc.Results);
            }
        }
    }

    /// <summary>
    /// Returns the first document that TestHelper recognises as the optional procedure's additional
    /// file. Returns null when the test, its optional procedure or the document list is null, or
    /// when nothing matches.
    /// </summary>
    public static IResultsDoc FindOptionalProcedureResults(IEnumerable<IResultsDoc> resultsDocuments,
        TestDefinition test)
    {
        IResultsDoc resultDoc = null;
        if (test != null && test.OptionalProcedure != null && resultsDocuments != null)
        {
            var optionalFileName = test.OptionalProcedure.FileName;
            foreach (var iResultsDoc in resultsDocuments)
                if (TestHelper.IsAdditionalTestFile(iResultsDoc, optionalFileName))
                {
                    resultDoc = iResultsDoc;
                    break;
                }
        }

        return resultDoc;
    }

    /// <summary>
    /// The base class is disposed first; the results file and the TestHelper are released only on
    /// explicit disposal, so this helper takes ownership of the TestHelper assigned to it.
    /// </summary>
    protected override void Dispose(bool isDisposing)
    {
        base.Dispose(isDisposing);
        if (isDisposing)
        {
            if (GraphResultsFile != null)
            {
                GraphResultsFile.Dispose();
                GraphResultsFile = null;
            }

            if (TestHelper != null)
                TestHelper.Dispose();
        }
    }

    #endregion

    #region standard scalars (information/produres/statistics)

    /// <summary>
    /// Reads only the first results document. It sets its file name, last write time, sample
    /// fields, plate geometry, instrument type and any calibration warning stored with the results.
    /// </summary>
    private void AddFileInformation(ScalarHelper scalars)
    {
        if (ResultsDocuments != null && ResultsDocuments.Count > 0)
        {
            var results = ResultsDocuments[0]; // use the first file in the list
            scalars.SetString(AsphaltScalarIds.AsphaltFileName, 0, results.FileName);
            // The timestamp is set only when the file exists on disk; it is the local short date
            // and long time, separated by a space.
            if (File.Exists(results.FileName))
            {
                var lastFileTime = File.GetLastWriteTime(results.FileName);
                var timeStamp = new StringBuilder(lastFileTime.ToShortDateString());
                timeStamp.Append(" ");
                timeStamp.Append(lastFileTime.ToLongTimeString());
                scalars.SetString(AsphaltScalarIds.AsphaltFileDateTime, 0, timeStamp.ToString());
            }

            var sample = results.Sample;
            if (sample != null)
            {
                scalars.SetString(AsphaltScalarIds.AsphaltSampleName, sample.Name);
                scalars.SetString(AsphaltScalarIds.AsphaltOperator, sample.Operator);
                scalars.SetString(AsphaltScalarIds.AsphaltProject, sample.Project);
                scalars.SetString(AsphaltScalarIds.AsphaltNotes, sample.Notes.Trim());
            }

            var geometry = results.Geometry;
            if (geometry != null)
            {
                // Only parallel-plate geometry supplies a diameter and gap; other geometries blank
                // both scalars, and a null geometry leaves them untouched.
                var parallelPlateGeometry = geometry as ParallelPlate;
                if (parallelPlateGeometry != null)
                {
                    // geometry diameter
                    var diameter = parallelPlateGeometry.Diameter;
                    scalars.SetString(AsphaltScalarIds.AsphaltGeometryDiameter,
                        AsphaltVariableSupport.Instance.FormatValueAndUnits(diameter,
                            AsphaltVariableConstants.AsphaltGeometryDiameterFormat));

                    // plate gap width size
                    var gap = parallelPlateGeometry.Gap;
                    scalars.SetString(AsphaltScalarIds.AsphaltGeometryGap,
                        AsphaltVariableSupport.Instance.FormatValueAndUnits(gap,
                            AsphaltVariableConstants.AsphaltGeometryGapFormat));
                }
                else
                {
                    scalars.SetString(AsphaltScalarIds.AsphaltGeometryDiameter, string.Empty);
                    scalars.SetString(AsphaltScalarIds.AsphaltGeometryGap, string.Empty);
                }
            }

            var instrument = results.Instrument;
            if (instrument != null)
                scalars.SetString(ScalarIds.InstrumentTypeName, instrument.InstrumentTypeName);

            // The calibration warning is copied only when the results' scalar pool contains it.
            if (results.HasResults)
            {
                var ariCalibrationWarningScalarId = ARScalarIds.ArCalibrationWarning;
                var scalarPool = results.Results.ScalarPool;
                if (scalarPool.ContainsScalar(ariCalibrationWarningScalarId))
                    scalars.SetString(ariCalibrationWarningScalarId,
                        scalarPool.GetScalar(ariCalibrationWarningScalarId).GetString());
            }
        }
    }

    /// <summary>
    /// The list scalar is sized for every document, but only main test files fill it, at
    /// consecutive indexes with 1-based numbering. For example, three documents where the second is
    /// not a main file fill entries 0 and 1, numbered 1 and 2, and entry 2 is left unset.
    /// </summary>
    private void AddAnalysis(ScalarHelper scalars)
    {
        if (ResultsDocuments != null && ResultsDocuments.Count > 0 && AnalysisHandler != null)
        {
            var resultDocsCount = ResultsDocuments.Count;
            scalars.AddListScalar(AsphaltScalarIds.AsphaltAnalysisResults, resultDocsCount);
            var resultsIndex = 0;
            foreach (var resultDoc in ResultsDocuments)
            {
                if (resultDoc != null && !string.IsNullOrEmpty(resultDoc.FileName) &&
                    TestHelper.IsMainTestFile(resultDoc))
                {
                    var tempString = AnalysisHandler.GetAnalysisSummary(resultDoc, resultsIndex + 1);
                    scalars.SetString(AsphaltScalarIds.AsphaltAnalysisResults, resultsIndex, tempString);
                    resultsIndex++;
                }
            }

            // populate report scalars according to test definition file
            if (TestHelper.Test.Report.Scalars.Count > 0)
                foreach (var reportScalar in TestHelper.Test.Report.Scalars)
                {
                    // Report scalar names from the test definition that resolve to Guid.Empty are
                    // skipped, and ids already present in the scalar helper are not recomputed.
                    var scalarId = ScalarHelper.GetScalarId(reportScalar.Name);
                    if (scalarId != Guid.Empty && !scalars.ContainsScalar(scalarId))
                        AnalysisHandler.AddAnalysis(scalarId, scalars, ResultsDocuments);
                }
        }
    }

    /// <summary>
    /// Copies the first point of each non-empty zone of the main test files, in order, into
    /// destination zones 1, 2 and so on, one point per zone. For failure tests that have a fit
    /// line, zone 0 gets one fit point at each copied zone's temperature.
    /// </summary>
    public static void CopyValuesToGraphResults(IResultsFile graphResultsFile, TestDefinition testDefinition,
        AnalysisHandler analysisHandler, List<IResultsDoc> resultsDocuments)
    {
        if (graphResultsFile != null && graphResultsFile.Count > 0 && testDefinition.Graph != null)
            using (Transaction.On(graphResultsFile))
            {
                ResultsMatrix destinationMatrix = null;
                IVariableDisplay variableDefinition = null;
                IEnumerable<string> parametersNeededForGraph = null;
                // The failure fit is prepared only when there are at least two zones, because zone
                // 0 is taken for the fit line and cleared here.
                if (testDefinition.GetIsFailureTest() && graphResultsFile.Count > 1)
                {
                    if (analysisHandler.FailureLineFit != null)
                    {
                        destinationMatrix = graphResultsFile[0].Matrix;
                        destinationMatrix.RemoveAllPoints();
                        variableDefinition =
                            AsphaltVariableSupport.Instance.FindVariable(testDefinition.FailureTest.Parameter);
                    }

                    // The failure test's parameters are copied in addition to the axis variables.
                    parametersNeededForGraph = testDefinition.FailureTest.GetParameters();
                }

                // total number of points in all zones
                var totalNumberOfPoints = 0;
                // Adds one per zone of each main test file, empty zones included; fit points are
                // written only when this total exceeds two.
                foreach (var results in resultsDocuments)
                    if (TestHelper.IsMainTestFile(results))
                        for (var resultsIndex = 0; resultsIndex < results.Results.Count; resultsIndex++)
                            totalNumberOfPoints++;

                // number of points needed to generate the fit line
                const int pointsForScatteredCurves = 2;

                // highest zone index that is filled in the graph results
                const int maximumGraphZoneIndex = 8;

                // sometimes the number of zones to graph does not match the number of zones in the resultsfile
                // (in that case, just avoid the issue)
                var zonesToDo = graphResultsFile.Count - 1;

                // The destination index starts at 1 and stays below both 8 and Count - 1. A graph
                // results file with 6 zones therefore fills zones 1 to 4, and one with 12 zones
                // fills zones 1 to 7.
                var resultsFileZoneIndexForStartingGraphResult = 1;
                foreach (var results in resultsDocuments)
                    if (TestHelper.IsMainTestFile(results) &&
                        resultsFileZoneIndexForStartingGraphResult < maximumGraphZoneIndex &&
                        resultsFileZoneIndexForStartingGraphResult < zonesToDo)
                        for (var resultsIndex = 0; resultsIndex < results.Results.Count &&
                             resultsFileZoneIndexForStartingGraphResult < maximumGraphZoneIndex &&
                             resultsFileZoneIndexForStartingGraphResult < zonesToDo; resultsIndex++)
                        {
                            var resultsZone = results.Results[resultsIndex];
                            // Empty source zones are skipped without using up a destination zone.
                            if (resultsZone.Matrix.PointCount > 0)
                            {
                                var destinationZone = graphResultsFile[resultsFileZoneIndexForStartingGraphResult];
                                var destinationResultsMatrix = destinationZone.Matrix;
                                var sourceResultsMatrix = resultsZone.Matrix;
                                // Each destination zone holds a single point, which later copies
                                // overwrite instead of appending to.
                                if (destinationResultsMatrix.PointCount == 0) destinationResultsMatrix.AddPoint();

                                var zoneGraph = testDefinition.Graph.GetZoneGraph(0);
                                if (zoneGraph != null)
                                {
                                    // Axis variables are merged with the failure parameters; Union
                                    // drops duplicate names.
                                    if (parametersNeededForGraph == null)
                                        parametersNeededForGraph = zoneGraph.Axes.Select(x => x.Variable);
                                    else
                                        parametersNeededForGraph = zoneGraph.Axes.Select(x => x.Variable)
                                            .Union(parametersNeededForGraph);

                                    foreach (var parameter in parametersNeededForGraph)
                                        CopyValueToResults(parameter, sourceResultsMatrix, destinationResultsMatrix,
                                            0);
                                }

                                if (totalNumberOfPoints > pointsForScatteredCurves && destinationMatrix != null &&
                                    variableDefinition != null)
                                {
                                    // The fit is evaluated at the source zone's first temperature.
                                    // On a log-scale test the result is taken as a power of ten,
                                    // so 3.2 becomes about 1585.
                                    var temperature =
                                        sourceResultsMatrix.GetDouble(ScalarIds.Temperature, 0);
                                    var ydata =
                                        analysisHandler.FailureLineFit.YValueAtX(
                                            temperature);
                                    if (testDefinition.FailureTest.LogScale) ydata = Math.Pow(10, ydata);
                                    destinationMatrix.AddPoint();
                                    destinationMatrix.SetValue(ScalarIds.Temperature, destinationMatrix.PointCount - 1,
                                        temperature);
                                    destinationMatrix.SetValue(variableDefinition.Id, destinationMatrix.PointCount - 1,
                                        ydata);
                                }

                                // The destination index advances only after a non-empty source
                                // zone has been copied.
                                resultsFileZoneIndexForStartingGraphResult++;
                            }
                        }
            } // end transaction
    }

    /// <summary>
    /// Copies the named variable at pointIndex of the source into the destination's last point. NaN
    /// values and a destination without points are skipped, keeping any existing value, and unknown
    /// names are only traced.
    /// </summary>
    private static void CopyValueToResults(string variableName, ResultsMatrix sourceMatrix,
        ResultsMatrix destinationMatrix, int pointIndex)
    {
        var variableDefinition = AsphaltVariableSupport.Instance.FindVariable(variableName);
        if (variableDefinition != null)
        {
            var value = sourceMatrix.GetDouble(variableDefinition.Id, pointIndex);
            if (!double.IsNaN(value) && destinationMatrix.PointCount > 0)
                destinationMatrix.SetValue(variableDefinition.Id,
                    destinationMatrix.PointCount - 1,
                    value);
        }
        else
        {
            Trace.WriteLine("trying to add unknown variable " + variableName + " to matrix");
        }
    }

    #endregion
}
