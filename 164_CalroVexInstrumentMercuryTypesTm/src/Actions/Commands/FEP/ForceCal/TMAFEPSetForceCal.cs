using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal
{
    /// <summary>
    /// Writes a full force calibration back to the instrument. The body layout matches
    /// TMAFEPGetForceCalResponse field for field.
    /// </summary>
    public class TMAFEPSetForceCal : MercuryCommand, IMercuryCalibrationCommand
    {
        /// <summary>
        /// The response argument is accepted but not used here. The fields are filled only by
        /// InitWithCalibration.
        /// </summary>
        public TMAFEPSetForceCal(IMercuryCalibration response = null)
            : base(0x06012007, InstrumentCommandType.Action, "TMAFEPSetForceCal")
        {

        }


        /// <summary>
        /// Copies the contents of the passed in IMercuryCalibration object to this command.  This method is required 
        /// by IMercuryCalibrationCommand.  The passed in response object must be a type of IMercuryCalibration.
        /// </summary>
        /// <param name="response">The IMercuryCalibration object that contains information that is to be copied 
        /// to this command.  This parameter must not be null and must be a IMercuryCalibration object.</param>

        public void InitWithCalibration(IMercuryCalibration response)
        {


            // Any calibration other than TMAFEPGetForceCalResponse is rejected before any field is
            // touched, so a throw leaves this command unchanged.
            if (!(response is TMAFEPGetForceCalResponse))
            {

                throw new System.ArgumentException("WRONG CALIBRATION PASSED TO TMACmdSetPhaseCal!");
            }

            TMAFEPGetForceCalResponse tmaResponse = (response as TMAFEPGetForceCalResponse);

            this.GUID = tmaResponse.GUID;

            this.TimeApplied = tmaResponse.TimeApplied;

            // The Weight fields of the response map onto the CalWeight fields here.
            this.CalWeight1 = tmaResponse.Weight1;

            this.CalWeight2 = tmaResponse.Weight2;

            this.CalWeight3 = tmaResponse.Weight3;

            this.Force1 = tmaResponse.Force1;

            this.Force2 = tmaResponse.Force2;

            this.Force3 = tmaResponse.Force3;

            this.A1 = tmaResponse.A1;

            this.A2 = tmaResponse.A2;

            this.A3 = tmaResponse.A3;

            this.slopeLow = tmaResponse.slopeLow;

            this.offseteLow = tmaResponse.offseteLow;

            this.slopeHigh = tmaResponse.slopeHigh;

            this.offsetHigh = tmaResponse.offsetHigh;

            this.autoCellConstant = tmaResponse.autoCellConstant;

        }

        /// <summary>
        /// A GUID that uniquely identifies this particular instance of the calibration data.  A calibration command is only 
        /// valid if the GUID value specified in the command is the same as the calibration data stored by the 
        /// instrument.  We need this because TRIOS (mercury based) allows calibrations to be queued. Since we often run
        /// multiple calibrations in the same exp and these are all queued on the first pass, when we get to the second 
        /// cal, we need to know that the things we are calibrating are different than the instruments cal 
        /// (which from our POV hasn't been set yet).
        /// </summary>
        public Guid GUID { get; set; }

        public float CalWeight1 { get; set; }

        public float CalWeight2 { get; set; }

        public float CalWeight3 { get; set; }

        public double Force1 { get; set; }

        public double Force2 { get; set; }

        public double Force3 { get; set; }

        public double A1 { get; set; }

        public double A2 { get; set; }

        public double A3 { get; set; }

        public double slopeLow { get; set; }

        public double offseteLow { get; set; }

        public double slopeHigh { get; set; }

        public double offsetHigh { get; set; }

        public double autoCellConstant { get; set; }

        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// The base WriteToBinary is not called, so the payload begins directly with the GUID. The
        /// 128-byte layout is the same as the Get response body.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {

            // The GUID sent must equal the one the instrument stores, or the instrument treats the
            // calibration as not matching.
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());
            writer.Write(CalWeight1);
            writer.Write(CalWeight2);
            writer.Write(CalWeight3);
            writer.Write(Force1);
            writer.Write(Force2);
            writer.Write(Force3);
            writer.Write(A1);
            writer.Write(A2);
            writer.Write(A3);
            writer.Write(slopeLow);
            writer.Write(offseteLow);
            writer.Write(slopeHigh);
            writer.Write(offsetHigh);
            writer.Write(autoCellConstant);

        } // End WriteToBinary method


        public override string ToString()
        {
            return "TMAFEPSetForceCal";
        } // End ToString method


        /// <summary>
        /// The base state is copied, then the GUID, the time and all calibration fields.
        /// </summary>
        public override void CopyFrom(object o)
        {

            base.CopyFrom(o); // Call base class CopyFrom

            CheckParameter.ForNull(o);


            TMAFEPSetForceCal resSource = o as TMAFEPSetForceCal;


            CheckParameter.ForAsFailure(resSource);

            this.GUID = resSource.GUID;
            this.TimeApplied = resSource.TimeApplied;
            this.CalWeight1 = resSource.CalWeight1;
            this.CalWeight2 = resSource.CalWeight2;
            this.CalWeight3 = resSource.CalWeight3;
            this.Force1 = resSource.Force1;
            this.Force2 = resSource.Force2;
            this.Force3 = resSource.Force3;
            this.A1 = resSource.A1;
            this.A2 = resSource.A2;
            this.A3 = resSource.A3;
            this.slopeLow = resSource.slopeLow;
            this.offseteLow = resSource.offseteLow;
            this.slopeHigh = resSource.slopeHigh;
            this.offsetHigh = resSource.offsetHigh;
            this.autoCellConstant = resSource.autoCellConstant;
        }

        public override object Clone()
        {

            TMAFEPSetForceCal resNew = new TMAFEPSetForceCal();


            resNew.CopyFrom(this);


            return resNew;

        } // End Clone method

    } // End TMAFEPSetForceCal class
} // End of namespace
