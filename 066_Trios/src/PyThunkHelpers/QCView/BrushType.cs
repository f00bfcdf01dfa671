/*
 * Whether a brush paints with a color or an image.
 */
namespace Trios.PyThunkHelpers.QCView
{
    public enum BrushType
    {
        Color,
        Image,
    }
}
