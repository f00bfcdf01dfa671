/*
 * Holds one slope and offset pair, plus a temperature offset, for the relation between the X and Y
 * variables named by their Guids.
 */
using System;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.Tzero
{
    
    
    
    public class SlopesOffsets
    {
        /// <summary>
        /// Slope defaults to 1 and both offsets to 0, so the two shorter constructors give an
        /// identity relation.
        /// </summary>
        public double Slope = 1;
        public double Offset;
        public double TempOffset;
        public Guid XVariable;
        public Guid YVariable;

        public SlopesOffsets()
        {
        }

        public SlopesOffsets(double slope, double offset, double tempOffset, Guid xVariable, Guid yVariable)
        {
            Slope = slope;
            Offset = offset;
            TempOffset = tempOffset;
            XVariable = xVariable;
            YVariable = yVariable;

        }

        public SlopesOffsets(Guid xVariable, Guid yVariable)
        {
            XVariable = xVariable;
            YVariable = yVariable;
        }
    }
}
