/*
 * Gives each video attachment format a fixed integer code, starting with Avi at zero.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
	public enum AttachmentVideoFormat : int
	{
		Avi = 0,
		MultiPageTiff = 1,
		Mpg4 = 2,
		MultipleImages = 3,
		Bitmap = 4,
	}
}
