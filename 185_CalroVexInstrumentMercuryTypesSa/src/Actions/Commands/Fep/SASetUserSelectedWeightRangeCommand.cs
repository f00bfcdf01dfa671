/*
 * Defines the Action command, code 0x04016014u, that sends two unsigned 32-bit values,
 * AutoRangeEnable then RangeType. It writes them in the order SAGetUserSelectedWeightRangeResponse
 * reads them, and CopyFrom and Clone copy both.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SASetUserSelectedWeightRangeCommand :
        MercuryCommand
    {
        public uint AutoRangeEnable { get; set; }
        public uint RangeType { get; set; }

        public SASetUserSelectedWeightRangeCommand()
            :base(0x04016014u, InstrumentCommandType.Action, "SASetUserSelectedWeightRangeCommand")
        {
        }

        #region Overridden Properties & Methods
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // This writes eight bytes in all, four per uint, and no base fields. AutoRangeEnable
            // must stay first.
            writer.Write(AutoRangeEnable);
            writer.Write(RangeType);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
       public override string ToString()
        {
            // No separator comes before "Range type". For example, 1 and 3 give "Auto range enable
            // = 1Range type = 3".
            return "Auto range enable = " + AutoRangeEnable.ToString() + 
                "Range type = " + RangeType.ToString();
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(Object o)
       {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            SASetUserSelectedWeightRangeCommand that = o as SASetUserSelectedWeightRangeCommand;
            CheckParameter.ForAsFailure(that, null);
            AutoRangeEnable = that.AutoRangeEnable;
            RangeType = that.RangeType;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            SASetUserSelectedWeightRangeCommand temp = new SASetUserSelectedWeightRangeCommand();
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
