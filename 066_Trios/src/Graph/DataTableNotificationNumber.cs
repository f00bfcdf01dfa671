/*
 * Holds ushort notification numbers for data table out-of-memory and creation events.
 */
using CalroVex.Utils;

namespace Trios.Graph
{
	public class DataTableNotificationNumber
	{
		public const ushort OutOfMemoryError = 14520;
		public const ushort DataTableCreated = 14521;
	}
}
