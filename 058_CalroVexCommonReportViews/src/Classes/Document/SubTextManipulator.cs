/*
 * Creates, adds, removes and finds sub text parts, the named regions that wrap tables and table
 * lists in a TX Text Control document. A part's name ends in a run of IDs, and FindSubTextPart
 * recovers a part by parsing that tail, with '-' before a table ID and ':' before a table list ID.
 * CreateSubTextPart only measures a table's span and returns a new part. AddSubTextPart puts the
 * part into the document; when the document refuses it, it sends a warning, a user notice with an
 * excerpt of the affected text and a debug line listing the existing parts.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Utils;
using TXTextControl;
using Unity;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.ReportViews.Properties;
using INotifyable2 = CalroVex.Common.PublicInterfaces.Core.Interfaces.INotifyable2;

namespace CalroVex.Common.ReportViews.Classes.Document
{
    internal class SubTextManipulator
        : ISubTextManipulator
    {
        /// <summary>
        /// Start of the names built here for table parts; the display name, '-' and the ID follow
        /// it.
        /// </summary>
        private const string NamePrefix = "txmb_";

        /// <summary>
        /// Longest excerpt, in characters, kept in a failure notification before it is cut and
        /// ended with "...".
        /// </summary>
        private const int MaxLengthForNotificationDiagnostic = 300;

        IUnityContainer Container
        {
            get;
        }
        IReportNotificationIds ReportNotificationIds
        {
            get;
        }
        INotifyable2 Notifier
        {
            get;
        }

        /// <summary>
        /// Names that start with this prefix are treated as table list parts by
        /// IsSubTextPartForTableList.
        /// </summary>
        string TableListNamePrefix
        {
            get;
        }

        public SubTextManipulator(IUnityContainer container)
        {
            Container = container ?? throw new ArgumentNullException();
            Notifier = container.Resolve<INotifyable2>();
            ReportNotificationIds = container.Resolve<IReportNotificationIds>();
            TableListNamePrefix = container.Resolve<string>(
                name: "TableListNamePrefix");
        }

        /// <summary>
        /// Measures a table's span and returns a part, not yet added to the document, named "txmb_"
        /// + name + "-" + table ID and carrying the given highlight colour. The whole table is
        /// selected to read its extent, and the selection is collapsed afterwards. Without a header
        /// start, the part begins one past the selection start and spans the selection's length;
        /// with one, it begins at headerStart and runs to the selection's end.
        /// </summary>
        public virtual SubTextPart CreateSubTextPart(ICommonText txCommon, Table table, string strName, Color colHighlight, int headerStart = -1)
        {
            if (txCommon == null)
            {
                throw new ArgumentNullException("Caller passed null parameter for txCommon");
            }

            if (!(txCommon is IFormattedText document))
            {
                throw new InvalidCastException("cannot cast txCommon to IFormattedText");
            }

            var nFirstColumn = 1;
            table.Select(nFirstColumn, 1, table.Rows.Count, table.Columns.Count); // Need select everything

            SubTextPart subTextPart;
            var strSubTextPart = NamePrefix + strName + "-" + table.ID;
            if (headerStart < 0)
            {
                subTextPart = new SubTextPart(strSubTextPart,
                    table.ID,
                    document.Selection.Start + 1,
                    document.Selection.Length);
            }
            else
            {
                // For headerStart 41 and a selection at 50 of length 30, the part starts at 41
                // with length 50 + 30 - 41 = 39.
                subTextPart = new SubTextPart(strSubTextPart,
                    table.ID,
                    headerStart,
                    document.Selection.Start + document.Selection.Length - headerStart);
            }
            subTextPart.HighlightColor = colHighlight;
            document.Selection.Length = 0; // De-Select everything

            return subTextPart;
        }

        /// <summary>
        /// Builds a part from raw coordinates, using the same "txmb_" naming with id in place of a
        /// table ID, then adds it through the overload below, so failures are reported the same
        /// way.
        /// </summary>
        public virtual void AddSubTextPart(ICommonText txCommon, int start, int length, string strName, Color colHighlight, int id)
        {
            if (txCommon == null)
            {
                throw new ArgumentNullException("Caller passed null parameter for txCommon");
            }

            var subTextPart = new SubTextPart(NamePrefix + strName + "-" + id,
                id,
                start,
                length);
            subTextPart.HighlightColor = colHighlight;
            AddSubTextPart(txCommon, subTextPart);
        }

        /// <summary>
        /// Adds the part to the document's collection. Any result other than AddResult.Successful
        /// is reported only through notifications, and the method returns normally, so the caller
        /// cannot tell from the call that it failed.
        /// </summary>
        public virtual void AddSubTextPart(ICommonText txCommon, SubTextPart partNew)
        {
            if (txCommon == null)
            {
                throw new ArgumentNullException("Caller passed null parameter for txCommon");
            }

            // Track the overall length when we attempt add, for diagnostic purposes.
            var overallDocumentLength = GetTextPartLength(txCommon);

            var results = txCommon.SubTextParts.Add(partNew);

            if (results != SubTextPartCollection.AddResult.Successful)
            {
                // Diagnostic information to track the intended sub-text part and what the existing
                // sub-text parts are when a failure is detected.
                var existingParts =
                    from SubTextPart p in txCommon.SubTextParts
                    select string.Format(CultureInfo.InvariantCulture,
                    "[{0} id={1} start={2} len={3}]", p.Name, p.ID, p.Start, p.Length);

                // An empty collection is written as "(none)", so the debug line never shows a
                // blank list.
                var existingPartsMsg =
                    existingParts.Any()
                    ? string.Join("; ", existingParts)
                    : "(none)";

                var excerpt = "(unable to extract)";

                // Any exception while reading the excerpt is swallowed and leaves "(unable to
                // extract)", so the failure is still reported.
                try
                {
                    // The excerpt is read only when the part lies inside the text: Start at least
                    // 1, a positive Length, and a last character no later than the length measured
                    // before Add. With a 100-character text, start 95 with length 6 ends at 100
                    // and is read; length 7 would end at 101 and is skipped.
                    if (txCommon.TextParts.GetItem() is IFormattedText formattedTX &&
                        partNew.Start >= 1 &&
                        partNew.Length > 0 &&
                        partNew.Start + partNew.Length - 1 <= overallDocumentLength)
                    {
                        // The selection is saved before the read and reinstated after it, so
                        // reading the excerpt does not move the user's selection.
                        var savedSelection = new SaveSelection(txCommon, formattedTX);

                        formattedTX.Selection.Start = partNew.Start;
                        formattedTX.Selection.Length = partNew.Length;
                        excerpt = formattedTX.Selection.Text ?? "";

                        savedSelection.Reinstate(txCommon, formattedTX);

                        // Long excerpts are cut to the maximum and ended with "...", and line
                        // breaks are escaped so the excerpt stays on one line of the notification.
                        if (excerpt.Length > MaxLengthForNotificationDiagnostic)
                        {
                            excerpt = excerpt.Substring(0, MaxLengthForNotificationDiagnostic) + "...";
                        }

                        excerpt = excerpt.Replace("\r", "\\r").Replace("\n", "\\n");
                    }
                }
                catch
                {
                }

                // Three reports go out: a warning with a fixed message through the injected
                // notifier, a user-level notice carrying the excerpt, and a debug line with the
                // result, the measured length, the attempted part and the existing parts.
                Notifier.NotifyNoDialog(
                    NotificationLevel.Warning,
                    notificationCode: ReportNotificationIds.NotifyReportAddSubTextPartFailed,
                    "Failed to render part of the report due to a layout clash.");

                MainAppNotify.NotifyNoDialog(
                    NotificationLevel.User,
                    code: ReportNotificationIds.NotifyReportAddSubTextPartFailed,
                    string.Format(CultureInfo.InvariantCulture,"Failed Report content: {0}", excerpt));

                // Additional diagnostics.
                MainAppNotify.NotifyNoDialogDebug(
                    string.Format(CultureInfo.InvariantCulture,
                        "AddSubTextPart failed: result={0}, documentLength={1}, attemptPart=[name={2} id={3} start={4} length={5}], " +
                        "existingSubTextParts={6}, contentPreview=[{7}]",
                        results,
                        overallDocumentLength,
                        partNew.Name, partNew.ID, partNew.Start, partNew.Length,
                        existingPartsMsg,
                        excerpt));
            }
        }

        /// <summary>
        /// Removes the part from the document. A failed removal is not thrown: it is logged for
        /// debugging with the part's name, ID, start and length, and a warning is raised from the
        /// resource message filled with the start and length.
        /// </summary>
        public virtual void RemoveSubTextPart(ICommonText txCommon, SubTextPart subTextPart)
        {
            if (!txCommon.SubTextParts.Remove(subTextPart, true, true))
            {
                MainAppNotify.NotifyNoDialogDebug(
                    string.Format(CultureInfo.InvariantCulture,
                        "RemoveSubTextPart failed: part=[name={0} id={1} start={2} length={3}]",
                        subTextPart.Name, subTextPart.ID, subTextPart.Start, subTextPart.Length));

                Notifier.NotifyNoDialog(
                    level: NotificationLevel.Warning,
                    notificationCode: ReportNotificationIds.NotifyReportRemoveSubTextPartFailed,
                    string.Format(Resources.NotifyReportRemoveSubTextPartFailed, subTextPart.Start, subTextPart.Length));
            }
        }

        /// <summary>
        /// Returns the character count of the text part from TextParts.GetItem(), or 0 when that
        /// part is not IFormattedText; AddSubTextPart uses it to bound the excerpt.
        /// </summary>
        public int GetTextPartLength(ICommonText txCommon)
        {
            if (!(txCommon.TextParts.GetItem() is IFormattedText textPart))
            {
                return 0;
            }

            return textPart.TextChars.Count;
        }

        /// <summary>
        /// Finds a table's part by the '-' form of its ID.
        /// </summary>
        public virtual SubTextPart FindSubTextPart(ICommonText txCommon,
                                                   int tableId)
        {
            return FindSubTextPart(txCommon, tableId, '-');
        }

        /// <summary>
        /// Finds a table list's part by the ':' form of its ID.
        /// </summary>
        public virtual SubTextPart FindSubTextPartTableList(ICommonText txCommon,
                                                            int tableListId)
        {
            return FindSubTextPart(txCommon, tableListId, ':');
        }

        /// <summary>
        /// Matches the separator and the whole ID among the IDs that end the name (from a table
        /// list's last ":", else from the last "-"), so neither a longer ID nor the name itself
        /// matches. Example: looking for "-1" matches "txmb_x-1" and "TableList_y:5-1-40" but not
        /// "txmb_x-12" or "txmb_x-1-40".
        /// </summary>
        public virtual SubTextPart FindSubTextPart(ICommonText txCommon,
                                                   int tableId,
                                                   char separator)
        {
            if (txCommon == null)
            {
                throw new ArgumentNullException("Caller passed null parameter for txCommon");
            }

            // For a name with neither ':' nor '-', LastIndexOf returns -1 and Math.Max turns it
            // into 0, so the whole name is searched. For a table list lookup with ID 5,
            // "TableList_y:5-1-40" gives ":5-1-40", and ":5-1-40-" contains ":5-", so it matches.
            // Parts are scanned in collection order, the first match wins, and null comes back
            // when none match.
            return
                (from SubTextPart subTextPart in txCommon.SubTextParts
                 let name = subTextPart.Name
                 let ids = name.Substring(Math.Max(0, name.LastIndexOf(name.Contains(":") ? ':' : '-')))
                 where (ids + "-").Contains(separator + tableId.ToString(CultureInfo.InvariantCulture) + "-")
                 select subTextPart).FirstOrDefault();
        }

        /// <summary>
        /// Reports whether the part's name begins with the given prefix; a null part gives false.
        /// StartsWith(string) compares using the current culture.
        /// </summary>
        public bool IsSubTextPartForTableList(SubTextPart subTextPart,
            string prefix)
        {
            var result = false;
            if (subTextPart != null)
            {
                result = subTextPart.Name.StartsWith(prefix);
            }

            return result;
        }

        /// <summary>
        /// The same test, using the TableListNamePrefix resolved in the constructor.
        /// </summary>
        public bool IsSubTextPartForTableList(SubTextPart subTextPart)
        {
            var result = false;
            if (subTextPart != null)
            {
                result = subTextPart.Name.StartsWith(TableListNamePrefix);
            }

            return result;
        }
    }
}
