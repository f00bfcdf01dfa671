/*
 * Exposes a Sample as a read-only property.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
	public interface IHasSample
	{
		Sample Sample { get; }
	}
}
