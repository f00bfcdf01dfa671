using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsColumn;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Trios.DocTabs;

namespace Trios.Analysis {
  /// <summary>
  /// Abstract base class for manipulating curves in a graph
  /// </summary>
  public abstract class CurveManipulator : AnalysisModel, IDisposable {
    #region private tags
    private readonly List<SavedYValues>                   _savedAdjustedValues = new List<SavedYValues>();
    private readonly List<ManipulatorVariableSettings>    _ySettings = new List<ManipulatorVariableSettings>();
    private readonly List<IResultsZone>                   _originalZones = new List<IResultsZone>();
    private readonly List<IResultsZone>                   _adjustedZones = new List<IResultsZone>();
    private readonly List<CurveManipulatorCommand>        _commands = new List<CurveManipulatorCommand>();
    private bool                                          _updating;
    private CurveManipulationType                         _manipulationType;
    private const int                                     BufferSize = 500;
    #endregion
    #region -- constructor(s) --
    /// <summary>
    /// Constructor creates an instance of Trios curve manipulator.
    /// </summary>
    /// <param name="graphTab">The graph tab that owns the curve manipulator.</param>
    /// <param name="resultsZone">The results zone that we are changing.</param>
    /// <param name="xAxis">The x axis containing the curve.</param>
    /// <param name="xVariableId">The x variable of the curve being changed.</param>
    /// <param name="yAxis">The y axis containing the curve.</param>
    /// <param name="yVariableId">The y variable of the curve being changed.</param>
    /// <param name="curve">The curve that we are changing.</param>
    /// <param name="curveManipulators">The collection of curve manipulators which owns he curve manipulator.</param>
    protected CurveManipulator(GraphTab graphTab, IResultsZone resultsZone, IAxis xAxis, Guid xVariableId, IAxis yAxis, Guid yVariableId, IGraphCurve curve, CurveManipulators curveManipulators)
      :this(graphTab, xAxis, xVariableId, yAxis, yVariableId, curveManipulators) {
      // The chained constructor has already run at this point, so the manipulator is in the
      // collection and its adjust step exists before the zone is checked.
      CheckParameter.ForNull(resultsZone, null);
      CheckParameter.ForNull(curveManipulators, null);
      // The zone must be added before CreateAdjustZones, which builds one adjusted zone per
      // original zone.
      AddOriginalZone(resultsZone);

      // Calculate the range in the graph for curves.
      DoubleRange graphXRange = xAxis.Scaling.CalculatedScaling.ScaleRange;
      // On a log axis, limits are compared in log space, so the scale range and zone limits are
      // all converted before LimitValue is called.
      if (xAxis.LogScale) {
        graphXRange = new DoubleRange(XAxisConvert.Log(graphXRange.Min), XAxisConvert.Log(graphXRange.Max));
      }
      // The graph range is pulled in by one twentieth of its width at each end, so the default
      // range stays inside the visible area. For example, 0..100 becomes 5..95.
      graphXRange = new DoubleRange(graphXRange.Min + graphXRange.Range / 20,
                                    graphXRange.Max - graphXRange.Range / 20);

      // Use the range of the zone for the range to use when manipulating a curve
      DoubleRange zoneRange = xAxis.GetRange(resultsZone.Matrix);
      double min;
      double max;
      double start;
      double end;

      min = zoneRange.Min;
      if (xAxis.LogScale) {
        min = XAxisConvert.Log(min);
      }
      // The zone start is clamped into the inset graph range, so a zone that starts off-screen
      // begins at the visible edge.
      start = graphXRange.LimitValue(min);

      IGraphCurveFind curveFind = curve as IGraphCurveFind;
      // The range parameters are set only when the curve supports point finding; otherwise
      // GraphRange keeps whatever value it had.
      if (curveFind != null) {
        int index;
        double startPoint = curveFind.FindFirstVisiblePointAfter(start, out index);
        // If no visible point is found after the start, the nearest visible point before it is
        // used, so the range stays on the curve.
        if (index < 0) {// We didn't find the point, so use the last visible point before the start
          startPoint = curveFind.FindLastVisiblePointBefore(start, out index);
        }

        max = zoneRange.Max;
        if (xAxis.LogScale) {
          max = XAxisConvert.Log(max);
        }
        end = graphXRange.LimitValue(max);
        int endIndex;
        double endPoint = curveFind.FindLastVisiblePointBefore(end, out endIndex);
        if (endIndex < 0) {
          // The fallback index goes into the start index variable, so endIndex stays negative
          // after this call. Only endPoint is used afterwards.
          endPoint = curveFind.FindFirstVisiblePointAfter(end, out index);
        }

        SetParameter(AnalysisParameterType.GraphRange, 0, startPoint);
        SetParameter(AnalysisParameterType.GraphRange, 1, endPoint);
      }

      // Create the zones
      CreateAdjustZones();
    }
    /// <summary>
    /// Constructor creates an instance of Trios curve manipulator.
    /// </summary>
    /// <param name="graphTab">The graph tab that owns the curve manipulator.</param>
    /// <param name="resultsZone">The results zone that we are changing.</param>
    /// <param name="definition">The definiton of the curve manipulator.</param>
    /// <param name="curveManipulators">The collection of curve manipulators which owns he curve manipulator.</param>
    protected CurveManipulator(GraphTab graphTab, IResultsZone resultsZone, CurveManipulatorDefinition definition, CurveManipulators curveManipulators, Guid modelId)
      : this(graphTab, definition, curveManipulators, modelId) {
      // Unlike the other constructors, this one adds the zone without a null check and without
      // computing a graph range, because the definition already carries the settings.
      _originalZones.Add(resultsZone);

      // Create the zones
      CreateAdjustZones();
    }
    /// <summary>
    /// Constructor creates an instance of the curve manipulator
    /// Note: This constructor does not create the adjusted zones - the owning program must do that. 
    /// </summary>
    /// <param name="graphTab">The graph tab that owns the curve manipulator</param>
    /// <param name="xAxis">The x axis containing the curve</param>
    /// <param name="xVariableId">The x variable of the curve being changed</param>
    /// <param name="yAxis">The y axis containing the curve</param>
    /// <param name="yVariableId">The y variable of the curve being changed</param>
    /// <param name="curveManipulators">The collection of curve manipulators which owns the curve manipulator</param>
    protected CurveManipulator(GraphTab graphTab, IAxis xAxis, Guid xVariableId, IAxis yAxis, Guid yVariableId, CurveManipulators curveManipulators)
      :base(CurveManipulators.AdjustModelDefinition, Guid.NewGuid()) {
      CheckParameter.ForNull(graphTab, null);
      CheckParameter.ForNull(xAxis, null);
      CheckParameter.ForNull(yAxis, null);
      CheckParameter.ForNull(yVariableId, null);
      CheckParameter.ForNull(curveManipulators, null);

      GraphTab  = graphTab;
      XAxis     = xAxis;
      XVariableId = xVariableId;
      _ySettings.Add(new ManipulatorVariableSettings(yVariableId, yAxis));

      CompleteConnectAxes();

      curveManipulators.Add(this);

      // The adjust step must exist before ManipulationType is set, because its setter casts
      // Steps[0] to AdjustStep.
      AddStep(CreateAdjustStep(StepDefinitions[0]));
      // This runs only in this constructor; the definition-based constructor adds the step but
      // does not create label visibility.
      Step.CreateLabelVisibility();
      // The backing field starts at the enum default, so if that default equals Model, this
      // assignment changes nothing and does not raise the cursor-list change.
      ManipulationType = CurveManipulationType.Model;
    }
    /// <summary>
    /// Constructor creates an instance of the curve manipulator
    /// </summary>
    /// <param name="graphTab">The graph tab its created on</param>
    /// <param name="definition">The definition of the curve manipulator</param>
    /// <param name="curveManipulators">The curve manipulators collection its created in</param>
    /// <remarks>This Constructor does NOT create the adjust curve data. It expects that the data is already setup</remarks>
    protected CurveManipulator(GraphTab graphTab, CurveManipulatorDefinition definition, CurveManipulators curveManipulators, Guid modelId)
      : base(CurveManipulators.AdjustModelDefinition, modelId) {
      GraphTab  = graphTab;
      XAxis     = graphTab.Graph.XAxes[definition.XAxisIndex];
      XVariableId = definition.XVariableId;

      foreach (ManipulatorVariableIndexSettings indexSetting in definition.YVariableSettings) {
        _ySettings.Add(new ManipulatorVariableSettings(indexSetting.VariableId, graphTab.Graph.YAxes[indexSetting.AxisIndex]));
      }

      CompleteConnectAxes();
      // Commands stored under this model id are taken back, so undo/redo history and the
      // results-log details carry over to the recreated manipulator.
      _commands = CurveManipulators.FindAndRemoveCommands(modelId);
      curveManipulators.Add(this);

      AddStep(CreateAdjustStep(StepDefinitions[0]));
      ManipulationType = definition.ManipulationType;
    }
    #endregion
    #region -- properties --
    #region public properties
    /// <summary>
    /// This property returns the definition of the curve manipulator model
    /// </summary>
    public abstract CurveManipulatorDefinition Definition {
      get;
    }
    /// <summary>
    /// This property returns the settings of the y variables
    /// </summary>
    protected List<ManipulatorVariableSettings> YSettings {
      get {
        return _ySettings;
      }
    }
    /// <summary>
    /// This property returns the saved values of the adjusted zones
    /// </summary>
    protected List<SavedYValues> SavedAdjustedValues {
      get {
        return _savedAdjustedValues;
      }
    }
    /// <summary>
    /// This property sets/gets the graph tab containing the curve
    /// </summary>
    public GraphTab GraphTab {
      get;
      private set;
    }
    /// <summary>
    /// This property returns the graph
    /// </summary>
    public ElteVan Graph {
      get {
        return GraphTab.Graph;
      }
    }
    /// <summary>
    /// This property returns the X axis being used
    /// </summary>
    public IAxis XAxis {
      get;
      private set;
    }
    /// <summary>
    /// This property sets/gets the Guid of the X Axis variable. This is needed because the axis may not be part of a graph.
    /// </summary>
    public Guid XVariableId {
      get;
      private set;
    }
    /// <summary>
    /// This property sets/gets whether the manipulator will copy the x variable to the original zone when accepting the manipulation. 
    /// If true, then the manipulations to the x values are copied instead of the y values.
    /// </summary>
    public bool DoCopyXVariable {
      get;
      set;
    }
    /// <summary>
    /// This property sets/gets the x variable being manipulated
    /// </summary>
    protected IVariableDisplay XVariable {
      get;
      set;
    }
    /// <summary>
    /// This property returns the first original results zone being adjusted
    /// </summary>
    public IResultsZone FirstOriginalZone {
      get {
        return _originalZones.Count > 0 ? _originalZones[0] : null;
      }
    }
    /// <summary>
    /// This property returns the id of the first original results zone being adjusted
    /// </summary>
    public Guid FirstOriginalZoneId {
      get {
        return _originalZones.Count > 0 ? _originalZones[0].Id : Guid.Empty;
      }
    }
    /// <summary>
    /// This property returns a collection of the original zones being adjusted
    /// </summary>
    public List<IResultsZone> OriginalZones {
      get {
        return new List<IResultsZone>(_originalZones);
      }
    }
    /// <summary>
    /// This property returns the ids of the original zones0 being adjusted
    /// </summary>
    public List<Guid> OriginalZoneIds {
      get {
        return _originalZones.Select(zone => zone.Id).ToList();
      }
    }
    /// <summary>
    /// This property returns the first results zone being adjusted
    /// </summary>
    public IResultsZone FirstAdjustedZone {
      get {
        return _adjustedZones.Count > 0 ? _adjustedZones[0] : null;
      }
    }
    /// <summary>
    /// This property returns the id of the first results zone being adjusted
    /// </summary>
    public Guid FirstAdjustedZoneId {
      get {
        return _adjustedZones.Count > 0 ? _adjustedZones[0].Id : Guid.Empty;
      }
    }
    /// <summary>
    /// This property returns the count of the adjusted zones
    /// </summary>
    public int AdjustedZoneCount {
      get {
        return _adjustedZones.Count;
      }
    }
    /// <summary>
    /// This property returns a collection of the results zones being adjusted
    /// </summary>
    public List<IResultsZone> AdjustedZones {
      get {
        return new List<IResultsZone>(_adjustedZones);
      }
    }
    /// <summary>
    /// This property returns the ids of the zones being adjusted
    /// </summary>
    public List<Guid> AdjustedZoneIds {
      get {
        return _adjustedZones.Select(zone => zone.Id).ToList();
      }
    }
    /// <summary>
    /// This property holds a reference to the model that uses the curve manipulator. 
    /// </summary>
    public AnalysisModel Model { get; set; }
    /// <summary>
    /// This property sets/gets the manipulationType
    /// </summary>
    public CurveManipulationType ManipulationType {
      get {
        return _manipulationType;
      }
      set {
        if (_manipulationType != value) {
          _manipulationType = value;

          AdjustStep adjustStep = Steps[0] as AdjustStep;
          CheckParameter.ForAsFailure(adjustStep, "adjustStep");
          if (adjustStep != null) {
            adjustStep.ManipulationType = value;
          }
          OnCursorListChanged();
        }
      }
    }
    /// <summary>
    /// This property sets/gets the sub manipulationType
    /// </summary>
    public Guid SubManipulationType { get; set; }
    /// <summary>
    /// This Property returns the cursor line types this step can use. The order in the array is the priority for deciding which to assign to graph cursors. 
    /// </summary>
    public List<GraphCursorStyles> CursorStyles { 
      get {
        List<GraphCursorStyles> styles = new List<GraphCursorStyles>();
        styles.Add(GraphCursorStyles.LineVerticalTransient);
        styles.Add(GraphCursorStyles.LineAnalysis);
        return styles;
      }
    }
    /// <summary>
    /// This property returns the image types this step uses
    /// </summary>
    public List<GraphCursorImageType> ImageTypes {
      get {
        List<GraphCursorImageType> types = new List<GraphCursorImageType>();
        types.Add(GraphCursorImageType.LeftRight);
        types.Add(GraphCursorImageType.UpDown);
        return types;
      }
    }
    /// <summary>
    /// This method sets/gets a value indicating if Undo has been added or not
    /// </summary>
    public bool UndoAdded { get; set; }
    #endregion
    #region private properties
    /// <summary>
    /// This property returns the name to use when saving the curve manipulators specific settings
    /// </summary>
    private string ManipulatorName {
      get {
        return Id.ToString();
      }
    }
    /// <summary>
    /// This property returns the commands. This is mostly useful for Undo and Redo.
    /// </summary>
    public List<CurveManipulatorCommand> Commands {
      get {
        return _commands;
      }
    }
    /// <summary>
    /// This property returns the XAxisConvert interface on the x axis. It asserts if the interface is unavailable.
    /// </summary>
    private IAxisConvert XAxisConvert {
      get {
        IAxisConvert axisConvert = XAxis as IAxisConvert;
        CheckParameter.ForAsFailure(axisConvert, "X axis convert");
        return axisConvert;
      }
    }
    /// <summary>
    /// Derived classes can override if they don't want to have their result curves appear in the legend
    /// </summary>
    protected virtual bool DisplayInLegend {
      get {
        return true;
      }
    }
    #endregion
    #endregion
    #region -- methods --
    #region public methods
    #region add undo/redo
    /// <summary>
    /// This method adds an undo record to the curve manipulator
    /// </summary>
    /// <param name="command">The results doc command owned by the graph</param>
    /// <param name="action">The curve manipulator undoable action</param>
    public void AddUndo(ResultsDocCommand command, CurveManipulatorUndoableAction action) {
      CurveManipulatorCommand curveManipulatorCommand = new CurveManipulatorCommand(action, command.Name(), GraphTab, this, command);
      // Actions numbered 100 or more are the undone forms of actions, as CheckAppendAction also
      // assumes. They are recorded in _commands but not pushed onto the document undo stack.
      if ((int)command.Action < 100) {// Only add the undo record if it a 'normal' action - it won't be an undone action
        ResultsDoc resultsDoc = GraphTab.Doc as ResultsDoc;
        CheckParameter.ForAsFailure(resultsDoc, "resultsDoc");
        if (resultsDoc != null) {
          resultsDoc.IUndoHelper.Do(curveManipulatorCommand);
        }
      }
      // The command is added even when no undo record is pushed, so the results-log details
      // include every action that was applied.
      _commands.Add(curveManipulatorCommand);
    }
    /// <summary>
    /// This method is called by the doc after an undo action to inform the curve manipulator
    /// </summary>
    /// <param name="command">The graph doc command owned by the graph</param>
    public void OnUndo(CurveManipulatorCommand command) {
      // Only an undone accept writes a log entry, because only accept changes the original data.
      if (command.Action == CurveManipulatorUndoableAction.Accept) {
        AddResultsLogRecord(UndoRedoAction.Undo);
      }

      if (_commands.Count > 0) {
        // Undo is expected to remove commands in last-in, first-out order. When the ids do not
        // match, the list is left as it is and the mismatch is only traced.
        if (_commands[_commands.Count - 1].Id == command.Id) {
          _commands.RemoveAt(_commands.Count - 1);
        } else {
          Trace.WriteLine("Curve Manipulator - undo command - last command does not match");
        }
      } else {
        Trace.WriteLine("Curve Manipulator - undo command - no commands in the list");
      }
    }
    /// <summary>
    /// This method is called by the doc after a redo action to inform the curve manipulator
    /// </summary>
    /// <param name="command">The graph doc command owned by the graph</param>
    public void OnRedo(CurveManipulatorCommand command) {
      // Redo adds the command before logging, so the log details include the redone action.
      _commands.Add(command);
      if (command.Action == CurveManipulatorUndoableAction.Accept) {
        AddResultsLogRecord(UndoRedoAction.Redo);
      }
    }
    #endregion
    
