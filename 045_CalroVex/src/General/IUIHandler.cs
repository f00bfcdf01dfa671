/*
 * Exposes a view factory, a settable instrument, a UI request and owner-drawn panes found by
 * container and context key.
 */
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.General
{
	public interface IUIHandler
	{
		IAppViewFactory AppViewFactory { get; }

		IInstrument Instrument { get; set; }

		object GetUIRequest();

        object GetOwnerDrawnPane(object container, string contextKey, out bool addedByOwner, out object toolStrip);
    }
}
