/*
 * Binds the toggle base to the Bold flag of the text's InputFormat, so Toggle flips bold and turns
 * on a null flag.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Ribbon.Togglers
{
    internal class BoldToggle : AbstractToggler, IToggleable<bool?>
    {
        public BoldToggle(ICommonText commonText) : base(commonText)
        {
        }

        public override bool? Value
        {
            get => CommonText.InputFormat.Bold;
            set => CommonText.InputFormat.Bold = value;
        }
    }
}
