using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters
{
    /// <summary>
    /// Adds an editable companion object beside the graph image; StartEdit and EndEdit bracket an
    /// edit session.
    /// </summary>
    public interface ITwinGraphAdapter<TEnum>: IGraphAdapter<TEnum>, IReportAdapter where TEnum : struct, IConvertible, IComparable, IFormattable {
        /// <summary>
        /// the evil twin method allows edit support to be abstracted
        /// in a way that is transparent for the case of Word for example,
        /// but for the context menu support has to be implemented in a separate
        /// context menu.
        /// </summary>
        object EvilTwin { get; }

        void SetSize(ISize<float> size);

        void StartEdit();

        void EndEdit();

        void SyncTwin();

        /// <summary>
        /// Serialized positions, matching the ObjectPositions bytes stored on a graph block
        /// definition.
        /// </summary>
        byte[] GetObjectPositions();

    }
}
