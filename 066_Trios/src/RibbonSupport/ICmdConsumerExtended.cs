using System.Drawing;
using CalroVex.Utils;
using Divelements.SandRibbon;

namespace CalroVex.RibbonSupport
{
    /// <summary>
    /// A command consumer that also takes the ribbon's richer events: a combo box or gallery
    /// selection, an edited value, a list about to drop down, a picked colour and the start of a
    /// live preview. Each returns whether the consumer handled it; StartLivePreview returns the
    /// preview operation, or null when the item is not previewed.
    /// </summary>
    public interface ICmdConsumerExtended : ICmdConsumer
    {
        bool SelectedItemChanged(MenuItemWrapper mi);

        bool ValueEdited(MenuItemWrapper mi);

        bool BeforeDropDown(MenuItemWrapper mi);

        bool ColorPicked(MenuItemWrapper mi, Color color);

        LivePreviewOperation StartLivePreview(MenuItemWrapper mi);
    }
}
