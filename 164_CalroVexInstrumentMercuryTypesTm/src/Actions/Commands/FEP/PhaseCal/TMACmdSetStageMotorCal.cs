/*
 * Builds the action command that writes a stage motor calibration to the instrument: a slope, an
 * offset, three lengths and a scale factor, with a GUID and applied time. When a
 * TmaCmdGetStageMotorCalResponse is passed, the constructor fills every value from it through
 * InitWithCalibration. Otherwise the lengths and scale factor keep their field defaults, and slope
 * and offset stay zero. WriteToBinary sends the eight values in one fixed order.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.StageMotorCal;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.PhaseCal
{
    public class TMACmdSetStageMotorCal : MercuryCommand
    , IMercuryCalibrationCommand
    {
        #region fields

        /// <summary>
        /// These defaults apply until a calibration or a caller replaces them: 1000, 12700 and
        /// 25400 for the lengths, and 2540 for the scale factor. The properties below only read and
        /// write these fields, with no range check.
        /// </summary>
        double _length1 = 1000;
        double _length2 = 12700;
        double _length3 = 25400;
        double _scaleFactor = 2540;
        #endregion

        public void InitWithCalibration(IMercuryCalibration response)
        {
            // A null or mismatched calibration throws before any property changes. Otherwise all
            // six numbers come from the cast response, and GUID and TimeApplied come through the
            // interface.
            if (!(response is TmaCmdGetStageMotorCalResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO TMACmdSetPhaseCal!");
            }

            var responseCalibration = response as TmaCmdGetStageMotorCalResponse;

            Slope = responseCalibration.Slope;
            Offset = responseCalibration.Offset;
            Length1 = responseCalibration.Length1;
            Length2 = responseCalibration.Length2; 
            Length3 = responseCalibration.Length3;
            Scalefactor = responseCalibration.ScaleFactor;
            GUID = response.GUID;
            TimeApplied = response.TimeApplied;
        }

        public TMACmdSetStageMotorCal(IMercuryCalibration response = null)
        : base(0x06012024u, InstrumentCommandType.Action, "TMACmdSetStageMotorCal")
        {
            if (response != null)
            {
                InitWithCalibration(response);
            }
        }

        public Guid GUID { get; set; }
        public DateTime TimeApplied { get; set; }

        public double Slope { get; set; }
        public double Offset { get; set; }
        public double Length1
        {
            get { 
                return _length1;
            }
            set
            {
                _length1 = value; 
            }
        }

        public double Length2
        {
            get
            {
                return _length2;
            }
            set
            {
                _length2 = value;
            }
        }

        public double Length3
        {
            get
            {
                return _length3;
            }
            set
            {
                _length3 = value;
            }
        }

        public double Scalefactor
        {
            get
            {
                return _scaleFactor;
            }
            set
            {
                _scaleFactor = value;
            }
        }


        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Payload is 16 GUID bytes and an 8-byte Int64 time, then six doubles in the order
            // slope, offset, three lengths, scale factor. That makes 16 + 8 + 6 × 8 = 72 bytes.
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());
            writer.Write(Slope);
            writer.Write(Offset);
            writer.Write(Length1);
            writer.Write(Length2);
            writer.Write(Length3);
            writer.Write(Scalefactor);
        }

        public override string ToString()
        {
            return "TMACmdSetStageMotorCal";
        }

        /// <summary>
        /// Checks the type, then copies all six values plus the GUID and TimeApplied.
        /// </summary>
        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // For another type the as-cast gives null, which CheckParameter.ForAsFailure receives
            // before any property is read.
            TMACmdSetStageMotorCal other = o as TMACmdSetStageMotorCal;
            CheckParameter.ForAsFailure(other);
            GUID = other.GUID;
            TimeApplied = other.TimeApplied;
            Slope = other.Slope;
            Offset = other.Offset;
            Length1 = other.Length1;
            Length2 = other.Length2;
            Length3 = other.Length3;
            Scalefactor = other.Scalefactor;
        }

        public override object Clone()
        {
            // The parameterless construction starts from the field defaults, and CopyFrom then
            // overwrites every one of them.
            var myNew = new TMACmdSetStageMotorCal();
            myNew.CopyFrom(this);
            return myNew;
        }
    }
}
