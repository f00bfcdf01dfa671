using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;

namespace CalroVex.InstrumentTriosMercuryTGA
{
    /// <summary>
    /// The Results File class for the Mercury TGA calibration analysis type. 
    /// </summary>
    public class ResultsFileMercuryTgaCalAnalysis: ResultsFileMercuryCalAnalysis
    {
        /// <summary>
        /// Initializes a new Mercury Cal File 
        /// </summary>
        public ResultsFileMercuryTgaCalAnalysis()
        {
            // The constructor sets the instrument type, so clones made through this constructor
            // carry the TGA type before any data is copied in.
            InstrumentType = InstrumentType.MercuryTGA;
        }

        /// <summary>
        /// Object Code for Results
        /// </summary>
        protected override short ObjectTypeId => 0x3533;

        /// <summary>
        /// Custom cloning code
        /// </summary>
        /// <returns>A duplicate of this object</returns>
        public override object Clone()
        {
            // Holding the lock on Key keeps the source from changing while its contents are copied
            // into the new instance.
            lock (Key)
            {
                // A new instance of this exact type is built so the clone keeps the TGA object
                // type id and instrument type.
                var rf = new ResultsFileMercuryTgaCalAnalysis();
                rf.CopyFrom(this);
                return rf;
            }
        }

        /// <summary>
        /// Custom cloning code that copies only the selected zones
        /// </summary>
        /// <param name="zoneIndices">The indices selected</param>
        /// <returns>A duplicate of this object holding the selected zones</returns>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                // Only the zones whose indices are listed are copied; the rest of the source is
                // left out of the duplicate.
                var rf = new ResultsFileMercuryTgaCalAnalysis();
                rf.CopyFromSelectedZones(this, zoneIndices);
                return rf;
            }
        }
    }
}
