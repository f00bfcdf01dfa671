using System.Linq;
using System.Text;

namespace Fressian
{
	/// <summary>
	/// 62135596800000 ms is 719162 days × 86400 s × 1000.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// The number of milliseconds from 0001 January 1st 0:00 to 1970 January 1st 0:00 UTC.
		/// </summary>
		public const long MillisecondsOnJanuary1st1970UTC = 62135596800000L;
	}
}