    #region step methods
    /// <summary>
    /// This method creates the specified step
    /// </summary>
    /// <param name="stepDefinition">The definition of the step to be created</param>
    /// <returns>The newly created step</returns>
    protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition) {
      return CreateAdjustStep(stepDefinition);
    }
    /// <summary>
    /// This method creates the adjust step
    /// </summary>
    /// <param name="stepDefinition">The definition of the adjust step</param>
    /// <returns>The adjust step</returns>
    protected AnalysisStep CreateAdjustStep(AnalysisStepDefinition stepDefinition) {
      AnalysisStep step = new AdjustStep(this, stepDefinition);
      // The step's input is the first original zone; when none exists yet, this is Guid.Empty.
      step.InputZoneId = FirstOriginalZoneId;
      return step;
    }/// <summary>
    /// This method is called whenever the zone changed
    /// </summary>
    /// <param name="zone">The zone</param>
    /// <param name="yAxis">the y axis the datais on</param>
    /// <param name="curveDefinition">The graph curve definition</param>
    internal void OnZoneChanged(IResultsZone zone, IAxis yAxis, Trios.Graph.GraphCurveDefinition curveDefinition) {
      try {
        Graph.SuspendRedraw();

        // Adjusted and original zones are kept as parallel lists, so the same index gives the
        // matching original zone.
        int index = _adjustedZones.IndexOf(zone);
        if (index >= 0) {
          IResultsZone originalZone = _originalZones[index];
          // Curves are added only when the original zone is displayed on this graph.
          IGraphResultsMatrix matrix = Graph.Curves.Find(originalZone.Matrix);

          if (matrix != null) {
            Guid firstVariableId = Guid.Empty;
            int firstCurveIndex = -1;

            int settingsIndex = 0;
            foreach (ManipulatorVariableSettings settings in _ySettings) {
              ICurveDisplaySettings displaySettings = Graph.CurvesDisplaySettings.GetCurveDisplaySettings(settings.Axis, settings.VariableId, matrix, false);
              CalroVex.CommonComponents.Graph.LineSettings lineSettings = CalroVex.CommonComponents.Graph.LineSettings.ThinDashed;
              // Special settings names are built from the manipulator id and the y-setting index,
              // so they are unique for each manipulator, and Dispose can remove them by prefix.
              String childSettingsName = GetSpecialSettingsName(settingsIndex);

              // The first time, the special setting takes the original curve's colour with a thin
              // dashed line. After that, the existing setting is updated in place instead of being
              // added twice.
              if (!Graph.CurvesDisplaySettings.SpecialCurves.Contains(childSettingsName)) {
                Graph.CurvesDisplaySettings.SpecialCurves.Add(childSettingsName, childSettingsName, displaySettings.Color, -1, -1, lineSettings);
              } else {
                UpdateCurveColor(displaySettings, false, childSettingsName);
              }
              int curveIndex = Graph.Curves.AddSpecialCurve(zone.Matrix,
                                                            childSettingsName,
                                                            GraphCurveSelectionType.Curve,
                                                            curveDefinition.MoveType);
              Graph.Curves[curveIndex].OverriddenLegendText = zone.Name;
              Graph.Curves[curveIndex].UseOverriddenLegendText = true;
              Graph.Curves[curveIndex].IsForeground = true;
              Graph.Curves[curveIndex].DisplayedInLegend = DisplayInLegend;
              // Restricting the curve to one variable means each y setting draws only its own
              // variable from the shared adjusted matrix.
              Graph.Curves[curveIndex].RestrictVariableIds = new List<Guid> { settings.VariableId };
              if (firstCurveIndex < 0) {
                firstCurveIndex = curveIndex;
                firstVariableId = settings.VariableId;
              }

              ++settingsIndex;
            }

            // Only the first added curve is selected, so one y variable of the adjusted data is
            // active.
            if (firstVariableId != Guid.Empty) {
              Graph.Selection.SelectCurve(firstVariableId, Graph.Curves[firstCurveIndex].OriginalResultsMatrix, false);
            }
          }
        }
      } finally {
        // Redraw is always resumed, even if adding curves throws, so the graph is not left
        // suspended.
        Graph.ResumeRedraw();
      }
    }
    /// <summary>
    /// With null display settings, this returns black with a thin dashed line.
    /// </summary>
    private Color GetCurveSettings(ICurveDisplaySettings displaySettings, out LineSettings lineSettings) {
      Color color = Color.Black;
      lineSettings = CalroVex.CommonComponents.Graph.LineSettings.ThinDashed;
      if (displaySettings != null) {
        GraphLineStyle lineStyle = GraphLineStyle.Dashed;
        // The adjusted curve uses a dash pattern that differs from the original curve's, so the
        // two stay distinguishable even when the original is dashed.
        if (displaySettings.LineSettings.LineStyle == GraphLineStyle.Dashed) {
          lineStyle = GraphLineStyle.DashDotDash;
        }
        lineSettings = new LineSettings(lineStyle, displaySettings.LineSettings.Width);
        color = displaySettings.Color;
      }
      return color;
    }
    /// <summary>
    /// This method updates the curve color - we don't want it to change once we start overriding it - to match the original curve
    /// </summary>
    /// <param name="forceBlack">boolean that results in the curve color being Black if true</param>
    internal void UpdateCurveColor(bool forceBlack) {
      foreach (IResultsZone zone in _originalZones) {
        IGraphResultsMatrix matrix = Graph.Curves.Find(zone.Matrix);
        if (matrix != null) {
          int settingsIndex = 0;
          foreach (ManipulatorVariableSettings settings in _ySettings) {
            ICurveDisplaySettings displaySettings = Graph.CurvesDisplaySettings.GetCurveDisplaySettings(settings.Axis, settings.VariableId, matrix, false);
            UpdateCurveColor(displaySettings, forceBlack, GetSpecialSettingsName(settingsIndex));
            settingsIndex++;
          }
        }
      }
    }
    /// <summary>
    /// This method updates the curve color - we don't want it to change once we start overriding it - to match the original curve
    /// </summary>
    internal void UpdateCurveColor() {
      UpdateCurveColor(false);
    }
    /// <summary>
    /// This method updates the curve color - we don't want it to change once we start overriding it - to match the original curve
    /// </summary>
    /// <param name="displaySettings">The display settings for the curve</param>
    /// <param name="forceBlack">boolean that results in the curve color being Black if true</param>
    private void UpdateCurveColor(ICurveDisplaySettings displaySettings, bool forceBlack, String settingsName) {
      // This guard blocks re-entry: setting the colour or style can raise change notifications
      // that call back in here.
      if (!_updating) {
        LineSettings lineSettings;
        Color color = GetCurveSettings(displaySettings, out lineSettings);
        ISpecialCurveSetting specialCurve = Graph.CurvesDisplaySettings.SpecialCurves.Find(settingsName);
        if (specialCurve != null) {
          // If either setter throws, _updating stays true and later colour updates are skipped.
          _updating = true;
          specialCurve.Color = forceBlack ? Color.Black : color;
          specialCurve.LineStyle = lineSettings;
          _updating = false;
        }
      }
    }
    private string GetSpecialSettingsName(int settingsIndex) {
      return ManipulatorName + "-" + settingsIndex.ToString();
    }
    /// <summary>
    /// This function returns the curve color of the first original curve
    /// </summary>
    /// <returns></returns>
    public Color GetFirstCurveColor() {
      // Blue is returned when there is no original zone, no displayed curve or no y setting.
      Color color = Color.Blue;
      if (_originalZones.Count > 0) {
        IGraphResultsMatrix matrix = Graph.Curves.Find(_originalZones[0].Matrix);
        if (matrix != null && _ySettings.Count > 0) {
          ICurveDisplaySettings displaySettings = Graph.CurvesDisplaySettings.GetCurveDisplaySettings(_ySettings[0].Axis, _ySettings[0].VariableId, matrix, false);
          LineSettings lineSettings;
          color = GetCurveSettings(displaySettings, out lineSettings);
        }
      }
      return color;
    }
    #endregion
    #region adjustment methods
    /// <summary>
    /// This method accepts the adjusted data
    /// </summary>
    /// <param name="showDialogs">Show dialogs or not</param>
    /// <returns>True if successful</returns>
    public virtual bool AcceptAdjustment(bool showDialogs) {
      bool success = true;

      // With no adjusted zones or no original points, nothing is copied, and the method still
      // returns true.
      if (_adjustedZones.Count > 0) {
        if (AnyOriginalData()) {
          if (AnyAnalysesForOriginalZones()) {
            // If accepting the data it will delete all analyses associated with the original data - prompt them.
            success = showDialogs ? (TAMessageBox.Show(GraphTab,
                                                       Properties.Resources.CurveAdjustmentTitle,
                                                       Properties.Resources.AdjustmentRemoveAnalysesPrompt,
                                                       MessageBoxButtons.YesNo,
                                                       MessageBoxIcon.Exclamation,
                                                       () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_Analysis_CurveManipulator_PromptAdjustmentRemoveAnalyses()) == System.Windows.Forms.DialogResult.Yes) : true;
          }

          if (success) {
            try {
              GraphTab.Graph.SuspendRedraw();

              // Copy all the data for each zone
              if (_originalZones.Count > 0) {
                // A single transaction covers every zone copy, the analysis removal, the undo
                // records and the log entry, so they are committed together.
                using (Transaction tx = Transaction.On(_originalZones[0])) {
                  int index = 0;
                  for (; index < _originalZones.Count; index++) {
                    // This relies on the adjusted and original lists being the same length and in
                    // the same order.
                    CopyAdjustedDataToOriginal(_adjustedZones[index], _originalZones[index]);
                  }

                  foreach (IResultsZone zone in _originalZones) {
                    // Remove analyses from ALL graphs - the data has been adjusted so the analysis is wrong
                    GraphTab.RemoveAnalysesForZoneAnyGraph(zone.Id, Id);

                    ResultsDocCommand resultsDocCommand = GraphTab.GetResultsDocCommand(zone.Name, ResultsDocUndoableAction.Manipulate, Properties.Resources.GraphAcceptCommand);
                    // One undo record is made per original zone, while only one log call is made;
                    // AddResultsLogRecord writes an entry for each zone itself.
                    AddUndo(resultsDocCommand, CurveManipulatorUndoableAction.Accept);
                  }

                  // This is logged after the commands are added, so the details include the accept
                  // sequence.
                  AddResultsLogRecord(UndoRedoAction.Do);
                }
              }
            } finally {
              GraphTab.Graph.ResumeRedraw();
            }
          }
        }
      }

      return success;
    }
    /// <summary>
    /// This method rejects the adjusted data
    /// </summary>
    public void Reject() {
      // Reject only records undo entries; it does not restore any data itself.
      foreach (IResultsZone zone in _adjustedZones) {
        ResultsDocCommand resultsDocCommand = GraphTab.GetResultsDocCommand(zone.Name, ResultsDocUndoableAction.Manipulate, Properties.Resources.GraphRejectCommand);
        AddUndo(resultsDocCommand, CurveManipulatorUndoableAction.Reject);
      }
    }
    /// <summary>
    /// This method executes a command
    /// </summary>
    /// <param name="command">The command to execute</param>
    public void ExecuteCommand(string command) {
      switch (command) {
      // Any command string other than this one falls back to the Model manipulation type.
      case "AnalysisShiftRotate":
        ManipulationType = CurveManipulationType.ShiftRotate;
        break;
      default:
        ManipulationType = CurveManipulationType.Model;
        break;
      }
    }
    /// <summary>
    /// This method is called whenever a cursor owned by a cursor owner is moved
    /// </summary>
    /// <param name="cursor">The cursor that moved</param>
    /// <param name="e">Arguments about the move event</param>
    /// 
    /// <param name="zone">Can be null, the zone that the cursor is in</param>
    public virtual void OnCursorMoved(IGraphCursor cursor, GraphCursorMovedEventArgs e, IResultsZone zone) {
    }
    /// <summary>
    /// This method indicates if a cursor is 'owned' by the step
    /// </summary>
    /// <param name="cursor">The cursor</param>
    /// <returns>True if the step 'owns' the cursor</returns>
    public virtual bool IsOwnedCursor(IGraphCursor cursor) {
      return false;
    }
    /// <summary>
    /// This method saves all of the Y values for the adjusted zones.
    /// This is useful if we move them so that we can restore them when we need to.
    /// </summary>
    public void SaveAdjustedZoneY() {
      foreach (IResultsZone adjustedZone in _adjustedZones) {
        // Only the variable at matrix index 1 is saved. In the adjusted zone this is the first y
        // variable, because the x variable is added first.
        Guid variableId = adjustedZone.Matrix.GetVariable(1); //Matrix index 1 is the Y Value.
        SaveAdjustedZoneY(variableId, adjustedZone);
      }
    }
    /// <summary>
    /// This method saves a set of Y values for the adjusted zones.
    /// This is useful if we move them so that we can restore them when we need to.
    /// </summary>
    public void SaveAdjustedZoneY(List<Guid> variableIds) {
      foreach (IResultsZone adjustedZone in _adjustedZones) {
        foreach (Guid variableId in variableIds) {
          SaveAdjustedZoneY(variableId, adjustedZone);
        }
      }
    }
    /// <summary>
    /// This method saves the current values of a set of Y values for the adjusted zones.
    /// </summary>
    public void SaveCurrentAdjustedZoneY(List<Guid> variableIds) {
      foreach (Guid variableId in variableIds) {
        SaveCurrentAdjustedZoneY(variableId);
      }
    }
    /// <summary>
    /// This method restores the Y values previously saved to the adjusted zones.
    /// </summary>
    public void RestoreAdjustedZoneY() {
      if (_adjustedZones.Count > 0) {
        // The outer transaction groups the restores of all zones as a single change; the inner one
        // scopes each zone.
        using (Transaction tx = Transaction.On(_adjustedZones[0])) {
          foreach (IResultsZone adjustedZone in _adjustedZones) {
            using (Transaction tx2 = Transaction.On(adjustedZone)) {
              Guid variableId = adjustedZone.Matrix.GetVariable(1); //Matrix index 1 is the Y Value.
              RestoreAdjustedZoneY(variableId, adjustedZone);
            }
          }
        }
      }
    }
    /// <summary>
    /// This method restores all values previously saved to the adjusted zones.
    /// </summary>
    public void RestoreAdjustedZoneAll() {
      if (_adjustedZones.Count > 0) {
        using (Transaction tx = Transaction.On(_adjustedZones[0])) {
          foreach (IResultsZone adjustedZone in _adjustedZones) {
            using (Transaction tx2 = Transaction.On(adjustedZone)) {
              foreach (SavedYValues savedRecord in _savedAdjustedValues) {
                if (adjustedZone.Matrix.ContainsVariable(savedRecord.VariableId) && adjustedZone.Id == savedRecord.ZoneId) {
                  int index = adjustedZone.Matrix.GetVariableIndex(savedRecord.VariableId);
                  // The whole column is overwritten with the saved array, so the saved array
                  // length must equal the current point count. A variable that was missing when
                  // saved has an empty array.
                  adjustedZone.Matrix.SetValues(index, 0, adjustedZone.Matrix.PointCount, savedRecord.Values, FromExperiment.Yes);
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// This method determines if the set of y variables all exists in the Y Settings
    /// </summary>
    /// <param name="yVariableIds"></param>
    /// <returns></returns>
    public bool ContainsAllYVariables(List<Guid> yVariableIds) {
      // Matching counts plus every id being found means the sets are equal, provided neither list
      // holds duplicates.
      if (yVariableIds.Count == _ySettings.Count) {
        bool found = true;
        foreach (Guid variableId in yVariableIds) {
          bool childFound = false;
          foreach (ManipulatorVariableSettings settings in _ySettings) {
            if (settings.VariableId == variableId) {
              childFound = true;
              break;
            }
          }
          if (!childFound) {
            found = false;
            break;
          }
        }
        return found;
      }
      return false;
    }
    /// <summary>
    /// This method determines if a variable id exists in the Y Settings
    /// </summary>
    /// <param name="yVariableId"></param>
    /// <returns></returns>
    public bool ContainsYVariable(Guid yVariableId) {
      bool found = false;
      foreach (ManipulatorVariableSettings settings in _ySettings) {
        if (settings.VariableId == yVariableId) {
          found = true;
          break;
        }
      }
      return found;
    }
    /// <summary>
    /// This method determines if the x and y axes and variables are still being used by the axis
    /// </summary>
    /// <returns></returns>
    public bool AllVariablesStillDisplayed() {
      bool allDisplayed = true;

      // If the x variable is no longer displayed, the y axes are not checked at all.
      if (XAxis.ContainsVariable(XVariableId)) {
        foreach (ManipulatorVariableSettings settings in _ySettings) {
          if (!settings.Axis.ContainsVariable(settings.VariableId)) {
            allDisplayed = false;
            break;
          }
        }
      } else {
        allDisplayed = false;
      }

      return allDisplayed;
    }
    /// <summary>
    /// This method returns the adjusted zone corresponding to the original zone
    /// </summary>
    /// <param name="originalZone"></param>
    /// <returns></returns>
    public IResultsZone FindAdjustedZone(IResultsZone originalZone) {
      int index = _originalZones.IndexOf(originalZone);
      if (index >= 0) {
        // This relies on the parallel lists; the adjusted zone at the same index belongs to this
        // original zone.
        IResultsZone adjustedZone = _adjustedZones[index];
        return adjustedZone;
      }
      return null;
    }
    /// <summary>
    /// This method returns the range of all saved values for all zones
    /// </summary>
    /// <returns></returns>
    public DoubleRange GetRangeSavedValues() {
      DoubleRange range = DoubleRange.Undefined;
      // NaN values are skipped; with no saved values, the result stays Undefined.
      foreach (SavedYValues savedValues in _savedAdjustedValues) {
        foreach (double value in savedValues.Values) {
          if (!double.IsNaN(value)) {
            range.Update(value);
          }
        }
      }
      return range;
    }
    #endregion
    #region private methods
    /// <summary>
    /// This method creates adjustable zones for all curves
    /// </summary>
    protected void CreateAdjustZones() {
      foreach (IResultsZone originalZone in _originalZones) {
        // The x variable comes first and the y variables follow, which places the first y variable
        // at matrix index 1, as SaveAdjustedZoneY expects.
        List<Guid> variableIds = new List<Guid>{XVariableId};
        variableIds.AddRange(_ySettings.Select(settings => settings.VariableId));
        // Time and temperature are also carried along when the original zone has them, but are not
        // added twice when they are already being manipulated.
        if (originalZone.Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds) && !variableIds.Contains(VariableConstants.ExperimentTimeSeconds)) {
          variableIds.Add(VariableConstants.ExperimentTimeSeconds);
        }
        if (originalZone.Matrix.ContainsVariable(VariableConstants.Temperature) && !variableIds.Contains(VariableConstants.Temperature)) {
          variableIds.Add(VariableConstants.Temperature);
        }
        CreateAdjustZone(variableIds, originalZone);
      }
    }
    /// <summary>
    /// This method creates a zone that will be used when manipulating the incoming zone
    /// </summary>
    /// <param name="variableIds">The variable ids to copy to the new zone</param>
    /// <param name="originalZone">The original zone</param>
    private void CreateAdjustZone(List<Guid> variableIds, IResultsZone originalZone) {
      IResultsZone adjustedZone = new AnalysisZone();
      string name;
      string yAxisName = string.Empty;

      if (_ySettings != null && _ySettings.Count > 0) {
        yAxisName = GetNameAndUnits(_ySettings[0].Variable);
      }

      // In a file overlay, the file name is added to the zone name so that zones from different
      // files with the same name can be told apart.
      if (GraphTab.IsFileOverlay) {
        name = string.Format(Properties.Resources.AdjustedZoneNameWithFile, originalZone.File.Name, originalZone.Name, yAxisName);
      } else {
        name = string.Format(Properties.Resources.AdjustedZoneName, originalZone.Name, yAxisName);
      }

      adjustedZone.Name = name;
      adjustedZone.ProcedureType = ProcedureType.Analysis;
      adjustedZone.ForAnalysis = true;
      foreach (Guid variableId in variableIds) {
        if (!adjustedZone.Matrix.ContainsVariable(variableId)) {
          adjustedZone.Matrix.AddVariable(variableId, IsCalculated.No);
        }
      }
      if (originalZone.Matrix.PointCount > 0) {
        // All points are allocated first, so that each chunk below can be written at its absolute
        // index.
        adjustedZone.Matrix.AddPoint(originalZone.Matrix.PointCount);
        // Data is copied in chunks of at most BufferSize points. For example, 1200 points are
        // copied as 500, 500 and 200.
        int copyCount = originalZone.Matrix.PointCount < BufferSize ? originalZone.Matrix.PointCount : BufferSize;
        bool first = true;
        foreach (Guid variableId in variableIds) {
          int index = 0;
          int originalZoneIndex = originalZone.Matrix.GetVariableIndex(variableId);
          int adjustedZoneIndex = adjustedZone.Matrix.GetVariableIndex(variableId);
          while (index < originalZone.Matrix.PointCount) {
            int cnt = copyCount;
            if (originalZone.Matrix.PointCount - index < copyCount) {
              cnt = originalZone.Matrix.PointCount - index;
            }
            // If the original zone lacks a variable from the list, this index is whatever
            // GetVariableIndex returns for a missing variable.
            double[] values = originalZone.Matrix.GetDoubles(originalZoneIndex, index, cnt, true);
            adjustedZone.Matrix.SetValues(adjustedZoneIndex, index, cnt, values, FromExperiment.Yes);

            // Copy the hidden flags of each variable
            bool[] hideFlags = originalZone.Matrix.GetValuesHidden(originalZoneIndex, index, cnt);
            adjustedZone.Matrix.SetValuesHidden(adjustedZoneIndex, index, cnt, hideFlags);

            // Only copy the point flags once
            if (first) {
              ResultsPointFlags[] pointFlags = originalZone.Matrix.GetPointFlags(index, cnt);
              adjustedZone.Matrix.SetPointFlags(index, cnt, pointFlags);
            }

            index += cnt;
          }
          first = false;
        }
      }

      // The adjusted zone belongs to the original zone's file.
      adjustedZone.SetOwningFile(originalZone.File);
      _adjustedZones.Add(adjustedZone);
      // Each adjusted zone becomes an output of the adjust step; this requires the step to have
      // been created before CreateAdjustZones runs.
      Steps[0].AddOutputZone(adjustedZone);
    }
    /// <summary>
    /// This method copies the data from the original zone to the adjust zone
    /// </summary>
    /// <param name="variableId">The variable to copy</param>
    /// <param name="adjustZone">The adjust zone</param>
    /// <param name="originalZone">The original zone</param>
    protected void CopyDataToAdjustZone(Guid variableId, IResultsZone adjustZone, IResultsZone originalZone) {
      // Copying happens only when the zones have the same number of points, and only for a
      // variable the adjust zone does not yet have, so existing adjusted data is never
      // overwritten.
      if (originalZone.Matrix.PointCount > 0 && adjustZone.Matrix.PointCount == originalZone.Matrix.PointCount) {
        if (!adjustZone.Matrix.ContainsVariable(variableId)) {
          adjustZone.Matrix.AddVariable(variableId, IsCalculated.No);

          int copyCount = originalZone.Matrix.PointCount < BufferSize ? originalZone.Matrix.PointCount : BufferSize;
          int index = 0;
          int originalZoneIndex = originalZone.Matrix.GetVariableIndex(variableId);
          int adjustedZoneIndex = adjustZone.Matrix.GetVariableIndex(variableId);
          while (index < originalZone.Matrix.PointCount) {
            int cnt = copyCount;
            if (originalZone.Matrix.PointCount - index < copyCount) {
              cnt = originalZone.Matrix.PointCount - index;
            }
            double[] values = originalZone.Matrix.GetDoubles(originalZoneIndex, index, cnt, true);
            adjustZone.Matrix.SetValues(adjustedZoneIndex, index, cnt, values, FromExperiment.Yes);
            index += cnt;
          }
        }
      }
    }
    /// <summary>
    /// This handler is called when the x axis scale type is changed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void XAxis_ScaleTypeChanged(object sender, AxisScaleTypeEventArgs e) {

    }
    /// <summary>
    /// This handler is called when the y axis scale type is changed
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void YAxis_ScaleTypeChanged(object sender, AxisScaleTypeEventArgs e) {

    }
    /// <summary>
    /// This method connects all the axes
    /// </summary>
    private void CompleteConnectAxes() {
      // The same handler must be removed again in Dispose.
      XAxis.ScaleTypeChanged += XAxis_ScaleTypeChanged;
      XVariable = VariablesManager.Instance.FindVariable(XVariableId);
      List<CalroVex.CommonComponents.Graph.IAxis> yAxes = new List<CalroVex.CommonComponents.Graph.IAxis>();
      foreach (ManipulatorVariableSettings settings in _ySettings) {
        // An axis shared by several y variables is subscribed to only once, and Dispose mirrors
        // this when it unsubscribes.
        if (!yAxes.Contains(settings.Axis)) {
          settings.Axis.ScaleTypeChanged += YAxis_ScaleTypeChanged;
          yAxes.Add(settings.Axis);
        }
        settings.Variable = VariablesManager.Instance.FindVariable(settings.VariableId);
      }
    }
    /// <summary>
    /// This method saves a matrix variable so that it can be restored at a later time.
    /// </summary>
    /// <param name="adjustedZone">The original zone</param>
    /// <param name="variableId">The variable to save</param>
    protected void SaveAdjustedZoneY(Guid variableId, IResultsZone adjustedZone) {
      // An existing snapshot is kept, so the first saved values survive repeated calls;
      // SaveCurrentAdjustedZoneY is the method that overwrites them.
      SavedYValues savedRecord = FindSavedYValues(variableId, adjustedZone);
      if (savedRecord == null) {
        AddSavedRecord(variableId, adjustedZone);
      }
    }
    /// <summary>
    /// This method adds a saved record
    /// </summary>
    /// <param name="variableId">The variable to save</param>
    /// <param name="adjustedZone">The adjusted zone</param>
    private void AddSavedRecord(Guid variableId, IResultsZone adjustedZone) {
      _savedAdjustedValues.Add(new SavedYValues {
        VariableId = variableId,
        ZoneId = adjustedZone.Id,
        Values = adjustedZone.Matrix.ContainsVariable(variableId) ? adjustedZone.Matrix.GetDoubles(variableId, 0, adjustedZone.Matrix.PointCount, true) : new double[0],
      });
    }
    /// <summary>
    /// This method saves the current values of a variable
    /// so that it can be restored at a later time.
    /// </summary>
    /// <param name="variableId">The variable to save</param>
    private void SaveCurrentAdjustedZoneY(Guid variableId) {
      foreach (IResultsZone adjustedZone in _adjustedZones) {
        SavedYValues savedRecord = FindSavedYValues(variableId, adjustedZone);
        if (savedRecord == null) {
          AddSavedRecord(variableId, adjustedZone);
        } else {
          savedRecord.Values = adjustedZone.Matrix.ContainsVariable(variableId) ? adjustedZone.Matrix.GetDoubles(variableId, 0, adjustedZone.Matrix.PointCount, true) : new double[0];
        }
      }
    }
    /// <summary>
    /// This method restores a variable back to its saved values to be called after saving them
    /// </summary>
    /// <param name="adjustedZone">The original zone</param>
    /// <param name="variableId">The variable to restore</param>
    private void RestoreAdjustedZoneY(Guid variableId, IResultsZone adjustedZone) {
      using (Transaction tx = Transaction.On(adjustedZone)) {
        SavedYValues savedRecord = FindSavedYValues(variableId, adjustedZone);
        if (savedRecord != null) {
          if (adjustedZone.Matrix.ContainsVariable(variableId)) {
            int index = adjustedZone.Matrix.GetVariableIndex(variableId);
            adjustedZone.Matrix.SetValues(index, 0, adjustedZone.Matrix.PointCount, savedRecord.Values, FromExperiment.Yes);
          }
        }
      }
    }
    /// <summary>
    /// This method finds the saved Y record for the adjusted zone. Method returns null if not found
    /// </summary>
    /// <param name="variableId">The variable id of the saved zone</param>
    /// <param name="adjustedZone">The adjusted zone</param>
    private SavedYValues FindSavedYValues(Guid variableId, IResultsZone adjustedZone) {
      SavedYValues savedYValues = null;
      foreach (SavedYValues savedRecord in _savedAdjustedValues) {
        if (variableId == savedRecord.VariableId && adjustedZone.Id == savedRecord.ZoneId) {
          savedYValues = savedRecord;
          break;
        }
      }
      return savedYValues;
    }
    /// <summary>
    /// This method finds the axis that contains the variable
    /// </summary>
    /// <param name="variableId">The variable id</param>
    /// <returns>The axis containing the variable</returns>
    protected IAxis FindAxis(Guid variableId) {
      foreach (IAxis axis in GraphTab.Graph.YAxes) {
        if (axis.DisplayedVariables.Contains(variableId)) {
          return axis;
        }
      }
      return null;
    }
    /// <summary>
    /// This method copies all the adjusted data back to the original zones
    /// </summary>
    protected virtual void CopyAdjustedDataToOriginal() {
    }
    /// <summary>
    /// This method copies all the data back to the original zone
    /// </summary>
    /// <param name="adjustedZone">The zone containing the adjusted data</param>
    /// <param name="originalZone">The original zone</param>
    protected void CopyAdjustedDataToOriginal(IResultsZone adjustedZone, IResultsZone originalZone) {
      // The copy writes back either the x variable or every y variable, never both.
      if (DoCopyXVariable) {
        CopyAdjustedDataToOriginal(adjustedZone, originalZone, XVariableId);
      } else {
        foreach (ManipulatorVariableSettings settings in _ySettings) {
          CopyAdjustedDataToOriginal(adjustedZone, originalZone, settings.VariableId);
        }
      }
    }
    /// <summary>
    /// This method copies all the data back to the original zone
    /// </summary>
    /// <param name="adjustedZone">The zone containing the adjusted data</param>
    /// <param name="originalZone">The original zone</param>
    /// <param name="variableId">The variable id to copy</param>
    protected void CopyAdjustedDataToOriginal(IResultsZone adjustedZone, IResultsZone originalZone, Guid variableId) {
      // This assumes the original zone has at least as many points as the adjusted zone and
      // contains the variable.
      int copyCount = adjustedZone.Matrix.PointCount < BufferSize ? adjustedZone.Matrix.PointCount : BufferSize;
      int index = 0;
      int originalZoneIndex = originalZone.Matrix.GetVariableIndex(variableId);
      int adjustedZoneIndex = adjustedZone.Matrix.GetVariableIndex(variableId);
      while (index < adjustedZone.Matrix.PointCount) {
        int cnt = copyCount;
        if (adjustedZone.Matrix.PointCount - index < copyCount) {
          cnt = adjustedZone.Matrix.PointCount - index;
        }
        double[] values = adjustedZone.Matrix.GetDoubles(adjustedZoneIndex, index, cnt, true);
        // Copied-back values are marked as not from the experiment, unlike the copies into the
        // adjusted zone.
        originalZone.Matrix.SetValues(originalZoneIndex, index, cnt, values, FromExperiment.No);
        index += cnt;
      }
    }
    /// <summary>
    /// This method add the results log record when the accept completed.
    /// This matches the original adjust trace and adjust baseline curve manipulator accept results log message
    /// </summary>
    /// <param name="action">The undo/redo action</param>
    protected void AddResultsLogRecord(UndoRedoAction action) {
      if (GraphTab != null && GraphTab.Graph != null) {
        String resultsLogRecord;
        StringBuilder details = new StringBuilder();
        bool manipulatesX = false;
        // Only Smooth, BaselineSubtraction, LinearTransform, Shift and Rotate appear in the
        // details; any other sub-action is left out.
        for (int commandIndex = 0; commandIndex < _commands.Count; commandIndex++) {
          CurveManipulatorCommand command = _commands[commandIndex];
          bool appendCommand = false;
          // Only list these actions if they are not repeated by a later command
          if (command.SubAction == ResultsDocUndoableAction.Smooth ||
              command.SubAction == ResultsDocUndoableAction.BaselineSubtraction ||
              command.SubAction == ResultsDocUndoableAction.LinearTransform) {
            appendCommand = CheckAppendAction(command.SubAction, commandIndex);
          } else if (command.SubAction == ResultsDocUndoableAction.Shift) {
            appendCommand = true;
          } else if (command.SubAction == ResultsDocUndoableAction.Rotate) {
            appendCommand = true;
            // A rotation also changes x, so the log names both axes.
            manipulatesX = true;
          }

          if (appendCommand) {
            if (details.Length > 0) {
              details.AppendLine();
            } 
            details.Append(command.Name());
          }
        }

        string yAxisName = string.Empty;
        // _ySettings[0] is read without a count check, so there must be at least one y setting.
        IVariableDisplay displayVariable = DoCopyXVariable ? XVariable : _ySettings[0].Variable;
        if (displayVariable == null) {
          displayVariable = VariablesManager.Instance.FindVariable(_ySettings[0].VariableId);
        }
        if (displayVariable != null) {
          yAxisName = GetNameAndUnits(displayVariable);
        }

        if (manipulatesX) {
          // The x name uses XVariable without a null check, unlike the y name.
          string xAxisName = GetNameAndUnits(XVariable);
          resultsLogRecord = string.Format(Properties.Resources.ResultsLogManipulateBoth, xAxisName, yAxisName);
        } else {
          resultsLogRecord = string.Format(Properties.Resources.ResultsLogManipulateYOnly, yAxisName);
        }

        if (action == UndoRedoAction.Undo) {
          resultsLogRecord = string.Format(Properties.Resources.UndoFormatString, resultsLogRecord);
        } else if (action == UndoRedoAction.Redo) {
          resultsLogRecord = string.Format(Properties.Resources.RedoFormatString, resultsLogRecord);
        }

        // Add a record for each manipulated zone
        foreach (var resultsZone in _originalZones) {
          Trios.DocTabs.ResultsLogHelper.AddResultsLogRecordDataChange(resultsZone.Matrix, (ushort)ResultsLogParameterChangeCode.CurveChange, resultsLogRecord, details.ToString());
        }
      }
    }
    /// <summary>
    /// This method checks the actions for later matches.
    /// The 'later' match is just the results zone manipulation option that will result in a change
    /// For example Smooth, Smooth, Smooth, Baseline Subraction, Smooth will result in only the 'Baseline Subtraction' and the last 'Smooth' record
    /// showing in the Results Log - since the data displayed only includes the last values after all the manipulations were destructive.
    /// </summary>
    /// <param name="actionToCheck">The action to check for later matches</param>
    /// <param name="index">The index in the commands to check after</param>
    /// <returns></returns>
    private bool CheckAppendAction(ResultsDocUndoableAction actionToCheck, int index) {
      bool appendCommand = true;
      // The scan moves forward from the command and stops at the first later match, which hides
      // this command, or at an undone copy of the action, which keeps it.
      for (int inner = index + 1; inner < _commands.Count; inner++) {
        CurveManipulatorCommand innerCommand = _commands[inner];
        if (innerCommand.SubAction == actionToCheck) {
          appendCommand = false;
          break;
        } else if (innerCommand.SubAction == (actionToCheck + 100)) { // The actions offset by 100 are the actions when it was undone
          break; // An undone action ends the check
        }
      }
      return appendCommand;
    }
    /// <summary>
    /// This method returns the variable name and display units
    /// </summary>
    /// <param name="variable">The variable</param>
    /// <returns>A string containing the variable name and units</returns>
    private string GetNameAndUnits(IVariableDisplay variable) {
      string name = variable.GetCurrentName(GraphTab.Graph.Preferences, "{0}", null);
      string units = variable.GetCurrentUnits(GraphTab.Graph.Preferences, null);
      // Units are shown in brackets after the name, for example "Temperature (°C)", and are left
      // out when empty.
      if (units.Length > 0) { // Add the units if they are defined
        name = string.Format("{0} ({1})", name, units);
      }
      return name;
    }
    #endregion
    #endregion
    #region -- protected methods --
    /// <summary>
    /// This method returns whether any original data exists
    /// </summary>
    /// <returns></returns>
    public bool AnyOriginalData() {
      bool anyData = false;
      foreach (IResultsZone zone in _originalZones) {
        if (zone.Matrix.PointCount > 0) {
          anyData = true;
          break;
        }
      }
      return anyData;
    }
    /// <summary>
    /// This method tests if there are any analyses for the original zones
    /// </summary>
    /// <returns>True if there are any analyses</returns>
    public bool AnyAnalysesForOriginalZones() {
      bool any = false;
      foreach (IResultsZone zone in _originalZones) {
        if (GraphTab.AnyAnalysesForZoneAnyGraph(zone.Id, Id)) {
          any = true;
          break;
        }
      }
      return any;
    }
    /// <summary>
    /// This method returns the calculated graph range
    /// </summary>
    /// <returns>The graph x range</returns>
    protected DoubleRange GetXRange() {
      // This uses the same five-percent inset per side as the first constructor.
      DoubleRange graphRange = XAxis.Scaling.CalculatedScaling.ScaleRange;
      if (XAxis.LogScale) {
        graphRange = new DoubleRange(XAxisConvert.Log(graphRange.Min), XAxisConvert.Log(graphRange.Max));
      }
      graphRange = new DoubleRange(graphRange.Min + graphRange.Range / 20,
                                   graphRange.Max - graphRange.Range / 20);
      return graphRange;
    }
    /// <summary>
    /// This method adds an original zone to the collection
    /// </summary>
    /// <param name="originalZone"></param>
    protected void AddOriginalZone(IResultsZone originalZone) {
      _originalZones.Add(originalZone);
    }
    #endregion
    #region helper class
    /// <summary>
    /// This class contains the saved Y values for a particular varable
    /// </summary>
    protected class SavedYValues {
      /// <summary>
      /// This property sets/gets the variable id
      /// </summary>
      public Guid VariableId { get; set; }
      /// <summary>
      /// This property sets/gets the saved values
      /// </summary>
      public double[] Values { get; set; }
      /// <summary>
      /// This property sets/gets the zone id
      /// </summary>
      public Guid ZoneId { get; set; }
    }
    #endregion
    #endregion
    #region IDisposable Members
    
    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    protected virtual void Dispose(bool isDisposing) {
      if (isDisposing) {
        // Remove special curve references
        if (GraphTab != null) {
          // The loop runs backwards because entries are removed during iteration.
          for (int index = Graph.CurvesDisplaySettings.SpecialCurves.Count - 1; index >= 0; index--) {
            // This is a prefix match on the manipulator id, which covers every name built by
            // GetSpecialSettingsName.
            if (Graph.CurvesDisplaySettings.SpecialCurves[index].Name.StartsWith(ManipulatorName)) {
              Graph.CurvesDisplaySettings.SpecialCurves.Remove(Graph.CurvesDisplaySettings.SpecialCurves[index].Name);
            }
          }
        }
        // Disconnect from the axes
        if (XAxis != null) {
          XAxis.ScaleTypeChanged -= XAxis_ScaleTypeChanged;
          XAxis = null;
        }
        List<IAxis> yAxes = new List<IAxis>();
        foreach (ManipulatorVariableSettings settings in _ySettings) {
          if (!yAxes.Contains(settings.Axis)) {
            settings.Axis.ScaleTypeChanged -= YAxis_ScaleTypeChanged;
            yAxes.Add(settings.Axis);
          }
        }

        // Remove the adjusted zones
        foreach (IResultsZone zone in _adjustedZones) {
          if (zone != null) {
          // The adjusted zones are owned here and are disposed with the manipulator; the original
          // zones are only released.
          zone.Dispose();
          }
        }
        _adjustedZones.Clear();
        _originalZones.Clear();
        _savedAdjustedValues.Clear();

        _commands.Clear();
        GraphTab = null;
      }
    }
    #endregion
  }
}
