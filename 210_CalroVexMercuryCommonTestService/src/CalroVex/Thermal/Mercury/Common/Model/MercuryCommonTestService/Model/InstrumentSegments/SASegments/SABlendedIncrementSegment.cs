/*
 * Models a blended-gas increment segment with one editable value, the increment percentage,
 * limited to 0 to 100 with default 5. Text set through Value, or through the "IncrementPercent"
 * indexer key, is truncated and stored in _value, and the getter displays it through the units
 * service. InstrumentItemSegment writes that number into the instrument's segment object when read
 * and takes it back when assigned. ToString uses a prebuilt _backupString when one is present and
 * otherwise builds the text from Value.
 */
using System;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.Thermal.Mercury.Common.Model.MercuryCommonTestService.Model.InstrumentSegments.SASegments
{
  public class SABlendedIncrementSegment : SegmentType1
  {
    #region private constants

    /// <summary>
    /// The increment may range over the full 0 to 100 percent, starting at 5.
    /// </summary>
    private const double _default_Value1 = 5.0;
    private const double _lower_Limit1 = 0.0;
    private const double _upper_Limit1 = 100.0;
    /// <summary>
    /// The indexer and InstrumentItemSegment share this key, so both sides name the increment the
    /// same way.
    /// </summary>
    private const string IncrementPercent = "IncrementPercent";
    #endregion

    /// <summary>
    /// This field is set only by the InstrumentItemSegment setter, and the getter indexes into it,
    /// so reading it first throws NullReferenceException.
    /// </summary>
    private IMercurySegment _instrumentItemSegment;

    /// <summary>
    /// Chains the default and limit constants into the full constructor.
    /// </summary>
    public SABlendedIncrementSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
      : this(unitService, instrumentService, _default_Value1, _lower_Limit1, _upper_Limit1)
    {
    }

    #region Construction/Destruction
    #region Test Data Constants
    private string _unavailableText = Resources.BlendingNotConnected;
    #endregion
    /// <summary>
    /// Passes SegmentType.SABlended, Command.SABlendedIncrementTransfer and the Integer1To100
    /// variable constant to the SegmentType1 base.
    /// </summary>
    public SABlendedIncrementSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
      double value, double minValue, double maxValue)
      : base(SegmentType.SABlended, Resources.BlendedGasIncrement, unitsService, instrumentService, CommandCenter.Enums.Command.SABlendedIncrementTransfer,
             true, VariableConstants.Integer1To100, value, minValue, maxValue)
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
    [DynamicRangeVariableValidator("MinValue"
      , "MaxValue" )]
    public override string Value
    {
      get
      {
        return UnitsService.ConvertToDisplay( UnitsGuid , _value ,
                                              true , 3 );
      }
      set
      {
        // If parsing fails, _value stays as it was and a Value change is raised so a bound view
        // re-reads the stored number.
        double truncateValue   = TruncateStringValueToDouble(value, 2, out var parseError);
        if (parseError == NumberParseErrorCode.None)
        {
          SetProperty(ref _value, truncateValue);
        }
        else
        {
          RaisePropertyChanged(nameof(Value));
        }
        // AsString is raised on success and on failure alike, because the summary text is built
        // from Value.
        RaisePropertyChanged(nameof(AsString));
      }
    }
    //--------------------------------------------------------------------------
    public override string this[string index]
    {
      get
      {
        switch(index)
        {
          case IncrementPercent:
            return Value;
          default:
            // Any key other than "IncrementPercent" throws, in both the getter and the setter.
            throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
        }
      }
      set
      {
        switch(index)
        {
          case IncrementPercent:
            Value = value;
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
        // The current _value is written as a float before the segment is returned, so callers see
        // the latest edit.
        _instrumentItemSegment[IncrementPercent] = (float)_value;
        return _instrumentItemSegment;
      }
      set
      {
        // The instrument's increment is copied into _value before the reference is kept, so the
        // edited value starts from what the instrument holds.
        _value         = (double)(value[IncrementPercent]);
         _instrumentItemSegment = value;
      }
    }
    #endregion ISubAmbientSegment Interface

    //--------------------------------------------------------------------------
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
      // Is there already a string built for us?
      return (_backupString == null)
       ? string.Format("{0} {1} {2} {3}", Resources.Increment, Resources.Gas4Conc, Value, Resources.Percent) 
       : _backupString;
    }

    #endregion Object Override(s)
  }
}
