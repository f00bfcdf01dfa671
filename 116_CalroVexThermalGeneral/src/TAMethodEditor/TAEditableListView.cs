/*
 * Embeds WinForms editing controls into a list view so that each row's argument values can be
 * edited in place. When editing is on, each row's segment is fetched through the parent form's
 * accessor and its format string is parsed into literal labels. Label, text box, check box and
 * combo box controls are then laid out left to right in column 1, alternating with the segment's
 * arguments. Each value control keeps its argument object in Tag, and its event handlers write
 * edits back into that object. Scrolling tears the controls down and rebuilds them from the new
 * top row, with LastTopIndex recording which row was last used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.ThermalResources.Properties;
using static CalroVex.XmlRpc.TAXmlRpcProxyBase;
using CalroVex.UIComponents;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral.TAMethodEditor
{
    /// <summary>
    /// Controls are found again by name, so a redraw reuses them instead of creating duplicates:
    /// "{Id}_{i}" for value controls, "L{Id}Begin_{i}" or "L{Id}End_{i}" for literal labels, and
    /// "{Id}_{i}.0" for a units label.
    /// </summary>
    public class TAEditableListView : TAListView
    {
        // Windows scroll and wheel messages WndProc reacts to.
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;
        private const int WM_MOUSEWHEEL = 0x020A;

        /// <summary>
        /// Reads the "Accessor" property of the hosting form; it is null while the list view has no
        /// parent form, and callers such as DrawEditableControls dereference it without checking.
        /// </summary>
        public iiAccessor accessor
        {
            get
            {
                var parentForm = ParentForm;
                if (parentForm != null)
                {
                    return iiAccessor.GetObjectProperty("Accessor", parentForm) as iiAccessor;
                }
                return null;
            }
        }

        /// <summary>
        /// Tooltip taken from the parent form's "ToolTip1" property; the text-box builder uses it
        /// to attach range hints.
        /// </summary>
        public  ToolTip ParentToolTip
        {
            get
            {
                var pForm = ParentForm;
                if (pForm != null)
                {
                    return iiAccessor.GetObjectProperty("ToolTip1", pForm) as ToolTip;
                }
                return null;
            }
        }

        public ErrorProvider ParentErrorProvider
        {
            get
            {
                var pForm = ParentForm;
                if (pForm != null)
                {
                    return iiAccessor.GetObjectProperty("ErrorProvider", pForm) as ErrorProvider;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns "" when the form's ErrorString is unset or empty, but null when there is no
        /// parent form at all.
        /// </summary>
        public string ParentErrorString
        {
            get
            {
                var pForm = ParentForm;
                if (pForm != null)
                {
                    string errString = iiAccessor.GetObjectProperty("ErrorString", pForm) as string;
                    if (string.IsNullOrEmpty(errString)) return "";
                    return errString;
                }
                return null;
            }

            // Without a parent form the assignment is silently ignored.
            set
            {
                if (ParentForm != null) iiAccessor.SetObjectProperty("ErrorString", ParentForm, value);
            }
        }

        /// <summary>
        /// Base processing runs first, so TopItem already reflects the new scroll position when it
        /// is compared with LastTopIndex below.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            //Non-client mouse down and vertical scroll messages, from Windows
            if (m.Msg == 0xA1 || m.Msg == WM_VSCROLL || m.Msg == WM_MOUSEWHEEL)
            {
                // A full teardown and rebuild happens only when the top row actually changed,
                // because every control's position depends on which row is first visible;
                // recording the index first stops repeated messages at the same position from
                // rebuilding again.
                if (Editing && TopItem != null && LastTopIndex != TopItem.Index)
                {
                    LastTopIndex = TopItem.Index;

                    ClearEmbeddedObjects();
                    RedrawListViewItems(TopItem.Index);
                }
            }
            else if (m.Msg == WM_HSCROLL || m.Msg == WM_MOUSEWHEEL)
            {
                // Horizontal scrolling does not change the top row, so the existing controls are
                // only repositioned by name rather than cleared.
                if (Editing && TopItem != null)
                {
                    RedrawListViewItems(TopItem.Index);
                }
            }
            return;
        }

        #region colors, drawing methods for list view items. (sub items), mouse events are added here.

        /// <summary>
        /// While editing, column 1 is painted without its text, because the embedded controls are
        /// placed over that cell and would otherwise overlap the raw segment text.
        /// </summary>
        public override void DoDrawSubitem(object sender, DrawListViewSubItemEventArgs e, bool drawItemText, Image image)
        {
            if (e.ColumnIndex != 1 || !Editing)
                base.DoDrawSubitem(sender, e, drawItemText, image);
            else
            {
                //draw text without paragraph mark.
                base.DoDrawSubitem(sender, e, false, image);
            }
        }

        /// <summary>
        /// Expects accessor.CurrentSegments to be indexed the same way as Items, so that row
        /// itemIndex maps to segment itemIndex; rows whose segment or Arguments list is null get no
        /// controls.
        /// </summary>
        public void DrawEditableControls(int itemIndex, int columnIndex)
        {
            if (Items.Count == 0)
                return;

            var segs = accessor.CurrentSegments;
            var currentSegment = iiAccessor.CollectionGetItem(segs, itemIndex);

            if (currentSegment != null)
            {
                var args = (List<object>)iiAccessor.GetObjectField("Arguments", currentSegment);
                if (args != null)
                {
                    createControlsForTheSegment(currentSegment, args, itemIndex, Items[itemIndex].SubItems[columnIndex].Bounds.Location);
                }
            }

            return;
        }

        /// <summary>
        /// Lays out one row: labels and value controls alternate left to right, starting at
        /// position, and each add* helper returns the point where the next control goes.
        /// </summary>
        private void createControlsForTheSegment(object segment, List<object> Arguments, int itemIndex, Point position)
        {
            // Collect Labels from segment.FormatString

            string sID = (string)iiAccessor.GetObjectProperty("Id", segment);
            // The segment Id is the prefix of every control name for this row, so a segment
            // without an Id gets no controls.
            if (string.IsNullOrEmpty(sID)) return;

            // When the format string carries a segment id, the localized text for that id replaces
            // it.
            string formatString = (string)iiAccessor.GetObjectField("FormatString", segment);
            string _sID = iiAccessor.GetSegmentID(formatString);
            if (!string.IsNullOrEmpty(_sID))
            {
                formatString = GetLocalizedSegment(_sID);
            }

            if (string.IsNullOrEmpty(formatString)) return;
            // The format string must contain a '|'; only the text after the first '|' is parsed
            // for labels and placeholders.
            formatString = formatString.Split('|')[1].Trim();

            // Parsed labels are cached in the first subitem's Tag, so each row's format string is
            // parsed only on its first draw.
            var segmentLabelSets = Items[itemIndex].SubItems[0].Tag as TAList<TAStringSet>;
            if (segmentLabelSets == null)
            {
                segmentLabelSets = getLabelsFromFormatString(formatString);
                Items[itemIndex].SubItems[0].Tag = segmentLabelSets;
            }

            Color backColor = GetItemBackColor(itemIndex);
            //clear background
            var backRect = GetItemRect(itemIndex);
            // The background is cleared only from column 1 onward, leaving column 0 as painted,
            // and is inset by one pixel on the left and bottom.
            backRect.X += Columns[0].Width;
            backRect.Width -= Columns[0].Width;

            using (Graphics g = CreateGraphics())
            using (Brush br = new SolidBrush(GetItemBackColor(itemIndex)))
                g.FillRectangle(br, backRect.X + 1, backRect.Y, backRect.Width - 1, backRect.Height - 1);


            int i = 0;
            for (; i < Arguments.Count; i++)
            {
                // Labels and arguments share the index i, so label i is placed just before
                // argument i. Blank text before a placeholder is stored as an empty slot, so the
                // labels stay aligned with their arguments.
                position = addLabelCtrlFromLblArray(segmentLabelSets, i, position, sID + "Begin", backColor);

                // Dispatch uses the runtime type's Name; for a generic type such as
                // TAListSet<string> that name is "TAListSet`1", which is the case label that
                // matches it.
                var arg = Arguments[i];
                Type argType = arg.GetType();
                switch (argType.Name)
                {
                    case "TADoubleSet":
                    case "TAIntSet":
                    case "TAStringSet":
                    {
                        position = addTextboxCtrlFromArgumentList(position, sID, i, arg, backColor);                        
                        break;
                    }
                    case "TABoolSet":
                    {
                        position = addCheckboxCtrlFromArgumentList(position, sID, i, arg, backColor);                        
                        break;
                    }

                    case "TAListSet<string>":
                    case "TAListSet<int>":
                    case "TAListSet<double>":
                    case "TAListSet`1":
                    {
                        position = addComboboxCtrlFromArgumentList(position, sID, i, arg);                        
                        break;
                    }
                    default:
                    {
                        throw new NotImplementedException("Cannot handle type of the variable [{0}]");
                    }
                }

            }

            //add trailing label if there is one
            addLabelCtrlFromLblArray(segmentLabelSets, i, position, sID + "End", backColor);
        }

        /// <summary>
        /// The alternating scheme applies only when AlternatingRowColor is set: selected rows take
        /// SelectedRowColor and odd rows AlterColor. For example, unselected row 3 gets AlterColor
        /// and row 4 BackColor; with the flag off, every row uses BackColor.
        /// </summary>
        private Color GetItemBackColor(int ndx)
        {
            Color clr = BackColor;
            if (AlternatingRowColor)
            {
                if (SelectedIndices.Contains(ndx)) clr = base.SelectedRowColor;
                else if (AlternatingRowColor && (ndx % 2) != 0) clr = AlterColor;
            }

            return clr;
        }



        /// <summary>
        /// The resulting list is indexed in step with the argument list, which is how
        /// createControlsForTheSegment pairs label i with argument i.
        /// </summary>
        private TAList<TAStringSet> getLabelsFromFormatString(string formatString)
        {
            var tmpList = new TAList<TAStringSet>();

            // Splits the format string into the literal text before each "{...}" placeholder,
            // with a null entry where that text is blank, plus any trailing text. For
            // "Ramp {0} to {1} C" the result is ["Ramp", "to", "C"]. An
            // unmatched '{' makes IndexOf return -1, so the rest of the string, '{' included, is
            // dropped.
            while (formatString.Length > 0)
            {
                int i = formatString.IndexOf('{');
                if (i >= 0)
                {
                    if (formatString.Substring(0, i).Trim().Length > 0)
                        tmpList.Add(new TAStringSet(formatString.Substring(0, i).Trim()));
                    else
                        tmpList.Add(null);
                    // The search for '}' starts at the '{', so the placeholder's contents are
                    // skipped whatever they hold.
                    i = formatString.IndexOf('}', i);
                    formatString = i >= 0 ? formatString.Substring(i + 1).Trim() : "";
                }
                else
                {
                    tmpList.Add(new TAStringSet(formatString.Trim()));
                    formatString = "";
                }
            }

            return tmpList;
        }
        /// <summary>
        /// Only TAListSet&lt;string&gt; is handled; any other argument yields no control and
        /// returns position unchanged.
        /// </summary>
        private Point addComboboxCtrlFromArgumentList(Point position, string sID, int i, object arg)
        {
            string varName = $"{sID}_{i}";
            var typedArg = arg as TAListSet<string>;
            if (typedArg == null)
            {
                return position;
            }
            int width = 0;
            ComboBox cmb;
            // Items, width and the change handler are set up only when the combo box is first
            // created; a reused combo box keeps its width and its current selection.
            if (!Controls.ContainsKey(varName))
            {
                cmb = new ComboBox { Name = varName, DropDownStyle = ComboBoxStyle.DropDownList };
                foreach (string item in typedArg.items)
                {
                    string str = iiAccessor.GetInstString(item, accessor.Startup);
                    cmb.Items.Add(str);
                    //get the width
                    Size sz = Helper.GetTextStringSize(cmb, str);
                    // Width is the widest item's text width plus 25 pixels for the drop-down
                    // button, so an item 80 pixels wide gives a box 105 pixels wide.
                    width = Math.Max(width, sz.Width + 25);
                }
                // Only the first stored selection is shown; an empty selections array leaves the
                // box with no selection.
                if (typedArg.selections.Length > 0)
                    cmb.SelectedIndex = typedArg.selections[0];
                cmb.SelectedIndexChanged += cmb_SelectedIndexChanged;
                Controls.Add(cmb);
            }
            else
            {
                cmb = Controls[varName] as ComboBox;
                if (cmb != null)
                {
                    width = cmb.Width;
                }
            }

            if (cmb != null)
            {
                // Controls of rows whose top lies above the first visible row are hidden rather
                // than removed.
                cmb.Visible = (position.Y >= TopItem.Bounds.Top);
                cmb.Tag = arg;
                cmb.Location = new Point(position.X, position.Y - 1);
                cmb.Width = width;
                // Every control advances the layout by its width plus a 4-pixel gap.
                position = new Point(position.X + cmb.Width + 4, position.Y);
            }
            return position;
        }

        /// <summary>
        /// Writes the chosen index back to the argument as a single-element selections array.
        /// </summary>
        void cmb_SelectedIndexChanged(object sender, EventArgs e)
        {
            var cmb = sender as ComboBox;
            if (cmb != null)
            {
                var typedArg = cmb.Tag as TAListSet<string>;
                if (typedArg != null)
                {
                    typedArg.selections = new[] { cmb.SelectedIndex };
                }
            }
        }

        /// <summary>
        /// TABoolSet.units holds two captions split on ':', the first shown when checked and the
        /// second when unchecked; OnCheckboxChecked swaps them on each change.
        /// </summary>
        private Point addCheckboxCtrlFromArgumentList(Point position, string sID, int i, object arg, Color backColor)
        {
            string varName = $"{sID}_{i}";
            var typedArg = arg as TABoolSet;
            if (typedArg == null)
            {
                return position;
            }
            CheckBox chk;
            if (!Controls.ContainsKey(varName))
            {
                chk = new CheckBox { Name = varName, AutoSize = true, TextAlign = ContentAlignment.BottomLeft };
                string[] units = typedArg.units.Split(':');
                chk.Text = typedArg.value ? units[0] : units[1];
                chk.Checked = typedArg.value;
                chk.CheckedChanged += OnCheckboxChecked;
                Controls.Add(chk);
            }
            else
                chk = Controls[varName] as CheckBox;

            if (chk != null)
            {
                chk.BackColor = backColor;
                chk.Visible = (position.Y >= TopItem.Bounds.Top);
                chk.Tag = arg;
                chk.Location = position;
                // Height follows row 0, so all rows are assumed to be the same height.
                chk.Height = GetItemRect(0).Height - 1;
                chk.Width = Math.Max(40, Helper.GetTextStringSize(chk, chk.Text).Width + 20);
                position = new Point(position.X + chk.Width + 4, position.Y);
            }
            return position;
        }

        /// <summary>
        /// Handles the three scalar argument kinds. The text is set only when a box is created, so
        /// text typed by the user survives later redraws, while the tooltip text on the argument is
        /// recomputed on every call.
        /// </summary>
        private Point addTextboxCtrlFromArgumentList(Point position, string sID, int i, object arg, Color labelBackColor)
        {
            string varName = $"{sID}_{i}";
            TextBox txt;
            string unitsToDisplay = "";

            if (arg is TADoubleSet)
            {
                var typedArg = arg as TADoubleSet;
                typedArg.TooltipText = createTipText(typedArg);

                if (!Controls.ContainsKey(varName))
                {
                    txt = new TextBox
                    {
                        Name = varName,
                        TextAlign = HorizontalAlignment.Right,
                        Text = Convert.ToString(typedArg.value)
                    };

                    // A parent form without a ToolTip1 makes ParentToolTip null, so this call
                    // needs the form to provide one.
                    ParentToolTip.SetToolTip(txt, typedArg.TooltipText);
                    txt.Validating += OnValidateData;
                    Controls.Add(txt);
                }
                else
                {
                    txt = Controls[varName] as TextBox;
                }
                // Units are shown for double and int arguments only; a string argument never gets
                // a units label.
                unitsToDisplay = typedArg.units;
            }
            else if (arg is TAIntSet)
            {
                var typedArg = arg as TAIntSet;
                typedArg.TooltipText = createTipText(typedArg);

                if (!Controls.ContainsKey(varName))
                {
                    txt = new TextBox
                    {
                        Name = varName,
                        TextAlign = HorizontalAlignment.Right,
                        Text = Convert.ToString(typedArg.value)
                    };
                    ParentToolTip.SetToolTip(txt, typedArg.TooltipText);
                    txt.Validating += OnValidateData;
                    Controls.Add(txt);
                }
                else
                    txt = Controls[varName] as TextBox;

                unitsToDisplay = typedArg.units;
            }
            else if (arg is TAStringSet)
            {
                var typedArg = arg as TAStringSet;
                typedArg.TooltipText = createTipText(typedArg);

                if (!Controls.ContainsKey(varName))
                {
                    txt = new TextBox
                    {
                        Name = varName,
                        Text = typedArg.value
                    };
                    ParentToolTip.SetToolTip(txt, typedArg.TooltipText);
                    txt.Validating += OnValidateData;
                    Controls.Add(txt);
                }
                else
                    txt = Controls[varName] as TextBox;
            }
            else
            {
                return position;
            }

            if (txt != null)
            {
                txt.Visible = (position.Y >= TopItem.Bounds.Top);
                txt.Tag = arg;
                // The width follows the current text, with a minimum of 40 pixels, so the box is
                // resized to its contents on every redraw.
                txt.Width = Math.Max(40, Helper.GetTextStringSize(txt, txt.Text).Width + 4);
                txt.Height = txt.Height - 2;
                txt.Location = new Point(position.X, position.Y);
                position = new Point(position.X + txt.Width + 4, position.Y);
            }

            // The units label is named after the text box with ".0" appended, so
            // ClearControlsOfAnItem removes it along with the box.
            if (!string.IsNullOrEmpty(unitsToDisplay) && txt != null)
            {
                position = createLabelCtrl(position, unitsToDisplay, txt.Name + ".0", labelBackColor);
            }
            
            return position;
        }

        /// <summary>
        /// Builds the "min - max units" hint that is shown as the tooltip and reused in range error
        /// messages; an argument of any other type throws.
        /// </summary>
        private string createTipText(object dataSet)
        {
            string ttText = "";
            if (dataSet is TAStringSet)
            {
                var _dataSet = dataSet as TAStringSet;
                // The precision is overwritten here, so string bounds are always formatted with
                // "10.0" whatever the argument held.
                _dataSet.precision = "10.0";        // string may be as long as 10 characters
                // When min equals max the hint stays empty, and OnValidateData then accepts any
                // text length.
                if (_dataSet.min != _dataSet.max)
                    ttText = string.Format(CultureInfo.CurrentCulture, "{0} - {1} {2}",
                        TADataSet<int>.ToString(Convert.ToInt32(_dataSet.min), _dataSet.precision),
                        TADataSet<int>.ToString(Convert.ToInt32(_dataSet.max), _dataSet.precision), _dataSet.units);
            }
            else if (dataSet is TAIntSet)
            {
                var _dataSet = dataSet as TAIntSet;
                ttText = string.Format(CultureInfo.CurrentCulture, "{0} - {1} {2}",
                    TADataSet<int>.ToString(_dataSet.min, _dataSet.precision),
                    TADataSet<int>.ToString(_dataSet.max, _dataSet.precision), _dataSet.units);
            }
            else if (dataSet is TADoubleSet)
            {
                var _dataSet = dataSet as TADoubleSet;
                ttText = string.Format(CultureInfo.CurrentCulture, "{0} - {1} {2}",
                    TADataSet<double>.ToString(_dataSet.min, _dataSet.precision),
                    TADataSet<double>.ToString(_dataSet.max, _dataSet.precision), _dataSet.units);
            }
            else
                throw new NotImplementedException("The type " + dataSet.GetType().Name + "has not been implemented");
            return ttText;
        }

        /// <summary>
        /// Runs on each text box's Validating event. It parses the text for the argument's type,
        /// checks it against min and max, and writes it back only if it is valid. The result, or ""
        /// when valid, is pushed to the form's ErrorProvider and ErrorString.
        /// </summary>
        public void OnValidateData(object sender, CancelEventArgs e)
        {
            var pErrorProvider = ParentErrorProvider;
            var txt = sender as TextBox;
            if (txt == null || txt.Tag == null) return;
            string errMsg = "";
            Type tagType = txt.Tag.GetType();
            if (tagType == typeof(TADoubleSet))
            {
                double dblValue;
                // Parsing uses the current culture; text that does not parse leaves the stored
                // value unchanged and reports the invalid-format message.
                if (double.TryParse(txt.Text, out dblValue))
                {
                    var dataSet = txt.Tag as TADoubleSet;
                    // Both bounds are inclusive: with min 0 and max 100, 100 is accepted and 100.5
                    // is rejected.
                    if (dataSet != null && (dataSet.max < dblValue || dataSet.min > dblValue))
                        errMsg = string.Format(CultureInfo.CurrentCulture, Resources.TAMethodHelper_ValidateControlData__0__is_out_of_the_range___1____, TADataSet<double>.ToString(dblValue, dataSet.precision), dataSet.TooltipText);
                    else
                    {
                        if (dataSet != null)
                        {
                            // An accepted value is stored, and the box is re-filled with it
                            // formatted to the argument's precision.
                            dataSet.value = dblValue;
                            (sender as Control).Text = TADataSet<double>.ToString(dataSet.value, dataSet.precision);
                        }
                    }
                }
                else
                    errMsg = Resources.TAEditableListView_OnValidateData_Invalid_format_;
            }
            else if (tagType == typeof(TAIntSet))
            {
                int dblValue;
                if (int.TryParse(txt.Text, out dblValue))
                {
                    var dataSet = txt.Tag as TAIntSet;
                    if (dataSet != null && (dataSet.max < dblValue || dataSet.min > dblValue))
                    {
                        errMsg = string.Format(CultureInfo.CurrentCulture, Resources.TAMethodHelper_ValidateControlData__0__is_out_of_the_range___1____, TADataSet<int>.ToString(dblValue, dataSet.precision), dataSet.TooltipText);
                    }
                    else
                    {
                        if (dataSet != null)
                        {
                            dataSet.value = dblValue;
                            (sender as Control).Text = TADataSet<int>.ToString(dataSet.value, dataSet.precision);
                        }
                    }
                }
                else
                    errMsg = string.Format(Resources.TAEditableListView_OnValidateData_Invalid_format_);

            }
            else if (tagType == typeof(TAStringSet))
            {
                var dataSet = txt.Tag as TAStringSet;
                // For text arguments the length is checked, and text of a valid length is written
                // back. For example, with min 0 and max 10, an 11-character entry is an
                // error.
                int textLen = txt.Text.ToString(CultureInfo.InvariantCulture).Length;
                if (dataSet != null)
                    errMsg = (Convert.ToInt32(dataSet.max) >= textLen && textLen >= Convert.ToInt32(dataSet.min)) ||
                             dataSet.TooltipText == ""
                        ? ""
                        : string.Format(CultureInfo.CurrentCulture, Resources.TAEditableListView_OnValidateData_Number_of_characters_in_string_is_out_of_the_range___0____, dataSet.TooltipText);
                if (dataSet != null && errMsg == "")
                    dataSet.value = txt.Text;
            }
            // An empty errMsg clears any earlier error mark on the box, and tags of other types
            // fall through with errMsg "", so any earlier error is cleared.
            pErrorProvider.SetError(txt, errMsg);
            // The last validation result is mirrored to the form's ErrorString, which
            // ClearControlsOfAnItem compares against before removing controls.
            this.ParentErrorString = errMsg;
            // Focus is kept on the box that failed, so the error stays in front of the user.
            if (!string.IsNullOrEmpty(errMsg))
                txt.Focus();
        }

        /// <summary>
        /// A lblIndex at or beyond the label count, or a null slot for blank text, places nothing
        /// and returns position unchanged.
        /// </summary>
        private Point addLabelCtrlFromLblArray(TAList<TAStringSet> labels, int lblIndex, Point position, [Localizable(false)] string sID, Color backColor)
        {
            string varName = $"L{sID}_{lblIndex}";

            if (lblIndex < labels.Count)
            {
                Label lbl;
                var stringSet = labels[lblIndex];
                if (stringSet == null)
                {
                    return position;
                }
                if (!Controls.ContainsKey(varName))
                {
                    lbl = new Label { Name = varName, TextAlign = ContentAlignment.MiddleLeft, AutoSize = true };
                    Controls.Add(lbl);
                }
                else
                    lbl = Controls[varName] as Label;

                if (lbl != null)
                {
                    lbl.Cursor = Cursors.IBeam;
                    lbl.BackColor = backColor;
                    // Like the value controls, a label is shown only for rows at or below the
                    // first visible row.
                    lbl.Visible = (position.Y >= TopItem.Bounds.Top);
                    lbl.Location = new Point(position.X, position.Y);
                    lbl.Text = labels[lblIndex].value;
                    position = new Point(position.X + lbl.Width + 4, position.Y);
                }
            }
            return position;
        }

        /// <summary>
        /// Same layout rules as the literal labels, but the name and text come straight from the
        /// caller; it is used for units labels.
        /// </summary>
        private Point createLabelCtrl(Point position, string text, string varName, Color backColor)
        {
            Label lbl;
            if (!Controls.ContainsKey(varName))
            {
                lbl = new Label { Name = varName, TextAlign = ContentAlignment.MiddleLeft, AutoSize = true };
                Controls.Add(lbl);
            }
            else
                lbl = Controls[varName] as Label;

            if (lbl != null)
            {
                lbl.Cursor = Cursors.IBeam;
                lbl.BackColor = backColor;
                lbl.Visible = (position.Y >= TopItem.Bounds.Top);
                lbl.Location = new Point(position.X, position.Y);
                lbl.Text = text;
                position = new Point(position.X + lbl.Width + 4, position.Y);
            }

            return position;
        }

        /// <summary>
        /// Keeps the caption and the bound argument in step with the check state.
        /// </summary>
        private void OnCheckboxChecked(object sender, EventArgs e)
        {
            var cb = sender as CheckBox;
            if (cb != null)
            {
                var dataSet = cb.Tag as TABoolSet;
                if (dataSet != null)
                {
                    string[] units = dataSet.units.Split(':');
                    cb.Text = cb.Checked ? units[0] : units[1];
                    dataSet.value = cb.Checked;
                }
            }
        }

        /// <summary>
        /// Removes every control whose name contains segGuid, which covers all the value controls
        /// and labels built for one segment Id. The loop runs backwards so that removing a control
        /// does not shift controls not yet visited.
        /// </summary>
        public void ClearControlsOfAnItem(string segGuid)
        {
            int controlsCount = Controls.Count;
            for (int i = controlsCount - 1; i >= 0; i--)
            {
                var ctrl = Controls[i];
                if (ctrl.Name.IndexOf(segGuid, StringComparison.Ordinal) >= 0)
                {
                    // An error mark is cleared only if its text is the form's current ErrorString,
                    // so removing the failing control also resets the form-level error.
                    var err = ParentErrorProvider.GetError(ctrl);
                    if (!string.IsNullOrEmpty(err))
                        if (err == ParentErrorString)
                        {
                            //clear the error so the form can be saved..
                            ctrl.Tag = null;
                            ParentErrorProvider.SetError(ctrl, "");
                            ParentErrorString = "";
                        }

                    Controls.Remove(ctrl);
                    ctrl.Dispose();
                }
            }
        }

        /// <summary>
        /// Removes and disposes every embedded control except PictureBoxes. The change handlers are
        /// unhooked first, and the argument objects held in Tag are disposed as well. WndProc calls
        /// this before each rebuild, and the controls are then recreated on the next redraw.
        /// </summary>
        public void ClearEmbeddedObjects()
        {
            //do the clean up here..
            int controlsCount = Controls.Count;
            // Walks backwards because Controls.Remove shifts the indices of the controls after the
            // one removed.
            for (int i = controlsCount - 1; i >= 0; i--)
            {
                var ctrl = Controls[i];
                if (ctrl is PictureBox)
                {
                    continue;
                }

                if (ctrl is CheckBox)
                    (ctrl as CheckBox).CheckedChanged -= OnCheckboxChecked;
                else if (ctrl is ComboBox)
                    (ctrl as ComboBox).SelectedIndexChanged -= cmb_SelectedIndexChanged;

                // Tags of a known type are disposed; they are the step's argument objects. Every
                // control, labels included, is disposed once it has been removed.
                if (ctrl.Tag != null)
                {
                    Type tagType = ctrl.Tag.GetType();
                    if (tagType == typeof(TADoubleSet))
                    {
                        var dataSet = ctrl.Tag as TADoubleSet;
                        if (dataSet != null)
                        {
                            dataSet.Dispose();
                        }
                    }
                    else if (tagType == typeof(TAIntSet))
                    {
                        var dataSet = ctrl.Tag as TAIntSet;
                        if (dataSet != null)
                        {
                            dataSet.Dispose();
                        }
                    }
                    else if (tagType == typeof(TABoolSet))
                    {
                        var dataSet = ctrl.Tag as TABoolSet;
                        if (dataSet != null)
                        {
                            dataSet.Dispose();
                        }
                    }
                    else if (tagType == typeof(TAStringSet))
                    {
                        var dataSet = ctrl.Tag as TAStringSet;
                        if (dataSet != null)
                        {
                            dataSet.Dispose();
                        }
                    }
                    else if (tagType == typeof(TAListSet<string>))
                    {
                        var dataSet = ctrl.Tag as TAListSet<string>;
                        if (dataSet != null)
                        {
                            dataSet.Dispose();
                        }
                    }
                    else
                        ctrl.Dispose();
                }
                Controls.Remove(ctrl);
                ctrl.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Redraws every row from startIndex to the end, placing controls in column 1; rows above
        /// startIndex are not touched.
        /// </summary>
        public override void RedrawListViewItems(int startIndex)
        {
            if (!Editing)
                return;

            for (int ndx = startIndex; ndx < Items.Count; ndx++)
            {
                DrawEditableControls(ndx, 1);
            }

        }
        
        /// <summary>
        /// Does nothing while Editing is true; only after editing ends does it copy check box
        /// states and combo box indices into their bound arguments.
        /// </summary>
        public void SaveEditedItems()
        {
            if (Editing)
                return;

            foreach (Control ctl in Controls)
            {
                // Skips controls whose Tag is null, a PictureBox or a Label; the remaining
                // controls are handled by their own type below.
                if (!(ctl.Tag != null && !(ctl.Tag is PictureBox)) || (ctl.Tag is Label))
                    continue;

                object ctlTag = ctl.Tag;
                if (ctl is CheckBox)
                {
                    var dataSet = ctlTag as TABoolSet;
                    if (dataSet != null)
                    {
                        dataSet.value = (ctl as CheckBox).Checked;
                    }
                }
                else if (ctl is ComboBox)
                {
                    if (ctlTag is TAListSet<string>)
                    {
                        var dataSet = ctlTag as TAListSet<string>;

                        // The combo box's current index is stored as the single selection, -1
                        // included when nothing is selected.
                        int index = ((ComboBox) ctl).SelectedIndex;
                        dataSet.selections = new[] {index};
                    }
                }

            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }
    }
}
