/*
 * Insertion modes a wrapped image reports through IWrappedImage.InsertionMode.
 */
namespace CalroVex.Common.PublicInterfaces.Reports.Model.Enums
{
    public enum InsertionMode { Other, SquareAnchored, TopAndBottomAnchored, EditBackGroundText, EditPeakAssignArea }
}
