using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Properties;


namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// List of line styles.
    /// </summary>
    internal class LineStyleListBox : ListBox
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LineStyleListBox"/> class.
        /// </summary>
        public LineStyleListBox()
            :this(AllowNoneLineStyle.No)
        {
        }
    
        /// <summary>
        /// Initializes a new instance of the <see cref="LineStyleListBox"/> class.
        /// </summary>
        /// <param name="allowNone">The allow none.</param>
        public LineStyleListBox(AllowNoneLineStyle allowNone)
        {
            // The list is filled only here, so changing AllowNone later does not add or remove the
            // no-line entry.
            AllowNone = allowNone;
            FillList();
            Connect();
        }
    
        /// <summary>
        /// Gets or sets a value indicating whether [allow none].
        /// </summary>
        /// <value><c>true</c> if [allow none]; otherwise, <c>false</c>.</value>
        public AllowNoneLineStyle AllowNone { get; set; }
    
        /// <summary>
        /// Gets or sets the line settings.
        /// </summary>
        /// <value>The line settings.</value>
        [Browsable(false)]
        public LineSettings LineSettings
        {
            get
            {
                // With no selection, the first item is returned, which is a solid line of width 0,
                // so the getter never returns null while the list is filled.
                if (SelectedIndex < 0)
                    return (LineSettings)Items[0];
                else
                    return (LineSettings)Items[SelectedIndex];
            }
            set
            {
                // Items are matched with LineSettings equality. A value that is not in the list
                // selects the first item instead of clearing the selection.
                bool notSet = true;
                for (int index = 0; index < Items.Count; index++)
                {
                    if ((LineSettings)Items[index] == value)
                    {
                        SelectedIndex = index;
                        notSet = false;
                        break;
                    } // end if
                } // end for
                if (notSet)
                    SelectedIndex = 0;
            } // end set
        } // end prop
    
        /// <inheritdoc />
        public override DrawMode DrawMode
        {
            get
            {
                // The getter always reports OwnerDrawFixed, so the DrawItem handler draws every
                // item whatever value was assigned.
                return DrawMode.OwnerDrawFixed;
            }
            set
            {
                base.DrawMode = value;
            } // end set
        }
    
        #region Private Methods
    
        private void FillList()
        {
            // This adds five styles for each of the widths 0, 2 and 3, giving 15 items, or 16 when
            // the no-line entry is allowed.
            AddLines(0);
            AddLines(2);
            AddLines(3);
    
            if (AllowNone == AllowNoneLineStyle.Yes)
            {
                Items.Add(LineSettings.NoLine);
                // The item height is only set when the no-line entry is present.
                ItemHeight = 16;
            }
        } // end method
    
        private void AddLines(int width)
        {
            Items.Add(new LineSettings(GraphLineStyle.Solid, width));
            Items.Add(new LineSettings(GraphLineStyle.Dash, width));
            Items.Add(new LineSettings(GraphLineStyle.Dot, width));
            Items.Add(new LineSettings(GraphLineStyle.DashDot, width));
            Items.Add(new LineSettings(GraphLineStyle.DashDotDot, width));
        } // end method
    
        private void Connect()
        {
            DrawItem += LineStyleListBoxDrawItem;
        } // end method
    
        private void LineStyleListBoxDrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            // The line is drawn across the middle of the item, 1 pixel in from each side, using
            // the item's own width and dash style.
            LineSettings ls = (LineSettings)Items[e.Index];
    
            if (GraphLineStyleConverter.DoDrawLine(ls.LineStyle))
            {
                using (Pen pen = new Pen(Color.DarkBlue))
                {
                    pen.Width = ls.Width;
                    pen.DashStyle = GraphLineStyleConverter.ToDashStyle(ls.LineStyle);
    
                    e.Graphics.DrawLine(pen,
                                        e.Bounds.Left + 1, e.Bounds.Top + e.Bounds.Height / 2,
                                        e.Bounds.Right - 1, e.Bounds.Top + e.Bounds.Height / 2);
                } // end -- using
            } // end -- (if line)
            else // Draw text
            {
                using (Brush text = new SolidBrush(ForeColor))
                {
                    e.Graphics.DrawString(Resources.LineStylePointsOnly, Font, text, e.Bounds.Location);
                } // end -- using (text)
            } // end -- else (if not line)
            e.DrawFocusRectangle();
        } // end method
    
        #endregion
    } // end class
} // end of namespace CalroVex.CommonComponents.Graph.Curves
