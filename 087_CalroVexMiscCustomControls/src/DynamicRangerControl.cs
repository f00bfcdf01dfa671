/*
 * Adds a ViewMode to RangerControl that resets the scale range, tick increments and in-range
 * display as a process changes phase. Idling restores the default range and the constructor's tick
 * increments. Ramping spans from the current value to the target band and keeps re-centering as
 * CurrentValue changes. Equilibrating zooms to plus or minus 0.3 around ModelInRangeCenter. Normal
 * has no case, so setting it only stores the mode. Mode-specific increments take effect
 * immediately only while their mode is active, and writes lock on the base's _key.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace CalroVex.Misc.CustomControls
{
   public class DynamicRangerControl : RangerControl
    {
        #region Public Enums

        /// <summary>
        /// Idling is the zero value, so _mode is Idling before the constructor assigns anything.
        /// </summary>
        public enum State
        {
            Idling,
            Ramping,
            Equilibrating,
            Normal
        }

        #endregion

        #region Private Variables

        private State _mode;

        #endregion

        #region Private Variables

        /// <summary>
        /// CurrentValue when ramping last began; the CurrentValue setter measures each expansion
        /// from it.
        /// </summary>
        private Single _start;

        /// <summary>
        /// Used only when Idling is entered; changing them does not alter the current ViewMin or
        /// ViewMax.
        /// </summary>
        private Single _viewMinDefault = -25;
        private Single _viewMaxDefault = 150;
        /// <summary>
        /// Snapshot of the base's tick increments at construction, restored whenever Idling is
        /// entered.
        /// </summary>
        private Single _primaryMajorTickIncrement;
        private Single _primaryMinorTickIncrement;

        private Single _restoreViewMax;
        private Single _restoreViewMin;

        /// <summary>
        /// Secondary increments apply in Ramping, tertiary in Equilibrating.
        /// </summary>
        private Single _minorTickIncrementSecondary;
        private Single _majorTickIncrementSecondary;
        private Single _minorTickIncrementTertiary;
        private Single _majorTickIncrementTertiary;

        #endregion

        #region Constructor

        /// <summary>
        /// The primary increments are captured before anything overwrites them. The Reset calls run
        /// while _mode is still Idling, so they only store values. ResetViewMode then applies
        /// Idling's range and increments.
        /// </summary>
        public DynamicRangerControl()
        {
            _primaryMajorTickIncrement = MajorTickIncrement;
            _primaryMinorTickIncrement = MinorTickIncrement;
            _restoreViewMax = ViewMax;
            _restoreViewMin = ViewMin;

            ResetMinorTickIncrementSecondary();
            ResetMajorTickIncrementSecondary();
            ResetMinorTickIncrementTertiary();
            ResetMajorTickIncrementTertiary();

            ResetViewMode();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Stores the value only; it becomes ViewMin the next time Idling is entered.
        /// </summary>
        [Description("Minimum scale value."), Category("CalroVex")]
        public virtual Single ViewMinDefault
        {
            get
            {
                lock (_key)
                {
                    return _viewMinDefault;
                }
            }
            set
            {
                lock (_key)
                {
                    _viewMinDefault = value;
                }
                Invalidate();
            }
        }

        public void ResetViewMinDefault()
        {
            ViewMinDefault = -25;
        }

        [Description("Maximum scale value."), Category("CalroVex")]
        public virtual Single ViewMaxDefault
        {
            get
            {
                lock (_key)
                {
                    return _viewMaxDefault;
                }
            }
            set
            {
                lock (_key)
                {
                    _viewMaxDefault = value;
                }
                Invalidate();
            }
        }

        public void ResetViewMaxDefault()
        {
            ViewMaxDefault = 150;
        }

        /// <summary>
        /// Stores the increment and pushes it to MinorTickIncrement at once only when already
        /// Ramping; the other three mode increments follow the same rule.
        /// </summary>
        [Description("Increment of minor ticks when in Ramping mode."), Category("CalroVex")]
        public Single MinorTickIncrementSecondary
        {
            get
            {
                lock (_key)
                {
                    return _minorTickIncrementSecondary;
                }
            }
            set
            {
                lock (_key)
                {
                    _minorTickIncrementSecondary = value;
                    if (ViewMode == State.Ramping)
                    {
                        MinorTickIncrement = _minorTickIncrementSecondary;
                    }
                }
                Invalidate();
            }
        }

        public void ResetMinorTickIncrementSecondary()
        {
            MinorTickIncrementSecondary = 1;
        }

        [Description("Increment of major ticks when in Ramping mode."), Category("CalroVex")]
        public Single MajorTickIncrementSecondary
        {
            get
            {
                lock (_key)
                {
                    return _majorTickIncrementSecondary;
                }
            }
            set
            {
                lock (_key)
                {
                    _majorTickIncrementSecondary = value;
                    if (ViewMode == State.Ramping)
                    {
                        MajorTickIncrement = _majorTickIncrementSecondary;
                    }
                }
                Invalidate();
            }
        }

        public void ResetMajorTickIncrementSecondary()
        {
            MajorTickIncrementSecondary = 10;
        }

        [Description("Increment of minor ticks when in Equilibrating mode."), Category("CalroVex")]
        public Single MinorTickIncrementTertiary
        {
            get
            {
                lock (_key)
                {
                    return _minorTickIncrementTertiary;
                }
            }
            set
            {
                lock (_key)
                {
                    _minorTickIncrementTertiary = value;
                    if (ViewMode == State.Equilibrating)
                    {
                        MinorTickIncrement = _minorTickIncrementTertiary;
                    }
                }
                Invalidate();
            }
        }

        public void ResetMinorTickIncrementTertiary()
        {
            MinorTickIncrementTertiary = (Single)0.1;
        }

        [Description("Increment of major ticks when in Equilibrating mode."), Category("CalroVex")]
        public Single MajorTickIncrementTertiary
        {
            get
            {
                lock (_key)
                {
                    return _majorTickIncrementTertiary;
                }
            }
            set
            {
                lock (_key)
                {
                    _majorTickIncrementTertiary = value;
                    if (ViewMode == State.Equilibrating)
                    {
                        MajorTickIncrement = _majorTickIncrementTertiary;
                    }
                }
                Invalidate();
            }
        }

        public void ResetMajorTickIncrementTertiary()
        {
            MajorTickIncrementTertiary = 1;
        }

        /// <summary>
        /// The getter reads without the lock. Setting any mode, even the current one, reruns its
        /// initializer, so re-setting Ramping restarts the ramp from the current value.
        /// </summary>
        [Description("Current behavior of control."), Category("CalroVex")]
        public State ViewMode
        {
            get
            {
                return _mode;
            }
            set
            {
                lock (_key)
                {
                    _mode = value;
                    switch (_mode)
                    {
                        case State.Idling:
                            InitializeIdlingState();
                            break;
                        case State.Ramping:
                            InitializeRampingState();
                            break;
                        case State.Equilibrating:
                            InitializeEquilibratingState();
                            break;
                    }
                }
                Invalidate();
            }
        }

        public void ResetViewMode()
        {
            ViewMode = State.Idling;
        }

        /// <summary>
        /// The base value is stored first. Only Ramping adjusts the view: a value outside
        /// ViewMin..ViewMax restarts the ramp there. Otherwise, with center 100, tolerance 2, start
        /// 20 and value 40: delta = 10, ViewMin = 40 - 10 = 30, ViewMax = 100 + 2 + 10 = 112. If
        /// ViewMin ends within delta of ViewMax, both are widened by delta.
        /// </summary>
        public override Single CurrentValue
        {
            get
            {
                return base.CurrentValue;
            }
            set
            {
                lock (_key)
                {
                    base.CurrentValue = value;
                    if (ViewMode == State.Ramping)
                    {
                        if (CurrentValue < ViewMin || CurrentValue > ViewMax)
                        {   //recalc viewMin and viewMax if outside of range
                            InitializeRampingState();
                        }
                        else
                        {   //otherwise expand viewMin and viewMax so that the currentValue stays in the middle
                            Single delta = Math.Abs(.5f * (CurrentValue - _start));
                            if (ModelInRangeCenter >= _start)
                            {   //going down
                                ViewMin = CurrentValue - delta;
                                ViewMax = ModelInRangeCenter + ModelInRangeTolerance + delta;
                            }
                            else
                            {   //going up
                                ViewMax = CurrentValue + delta;
                                ViewMin = ModelInRangeCenter - ModelInRangeTolerance - delta;
                            }

                            //prevent scale from fluctuating too much at start of ramp
                            if (ViewMin > (ViewMax - delta) && ViewMin < (ViewMax + delta))
                            {   //need to correct because ViewMin is higher than ViewMax or within delta of ViewMax
                                ViewMin = ViewMin - delta;
                                ViewMax = ViewMax + delta;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// SuspendLayout/ResumeLayout bracket the batch of property changes; the in-range band and
        /// its text are hidden.
        /// </summary>
        protected void InitializeIdlingState()
        {
            SuspendLayout();
            lock (_key)
            {
                ViewMin = ViewMinDefault;
                ViewMax = ViewMaxDefault;
                ShowInRangeText = false;
                ShowInRange = false;
                MajorTickIncrement = _primaryMajorTickIncrement;
                MinorTickIncrement = _primaryMinorTickIncrement;
            }
            ResumeLayout();
        }

        /// <summary>
        /// Example with center 100 and tolerance 2: a current value of 150 gives 98 to 150. A
        /// current value of 101 gives 101 to 102, which falls inside the closeness test and widens
        /// to 99 to 104. _start records the value the ramp began from.
        /// </summary>
        protected void InitializeRampingState()
        {
            SuspendLayout();
            lock (_key)
            {
                if (CurrentValue <= ModelInRangeCenter + ModelInRangeTolerance)
                {
                    ViewMin = CurrentValue;
                    ViewMax = ModelInRangeCenter + ModelInRangeTolerance;
                }
                else
                {
                    ViewMax = CurrentValue;
                    ViewMin = ModelInRangeCenter - ModelInRangeTolerance;
                }

                //prevent scale from fluctuating too much at start of ramp
                if (ViewMin > (ViewMax - ModelInRangeTolerance) && ViewMin < (ViewMax + ModelInRangeTolerance))
                {   //need to correct because ViewMin is higher than ViewMax or within ModelInRangeTolerance of ViewMax
                    ViewMin = ViewMin - ModelInRangeTolerance;
                    ViewMax = ViewMax + ModelInRangeTolerance;
                }
                ShowInRangeText = false;
                ShowInRange = true;
                MajorTickIncrement = MajorTickIncrementSecondary;
                MinorTickIncrement = MinorTickIncrementSecondary;
                _start = CurrentValue;
            }
            ResumeLayout();
        }

        /// <summary>
        /// Center 100 gives a fixed 99.7 to 100.3 window with the in-range band and its text shown.
        /// </summary>
        protected void InitializeEquilibratingState()
        {
            SuspendLayout();
            lock (_key)
            {
                ViewMin = ModelInRangeCenter - (Single)0.3;
                ViewMax = ModelInRangeCenter + (Single)0.3;
                ShowInRangeText = true;
                ShowInRange = true;
                MajorTickIncrement = MajorTickIncrementTertiary;
                MinorTickIncrement = MinorTickIncrementTertiary;
            }
            ResumeLayout();
        }
		#endregion
    }
}
