/*
 * Adapts the generic gap check to the ARES-G2 instrument. The base checker is given the
 * instrument's stage-control bucket and the control-gap scalar. Taring sends a single stage
 * command. The settings step shows no form: it only tells geometries that support it to start from
 * the geometry gap.
 */
using System.Diagnostics;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    #region GapChecker
	public class AresG2GapChecker : GapChecker
	{
		/// <summary>
		/// The stage control is cast to IInstrControlBase so its Bucket can be handed to the base
		/// checker, together with the control-gap scalar id.
		/// </summary>
		public AresG2GapChecker(RheologyGeometry geometryToCheck, AresG2Instrument instrument)
            : base(geometryToCheck, instrument, ((IInstrControlBase)instrument.StageControl).Bucket, RheologyScalarIds.ControlGap)
		{
		}

        /// <summary>
        /// Geometries that are not ITartGeometry are left unchanged.
        /// </summary>
        private void setStartMode(GapStartModeDef startMode)
        {
            if (this.GeometryToCheck is ITartGeometry tartGeom)
                tartGeom.GapStartMode = startMode;
        }


		/**@brief Send the tare command to the instrument.
		 *
		 * @return true on if the command command successful. False otherwise.
		 */
		protected override bool TareGap()
		{
            Trace.WriteLine(" $$$$$$$$$$$$$$$$$$$$$$$$$$$$ TareGap");
            // Casts the base Instrument back to AresG2Instrument to reach its stage control.
            AresG2Instrument instrument = Instrument as AresG2Instrument;
            return instrument.StageControl.DoCmd(StageCommand.TareGap);
		}


        /**@brief display the show gap setting form 
         * 
         * @return DialogResult
         */
        public override bool ShowGapSettingForm()
        {
            Trace.WriteLine("ShowGapSettingForm");
            // Reports success every time, because no dialog is involved; the only effect is the
            // geometry's start mode.
            setStartMode(GapStartModeDef.GeomGap);
            return true;
        }

        #endregion

    }
}
