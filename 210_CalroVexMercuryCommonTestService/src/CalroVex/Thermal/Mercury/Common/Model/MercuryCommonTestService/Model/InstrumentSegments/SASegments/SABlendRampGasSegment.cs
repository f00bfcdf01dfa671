/*
 * Models a blended-gas ramp segment with two editable values: a blending rate in Value, limited to
 * 0 to 50 with default 5, and a final percentage in Value2, limited to 0 to 100 with default 100.
 * Value is truncated and displayed through the units service, while Value2 is parsed with
 * double.TryParse and displayed with two decimals, so the two values round and format differently.
 * The indexer maps "BlendingRate" and "FinalPercentage" onto them. InstrumentItemSegment copies
 * both numbers to and from the instrument's segment object under the same keys. ToString prefers a
 * prebuilt _backupString when one exists.
 */
using System;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using System.ComponentModel.DataAnnotations;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.Thermal.Mercury.Common.Model.MercuryCommonTestService.Model.InstrumentSegments.SASegments
{
  public class SABlendRampGasSegment : SegmentType2
  {
    #region private constants

    /// <summary>
    /// Limits for the blending rate, which is the first value.
    /// </summary>
    private const double _default_Value1 = 5.0;
    private const double _lower_Limit1 = 0.0;
    private const double _upper_Limit1 = 50.0;

    /// <summary>
    /// Limits for the final percentage, which is the second value.
    /// </summary>
    private const double _default_Value2 = 100.0;
    private const double _lower_Limit2 = 0.0;
    private const double _upper_Limit2 = 100.0;

    /// <summary>
    /// The indexer and InstrumentItemSegment share these keys, so both read and write the same
    /// named entries.
    /// </summary>
    private const string _blendingRate = "BlendingRate";
    private const string _finalPercentageRamp = "FinalPercentage";
    #endregion

    /// <summary>
    /// This field is set only by the InstrumentItemSegment setter, and the getter indexes into it,
    /// so it must be assigned first.
    /// </summary>
    private IMercurySegment _instrumentItemSegment;

    /// <summary>
    /// The literal numbers equal the default and limit constants above, and a single separator,
    /// Resources.to, goes with the two value triples.
    /// </summary>
    public SABlendRampGasSegment(IUnitsService unitService, IMercuryInstrument instrumentService)
      : this(unitService, instrumentService,
      5.0, 0.0, 50.0,
      CalroVex.ThermalResources.Properties.Resources.to,   // Separator 1
      100.0, 0.0, 100.0)
    {
    }

    #region Construction/Destruction
    #region Test Data Constants
    private string _unavailableText = Resources.BlendingNotConnected;
    #endregion
    /// <summary>
    /// Passes SegmentType.ReservoirRamp, Command.SABlendedRampTransfer and false to the
    /// SegmentType2 base, where the other blend segments shown pass true.
    /// </summary>
    public SABlendRampGasSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
      double value, double minValue, double maxValue, string separator,
      double value2, double minValue2, double maxValue2)
      : base(SegmentType.ReservoirRamp, Resources.BlendedGasRamp, unitsService, instrumentService, CommandCenter.Enums.Command.SABlendedRampTransfer,
             false, VariableConstants.Integer1To100, value, minValue, maxValue, separator,
             Guid.Empty, value2, minValue2, maxValue2)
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
        // If the text does not parse, _value stays unchanged and a Value change is raised so a
        // bound view re-reads the stored rate.
        double truncateValue   = TruncateStringValueToDouble(value, 2, out var parseError);
        if (parseError == NumberParseErrorCode.None)
        {
          SetProperty(ref _value, truncateValue);
        }
        else
        {
          RaisePropertyChanged(nameof(Value));
        }
        // AsString is raised in either case, because the summary text includes the rate.
        RaisePropertyChanged(nameof(AsString));
      }
    }
    //--------------------------------------------------------------------------
    [DynamicRangeVariableValidator("MinValue2"
      , "MaxValue2" )]
    public override string Value2
    {
      get
      {
        // The format uses the current culture with group separators and two decimals; for example,
        // 100 shows as "100.00" and 1234.5 as "1,234.50" under an English culture.
        return String.Format("{0:#,0.00}" , _value2 );
      }
      set
      {
        // Nothing is truncated here, so "12.3456" is stored as 12.3456 but displayed as "12.35".
        if(double.TryParse(value, out var result))
        {
          SetProperty(ref _value2, result);
        }
        else
        {
          RaisePropertyChanged(nameof(Value2));
        }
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
          case _blendingRate:
            return Value;
          case _finalPercentageRamp:
            return Value2;
          default:
            // Any other key throws ArgumentException, and the setter below does the same.
            throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
        }
      }
      set
      {
        switch(index)
        {
          case _blendingRate:
            Value = value;
            break;
          case _finalPercentageRamp:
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
        // Both numbers are written back as floats before the segment is returned, so the
        // instrument object reflects the latest edits.
        _instrumentItemSegment[_blendingRate] = (float)_value;
        _instrumentItemSegment[_finalPercentageRamp] = (float)_value2;
        return _instrumentItemSegment;
      }
      set
      {
        // Both values are taken from the incoming segment before the reference is stored.
        _value         = (double)(value[_blendingRate]);
        _value2        = (double)(value[_finalPercentageRamp]);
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
      // Is there already a string built for us?
      return (_backupString == null)
       ? string.Format("{0} {1} {2} {3} {4} {5} {6}", Resources.Ramp, Resources.Gas4Conc, Value, Resources.PercentPerMin, Resources.to, Value2, Resources.Percent) 
       : _backupString;
    }

    #endregion Object Override(s)
  }
}
