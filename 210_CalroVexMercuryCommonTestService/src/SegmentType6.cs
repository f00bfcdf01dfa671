namespace CalroVex.MercuryCommonTestService.Model
{
    using System;
    using CommonComponents.General;
    using MercuryCommonTestService.Enums;
    using MercuryCommonUnitsService;
    using Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// This abstract grandparent class adds information all segments seeking at least six variables.
    /// </summary>
    public abstract class SegmentType6 : SegmentType5
    {
        #region Fields

        /// <summary>
        /// Holds the state of the sixth segment variable.
        /// </summary>
        protected double _value6;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize the SegmentType6 object.
        /// </summary>
        /// <param name="type">Specify the segment type.</param>
        /// <param name="name">Specify the segment name.</param>
        /// <param name="unitsService">Specify a reference to the units service.</param>
        /// <param name="instrumentService">Specify a reference to the mercury instrument.</param>
        /// <param name="subCommandId">Specify a command ID suitable for machine description.</param> 
        /// <param name="adjustableLimits">Specify whether or not limits are going to be adjustable based on time limits and rate.</param>
        /// <param name="unitsGuid">Specify a reference to the unit identifier.</param>
        /// <param name="value">Specify the value of the segment type.</param>
        /// <param name="minValue">Specify the minimum value of the segment type.</param>
        /// <param name="maxValue">Specify the maximum value of the segment type.</param>
        /// <param name="separator">Specify the separator for the strings.</param>
        /// <param name="unitsGuid2">Specify a reference to the unit identifier for the second segment parameter.</param>
        /// <param name="value2">Specify the value of the segment type.</param>
        /// <param name="minValue2">Specify the minimum value of the segment type.</param>
        /// <param name="maxValue2">Specify the maximum value of the segment type.</param>
        /// <param name="separator2">Specify the separator for the strings.</param>
        /// <param name="unitsGuid3">Specify a reference to the unit identifier for the third segment parameter.</param>
        /// <param name="value3">Specify the value of the segment type.</param>
        /// <param name="minValue3">Specify the minimum value of the segment type.</param>
        /// <param name="maxValue3">Specify the maximum value of the segment type.</param>
        /// <param name="separator3">Specify the separator for the strings.</param>
        /// <param name="unitsGuid4">Specify a reference to the unit identifier for the fourth segment parameter.</param>
        /// <param name="value4">Specify the value of the segment type.</param>
        /// <param name="minValue4">Specify the minimum value of the segment type.</param>
        /// <param name="maxValue4">Specify the maximum value of the segment type.</param>
        /// <param name="separator4">Specify the separator for the strings.</param>
        /// <param name="unitsGuid5">Specify a reference to the unit identifier for the fifth segment parameter.</param>
        /// <param name="value5">Specify the value of the segment type.</param>
        /// <param name="minValue5">Specify the minimum value of the segment type.</param>
        /// <param name="maxValue5">Specify the maximum value of the segment type.</param>
        /// <param name="separator5">Specify the separator for the strings.</param>
        /// <param name="unitsGuid6">Specify a reference to the unit identifier for the sixth segment parameter.</param>
        /// <param name="value6">Specify the value of the segment type.</param>
        /// <param name="minValue6">Specify the minimum value of the segment type.</param>
        /// <param name="maxValue6">Specify the maximum value of the segment type.</param>
        protected SegmentType6(SegmentType type, string name,
            IUnitsService unitsService, IMercuryInstrument instrumentService, uint subCommandId, bool adjustableLimits,
            Guid unitsGuid, double value, double minValue, double maxValue, string separator,
            Guid unitsGuid2, double value2, double minValue2, double maxValue2, string separator2,
            Guid unitsGuid3, double value3, double minValue3, double maxValue3, string separator3,
            Guid unitsGuid4, double value4, double minValue4, double maxValue4, string separator4,
            Guid unitsGuid5, double value5, double minValue5, double maxValue5, string separator5,
            Guid unitsGuid6, double value6, double minValue6, double maxValue6) 
            : base(
                type, name, unitsService, instrumentService, subCommandId, adjustableLimits,
                unitsGuid, value, minValue, maxValue, 
                separator,
                unitsGuid2, value2, minValue2, maxValue2,
                separator2,
                unitsGuid3, value3, minValue3, maxValue3,
                separator3,
                unitsGuid4, value4, minValue4, maxValue4,
                separator4,
               unitsGuid5, value5, minValue5, maxValue5)
        {
            // The fifth separator is stored here, not in the base, because SegmentType5 takes no
            // separator after its fifth value; it sits between the fifth and sixth values in
            // ToString.
            Separator5 = separator5;
            // Guid.Empty here means the sixth value has no units, and Units6 then returns an empty
            // string.
            UnitsGuid6 = unitsGuid6;
            MinValue6 = minValue6;
            MaxValue6 = maxValue6;
            // The field is set directly, so the abstract Value6 setter and its parsing are not run
            // for the initial value.
            _value6 = value6;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Access the sixth segment value in display units.
        /// </summary>
        public abstract string Value6 { get; set; }

        /// <summary>
        /// Separator5 lives on this class, so CopyFrom here must copy it along with the sixth-value
        /// fields.
        /// </summary>
        public string Separator5 { get; set; }

        public Guid UnitsGuid6 { get; set; }
        public string Units6
        {
            get
            {
                // With no units identifier, the units service is not asked, and an empty string
                // comes back instead.
                if (UnitsGuid6 != Guid.Empty)
                {
                    return UnitsService.GetDisplayUnits(UnitsGuid6);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// These limits are plain properties and are not enforced here; any range check has to
        /// happen elsewhere.
        /// </summary>
        public double MinValue6 { get; set; }
        public double MaxValue6 { get; set; }

        #endregion

        #region Base Class Overrides

        /// <summary>
        /// Implement a shallow copy.
        /// </summary>
        /// <param name="o">The object to copy from.</param>
        public override void CopyFrom(object o)
        {
            // The argument must be a non-null SegmentType6; both checks run before any field is
            // touched.
            CheckParameter.ForNull(o, null);
            SegmentType6 from = o as SegmentType6;
            CheckParameter.ForAsFailure(from, null);

            // The base copy runs first, so the first five values and their separators are in place
            // before the sixth set is copied.
            base.CopyFrom(o);
            Separator5 = from.Separator5;
            UnitsGuid6 = from.UnitsGuid6;
            MinValue6 = from.MinValue6;
            MaxValue6 = from.MaxValue6;
            // The raw field is copied, so no parsing or change notification happens for the sixth
            // value.
            _value6 = from._value6;
        }

        /// <summary>
        /// Returns the segment's string representation which is the segment's values as a string.
        /// </summary>
        /// <returns>Return a string representation of the segment, which is the segment's values as a string.</returns>
        public override string ToString()
        {
            // A non-null _backupString takes the place of the built text entirely.
            if (_backupString == null)
            {
                // Each value is followed by its units and a separator, e.g. "... to 50 °C to 10
                // min ". An empty Units5 or Units6 still leaves its surrounding spaces.
                return (base.ToString() + " " + Separator4 + " " + Value5 + " " + Units5 + " " + Separator5 + " " + Value6 + " " + Units6 + " ");
            }

            return _backupString;
        }

        #endregion
    }
}
