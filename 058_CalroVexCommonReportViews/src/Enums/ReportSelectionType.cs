/*
 * Selection kinds for IManipulator.CurrentSelectionType; Other is zero.
 */
namespace CalroVex.Common.ReportViews.Enums
{
    enum ReportSelectionType
    {
        Other,
        AppTable,
        AppTableList,
        AppImage,
        AppField,
        AppBlocks,
        SubText,
    }
}
