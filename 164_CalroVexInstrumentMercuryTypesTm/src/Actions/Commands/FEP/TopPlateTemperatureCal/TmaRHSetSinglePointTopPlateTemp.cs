namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TopPlateTemperatureCal
{
    using System.IO;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Command to set single point offset of the mercury board reported temperature of the heater thermocouple
    /// </summary>
    public class TmaRHSetSinglePointTopPlateTemp : MercuryCommand
    {
        #region Command Propertes
        /// <summary>
        /// Defaults to zero, which is sent as-is if never set.
        /// </summary>
        public float ObservedTemp { get; set; } = 0.0f;
        #endregion Command Propertes

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TmaRHSetSinglePointTopPlateTemp"/> class.
        /// </summary>
        public TmaRHSetSinglePointTopPlateTemp() : base(
               100737076u,
               InstrumentCommandType.Action,
               nameof(TmaRHSetSinglePointTopPlateTemp))
        {
        }
        #endregion Constructor

        #region MercuryCommand

        /// <summary>
        /// Writes the command to a specified binary stream
        /// </summary>
        /// <param name="writer">Writer to use</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The payload is a single 4-byte float after the header.
            writer.Write(this.ObservedTemp);
        }

        #endregion MercuryCommand

        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"TmaRHSetSinglePointTopPlateTemp";
        }

        #endregion Used by console for debugging.

        #region ICloneable

        /// <summary>
        /// Copies the item from another class instance.
        /// </summary>
        /// <param name="o">data to copy</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            o.ForNull();

            var data = o as TmaRHSetSinglePointTopPlateTemp;

            data.ForAsFailure();
            // Only ObservedTemp is carried over beyond the base state.
            this.ObservedTemp = data.ObservedTemp;
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            var ret = new TmaRHSetSinglePointTopPlateTemp();
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
