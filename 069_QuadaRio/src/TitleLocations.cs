/*
 * Names the places a title can go; hide, at value zero, is the default.
 */
namespace QuadaRio
{
    public enum TitleLocations
    {
        hide = 0,
        top = 1,
        left = 2,
        right = 3,
        bottom = 4
    }
}
