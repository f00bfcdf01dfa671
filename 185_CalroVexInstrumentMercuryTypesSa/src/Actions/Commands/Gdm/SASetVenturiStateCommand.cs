/*
 * Defines the Action command, code 0x04018012u, that sends one unsigned 32-bit State value.
 * WriteToBinary writes just those four bytes, and CopyFrom and Clone copy State.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to collect more details before deciding what to do.")]
    public class SASetVenturiStateCommand :
        MercuryCommand
    {
        public uint State { get; set; }

        public SASetVenturiStateCommand()
            :base(0x04018012u, InstrumentCommandType.Action, "SASetVenturiStateCommand")
        {
        }
        #region Overridden Properties & Methods
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // This override writes no base fields, only State as four little-endian bytes. For
            // example, 1 is written as 01 00 00 00.
            writer.Write(State);
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
       public override string ToString()
        {
            // For example, State 2 gives "Venturi State = 2".
            return "Venturi State = " + State.ToString();
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(Object o)
       {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            SASetVenturiStateCommand that = o as SASetVenturiStateCommand;
            CheckParameter.ForAsFailure(that, null);

            State = that.State;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Clone always returns this exact type, with State copied by CopyFrom.
            SASetVenturiStateCommand temp = new SASetVenturiStateCommand();
            temp.CopyFrom(this);

            return temp;
        }
        #endregion

    }
}
