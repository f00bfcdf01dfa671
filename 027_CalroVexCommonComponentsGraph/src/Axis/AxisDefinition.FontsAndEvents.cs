using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using Immutable2;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.ResultsHandler;
using CalroVex.CommonComponents.General;
using static CalroVex.CommonComponents.General.DoubleFormatter;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.Variables;
using DoubleFormat = CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormat;
using FontStyle = System.Drawing.FontStyle;

namespace CalroVex.CommonComponents.Graph.Axis
{
  /// <summary>
  /// One dimension of a graph. An axis has its own scaling and so is not necessarily a standard X or Y axis.
  /// </summary>
  public partial class AxisDefinition : GraphBaseObject, IAxis, IAnalyseableViewAxis, IGridSettings
  {
    #region Interface implemnentations

    #region IAxisFont

    /// <summary>
    /// Gets the font name for the selected item (either label or tick mark font).
    /// <para/>Implements <see cref="IAxisFont.FontName"/>.
    /// </summary>
    [Browsable(false)]
    public String FontName
    {
      get
      {
        FontSettings fs = GetActiveFontSettings();
        return fs != null ? fs.FontName : String.Empty;
      }
    }

    /// <summary>
    /// Gets or sets the font size for the selected item (either label or tick mark font).
    /// <para/>Implements <see cref="IAxisFont.FontSize"/>.
    /// </summary>
    [Browsable(false)]
    public int FontSize
    {
      get
      {
        FontSettings fs = GetActiveFontSettings();
        if (fs != null)
        {
          // The size is truncated, not rounded, so fractional sizes lose their fraction when read
          // through this property.
          return (int)(fs.Size);
        }

        // 0 means there are no active font settings. It is not a real size.
        return 0;
      }

      set
      {
        FontSettings fs = GetActiveFontSettings();
        if (fs != null)
        {
          // A copy is taken and then assigned, instead of editing fs in place. Going through the
          // property setters is what records the change.
          FontSettings newFontSettings = new FontSettings(fs);
          newFontSettings.Size = value;

          //Check whether both axis are sized, if not set the settings only for the active axis:
          //for axes that are not sized, it has an explicit font size set that needs to be
          //changed, which won't happen if we set the common font size.
          //Fix WI 14168:
          if (this.SizeAllParts || this.AxisDisplay.IsLabelSelected)
          {
            this.AxesCommonSettings.LabelFont = newFontSettings;
          }

          if (this.SizeAllParts || !this.AxisDisplay.IsLabelSelected)
          {
            this.AxesCommonSettings.MajorTickFont = newFontSettings;
          }
        }
      }
    }

    /// <summary>
    /// Changes the font name for the axis.
    /// </summary>
    /// <param name="fontFamily"></param>
    /// <param name="keepSymbolFonts">True to keep symbol fonts.</param>
    public void ChangeFontName(FontFamily fontFamily, bool keepSymbolFonts)
    {
      FontSettings fs = GetActiveFontSettings();
      if (fs != null)
      {
        // The style is reduced to one the new family supports, so selecting a family that lacks
        // the current style still produces a usable font.
        FontStyle newStyle = FontHandler.GetSupportedStyle(fontFamily, fs.Style);
        FontSettings newFontSettings = new FontSettings(fs);
        newFontSettings.FontName = fontFamily.Name;
        newFontSettings.Style = newStyle;

        // Unlike the FontSize setter, this ignores SizeAllParts and only ever changes the selected
        // part.
        if (this.AxisDisplay.IsLabelSelected)
        {
          this.AxesCommonSettings.LabelFont = newFontSettings;
        }
        else
        {
          this.AxesCommonSettings.MajorTickFont = newFontSettings;
        }
      }
    }

    /// <summary>
    /// Indicates whether the combo box is being filled.
    /// 'True' tells FontHelper to fill the box (called at first request only).
    /// 'False' indicates normal operation.
    /// </summary>
    [Browsable(false)]
    public bool InitializingFontComboBox { get; set; }

    /// <summary>
    /// Increments label font size
    /// </summary>
    private void IncreaseFontSize()
    {
      FontSettings fs = GetActiveFontSettings();
      if (fs != null)
      {
        int currentFontSize = (int)fs.Size;
        // Going through the FontSize setter means the SizeAllParts rule and the common-settings
        // update apply here too.
        this.FontSize = FontHandler.IncreaseFontSize(currentFontSize);
      }
    }

