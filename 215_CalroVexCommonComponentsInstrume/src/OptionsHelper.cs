/*
 * Builds a text record of an instrument's option scalars and stores it in a dedicated scalar of a
 * results file. It also decides whether a scalar counts as an option and registers new scalars.
 * BuildOptionText formats every scalar in the options main bucket through FormatScalar, one line
 * each, and writes the joined text into OptionTDBSave. FormatScalar chooses a text form from the
 * storage type and tags the line with the scalar's TocDef number when one exists. Unsigned 64-bit
 * values whose TocDef is in the date list are shown as local date and time by formatULong.
 * IsValidScalar and AppendScalar are static and do not use the date list.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    using CommonComponents.General;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CommonComponents.Variables;

    using AresLink.TartDBWrapper;
    using AresLink.Toc09Def;

    using CalroVex.Utils;

    public class OptionsHelper
    {
        /// <summary>
        /// Lookup list that formatULong checks to decide whether a ULong value is a file-time date.
        /// The constructor replaces this empty initial list with a copy of tdInfoDate.
        /// </summary>
        private readonly List<TocDef> tdInfoDateList = new List<TocDef>();
        /// <summary>
        /// Only scalars stored as ULong reach formatULong, so an entry here changes output only for
        /// ULong values. All other TocDefs print as hex.
        /// </summary>
        private readonly TocDef[] tdInfoDate = new TocDef[] {
            TocDef.TOCD_DIGIOPTION_MST_SN,                                        // 0x19d0    6560  "Board ID"
            TocDef.TOCD_DIGIOPTION_MCPU_LASTBOOT_DATE,                            // 0x19d7    6567  "Basic Board Last BootDate"
            TocDef.TOCD_DIGIOPTION_AMPCONFIG,                                     // 0x19d2    6562  "Amp Configure"
            TocDef.TOCD_DIGIOPTION_HARDWAREID,                                    // 0x19d1    6561  "Board Hardware ID"
            TocDef.TOCD_DIGIOPTION_ACMODULE,                                      // 0x19d3    6563  "AC Module (deprecated)"
            TocDef.TOCD_DIGIOPTION_TRANSDUCERID0,                                 // 0x19d5    6565  "Type-A Transducer ID"
            TocDef.TOCD_DIGIOPTION_TRANSDUCERMODEL_ID,                            // 0x19d4    6564  "Type-A Transducer Model"
            TocDef.TOCD_DIGIOPTION_TRANSDUCERID1,                                 // 0x19d6    6566  "Type-B Transducer ID"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_GEOMETRY_TYPE,                     // 0x19d8    6568  "Type-A Geometry Config"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER1_GEOMETRY_TYPE,                     // 0x19d9    6569  "Type-B Geometry Config"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_PRESSURE_FLAG,                     // 0x19da    6570  "Type-A Pressure Config"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER1_PRESSURE_FLAG,                     // 0x19db    6571  "Type-B Pressure Config"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ENVIRONMENTAL_CHAMBER,             // 0x19dc    6572  "Type-A Temp Module"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER1_ENVIRONMENTAL_CHAMBER,             // 0x19dd    6573  "Type-B Temp Module"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_TOROQUE,                           // 0x19de    6574  "STF-A Torque"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_FORCE,                             // 0x19df    6575  "STF-A Force"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ROM_FW_SERIAL_NO,                  // 0x19e0    6576  "STF-A fw Serial Number"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ROM_HW_SERIAL_NO0,                 // 0x19e1    6577  "SFT-A hw Serial No"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ROM_HW_SERIAL_NO1,                 // 0x19e2    6578  "STF-B hw Serial No"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ROM_BOARD_BOOT_COUNT,              // 0x19e3    6579  "STF-A Boot Count"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ROM_BOARD_BOOT_CALENDAR_TIME,      // 0x19e4    6580  "STF-A Last Boot Date"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ROM_BOARD_TEMPSENSOR_P2_COEF_ZERO, // 0x19e5    6581  "STF-A Temp Sensor Config"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ROM_BOARD_TEMPSENSOR_P2_COEF_ONE,  // 0x19e6    6582  "STF-A Temp Sensor Model"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ROM_BOARD_PRESSURE_P3_COEF_TWO,    // 0x19e7    6583  "STF-A Pressure Sensor Model"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ROM_BOARD_PRESSURE_P3_COEF_THREE,  // 0x19e8    6584  "STF-A Pressure Sensor Config"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ROM_FW_TARGET_CALENDAR_TIME,       // 0x19e9    6585  "STF-A Fw Date"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ROM_BOARD_HARDWARE_ID,             // 0x19ea    6586  "STF-A hw ID"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ROM_IF_VERSION,                    // 0x19eb    6587  "STF-A Interface Version"
            TocDef.TOCD_DIGIOPTION_TRANSDUCER0_ROM_BOARD_PRODUCT_ID               // 0x19EC    6588  "STF-A Product ID"
        };

        public OptionsHelper()
        {
            // Copies the array so that formatULong can use List.Contains on it.
            this.tdInfoDateList = new List<TocDef>(this.tdInfoDate);
        }

        /// <summary>
        /// Does nothing when the results file does not implement IHasOptions. Each scalar adds one
        /// newline-terminated line to the text.
        /// </summary>
        public void BuildOptionText(ResultsFile rf)
        {
            IHasOptions ihoResults = rf as IHasOptions;
            if (ihoResults != null)
            {
                // Disposing the transaction at the end of the using block happens even if
                // formatting or SetValue throws.
                using (Transaction tr = Transaction.On(rf))
                {
                    StringBuilder optsText = new StringBuilder();
                    ScalarBucket optsBucket = ihoResults.Options.ScalarPool.MainBucket;
                    // The capture scalar is added only after this loop. A freshly created one
                    // therefore does not appear in its own text.
                    foreach (Scalar s in optsBucket)
                        optsText.AppendLine(this.FormatScalar(s));

                    // set possibly new scalar for instrument options capture
                    if (!optsBucket.Contains(TartScalarIds.OptionTDBSave))
                        optsBucket.Add(TartScalarIds.OptionTDBSave);

                    // Overwrites any earlier capture with the full new text.
                    optsBucket[TartScalarIds.OptionTDBSave].SetValue(optsText.ToString());
                }
            }
        }

        /// <summary>
        /// Produces "name = value", or "name[n] = value" where n is the integer value of the
        /// matching TocDef. For example, an Int scalar named Gap holding 5 with no TocDef gives
        /// "Gap = 5". A scalar with no definition is named "Undefined(guid)".
        /// </summary>
        public string FormatScalar(Scalar s)
        {
            ScalarDefinition sd = ScalarManager2.Instance.GetScalarDefinition(s.Id);
            string varName = (sd == null) ? "Undefined(" + s.Id.ToString() + ")" : sd.Name;

            // find TartDB equiv to scalar
            TocDef td = TartScalar.toTocDef(s.Id);

            string sOut;
            switch (s.StorageType)
            {
                case ValueStorageType.Int:
                    sOut = s.GetInt().ToString();
                    break;
                // Suffixes mark the width: "L" for long and "s" for short. Unsigned values print
                // in hex, so a UShort of 255 becomes "0xFFs".
                case ValueStorageType.Long:
                    sOut = s.GetLong().ToString() + "L";
                    break;
                case ValueStorageType.Short:
                    sOut = s.GetShort().ToString() + "s";
                    break;
                case ValueStorageType.UInt:
                    sOut = "0x" + s.GetUInt().ToString("X");
                    break;
                case ValueStorageType.ULong:
                    sOut = this.formatULong(s.GetULong(), td);
                    break;
                case ValueStorageType.UShort:
                    sOut = "0x" + s.GetUShort().ToString("X") + "s";
                    break;
                case ValueStorageType.Float:
                case ValueStorageType.Double:
                    // List values are each followed by '|'. For example, 1.5 and 2 give "1.5|2|".
                    // AppendFormat has no format provider here, so these use the current culture.
                    // A single value uses the invariant culture.
                    if (s.IsList)
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < s.Count; i++)
                            sb.AppendFormat("{0}|", s.GetDouble(i));
                        sOut = sb.ToString();
                    }
                    else
                        sOut = s.GetNumericValue().ToString(CultureInfo.InvariantCulture);
                    break;
                // String and any other storage types fall back to GetString.
                default:
                    sOut = s.GetString();
                    break;
            }

            // TOCD_INVALID means the scalar has no TartDB counterpart, so no bracketed number is
            // added.
            if (td == TocDef.TOCD_INVALID)
                return varName + " = " + sOut;
            else
                return varName + "[" + ((int)td).ToString() + "] = " + sOut;
        }

        /// <summary>
        /// Returns true when the running app exposes no AresG2 instrument, which accepts every
        /// scalar. Otherwise it needs both a variable for the scalar's VariableId and a scalar
        /// definition, and then defers to the instrument's IsOptionScalar.
        /// </summary>
        public static bool IsValidScalar(Scalar s)
        {
            IHasInstrument ihInstr = MainApp.App as IHasInstrument;
            AresG2Instrument instr = null;

            if (ihInstr != null)
                instr = ihInstr.Instrument as AresG2Instrument;

            if (instr == null)
                return true;

            Variable var = VariablesManager.Instance.FindVariable(s.VariableId);
            ScalarDefinition sd = ScalarManager2.Instance.GetScalarDefinition(s.Id);
            if (sd != null && var != null && instr != null)
                return instr.IsOptionScalar(s.Id);
            else
                return false;
        }

        /// <summary>
        /// Returns false and changes nothing if the Guid is already registered. Otherwise it
        /// creates a symbolic variable named after the scalar, with short name scalarName plus
        /// "Scalar". The variable is registered first, and then the scalar is appended carrying the
        /// variable's Id.
        /// </summary>
        public static bool AppendScalar(string scalarName, Guid g, ValueStorageType vst, Guid unitId)
        {
            if (ScalarManager2.Instance.Contains(g))
                return false;

            Variable newVar = new Variable(VariableType.SYMBOLIC);
            newVar.ShortName = scalarName + "Scalar";
            newVar.SymbolicName = scalarName;
            newVar.Name = scalarName;
            // Guid.Empty means no unit. Any other id is resolved through FindUnitType and assigned
            // as returned.
            if (unitId != System.Guid.Empty)
            {
                UnitType unitType = VariablesManager.Instance.FindUnitType(unitId);
                newVar.UnitType = unitType;
            }

            VariablesManager.Instance.AddVariable(newVar);
            ScalarManager2.Instance.Append(scalarName, g, vst, newVar.Id);

            return true;
        }

        /// <summary>
        /// A TocDef outside the date list gives hex with an "L" suffix, so 255 becomes "0xFFL". For
        /// a date TocDef, zero or an out-of-range value gives the unknown-date text. Otherwise the
        /// value is read as a Windows file time and shown as short date and short time in local
        /// time and the current culture.
        /// </summary>
        private string formatULong(ulong ul, TocDef td)
        {
            if (this.tdInfoDateList.Contains(td))
            {
                if (ul == 0)
                    return Properties.Resources.TocDefFmt_UnknownDate;

                // Casting to long turns values of 2^63 or more into negatives, and the next check
                // rejects them.
                long lDate = (long)ul;
                if (lDate < 0 || lDate > DateTime.MaxValue.ToBinary())
                    return Properties.Resources.TocDefFmt_UnknownDate;

                // FromFileTime can still throw for values above its own limit. That case returns
                // the invalid-date text instead of the unknown-date text.
                try
                {
                    DateTime dt = DateTime.FromFileTime(lDate);
                    return string.Format("{0} {1}", dt.ToShortDateString(), dt.ToShortTimeString());
                }
                catch (System.ArgumentOutOfRangeException)
                {
                    return Properties.Resources.TocDefFmt_InvalidDate;
                }
            }
            else
                return "0x" + ul.ToString("X") + "L";
        }
    }
}
