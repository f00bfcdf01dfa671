/*
 * Inherited by IAppView and IAppDocEx to adjust and handle menu items, each call returning a bool.
 */
namespace CalroVex.Utils
{
    public interface ICmdConsumer
    {
        bool TweakMenuItem(MenuItemWrapper mi);
        bool HandleCmd(MenuItemWrapper mi);
    }
}
