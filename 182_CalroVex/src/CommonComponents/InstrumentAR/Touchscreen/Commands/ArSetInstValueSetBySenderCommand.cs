using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using static CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands.ArMercuryCommsSubCommandId;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of ArSetMercuryCommand for sending values to the instrument, listing the name of the sender of the profile.
    /// </summary>
    public class ArSetInstValueSetBySenderCommand : ArSetMercuryCommand
    {
        #region Public Properties
        /// <summary>
        /// Set the unit mode regardless of instrument setting.
        /// </summary>
        public int ValuesSet { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Create ArSetInstValueSetBySenderCommand object.
        /// </summary>
        public ArSetInstValueSetBySenderCommand()
            : base(CMD_ACT | CMD_INSTRUMENT_VALUE_SET_BY_SENDER, InstrumentCommandType.Set,
                  "ArSetInstValueSetBySenderCommand")
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Implementation of IInstrumentMessage interface method WriteToBinary.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer,
            int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write((Int32)ValuesSet);
           
        }

        /// <summary>
        /// Overriden Object ToString().
        /// </summary>
        public override string ToString()
        {
            return "ArSetInstValueSetBySenderCommand " + ValuesSet.ToString();
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// CopyFrom
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CommonComponents.General.CheckParameter.ForNull(o, "o");
            ArSetInstValueSetBySenderCommand rhs = o as ArSetInstValueSetBySenderCommand;
            CommonComponents.General.CheckParameter.ForAsFailure(rhs, "rhs");
            ValuesSet = rhs.ValuesSet;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method
        /// Clone
        /// </summary>
        public override object Clone()
        {
            ArSetInstValueSetBySenderCommand clone = new ArSetInstValueSetBySenderCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
