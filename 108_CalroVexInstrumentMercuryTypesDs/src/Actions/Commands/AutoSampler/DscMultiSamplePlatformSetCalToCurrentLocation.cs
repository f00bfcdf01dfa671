/*
 * Defines the action, id 16850967, that sends a LocationEnum value to the instrument.
 * WriteToBinary writes the base fields followed by Destination as a 4-byte int, and Clone makes a
 * new instance filled by CopyFrom.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.AutoSampler
{
    public class DscMultiSamplePlatformSetCalToCurrentLocation : MercuryCommand
    {
        #region Constructor and Related Methods

        public DscMultiSamplePlatformSetCalToCurrentLocation() :
            base(DSCCommsSubCommandId.DscMultiSamplePlatformSetCalToCurrentLocation, InstrumentCommandType.Action, "DscMultiSamplePlatformSetCalToCurrentLocation")
        {
        }

        #endregion Constructor and Related Methods

        #region Public Properties

        /// <summary>
        /// Holds the enum value 0, as any enum field does, until a caller sets it.
        /// </summary>
        public LocationEnum Destination { get; set; }

        #endregion Public Properties

        #region Public Methods

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write((int)Destination);
        }

        public override string ToString()
        {
            return "DscMultiSamplePlatformSetCalToCurrentLocation";
        }

        public override void CopyFrom(object o)
        {
            // The inherited state is copied first, then Destination is taken from the source.
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            DscMultiSamplePlatformSetCalToCurrentLocation instance = o as DscMultiSamplePlatformSetCalToCurrentLocation;
            CheckParameter.ForAsFailure(instance, null);

            Destination =  instance.Destination;
        }

        public override object Clone()
        {
            // The new instance already carries this class's id and type from its constructor
            // before CopyFrom runs.
            DscMultiSamplePlatformSetCalToCurrentLocation clone = new DscMultiSamplePlatformSetCalToCurrentLocation();

            clone.CopyFrom(this);

            return clone;
        }

        #endregion Public Methods
    }
}
