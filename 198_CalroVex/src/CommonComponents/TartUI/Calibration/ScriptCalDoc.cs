/*
 * Base for calibration documents that run a named script. Subclasses supply ScriptName and may
 * override PromptStr and checkGeometry, and the helpers classify the connected instrument. Ares is
 * read from DocMgr on every access. IsAres, IsRSA and IsDMA compare the same InstrumentType, so at
 * most one is true, and all are false when no AresG2Instrument is attached.
 */
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    /// <summary>
    /// Base class for Scripted Cal Docs. At a minimum, classes based off of this should provide
    /// Types, Title, Description and ScriptName
    /// </summary>
    public abstract class ScriptCalDoc : TartCalBaseDoc
    {
        #region public properties

        public abstract string ScriptName { get; }
        /// <summary>
        /// Accepts any geometry by default; subclasses return false to reject one.
        /// </summary>
        public virtual bool checkGeometry()
        {
            return true;
        }

        public virtual string PromptStr
        { get { return ""; } }
        #endregion

        #region utility
        /// <summary>
        /// Null when DocMgr is null or its instrument is not an AresG2Instrument.
        /// </summary>
        protected AresG2Instrument Ares
        { get { return DocMgr?.Instrument as AresG2Instrument; } }

        protected bool IsAres
        { get { return Ares != null && Ares.InstrumentType == InstrumentType.AresG2; } }

        protected bool IsRSA
        { get { return Ares != null && Ares.InstrumentType == InstrumentType.RSAG2; } }

        protected bool IsDMA
        {
            get
            {
                return Ares != null && Ares.InstrumentType == InstrumentType.DMA;
            }
        }

        protected bool IsRSADMA
        { get { return IsRSA || IsDMA; } }

        protected string buildTitle(string rootTitle)
        {
            // Needs a non-null Ares. Example: type name "X" and root "Y" give "X : Y".
            string s = Ares.InstrumentTypeName + " : " + rootTitle;
            return s;
        }
        #endregion

        public override string ToString()
        {
            var ret = base.ToString();
            // Adds the prompt on one new line, then the script name and CalTD on another, after
            // the base text.
            ret += "\nPrompt: " + PromptStr + "\n Script: " + ScriptName + " TocDef: " + CalTD;
            return ret;
        }
    }
}
