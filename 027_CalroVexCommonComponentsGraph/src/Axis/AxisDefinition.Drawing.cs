using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using Immutable2;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Symbols;
using CalroVex.CommonComponents.Variables;
using DoubleFormat = CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormat;

namespace CalroVex.CommonComponents.Graph.Axis;

/// <summary>
///   Holds information about a graph axis, which includes whether the axis is horizontal,
///   the scaling used on the axis, the variables displayed along the axis, the line position of the axis (left,right,
///   middle), the way in which ticks should be drawn, and the set of variables that make up each tick label.
/// </summary>
public partial class AxisDefinition : GraphBaseObject,
  IAxis, IAnalyseableViewAxis, IGridSettings, IVersionable, IAxisConvert, IFontMenuHandler, IAxisRange, IAxisFont,
  IWritable, ILegacyFormatReadable
{
  /// <summary>
  ///   Calculates the Display position of the display value
  /// </summary>
  /// <param name="displayValue"> </param>
  /// <param name="location"> </param>
  /// <returns> </returns>
  public float DisplayValueToDisplayPositionNoConvert(double displayValue, RectangleF location)
  {
    // The result is computed in double and narrowed to float only on return.
    var displayPosition = 0.0;
    if (AlreadyDisposed)
      return (float)displayPosition;

    // Values that the scaling rejects, and a disposed axis, both map to position 0 rather than
    // throwing.
    if (IsValidValue(displayValue))
    {
      // Values are compared in log space, because the cached min and range are stored that way on
      // a log axis.
      if (LogScale)
        displayValue = Log(displayValue);

      // The ratio is the value's fraction along the cached range, offset included. For example,
      // with min 10, range 40 and value 30, the ratio is 0.5. On a horizontal axis with Left 100
      // and Width 200, that places it at 200.
      var displayRatio = displayValue - _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes);
      // A zero range is not divided by, to avoid infinity or NaN. The ratio is then left as the
      // plain offset from the minimum.
      if (!DoubleRange.IsValueZero(_scaling.CalculatedScaling.CachedRange))
        displayRatio /= _scaling.CalculatedScaling.CachedRange;

      if (Horizontal)
      {
        if (InvertedScale)
          displayPosition = location.Right - (location.Width * displayRatio);
        else
          displayPosition = location.Left + (location.Width * displayRatio);
      }
      else
      {
        // An inverted vertical axis grows downward from Top. A normal one grows upward from
        // Bottom.
        if (InvertedScale)
          displayPosition = location.Top + (location.Height * displayRatio);
        else
          displayPosition = location.Bottom - (location.Height * displayRatio);
      }
    }

    return (float)displayPosition;
  }

  /// <summary>
  ///   Calculates the Display position of the display value
  /// </summary>
  /// <param name="displayValues"> The double[]. </param>
  /// <param name="count"> </param>
  public void DisplayValueToDisplayPosition(double[] displayValues, int count)
  {
    if (LogScale)
      DisplayValueToDisplayPositionLog(displayValues, count);
    else
      DisplayValueToDisplayPositionNotLog(displayValues, count);
  }

  /// <summary>
  ///   Translate the DisplayPosition into the DisplayValue
  /// </summary>
  /// <param name="displayPosition"> </param>
  /// <param name="axisValueType"></param>
  /// <returns> </returns>
  public double DisplayPositionToDisplayValue(float displayPosition, AxisValueType axisValueType)
  {
    // NaN is returned when the axis is disposed, when no scale has been calculated, or when the
    // scale range is invalid.
    var displayValue = double.NaN;
    if (AlreadyDisposed)
      return displayValue;

    float min;
    float span;
    var displayRange = DisplayObject.Location;

    // The min and span pairs make one formula serve all four layouts. Screen Y grows downward, so
    // a normal vertical axis starts at Bottom with a negative span. For example, with Bottom 400
    // and Height 300, position 250 gives (250 - 400) / -300 = 0.5 of the range.
    if (Horizontal)
    {
      if (!InvertedScale)
      {
        min = displayRange.Left;
        span = +displayRange.Width;
      }
      else
      {
        // An inverted horizontal axis starts at the right edge and runs leftward, so its span is
        // the negative width.
        min = displayRange.Right;
        span = -displayRange.Width;
      }
    }
    else
    {
      if (!InvertedScale)
      {
        min = displayRange.Bottom;
        span = -displayRange.Height;
      }
      else
      {
        min = displayRange.Top;
        span = +displayRange.Height;
      }
    }

    if (_scaling.ScaleCalculated)
    {
      var scaleRange = _scaling.CalculatedScaling.ScaleRange;
      if (scaleRange.Valid)
      {
        if (LogScale)
        {
          // This throws ArgumentOutOfRangeException when either end of the range is zero or
          // negative, because a log of such a value has no position.
          CheckLogScaleRange(scaleRange);
          // The cached minimum and range are already in log units here, so the interpolation is
          // linear in log space. It is converted back only when the caller asks for the actual
          // value.
          displayValue = _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes)
                         + (_scaling.CalculatedScaling.CachedRange
                            * (displayPosition - min) / span);
          if (axisValueType == AxisValueType.ActualValue)
            displayValue = Antilog(displayValue);
        }
        else
        {
          displayValue = _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes)
                         + (_scaling.CalculatedScaling.CachedRange * (displayPosition - min) / span);
        }
      }
    }

    return displayValue;
  }

  private static void CheckLogScaleRange(DoubleRange scaleRange)
  {
    if ((scaleRange.Min <= 0.0)
        || (scaleRange.Max <= 0.0))
    {
      var message = MakeAxisFailureString("Invalid range for a log scale");
      throw new ArgumentOutOfRangeException(nameof(scaleRange), scaleRange, message);
    }
  }

  /// <summary>
  /// 
  /// </summary>
  /// <param name="displayPosition"> </param>
  /// <param name="axisValueType"></param>
  /// <returns> </returns>
  public double GetValueDisplayUnits(float displayPosition, AxisValueType axisValueType)
  {
    // NaN signals that no conversion is possible, rather than an exception.
    if (!ScaleCalculated || AlreadyDisposed)
      return double.NaN;

    double value;

    var displayRange = DisplayObject.Location;

    float displayMin;
    float displayMax;
    // This method uses the raw rectangle edges and does not account for inversion. The minimum
    // display coordinate always maps to the scale minimum.
    if (Horizontal)
    {
      displayMin = displayRange.X;
      displayMax = displayRange.X + displayRange.Width;
    }
    else
    {
      displayMin = displayRange.Y;
      displayMax = displayRange.Y + displayRange.Height;
    }

    var scaleMin = _scaling.CalculatedScaling.Min;
    var scaleMax = _scaling.CalculatedScaling.Max;

    if (LogScale)
    {
      CheckLogScaleRange(new DoubleRange(scaleMin, scaleMax));
      // The interpolation is between the logs of the scale ends. Min and max must both be
      // positive, which the check above enforces.
      value = Log(scaleMin) + ((Log(scaleMax) - Log(scaleMin))
                               * (displayPosition - displayMin)
                               / (displayMax - displayMin));
      if (axisValueType == AxisValueType.ActualValue)
        value = Antilog(value);
    }
    else
    {
      value = scaleMin + ((scaleMax - scaleMin)
                          * (displayPosition - displayMin)
                          / (displayMax - displayMin));
    }

    return value;
  }

  /// <summary>
  ///   Draws the axis.
  /// </summary>
  /// <param name="graphics"> The g. </param>
  /// <param name="clipRectangle"> The clipRectangle. </param>
  /// <param name="location"> The displayRectangle. </param>
  /// <param name="whatToDraw"> What To Draw. </param>
  /// <param name="mainGraph"> The main Graph </param>
  public void Draw(Graphics graphics, RectangleF clipRectangle, RectangleF location,
    IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
  {
    if (!Visible)
      return;

    // Short-circuit order matters here. CalculateScale runs only when no scale exists yet or a
    // recalculation has been requested. Its success decides whether anything is drawn.
    var canDraw = ((ScaleCalculated) && (!_recalculateScaleRequired))
                  || CalculateScale().scaled;

    if (canDraw)
      AxisDisplay?.Draw(
        graphics: graphics,
        clipRectangle: clipRectangle,
        location: location,
        whatToDraw: whatToDraw,
        mainGraph: mainGraph);
  }

  /// <summary>
  ///   Gets if the ticks should be displayed.
  /// </summary>
  /// <param name="whatToDraw"> The what To Draw. </param>
  /// <returns> </returns>
  public bool GetDoDrawTickMarks(IGraphObjectsEnabled whatToDraw)
  {
    if (AlreadyDisposed)
      return false;

    // A null filter means every part is enabled, so only the tick style decides.
    if (whatToDraw == null)
      return _tickMarkPresentation.Style != TickMarkStyle.None;

    return (_tickMarkPresentation.Style != TickMarkStyle.None)
           && whatToDraw.Enabled(DrawingPart.TickMarks);
  }

  /// <summary>
  ///   Gets if the tick labels are being drawn.
  /// </summary>
  /// <param name="whatToDraw"> The what To Draw. </param>
  /// <returns> </returns>
  public bool GetDoDrawTickLabels(IGraphObjectsEnabled whatToDraw)
  {
    if (AlreadyDisposed)
      return false;

    if (whatToDraw == null)
      return !_tickMarkPresentation.NoTickLabeling;

    return !_tickMarkPresentation.NoTickLabeling
           && whatToDraw.Enabled(DrawingPart.TickLabels);
  }

  /// <summary>
  ///   Does the axis require gridlines to be drawn?
  /// </summary>
  /// <param name="whatToDraw"> The what To Draw. </param>
  /// <returns> </returns>
  public bool GetDoDrawGridlines(IGraphObjectsEnabled whatToDraw)
  {
    // With no filter, this reads the grid's own flag. Otherwise it uses the AnyGridlines property.
    // Unlike the tick checks, there is no disposal check.
    if (whatToDraw == null)
      return _grid.AnyGridlines;

    return AnyGridlines && whatToDraw.Enabled(DrawingPart.Gridlines);
  }

  /// <summary>
  ///   Gets the alternative axis label.
  /// </summary>
  /// <param name="axisColors"> </param>
  /// <param name="font"> </param>
  /// <param name="whatToDraw"> The what To Draw. </param>
  /// <returns> </returns>
  public AxisLabelForDisplay GetAlternativeAxisLabel(AxisColors axisColors, Font font, IGraphObjectsEnabled whatToDraw)
  {
    var allLabels = CreateAxisLabelBuilder(axisColors.GetAxisLabelColors(), font);

    GraphSymbol symbol = null;
    // The first "variable" is the X-Axis variable -
    // not adding a label, as it would be just confusing ...
    if (VariablesWithOverrideCount > 1)
      symbol = AddLabel(
        axisColors: axisColors,
        font: font,
        displayedVariableIndex: 1,
        index: 0,
        allLabels: allLabels,
        useBitmapForSymbol: true);

    // Every label builder opened by CreateAxisLabelBuilder must be closed with the end-of-document
    // marker before it is used.
    allLabels.Append(RichTextHandler.EndDocumentAreaString);

    return new AxisLabelForDisplay(allLabels.ToString(), symbol);
  }

  private static StringBuilder CreateAxisLabelBuilder(Color[] colors, Font font)
  {
    var colorTableString = RichTextHandler
                           .MakeColorTableString(colors, AddInitialBlackEntry.No);

    var stringBuilder = new StringBuilder();

    // The header, color table, font table and document start must come in this order for the rich
    // text to parse. The highlight uses color index 2.
    stringBuilder.Append(RichTextHandler.RichTextHeader);
    stringBuilder.Append(colorTableString);
    stringBuilder.Append(VariablesFontHelper.GetVariableFontTable(font));
    stringBuilder.Append(RichTextHandler.StartDocumentAreaString);
    stringBuilder.Append(RichTextHandler.GetHighlightString(2));
    stringBuilder.Append(RichTextHandler.GetFontSizeString(font.SizeInPoints));
    stringBuilder.Append(" ");
    return stringBuilder;
  }

  private GraphSymbol AddLabel(AxisColors axisColors, Font font, int displayedVariableIndex, int index,
    StringBuilder allLabels, bool useBitmapForSymbol)
  {
    GraphSymbol symbol = null;
    var varName = GetLabel(displayedVariableIndex, font, true);
    var label = AddAbsolute(varName);
    // An empty label adds neither text nor a symbol. The symbol is returned only in the non-bitmap
    // case. Otherwise its text is embedded inline.
    if (label.Length > 0)
    {
      var format = GetLabelFormat(index);
      allLabels.Append(string.Format(CultureInfo.CurrentCulture, format, label));

      var symbolText = axisColors.GetAxisSymbolText(displayedVariableIndex);
      if (symbolText != null)
      {
        allLabels.Append(" ");
        if (useBitmapForSymbol)
        {
          allLabels.Append(symbolText);
        }
        else
        {
          symbol = axisColors.GetAxisSymbol(displayedVariableIndex);
        }
      }
    }

    return symbol;
  }

  private AxisLabelForDisplay GetOverriddenAxisLabel(AxisColors axisColors)
  {
    var colorTableString = RichTextHandler
                           .MakeColorTableString(axisColors.GetAxisLabelColors(), AddInitialBlackEntry.No);

    // An override label carries a color table but no header or document markers.
    if (_labelOverride != null)
    {
      var format = GetLabelFormat(1);
      var fullLabelString = string.Format(CultureInfo.CurrentCulture, format,
        AddAbsolute(_labelOverride));

      return new AxisLabelForDisplay(colorTableString + fullLabelString);
    }

    return new AxisLabelForDisplay();
  }

  /// <summary>
  ///   Gets the label to display
  /// </summary>
  /// <param name="labelIndex"> </param>
  /// <param name="axisColors"> </param>
  /// <param name="font"> </param>
  /// <param name="whatToDraw"> The what To Draw. </param>
  /// <returns> </returns>
  public AxisLabelForDisplay GetAxisLabel(int labelIndex, AxisColors axisColors, Font font,
    IGraphObjectsEnabled whatToDraw)
  {
    // An override takes precedence over any index. An out-of-range index gives an empty label.
    if (_labelOverride != null)
      return GetOverriddenAxisLabel(axisColors);

    if ((labelIndex < 0) || (labelIndex >= _displayedVariables.Count))
      return new AxisLabelForDisplay();

    var colors = new[]
    {
      axisColors.GetAxisLabelColor(labelIndex)
    };

    var allLabels = CreateAxisLabelBuilder(colors, font);
    var symbol = AddLabel(
      axisColors: axisColors,
      font: font,
      displayedVariableIndex: labelIndex,
      index: 0,
      allLabels: allLabels,
      useBitmapForSymbol: true);

    allLabels.Append(RichTextHandler.EndDocumentAreaString);

    return new AxisLabelForDisplay(allLabels.ToString(), symbol);
  }

  /// <summary>
  ///   Gets the label to display.
  /// </summary>
  /// <param name="variableIndex"> </param>
  /// <param name="font"> </param>
  /// <param name="includeUnits"> </param>
  /// <returns> The label text, or an empty string if the entry is not a display variable. </returns>
  public string GetLabel(int variableIndex, Font font, bool includeUnits)
  {
    // The index is not range-checked here. Callers must pass a valid index. Entries that are not
    // display variables give an empty label.
    if (_variablesWithOverride[variableIndex] is IVariableDisplay variableDisplay)
    {
      var unitsDisplayString = variableDisplay.GetCurrentUnits(_preferences, null);
      var variableString = variableDisplay.GetCurrentName(_preferences, null, null);
      var variableStringWithColor = VariablesRichTextHelper.ExpandVariableTextToRichText(variableString, font);
      // Units are appended in parentheses only when they exist and were asked for. Otherwise the
      // name is trimmed and one trailing space is added.
      if ((unitsDisplayString.Length > 0) && includeUnits)
        return string.Format(CultureInfo.CurrentCulture, "{0} ({1})", variableStringWithColor, unitsDisplayString);
      return variableStringWithColor.Trim() + " ";
    }

    return string.Empty;
  }

  /// <summary>
  ///   Gets the axis symbols; always returns an empty array.
  /// </summary>
  /// <param name="axisColors"> </param>
  public string[] GetAxisSymbols(AxisColors axisColors)
  {
    var symbols = new string[0];
    return symbols;
  }

  /// <summary>
  ///   Gets the tick/label values if they are to be displayed vertically.
  /// </summary>
  /// <param name="graphics"> </param>
  /// <returns> </returns>
  public float[] GetLabelOverlapsX(Graphics graphics)
  {
    // When there is no display, two zeros are returned, so callers always get a two-element array.
    return _axisDisplay != null ? _axisDisplay.GetLabelOverlapsX(graphics) : new float[2];
  }

  /// <summary>
  ///   Gets the var's if they are to be displayed vertically.
  /// </summary>
  /// <param name="graphics"> </param>
  /// <returns> </returns>
  public float[] GetLabelOverlapsY(Graphics graphics)
  {
    return _axisDisplay != null ? _axisDisplay.GetLabelOverlapsY(graphics) : new float[2];
  }

  /// <summary>
  ///   Gets the full Display Variable at an index ( 0 - x-axis)
  /// </summary>
  /// <param name="index"> The variable index </param>
  /// <returns> A <see cref="IVariableWithOverride" /> </returns>
  /// <remarks>
  ///   It can be a cast from IVariable
  ///   if index &lt; 0 || index = or &gt; VariablesWithOverrideCount ==> NULL
  /// </remarks>
  public IVariableDisplay GetFullDisplayVariable(int index)
  {
    if (index >= 0 && index < _variablesWithOverride.Count)
    {
      return _variablesWithOverride[index] as IVariableDisplay;
    }
    return null;
  }

  /// <summary>
  ///   Sets the axis to be a left vertical axis.
  /// </summary>
  /// <param name="localAxisPosition"> </param>
  public void SetLeftYAxis(AxisPosition localAxisPosition)
  {
    if (_orientation != AxisOrientation.Vertical)
      throw new ApplicationException(MakeAxisFailureString("A horizontal axis cannot be set to be a left axis."));

    // A left Y axis puts its line on the far side and its labels on the left. The orientation
    // guard throws first, so a horizontal axis is never changed.
    LinePosition = AxisLinePosition.TopOrRight;
    ReplaceTickMarkStyle(localAxisPosition);
    LabelLocation = TickLabelLocation.LeftOrBottom;
    AxisPosition = localAxisPosition;
  }

  /// <summary>
  ///   Sets the axis to be a right vertical axis.
  /// </summary>
  /// <param name="localAxisPosition"> </param>
  public void SetRightYAxis(AxisPosition localAxisPosition)
  {
    if (_orientation != AxisOrientation.Vertical)
      throw new ApplicationException("A horizontal axis cannot be set to be a right axis.");

    LinePosition = AxisLinePosition.BottomOrLeft;
    ReplaceTickMarkStyle(localAxisPosition);
    LabelLocation = TickLabelLocation.RightOrTop;
    AxisPosition = localAxisPosition;
  }

  /// <summary>
  ///   Sets the axis to be a bottom horizontal axis.
  /// </summary>
  public void SetBottomXAxis()
  {
    if (_orientation != AxisOrientation.Horizontal)
      throw new ApplicationException("A vertical axis cannot be set to be a bottom axis.");

    LinePosition = AxisLinePosition.TopOrRight;
    // The tick style is replaced using the current position before the position is forced to
    // Outer.
    ReplaceTickMarkStyle(_axisPosition);
    LabelLocation = TickLabelLocation.LeftOrBottom;

    AxisPosition = AxisPosition.Outer;
  }

  /// <summary>
  ///   Sets the axis to be a top horizontal axis.
  /// </summary>
  public void SetTopXAxis()
  {
    if (_orientation != AxisOrientation.Horizontal)
      throw new ApplicationException("A vertical axis cannot be set to be a top axis.");

    LinePosition = AxisLinePosition.BottomOrLeft;
    ReplaceTickMarkStyle(_axisPosition);
    LabelLocation = TickLabelLocation.RightOrTop;
    AxisPosition = AxisPosition.Outer;
  }

  /// <summary>
  ///   Returns the required size of the axis; always empty.
  /// </summary>
  /// <param name="graphics"> The g. </param>
  /// <param name="whatToDraw"> </param>
  /// <returns> A SizeF. </returns>
  public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
  {
    var fixedSize = Size.Empty;
    return fixedSize;
  }

  /// <summary>
  ///   Invalidates the axis so that it will need to calculate its max / min upon next draw
  /// </summary>
  public void Rescale()
  {
    // This only marks the scale stale. The actual recalculation happens at the next draw.
    _recalculateScaleRequired = true;
    ForceReposition();
  }

  /// <summary>
  ///   Constrains the display position with the adjustable canvas size limits
  /// </summary>
  /// <param name="displayPosition"> </param>
  /// <returns> </returns>
  public float LimitWithin(float displayPosition)
  {
    return _axisDisplay != null ? _axisDisplay.LimitWithin(displayPosition) : displayPosition;
  }

  /// <summary>
  ///   Converts the result to log.
  /// </summary>
  /// <param name="value"> </param>
  /// <returns> </returns>
  public double Log(double value)
  {
    return _scaling.Log(value);
  }

  /// <summary>
  ///   Re-converts the result from a log value to an actual display value
  /// </summary>
  /// <param name="value"> </param>
  /// <returns> </returns>
  public double Antilog(double value)
  {
    return _scaling.Antilog(value);
  }

  /// <summary>
  ///   Returns if a value is valid for the scaling of the axis.
  /// </summary>
  /// <param name="value"> </param>
  /// <returns> </returns>
  public bool IsValidValue(double value)
  {
    return _scaling.IsValidValue(value);
  }

  /// <summary>
  ///   Checks if the displayPosition is Visible.
  /// </summary>
  /// <param name="displayPosition"> The display Position. </param>
  /// <returns> if the displayPosition is Visible </returns>
  public bool IsPointVisible(float displayPosition)
  {
    bool pointVisible;
    // The bounds are inclusive, so points exactly on an edge count as visible.
    if (Horizontal)
      pointVisible = (displayPosition >= DisplayObject.Location.Left) &&
                     (displayPosition <= DisplayObject.Location.Right);
    else
      pointVisible = (displayPosition >= DisplayObject.Location.Top) &&
                     (displayPosition <= DisplayObject.Location.Bottom);
    return pointVisible;
  }

  /// <summary>
  ///   Gets the point location on the Axis
  ///   before Axis, withinAxis, afterAxis
  /// </summary>
  public PointLocationOnAxis GetPointLocationOnAxis(float displayPosition)
  {
    PointLocationOnAxis pointLocation;
    if (Horizontal)
    {
      // Horizontal positions before Left count as before the axis. Vertically, because Y grows
      // downward, positions below Bottom count as before the axis.
      if (displayPosition < DisplayObject.Location.Left)
        pointLocation = PointLocationOnAxis.BeforeAxis;
      else
        pointLocation = displayPosition > DisplayObject.Location.Right
          ? PointLocationOnAxis.AfterAxis
          : PointLocationOnAxis.WithinAxis;
    }
    else
    {
      if (displayPosition > DisplayObject.Location.Bottom)
        pointLocation = PointLocationOnAxis.BeforeAxis;
      else
        pointLocation = displayPosition < DisplayObject.Location.Top
          ? PointLocationOnAxis.AfterAxis
          : PointLocationOnAxis.WithinAxis;
    }

    return pointLocation;
  }

  /// <summary>
  ///   Gets a string representation of the axis.
  /// </summary>
  /// <returns> A string that represents the current object. </returns>
  public override string ToString()
  {
    if (Horizontal)
      return "XAxis " + Index.ToString(CultureInfo.CurrentCulture);

    return "YAxis " + Index.ToString(CultureInfo.CurrentCulture);
  }

  /// <summary>
  ///   Invoked before the displayed variables are changed.
  ///   This allows AxisDefinition to make adjustments if no common variables are detected.
  /// </summary>
  /// <param name="variables"> The set of variables that are about to be displayed on this axis. </param>
  /// <param name="changeMadeBy"></param>
  public void OnDisplayedVariablesChanging(VariableDisplayCollection variables,
    ChangeSource changeMadeBy)
  {
    var oldVariables = _displayedVariables;
    // While settings are being read, stacking is left untouched so that loaded values survive.
    if (!LoadingSettings)
    {
      if (oldVariables != null)
      {
        // Stacking is cleared only for a manual scale whose variable set really changes. Automatic
        // scales and unchanged sets keep their stacking.
        if (!oldVariables.Matches(variables, out var differencesInOld, out var differencesInNew))
          if (Scaling.IsManualScale)
            if (differencesInNew.Count == 0)
            {
              // KeepingSomeOrAll
              if (differencesInOld.Count > 0)
                if (!_scaling.AnyManualVariableIdsPresent(variables))
                  _scaling.ClearStacking();
            }
            else
            {
              // AddingSome
              if (differencesInNew.Count == oldVariables.Count)
                _scaling.ClearStacking();
              else
              if (!_scaling.AnyManualVariableIdsPresent(variables))
                _scaling.ClearStacking();
            }
      }
    }

    // The stacking adjustment above still runs when change notifications are suppressed. Only the
    // event is skipped.
    if (_ignoreVariablesChanged)
      return;

    var handler = DisplayedVariablesChanging;
    handler?.Invoke(this, new AxisVariablesEventArgs(this, variables, changeMadeBy));
  }

  /// <summary>
  ///   Invoked when the displayed variables are changed.  This allows AxisDefinition to make adjustments.
  /// </summary>
  /// <param name="variables"> The set of variables that have been displayed on this axis. </param>
  /// <param name="changeMadeBy"></param>
  public void OnDisplayedVariablesChanged(VariableDisplayCollection variables, ChangeSource changeMadeBy)
  {
    // Without a parent there is nothing to reposition or hand the active axis to, so the update is
    // skipped.
    if ((_ignoreVariablesChanged) || (Parent == null))
      return;

    // The rescale flag is set before repositioning so that the next draw recalculates the scale.
    RecalculateScaleRequired = true;
    AxisDisplay.OnDisplayedVariablesChanged();

    ForceReposition();
    ClearOverrides();
    MakeVariableOverride();

    // An active axis left with no variables passes activity to another axis through the parent.
    if (IsActiveAxis && variables.Count == 0)
      Parent.ChangeActiveAxis();

    var handler = DisplayedVariablesChanged;
    handler?.Invoke(this, new AxisVariablesEventArgs(this, variables, changeMadeBy));
  }

  /// <summary>
  ///   Called when a variable's state changes.
  /// </summary>
  /// <param name="variable"> </param>
  /// <param name="e"> </param>
  public void OnVariableChanged(IVariableDisplay variable, VariableEventArgs e)
  {
    if (_axisDisplay != null)
    {
      RecalculateScaleRequired = true;
      ForceReposition();
      MakeVariableOverride();
    }
  }

  /// <summary>
  ///   Checks if the scale needs to change.
  /// </summary>
  /// <param name="graphResultsMatrix"> The results matrix over which to calculate rescaling. </param>
  /// <param name="ignoreSmallerScale"> If set, then smaller scalings will be ignored. </param>
  /// <returns> If the axis should be rescaled. </returns>
  public bool CalculateRescaleState(GraphResultsMatrix graphResultsMatrix, bool ignoreSmallerScale)
  {
    CheckParameter.ForNull(graphResultsMatrix, nameof(graphResultsMatrix));

    // A disposed axis reports the last known state without inspecting the matrix.
    if (AlreadyDisposed)
      return _recalculateScaleRequired;

    // Before any scale exists, a recalculation is needed only if there is something to show and
    // the scale type is valid.
    if (!ScaleCalculated)
    {
      _recalculateScaleRequired = AnyVariablesDisplayed && ScaleIsValid(_scaling.ScaleType);
      return _recalculateScaleRequired;
    }

    // A manual scale never triggers an automatic rescale here. Only the existing flag is reported.
    if (_scaling.IsManualScale)
      return _recalculateScaleRequired;

    var min = _scaling.CalculatedScaling.Min;
    var max = _scaling.CalculatedScaling.Max;

    var shouldRecalculateScale = ShouldRecalculateScale(
      graphResultsMatrixIn: graphResultsMatrix,
      scaleType: _scaling.ScaleType,
      scaleMin: min,
      scaleMax: max);

    // Only the true outcome is written to the flag. A false result leaves any earlier request
    // pending.
    if (shouldRecalculateScale)
    {
      _recalculateScaleRequired = true;
      return shouldRecalculateScale;
    }

    // With ignoreSmallerScale set, a scale that is too large for the data is kept, so the axis
    // only ever grows.
    if (ignoreSmallerScale)
      return _recalculateScaleRequired;

    var scaleAsDataRange = _scaling.CalculatedScaling.DataRange;
    // An invalid data range cannot be compared, so it always forces a recalculation.
    if (!scaleAsDataRange.Valid)
    {
      _recalculateScaleRequired = true;
      return _recalculateScaleRequired;
    }

    var desiredScaleRange = GetRange(_scaling.ScaleType);
    // A rescale is requested when the desired range lies strictly inside the current data range.
    // That happens when the data shrank and the axis can tighten.
    if ((desiredScaleRange.Min > scaleAsDataRange.Min)
        || (desiredScaleRange.Max < scaleAsDataRange.Max))
      _recalculateScaleRequired = true;

    return _recalculateScaleRequired;
  }

  /// <summary>
  ///   The local axis index might differ from the index depending upon how the AxesCollection has been
  ///   sorted.  If the axes have been sorted, with this axis (maybe) displayed on the left/bottom, then
  ///   we need to know that in order to stack the axes correctly.
  /// </summary>
  /// <param name="localAxisIndex"> </param>
  public int GetAxisStackingSettings(out int localAxisIndex)
  {
    // Without a parent, the axis stacks as the only one, at index 0.
    if (Parent != null)
      return Parent.GetAxisStackingSettings(this, out localAxisIndex);

    localAxisIndex = 0;
    return 0;
  }

  /// <summary>
  /// </summary>
  /// <param name="reader"> </param>
  /// <param name="log"></param>
  /// <param name="o"></param>
  /// <returns> </returns>
  public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
  {
    var helper = new FastSerializationReadHelper2(
      objectTypeId: ObjectTypeId,
      version: Version,
      reader: reader,
      log: log,
      o: this);

    // When the header check fails, nothing is read, and PostRead is not called.
    if (!helper.PreRead(out var thisVersion, out _))
      return false;

    var readValues = FastReadContent(reader, log, thisVersion, o);

    // PostRead runs even when the content read failed, so the helper can finish its bookkeeping.
    helper.PostRead();

    return readValues;
  }

  /// <summary>
  /// </summary>
  /// <param name="writer"> </param>
  /// <param name="context"></param>
  /// <param name="entityIdToUse"></param>
  /// <param name="elementKeyword"></param>
  /// <returns> </returns>
  public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
    Keyword elementKeyword = null)
  {
    var newEntityId = writer.GetNextEntityId(entityIdToUse);

    FastSerializationWriteHelperV2.Write(writer, newEntityId, ObjectTypeId, Version, FastWriteContent, context);

    return newEntityId;
  }

  private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
  {
    var successful = true;

    if (!AlreadyDisposed)
    {
      try
      {
        // LoadingSettings stays true for the whole read, so change handlers triggered by setters
        // skip their adjustments. The finally block always resets it, even when a read throws.
        LoadingSettings = true;

        // The stored flags decide which blocks follow. Presentation and displayed-variable blocks
        // are present only when their bits are set, so the read order must match the write order
        // exactly.
        var partsToRead = (GraphPartsToStore)reader.ReadInt32();

        // Line
        if ((partsToRead & GraphPartsToStore.Presentation) != GraphPartsToStore.None)
        {
          // Axis Type
          reader.ReadBoolean();

          successful = _line.Read(reader, log, o);

          // Axis Color
          if (successful)
          {
            successful = _color.Read(reader, log, o);

            // Tick Marks
            if (successful)
            {
              successful = _tickMarkPresentation.Read(reader, log, o);

              if (successful)
              {
                // The tick fonts go into a shared common-settings object created on demand, rather
                // than onto this axis.
                if (LoadedAxesCommonSettings == null)
                  LoadedAxesCommonSettings = new AxesCommonSettings(Parent);

                LoadedAxesCommonSettings.MajorTickFont = _tickMarkPresentation.MajorTickFont;
                LoadedAxesCommonSettings.MinorTickFontSize = _tickMarkPresentation.MinorTickFontSize;
              }

              // old General color
              if (successful)
              {
                // This is a legacy string that is read and discarded to stay aligned.
                reader.ReadString(); // Legacy
                successful = _tickMarkCalculation.Read(reader, log, o);
              }
            }
          }
        }

        // Scaling is read whether or not the presentation block is present.
        if (successful)
          successful = _scaling.Read(reader, log, o);

        // Tick Calculation
        if (successful)
        {
          // Label
          if ((partsToRead & GraphPartsToStore.Presentation) != GraphPartsToStore.None)
          {
            LinePosition = (AxisLinePosition)reader.ReadInt32();

            var label = new AxisLabel();
            successful = label.Read(reader, log, o);
            if (successful)
            {
              _labelOverride = label.Text;

              // in old data, axisdefinition objects held the axesCommonSettings
              // and references to them through the properties.  This had to be
              // converted carefully so each of axes in a graph had the correct
              // setting, whichever color etc was used on the first axis.
              // Now, axiscommonsettings are serialised separately in the graph
              // and the original data contents for this item are not required.
              if (Horizontal && Index == 0 && Parent != null)
              {
                if (LoadedAxesCommonSettings == null)
                  LoadedAxesCommonSettings = new AxesCommonSettings(Parent);

                LoadedAxesCommonSettings.LabelFont = label.Font;
              }

              // Grid
              successful = _grid.Read(reader, log, o);
            }
          }
        }

        // Displayed Variables
        if (successful && (partsToRead & GraphPartsToStore.DisplayedVariables) == GraphPartsToStore.DisplayedVariables)
        {
          // The id list is applied only when the whole list was read successfully.
          var readValues = SuperList.ReadGuids(reader, log, o, 8197);
          successful = readValues.Item1;
          var variableIds = readValues.Item2;
          if (successful)
            _displayedVariables.Set(variableIds);
        }

        if (successful && (partsToRead & GraphPartsToStore.Presentation) != GraphPartsToStore.None)
        {
          // Label Color
          successful = _labelColor.Read(reader, log, o);

          // Tick Color
          if (successful)
            successful = _tickColor.Read(reader, log, o);

          // Tick Label Color
          if (successful)
            successful = _tickLabelColor.Read(reader, log, o);

          // Data at version 1 or below has no number-format block, so defaults are used instead:
          // Display format and precision -1.
          if (successful && thisVersion > 1)
          {
            _tickDisplayNumberFormat = (DoubleFormat)reader.ReadInt32();
            _tickDisplayPrecision = reader.ReadInt32();

            // The optional override id, index and units index are read only to advance the stream
            // and are then discarded. The stream is stepped back four bytes whenever the id is
            // empty or an index is negative.
            var hasOverride = reader.ReadBoolean();
            if (hasOverride)
            {
              var overrideId = reader.ReadString();
              if (overrideId.Length == 0)
              {
                reader.BaseStream.Seek(-4, SeekOrigin.Current);
              }
              else
              {
                var index = reader.ReadInt32();
                if (index < 0)
                  reader.BaseStream.Seek(-4, SeekOrigin.Current);
                else
                {
                  var unitsIndex = reader.ReadInt32();
                  if (unitsIndex < 0)
                    reader.BaseStream.Seek(-4, SeekOrigin.Current);
                }
              }
            }

            // The units override is always cleared after reading, whatever the stream held.
            OverriddenUnits = null;
          }
          else
          {
            _tickDisplayNumberFormat = DoubleFormat.Display;
            _tickDisplayPrecision = -1;
          }
        }

        // Variable overrides are rebuilt from the loaded variables only after a fully successful
        // read.
        if (successful)
          MakeVariableOverride();
      }
      finally
      {
        LoadingSettings = false;
      }
    }
    else
    {
      // A disposed axis reads nothing and reports failure, so the caller sees the stream as
      // unread.
      successful = false;
    }

    return successful;
  }
}
