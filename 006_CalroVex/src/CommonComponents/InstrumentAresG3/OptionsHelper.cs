/*
 * Turns the scalars in a results file's option pool into text lines of the form "name = value", or
 * "name[code] = value" when the scalar maps to a TocDef code. BuildOptionText walks the main
 * bucket inside a Transaction and formats each scalar with FormatScalar. It joins the lines and
 * stores them in the OptionTDBSave scalar of the same bucket. FormatScalar chooses a format by
 * storage type and sends unsigned long values to formatULong, which shows listed codes as a local
 * date and time read from a file time. IsValidScalar is static and stands apart, judging a scalar
 * against the running application's G3 instrument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public class OptionsHelper
    {
        // default known TOC_DEF codes to display as dates
        TocDef[] tdInfoDate = { TocDef.TD_REVISION,
                                TocDef.TD_STRAIN20_SHIP_SN,
                                TocDef.TD_FORCE20_SHIP_SN,
                                TocDef.TD_DRIVE_SHIP_SN,
                                TocDef.TD_RFB1_SHIP_SN,
                                TocDef.TD_RFB2_SHIP_SN,
                                TocDef.TD_RFB3_SHIP_SN,
                                TocDef.TD_AFBROTATIONAL_SHIP_SN,
                                TocDef.TD_AFBAXIAL_SHIP_SN,
                                TocDef.TD_THERMAL_CHAMBER_SHIP_SN,
                                TocDef.TD_INERTIA_CALIBRATION_SHIP_SN,
                                TocDef.TD_DM_CALIBRATION_SHIP_SN,
                                TocDef.TD_DF_CALIBRATION_SHIP_SN,
                                TocDef.TD_NTN_CALIBRATION_SHIP_SN,
                                TocDef.TD_STRAIN_CALIBRATION_SHIP_SN,
                                TocDef.TD_BALANCING_CALIBRATION_SHIP_SN,
                                TocDef.TD_TIMING_CALIBRATION_SHIP_SN,
                                TocDef.TD_CALIBRATION_EVENT_TYPE,
                                TocDef.TD_AFT_CALIBRATION_SHIP_SN,
                                TocDef.TD_NTA_CALIBRATION_SHIP_SN,

                                TocDef.TD_RFB1AXIAL_SHIP_SN,
                                TocDef.TD_RFB2AXIAL_SHIP_SN,
                                TocDef.TD_RFB3AXIAL_SHIP_SN,
                                TocDef.TD_FORCE_MANUAL_CAL_DATE,
                                TocDef.TD_LAST_FORCE_BASELINE_DONE,
                                TocDef.TD_FORCE_SHAKER1_BASELINE_DONE,
                                TocDef.TD_FORCE_SHAKER2_BASELINE_DONE,
                                TocDef.TD_FORCE_SHAKER3_BASELINE_DONE,
                                TocDef.TD_FORCE_ADJUSTMENT_TIMESTAMP,
                              };

        /// <summary>
        /// Lookup set for formatULong, filled from tdInfoDate by the constructor; Contains is a
        /// linear scan over these few codes.
        /// </summary>
        List<TocDef> tdInfoDateList = new List<TocDef>();


        public OptionsHelper()
        {
            tdInfoDateList = new List<TocDef>(tdInfoDate);
        }

        public void BuildOptionText(IResultsFile rf)
        {
            // Files without IHasOptions, or with null Options, are left unchanged and raise no
            // error.
            if (rf is IHasOptions && (rf as IHasOptions).Options != null)
            {
                // The bucket reads and the final SetValue happen inside the using block, so the
                // transaction is disposed even if formatting throws.
                using (Transaction t = Transaction.On(rf))
                {
                    StringBuilder sb = new StringBuilder();
                    ScalarBucket bucket = (rf as IHasOptions).Options.ScalarPool.MainBucket; 
                    foreach (var s in bucket)
                    {
                        // The summary scalar is skipped so that the previous summary text is not
                        // folded into the new one.
                        if (s.Id == TartScalarIds.OptionTDBSave)
                            continue;
                        sb.AppendLine(FormatScalar(s));
                    }
                    // add option info to a scalar for convenience
                    if (!bucket.Contains(TartScalarIds.OptionTDBSave))
                        bucket.Add(TartScalarIds.OptionTDBSave);

                    // Holds one line per other scalar in bucket order, as produced by FormatScalar.
                    bucket[TartScalarIds.OptionTDBSave].SetValue(sb.ToString());
                }
            }
        }

        public string FormatScalar(Scalar s)
        {
            // A scalar with no definition still gets a line, named "Undefined(id)" from its Id.
            ScalarDefinition sd = ScalarManager2.Instance.GetScalarDefinition(s.Id);
            string name = sd == null ? "Undefined(" + s.Id.ToString() + ")" : sd.Name;
            // A result of 0 means no TocDef code, so the bracket is left out; for example, code 12
            // with int value 5 gives "Name[12] = 5".
            TocDef td = TartScalar.toTocDef(s.Id);

            string value;
            // The suffix marks the storage type: Long "L", Short "s", unsigned values in hex, for
            // example UInt 255 gives "0xFF" and UShort 255 gives "0xFFs".
            switch (s.StorageType)
            {
                case ValueStorageType.Int:
                    value = s.GetInt().ToString();
                    break;
                case ValueStorageType.Long:
                    value = s.GetLong().ToString() + "L";
                    break;
                case ValueStorageType.Short:
                    value = s.GetShort().ToString() + "s";
                    break;
                case ValueStorageType.UInt:
                    value = "0x" + s.GetUInt().ToString("X");
                    break;
                case ValueStorageType.ULong:
                    value = formatULong(s.GetULong(), td);
                    break;
                case ValueStorageType.UShort:
                    value = "0x" + s.GetUShort().ToString("X") + "s";
                    break;
                case ValueStorageType.Float:
                case ValueStorageType.Double:
                    // List values are joined with a trailing pipe, so [1.5, 2] gives "1.5|2|"; the
                    // invariant culture keeps '.' as the decimal mark on any locale.
                    if (s.IsList)
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < s.Count; i++)
                            sb.AppendFormat("{0}|", s.GetDouble(i).ToString(System.Globalization.CultureInfo.InvariantCulture));
                        value = sb.ToString();
                    }
                    else
                        value = s.GetNumericValue().ToString(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                default:
                    // Any storage type not listed above is read back as a string.
                    value = s.GetString();
                    break;
            }
            if (td == 0)
                return string.Format("{0} = {1}", name, value);
            else
                return string.Format("{0}[{1}] = {2}", name, (int)td, value);
        }

        /// <summary>
        /// Returns true when no G3 instrument is active. Otherwise it returns true only when the
        /// scalar has a definition, its VariableId resolves to a variable, and the instrument
        /// reports it as an option scalar.
        /// </summary>
        public static bool IsValidScalar(Scalar s)
        {
            // scalar must exist as a variable otherwise scalar and results file only stores for diagnostic
            AresG3Instrument a = MainApp.App is IHasInstrument ?
                (MainApp.App as IHasInstrument).Instrument as AresG3Instrument :
                null;
            if (a == null) return true;
            Variable var = VariablesManager.Instance.FindVariable(s.VariableId);
            ScalarDefinition sd = ScalarManager2.Instance.GetScalarDefinition(s.Id);
            if (sd != null && var != null && a != null)
                return a.IsOptionScalar(s.Id);
            return false;
        }

        private string formatULong(ulong ul, TocDef td)
        {
            // Only codes in tdInfoDateList are read as dates; any other code is shown in hex.
            if (tdInfoDateList.Contains(td))
            {
                // Zero is shown as the unknown-date resource text and never becomes a date.
                if (ul == 0)
                    return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.TocDefFmt_UnknownDate;
                // In an unchecked context, values above long.MaxValue wrap to negative here, so
                // the sign test also catches them.
                long ull = (long)ul;
                if (ull < 0 || ull > DateTime.MaxValue.ToBinary())
                    return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.TocDefFmt_UnknownDate;
                try
                {
                    // FromFileTime gives local time and throws ArgumentOutOfRangeException for
                    // values it cannot map, which the catch turns into the invalid-date text.
                    DateTime d = DateTime.FromFileTime(ull);
                    return string.Format("{0} {1}", d.ToShortDateString(), d.ToShortTimeString());
                }
                catch (ArgumentOutOfRangeException)
                {
                    return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.TocDefFmt_InvalidDate;
                }
            }
            else
                return "0x" + ul.ToString("X") + "L";
        }
    }
}
