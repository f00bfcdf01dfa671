/*
 * Integer codes for how an attachment change is signalled visually. Notify is an alias of Yes, so
 * both equal 1.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
	public enum AttachmentVisualNotification : int
	{
		No = 0,
		Yes = 1,
		InActiveView = 2,
		Notify = Yes,
		PostPointNumberUpdate = 3,
		ShowGraphType = 4,
		ShowTrendingPlot = 5,
		SuppressAlways = 6,
		ReplaceMatrix = 7,
		WaveformYForEachSeries = 8,
		NotifyError = 9,
	}
}
