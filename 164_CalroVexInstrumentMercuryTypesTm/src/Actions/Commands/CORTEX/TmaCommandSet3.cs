using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX
{
    /// <summary>
    /// TmaCmdSetPreferencesCommand
    /// </summary>
    public class TmaCmdSetPreferencesCommand : MercuryCommand
    {
        /// <summary>
        /// PoissanRation property
        /// </summary>
        public float PoissanRation { get; set; }

        /// <summary>
        /// TmaCmdSetPreferencesCommand
        /// </summary>
        public TmaCmdSetPreferencesCommand(IMercuryCalibration response = null)
           : base(TMACommsSubCommandId.TMACmdSetPreferencesCommand,
               InstrumentCommandType.Action,
               "TMACmdSetPreferencesCommand")
        {
        }

        /// <summary>
        /// Write the object in binary format, assumes writer not null
        /// Must set Response Type, SubCommand Code, Command Request Bit before Writing request.
        /// </summary>
        /// <param name="writer">Binary Writer</param>
        /// <param name="instrumentVersion">instrument version on Instrument</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Written as a 4-byte IEEE single after the base header. The instrument must read it
            // in the same position and format.
            writer.Write(PoissanRation);
        }

        public override string ToString()
        {
            return $"{nameof(TmaCmdSetPreferencesCommand)}";
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o">object to copy from</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as TmaCmdSetPreferencesCommand;
            CheckParameter.ForAsFailure(other);
            // The ratio is the only field this type adds, so it is the only one copied here.
            PoissanRation = other.PoissanRation;
        }

        /// <summary>
        /// Clone
        /// A new object is created with the same property values as this object.
        /// </summary>
        /// <returns>Clone object</returns>
        public override object Clone()
        {
            var temp = new TmaCmdSetPreferencesCommand();
            temp.CopyFrom(this);
            return temp;
        }
    }


    /// <summary>
    /// TmaCmdGetPreferencesCommand
    /// </summary>
    public class TmaCmdGetPreferencesCommand : MercuryCommand
    {
        /// <summary>
        /// TmaCmdGetPreferencesCommand
        /// </summary>
        public TmaCmdGetPreferencesCommand() : base(
            TMACommsSubCommandId.TMACmdGetPreferencesCommand,
            InstrumentCommandType.GetProperty,
            "TMACmdGetPreferencesCommand")
        {
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return $"{nameof(TmaCmdGetPreferencesCommand)}";
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>cloned object</returns>
        public override object Clone()
        {
            var temp = new TmaCmdGetPreferencesCommand();
            // Checks that the new instance and this one are the same type before copying.
            CheckParameter.ForMismatchedType(temp, this);
            temp.CopyFrom(this);
            return temp;
        }
    }


    /// <summary>
    /// TmaCmdGetPreferencesCommandRsponse
    /// </summary>
    public class TmaCmdGetPreferencesCommandResponse : MercuryResponse
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public TmaCmdGetPreferencesCommandResponse() { }

        /// <summary>
        /// PoissannRatio Property
        /// </summary>
        public float PoissonRatio { get; set; }

        #region overrides
        /// <summary>
        /// Read the response from binary
        /// </summary>
        /// <param name="reader">Binary Reader</param>
        /// <param name="instrumentVersion">instrument version on Instrument</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Reads a 4-byte IEEE single, which matches the format that the set command writes.
            PoissonRatio = reader.ReadSingle();
        }

        public override string ToString()
        {
            return $"Room Temperature Response:  PoissanRatio: {PoissonRatio}";
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o">object to copy from</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var other = o as TmaCmdGetPreferencesCommandResponse;
            CheckParameter.ForAsFailure(other);
            // Copies the ratio after the base fields have been copied by base.CopyFrom.
            PoissonRatio = other.PoissonRatio;
        }

        /// <summary>
        /// Clone
        /// A new object is created with the same property values as this object.
        /// </summary>
        /// <returns>Clone object</returns>
        public override object Clone()
        {
            var temp = new TmaCmdGetPreferencesCommandResponse();
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
