
/*
 * Returned by IIlluminationHelper switches; HasError reports whether an error occurred.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	internal interface IVideoRecorderError
	{
		bool HasError { get; }

	}
}
