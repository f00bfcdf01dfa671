using CalroVex.Utils;
using CalroVex.ISLCode;
using BaseOp = CalroVex.ISLCode.BaseOp;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3;

namespace CalroVex.CommonComponents.TartUI.G3
{
  internal class TartOpStatPanel : TriosStatBarPanel
  {
    protected BaseOp.OpId opId = BaseOp.OpId.None;

    public TocDef TD { get; set; }

    internal TartOpStatPanel(TocDef td, IStatusBarLabel theLabelIn)
      : base(theLabelIn)
    {
      TD = td;
    }

    /// <summary>
    /// Resets opId to None first, so a missing or non-TartValue entry reads as idle.
    /// </summary>
    internal override void Tick()
    {
      if (TartInstrument != null)
      {
        opId = BaseOp.OpId.None;

        // mater modlist is in the tart, could be subclassed

        // check the dic to make sure the key's there
        if (!TartInstrument.SuperTart.TartDic.HasKey(TD))
          TartInstrument.SuperTart.TartDic.Add(TD, true);

        // if we make sure the key is there, request the TartValue - which was set by the Isl Code
        if (TartInstrument.SuperTart.TartDic.HasKey(TD))
        {
          TartValue tv = TartInstrument.SuperTart.TartDic[TD] as TartValue;
          if (tv != null)
            opId = (BaseOp.OpId)tv.GetInt();
        }
      } // end if TartInstrument != null
    }
    protected string OpIdToString
    {
      get
      {
        // None shows the idle text; any other value shows the enum name.
        return (opId == BaseOp.OpId.None) ? Properties.Resources.IdleString : opId.ToString();
      }
    }
  }
}
