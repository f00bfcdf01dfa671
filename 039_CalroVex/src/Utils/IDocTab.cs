using System.Drawing;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;

namespace CalroVex.Utils
{
    /// <summary>
    /// This interface defines a document tab.  A document tab is a view of an UI that is displayable in a window with a Document.
    /// Most windows in the TA application are tabbed although you will find many, many uses for this as you learn more because
    /// any part of the interface can be made into a tab.  Note also that although most of the Trikaya run as tabbed windows there
    /// are some frame windows that this can apply to as well. 
    /// </summary>
    public interface IDocTab : IAppView
    {
        /// <summary>
        /// A document tab, which is a view that can be hosted. TabType places it among the
        /// AppViewType values.
        /// </summary>
        Image Image { get; set; }
        /// <summary>
        /// Key for the tab, separate from its title, which can change.
        /// </summary>
        string KeyName { get; }
        AppViewType TabType { get; }
        bool CanDeleteTab { get; }

        /// <summary>
        /// Implement this method if you wish to do extra work when the tab has been deleted.
        /// </summary>
        /// <remarks>
        /// Don't forget to signal the documentTabHost with the IDocTabHost.Delete() method for this tab!
        /// Note also that this should also force a save of your view if it needs saving!
        /// </remarks>
        void DeleteTab();

        /// <summary>
        /// Adjusts the tab to its current size. NotYetInitialized stays true until the first size
        /// event arrives.
        /// </summary>
        void SetSize();

        /// <summary>
        /// Implement this method if you have to do something special when this tab becomes the current active view.
        /// </summary>
        void MakeActiveView(IDocTab oldTab = null);

        /// <summary>
        /// Implement this method if you to do something special after the view has been made active.
        /// </summary>
        void PostMakeActiveView();

        /// <summary>
        /// Called when the view has been activated.  Called after MakeActiveView.  Does the same thing as PostMakeActiveView but
        /// is a little cleaner and relies less on timers.
        /// </summary>
        /// <param name="viewTypeChanged">Indicates whether the type of view being deactivated is different than the view type of the
        /// view being activated now.</param>
        void OnViewActivated(bool viewTypeChanged);

        /// <summary>
        /// Called when the view has been deactivated.  Occurs before the view has been activated, or when the scripting tab is closed.
        /// </summary>
        /// <param name="viewTypeChanged">Indicates whether the type of view being deactivated is different than the view type of the
        /// view to be activated.</param>
        void OnViewDeactivated(bool viewTypeChanged);

        /// <summary>
        /// Text shown as a tooltip for the tab.
        /// </summary>
        string ToolTipText { get; }

        /// <summary>
        /// Indicates whether the current view has a modal form shown.
        /// </summary>
        bool IsModalFormShown { get; }

        /// <summary>
        /// Indicates whether the current view has not yet been initialized, i.e. it has not received the first OnSize event.
        /// </summary>
        bool NotYetInitialized { get; }
    }
}
