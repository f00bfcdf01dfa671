/*
 * Defines an action command that resets the home of one autosampler motor, sending the motor as a
 * four-byte value. It also exposes a localized motor name for display, while ToString uses the raw
 * enum name. Copying and cloning carry the motor choice along with the base command state.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    public class MercuryCmdASSingleAxisResetHomeAction : MercuryCommand
    {
        public MotorSelection MotorResetHome { get; set; }

        public MercuryCmdASSingleAxisResetHomeAction()
            : base(16850951U, InstrumentCommandType.Action, "MercuryCmdASSingleAxisResetHomeAction")
        {
        }

        /// <summary>
        /// Maps X, Y, Z and Grip to their resource strings; any other value, including one cast in
        /// from an out-of-range number, falls through to the Unknown resource.
        /// </summary>
        public string LocalizedMotorSelection
        {
            get
            {
                switch (MotorResetHome)
                {
                    case MotorSelection.X:
                        return Resources.X;
                    case MotorSelection.Y:
                        return Resources.Y;
                    case MotorSelection.Z:
                        return Resources.Z;
                    case MotorSelection.Grip:
                        return Resources.Gripper;
                    default:
                        return Resources.Unknown;
                }
            }
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The motor is written as a four-byte unsigned integer with no check that it is a
            // named member.
            writer.Write((uint)MotorResetHome);
        }

        public override string ToString()
        {
            // Unlike LocalizedMotorSelection, this uses the enum member name, and an unnamed value
            // produces "Reset Home  Motor".
            return $"Reset Home {Enum.GetName(typeof(MotorSelection), MotorResetHome)} Motor";
        }

        public override void CopyFrom(object o)
        {
            // The base copy comes first, then the null and type checks on the source before the
            // motor choice is read from it.
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var autoSamplerResetHomeAction = o as MercuryCmdASSingleAxisResetHomeAction;
            CheckParameter.ForAsFailure(autoSamplerResetHomeAction, null);
            MotorResetHome = autoSamplerResetHomeAction.MotorResetHome;
        }

        public override object Clone()
        {
            // A new instance is filled through CopyFrom, so the clone takes both the base state
            // and the motor choice.
            var autoSamplerResetHomeAction = new MercuryCmdASSingleAxisResetHomeAction();
            autoSamplerResetHomeAction.CopyFrom(this);
            return autoSamplerResetHomeAction;
        }
    }
}
