/*
 * Draws a small tile: a rounded, optionally highlighted background, an optional image centred on
 * it and a caption centred near the bottom edge. All drawing happens in the inner PictureBox's
 * Paint handler. The property setters only store values and invalidate that box, so the next paint
 * picks them up. RoundedRectHelper supplies Graphics extension methods that build a temporary
 * rounded path and dispose it after drawing or filling.
 */
using System;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.TartUI.ControlPanels
    {
    public static class RoundedRectHelper
        {
        static GraphicsPath RoundedRect(Rectangle bounds, int radius)
            {
            // Each corner arc sits in a diameter-sized square moved to that corner. With bounds
            // (1,1,76,60) and radius 2, the squares start at (1,1), (73,1), (73,57) and (1,57).
            int diameter = radius * 2;
            Size size = new Size(diameter, diameter);
            Rectangle arc = new Rectangle(bounds.Location, size);
            GraphicsPath path = new GraphicsPath();

            // A zero radius yields a plain rectangle path with no arcs.
            if (radius == 0)
                {
                path.AddRectangle(bounds);
                return path;
                }

            // top left arc
            path.AddArc(arc, 180, 90);

            // Arcs are added clockwise (top-left, top-right, bottom-right, bottom-left), each
            // sweeping 90 degrees. GraphicsPath joins consecutive arcs with straight edges.
            arc.X = bounds.Right - diameter;
            path.AddArc(arc, 270, 90);

            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);

            // Closing the figure adds the final left edge back to the first arc.
            path.CloseFigure();
            return path;
            }

        public static void DrawRoundedRectangle(this Graphics graphics, Pen pen, Rectangle bounds, int cornerRadius)
            {
            // The path is disposed right after drawing, so its GDI+ resources do not outlive the
            // call.
            using (GraphicsPath path = RoundedRect(bounds, cornerRadius))
                {
                graphics.DrawPath(pen, path);
                }
            }

        public static void FillRoundedRectangle(this Graphics graphics, Brush brush, Rectangle bounds, int cornerRadius)
            {
            using (GraphicsPath path = RoundedRect(bounds, cornerRadius))
                {
                graphics.FillPath(brush, path);
                }
            }
        }
    
    public class TextPictureBox : UserControl
        {
        System.Windows.Forms.ImageList imageList;
        int imageIndex = 0;
        bool activeFlag;
        string picText;

        /// <summary>
        /// pad insets the background from the box edge and also sets the caption's bottom margin,
        /// which is twice pad.
        /// </summary>
        const int pad = 1;
        const int cornerRad = 2;

        private System.Windows.Forms.PictureBox picBox;
        private System.ComponentModel.IContainer components = null;

        public TextPictureBox()
            {
            // Must run first, because the setters below invalidate picBox.
            InitializeComponent();
            PicText = "Empty";
            IsActive = false;
            }

        public int ImageIndex
            {
            get { return imageIndex; }
            set
                {
                imageIndex = value;
                // The image list may be set later; an index outside 0..Count-1 clears picBox.Image
                // rather than throwing.
                if (imageList != null)
                    picBox.Image = imageIndex >= 0 && imageIndex < imageList.Images.Count ? imageList.Images[imageIndex] : null;
                }
            }

        public bool IsActive
            {
            get { return activeFlag; }
            set
                {
                // Invalidate only queues a repaint, so storing the value after it still shows on
                // the next paint.
                picBox.Invalidate();
                activeFlag = value;
                }
            }

        public string PicText
            {
            get { return picText; }
            set
                {
                picBox.Invalidate();
                picText = value;
                }
            }

        public void SetImages(System.Windows.Forms.ImageList images)
            {
            imageList = images;
            }

        void onPicBoxPaint(object sender, System.Windows.Forms.PaintEventArgs e)
            {
            // Bounds is in this control's client coordinates; docked with Fill, the box starts at
            // 0,0. For a 78x62 box the background therefore covers (1,1,76,60).
            Rectangle bounds = picBox.Bounds;
            bounds.Offset(pad, pad);
            bounds.Width  -= 2 * pad;
            bounds.Height -= 2 * pad;

            Brush brush = IsActive ? SystemBrushes.GradientActiveCaption : SystemBrushes.Control;
            e.Graphics.FillRoundedRectangle(brush, bounds, cornerRad);
            e.Graphics.DrawRoundedRectangle(SystemPens.ActiveBorder, bounds, cornerRad);

            
            // The index is range checked here because the image list may be set after the index.
            if (imageList != null && ImageIndex >= 0 && ImageIndex < imageList.Images.Count)
                {
                Image im = imageList.Images[imageIndex];
                PointF pF = new PointF();
                // Integer division centres the image: a 16x16 image in a 78x62 box is drawn at
                // (31,23).
                pF.X = (picBox.Width - im.Width) / 2;
                pF.Y = (picBox.Height - im.Height) / 2;

                e.Graphics.DrawImage(im, pF);
                }
            if (PicText != null && PicText.Length > 0)
                {
                SizeF sF = e.Graphics.MeasureString(PicText, Font);


                PointF pPicText = new PointF();
                // The caption is centred horizontally, and its bottom sits 2*pad above the box
                // bottom. A 13-pixel-high caption in a 62-pixel box starts at y=47.
                pPicText.X = picBox.Width / 2 - (sF.Width / 2);
                pPicText.Y = picBox.Height - sF.Height - 2 * pad;

                e.Graphics.DrawString(PicText, Font, SystemBrushes.WindowText, pPicText);
                }
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            this.picBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
            this.SuspendLayout();
            // 
            // picBox
            // 
            this.picBox.BackColor = System.Drawing.SystemColors.Control;
            this.picBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picBox.Location = new System.Drawing.Point(0, 0);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(78, 62);
            this.picBox.TabIndex = 0;
            this.picBox.TabStop = false;
            this.picBox.Paint += new System.Windows.Forms.PaintEventHandler(this.onPicBoxPaint);
            // 
            // TextPictureBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.picBox);
            this.Name = "TextPictureBox";
            this.Size = new System.Drawing.Size(78, 62);
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
            this.ResumeLayout(false);

            }
        }
    }
