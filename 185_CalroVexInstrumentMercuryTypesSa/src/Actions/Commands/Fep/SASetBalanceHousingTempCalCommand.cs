/*
 * Defines the Action command that sends a balance housing temperature calibration: a new
 * identifier, the send time, and the measured and reference temperatures. WriteToBinary writes the
 * base fields and then this 32-byte payload. It generates the identifier and time as it writes, so
 * any values they held before a send are overwritten.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SASetBalanceHousingTempCalCommand :
        MercuryCommand
    {
        public Guid GUID { get; set; }
        public DateTime TimeApplied { get; set; }
        public float MeasureTemperature { get; set; }
        public float ReferenceTemperature { get; set; }

        public SASetBalanceHousingTempCalCommand()
            :base(
                 0x04016011u,
                 InstrumentCommandType.Action,
                 "SASetBalanceHousingTempCalCommand")
        {
        }

        #region Overridden Properties & Methods

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // A fresh Guid is made on every call. Writing the same command twice therefore sends
            // two different identifiers and leaves the last one in GUID.
            GUID = System.Guid.NewGuid();
            writer.Write(GUID.ToByteArray());

            // DateTime.Now is local time, and ToBinary keeps that Kind in the eight bytes it
            // writes.
            TimeApplied = DateTime.Now;
            writer.Write(TimeApplied.ToBinary());

            writer.Write(MeasureTemperature);
            writer.Write(ReferenceTemperature);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "";
        }
        
        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(Object o)
       {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            SASetBalanceHousingTempCalCommand that = o as SASetBalanceHousingTempCalCommand;
            CheckParameter.ForAsFailure(that, null);

            // GUID and TimeApplied are not copied, since WriteToBinary assigns both again on each
            // send.
            MeasureTemperature = that.MeasureTemperature;
            ReferenceTemperature = that.ReferenceTemperature;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SASetBalanceHousingTempCalCommand temp = new SASetBalanceHousingTempCalCommand();
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
