/*
 * Binds the toggle base to the Subscript flag of the text's InputFormat, so Toggle flips subscript
 * and turns on a null flag.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Ribbon.Togglers
{
    internal class SubscriptToggle : AbstractToggler, IToggleable<bool?>
    {
        public SubscriptToggle(ICommonText commonText) : base(commonText)
        {
        }

        public override bool? Value
        {
            get => CommonText.InputFormat.Subscript;
            set => CommonText.InputFormat.Subscript = value;
        }
    }
}
