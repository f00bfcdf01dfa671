/*
 * Binds the toggle base to the Underline flag of the text's InputFormat, so Toggle flips underline
 * and turns on a null flag.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Ribbon.Togglers
{
    internal class UnderlineToggle: AbstractToggler, IToggleable<bool?>
    {
        public UnderlineToggle(ICommonText commonText): base(commonText)
        {
        }

        public override bool? Value
        { 
            get => CommonText.InputFormat.Underline; 
            set => CommonText.InputFormat.Underline = value;
        }
    }
}
