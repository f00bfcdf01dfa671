/*
 * Application class whose constructor sets explicit shutdown, so closing windows never ends it;
 * only a Shutdown call does.
 */
using System.Windows;

#pragma warning disable 1634, 1691

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public partial class RheologyApp : Application
    {
        public RheologyApp()
        {
            ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown; 
        }
    }
}
