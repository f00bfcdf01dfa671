/*
 * Maps the four boolean alignment flags of a text's InputFormat to one Align value and back.
 */
using CalroVex.Common.PublicInterfaces.Core.Enums;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Ribbon.Alignment
{
  internal class AlignmentHandler : IContextAccessor<Align, ICommonText>
  {
    public Align GetValue(ICommonText context)
    {
      // The flags are tested in this order and the first true one wins; null counts as false, so
      // Centered null with Justified true gives Justified.
      if (context.InputFormat.Centered ?? false)
        return Align.Centered;
      else if (context.InputFormat.Justified ?? false)
        return Align.Justified;
      else if (context.InputFormat.LeftAligned ?? false)
        return Align.Left;
      else if (context.InputFormat.RightAligned ?? false)
        return Align.Right;

      return Align.Undetermined;
    }
    
    public void SetValue(Align value, ICommonText context)
    {
      // All four flags are written, so Undetermined clears every one of them.
      context.InputFormat.Centered = (value == Align.Centered);
      context.InputFormat.Justified = (value == Align.Justified);
      context.InputFormat.LeftAligned = (value == Align.Left);
      context.InputFormat.RightAligned = (value == Align.Right);
    }
  }
}
