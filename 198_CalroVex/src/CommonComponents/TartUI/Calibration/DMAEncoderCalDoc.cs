/*
 * Supplies the fixed metadata a script-based calibration document needs for the DMA encoder
 * calibration. That metadata is its calibration type, resource-backed titles and prompt, gear
 * icons, and the name of the script to run. Every value is a constant or a resource lookup, so
 * nothing differs between instances.
 */
using System.Text;
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.ComponentModel;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    /// <summary>
    /// Implements the CalDoc for the DMA Encoder and related calibration
    /// </summary>
    public class DMAEncoderCalDoc : ScriptCalDoc
    {
        #region Abstract Method Required Properties
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.DMAEncoderCal; }
        }
        public override string Title 
        {
            get
            {
                return Properties.Resources.DMAEncoderCalShortTitle;
            }
        }
        public override string Description
        {
            get
            {
                return Properties.Resources.DMAEncoderCalDesc;
            }
        }
        public override string Header
        {
            get
            {
                // The header goes through the inherited instrumentPrefixTitle so it names the
                // instrument, while the short Title stays unprefixed.
                return instrumentPrefixTitle(Properties.Resources.DMAEncoderCalTitle);
            }
        }

        public static Image DocumentImage
        {
            get { return Properties.Resources.gears_large; }
        }

        public override Image Image32
        {
            get { return DocumentImage; }
        }

        public override Image Image16
        {
            get { return Properties.Resources.gears; }
        }

        /// <summary>
        /// Localizable(false) keeps the script name out of translation, since it is a fixed key,
        /// unlike the resource-driven text around it.
        /// </summary>
        [Localizable(false)]
        public override string ScriptName
        {
            get { return "DMAEncoder"; }
        }

        public override string PromptStr
        {
            get
            {
                return Properties.Resources.DMAEncoderCalPrompt; 
            }
        }
        #endregion

        public DMAEncoderCalDoc() : base() { }
    }
}
