/*
 * Shared logic for editing or deleting one kind of header or footer in the current section. A
 * subclass sets HFType to the ordinary part and HFFirstType to its first-page variant. When the
 * caret's page equals the section's start page and a first-page part exists, Delete and Edit act
 * on that first-page part; otherwise they act on the ordinary part. Exceptions in CanDelete,
 * Delete and GoToHF are swallowed, while an exception in Edit's first-page check is reported
 * through Notifyable.
 */
#region Using

using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;
using System;

#endregion

namespace CalroVex.Common.ReportViews.Classes.Ribbon.HeaderFooter.EditDelete
{
    internal abstract class AbstractEditDelete : IEditDelete
    {
        #region Protected Properties

        protected ICommonText CommonText { get; }

        protected INotifyable2 Notifyable { get; }

        /// <summary>
        /// Set by the subclass constructor; it keeps the enum's default value until then.
        /// </summary>
        protected HeaderFooterType HFFirstType { get; set; }

        protected HeaderFooterType HFType { get; set; }

        #endregion

        #region Construction

        public AbstractEditDelete(ICommonText commonText, INotifyable2 notifyable)
        {
            CommonText = commonText ?? throw new ArgumentNullException();
            Notifyable = notifyable ?? throw new ArgumentNullException();
        }

        #endregion

        #region IEditDelete Members

        public bool CanDelete
        {
            get
            {
                try
                {
                    // True when either the ordinary part or the first-page part exists; any
                    // exception makes the result false.
                    return CommonText.Sections.GetItem().HeadersAndFooters.GetItem(HFType) != null || CommonText.Sections.GetItem().HeadersAndFooters.GetItem(HFFirstType) != null;
                }
                catch { }
                return false;
            }
        }

        public virtual void Delete()
        {
            try
            {
                // Example: the section starts on page 3 and the caret is on page 3 with a
                // first-page part present, so only that part is removed; with the caret on page 4,
                // the ordinary part is removed instead.
                if (CommonText.Sections.GetItem().Start == CommonText.InputPosition.Page && CommonText.Sections.GetItem().HeadersAndFooters.GetItem(HFFirstType) != null)
                {
                    CommonText.Sections.GetItem().HeadersAndFooters.Remove(HFFirstType);
                    return;
                }

                CommonText.Sections.GetItem().HeadersAndFooters.Remove(HFType);
            }
            catch { }
        }

        public virtual void Edit()
        {
            // Any active header or footer is left first, so the target part can then be activated.
            TXTextControl.HeaderFooter hf = CommonText.TextParts.GetItem() as TXTextControl.HeaderFooter;
            if (hf != null)
            {
                hf.Deactivate();
            }

            try
            {
                if (CommonText.Sections.GetItem().Start == CommonText.InputPosition.Page && CommonText.Sections.GetItem().HeadersAndFooters.GetItem(HFFirstType) != null)
                {
                    CommonText.Sections.GetItem().HeadersAndFooters.GetItem(HFFirstType).Activate();
                    return;
                }
            }
            catch (Exception ex)
            {
                // Reported as error 999; execution continues below and falls back to the ordinary
                // part.
                Notifyable.NotifyDialog(NotificationLevel.Error, 999, ex.Message, ex, false, false);
            }

            // Reached unless the first-page part was activated, so the ordinary part is created
            // if needed and activated.
            GoToHF(HFType);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Adds the requested part to the current section when it is missing, then activates it;
        /// failures are ignored, so the caller gets no sign that activation did not happen.
        /// </summary>
        protected void GoToHF(HeaderFooterType hfType)
        {
            try
            {
                if (CommonText.Sections.GetItem().HeadersAndFooters.GetItem(hfType) == null)
                {
                    CommonText.Sections.GetItem().HeadersAndFooters.Add(hfType);
                }

                CommonText.Sections.GetItem().HeadersAndFooters.GetItem(hfType).Activate();
            }
            catch { }
        }

        #endregion
    }
}
