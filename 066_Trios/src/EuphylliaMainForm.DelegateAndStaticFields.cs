using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Trios
{
	public partial class EuphylliaMainForm : EuphylliaRibbonForm
	{
		#region UpdateUiDelegate

		/// <summary>
		/// Update UI
		/// </summary>
		/// <param name="isDataLoaded"> Is data loaded </param>
		public delegate void UpdateUiDelegate(bool isDataLoaded);
		#endregion // UpdateUiDelegate

		#region Fields
		/// <summary>
		/// Starts true on every run and, being static, is shared by all main form instances.
		/// </summary>
		private static bool _unknownGuardianUserNotShown = true;

		/// <summary>
		/// Helper function that checks whether or not the guardian level is high enough for the option key grouping to allow the user to access
		/// guardian, this one checks for the option key group
		/// </summary>
		public static Func<bool> IsGuardianAllowed = () => EuphylliaAppWrap.Instance.IsOptionKeysEnabled(4L);

		/// <summary>
		/// Create a dictionary to store the remaining time of each guardian key
		/// </summary>
		private static Dictionary<string, TimeSpan> _remainingTimeList = new Dictionary<string, TimeSpan>();

		/// <summary>
		/// Cached once as a static delegate, so every ribbon menu item routes its command through
		/// the same application-wide handler.
		/// </summary>
		private static readonly Func<CalroVex.Utils.MenuItemWrapper, bool> s_handleCommand = v => EuphylliaAppWrap.Instance.HandleCmd(v);
		#endregion // Fields
	}
}
