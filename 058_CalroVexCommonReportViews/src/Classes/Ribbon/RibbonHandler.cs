/*
 * Backs the ribbon's commands for one report text control: clipboard, inserting images, tables and
 * text frames, breaks and page setup, with text formatting and header/footer handled by objects it
 * resolves. The constructor resolves the "Front" text and binds every collaborator to it.
 * CommonText and FormattedText are that same object under two interfaces, and Clipboard, Objects
 * and PageSetup return the handler itself. Layout edits run inside begin/end undo actions so each
 * becomes one undo step. Errors from section and column changes go to a message box, and errors
 * from orientation changes go to the notifier.
 */
using CalroVex.Common.PublicInterfaces.Core.Enums;
using CalroVex.Common.PublicInterfaces.Reports.View.Enums;
using Unity;
using Unity.Resolution;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.ReportViews.Interfaces;
using System;
using CalroVex.Common.ReportViews.Enums;
using CalroVex.Common.ReportViews.Classes.Ribbon.Alignment;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.ReportViews.Classes.Document.Events;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using TXTextControl;
using CalroVex.Common.ReportViews.Classes.Util;
using CalroVex.Common.ReportViews.Classes.Ribbon.Togglers;
using CalroVex.Common.ReportViews.Classes.Ribbon.Colors;
using CalroVex.Utils;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using Orientation = CalroVex.Common.PublicInterfaces.Core.Enums.Orientation;
using INotifyable2 = CalroVex.Common.PublicInterfaces.Core.Interfaces.INotifyable2;

