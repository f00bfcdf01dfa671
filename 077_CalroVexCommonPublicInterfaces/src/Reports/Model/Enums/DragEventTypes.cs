/*
 * Names the three drag stages: entering, moving over and dropping.
 */
namespace CalroVex.Common.PublicInterfaces.Reports.Model.Enums
{
    public enum DragEventTypes {DragEnter, DragOver, DragDrop}
}
