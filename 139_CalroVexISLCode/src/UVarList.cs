using System.Collections.Generic;
using System.IO;

namespace CalroVex.ISLCode
{
  // ---------------------------------------------------------------------------------
  /// The data words of an op, BaseOp.BaseOp.UVARCNT words per register. Strings are packed two
  /// chars per word, LoChar first.
  public class UVarList : List<UVar>, IUVarList
  {
    private const int RegWords = BaseOp.BaseOp.UVARCNT;

    public UVarList(int count) : base(count)
    {
      for (int i = 0; i < count; i++)
        Add(new UVar());
    }

    /// Copy constructor: the words are copied, not shared.
    public UVarList(UVarList src) : base(src.Count)
    {
      foreach (UVar u in src)
        Add(new UVar(u));
    }

    public void SetString(int ind, int maxSize, string str)
    {
      for (int c = 0; c < maxSize && ind + c / 2 < Count; c++)
      {
        char ch = c < str.Length ? str[c] : '\0';
        UVar u = this[ind + c / 2];
        if (c % 2 == 0)
          u.LoChar = ch;
        else
          u.HiChar = ch;
        u.VarType = UVarType.String;
      }
    }

    /// Writes the string and its terminating null from word ind on.
    public void SetString(int ind, string str)
    {
      SetString(ind, str.Length + 1, str);
    }

    public string GetString(int ind, int maxSize)
    {
      var chars = new List<char>();
      for (int c = 0; c < maxSize && ind + c / 2 < Count; c++)
      {
        UVar u = this[ind + c / 2];
        char ch = c % 2 == 0 ? u.LoChar : u.HiChar;
        if (ch == '\0')
          break;
        chars.Add(ch);
      }
      return new string(chars.ToArray());
    }

    public string GetString(int ind)
    {
      return GetString(ind, (Count - ind) * 2);
    }

    public void Zero()
    {
      foreach (UVar u in this)
        u.Zero();
    }

    public void Zero(int ind)
    {
      this[ind].Zero();
    }

    public void Zero(int ind, int length)
    {
      for (int i = ind; i < ind + length && i < Count; i++)
        this[i].Zero();
    }

    /// The chars packed in the words, up to the first null.
    public override string ToString()
    {
      return GetString(0);
    }

    /// Reads the words of register ind.
    public void Read(int ind, BinaryReader r)
    {
      for (int i = 0; i < RegWords; i++)
        this[ind * RegWords + i].U = r.ReadUInt32();
    }

    /// Writes the words of register ind.
    public void Write(int ind, BinaryWriter w)
    {
      for (int i = 0; i < RegWords; i++)
        w.Write(this[ind * RegWords + i].U);
    }
  }
}
