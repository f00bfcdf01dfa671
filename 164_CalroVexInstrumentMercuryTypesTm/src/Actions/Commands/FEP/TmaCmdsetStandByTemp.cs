using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Sets whether the instrument goes to the standby temperature when idle
    /// </summary>
    public class TmaCmdsetStandByTemp : MercuryCommand
    {
        /// <summary>
        /// Gets or sets whether to go to the standby temperature when idle
        /// </summary>
        public bool gotoStandbyTemperatureWhenIdle { get; set; }

        /// <summary>
        /// default constructor
        /// </summary>
        public TmaCmdsetStandByTemp() : base(uint.Parse("0601201C", System.Globalization.NumberStyles.AllowHexSpecifier), InstrumentCommandType.Action, typeof(TmaCmdsetStandByTemp).Name)
        {
                  
        }

 
        /// <summary>
        /// Writes the command and the standby flag
        /// </summary>
        /// <param name="writer"><see cref="BinaryWriter"/></param>
        /// <param name="instrumentVersion"><see cref="int"/></param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The flag is sent as a 4-byte unsigned 1 or 0, matching the get response, which
            // treats only 1 as true.
            writer.Write((uint)(this.gotoStandbyTemperatureWhenIdle ? 1 : 0));
        }

        /// <summary>
        /// Does a string representation of this instance
        /// </summary>
        /// <returns>A string representation of this instance</returns>
        public override string ToString()
        {
            return typeof(TmaCmdsetStandByTemp).Name;
        }

        /// <summary>
        /// Copies the data from the other instance to this instance
        /// </summary>
        /// <param name="o">other instance</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var cmd = o as TmaCmdsetStandByTemp;
            CheckParameter.ForAsFailure(cmd);
            // The flag is the only state of its own to copy.
            this.gotoStandbyTemperatureWhenIdle = cmd.gotoStandbyTemperatureWhenIdle;
        }

        /// <summary>
        /// Deep Clones the current instance
        /// </summary>
        /// <returns>Deep Cloned object</returns>
        public override object Clone()
        {
            var copy = new TmaCmdsetStandByTemp();

            copy.CopyFrom(this);

            return copy;
        }
    }
}
