using System.Windows.Forms;
using CalroVex.Asphalt.Panels;
using CalroVex.Common.General.ModalDialogSentinel;

namespace CalroVex.Asphalt
{
	/// <summary>
	/// Application-wide references of the asphalt application.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// The main panel currently shown, or null.
		/// </summary>
		public static MainPanel _MainPanel;

		/// <summary>
		/// The asphalt program's start, in the order its callers take: the dialogs' default results and sentinel, set before
		/// any dialog as the main program's start sets them, the application object (MainApp.App), its scalars,
		/// variables, command line and Guardian (Initialize), the connection prompt where no instrument was given, and
		/// its main window, whose load connects the instrument. It reads its own command line (--ip, --type, --serial,
		/// --offline).
		/// </summary>
		private static void Main()
		{
			ModalDialogDefaultResultProviderLocatorSingleton.Instance.Reset(new ModalDialogDefaultResultProvider());
			ModalDialogSentinelSingleton.Sentinel.Reset(ModalDialogSentinel.Sentinel);
			AsphaltApp app = AsphaltApp.Instance;
			if (app.Initialize() && app.PromptForInstrumentIfRequired())
				Application.Run(new MainAsphaltForm());
		}
	}
}
