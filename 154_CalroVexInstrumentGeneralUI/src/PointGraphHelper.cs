using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.InstrumentGeneralUI
{
  /// <summary>
  /// Helps initializing and setting up a point graph.
  /// </summary>
  public class PointGraphHelper
  {
    /// <summary>
    /// Gets the graph.
    /// </summary>
    /// <value>The graph.</value>
    private ElteVan Graph
    {
      get;
      set;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CalroVex.InstrumentGeneralUI.PointGraphHelper"/> class.
    /// </summary>
    /// <param name="graph">The graph.</param>
    public PointGraphHelper(ElteVan graph)
    {
      CheckParameter.ForNull(graph, "The graph must be defined");
      Graph = graph;
    }

    /// <summary>
    /// Gets or sets the graph index.
    /// </summary>
    /// <value>The graph index.</value>
    public int GraphIndex
    {
      get;
      set;
    }

    /// <summary>
    /// Initializes the graph.
    /// </summary>
    /// <param name="definitions">The definitions.</param>
    public void InitializeGraph(PointDataDefinition definitions)
    {
      // GraphIndex must be set before this call; it picks which graph definition is used.
      PointDataGraphDefinition graphDefinition = definitions.GetGraphDefinition(GraphIndex);
      if (graphDefinition.IsWaveform)
      {
        InitializeWaveFormGraph(graphDefinition);
      }
      else
      {
        InitializeXyPlotGraph(graphDefinition);
      }

      // Delayed update
      DisconnectDelayedUpdate();
      Graph.DelayedUpdateEnabled = definitions.UseDelayedUpdate;
      ConnectDelayedUpdate();

      // Title
      Graph.WhatToDraw.Set(DrawingPart.Title, false);
      Graph.WhatToDraw.Set(DrawingPart.TitleBorder, false);
      Graph.WhatToDraw.Set(DrawingPart.TitleShadow, false);
      Graph.Title.Visible = false;
    }

    /// <summary>
    /// Sets the graph curve.
    /// </summary>
    /// <param name="resultsMatrix">The results matrix.</param>
    /// <param name="definition">The definition.</param>
    public void SetCurveOnGraph(ResultsMatrix resultsMatrix, PointDataDefinition definition)
    {
      // Clearing first makes Curves[0] below the curve just added.
      Graph.Curves.RemoveAll();
      // Specific 'edit mode': Automatically assign empty axes to all available variables of first curve
      if (!AnyVariablesDefinedForGraph(definition))
      {
        for (int i = 0; i < resultsMatrix.VariableCount && i < 5; i++)
        {
          if (i == 0)
          {
            Graph.AxisX1.DisplayedVariables.Add(resultsMatrix.GetVariable(0));
          }
          else
          {
            Graph.YAxes[i - 1].DisplayedVariables.Add(resultsMatrix.GetVariable(i));
          }
        }
      }
      // Added as taggable, then switched to simple selection right after adding.
      Graph.Curves.Add(resultsMatrix, GraphCurveSelectionType.Points, GraphCurveMoveType.None, null);
      Graph.Curves[0].SelectionType = GraphCurveSelectionType.Curve;
    }

    /// <summary>
    /// Copies the variables to graph.
    /// </summary>
    /// <param name="dataDefinitions">The data definitions.</param>
    public void CopyVariablesToGraph(PointDataDefinition dataDefinitions)
    {
      // Y groups 0 to 3 map to AxisY1 to AxisY4, the same four groups AnyVariablesDefinedForGraph
      // checks.
      PointDataGraphDefinition graphDefinition = dataDefinitions.GetGraphDefinition(GraphIndex);
      CopyVariablesToAxis(Graph.AxisX1, graphDefinition.XVariables);
      CopyVariablesToAxis(Graph.AxisY1, graphDefinition.GetYVariables(0));
      CopyVariablesToAxis(Graph.AxisY2, graphDefinition.GetYVariables(1));
      CopyVariablesToAxis(Graph.AxisY3, graphDefinition.GetYVariables(2));
      CopyVariablesToAxis(Graph.AxisY4, graphDefinition.GetYVariables(3));
    }

    public void ConnectDelayedUpdate()
    {
      if (Graph.DelayedUpdateEnabled)
      {
        // Registered to run after normal idle actions with a one-second TimeSpan.
        MainApp.App.IdleScheduler.AddClientForIdleProcessing(IdleActionType.AfterNormalActions, new TimeSpan(0, 0, 1), OnDelayedUpdate);
      }
    }

    public void DisconnectDelayedUpdate()
    {
      // Called without checking registration, including when delayed update was never connected.
      MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnDelayedUpdate);
    }

    private void OnDelayedUpdate(object sender, EventArgs e)
    {
      Graph.OnDelayedUpdate();
    }

    /// <summary>
    /// Initializes the waveform graph.
    /// </summary>
    /// <param name="graphDefinition">The graph definition.</param>
    private void InitializeWaveFormGraph(PointDataGraphDefinition graphDefinition, bool doShowToolTip = false)
    {
      // A border is set only when no tooltip is requested.
      if (!doShowToolTip)
        Graph.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

      // Generic Waveform graph properties
      Graph.BorderCurvesArea = CurvesBorderStyle.None;

      // Waveform graphs keep AutoSizeAxes off, as left by InitializeAxisLayout, so the fixed axis
      // sizes from the definition apply.
      InitializeAxes(graphDefinition);

      // Waveforms draw neither axis names nor ticks.
      InitializeGraphWhatToDraw(false, false);

      GraphDisallowInterraction();

      // Title
      Graph.Title.Visible = false;
      Graph.Title.XPosition = XDisplayPosition.Center;
      Graph.Title.YPosition = YDisplayPosition.Bottom;
      Graph.Title.BorderStyle = CommonComponents.Graph.BorderStyle.None;

      // Curves
      InitializeCurveSettings(graphDefinition);

      // Legend
      Graph.Legend.Visible = graphDefinition.ShowLegend;
      Graph.Legend.Font.Size = 8f;
    }

    /// <summary>
    /// Initializes the XY graph.
    /// </summary>
    /// <param name="graphDefinition">The graph definition.</param>
    private void InitializeXyPlotGraph(PointDataGraphDefinition graphDefinition, bool doShowToolTip = false)
    {
      if(!doShowToolTip)
        Graph.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      else
      {
        // A plain white background.
        Graph.BackgroundStyle = BackgroundStyle.Solid;
        Graph.BackgroundColor1 = System.Drawing.Color.White;
      }

      // Generic XY plot properties
      Graph.BorderCurvesArea = CurvesBorderStyle.None;
      // XY plots show axis names. Tick text and ticks follow DoDisplayTicksY.
      InitializeGraphWhatToDraw(true, graphDefinition.DoDisplayTicksY);
      InitializeAxes(graphDefinition);
      // Must come after InitializeAxes, which turns AutoSizeAxes off. XY plots size their axes
      // automatically; waveforms keep the fixed sizes.
      Graph.AutoSizeAxes = true;

      // Permit no interraction on graph
      GraphDisallowInterraction();

      // Title
      Graph.Title.Visible = false;

      // Curves
      InitializeCurveSettings(graphDefinition);

      // Legend
      Graph.Legend.Visible = graphDefinition.ShowLegend;
      Graph.Legend.Font.Size = 8f;
    }

    /// <summary>
    /// Initialize curve settings, based on graph definition
    /// </summary>
    /// <param name="graphDefinition">The graph definition.</param>
    private void InitializeCurveSettings(PointDataGraphDefinition graphDefinition)
    {
      Graph.CurvesDisplaySettings.AutoGenerateStyle = false;
      ICurvesManualSettings curvesManualSettings = Graph.CurvesDisplaySettings as ICurvesManualSettings;
      // Curve settings apply only if CurvesDisplaySettings implements ICurvesManualSettings;
      // otherwise the loop is skipped.
      CheckParameter.ForNull(curvesManualSettings);
      if (curvesManualSettings != null)
      {
        for (int i = 0; i < graphDefinition.CurveColorCount; i++)
        {
          // One thin solid setting per defined colour, indexed like the colours. With zero colours
          // nothing is set.
          curvesManualSettings.SetManualSettings(i, new CurveSettings(graphDefinition.GetCurveColor(i), -1, -1, LineSettings.ThinSolid, graphDefinition.IsContinuousCurve));
        }
      }
      Graph.CurvesDisplaySettings.PreventReplaceSettings = true;
    }

    /// <summary>
    /// Initializes the axis layout.
    /// </summary>
    /// <param name="graphDefinition">The graph definition.</param>
    private void InitializeAxisLayout(PointDataGraphDefinition graphDefinition)
    {
      Graph.AutoSizeAxes = false;
      // All four Y axes get the same width, and both X axes the same height.
      Graph.GraphLayout.SetYAxisWidth(0, graphDefinition.YAxisWidth);
      Graph.GraphLayout.SetYAxisWidth(1, graphDefinition.YAxisWidth);
      Graph.GraphLayout.SetYAxisWidth(2, graphDefinition.YAxisWidth);
      Graph.GraphLayout.SetYAxisWidth(3, graphDefinition.YAxisWidth);

      Graph.GraphLayout.SetXAxisHeight(0, graphDefinition.XAxisHeight);
      Graph.GraphLayout.SetXAxisHeight(1, graphDefinition.XAxisHeight);

      Graph.GraphLayout.AxisToLabelSpacing = graphDefinition.AxisToLabelSpacing;
    }

    /// <summary>
    /// Initializes the axes.
    /// </summary>
    /// <param name="graphDefinition">The graph definition.</param>
    private void InitializeAxes(PointDataGraphDefinition graphDefinition)
    {
      // Define default axis behavior
      Common.PublicInterfaces.Utils.Enums.AxisScalingMode scalingMode = GetAxisScalingMode(graphDefinition);

      InitializeXAxis(graphDefinition, scalingMode);

      // Every Y axis gets the same scaling mode as the X axis.
      foreach (IAxis yAxis in Graph.YAxes)
      {
        InitializeYAxis(graphDefinition, scalingMode, yAxis);
      }

      Graph.AxesCommonSettings.LabelFont = new FontSettings("Arial", 10);
      InitializeAxisLayout(graphDefinition);
    }

    private static Common.PublicInterfaces.Utils.Enums.AxisScalingMode GetAxisScalingMode(PointDataGraphDefinition graphDefinition)
    {
      Common.PublicInterfaces.Utils.Enums.AxisScalingMode scalingMode;
      // Any scaling mode not listed falls back to MinToMax.
      switch (graphDefinition.AxisScalingMode)
      {
        case PointGraphScalingMode.ZeroToMaxValue:
          scalingMode = Common.PublicInterfaces.Utils.Enums.AxisScalingMode.ZeroToMaxValue;
          break;
        case PointGraphScalingMode.ZeroCenter:
          scalingMode = Common.PublicInterfaces.Utils.Enums.AxisScalingMode.ZeroCenter;
          break;
        default:
          scalingMode = Common.PublicInterfaces.Utils.Enums.AxisScalingMode.MinToMax;
          break;
      }

      return scalingMode;
    }

    private static void InitializeYAxis(PointDataGraphDefinition graphDefinition, Common.PublicInterfaces.Utils.Enums.AxisScalingMode scalingMode, IAxis yAxis)
    {
      // Apply scalling
      SetYScale(graphDefinition, scalingMode, yAxis);

      if (graphDefinition.DisplayYAxisAtValue)
      {
        // A dashed line is drawn at YAxisAtValue; otherwise the axis line is hidden.
        yAxis.Line.Style = GraphLineStyle.Dash;
        yAxis.Line.DisplayLineAtValue = true;
        yAxis.Line.LineAtValue = graphDefinition.YAxisAtValue;
      }
      else
      {
        yAxis.Line.Style = GraphLineStyle.None;
      }

      yAxis.TickMarkPresentation.LabelStyle = graphDefinition.DoDisplayTicksY ? TickLabelStyle.AllTicks : TickLabelStyle.None;
      // Zero sub-tick intervals, so only main ticks are placed.
      yAxis.TickMarkCalculation.LinearSubTickIntervalCount = 0;
    }

    private static void SetYScale(PointDataGraphDefinition graphDefinition, Common.PublicInterfaces.Utils.Enums.AxisScalingMode scalingMode, IAxis yAxis)
    {
      yAxis.Scaling.AutoScalingMode = scalingMode;
      yAxis.Scaling.NormalizedScale = graphDefinition.NormalizeData;
    }

    private void InitializeXAxis(PointDataGraphDefinition graphDefinition, Common.PublicInterfaces.Utils.Enums.AxisScalingMode scalingMode)
    {
      // The X axis line at a value keeps its existing style, unlike the Y axes.
      Graph.AxisX1.Line.DisplayLineAtValue = graphDefinition.DisplayXAxisAtValue;
      Graph.AxisX1.Line.LineAtValue = graphDefinition.XAxisAtValue;
      Graph.AxisX1.Scaling.AutoScalingMode = scalingMode;
      Graph.AxisX1.Scaling.NormalizedScale = graphDefinition.NormalizeData;

      if (graphDefinition.DoDisplayTicksX)
      {
        ActivateXTicks();
      }
      else
      {
        RemoveXTicks();
      }
    }

    private void ActivateXTicks()
    {
      Graph.AxisX1.TickMarkPresentation.LabelStyle = TickLabelStyle.AllTicks;
      Graph.AxisX1.TickMarkPresentation.Style = TickMarkStyle.Outside;
    }

    private void RemoveXTicks()
    {
      Graph.AxisX1.TickMarkPresentation.LabelStyle = TickLabelStyle.None;
      Graph.AxisX1.TickMarkPresentation.Style = TickMarkStyle.None;
    }

    /// <summary>
    /// Disallow interraction with graph, like zooming, dragging, etc.
    /// </summary>
    private void GraphDisallowInterraction()
    {
      Graph.WhatCanBeSelected.Set(DrawingPart.PlotArea, false);
      Graph.WhatCanBeSelected.Set(DrawingPart.TaggedPointsPane, false);
      Graph.WhatCanBeSelected.Set(DrawingPart.Curves, false);
      Graph.WhatCanBeSelected.Set(DrawingPart.AxisLabels, false);
      Graph.Capabilities.AllAllowed = false;
      Graph.Capabilities.ClearCommands();
      // Allow mode with the list cleared permits no command.
      Graph.Capabilities.AllowListedCommands = Capabilities.ListedCommands.Allow;
    }

    /// <summary>
    /// Called when initializing what graph should draw when displaying
    /// </summary>
    /// <param name="showAxisLabel">if set to <c>true</c> show axis labels.</param>
    /// <param name="showTicks">if set to <c>true</c> shows ticks.</param>
    private void InitializeGraphWhatToDraw(bool showAxisLabel, bool showTicks)
    {
      Graph.WhatToDraw.Set(DrawingPart.AxisLabels,   showAxisLabel);
      Graph.WhatToDraw.Set(DrawingPart.TickLabels,   showTicks);
      Graph.WhatToDraw.Set(DrawingPart.TickMarks,    showTicks);
      Graph.WhatToDraw.Set(DrawingPart.TaggedPoints, false);
      Graph.WhatToDraw.Set(DrawingPart.TaggedLines,  false);
    }

    /// <summary>
    /// Copies the variables to an axis
    /// </summary>
    /// <param name="axis">The axis.</param>
    /// <param name="variables">The variables.</param>
    private void CopyVariablesToAxis(IAxis axis, List<Guid> variables)
    {
      // Cleared first so the axis ends with exactly the listed variables; a null or empty list
      // leaves it empty.
      axis.DisplayedVariables.Clear();
      if (variables != null && variables.Count > 0)
      {
        foreach (Guid id in variables)
        {
          axis.DisplayedVariables.Add(id);
        }
      }
    }

    /// <summary>
    /// Determines whether any variables defined for a graph index.
    /// </summary>
    public bool AnyVariablesDefinedForGraph(PointDataDefinition definition)
    {
      bool returnValue = false;
      // A null definition yields false, which makes SetCurveOnGraph assign variables
      // automatically.
      if (definition != null)
      {
        PointDataGraphDefinition graphDefinition = definition.GetGraphDefinition(GraphIndex);
        if (AnyVariablesDefined(graphDefinition.XVariables))
        {
          returnValue = true;
        }
        else
        {
          // X is checked first. The Y groups 0 to 3 are tried only if X is empty, stopping at the
          // first non-empty one.
          for (int i = 0; i < 4; i++)
          {
            if (AnyVariablesDefined(graphDefinition.GetYVariables(i)))
            {
              returnValue = true;
              break;
            }
          }
        }
      }

      return returnValue;
    }

    /// <summary>
    /// Determines whether any variables defined.
    /// </summary>
    /// <param name="variables">The variables.</param>
    /// <returns><c>true</c> if any variables defined; otherwise, <c>false</c>.</returns>
    private bool AnyVariablesDefined(List<Guid> variables)
    {
      return (variables != null && variables.Count > 0);
    }

    /// <summary>
    /// Gets a curve color.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="graph">Graph.</param>
    /// <returns>The curve color.</returns>
    public static System.Drawing.Color GetCurveColor(int index, ElteVan graph)
    {
      // The index is checked against the range 0 to 1, so only the first two curves are addressed.
      CheckParameter.ForOutOfRange(index, 0, 1, "curve color index");
      ICurvesManualSettings curvesManualSettings = graph.CurvesDisplaySettings as ICurvesManualSettings;
      CheckParameter.ForNull(curvesManualSettings);
      // Falls back to black when manual settings are unavailable.
      return curvesManualSettings != null ? curvesManualSettings.GetManualSettings(index).Color : System.Drawing.Color.Black;
    }

    /// <summary>
    /// Sets a curve color.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="color">Color.</param>
    /// <param name="graph">Graph.</param>
    public static void SetCurveColor(int index, System.Drawing.Color color, ElteVan graph)
    {
      CheckParameter.ForOutOfRange(index, 0, 1, "curve color index");
      ICurvesManualSettings curvesManualSettings = graph.CurvesDisplaySettings as ICurvesManualSettings;
      CheckParameter.ForNull(curvesManualSettings);
      if (curvesManualSettings != null)
      {
        curvesManualSettings.SetManualColor(index, color);
      }
    }

    /// <summary>
    /// Gets the curve thickness.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The curve thickness.</returns>
    public static int GetCurveThickness(int index, ElteVan graph)
    {
      CheckParameter.ForOutOfRange(index, 0, 1, "curve thickness index");
      ICurvesManualSettings curvesManualSettings = graph.CurvesDisplaySettings as ICurvesManualSettings;
      CheckParameter.ForNull(curvesManualSettings);
      // Falls back to width 1 when manual settings are unavailable.
      return curvesManualSettings != null ? curvesManualSettings.GetManualSettings(index).LineStyle.Width : 1;
    }

    /// <summary>
    /// Sets the curve thickness.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="lineThickness">The line thickness.</param>
    public static void SetCurveThickness(int index, int lineThickness, ElteVan graph)
    {
      CheckParameter.ForOutOfRange(index, 0, 1, "curve thickness index");
      ICurvesManualSettings curvesManualSettings = graph.CurvesDisplaySettings as ICurvesManualSettings;
      CheckParameter.ForNull(curvesManualSettings);
      if (curvesManualSettings != null)
      {
        // Keeps the current line style and replaces only the width.
        curvesManualSettings.SetManualLineStyle(index, new LineSettings(curvesManualSettings.GetManualSettings(index).LineStyle.LineStyle, lineThickness));
      }
    }
  }
}