    /// <summary>
    /// Decrements label font size
    /// </summary>
    private void DecreaseFontSize()
    {
      FontSettings fs = GetActiveFontSettings();
      if (fs != null)
      {
        int currentFontSize = (int)fs.Size;
        this.FontSize = FontHandler.DecreaseFontSize(currentFontSize);
      }
    }

    /// <summary>
    /// Sets the font to the input, settings show match those for the active axis, e.g. label font or tick font.
    /// </summary>
    /// <param name="newSettings"></param>
    public void UpdateActiveFontSettings(FontSettings newSettings)
    {
      if (this.AxisDisplay.IsLabelSelected)
      {
        this.AxesCommonSettings.LabelFont = newSettings;
      }
      else
      {
        this.AxesCommonSettings.MajorTickFont = newSettings;
      }
    }

    #endregion

    #endregion

    #region Private functions

    /// <summary>
    /// Gets the format for the axis label: adds a color to the display based on the input parameter.
    /// </summary>
    /// <param name="colorIndex">Index of color to use for displaying the label.</param>
    /// <returns></returns>
    private String GetLabelFormat(int colorIndex)
    {
      // The log-index label format is only used on a log axis whose tick labels show log indices.
      // Every other case gets the plain coloured placeholder.
      if (!AlreadyDisposed && this.LogScale && _tickMarkPresentation.LogLabelStyle == LogTickLabelStyle.DisplayLogIndex)
      {
        return GetLogLabelFormat(colorIndex);
      }

      return RichTextHandler.MakeColorSelectorString(colorIndex) + LabelPlaceHolder;
    }

    /// <summary>
    /// Gets the format for the axis label of a log axis that displays log indices.
    /// </summary>
    /// <param name="colorIndex">Index of color to use for displaying the label.</param>
    /// <returns></returns>
    private String GetLogLabelFormat(int colorIndex)
    {
      // The parts are appended in order: colour selector, log prefix, placeholder, terminator. The
      // placeholder must stay between the prefix and the terminator so the label is wrapped.
      StringBuilder builder = new StringBuilder();
      builder.Append(RichTextHandler.MakeColorSelectorString(colorIndex));
      builder.Append(Properties.Resources.AxisLabel_Log);
      builder.Append(LabelPlaceHolder);
      builder.Append(Properties.Resources.AxisLabel_Terminator);
      return builder.ToString();
    }

    #region Conversion functions

    /// <summary>
    /// Converts from a log axis scale to the ordinate value.
    /// </summary>
    /// <param name="displayValues">List of values to scale. This is updated with the new scaled values
    /// for each valid value in the list.</param>
    /// <param name="count">Number of values to be scaled.</param>
    private void DisplayValueToDisplayPositionLog(double[] displayValues, int count)
    {
      float displayOffset;
      double scaleMax, multiplier;
      bool absolute = this.AbsoluteScale;
      // Fills scaleMax with the cached scale minimum, offset included, despite the name. A
      // position is offset + multiplier * (value - min), so the minimum maps to the display edge.
      this.GetValueConversionParameters(out scaleMax, out multiplier, out displayOffset);

      for (int i = 0; i < count; i++)
      {
        double originalValue = displayValues[i];
        // NaN and infinite inputs always come out as NaN, so a caller can pass raw data without
        // filtering it first.
        if (!Double.IsNaN(originalValue) && !Double.IsInfinity(originalValue))
        {
          double logValue = originalValue;
          if (absolute)
          {
            logValue = Math.Abs(logValue);
          }

          // Zero and negative values have no logarithm, so they become NaN and are not plotted.
          // With AbsoluteScale set, negative values are mirrored first and so do plot, while zero
          // is still dropped.
          if (logValue > 0.0)
          {
            logValue = this.Log(logValue);
            // Worked example with base 10 on a horizontal, non-inverted axis: Left=100, Width=400,
            // min=1 (log 0), range=2. A value of 100 gives log 2, and 100 + 200*(2-0) lands at
            // 500, the right edge.
            displayValues[i] = displayOffset + multiplier * (logValue - scaleMax);
          }
          else
          {
            displayValues[i] = Double.NaN;
          }
        }
        else
        {
          displayValues[i] = Double.NaN;
        }
      }
    }

