/*
 * Names the two kinds of desktop shortcut: a normal one or a QCView one.
 */
namespace CalroVex.Common.QuadaRio
{
    public enum DesktopShortcutType
    {
        Normal,
        QCView
    }
}
