/*
 * Set-only command that sends the Event2 on/off choice to the instrument. The caller sets
 * Event2On, then WriteToBinary appends it after the base fields as a 4-byte integer. CopyFrom and
 * Clone carry the flag across copies.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryCortexEvent2SetCommand : MercuryCommand
    {
        #region Methods
        public MercuryCortexEvent2SetCommand()
            : base(GenericCommands.MercuryCortexEvent2SetCommand, InstrumentCommandType.SetOnly, nameof(MercuryCortexEvent2SetCommand))
        {
        }

        #endregion /* Methods */

        #region Properties
        public bool Event2On { get; set; }
        #endregion /* Properties */

        #region Methods

        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // Encoded as Int32 1 for true and 0 for false, which matches the 4-byte integer the
            // get response reads back.
            writer.Write((Event2On == true) ? (Int32)1 : (Int32)0);
        }

        public override string ToString()
        {
            // Prints only the flag value, for example "True".
            return $"{Event2On}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            var r = o as MercuryCortexEvent2SetCommand;
            CheckParameter.ForAsFailure(r);

            Event2On = r.Event2On;
        }

        public override object Clone()
        {
            var clonedCommand = new MercuryCortexEvent2SetCommand();
            clonedCommand.CopyFrom(this);

            return clonedCommand;
        }

        #endregion /* Methods */
    }
}
