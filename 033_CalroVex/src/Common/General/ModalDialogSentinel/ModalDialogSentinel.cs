/*
 * Keeps one process-wide switch that says whether modal dialogs should appear. A single private
 * instance is exposed through two static properties: one typed for reading, the other for changing
 * the flag. The flag starts true, and is volatile so that a write from one thread is seen on the
 * others.
 */
namespace CalroVex.Common.General.ModalDialogSentinel
{
    public sealed class ModalDialogSentinel : IModalDialogSentinel, IModalDialogSentinelStateChanger
    {
        public static IModalDialogSentinel Sentinel
        {
            get => s_sentinal;
        }

        public static IModalDialogSentinelStateChanger SentinelStatetateChanger
        {
            get => s_sentinal;
        }

        public bool CheckIfShouldShowDialog()
        {
            return _shouldShowDialog;
        }

        public void SetModalDialogDisplayMode(bool displayModalDialogs)
        {
            _shouldShowDialog = displayModalDialogs;
        }

        /// <summary>
        /// Returns the same flag as CheckIfShouldShowDialog.
        /// </summary>
        public bool CheckIfShouldSendDialogToRequestCenter()
        {
            return _shouldShowDialog;
        }

        private ModalDialogSentinel()
        {
            _shouldShowDialog = true;
        }

        private static readonly ModalDialogSentinel s_sentinal =
            new ModalDialogSentinel();

        private volatile bool _shouldShowDialog;
    }
}
