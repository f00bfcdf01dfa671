/*
 * Holds the editable, runnable list of temperature-program segments for an instrument and keeps
 * derived state in step with it: the signal list, a remaining-time estimate, and a validity flag
 * with its message. Changes to the Segments collection and to each segment's Status or AsString
 * property come through two handlers, which re-hook segments, adjust modulated signals, refresh
 * the time estimate and revalidate. Validation runs only while ValidateEnabled is true, and
 * setting IsRunning to true turns it off. While a test runs, ReEvaluateStatuses and
 * ApplyPostTestSegmentStatuses map the instrument's progress onto segment statuses. ClearSegments
 * and Dispose unhook handlers before emptying the list, so clearing does not trigger the change
 * logic.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using System.Windows.Input;
using System.Xml.Serialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Subclasses supply Clone; CopyFrom, the validation chain and the segment handlers are virtual
    /// so a procedure type can extend them.
    /// </summary>
    public abstract class Procedure : ValidatableNotificationObject, IProcedure
    {
        protected IMercuryInstrument _instrumentService;
        protected INotificationService _notificationService;
        public const string TemperatureVariableString = "TemperatureCelsius";
        private MercuryProcedureType _procedureType;
        private MercuryTestStatus _status = MercuryTestStatus.None;

        /// <summary>
        /// Moment the estimate was last assigned; RemainingTime counts down from it while running.
        /// </summary>
        private DateTime _lastEstimatedTimeUpdate;

        /// <summary>
        /// Sum of segment remaining times, or TimeSpan.MaxValue when any counted segment has no
        /// bounded end.
        /// </summary>
        private TimeSpan _estimatedSegmentTimesBacking;

        protected readonly Guid _temperatureVariable = VariableConstants.Temperature;
        protected readonly Guid _timeVariable = VariableConstants.TimeMinutes;

        /// <summary>
        /// Set only while Validate checks the validatable properties, so the error-change events
        /// raised during that check do not overwrite IsValid and InvalidText.
        /// </summary>
        protected bool _ignoreValidateFlags;


        protected KeyValuePair<int, string>[] _signals;

        private double _minValue;
        private double _maxValue;

        private bool _validateEnabled;
        private bool _isRunning;
        private bool _isValid;
        private const string _emptyValue = "";

        /// <summary>
        /// Every assignment also stamps _lastEstimatedTimeUpdate, so the countdown in RemainingTime
        /// restarts from the new value.
        /// </summary>
        protected TimeSpan EstimatedSegmentTimes
        {
            get { return _estimatedSegmentTimesBacking; }
            set { _estimatedSegmentTimesBacking = value; _lastEstimatedTimeUpdate = DateTime.Now; RaisePropertyChanged("EstimatedSegmentTimes"); }
        }


        /// <summary>
        /// Signals starts as an empty array rather than null, because the collection handler copies
        /// it into a list and compares counts.
        /// </summary>
        public Procedure(IUnitsService unitsService, IMercuryInstrument instrumentService, INotificationService notificationService)
        {
            _instrumentService = instrumentService;
            _notificationService = notificationService;
            Segments = new ObservableCollection<ISegment>();
            Signals = new KeyValuePair<int, string>[0];
            ClearSegmentsCommand = new StrongDelegateCommand<object>(OnClearSegments);
            DeleteSegmentsCommand = new StrongDelegateCommand<object>(OnDeleteSegments);
            MoveUpSegmentsCommand = new StrongDelegateCommand<object>(OnMoveUpSegments);
            MoveDownSegmentsCommand = new StrongDelegateCommand<object>(OnMoveDownSegments);
            UnitsService = unitsService;
            _isValid = true;
            Segments.CollectionChanged += SegmentsOnCollectionChanged;
            UnitsService.PropertyChanged += UnitsServiceOnPropertyChanged;
        }

        /// <summary>
        /// Runs on every add, remove, move or replace in Segments. Handlers are taken off removed
        /// items, then every remaining item is re-pointed at this collection and re-subscribed;
        /// removing before adding keeps each segment subscribed exactly once however often this
        /// runs.
        /// </summary>
        protected virtual void SegmentsOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            if (args.OldItems != null)
            {
                foreach (ISegment removed in args.OldItems)
                {
                    removed.PropertyChanged -= SegmentOnPropertyChanged;
                }
            }

            foreach (var segment in Segments)
            {
                segment.SegmentCollection = Segments;

                segment.PropertyChanged -= SegmentOnPropertyChanged;
                segment.PropertyChanged += SegmentOnPropertyChanged;
            }

            // Only the first new item is checked. When it is a modulate segment, the instrument's
            // basic modulated signals are merged into Signals, skipping pairs already present; for
            // example, existing signals {A} and modulated {A, B} give {A, B}.
            if (args.NewItems != null &&
                args.NewItems[0] is ModulateTemperatureSegment)
            {

                if (Segments.Any(x => x is ModulateTemperatureSegment))
                {
                    List<KeyValuePair<int,string>> signalList =  new List<KeyValuePair<int, string>>(Signals);
                    foreach (int signalId in _instrumentService.Cortex.GetModulatedBasicSignals())
                    {
                        KeyValuePair<int, string> signal = new KeyValuePair<int, string>(signalId,
                                                                                   _instrumentService.SignalIdToName(
                                                                                       signalId));
                        if (!signalList.Contains(signal))
                        {
                            signalList.Add(signal);
                        }
                    }

                    // Signals is reassigned only when the merge added something, so no change
                    // notification is raised for a no-op.
                    if (signalList.Count != Signals.Count())
                    {
                        Signals = signalList.ToArray();
                    }
                }
            }
            // A pure removal whose first removed item is a modulate segment. Modulated signals go
            // away only when no remaining segment has type Modulate, and both basic and extended
            // modulated signals are taken out.
            if (args.NewItems == null &&
                args.OldItems != null &&
                args.OldItems[0] is ModulateTemperatureSegment)
            {

                if (Segments.All(x=> ((Segment)x).Type != SegmentType.Modulate))
                {
                    List<KeyValuePair<int, string>> signalList = new List<KeyValuePair<int, string>>(Signals);

                    List<int> modulatedSignals =
                        new List<int>(_instrumentService.Cortex.GetModulatedBasicSignals());
                    modulatedSignals.AddRange(_instrumentService.Cortex.GetModulatedExtendedSignals());


                    foreach (int signalId in modulatedSignals)
                    {
                        KeyValuePair<int, string> signal = new KeyValuePair<int, string>(signalId,
                                                                                         _instrumentService.SignalIdToName(
                                                                                             signalId));
                        if (signalList.Contains(signal))
                        {
                            signalList.Remove(signal);
                        }
                    }


                    if (signalList.Count != Signals.Count())
                    {
                        Signals = signalList.ToArray();
                    }
                }
            }

            // With validation off, as while a test runs, neither the estimate nor validity is
            // refreshed here.
            if (ValidateEnabled)
            {
                ForceRemainingTimeRefresh();
                Validate();
                
                RaisePropertyChanged("Segments");
            }
        }

        /// <summary>
        /// Reacts to a segment's Status and AsString changes; other property names only matter
        /// through the checks below.
        /// </summary>
        protected virtual void SegmentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var segment = sender as Segment;

            if (segment == null)
            {
                return;
            }

            if (propertyChangedEventArgs.PropertyName == "Status"
                || propertyChangedEventArgs.PropertyName == "AsString")
            {
                if(ValidateEnabled)
                    ForceRemainingTimeRefresh();
                // The first segment turning Active marks the start of the run, so StartTime is
                // reset to now.
                if (propertyChangedEventArgs.PropertyName == "Status" &&
                    segment.Status == SegmentStatus.Active &&
                    Segments.FirstOrDefault() == segment)
                {
                    ForceRemainingTimeRefresh();
                    StartTime = DateTime.Now; //try to track where this might recover from a pause.
                }
            }
            // While running, every status change rebuilds the estimate whether or not validation
            // is on.
            if(propertyChangedEventArgs.PropertyName == "Status" && IsRunning)
            {
                ForceRemainingTimeRefresh();
            }

            // AsString changing means the segment's content changed, so the procedure revalidates
            // and tells listeners through a "Procedure" notification.
            if(propertyChangedEventArgs.PropertyName == "AsString")
            {
                if (ValidateEnabled)
                {
                    Validate();
                }
                RaisePropertyChanged("Procedure");
            }
        }

        /// <summary>
        /// A change of the units service's variable handler can change the display units, so
        /// TemperatureUnits is re-announced.
        /// </summary>
        protected void UnitsServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "VariablesHandler")
            {
                RaisePropertyChanged("TemperatureUnits");
            }
        }

        #region IProcedure Members
        
        public virtual MercuryProcedureType ProcedureType
        {
            get
            {
                return _procedureType;
            }
            set
            {
                if (_procedureType == value) return;

                _procedureType = value;
                RaisePropertyChanged("ProcedureType");
            }
        }

        public virtual ObservableCollection<ISegment> Segments
        {
            get;
            private set;
        }

        public virtual KeyValuePair<int, string>[] Signals
        {
            get
            {
                return _signals;
            }
            set
            {
                _signals = value;
                RaisePropertyChanged("Signals");
            }
        }

        /// <summary>
        /// Unlike most properties here, MinValue and MaxValue raise no change notification.
        /// </summary>
        public virtual double MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                _minValue = value;
            }
        }

        public virtual double MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                _maxValue = value;
            }
        }

        /// <summary>
        /// Entering Running rebuilds the estimate first; then IsRunning follows the status, which
        /// for Running also disables validation.
        /// </summary>
        public MercuryTestStatus TestStatus
        {
            get { return _status; }
            set
            {
                if (value == _status) return;

                _status = value;
                if (_status == MercuryTestStatus.Running)
                {
                    ForceRemainingTimeRefresh();
                }
                IsRunning = value == MercuryTestStatus.Running;
            }
        }
        
        public IUnitsService UnitsService
        {
            get; 
            protected set;
        }

        [XmlIgnore]
        public ICommand ClearSegmentsCommand { get; private set; }
        [XmlIgnore]
        public ICommand DeleteSegmentsCommand { get; private set; }
        [XmlIgnore]
        public ICommand MoveUpSegmentsCommand { get; private set; }
        [XmlIgnore]
        public ICommand MoveDownSegmentsCommand { get; private set; }

        #endregion

        #region Protected Members

        protected void AdvancedOptionChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "Value")
            {
                RaisePropertyChanged("AdvancedOption");
            }
        }
        #endregion

        /// <summary>
        /// Computed on each read from the units service for the temperature variable.
        /// </summary>
        public string TemperatureUnits
        {
            get
            {
                return UnitsService.GetDisplayUnits(_temperatureVariable);
            }
        }

        /// <summary>
        /// Switching on validates at once; switching off leaves IsValid and InvalidText as they
        /// were.
        /// </summary>
        public bool ValidateEnabled
        {
            get { return _validateEnabled; }
            set
            {
                _validateEnabled = value;

                if (_validateEnabled)
                    Validate();
                
            }
        }

        /// <summary>
        /// Returns NaN when no segment yields a temperature; otherwise the minimum over segments
        /// that do. For temperatures NaN, 50 and 20 the result is 20.
        /// </summary>
        public virtual float GetLowestTempValue()
        {

            var lowTemp = float.NaN;
            foreach (var segment in Segments)
            {
                var temp = GetSegmentTemperatureValue(segment);

                if (!float.IsNaN(temp))
                {
                    if (float.IsNaN(lowTemp))
                    {
                        lowTemp = temp;
                    }
                    else if (lowTemp > temp)
                    {
                        lowTemp = temp;
                    }
                }

            }
            return lowTemp;
        }

        /// <summary>
        /// Same scan as GetLowestTempValue, keeping the maximum; for NaN, 50 and 20 the result is
        /// 50.
        /// </summary>
        public virtual float GetHighestTempValue()
        {
            var highTemp = float.NaN;
            foreach (var segment in Segments)
            {
                var temp = GetSegmentTemperatureValue(segment);

                if (!float.IsNaN(temp))
                {
                    if (float.IsNaN(highTemp))
                    {
                        highTemp = temp;
                    }
                    else if (highTemp < temp)
                    {
                        highTemp = temp;
                    }
                }

            }
            return highTemp;
        }

        /// <summary>
        /// A negative estimate reads as zero, and an unbounded one stays MaxValue. While running,
        /// the time since the estimate was set is subtracted and the result is clamped at zero: an
        /// estimate of 10 minutes set 4 minutes ago gives 6 minutes, and one set 12 minutes ago
        /// gives zero. When not running, the stored estimate is returned unchanged.
        /// </summary>
        public TimeSpan RemainingTime
        {
            get
            {
                if (EstimatedSegmentTimes.Ticks < 0)
                {
                    return TimeSpan.Zero;
                }
                else if (IsRunning)
                { 
                    if (EstimatedSegmentTimes == TimeSpan.MaxValue)
                        return TimeSpan.MaxValue;

                    TimeSpan elapsed = (DateTime.Now - _lastEstimatedTimeUpdate);
                    if (EstimatedSegmentTimes - elapsed >= TimeSpan.Zero)
                        return EstimatedSegmentTimes - (DateTime.Now - _lastEstimatedTimeUpdate);
                    else
                        return TimeSpan.Zero;
                }

                return EstimatedSegmentTimes;
            }
        }

        /// <summary>
        /// Starting forces the procedure to read as valid with no message and turns validation off;
        /// stopping resets StartTime to DateTime.MinValue. No change notification is raised for
        /// IsRunning itself.
        /// </summary>
        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                _isRunning = value;

                if (!_isRunning)
                {
                    StartTime = DateTime.MinValue;
                }

                if (_isRunning)
                {
                    ValidateEnabled = false; // off when tests is has started;
                    IsValid = true;
                    InvalidText = _emptyValue;
                }
            }
        }

        public DateTime StartTime { get; protected set; }

        public string EmptyValue
        {
            get { return _emptyValue; }
        }

        public virtual void ForceRemainingTimeRefresh()
        {
            // Estimates are only rebuilt while in design, running or scheduled; in any other status the
            // previous value stays.
            if (TestStatus != MercuryTestStatus.Design &&
                TestStatus != MercuryTestStatus.Running &&
                TestStatus != MercuryTestStatus.Scheduled)
            {
                return;
            }

            // Any segment with errors makes the estimate zero rather than a partial sum.
            if (Segments.Any(x => ((Segment)x).HasErrors))
            {
                EstimatedSegmentTimes = TimeSpan.Zero;
                return;
            }

            // Segments inside a repeat are skipped, since only top-level items are added. Example:
            // top-level remaining times of 2 and 3 minutes give 5 minutes.
            TimeSpan totalSegmentTime = new TimeSpan();

            foreach (var segment in Segments)
            {
                if (!segment.IsInsideRepeat)
                {
                    
                    // TimeSpan.MaxValue marks an unbounded total; once reached, adding further
                    // segments would overflow, so the loop stops.
                    if (totalSegmentTime == TimeSpan.MaxValue)
                    {
                        break;
                    }
                    else if (segment.RemainingTime == TimeSpan.MaxValue)
                    {
                        totalSegmentTime = TimeSpan.MaxValue;
                    }
                    else
                    {
                        totalSegmentTime = totalSegmentTime.Add(segment.RemainingTime);
                    }
                }
            }

            EstimatedSegmentTimes = totalSegmentTime;
        }

        /// <summary>
        /// The setter is protected; IsRunning and the validation methods are what change it from
        /// outside this type's subclasses.
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            protected set
            {
                if (value != _isValid)
                {
                    _isValid = value;
                    RaisePropertyChanged("IsValid");
                }
            }
        }

        private bool _segmentsAreValid;
        public virtual bool SegmentsAreValid
        {
            get { return _segmentsAreValid; }
            protected set
            {
                if (_segmentsAreValid == value) return;
                _segmentsAreValid = value;
                RaisePropertyChanged("SegmentsAreValid");
            }
        }


        string _invalidText = _emptyValue;
        public string InvalidText
        {
            get { return _invalidText; }
            protected set
            {
                if (_invalidText == value) return;

                _invalidText = value;
                RaisePropertyChanged("InvalidText");
            }
        }

        /// <summary>
        /// Steps run in order and stop at the first failure: an empty list, per-segment validation,
        /// availability to the user, then the procedure's own validatable properties unless
        /// justSegments is true. InvalidText is cleared at the start so a passing run ends with no
        /// message.
        /// </summary>
        public virtual void Validate(bool justSegments = false)
        {
            if (!ValidateEnabled) return;

            var newValid = true;
            InvalidText = _emptyValue;
            if (Segments.Count == 0)
            {
                IsValid = false;
                SegmentsAreValid = false;
                InvalidText = Resources.EmptyMethodList;
                return;
            }

            // Iterates over a copy, so a segment's validation that changes Segments cannot break
            // this loop.
            var segmentsToValidate= new ObservableCollection<ISegment>(Segments);
            foreach (Segment segment in segmentsToValidate)
            {

                if (segment != null)
                {
                    segment.ValidateProperties();
                    if (segment.HasErrors)
                    {
                        InvalidText = Resources.MethodSegmentsInvalid;
                        IsValid = false;
                        newValid = false;
                    }
                }

            }

            // Every segment is validated before this result is stored, so every segment's own
            // errors are current even when an earlier one failed.
            SegmentsAreValid = newValid;

            if (!SegmentsAreValid) return;

            if (!Segments.All(x => x.IsAvailableToUser))
            {
                InvalidText = Resources.UnsupportedSegments;
                IsValid = false;
                newValid = false;
                return;
            }
            // The unsupported-segment case sets IsValid false but leaves SegmentsAreValid true,
            // since the segments themselves have no errors.
            SegmentsAreValid = true;

            if (justSegments == false)
            {
                // The flag is cleared on both exits, so ValidateablePropertyErrorChange reacts
                // again after this check.
                _ignoreValidateFlags = true;
                IsValid = ValidatablePropertiesValid();
                if (!IsValid)
                {
                    _ignoreValidateFlags = false;
                    return;
                }
                _ignoreValidateFlags = false;
            }

            IsValid = true;
        }

        /// <summary>
        /// Subclasses can override to check more; a false result must set InvalidText itself, as
        /// this one does.
        /// </summary>
        protected virtual bool ValidatablePropertiesValid()
        {
            if (ValidatablePropertyHelpers.ValidateAllValidatableProperties(this)) return true;

            InvalidText = Resources.AdvancedOptionError;
            return false;
        }

        /// <summary>
        /// Handler for error-change events of validatable properties. It only marks the procedure
        /// invalid and never back to valid; that is left to Validate. When segments are already
        /// invalid, their message is kept instead of being replaced.
        /// </summary>
        protected void ValidateablePropertyErrorChange(object sender, DataErrorsChangedEventArgs dataErrorsChangedEventArgs)
        {
            if (_ignoreValidateFlags) return;

            if (!ValidatablePropertyHelpers.AllValidatablePropertiesValid(this))
            {
                if (!SegmentsAreValid)
                {
                    return;
                }
                IsValid = false;
                InvalidText = Resources.AdvancedOptionError;
            }
        }

        protected virtual void OnClearSegments(object arg)
        {
            ClearSegments();
        }

        /// <summary>
        /// Walks backward so RemoveAt does not shift indices not yet visited. Selected segments
        /// that are Active are kept, so the running segment cannot be deleted.
        /// </summary>
        protected virtual void OnDeleteSegments(object arg)
        {
            for (int i = Segments.Count - 1; i >= 0; --i)
            {
                if (Segments[i].IsSelected && ((Segment)Segments[i]).Status != SegmentStatus.Active)
                {
                    Segments.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// On the dispatcher's thread the removal happens directly; from another thread
        /// Dispatcher.Invoke runs it synchronously on that thread, so the collection change and its
        /// handlers stay on the UI thread.
        /// </summary>
        public virtual void DeleteSegment(System.Windows.Threading.Dispatcher dispatcher, int index)
        {
            if (dispatcher.CheckAccess())
            {
                Segments.RemoveAt(index);
                RaisePropertyChanged("Segments");
            }
            else
            {       
                dispatcher.Invoke((Action)delegate
                {            
                    Segments.RemoveAt(index);
                });   
            }
        }

        /// <summary>
        /// Acts only while running and when the instrument reports the procedure run as Encoded;
        /// any other state leaves statuses alone.
        /// </summary>
        public virtual void ApplyPostTestSegmentStatuses()
        {
            if (!IsRunning)
                return;

            if (_instrumentService?.Cortex == null)
                return;

            if (_instrumentService.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.Encoded)
                return;

            if (Segments == null)
                return;

            ApplyPostTestSegmentStatusesCore();
        }

        /// <summary>
        /// After the statuses are applied, the estimate is rebuilt from the segments' new remaining
        /// times.
        /// </summary>
        protected virtual void ApplyPostTestSegmentStatusesCore()
        {
            if (Segments != null)
                ApplyPostTestStatusesToSegments(Segments);

            ForceRemainingTimeRefresh();
        }

        protected static void ApplyPostTestStatusesToSegments(IEnumerable<ISegment> segments)
        {
            foreach (var segment in segments)
            {
                ApplyPostTestStatusToSegment((Segment)segment);
            }
        }

        /// <summary>
        /// Completed and Skipped segments stay as they are; repeat segments apply their own
        /// post-test status; every other segment becomes Completed.
        /// </summary>
        private static void ApplyPostTestStatusToSegment(Segment segment)
        {
            if (segment == null)
                return;

            var status = segment.Status;
            if (status == SegmentStatus.Completed || status == SegmentStatus.Skipped)
                return;

            if (segment is BaseRepeatSegment repeatSegment)
            {
                repeatSegment.ApplyPostTestStatus();
                return;
            }

            segment.Status = SegmentStatus.Completed;
        }

        /// <summary>
        /// When the instrument reports Encoded, the end-of-test statuses are applied instead.
        /// During a Running run, statuses are derived from the instrument's current segment index:
        /// with index 2, segments 0 and 1 become Completed, 2 becomes Active, and 3 onward Waiting.
        /// </summary>
        public virtual void ReEvaluateStatuses()
        {
            if (!IsRunning)
                return;

            if (Segments == null)
                return;

            if (_instrumentService?.Cortex == null)
                return;

            if (_instrumentService.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Encoded)
            {
                ApplyPostTestSegmentStatusesCore();
                return;
            }

            if (_instrumentService.Cortex.ProcedureRunStatus != MercuryProcedureRunStatus.Running)
                return;

            var mercuryProcedureStatus = _instrumentService.Cortex.ProcedureStatus as CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercuryProcedureStatus;
            if (mercuryProcedureStatus == null)
                return;

            uint curSegment = mercuryProcedureStatus.CurrentSegmentIndex;

            foreach (var s in Segments)
            {
                Segment segment = (Segment)s;
                // The int index is compared with the uint current index; both are widened to long,
                // so the comparison holds for all int values.
                int index = Segments.IndexOf(s);
                if (index < curSegment)
                {
                    segment.Status = SegmentStatus.Completed;
                }
                if (index == curSegment)
                {
                    segment.Status = SegmentStatus.Active;
                }
                if (index > curSegment)
                {
                    segment.Status = SegmentStatus.Waiting;
                }
            }

        }

        /// <summary>
        /// Moves each selected segment above an unselected neighbour. Going upward keeps a selected
        /// block together: for selections [no, yes, yes], i = 1 gives [yes, no, yes] and i = 2
        /// gives [yes, yes, no]. A selected item already at the top stays there.
        /// </summary>
        protected virtual void OnMoveUpSegments(object arg)
        {
            for (int i = 1; i < Segments.Count; ++i)
            {
                if (Segments[i].IsSelected && !Segments[i - 1].IsSelected)
                {
                    Segment segment = (Segment)Segments[i];
                    Segments.RemoveAt(i);
                    Segments.Insert(i - 1, segment);
                }
            }
        }
        /// <summary>
        /// Mirror of moving up, scanning from the end so a selected block moves down together.
        /// </summary>
        protected virtual void OnMoveDownSegments(object arg)
        {
            for (int i = Segments.Count - 2; i >= 0; --i)
            {
                if (Segments[i].IsSelected && !Segments[i + 1].IsSelected)
                {
                    Segment segment = (Segment)Segments[i];
                    Segments.RemoveAt(i);
                    Segments.Insert(i + 1, segment);
                }
            }
        }

        public abstract object Clone();

        /// <summary>
        /// Segments are cloned one at a time through Add, so the collection handler rebuilds
        /// signals for each one; then Signals is replaced by a copy of the source array,
        /// overwriting what the handler merged.
        /// </summary>
        public virtual void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            Procedure procedure = o as Procedure;
            CheckParameter.ForAsFailure(procedure, null);

            ClearSegments(); //clear old Segments
            foreach (Segment segment in procedure.Segments)
            {
                Segments.Add((ISegment)segment.Clone());
            }
            Signals = new List<KeyValuePair<int, string>>(procedure.Signals).ToArray();
            EstimatedSegmentTimes = procedure.EstimatedSegmentTimes;
            // Assigned to the field, not the property, so copying does not trigger a Validate
            // call.
            _validateEnabled = procedure.ValidateEnabled;
            // Setting TestStatus can set IsRunning, which then turns validation off again when the
            // source was running.
            TestStatus = procedure.TestStatus;
            ProcedureType = procedure.ProcedureType;
        }

        /// <summary>
        /// Detaches from segments and the units service and disposes every segment. Segments
        /// becomes a new empty collection with no handler attached, so later changes to it update
        /// nothing here.
        /// </summary>
        public virtual void Dispose()
        {
            _instrumentService = null;
            _notificationService = null;

            if (Segments != null)
            {
                Segments.CollectionChanged -= SegmentsOnCollectionChanged;
                foreach (var segment in Segments)
                {
                    segment.PropertyChanged -= SegmentOnPropertyChanged;
                    segment.Dispose();
                }
                Segments = new ObservableCollection<ISegment>();
            }

            _signals = null;

            ClearSegmentsCommand = null;
            DeleteSegmentsCommand = null;
            MoveUpSegmentsCommand = null;
            MoveDownSegmentsCommand = null;

            if (UnitsService != null)
            {
                UnitsService.PropertyChanged -= UnitsServiceOnPropertyChanged;
                UnitsService = null;
            }

            _instrumentService = null;
        }

        /// <summary>
        /// Exposes the base class's error container.
        /// </summary>
        public Prism.Mvvm.ErrorsContainer<string> ErrorContainer
        {
            get {
                return ErrorsContainer;
            }
        }
        /// <summary>
        /// Only the three segment kinds below give a temperature, read from their instrument item;
        /// any other sub-command id, or an item of the wrong type, gives NaN and is ignored by the
        /// lowest and highest scans.
        /// </summary>
        protected float GetSegmentTemperatureValue(ISegment segment)
        {
            var temperature = float.NaN;

            switch (segment.SubCommandId)
            {
                case 196613: // Equi
                    var equiSegment = segment.InstrumentItemSegment as MercuryEquilibrateSegment;
                    if (equiSegment != null)
                    {
                        temperature = equiSegment.EquilibrateTemperature;
                    }
                    break;
                case 196616: // Jump
                    var jumpSegment = segment.InstrumentItemSegment as MercuryJumpSegment;
                    if (jumpSegment != null)
                    {
                        temperature = jumpSegment.JumpTemperature;
                    }
                    break;
                case 196614: // Ramp
                    var rampSegment = segment.InstrumentItemSegment as MercuryRampSegment;
                    if (rampSegment != null)
                    {
                        temperature = rampSegment.FinalTemperature;
                    }
                    break;
            }
            return temperature;
        }

        /// <summary>
        /// The handler is detached during Clear, so the reset event skips the signal, estimate and
        /// validation logic; each segment is unhooked and disposed before the list is emptied, and
        /// the handler is attached again afterwards.
        /// </summary>
        public void ClearSegments()
        {
            Segments.CollectionChanged -= SegmentsOnCollectionChanged;
            foreach (var segment in Segments)
            {
                segment.PropertyChanged -= SegmentOnPropertyChanged;
                segment.Dispose();
            }
            Segments.Clear();
            Segments.CollectionChanged += SegmentsOnCollectionChanged;
        }
    }
}
