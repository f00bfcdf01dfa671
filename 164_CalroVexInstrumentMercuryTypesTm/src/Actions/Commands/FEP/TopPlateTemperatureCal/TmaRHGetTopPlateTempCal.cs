namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TopPlateTemperatureCal
{    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// command to get single point offset of the mercury board reported temperature of the heater thermocouple
    /// </summary>
    public class TmaRHGetTopPlateTempCal : MercuryCommand
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TmaRHGetTopPlateTempCal"/> class.
        /// </summary>
        public TmaRHGetTopPlateTempCal() : base(
               100671526u,
               InstrumentCommandType.GetProperty,
               nameof(TmaRHGetTopPlateTempCal))
        {
        }
        #endregion Constructor

        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "TmaRHGetTopPlateTempCal";
        }

        #endregion Used by console for debugging.

        #region ICloneable

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            var ret = new TmaRHGetTopPlateTempCal();
            ret.ForMismatchedType(this);
            // The clone carries only base state, since the request has no payload.
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
