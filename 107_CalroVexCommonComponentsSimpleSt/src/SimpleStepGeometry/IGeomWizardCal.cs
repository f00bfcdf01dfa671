/*
 * Navigation hooks for a wizard page: Next, Previous and Close, each returning bool.
 */
namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
	public interface IGeomWizardCal
	{
		bool OnNext();
		bool OnPrevious();
		bool OnClose();
	}
}
