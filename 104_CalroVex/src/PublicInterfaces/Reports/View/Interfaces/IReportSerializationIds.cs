/*
 * Exposes the short ids that identify serialized report parts. These cover four kinds of view
 * settings, views and types, and the block definitions list. There is also one id per block kind
 * (graph, table, field, table list, image), plus named and identified block definitions.
 */
namespace CalroVex.PublicInterfaces.Reports.View.Interfaces
{
    public interface IReportSerializationIds
    {
        short ReportViewSettings { get;}
        short ReportViewPresentationSettings { get;}
        short ReportViewDataSettings { get;}
        short ReportViewDataProcedureSettings { get; }

        short ReportViewsAndTypes { get; }

        short ReportBlockDefinition { get; }
        short ReportBlockGraphDefinition { get; }
        
        short ReportBlockTableDefinition { get; }

        short ReportBlockFieldDefinition { get; }

        short ReportBlockDefinitions { get; }

        short ReportBlockTableListDefinition { get; }

        short ReportBlockImageDefinition { get; }

        short ReportNamedBlockDefinition { get; }

        short ReportIdentifiedBlockDefinition { get; }
    }
}
