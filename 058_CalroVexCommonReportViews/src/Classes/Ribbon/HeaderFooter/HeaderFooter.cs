/*
 * Concrete header and footer model that keeps observers of IsEditing up to date. The constructor
 * subscribes one handler to both the activated and the deactivated event of the text control. The
 * handler only raises a change notification for IsEditing, which recomputes its value when read.
 * Dispose removes both subscriptions, so it must be called before the text control outlives this
 * instance.
 */
#region Using

using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;
using Unity;

#endregion

namespace CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter
{
    /// <summary>
    /// Support class for view control to allow to cut out the header and footer.
    /// </summary>
    internal class HeaderFooter : AbstractHeaderFooter
    {
        #region Construction

        public HeaderFooter(IUnityContainer container, ICommonText commonText)
            : base(container, commonText)
        {
            Hook();
        }

        public override void Dispose()
        {
            Unhook();
        }

        protected void Hook()
        {
            CommonText.HeaderFooterActivated += CommonText_HeaderFooterActiveChanged;
            CommonText.HeaderFooterDeactivated += CommonText_HeaderFooterActiveChanged;
        }

        protected void Unhook()
        {
            CommonText.HeaderFooterActivated -= CommonText_HeaderFooterActiveChanged;
            CommonText.HeaderFooterDeactivated -= CommonText_HeaderFooterActiveChanged;
        }

        #endregion

        #region CommonText Events

        /// <summary>
        /// The event arguments are not needed; any activation change can flip IsEditing, so a
        /// notification is raised each time.
        /// </summary>
        protected void CommonText_HeaderFooterActiveChanged(object sender, HeaderFooterEventArgs e)
        {
            NotifyPropertyChanged(nameof(IsEditing));
        }

        #endregion
    }
}
