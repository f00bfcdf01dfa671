/*
 * Holds the settings of one scheduled test, works out when it next runs, and raises
 * PropertyChanged with the ScheduledTimeOccuredNotification name when that moment arrives. The
 * setters of Enabled, Frequency, BeginDate and EndDate re-arm a delayed task through
 * StartSchedulerNotificationTask, which reads ScheduledDateTime. That getter in turn sets Enabled
 * to false once no run is left, so reading it can change state. Time and BeginDate share one
 * DateTime field and tell their assignments apart by a seconds value of 11. FastWrite and FastRead
 * persist the fields in one fixed order, and HasDateTimeOverlap steps two schedules' run times
 * forward with NextScheduledDate to see whether they coincide.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.MercuryCommonSchedulingService
{
    /// <summary>
    /// Used for storing instructions for a scheduled test.  
    /// </summary>
    public class ScheduleItem : IScheduleItem
    {
        #region Fields

        /// <summary>
        /// CancellationToken used to stop an old StartSchedulerNotificationTask
        /// </summary>
        private CancellationTokenSource _cancelToken;

        /// <summary>
        /// if current Schedule is enabled
        /// </summary>
        private bool _enabled;

        /// <summary>
        /// Schedule Type
        /// </summary>
        private ScheduleType _type;

        /// <summary>
        /// Schedule Name
        /// </summary>
        private string _name;

        /// <summary>
        /// Schedule Frequency
        /// </summary>
        private ScheduleFrequencies _frequency;

        /// <summary>
        /// dictionary of Frequencies
        /// </summary>
        private static Dictionary<ScheduleFrequencies, string> _frequencyList;

        /// <summary>
        /// Schedule start date time
        /// </summary>
        private DateTime _beginDate;

        /// <summary>
        /// stores if there is no end date
        /// </summary>
        private bool _noEndDate;

        /// <summary>
        /// Schedule end date time
        /// </summary>
        private DateTime _endDate;

        /// <summary>
        /// file path of the schedule file.
        /// </summary>
        private string _filePath;

        /// <summary>
        /// the unique ID of the current Schedule.
        /// </summary>
        private Guid _id;

        /// <summary>
        /// version
        /// </summary>
        private int _version = 1;

        #endregion Fields

        /// <summary>
        /// C'tor
        /// </summary>
        public ScheduleItem(bool enabled, ScheduleType type, string name, ScheduleFrequencies frequency, DateTime beginDate, DateTime endDate)
        {
            // Fields are assigned directly rather than through the Enabled, Frequency and date
            // setters, so the begin date keeps the seconds it was given and the timer is armed
            // once, by the last call.
            _enabled = enabled;
            Type = type;
            Name = name;
            _frequency = frequency;
            _beginDate = beginDate;
            _endDate = endDate;
            FilePath = "";
            // Each new item gets a fresh identifier; FastRead replaces it with the stored one when
            // loading.
            Id = Guid.NewGuid();
            StartSchedulerNotificationTask();
        }

        /// <summary>
        /// default C'tor
        /// </summary>
        public ScheduleItem(ScheduleType type) : this(true, type, "", ScheduleFrequencies.Weekly, DateTime.Now.AddHours(1), DateTime.Now.AddMonths(1))
        {
        }

        /// <summary>
        /// IVeryFastSerializable Constructor
        /// </summary>
        /// <param name="reader">BinaryReader containing data to recreate the Schedule</param>
        public ScheduleItem(BinaryReader reader) : base()
        {
            // FastRead arms the timer itself when it succeeds; the call below cancels that
            // continuation and arms it again, and it also runs when FastRead returned false with
            // only some fields read.
            FastRead(reader, null, null);
            StartSchedulerNotificationTask();
        }

        #region Properties

        /// <summary>
        /// Enable this schedule
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // Enabling a Once schedule moves its single run to the next occurrence of its
                // clock time: with BeginDate at 08:30 and the time now 10:00, today's 08:30 has
                // passed, so the run becomes 08:30 tomorrow.
                if (value && Frequency == ScheduleFrequencies.Once)
                {
                    var newTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, BeginDate.Hour, BeginDate.Minute, 0);
                    if (DateTime.Now > newTime)
                    {
                        newTime = newTime.AddDays(1);
                    }

                    // EndDate is pushed forward by one day only, which covers an end that fell
                    // between the old and the new run.
                    if (EndDate < newTime)
                    {
                        EndDate = EndDate.AddDays(1);
                    }
                    // newTime has zero seconds, so the BeginDate setter keeps the old hour and
                    // minute; they equal newTime's, so only the date changes.
                    BeginDate = newTime;
                }

                if (value)
                {
                    // When no run is left, enabling is refused: the field keeps its value and no
                    // event is raised. Reading ScheduledDateTime here can itself set Enabled to
                    // false first.
                    if (ScheduledDateTime == DateTime.MaxValue)
                    {
                        return;
                    }
                }

                // Both enabling and disabling re-arm the timer; disabling cancels any pending
                // notification and arms nothing new.
                _enabled = value;
                RaisePropertyChanged(nameof(Enabled));
                StartSchedulerNotificationTask();
            }
        }

        /// <summary>
        /// type of this schedule
        /// </summary>
        public ScheduleType Type
        {
            get { return _type; }
            set
            {
                _type = value;
                RaisePropertyChanged(nameof(Type));
            }
        }

        /// <summary>
        /// Schedule name
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public ScheduleFrequencies Frequency
        {
            get
            {
                return _frequency;
            }
            set
            {
                // A new frequency changes the next run, so listeners of ScheduledDateTime are told
                // and the timer is re-armed.
                _frequency = value;
                RaisePropertyChanged(nameof(Frequency));
                RaisePropertyChanged(nameof(ScheduledDateTime));
                StartSchedulerNotificationTask();
            }
        }

        public DateTime Time
        {
            get
            {
                // Seconds are dropped, so the time of day is reported to the minute.
                return new DateTime(BeginDate.Year, BeginDate.Month, BeginDate.Day, BeginDate.Hour, BeginDate.Minute, 0);
            }
            set
            {
                // The seconds value 11 is a marker telling the BeginDate setter to take the hour
                // and minute from this value; the date part stays as it was.
                BeginDate = new DateTime(BeginDate.Year, BeginDate.Month, BeginDate.Day, value.Hour, value.Minute, 11);
                RaisePropertyChanged(nameof(Time));
            }
        }

        /// <summary>
        /// current dictionary of frequencies
        /// </summary>
        public static Dictionary<ScheduleFrequencies, string> FrequencyList
        {
            get
            {
                // Built on first access and then shared by all instances; it maps each frequency
                // to its display text from the resources.
                if (_frequencyList == null)
                {
                    _frequencyList = new Dictionary<ScheduleFrequencies, string>();
                    _frequencyList.Add(ScheduleFrequencies.Once, Resources.Once);
                    _frequencyList.Add(ScheduleFrequencies.Daily, Resources.Daily);
                    _frequencyList.Add(ScheduleFrequencies.Weekly, Resources.Weekly);
                    _frequencyList.Add(ScheduleFrequencies.Monthly, Resources.Monthly);
                }
                return _frequencyList;
            }
        }

        public DateTime BeginDate
        {
            get
            {
                return _beginDate;
            }
            set
            {
                // The previous value is kept so a plain date assignment can reuse its hour and
                // minute.
                var oldDate = _beginDate;

                _beginDate = value;
                // With the marker from Time, the new clock time is taken and the marker seconds
                // cleared. Any other assignment keeps only the new date: assigning a value at
                // 14:40 to a BeginDate at 09:15 gives 09:15 on the new day. Seconds end up as zero
                // either way.
                if (_beginDate.Second == 11)
                {
                    _beginDate = new DateTime(_beginDate.Year, _beginDate.Month, _beginDate.Day, _beginDate.Hour, _beginDate.Minute, 0);
                }

                else
                {
                    _beginDate = new DateTime(_beginDate.Year, _beginDate.Month, _beginDate.Day, oldDate.Hour, oldDate.Minute, 0);
                }

                RaisePropertyChanged(nameof(BeginDate));
                // Time is derived from BeginDate, so both are announced.
                RaisePropertyChanged(nameof(Time));
                RaisePropertyChanged(nameof(ScheduledDateTime));
                StartSchedulerNotificationTask();
            }
        }

        public bool NoEndDate
        {
            get
            {
                return _noEndDate;
            }
            set
            {
                _noEndDate = value;
                // MaxValue stands for no end; switching back gives a fresh end one month from now.
                // Both go through the EndDate setter, which re-arms the timer.
                if (value)
                    EndDate = DateTime.MaxValue;
                else
                    EndDate = DateTime.Now.AddMonths(1);
                RaisePropertyChanged(nameof(NoEndDate));

            }
        }

        public DateTime EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                _endDate = value;
                RaisePropertyChanged(nameof(EndDate));
                RaisePropertyChanged(nameof(ScheduledDateTime));
                StartSchedulerNotificationTask();
            }
        }

        public string FilePath
        {
            get
            {
                return _filePath;
            }
            set
            {
                _filePath = value;
                RaisePropertyChanged(nameof(FilePath));
            }
        }

        /// <summary>
        /// Returns the next run at or after now, or DateTime.MaxValue when none is left within
        /// EndDate; in that case it also sets Enabled to false, which raises events and cancels the
        /// timer.
        /// </summary>
        public DateTime ScheduledDateTime
        {
            get
            {

                var now = DateTime.Now;

                if (now > EndDate)
                {
                    Enabled = false;
                    return DateTime.MaxValue;
                }

                // Before the first run, the next run is BeginDate itself, whatever the frequency.
                if (now <= BeginDate)
                {
                    return BeginDate;
                }

                if (Frequency == ScheduleFrequencies.Once)
                {
                    // The only run of a Once schedule is at BeginDate; once that has passed no run
                    // is left.
                    var newDate = BeginDate;
                    if (now <= newDate)
                        return newDate;
                    if (newDate < now || newDate > EndDate)
                    {
                        Enabled = false;
                        return DateTime.MaxValue;
                    }

                    return newDate;
                }
                if (Frequency == ScheduleFrequencies.Daily)
                {
                    // Daily runs at Time today if that is still ahead, otherwise tomorrow: at
                    // 10:00 with Time 08:30 the result is 08:30 tomorrow.
                    var newDate = new DateTime(now.Year, now.Month, now.Day, Time.Hour, Time.Minute, 0);
                    if (now <= newDate)
                        return newDate;
                    newDate = newDate.AddDays(1);
                    if (newDate > EndDate)
                    {
                        Enabled = false;
                        return DateTime.MaxValue;
                    }

                    return newDate;

                }
                if (Frequency == ScheduleFrequencies.Weekly)
                {
                    var beginDayOfWeek = BeginDate.DayOfWeek;
                    var newDate = new DateTime(now.Year, now.Month, now.Day, Time.Hour, Time.Minute, 0);
                    // Steps one day at a time until the weekday matches BeginDate's and the date
                    // is not in the past. The weekday test stops applying past EndDate, so the
                    // loop ends there and the check below rejects the date. With a Monday
                    // BeginDate at 09:00 and now Wednesday 10:00, the result is 09:00 the next
                    // Monday.
                    while ((newDate.DayOfWeek != beginDayOfWeek && newDate <= EndDate) || now > newDate)
                    {
                        newDate = newDate.AddDays(1);
                    }

                    if (newDate > EndDate)
                    {
                        Enabled = false;
                        return DateTime.MaxValue;
                    }
                    return newDate;

                }

                if (Frequency == ScheduleFrequencies.Monthly)
                {
                    // Each candidate is BeginDate plus a whole number of months rather than the
                    // previous candidate plus one, so a begin on day 31 gives the last day of a
                    // shorter month and day 31 again in longer ones.
                    var nextMonth = BeginDate.AddMonths(1);
                    var multiplier = 1;
                    while (nextMonth < now && nextMonth <= EndDate)
                    {
                        nextMonth = BeginDate.AddMonths(++multiplier);
                    }

                    if (nextMonth > EndDate)
                    {
                        Enabled = false;
                        return DateTime.MaxValue;
                    }
                    return nextMonth;

                }
                // Only the four frequencies above have a rule; any other value throws.
                throw new NotImplementedException();


            }
        }

        public Guid Id
        {
            get
            {
                return _id;
            }
            // Only this class sets the identifier, in the constructor and in FastRead.
            private set
            {
                _id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }
        /// <summary>
        /// Property name passed through PropertyChanged when a scheduled run time is reached;
        /// listeners compare the event's property name with this value.
        /// </summary>
        public static string ScheduledTimeOccuredNotification = "ScheduledTimeOccured";

        #endregion

        #region Event handler

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Helper Methods
        
        /// <summary>
        /// With no argument, the calling member's name is used as the property name.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Writes the fields in a fixed order that FastRead reads back exactly; dates go through
        /// ToBinary so their kind survives the round trip, and the identifier takes 16 bytes.
        /// </summary>
        public void FastWrite(BinaryWriter writer, object o)
        {
            //save Version
            writer.Write(Version);
            //save enabled
            writer.Write(Enabled);
            //save type
            writer.Write((int)Type);
            //save name
            writer.Write(Name);
            //save frequency
            writer.Write((int)Frequency);
            //save begin date
            writer.Write(BeginDate.ToBinary());
            //save end date
            writer.Write(EndDate.ToBinary());
            //save file path
            writer.Write(FilePath);
            //save id
            writer.Write(Id.ToByteArray());
            //save NoEndDate
            writer.Write(NoEndDate);
        }

        /// <summary>
        /// Enabled, frequency and the dates are assigned to fields directly so the setters' side
        /// effects, such as the BeginDate clock rule and timer restarts, do not run on half-loaded
        /// data.
        /// </summary>
        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            try
            {
                //reader Version
                _version = reader.ReadInt32();
                //read if the schedule is enabled
                _enabled = reader.ReadBoolean();
                //read schedule type
                Type = (ScheduleType)reader.ReadInt32();
                //read schedule name
                Name = reader.ReadString();
                //read schedule frequency
                _frequency = (ScheduleFrequencies)reader.ReadInt32();
                //read schedule begin date
                _beginDate = DateTime.FromBinary(reader.ReadInt64());
                // A Once schedule whose run time has already passed is loaded disabled.
                if (_frequency == ScheduleFrequencies.Once && _beginDate < DateTime.Now)
                {
                    _enabled = false;
                }
                //read schedule end date
                _endDate = DateTime.FromBinary(reader.ReadInt64());
                //read schedule  file path
                FilePath = reader.ReadString();
                //read schedule id
                Id = new Guid(reader.ReadBytes(16));
                //read schedule NoEndDate
                _noEndDate = reader.ReadBoolean();

                //notify all properties.
                RaisePropertyChanged(nameof(Frequency));
                // Listeners are told about every derived value once loading is done; a listener
                // reading ScheduledDateTime may disable a schedule that has no run left.
                RaisePropertyChanged(nameof(BeginDate));
                RaisePropertyChanged(nameof(EndDate));
                RaisePropertyChanged(nameof(Time));
                RaisePropertyChanged(nameof(ScheduledDateTime));
                RaisePropertyChanged(nameof(Enabled));

            }
            catch
            {
                // Any read failure, such as a stream that ends early, yields false; fields read
                // before the failure keep their new values and the timer is not re-armed here.
                return false;
            }
            // The timer is armed only after every field is loaded.
            StartSchedulerNotificationTask();
            return true;
        }

        /// <summary>
        /// Version of a IVeryFastSerializableWithVersioning class
        /// </summary>
        public int Version { get { return _version; } }

        /// <summary>
        /// IVeryFastSerializableWithVersioning: Flags the serialization export of this class as being versioned.
        /// </summary>
        public bool IsVersioned { get { return true; } }


        /// <summary>
        /// Arms a one-shot delayed continuation for the next run; each call first cancels the
        /// previous continuation, so at most one pending notification belongs to this item.
        /// </summary>
        private void StartSchedulerNotificationTask()
        {
            int millisecondsToDelay;
            if (_cancelToken != null)
            {
                _cancelToken.Cancel();
            }

            // A new source is created before the early returns, so a disabled or expired schedule
            // is left with no live continuation.
            _cancelToken = new CancellationTokenSource();

            if (!Enabled)
                return;
            if (EndDate < DateTime.Now)
                return;
            //we actually want to notify the ViewModel when this time occurs.
            var delay = ScheduledDateTime - DateTime.Now;
            // Task.Delay takes an int of milliseconds, so waits longer than int.MaxValue (about
            // 24.8 days) are capped and resumed in steps.
            if (delay.TotalMilliseconds > int.MaxValue)
                millisecondsToDelay = int.MaxValue;
            else
                millisecondsToDelay = (int)delay.TotalMilliseconds;
            // A run time that is now or already past gives no notification.
            if (millisecondsToDelay < 1)
                return;

            Task.Delay(millisecondsToDelay).ContinueWith((x) =>
            {
                // A capped wait only re-arms, since the run time has not been reached; a full wait
                // raises the notification and then arms the wait for the following run.
                if (millisecondsToDelay != Int32.MaxValue)
                {
                    RaisePropertyChanged(ScheduledTimeOccuredNotification);
                    StartSchedulerNotificationTask();
                }
                else
                {
                    StartSchedulerNotificationTask();
                }
            }, _cancelToken.Token);
        }

        /// <summary>
        /// Returns true when both schedules have a run at the same moment. Each round steps the
        /// earlier run time forward; when a difference between the two repeats, the search returns
        /// false. Example: this daily at 09:00 and the other daily at 10:00 give differences of
        /// -1h, then +23h, then -1h again, so the result is false. A schedule with no run left
        /// (MaxValue) also ends the search with false.
        /// </summary>
        public bool HasDateTimeOverlap(IScheduleItem item)
        {
            var tracker = new HashSet<TimeSpan>();

            var currentSchedule = this.ScheduledDateTime;
            var nextSchedule = item.ScheduledDateTime;

            while (currentSchedule != DateTime.MaxValue && nextSchedule != DateTime.MaxValue)
            {
                if (currentSchedule == nextSchedule)
                {
                    return true;
                }

                if (tracker.Contains(currentSchedule - nextSchedule))
                {
                    return false;
                }

                tracker.Add(currentSchedule - nextSchedule);

                // Advancing only the earlier side keeps the two sequences interleaved, so no
                // common time is stepped over.
                if (currentSchedule < nextSchedule)
                {
                    currentSchedule = NextScheduledDate(currentSchedule, this.EndDate, this.Frequency);
                }
                else
                {
                    nextSchedule = NextScheduledDate(nextSchedule, item.EndDate, item.Frequency);
                }
            }
            return false;
        }

        /// <summary>
        /// Steps a run time forward by the frequency's fixed interval; Once has no further run, and
        /// a step past endDate yields MaxValue, which ends the walk in HasDateTimeOverlap.
        /// </summary>
        private DateTime NextScheduledDate(DateTime currentScheduleDateTime, DateTime endDate, ScheduleFrequencies frequency)
        {
            DateTime nextDateTime;
            switch (frequency)
            {
                case ScheduleFrequencies.Once:
                    nextDateTime = DateTime.MaxValue;
                    break;
                case ScheduleFrequencies.Daily:
                    nextDateTime = currentScheduleDateTime.AddDays(1);
                    break;
                case ScheduleFrequencies.Weekly:
                    nextDateTime = currentScheduleDateTime.AddDays(7);
                    break;
                case ScheduleFrequencies.Monthly:
                    nextDateTime = currentScheduleDateTime.AddMonths(1);
                    break;
                default:
                    throw new NotImplementedException();
            }
            if (nextDateTime > endDate)
                return DateTime.MaxValue;
            return nextDateTime;
        }
        #endregion



    }
}
