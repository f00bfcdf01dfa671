/*
 * Kinds of frame object that IRibbonSupport.Objects can insert.
 */
namespace CalroVex.PublicInterfaces.Reports.View.Enums
{
    public enum FrameObjects
    {
        Image = 0,
        Table = 1,
        TextFrame = 2,
    }
}
