using System.Linq;
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Mercury command move pan action
    /// </summary>
    public class MercuryCmdASMovePanAction : MercuryCommand
    {
        #region Enums

        /// <summary>
        /// These codes are sent in the same Int32 location fields as tray positions, so they must
        /// stay outside the tray numbering range.
        /// </summary>
        public enum CellLocations : int
        {
            ///<summary>
            ///Cell Sample
            ///</summary>
            CellSample = 500,

            ///<summary>
            ///Cell Reference
            ///</summary>
            CellReference = 501,

            ///<summary>
            ///Waste bin
            ///</summary>
            WasteBin = 518,
        }

        #endregion

        /// <summary>
        /// Gets or sets from location.
        /// </summary>
        /// <value>
        /// From location.
        /// </value>
        public int FromLocation
        {
            // This is a tray position starting at TrayPositionMinimum, or a CellLocations code
            // such as 500. It is sent as a signed Int32.
            get; set;
        }

        /// <summary>
        /// Gets or sets to location.
        /// </summary>
        /// <value>
        /// To location.
        /// </value>
        public int ToLocation
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the type of the pan.
        /// </summary>
        /// <value>
        /// The type of the pan.
        /// </value>
        public MercuryPanTypesEnum PanType
        {
            get; set;
        }

        /// <summary>
        /// This is only exposed as a bound, and no check against it is made in this class.
        /// </summary>
        private const int TrayMinimum               = 1;

        /// <summary>
        /// Gets the tray position minimum.
        /// </summary>
        /// <value>
        /// The minimum tray position.
        /// </value>
        public static int TrayPositionMinimum
        {
            get { return TrayMinimum; }
        }

        /// <summary>
        /// Initializes a new instance of the MercuryCmdASMovePanAction class.
        /// </summary>
        public MercuryCmdASMovePanAction()
            : base((uint)CalroVex.MercuryDeviceSupport.TM256Firmware.TM256InstructionEncodings.TAMercuryCmdAutoSamplerMovePanAction,
                InstrumentCommandType.DualAction, nameof(MercuryCmdASMovePanAction))
        {
        }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // There is no base header. The payload is 12 bytes: from, to, then pan type as a uint.
            // The firmware depends on this order.
            writer.Write(FromLocation);
            writer.Write(ToLocation);
            writer.Write((uint)PanType);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The locations are shown as raw numbers, so a cell shows as 500 rather than by name.
            String stringResult = String.Format("Move Pan {0} To {1}", FromLocation, ToLocation);
            return stringResult;
        }

        /// <summary>
        /// Copy everything in this calibration from another calibration.
        /// </summary>
        /// <param name="o">The other calibration.</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);

            MercuryCmdASMovePanAction driverCommand = o as MercuryCmdASMovePanAction;
            CheckParameter.ForAsFailure(driverCommand, null);
            FromLocation = driverCommand.FromLocation;
            ToLocation = driverCommand.ToLocation;
            PanType = driverCommand.PanType;
        }

        /// <summary>
        /// Clones an instance of this command.
        /// </summary>
        public override object Clone()
        {
            MercuryCmdASMovePanAction newObject = new MercuryCmdASMovePanAction();
            newObject.CopyFrom(this);
            return newObject;
        }
    }
}
