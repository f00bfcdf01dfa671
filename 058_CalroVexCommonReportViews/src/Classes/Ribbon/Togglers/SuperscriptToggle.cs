/*
 * Binds the toggle base to the Superscript flag of the text's InputFormat, so Toggle flips
 * superscript and turns on a null flag.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Ribbon.Togglers
{
    internal class SuperscriptToggle : AbstractToggler, IToggleable<bool?>
    {
        public SuperscriptToggle(ICommonText commonText) : base(commonText)
        {
        }

        public override bool? Value
        {
            get => CommonText.InputFormat.Superscript;
            set => CommonText.InputFormat.Superscript = value;
        }
    }
}
