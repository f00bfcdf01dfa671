using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Class to manage segment of type JumpTo and RepeatUntil
    /// Both method follows a criteria, time or temperature
    /// </summary>
    public abstract class BaseRepeatSegment : SegmentType2, IBaseRepeatSegment
    {
        /// <summary>
        /// Completed repeats
        /// </summary>
        protected int CompletedRepeats = 0;

        /// <summary>
        /// Instrument item segment
        /// </summary>
        protected IMercurySegment _instrumentItemSegment;

        /// <summary>
        /// Estimated time field
        /// </summary>
        protected TimeSpan _estimatedTime = TimeSpan.Zero;

        /// <summary>
        /// protected constructor
        /// </summary>
        /// <param name="type">Segment type</param>
        /// <param name="name">Segment name</param>
        /// <param name="unitsService">Units service</param>
        /// <param name="instrumentService">Instrument service</param>
        /// <param name="subCommandId">Sub command identifier</param>
        /// <param name="adjustableLimits">Adjustable limits</param>
        /// <param name="unitsGuid">First variable units</param>
        /// <param name="value">First variable value</param>
        /// <param name="minValue">First variable minimum value</param>
        /// <param name="maxValue">First variable maximum value</param>
        /// <param name="separator">First variable separator</param>
        /// <param name="unitsGuid2">Second variable units</param>
        /// <param name="value2">Second variable value</param>
        /// <param name="minValue2">Second variable minimum value</param>
        /// <param name="maxValue2">Second variable maximum value</param>
        /// <exception cref="ArgumentException">Segment type is not valid</exception>
        /// <exception cref="ArgumentNullException">InstrumentService == null</exception>
        protected BaseRepeatSegment(SegmentType type, string name, IUnitsService unitsService, IMercuryInstrument instrumentService,
                                   uint subCommandId, bool adjustableLimits,
                                   Guid unitsGuid, double value, double minValue, double maxValue, string separator,
                                   Guid unitsGuid2, double value2, double minValue2, double maxValue2)
             : base(type, name, unitsService, instrumentService, subCommandId, adjustableLimits, unitsGuid, value, minValue, maxValue, separator, unitsGuid2, value2, minValue2, maxValue2)
        {
        } // ctor

        /// <summary>
        /// Gets the number of repeats
        /// </summary>
        public abstract int NumberOfRepeats { get; }

        /// <summary>
        /// Gets the index of the segment the repeat goes back to
        /// </summary>        
        public int SegmentIndexRepeatingBackTo => (int)_value - 1;

        /// <summary>
        /// Method to unravel the repeat.
        /// </summary>
        /// <param name="numberRepeats">Number of repeats</param>
        /// <returns>Return a list of segments ordered accordingly to number of repeats</returns>
        public IList<ISegment> UnravelRepeat(int numberRepeats)
        {
            var list = new List<ISegment>();
            // The loop body is copied numberRepeats times. Copies for passes already done are
            // marked Completed, the current pass keeps the live status, and later passes are
            // NotStarted.
            for (int i = 0; i < numberRepeats; i++)
            {
                foreach (var segment in SegmentCollection)
                {
                    int startRepeatIndex = SegmentCollection.IndexOf(segment);
                    int endRepeatIndex = SegmentCollection.IndexOf(this);
                    // The range runs from the target segment up to, but not including, this repeat
                    // segment. If the target lies after the repeat, nothing is copied.
                    if (startRepeatIndex >= SegmentIndexRepeatingBackTo && startRepeatIndex < endRepeatIndex)
                    {
                        var newSegment = (Segment)segment.Clone();

                        // Copies made before the current pass count as finished.
                        if (i < CompletedRepeats)
                        {
                            newSegment.StatusField = SegmentStatus.Completed;
                        }
                        else if (i > CompletedRepeats)
                        {
                            newSegment.StatusField = SegmentStatus.NotStarted;
                        }
                        else
                        {
                            newSegment.StatusField = segment.Status;
                        }

                        // The copies keep the original start time and start temperature, so
                        // remaining-time estimates work from the same reference.
                        newSegment.StartTimeField = segment.StartTime;
                        newSegment.StartTemperature = segment.StartTemperature;

                        list.Add(newSegment);
                    }
                }
            }

            // The repeat segment itself is added once, after all the copied passes.
            list.Add((Segment)Clone());

            return list;
        } // UnravelRepeat

        /// <summary>
        /// Method to get segments which are envolved on the repeat
        /// </summary>
        /// <returns>List of segments</returns>
        public IList<ISegment> GetSegmentsInsideRepeatLoop()
        {
            var list = new List<ISegment>();
            foreach (var segment in SegmentCollection)
            {
                int startRepeatIndex = SegmentCollection.IndexOf(segment);
                int endRepeatIndex = SegmentCollection.IndexOf(this);
                if (startRepeatIndex >= SegmentIndexRepeatingBackTo && startRepeatIndex < endRepeatIndex)
                {
                    list.Add(segment);
                }
            }

            return list;
        } // GetSegmentsInsideRepeatLoop

        /// <summary>
        /// Method to get complete unraveled segment list
        /// </summary>
        /// <returns>List of segments</returns>
        public IList<ISegment> GetCompleteUnraveledSegmentListClone()
        {
            IList<ISegment> unraveledListOfSegment = UnravelRepeat(NumberOfRepeats);
            var list = new List<ISegment>();

            // if there is a running segment there is no need to create unravelled segment nor to adjust values.

            if (unraveledListOfSegment.Any(x => x.Status == SegmentStatus.Running))
            {
                list.AddRange(unraveledListOfSegment);
            }
            else
            {
                foreach (var segment in SegmentCollection)
                {
                    // Segments before the loop target are copied once, ahead of the unravelled
                    // loop.
                    if (SegmentCollection.IndexOf(segment) < SegmentIndexRepeatingBackTo)
                    {
                        var newSegment = (Segment)segment.Clone();
                        newSegment.Status = segment.Status;
                        newSegment.StartTimeField = segment.StartTime;
                        newSegment.StartTemperature = segment.StartTemperature;
                        list.Add(newSegment);
                    }
                }

                list.AddRange(unraveledListOfSegment);
            }

            return list;
        } // GetCompleteUnraveledSegmentListClone

        /// <summary>
        /// Applies Post test status 
        /// </summary>
        internal void ApplyPostTestStatus()
        {
            // An aborted or completed repeat is left untouched, so the repeat count is not moved
            // past its recorded state.
            if (StatusField == SegmentStatus.Aborted || StatusField == SegmentStatus.Completed)
            {
                return;
            }

            // After the test, the repeat and every unfinished segment in the loop are marked
            // Completed, with the repeat count set to full.
            CompletedRepeats = NumberOfRepeats;
            StatusField = SegmentStatus.Completed;
            RaisePropertyChanged(nameof(Status));
            RaisePropertyChanged(nameof(RemainingTime));
            foreach (var i in GetSegmentsInsideRepeatLoop())
            {
                if (i.Status != SegmentStatus.Aborted && i.Status != SegmentStatus.Completed)
                {
                    i.Status = SegmentStatus.Completed;
                }
            }
        }

        /// <summary>
        /// Gets/sets the status with acceptable string representation
        /// </summary>
        public override SegmentStatus Status
        {
            get => StatusField;

            set
            {
                try
                {
                    // Starting the repeat records the current time and temperature as the start
                    // reference.
                    if (value == SegmentStatus.Running)
                    {
                        StartTime = DateTime.Now;
                        StartTemperature = InstrumentService.Cortex.CurrentTemperature;
                    }

                    if (value == SegmentStatus.Completed)
                    {
                        // Each completion counts one pass. The repeat is finished only when the
                        // count reaches NumberOfRepeats. Otherwise it goes back to Repeating and
                        // resets the loop segments.
                        CompletedRepeats++;

                        // This test uses equality, so a count that starts above NumberOfRepeats
                        // never reaches Completed.
                        if (CompletedRepeats == NumberOfRepeats)
                        {
                            StatusField = value;
                        }
                        else
                        {
                            StatusField = SegmentStatus.Repeating;
                            foreach (var segment in GetSegmentsInsideRepeatLoop())
                            {
                                // A running segment is left alone, so the segment being executed
                                // now keeps its state.
                                if (segment.Status != SegmentStatus.Running)
                                {
                                    segment.Status = SegmentStatus.NotStarted;
                                }
                            }
                        }
                    }
                    else
                    {
                        StatusField = value;
                    }

                    RaisePropertyChanged("Status");
                    RaisePropertyChanged("RemainingTime");
                }
                catch (Exception)
                {
                }
            } // set
        } // Status

        /// <summary>
        /// Gets the estimated time
        /// </summary>
        protected override TimeSpan EstimatedTime
        {
            get
            {
                _estimatedTime = TimeSpan.Zero;

                // NOTE: Performance is critical so do not enumerate
                if (NumberOfRepeats > MaxValue2 + 1)
                {
                    return TimeSpan.Zero;
                }

                // NOTE: We cannot modify the actual number of repetition so prepare a new list with values set as necessary
                IList<ISegment> list = GetCompleteUnraveledSegmentListClone();
                foreach (var iteratorSegment in list)
                {
                    // Each clone is given the unravelled list as its collection, so any neighbour
                    // lookups it makes, such as the previous temperature, resolve within the copy
                    // and not the live program.
                    iteratorSegment.SegmentCollection = new ObservableCollection<ISegment>(list);
                }

                // Now we can calculate our estimated time
                foreach (var iteratorSegment in list)
                {
                    // Repeat segments are skipped so that nested loops are not counted twice. Only
                    // segments that are waiting or running add time.
                    if (iteratorSegment.IsInsideRepeat && !(iteratorSegment is IBaseRepeatSegment))
                    {
                        if (iteratorSegment.Status == SegmentStatus.NotStarted || iteratorSegment.Status == SegmentStatus.Running)
                        {
                            _estimatedTime += iteratorSegment.RemainingTime;
                        }
                    }
                }

                return _estimatedTime;
            }
        } // EstimatedTime
    } // BaseRepeatSegment
} // CalroVex.MercuryCommonTestService.Model