namespace CalroVex.Common.ReportViews.Classes.Ribbon
{
    /// <summary>
    /// TEnum and S are only passed on as type arguments to the creator, manipulator and event
    /// handlers resolved in the constructor.
    /// </summary>
    internal class RibbonHandler<TEnum, S>: IRibbonSupport, IDisposable, IEditable, IPageSetup, IInsert<FrameObjects>
        where TEnum : struct, IComparable, IFormattable, IConvertible
        where S : struct, IComparable, IFormattable, IConvertible
    {
        private IUnityContainer Container { get; }
        private ICommonText Front { get; }
        private INotifyable2 Notifier { get; }
        private ISpecialCreator<TEnum, S> SpecialCreator { get; }
        private IFormattedText FormattedText { get; }
        private ICommonText CommonText { get; }
        private IManipulator<TEnum> ReportManipulator { get; }
        private EventHandlers<TEnum, S> EventHandlers { get; }

        public RibbonHandler(IUnityContainer container)
        {
            Container = container ?? throw new ArgumentNullException();
            SpecialCreator = container.Resolve<ISpecialCreator<TEnum, S>>();

            // The named "Front" registration is the text that every member works on.
            Front = Container.Resolve<ICommonText>("Front");
            Notifier = container.Resolve<INotifyable2>();

            CommonText = Front;
            // Members that use Selection, Tables or section formats go through this cast, so they
            // need the text to implement IFormattedText.
            FormattedText = CommonText as IFormattedText;
            // The override makes the resolved format and header/footer objects act on this same
            // text.
            Text = container.Resolve<ITextFormat>(new ParameterOverride("commonText", CommonText));
            HeaderFooter = container.Resolve<IHeaderFooter>(new ParameterOverride("commonText", CommonText));
            ReportManipulator = container.Resolve<IManipulator<TEnum>>();
            EventHandlers = container.Resolve<EventHandlers<TEnum, S>>();
        }

        #region private methods
        private string[] ShowImageOpenDialog()
        {
            // The wrapper is disposed when the method returns.
            using(var wrapper = DialogWrapper.CreateFromCommonDialog(Container.Resolve<OpenFileDialog>()))
            {
                // ShowDialog takes a selector that reads FileNames from the dialog and a delegate
                // that gets file names from the default-result provider. Item2 of its tuple is
                // returned, and Insert treats null as nothing chosen.
                return wrapper.ShowDialog((res, dlg) => dlg.FileNames,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_ReportViews_ModalDialogDefaultResultProvider>().Common_ReportViews_Classes_Ribbon_RibbonHandler_GetFileNames()).Item2;
            }
        }
        #endregion private methods

        #region interface
        /// <summary>
        /// These facets are the handler itself, so the ribbon reaches the clipboard, insert and
        /// page-setup members through one object.
        /// </summary>
        public IEditable Clipboard => this;
        public ITextFormat Text { get; }
        public IInsert<FrameObjects> Objects => this;
        public IHeaderFooter HeaderFooter { get; }
        public IPageSetup PageSetup => this;
        #endregion interface

        #region IEditable
        /// <summary>
        /// Cut is enabled only for Other selections, paste everywhere except on an application
        /// field, and copy always.
        /// </summary>
        public bool CanCut => ReportManipulator.CurrentSelectionType == ReportSelectionType.Other;
        public bool CanCopy => true;
        public bool CanPaste => ReportManipulator.CurrentSelectionType != ReportSelectionType.AppField;
        public void Cut() => CommonText.Cut();
        /// <summary>
        /// Copy goes through the shared copy handler, with a null first argument, instead of the
        /// control's own Copy.
        /// </summary>
        public void Copy() => EventHandlers.HandleCopy(null, CommonText as IFormattedText, CommonText);
        public void Paste() => CommonText.Paste();
        #endregion IEditable

        #region IInsert<FrameObjects>
        public bool CanInsert
        {
            get
            {
                // Nothing may be inserted while an application table or table list is selected.
                switch (ReportManipulator.CurrentSelectionType)
                {
                    case ReportSelectionType.AppTable:
                    case ReportSelectionType.AppTableList:
                        return false;

                    default:
                        return true;
                }
            }
        }

        public void Insert(FrameObjects obj)
        {
            switch (obj)
            {
                case FrameObjects.Image:
                    {
                        // A null result means no files were chosen, so nothing is inserted.
                        var filenames = ShowImageOpenDialog();

                        if (null == filenames)
                            return;

                        SpecialCreator.CreateImages(filenames);
                    }
                    break;

                case FrameObjects.Table:
                    FormattedText.Tables.Add();
                    break;

                case FrameObjects.TextFrame:
                    {
                        // Inserts a square frame of 2880 by 2880 units, centred, that moves with
                        // the surrounding text.
                        var frame = new TextFrame(new Size(2880, 2880));

                        CommonText.TextFrames.Add(frame,
                          TXTextControl.HorizontalAlignment.Center,
                          -1,
                          TextFrameInsertionMode.MoveWithText);
                    }
                    break;

                default:
                    // Any other FrameObjects value is rejected.
                    throw new ArgumentException();
            }
        }

        #endregion IInsert<FrameObjects>

        #region IPageSetup
        /// <summary>
        /// Opens the section-format dialog on its page tab and returns true only when it closes
        /// with OK.
        /// </summary>
        public bool ShowSetupDialog() => CommonText.SectionFormatDialog((int)PageSetupDialogsTabs.Page) == DialogResult.OK;

        public void InsertBreak(BreakType breakType)
        {
            int PAGE_MUL_FACTOR;
            using(Graphics g = CommonText.CreateGraphics())
            {
                // The factor is 1440 divided by the horizontal DPI and truncated to an integer: at
                // 96 DPI it is 15, and at 128 DPI 11.25 becomes 11.
                PAGE_MUL_FACTOR = (int)(1440.0 / g.DpiX);
            }

            // Every break is inserted inside one undo action, which is closed at the end or in the
            // error path.
            CommonText.BeginUndoAction("Insert break");

            // Break types with no case here insert nothing but still reach the scroll and close
            // the undo action. After the switch, the view is scrolled so that its top sits the
            // section's top margin, multiplied by the factor, above the caret.
            switch (breakType)
            {
                case BreakType.NextLine:
                    FormattedText.Selection.Text = "\v"; //11 = Line break character
                    break;

                case BreakType.Column:
                    FormattedText.Selection.Text = Convert.ToChar(14).ToString();
                    break;

                case BreakType.Page:
                    FormattedText.Selection.Text = "\f"; //12 = Page break character
                    // After a page break, the view first scrolls to 1440 units above the caret's
                    // Y.
                    CommonText.ScrollLocation = new Point(CommonText.InputPosition.Location.X,
                        CommonText.InputPosition.Location.Y - 1440);
                    break;

                case BreakType.SectionContinuous:
                case BreakType.SectionNextPage:
                    try 
                    {
                        // Adding a section can throw; in that case the undo action is closed, the
                        // message is shown, and the method returns without the scroll below.
                        if (breakType == BreakType.SectionContinuous)
                            CommonText.Sections.Add(SectionBreakKind.BeginAtNewLine);
                        else if (breakType == BreakType.SectionNextPage)
                            CommonText.Sections.Add(SectionBreakKind.BeginAtNewPage);
                    }
                    catch (Exception e) 
                    { 
                        CommonText.EndUndoAction();
                        TAMessageBox.Show(e.Message, "", MessageBoxIcon.Information);
                        return;
                    }
                    break;
            }

            //Jump to new section 
            CommonText.ScrollLocation = new Point(CommonText.ScrollLocation.X,
                (int)(CommonText.InputPosition.Location.Y - FormattedText.Selection.SectionFormat.PageMargins.Top * PAGE_MUL_FACTOR));
            CommonText.EndUndoAction();
        }
        public Orientation Orientation
        {
            get
            {
                // Orientation is read from the section format of the current selection, and
                // anything that is not landscape reports Portrait.
                if (FormattedText.Selection.SectionFormat.Landscape)
                    return Orientation.Landscape;

                return Orientation.Portrait;
            }

            set
            {
                try
                {
                    // Errors are reported through the notifier as level Error with code 999, and
                    // the undo action is ended in finally either way.
                    CommonText.BeginUndoAction("Orientation changed");
                    FormattedText.Selection.SectionFormat.Landscape =
                      (value == Orientation.Landscape);//Landscape
                }
                catch (Exception ex) 
                { 
                    Notifier.NotifyDialog(NotificationLevel.Error, 999, ex.Message);
                }
                finally
                {
                    CommonText.EndUndoAction();
                }
            }
        }
        public int ColumnCount
        {
            get
            {
                var section = CommonText.Sections.GetItem();

                // Returns -1 when there is no current section.
                if (section == null)
                    return -1;

                return section.Format.Columns;
            }

            set
            {
                try
                {
                    // A zero or negative value opens the section dialog on its columns tab instead
                    // of setting a count.
                    if (value <= 0)
                    {
                        CommonText.SectionFormatDialog((int)PageSetupDialogsTabs.Columns);
                        return;
                    }

                    var section = CommonText.Sections.GetItem();

                    if (section == null)
                        return;

                    CommonText.BeginUndoAction("Set column count");
                    try
                    {
                        // Columns are set to equal widths before the count changes, inside an undo
                        // action that ends even if either assignment throws; any exception is then
                        // shown in a message box.
                        section.Format.EqualColumnWidth = true;
                        section.Format.Columns = value;
                    }
                    finally
                    {
                        CommonText.EndUndoAction();
                    }
                }
                catch (Exception e)
                { TAMessageBox.Show(e.Message, "", MessageBoxIcon.Information); }
            }
        }
        public ISize<double> PageSize
        {
            get
            {
                // Width and height are copied from the selection's section into an ISize resolved
                // from the container; assigning the property is what changes the page.
                var size = Container.Resolve<ISize<double>>();
                size.Width = FormattedText.Selection.SectionFormat.PageSize.Width;
                size.Height = FormattedText.Selection.SectionFormat.PageSize.Height;
                return size;
            }
            set => FormattedText.Selection.SectionFormat.PageSize = new TXTextControl.PageSize(value.Width, value.Height);
        }

        public IRect<double> PageMargins
        {
            get
            {
                var margin = FormattedText.Selection.SectionFormat.PageMargins;
                // The margins are copied side by side into an IRect resolved from the container.
                var ret = Container.Resolve<IRect<double>>();
                ret.Left = margin.Left;
                ret.Top = margin.Top;
                ret.Right = margin.Right;
                ret.Bottom = margin.Bottom;
                return ret;
            }
            // Assigning replaces all four margins at once, from the given rectangle's Left, Top,
            // Right and Bottom.
            set => FormattedText.Selection.SectionFormat.PageMargins = new TXTextControl.PageMargins(
                value.Left, value.Top, value.Right, value.Bottom);
            #endregion IPageSetup
        }

        #region IDisposable
        /// <summary>
        /// Disposes the header/footer and text-format objects, so both resolved implementations
        /// must also implement IDisposable.
        /// </summary>
        public void Dispose()
        {
            (this.HeaderFooter as IDisposable).Dispose();
            (this.Text as IDisposable).Dispose();
        }
        #endregion
    }
}
