using System;

using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Properties related to the Sequence section of the experiment (XSD = sequence.xsd).
    /// </summary>
	[Serializable()]
	public class ScheduleTime : ExperimentBase
	{
		/// <summary>
		/// Each date part is a separate integer with no range check, so a month of 13 is stored as
		/// given.
		/// </summary>
		public TAIntSet Year;

		public TAIntSet Month;

        public TAIntSet Day;
		public TAIntSet Hour;
		public TAIntSet Minute;
		public TAIntSet Second;
		public TAStringSet Frequency;
		public TADoubleSet RetryWindow;

        /// <summary>
        /// User level serialized data constructor object.
        /// The actual data must be retrieved from the Instrument.
        /// </summary>
        /// <param name="instOffline">Is the Instrument Offline</param>
        /// <param name="source">The Source TO Initiate The Object.
        /// Use NULL for an empty TO being loaded from an external source (e.g. XmlRpcData.Get()).</param>
        public ScheduleTime(bool instOffline, ScheduleTime source)
            : base(instOffline, source)
        {
            // Leaves every field null when source is null, unlike the parameterless constructor.
            this.instOffline = instOffline;
        }

        /// <summary>
        /// The default schedule is monthly, at midnight on 1 January 2009, with a retry window of
        /// 0.
        /// </summary>
        public ScheduleTime()
        {
            Year                = new TAIntSet(2009, "");
            Month               = new TAIntSet(1, "");
            Day                 = new TAIntSet(1, "");
            Hour                = new TAIntSet(0, "");
            Minute              = new TAIntSet(0, "");
            Second              = new TAIntSet(0, "");
            Frequency           = new TAStringSet(Resources.ScheduleTime_ScheduleTime_Monthly);
            RetryWindow         = new TADoubleSet(0.0, "");
        }

        /// <summary>
        /// The values are stored as given; nothing checks that they make a valid date or time.
        /// </summary>
        public ScheduleTime(int year, int mon, int day, int hour, int min, int second, string frequence, double retryTimeWindow)
        {
            Year = new TAIntSet(year, "");
            Month = new TAIntSet(mon, "");
            Day = new TAIntSet(day, "");
            Hour = new TAIntSet(hour, "");
            Minute = new TAIntSet(min, "");
            Second = new TAIntSet(second, "");
            // The frequency is free text here, while the default uses a localized resource string.
            Frequency = new TAStringSet(frequence);
            RetryWindow = new TADoubleSet(retryTimeWindow, "");
        }
	}
}
