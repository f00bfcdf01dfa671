/*
 * Describes the restore calibration entry that runs the script "UnCal". It has a bare title, a
 * prefixed header, a fixed prompt and gears icons, and keeps the inherited geometry check and
 * CalTD.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.TartUI.Properties;
using System.Drawing;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class UndoCalModeDoc : ScriptCalDoc
    {
        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.UndoCal;

        /// <summary>
        /// Unlike Header, the title is not passed through instrumentPrefixTitle.
        /// </summary>
        public override string Title => (Resources.AresCalRestoreShortTitle);

        public override string Description => Resources.AresCalRestoreDesc;

        public override string Header => (instrumentPrefixTitle(Resources.AresCalRestoreTitle));

        /// <summary>
        /// Static large gears image shared with Image32; Image16 uses the small one.
        /// </summary>
        public static Image DocumentImage
        {
            get { return Resources.gears_large; }
        }

        public override Image Image32 => DocumentImage;

        public override Image Image16 => Resources.gears;

        /// <summary>
        /// A script identifier rather than display text, so it is marked not localizable.
        /// </summary>
        [Localizable(false)]
        public override string ScriptName => "UnCal";

        public override string PromptStr
        {
            get { return (Resources.AresCalRestorePrompt); }
        }
        #endregion

    }
}
