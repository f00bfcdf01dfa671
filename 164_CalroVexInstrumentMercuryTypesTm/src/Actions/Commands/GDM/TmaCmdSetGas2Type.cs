/*
 * Defines an action command that carries one GasTypeEnum value, exposed as GasType2 over a private
 * field. WriteToBinary appends it after the base command data as a four-byte unsigned integer.
 * CopyFrom carries it across, and Clone builds on CopyFrom.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.GDM
{
    public class TmaCmdSetGas2Type : MercuryCommand
    {
        #region Fields

        /// <summary>
        /// Backing store read and written only through GasType2; it holds the enum's default value
        /// until it is set.
        /// </summary>
        GasTypeEnum _gasType;
        #endregion

        #region Properties
        public GasTypeEnum GasType2 { get { return _gasType; } set { _gasType = value; } }
        #endregion

        #region Construction
        public TmaCmdSetGas2Type() :
            base(16875523u, InstrumentCommandType.Action,
            "TmaCmdSetGas2Type")
        {
        }
        #endregion

        #region Operations
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Casts the enum to UInt32 and writes it little-endian, so an enum value of 3 becomes
            // bytes 03 00 00 00 after the base part.
            writer.Write((UInt32)GasType2);
        }
        /// <summary>
        /// Returns the (debug level) string for this GDM command.
        /// </summary>
        public override string ToString()
        {
            // Returns the fixed name only, without the gas type.
            return "TmaCmdSetGas2Type";
        }
        #endregion
        #region IMergable interface
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaCmdSetGas2Type that = o as TmaCmdSetGas2Type;
            CheckParameter.ForAsFailure(that);
            // The only state is this one value, so this line completes the copy.
            GasType2 = that.GasType2;
        }

        public override object Clone()
        {
            TmaCmdSetGas2Type temp = new TmaCmdSetGas2Type();
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
