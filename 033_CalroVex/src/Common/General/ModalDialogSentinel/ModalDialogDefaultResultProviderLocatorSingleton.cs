/*
 * Holds the shared IModalDialogDefaultResultProviderLocator in a static ReferenceAtom, created
 * with no initial argument.
 */
using Immutable2;

namespace CalroVex.Common.General.ModalDialogSentinel
{
    public static class ModalDialogDefaultResultProviderLocatorSingleton
    {
        public static readonly ReferenceAtom<IModalDialogDefaultResultProviderLocator> Instance = new ReferenceAtom<IModalDialogDefaultResultProviderLocator>();
    }
}
