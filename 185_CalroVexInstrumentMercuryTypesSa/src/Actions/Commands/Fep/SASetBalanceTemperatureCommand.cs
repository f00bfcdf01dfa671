/*
 * Defines the Action command, code 0x04016010u, that carries one float Temperature. WriteToBinary
 * puts only that value on the stream, and CopyFrom and Clone carry it across.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SASetBalanceTemperatureCommand :
        MercuryCommand
    {
        public float Temperature { get; set; }

        public SASetBalanceTemperatureCommand()
            :base(0x04016010u, InstrumentCommandType.Action, "SASetBalanceTemperatureCommand")
        {
        }
        #region Overridden Properties & Methods
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // This override writes just the four bytes of Temperature. No base.WriteToBinary call
            // comes before it, so base fields are not part of what this method writes.
            writer.Write(Temperature);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
       public override string ToString()
        {
            // Uses the current culture, so 21.5 may print as 21,5.
            return "Balance Temperature = " + Temperature.ToString();
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(Object o)
       {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            SASetBalanceTemperatureCommand that = o as SASetBalanceTemperatureCommand;
            CheckParameter.ForAsFailure(that, null);

            Temperature = that.Temperature;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Clone always returns this exact type, filled by CopyFrom.
            SASetBalanceTemperatureCommand temp = new SASetBalanceTemperatureCommand();
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
