namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
  using System;
  using System.IO;
  using CalroVex.CommonComponents.General;
  using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
  using Immutable2;
  using CalroVex.Common.General.EAVDataFormat;
  using CalroVex.Common.LegacyTriFileFormat;
  using ValueStorageType = global::CalroVex.CommonComponents.General.ValueStorageType;
  using CalroVex.CommonComponents.ResultsHandler.Properties;
  
  public class LimitsRecord : ValueList
  {
    private const int limitArrayLength = 5;
    private UInt32 flags;
    
    public LimitsRecord(ValueStorageType storageType)
      : base(storageType)
    {
      // Five default entries are added so that offsets 0 to 4 exist before SetValue or GetDouble
      // index them. All flags start cleared, so no limit is active.
      this.Flags = 0;
      for (int i = 0; i < limitArrayLength; i++)
        this.addDefValue();
    }
    
    /// <summary>
    /// dVal must hold at least five entries in limitsOffset order; any further entries are ignored.
    /// </summary>
    public LimitsRecord(UInt32 flags,
                        double[] dVal) :
                        this(ValueStorageType.Double)
    {
      this.Flags = flags;
      
      for (int i = 0; i < limitArrayLength; i++)
        this.SetValue(i, dVal[i]);
    }
    
    public LimitsRecord(UInt32 flags,
                        int[] iVal) :
                        this(ValueStorageType.Int)
    {
      this.Flags = flags;
      
      for (int i = 0; i < limitArrayLength; i++)
        this.SetValue(i, iVal[i]);
    }
    
    /// <summary>
    /// base(source) carries the stored values; the flags are copied here.
    /// </summary>
    public LimitsRecord(LimitsRecord source) : base(source)
    {
      this.flags = source.flags;
    }

    /// <summary>
    /// set the limit value corresponding to a LimitCheck
    /// can only be used for doubles
    /// </summary>
    public void SetLimit(LimitCheck lc,
                         double      dVal)
    {
      this.setLimit(limitCheckToOffset(lc), dVal);
    }

    /// <summary>
    /// set the limit value corresponding to a LimitCheck
    /// can only be used for ints
    /// </summary>
    public void SetLimit(LimitCheck lc,
                         int        iVal)
    {
      this.setLimit(limitCheckToOffset(lc), iVal);
    }

    /// <summary>
    /// get the limit value for a LimitCheck
    /// assumes that the StorageType of the LimitList is doubleType
    /// </summary>
    public void GetLimit(LimitCheck lc,
                         out double value)
    {
      // limitCheckToOffset throws for any LimitCheck other than the four limit kinds, so Ok or
      // None cannot be used to read a value.
      value = this.GetDouble((int)limitCheckToOffset(lc));
    }
    
    /// <summary>
    /// get the limit value for a LimitCheck
    /// assumes that the StorageType of the LimitList is intType
    /// </summary>
    public void GetLimit(LimitCheck lc,
                         out int    value)
    {
      value = this.GetInt((int)limitCheckToOffset(lc));
    }

    /// <summary>
    /// check a given value against the limits
    /// returns a value equal to the ones in LimitCheckEnum
    /// assumes that the StorageType of the LimitList is doubleType
    /// </summary>
    public LimitCheck CheckValue(double dVal)
    {     
      return this.CheckValue(dVal, this.Flags);
    }
  
    public LimitCheck CheckValue(Double dVal, UInt32 flagsToUse)
    {
      // Zero is accepted before the absolute value or any limit is applied. Anything whose
      // magnitude is below 1e-35 counts as zero, so 1e-36 returns Ok even if LoErr is 5.
      if (GetDoAllowZero(flagsToUse))
      {
        if (Math.Abs(dVal) < 1e-35)
        {
          return LimitCheck.Ok;
        }
      }
      
      double valToCheck = dVal;
      if (GetDoTestAbsolute(flagsToUse))
      {                                          
        valToCheck = Math.Abs(dVal);             
      }

      // Offsets run from LoWarn (4) down to DefValue (0), and the first result other than None or
      // Ok is returned. Warnings are therefore tested before errors, so a value above both HiWarn
      // and HiErr reports HiWarn. Offset 0 reaches the default case and yields None, which the
      // loop skips.
      for (int i = limitArrayLength-1; i >= 0; i--)
      {
        LimitCheck lc = checkValue(valToCheck, (limitsOffset)i, flagsToUse);

        if (lc != LimitCheck.None && 
            lc != LimitCheck.Ok)
          return lc;
      }
      return LimitCheck.Ok; 
    }
    
    /// <summary>
    /// does a limit check against the given min and max
    /// </summary>
    public static LimitCheck CheckValue(double dVal, double min, double max, UInt32 flagsToUse)
    {
      if (GetDoAllowZero(flagsToUse))
      {
        if (Math.Abs(dVal) < 1e-35)
        {
          return LimitCheck.Ok;
        }
      }
      
      double valToCheck = dVal;
      if (GetDoTestAbsolute(flagsToUse))
      {                                          
        valToCheck = Math.Abs(dVal);             
      }

      LimitCheck lc = LimitsRecord.CheckHighError(valToCheck, max, flagsToUse);
      
      if (lc != LimitCheck.None && 
          lc != LimitCheck.Ok)
        return lc;
      
      lc = LimitsRecord.CheckLowError(valToCheck, min, flagsToUse);
      
      if (lc != LimitCheck.None && 
          lc != LimitCheck.Ok)
        return lc;
  
      return LimitCheck.Ok;    
    }

    /// <summary>
    /// check a given value against the limits
    /// returns a value equal to the ones in LimitCheckEnum
    /// assumes that the StorageType of the LimitList is intType
    /// </summary>
    public LimitCheck CheckValue(int iVal)
    {
      // The int path reads this record's own Flags and has no Negate handling. AllowZero here
      // means exactly 0.
      if (DoAllowZero)
      {
        if (iVal == 0)
        {
          return LimitCheck.Ok;
        }
      }
      
      int valToCheck = iVal;
      if (DoTestAbsolute)
      {                                          
        // Math.Abs throws OverflowException for int.MinValue.
        valToCheck = Math.Abs(iVal);             
      }

      for (int i = limitArrayLength-1; i >= 0; i--)
      {
        LimitCheck lc = checkValue(valToCheck, (limitsOffset)i);

        if (lc != LimitCheck.None && 
            lc != LimitCheck.Ok)
          return lc;
      }
      return LimitCheck.Ok; 
    }

    internal LimitCheck checkValue(double dVal, limitsOffset b,
                                   UInt32 flagsToUse)
    {
      bool doNegate = LimitsRecord.isLimit(flagsToUse,
                                           LimitsFlags.Negate);
      
      switch(b)
      {
        case limitsOffset.HiErr:
          if (isLimit(flagsToUse, limitsOffset.HiErr))
          {
            return LimitsRecord.CheckHighError(dVal,
                                               this.GetDouble(1), 
                                               flagsToUse);
          }
          break;
          
        case limitsOffset.HiWarn:
          if (isLimit(flagsToUse, limitsOffset.HiWarn)) 
          {
            if (LimitsRecord.GetDoTestSmallerThan(flagsToUse))
            {
              // SmallerThan makes a value equal to the limit a HiWarn, as for HiErr.
              if (doNegate == false)
                return dVal >= this.GetDouble(3) ? LimitCheck.HiWarn : LimitCheck.Ok;
              return dVal <= -this.GetDouble(3) ? LimitCheck.HiWarn : LimitCheck.Ok;
            }
            if (doNegate == false)
            {
              return dVal > this.GetDouble(3) ? LimitCheck.HiWarn : LimitCheck.Ok;
            }
            else
            {
              // With Negate set, the value is compared as if negated: dVal < -lim is the same test
              // as -dVal > lim. For a limit of 3, a value of -4 gives HiWarn and a value of 4
              // gives Ok.
              return dVal < -this.GetDouble(3) ? LimitCheck.HiWarn : LimitCheck.Ok;
            }
          }
          break;
          
        case limitsOffset.LoErr:
          if (isLimit(flagsToUse, limitsOffset.LoErr)) 
          {
            return LimitsRecord.CheckLowError(dVal,
                                              this.GetDouble(2),
                                              flagsToUse);
          }
          break;

        case limitsOffset.LoWarn:
          if (isLimit(flagsToUse, limitsOffset.LoWarn))
          {
            // GreaterThan makes the low test strict on the passing side, so only a value above the
            // limit is Ok. With a limit of 5, a value of 5 gives LoWarn here but Ok in the default
            // branch below.
            if (LimitsRecord.GetDoTestGreatherThan(flagsToUse))
            {
              if (doNegate == false)
              {
                return dVal > this.GetDouble(4) ? LimitCheck.Ok : LimitCheck.LoWarn;
              }
              else
              {
                return dVal < -this.GetDouble(4) ? LimitCheck.Ok : LimitCheck.LoWarn;
              }

            }
            
            if (doNegate == false)
            {
              return dVal < this.GetDouble(4) ? LimitCheck.LoWarn : LimitCheck.Ok;
            }
            
            return dVal > -this.GetDouble(4) ? LimitCheck.LoWarn : LimitCheck.Ok;
          }
          break;

        default:
          return LimitCheck.None;
      }
      
      return LimitCheck.Ok;
    }
    
    public static LimitCheck CheckLowError(double dVal, double min,
                                           UInt32 flagsToUse)
    {
      bool doNegate = LimitsRecord.isLimit(flagsToUse,
                                           LimitsFlags.Negate);
      
      if (LimitsRecord.isLimit(flagsToUse, limitsOffset.LoErr)) 
      {
        // Same rule as the low warning: with GreaterThan, a value equal to min is a LoError, and
        // without it, equal passes.
        if (LimitsRecord.GetDoTestGreatherThan(flagsToUse))
        {
          if (doNegate == false)
          {
            return dVal > min ? LimitCheck.Ok : LimitCheck.LoError;
          }
          else
          {
            return dVal < -min ? LimitCheck.Ok : LimitCheck.LoError;
          }
        }
        else if (doNegate == false)
        {
          return dVal < min ? LimitCheck.LoError : LimitCheck.Ok;
        }
        else
        {
          return dVal > -min ? LimitCheck.LoError : LimitCheck.Ok;
        }
      }
      return LimitCheck.Ok;
    }
    
    internal static LimitCheck CheckHighError(double dVal, double max,
                                              UInt32 flagsToUse)
    {
      if (LimitsRecord.isLimit(flagsToUse, limitsOffset.HiErr))
      {
        // The value itself is flipped and then compared unchanged against max, which matches the
        // -limit comparisons used by the other checks.
        if (LimitsRecord.isLimit(flagsToUse, LimitsFlags.Negate))
        {
          dVal = -dVal;
        }
        
        // SmallerThan makes a value equal to max fail: with max 10, a value of 10 gives HiError
        // here and Ok below.
        if (LimitsRecord.GetDoTestSmallerThan(flagsToUse))
        {
          return dVal < max ? LimitCheck.Ok : LimitCheck.HiError;
        }
        return dVal <= max ? LimitCheck.Ok : LimitCheck.HiError;
      }
      return LimitCheck.Ok;      
    }

    /// <summary>
    /// Literal indices 1 to 4 match limitsOffset. Each limit is tested only when its bit is set in
    /// Flags; otherwise the result is Ok.
    /// </summary>
    internal LimitCheck checkValue(int iVal, limitsOffset b)
    {      
      switch(b)
      {
        case limitsOffset.HiErr:
          if (this.isLimit(limitsOffset.HiErr))
          {
            if (DoTestSmallerThan)
              return iVal >= this.GetInt(1) ? 
                LimitCheck.HiError : LimitCheck.Ok;
            return iVal > this.GetInt(1) ? 
              LimitCheck.HiError : LimitCheck.Ok;
          }
          break;
          
        case limitsOffset.HiWarn:
          if (this.isLimit(limitsOffset.HiWarn))
          {
            if (DoTestSmallerThan)
              return iVal >= this.GetInt(3) ? 
                LimitCheck.HiWarn : LimitCheck.Ok;
            return iVal > this.GetInt(3) ? 
              LimitCheck.HiWarn : LimitCheck.Ok;
          }
          break;
          
        case limitsOffset.LoErr:
          if (this.isLimit(limitsOffset.LoErr))
          {
            if (DoTestGreatherThan)
              return iVal > this.GetInt(2) ? 
                LimitCheck.Ok : LimitCheck.LoError;
            return iVal < this.GetInt(2) ? 
              LimitCheck.LoError : LimitCheck.Ok;
          }
          break;

        case limitsOffset.LoWarn:
          if (this.isLimit(limitsOffset.LoWarn))
          {
            if (DoTestGreatherThan)
              return iVal > this.GetInt(4) ? 
                LimitCheck.Ok : LimitCheck.LoWarn;
            return iVal < this.GetInt(4) ? 
              LimitCheck.LoWarn : LimitCheck.Ok;
          }
          break;
          
        default:
          return LimitCheck.None;
      }
      
      return LimitCheck.Ok;
    }

    /// <summary>
    /// returns a DoubleRange describing the limits
    /// assumes that the StorageType of the LimitList is doubleType
    /// </summary>
    public DoubleRange GetRange(out bool zeroAllowed)
    {
      // Only error limits shape the range. NaN marks an open side, and Undefined is returned when
      // neither HiErr nor LoErr is set. Stored values are returned as they are, without applying
      // the Abs or Negate flags.
      DoubleRange range = DoubleRange.Undefined;
      
      if (this.isLimit(limitsOffset.HiErr))
      {
        if (this.isLimit(limitsOffset.LoErr))
        {
          range = new DoubleRange(this.GetDouble(2),
                                       this.GetDouble(1));
        }
        else
        {
          range = new DoubleRange(Double.NaN,
                                       this.GetDouble(1));
        }
      }
      else
      {
        if (this.isLimit(limitsOffset.LoErr))
        {
          range = new DoubleRange(this.GetDouble(2),
                                       Double.NaN);
        }
      }
      
      zeroAllowed = this.isLimit(LimitsFlags.ZeroFlag);
      
      return range;
    }

    /// <summary>
    /// returns true finite limit is set for the LimitCheck
    /// </summary>
    public bool IsLimit(LimitCheck lc)
    {
      return this.isLimit(limitCheckToOffset(lc));
    }

    /// <summary>
    /// HiErr through LoWarn use bits 2 to 16 and map to limitsOffset 1 to 4 through
    /// limitsOffsetToFlags. The remaining bits are options, not limits.
    /// </summary>
    [Flags()]
    public enum LimitsFlags : ulong
    {
      None     = 0,
      DefValue = 1,
      HiErr    = 2,
      LoErr    = 4,
      HiWarn   = 8,
      LoWarn   = 16,
      AbsFlag  = 32,
      ZeroFlag = 64,
      GreaterThan = 128,
      Negate = 256,
      SmallerThan = 512,
      EnterMinNoGreater = 1024,
      EnterMaxNoGreater = 2048,
      NaNInvalid = 4096,
      LimitRequired = 8192,
      Axial = 16384,
      Hide = 32768,
      InstrumentGeometry = 65536,
      ForceLoad = 131072,
      AllowZero = 262144,
      DirectReceived = 524288,
      HideResult = 1048576,
      Use4MeanWarningSettings = 2097152UL,
      Use1MeanSettings = 4194304UL,
      SetMaximum = 8388608UL,
      Numeric = 16777216UL,
      Readonly = 33554432UL,
      ToolTip = 67108864UL,
      Ignored = 134217728UL,
      HighLessOrEqualLimit = 268435456UL,
      LowGreaterOrEqualLimit = 536870912UL,
      HighLimitFromFile = 1073741824UL,
      LowLimitFromFile = 2147483648UL,
      Release = 4294967296UL,
      Factory = 8589934592UL,
      ScientificNotation = 17179869184UL,
      LimitActiveHigh = 34359738368UL,
      LimitActiveLow = 68719476736UL,
      LimitDisabled = 137438953472UL,
      AbsoluteZeroish = 274877906944UL,
    };

    /// <summary>
    /// The limit bits (HiErr through LoWarn) a limit definition may change.
    /// </summary>
    public const LimitsFlags ModifyFlags = LimitsFlags.HiErr | LimitsFlags.LoErr | LimitsFlags.HiWarn | LimitsFlags.LoWarn;

    /// <summary>
    /// These values are list indices, and checkValue uses the same numbers as literals.
    /// </summary>
    internal enum limitsOffset
    {
      DefValue  = 0, // offset to default value
      HiErr     = 1, // offset to HiError value
      LoErr     = 2, // offset to LoError value
      HiWarn     = 3, // offset to HiWarn value
      LoWarn     = 4 // offset to LoWarn value
    }

    public UInt32 Flags
    {
      get{return this.flags;}
      set{this.flags = value;}
    }

    /// <summary>
    /// true if zero should always be ok independent on the limits
    /// </summary>
    public bool DoAllowZero
    {
      get{return this.isLimit(LimitsFlags.ZeroFlag);}
    }

    /// <summary>
    /// true if the limits should be tested relative the absolute value
    /// </summary>
    public bool DoTestAbsolute
    {
      get{return this.isLimit(LimitsFlags.AbsFlag);}
    }

    /// <summary>
    /// true if the test should be done with val > lim instead of val >= lim
    /// used if greater than and ok is better witch < instead of <=    
    /// </summary>
    public bool DoTestGreatherThan
    {
      get{return isLimit(LimitsFlags.GreaterThan);}
    }
        
    /// <summary>
    /// true if the test should be done with val < lim instead of val <= lim
    /// used if smaller than and ok is better witch > instead of >=    
    /// </summary>
    public bool DoTestSmallerThan
    {
      get{return isLimit(LimitsFlags.SmallerThan);}
    }

    /// <summary>
    /// true if zero should always be ok independent on the limits
    /// </summary>
    public static bool GetDoAllowZero(UInt32 flagsToTest)
    {
      return LimitsRecord.isLimit(flagsToTest, LimitsFlags.ZeroFlag);
    }

    /// <summary>
    /// true if the limits should be tested relative the absolute value
    /// </summary>
    public static bool GetDoTestAbsolute(UInt32 flagsToTest)
    {
      return LimitsRecord.isLimit(flagsToTest, LimitsFlags.AbsFlag);
    }

    /// <summary>
    /// true if the test should be done with val > lim instead of val >= lim
    /// used if greater than and ok is better witch < instead of <=    
    /// </summary>
    public static bool GetDoTestGreatherThan(UInt32 flagsToTest)
    {
      return LimitsRecord.isLimit(flagsToTest, LimitsFlags.GreaterThan);
    }
        
    /// <summary>
    /// true if the test should be done with val < lim instead of val <= lim
    /// used if smaller than and ok is better witch > instead of >=    
    /// </summary>
    public static bool GetDoTestSmallerThan(UInt32 flagsToTest)
    {
      return LimitsRecord.isLimit(flagsToTest, LimitsFlags.SmallerThan);
    }

    /// <summary>
    /// true if the value should be negated before it is tested against the limits
    /// </summary>
    public Boolean GetDoNegate(UInt32 flagsToTest)
    {
      return LimitsRecord.isLimit(flagsToTest, LimitsFlags.Negate);
    }
    
    private bool isLimit(limitsOffset lo)
    {
      return this.isLimit(limitsOffsetToFlags(lo));
    }
  
    private static bool isLimit(UInt32 flagsToTest, limitsOffset lo)
    {
      return LimitsRecord.isLimit(flagsToTest, LimitsRecord.limitsOffsetToFlags(lo));
    }

    private bool isLimit(LimitsFlags bits)
    { 
      return (this.Flags & (UInt32)bits) != 0;
    }

    public static bool isLimit(UInt32 flagsToTest, LimitsFlags bits)
    { 
      return (flagsToTest & (UInt32)bits) != 0;
    }

    private void setLimit(limitsOffset lo, double dVal)
    {
      this.SetValue((int)lo, dVal);
    }
        
    private void setLimit(limitsOffset lo, int iVal)
    {
      this.SetValue((int)lo, iVal);
    }

    /// <summary>
    /// Only Double, Float and Int storage can hold the five default entries; any other type throws.
    /// </summary>
    private void addDefValue()
    {
      switch (this.StorageType)
      {
        case ValueStorageType.Double:
          this.Add((double)0);
          break;
        case ValueStorageType.Float:
          this.Add((float)0);
          break;
        case ValueStorageType.Int:
          this.Add((int)0);
          break;
        default:
          throw new ApplicationException("limitRecord(): " + 
                                         "ValueType not supported!");
      }
    }
    
    private static limitsOffset limitCheckToOffset(LimitCheck lc)
    {
      switch (lc)
      {
        case LimitCheck.LoWarn:
          return limitsOffset.LoWarn;
        case LimitCheck.HiWarn:
          return limitsOffset.HiWarn;
        case LimitCheck.HiError:
          return limitsOffset.HiErr;
        case LimitCheck.LoError:
          return limitsOffset.LoErr;
      }
      throw new ApplicationException("limitCheckToOffset: invalid LimitCheck");
    }
    
    /// <summary>
    /// DefValue has no mapping and throws, so isLimit must not be asked about offset 0.
    /// </summary>
    private static LimitsFlags limitsOffsetToFlags(limitsOffset offset)
    {
      switch (offset)
      {
        case limitsOffset.LoWarn:
          return LimitsFlags.LoWarn;
        case limitsOffset.HiWarn:
          return LimitsFlags.HiWarn;
        case limitsOffset.HiErr:
          return LimitsFlags.HiErr;
        case limitsOffset.LoErr:
          return LimitsFlags.LoErr;
      }
      throw new ApplicationException("limitOffsetToFlags: invalid limitsOffset");
    }

    #region --- IWritable Members ---

    public short ObjectTypeId
    {
      get
      {
        throw new Exception(ExceptionResources.LimitsRecord_ObjectTypeId_The_method_or_operation_is_not_implemented_);
      }
    }

    public void FastWriteContent(BinaryWriter writer, object o)
    {
      throw new Exception(ExceptionResources.LimitsRecord_ObjectTypeId_The_method_or_operation_is_not_implemented_);
    }

    public bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
    {
      throw new Exception(ExceptionResources.LimitsRecord_ObjectTypeId_The_method_or_operation_is_not_implemented_);
    }

    public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
    {
      throw new Exception(ExceptionResources.LimitsRecord_ObjectTypeId_The_method_or_operation_is_not_implemented_);
    }

    public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
    {
      throw new Exception(ExceptionResources.LimitsRecord_ObjectTypeId_The_method_or_operation_is_not_implemented_);
    }

    #endregion
  }
}
