/*
 * Contract for a view's settings, which can hold data, data procedure and presentation chunks,
 * each with a Has flag. It also covers an optional physical view, dirty tracking, transactions,
 * and remapping of variable and zone ids.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Utils
{
    /// <summary>
    /// Settings of a view, split into data, data procedure and presentation chunks.
    /// </summary>
    public interface IAppViewSettings : IDirty, ITransactionable, IDisposable, IWritable, ILegacyFormatReadable
    {
        int Type { get; }
        bool HasPhysicalView { get; }
        IAppView PhysicalView { get; set; }
        bool HasDataSettings { get; }
        IAppViewSettingsChunk DataSettings { get; }
        bool HasDataProcedureSettings { get; }
        IAppViewSettingsChunk DataProcedureSettings { get; }
        bool HasPresentationSettings { get; }
        IAppViewSettingsChunk PresentationSettings { get; }
        bool IsRunning { get; set; }
        void RefreshFromView();
        void RefreshView();
        void RefreshView(AppViewSettingsChunkType type);
        void SetPresentationSettingsToDefault();
        void ClearPresentationSettings();
        event EventHandler<EventArgs> DirtyStateChanged;
        ITransactionManager TransactionManager { get; set; }
        TransactedEventsManager Events { get; }
        /// <summary>
        /// ReplaceVariable, RemoveVariable(s) and UsingVariable identify variables by Guid, the
        /// same kind of ids IAppViewVariableDataProcedureSettings lists as DisplayedVariables.
        /// </summary>
        void ReplaceVariable(Guid oldVariableId, Guid newVariableId);
        void RemoveVariable(Guid variableId);
        void RemoveVariables(List<Guid> variableIds);
        bool UsingVariable(Guid variableId);
        bool HandlesResultsZones { get; }
        /// <summary>
        /// refreshPhysicalView defaults to true; as an optional parameter that default is written
        /// into callers at compile time, so changing it here leaves already built callers
        /// unchanged.
        /// </summary>
        void AdjustZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds, bool refreshPhysicalView = true);
        void AdjustFileIds(List<Guid> oldFileIds, List<Guid> newFileIds);
        Guid Id { get; }
    }
}
