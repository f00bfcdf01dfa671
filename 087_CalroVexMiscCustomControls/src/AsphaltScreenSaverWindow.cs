/*
 * Animates a road-paving scene on an asphalt band whose height follows PercentComplete. A paving
 * machine creeps left and wraps to the right edge. A randomly chosen truck drives up to it and
 * steps through four bitmap frames while a pile is shown, then backs off past the left edge, and a
 * roller bounces between the edges. AnimationTimerTick advances every position, frame and counter
 * and then calls Refresh, while OnPaint only reads that state. OnPaint computes the band's top,
 * barLocation, caches it in _lastBarLocation, and draws each sprite with its bottom a few pixels
 * below that line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.Misc.CustomControls.Properties;

namespace CalroVex.Misc.CustomControls
{
    public partial class AsphaltScreenSaverWindow : AnimatedUserControl
    {
        #region Members
        private readonly Bitmap                 _bmpAsphalt = Resources.AsphaltBase;
        private readonly Bitmap                 _bmpAsphaltMachine = Resources.AsphaltMachine;
        private readonly Bitmap                 _bmpAsphaltPile = Resources.Pile;
        private readonly Bitmap                 _bmpRoller = Resources.Rollar;
        /// <summary>
        /// First index is the frame stage the truck cycles through (0 to 3); second is the truck
        /// chosen by RandomTruckSelection (0 to 4).
        /// </summary>
        private readonly Bitmap[,]              _bmpTruck = new Bitmap[4, 5];
        /// <summary>
        /// Seeded from the clock's tick count truncated to Int32.
        /// </summary>
        private readonly Random                 _rand = new Random((Int32)DateTime.Now.Ticks);

        private Int32                           _currentTruck;
        /// <summary>
        /// True while the truck drives right toward the machine or sits at it cycling frames; false
        /// while it backs out.
        /// </summary>
        private Boolean                         _forawardTruck = true;
        private Boolean                         _dump;
        private Boolean                         _forwardRoller;
        private Single                          _locationAsphaltMachine;
        private Int32                           _locationPile;
        private Single                          _locationRoller;
        private Single                          _locationTruck;
        private Single                          _progressIncreaseCounter;
        /// <summary>
        /// Band top from the last background rebuild; reused when there is no parent and compared
        /// to detect a moved band.
        /// </summary>
        private Int32                           _lastBarLocation;
        private Image                           _truckImage;
        /// <summary>
        /// One counter shared by frames 1, 2 and 3, so each threshold is cumulative; it resets only
        /// when the truck starts reversing.
        /// </summary>
        private Int32                           _truckwaitCount;
        #endregion

        #region Public Methods

        public AsphaltScreenSaverWindow()
        {
            // Fills the array from resources named Truck00 through Truck34 before _truckImage
            // indexes into it.
            for (Int32 lIndex = 0; lIndex < 4; lIndex++)
            {
                for (Int32 rIndex = 0; rIndex < 5; rIndex++)
                    _bmpTruck[lIndex, rIndex] = (Bitmap)Resources.ResourceManager.GetObject(String.Format("Truck{0}{1}", lIndex, rIndex));
            }

            this.InitializeComponent();

            _locationRoller = 0;
            _locationAsphaltMachine = -100;
            // Places the pile one pile width left of the machine's start position, fully
            // off-screen to the left.
            _locationPile = (Int32)(_locationAsphaltMachine - _bmpAsphaltPile.Width);
            _locationTruck = 800;
            // Must run before _truckImage is taken, because the frame is indexed by _currentTruck.
            this.RandomTruckSelection();
            _truckImage = _bmpTruck[0, _currentTruck];
            _dump = false;
        }

        protected override Int32 UpdateTime
        {
            get
            {
                return 30;
            }
        }

        /// <summary>
        /// Slows the truck as it nears the machine and doubles the pace when reversing; with a 100
        /// px machine and a 300 px gap, (3 + 1) * 1 / 4 = 1 px per tick forward, 2 backward. At
        /// zero gap the speed is 0.25 or 0.5.
        /// </summary>
        private Single TruckSpeed
        {
            get
            {
                Single xDistance = Math.Abs(_locationAsphaltMachine - _locationTruck);
                Single speed = ((xDistance / _bmpAsphaltMachine.Width) + 1) * (_forawardTruck ? 1 : 2) / 4;

                return speed;
            }
        }

        /// <summary>
        /// Restores the same starting layout as the constructor but keeps the current truck choice;
        /// the state is reset before base.Start runs.
        /// </summary>
        public override void Start()
        {
            this.Location = new Point(0, 0);
            _locationRoller = 0;
            _locationAsphaltMachine = -100;
            _locationPile = (Int32)(_locationAsphaltMachine - _bmpAsphaltPile.Width);
            _locationTruck = 800;
            _truckImage = _bmpTruck[0, _currentTruck];
            _dump = false;
            _forawardTruck = true;
            _truckwaitCount = 0;

            base.Start();
        }

        /// <summary>
        /// Each tick also moves the machine 0.04 px left, and the first tick turns the starting
        /// -100 into Width minus the machine width. It clears _dump once the machine is more than 5
        /// px left of the pile, and moves the roller 1.5 px. The &amp;&amp; and || short-circuits
        /// change only one roller position per tick and reverse it past -(width / 2) or Width minus
        /// its width.
        /// </summary>
        protected override void AnimationTimerTick(Object sender, EventArgs e)
        {
            // Nothing advances while hidden, so the scene resumes where it stopped.
            if (!Visible)
                return;

            // About 334 ticks (100 / 0.3) pass per PercentComplete step; it wraps from 101 back to
            // 0.
            _progressIncreaseCounter += .3f;
            if (_progressIncreaseCounter > 100)
            {
                _progressIncreaseCounter = 0;
                ++PercentComplete;
                if (PercentComplete > 100)
                    PercentComplete = 0;
            }

            //move the asphal machine 
            if ((_locationAsphaltMachine -= .04f) < 0)
                _locationAsphaltMachine = this.Width - _bmpAsphaltMachine.Width; //the asphalt machine going backward, let it be dispear to the right

            //move the truck
            if (_forawardTruck)
            {
                // Moving right; the clamp below keeps the truck's right edge 4 px inside the
                // machine and makes it follow the machine as it creeps left.
                _locationTruck += TruckSpeed;
                if (_locationTruck >= (_locationAsphaltMachine - _truckImage.Width + 4))//truck is moving forawrd until hit the asphalt machine
                {
                    _locationTruck = _locationAsphaltMachine - _truckImage.Width + 4;

                    // Frames are matched by Bitmap reference. Frame 0 switches to 1 on the first
                    // contact tick. Because of &&, the counter only increments for the frame being
                    // shown: frame 1 lasts until the count passes 40, frame 2 until 80, and frame
                    // 3 until 280, which then reverses the truck.
                    if (_truckImage == _bmpTruck[0, _currentTruck])
                        _truckImage = _bmpTruck[1, _currentTruck];
                    else if (_truckImage == _bmpTruck[1, _currentTruck] &&
                             _truckwaitCount++ > 40)
                    {
                        _truckImage = _bmpTruck[2, _currentTruck];
                        // The pile starts 10 px left of the machine; at 0.04 px per tick it stays
                        // drawn for about 375 ticks, until the machine is more than 5 px past it.
                        _locationPile = (Int32)_locationAsphaltMachine - 10;
                        _dump = true;
                    }
                    else if (_truckImage == _bmpTruck[2, _currentTruck] &&
                            _truckwaitCount++ > 80)
                        _truckImage = _bmpTruck[3, _currentTruck];
                    else if (_truckImage == _bmpTruck[3, _currentTruck] &&
                            _truckwaitCount++ > 280)
                    {
                        _truckwaitCount = 0;
                        _forawardTruck = !_forawardTruck;
                    }
                }
            }
            else //move truck backward
            {
                // Steps back through frames 3, 2 and 1 one per tick, putting the right edge flush
                // with the machine without the 4 px overlap.
                if (_truckImage == _bmpTruck[3, _currentTruck])
                {
                    _truckImage = _bmpTruck[2, _currentTruck];
                    _locationTruck = _locationAsphaltMachine - _truckImage.Width;
                }
                else if (_truckImage == _bmpTruck[2, _currentTruck])
                {
                    _truckImage = _bmpTruck[1, _currentTruck];
                    _locationTruck = _locationAsphaltMachine - _truckImage.Width;
                }
                else if (_truckImage == _bmpTruck[1, _currentTruck])
                {
                    _truckImage = _bmpTruck[0, _currentTruck];
                    _locationTruck = _locationAsphaltMachine - _truckImage.Width;
                }
                else if (_truckImage == _bmpTruck[0, _currentTruck])
                {
                    // Only frame 0 drives left; once fully past the left edge, a new truck is
                    // picked and the next tick starts driving right.
                    _locationTruck -= TruckSpeed;
                    if (_locationTruck <= -_bmpTruck[0, _currentTruck].Width)
                    {
                        _forawardTruck = !_forawardTruck;
                        this.RandomTruckSelection();
                        _truckImage = _bmpTruck[0, _currentTruck];
                    }
                }
            }

            //dump the asphalt
            if (_locationPile - 5 > _locationAsphaltMachine)
                _dump = false;

            //move the roller
            if (!_forwardRoller && (_locationRoller -= 1.5F) < -(_bmpRoller.Width / 2) || 
                 _forwardRoller && (_locationRoller += 1.5F) > this.Width - _bmpRoller.Width)
                _forwardRoller = !_forwardRoller;

            // Refresh paints synchronously, so OnPaint sees this tick's state.
            this.Refresh();
        }

        #endregion

        #region Private Functions
        /// <summary>
        /// Picks 0 to 4, the second index of _bmpTruck.
        /// </summary>
        private void RandomTruckSelection()
        {
            _currentTruck = _rand.Next(5);
        }

        protected override void OnPaint(Object sender, PaintEventArgs e)
        {
            // With parent height 465: at 0 percent (400 * 100 / 100) + 10 = 410; at 50 percent
            // 210; at 100 percent 10 is raised to the 65 floor. The band rises as progress grows.
            int barLocation = this.Parent == null ? _lastBarLocation : Math.Max(65, ((this.Parent.Height-65) * (100 - (int)PercentComplete) / 100)+10);
            
            if (this.Parent != null)
            {
                // The background is rebuilt only when the base's update interval has elapsed or
                // the band moved, not on every paint.
                if ((DateTime.Now.Subtract(LastUpdate) > this.FrequencyOfBackgroundUpdate) || (_lastBarLocation != barLocation))
                {   // Draw the parent image to a double-buffer
                    UpdateBackgroundImageBuffer();
                    using (Graphics g = Graphics.FromImage(BackgroundImageBuffer))
                    {
                        // The asphalt fills the buffer from barLocation downward.
                        g.DrawImage(_bmpAsphalt, new Rectangle(0, barLocation, this.Width, this.Height));
                    }

                    _lastBarLocation = barLocation;
                }
            }

            // Draw the buffered image from the parent
            if (BackgroundImageBuffer != null)
                e.Graphics.DrawImage(BackgroundImageBuffer, -Left, -Top);

            // Draw order is roller, pile, truck, then machine, so the machine covers the truck's 4
            // px overlap. Sprite y uses control coordinates while the background is offset by
            // -Left/-Top; Start puts the control at (0, 0) so the two line up.
            e.Graphics.DrawImage(_bmpRoller,
                                 (Int32)_locationRoller,
                                 barLocation - _bmpRoller.Height + 3,
                                 _bmpRoller.Width,
                                 _bmpRoller.Height);

            if (_dump)
                e.Graphics.DrawImage(_bmpAsphaltPile,
                                     _locationPile,
                                     barLocation - _bmpAsphaltPile.Height + 5,
                                     _bmpAsphaltPile.Width,
                                     _bmpAsphaltPile.Height);


            e.Graphics.DrawImage(_truckImage,
                                 (Int32)_locationTruck,
                                 barLocation - _truckImage.Height + 2,
                                 _truckImage.Width,
                                 _truckImage.Height);

            e.Graphics.DrawImage(_bmpAsphaltMachine,
                                 (Int32)_locationAsphaltMachine,
                                 barLocation - _bmpAsphaltMachine.Height + 3,
                                 _bmpAsphaltMachine.Width,
                                 _bmpAsphaltMachine.Height);
        }
        #endregion

    }
}
