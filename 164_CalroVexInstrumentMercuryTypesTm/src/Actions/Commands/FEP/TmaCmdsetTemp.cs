using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Sets the standby temperature
    /// </summary>
    public class TmaCmdSetTemp : MercuryCommand
    {
        /// <summary>
        /// Gets or set the Standby temp
        /// </summary>
        public float StandByTemp { get; set; }

        /// <summary>
        /// default constructor
        /// </summary>
        public TmaCmdSetTemp() : base(uint.Parse("0601200D", System.Globalization.NumberStyles.AllowHexSpecifier), InstrumentCommandType.Action, typeof(TmaCmdSetTemp).Name)
        {
                       
        }


        /// <summary>
        /// Writes the command and the standby temperature
        /// </summary>
        /// <param name="writer"><see cref="BinaryWriter"/></param>
        /// <param name="instrumentVersion"><see cref="int"/></param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // StandByTemp is a float, so it goes out as a 4-byte single after the header. The get
            // response reads it back with ReadSingle.
            writer.Write(this.StandByTemp);
        }

        /// <summary>
        /// Does a string representation of this instance
        /// </summary>
        /// <returns>A string representation of this instance</returns>
        public override string ToString()
        {
            return typeof(TmaCmdSetTemp).Name;
        }

        /// <summary>
        /// Copies the data from the other instance to this instance
        /// </summary>
        /// <param name="o">other instance</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var cmd = o as TmaCmdSetTemp;
            CheckParameter.ForAsFailure(cmd);
            // StandByTemp is the only state of its own.
            this.StandByTemp = cmd.StandByTemp;
        }

        /// <summary>
        /// Deep Clones the current instance
        /// </summary>
        /// <returns>Deep Cloned object</returns>
        public override object Clone()
        {
            var copy = new TmaCmdSetTemp();

            copy.CopyFrom(this);

            return copy;
        }
    }
}
