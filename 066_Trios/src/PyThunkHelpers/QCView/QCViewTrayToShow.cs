/*
 * Which tray a QC view shows, or leave it unchanged.
 */
namespace Trios.PyThunkHelpers.QCView
{
    public enum QCViewTrayToShow
    {
        Unchanged,
        Scripts,
        GuidedMethods
    }
}
