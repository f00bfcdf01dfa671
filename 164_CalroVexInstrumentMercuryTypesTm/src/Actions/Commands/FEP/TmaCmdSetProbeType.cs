using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Sets the probe type
    /// </summary>
    public class TmaCmdSetProbeType : MercuryCommand
    {
        #region properties

        /// <summary>
        /// Gets or sets the Probe type
        /// </summary>
        public ProbeTypeEnum ProbeType
        {
            get
            {
                return this._probeTypeToLoad;
            }
            set
            {
                this._probeTypeToLoad = value;
            }
        }
        /// <summary>
        /// Expansion is the value written if ProbeType is never assigned.
        /// </summary>
        private ProbeTypeEnum _probeTypeToLoad = ProbeTypeEnum.Expansion;
        #endregion

        /// <summary>
        /// default constructor
        /// </summary>
        public TmaCmdSetProbeType() : base(uint.Parse("0601201B", System.Globalization.NumberStyles.AllowHexSpecifier), InstrumentCommandType.Action, typeof(TmaCmdSetProbeType).Name)
        {
         
            
        }

  
        /// <summary>
        /// Writes the command and the probe type
        /// </summary>
        /// <param name="writer"><see cref="BinaryWriter"/></param>
        /// <param name="instrumentVersion"><see cref="int"/></param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The base header goes first. The probe type follows directly after it.
            base.WriteToBinary(writer, instrumentVersion);

            // The enum is cast to uint, so it always goes out as exactly four bytes. The get
            // response reads it back with ReadUInt32.
            writer.Write((uint)this.ProbeType);
        }

        /// <summary>
        /// Does a string representation of this instance
        /// </summary>
        /// <returns>A string representation of this instance</returns>
        public override string ToString()
        {
            return typeof(TmaCmdSetProbeType).Name;
        }

        /// <summary>
        /// Copies the data from the other instance to this instance
        /// </summary>
        /// <param name="o">other instance</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var cmd = o as TmaCmdSetProbeType;
            CheckParameter.ForAsFailure(cmd);
            // ProbeType is the only state of its own, so copying it after the base makes the copy
            // complete.
            this.ProbeType = cmd.ProbeType;
        }

        /// <summary>
        /// Deep Clones the current instance
        /// </summary>
        /// <returns>Deep Cloned object</returns>
        public override object Clone()
        {
            var copy = new TmaCmdSetProbeType();

            copy.CopyFrom(this);

            return copy;
        }
    }
}
