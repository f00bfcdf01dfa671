using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
    /// <summary>
    /// MercuryGDMSetBalanceValveVoltageCommand
    /// Command used to set the GDM Balance Valve Voltage
    /// </summary>
    public class MercuryGDMSetBalanceValveVoltageCommand : MercuryCommand
    {
        #region Voltage
        /// <summary>
        /// This property gets the Voltage
        /// </summary>
        /// <returns>Voltage</returns>
        /// <stereotype>property</stereotype>
        public float Voltage { get; set; }
        #endregion

        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryGDMSetBalanceValveVoltageCommand()
            : base((uint)MercuryCommandsEnum.MercuryCmdGDMSetBalanceValveVoltageType, InstrumentCommandType.Set, "MercuryGDMSetBalanceValveVoltageCommand")
        {
        }

        /// <summary>
        /// WriteToBinary sends it to the UC
        /// Override because base uses reflection explicitly calls using IsClientBinaryField.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Base is not called because we are not using our own members, we are passing the voltage
            writer.Write(Voltage);
        }

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Base if ToString(), superceded here</returns>
        public override string ToString()
        {
            // The voltage is formatted with the current culture, so the decimal separator can
            // differ between machines.
            return  "Balance Voltage = " + Voltage.ToString(); 
        }

        /// <summary>
        /// CopyFrom - needed by Clone()
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            // A source of any other type gives null here, and ForAsFailure checks for that before
            // Voltage is copied.
            MercuryGDMSetBalanceValveVoltageCommand command = o as MercuryGDMSetBalanceValveVoltageCommand;
            CheckParameter.ForAsFailure(command);

            Voltage = command.Voltage;
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone</returns>
        public override object Clone()
        {
            // The constructor sets the type id, Set kind and name; CopyFrom then brings over the
            // base state and Voltage.
            MercuryGDMSetBalanceValveVoltageCommand newCommand = new MercuryGDMSetBalanceValveVoltageCommand();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }
}
