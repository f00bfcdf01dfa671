/*
 * Adjusts the inherited rheology sample parameters for DMA use. Both overridden flags answer false
 * to the base class's IncludeAdvanced and IncludeSampleProperties queries, and the constructor
 * adds nothing beyond the base constructor.
 */
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class DMASampleParameters : RheologyFileSampleParameters
    {
        #region Standard GlassWindowSample Instrument Properties

        protected override bool IncludeAdvanced
        {
            get { return false; }
        }

        protected override bool IncludeSampleProperties
        {
            get { return false; }
        }

        #endregion

        #region Constructor

        public DMASampleParameters() : base()
        {
 
        }

        #endregion
    }
}
