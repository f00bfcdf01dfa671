/*
 * Builds a text report of an ARES G2 instrument from resource templates, covering its identity
 * fields, firmware versions and calibration dates. BuildString replaces placeholder tags in the
 * main template, calling buildVersionString for the software table and buildCalString for the
 * calibration list. Both of those read their values from the instrument's ControlScalars. The
 * parallel arrays CalTDs and CalValid decide, through ValidCalTD, which calibration entries apply
 * to the current instrument type, and RefreshAll pulls just those entries from the server.
 */
using System;
using System.ComponentModel;
using System.Text;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2;
using TartScalarIds = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds;
using CalroVex.CommonComponents.Variables;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.TartUI.Options;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI
{
    public class InstrumentInfo
    {
        public IVariablesHandler VariablesHandler
        {
            get { return this.variablesHandler; }
        }

        private readonly AresG2Instrument ares;
        private readonly string template;
        private readonly IVariablesHandler variablesHandler;

        public InstrumentInfo(AresG2Instrument ares) : this(ares, Resources.InstrumentInformationAresG2Template)
        {
        }

        /// <summary>
        /// Each entry lines up by index with CalValid, so adding, removing or reordering an entry
        /// here needs the same change there; ValidCalTD and both calibration loops depend on it.
        /// </summary>
        public TocDef[] CalTDs = new TocDef[]
        {
            TocDef.InfoDateInstrumentCal,
            TocDef.InfoDateLamp,
            TocDef.InfoDateProcessCal,
            TocDef.InfoDateForceCal,
            TocDef.InfoDateForceCalSlope,
            TocDef.InfoDateForceCalSlopeNeg,
            TocDef.InfoDateForceCalErrorStack,
            TocDef.InfoDateMotorCalForce,
            TocDef.InfoDateMotorStiffness,
            TocDef.InfoDateSampleGCalOffset,
            TocDef.InfoDateSampleGCalSlope,
            TocDef.InfoDateNormalGCal,
            TocDef.InfoDateNormalGCalOffset,
            TocDef.InfoDateNormalGCalSlope,
            TocDef.InfoDateNormalGCalError,
            TocDef.InfoDateTMNTempCalOffset,
            TocDef.InfoDateTMNTempCalSlope,
            TocDef.InfoDateTMNTempCalError,
            TocDef.InfoDateChamberTempCalOffset,
            TocDef.InfoDateChamberTempCalSlope,
            TocDef.InfoDateChamberTempCalError,
            TocDef.InfoDateStepperCalLoadOffset,
            TocDef.InfoDateStepperCalLoadSlope,
            TocDef.InfoDateLowTampCalSlope,
            TocDef.InfoDateLowTampCalOffset,
            TocDef.InfoDateLowTampCalError,
            TocDef.InfoDateHighTampCalSlope
        };

        /// <summary>
        /// Bit masks of the instrument types each calibration applies to, using the bits set in
        /// ValidCalTD: 1 for Ares2, 2 for TriOne and 4 for HR. For example, 7 applies to all three,
        /// 6 to TriOne and HR, and 4 to HR only.
        /// </summary>
        private readonly int[] CalValid = new int[]
        {
            1,7,1,1,
            1,7,1,7,
            1,7,7,2,
            6,1,1,1,
            4,4,4,4,
            4,4,4,4,
            4,4,4
        };

        /// <summary>
        /// Scalar ids of the version entries listed in the software table, in the order they are
        /// printed.
        /// </summary>
        public Guid[] VersionIs = new Guid[]
        {
            TartScalarIds.AresDSPVer,
            TartScalarIds.AresCEVer,
            TartScalarIds.AresPwrVer,
            TartScalarIds.AresLinCodrVer,
            TartScalarIds.AresStepperVer,
            TartScalarIds.AresMotorVer,
            TartScalarIds.AresXducerPRTVer,
            TartScalarIds.AresPhaseFireVer,
            TartScalarIds.AresEnvVer,
            TartScalarIds.AresFCOVer,
            TartScalarIds.AresGPIBVer,
            TartScalarIds.InfoVerExtPrt10,
            TartScalarIds.InfoVerExtPrt11,
            TartScalarIds.InfoVerExtPrt12,
            TartScalarIds.InfoVerExtPrt13,
            TartScalarIds.InfoVerDmaIface14,
            TartScalarIds.InfoVerDmaPower15,
            TartScalarIds.InfoVerGca16,
            TartScalarIds.InfoVerSpare17
        };

        public InstrumentInfo(AresG2Instrument ares, string template)
        {
            this.ares = ares;
            this.template = template;
            // Assumes the app implements IVariablesApp; the handler supplies display names for the
            // version rows.
            this.variablesHandler = ((MainApp.App as IVariablesApp)).VariablesHandler;
        }

        [Localizable(false)]
        public string BuildString()
        {
            // The template holds escapes as the two characters backslash-n and backslash-t, which
            // are turned into a real newline and tab before the tags are replaced.
            string t = template.Replace(@"\n", "\n").Replace(@"\t", "\t");
            t = t.Replace("<INSTRUMENTTYPE>", this.ares.InstrumentTypeName);
            t = t.Replace("<DATE>", DateTime.Now.ToShortDateString());
            t = t.Replace("<SERIALNUMBER>", ares.ControlScalars[ScalarIds.InstrumentSerialNumber].GetString());
            t = t.Replace("<IPADDRESS>", ares.ConnectionPoint);
            t = t.Replace("<INSTRUMENTNAME>", ares.ControlScalars[ScalarIds.InstrumentName].GetString());
            t = t.Replace("<LOCATION>", ares.ControlScalars[ScalarIds.InstrumentLocation].GetString());
            t = t.Replace("<INSTRUMENTSOFTWARETABLE>", buildVersionString());
            t = t.Replace("<INSTRUMENTCALIBRATION>", buildCalString());
            return t;
        }

        public void RefreshAll()
        {
            // the optimal way to do this is to go through the list of TDs we need and then pull them in with TART.
            foreach (TocDef td in this.CalTDs)
            {
                // first check that a particular CalTD is valid for this Instrument
                if (this.ValidCalTD(td))
                {
                    // Each pull is waited on before the next one starts, so calibration entries
                    // are fetched one at a time, and only those that ValidCalTD accepts.
                    this.ares.SuperTart.PullObjectFromServer(td);
                    this.ares.SuperTart.WaitTx(td);
                }
            }
        }

        private string buildVersionString()
        {
            string temp = Resources.InstrumentInformationAresG2SWTemplate.Replace(@"\t", "\t");
            StringBuilder versionText = new StringBuilder();

            foreach (Guid id in VersionIs)
            {
                IVariableDisplay id2var = variablesHandler.GetVariable(id);
                string ver = ares.ControlScalars[id].GetString();

                // Only values starting with V are listed, so a version scalar holding anything
                // else adds no row. The row template gets the variable's display name as {0} and
                // the version as {1}.
                if (ver.StartsWith("V")) versionText.AppendLine(string.Format(temp, id2var.GetCurrentName(variablesHandler.VariablePreferences), ver));
            }
            return versionText.ToString();
        }

        private string buildCalString()
        {
            string temp = Resources.InstrumentInformationAresG2CalTemplate.Replace(@"\t", "\t");
            StringBuilder calText = new StringBuilder();

            foreach (TocDef td in CalTDs)
            {
                if (ValidCalTD(td))
                {
                    Guid id = TartScalar.toGuid(td);
                    // The date is stored as a long and turned into text by fromLongDT.
                    long utcCalDate = ares.ControlScalars[id].GetLong();
                    string calDateName = TartScalar.GetName(td);
                    // InfoDate has eight characters, so a name such as InfoDateLamp becomes Lamp.
                    if (calDateName.StartsWith("InfoDate")) calDateName = calDateName.Substring(8); // remove Info.Date to make name more readable
                    string id2Options = AresCalOptions.GetCalString(td);
                    calDateName = string.Format(Resources.InfoDateCalibration, id2Options, calDateName);
                    calText.AppendLine(string.Format(temp, calDateName, fromLongDT(utcCalDate)));
                }
            }

            return calText.ToString();
        }
        public bool ValidCalTD(TocDef td)
        {
            int ip = 0;
            // ip is the bit for the instrument type; any other type leaves it at 0, so every
            // lookup fails and no calibration is reported or refreshed.
            if (this.ares.InstrumentType == ResultsHandler.InstrumentGeneral.InstrumentType.Ares2) ip = 1;

            else if (this.ares.InstrumentType == ResultsHandler.InstrumentGeneral.InstrumentType.TriOne) ip = 2;

            else if (this.ares.InstrumentType == ResultsHandler.InstrumentGeneral.InstrumentType.HR) ip = 4;
            
            for (int c=0 ; c < CalTDs.Length; c++)
            {
                // For an Ares2 with a CalValid entry of 6, 6 & 1 = 0, so that entry is skipped; a
                // td that is not in CalTDs returns false.
                if (CalTDs[c] == td) return (CalValid[c] & ip) != 0;   
            }
            return false;
        }
        public static string fromLongDT(long dtl)
        {
            // The long is read as a Windows file time through DateTime.FromFileTime, which gives
            // local time. Zero prints Unknown, and values FromFileTime cannot convert, such as
            // negative ones, print Invalid Date.
            if (dtl == 0) return "Unknown";
            else
            {
                try
                {
                    System.DateTime dt = System.DateTime.FromFileTime(dtl);
                    return string.Format("{0} {1}", dt.ToShortDateString(), dt.ToShortTimeString());
                }
                catch (ArgumentOutOfRangeException)
                {
                    return "Invalid Date";
                }
            }
        }
    }
}
