/*
 * Defines the Action command, code 0x0401800Fu, that starts a mass flow calibration. WriteToBinary
 * writes the base fields, then a new identifier, the send time, the test method and a float
 * verification criterion. It assigns GUID and TimeApplied during the write.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm.MassFlowCalibration
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SAStartMassFlowCalibrationCommand :
        MercuryCommand
    {
        public Guid GUID { get; set; }
        public DateTime TimeApplied { get; set; }
        public TestMethodEnum TestMethod { get; set; }

        public float VerificationCriteria { get; set; }

        public SAStartMassFlowCalibrationCommand()
            :base(
                 0x0401800Fu,
                 InstrumentCommandType.Action,
                 "SAStartMassFlowCalibrationCommand")
        {
        }

        #region Overridden Properties & Methods

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // Each write makes a new Guid and reads DateTime.Now. Any values set beforehand are
            // overwritten, and two sends differ.
            GUID = System.Guid.NewGuid();
            writer.Write(GUID.ToByteArray());

            TimeApplied = DateTime.Now;
            writer.Write(TimeApplied.ToBinary());

            // The enum is cast to uint, so four bytes are written. The payload after the base
            // fields is 16 + 8 + 4 + 4 = 32 bytes.
            writer.Write((uint)TestMethod);
            writer.Write(VerificationCriteria);
            

        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "SAStartMassFlowCalibrationCommand";
        }
        
        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(Object o)
       {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            SAStartMassFlowCalibrationCommand that = o as SAStartMassFlowCalibrationCommand;
            CheckParameter.ForAsFailure(that, null);
            // GUID and TimeApplied are left out because WriteToBinary sets them on every send.
            TestMethod = that.TestMethod;
            VerificationCriteria = that.VerificationCriteria;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SAStartMassFlowCalibrationCommand temp = new SAStartMassFlowCalibrationCommand();
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
