/*
 * Tells the device which pan type sits at a given tray location for taring. WriteToBinary sends
 * the location and the pan type as two unsigned 32-bit values after the base data.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer
{
    public class SDTTransducerSetPanTypeForTareCommand : MercuryCommand
    {
        public SDTTransducerSetPanTypeForTareCommand() : base(50401288, InstrumentCommandType.Action)
        {
        }

        public UInt32 TrayLocation { get; set; }

        public MercuryPanTypesEnum PanType { get; set; }

        /// <summary>
        /// The fixed 8-byte payload is TrayLocation first and then the pan type enum cast to uint;
        /// the device relies on this order.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(TrayLocation);
            writer.Write((uint) PanType);
        }

        #region ICopyable

        /// <summary>
        /// The base state is copied first, then the argument is cast and checked before the
        /// location and pan type are copied.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTTransducerSetPanTypeForTareCommand origObject = o as SDTTransducerSetPanTypeForTareCommand;
            CheckParameter.ForAsFailure(origObject);
            this.TrayLocation = origObject.TrayLocation;
            this.PanType = origObject.PanType;
         }

        public override System.Object Clone()
        {
            SDTTransducerSetPanTypeForTareCommand clonedObject = new SDTTransducerSetPanTypeForTareCommand();
            clonedObject.CopyFrom(this);
            return clonedObject;
        }


        #endregion ICopyable
    }
}
