/*
 * Sets up a graph control for calibration screens as a fixed, non-interactive plot of the
 * calibration handler's results file, with the option of overlaying a black "Fit" curve for the
 * last results zone. Callers assign Graph and CalibrationHandler before calling InitializeGraph.
 * The first successful call sets colours, preferences, axes, fonts, curve style and interaction
 * limits, then adds the results and sets GraphInitialized. Later calls only swap the curves for
 * the current results file. SetXAxisManual and ShowFitLineLastZone then adjust the same Graph.
 */
using System;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using static CalroVex.CommonComponents.Graph.Capabilities;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    internal class CalibrationGraphHelper
    {
        /// <summary>
        /// 
        ///  Thos object helps to handle most used operations on graph object for calibration,
        ///  as its show a fit_line of current results, or show the point used in calibration
        /// </summary>
        public ElteVan Graph { get; set; }
        public ICalibrationWithResults CalibrationHandler { get; set; }


        /// <summary>
        /// Gates InitializeGraph: while false, the next call does the full setup; once true, calls
        /// only rebuild the curves.
        /// </summary>
        public bool GraphInitialized { get; set; }
        /// <summary>
        /// Default graph initialization
        /// </summary>
        public void InitializeGraph(Color backColor, Guid xVariable, Guid yVariable )
        {
            // If either CalibrationHandler or Graph is null, the call does nothing and
            // GraphInitialized stays false, so a later call with both set still runs the full
            // setup.
            if (CalibrationHandler != null)
            {
                if (Graph != null)
                {
                    if (!GraphInitialized)
                    {
                        //graph color
                        Graph.BackgroundColor1 = backColor;
                        Graph.BackgroundColor2 = backColor;

                        //variables handler
                        IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;
                        // The graph gets this handler before InitializeAxes, which clones its
                        // preferences.
                        Graph.VariablesHandler = variablesHandler;

                        // axes
                        InitializeAxes(xVariable, yVariable, variablesHandler);


                        Graph.AutoSizeAxes = true;

                        HideTitleAndTooltips();
                        GraphDisallowInterraction();

                        //curves
                        InitializeCurveSettings();
                        //add current results to graph curves
                        Graph.Curves.Add(CalibrationHandler.ResultsFile, GraphCurveSelectionType.All, GraphCurveMoveType.MoveNone);
                        GraphInitialized = true;
                    }
                    else // only update curves
                    {
                        // The refresh path removes every curve, including any "Fit" curve added by
                        // ShowFitLineLastZone, and re-adds the whole results file. The backColor
                        // and axis variable arguments are ignored here, so axes keep the variables
                        // from the first call.
                        Graph.Curves.RemoveAll();
                        Graph.Curves.Add(CalibrationHandler.ResultsFile, GraphCurveSelectionType.All, GraphCurveMoveType.MoveNone);
                    }
                }
            }
        }

        /// <summary>
        /// Hide title and tooltip elements
        /// </summary>
        private void HideTitleAndTooltips()
        {
            //hide tooltips
            Graph.WhatToDraw.Set(DrawingPart.ShowTooltips, false);
            Graph.WhatToDraw.Set(DrawingPart.TooltipText, false);
            Graph.WhatToDraw.Set(DrawingPart.TooltipValue, false);
            Graph.WhatToDraw.Set(DrawingPart.TooltipLine, false);
            Graph.WhatToDraw.Set(DrawingPart.LastMovedCurveCoordinates, false);
            //hide title
            Graph.Title.Visible = false;
        }

        /// <summary>
        ///  - configure axes through the Preferences : text => remove Half titles.
        ///  - set axes variables.
        /// </summary>
        private void InitializeAxes(Guid xVariable, Guid yVariable, IVariablesHandler variablesHandler)
        {
            //Remove Half title
            IVariablePreferences variablePreferences = variablesHandler.VariablePreferences.Clone();
            // Works on a clone, so the application-wide preferences in the variables handler keep
            // their own style.
            variablePreferences["style"] = "text"; //not use half title
            Graph.Preferences = variablePreferences;

            // X axis
            Graph.AxisX1.DisplayedVariables.Add(xVariable);

            // Y axis
            Graph.AxisY1.DisplayedVariables.Add(yVariable);

            //Tick style label to normal
            Graph.AxisX1.TickMarkPresentation.LabelStyle= TickLabelStyle.Normal;
            Graph.AxisY1.TickMarkPresentation.LabelStyle = TickLabelStyle.Normal;

            //axis font settings
            FontSettings fontSettings = Graph.AxisY1.TickMarkPresentation.MajorTickFont;
            // The Y axis tick font is resized to 8 and then reused as both the common major tick
            // font and the label font for the axes.
            fontSettings.Size = 8f;

            Graph.AxesCommonSettings.MajorTickFont = fontSettings;
            Graph.AxesCommonSettings.LabelFont = fontSettings;
        }
        public void InitializeCurveSettings()
        {
            if (Graph != null)
            {
                Graph.CurvesDisplaySettings.AutoGenerateStyle = false;
                // Auto styling is turned off, so the curve look comes only from the manual
                // settings below.
                Graph.CurvesDisplaySettings.PreventReplaceSettings = true;

                // The manual style is applied only if the display settings support
                // ICurvesManualSettings; otherwise the curve keeps its default look.
                ICurvesManualSettings curveSetting = Graph.CurvesDisplaySettings as ICurvesManualSettings;
                if (curveSetting != null)
                {
                    curveSetting.SetManualSettings(0, new CommonComponents.Graph.Curves.CurveSettings(Color.Blue, -1, -1, LineSettings.ThinSolid));
                }

            }
        }
        public void GraphDisallowInterraction()
        {

            if (Graph != null)
            {
               
                Graph.WhatCanBeSelected.Set(DrawingPart.AxisX1, false);
                Graph.WhatCanBeSelected.Set(DrawingPart.AxisY1, false);
                Graph.WhatCanBeSelected.Set(DrawingPart.Cursor, false);
                // Beyond blocking selection of the axes and cursor, this turns off all
                // capabilities and clears and empties the command list, so the user cannot act on
                // the graph.
                Graph.Capabilities.AllAllowed = false;
                Graph.Capabilities.ClearCommands();
                Graph.Capabilities.AllowListedCommands = ListedCommands.None;
                
              
            }
        }

        public void SetXAxisManual(double min , double max)
        {
            if (Graph != null)
            {
                Graph.AxisX1.Scaling.IsManualScale = true;
                // The range is used as given; the caller must supply min and max in the right
                // order.
                Graph.AxisX1.Scaling.ManualRange = new DoubleRange(min, max);
            }
        }
        /// <summary>
        /// Graph must already be set, since this method uses it without a null check.
        /// </summary>
        public void ShowFitLineLastZone(IResultsFile resultsFile)
        {
            if (resultsFile != null)
            {

                // A fit is drawn only when the file holds at least two zones. For example, with
                // Count 3 the zone at index 2 is used; with Count 1 nothing is drawn.
                if (resultsFile.Count > 1)
                {
                    //get actual zone
                    IResultsZone zone = resultsFile[resultsFile.Count - 1];

                    // This check stops a second fit curve for the same matrix from being added
                    // when the method is called again.
                    if (Graph.Curves.Contains(zone.Matrix) == false)
                    {
                        // The "Fit" special curve type is registered only once, in black with a
                        // resource label, and then reused by later calls.
                        if (Graph.CurvesDisplaySettings.SpecialCurves.Contains("Fit") == false)
                        {
                            Graph.CurvesDisplaySettings.SpecialCurves.Add("Fit", Resources.AutoAsphaltCalibrationControl_ShowFitLine_Fit, Color.Black);
                        }
                        Graph.Curves.AddSpecialCurve(zone.Matrix, "Fit", GraphCurveSelectionType.None, GraphCurveMoveType.MoveNone);


                    }
                }
            }
        }
    }
}
