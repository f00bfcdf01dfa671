/*
 * Assigns fixed short identifiers to report view settings and block definition kinds, running from
 * 9224 to 9237 in steps of one.
 */
namespace CalroVex.Common.ReportViews.Enums
{
    enum AppObjectIds : short
    {
#pragma warning disable CA1008, RCS1232 // 'AppObjectIds' is missing a '{0}' enumeration
        ReportViewSettings              =  9224,
        ReportViewPresentationSettings  =  9225,
        ReportViewDataSettings          =  9226,
        ReportViewDataProcedureSettings =  9227,
        ReportViewsAndTypes             =  9228,
        ReportBlockDefinition           =  9229,
        ReportBlockGraphDefinition      =  9230,
        ReportBlockTableDefinition      =  9231,
        ReportBlockFieldDefinition      =  9232,
        ReportBlockDefinitions          =  9233,
        ReportBlockTableListDefinition  =  9234,
        ReportBlockImageDefinition      =  9235,
        ReportNamedBlockDefinition      =  9236,
        ReportIdentifiedBlockDefinition =  9237,
#pragma warning restore CA1008, RCS1232 // 'AppObjectIds' is missing a '{0}' enumeration
    }

}
