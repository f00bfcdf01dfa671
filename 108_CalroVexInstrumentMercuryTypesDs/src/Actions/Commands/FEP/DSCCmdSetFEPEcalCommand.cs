using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP
{
    /// <summary>
    /// Class DSCCmdSetFEPEcalCommand.
    /// Implements the <see cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    /// Implements the <see cref="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibrationCommand" />
    /// </summary>
    /// <seealso cref="CalroVex.MercuryDeviceSupport.MercuryCommand" />
    /// <seealso cref="CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryCalibrationCommand" />
    /// <seealso cref="System.ICloneable" />
    /// <seealso cref="CalroVex.CommonComponents.General.IDeepCopyableFrom" />
    public class DSCCmdSetFEPEcalCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCCmdSetFEPEcalCommand" /> class.
        /// </summary>
        public DSCCmdSetFEPEcalCommand(IMercuryCalibration response = null)
          : base(0x01016003, InstrumentCommandType.Action, nameof(DSCCmdSetFEPEcalCommand))
        {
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
            // Only a matching calibration response is accepted; anything else, including null,
            // throws ArgumentException.
            if (response is not DSCCmdGetFEPEcalResponse)
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO DSCCmdSetFEPEcalCommand!");
            }

            DSCCmdGetFEPEcalResponse castResponse =
              response as DSCCmdGetFEPEcalResponse;
            // The eight values are copied one to one from the response and sent in the same order
            // the response reads them.
            T0Bias = castResponse.T0Bias;
            HeaterBias = castResponse.HeaterBias;
            FlangeBias = castResponse.FlangeBias;
            DeltaTBias = castResponse.DeltaTBias;
            DeltaTSlope = castResponse.DeltaTSlope;
            DeltaT0Bias = castResponse.DeltaT0Bias;
            DeltaT0Slope = castResponse.DeltaT0Slope;
            PressureBias = castResponse.PressureBias;
            // The GUID comes from the response so the command can be tied to the calibration it
            // applies.
            GUID = response.GUID;
        }

        #endregion


        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        [ExcludeFromCodeCoverage]
        public Guid GUID { get; set; }



        public float T0Bias { get; set; }
         public float HeaterBias { get; set; }
         public float FlangeBias { get; set; }
         public float DeltaTBias { get; set; }
         public float DeltaTSlope { get; set; }
         public float DeltaT0Bias { get; set; }
         public float DeltaT0Slope { get; set; }
         public float PressureBias { get; set; }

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
       
            // Eight four-byte floats follow the base header, 32 bytes, in the order the instrument
            // expects.
            writer.Write(T0Bias);
            writer.Write(HeaterBias);
            writer.Write(FlangeBias);
            writer.Write(DeltaTBias);
            writer.Write(DeltaTSlope);
            writer.Write(DeltaT0Bias);
            writer.Write(DeltaT0Slope);
            writer.Write(PressureBias);
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="string" /> that represents this instance.</returns>
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override string ToString()
        {
            return nameof(DSCCmdSetFEPEcalCommand);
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
            DSCCmdSetFEPEcalCommand removeNative = o as DSCCmdSetFEPEcalCommand;
            CheckParameter.ForAsFailure(removeNative, null);

            // GUID and TimeApplied are not copied, so a clone has a fresh GUID and a default time.
            T0Bias = removeNative.T0Bias;
            HeaterBias = removeNative.HeaterBias;
            FlangeBias = removeNative.FlangeBias;
            DeltaTBias = removeNative.DeltaTBias;
            DeltaTSlope = removeNative.DeltaTSlope;
            DeltaT0Bias = removeNative.DeltaT0Bias;
            DeltaT0Slope = removeNative.DeltaT0Slope;
            PressureBias = removeNative.PressureBias;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The copied object.</returns>
        /// <inheritdoc />
        public override object Clone()
        {
            DSCCmdSetFEPEcalCommand clone = new DSCCmdSetFEPEcalCommand();
            clone.CopyFrom(this);
            return clone;
        }
        /// <summary>
        /// Gets or sets the time applied.
        /// </summary>
        /// <value>The time applied.</value>
        public DateTime TimeApplied { get; set; }


    }
}
