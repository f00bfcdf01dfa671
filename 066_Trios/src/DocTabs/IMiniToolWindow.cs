/*
 * Contract for a small graph tool window. It covers the window's sizing mode, whether it needs
 * tweaking, whether it was already shown, its focus control, and hooks for commands and selection
 * changes.
 */
using System.Windows.Forms;

using CalroVex.CommonComponents.Graph;

namespace Trios.DocTabs
{
    #region Internal

    internal interface IMiniToolWindow
    {
        MiniToolWindowSizing SizeHandling { get; }
        bool TweakingRequired { get; }
        bool AlreadyShown { get; set; }
        Control FocusControl { get; set; }

        void AttachToCommandHandling();
        void Tweak(ElteVan graph);
        void OnSelectionChanged();
    } 

    #endregion
}
