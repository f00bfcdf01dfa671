using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CalroVex.Misc.CustomControls
{
    /// <summary>LabViewControl provides a rotating progress bar and interval countdown timer.</summary>
    public class LabViewControl : UserControl
    {
        private bool _doFlash = false;              //shuts off/on
        private bool _promptUser = false;           //displays hand and nothing else
        private uint _initialTime = 60;             //start time
        private uint _remainingTime = 60;           //displayed decrementing down
        private int _flashInterval = 400;           //arbitrary flash interval
        private List<List<Bitmap>> _images = new List<List<Bitmap>>();  // minimized, not-minimized
        private Timer _timer = new Timer();
        /// <summary>
        /// Only ever 0 or 1, and selects which image list Images returns.
        /// </summary>
        private int _minimized = 0;                 // use index 0 dimensions, else 1
        private int _effWidth = 0;                  // width of the background image or controls, which every is greater
        private int _effHeight = 0;                 // height of the background image or controls, which every is greater
        private readonly object _key = new object();             // lock key

        /// <summary>
        /// Indices into each image list after the ten digit images. Both lists must keep this
        /// order.
        /// </summary>
        private const int _separator = 10;
        private const int _prompt = 11;
        private const int _sweep = 12;
        private const int _shadow = 13;
        private const int _background = 14;

        /// <summary>Default constructor.</summary>
        public LabViewControl()
        {
            InitializeComponent();

            //_minimized = _images[0] = normal size, _images[1] = small size
            _images.Add(new List<Bitmap>());
            _images.Add(new List<Bitmap>());

            // Digits 0 to 9 sit at their own indices so a digit value indexes its image directly.
            // The next five entries must line up with the index constants.
            _images[0].Add(Properties.Resources._0);
            _images[0].Add(Properties.Resources._1);
            _images[0].Add(Properties.Resources._2);
            _images[0].Add(Properties.Resources._3);
            _images[0].Add(Properties.Resources._4);
            _images[0].Add(Properties.Resources._5);
            _images[0].Add(Properties.Resources._6);
            _images[0].Add(Properties.Resources._7);
            _images[0].Add(Properties.Resources._8);
            _images[0].Add(Properties.Resources._9);            // index 10 is _separator ...
            _images[0].Add(Properties.Resources.Seperator);     // index 11 is _prompt ...
            _images[0].Add(Properties.Resources.HandLarge);     // index 12 is _sweep ...
            _images[0].Add(Properties.Resources.SWEEP);         // index 13 is _shadow ...
            _images[0].Add(Properties.Resources.Top_Shadow);    // index 14 is background.
            _images[0].Add(Properties.Resources.LargeBackground);

            // The small list must mirror the normal list entry for entry.
            _images[1].Add(Properties.Resources._0S);
            _images[1].Add(Properties.Resources._1S);
            _images[1].Add(Properties.Resources._2S);
            _images[1].Add(Properties.Resources._3S);
            _images[1].Add(Properties.Resources._4S);
            _images[1].Add(Properties.Resources._5S);
            _images[1].Add(Properties.Resources._6S);
            _images[1].Add(Properties.Resources._7S);
            _images[1].Add(Properties.Resources._8S);
            _images[1].Add(Properties.Resources._9S);           // index 10 is _separator ...
            _images[1].Add(Properties.Resources.SeperatorSmall);// index 11 is _prompt ...
            _images[1].Add(Properties.Resources.HandSmall);     // index 12 is _sweep ...
            _images[1].Add(Properties.Resources.SWEEPSmall);    // index 13 is _shadow ...
            _images[1].Add(Properties.Resources.Small_Top_Shadow);
            _images[1].Add(Properties.Resources.Small_Background);

            this.ShowContent = true;
            // InitialTime is set before RemainingTime because RemainingTime rejects values above
            // InitialTime. InitialTime is already 60 here, so nothing changes, and RemainingTime
            // then becomes 45.
            this.ResetInitialTime();
            this.ResetRemainingTime();
            this.ResetDoFlash();                    
            this.ResetPromptUser();

            // Runs only while DoFlash is true. Each tick toggles ShowContent, blinking the digits
            // or prompt every 400 ms.
            _timer.Interval = _flashInterval;
            _timer.Tick += new EventHandler(OnTick);
        }

        /// <summary>Gets the image list for current state.</summary>
        protected List<Bitmap> Images { get { return _images[_minimized]; } }

        /// <summary>Determines if the content is visible or not.</summary>
        protected bool ShowContent { get; set; }

        /// <summary>Draws control in minimzed state or not.</summary>
        [Description("Draws control in minimzed state or not.")]
        [Category("CalroVex")]
        public bool Minimized
        {
            get { return _minimized == 1; }
            set 
            {
                lock (_key) { _minimized = (value == true) ? 1 : 0; }    
                // BackgroundImage is replaced first because OnSizeChanged reads its size to
                // recompute the effective drawing area.
                this.BackgroundImage = Images[_background];
                this.OnSizeChanged(null);
                this.Invalidate();            
            }
        }

        /// <summary>Notifies the user that application is waiting on prompt input.</summary>
        [Description("Notifies the user that application is waiting on prompt input.")]
        [Category("CalroVex")]
        public bool PromptUser
        {
            get { lock (_key) { return _promptUser; } }
            set
            {
                bool doInvaldiate = false;
                lock (_key)
                {
                    doInvaldiate = !(_promptUser == value);
                    _promptUser = value;
                }
                if (doInvaldiate)
                {
                    this.Invalidate();
                }                
            }
        }

        /// <summary>Resets PromptUser to default (false).</summary>
        public void ResetPromptUser() { this.PromptUser = false; }

        /// <summary>The initial time in seconds.  Setting will also set RemainingTime to 
        /// same value.  Maximum time = 5999 seconds = 99:59</summary>
        [Description("The initial time in seconds.  Setting will also set RemainingTime to same value. Maximum time = 5999 seconds = 99:59")]
        [Category("CalroVex")]
        public uint InitialTime
        {
            get { lock (_key) { return _initialTime; } }
            set 
            {
                // 5999 seconds is 99:59, the most four digits can show.
                if (value > 5999) throw new ArgumentOutOfRangeException("InitialTime");
                lock (_key)
                {
                    // Only a real change resets RemainingTime, so assigning the same value leaves
                    // a running countdown alone. The nested lock in RemainingTime is reentrant on
                    // the same thread.
                    bool eventFire = !(_initialTime == value);
                    _initialTime = value;                   
                    if (eventFire)
                    {
                        this.RemainingTime = _initialTime;
                    }
                }                
            }
        }

        /// <summary>Sets InitialTime to default.</summary>
        public void ResetInitialTime() { this.InitialTime = 60; }

        /// <summary>Remaining time in seconds. Must be less than InitialTime.</summary>
        [Description("Remaining time in seconds. Must be less than InitialTime.")]
        [Category("CalroVex")]
        public uint RemainingTime
        {
            get { lock (_key) { return _remainingTime; } }
            set 
            {
                // A value equal to InitialTime is allowed. Anything above it throws.
                if (value > InitialTime) throw new ArgumentOutOfRangeException("RemainingTime");

                bool eventProc = false;
                lock (_key)
                {
                    eventProc = !(_remainingTime == value);
                    _remainingTime = value;
                }
                
                if (eventProc)
                {
                    this.Invalidate();
                } 
            }
        }

        /// <summary>Resets RemainingTime to 45.</summary>
        public void ResetRemainingTime() { this.RemainingTime = 45; }

        /// <summary>Make the digits flash or not.</summary>
        [Description("Make the digits flash or not.")]
        [Category("CalroVex")]
        public bool DoFlash
        {
            get { lock (_key) { return _doFlash; } }
            set
            {
                lock (_key) { _doFlash = value; }
                // ShowContent is forced on so content stays visible if flashing stops mid-blink.
                this.ShowContent = true;
                if (_doFlash) _timer.Start();
                else _timer.Stop();
                this.Invalidate();
            }
        }

        /// <summary>Reset the flash (DoFlash) to default (false).</summary>
        public void ResetDoFlash() { this.DoFlash = false; }

        /// <summary>Splits up time in seconds into 4 components as represented by a 4 
        /// character array of 10:00.</summary>
        /// <param name="time">Time in seconds.</param>
        /// <param name="min10s">The tens minute place value [1].</param>
        /// <param name="min1s">The ones minute place value [9].</param>
        /// <param name="sec10s">The tens seconds place value [0].</param>
        /// <param name="sec1s">The ones seconds place value [0].</param>
        protected void ParseTime(uint time, ref uint min10s, ref uint min1s, ref uint sec10s, ref uint sec1s)
        {
            // 5999 gives 99 minutes 59 seconds, digits 9, 9, 5, 9. 600 gives 1, 0, 0, 0.
            uint minutes = time / 60;
            uint seconds = time % 60;
            min10s = minutes / 10;
            min1s = minutes % 10;
            sec10s = seconds / 10;
            sec1s = seconds % 10;
        }

        /// <summary>The timer has ticked by so flash is on.</summary>
        protected void OnTick(object sender, EventArgs e)
        {
            this.ShowContent = !this.ShowContent;
            this.Invalidate();
        }

        /// <summary>Reset the control to inialize condition.</summary>
        public void Reset()
        {
            this.RemainingTime = this.InitialTime;
            this.PromptUser = false;
        }
        
        /// <summary>Sets the picture box digit [0 - 9].</summary>
        /// <param name="picturebox">The picture box to set.</param>
        /// <param name="digit">The digit to which to set the PictureBox.</param>
        protected virtual void SetDigit(ref PictureBox picturebox, uint digit)
        {
            if (picturebox == null) throw new ArgumentNullException("picturebox");
            if (digit > 9) throw new ArgumentOutOfRangeException("digit");
            picturebox.Image = this.Images[(int)digit];
        }

        /// <summary>Size changes need to record the maximum size working area to 
        /// determine center for drawing functions.</summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Centering uses the larger of control and background size, so content stays over the
            // centered background even when the control is smaller. BackgroundImage must be
            // non-null here.
            base.OnSizeChanged(e);

            // effective width = what control width or background width, which is bigger...
            _effWidth = (this.Width > this.BackgroundImage.Width) ? this.Width : this.BackgroundImage.Width;
            _effHeight = (this.Height > this.BackgroundImage.Height) ? this.Height : this.BackgroundImage.Height;
        }

        /// <summary>Occurs when a paint is required so paint should be done in one method.</summary>
        /// <param name="e">Paint event args...</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            lock (_key)
            {
                // Turns elapsed time into the remaining sweep angle. InitialTime 60 with
                // RemainingTime 45 gives percent 25 and theta 270. A full count gives 360 and zero
                // remaining gives 0.
                float percent = (this.InitialTime == 0) ? 100f : (float)((this.InitialTime - this.RemainingTime) / (double)this.InitialTime) * 100;
                this.PaintProgress(g, (100 - percent) / 100 * 360);
                // Prompt and digits exclude each other, and both are hidden in the off phase of a
                // flash. Sweep and shadow always draw.
                if (this.ShowContent && this.PromptUser)
                {
                    this.PaintPrompt(g);
                }
                else if (this.ShowContent && !this.PromptUser)
                {
                    this.PaintDigits(g);
                }                
                this.PaintShadow(g);
            }
        }

        private void PaintDigits(Graphics g)
        {
            uint min10s = 0, min1s = 0, sec10s = 0, sec1s = 0;  // values to paint
            // Reads the field directly because OnPaint already holds the lock.
            this.ParseTime(this._remainingTime, ref min10s, ref min1s, ref sec10s, ref sec1s);

            // digit image information...
            int hMargin = 3;                                    // horizontal margin spacing
            int digitWidth = Images[0].Width;                   // image width for a digit
            int digitHeight = Images[0].Height;                 // image height for a digit
            int sepWidth = Images[_separator].Width;            // image width for the separator
            int sepHeight = Images[_separator].Height;          // image height for the separator
            // Four digits, one separator and six margins: one before each image and one after the
            // last digit.
            int totalWidth = 4 * digitWidth + 6 * hMargin + sepWidth;       // 4 digits + 3 margings on each side of separator
            int totalHeight = digitHeight + 2 * hMargin;        // total height for image

            GraphicsState gs = g.Save();

            // translate to center of control, shift to top-left corner of digit image,
            // then move down to first row then over to first column to display.
            g.TranslateTransform(0.5f * this._effWidth, 0.5f * this._effHeight);   
            g.TranslateTransform(-0.5f * totalWidth, -0.5f * totalHeight);
            g.TranslateTransform(0f, hMargin);                  // down to first row
            g.TranslateTransform(hMargin, 0f);                  // over to first column

            // display each image with same top, but different left...
            g.DrawImage(Images[(int)min10s], new RectangleF(0, 0, Images[(int)min10s].Width, Images[(int)min10s].Height));
            // Each step moves one digit width plus a margin to the next column.
            g.TranslateTransform((float)digitWidth + hMargin, 0f);
            g.DrawImage(Images[(int)min1s], new RectangleF(0, 0, Images[(int)min1s].Width, Images[(int)min1s].Height));
            g.TranslateTransform((float)digitWidth + hMargin, 0f);

            GraphicsState gs2 = g.Save();
            // Centers the separator against the digit height. Its own save and restore keep this
            // shift out of the following columns.
            g.TranslateTransform(0f, 0.5f * (digitHeight - sepHeight)); 
            g.DrawImage(Images[_separator], new RectangleF(0, 0, Images[_separator].Width, Images[_separator].Height));
            g.Restore(gs2);

            g.TranslateTransform((float)sepWidth + hMargin, 0f);
            g.DrawImage(Images[(int)sec10s], new RectangleF(0, 0, Images[(int)sec10s].Width, Images[(int)sec10s].Height));
            g.TranslateTransform((float)digitWidth + hMargin, 0f);
            g.DrawImage(Images[(int)sec1s], new RectangleF(0, 0, Images[(int)sec1s].Width, Images[(int)sec1s].Height));

            g.Restore(gs);
        }

        /// <summary>When prompting the user to perform a task...</summary>
        /// <param name="g"></param>
        private void PaintPrompt(Graphics g)
        {
            GraphicsState gs = g.Save();
            g.TranslateTransform(0.5f * this._effWidth, 0.5f * this._effHeight);   
            g.TranslateTransform(-0.5f * Images[_prompt].Width, -0.5f * Images[_prompt].Height);
            g.DrawImage(Images[_prompt], new RectangleF(0, 0, Images[_prompt].Width, Images[_prompt].Height));
            g.Restore(gs);
        }

        private void PaintShadow(Graphics g)
        {
            GraphicsState gs = g.Save();

            Bitmap shadow = Images[_shadow];
            float endX = -0.5f * shadow.Width;
            float endY = -0.5f * shadow.Height;
            g.TranslateTransform(0.5f * this._effWidth, 0f);                    // space off like x = (_effWidth - width) / 2;
            // Centers the shadow horizontally and aligns it to the top of the centered background,
            // (effHeight - background height) / 2 down.
            g.TranslateTransform(endX, 0.5f * ( this._effHeight - this.BackgroundImage.Height));    // then down to y_offset and over xstart to right spot...

            g.DrawImage(shadow, new RectangleF(0, 0, shadow.Width, shadow.Height));   

            g.Restore(gs);
        }

        /// <summary>Draws a progress bar up to theta (in deg).</summary>
        /// <param name="theta">The theta for progress bar in degrees [0 to 360].</param>
        protected virtual void PaintProgress(Graphics g, float theta)
        {
            GraphicsState gs = g.Save();

            // create path for the pregress pie shape...
            GraphicsPath path = new GraphicsPath();
            // The pie starts at the top (-90 degrees) and a negative sweep runs counter-clockwise,
            // so the visible sweep shrinks as time runs down.
            path.AddPie(0,0,Images[_sweep].Width, Images[_sweep].Height,-90,-theta);

            // turn the path into a region...
            Region r = new Region(path);

            g.TranslateTransform(0.5f * this._effWidth, 0.5f * this._effHeight);   
            g.TranslateTransform(-0.5f * Images[_sweep].Width, -0.5f * Images[_sweep].Height);
            // The pie region is built at the origin and applied after the translations, so it
            // lands over the sweep image drawn at the same offset.
            g.SetClip(r, CombineMode.Intersect);
            g.DrawImage(Images[_sweep], new RectangleF(0, 0, Images[_sweep].Width, Images[_sweep].Height));
            g.Restore(gs);
            r.Dispose();
            path.Dispose();
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            // The timer and every image in both lists are disposed even when disposing is false.
            _timer.Stop();
            _timer.Dispose();
            if (this._images != null)
            {
                foreach (Bitmap image in this._images[0])
                {
                    image.Dispose();
                }
                foreach (Bitmap image in this._images[1])
                {
                    image.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// BackgroundImage is assigned before Size because OnSizeChanged reads the background's
        /// dimensions.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LabViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::CalroVex.Misc.CustomControls.Properties.Resources.LargeBackground;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.DoubleBuffered = true;
            this.Name = "LabViewControl";
            this.Size = new System.Drawing.Size(554, 554);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
