/*
 * Connects drag and drop on the "Front" text control to the token tree. Token ids travel as a
 * boxed long in the drag data. Each of the control's three drag events is first offered to a
 * token-specific handler. When the data holds no long, the event is forwarded to this class's own
 * public events. A dropped token is not written into the text here; its id is selected in the
 * tree. Exceptions inside any handler are caught and reported through the notifier rather than
 * propagated.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Core.Delegates;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.ReportViews.Properties;
using TXTextControl;
using Unity;
using Unity.Resolution;

#endregion

namespace CalroVex.Common.ReportViews.Classes.UI
{
    /// <summary>
    ///     Drag/drop handler adapter. This trivial implementation is specific to tokens dragged from the tree view to the
    ///     document view.
    /// </summary>
    internal class DragDropEvents<TEnum> : IGenericDragDrop<object>, IDisposable where TEnum : struct, IComparable, IFormattable, 
        IConvertible
    {
        #region Private fields

        /// <summary>
        /// Used only in the constructor to resolve the collaborators below.
        /// </summary>
        private IUnityContainer Container { get; }
        private INotifyable2 Notifier { get; }
        private IReportNotificationIds ReportNotificationIds { get; }
        private ICommonText Front { get; }
        private ISelectable<long> Selectable { get; }

        #endregion

        #region Constructor

        /// <summary>
        ///     Constructor
        /// </summary>
        public DragDropEvents(IUnityContainer container)
        {
            Container = container ?? throw new ArgumentNullException();
            Notifier = Container.Resolve<INotifyable2>();
            ReportNotificationIds = Container.Resolve<IReportNotificationIds>();
            // The same named "Front" control the scripting agent writes into. All drag events are
            // attached to it.
            Front = Container.Resolve<ICommonText>("Front");
            // The token tree, viewed through its id-selection interface, receives the id of a
            // dropped token.
            Selectable = Container.Resolve<ITokenTree<TEnum>>() as ISelectable<long>;

            // Handlers are attached during construction, so they are live as soon as the instance
            // exists.
            HookEvents();
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Detaches the control's handlers. Without this call, the control keeps this object alive
        /// through its event delegates.
        /// </summary>
        public void Dispose()
        {
            UnhookEvents();
        }

        #endregion

        #region IDragDrop

        /// <summary>
        /// Raised only for drags whose data holds no long token id, so external subscribers never
        /// see token drags.
        /// </summary>
        public event GenericEventHandler<object> DragEnter;
        public event GenericEventHandler<object> DragOver;
        public event GenericEventHandler<object> DragDrop;

        protected void HookEvents()
        {
            var control = Front;
            // A missing control leaves drag and drop disabled and no handlers attached.
            if (null == control)
            {
                // Not expected
                return;
            }

            // Both flags are switched on here, so the control accepts drops only after this
            // instance is created.
            control.AllowDrag = true;
            control.AllowDrop = true;

            control.DragEnter += TxCommon_DragEnter;
            control.DragOver += TxCommon_DragOver;
            control.DragDrop += TxCommon_DragDrop;
        }

        /// <summary>
        /// Handlers are removed only when the control also implements ICommonTextDisplay. Otherwise
        /// they stay attached.
        /// </summary>
        protected virtual void UnhookEvents()
        {
            var control = Front;
            if (control is ICommonTextDisplay)
            {
                control.DragEnter -= TxCommon_DragEnter;
                control.DragOver -= TxCommon_DragOver;
                control.DragDrop -= TxCommon_DragDrop;
            }
        }

        /// <summary>
        /// Enter failures are reported without a dialog, unlike failures in over and drop.
        /// </summary>
        private void TxCommon_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                if (CheckDragEnterTokens(e))
                {
                    // good...
                    return;
                }

                // Notify any components hooked into this control
                DragEnter?.Invoke(sender, e);
            }
            catch (Exception exc)
            {
                Notifier.NotifyNoDialog(NotificationLevel.Error, ReportNotificationIds.NotifyReportDragEnterFailed,
                    Resources.ReportDragEnterFailed, exc);
            }
        }

        private void TxCommon_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                if (DragOverTokens(e))
                {
                    return;
                }

                // Notify any components hooked into this control
                DragOver?.Invoke(sender, e);
            }
            catch (Exception exc)
            {
                // Over and drop failures show a dialog and share the same message resource.
                Notifier.NotifyDialog(NotificationLevel.Error, 999,
                    Resources.ReportDragDropFailed, exc);
            }
        }

        private void TxCommon_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (DragDropTokens(e))
                {
                    return;
                }

                // Notify any components hooked into this control
                DragDrop?.Invoke(sender, e);
            }
            catch (Exception exc)
            {
                Notifier.NotifyDialog(NotificationLevel.Error, 999,
                    Resources.ReportDragDropFailed, exc);
            }
        }

        /// <summary>
        /// on enter set effect to copy if the data type is compatible with this control
        /// else defer to other handlers
        /// </summary>
        /// <param name="e"></param>
        private bool CheckDragEnterTokens(DragEventArgs e)
        {
            // Skip if token is not present
            if (!e.Data.GetDataPresent(typeof(long)))
            {
                // Bail and defer to other handlers...
                return false;
            }

            // Focusing the control on entry lets the caret follow the pointer during the DragOver
            // that follows.
            var control = Front;
            // Copy is advertised so the source item is not treated as moved out of the tree.
            e.Effect = DragDropEffects.Copy;

            // set focus to the control
            control.Focus();

            // Returning true stops the event from being forwarded to subscribers.
            return true;
        }

        private bool DragOverTokens(DragEventArgs e)
        {
            // Skip if token is not present
            if (!e.Data.GetDataPresent(typeof(long)))
            {
                // Bail and defer to other handlers...
                return false;
            }

            // Set start position
            var control = Front;
            // The cast is needed because text fields and images are reached through IFormattedText
            // rather than ICommonText.
            var frontFormattedText = control as IFormattedText;
            // Copy is the default here. It is downgraded to None below when the pointer is over an
            // embedded item.
            e.Effect = DragDropEffects.Copy;
            var graphics = control.CreateGraphics();
            // Twips per pixel equals 1440 twips per inch divided by the DPI. At 96 DPI this gives
            // 15, and the int cast truncates 120 DPI to 12.
            var twipsPerPixelX = (int)(1440 / graphics.DpiX);
            graphics.Dispose();
            // The drag event gives screen coordinates, so they are converted to the control's
            // client pixels before scaling.
            var pointMouse = control.PointToClient(new Point(e.X, e.Y));
            // Pixels are scaled to twips and the scroll offset is added. For example, pixel (10,
            // 20) at 15 twips per pixel and no scroll becomes (150, 300). The X factor also scales
            // Y.
            var pointStart = new Point(pointMouse.X * twipsPerPixelX + control.ScrollLocation.X, pointMouse.Y * twipsPerPixelX + control.ScrollLocation.Y);

            // Moving the input position to the pointer makes the caret mark where the drop would
            // land.
            control.InputPosition = new InputPosition(pointStart);
            // The item lookups are made after the caret has moved, so they refer to the spot under
            // the pointer.
            if ((null != control.SubTextParts.GetItem())
                || (null != frontFormattedText.TextFields.GetItem())
                || (null != frontFormattedText.Images.GetItem()))
            {
                e.Effect = DragDropEffects.None;
            }

            // True is returned even when the effect is None, so the drag is still not forwarded to
            // DragOver subscribers.
            return true;
        }

        private bool DragDropTokens(DragEventArgs e)
        {
            // Skip if token is not present
            if (!e.Data.GetDataPresent(typeof(long)))
            {
                // Bail and defer to other handlers...
                return false;
            }

            var control = Front;
            // Safe to unbox because the presence check above confirmed the data holds a long.
            long tokenId = (long)e.Data.GetData(typeof(long));
            e.Effect = DragDropEffects.Copy;
            // Selecting the id in the tree is the only action taken on drop. The text control is
            // not written to here.
            Selectable.Select(tokenId);

            return true;
        }

        #endregion IDragDrop
    }
}
