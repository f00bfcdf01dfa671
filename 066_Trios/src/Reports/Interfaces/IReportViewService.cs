/*
 * Internal, disposable report service for one view. It checks for needed updates, learns of
 * removed views, and loads block definitions with lists of original and new model ids. It raises
 * OnViewReleased through the GuidRemoved delegate.
 */
using System;
using System.Collections.Generic;

using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using Trios.Reports.Enums;

namespace Trios.Reports.Interfaces
{
    #region Internal

    internal interface IReportViewService : IReportService, IDisposable
    {
        Guid ViewId { get; }

        void CheckForUpdatesRequired();

        void ViewRemoved(Guid viewId);

        void LoadBlocks(IBlockDefinitions<ElementType> definitions, List<Guid> originalModelIds, List<Guid> newModelIds);

        event GuidRemoved OnViewReleased;        
    }
        
    /// <summary>
    /// Handler shape for OnViewReleased, carrying a single Guid.
    /// </summary>
    internal delegate void GuidRemoved(Guid guid);

    #endregion
}
