namespace CalroVex.Utils
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using CalroVex.Utils.PNGLib;
    using CalroVex.Utils.PNGLib.Chunks;

    /// <summary>
    /// An animated PNG box. It has one required property referencing an APNG object, which
    /// may be loaded directly via an APNGDecoder.
    /// </summary>
    public class AnimatedPNGBox : UserControl
    {
        /// APNG image
        private APNG _image;

        /// Animation timer
        private Timer _animationTimer;

        /// Frame counter
        private Int32 _frameCounter;

        /// Previous buffer (used for Previous dispose op rendering)
        private Bitmap _previousBuffer;

        /// Current buffer
        private Bitmap _currentBuffer;

        /// Set to true once our parent is identified
        private Boolean _parentFound;

        /// Set to true after the form starts closing
        private Boolean _closing;

        /// Brush for filling background color
        private Brush _backgroundBrush;

        /// <summary>
        /// Initializes a new instance of the AnimatedPNGBox class.
        /// </summary>
        public AnimatedPNGBox()
        {
            this.InitializeComponent();
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Gets or sets image. Setting to a non-animated image does NOT throw an error; it is simply displayed as-is.
        /// </summary>
        public APNG Image
        {
            set
            {
                this._image = value;
                if (this._image != null)
                {
                    // The control is resized to the first frame, so an image with no frames would
                    // throw here.
                    var sz = this._image.Frames[0].GetImage().Size;
                    this.Size = sz;

                    // Resetting the counter and dropping both buffers makes the next tick rebuild
                    // the buffer from frame zero of the new image.
                    this._frameCounter = 0;
                    this.DisposeCurrentBuffer();
                    this._currentBuffer = null;
                    this.DisposePreviousBuffer();
                    this._previousBuffer = null;
                    // A running timer is reused, so assigning a new image while animating does not
                    // start a second timer.
                    if (this._animationTimer == null || !this._animationTimer.Enabled)
                    {
                        this.Animate();
                    }
                }
            }
        }

        /// <summary>
        /// Starts the animation timer
        /// </summary>
        private void Animate()
        {
            // The timer and its handler are created once; later calls only restart it, so the
            // handler is never attached twice.
            if (this._animationTimer == null)
            {
                // Initial Tick creates buffers
                this._animationTimer = new Timer { Interval = 1 };
                this._animationTimer.Tick += this.AnimationTimerTick;
            }

            this._animationTimer.Start();
        }

        /// <summary>
        /// Invalidates and renders next frame of animation.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        public void AnimationTimerTick(Object sender, EventArgs e)
        {
            // The parent form is looked up on each tick until one is found, because the control
            // may not be on a form when the image is set.
            if (!this._parentFound)
            {
                Form parent = this.FindForm();
                if (parent != null)
                {
                    // Hook FormClosing of parent to track Closing state
                    parent.FormClosing += this.AnimatedPNGBoxFormClosing;
                    this._parentFound = true;
                }
            }

            if (this._image != null && this._image.Frames.Length > 0 && this.Visible)
            {
                this.UpdateUI();
                // The frame delay is already in milliseconds and is used as the timer interval,
                // with a floor of 1 ms because the timer rejects a zero interval.
                this._animationTimer.Interval = Math.Max(1, this._image.Frames[this._frameCounter].MillisecondDelayTime);
            }

            // Start the timer again if not closing
            if (!this._closing)
            {
                this._animationTimer.Start();
            }
        }

        /// <summary>
        /// Disables the animation timer when the parent form is closing
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void AnimatedPNGBoxFormClosing(Object sender, FormClosingEventArgs e)
        {
            this._closing = true;
            if (this._animationTimer != null)
            {
                this._animationTimer.Stop();
            }
        }

        /// <summary>
        /// Updates the backbuffer.
        /// </summary>
        private void UpdateUI()
        {
            // The first tick seeds the buffer with a copy of the current frame image.
            if (this._currentBuffer == null)
            {
                this._currentBuffer = new Bitmap(this._image.Frames[this._frameCounter].GetImage());
            }

            // Frames other than the last advance normally; the last frame wraps back to frame zero
            // in the else branch.
            if (this._frameCounter != this._image.Frames.Length - 1)
            {
                // RENDER NEXT FRAME OPERATION:
                // 1. Dispose Op - Dispose buffer using the current frame dispose OP
                // 1a. If the current frame dispose OP is not Previous, keep a copy of the buffer
                //     for later reference in a dispose operation
                // 2. Move to the next frame
                // 3. Copy picture data from the next frame, using the next image's blend mode
                Frame frame = this._image.Frames[this._frameCounter];
                // A copy is kept only when the current frame does not restore the previous state,
                // so a Previous dispose op can restore the last buffer that was not itself
                // disposed that way.
                if (frame.fcTLChunk.DisposeOp != DisposeOps.APNGDisposeOpPrevious)
                {
                    this.DisposePreviousBuffer();
                    this._previousBuffer = new Bitmap(this._currentBuffer);
                }

                // The dispose region comes from the current frame's offsets and size, cast from
                // the chunk values to Int32.
                this.DisposeBuffer(
                                   this._currentBuffer, 
                                   new Rectangle(
                                                 (Int32)frame.fcTLChunk.XOffset, 
                                                 (Int32)frame.fcTLChunk.YOffset, 
                                                 (Int32)frame.fcTLChunk.Width, 
                                                 (Int32)frame.fcTLChunk.Height), 
                                   frame.fcTLChunk.DisposeOp, 
                                   this._previousBuffer);

                // The counter is advanced before the next frame is drawn, so it always refers to
                // the frame now shown in the buffer.
                this._frameCounter++;
                Frame nextFrame = this._image.Frames[this._frameCounter];
                using (Bitmap nextImage = new Bitmap(this._image.Frames[this._frameCounter].GetImage()))
                {
                    this.RenderNextFrame(
                                         this._currentBuffer, 
                                         new Point((Int32)nextFrame.fcTLChunk.XOffset, (Int32)nextFrame.fcTLChunk.YOffset), 
                                         nextImage, 
                                         nextFrame.fcTLChunk.BlendOp);
                }
            }
            else
            {
                // LOOP OPERATION:
                // 1. Reset frame counter
                // 2. Prepare buffer - clear entire surface
                // 3. Copy all picture data from zero frame. Source blend method assumed.
                this._frameCounter = 0;
                // The saved previous buffer is dropped on wrap-around because it belongs to the
                // loop that just finished.
                this.DisposePreviousBuffer();
                // The whole surface is cleared before frame zero is redrawn, so nothing from the
                // last frame carries into the new loop.
                this.ClearFrame(this._currentBuffer);
                using (Bitmap firstImage = new Bitmap(this._image.Frames[this._frameCounter].GetImage()))
                {
                    this.RenderNextFrame(
                                         this._currentBuffer, 
                                         Point.Empty, 
                                         firstImage, 
                                         BlendOps.APNGBlendOpSource);
                }
            }

            // Refresh
            this.Invalidate();
        }

        /// <summary>
        /// Disposes the current back buffer based on the previous frame's dispose operation
        /// </summary>
        /// <param name="buffer">Bitmap buffer to dispose.</param>
        /// <param name="region">Bitmap region to dispose.</param>
        /// <param name="dispose">Dispose method.</param>
        /// <param name="prevBuffer">Bitmap previous buffer, needed for Previous dispose method.</param>
        private void DisposeBuffer(Bitmap buffer, Rectangle region, DisposeOps dispose, Bitmap prevBuffer)
        {
            using (Graphics g = Graphics.FromImage(buffer))
            {
                // SourceCopy makes the transparent fill replace pixels instead of blending over
                // them, which is what actually clears the region.
                g.CompositingMode = CompositingMode.SourceCopy;
                using (Brush b = new SolidBrush(Color.Transparent))
                {
                    switch (dispose)
                    {
                        case DisposeOps.APNGDisposeOpNone:
                            break;
                        case DisposeOps.APNGDisposeOpBackground:
                            g.FillRectangle(b, region);
                            break;
                        case DisposeOps.APNGDisposeOpPrevious:
                            // Without a saved buffer a Previous dispose leaves the region
                            // unchanged.
                            if (prevBuffer != null)
                            {
                                g.FillRectangle(b, region);
                                // Only the disposed region is copied back from the saved buffer,
                                // at the same position.
                                g.DrawImage(prevBuffer, region, region, GraphicsUnit.Pixel);
                            }

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Renders the next frame into the buffer.
        /// </summary>
        /// <param name="buffer">Bitmap buffer.</param>
        /// <param name="point">Point that frame is drawn at.</param>
        /// <param name="nextFrame">Bitmap containing next frame image.</param>
        /// <param name="blend">Blend operation.</param>
        private void RenderNextFrame(Bitmap buffer, Point point, Bitmap nextFrame, BlendOps blend)
        {
            using (Graphics g = Graphics.FromImage(buffer))
            {
                // Over blends the new frame onto the existing pixels; Source replaces them,
                // including their alpha.
                switch (blend)
                {
                    case BlendOps.APNGBlendOpOver:
                        g.CompositingMode = CompositingMode.SourceOver;
                        break;
                    case BlendOps.APNGBlendOpSource:
                        g.CompositingMode = CompositingMode.SourceCopy;
                        break;
                }

                g.DrawImage(nextFrame, point);
            }
        }

        /// <summary>
        /// Clears the current frame.
        /// </summary>
        /// <param name="buffer">Bitmap to clear.</param>
        private void ClearFrame(Bitmap buffer)
        {
            using (Graphics g = Graphics.FromImage(buffer))
            {
                g.Clear(Color.Transparent);
            }
        }

        /// <summary>
        /// Disposes the current back buffer.
        /// </summary>
        private void DisposeCurrentBuffer()
        {
            if (this._currentBuffer != null)
            {
                this._currentBuffer.Dispose();
                this._currentBuffer = null;
            }
        }

        /// <summary>
        /// Disposes the previous back buffer.
        /// </summary>
        private void DisposePreviousBuffer()
        {
            if (this._previousBuffer != null)
            {
                this._previousBuffer.Dispose();
                this._previousBuffer = null;
            }
        }

        /// <summary>
        /// Renders the image using GDI+.
        /// </summary>
        /// <param name="e">OnPaint event arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this._currentBuffer != null)
            {
                // The buffer is locked while it is painted.
                lock (this._currentBuffer)
                {
                    // The brush is created once from the background colour at first paint.
                    if (this._backgroundBrush == null)
                    {
                        this._backgroundBrush = new SolidBrush(this.BackColor);
                    }

                    // The background is filled first so transparent pixels in the buffer show the
                    // control's background colour.
                    e.Graphics.FillRectangle(
                                             this._backgroundBrush, 
                                             new Rectangle(0, 0, this._currentBuffer.Width, this._currentBuffer.Height));

                    e.Graphics.DrawImage(
                                         this._currentBuffer, 
                                         new Rectangle(0, 0, this._currentBuffer.Width, this._currentBuffer.Height));
                }
            }
        }

        /// <summary>
        /// Disposes all main parts.
        /// </summary>
        private void DisposeMain()
        {
            // The timer is stopped before disposal so no tick runs against buffers that are being
            // disposed.
            if (this._animationTimer != null)
            {
                this._animationTimer.Stop();
                this._animationTimer.Dispose();
                this._animationTimer = null;
            }

            this.DisposeCurrentBuffer();
            this.DisposePreviousBuffer();

            if (this._backgroundBrush != null)
            {
                this._backgroundBrush.Dispose();
                this._backgroundBrush = null;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if disposing, false if finalizing.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            // Main resources are released whether disposing or finalizing.
            this.DisposeMain();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CalroVex.Utils.AnimatedPNGBox));
            this.SuspendLayout();

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "AnimatedPNGBox";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
