/*
 * Models a segment that sets the blended gas concentration, where only the second value, the
 * primary channel flow percentage from 0 to 100 with default 50, can be edited through Value2 and
 * the string indexer. The first and third values go to the SegmentType3 base with equal default,
 * lower and upper limits, so they stay at 3.0 and 4.0. Text input is truncated and kept in
 * _value2. InstrumentItemSegment copies that number to and from the instrument's segment object
 * under the "PrimaryChannelFlowRatePercent" key, so that object must be assigned before it is
 * read.
 */
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using System;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.Thermal.Mercury.Common.Model.MercuryCommonTestService.Model.InstrumentSegments.SASegments
{
  public class SABlendGasSegment : SegmentType3
  {
    #region private constants

    /// <summary>
    /// Default, lower and upper are all 3.0, so the first value has no range left to edit.
    /// </summary>
    private const double _default_Value1 = 3.0;
    private const double _lower_Limit1 = 3.0;
    private const double _upper_Limit1 = 3.0;

    private const double _default_Value2 = 50;
    private const double _lower_Limit2 = 0.0;
    private const double _upper_Limit2 = 100.0;

    /// <summary>
    /// The third value is pinned the same way, at 4.0.
    /// </summary>
    private const double _default_Value3 = 4.0;
    private const double _lower_Limit3 = 4.0;
    private const double _upper_Limit3 = 4.0;

    /// <summary>
    /// The indexer and InstrumentItemSegment share this key, so both read and write the same named
    /// entry.
    /// </summary>
    private const string _flowPercentage = "PrimaryChannelFlowRatePercent";
    #endregion

    /// <summary>
    /// This field is set only by the InstrumentItemSegment setter, and the getter indexes into it,
    /// so reading before assignment throws NullReferenceException.
    /// </summary>
    private IMercurySegment _instrumentItemSegment;

    public SABlendGasSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
      : this(unitService, instrumentService,
      _default_Value1, _lower_Limit1, _upper_Limit1,
      Resources.PrimaryPercent,   // Separator 1
      _default_Value2, _lower_Limit2, _upper_Limit2,
      Resources.Gas4Type, // Separator 2
      _default_Value3, _lower_Limit3, _upper_Limit3)
    {
    }

    #region Construction/Destruction
    #region Test Data Constants
    private string _unavailableText = Resources.BlendingNotConnected;
    #endregion
    public SABlendGasSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
      double value, double minValue, double maxValue, string separator,
      double value2, double minValue2, double maxValue2, string separator2,
      double value3, double minValue3, double maxValue3)
      : base(SegmentType.SABlend, Resources.StringBlendGas, unitsService, instrumentService, CommandCenter.Enums.Command.SABlendGasTransfer,
             true, VariableConstants.Integer1To100, value, minValue, maxValue, separator,
             Guid.Empty, value2, minValue2, maxValue2, Guid.Empty, value3, minValue3, maxValue3, separator2)
    {
    }
    #endregion Construction/Destruction

    #region ISegment Interface count = 3
    //--------------------------------------------------------------------------
    public override string UnavailableText
    {
      get
      {
        return _unavailableText;
      }
      set
      {
        _unavailableText = value;
        RaisePropertyChanged("UnavailableText");
      }
    }
    //--------------------------------------------------------------------------
    public override string Value { get; set; }
    //--------------------------------------------------------------------------
    [DynamicRangeVariableValidator("MinValue2"
      , "MaxValue2")]
    public override string Value2
    {
      get
      {
        return UnitsService.ConvertToDisplay( UnitsGuid , _value2 ,
                                              true , 3 );
      }
      set
      {
        // If parsing fails, _value2 is left unchanged and a Value2 change is raised so a bound
        // view re-reads the stored percentage.
        double truncateValue   = TruncateStringValueToDouble(value, 2, out var parseError);
        if (parseError == NumberParseErrorCode.None)
        {
          SetProperty(ref _value2, truncateValue);
        }
        else
        {
          RaisePropertyChanged(nameof(Value2));
        }
        // AsString is raised whether or not parsing succeeded, because the summary text is built
        // from Value2.
        RaisePropertyChanged(nameof(AsString));
      }
    }
    //--------------------------------------------------------------------------
    public override string Value3 { get; set; }
    //--------------------------------------------------------------------------
    public override string this[string index]
    {
      get
      {
        switch(index)
        {
          case _flowPercentage:
            return Value2;
          default:
            // Any key other than the flow-percentage key throws, in the getter and in the setter
            // alike.
            throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
        }
      }
      set
      {
        switch(index)
        {
          case _flowPercentage:
            Value2 = value;
            break;
          default:
            throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
        }
      }
    }
    //--------------------------------------------------------------------------
    #endregion ISegment Interface

    //--------------------------------------------------------------------------
    #region ISubAmbientSegment Interface
    public override IMercurySegment InstrumentItemSegment
    {
      get
      {
        // The current _value2 is written into the instrument segment as a float before the segment
        // is returned, so callers always get the edited percentage.
        _instrumentItemSegment[_flowPercentage] = (float)_value2;
        return _instrumentItemSegment;
      }
      set
      {
        // The incoming segment's percentage is copied into _value2 before the reference is kept,
        // so the editable value starts from what the instrument holds.
        _value2        = (double)(value[_flowPercentage]);
         _instrumentItemSegment = value;
      }
    }
    #endregion ISubAmbientSegment Interface

    #region ISegment Override(s)

    protected override TimeSpan EstimatedTime
    {
      get
      {
        // The segment reports no duration of its own.
        return TimeSpan.Zero;
      }
    }

    #endregion ISegment Override(s)

    #region Object Override(s)
    //--------------------------------------------------------------------------

    public override string ToString()
    {
      // The text is rebuilt from Value2 on every call, and the Percent resource follows the number
      // with no space between them.
      return (string.Format("{0} {1} {2} {3}{4}",Resources.Set, Resources.Gas4Conc, Resources.to, Value2, Resources.Percent)); 
    }

    #endregion Object Override(s)
  }
}
