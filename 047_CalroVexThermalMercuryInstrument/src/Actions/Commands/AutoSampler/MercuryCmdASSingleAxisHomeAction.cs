/*
 * Defines an action command that homes one autosampler motor, sending the chosen motor as its only
 * payload value and supporting copy and clone of that choice.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    public class MercuryCmdASSingleAxisHomeAction : MercuryCommand
    {
        public MotorSelection MotorHome { get; set; }

        public MercuryCmdASSingleAxisHomeAction() : base(16850944U, InstrumentCommandType.Action, "MercuryCmdASSingleAxisHomeAction")
        {
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The enum is cast to a four-byte unsigned integer, so any numeric value is written
            // as-is, including one that is not a named MotorSelection member.
            writer.Write((uint)MotorHome);
        }

        public override string ToString()
        {
            // Enum.GetName returns null for an unnamed value, and interpolation turns that into an
            // empty string, giving "Home  Motor".
            return $"Home {Enum.GetName(typeof(MotorSelection), MotorHome)} Motor";
        }

        public override void CopyFrom(object o)
        {
            // Base state is copied before the null and type checks on the source, and then the
            // motor choice is taken from it.
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var mercuryCmdASSingleAxisHomeAction = o as MercuryCmdASSingleAxisHomeAction;
            CheckParameter.ForAsFailure(mercuryCmdASSingleAxisHomeAction, null);
            MotorHome = mercuryCmdASSingleAxisHomeAction.MotorHome;
        }

        public override object Clone()
        {
            var mercuryCmdASSingleAxisHomeAction = new MercuryCmdASSingleAxisHomeAction();
            mercuryCmdASSingleAxisHomeAction.CopyFrom(this);
            return mercuryCmdASSingleAxisHomeAction;
        }
    }
}
