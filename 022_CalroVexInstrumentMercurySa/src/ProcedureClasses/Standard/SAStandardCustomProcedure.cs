/*
 * Declares a standard procedure type with no constructor, so this class adds no segments or signal
 * ids of its own. It only reports that it is not a calibration and gives the Standard template
 * type.
 */
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;

namespace CalroVex.InstrumentMercurySa.ProcedureClasses.Standard
{
    /// <summary>
    /// With no access modifier, this class is internal to its assembly.
    /// </summary>
    class SAStandardCustomProcedure : SACmdSetProcedureAction
    {
        #region -- IMercuryProcedure --

        public override bool IsCalibration { get { return false; } }

        /// <summary>
        /// Customer type of procedure
        /// </summary>
        public override Thermal.Mercury.InstrumentSupport.MercuryProcedureType TemplateType
        {
            get { return Thermal.Mercury.InstrumentSupport.MercuryProcedureType.Standard; }
        }

        #endregion
    }
}
