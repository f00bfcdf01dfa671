/*
 * Holds one scheduled run definition (sequence name, localized frequency text, start, end) and
 * computes its next run time from the current clock. Time has no storage of its own and reads and
 * writes the hour and minute of BeginDate. ScheduledDateTime returns the next run for Once, daily,
 * weekly or monthly frequencies. As a side effect it sets Enabled to false and returns
 * DateTime.MaxValue once no run is left.
 */
using System;

namespace CalroVex.ThermalGeneral.Scheduling
{
    [Serializable]
    public class ScheduleItem
    {
        public bool Enabled { set; get; }
        public bool WeightCal { get; set; }
        public string Sequence { get; set; }
        public string Frequence { get; set; }
        /// <summary>
        /// Get drops the seconds of BeginDate. Set keeps BeginDate's day but takes only the hour
        /// and minute of the value, so Time must be assigned after BeginDate or it is overwritten.
        /// </summary>
        public DateTime Time
        {
            get
            {
                return new DateTime(BeginDate.Year, BeginDate.Month, BeginDate.Day, BeginDate.Hour, BeginDate.Minute, 0);
            }
            set
            {
                BeginDate = new DateTime(BeginDate.Year, BeginDate.Month, BeginDate.Day, value.Hour, value.Minute, 0);
            }
        }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public Guid Id { get; set; }

        /// <summary>
        /// Reading this property can change Enabled. Frequence must equal one of the same resource
        /// strings the form offers; any other text throws NotImplementedException.
        /// </summary>
        public DateTime ScheduledDateTime
        {
            get
            {
                DateTime now = DateTime.Now;
                if (now > EndDate)//已经过了结束时间
                {
                    this.Enabled = false;
                    return DateTime.MaxValue;
                }
                // BeginDate is returned as is for every frequency, so the first run is always the
                // start itself.
                if (now <= BeginDate)// 没到开始时间
                    return BeginDate;

                DateTime scheduledDateTime;
                if (Frequence == ThermalResources.Properties.Resources.Once)//一次性
                {
                    // For Once the only run is at BeginDate; once that has passed no run is left.
                    scheduledDateTime = BeginDate;
                    // Reaching this point means now is already past BeginDate.
                    if (now <= scheduledDateTime)
                        return scheduledDateTime;
                    else if (scheduledDateTime < now || scheduledDateTime > EndDate)
                    {
                        this.Enabled = false;
                        return DateTime.MaxValue;
                    }
                    else
                        return scheduledDateTime;
                }
                else if (Frequence == ThermalResources.Properties.Resources.StringDaily)//每天
                {
                    // Today at the schedule's hour and minute: with Time 01:00 and now 10:00,
                    // today's slot has passed and tomorrow at 01:00 is returned unless it lies
                    // beyond EndDate.
                    DateTime currentTime = new DateTime(now.Year, now.Month, now.Day, Time.Hour, Time.Minute, 0);
                    if (now <= currentTime)
                        return currentTime;
                    else
                    {
                        currentTime = currentTime.AddDays(1);
                        if (currentTime > EndDate)
                        {
                            this.Enabled = false;
                            return DateTime.MaxValue;
                        }
                        else
                            return currentTime;
                    }
                }
                else if (Frequence == ThermalResources.Properties.Resources.Weekly)//每周
                {
                    DayOfWeek weekday = BeginDate.DayOfWeek;
                    DateTime dt = new DateTime(now.Year, now.Month, now.Day, Time.Hour, Time.Minute, 0);
                    // Steps one day at a time from today's slot until it both falls on BeginDate's
                    // weekday and is not before now. With a Monday 01:00 start and now Wednesday
                    // 10:00, this gives next Monday 01:00. Past EndDate, only the "not before now"
                    // condition keeps the loop going.
                    while ((dt.DayOfWeek != weekday && dt <= EndDate) || now > dt)
                    {
                        dt = dt.AddDays(1);
                    }
                    if (dt > EndDate)
                    {
                        Enabled = false;
                        return DateTime.MaxValue;
                    }
                    else
                        return dt;
                }
                else if (Frequence == ThermalResources.Properties.Resources.Monthly)//每月
                {
                    // Each candidate is BeginDate plus n months rather than a chained addition, so
                    // day-of-month clamping doesn't accumulate. A start on the 31st yields the
                    // 28th or 30th in short months but the 31st again afterwards.
                    DateTime dt = BeginDate.AddMonths(1);
                    var addTimeSpan = 1;
                    while (dt < now)
                    {
                        if (dt > EndDate)
                            break;
                        dt = BeginDate.AddMonths(++addTimeSpan);
                    }
                    if (dt > EndDate)
                    {
                        Enabled = false;
                        return DateTime.MaxValue;
                    }
                    else
                        return dt;
                }
                else
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Time is assigned after BeginDate, so the hour and minute of time replace those of
        /// beginDate.
        /// </summary>
        public ScheduleItem(bool enabled, bool weightCal, string sequence, string frequence, DateTime beginDate, DateTime endDate, DateTime time)
        {
            Enabled = enabled;
            WeightCal = weightCal;
            Sequence = sequence;
            Frequence = frequence;
            BeginDate = beginDate;
            EndDate = endDate;
            Time = time;
            Id = Guid.NewGuid();
        }

        public ScheduleItem()
        {
            Enabled = true;
            WeightCal = false;
            Sequence = string.Empty;
            Frequence = ThermalResources.Properties.Resources.Weekly;
            BeginDate = DateTime.Now;
            EndDate = DateTime.Now.AddMonths(1);
            // Only the hour and minute are used, so BeginDate becomes today at 01:00:00.
            Time = new DateTime(BeginDate.Year, BeginDate.Month, BeginDate.Day, 1, 0, 0, DateTimeKind.Local);
            Id = Guid.NewGuid();
        }

        public ScheduleItem(string sequence)
        {
            Enabled = true;
            Sequence = sequence;
            Frequence = ThermalResources.Properties.Resources.Weekly;
            BeginDate = DateTime.Now;
            EndDate = DateTime.Now.AddMonths(1);
            // BeginDate becomes the current hour on the hour.
            Time = new DateTime(BeginDate.Year, BeginDate.Month, BeginDate.Day, BeginDate.Hour, 0, 0);
            Id = Guid.NewGuid();
        }
    }
}
