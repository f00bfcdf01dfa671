/*
 * Resolves and returns an object of any requested type T; T has no constraint.
 */
namespace CalroVex.Common.General.ModalDialogSentinel;

public interface IModalDialogDefaultResultProviderLocator
{
    T Get<T>();
}
