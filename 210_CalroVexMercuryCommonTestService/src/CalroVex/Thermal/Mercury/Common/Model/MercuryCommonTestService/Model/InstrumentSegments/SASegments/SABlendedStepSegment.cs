/*
 * Models a blended-gas step segment with three editable values: the percent step change in Value
 * (0 to 100, default 5), the dwell time in Value2 (0 to 10000, default 1, under the TimeMinutes
 * constant) and the final percent in Value3 (0 to 100, default 100). Each setter truncates the
 * text, stores it in its backing field and raises AsString, and each getter displays the number
 * through the units service. The indexer maps "PercentStepChange", "DwellTime" and "FinalPercent"
 * onto the three values. InstrumentItemSegment copies all three to and from the instrument's
 * segment object under those same keys.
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
  public class SABlendedStepSegment : SegmentType3
  {
    #region private constants

    /// <summary>
    /// Limits for the percent step change, the first value.
    /// </summary>
    private const double _default_Value1 = 5.0;
    private const double _lower_Limit1 = 0.0;
    private const double _upper_Limit1 = 100.0;

    /// <summary>
    /// Limits for the dwell time, which allow up to 10000 with a default of 1.
    /// </summary>
    private const double _default_Value2 = 1.0;
    private const double _lower_Limit2 = 0.0;
    private const double _upper_Limit2 = 10000.0;

    /// <summary>
    /// Limits for the final percent, the third value.
    /// </summary>
    private const double _default_Value3 = 100.0;
    private const double _lower_Limit3 = 0.0;
    private const double _upper_Limit3 = 100.0;

    /// <summary>
    /// The indexer and InstrumentItemSegment share these keys, so both read and write the same
    /// named entries.
    /// </summary>
    private const string _percentStepChange = "PercentStepChange";
    private const string _dwellTime = "DwellTime";
    private const string _finalPercent = "FinalPercent";
    #endregion

    /// <summary>
    /// This field is set only by the InstrumentItemSegment setter, and the getter indexes into it,
    /// so it must be assigned before it is read.
    /// </summary>
    private IMercurySegment _instrumentItemSegment;

    /// <summary>
    /// Chains the default and limit constants, with Resources.For and Resources.until as the two
    /// separators.
    /// </summary>
    public SABlendedStepSegment(IUnitsService       unitService, IMercuryInstrument instrumentService)
      : this(unitService, instrumentService,
      _default_Value1, _lower_Limit1, _upper_Limit1,
      Resources.For,   // Separator 1
      _default_Value2, _lower_Limit2, _upper_Limit2,
      Resources.until, // Separator 2
      _default_Value3, _lower_Limit3, _upper_Limit3)
    {
    }

    #region Construction/Destruction
    #region Test Data Constants
    private string _unavailableText = Resources.BlendingNotConnected;
    #endregion
    /// <summary>
    /// Passes TimeMinutes for the second value and Integer1To100 for the first and third, together
    /// with SegmentType.ReservoirStep and Command.SABlendedStepTransfer, to the SegmentType3 base.
    /// </summary>
    public SABlendedStepSegment(IUnitsService unitsService, IMercuryInstrument instrumentService,
      double value, double minValue, double maxValue, string separator,
      double value2, double minValue2, double maxValue2, string separator2,
      double value3, double minValue3, double maxValue3)
      : base(SegmentType.ReservoirStep, Resources.BlendedGasStep, unitsService, instrumentService, CommandCenter.Enums.Command.SABlendedStepTransfer,
             true, VariableConstants.Integer1To100, value, minValue, maxValue, separator,
             VariableConstants.TimeMinutes, value2, minValue2, maxValue2, VariableConstants.Integer1To100, value3, minValue3, maxValue3, separator2)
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
        // The step change is formatted through UnitsGuid, the unit of the first value.
        return UnitsService.ConvertToDisplay( UnitsGuid , _value ,
                                              true , 3 );
      }
      set
      {
        // If parsing fails, _value is left unchanged and a Value change is raised so a bound view
        // re-reads the stored step.
        double truncateValue   = TruncateStringValueToDouble(value, 2, out var parseError);
        if (parseError == NumberParseErrorCode.None)
        {
          SetProperty(ref _value, truncateValue);
        }
        else
        {
          RaisePropertyChanged(nameof(Value));
        }
        // AsString is raised either way, because the summary text includes all three values.
        RaisePropertyChanged(nameof(AsString));
      }
    }
    //--------------------------------------------------------------------------
    [DynamicRangeVariableValidator("MinValue2"
      , "MaxValue2" , "TimeMinutes" , false )]
    public override string Value2
    {
      get
      {
        // The dwell time is formatted through UnitsGuid2, the minutes unit passed to the base
        // type, and it is shown with 2 significant figures.
        return UnitsService.ConvertToDisplay( UnitsGuid2 , _value2 ,
                                              true , 2 );
      }
      set
      {
        // The setter stores any number that parses, including ones outside 0 to 10000; range
        // checking is left to the DynamicRangeVariableValidator on this property.
        double truncateValue   = TruncateStringValueToDouble(value, 2, out var parseError);
        if (parseError == NumberParseErrorCode.None)
        {
          SetProperty(ref _value2, truncateValue);
        }
        else
        {
          // On bad input the old dwell time stays in place and the view is told to re-read it.
          RaisePropertyChanged(nameof(Value2));
        }
        RaisePropertyChanged(nameof(AsString));
      }
    }
    //--------------------------------------------------------------------------
    [DynamicRangeVariableValidator("MinValue3"
      , "MaxValue3" )]
    public override string Value3
    {
      get
      {
        // The final percent is formatted through UnitsGuid3, the unit passed for the third value.
        return UnitsService.ConvertToDisplay( UnitsGuid3 , _value3 ,
                                              true , 3 );
      }
      set
      {
        // This follows the same truncate-then-store pattern as the other two setters, with range
        // checking left to the validator attribute.
        double truncateValue   = TruncateStringValueToDouble(value, 2, out var parseError);
        if (parseError == NumberParseErrorCode.None)
        {
          SetProperty(ref _value3, truncateValue);
        }
        else
        {
          RaisePropertyChanged(nameof(Value3));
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
          case _percentStepChange:
            return Value;
          case _dwellTime:
            return Value2;
          case _finalPercent:
            return Value3;
          default:
            // Any key outside the three names throws ArgumentException, and the setter behaves the
            // same.
            throw new ArgumentException(string.Format("Segment unknown parm:{0}", index));
        }
      }
      set
      {
        switch(index)
        {
          case _percentStepChange:
            Value = value;
            break;
          case _dwellTime:
            Value2 = value;
            break;
          case _finalPercent:
            Value3 = value;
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
        // All three numbers are written back as floats before the segment is returned, so the
        // instrument object holds the current step, dwell and final values.
        _instrumentItemSegment[_percentStepChange] = (float)_value;
        _instrumentItemSegment[_dwellTime        ] = (float)_value2;
        _instrumentItemSegment[_finalPercent     ] = (float)_value3;
        return _instrumentItemSegment;
      }
      set
      {
        // All three values are copied from the incoming segment before the reference is stored, so
        // the editable values start from what the instrument holds.
        _value         = (double)(value[_percentStepChange]);
        _value2        = (double)(value[_dwellTime        ]);
        _value3        = (double)(value[_finalPercent     ]);
         _instrumentItemSegment = value;
      }
    }
    #endregion ISubAmbientSegment Interface

    #region ISegment Override(s)

    protected override TimeSpan EstimatedTime
    {
      get
      {
        // The segment reports no duration of its own, even though it carries a dwell time.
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
       ? string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", Resources.Step , Resources.Gas4Conc, Value, Resources.Percent, Resources.For    , Value2, Resources.min, Resources.to  , Value3, Resources.Percent) 
       : _backupString;
    }

    #endregion Object Override(s)
  }
}
