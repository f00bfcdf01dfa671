using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
    /// <summary>
    /// MercuryGDMSetControlValveSetting
    /// Command used to set the GDM Control Valve setting
    /// </summary>
    public class MercuryGDMSetControlValveSetting : MercuryCommand
    {
        #region Solenoid
        /// <summary>
        /// This property gets the Solenoid
        /// </summary>
        /// <returns>Solenoid</returns>
        /// <stereotype>property</stereotype>
        public ValveConfigurationEnum Solenoid { get; set; }
        #endregion

        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryGDMSetControlValveSetting()
            : base((uint)MercuryCommandsEnum.MercuryCmdGDMSetControlValveSettingType, InstrumentCommandType.Set, "MercuryGDMSetControlValveSetting")
        {
        }

        /// <summary>
        /// WriteToBinary sends it to the UC
        /// Override because base uses reflection explicitly calls using IsClientBinaryField.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Base is not called because we are not using our own members, we are passing the Solenoid setting
            writer.Write((Int32)Solenoid);
        }

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Base if ToString(), superceded here</returns>
        public override string ToString()
        {
            // Enum.GetName returns null for an undefined valve value, which leaves only the prefix
            // in the text. On the wire the setting goes out as a 4-byte signed int.
            return "Valve control setting "+ Enum.GetName(typeof(ValveConfigurationEnum), Solenoid);
        }

        /// <summary>
        /// CopyFrom - needed by Clone()
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            // A source of any other type gives null here, and ForAsFailure checks for that before
            // Solenoid is copied.
            MercuryGDMSetControlValveSetting command = o as MercuryGDMSetControlValveSetting;
            CheckParameter.ForAsFailure(command);

            Solenoid = command.Solenoid;
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone</returns>
        public override object Clone()
        {
            // The constructor sets the type id, Set kind and name; CopyFrom then brings over the
            // base state and Solenoid.
            MercuryGDMSetControlValveSetting newCommand = new MercuryGDMSetControlValveSetting();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }
}
