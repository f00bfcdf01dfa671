using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2;
using DMACommand = CalroVex.CommonComponents.InstrumentAresG2.DMACommand;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
	// TART doc with run state methods
	/// <summary>
	/// Calibration document that captures event for starting and 
	/// stopping TART-based sequences
	/// Sets the DMA LCD status only for DMA instruments
	/// </summary>
	/// <seealso cref="TartCalBaseDoc" />
	public class TartCalDocEx : TartCalBaseDoc
	{
		public	TartCalDocEx() : base()	{ }

        /// <summary>
        /// Indicates the current instrument is a DMA
        /// </summary>
        public bool IsDMA
        {
            get { return TartInstr != null && TartInstr.InstrumentType == InstrumentType.DMA; }
        }

        /// <summary>
        /// Sets the Document State and, for a DMA, shows the
        /// running or ready state on the instrument LCD
        /// </summary>
        public override CalDocRunState DocState
        {
            set
            {
                // The base setter runs first because it updates IsCalibrating, which the LCD
                // status below reads.
                base.DocState = value;

                // Only a DMA has a front-panel LCD to set. The status is written on every set,
                // even when the base state did not change.
                if (IsDMA)
                    DMAControl.LCDStatus = IsCalibrating ? 
                        DMACommand.DMAStatus.Running : DMACommand.DMAStatus.Idle;
            }
		}
        /// <summary>
        /// The cast assumes the instrument is an AresG2Instrument; with any other type or no
        /// instrument this throws.
        /// </summary>
        DMACommand.IDMAControl DMAControl
		{
			get { return (TartInstr as AresG2Instrument).DMAControl ; }
		}
	}
}
