/*
 * Builds the action command that starts an oscillatory calibration run, carrying three
 * coefficients and a GUID with a time stamp. The constructor copies the GUID and time from a
 * TMACmdGetOscillatoryCalResponse, or makes a new GUID when none is given. WriteToBinary then
 * replaces both with fresh values just before sending them.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.OscillatoryComplianceCal
{
    public class TMACmdStartOscillatoryCal : MercuryCommand
    , IMercuryCalibrationCommand
    {
        #region constructor(s)
        public void InitWithCalibration(IMercuryCalibration response)
        {
            if (!(response is TMACmdGetOscillatoryCalResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO TMACmdStartOscillatoryCal!");
            }

            // Only the identity is taken from the calibration. The three coefficients keep
            // whatever they held, which is zero on a new instance.
            GUID = response.GUID;
            TimeApplied = response.TimeApplied;
        }


        public TMACmdStartOscillatoryCal(IMercuryCalibration response = null)

            : base(0x06012029u, InstrumentCommandType.Action, "TMACmdStartOscillatoryCal")
        {
            if (response != null)
            {
                InitWithCalibration(response);
            }
            else
            {
                GUID = System.Guid.NewGuid();
            }
        }
        #endregion
        #region accessor(s)
        public Guid GUID { get; set; }
        public DateTime TimeApplied { get; set; }

        public double CalCoeff1 { get; set; }
        public double CalCoeff2 { get; set; }
        public double CalCoeff3 { get; set; }
        #endregion

        #region Implementation(s)
        #region Methode(s)

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The new GUID and time are stored on the instance as they are written, so after a
            // write the properties show what was sent. DateTime.Now is local time, and ToBinary
            // keeps it marked Local.
            GUID = Guid.NewGuid();
            writer.Write(GUID.ToByteArray());

            TimeApplied = DateTime.Now;
            writer.Write(TimeApplied.ToBinary());
            // The three coefficients follow the 16 GUID bytes and 8 time bytes, making a 48-byte
            // payload after the base output.
            writer.Write(CalCoeff1);
            writer.Write(CalCoeff2);
            writer.Write(CalCoeff3);
        }

        public override string ToString()
        {
            return "TMACmdStartOscillatoryCal";
        }

        /// <summary>
        /// Checks the type, then copies the coefficients; GUID and time are stamped again on each
        /// write.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TMACmdStartOscillatoryCal other = o as TMACmdStartOscillatoryCal;
            CheckParameter.ForAsFailure(other);
            CalCoeff1 = other.CalCoeff1;
            CalCoeff2 = other.CalCoeff2;
            CalCoeff3 = other.CalCoeff3;
        }

        public override object Clone()
        {
            // The clone gets its own fresh GUID from the parameterless constructor, because
            // CopyFrom does not carry GUID or TimeApplied over.
            var myNew = new TMACmdStartOscillatoryCal();
            myNew.CopyFrom(this);
            return myNew;
        }
        #endregion
        #endregion
    }
}
