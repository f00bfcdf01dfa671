/*
 * Describes how a point-data graph is set up: one X variable, up to four Y axes each holding a
 * list of variable ids, axis placement and scaling options, and an ordered list of curve colors.
 * Callers either build an instance and fill it in, or start from one of the three static presets
 * (waveform, Lissajous, XY plot) and adjust it. The Y-axis slots start empty, so each axis used
 * must be filled through SetYVariables before GetYVariables returns a list for it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral {
   public class PointDataGraphDefinition {
      /// <summary>
      /// ShowLegend is set here because an auto-property bool would otherwise start false; the
      /// other flags keep their defaults.
      /// </summary>
      public PointDataGraphDefinition() {
         ShowLegend = true;
      }

      public int YAxisCount { get { return NumberOfYAxes; } }
      public Guid XVariable {
         get { return _xVariable; }
         set {
            CheckParameter.ForNull( value, null );
            _xVariable = value;
         }
      }
      /// <summary>
      /// Builds a new list on each call holding zero or one id; an unset X variable (Guid.Empty)
      /// gives an empty list.
      /// </summary>
      public List<Guid> XVariables { get {
         var result = new List<Guid>();
         if( _xVariable != Guid.Empty ) { result.Add( _xVariable ); }
         return result;
      } }
      public bool IsWaveform { get; set; }
      public bool DisplayXAxisAtValue { get; set; }
      public double XAxisAtValue { get; set; }
      public bool DisplayYAxisAtValue { get; set; }
      public double YAxisAtValue { get; set; }
      public bool ShowLegend { get; set; }
      public bool IsContinuousCurve { get; set; }
      public PointGraphScalingMode AxisScalingMode { get; set; }
      public bool NormalizeData { get; set; }
      public int XAxisHeight { get; set; }
      public int YAxisWidth { get; set; }
      public int AxisToLabelSpacing { get; set; }
      public bool DoDisplayTicksY { get; set; }
      public bool FixedRangeY { get; set; }
      public double MinY { get; set; }
      public double MaxY { get; set; }
      public string Name {
         get { return _name; }
         set { _name = value; }
      }

      /// <summary>
      /// The index is checked against the bounds 0 and YAxisCount - 1 (0 to 3). A slot that was
      /// never set returns null. The stored list itself is returned, so a caller who modifies it
      /// changes this definition.
      /// </summary>
      public List<Guid> GetYVariables( int index ) {
         CheckParameter.ForOutOfRange( index, 0, YAxisCount - 1, null );
         return _yVariables[index];
      }
      public void SetYVariables( int index, List<Guid> variables ) {
         CheckParameter.ForOutOfRange( index, 0, YAxisCount - 1, null );
         CheckParameter.ForNull( variables, null );
         // Stores a copy, so later changes to the caller's list do not reach the definition.
         _yVariables[index] = new List<Guid>( variables ); 
      }
      public void AddCurveColor( Color color ) { _curveColors.Add( color ); }
      /// <summary>
      /// The index is not checked here; an index outside the added colors fails in the List
      /// indexer.
      /// </summary>
      public Color GetCurveColor( int index ) { return _curveColors[index]; }
      public int CurveColorCount { get { return _curveColors.Count; } }
      public void ClearCurveColors() { _curveColors.Clear(); }

      /// <summary>
      /// Waveform preset: full-scale axes, the X axis drawn at value 0, a legend, and three curve
      /// colors used in order.
      /// </summary>
      public static PointDataGraphDefinition GetWaveFormDefinition() {
         var result = new PointDataGraphDefinition {
            IsWaveform = true,
            AxisScalingMode = PointGraphScalingMode.FullScale,
            DisplayXAxisAtValue = true,
            XAxisAtValue = 0.0,
            DisplayYAxisAtValue = false,
            ShowLegend = true,
         };
         result.AddCurveColor( Color.Red );
         result.AddCurveColor( Color.Blue );
         result.AddCurveColor( Color.Green );
         return result;
      }
      public static PointDataGraphDefinition GetLissajousPlotDefinition() {
         // Lissajous preset: both axis-at-value flags are on, with NaN positions, and the axes are
         // given equal 300 sizes; curves are drawn continuous with a single color and no legend.
         var result = new PointDataGraphDefinition {
            IsWaveform = true,
            AxisScalingMode = PointGraphScalingMode.FullScale,
            DisplayXAxisAtValue = true,
            XAxisAtValue = double.NaN,
            DisplayYAxisAtValue = true,
            YAxisAtValue = double.NaN
         };
         result.IsWaveform = true;
         result.ShowLegend = false;
         result.YAxisWidth = 300;
         result.XAxisHeight = 300;
         result.IsContinuousCurve = true;
         result.AddCurveColor( Color.Red );
         return result;
      }
      public static PointDataGraphDefinition GetXYPlotDefinition() {
         // XY preset: not a waveform, Nice scaling, no axes at fixed values, no legend, 600-sized
         // axes with 50 label spacing, and three colors.
         var result = new PointDataGraphDefinition {
            IsWaveform = false,
            AxisScalingMode = PointGraphScalingMode.Nice,
            DisplayXAxisAtValue = false,
            DisplayYAxisAtValue = false,
            ShowLegend = false,
            YAxisWidth = 600,
            XAxisHeight = 600,
            AxisToLabelSpacing = 50
         };
         result.AddCurveColor( Color.Red );
         result.AddCurveColor( Color.Blue );
         result.AddCurveColor( Color.Green );
         return result;
      }

      private const int NumberOfYAxes = 4;
      private Guid _xVariable;
      /// <summary>
      /// Holds one slot per Y axis (four in all); every slot starts null.
      /// </summary>
      private readonly List<Guid>[] _yVariables = new List<Guid>[NumberOfYAxes];
      private string _name = string.Empty;
      private readonly List<Color> _curveColors = new List<Color>();
   }
}
