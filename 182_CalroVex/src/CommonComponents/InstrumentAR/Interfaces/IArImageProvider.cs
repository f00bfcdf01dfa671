/*
 * Adds a single read-only ImageFileManager property to IImageProviderExtended.
 */
using CalroVex.Utils;
using CalroVex.Common;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
	public interface IArImageProvider : IImageProviderExtended
	{
		IImageFileManager ImageFileManager { get; }
	}
}
