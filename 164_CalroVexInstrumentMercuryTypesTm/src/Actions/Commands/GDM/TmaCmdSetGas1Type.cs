/*
 * Defines an action command that carries one GasTypeEnum value. The value is held in a backing
 * field and appended after the base command data as a four-byte unsigned integer. CopyFrom carries
 * the value across, and Clone builds on CopyFrom.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.GDM
{
    public class TmaCmdSetGas1Type : MercuryCommand
    {
        #region Fields

        /// <summary>
        /// Backing store for GasType; it holds the enum's default value until it is set.
        /// </summary>
        GasTypeEnum _gasType;
        #endregion

        #region Properties
        public GasTypeEnum GasType { get { return _gasType; } set { _gasType = value; } }
        #endregion

        #region Construction
        public TmaCmdSetGas1Type() :
            base(16875527u, InstrumentCommandType.Action,
            "TmaCmdSetGas1Type")
        {
        }
        #endregion

        #region Operations
        public override void WriteToBinary(BinaryWriter writer, Int32 instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Casts the enum to UInt32 and writes it little-endian, so an enum value of 2 goes out
            // as bytes 02 00 00 00, right after the base bytes.
            writer.Write((UInt32)GasType);
        }
        /// <summary>
        /// Returns the (debug level) string for this GDM command.
        /// </summary>
        public override string ToString()
        {
            // Returns the fixed name only; the gas type does not appear in the text.
            return "TmaCmdSetGas1Type";
        }
        #endregion
        #region IMergable interface
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaCmdSetGas1Type that = o as TmaCmdSetGas1Type;
            CheckParameter.ForAsFailure(that);
            // Copies the single field once the type check has passed.
            GasType = that.GasType;
        }

        public override object Clone()
        {
            TmaCmdSetGas1Type temp = new TmaCmdSetGas1Type();
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
