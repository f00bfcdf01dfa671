/*
 * Holds one axis's scale type and logarithm base, and converts values between data space and the
 * scaled space the axis draws in. Flag tests on the scale type decide which steps run.
 * ApplyScaling first takes the absolute value when the absolute flag is set, then takes the
 * logarithm when the log flag is set. RemoveScaling raises the base to the value, which undoes
 * only the logarithm.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables.Graph;

namespace Trios.Graph
{
  /// <summary>
  /// This class has the display values for one of the axis.
  /// </summary>
  public class AxisValues : IAxisValues
  {
    private const double LogBase10 = 10.0;

    // lightweight default constructor.
    public AxisValues()
    {
      ScaleType = AxisScaleTypes.Linear;
      LogBase = LogBase.Ten;
    }

    public AxisValues(GraphAxisDefaults axisSettings)
    {
      this.ScaleType = axisSettings.ScaleType;
      this.LogBase = axisSettings.LogBase;
    }

    public AxisValues(AxisScaleTypes scaleType, LogBase logBase)
    {
      this.ScaleType = scaleType;
      this.LogBase = logBase;
    }

    public AxisScaleTypes ScaleType { get; private set; }

    public LogBase LogBase { get; private set; }

    public double LogBaseValue
    {
      // Any base other than Ten, including Natural, maps to e here.
      get {return this.LogBase == LogBase.Ten ? AxisValues.LogBase10 : Math.E;}
    }

    public bool AbsoluteScale
    {
      get {return AxisValues.IsAbsoluteScale(this.ScaleType);}
    }

    public bool InvertedScale
    {
      get {return AxisValues.IsInvertedScale(this.ScaleType);}
    }

    public bool IsLogBase10
    {
      get { return this.LogBase == LogBase.Ten; }
    }

    public bool IsNaturalLog
    {
      get { return this.LogBase == LogBase.Natural; }
    }

    public bool LogScale
    {
      get {return AxisValues.IsLogScale(this.ScaleType);}
    }

    public bool NormalizedScale
    {
      get {return AxisValues.IsNormalizedScale(this.ScaleType);}
    }

    public double ApplyScaling(double value)
    {
      // The absolute step runs before the logarithm so negative data can still be drawn on a log
      // axis. On an absolute log-10 axis, -100 becomes 100 and then 2.
      if (this.AbsoluteScale)
      {
        value = Math.Abs(value);
      }

      if (this.LogScale)
      {
        if (value > 0.0)
        {
          return this.IsLogBase10 ? Math.Log10(value) : Math.Log(value);
        }
        else
        {
          // Zero and negative values have no logarithm, so they become NaN instead of throwing.
          return Double.NaN;
        }
      }
      else
      {
        return value;
      }
    }

    public double RemoveScaling(double value)
    {
      // Only the logarithm is undone, and a sign removed by absolute scaling is not restored. With
      // base 10, 2 becomes 100.
      return this.LogScale ? Math.Pow(this.LogBaseValue, value) : value;
    }

    public static bool IsLogScale(AxisScaleTypes scaleType)
    {
      // Scale types are bit flags, so one value can be log, absolute, normalized and inverted at
      // once; each test checks only its own mask.
      return (scaleType & AxisScaleTypes.LogMask) != 0;
    }

    public static bool IsAbsoluteScale(AxisScaleTypes scaleType)
    {
      return (scaleType & AxisScaleTypes.AbsoluteMask) != 0;
    }

    public static bool IsNormalizedScale(AxisScaleTypes scaleType)
    {
      return (scaleType & AxisScaleTypes.NormalizedMask) != 0;
    }

    public static bool IsInvertedScale(AxisScaleTypes scaleType)
    {
      return (scaleType & AxisScaleTypes.InverseMask) != 0;
    }
  }
}
