/*
 * Carries the index of a clicked button, given to the constructor.
 */
namespace CalroVex.Misc.CustomControls
{
	public class FormButtonClickArgs
	{
		public static readonly FormButtonClickArgs Empty = null;

		public int ButtonClicked = -1;

		public FormButtonClickArgs( int buttonClicked )
		{
			ButtonClicked = buttonClicked;
		}
	}
}
