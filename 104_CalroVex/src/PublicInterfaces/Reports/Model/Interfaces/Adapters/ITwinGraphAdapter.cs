/*
 * Extends a graph adapter with a second linked object exposed as EvilTwin. It adds sizing, paired
 * StartEdit and EndEdit calls, a SyncTwin call, and object positions returned as bytes.
 */
using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.PublicInterfaces.Reports.Model.Enums;

namespace CalroVex.PublicInterfaces.Reports.Model.Interfaces.Adapters
{
    public interface ITwinGraphAdapter<TEnum> : IGraphAdapter<TEnum>, IReportAdapter where TEnum: struct, IComparable, IFormattable, IConvertible
    {
        object EvilTwin { get; }
        void SetSize(ISize<float> size);
        void StartEdit();
        void EndEdit();
        void SyncTwin();

        byte[] GetObjectPositions();
    }
}
