/*
 * Sends one motor operation as an Action command, made up of which motor, which command and a
 * 32-bit argument. WriteToBinary writes the three values as unsigned 32-bit words in a fixed
 * order. CopyFrom and Clone copy base state and then all three values.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU
{
    #region Using Directives

    using System;
    using System.IO;
    using CommonComponents.General;
    using MercuryDeviceSupport;

    #endregion

    public class TGAPCUMotionControlCommand : MercuryCommand
    {
        #region Public Properties

        public TGAMotorIds MotorId { get; set; } //DWORD
        public TGAMotorCommands MotorCommand { get; set; } //DWORD
        public UInt32 MotorData { get; set; } //DWORD

        #endregion

        #region Constructors and Destructors

        public TGAPCUMotionControlCommand()
            : base(0x0301300Bu, InstrumentCommandType.Action, "TGAPCUMotionControlCommand")
        {
        }

        #endregion

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The fixed order MotorId, MotorCommand, MotorData gives a 12-byte payload. Each enum
            // is cast to UInt32, so it is written as exactly four bytes.
            writer.Write((UInt32)MotorId);
            writer.Write((UInt32)MotorCommand);
            writer.Write(MotorData);
        }

        public override string ToString()
        {
            // Enum values print as member names, or as numbers when no member matches.
            return $"TGA MotionControl Command Set: Motor Id: {MotorId} Motor Command: {MotorCommand} Motor Data: {MotorData}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);

            var objectPassed = o as TGAPCUMotionControlCommand;
            CheckParameter.ForAsFailure(objectPassed, null);

            MotorId = objectPassed.MotorId;
            MotorCommand = objectPassed.MotorCommand;
            MotorData = objectPassed.MotorData;
        }

        public override object Clone()
        {
            var clone = new TGAPCUMotionControlCommand();
            clone.CopyFrom(this);

            return clone;
        }
    }
}
