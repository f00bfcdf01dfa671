/*
 * Common base of the report adapters, exposing the Guid of their view.
 */
using System;

namespace CalroVex.PublicInterfaces.Reports.Model.Interfaces.Adapters
{
    public interface IReportAdapter
    {
        Guid ViewId { get; }
    }
}
