/*
 * Routes the text control's events to report-specific behaviour: keyboard shortcuts, image
 * scaling, graph resizing, table and field bookkeeping, page-format relayout and dirty tracking.
 * Every dependency is resolved from the Unity container in the constructor, and handlers are
 * attached at the end of construction and detached by Dispose. Handlers are attached only when the
 * "Front" text instance is also an ICommonTextDisplay. The key handler calls into the copy, cut
 * and managed-table helpers further down, which share the rule that a table counts as managed when
 * its id appears in one of the report context's two dictionaries.
 */
using System;
using System.Collections.Generic;
using Unity;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using System.Windows.Forms;
using TXTextControl;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.ReportViews.Classes.Extenders;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.ReportViews.Properties;

namespace CalroVex.Common.ReportViews.Classes.Document.Events
{
    /// <summary>
    /// Handles the events of the "Front" text control for one report, using the generic enum types
    /// of the report context it resolves.
    /// </summary>
    class EventHandlers<TEnum, S>: IDisposable
        where TEnum : struct, IComparable, IFormattable, IConvertible
        where S : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Navigation keys (Next and Prior are Page Down and Page Up) that stay active inside a
        /// managed table.
        /// </summary>
        private static readonly List<Keys> MovementKeys = new List<Keys>() { Keys.Up , Keys.Down, Keys.Left, Keys.Right, Keys.Next, Keys.Prior, Keys.Home, Keys.End};
        /// <summary>
        /// Keys that still reach a managed table when pressed together with Control; any other
        /// Control combination there is suppressed.
        /// </summary>
        private static readonly List<Keys> TableControlKeys = new List<Keys>() { Keys.Space, Keys.V, Keys.X, Keys.Back, Keys.H };
        private IUnityContainer Container { get; }
        private INotifyable2 Notifier { get; }
        private IManipulator<TEnum> Manipulator { get; }
        private IFontManipulator FontManipulator { get; }
        private IReportNotificationIds ReportNotificationIds { get; }
        public ISerialize<TEnum> Serializer { get; }
        private IReportContext<TEnum, S> ReportContext { get; }
        private ISubTextManipulator SubTextManipulator { get; }
        private ISelectable<Guid> Selectable { get; }
        private IToggleable<bool> ShowTokens { get; }
        private IRemoveHandler RemoveHandler { get; }
        private string TableListNamePrefix { get; }
        private ICommonText Front { get; }
        /// <summary>
        /// Requires named container registrations "TableListNamePrefix" and "Front"; a missing
        /// registration makes Resolve throw, so construction fails before any handler is attached.
        /// </summary>
        public EventHandlers(IUnityContainer container)
        {
            Container = container ?? throw new ArgumentNullException();

            TableListNamePrefix = container.Resolve<string>("TableListNamePrefix");
            Front = container.Resolve<ICommonText>("Front");
            ReportContext = container.Resolve<IReportContext<TEnum, S>>();
            Notifier = container.Resolve<INotifyable2>();
            Manipulator = container.Resolve<IManipulator<TEnum>>();
            FontManipulator = container.Resolve<IFontManipulator>();
            ReportNotificationIds = container.Resolve<IReportNotificationIds>();
            Serializer = container.Resolve<ISerialize<TEnum>>();
            ShowTokens = container.Resolve<IToggleable<bool>>();
            // The token tree is cast with as, so Selectable is null when the registered tree does
            // not implement ISelectable<Guid>.
            Selectable = container.Resolve<ITokenTree<TEnum>>() as ISelectable<Guid>;
            RemoveHandler = container.Resolve<IRemoveHandler>();
            SubTextManipulator = container.Resolve<ISubTextManipulator>();

            // Runs last so every property the handlers read is already set when the first event
            // arrives.
            HookEvents();
        }

