using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal
{
    /// <summary>
    /// Starts a force calibration with three weights. The GUID and the time are stamped again
    /// whenever the command is serialised.
    /// </summary>
    public class TmaFEPStartForceCal : MercuryCommand, IMercuryCalibrationCommand
    {
        /// <summary>
        /// Takes only the GUID and the time from the calibration. The weights are left as they
        /// were.
        /// </summary>
        public void InitWithCalibration(IMercuryCalibration response)
        {


            // A non-null response of the wrong type throws here. A null response is handled by the
            // constructor and never reaches this point.
            if (!(response is TMAFEPGetForceCalResponse))
            {

                throw new System.ArgumentException("WRONG CALIBRATION PASSED TO TmaFEPStartForceCal!");
            }

            GUID = response.GUID;

            // The cast throws InvalidCastException if the response does not implement
            // ISupportTimeApplied.
            TimeApplied = ((ISupportTimeApplied)response).TimeApplied;
        }

        public TmaFEPStartForceCal(IMercuryCalibration response = null)
            : base(0x06012004, InstrumentCommandType.Action, "TmaFEPStartForceCal")
        {
            // With no calibration given, a fresh GUID is made so the command is never left with an
            // empty one.
            if (response != null)
            {
                InitWithCalibration(response);
            }
            else
            {
                GUID = Guid.NewGuid();
            }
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

        public DateTime TimeApplied { get; set; }

        public float Weight0 { get; set; }

        public float Weight1 { get; set; }

        public float Weight2 { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {

            // Unlike the Set command, this writes the base fields before its own body: 16-byte
            // GUID, 8-byte time, then three 4-byte floats.
            base.WriteToBinary(writer, instrumentVersion); // Call base

            // A new GUID and the current local time replace any values set earlier, so every send
            // is a distinct calibration instance. After the call, the properties hold what was
            // actually sent.
            GUID = Guid.NewGuid();
            writer.Write(GUID.ToByteArray());

            TimeApplied = DateTime.Now;
            writer.Write(TimeApplied.ToBinary());

            writer.Write(Weight0);
            writer.Write(Weight1);
            writer.Write(Weight2);
        }


        public override string ToString()
        {
            return "TmaFEPStartForceCal";
        }


        /// <summary>
        /// The weights are copied. The GUID and time are not, since each write stamps them again.
        /// </summary>
        public override void CopyFrom(object o)
        {

            base.CopyFrom(o); // Call base class CopyFrom

            CheckParameter.ForNull(o);
            TmaFEPStartForceCal other = o as TmaFEPStartForceCal;
            CheckParameter.ForAsFailure(other);
            Weight0 = other.Weight0;
            Weight1 = other.Weight1;
            Weight2 = other.Weight2;
        }

        public override object Clone()
        {

            TmaFEPStartForceCal tmaFEPStartForceCalCommand = new TmaFEPStartForceCal();


            tmaFEPStartForceCalCommand.CopyFrom(this);  // Copy things from this instance to the clone


            return tmaFEPStartForceCalCommand;
        }


    }
}
