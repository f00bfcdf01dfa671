using System;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    /// <summary>
    /// Implementation of ArGetMercuryResponse for getting the values set by sender from the instrument.
    /// </summary>
    public class ArGetInstValueSetBySenderResponse : ArGetMercuryResponse
    {
        #region Public Properties
        /// <summary>
        /// Current unit mode regardless of instrument settings.
        /// </summary>
        public int ValuesSet { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Implementation of IInstrumentMessage interface method ReadFromBinary.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            ValuesSet = reader.ReadInt32();
        }

        /// <summary>
        /// Overrides Object.ToString() method.
        /// </summary>
        public override string ToString()
        {
            return ValuesSet.ToString();
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method CopyFrom.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "o");
            ArGetInstValueSetBySenderResponse rhs = o as ArGetInstValueSetBySenderResponse;
            CheckParameter.ForAsFailure(rhs, "rhs");
            ValuesSet = rhs.ValuesSet;
        }

        /// <summary>
        /// Implementation of IInstrumentMessage interface method Clone.
        /// </summary>
        public override object Clone()
        {
            ArGetInstValueSetBySenderResponse clone = new ArGetInstValueSetBySenderResponse();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
