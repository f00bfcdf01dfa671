/*
 * Frame objects that IRibbonSupport.Objects can insert.
 */
namespace CalroVex.Common.PublicInterfaces.Reports.View.Enums {
    public enum FrameObjects {
        Image,
        Table,
        TextFrame
    }
}
