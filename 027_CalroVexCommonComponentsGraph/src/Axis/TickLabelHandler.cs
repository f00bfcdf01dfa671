/*
 * Builds the text of an axis's tick labels from the tick values in a LabelPosition, tidies them,
 * and measures them. The public MakeTickLabels formats each tick through the FormatValue
 * overloads, using the log or the linear path. It then removes duplicate labels, either by raising
 * the precision or by blanking repeats. Finally it parses every label into rich text, once whole
 * and once without its superscript exponent, and adds both to the LabelPosition.
 * OverriddenPrecision is state shared across calls: the precision-raising step sets it,
 * FormatValue reads it ahead of every other precision, and each public MakeTickLabels call resets
 * it to -1 first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Axis
{
  /// <summary>
  /// Works on one AxisDefinition, which supplies every scale, log, date/time and format setting the
  /// formatting reads. The label strings can contain rich-text superscript markup, so they have to
  /// go through RichTextHandler before they can be drawn or measured.
  /// </summary>
  internal class TickLabelHandler
  {
    #region Properties

    /// <summary>
    /// Read on every call and never changed here, so any change to the axis settings shows up in
    /// the next set of labels.
    /// </summary>
    private AxisDefinition Axis { get; set; }

    /// <summary>
    /// A value of -1 means no override. A value of 0 or more wins over the axis and variable
    /// precision in FormatValue. Only EliminateDuplicateLabelsByAdjusting raises it.
    /// </summary>
    private int OverriddenPrecision { get; set; }

    /// <summary>
    /// True only when all of these hold: the tick display is not overridden, the scale is not
    /// normalized, there is a first display variable, and the variable's number format is Metric,
    /// Fixed or Scientific. On a log scale the label style must also be DisplayValue. Any other
    /// combination falls back to blanking duplicates.
    /// </summary>
    private bool CanAdjustTickFormat
    {
      get
      {
        bool canAdjust = false;

        if (!Axis.IsTickDisplayOverridden && !Axis.NormalizedScale && null != Axis.FirstDisplayVariable)
        {
          switch (Axis.GetVariableNumberFormat())
          {
            case DoubleFormatter.DoubleFormat.Metric:
            case DoubleFormatter.DoubleFormat.Fixed:
            case DoubleFormatter.DoubleFormat.Scientific:
              if (Axis.LogScale)
              {
                switch (Axis.TickMarkPresentation.LogLabelStyle)
                {
                  case LogTickLabelStyle.DisplayValue:
                    canAdjust = true;
                    break;
                }
              }
              else
              {
                canAdjust = true;
              }
              break;
          }
        }
        return canAdjust;
      }
    }

    /// <summary>
    /// Opening of the rich-text superscript group that exponent labels are wrapped in. It is also
    /// searched for to cut the exponent off a label before measuring it.
    /// </summary>
    private const string SuperscriptString = @"{{\super";

    #endregion Properties

    #region Constructors

    /// <summary>
    /// Starts with no precision override.
    /// </summary>
    public TickLabelHandler(AxisDefinition axis)
    {
      Axis = axis;
      OverriddenPrecision = -1;
    }

    #endregion Constructors

    #region Methods  - Public

    /// <summary>
    /// Regenerates every label for the ticks in labelPosition and appends the parsed results to it.
    /// Duplicates are removed by default, which can change the text (higher precision) or blank
    /// some labels.
    /// </summary>
    public void MakeTickLabels(Graphics graphics, LabelPosition labelPosition, Color tickLabelColor, bool removeDuplicates = true)
    {
      CheckParameter.ForNull(labelPosition, nameof(labelPosition));
      // Clears any precision raised in an earlier call, so each call starts again from the
      // variable's own precision.
      OverriddenPrecision = -1;

      try
      {
        List<string> labels = MakeTickLabels(labelPosition);

        if (removeDuplicates)
        {
          // Raising precision keeps every label but makes them longer. Removing keeps the current
          // precision and blanks repeats instead.
          if (CanAdjustTickFormat)
          {
            labels = EliminateDuplicateLabelsByAdjusting(labelPosition, labels);
          }
          else
          {
            labels = EliminateDuplicateLabelsByRemoving(labelPosition, labels);
          }
        }

        // The first and last ticks get the font that GetFont returns for true, and all inner ticks
        // get the font for false.
        for (int i = 0; i < labels.Count; i++)
        {
          // Make sure everything is rotated so that the text always appears right-side-up.
          RichTextRecordCollection richTextLabel = RichTextHandler.Parse(graphics, labels[i], labelPosition.Angle,
            new ColorOverride(tickLabelColor), Rectangle.Empty, RichTextProcessingStates.None,
            labelPosition.GetFont(i == 0 || i == labelPosition.TickCount - 1));

          // label2 is used to measure the label without the exponent.
          string label2 = labels[i];
          // label2 keeps only the text before the superscript. For "10{{\super 3}}" the second
          // parse sees just "10".
          int index = labels[i].IndexOf(SuperscriptString, StringComparison.CurrentCulture);

          if (index >= 0)
          {
            label2 = labels[i].Substring(0, index);
          }

          RichTextRecordCollection richTextLabel2 = RichTextHandler.Parse(graphics, label2, labelPosition.Angle,
            new ColorOverride(tickLabelColor), Rectangle.Empty, RichTextProcessingStates.None,
            labelPosition.GetFont(i == 0 || i == labelPosition.TickCount - 1));

          // Both parses are added together, so the LabelPosition holds one full label and one
          // label without its exponent for each tick.
          labelPosition.AddTickLabel(richTextLabel, richTextLabel2);
        }
      }
      catch (Exception ex)
      {
        // The message is traced and the exception is rethrown unchanged to the caller.
        Trace.WriteLine("Exception " + ex.Message);
        throw;
      }
    }

    /// <summary>
    /// Rebuilds the labels first (with duplicate removal) and then measures them. Only the first
    /// and last ticks are measured, unless LabelAllTicks is set. Width and height are maximised
    /// separately, so the result can be wider than one label and taller than another. With no ticks
    /// the result is SizeF.Empty.
    /// </summary>
    public SizeF GetMaxTickLabelSize(Graphics graphics, LabelPosition labelPosition, Color tickLabelColor)
    {
      SizeF maxSize = SizeF.Empty;

      // Make sure we have created the required labels first.
      MakeTickLabels(graphics, labelPosition, tickLabelColor);

      for (int i = 0; i < labelPosition.TickCount; ++i)
      {
        if (i == 0 || i == labelPosition.TickCount - 1 || Axis.TickMarkPresentation.LabelAllTicks)
        {
          SizeF labelSize = RichTextHandler.Measure(labelPosition.GetTickLabel(i)).RotatedSize;

          if (labelSize.Width > maxSize.Width)
          {
            maxSize.Width = labelSize.Width;
          }

          if (labelSize.Height > maxSize.Height)
          {
            maxSize.Height = labelSize.Height;
          }
        }
      }

      return maxSize;
    }

    /// <summary>
    /// Formats each value directly, at angle 0 and without deduplication, and sums both widths and
    /// heights. The LabelPosition is not touched. An empty array gives SizeF.Empty.
    /// </summary>
    public SizeF GetTotalLabelSize(Graphics graphics, double[] tickValues)
    {
      SizeF totalSize = SizeF.Empty;
      int index = 0;

      foreach (double tickValue in tickValues)
      {
        SizeF labelSize = GetTickLabelSize(graphics, tickValue, index == 0 || index == tickValues.Length - 1, 0);

        totalSize.Width += labelSize.Width;
        totalSize.Height += labelSize.Height;
        ++index;
      }

      return totalSize;
    }

    /// <summary>
    /// Sums the rotated sizes of the labels already stored in labelPosition, counting every tick
    /// whether or not it would be shown.
    /// </summary>
    public SizeF GetTotalLabelSize(LabelPosition labelPosition)
    {
      SizeF totalSize = SizeF.Empty;

      for (int i = 0; i < labelPosition.TickCount; ++i)
      {
        SizeF labelSize = RichTextHandler.Measure(labelPosition.GetTickLabel(i)).RotatedSize;

        totalSize.Width += labelSize.Width;
        totalSize.Height += labelSize.Height;
      }

      return totalSize;
    }

    public SizeF GetTickLabelSize(Graphics graphics, double tickValue, bool isOuterTick, int angle)
    {
      // The font is scaled by the control's FontRatio and is disposed once measuring ends.
      using (Font font = Axis.TickMarkPresentation.GetFont(isOuterTick, Axis.Parent.ParentControl.FontRatio))
      {
        SizeF labelSize = RichTextHandler.Measure(graphics, FormatValue(tickValue, IncludeFormatting.Yes), angle,
          Rectangle.Empty, RichTextProcessingStates.None, font).RotatedSize;

        return labelSize;
      }
    }

    /// <summary>
    /// Measures an already parsed label at the given angle.
    /// </summary>
    public SizeF GetTickLabelSize(RichTextRecordCollection tickLabel, int angle)
    {
      return RichTextHandler.Measure(tickLabel, angle).RotatedSize;
    }

    #endregion Methods  - Public

    #region Methods  - Private

    /// <summary>
    /// Uses the axis's own log label style.
    /// </summary>
    private string FormatValue(double value, IncludeFormatting includeFormatting)
    {
      return FormatValue(value, includeFormatting, Axis.TickMarkPresentation.LogLabelStyle);
    }

    /// <summary>
    /// While date/time is displayed and the tick display is not overridden, the value is forced
    /// through the override branch with the date/time format and precision 0. Otherwise the axis's
    /// tick display override flag, format and precision are passed on.
    /// </summary>
    private string FormatValue(double value, IncludeFormatting includeFormatting, LogTickLabelStyle logLabelStyle)
    {
      if (Axis.IsDateTimeDisplayed && !Axis.IsTickDisplayOverridden)
      {
        return FormatValue(value, includeFormatting, logLabelStyle,
                           true, Axis.DateTimeNumberFormat, 0);
      }

      return FormatValue(value, includeFormatting, logLabelStyle,
                         Axis.IsTickDisplayOverridden, Axis.TickDisplayNumberFormat, Axis.TickDisplayPrecision);
    }

    /// <summary>
    /// On a log scale, value is the tick's logarithm, and the chosen style decides whether it is
    /// shown as an index, a power, or converted back. Everything that falls through is formatted in
    /// this priority order: normalized scale, OverriddenPrecision, explicit override, the first
    /// display variable, and finally one decimal place.
    /// </summary>
    private string FormatValue(double value, IncludeFormatting includeFormatting, LogTickLabelStyle logLabelStyle,
      bool isTickDisplayOverridden, DoubleFormatter.DoubleFormat tickDisplayNumberFormat, int tickDisplayPrecision)
    {
      if (Axis.LogScale)
      {
        LogTickLabelStyle logStyle = logLabelStyle;

        // For a normalized scale, always display the index instead of the actual values.
        if (Axis.NormalizedScale)
        {
          // A normalized log scale always shows the index and returns from the switch, so the
          // normalized check further down only applies to linear scales.
          logStyle = LogTickLabelStyle.DisplayLogIndex;
        }

        switch (logStyle)
        {
          case LogTickLabelStyle.DisplayLogIndex:
            // Display the index.
            return DoubleFormatter.Format(value, DoubleFormatter.DoubleFormat.Metric, 0, 4, false);

          // Only whole exponents become power labels, for example 3 becomes "10{{\super 3}}". A
          // value like 2.5 breaks out and is formatted as the number 2.5 further down.
          case LogTickLabelStyle.DisplayPower:
            // Value will be an integer, we just label the value with the power.
            double exponent = (int)value;

            if (Math.Abs(exponent - value) < 1E-35)
            {
              return DisplayPower(value, includeFormatting);
            }
            break;

          case LogTickLabelStyle.DisplayValue:
            // On a natural log scale a whole exponent is shown as a power of e. Every other
            // DisplayValue tick has its value replaced by the antilog before formatting.
            if (Axis.LogBase == LogBase.Natural)
            {
              double exponent2 = (int)value;

              if (Math.Abs(exponent2 - value) < 1E-35)
              {
                return DisplayPower(value, includeFormatting);
              }
            }
            // Display the antilog of the true value.
            value = Axis.Antilog(value);
            break;
        }
      }

      if (Axis.NormalizedScale)
      {
        return string.Format(CultureInfo.CurrentCulture, "{0:f1}", value);
      }

      // Display the value. There is a modalness here:
      //  If the Tick Display is overridden, we use that value.
      //  Otherwise, we use our default variable's value.
      IVariableSettings setting = Axis.FirstDisplayVariable as IVariableSettings;

      // The raised precision applies even when the tick display is not overridden. In that case
      // the format comes from the variable's output style, or stays as passed in when there is no
      // IVariableSettings.
      if (OverriddenPrecision >= 0)
      {
        if ((isTickDisplayOverridden == false)
            && (setting != null))
        {
          tickDisplayNumberFormat = setting.GetOutputStyle(Axis.Preferences);
        }

        return DoubleFormatter.Format(value, tickDisplayNumberFormat, 0, OverriddenPrecision, CultureInfo.CurrentCulture);
      }
      else if (isTickDisplayOverridden)
      {
        return DoubleFormatter.Format(value, tickDisplayNumberFormat, 0, tickDisplayPrecision, CultureInfo.CurrentCulture);
      }

      // Finally, just use the settings class to display the value.
      IVariableDisplay display = Axis.FirstDisplayVariable;
      
      // The variable formats the value without unit conversion, using the axis preferences.
      if (display != null)
      {
        return display.FormatWithoutConvert(value, Axis.Preferences, null);
      }

      // Otherwise, just return one decimal place.
      return string.Format(CultureInfo.CurrentCulture, "{0:F1}", value);
    }

    /// <summary>
    /// The base text is "10" only for Base10; any other log base shows "e". With formatting, value
    /// 3 on a base-10 axis gives "10{{\super 3}}". The exponent is the value truncated to an int.
    /// </summary>
    private string DisplayPower(double value, IncludeFormatting includeFormatting)
    {
      string logText = Axis.LogBase == LogBase.Base10 ? "10" : "e";

      if (includeFormatting == IncludeFormatting.Yes)
      {
        StringBuilder result = new StringBuilder();

        result.Append(logText);
        result.Append(SuperscriptString);
        result.Append(" ");
        result.Append(((int)value).ToString(CultureInfo.InvariantCulture));
        result.Append("}}");
        
        return result.ToString();
      }
      else
      {
        return logText + ((int)value).ToString(CultureInfo.CurrentCulture);
      }
    }

    /// <summary>
    /// Raises precision one step at a time until no two labels match, regenerating all labels at
    /// each step. The loop also stops once the next precision would be invalid, so duplicates can
    /// remain at the highest valid precision. For example, if precision 1 gives two ticks the same
    /// text, the labels are rebuilt at 2, then 3, and so on. OverriddenPrecision is left at the
    /// last value tried.
    /// </summary>
    private List<string> EliminateDuplicateLabelsByAdjusting(LabelPosition labelPosition, List<string> labels)
    {
      IVariableSettings variable = Axis.FirstDisplayVariable as IVariableSettings;

      CheckParameter.ForNull(variable, "axis variable");

      if (variable != null)
      {
        // The starting point is the variable's current precision under the axis preferences.
        int adjustmentPrecision = variable.GetPrecision(Axis.Preferences);

        // If we have a valid precision, go with it. Otherwise, just resort to eliminating dups.
        if (adjustmentPrecision >= 0 && DisplaySettings.IsValidPrecision(adjustmentPrecision + 1))
        {
          // Start from the current precision and increase until we have unique labels.
          bool anyDuplicates;

          do
          {
            anyDuplicates = false;

            // Compares every pair of labels, not just neighbours, so any two equal labels anywhere
            // on the axis count as a duplicate.
            for (int i = 0; i < labelPosition.TickCount && !anyDuplicates; i++)
            {
              for (int j = i + 1; j < labelPosition.TickCount; j++)
              {
                if (labels[i] == labels[j])
                {
                  anyDuplicates = true;
                  break; // Terminates for-j loop.
                }
              }
            }

            // If we have duplicates, increase the precision.
            if (anyDuplicates)
            {
              ++adjustmentPrecision;
              OverriddenPrecision = adjustmentPrecision;
              // Rebuilding goes through FormatValue, which now picks up the new
              // OverriddenPrecision.
              labels = MakeTickLabels(labelPosition);
            }

          } while (anyDuplicates && DisplaySettings.IsValidPrecision(adjustmentPrecision + 1));
        }
        else
        {
          // Continue on to the next way of eliminating duplicates.
          EliminateDuplicateLabelsByRemoving(labelPosition, labels);
        }
      }

      return labels;
    }

    /// <summary>
    /// Blanks repeated labels in place and returns the same list. Lists of two or fewer labels are
    /// left alone. The first and last labels are never blanked.
    /// </summary>
    private List<string> EliminateDuplicateLabelsByRemoving(LabelPosition labelPosition, List<string> labels)
    {
      if (labels.Count > 2)
      {
        // Eliminate the duplicates at the end.
        int lastVisibleIndex = labels.Count - 2;
        string endString = labels[labels.Count - 1];

        while (lastVisibleIndex > 0)
        {
          if (endString == labels[lastVisibleIndex])
          {
            labels[lastVisibleIndex] = string.Empty;
          }
          else
          {
            break;
          }

          --lastVisibleIndex;
        }

        // Eliminate the duplicates at the front.
        int firstVisibleIndex = 0;

        // Finds each run of equal adjacent labels from firstVisibleIndex up to lastVisibleIndex
        // and thins it with EliminateDuplicatesBetween. For "0,0,0,1,2" the first run is indices 0
        // to 2, which becomes "0,,,1,2".
        while (firstVisibleIndex <= lastVisibleIndex)
        {
          endString = labels[firstVisibleIndex];
          bool foundLevel = false;

          for (int index2 = firstVisibleIndex + 1; index2 <= lastVisibleIndex; ++index2)
          {
            if (labels[index2] != endString)
            {
              EliminateDuplicatesBetween(labelPosition, labels, firstVisibleIndex, index2);
              firstVisibleIndex = index2;
              foundLevel = true;
              break;
            }
          }

          // No different label remains before lastVisibleIndex, so the rest forms one run that is
          // handled below.
          if (!foundLevel)
          {
            break;
          }
        }

        // The remaining run, up to and including lastVisibleIndex, is thinned as one group.
        if (firstVisibleIndex < lastVisibleIndex)
        {
          EliminateDuplicatesBetween(labelPosition, labels, firstVisibleIndex, lastVisibleIndex + 1);
        }
      }

      return labels;
    }

    /// <summary>
    /// Thins the run labels[index] to labels[index2 - 1], in which all entries are equal. A run
    /// starting at the first tick keeps that first label. Any other run of two or more keeps one
    /// label and blanks the rest. A run of one is left unchanged.
    /// </summary>
    private void EliminateDuplicatesBetween(LabelPosition labelPosition, List<string> labels, int index, int index2)
    {
      if (index == 0) // Remember that index at this point is the first of two matches, not necessarily the first in the group.
      {
        for (int i = index + 1; i < index2; ++i)
        {
          labels[i] = string.Empty;
        }
      }
      else
      {
        int numberLabelIndex = -1;

        // if the difference is 1, there are no values between and we clear none, otherwise...
        if (index2 - index > 1)
        {
          if (!Axis.IsDateTimeDisplayed)
          {
            // The texts in the run are identical, so parsing gives the same number for each.
            // Comparing it with each tick value keeps the tick nearest the number the text shows.
            // If no label parses as a number, numberLabelIndex stays -1 and the whole run is
            // blanked.
            double minDelta = double.NaN;

            // Find the one number in the group, if there are three or more.
            for (int i = index; i < index2; ++i)
            {
              if (Double.TryParse(labels[i], NumberStyles.Float, CultureInfo.CurrentCulture, out double value))
              {
                // Finding the one closest to the actual value is enough to eliminate duplicates.
                double delta = Math.Abs(labelPosition.GetTickValue(i) - value);

                if (double.IsNaN(minDelta) || delta < minDelta)
                {
                  minDelta = delta;
                  numberLabelIndex = i;
                }
              }
            }
          }
          else
          {
            // For date/time, use the first
            numberLabelIndex = index;
          }

          // Eliminate all but the one we found.
          for (int i = index; i < index2; ++i)
          {
            if (i != numberLabelIndex)
            {
              labels[i] = string.Empty;
            }
          }
        }
      }
    }

    /// <summary>
    /// Chooses the log or the linear labelling path from the axis scale.
    /// </summary>
    private List<string> MakeTickLabels(LabelPosition labelPosition)
    {
      CheckParameter.ForNull(labelPosition, nameof(labelPosition));

      if (Axis.LogScale)
      {
        return MakeTickLabelsLog(labelPosition);
      }

      return MakeTickLabelsLinear(labelPosition);
    }

    /// <summary>
    /// Formats each tick on a log scale. Scientific notation is applied only for base-10 labels in
    /// a style other than DisplayPower. In DisplayPower style with manual scaling, an end tick
    /// whose log value is not whole is shown as a value instead, and is recorded as a large
    /// exception.
    /// </summary>
    private List<string> MakeTickLabelsLog(LabelPosition labelPosition)
    {
      CheckParameter.ForNull(labelPosition, nameof(labelPosition));

      bool anyScientific = false, anyLargeExceptions = false, originalExponentialValue = false;
      LogTickLabelStyle logStyle = Axis.TickMarkPresentation.LogLabelStyle;

      if (Axis.NormalizedScale)
      {
        logStyle = LogTickLabelStyle.DisplayLogIndex;
      }

      List<string> labels = new List<string>();

      // Slot 0 marks the first tick as an exception and slot 1 the last. With a single tick both
      // checks hit slot 0.
      bool[] bOriginalExponentialValue = new bool[2];

      for (int i = 0; i < labelPosition.TickCount; i++)
      {
        bool isLargeExceptionForItem = false; // Flag to inform custom formatting code that we had  power tick label, but decided to do a value instead.

        double tickDisplayValue = GetTickValue(labelPosition, i);

        LogTickLabelStyle currentLogStyle = logStyle;

        if (logStyle == LogTickLabelStyle.DisplayPower)
        {
          if (Axis.Scaling.IsManualScale && (i == 0 || i == labelPosition.TickCount - 1))
          {
            // EqualishTo treats log values close to a whole number as whole, so only clearly
            // fractional end values, such as a manual minimum of 10^2.3, switch to value display.
            if ((tickDisplayValue.EqualishTo(Math.Ceiling(tickDisplayValue)) == false) &&
                (tickDisplayValue.EqualishTo(Math.Floor(tickDisplayValue)) == false))
            {
              currentLogStyle = LogTickLabelStyle.DisplayValue;
              anyLargeExceptions = true;
              isLargeExceptionForItem = true;
              bOriginalExponentialValue[i == 0 ? 0 : 1] = true;
            }
          }
        }

        // Use the raw value to do the computation. This doesn't necessarily mean that the
        // raw value will be displayed, but we don't need to do an archthetic test.
        string tickString = FormatValue(tickDisplayValue, IncludeFormatting.Yes, currentLogStyle);

        // A label containing "e" anywhere counts as exponential. This includes the "e" inside the
        // superscript markup.
        if (tickString.Contains("e"))
        {
          // Exponential format.
          if (Axis.LogBase == LogBase.Base10 &&
              logStyle != LogTickLabelStyle.DisplayPower)
          {
            anyScientific = true;
          }

          if (isLargeExceptionForItem == true)
          {
            // Found that we hit a large exception. Remember if both top and bottom (or either) were.
            originalExponentialValue = true;
          }
        }

        labels.Add(tickString);
      }

      // Natural-log and DisplayPower labels never switch the whole axis to scientific.
      if ((Axis.LogBase == LogBase.Natural) ||
          (logStyle == LogTickLabelStyle.DisplayPower))
      {
        anyScientific = false;
      }

      if (anyScientific)
      {
        ChangeAllLabelsToScientific(labelPosition, labels);
      }
      else if (!Axis.IsDateTimeDisplayed)
      {
        // Lots of confusing stuff about formatting, big ugly method.
        List<string> valueToDecimalPointLabels = new List<string>(labels.Count);
        List<string> valueAfterDecimalPointLabels = new List<string>(labels.Count);
        List<string> exponentLabels = new List<string>(labels.Count);

        SplitTickLabels(labels, 0, labels.Count, valueToDecimalPointLabels, valueAfterDecimalPointLabels, exponentLabels);

        if (anyLargeExceptions)
        {
          // Make sure Both first and last ticks are or are not powers. 
          if (bOriginalExponentialValue[0])
          {
            if (bOriginalExponentialValue[1])
            {
              if (originalExponentialValue)
              {
                if (string.IsNullOrEmpty(exponentLabels[0]) || string.IsNullOrEmpty(exponentLabels[exponentLabels.Count - 1]))
                {
                  // If one of the labels is empty, avoidd that, and convert both.
                  if (string.IsNullOrEmpty(exponentLabels[0]))
                    MakeScientific(Axis.Antilog(GetTickValue(labelPosition, 0)), 0, valueToDecimalPointLabels, valueAfterDecimalPointLabels, exponentLabels);
                  else
                    MakeScientific(Axis.Antilog(GetTickValue(labelPosition, labelPosition.TickCount - 1)), labelPosition.TickCount - 1, valueToDecimalPointLabels, valueAfterDecimalPointLabels, exponentLabels);

                  CombineValueParts(0, valueToDecimalPointLabels, valueAfterDecimalPointLabels, exponentLabels, labels);
                  CombineValueParts(labelPosition.TickCount - 1, valueToDecimalPointLabels, valueAfterDecimalPointLabels, exponentLabels, labels);
                }
              }
            }
          }
        }
      }

      return labels;
    }

    /// <summary>
    /// Combine the formatted value label parts based on log property settings.  Some duplication from Scaler.MakeTickLabel...
    /// </summary>
    private static void CombineValueParts(int index, List<string> valueToDecimalPointLabels, List<string> valueAfterDecimalPointLabels, List<string> exponentLabels, List<string> labels)
    {
      if (valueAfterDecimalPointLabels[index].Length > 0)
      {
        if (valueToDecimalPointLabels[index].EndsWith(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
        {
          labels[index] = valueToDecimalPointLabels[index] + valueAfterDecimalPointLabels[index] + exponentLabels[index];
        }
        else
        {
          labels[index] = valueToDecimalPointLabels[index] + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator
            + valueAfterDecimalPointLabels[index] + exponentLabels[index];
        }
      }
      else
      {
        labels[index] = valueToDecimalPointLabels[index];
      }
    }

    /// <summary>
    /// If any label is exponential, every label is rewritten in scientific form so the axis stays
    /// consistent. Otherwise non-date labels are given the same number of decimals. For example,
    /// "1.5", "2", "2.25" become "1.50", "2.00", "2.25", and "1.0", "2.0" become "1", "2".
    /// </summary>
    private List<string> MakeTickLabelsLinear(LabelPosition labelPosition)
    {
      CheckParameter.ForNull(labelPosition, nameof(labelPosition));

      // Find out if any need to be turned into scientific.
      bool anyScientific;
      List<string> labels = MakeTickLabels(labelPosition, out anyScientific);

      if (anyScientific)
      {
        ChangeAllLabelsToScientific(labelPosition, labels);
      }
      else if (!Axis.IsDateTimeDisplayed)
      {
        // Labels are uniform. Let's see if we can make them look better by aligning decimal points.
        // By splitting the labels and making the trailing zero counts match, we can accomplish that.
        List<string> valueToDecimalPointLabels = new List<string>(labels.Count);
        List<string> valueAfterDecimalPointLabels = new List<string>(labels.Count);
        List<string> exponentLabels = new List<string>(labels.Count);

        SplitTickLabels(labels, 0, labelPosition.TickCount, valueToDecimalPointLabels, valueAfterDecimalPointLabels, exponentLabels);

        // Trailing zeroes values to stabilize across whole group.
        MakeTrailingZeroesSame(valueAfterDecimalPointLabels, valueToDecimalPointLabels, 0, valueToDecimalPointLabels.Count);

        for (int i = 0; i < valueToDecimalPointLabels.Count; i++)
        {
          if (valueAfterDecimalPointLabels[i].Length > 0)
          {
            if (valueToDecimalPointLabels[i].EndsWith(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
            {
              labels[i] = valueToDecimalPointLabels[i] + valueAfterDecimalPointLabels[i] + exponentLabels[i];
            }
            else
            {
              labels[i] = valueToDecimalPointLabels[i] + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator
                + valueAfterDecimalPointLabels[i] + exponentLabels[i];
            }
          }
          else
          {
            labels[i] = valueToDecimalPointLabels[i];
          }
        }
      }

      return labels;
    }

    /// <summary>
    /// Appends to the three lists, so callers pass fresh empty lists. count works as an exclusive
    /// end index, and the after-part slot is overwritten at i, which lines up only when startIndex
    /// is 0 (as in both callers). "+" signs are removed first. A label with no separator, such as
    /// "1e5", keeps its exponent inside the whole part.
    /// </summary>
    private void SplitTickLabels(List<string> labels, int startIndex, int count, List<string> valueToDecimalPointLabels, List<string> valueAfterDecimalPointLabels, List<string> exponentLabels)
    {
      for (int i = startIndex; i < count; i++)
      {
        string labelString = labels[i].Replace(@"+", string.Empty);

        SplitTextOnDecimalPoint(labelString, valueToDecimalPointLabels, valueAfterDecimalPointLabels);

        // Strip off any exponent part of the label, and put it in its own label.
        string afterDecimalPointLabel = valueAfterDecimalPointLabels[valueAfterDecimalPointLabels.Count - 1];

        string decimalPointText;
        string exponentText;

        SplitExponent(afterDecimalPointLabel, out decimalPointText, out exponentText);

        valueAfterDecimalPointLabels[i] = decimalPointText;
        exponentLabels.Add(exponentText);
      }
    }

    /// <summary>
    /// An "e" at position 0 is not treated as an exponent. "25e3" splits into "25" and "e3", and
    /// the exponent part keeps its "e".
    /// </summary>
    private static void SplitExponent(string afterDecimalPointLabel, out string valueText, out string exponentText)
    {
      // Since labels were generated with a "+" for exponents, we want to find the "e" first.
      int exponentIndex = afterDecimalPointLabel.IndexOf('e');

      if (exponentIndex > 0)
      {
        valueText = afterDecimalPointLabel.Substring(0, exponentIndex);
        exponentText = afterDecimalPointLabel.Substring(exponentIndex);
      }
      else
      {
        valueText = afterDecimalPointLabel;
        exponentText = string.Empty;
      }
    }

    /// <summary>
    /// The log label style is passed along but only matters on a log scale. anyScientific becomes
    /// true as soon as any label contains "e".
    /// </summary>
    private List<string> MakeTickLabels(LabelPosition labelPosition, out bool anyScientific)
    {
      List<string> labels = new List<string>();
      anyScientific = false;

      // Find out if any need to be turned into scientific.
      for (int i = 0; i < labelPosition.TickCount; i++)
      {
        double tickDisplayValue = GetTickValue(labelPosition, i);

        string formattedString = FormatValue(tickDisplayValue, IncludeFormatting.Yes, Axis.TickMarkPresentation.LogLabelStyle);

        if (formattedString.Contains("e"))
        {
          anyScientific = true;
        }

        labels.Add(formattedString);
      }

      return labels;
    }

    /// <summary>
    /// Rewrites one slot of the split lists as scientific with precision 5, and does nothing unless
    /// the first display variable is an IVariableSettings. A missing exponent is stored as "e0", so
    /// the recombined label always carries one.
    /// </summary>
    private void MakeScientific(double value, int index, List<string> valueToDecimalPointLabels,
      List<string> valueAfterDecimalPointLabels, List<string> exponentLabels)
    {
      IVariableSettings variable = Axis.FirstDisplayVariable as IVariableSettings;

      if (variable != null)
      {
        string valueString = FormatValue(value, IncludeFormatting.Yes, Axis.TickMarkPresentation.LogLabelStyle,
          true, DoubleFormatter.DoubleFormat.Scientific, 5);

        // Strip off any plus signs. (Odd formatter)
        valueString = valueString.Replace(@"+", string.Empty);

        // Strip off the portion before the decimal point (should only be "1., but odd formatter).
        string valueToDecimalPointLabel;
        string afterDecimalPointLabel;

        SplitTextOnDecimalPoint(valueString, out valueToDecimalPointLabel, out afterDecimalPointLabel);

        // Strip off the exponent as well.(again), store separately.
        string decimalPointText;
        string exponentText;

        SplitExponent(afterDecimalPointLabel, out decimalPointText, out exponentText);

        valueToDecimalPointLabels[index] = valueToDecimalPointLabel;
        valueAfterDecimalPointLabels[index] = decimalPointText;
        exponentLabels[index] = string.IsNullOrEmpty(exponentText) ? "e0" : exponentText;
      }
    }

    /// <summary>
    /// Formats every tick in Scientific with precision 5 (OverriddenPrecision wins if set) and
    /// turns it into rich text of the form mantissa "x" 10 with a superscript exponent. Exponents
    /// are stored without their "e" and parsed as ints, and an exponent that cannot be parsed
    /// becomes 0.
    /// </summary>
    private void ChangeAllLabelsToScientific(LabelPosition labelPosition, List<string> labels)
    {
      List<string> valueToDecimalPointLabels = new List<string>(labels.Count);
      List<string> valueAfterDecimalPointLabels = new List<string>(labels.Count);
      List<string> exponentLabels = new List<string>(labels.Count);

      for (int i = 0; i < labelPosition.TickCount; i++)
      {
        double tickDisplayValue = GetTickValue(labelPosition, i);

        string labelString = FormatValue(tickDisplayValue, IncludeFormatting.Yes, Axis.TickMarkPresentation.LogLabelStyle,
          true, DoubleFormatter.DoubleFormat.Scientific, 5);

        // Strip off any plus signs.
        labelString = labelString.Replace(@"+", string.Empty);

        // As in SplitExponent, an "e" at position 0 does not count as an exponent.
        int exponentIndex = labelString.IndexOf('e');

        if (exponentIndex > 0)
        {
          string beforeExponentText = labelString.Substring(0, exponentIndex);
          string exponentText = labelString.Substring(exponentIndex + 1);

          if (Axis.LogScale)
          {
            // If the value is 1, just use the exponent.
            if (beforeExponentText != "1")
            {
              // Label value isn't 1, but value might be.
              string label = FormatValue(tickDisplayValue, IncludeFormatting.Yes, Axis.TickMarkPresentation.LogLabelStyle,
                true, DoubleFormatter.DoubleFormat.Scientific, 1);

              exponentIndex = label.IndexOf('e');

              if (exponentIndex >= 0)
              {
                beforeExponentText = label.Substring(0, exponentIndex);
                exponentText = label.Substring(exponentIndex + 1);
              }
              else
              {
                beforeExponentText = label;
                exponentText = string.Empty;
              }
            }
          }


          // Split up the text string.
          exponentLabels.Add(exponentText);

          SplitTextOnDecimalPoint(beforeExponentText, valueToDecimalPointLabels, valueAfterDecimalPointLabels);
        }
        else
        {
          // Labels without an exponent get an empty exponent, which becomes "10{{\super 0}}" when
          // the label is built.
          SplitTextOnDecimalPoint(labelString, valueToDecimalPointLabels, valueAfterDecimalPointLabels);
          exponentLabels.Add(string.Empty);
        }
      }

      // Gives every mantissa the same number of decimals, for example "2.5" and "1.25" become
      // "2.50" and "1.25", and removes a separator left dangling.
      MakeTrailingZeroesSame(valueAfterDecimalPointLabels, valueToDecimalPointLabels, 0, valueToDecimalPointLabels.Count);

      for (int i = 0; i < valueToDecimalPointLabels.Count; i++)
      {
        string exponentString = exponentLabels[i];
        int exponentValue;

        if (!int.TryParse(exponentString, out exponentValue))
        {
          exponentValue = 0;
        }

        StringBuilder result = new StringBuilder();

        // The whole part already holds any separator, so the parts are joined directly. On a log
        // scale a whole part of exactly "1" is left out, giving just the power of ten.
        if (!Axis.LogScale || valueToDecimalPointLabels[i] != "1")
        {
          result.Append(valueToDecimalPointLabels[i]);
          result.Append(valueAfterDecimalPointLabels[i]);
          result.Append("x");
        }

        result.Append("10");
        result.Append(SuperscriptString);
        result.Append(" ");
        result.Append(exponentValue.ToString(CultureInfo.InvariantCulture));
        result.Append("}}");

        labels[i] = result.ToString();
      }
    }

    /// <summary>
    /// Adds one entry to each list, keeping them aligned by position.
    /// </summary>
    private void SplitTextOnDecimalPoint(string label, List<string> valueToDecimalPointLabels,
      List<string> valueAfterDecimalPointLabels)
    {
      string valueToDecimalPointLabel;
      string valueAfterDecimalPointLabel;

      SplitTextOnDecimalPoint(label, out valueToDecimalPointLabel, out valueAfterDecimalPointLabel);

      valueToDecimalPointLabels.Add(valueToDecimalPointLabel);
      valueAfterDecimalPointLabels.Add(valueAfterDecimalPointLabel);
    }

    /// <summary>
    /// The whole part keeps the separator: "12.75" gives "12." and "75", and "12" gives "12" and
    /// "". A separator at position 0 is not split, so ".5" stays whole.
    /// </summary>
    private void SplitTextOnDecimalPoint(string label, out string valueToDecimalPointLabel, out string valueAfterDecimalPointLabel)
    {
      int decimalPointIndex = label.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, StringComparison.CurrentCulture);

      if (decimalPointIndex > 0)
      {
        valueToDecimalPointLabel = label.Substring(0, decimalPointIndex + 1);

        if (decimalPointIndex < label.Length)
        {
          int afterDecimalLength = label.Length - decimalPointIndex - 1;
          valueAfterDecimalPointLabel = label.Substring(decimalPointIndex + 1, afterDecimalLength);
        }
        else
        {
          valueAfterDecimalPointLabel = string.Empty;
        }
      }
      else
      {
        valueToDecimalPointLabel = label;
        valueAfterDecimalPointLabel = string.Empty;
      }
    }

    /// <summary>
    /// Pads the fractional parts in the range to the longest length with zeros, then removes the
    /// trailing zeros that all of them share. If a fractional part ends up empty, a trailing
    /// separator is removed from its whole part. Entries whose whole part contains "super" are left
    /// unchanged. A null whole-part list turns off that check and the separator removal.
    /// </summary>
    private void MakeTrailingZeroesSame(List<string> valueAfterDecimalPointLabels,
      List<string> valueToDecimalPointLabels, int startIndex, int count)
    {
      // Find the maximum number of digits and make all others the same.
      int longestAfterDecimalPoint = -1;
      bool[] exponentCases = new bool[valueAfterDecimalPointLabels.Count];

      // With exponents, there isn't any limit to what the string length could possibly be.
      // This method can't guarantee that numbers line up after the decimal point.
      for (int i = 0; i < count; ++i)
      {
        int afterDecimalPointLength = valueAfterDecimalPointLabels[i + startIndex].Length;

        if (i == 0)
        {
          longestAfterDecimalPoint = afterDecimalPointLength;
        }
        else if (afterDecimalPointLength != longestAfterDecimalPoint)
        {
          if (afterDecimalPointLength > longestAfterDecimalPoint)
          {
            longestAfterDecimalPoint = afterDecimalPointLength;
          }
        }

        bool isExponentCase = false;

        if (valueToDecimalPointLabels != null)
        {
          isExponentCase = valueToDecimalPointLabels[i + startIndex].Contains("super");
        }

        exponentCases[i + startIndex] = isExponentCase;
      }

      // Make all values the same length. While doing so, determine how many trailing
      // zeroes all have. If all have zeroes, remove them.
      int minTrailingZeroCount = 0;
      List<int> trailingZeroCounts = new List<int>(valueAfterDecimalPointLabels.Count);

      for (int i = 0; i < count; ++i)
      {
        if (!exponentCases[i + startIndex])
        {
          string afterDecimalPointString = valueAfterDecimalPointLabels[i + startIndex];

          if (afterDecimalPointString.Length < longestAfterDecimalPoint)
          {
            StringBuilder stringBuilder = new StringBuilder(afterDecimalPointString);

            int excessCharacters = afterDecimalPointString.Length;

            for (int j = 0; j < longestAfterDecimalPoint - excessCharacters; ++j)
            {
              stringBuilder.Append("0");
            }

            afterDecimalPointString = stringBuilder.ToString();
            valueAfterDecimalPointLabels[i + startIndex] = afterDecimalPointString;
          }

          int trailingZerosCount = 0;

          for (int j = afterDecimalPointString.Length - 1; j >= 0; --j)
          {
            if (afterDecimalPointString[j] == '0')
            {
              ++trailingZerosCount;
            }
            else
            {
              break;
            }
          }

          // The minimum is seeded only at i == 0. If that entry is an exponent case, the minimum
          // stays 0 and nothing is trimmed.
          minTrailingZeroCount = i == 0 ? trailingZerosCount : Math.Min(minTrailingZeroCount, trailingZerosCount);
          trailingZeroCounts.Add(trailingZerosCount);
        }
      }

      for (int i = 0; i < count; ++i)
      {
        if (!exponentCases[i + startIndex])
        {
          string afterDecimalPointString = valueAfterDecimalPointLabels[i + startIndex];

          // With fractions "50", "00", "25" the minimum shared count is 0, so nothing is removed.
          // With "0", "0" it is 1, so both become empty and "1." becomes "1".
          if (afterDecimalPointString.Length >= minTrailingZeroCount)
          {
            valueAfterDecimalPointLabels[i + startIndex] = afterDecimalPointString.Substring(0, afterDecimalPointString.Length - minTrailingZeroCount);
          }

          if (valueAfterDecimalPointLabels[i + startIndex].Length == 0)
          {
            if (valueToDecimalPointLabels != null)
            {
              int index = valueToDecimalPointLabels[i + startIndex].Length;

              if (index > 0 && valueToDecimalPointLabels[i + startIndex].Substring(index - 1) == CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
              {
                valueToDecimalPointLabels[i + startIndex] = valueToDecimalPointLabels[i + startIndex].Substring(0, index - 1);
              }
            }
          }
        }
      }
    }


    /// <summary>
    /// Label values are negated on an inverted scale, so a tick stored as 5 is labelled -5.
    /// </summary>
    private double GetTickValue(LabelPosition labelPosition, int index)
    {
      double value = labelPosition.GetTickValue(index);

      if (Axis.InvertedScale)
      {
        value = -value;
      }

      return value;
    }

    #endregion Methods  - Private
  }
}
