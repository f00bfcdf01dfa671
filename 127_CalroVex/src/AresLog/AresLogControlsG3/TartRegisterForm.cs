/*
 * Keeps one shared register window whose info panel is bound to a tart and refreshed on each tick
 * of the designer's 500 ms timer.
 */
using System;
using System.Windows.Forms;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.AresLog.AresLogControlsG3
{
	public partial class TartRegisterForm : Form
	{
		public ISuperTartDB SuperTart { get; private set; }

		private static TartRegisterForm instance;

		public TartRegisterForm()
		{
			InitializeComponent();
		}

		public TartRegisterForm(ISuperTartDB tart) : this()
		{
			SuperTart = tart;
			iseInfoPanel1.tart = tart;
		}

		/// <summary>
		/// The cached form is reused unless it is null or disposed, so a later call's tart is
		/// ignored while the window lives.
		/// </summary>
		public static TartRegisterForm ShowTartRegisterForm(ISuperTartDB tart, IWin32Window owner)
		{
			if (instance == null || instance.IsDisposed)
				instance = new TartRegisterForm(tart);
			if (instance.Visible)
				instance.Activate();
			else
				instance.Show(owner);
			return instance;
		}

		private void onUpdateUI(object sender, EventArgs e)
		{
				iseInfoPanel1.UpdateUI();
		}
	}
}
