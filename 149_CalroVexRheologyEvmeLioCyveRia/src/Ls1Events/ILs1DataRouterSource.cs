using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;

/// <summary>
/// Interface representing a source for Ls1DataRouter, providing access to the data router and methods for data synchronization.
/// </summary>
public interface ILs1DataRouterSource
{
    /// <summary>
    /// Gets the Ls1DataRouter.
    /// </summary>
    ILs1EventHub DataRouter { get; }

    /// <summary>
    /// Synchronizes the data within the data router.
    /// </summary>
    void SyncData();

    /// <summary>
    /// Synchronizes the data router with a specific document.
    /// </summary>
    /// <param name="documentId">The unique identifier of the document to sync with.</param>
    /// <param name="isOnline">A flag indicating whether the synchronization is online.</param>
    void SyncWithDocument( Guid documentId, bool isOnline );
}
