/*
 * A placeable graph object that also has a border with colours, style and combined BorderSettings.
 * It also has a transparency and a shadow with width, style and transparency. AnyBorder reports
 * whether a border is present.
 */
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
    public interface IBorderedGraphObject : IGraphBaseObject
    {
        bool AnyBorder { get; }

        Color BorderBackgroundColor { get; set; }
        Color BorderColor { get; set; }
        Color BorderColor2 { get; set; }
        BorderStyle BorderStyle { get; set; }

        BorderSettings BorderSettings { get; set; }

        int Transparency { get; set; }


        int ShadowWidth { get; set; }
        ShadowStyle ShadowStyle { get; set; }
        int ShadowTransparency { get; set; }
    }
}
