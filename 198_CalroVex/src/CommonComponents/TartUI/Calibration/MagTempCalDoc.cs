/*
 * Describes the magnet temperature calibration run by the script "MagTempCal". It has a
 * DMA-specific header and prompt and reports TocDef.DATA_PROD_6 as CalTD. Before a run,
 * checkGeometry inspects the correction stored under TocDef.ADV_7. In Calibrate mode a nonzero
 * value is reset to zero and pushed to the server; in Validate mode it is left in place.
 */
using System.ComponentModel;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class MagTempCalDoc : ScriptCalDoc
    {
        #region ICalDoc implementation

        /// <summary>
        /// Defaults to Calibrate, the enum's zero value, until a caller sets it; checkGeometry is
        /// the only reader here.
        /// </summary>
        public MagTempCalMode CalMode { get; set; }


        public override AresCalDocType CalType => AresCalDocType.MagTemp;

        public override string Title => (Resources.RSAMagCalShortTitle);

        public override string Description => Resources.RSAMagCalDescription;

        /// <summary>
        /// DMA instruments get the DMA title. Every other case, including no instrument, uses the
        /// RSA one.
        /// </summary>
        public override string Header => (instrumentPrefixTitle(IsDMA? Resources.DMAMagCalTitle : Resources.RSAMagCalTitle));

        [Localizable(false)]
        public override string ScriptName => "MagTempCal";

        public override string PromptStr
        {
            get { return (IsDMA? Resources.DMAMagCalPrompt1 : Resources.RSAMagCalPrompt1); }
        }
        #endregion

        public override TocDef CalTD => TocDef.DATA_PROD_6;

        public override bool checkGeometry()
        {
            // Example: in Calibrate mode with ADV_7 at 0.5 the value is cleared to 0. Validate
            // mode, or a value that is already 0, leaves it untouched.
            if (CalMode == MagTempCalMode.Calibrate && HasCorrection)
            {
                clearCorrection();
            }
            // The base returns true, so this override never rejects a geometry.
            return base.checkGeometry();
        }//CheckGeometry

        /// <summary>
        /// return true if a correction value is already set on the instrument
        /// </summary>
        public bool HasCorrection
        {
            get
            {
                // Casts Ares to TartInstrumentBase and the dictionary entry to SuperValue; either
                // cast throws if the type differs. Any nonzero value, negative included, counts as
                // a correction.
                double correction=((SuperValue)((TartInstrumentBase) Ares).SuperTart.TartDic.GetTV(TocDef.ADV_7)).GetFloat();
                Trace.WriteLine("HasCorrection returns: "+(correction!=0));
                return correction != 0;
            }
        }

        private void  clearCorrection()
        {
            // The local value is set before the push, so the server receives the zero.
            Ares.SuperTart.SetObject(TocDef.ADV_7,0f);
            Ares.SuperTart.PushObjectToServer(TocDef.ADV_7);
        }
        public enum MagTempCalMode
        {
            Calibrate = 0,
            Validate = 1
        };
    }
}
