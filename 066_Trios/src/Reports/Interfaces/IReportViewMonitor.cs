/*
 * Internal monitor for one report view: its settings and id, the owning results-doc report service
 * and an element builder. It raises property-change notifications and an event when parts of the
 * view settings change.
 */
using System.ComponentModel;

using CalroVex.Utils;
using Trios.Reports.Enums;
using Trios.ResultsLogView;

namespace Trios.Reports.Interfaces
{
    internal interface IReportViewMonitor : INotifyPropertyChanged
    {
        IAppViewSettings View { get; }

        System.Guid ViewId { get; }

        IResultsDocReportService ReportService { get; }

        IElementBuilder<ElementType> ElementBuilder { get; }

        event System.EventHandler<ViewSettingsPartsChangedEventArgs> ViewSettingsChanged;        
    }    
}
