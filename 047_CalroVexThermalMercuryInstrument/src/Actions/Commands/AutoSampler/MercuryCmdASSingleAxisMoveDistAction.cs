/*
 * Defines an action command that moves one autosampler motor by a signed distance, writing the
 * motor and then the distance in a fixed binary order.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    public class MercuryCmdASSingleAxisMoveDistAction : MercuryCommand
    {
        public MotorSelection MotorNumber { get; set; }

        public int Distance { get; set; }

        public MercuryCmdASSingleAxisMoveDistAction() : base(16850946U, InstrumentCommandType.Action, "MercuryCmdASSingleAxisMoveDistAction")
        {
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Payload is eight bytes: the motor as a four-byte unsigned value, then Distance as a
            // four-byte signed integer; swapping these two writes would change the layout.
            writer.Write((uint)MotorNumber);
            // BinaryWriter writes little-endian, so a Distance of -5 goes out as the bytes FB FF
            // FF FF.
            writer.Write(Distance);
        }

        public override string ToString()
        {
            // An unnamed motor value yields an empty name here, since Enum.GetName returns null
            // for it.
            return $"Move {Enum.GetName(typeof(MotorSelection), MotorNumber)} A Distance Of {Distance}";
        }

        public override void CopyFrom(object o)
        {
            // Both the motor and the distance come from the source once the base copy and the null
            // and type checks have run.
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var mercuryCmdASSingleAxisMoveDistAction = o as MercuryCmdASSingleAxisMoveDistAction;
            CheckParameter.ForAsFailure(mercuryCmdASSingleAxisMoveDistAction, null);
            MotorNumber = mercuryCmdASSingleAxisMoveDistAction.MotorNumber;
            Distance = mercuryCmdASSingleAxisMoveDistAction.Distance;
        }

        public override object Clone()
        {
            var mercuryCmdASSingleAxisMoveDistAction = new MercuryCmdASSingleAxisMoveDistAction();
            mercuryCmdASSingleAxisMoveDistAction.CopyFrom(this);
            return mercuryCmdASSingleAxisMoveDistAction;
        }
    }
}
