/*
 * Hosts a peek-and-poke panel for a tart database. The tart constructor chains to the default one,
 * so the panel exists before it receives the tart. Each ShowTartPokeForm call opens a new owned,
 * modeless form that starts on TOC_FOR_TRIOSNOTICE.
 */
using System.Windows.Forms;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.AresLog.AresLogControlsG3
{
 public partial class TartPokeForm : Form
 {
		public ISuperTartDB SuperTart { get; private set; }

  public TartPokeForm()
  {
   InitializeComponent();
  }

  private void onFormClosing(object sender, FormClosingEventArgs e)
  {
  }

  public static void ShowTartPokeForm(ISuperTartDB tart, IWin32Window owner)
  {
   TartPokeForm form = new TartPokeForm(tart);
   form.ActiveTD = TartDefs.TartDefs.TOC_FOR_TRIOSNOTICE;
   form.Show(owner);
  }

		public TartPokeForm(ISuperTartDB tart) : this()
		{
			SuperTart = tart;
			peekNPokePanel1.SuperTart = SuperTart;
		}

		public TocDef ActiveTD
		{
			get
			{
				return peekNPokePanel1.ActiveTD;
			}

			set
			{
				peekNPokePanel1.ActiveTD = value;
			}
		}
	}
}
