using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal
{

    /// <summary>
    /// This Command is used to set the CTE Constant calibration on the FEP (initial GUI Plumbing)
    /// </summary>
    public class TmaCmdSetCTECalConstant : MercuryCommand, IMercuryCalibrationCommand
    {

        /// <summary>
        /// A GUID that uniquely identifies this particular instance of the calibration data.  A calibration command is only 
        /// valid if the GUID value specified in the command is the same as the calibration data stored by the 
        /// instrument.  We need this because TRIOS (mercury based) allows calibrations to be queued. Since we often run
        /// multiple calibrations in the same exp and these are all queued on the first pass, when we get to the second 
        /// cal, we need to know that the things we are calibrating are different than the instruments cal 
        /// (which from our POV hasn't been set yet).
        /// </summary>
        public Guid GUID { get; set; }

        /// <summary>
        /// This is the CTE Constant
        /// </summary>
        public double CTEConstant { get; set; }

        /// <summary>
        /// Time of the moment this calibration was taken.  
        /// </summary>
        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// Without a calibration, the GUID stays Guid.Empty until it is set.
        /// </summary>
        public TmaCmdSetCTECalConstant(IMercuryCalibration response = null) :
            base(0x0601202F, InstrumentCommandType.Action, nameof(TmaCmdSetCTECalConstant))
        {
            if (response != null)
            {
                InitWithCalibration(response);
            }
        }

        /// <summary>
        /// Copies the contents of the passed in IMercuryCalibration object to this command.  This method is required 
        /// by IMercuryCalibrationCommand.  The passed in response object must be a type of IMercuryCalibration.
        /// </summary>
        /// <param name="response">The IMercuryCalibration object that contains information that is to be copied 
        /// to this command.  This parameter must not be null and must be a IMercuryCalibration object.</param>
        public void InitWithCalibration(IMercuryCalibration response)
        {


            // Rejects any calibration other than the CTE Get response before any field changes.
            if (!(response is TmaCmdGetCTECalConstantResponse))
            {

                throw new System.ArgumentException("WRONG CALIBRATION PASSED TO TmaCmdSetCTECalConstant!");
            }

            TmaCmdGetCTECalConstantResponse tmaResponse = (response as TmaCmdGetCTECalConstantResponse);

            GUID = tmaResponse.GUID;

            TimeApplied = tmaResponse.TimeApplied;

            CTEConstant = tmaResponse.CTEConstant;

        }  // End InitWithCalibration method


        /// <summary>
        /// Body after the base fields: 16-byte GUID, 8-byte time, 8-byte CTE constant, the same
        /// order the Get response reads.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {


            base.WriteToBinary(writer, instrumentVersion); // Call base



            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());
            writer.Write(CTEConstant);
            // BaseStream.Length is the size of the whole stream, including any bytes written
            // before this message.
            Console.WriteLine("NUMBER OF BYTES SEND IN CTE CAL CONSTANT MESSAGE: ---------->> " + 
                writer.BaseStream.Length.ToString());
        }


        public override string ToString()
        {
            return "TmaCmdSetCTECalConstant";
        }

        public override void CopyFrom(object o)
        {


            base.CopyFrom(o); // Call base class CopyFrom


            CheckParameter.ForNull(o);


            TmaCmdSetCTECalConstant source = o as TmaCmdSetCTECalConstant;


            CheckParameter.ForAsFailure(source);


            // All three fields are copied, so a clone sends the same GUID the instrument expects.
            TimeApplied = source.TimeApplied;
            GUID = source.GUID;
            CTEConstant = source.CTEConstant;

        }

        public override object Clone()
        {

            TmaCmdSetCTECalConstant c = new TmaCmdSetCTECalConstant();


            c.CopyFrom(this);


            return c;

        }

    }

}
