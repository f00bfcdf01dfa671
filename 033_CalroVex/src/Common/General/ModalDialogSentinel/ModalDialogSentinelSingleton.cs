/*
 * Holds the shared IModalDialogSentinel that DialogWrapper reads through Get() before every
 * dialog.
 */
using Immutable2;

namespace CalroVex.Common.General.ModalDialogSentinel
{
    public static class ModalDialogSentinelSingleton
    {
        public static readonly ReferenceAtom<IModalDialogSentinel> Sentinel =
            new ReferenceAtom<IModalDialogSentinel>();
    }
}
