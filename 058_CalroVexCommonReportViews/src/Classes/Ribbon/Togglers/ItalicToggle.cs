/*
 * Binds the toggle base to the Italic flag of the text's InputFormat, so Toggle flips italic and
 * turns on a null flag.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Ribbon.Togglers
{
    internal class ItalicToggle : AbstractToggler, IToggleable<bool?>
    {
        public ItalicToggle(ICommonText commonText) : base(commonText)
        {
        }

        public override bool? Value
        {
            get => CommonText.InputFormat.Italic;
            set => CommonText.InputFormat.Italic = value;
        }
    }
}
