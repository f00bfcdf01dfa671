#region Using directives

using System.Windows.Forms;

using CalroVex.Utils;
#endregion

namespace CalroVex.CommonComponents.TartUI
{
	/// <summary>
	/// List box with double buffering enabled.
	/// </summary>
	public sealed class TACheckList : ListBox
	{
		/// <summary>
		/// Double buffering reduces flicker when the list repaints.
		/// </summary>
		public TACheckList()
		{
			this.DoubleBuffered = true;
		}
	}
}
