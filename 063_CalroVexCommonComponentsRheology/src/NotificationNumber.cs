/*
 * Holds the notification numbers 39000 to 39007 for geometry parse, load, save, directory, file
 * sync and decoding failures.
 */
namespace CalroVex.CommonComponents.RheologyGeneral
{
	public class NotificationNumber
	{
		public const ushort NotifyGeometryFailFormParse					= 39000;
		public const ushort NotifyGeometryFailLoadFile					= 39001;
		public const ushort NotifyGeometryFailLoadXamlFile				= 39002;
		public const ushort NotifyGeometryFailSaveFile					= 39003;
		public const ushort CannotSaveFileAsOMN							= 39004;
		public const ushort SmartSwapDecodingVersionOutdated			= 39005;
		public const ushort FileSyncSizeLimitReached					= 39006;
		public const ushort NotifyGeometryFailCreateGeometryDirectory	= 39007;

	}
}
