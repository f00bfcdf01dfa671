/*
 * Keeps one shared trace-message window that hands its tart to the trace panel.
 */
using System.Windows.Forms;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.AresLog.AresLogControlsG3
{
	public partial class TartTraceForm : Form
	{
		private static TartTraceForm instance;

		public ISuperTartDB SuperTart { get; private set; }

		public TartTraceForm()
		{
			InitializeComponent();
		}

		public TartTraceForm(ISuperTartDB tart) : this()
		{
			SuperTart = tart;
			tartTracePanel1.SuperTart = tart;
		}

		/// <summary>
		/// A new form is built only when none exists or the old one is disposed. Otherwise the
		/// existing form is activated or shown again and keeps its first tart.
		/// </summary>
		public static TartTraceForm ShowTartTraceForm(ISuperTartDB tart, IWin32Window owner)
		{
			if (instance == null || instance.IsDisposed)
				instance = new TartTraceForm(tart);
			if (instance.Visible)
				instance.Activate();
			else
				instance.Show(owner);
			return instance;
		}
	}
}
