/*
 * Combines the document, undo, transaction, serialization and view-factory interfaces into one
 * geometry document.
 */
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IGeometryDoc : IAppDoc, IAppDocMain, ITransactionable, ILegacyFormatReadable, IWritable, IAppDocEx, IViewableDoc, ICmdConsumer, IUndoableDoc, IDirty, IAppViewFactory
    {
        IGeometry Geometry { get; }
        /// <summary>
        /// Typed as IGeneralLimits, so the document's limits also carry a current geometry.
        /// </summary>
        IGeneralLimits Limits { get; }
        bool IsCalibrating { get; set; }
        void AddCalibrationView(IAppViewSettings viewSettings);
    }
}
