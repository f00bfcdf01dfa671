/*
 * Event data carrying nothing; used for Help and Finish notifications.
 */
namespace CalroVex.CommonComponents.Wizard
{
    public class WizardEventArgs : System.EventArgs
    {
        public WizardEventArgs()
        {
        }
    }
}
