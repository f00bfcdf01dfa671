using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;

namespace CalroVex.CommonComponents.InstrumentAR.GeometrySupport
{
    /// <summary> An AR geometry gap wrapper. </summary>
    /// <seealso cref="GeometryGapWrapper"/>
    internal class ArGeometryGapWrapper : GeometryGapWrapper
    {
        /// <summary> Initializes a new instance of the <see cref="ArGeometryGapWrapper"/> class. </summary>
        /// <param name="instrument"> The instrument. </param>
        public ArGeometryGapWrapper(ArInstrument instrument)
            : base(instrument)
        {
        }

        /// <summary> Value indicating if the gap state is known. </summary>
        /// <value> <c>true</c> if known, <c>false</c> if not. </value>
        public override bool IsValid
        {
            get
            {
                // Valid needs both a current geometry and a non-NaN gap from the instrument's gap
                // control.
                double gap = GapToUse;
                return CurrentGeometry != null && !double.IsNaN(gap);
            }
        }

        /// <summary> Gets the gap to use for conversion purposes. </summary>
        /// <value> The instrument gap. </value>
        public override double GapToUse
        {
            get
            {
                var instrument = Instrument as ArInstrument;
                CheckParameter.ForNull(instrument, null);
                // With no AR instrument the gap is NaN, which makes IsValid false.
                return instrument?.GapControl.CurrentGap.GapForConversion ?? double.NaN;
            }
        }

        /// <summary> Unique identifier for the strain constant. </summary>
        /// <value> The strain constant id. </value>
        public override Guid StrainConstantId
        {
            get
            {
                var instrument = Instrument as ArInstrument;
                CheckParameter.ForNull(instrument, null);
                // Linear geometries convert with the linear strain constant; otherwise the base id
                // is used.
                return instrument != null && instrument.IsLinearGeometry ? RheologyScalarIds.LinearStrainConstant : base.StrainConstantId;
            }
        }
    }
}
