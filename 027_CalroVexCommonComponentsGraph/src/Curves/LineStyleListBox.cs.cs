using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// ListBox specialized to show line styles
    /// </summary>
    class LineStyleListBox : ListBox 
    {
        #region constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public LineStyleListBox()
            : this(AllowNoneLineStyle.No)
        {
        }

        /// <summary>
        /// Constructor to choose whether None is an option.
        /// </summary>
        /// <param name="allowNone">Allow none.</param>
        public LineStyleListBox(AllowNoneLineStyle allowNone)
        {
            // AllowNone must be set before FillList, because FillList reads it to decide whether
            // the NoLine entry is appended.
            this.AllowNone = allowNone;
            base.DrawMode = DrawMode.OwnerDrawFixed;
            FillList();
            Connect();
        }

        #endregion

        #region properties

        /// <summary>
        /// Allow NoLine as an allowable LineSetting.  Default is false.
        /// </summary>
        public AllowNoneLineStyle AllowNone
        {
            get;
            set;
        }

        /// <summary>
        /// Get/Set the LineSettings of the selected item.
        /// </summary>
        [Browsable(false)]
        public LineSettings LineSettings
        {
            get
            {
                // With nothing selected the first item is returned, so the getter never yields
                // null; it does throw if the list is empty.
                return this.SelectedIndex < 0 ? (LineSettings) this.Items[0] : (LineSettings) this.Items[this.SelectedIndex];
            }
            set
            {
                bool found = false;
                for (int i = 0; i < this.Items.Count; i++)
                {
                    // Items are compared with the LineSettings == operator, so a match depends on
                    // how that type defines equality.
                    if ((LineSettings)this.Items[i] == value)
                    {
                        this.SelectedIndex = i;
                        found = true;
                        break;
                    }
                }

                if (found == false)
                {
                    // An unknown value falls back to the first entry instead of leaving the
                    // previous selection in place.
                    this.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Dictate how this will be drawn.  Must be DrawMode.OwnerDrawFixed to do anything useful, and will be forced to that value.
        /// </summary>
        public override DrawMode DrawMode
        {
            // The getter always reports OwnerDrawFixed whatever was assigned, so the control never
            // claims another mode.
            get { return DrawMode.OwnerDrawFixed; }
            set { base.DrawMode = DrawMode.OwnerDrawFixed; }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Fill the List with available line styles.
        /// </summary>
        void FillList()
        {
            // The order here fixes the item indices: five styles at width 0, then five at 2, then
            // five at 3, and NoLine last at index 15 when allowed.
            AddLines(0); // Generic width
            AddLines(2); // Width 2
            AddLines(3); // Width 3

            if (this.AllowNone == AllowNoneLineStyle.Yes)
            {
                this.Items.Add(LineSettings.NoLine);
                // The item height is only changed when NoLine is present, which gives room for the
                // text drawn in place of a line.
                ItemHeight = 16;
            }
        }

        void AddLines(int width)
        {
            // Five entries per width, always in the order Solid, Dash, Dot, DashDot, DashDotDot.
            this.Items.Add(new LineSettings(GraphLineStyle.Solid, width));
            this.Items.Add(new LineSettings(GraphLineStyle.Dash, width));
            this.Items.Add(new LineSettings(GraphLineStyle.Dot, width));
            this.Items.Add(new LineSettings(GraphLineStyle.DashDot, width));
            this.Items.Add(new LineSettings(GraphLineStyle.DashDotDot, width));
        }
        /// <summary>
        /// Connect to events.
        /// </summary>
        void Connect()
        {
            this.DrawItem += LineStyleListBoxDrawItem;
        }

        void LineStyleListBoxDrawItem(object sender, DrawItemEventArgs e)
        {
            // Drawing the background first lets the selection highlight show beneath the line.
            e.DrawBackground();

            // e.Index can be -1 for an empty list, and this cast would then throw.
            LineSettings ls = (LineSettings)this.Items[e.Index];
            // Styles that draw no line are shown by name, using the points-only resource text.
            if (GraphLineStyleConverter.DoDrawLine(ls.LineStyle))
            {
                using (Pen pen = new Pen(Color.DarkBlue))
                {
                    pen.Width = ls.Width;
                    pen.DashStyle = GraphLineStyleConverter.ToDashStyle(ls.LineStyle);
                    // The line is inset by one pixel on each side and drawn at the vertical
                    // centre, e.g. bounds top 32 and height 16 give y 40.
                    e.Graphics.DrawLine(pen, e.Bounds.Left+1, e.Bounds.Top + (e.Bounds.Height / 2), e.Bounds.Right-1, e.Bounds.Top + (e.Bounds.Height / 2));     
                }            
            }
            else
            {
                using (Brush brush = new SolidBrush(this.ForeColor))
                {
                    e.Graphics.DrawString(Resources.LineStylePointsOnly, this.Font, brush, e.Bounds.Location);    
                }
            }
            
            e.DrawFocusRectangle();
        }
        #endregion

    }
}
