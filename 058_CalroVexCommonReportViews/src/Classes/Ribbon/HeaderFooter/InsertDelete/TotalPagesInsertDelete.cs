/*
 * Inserts and removes total-page fields, meaning page-number fields with ShowNumberOfPages set to
 * true, in headers and footers. Insert acts only while a header or footer is the active text part:
 * it writes a space at the caret, adds a container-resolved PageNumberField switched to show the
 * page count, and moves the caret past it. Delete goes through every header and footer of the
 * current section, not only the active one, and leaves plain page-number fields in place. Errors
 * are reported through Notifyable as error 999 and are not passed on to the caller.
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
    /// Support class for view control to handle inserting and deleting total page fields in the report header and footer.
    /// </summary>
    internal class TotalPagesInsertDelete : IInsertDelete
    {
        #region Protected Properties

        protected IUnityContainer Container { get; }

        protected ICommonText CommonText { get; }

        protected INotifyable2 Notifyable { get; }

        #endregion

        #region Construction

        public TotalPagesInsertDelete(IUnityContainer container, ICommonText commonText, INotifyable2 notifyable)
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
                        var toRemove = new List<PageNumberField>();
                        foreach (PageNumberField field in hf.PageNumberFields)
                        {
                            // Only fields showing the total page count are removed;
                            // PageNumberInsertDelete removes the opposite set.
                            if (field.ShowNumberOfPages)
                            {
                                toRemove.Add(field);
                            }
                        }
                        foreach (PageNumberField field in toRemove)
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
                    PageNumberField field = Container.Resolve<PageNumberField>();
                    // Setting this flag turns the resolved page-number field into a total-pages
                    // field; Delete relies on the same flag to find it again.
                    field.ShowNumberOfPages = true;
                    currentHF.PageNumberFields.Add(field);
                    // Puts the caret just after the new field, so typing continues behind it.
                    CommonText.InputPosition = new InputPosition(field.Start + field.Length);
                }
                else
                {
                    // Collapses the header or footer selection at the caret and types a space
                    // there. The caret is then reset to that spot so the field is added at it.
                    // Example: caret at 8, space written at 8, caret back at 8, field added, caret
                    // moved to field.Start + field.Length.
                    var selection = CommonText.InputPosition.TextPosition;

                    currentHF.Selection.Start = selection;
                    currentHF.Selection.Length = 0;
                    currentHF.Selection.Text = " ";

                    CommonText.InputPosition = new InputPosition(selection);

                    PageNumberField field = Container.Resolve<PageNumberField>();
                    field.ShowNumberOfPages = true;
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
