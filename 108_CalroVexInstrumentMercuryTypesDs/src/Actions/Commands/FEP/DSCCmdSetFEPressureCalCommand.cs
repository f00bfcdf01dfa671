using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    /// <summary>
    /// Class DSCCmdSetFEPressureCalCommand.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    /// Implements the <see cref="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibrationCommand" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    /// <seealso cref="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibrationCommand" />
    /// <seealso cref="System.ICloneable" />
    /// <seealso cref="CalroVex.CommonComponents.General.IDeepCopyableFrom" />
    public class DSCCmdSetFEPressureCalCommand : MercuryCommand, IMercuryCalibrationCommand,ISupportTimeApplied
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdSetFEPressureCalCommand" /> class.
        /// </summary>
        public DSCCmdSetFEPressureCalCommand(IMercuryCalibration response = null)
          : base(0x01016006, InstrumentCommandType.Action, nameof(DSCCmdSetFEPressureCalCommand))
        {
            // With a calibration the command takes its GUID from it; without one it gets a fresh
            // GUID.
            if (response != null)
            {
                InitWithCalibration(response);
            }
            else
            {
                GUID = Guid.NewGuid();
            }
        }

        #region IMercuryCalibrationCommand implementation

        /// <summary>
        /// Initializations the with calibration.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <exception cref="System.ArgumentException">WRONG CALIBRATION PASSED TO DSCCmdSetFEPEcalCommand!</exception>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Only a pressure calibration response is accepted; any other IMercuryCalibration,
            // including null, raises ArgumentException.
            if (response is not DSCCmdGetFEPressureCalResponse)
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCmdSetFEPEcalCommand!");
            }

            DSCCmdGetFEPressureCalResponse castResponse =
              response as DSCCmdGetFEPressureCalResponse;
            // LowerBoundRefMPa has no counterpart here, so that value from the response is not
            // carried into the command.
            TimeApplied = castResponse.TimeApplied;
            LowerBoundCellmV = castResponse.LowerBoundCellmV;
            UpperBoundRefMPa = castResponse.UpperBoundRefMPa;
            UpperBoundCellmV = castResponse.UpperBoundCellmV;
            GUID = response.GUID;
        }

        #endregion


        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        [ExcludeFromCodeCoverage]
        public Guid GUID { get; set; }


        /// <summary>
        /// Gets or sets the time applied.
        /// </summary>
        /// <value>The time applied.</value>
        public DateTime TimeApplied { get; set; }
         public float LowerBoundCellmV { get; set; }
        public float UpperBoundRefMPa { get; set; }
        public float UpperBoundCellmV { get; set; }

        /// <summary>
        /// Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion">The instrument version.</param>
        /// <inheritdoc />
        public override void WriteToBinary(
            BinaryWriter writer,
            int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // An unset time is sent as zero rather than as the encoded MinValue, so the receiver
            // sees a plain zero for no time.
            if (TimeApplied == DateTime.MinValue)
            {
                writer.Write((Int64)0);
            }
            else
            {
                writer.Write(TimeApplied.ToBinary());
            }
            // A four-byte zero occupies the slot where the response carries the lower reference
            // value, keeping the remaining fields at the same offsets.
            writer.Write((int) 0);
                    writer.Write(LowerBoundCellmV);
            writer.Write(UpperBoundRefMPa);
            writer.Write(UpperBoundCellmV);
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdSetFEPressureCalCommand);
        }


        /// <summary>
        /// Copies the parameters of the provided object to this object.
        /// </summary>
        /// <param name="o">The object whose parameters should be copied.</param>
        /// <inheritdoc />
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            // Confirm that the types and contents are equivalent.
            CheckParameter.ForNull(o, null);
            DSCCmdSetFEPressureCalCommand removeNative = o as DSCCmdSetFEPressureCalCommand;
            CheckParameter.ForAsFailure(removeNative, null);
            // GUID is copied here, so a clone identifies the same calibration as its source.
            GUID = removeNative.GUID;
            TimeApplied = removeNative.TimeApplied;
             LowerBoundCellmV = removeNative.LowerBoundCellmV;
            UpperBoundRefMPa = removeNative.UpperBoundRefMPa;
            UpperBoundCellmV = removeNative.UpperBoundCellmV;
         }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            // The parameterless constructor assigns a new GUID, which CopyFrom replaces with this one.
            DSCCmdSetFEPressureCalCommand clone = new DSCCmdSetFEPressureCalCommand();
            clone.CopyFrom(this);
            return clone;
        }
         }
}
