/*
 * Handles a delete or backspace in the formatted view for report content. Inside one undo action
 * it tries three removers: a generated report table, text fields in or next to the selection, and
 * an image linked to a graph. If any of them removed something, it clears the selected text. The
 * report context and subtext manipulator are resolved once from the container in the constructor
 * and then used by the removers. The return value tells the caller whether report content was
 * removed.
 */
namespace CalroVex.Common.ReportViews.Classes.Document.Events {
    using System;
    using System.Collections.Generic;

    using CalroVex.Common.ReportViews.Interfaces;
    using TXTextControl;
    using Unity;

    using Core = Common.PublicInterfaces.Core.Interfaces;
    using General = Common.PublicInterfaces.CommonComponents.General;
    using PublicInterfaces = Common.PublicInterfaces;

    internal class RemoveHandler<TEnum, S> : CalroVex.Common.ReportViews.Interfaces.IRemoveHandler where TEnum : struct, IComparable, IFormattable, IConvertible where S : struct, IComparable, IFormattable, IConvertible {
        private IUnityContainer Container {
            get;
        }

        private IReportContext<TEnum, S> ReportContext {
            get;
        }

        private ISubTextManipulator SubTextManipulator {
            get;
        }

        private IReportDocumentImages<TEnum> ReportImages {
            get;
        }

        public RemoveHandler(IUnityContainer container) {
            Container = container ?? throw new ArgumentNullException();
            ReportContext = Container.Resolve<IReportContext<TEnum, S>>();
            SubTextManipulator = Container.Resolve<ISubTextManipulator>();
        }

        public virtual bool HandleRemove(IFormattedText txFormatted, ICommonText txCommon, bool leftSide) {
            // BEGIN UNDO
            txCommon.BeginUndoAction("Backspace");

            // The |= form always evaluates the right-hand call, so all three removers run even
            // after an earlier one succeeded. A table, fields and an image can therefore all go in
            // one call.
            bool handled = HandleRemoveTable(txFormatted.Tables, txCommon);

            handled |= HandleRemoveTextFields(txFormatted.Selection, txFormatted.TextFields, leftSide);
            handled |= HandleRemoveImage(txFormatted.Images);

            if(handled) {
                // if the SubText has only one character in it (CR in this case) then Delete will cause the removal of the entire SubText
                // but if we don't do the delete the formatted view will have a leftover character that will mess up our Sync
                txFormatted.Selection.Text = "";
            }

            // END UNDO
            txCommon.EndUndoAction();

            return handled;
        }

        private bool HandleRemoveTable(TableCollection tables, ICommonText txCommon) {
            Table table = tables.GetItem();

            if (null == table) {
                return false;
            }

            // Only tables whose ID is in either the open or the closed report dictionary count as
            // generated. Any other table is left for the control's normal handling.
            if (!ReportContext.Dictionary.Keys.Contains(table.ID) && !ReportContext.DictionaryClosed.Contains(table.ID)) {
                return false;
            }

            // Table is part of generated report, allow backspacing

            SubTextPart edSub = SubTextManipulator.FindSubTextPart(txCommon, table.ID);

            // When the table belongs to a subtext part, the whole part is removed. Otherwise only
            // the table is removed.
            if (null != edSub) {
                txCommon.SubTextParts.Remove(edSub, false, false);
            }
            else {
                tables.Remove(table.ID);
            }


            return true;
        }

        /// <summary>
        /// Fields overlapping the selection are tried first. Adjacency is checked only for an empty
        /// selection, using leftSide to pick the direction. A non-empty selection that overlaps no
        /// field returns false.
        /// </summary>
        private bool HandleRemoveTextFields(Selection selection, TextFieldCollection textFields, bool leftSide) {
            bool handled = HandleRemoveSelectedTextFields(selection, textFields);

            if (handled) {
                return handled;
            }

            if (selection.Length == 0 && leftSide) {
                return HandleRemoveLeftAdjacentTextFields(selection, textFields);
            }
            else if (selection.Length == 0 && false == leftSide) {
                return HandleRemoveRightAdjacentTextFields(selection, textFields);
            }

            return false;
        }

        /// <summary>
        /// Only the first field that starts one position after the caret and contains the input
        /// position is removed.
        /// </summary>
        private bool HandleRemoveRightAdjacentTextFields(Selection selection, TextFieldCollection textFields) {
            foreach (TextField field in textFields) {
                if (field.Start == (selection.Start + 1) && field.ContainsInputPosition) {
                    textFields.Remove(field, false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches a field whose last character is at the caret. For example, a field with Start 10
        /// and Length 3 ends at 12, so a caret at 12 removes it. Only the first match is removed.
        /// </summary>
        private bool HandleRemoveLeftAdjacentTextFields(Selection selection, TextFieldCollection textFields) {
            foreach (TextField field in textFields) {
                if (field.Start + (field.Length - 1) == selection.Start) {
                    textFields.Remove(field, false);
                    return true;
                }
            }
            return false;
        }

        private bool HandleRemoveSelectedTextFields(Selection selection, TextFieldCollection textFields) {
            List<TextField> removeItems = new List<TextField>();
            int start = selection.Start;
            int end = start + selection.Length;

            // during dev noted testing didn't account for a field end being 1 character after selection end (IMAGES)
            // doing 1 + on all fields works
            foreach (TextField field in textFields) {
                // The field bounds are shifted down by half a character before the overlap test.
                // For a field with Start 10 and Length 3 this gives 9.5 to 11.5. A caret at 11
                // lies inside and removes the field, while a caret at 12 does not.
                float fStart = field.Start - 0.5f;
                float fEnnd = field.Start + (field.Length - 1) - 0.5f;

                if (((start >= fStart) && (start <= fEnnd))
                    || ((end >= fStart) && (end <= fEnnd))
                    || ((fStart >= start) && (fStart <= end))
                    || ((fEnnd >= start) && (fEnnd <= end))) {
                    removeItems.Add(field);
                }
            }

            // Fields are gathered first and removed afterwards, so the collection is not changed
            // while the foreach above is still enumerating it.
            if (removeItems.Count > 0) {
                foreach (TextField item in removeItems) {
                    textFields.Remove(item, false);
                }
                return true;
            }
            return false;
        }

        private bool HandleRemoveImage(ImageCollection images) {
            Image image = images.GetItem();
            if (null == image) {
                return false;
            }

            // Images only have GUIDs while text fields have Start/End
            if (null == ReportContext.Images.FindGraphForImage(image)) {
                return false;
            }

            images.Remove(image);
            return true;
        }
    }
}