        public void Dispose()
            => UnhookEvents();
        protected void HookEvents()
        {
            // With no Front, or a Front that is not a display, nothing is hooked; UnhookEvents
            // applies the same checks, so the two stay symmetric.
            if (Front == null)
            {
                return;
            }
            if (!(Front is ICommonTextDisplay display))
            {
                return;
            }

            display.KeyDown          += KeyDown;
            display.ImageCreated     += Display_ImageCreated;
            Front.ImageSized         += TxCommon_ImageSized;
            Front.TableDeleted       += txCommon_TableDeleted;
            Front.TextFieldCreated   += txCommon_TextFieldCreated;
            Front.PageFormatChanged  += txCommon_PageFormatChanged;
            Front.HeaderFooterDeactivated += txCommon_HeaderFooterDeactivated;
            display.Changed          += Changed; /* Typeing, moving text... */
        }

        protected virtual void UnhookEvents()
        {
            if (Front == null)
            {
                return;
            }
            if (!(Front is ICommonTextDisplay display))
            {
                return;
            }

            display.KeyDown            -= KeyDown;
            display.ImageCreated       -= Display_ImageCreated;
            Front.ImageSized           -= TxCommon_ImageSized;
            Front.TableDeleted         -= txCommon_TableDeleted;
            Front.TextFieldCreated     -= txCommon_TextFieldCreated;
            Front.PageFormatChanged    -= txCommon_PageFormatChanged;
            Front.HeaderFooterDeactivated -= txCommon_HeaderFooterDeactivated;
            display.Changed            -= Changed; /* Typeing, moving text... */
        }

        /// <summary>
        /// Matches on KeyData, so the Back and Delete cases fire only without modifiers;
        /// Shift+Back, for example, falls through to the default branch.
        /// </summary>
        private void KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var txCommon    = Front;
                IFormattedText txFormatted = txCommon as IFormattedText;

