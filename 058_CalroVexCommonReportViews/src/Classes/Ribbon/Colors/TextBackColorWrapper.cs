/*
 * Exposes a text's background colour as IColor, converting between InputFormat's nullable
 * System.Drawing.Color and an IColor resolved from the container.
 */
using System.Drawing;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Enums;
using CalroVex.Common.ReportViews.Interfaces;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Ribbon.Colors
{
    internal class TextBackColorWrapper : AbstractColorAccessor
    {
        public TextBackColorWrapper(IUnityContainer container, ICommonText commonText) : base(container, commonText)
        {
        }

        public override IColor Value
        {
            get 
            { 
                var color = CommonText.InputFormat.TextBackColor;

                // When no colour is stored the getter returns null rather than a colour object.
                if(!color.HasValue)
                    return null;
                else {
                    // Each get resolves an IColor and copies A, R, G and B into it, for example
                    // (255, 0, 128, 0).
                    var ret = Container.Resolve<IColor>();
                    ret.SetARGB(color.Value.A, color.Value.R, color.Value.G, color.Value.B);
                    return ret;
                }
            }
            set=>CommonText.InputFormat.TextBackColor = Color.FromArgb(value.A, value.R, value.G, value.B);
        }
    }
}
