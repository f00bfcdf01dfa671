/*
 * Kinds of prefix PrefixTypeFromUniqueName can report; None is zero.
 */
namespace CalroVex.Common.ReportViews.Enums
{
    enum PrefixType
    {
        None,
        Graph,
        Field,
        Image,
        SubTextPart,
        TableList
    };
}
