/*
 * Builds the action command that writes an oscillatory calibration to the instrument: three
 * coefficients with its GUID and applied time. InitWithCalibration copies all five values from a
 * TMACmdGetOscillatoryCalResponse; otherwise the caller sets the properties. WriteToBinary streams
 * the values in the order the response reads them.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.OscillatoryComplianceCal
{
    public class TMACmdSetOscillatoryCal : MercuryCommand
    , IMercuryCalibrationCommand
    {
        #region Implementation of IMercuryCalibrationCommand

        public void InitWithCalibration(IMercuryCalibration response)
        {

            // A null or any other calibration type fails the is-check and throws
            // ArgumentException, so a rejected call changes no field.
            if (!(response is TMACmdGetOscillatoryCalResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO TMACmdSetOscillatoryCal!");
            }
            var myTmaTMACmdSetOscillatoryCalResponse = response as TMACmdGetOscillatoryCalResponse;
            GUID = myTmaTMACmdSetOscillatoryCalResponse.GUID;
            TimeApplied = myTmaTMACmdSetOscillatoryCalResponse.TimeApplied;
            CalCoeff1 = myTmaTMACmdSetOscillatoryCalResponse.CalCoeff1;
            CalCoeff2 = myTmaTMACmdSetOscillatoryCalResponse.CalCoeff2;
            CalCoeff3 = myTmaTMACmdSetOscillatoryCalResponse.CalCoeff3;


        }

        #endregion
        #region Constructor(s)

        public TMACmdSetOscillatoryCal(IMercuryCalibration response = null)
        : base(0x0601202Bu, InstrumentCommandType.Action, "TMACmdSetOscillatoryCal")
        {
        }
        #endregion

        #region Accessor(s)  

        public Guid GUID { get; set; }
        public DateTime TimeApplied { get; set; }

        public double CalCoeff1 { get; set; }
        public double CalCoeff2 { get; set; }
        public double CalCoeff3 { get; set; }


        #endregion
        #region Method(s)



        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {

            // Writes 16 GUID bytes, the Int64 from TimeApplied.ToBinary, and three doubles: 48
            // bytes. This matches what TMACmdGetOscillatoryCalResponse.ReadFromBinary parses, so a
            // value read there can be sent back byte for byte.
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());
            writer.Write(CalCoeff1);
            writer.Write(CalCoeff2);
            writer.Write(CalCoeff3);
        }
        public override string ToString()
        {
            return "TMACmdSetOscillatoryCal";
        }
        /// <summary>
        /// Checks the type, then copies the GUID, the time and all three coefficients.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // For an object of another type the as-cast gives null. That null goes to
            // CheckParameter.ForAsFailure before any property is read.
            var mySetOsc = o as TMACmdSetOscillatoryCal;
            CheckParameter.ForAsFailure(mySetOsc);
            GUID = mySetOsc.GUID;
            TimeApplied = mySetOsc.TimeApplied;
            CalCoeff1 = mySetOsc.CalCoeff1;
            CalCoeff2 = mySetOsc.CalCoeff2;
            CalCoeff3 = mySetOsc.CalCoeff3;
        }

        public override object Clone()
        {
            // The parameterless construction leaves default values, which CopyFrom then overwrites
            // field by field.
            var oNewTMACmdSetOscillatoryCal = new TMACmdSetOscillatoryCal();
            oNewTMACmdSetOscillatoryCal.CopyFrom(this);
            return oNewTMACmdSetOscillatoryCal;
        }
        #endregion
    }
}
