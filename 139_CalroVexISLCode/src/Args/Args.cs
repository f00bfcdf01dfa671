/*
 * Defines the vocabulary for ISL op arguments: value kinds, the IArg contract for resolving text
 * into typed values and packing them into UVar words, keyword op ids and option bit values.
 */
using System;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.ISLCode.Args
{
  /// ---------------------------------------------------------------------------------
  public enum ArgValueType
  {
    None,
    Float,
    Double,
    Integer,
    String,
    Variable,
    Register,
    FltTable,
    IntTable,
    CompOp,
    KeyOp,
    Guid,
    ZScalar,

    /// <summary>
    /// Sits at 16, above ZScalar at 12, which leaves 13 to 15 unused.
    /// </summary>
    OpArg = 16              //support up to 16 keyword options
  }

  /// ---------------------------------------------------------------------------------
  public interface IArg
  {
    string ArgStr { get; set; }
    CodeError Error { get; set; }
    bool Resolve();
    ArgValueType ArgType { get; set; }
    string Dump();
    double DblValue { get; }
    int IntValue { get; set; }
    int TblValue { get; }
    string StrValue { get; }
    Guid GuidValue { get; }
    bool SetUVar(UVar u);
    /// <summary>
    /// UVar.FromDbl rejoins such a pair, with u1 as the low 32 bits and u2 as the high 32 bits.
    /// </summary>
    bool SetDblUVar(UVar u1, UVar u2);
    bool SetGuid(UVar u1, UVar u2, UVar u3, UVar u4);

    byte OptBits { get; }
    uint UVar { get; }
    bool ChkOptBits(Args.OptBitsDef obd);
    bool ChkOptBits(byte b);

  }

  /// ------------------------------------------------------------------------
  public enum KeyOpId
  {
    NULL = 0,
    GOTO = 1,
    GOSUB = 2,
  }

  /// ------------------------------------------------------------------------
  public enum OptBitsDef : byte
  {
    /// <summary>
    /// Int is 0, so it cannot be detected as a set bit; it is only the absence of the other bits.
    /// </summary>
    Int = 0,
    Float = 1,
    Reg = 2,
    IntTable = 128,
    /// <summary>
    /// 192 is 128 plus 64, so FltTable also carries the IntTable bit, and a test on 128 alone
    /// matches both.
    /// </summary>
    FltTable = 192,

  };

}
