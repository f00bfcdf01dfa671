/*
 * Wraps one tart register, keyed by ID, for display in a list. The constructor registers the ID
 * with tart.Regs, and every other member reads through Reg, which looks the register up by ID on
 * each access. The properties that format or read register values take lockFlag.
 */
using System.Diagnostics;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.AresLog.AresLogControlsG3
{
 public class RegListItemEx
 {
  private ISuperTartDB tart;

  /// <summary>
  /// The view index is fixed at 0; it is passed to ValueString and shown in the label.
  /// </summary>
  const int iViewId = 0;

  private readonly object lockFlag = new object();

  public RegListItemEx(int ireg, string vName, ISuperTartDB superTart)
  {
   tart = superTart;
   ID = ireg;
   VarName = vName;
   // Reg indexes tart.Regs by ID, so the ID is added before any member reads through Reg.
   tart.Regs.Add(ID);
  }

  public override string ToString()
  {
   lock (lockFlag)
   {
    // Without a variable name the label starts at the ID: for example, ID 5 with value 12 gives "5
    // (TC,0) = 12". Otherwise VarName is placed in front.
    if (string.IsNullOrEmpty(VarName))
     return string.Format("{0} ({1},{2}) = {3}", Reg.ID, Reg.TC, iViewId, ValueStr);
    return string.Format("{4} {0} ({1},{2}) = {3}", Reg.ID, Reg.TC, iViewId, ValueStr, VarName);
   }
  }

  public bool ZapRegister()
  {
   Trace.WriteLine("Zap:" + this);
   Reg.KillReg();
   return true;
  }

  public bool RefreshRegister()
  {
   Reg.RefreshReg();
   return true;
  }

  public int ID { get; set; }

  public string VarName { get; set; }

  public bool HexFlag { get; set; }

  public RegValue Reg
  {
   get
   {
    return tart.Regs[ID];
   }
  }

  public TartCast TC
  {
   get
   {
    lock (lockFlag)
    {
     return Reg.TC;
    }
   }
  }

  public int Cnt
  {
   get
   {
    lock (lockFlag)
    {
     return Reg.SegCnt;
    }
   }
  }

  public string ValueStr
  {
   get
   {
    lock (lockFlag)
    {
					return Reg.ValueString(HexFlag, iViewId);
    }
   }
  }

  public bool ChangeFlag { get { return Reg.ChangeFlag; } set { Reg.ChangeFlag = value; } }
 }
}
