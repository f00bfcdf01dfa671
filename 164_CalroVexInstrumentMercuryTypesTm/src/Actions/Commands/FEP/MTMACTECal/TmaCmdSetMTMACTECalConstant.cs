/*
 * Builds the action command that sends an MTMACTE calibration constant, with its GUID and applied
 * time, to the instrument. The values come either from a TmaCmdGetMTMACTECalConstantResponse
 * through InitWithCalibration, or from the properties set directly. The constructor calls
 * InitWithCalibration only when a calibration is passed. WriteToBinary then appends the three
 * values after the base output.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.MTMACTECal
{
    public class TmaCmdSetMTMACTECalConstant : MercuryCommand
        , IMercuryCalibrationCommand
    {
        #region Properties
        public Guid GUID { get; set; }
        public double MTMACTEConstant { get; set; }
        public DateTime TimeApplied { get; set; }
        #endregion

        #region Constructor

        public TmaCmdSetMTMACTECalConstant(IMercuryCalibration response = null)
        : base(0x06012030u, InstrumentCommandType.Action, "TmaCmdSetMTMACTECalConstant")
        {
            if (response != null)
            {
                InitWithCalibration(response);
            }
        }

        #endregion

        #region Methoda

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // Same order and sizes that the response reads: 16 GUID bytes, the Int64 form of
            // TimeApplied, then the double. A stored calibration can therefore be sent back
            // unchanged.
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());
            writer.Write(MTMACTEConstant);
        }
        public override string ToString()
        {
            return "TmaCmdSetMTMACTECalConstant";
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TmaCmdSetMTMACTECalConstant other = o as TmaCmdSetMTMACTECalConstant;
            CheckParameter.ForAsFailure(other);
            GUID = other.GUID;
            TimeApplied = other.TimeApplied;
            MTMACTEConstant = other.MTMACTEConstant;
        }

        public override object Clone()
        {
            var myNew = new TmaCmdSetMTMACTECalConstant();
            myNew.CopyFrom(this);
            return myNew;
        }
        #endregion

        #region IMercuryCalibrationCommand

        public void InitWithCalibration(IMercuryCalibration response)
        {
            // A null or any other calibration type fails the is-check and throws before any
            // property changes. GUID and TimeApplied come through the interface, while the
            // constant needs the cast.
            if (!(response is TmaCmdGetMTMACTECalConstantResponse))
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO TmaCmdGetMTMACTECalConstantResponse COMMAND!");
            }

            var responseCalibration = response as TmaCmdGetMTMACTECalConstantResponse;
            GUID = response.GUID;
            MTMACTEConstant = responseCalibration.MTMACTEConstant;
            TimeApplied = response.TimeApplied;
        }
        #endregion
    }
}