                switch (e.KeyData)
                {
                    case Keys.Back:

                        // RemoveHandler decides whether it consumed the key; if it returns false,
                        // the control performs its own deletion.
                        e.Handled = e.SuppressKeyPress = RemoveHandler.HandleRemove(txFormatted, txCommon, true);
                        break;
                    case Keys.Delete:
                        e.Handled = e.SuppressKeyPress = RemoveHandler.HandleRemove(txFormatted, txCommon, false);
                        break;
                    default:
                        // Each shortcut below marks the key handled so the control's built-in
                        // binding does not also run.
                        if (e.Control && e.KeyCode == Keys.A)
                        {
                            e.Handled = e.SuppressKeyPress = true;
                            txCommon.SelectAll();
                        }
                        else if (e.Control && e.KeyCode == Keys.B)
                        {
                            e.Handled = e.SuppressKeyPress = true;
                            var bold = txCommon.InputFormat.Bold;
                            // A null Bold means the selection mixes styles; that case sets false,
                            // so Ctrl+B on mixed text first clears bold rather than applying it.
                            txCommon.InputFormat.Bold = bold.HasValue ? !bold.Value : false;
                        }
                        else if (e.Control && e.KeyCode == Keys.U)
                        {
                            e.Handled = e.SuppressKeyPress = true;
                            var underline = txCommon.InputFormat.Underline;
                            txCommon.InputFormat.Underline = underline.HasValue ? !underline.Value : false;
                        }
                        else if (e.Control && e.KeyCode == Keys.I)
                        {
                            e.Handled = e.SuppressKeyPress = true;
                            var italic = txCommon.InputFormat.Italic;
                            txCommon.InputFormat.Italic = italic.HasValue ? !italic.Value : false;
                        }
                        else if (e.Control && e.KeyCode == Keys.E)
                        {
                            e.Handled = e.SuppressKeyPress = true;
                            var centered = txCommon.InputFormat.Centered;
                            txCommon.InputFormat.Centered = centered.HasValue ? !centered.Value : false;
                        }
                        else if (e.Control && e.KeyCode == Keys.L)
                        {
                            e.Handled = e.SuppressKeyPress = true;
                            var leftAligned = txCommon.InputFormat.LeftAligned;
                            txCommon.InputFormat.LeftAligned = leftAligned.HasValue ? !leftAligned.Value : false;
                        }
                        else if (e.Control && e.KeyCode == Keys.R)
                        {
                            e.Handled = e.SuppressKeyPress = true;
                            var rightAligned = txCommon.InputFormat.RightAligned;
                            txCommon.InputFormat.RightAligned = rightAligned.HasValue ? !rightAligned.Value : false;
                        }
                        else if (e.Control && e.KeyCode == Keys.Y)
                        {
                            e.Handled = e.SuppressKeyPress = true;
                            txCommon.Redo();
                        }
                        else if (e.Control && e.KeyCode == Keys.OemOpenBrackets)
                        {
                            e.Handled = e.SuppressKeyPress = true;
                            // The current font size is passed to FontManipulator, and whatever
                            // size it returns becomes the new input size.
                            txCommon.InputFormat.FontSize = FontManipulator.IncrementFont(txCommon.InputFormat.FontSize);
                        }
                        else if (e.Control && e.KeyCode == Keys.OemCloseBrackets)
                        {
                            e.Handled = e.SuppressKeyPress = true;
                            txCommon.InputFormat.FontSize = FontManipulator.DecrementFont(txCommon.InputFormat.FontSize);
                        }
                        else if (e.Control && e.KeyCode == Keys.C)
                        {
                            HandleCopy(e, txFormatted, txCommon);
                        }
                        else if (e.Control && e.KeyCode == Keys.X)
                        {
                            HandleCut(e, txFormatted, txCommon);
                        }
                        else if (IsInManagedTable(txFormatted))
                        {
                            HandleKeyManagedTable(e);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure while handling a key is reported without a dialog, and the keystroke
                // is left unhandled.
                Notifier.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, ReportNotificationIds.NotifyReportKeyDownFailed, Resources.NotifyReportKeyDownFailed, ex);
            }
        }

        private void Display_ImageCreated(object sender, ImageEventArgs e)
        {
            // Images created while a document is being deserialized keep their stored insertion
            // mode and scaling.
            if (!(Serializer as IDeserializing).Deserializing)
            {
                e.Image.InsertionMode = ImageInsertionMode.AsCharacter;
                // One factor from the manipulator is applied to both axes, which keeps the image's
                // aspect ratio.
                var dpi = Manipulator.CalcImageScaleFactor(e.Image);
                e.Image.HorizontalScaling = dpi;
                e.Image.VerticalScaling = dpi;
            }
        }

        private void Changed(object sender, EventArgs e)
            => ReportContext.IsDirty.Value = true;
        private void TxCommon_ImageSized(object sender, ImageEventArgs e)
        {
            Front.Refresh();   /* NEEDED! */
            // Only images that belong to a graph block are processed; other images just get the
            // refresh.
            var graphBlock = ReportContext.Images.FindGraphForImage(e.Image);
            if (graphBlock != null)
            {
                /* Adapter data size per image config... */
                IGraphAdapter<TEnum> adapter = graphBlock.Source;
                ISize<float> imageSize = Manipulator.GetImageSize(e.Image);
                graphBlock.ImageSize = imageSize;
                // The block's new size is stored before the adapter is told its contents changed,
                // so the regenerated graph is built at the new size.
                adapter.ForceContentsChangedEvent();
                ReportContext.Images.CheckForUpdatesRequired();
            }
        }
        private void txCommon_TableDeleted(object sender, TableEventArgs e)
        {
            var txCommon = Front;
            
            // Locks on the Front instance so this removal cannot interleave with other code that
            // locks the same object.
            lock (txCommon)
            {
                var tableId = Manipulator.GetTableId(e.Table);
                
                // An id of -1 is skipped, as are tables the report context does not track.
                if (!tableId.Equals(-1) && ReportContext.Dictionary.Keys.Contains(tableId))
                {
                    var subTextPart = SubTextManipulator.FindSubTextPart(txCommon, tableId);
                    // The sub-text part is kept when it belongs to a table list, identified by the
                    // configured name prefix.
                    if ((subTextPart != null) && (!SubTextManipulator.IsSubTextPartForTableList(subTextPart, TableListNamePrefix)))
                    {
                        txCommon.SubTextParts.Remove(subTextPart, false, false);
                    }
                }
            }
        }

        private void txCommon_TextFieldCreated(object sender, TextFieldEventArgs e)
        {
            try
            {
                var displayBox = Front;
                // Ignores fields created by any other text instance, such as a header or footer.
                if (sender != displayBox)
                {
                    return;
                }

                if (ReportContext.FieldDictionary.Keys.Contains(e.TextField.ID))
                {
                    IFieldBlock<TEnum> graphBlock = ReportContext.FieldDictionary[e.TextField.ID];
                    // When token display is off, the field shows its value; when it is on, it
                    // shows the token name.
                    if (!ShowTokens.Value)
                    {
                        e.TextField.Text = Manipulator.GetFieldValue<TEnum>(graphBlock.Source);
                    }
                    else
                    {
                        e.TextField.Text = Manipulator.GetFieldName<TEnum>(graphBlock.Source);
                    }
                    // Moves the caret outside the new field so that text typed next is not
                    // inserted into the field.
                    displayBox.InputPosition = new InputPosition(displayBox.InputPosition.TextPosition, TextFieldPosition.OutsideTextField);
                }
            }
            catch (Exception)
            {
                /* Best effort... */
            }
        }

        private void txCommon_PageFormatChanged(object sender, EventArgs e)
        {
            OnPageFormatChanged();
        }

        /// <summary>
        /// Re-lays out tables and graphs after a page format change, limited to the section that
        /// holds the caret. The whole pass is one undo step, and the caret and selection are saved
        /// first and restored afterwards.
        /// </summary>
        private void OnPageFormatChanged()
        {
            var txCommon = Front;
            var txFormatted = txCommon as IFormattedText;

            // Caret position, section and selection are copied now because the loops below move
            // the selection to probe each object.
            var section = txCommon.InputPosition.Section;
            var inputPosition = new InputPosition(txCommon.InputPosition.TextPosition);
            var selection = new Selection(txFormatted.Selection.Start, txFormatted.Selection.Length);

            txCommon.BeginUndoAction("Page format changed");
            try
            {
                // Placing the caret in cell (1,1) shows which section the table is in; only tables
                // in the original section are spread to the page width.
                foreach (Table table in txFormatted.Tables)
                {
                    txFormatted.Selection.Length = 0;
                    txFormatted.Selection.Start = table.Cells.GetItem(1, 1).Start;
                    if (txCommon.InputPosition.Section == section)
                    {
                        table.SpreadToPage(txCommon);
                    }
                }

                /* Work through *all* images. */
                var imageList = new List<Image>();
                foreach (Image image in txFormatted.Images)
                {
                    imageList.Add(image);
                }
                foreach (Image image in imageList)
                {
                    var graphBlock = ReportContext.Images.FindGraphForImage(image);
                    if (graphBlock != null)
                    {
                        txFormatted.Selection.Length = 0;
                        txFormatted.Selection.Start = image.TextPosition;
                        // The same section test as for tables: a graph is widened only when its
                        // image is in the caret's original section.
                        if (txCommon.InputPosition.Section == section)
                        {
                            ReportContext.Images.MakeGraphFullWidth(image);
                        }
                    }
                }

                // The caret and selection are restored only on success; the finally block closes
                // the undo action in either case.
                txCommon.InputPosition = inputPosition;
                txFormatted.Selection = selection;
            }
            finally
            {
                txCommon.EndUndoAction();
            }
        }

        private void txCommon_HeaderFooterDeactivated(object sender, HeaderFooterEventArgs e)
        {
            // Turns off highlighting for every page number field in the header or footer that was
            // just left.
            foreach (PageNumberField pageNumberField in e.HeaderFooter.PageNumberFields)
            {
                pageNumberField.HighlightMode = HighlightMode.Never;
            }
        }

        /// <summary>
        /// Ctrl+C helper, also public so it can be called with a null KeyEventArgs. With an empty
        /// selection and the caret inside a text field, it selects the whole field before copying;
        /// otherwise it copies the current selection. Because handled always ends up true, a
        /// non-null key event is always suppressed.
        /// </summary>
        public void HandleCopy(KeyEventArgs e, IFormattedText txFormatted, ICommonText txCommon)
        {
            var handled = false;
            if (txFormatted.Selection.Length == 0)
            {
                foreach (TextField textField in txFormatted.TextFields)
                {
                    if (textField.ContainsInputPosition)
                    {
                        txFormatted.Selection.Start = textField.Start - 1;
                        txFormatted.Selection.Length = textField.Length;
                        txCommon.Copy();
                        handled = true;
                        break;
                    }
                }
            }

            if (!handled)
            {
                txCommon.Copy();
                handled = true;
            }

            if (e != null)
            {
                e.Handled = e.SuppressKeyPress = handled;
            }
        }
        private void HandleCut(KeyEventArgs e, IFormattedText txFormatted, ICommonText txCommon)
        {
            // Mirrors HandleCopy: with an empty selection and the caret inside a field, the field
            // becomes the selection. Unlike HandleCopy, this runs before the copy rather than in
            // place of it.
            if (txFormatted.Selection.Length == 0)
            {
                foreach (TextField textField in txFormatted.TextFields)
                {
                    if (textField.ContainsInputPosition)
                    {
                        // As in HandleCopy, Start is reduced by one here, since Start is
                        // one-based.
                        txFormatted.Selection.Start = textField.Start - 1;
                        txFormatted.Selection.Length = textField.Length;
                        break;
                    }
                }
            }

            txCommon.Copy();
            // Inside a managed table the text is copied but never removed, so Ctrl+X behaves like
            // Ctrl+C there.
            if (IsInManagedTable(txFormatted))
            {
                e.Handled = e.SuppressKeyPress = true;
                return;
            }

            // Collects the fields to delete first and removes them in a second loop, so the
            // TextFields collection is not changed while it is being enumerated.
            var repeatedList = new List<TextField>();
            foreach (TextField textField in txFormatted.TextFields)
            {
                if (Manipulator.IsTextFieldInSelection(txFormatted.Selection, textField))
                {
                    repeatedList.Add(textField);
                    e.Handled = e.SuppressKeyPress = true;
                }
            }

            // If the selection holds no text field, the key stays unhandled and the control
            // performs its own cut.
            if (e.Handled)
            {
                try
                {
                    // Removing the fields and then the remaining selected text is one undo step,
                    // so a single undo restores both.
                    txCommon.BeginUndoAction("Cut Text");
                    foreach (TextField textField in repeatedList)
                    {
                        txFormatted.TextFields.Remove(textField);
                    }
                    txFormatted.Selection.Text = "";
                }
                finally
                {
                    txCommon.EndUndoAction();
                }
            }
        }
        private bool IsInManagedTable(IFormattedText txFormatted)
        {
            // GetItem() with no arguments returns the table at the input position, or null when
            // the caret is not in a table.
            Table table = txFormatted.Tables.GetItem();
            // A table counts as managed when its id is in either the open Dictionary or
            // DictionaryClosed.
            return table != null && (ReportContext.Dictionary.Keys.Contains(table.ID) || ReportContext.DictionaryClosed.Contains(table.ID));
        }

        private static void HandleKeyManagedTable(KeyEventArgs e)
        {
            if (!MovementKeys.Contains(e.KeyCode))
            {
                // Non-navigation keys are suppressed. Without Control, every such key is
                // suppressed; with Control, only the TableControlKeys are. For example, Ctrl+V is
                // blocked but Ctrl+Z passes through.
                e.Handled = e.SuppressKeyPress = e.Control ? TableControlKeys.Contains(e.KeyCode) : true;
            }
        }
    }
}
