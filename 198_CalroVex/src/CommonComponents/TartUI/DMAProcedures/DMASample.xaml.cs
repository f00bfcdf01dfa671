/*
 * An empty WinForms user control; its constructor does no setup.
 */
namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    using System.Windows.Controls;
    using ResultsHandler.InstrumentGeneral;

    public class DMASample : UserControl
    {
        public DMASample()
        {
        }
    }
}