    /// <summary>
    /// Converts from a linear axis scale to the ordinate value.
    /// </summary>
    /// <param name="displayValues">List of values to scale. This is updated with the new scaled values
    /// for each valid value in the list.</param>
    /// <param name="count">Number of values to be scaled.</param>
    private void DisplayValueToDisplayPositionNotLog(double[] displayValues, int count)
    {
      float displayOffset;
      double scaleMax, multiplier;
      bool absolute = this.AbsoluteScale;
      // The range and minimum here are taken as already linear, while the log variant above takes
      // logs before using the same parameters. So the cached scaling must be in log units whenever
      // LogScale is on.
      this.GetValueConversionParameters(out scaleMax, out multiplier, out displayOffset);


      for (int i = 0; i < count; i++)
      {
        double originalValue = displayValues[i];
        if (!Double.IsNaN(originalValue) && !Double.IsInfinity(originalValue))
        {
          double storeValue = originalValue;
          if (absolute)
          {
            storeValue = Math.Abs(storeValue);
          }

          // Worked example on a vertical, non-inverted axis: Bottom=300, Height=200, min=0,
          // range=10. A value of 5 gives 300 + (-20)*5 = 200. Screen Y grows downward, so larger
          // values move up.
          displayValues[i] = displayOffset + multiplier * (storeValue - scaleMax);
        }
        else
        {
          displayValues[i] = Double.NaN;
        }
      }
    }

    /// <summary>
    /// Gets variables used to convert between ordinate values and axis scale values.
    /// </summary>
    /// <param name="scaleMin">Minimum value on the axis.</param>
    /// <param name="multiplier">Scaling multipler. Value to divide the min/max range by
    /// as part of the conversion.</param>
    /// <param name="displayOffset">Ordinate location of the edge of the axis where the minimum is displayed.</param>
    private void GetValueConversionParameters(out double scaleMin, out double multiplier, out float displayOffset)
    {
      // These defaults (multiplier 1, offset 0, minimum 0) are what a disposed axis returns, so
      // conversion still runs and yields plain values instead of throwing.
      multiplier = 1.0;
      displayOffset = 0.0f;
      scaleMin = 0.0;
      if (!AlreadyDisposed)
      {
        double scaleRange = _scaling.CalculatedScaling.CachedRange;
        scaleMin = _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes);

        if (this.Horizontal)
        {
          if (InvertedScale)
          {
            displayOffset = this.DisplayObject.Location.Right;
            // A zero range would make the division below infinite. In that case the multiplier
            // stays 1, so every value sits one pixel per unit from the edge instead of being
            // infinite.
            if (!DoubleRange.IsValueZero(scaleRange))
            {
              multiplier = -this.DisplayObject.Location.Width / scaleRange;
            }
          }
          else
          {
            displayOffset = this.DisplayObject.Location.Left;
            if (!DoubleRange.IsValueZero(scaleRange))
            {
              multiplier = this.DisplayObject.Location.Width / scaleRange;
            }
          }
        }
        else
        {
          // The vertical branches are reversed compared with horizontal. Because screen Y
          // increases downward, the non-inverted case starts at Bottom with a negative multiplier,
          // and the inverted case starts at Top with a positive one.
          if (InvertedScale)
          {
            displayOffset = this.DisplayObject.Location.Top;
            if (!DoubleRange.IsValueZero(scaleRange))
            {
              multiplier = this.DisplayObject.Location.Height / scaleRange;
            }
          }
          else
          {
            displayOffset = this.DisplayObject.Location.Bottom;
            if (!DoubleRange.IsValueZero(scaleRange))
            {
              multiplier = -this.DisplayObject.Location.Height / scaleRange;
            }
          }
        }
      }
    }
    #endregion
    #region Other functions

    /// <summary>
    /// Replaces the tick mark style based on the axis position
    /// </summary>
    /// <param name="newAxisPosition">The new position in the graph.</param>
    private void ReplaceTickMarkStyle(AxisPosition newAxisPosition)
    {
      if (!AlreadyDisposed)
      {
        // None and Through are left as they are. Only axes with ticks inside or outside are
        // flipped, with ticks outside in the outer position and inside in every other position.
        if (_tickMarkPresentation.Style != TickMarkStyle.None && _tickMarkPresentation.Style != TickMarkStyle.Through)
        {
          _tickMarkPresentation.Style =
            (newAxisPosition == AxisPosition.Outer) ?
            TickMarkStyle.Outside : TickMarkStyle.Inside;
        }
      }
    }

