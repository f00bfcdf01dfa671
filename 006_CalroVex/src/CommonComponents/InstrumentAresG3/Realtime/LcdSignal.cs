/*
 * Models one slot of the DMA head LCD and writes its definition and value into the TartDB display
 * objects offset by the slot index. A slot is built one of five ways: empty, bound to a live
 * scalar, built from a scalar definition only, static text and number, or tied to a fixed TartDB
 * object. Names and units come from the variables framework, with units reduced to printable
 * ASCII, and a printf-style format is chosen from the unit converter. LcdSignalAliasFactory turns
 * the ids in SignalAliasDictionary into object-tied slots whose scale and offset follow the
 * display unit conversion.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using TAUtils = CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
    class LcdSignal
    {
        #region private fields
        /// <summary>
        /// One slot per set of display objects; slot i writes to each TOC_DEF_DMA_DISPLAY_001_*
        /// object plus i, so i runs 0 to 9.
        /// </summary>
        internal const int SignalCount = 10;
        /// <summary>
        /// Sent as the value whenever the source is NaN or infinite, or before a scalar has a live
        /// value.
        /// </summary>
        internal const float lcdNaN = -3.321e+38f;
        const TocDef TdNameSt = TocDef.TOC_DEF_DMA_DISPLAY_001_NAME_STR;
        const TocDef TdUnitSt = TocDef.TOC_DEF_DMA_DISPLAY_001_UNIT_STR;
        const TocDef TdFmtSt = TocDef.TOC_DEF_DMA_DISPLAY_001_FMT__STR;
        const TocDef TdObjIdSt = TocDef.TOC_DEF_DMA_DISPLAY_001_OBJ_ID_I;
        const TocDef TdScaleSt = TocDef.TOC_DEF_DMA_DISPLAY_001_SCALE_F;
        const TocDef TdOffsetSt = TocDef.TOC_DEF_DMA_DISPLAY_001_OFFSET_F;
        const TocDef TdValueSt = TocDef.TOC_DEF_DMA_DISPLAY_001_VALUE_F;
        /// <summary>
        /// Offset added to each _001_ TocDef when the definition and value are pushed.
        /// </summary>
        public readonly int Index;

        /// <summary>
        /// Read-only properties to be pushed to Head LCD DB
        /// </summary>
        public TocDef TdId { get; private set; }
        /// <summary>
        /// Alias slots set these from the display unit conversion; both are pushed with every
        /// definition.
        /// </summary>
        public float Scale { get; set; }
        public float Offset { get; private set; }
        /// <summary>
        /// Held in display units for scalar-bound slots, or lcdNaN when there is no finite value.
        /// </summary>
        public float Value { get; private set; }
        public string NameStr { get; internal set; }
        public string UnitStr { get; private set; }
        public string FormatStr { get; private set; }

        /// <summary>
        /// Guid.Empty for empty, static and alias slots, which makes UpdateValue and
        /// UpdateVariableUnits leave them alone.
        /// </summary>
        public Guid ScalarId { get; private set; }
        /// <summary>
        /// Set only by LcdSignalAliasFactory; DMATouchScreenSignals.Update skips PushValue for
        /// these slots.
        /// </summary>
        public bool AliasFlag { get; set; }
        /// <summary>
        /// ChangeFlag signals LCD value should be updated.
        /// Initialize ChangeFlag to true forces the first update
        /// </summary>
        public bool ChangeFlag { get; private set; }
        #endregion

        /// <summary>
        /// Prefers the variable id on the live scalar in the bucket. It falls back to the
        /// ScalarManager2 definition when the bucket is null, lacks the id, or carries an empty
        /// variable id. Returns false when neither source gives a non-empty id.
        /// </summary>
        private static bool TryGetVariableIdForLcd(Guid scalarId, ScalarBucket bucket, out Guid variableId)
        {
            variableId = Guid.Empty;
            if (bucket != null && bucket.Contains(scalarId))
            {
                variableId = bucket[scalarId].VariableId;
                if (variableId != Guid.Empty)
                    return true;
            }
            ScalarDefinition def = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            if (def != null && def.VariableId != Guid.Empty)
            {
                variableId = def.VariableId;
                return true;
            }
            return false;
        }

        /// <summary>
        /// DMA head LcdSignal units must be ASCII-friendly: unit converters use symbols like μ (U+03BC)
        /// and superscript ² (U+00B2), which translate to mojibake on the handheld. Mainroom/status bar uses
        /// UnitType.GetCurrentUnits, not raw LCD text.
        /// </summary>
        private static string StripNonAsciiForDmaHead(string u)
        {
            // Null and empty strings are returned as given.
            if (string.IsNullOrEmpty(u))
                return u;
            var sb = new System.Text.StringBuilder(Math.Min(u.Length, 32));
            foreach (char ch in u)
            {
                switch (ch)
                {
                    // Superscripts and micro signs become ASCII lookalikes; for example "µm²"
                    // becomes "um2".
                    case '²':
                        sb.Append('2');
                        continue;
                    case '³':
                        sb.Append('3');
                        continue;
                    case 'µ':
                    case 'μ':
                        sb.Append('u');
                        continue;
                    // The acute accent is not mapped; it falls through to the printable check and
                    // is dropped.
                    case '´':
                        break;
                    default:
                        break;
                }
                // Keeps only printable ASCII, from space to tilde; control characters and all
                // other non-ASCII characters are dropped.
                if (ch >= 32 && ch < 127)
                    sb.Append(ch);
            }
            // If nothing printable survives, the original string is returned unchanged rather than
            // an empty unit.
            return sb.Length > 0 ? sb.ToString() : u;
        }

        /// <summary>
        /// Uses the preferred display units. When these are blank, it falls back to the unit type's
        /// base units in invariant culture, then sanitizes the result for the head.
        /// </summary>
        private static string FormatUnits(Variable variable, IVariablePreferences varPrefs)
        {
            if (variable == null)
                return string.Empty;
            string current = variable.GetCurrentUnits(varPrefs, null);
            if (string.IsNullOrWhiteSpace(current) && variable.UnitType != null)
                current = variable.UnitType.GetBaseUnits(CultureInfo.InvariantCulture) ?? string.Empty;
            return StripNonAsciiForDmaHead(current);
        }

        #region constructor
        /// <summary>
        /// Empty placeholder. TdId 0 means PushValue never writes a value and the definition
        /// carries object id 0. ChangeFlag starts true, so the first UpdateValue reports a change.
        /// </summary>
        internal LcdSignal(int index)
        {
            Index = index;
            ScalarId = Guid.Empty;
            Scale = 1f;
            Offset = 0f;
            TdId = 0;
            NameStr = String.Empty;
            UnitStr = String.Empty;
            FormatStr = String.Empty;
            Value = 0f;
            ChangeFlag = true;
            AliasFlag = false;
        }

        //used for live data results, in display
        internal LcdSignal(int index, Scalar scalarRef, TAUtils.IMainApp mainApp)
            : this(index)
        {
            // Points the slot at its own value object, VALUE_F + Index, which PushValue and
            // PushDefinition then write.
            ScalarId = scalarRef.Id;
            TdId = TocDef.TOC_DEF_DMA_DISPLAY_001_VALUE_F + Index;

            // A scalar without a variable keeps an empty name, unit and format.
            if (scalarRef.VariableId != Guid.Empty)
            {
                var variable = VariablesManager.Instance.FindVariable(scalarRef.VariableId);
                var varPrefs = (mainApp as IVariablesApp).VariablesHandler.VariablePreferences;
                NameStr = variable.GetCurrentName(varPrefs, "{0}", null);
                UnitStr = FormatUnits(variable, varPrefs);
                var converter = variable.UnitType.ConverterType;
                var unitPref = varPrefs.Find(converter);
                FormatStr = GetFormatString(ScalarId, converter, unitPref);
            }

            // Only a non-finite starting value is recorded, as lcdNaN. A finite one leaves Value
            // at 0 until the first UpdateValue fills it in.
            var val = scalarRef.GetNumericValue();
            if (double.IsNaN(val) || double.IsInfinity(val))
            {
                Value = lcdNaN;
                ChangeFlag = true;
            }
        }

        /// <summary>
        /// TRIOS can put scalars on the mainroom vis list via <see cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LastPointScalarProviderBase.GetDefaultSpreadsheetVariables"/>
        /// that arrive via <see cref="CalroVex.CommonComponents.RheologyGeneral.RealTimeData"/> but are not sample-typed (e.g. TopPlateMinForce_G).
        /// <see cref="AresG3LiveSignalDisplay.AppendSampleTableScalarsIfMissing"/> copies only non-sample data into the bucket first; this branch is a fallback
        /// when a vis id still cannot be bound (pre-first-tick or unexpected settings). Name, unit, and conversion use the same APIs as Head/status chrome, not the XML-only
        /// <see cref="CalroVex.CommonComponents.General.ScalarDefinition.DisplayName"/>.
        /// </summary>
        internal static LcdSignal ForScalarNotInRealtimeBucket(int index, Guid scalarId, TAUtils.IMainApp mainApp)
        {
            // Builds the slot from the scalar definition alone; the tag struct only selects the
            // private constructor below.
            return new LcdSignal(index, new TriosScalarNotInBucketTag(scalarId), mainApp);
        }

        private readonly struct TriosScalarNotInBucketTag
        {
            internal readonly Guid ScalarId;
            internal TriosScalarNotInBucketTag(Guid scalarId)
            {
                ScalarId = scalarId;
            }
        }

        /// <summary>
        /// Shell built from <see cref="ScalarManager2"/> + <see cref="VariablesManager"/> + <see cref="IVariablePreferences"/> without a realtime <see cref="Scalar"/> object.
        /// Scalar <see cref="Scalar.DisplayName"/> is XML-only and can evade FR/JP (see LastPointSizeConstraint / mainroom unit refresh).
        /// </summary>
        private LcdSignal(int index, TriosScalarNotInBucketTag tag, TAUtils.IMainApp mainApp)
            : this(index)
        {
            Guid scalarId = tag.ScalarId;
            ScalarId = scalarId;
            // Uses the same value object as a bucket-bound slot, so it takes over once the id
            // shows up in the bucket.
            TdId = TocDef.TOC_DEF_DMA_DISPLAY_001_VALUE_F + Index;
            ScalarDefinition def = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            // A missing definition or variable leaves name, unit and format empty, but the slot
            // still shows lcdNaN.
            if (def != null && def.VariableId != Guid.Empty)
            {
                Variable variable = VariablesManager.Instance.FindVariable(def.VariableId);
                if (variable != null)
                {
                    IVariablePreferences varPrefs = (mainApp as IVariablesApp).VariablesHandler.VariablePreferences;
                    NameStr = variable.GetCurrentName(varPrefs, "{0}", null);
                    UnitStr = FormatUnits(variable, varPrefs);
                    string converter = variable.UnitType.ConverterType;
                    string unitPref = varPrefs.Find(converter);
                    FormatStr = GetFormatString(ScalarId, converter, unitPref);
                }
            }
            // No live value exists yet; lcdNaN stays until UpdateValue finds the id in the bucket,
            // and ChangeFlag forces the first push.
            Value = lcdNaN;
            ChangeFlag = true;
        }

        //used for static strings and numerical values, not originally in display - no sentence casing
        internal LcdSignal(int index, TAUtils.IMainApp mainApp, string nameStr = "", string unitsStr = "", double dVal = 0, double scale = 1, double offset = 0)
            : this(index)
        {
            // TdId -1 marks a static slot; PushValue skips it and the value range check in
            // PushDefinition excludes it.
            TdId = (TocDef)(-1);
            NameStr = nameStr;
            UnitStr = unitsStr;
            Value = (float)dVal;
            Scale = (float)scale;
            Offset = (float)offset;
            // With no TocDef, the format lookup returns an empty string.
            FormatStr = GetFormatString(mainApp);
        }

        //used for static tart properties, in display
        internal LcdSignal(int index, TocDef td, TAUtils.IMainApp mainApp, string nameStr = "", string unitsStr = "", double scale = 1, double offset = 0)
            : this(index)
        {
            // The slot's object id is the given TartDB object itself, not one of the display value
            // objects.
            TdId = td;
            // A missing name falls back to the enum member's name, and a missing unit to "---".
            NameStr = (!string.IsNullOrEmpty(nameStr)) ? nameStr : td.ToString();
            UnitStr = (!string.IsNullOrEmpty(unitsStr)) ? unitsStr : "---";
            Scale = (float)scale;
            Offset = (float)offset;
            FormatStr = GetFormatString(mainApp, td);
        }
        #endregion

        #region public methods
        public override string ToString()
        {
            return string.Format("Signal {0} {1} {2} {3} {4} <{5}>", Index, TdId, NameStr, UnitStr, Value, FormatStr);
        }
        //Call whenever Head is connected.  DMA will blank its screen
        //and wait for its definitions to change.  First pushed def must have FormatStr = "#"
        public bool PushDefinition(ISuperTartDB tart)
        {
            // Only a scalar-bound slot at index 0 matches. Its FormatStr is replaced with "#" on
            // every push, overriding any converter-based format set by UpdateVariableUnits.
            if (TdId == TocDef.TOC_DEF_DMA_DISPLAY_001_VALUE_F) 
                FormatStr = "#";

            // Each field goes to the matching _001_ object plus Index; for example, slot 3 writes
            // OBJ_ID_I + 3, SCALE_F + 3 and so on.
            var objPushd = tart.PushIntObject((TocDef)(TocDef.TOC_DEF_DMA_DISPLAY_001_OBJ_ID_I + Index), (int)TdId);
            tart.PushFloatObject((TocDef)(TocDef.TOC_DEF_DMA_DISPLAY_001_SCALE_F + Index), Scale, true);
            tart.PushFloatObject((TocDef)(TocDef.TOC_DEF_DMA_DISPLAY_001_OFFSET_F + Index), Offset, true);
            PushUtf8String(tart, (TocDef)(TocDef.TOC_DEF_DMA_DISPLAY_001_NAME_STR + Index), NameStr);
            PushUtf8String(tart, (TocDef)(TocDef.TOC_DEF_DMA_DISPLAY_001_UNIT_STR + Index), UnitStr);
            PushUtf8String(tart, (TocDef)(TocDef.TOC_DEF_DMA_DISPLAY_001_FMT__STR + Index), FormatStr);

            // Only slots whose object id is one of the ten display value objects also send Value
            // here; static slots (TdId -1) do not.
            if (TdId >= TocDef.TOC_DEF_DMA_DISPLAY_001_VALUE_F && TdId <= TocDef.TOC_DEF_DMA_DISPLAY_010_VALUE_F)
                tart.PushFloatObject(TdId, Value, true);

            // Returns true regardless of what the individual pushes report.
            return true;
        }
        /// <summary>
        /// Refresh NameStr/UnitStr from variable definitions and unit preferences after variable preferences change.
        /// Touch LCD uses these on <see cref="PushDefinition"/>; <see cref="UpdateValue"/> alone does not update names.
        /// </summary>
        public void UpdateVariableUnits(TAUtils.IMainApp mainApp, ScalarBucket realTimeBucket)
        {
            // Empty, static and alias slots keep their current text.
            if (ScalarId == Guid.Empty)
                return;
            Guid variableId;
            if (!TryGetVariableIdForLcd(ScalarId, realTimeBucket, out variableId))
                return;
            var variable = VariablesManager.Instance.FindVariable(variableId);
            if (variable == null)
                return;
            var varPrefs = (mainApp as IVariablesApp).VariablesHandler.VariablePreferences;
            string refreshedUnit = FormatUnits(variable, varPrefs);
            // A blank refreshed unit keeps the previous UnitStr. NameStr is not changed by this
            // method.
            if (!string.IsNullOrWhiteSpace(refreshedUnit))
                UnitStr = refreshedUnit;
            // Without a unit type there is no converter, so the format stays as it was.
            if (variable.UnitType == null)
                return;
            var converter = variable.UnitType.ConverterType;
            var unitPref = varPrefs.Find(converter);
            FormatStr = GetFormatString(ScalarId, converter, unitPref);
        }

        /// <summary>
        /// Converts the bucket value to display units and compares it with the stored one. It
        /// returns ChangeFlag, which stays true until PushValue clears it, so an unpushed change is
        /// reported again. Slots with no scalar, or whose scalar is absent from the bucket, just
        /// report the current flag.
        /// </summary>
        public bool UpdateValue(ScalarBucket realTimeBucket)
        {
            if (ScalarId != System.Guid.Empty)
            {
                if (realTimeBucket.Contains(ScalarId))
                {
                    var realTimeScalar = realTimeBucket[ScalarId];
                    var dVal = realTimeScalar.GetNumericValue();
                    // Non-finite values become lcdNaN without going through unit conversion.
                    var val = lcdNaN;
                    if (!double.IsNaN(dVal) && !double.IsInfinity(dVal))
                    {
                        var variable =  VariablesManager.Instance.FindVariable(realTimeScalar.VariableId);
                        var prefs = ((TAUtils.MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences);
                        val=(float)variable.ConvertToDisplay(dVal, prefs);
                    }

                    if (!val.EqualishTo(Value))
                    {
                        ChangeFlag = true;
                        Value = val;
                    }
                }
            }
            return ChangeFlag;
        }
        /// <summary>
        /// Clears ChangeFlag even when nothing is written, as with empty (TdId 0) and static (TdId
        /// -1) slots. If the write throws, the flag stays set and the value is retried.
        /// </summary>
        public void PushValue(ISuperTartDB tart)
        {
            if (ChangeFlag)
            {
                if (TdId != 0 && TdId != (TocDef)(-1))
                    tart.PushFloatObject(TdId, Value, true);
                ChangeFlag = false;
            }
        }

        /// <summary>
        /// Fits str into a fixed-size byte object whose size comes from GetObjQty, keeping a
        /// trailing zero byte, then sets, pushes and waits on it. Example: a capacity of 17 allows
        /// 16 payload bytes, so a 20-character ASCII name is cut to 16 characters and byte 16 stays
        /// 0. Objects with capacity 1 or less are skipped.
        /// </summary>
        private void PushUtf8String(ISuperTartDB tart, TocDef td, string str)
        {
            var objCapacity = tart.GetObjQty(td);
            if (objCapacity <= 0) return;

            if (str == null) str = string.Empty;

            // Always reserve the last byte as a NUL terminator.
            var maxPayload = objCapacity - 1;
            if (maxPayload <= 0) return;

            var encoding = Encoding.UTF8;
            var payload = encoding.GetBytes(str);
            if (payload.Length > maxPayload)
            {
                // Trim by characters until the UTF-8 byte length fits.
                var charCount = str.Length;
                // Drops trailing characters one at a time until the UTF-8 bytes fit. If not even
                // one character fits, the loop ends holding that character's bytes, and the Min
                // below cuts them to maxPayload.
                while (charCount > 0)
                {
                    payload = encoding.GetBytes(str.Substring(0, charCount));
                    if (payload.Length <= maxPayload) break;
                    charCount--;
                }
            }

            var buffer = new byte[objCapacity]; // zero-filled; gives the NUL terminator
            var copyLen = Math.Min(payload.Length, maxPayload);
            for (int i = 0; i < copyLen; i++)
                buffer[i] = payload[i];

            tart.SetObject(td, buffer);
            tart.PushObjectToServer(td);
            tart.WaitTx(td);
        }

        /// <summary>
        /// Picks a printf-style format from the scalar id, the converter name and the preferred
        /// unit. For example, Gap in "millimetres" gives "%.4f" and any other gap unit gives
        /// "%.1f". Unknown converters get an empty format.
        /// </summary>
        private string GetFormatString(Guid id, string converter, string unitPref)
        {
            // DynCalc Phase Residual needs 4 decimal places for proper display resolution
            if (id == TartScalarIds.DynCalcPhaseResidual)
                return "%.4f";

            switch (converter)
            {
                case "TimeProcedure":
                    // The hhmmss time preference gets "#", the same format PushDefinition forces
                    // on slot 0.
                    if (unitPref == "hhmmss")
                        return "#";
                    else
                        return "%.0f";
                case "Temperature":
                    return "%.2f";
                case "Gap":
                    return (unitPref == "millimetres") ? "%.4f" : "%.1f";
                case "Force":
                    return (unitPref == "grams") ? "%.1f" : "%.3f";
                case "Modulus":
                    return "%.4e";
                case "Viscosity":
                    return "%.4e";
                default:
                    return string.Empty;
            }
        }

        #region alias code

        /// <summary>
        /// Maps a TartDB object to an id: sample temperature and actuator deflection explicitly,
        /// others through AresG3GuidFromTocDef. It then reuses the id-based format. Returns empty
        /// when td is 0 or no id or variable is found.
        /// </summary>
        private string GetFormatString(TAUtils.IMainApp mainApp, TocDef td = 0)
        {
            if (td != 0)
            {
                Guid id=Guid.Empty;
                if (td == TocDef.TOC_DEF_TEMPCTRL_SAMPLE_TEMP_F)
                    id = TartScalarIds.TempCntrlSampleTempG;
                else if(td==TocDef.TOC_DEF_ACTRSPNS_DEFLECTION_A)
                    id = RheologyScalarIds.ControlGap;
                else
                    id = AresG3ID.AresG3GuidFromTocDef(td);
                if (id != Guid.Empty)
                {
                    var variable = VariablesManager.Instance.FindVariable(id);
                    if (variable != null)
                    {
                        var varPrefs = (mainApp as IVariablesApp).VariablesHandler.VariablePreferences;
                        var converter = variable.UnitType.ConverterType;
                        var unitPref = varPrefs.Find(converter);
                        return GetFormatString(id, converter, unitPref);
                    }
                }
            }
            return string.Empty;
        }
         
        #endregion
        #endregion
    }
    /// <summary>
    /// Builds slots for scalars listed in SignalAliasDictionary, tied to a fixed TartDB object
    /// instead of fed from the realtime bucket.
    /// </summary>
    internal class LcdSignalAliasFactory
    {
        internal static bool HasAlias(Guid id)
        {
            return SignalAliasDictionary.AliasDict.ContainsKey(id);
        }
        internal static LcdSignal BuildAlias(int index, Guid id, TAUtils.IMainApp mainApp, IVariablePreferences varPrefs)
        {
            // The dictionary key is looked up directly as a variable id.
            var variable = VariablesManager.Instance.FindVariable(id);
            var nameStr = variable.GetCurrentName(varPrefs, "{0}", null);
            // Units are used as returned, without passing through StripNonAsciiForDmaHead.
            var unitsStr = variable.GetCurrentUnits(varPrefs, null);
            var td = SignalAliasDictionary.AliasDict[id];
            // Converting 0 gives the offset of the display conversion, and converting 1 minus that
            // offset gives its slope.
            var offset = variable.ConvertToDisplay(0, varPrefs);
            var scale = variable.ConvertToDisplay(1, varPrefs) - offset;
            // The object's ARES 2K tweak scaling is folded into the slope. For example, a
            // conversion y = 1.8x + 32 gives offset 32 and slope 33.8 - 32 = 1.8, which is then
            // multiplied by convScale.
            var convScale = AresScaling.TweakScaling(td, 1.0, InstrumentType.Ares_2K);
            scale *= convScale;

            overrideSlopeOffset(varPrefs, td, ref scale, ref offset);
            var retLcd = new LcdSignal(index, td, mainApp, nameStr, unitsStr, scale, offset);
            retLcd.AliasFlag = true;
            return retLcd;
        }

        private static void overrideSlopeOffset(IVariablePreferences prefs, TocDef td, ref double scale, ref double offset)
        {
            //These just reflect how Ares handled it. No need to override.
            switch (td)
            {
                case TocDef.TOC_DEF_TEMPCTRL_SAMPLE_TEMP_F:
                case TocDef.TOC_DEF_TEMPCTRL_SETPOINT_TEMP_F:
                    string temp = prefs.Find("Temperature");
                    break;
            }
        }
    }

    /// <summary>
    /// Keys are scalar ids, which BuildAlias also uses as variable ids; values are the TartDB
    /// objects sent as the slot's object id.
    /// </summary>
    internal static class SignalAliasDictionary
    {
        //Dict from a CalroVex.CommonComponents.InstrumentAres.TartScalarIds guid to a Tart TOC_DEF for Ares 2K.
        internal static Dictionary<Guid, TocDef> AliasDict = new Dictionary<Guid, TocDef>
        {
            { TartScalarIds.CntrlXducerTorqueMeasG, TocDef.TOC_DEF_MOTOR_XDUCER_TRQ_F },
            { TartScalarIds.CntrlXducerNormalMeaseG, TocDef.TOC_DEF_MOTOR_XDUCER_FORCE_F },
            { TartScalarIds.TempCntrlSampleTempG, TocDef.TOC_DEF_TEMPCTRL_SAMPLE_TEMP_F },
            { TartScalarIds.TempCntrlSetPtTempG, TocDef.TOC_DEF_TEMPCTRL_SETPOINT_TEMP_F },
            { RheologyScalarIds.ControlGap, TocDef.TOC_DEF_ACTRSPNS_DEFLECTION_A },
            { TartScalarIds.CntrlMotorCurrPosG, TocDef.TOC_DEF_MOTOR_POS_A },
            { TartScalarIds.CntrlMotorCurrDispG, TocDef.TOC_DEF_MOTOR_DISP_A },
            { TartScalarIds.CntrlMotorCurrVelG, TocDef.TOC_DEF_MOTOR_VEL_A_S },
        };
    }
}
