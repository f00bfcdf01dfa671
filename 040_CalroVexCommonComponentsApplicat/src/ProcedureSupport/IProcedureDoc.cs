/*
 * Combines the listed document, serialization, undo, dirty and view interfaces into one procedure
 * document contract, and adds an instrument.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport
{
	public interface IProcedureDoc : IAppDoc, IAppDocMain, ITransactionable, ILegacyFormatReadable, IWritable, IAppDocEx, IViewableDoc, ICmdConsumer, IUndoableDoc, IDirty, IAppViewFactory, IHasProcedure
	{
		/// <summary>
		/// Only a getter is declared, so code using this interface can read the instrument but not
		/// replace it.
		/// </summary>
		IInstrument Instrument { get; }
	}
}