    /// <summary>
    /// To be called when the axis scale type is updated.
    /// </summary>
    private void OnScaleTypeChanged()
    {
      if (!AlreadyDisposed)
      {
        // The handler is copied to a local first, so an unsubscribe between the null check and the
        // call cannot cause a null invocation.
        EventHandler<AxisScaleTypeEventArgs> scaleTypeChanged = this.ScaleTypeChanged;
        if (scaleTypeChanged != null)
        {
          scaleTypeChanged(this, new AxisScaleTypeEventArgs(_scaling.ScaleType, this.LogBase));
        }
      }
    }

    /// <summary>
    /// Clears overrides (units, display format, precision).
    /// </summary>
    private void ClearOverrides()
    {
      _overriddenUnits = null; //this is set again when AddVariableOverride is called.
      _tickDisplayNumberFormat = DoubleFormat.G;
      _tickDisplayPrecision = -1;
    }

    #endregion

    #region Static functions

    /// <summary>
    /// Creates the message text reporting a failure on an axis.
    /// </summary>
    /// <param name="message">Details of the failure.</param>
    /// <returns>The formatted message.</returns>
    public static string MakeAxisFailureString(string message)
    {
      return String.Format(Properties.Resources.AxisFailure, message);
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Handle notification from the <see cref="_scaling"/> or <see cref="_grid"/> object that something has changed.
    /// </summary>
    /// <param name="sender"><see cref="_scaling"/>.</param>
    /// <param name="e">Parameters specifying how to update this axis.</param>
    private void AxisSettingsChanged(object sender, LocalAxisEventArgs e)
    {
      OnAxisSettingsChanged(e.Action, e.PartChanged, e.Command);
    }

    /// <summary>
    /// Handle notification from the <see cref="_tickMarkPresentation"/> that something has changed.
    /// </summary>
    /// <param name="sender">Event source, should be <see cref="_tickMarkPresentation"/>.</param>
    /// <param name="e">Parameters specifying how to update this axis.</param>
    private void TickPresentationSettingsChanged(object sender, LocalAxisEventArgs e)
    {
      OnAxisSettingsChanged(e.Action, e.PartChanged, e.Command);
    }

    /// <summary>
    /// Handles notification from scaling, grid, or presentation that something has changed, and
    /// updates this object or the graph as needed.
    /// </summary>
    /// <param name="action">What needs to be done to update this axis and the graph.</param>
    /// <param name="partChanged">The parts that need to be stored when saving.</param>
    /// <param name="command">The command that triggered the change, that needs to be recorded in the view.</param>
    private void OnAxisSettingsChanged(AxisAction action, AxisPartChanged partChanged, GraphCommand command = null)
    {
      bool raiseCommand = true;
      // The display update, whether redraw, rescale or reposition, runs before the parent is told
      // what needs storing.
      this.OnAxisSettingsChanged(action);

      GraphPartsToStore graphPartChanged = GraphPartsToStore.None;
      switch (partChanged)
      {
        case AxisPartChanged.AxisLabel:
          // If a label change alters the axis size, a plain redraw is not enough, and the layout
          // must be repositioned.
          if (!SizeChanged())
          {
            this.Redraw();
          }
          else
          {
            this.ForceReposition();
          }

          graphPartChanged = GraphPartsToStore.Presentation;
          break;
        case AxisPartChanged.GridSettings:
          // With events disabled, this axis is being updated from another axis's grid. Skipping
          // the match prevents the axes from propagating to each other in a loop.
          if (!_disableEvents)
          {
            this.MatchAllGridPresentationToThis();
          }

          graphPartChanged = GraphPartsToStore.Presentation;
          break;
        case AxisPartChanged.TickPresentation:
          // Only the first horizontal axis raises the undo command for tick presentation changes.
          // Every other axis still reports the change but adds no command.
          raiseCommand = this.Horizontal && this.Index == 0; //fix for defect 10828, updating tick presentation now requests all graph parts be saved, including data so we need to ensure async undo/redo in HeatFlow won't go ahead while this is happening - note that undo/redo doesn't otherwise run in HeatFlow, so this won't impact anything else.
          graphPartChanged = GraphPartsToStore.Presentation;
          break;

        case AxisPartChanged.Presentation:
          graphPartChanged = GraphPartsToStore.Presentation;
          break;
        case AxisPartChanged.ValueOverrides:
        case AxisPartChanged.Scaling:
          graphPartChanged = GraphPartsToStore.AxisScaling;
          break;
      }

      // The command is recorded before the parent is asked to store the changed parts.
      if (Parent != null && !_disableEvents && raiseCommand && command != null)
      {
        Parent.OnActionOccurred(new GraphCommandEventArgs(command));
      }

      if (Parent != null && !_disableEvents)
      {
        Parent.OnAxisSettingsChanged(this, graphPartChanged);
      }

      this.OnPropertiesChanged();
    }

    /// <summary>
    /// Handles notification from others that something has changed, and
    /// updates the display as needed. Ignores storage parameter.
    /// </summary>
    /// <param name="action">What needs to be done to update this axis and the graph.</param>
    private void OnAxisSettingsChanged(AxisAction action)
    {
      switch (action)
      {
        case AxisAction.Redraw:
          this.Redraw();
          break;
        case AxisAction.RedrawAll:
          this.Invalidate(ForceUpdate.No);
          break;
        case AxisAction.Rescale:
          ForceRescale();
          break;
        case AxisAction.Reposition:
          this.ForceReposition();
          // The cached display is cleared so the grid is redrawn at the new size instead of being
          // reused from the old one.
          this.AxisDisplay.ClearCache(); //grid needs to be redrawn to match the new size, so clear the axis display cache.
          break;
      }
    }

    /// <summary>
    /// Force a rescale of all axes on the graph.
    /// </summary>
    private void ForceRescale()
    {
      if (Parent != null)
      {
        Parent.RescaleAllAxes();
      }
    }

    /// <summary>
    /// Makes all axes on the graph (not just this one) use the settings from this axis for grid.
    /// </summary>
    private void MatchAllGridPresentationToThis()
    {
      if (Parent != null)
      {
        IAxisCollection allAxes = Parent.AllAxes;
        foreach (IAxis axis in allAxes)
        {
          AxisDefinition ad = axis as AxisDefinition;
          if (ad != null)
          {
            if (ad != this)
            {
              // Events are disabled during the copy so the other axis neither records undo
              // commands nor re-runs this matching. The finally block makes sure they are turned
              // back on even if a setter throws.
              ad.DisableEvents = true;
              try
              {
                ad.GridColor = this.GridColor;
                ad.GridLineStyle = this.GridLineStyle;
                ad.GridWidth = this.GridWidth;
              }
              finally
              {
                ad.DisableEvents = false;
              }
            }
          }
        }
      }
    }
    private void ChangeScaleType(String command)
    {
      try
      {
        // Redraw is suspended so that toggling the flag and rescaling produce a single redraw. The
        // finally block resumes it even if rescaling throws. Parent must not be null here.
        this.Parent.SuspendRedraw();

        // Unknown command strings change nothing, but the axis is still rescaled.
        switch (command)
        {
          case "GraphAxisLog":
            this.LogScale = !this.LogScale;
            break;
          case "GraphAxisAbsolute":
            this.AbsoluteScale = !this.AbsoluteScale;
            break;
          case "GraphAxisInvert":
            this.InvertedScale = !this.InvertedScale;
            break;
        }

        this.Rescale();
      }
      finally
      {
        this.Parent.ResumeRedraw();
      }
    }


    /// <summary>
    /// Handles the start of a change to the grid settings for the axis. This tracks the current settings
    /// so that the change can be undone.
    /// </summary>
    private AxisCommand StartChangeGridSettings([System.ComponentModel.Localizable(false)] string propertyName)
    {
      AxisCommand command = new AxisCommand(this, GraphAction.GridSettingsChanged, GraphStringPool.Instance.GetUndoString(propertyName));
      // The grid state before the change is captured here. CompleteChangeGridSettings captures the
      // state after, which lets undo restore either one.
      command.StoreMementoPrevious(_grid, null);

      return command;
    }


    /// <summary>
    /// Handles the completion of a change to the grid settings for the axis.
    /// </summary>
    /// <param name="command">The command settings that need to be updated with the new parameters.</param>
    /// <exception cref="ArgumentNullException"><paramref name="command"/> was null.</exception>
    private void CompleteChangeGridSettings(AxisCommand command)
    {
      CheckParameter.ForNull(command, "command");
      command.StoreMementoNew(_grid, null);
      // With events disabled, the after-state is still stored, but no command is raised and no
      // change is reported.
      if (!_disableEvents)
      {
        this.OnAxisSettingsChanged(AxisAction.None, AxisPartChanged.GridSettings, command);
      }
    }


    /// <summary>
    /// Handles the completion of a change to the axis settings.
    /// </summary>
    /// <param name="action">The action to take after the change has been completed.</param>
    /// <param name="partsChanged">The part of the axis that was changed.</param>
    /// <param name="command">The command settings that need to be updated with the new parameters.</param>
    /// <exception cref="ArgumentNullException"><paramref name="command"/> was null.</exception>
    private void CompleteChangeAxisSettings(AxisAction action, AxisPartChanged partsChanged, AxisCommand command)
    {
      CheckParameter.ForNull(command, "command");
      // This stores the whole axis as the after-state, so the matching start must also have stored
      // this axis, not a part of it.
      command.StoreMementoNew(this, null);
      this.OnAxisSettingsChanged(action, partsChanged, command);
    }

    #endregion

    #region Display value return functions

    /// <summary>
    /// Converts from the standard base value to the value for display in this axis.
    /// <para/>This value can then be used to convert to a display position.
    /// </summary>
    /// <param name="value">Value in the standard base units.</param>
    /// <param name="variable">The variable.</param>
    /// <returns>Value in the units used to display this variable on this axis -
    /// including percentage scale if any, override units, log scale, or inverted scale.
    /// NaN if <paramref name="value"/> is invalid or the <paramref name="variable"/>
    /// is null.</returns>
    private double BaseValueToAxisValue(double value, IVariableDisplay variable)
    {
      if (variable != null)
      {
        // This first converts from base units into the variable's display units, using the
        // preferences, before any axis transform is applied.
        double displayValue = variable.ConvertToDisplay(value, _preferences, null);
        return DisplayValueToAxisValue(displayValue, variable);
      }
      else
      {
        return Double.NaN;
      }
    }

    /// <summary>
    /// Converts from a display value to the base value (standard unit) for the variable.
    /// <para/>Takes account of override units and percentage display scale if any.
    /// </summary>
    /// <param name="value">Value used on this axis to display a variable of this type.
    /// May have override units applied and percentage scale.</param>
    /// <param name="variable">The variable.</param>
    /// <returns>Data in the base units of the variable.
    /// NaN if <paramref name="variable"/> is null.</returns>
    /// <exception cref="InvalidCastException"><paramref name="value"/> does not have the right
    /// units, e.g. code treats it as a percentage when it isn't.</exception>
    private double AxisValueToBaseValue(double value, IVariableDisplay variable)
    {
      // NaN and infinity are rejected up front, so the display and base conversions only ever see
      // finite values.
      if (variable != null && !Double.IsNaN(value) && !Double.IsInfinity(value))
      {
        double displayValue = AxisValueToDisplayValue(value, variable);
        displayValue = variable.ConvertFromDisplay(displayValue, _preferences, null);
        return displayValue;
      }
      else
      {
        return Double.NaN;
      }
    }

    /// <summary>
    /// Converts from a display value (displayed in the desired units based on overrides, if any)
    /// to the axis value (how the axis will make use of the value based on LogScale,
    /// AbsoluteScale, or InvertedScale).
    /// </summary>
    /// <param name="value">Value in display units.</param>
    /// <param name="variable">The variable.</param>
    /// <returns>Value to use for the axis, based on the currently specified axis settings.
    /// NaN if <paramref name="variable"/> is null.</returns>
    private double DisplayValueToAxisValue(double value, IVariableDisplay variable)
    {
      if (variable != null)
      {
        double axisValue = value;
        // The order is fixed: absolute value, then validity check, then log, then negation for
        // inversion. AxisValueToDisplayValue undoes these in reverse order, negating and then
        // taking the antilog, so the two must be changed together.
        if (this.AbsoluteScale && !Double.IsNaN(axisValue) && !Double.IsInfinity(axisValue))
        {
          axisValue = Math.Abs(axisValue);
        }

        // Anything IsValidValue rejects becomes NaN, and then neither log nor inversion is
        // applied.
        if (IsValidValue(axisValue))
        {
          if (this.LogScale)
          {
            axisValue = Log(axisValue);
          }

          if (InvertedScale)
          {
            axisValue = -axisValue;
          }
        }
        else
        {
          axisValue = Double.NaN;
        }

        return axisValue;
      }
      else
      {
        return Double.NaN;
      }
    }

    /// <summary>
    /// Converts from a value calculated from a display value (e.g. by finding what
    /// position on the axis a mouse event occurred) to the displayed value of that
    /// position (e.g. what value in the units of color overridden were displayed
    /// at that position).
    /// </summary>
    /// <param name="value">Calculated axis value, e.g. mouse click position converted
    /// to unscaled axis position.</param>
    /// <param name="variable">The variable.</param>
    /// <returns>Value to show on the axis scale.</returns>
    private double AxisValueToDisplayValue(double value, IVariableDisplay variable)
    {
      if (variable != null && !Double.IsNaN(value) && !Double.IsInfinity(value))
      {
        double returnVal = value;
        // This reverses DisplayValueToAxisValue in the opposite order. The absolute step cannot be
        // reversed, so the sign of the original value is lost.
        if (InvertedScale)
        {
          returnVal = -value;
        }

        if (this.LogScale)
        {
          returnVal = Antilog(returnVal);
        }

        return returnVal;
      }
      else
      {
        return Double.NaN;
      }
    }

    #endregion

    /// <summary>
    /// Finds and returns the variable if it has an override.
    /// </summary>
    /// <param name="variableId">The id of the variable to search for.</param>
    /// <returns>The found variable, otherwise null.</returns>
    private IVariableDisplay FindVariableWithOverride(Guid variableId)
    {
      IVariableDisplay v = null;
      // Only VariableWithOverride entries can match. Other IVariableWithOverride types are
      // skipped, and the first matching id wins.
      foreach (IVariableWithOverride vwo in _variablesWithOverride)
      {
        VariableWithOverride v1 = vwo as VariableWithOverride;
        if (v1 != null)
        {
          if (v1.Id == variableId)
          {
            v = v1;
            break;
          }
        }
      }

      return v;
    }

    /// <summary>
    /// Calculates the alternative scale if needed, because multiple variables had overridden units.
    /// </summary>
    private void CalculateAlternativeScale()
    {
      if (_alternativeScaling != null)
      {
        // The existing alternative scaling is always reset. If one or no variables have overrides,
        // it stays reset and is not recalculated.
        _alternativeScaling.ResetScaling();
      }

      if (!AlreadyDisposed && _variablesWithOverride.Count > 1)
      {
        PointRangeAcrossZones pr;
        _alternativeScaling = DualXAxisScaling.CalculateAlternativeScale(this, out pr);//this method doesn't need _alternativeScaling, it makes its own version and discards it.
        this.AlternativeScalingPointRange = pr;
      }
    }
    private static bool NotWithinFixedRange(CalroVex.CommonComponents.General.DoubleRange valueRange, ref scaleMaxMinRange scaleRange)
    {
      // This is true when any part of the value range falls outside the fixed scale limits, at
      // either end.
      return valueRange.Min < scaleRange.scaleMin || valueRange.Max > scaleRange.scaleMax;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private struct scaleMaxMinRange
    {
      public double scaleMin;
      public double scaleMax;
    }
    #endregion
  }

  #region Support classes
  internal class AxisAvailableVariables : CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable, IAxisAvailableVariables, CalroVex.CommonComponents.General.FastSerialization.IVersionable
  {
    private CalroVex.CommonComponents.Graph.Axis.AxisVariables _variables;
    private CalroVex.CommonComponents.Graph.Axis.AxisVariables _defaultVariables;
    private bool _allowNoVariable;
    private readonly AxisDefinition _axis;
    private const int SerializationVersion = 1;
    private const short AxisAvailableVariablesTypeId = 8739;
    private const short NullableGuidListTypeId = 8197;

    public AxisAvailableVariables(bool allowNoVariable, AxisDefinition axis)
    {
      CalroVex.CommonComponents.General.CheckParameter.ForNull(axis, "The axis must not be null.");
      _allowNoVariable = allowNoVariable;
      _axis = axis;
    }

    public CalroVex.CommonComponents.Graph.Axis.IAxisVariables Variables
    {
      get
      {
        // The list is created on first access, so reading Variables always returns an instance. A
        // null field therefore means only that it was never used, and FastWriteContent relies on
        // this.
        if (_variables == null)
        {
          _variables = new AxisVariables(_axis);
        }

        return _variables;
      }
    }

    public CalroVex.CommonComponents.Graph.Axis.IAxisVariables DefaultVariables
    {
      get
      {
        if (_defaultVariables == null)
        {
          _defaultVariables = new AxisVariables(_axis);
        }

        return _defaultVariables;
      }
    }

    public bool AllowNoVariable
    {
      get { return _allowNoVariable; }
    }

    public override string ToString()
    {
      return "Axis variables";
    }
    public virtual bool Read(System.IO.BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
    {
      CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2 pr = new CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
      byte expectedContentLength;
      int expectedEnd;
      // Content is read only when the header check passes, and PostRead is only called in that
      // case.
      bool success = pr.PreRead(out expectedContentLength, out expectedEnd);
      if (success)
      {
        success = FastReadContent(reader, log, o);
        pr.PostRead();
      }

      return success;
    }

    public virtual System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId> Write(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, System.Nullable<CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId> entityIdToUse = default, Keyword elementKeyword = null)
    {
      CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId id = writer.GetNextEntityId(entityIdToUse);
      CalroVex.CommonComponents.General.FastSerialization.FastSerializationWriteHelperV2.Write(writer, id, this.ObjectTypeId, this.Version, FastWriteContent, context);
      return id;
    }
    public byte Version
    {
      get { return (byte)AxisAvailableVariables.SerializationVersion; }
    }
    public short ObjectTypeId
    {
      get { return AxisAvailableVariablesTypeId; }
    }

    private bool FastReadContent(System.IO.BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
    {
      bool success = true;
      System.Collections.Generic.List<System.Guid> ids;
      // The layout must match FastWriteContent: a flag then optional ids for Variables, a flag
      // then optional ids for DefaultVariables, then AllowNoVariable.
      bool includesIds = reader.ReadBoolean();
      if (includesIds)
      {
        (success, ids) = CalroVex.CommonComponents.General.SuperList.ReadGuids(reader, log, o, NullableGuidListTypeId);
        if (success)
        {
          this.Variables.Set(ids);
        }
      }

      if (success)
      {
        // The defaults are dropped before reading, so a stream with no default ids leaves none
        // behind.
        _defaultVariables = null; //delete any existing
        includesIds = reader.ReadBoolean();
        if (includesIds)
        {
          (success, ids) = CalroVex.CommonComponents.General.SuperList.ReadGuids(reader, log, o, NullableGuidListTypeId);
          if (success)
          {
            this.DefaultVariables.Set(ids);
          }
        }
      }

      if (success)
      {
        _allowNoVariable = reader.ReadBoolean();
      }

      return success;
    }
    private void FastWriteContent(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId entityId, object context)
    {
      // The ids are written only if the list was ever created, and the flag lets the reader know
      // whether to expect them.
      bool writeContent = _variables != null;
      writer.WriteLegacyFormatOnly(writeContent);
      if (writeContent)
      {
        CalroVex.CommonComponents.General.SuperList.WriteGuids<IImmutableValueTypeList<System.Guid>>(writer, entityId, context, CalroVex.Common.LegacyTriFileFormat.Fields.VariableIds, _variables.Ids, NullableGuidListTypeId);
      }

      writeContent = _defaultVariables != null;
      writer.WriteLegacyFormatOnly(writeContent);
      if (writeContent)
      {
        CalroVex.CommonComponents.General.SuperList.WriteGuids<IImmutableValueTypeList<System.Guid>>(writer, entityId, context, CalroVex.Common.LegacyTriFileFormat.Fields.DefaultVariableIds, _defaultVariables.Ids, NullableGuidListTypeId);
      }

      writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.AllowNoVariable, _allowNoVariable, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.All);
    }
  }
  #endregion
}
