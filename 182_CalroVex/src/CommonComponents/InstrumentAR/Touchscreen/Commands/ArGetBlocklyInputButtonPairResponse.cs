using System;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of ArGetMercuryResponse for getting the Blockly button pair selection from the instrument.
    /// </summary>
    public class ArGetBlocklyInputButtonPairResponse : ArGetMercuryResponse
    {
        #region Public Properties
        /// <summary>
        /// Active text for the block.
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// For testing.
        /// </summary>
        public int ReturnSelection { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Implementation of IInstrumentMessage interface method ReadFromBinary.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Only two Int32 values follow the header; the prompt strings are not echoed back.
            State = reader.ReadInt32();
            ReturnSelection = reader.ReadInt32();
        }

        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            // ReturnSelection is left out of this text.
            return State.ToString();
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method CopyFrom.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "o");
            ArGetBlocklyInputButtonPairResponse rhs = o as ArGetBlocklyInputButtonPairResponse;
            CheckParameter.ForAsFailure(rhs, "rhs");
            State = rhs.State;
            ReturnSelection = rhs.ReturnSelection;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            ArGetBlocklyInputButtonPairResponse clone = new ArGetBlocklyInputButtonPairResponse();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
