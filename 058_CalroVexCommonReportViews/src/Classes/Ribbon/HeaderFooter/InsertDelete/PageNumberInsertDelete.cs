/*
 * Inserts and removes plain page-number fields, meaning those with ShowNumberOfPages false, in
 * headers and footers. Insert acts only while a header or footer is the active text part: it
 * writes a space at the caret, adds a PageNumberField resolved from the container, and moves the
 * caret past the field. Delete goes through every header and footer of the current section, not
 * only the active one, and leaves total-page fields in place. Errors are reported through
 * Notifyable as error 999 and are not passed on to the caller.
 */
#region Using

using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;
using Unity;
using Unity.Resolution;
using System;
using System.Collections.Generic;

#endregion

namespace CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter.InsertDelete
{
    /// <summary>
    /// Support class for view control to handle inserting and deleting page number fields in the report header and footer.
    /// </summary>
    internal class PageNumberInsertDelete : IInsertDelete
    {
        #region Protected Properties

        protected IUnityContainer Container { get; }

        protected ICommonText CommonText { get; }

        protected INotifyable2 Notifyable { get; }

        #endregion

        #region Construction

        public PageNumberInsertDelete(IUnityContainer container, ICommonText commonText, INotifyable2 notifyable)
        {
            Container = container ?? throw new ArgumentNullException();
            CommonText = commonText ?? throw new ArgumentNullException();
            Notifyable = notifyable ?? throw new ArgumentNullException();
        }

        #endregion

        #region IInsertDelete Members

        /// <summary>
        /// CanInsert and CanDelete use the same test; Delete itself does not check it and works on
        /// the whole section.
        /// </summary>
        public bool CanInsert => CommonText.TextParts.GetItem() is TXTextControl.HeaderFooter;

        public bool CanDelete => CommonText.TextParts.GetItem() is TXTextControl.HeaderFooter;

        public void Delete()
        {
            try
            {
                Section activeSection = CommonText.Sections.GetItem();
                if (activeSection != null)
                {
                    foreach (TXTextControl.HeaderFooter hf in activeSection.HeadersAndFooters)
                    {
                        // Matching fields are collected first and removed after the loop, so the
                        // collection is not changed while it is being enumerated.
                        List<PageNumberField> fieldsToRemove = new List<PageNumberField>();
                        foreach (PageNumberField field in hf.PageNumberFields)
                        {
                            // Only fields without the total-page display are removed;
                            // TotalPagesInsertDelete removes the opposite set.
                            if (!field.ShowNumberOfPages)
                            {
                                fieldsToRemove.Add(field);
                            }
                        }
                        foreach (PageNumberField field in fieldsToRemove)
                        {
                            hf.PageNumberFields.Remove(field);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Notifyable.NotifyDialog(NotificationLevel.Error, 999, ex.Message, ex, false, false);
            }
        }

        public void Insert()
        {
            try
            {
                // Returns silently when no header or footer is active.
                if (!(CommonText.TextParts.GetItem() is TXTextControl.HeaderFooter currentHF))
                {
                    return;
                }

                // Reads the text through a TextControl cast; if CommonText is not a TextControl,
                // the null reference is caught and reported. An empty text gets a single space
                // before the field is added.
                if ((CommonText as TextControl).Text.Length <= 0)
                {
                    (CommonText as TextControl).Text = " ";
                    // A new field is resolved from the container for each insert.
                    PageNumberField field = Container.Resolve<PageNumberField>();
                    currentHF.PageNumberFields.Add(field);
                    // Puts the caret just after the new field, so typing continues behind it.
                    CommonText.InputPosition = new InputPosition(field.Start + field.Length);
                }
                else
                {
                    // Collapses the header or footer selection at the caret and types a space
                    // there. The caret is then reset to that spot so the field is added at it.
                    // Example: caret at 5, space written at 5, caret back at 5, field added, caret
                    // moved to field.Start + field.Length.
                    var selection = CommonText.InputPosition.TextPosition;

                    currentHF.Selection.Start = selection;
                    currentHF.Selection.Length = 0;
                    currentHF.Selection.Text = " ";

                    CommonText.InputPosition = new InputPosition(selection);

                    PageNumberField field = Container.Resolve<PageNumberField>();
                    currentHF.PageNumberFields.Add(field);
                    CommonText.InputPosition = new InputPosition(field.Start + field.Length);
                }
            }
            catch (Exception ex)
            {
                Notifyable.NotifyDialog(NotificationLevel.Error, 999, ex.Message, ex, false, false);
            }
        }

        #endregion
    }
}
