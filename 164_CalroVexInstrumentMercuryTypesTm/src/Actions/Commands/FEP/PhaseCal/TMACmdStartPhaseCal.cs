/*
 * Builds the action command that starts a phase calibration run, carrying three coefficients and a
 * GUID with a time stamp. Given a TMACmdGetPhaseCalResponse, the constructor copies its GUID and
 * time; without one it makes a new GUID. Either way, WriteToBinary overwrites both with a fresh
 * GUID and the current local time before they are sent.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal
{
    public class TMACmdStartPhaseCal : MercuryCommand
    , IMercuryCalibrationCommand
    {
        public void InitWithCalibration(IMercuryCalibration response)
        {
            // Null or any other calibration type throws ArgumentException. The coefficients are
            // not taken from the calibration and keep their current values.
            if (!(response is TMACmdGetPhaseCalResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO TmaFEPStartForceCal!");
            }

            GUID = response.GUID;
            TimeApplied = response.TimeApplied;
        }

        public TMACmdStartPhaseCal(IMercuryCalibration response = null)
        : base(0x0601202Cu, InstrumentCommandType.Action, "TMACmdStartPhaseCal")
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

        public Guid GUID { get; set; }
        public DateTime TimeApplied { get; set; }

        public double CalCoeff1 { get; set; }
        public double CalCoeff2 { get; set; }
        public double CalCoeff3 { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The new GUID and time are kept on the instance as well as written, so after a write
            // the properties hold exactly what went out.
            GUID = Guid.NewGuid();
            writer.Write(GUID.ToByteArray());

            TimeApplied = DateTime.Now;
            writer.Write(TimeApplied.ToBinary());

            // The three doubles follow the 24 bytes of GUID and time, giving a 48-byte payload
            // after the base output.
            writer.Write(CalCoeff1);
            writer.Write(CalCoeff2);
            writer.Write(CalCoeff3);
        }

        public override string ToString()
        {
            return "TMACmdStartPhaseCal";
        }

        /// <summary>
        /// Checks the type, then copies the coefficients; GUID and time are stamped again on each
        /// write.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TMACmdStartPhaseCal other = o as TMACmdStartPhaseCal;
            CheckParameter.ForAsFailure(other);
            CalCoeff1 = other.CalCoeff1;
            CalCoeff2 = other.CalCoeff2;
            CalCoeff3 = other.CalCoeff3;
        }

        public override object Clone()
        {
            var myNew = new TMACmdStartPhaseCal();
            myNew.CopyFrom(this);
            return myNew;
        }
    }
}
