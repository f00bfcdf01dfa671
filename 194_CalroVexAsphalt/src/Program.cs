using System.Windows.Forms;
using CalroVex.Asphalt.Panels;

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
		/// The asphalt program's start, in the order its callers take: the application object (MainApp.App), its scalars,
		/// variables, command line and Guardian (Initialize), the connection prompt where no instrument was given, and
		/// its main window, whose load connects the instrument. It reads its own command line (--ip, --type, --serial,
		/// --offline).
		/// </summary>
		private static void Main()
		{
			AsphaltApp app = AsphaltApp.Instance;
			if (app.Initialize() && app.PromptForInstrumentIfRequired())
				Application.Run(new MainAsphaltForm());
		}
	}
}
