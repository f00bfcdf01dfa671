/*
 * Assigns a sensor location to a tray location for taring. The command writes both values as
 * unsigned 32-bit integers after the base data and copies them one by one in CopyFrom.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer
{
    public class SDTTransducerSetTrayLocationTareTypeCommand : MercuryCommand
    {
        public SDTTransducerSetTrayLocationTareTypeCommand()
            : base(50401289, InstrumentCommandType.Action)
        {
        }

        public UInt32 TrayLocation { get; set; }

        public MercurySensorLocation SensorLocation { get; set; }

        /// <summary>
        /// The 8-byte payload is TrayLocation followed by the SensorLocation enum cast to uint, in
        /// this order.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(TrayLocation);
            writer.Write((uint)SensorLocation);
        }

        #region ICopyable

        /// <summary>
        /// Base state is copied before the as cast. The result goes through
        /// CheckParameter.ForAsFailure, and then both fields are copied.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTTransducerSetTrayLocationTareTypeCommand origObject = o as SDTTransducerSetTrayLocationTareTypeCommand;
            CheckParameter.ForAsFailure(origObject);
            this.TrayLocation = origObject.TrayLocation;
            this.SensorLocation = origObject.SensorLocation;
        }

        public override System.Object Clone()
        {
            SDTTransducerSetTrayLocationTareTypeCommand clonedObject = new SDTTransducerSetTrayLocationTareTypeCommand();
            clonedObject.CopyFrom(this);
            return clonedObject;
        }


        #endregion ICopyable

    }
}
