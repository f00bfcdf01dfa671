using System;

namespace CalroVex.ISLCode
{
  // ---------------------------------------------------------------------------------
  /// interface for un-strong typed variables that also support Lazy Evaluation
  public interface IUVar
  {
    int I { get; set; }
    float F { get; set; }
    uint U { get; set; }
    object Obj { get; set; }
    char LoChar { get; set; }
    char HiChar { get; set; }
    void Zero();

    /// <summary>
    /// Tells which of the overlapping accessors hold a meaningful value.
    /// </summary>
    UVarType VarType { get; set; }
  }

  // ---------------------------------------------------------------------------------
  /// interface for un-strong typed variables that also support Lazy Evaluation
  public interface IUVarList
  {
    /// <summary>
    /// maxSize bounds the string stored at index ind.
    /// </summary>
    void SetString(int ind, int maxSize, string str);
    string GetString(int ind, int maxSize);
    string GetString(int ind);
    void Zero();
    void Zero(int ind);
    void Zero(int ind, int length);
    void Read(int ind, System.IO.BinaryReader r);
    void Write(int ind, System.IO.BinaryWriter w);
  }

  // ---------------------------------------------------------------------------------
  /// identies what fields are valid in the UVar struct
  public enum UVarType
  {
    /// <summary>
    /// The zero value, so a default UVarType reads as Null.
    /// </summary>
    Null = 0,           /// default, for sloppy programming...
    Reg = 1,            /// short
    Int = 2,            /// int
    Float = 3,          /// float
    Uint = 4,           /// uint
    String = 5,            /// string,  but you have to cast Obj
    TypeBits = 6,       /// for display purposes, like showformat,0,2,4,$_
    XTypeBits = 7,      /// for export, like dumpsetup
    OffsetFmt = 8,      /// reg, offset, delta, freq
    Guid = 9,           /// guid 
    /// <summary>
    /// A double is split across two entries: DblHi first, then DblLo, and the two are combined.
    /// </summary>
    DblHi = 10,         /// double part, needs to be followed by double low part
    DblLo = 11,         /// double low part, converted to float together
    Array = 12,         /// array of unsigned vars
    Raw = 13,           /// fields of raw bytes
  }
}
