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
  /// One 32-bit data word of an ISL op. I, F, U and the two chars are views of the same 32 bits;
  /// VarType tells which view holds a meaningful value. Obj carries a value that is not a word.
  public class UVar : IUVar
  {
    private uint bits;

    public UVar() { }
    public UVar(int i) { I = i; VarType = UVarType.Int; }
    public UVar(uint u) { U = u; VarType = UVarType.Uint; }
    public UVar(float f) { F = f; VarType = UVarType.Float; }
    /// A boxed int, uint or float sets the word with its type; any other value is kept in Obj.
    public UVar(object o)
    {
      if (o is int) { I = (int)o; VarType = UVarType.Int; }
      else if (o is uint) { U = (uint)o; VarType = UVarType.Uint; }
      else if (o is float) { F = (float)o; VarType = UVarType.Float; }
      else Obj = o;
    }
    public UVar(UVar src)
    {
      bits = src.bits;
      Obj = src.Obj;
      VarType = src.VarType;
    }

    public int I { get { return unchecked((int)bits); } set { bits = unchecked((uint)value); } }
    public float F
    {
      get { return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0); }
      set { bits = BitConverter.ToUInt32(BitConverter.GetBytes(value), 0); }
    }
    public uint U { get { return bits; } set { bits = value; } }
    public object Obj { get; set; }
    public char LoChar { get { return (char)(bits & 0xffff); } set { bits = (bits & 0xffff0000) | value; } }
    public char HiChar { get { return (char)(bits >> 16); } set { bits = (bits & 0xffff) | ((uint)value << 16); } }
    public UVarType VarType { get; set; }

    public void Zero()
    {
      bits = 0;
      Obj = null;
      VarType = UVarType.Null;
    }

    /// Joins the low word (u1) and high word (u2) of a double split by Arg.SetDblUVar.
    public static double FromDbl(UVar u1, UVar u2)
    {
      return BitConverter.Int64BitsToDouble(unchecked((long)(((ulong)u2.U << 32) | u1.U)));
    }

    /// Builds a Guid from four words, each holding four bytes in little-endian order (see Arg.SetGuid).
    public static Guid ForceGuid(UVar u1, UVar u2, UVar u3, UVar u4)
    {
      byte[] b = new byte[16];
      UVar[] u = { u1, u2, u3, u4 };
      for (int i = 0; i < 4; i++)
        for (int j = 0; j < 4; j++)
          b[i * 4 + j] = (byte)(u[i].U >> (8 * j));
      return new Guid(b);
    }

    public static Guid FromGuid(UVar u1, UVar u2, UVar u3, UVar u4)
    {
      return ForceGuid(u1, u2, u3, u4);
    }

    /// Stores g into the four words of list starting at index ind.
    public static void LoadGuid(Guid g, UVarList list, int ind)
    {
      byte[] b = g.ToByteArray();
      for (int i = 0; i < 4; i++)
      {
        UVar u = list[ind + i];
        u.U = BitConverter.ToUInt32(b, i * 4);
        u.VarType = UVarType.Guid;
      }
    }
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
