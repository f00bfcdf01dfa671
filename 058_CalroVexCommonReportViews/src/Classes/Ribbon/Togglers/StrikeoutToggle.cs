/*
 * Binds the toggle base to the text's InputFormat Strikeout flag; Toggle turns a null flag on.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Ribbon.Togglers
{
internal class StrikeoutToggle : AbstractToggler, IToggleable<bool?>
{
  public StrikeoutToggle(ICommonText commonText): base(commonText)
  {
  }

  public override bool? Value
  {
    get => CommonText.InputFormat.Strikeout;
    set => CommonText.InputFormat.Strikeout = value;
  }
}
}
