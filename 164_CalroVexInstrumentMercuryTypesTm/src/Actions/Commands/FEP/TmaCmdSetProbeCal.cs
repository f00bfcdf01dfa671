/*
 * Builds the command that writes probe calibration values to the instrument. InitWithCalibration
 * takes the GUID, applied time and three regression coefficients from a probe calibration
 * response. AutoCellConstant, ProbeCompliance and ProbeType are set by the caller. WriteToBinary
 * lays all eight values out in a fixed order, and CopyFrom and Clone copy every one of them.
 */
using System;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// Sets the probe calibration values
    /// </summary>
    public class TmaCmdSetProbeCal : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        #region IMercuryCalibrationCommand Implementation

        /// <summary>
        /// Init values from calibration
        /// </summary>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            if (!(response is TmaCmdGetProbeCalResponse))
            {
                // Any other calibration type is rejected before a field is touched, so a failed
                // call leaves the command as it was.
                throw new ArgumentException("WRONG CALIBRATION PASSED TO TmaCmdSetProbeCal!");
            }

            var cRes = response as TmaCmdGetProbeCalResponse;
            GUID = response.GUID;
            TimeApplied = response.TimeApplied;
            // Only the three coefficients come from the response; AutoCellConstant,
            // ProbeCompliance and ProbeType keep whatever they held before.
            RegressionCoeff1 = cRes.Coeff1;
            RegressionCoeff2 = cRes.Coeff2;
            RegressionCoeff3 = cRes.Coeff3;
        }

        #endregion

        /// <summary>
        /// The hex text parses to 0x0601201A, the id passed to the base command. Values from a
        /// calibration are loaded through InitWithCalibration.
        /// </summary>
        public TmaCmdSetProbeCal(IMercuryCalibration response = null)
            : base(uint.Parse("0601201A", System.Globalization.NumberStyles.AllowHexSpecifier), InstrumentCommandType.Action, typeof(TmaCmdSetProbeCal).Name)
        {
        }

        #region ISupportTimeApplied Implementation

        /// <summary>
        /// see <see cref="ISupportTimeApplied"/>
        /// </summary>
        public Guid GUID { get; set; }

        /// <summary>
        /// see <see cref="ISupportTimeApplied"/>
        /// </summary>
        public DateTime TimeApplied { get; set; }

        #endregion

        public double AutoCellConstant { get; set; }

        public double ProbeCompliance { get; set; }
        public int ProbeType { get; set; }
        public double RegressionCoeff1 { get; set; }
        public double RegressionCoeff2 { get; set; }
        public double RegressionCoeff3 { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The payload is 16 GUID bytes, then TimeApplied as an 8-byte Int64 from
            // DateTime.ToBinary, AutoCellConstant and ProbeCompliance as 8-byte doubles, ProbeType
            // as a 4-byte int and the three coefficients as doubles, which makes 68 bytes in all.
            writer.Write(GUID.ToByteArray());
            writer.Write(TimeApplied.ToBinary());
            writer.Write(AutoCellConstant);
            writer.Write(ProbeCompliance);
            writer.Write(ProbeType);
            writer.Write(RegressionCoeff1);
            writer.Write(RegressionCoeff2);
            writer.Write(RegressionCoeff3);
        }

        public override string ToString()
        {
            return typeof(TmaCmdSetProbeCal).Name;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var cmd = o as TmaCmdSetProbeCal;
            CheckParameter.ForAsFailure(cmd);
            GUID = cmd.GUID;
            TimeApplied = cmd.TimeApplied;
            AutoCellConstant = cmd.AutoCellConstant;
            ProbeCompliance = cmd.ProbeCompliance;
            ProbeType = cmd.ProbeType;
            RegressionCoeff1 = cmd.RegressionCoeff1;
            RegressionCoeff2 = cmd.RegressionCoeff2;
            RegressionCoeff3 = cmd.RegressionCoeff3;
        }

        public override object Clone()
        {
            // Null is passed, so the copy starts empty and every value comes from CopyFrom.
            var copy = new TmaCmdSetProbeCal(null);

            copy.CopyFrom(this);

            return copy;
        }
    }
}
